/*
 * Controls the ShipInfluenceFXInstantiator components on this object's direct children, grouped by
 * influence type. StartEffect runs a share of the matching children set by power and stops the
 * rest. StopEffect stops one type, or every child for Nothing. Both call Init first, which caches
 * the children once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipInfluenceFXInstantiators : MonoBehaviour
{
    [NonSerialized]
    private ShipInfluenceFXInstantiator[] mInstantiators;
    [NonSerialized]
    private bool mInited;

    private void Init()
    {
        if (!this.mInited)
        {
            this.mInited = true;
            // Cached by child index on first use, so children added later are not seen. Each child
            // must carry the component, because the loops call it without a null check.
            this.mInstantiators = new ShipInfluenceFXInstantiator[base.transform.childCount];
            for (int i = 0; i < this.mInstantiators.Length; i++)
            {
                this.mInstantiators[i] = base.transform.GetChild(i).GetComponent<ShipInfluenceFXInstantiator>();
            }
        }
    }

    private List<ShipInfluenceFXInstantiator> GetFXInstantiatorsAsType(ShipInfluenceType effectType = ShipInfluenceType.Fire)
    {
        List<ShipInfluenceFXInstantiator> matchingInstantiators = new List<ShipInfluenceFXInstantiator>();
        foreach (ShipInfluenceFXInstantiator instantiator in this.mInstantiators)
        {
            if (instantiator.GetInfluenceType() == effectType)
            {
                matchingInstantiators.Add(instantiator);
            }
        }
        return matchingInstantiators;
    }

    /// <summary>
    /// power selects the leading fraction of matching children in child order. With four matches
    /// each share is 0.25: power 0.5 gives sums of 0.25 and 0.5 (started), then 0.75 and 1.0
    /// (stopped). Power 1 starts all of them even if the float sums creep past 1. Power 0 stops all
    /// of them.
    /// </summary>
    public void StartEffect(ShipInfluenceType effectType = ShipInfluenceType.Fire, float power = 1f)
    {
        this.Init();
        List<ShipInfluenceFXInstantiator> fXInstantiatorsAsType = this.GetFXInstantiatorsAsType(effectType);
        int count = fXInstantiatorsAsType.Count;
        if (count != 0)
        {
            float sharesSum = 0f;
            float sharePerEffect = 1f / ((float) count);
            foreach (ShipInfluenceFXInstantiator instantiator in fXInstantiatorsAsType)
            {
                sharesSum += sharePerEffect;
                if ((sharesSum > power) && (power != 1f))
                {
                    instantiator.StopEffect();
                }
                else
                {
                    instantiator.StartEffect();
                }
            }
        }
    }

    public void StopEffect(ShipInfluenceType effectType = ShipInfluenceType.Fire)
    {
        this.Init();
        // Nothing is treated as every type here, not as a type to match.
        if (effectType == ShipInfluenceType.Nothing)
        {
            foreach (ShipInfluenceFXInstantiator instantiator in this.mInstantiators)
            {
                instantiator.StopEffect();
            }
        }
        else
        {
            List<ShipInfluenceFXInstantiator> fXInstantiatorsAsType = this.GetFXInstantiatorsAsType(effectType);
            foreach (ShipInfluenceFXInstantiator instantiator in fXInstantiatorsAsType)
            {
                instantiator.StopEffect();
            }
        }
    }
}
