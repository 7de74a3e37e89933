/*
 * Shows the player ship's hit points as a green fill bar over a red one, plus a "total/current"
 * text. Init waits until the player ship exists, then sets the sprites and reads the total HP
 * once. Each frame, Update compares the ship's current HP with the last value it saw and sets a
 * target fill fraction. The green bar moves toward that target at 0.5 fill per second. After a
 * drop, the red bar keeps its old fill for one second and then follows at the same rate, so recent
 * damage shows as a red trail.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GamePlayPlayerShipHP : MonoBehaviour
{
    [SerializeField]
    private Image mShipBg;
    [SerializeField]
    private Image mShipRedProgress;
    [SerializeField]
    private Image mShipGreenProgress;
    [SerializeField]
    private Image mShipStroke;
    [SerializeField]
    private Text mHPValue;
    
    private bool mInited;
    private ObscuredInt mLastHP;
    private float mLastHPChangeTime;
    private float mCurrentFill;
    private ObscuredInt mTotalHP;
    /// <summary>
    /// Starts at -1 so that the first SetHPValue call, which passes 0, always writes the text.
    /// </summary>
    private ObscuredInt mLastTextHP = -1;

	void Start ()
    {
        mShipBg.enabled = false;
        mShipRedProgress.enabled = false;
        mShipGreenProgress.enabled = false;
        mShipStroke.enabled = false;
        mHPValue.enabled = false;
	}
	
	void Update ()
    {
        if (!Init())
        {
            return;
        }

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        int hp = playerShip.GetCurrentHP();
        if (hp != mLastHP)
        {
            // Only a drop restarts the one-second hold on the red bar, and it shows the bar in
            // case it had been hidden.
            if (hp < mLastHP)
            {
                mLastHPChangeTime = Time.time;
                mShipRedProgress.enabled = true;
            }

            mLastHP = hp;
            // Sets the target fraction for both bars. For example, 750 of 1000 HP gives 0.75.
            mCurrentFill = (float) hp / (int) mTotalHP;

            SetHPValue(hp);
        }

        // At 0.5 per second, the green bar takes two seconds to go from full to empty. Any
        // overshoot is clamped to the target.
        if (mShipGreenProgress.fillAmount > mCurrentFill)
        {
            mShipGreenProgress.fillAmount -= 0.5f * Time.deltaTime;

            if (mShipGreenProgress.fillAmount < mCurrentFill)
            {
                mShipGreenProgress.fillAmount = mCurrentFill;
            }
        }
        else if (mShipGreenProgress.fillAmount < mCurrentFill)
        {
            mShipGreenProgress.fillAmount += 0.5f * Time.deltaTime;

            if (mShipGreenProgress.fillAmount > mCurrentFill)
            {
                mShipGreenProgress.fillAmount = mCurrentFill;
                SetHPValue(hp);
            }
            else
            {
                // While the bar rises, the text shows the HP matching the bar rather than the real
                // HP. For example, a total of 1000 at fill 0.42 shows 420, so healing appears to
                // count up.
                SetHPValue(Mathf.RoundToInt((int)mTotalHP * mShipGreenProgress.fillAmount));
            }
        }

        // The red bar stays still for one second after the last drop. It then moves toward the
        // target and hides once it reaches it.
        if (Time.time - mLastHPChangeTime > 1f)
        {
            if (mShipRedProgress.fillAmount > mCurrentFill)
            {
                mShipRedProgress.fillAmount -= 0.5f * Time.deltaTime;

                if (mShipRedProgress.fillAmount < mCurrentFill)
                {
                    mShipRedProgress.enabled = false;
                    mShipRedProgress.fillAmount = mCurrentFill;
                }
                else
                {
                    mShipRedProgress.enabled = true;
                }
            }
            else if (mShipRedProgress.fillAmount < mCurrentFill)
            {
                mShipRedProgress.fillAmount += 0.5f * Time.deltaTime;

                if (mShipRedProgress.fillAmount > mCurrentFill)
                {
                    mShipRedProgress.enabled = false;
                    mShipRedProgress.fillAmount = mCurrentFill;
                }
                else 
                {
                    mShipRedProgress.enabled = true;
                }
            }
            else
            {
                mShipRedProgress.enabled = false;
            }
        }
	}

    private void SetHPValue(int current)
    {
        // The label is rebuilt only when the shown number changes. The total comes first, then the
        // current value inside a colour tag.
        if (current != mLastTextHP)
        {
            mLastTextHP = current;
            mHPValue.text = StringUtils.GetFormatedInt((int)mTotalHP) + "/<color=#E8E8E8FF>" +
                StringUtils.GetFormatedInt((int)mLastTextHP) + "</color>";
        }
    }

    private bool Init()
    {
        if (mInited)
        {
            return true;
        }

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (!playerShip)
        {
            return false;
        }

        ShipData shipData = playerShip.GetShipData();
        Sprite fill = shipData.GetShipFillIcon();
        Sprite stroke = shipData.GetShipStrokeIcon();
        mShipBg.enabled = true;
        mShipRedProgress.enabled = true;
        mShipGreenProgress.enabled = true;
        mShipStroke.enabled = true;
        mHPValue.enabled = true;
        mShipBg.sprite = fill;
        mShipRedProgress.sprite = fill;
        mShipGreenProgress.sprite = fill;
        mShipStroke.sprite = stroke;
        mTotalHP = playerShip.GetTotalHP();
        // The text starts at zero. Because mLastHP defaults to 0, the first Update with nonzero HP
        // sets the real fill and text.
        SetHPValue(0);
        mInited = true;
        return true;
    }
}
