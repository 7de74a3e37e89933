/*
 * Shows the player ship's throttle position as three forward markers and one reverse marker, along
 * with fill bars for the current speed and a speed readout in knots. Init runs once the ship
 * exists and computes the top speed from the ship's speed specification level plus any flag bonus.
 * After that, Update reads the speed position and the physics speed each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayShipSpeedPosition : MonoBehaviour {

    [SerializeField]
    private Color mForwardActiveColor;
    [SerializeField]
    private Color mForwardInctiveColor;
    [SerializeField]
    private Color mReverseActiveColor;
    [SerializeField]
    private Color mReverseInctiveColor;
    [SerializeField]
    private Image mForward1;
    [SerializeField]
    private Image mForward2;
    [SerializeField]
    private Image mForward3;
    [SerializeField]
    private Image mReverse;
    [SerializeField]
    private Image mCurrentSpeedForwardFill;
    [SerializeField]
    private Image mCurrentSpeedReverseFill;
    [SerializeField]
    private Text mCurrentSpeedValueText;

    private bool mInited;
    private float mShipMaxSpeed;
    /// <summary>
    /// Starts at int.MaxValue so the first frame always writes the speed text.
    /// </summary>
    private int mLastSpeed = int.MaxValue;

	void Start ()
    {
        mCurrentSpeedValueText.enabled = false;
	}
	
	void Update ()
    {
        if (!Init())
        {
            return;
        }
        
        Ship shipManager = GamePlayShipsManager.Instance.GetPlayerShip();
        int speedPosition = shipManager.GetSpeedPosition();
        // Only the z component of the current speed is used, and it is divided by 1.3 before
        // conversion to knots.
        float metersPerSeconds = shipManager.GetShipPhysics().GetCurrentSpeed().z / 1.3f;
        float knots = MyMath.MetersPerSecondToKnots(metersPerSeconds);

        mForward1.color = speedPosition >= 1 ? mForwardActiveColor : mForwardInctiveColor;
        mForward2.color = speedPosition >= 2 ? mForwardActiveColor : mForwardInctiveColor;
        mForward3.color = speedPosition >= 3 ? mForwardActiveColor : mForwardInctiveColor;
        mReverse.color = speedPosition <= -1 ? mReverseActiveColor : mReverseInctiveColor;

        // The reverse bar reaches full scale at a third of top speed. For example, with a top
        // speed of 30 knots, -5 knots fills it halfway.
        mCurrentSpeedForwardFill.fillAmount = Mathf.Clamp01(knots / mShipMaxSpeed);
        mCurrentSpeedReverseFill.fillAmount = Mathf.Clamp01(-knots / (mShipMaxSpeed / 3));

        // The speed is compared in tenths of a knot, so 12.34 and 12.38 both give 123 and the text
        // is not rebuilt. The cast truncates toward zero.
        int lastClampedSpeed = (int)(knots * 10); 
        if (lastClampedSpeed != mLastSpeed)
        {
            mLastSpeed = lastClampedSpeed;
            mCurrentSpeedValueText.text = GamePlayStringsPool.Instance.GetSpeed(knots);
        }
	}

    private bool Init()
    {
        if (mInited)
        {
            return true;
        }

        Ship shipManager = GamePlayShipsManager.Instance.GetPlayerShip();
        if (!shipManager)
        {
            return false;
        }

        ShipData data = shipManager.GetShipData();
        int specificationLevel = shipManager.GetSpecificationsLevel().GetSpeedSpecificationLevel();
        string flagName = shipManager.GetShipCustomizationData().GetFlagName();
        int flagBuff = data.GetFlagAddition(ShipBuffType.Speed, flagName);
        // The specification value plus the flag bonus is divided by 10. For example, 280 plus a
        // bonus of 20 gives a top speed of 30.
        mShipMaxSpeed = (float)(data.GetSpecification(ShipSpecificationType.Speed).GetLevel(specificationLevel).GetValue() + flagBuff) / 10f;

        mCurrentSpeedValueText.enabled = true;
        mInited = true;
        return true;
    }
}
