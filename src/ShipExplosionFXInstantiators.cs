/*
 * Passes a ship death to every child explosion point. The point nearest the hit fires at once,
 * while the rest wait in proportion to their distance.
 */
using UnityEngine;

public class ShipExplosionFXInstantiators : MonoBehaviour {

    private ShipExplosionFXInstantiator[] mInstantiators;

    private bool mInited = false;

    public void OnShipDie(Vector3 worldHitPoint)
    {
        Init();
        int nearestIndex = 0;
        for (int i = 1; i < mInstantiators.Length; i++)
        {
            // Strict less-than keeps the earlier child on ties; with no children, nothing runs.
            if (Vector3.Distance(worldHitPoint, mInstantiators[i].transform.position) < Vector3.Distance(worldHitPoint, mInstantiators[nearestIndex].transform.position))
            {
                nearestIndex = i;
            }
        }

        for (int i = 0; i < mInstantiators.Length; i++)
        {
            mInstantiators[i].OnShipDie(worldHitPoint, nearestIndex == i);
        }
    }

    private void Init()
    {
        if (mInited)
        {
            return;
        }
        mInited = true;
        
        // Built lazily on the first death: the parent must carry a Ship and each child an
        // instantiator.
        Ship ship = transform.parent.GetComponent<Ship>();
        mInstantiators = new ShipExplosionFXInstantiator[transform.childCount];
        for (int i = 0; i < mInstantiators.Length; i ++)
        {
            mInstantiators[i] = transform.GetChild(i).GetComponent<ShipExplosionFXInstantiator>();
            mInstantiators[i].SetShip(ship);
        }
    }
}
