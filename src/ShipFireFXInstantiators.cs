/*
 * On the first ship death, gathers each child fire point and gives it the parent Ship's bounds
 * length along Z. It then forwards the hit point to every point, so each schedules its own delayed
 * fire.
 */
using UnityEngine;

public class ShipFireFXInstantiators : MonoBehaviour {

    private ShipFireFXInstantiator[] mInstantiators;

    private bool mInited = false;

    public void OnShipDie(Vector3 worldHitPoint)
    {
        Init();
        for(int i = 0; i < mInstantiators.Length; i ++)
        {
            mInstantiators[i].OnShipDie(worldHitPoint);
        }
    }

    private void Init()
    {
        if (mInited)
        {
            return;
        }
        mInited = true;

        Ship ship = transform.parent.GetComponent<Ship>();
        mInstantiators = new ShipFireFXInstantiator[transform.childCount];
        for (int i = 0; i < mInstantiators.Length; i++)
        {
            mInstantiators[i] = transform.GetChild(i).GetComponent<ShipFireFXInstantiator>();
            mInstantiators[i].SetShipLen(ship.GetBounds().size.z);
        }
    }
}
