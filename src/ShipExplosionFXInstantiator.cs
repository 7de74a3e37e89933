/*
 * Waits until OnShipDie starts it, then counts a delay down. When the delay ends it acts once: it
 * picks a random scale, reports it to the ship's physics and spawns a scaled explosion under this
 * point.
 */
using UnityEngine;

public class ShipExplosionFXInstantiator : MonoBehaviour {

    [SerializeField]
    private ShipExplosionFX mExplosion;
    [SerializeField]
    private float mMinScale;
    [SerializeField]
    private float mMaxScale;

    private Ship mShip;
    private bool mStarted = false;

    private float mDelay = 0;
    private bool mInstantiated = false;

    private void Update()
    {
        if (!mStarted)
        {
            return;
        }

        mDelay -= Time.deltaTime;
        if(mDelay <= 0 && !mInstantiated)
        {
            mInstantiated = true;
            float scale = MyMath.GetRandomFloat(mMinScale, mMaxScale);
            mShip.GetShipPhysics().OnShipExplosion(transform.position, scale);
            ShipExplosionFX fx = GameObject.Instantiate(mExplosion);
            fx.transform.SetParent(transform, false);
            fx.transform.position = transform.position;
            fx.SetScale(scale);
        }
    }

    public void SetShip(Ship ship)
    {
        mShip = ship;
    }

    public void OnShipDie(Vector3 worldHitPoint, bool isNearest)
    {
        mStarted = true;
        if (isNearest)
        {
            mDelay = 0;
        }
        else
        {
            // SetShip must come first. Points farther from the hit go off later: 50 units away on
            // a ship 100 long gives 50 / 100 × 2.5 = 1.25 s.
            mDelay = Vector3.Distance(worldHitPoint, transform.position) / mShip.GetBounds().size.z * 2.5f;
        }
    }
}
