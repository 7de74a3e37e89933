/*
 * Pools visual effects so they are reused instead of created at spawn time. Awake publishes the
 * instance and, for each inspector reference, pre-creates a fixed number of inactive copies
 * parented to this object; a side dictionary remembers which prefab each copy came from.
 * SpawnEffect finds the first inactive copy of the requested prefab and hands it a position,
 * rotation and scale. A copy becomes free again by deactivating itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class FXPoolManager : MonoBehaviour {

    public static FXPoolManager Instance;

    [SerializeField]
    private List<FXPoolReference> mFXReferences;

    private List<FXBase> mFXPool;

    /// <summary>
    /// Maps each pooled copy to its prefab, so lookup compares against the prefab reference callers
    /// pass in.
    /// </summary>
    private Dictionary<FXBase, FXBase> mFXSources = new Dictionary<FXBase, FXBase>();

    private void Awake()
    {
        Instance = this;
        InstantiateEffects();
    }

    private void InstantiateEffects()
    {
        if(mFXPool == null)
        {
            mFXPool = new List<FXBase>();
        }

        foreach(FXPoolReference fxReference in mFXReferences)
        {
            for(int i = 0; i < fxReference.GetMaxCount(); i ++)
            {
                FXBase fx = GameObject.Instantiate<FXBase>(fxReference.GetEffect(), transform.position, transform.rotation);
                fx.gameObject.SetActive(false);
                fx.transform.SetParent(transform);
                mFXPool.Add(fx);
                mFXSources[fx] = fxReference.GetEffect();
            }
        }
    }

    /// <summary>
    /// Returns the first inactive pooled copy of the given effect, or null when every one is in use.
    /// </summary>
    private FXBase GetEffectInPool(FXBase effect)
    {
        FXBase fx = null;
        foreach(FXBase effectInPool in mFXPool)
        {
            if (!effectInPool.gameObject.activeSelf && mFXSources[effectInPool] == effect)
            {
                fx = effectInPool;
                break;
            }
        }

        return fx;
    }

    public void SpawnEffect(FXBase effect, Vector3 postion, Quaternion rotation, Vector3 scale)
    {
        FXBase spawnedEffect = GetEffectInPool(effect);
        if(spawnedEffect == null)
        {
            // Every copy is busy, so the request is dropped and the pool does not grow.
            return;
        }

        spawnedEffect.Spawn(postion, rotation, scale);
    }
}

[System.Serializable]
public class FXPoolReference
{
    [SerializeField]
    private FXBase mFXPrefab;
    [SerializeField]
    private int mMaxCount = 5;

    public int GetMaxCount()
    {
        return mMaxCount;
    }

    public FXBase GetEffect()
    {
        return mFXPrefab;
    }
}
