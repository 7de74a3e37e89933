/*
 * Spawns one randomly scaled fire at this point after a delay set by OnShipDie. It uses the same
 * countdown as the explosion points, but has no nearest-point case.
 */
using UnityEngine;

public class ShipFireFXInstantiator : MonoBehaviour {

    [SerializeField]
    private ShipFireFX mShipFireFX;
    [SerializeField]
    private float mMinScale;
    [SerializeField]
    private float mMaxScale;

    private float mShipLen;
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
        if (mDelay <= 0 && !mInstantiated)
        {
            mInstantiated = true;
            float scale = MyMath.GetRandomFloat(mMinScale, mMaxScale);
            ShipFireFX fx = GameObject.Instantiate(mShipFireFX);
            fx.transform.SetParent(transform, false);
            fx.transform.position = transform.position;
            fx.SetScale(scale);
        }
    }

    public void SetShipLen(float value)
    {
        mShipLen = value;
    }

    public void OnShipDie(Vector3 worldHitPoint)
    {
        mStarted = true;
        // SetShipLen must come first. 20 units from the hit on an 80-long ship gives 0.625 s. A
        // length of 0 makes the delay infinite or NaN, so no fire spawns.
        mDelay = Vector3.Distance(worldHitPoint, transform.position) / mShipLen * 2.5f;
    }
}
