/*
 * Shows an arrow around the player pointing from an incoming underwater torpedo toward the
 * player's ship, rotated relative to the camera's yaw. SetUnderwaterTorpedoInstance resets all
 * state, so one component can be rebound to a new torpedo. Update plays a short intro animation
 * and decides visibility from distance and whether the torpedo is getting closer. When the torpedo
 * or the player dies, it fades out and reports itself done to GamePlayTorpedoDirectionIndicators.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayTorpedoDirectionIndicator : MonoBehaviour
{
    [SerializeField] private RectTransform mIcon = null;
    [SerializeField] private Image mArrow = null;
    
    [SerializeField] private Color mPlayerTeamColor;
    [SerializeField] private Color mEnemyTeamColor;
    
    /// <summary>
    /// Distance from the center that the icon slides out to during the intro animation.
    /// </summary>
    [SerializeField] private float mRadius = 0f;
    
    private UnderwaterTorpedoInstance mUnderwaterTorpedoInstance = null;
    private RectTransform mRectTransform = null;
    private CanvasGroup mCanvasGroup = null;

    private bool mIsDead = false;
    private float mDieTime = 0f;
    private float mTimeVisible = 0f;

    /// <summary>
    /// Distance from the last half-second sample; 0 means no sample has been taken yet.
    /// </summary>
    private float mLastDistance = 0f;
    private float mLastDistanceCheckTime = 0f;
    /// <summary>
    /// True when the latest sample was closer than the one before. It starts false, so the arrow
    /// stays hidden until a second sample shows the torpedo approaching.
    /// </summary>
    private bool mLastApproachingState = false;

    private void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
        mCanvasGroup = GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        // Intro over 0.4 s: the icon's scale is 2 minus the eased progress and its offset is the
        // eased progress times mRadius. The timer restarts whenever the arrow fully fades out.
        float xT = Mathf.Clamp01(mTimeVisible / 0.4f);
        
        float xSize = 2f - Easing.Cubic.In(xT);
        float xPos = Easing.Cubic.Out(xT) * mRadius;
        
        mIcon.anchoredPosition = new Vector2(0, xPos);
        mIcon.localScale = new Vector3(xSize, xSize);

        mTimeVisible += Time.deltaTime;
        
        if (mIsDead)
        {
            // After the torpedo dies, the arrow fades at 2 alpha per second and is handed back 0.5
            // s later; the torpedo reference is cleared before that.
            float xT2 = (Time.time - mDieTime) / 0.5f;
            if (xT2 > 1f)
            {
                mUnderwaterTorpedoInstance = null;
                GamePlayTorpedoDirectionIndicators.Instance.OnIndicatorDone(this);
                return;
            }

            if (mCanvasGroup.alpha > 0f)
            {
                mCanvasGroup.alpha -= Time.deltaTime * 2f;
            }
            
            return;
        }

        Ship xPlayerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // If the player's ship is dead, the arrow fades at 4 per second and is released once alpha
        // reaches exactly 0.
        if (xPlayerShip.GetState() == ShipState.Dead)
        {
            if (mCanvasGroup.alpha > 0f)
            {
                mCanvasGroup.alpha -= Time.deltaTime * 4f;
            }
            
            if (mCanvasGroup.alpha == 0f)
            {
                mUnderwaterTorpedoInstance = null;
                GamePlayTorpedoDirectionIndicators.Instance.OnIndicatorDone(this);
            }
            
            return;
        }

        Vector3 xPlayerShipPos = xPlayerShip.transform.position;
        // The player position is flattened to y = 0 for the distance and the direction; the
        // torpedo position is used as it is.
        xPlayerShipPos.y = 0;

        bool xSameTeam = mUnderwaterTorpedoInstance.mOwnerShip.GetShipGamePlayData().GetTeam() == xPlayerShip.GetShipGamePlayData().GetTeam();
        // Torpedoes from the player's own team are tracked out to 1300 units, others only to 800.
        float xDetectRadius = xSameTeam ? 1300 : 800;

        float xDistance = Vector3.Distance(mUnderwaterTorpedoInstance.transform.position, xPlayerShipPos);
        
        // The distance is sampled every 0.5 s rather than every frame, so the approaching test
        // compares positions half a second apart.
        if (Time.time - mLastDistanceCheckTime > 0.5f)
        {
	        mLastDistanceCheckTime = Time.time;
	        if (mLastDistance > 0f)
	        {
		        mLastApproachingState = Mathf.Sign(xDistance - mLastDistance) < 0f;
	        }
	        mLastDistance = xDistance;
        }

        if (xDistance > xDetectRadius || !mLastApproachingState)
        {
            if (mCanvasGroup.alpha > 0)
            {
                mCanvasGroup.alpha -= Time.deltaTime * 4f;
            }
            
            if (mCanvasGroup.alpha == 0f)
            {
                mTimeVisible = 0f;
            }
        }
        else
        {
            if (mCanvasGroup.alpha < 1f)
            {
                mCanvasGroup.alpha += Time.deltaTime * 4f;
            }

            // Yaw of the vector from the torpedo to the player, made relative to the camera's yaw
            // by GetLookAngle and applied as the arrow's Z rotation.
            Quaternion xRot = Quaternion.LookRotation(xPlayerShipPos - mUnderwaterTorpedoInstance.transform.position);
            float xR = MyMath.GetLookAngle(GamePlayGlobalData.Instance.GetWorldCamera().transform.eulerAngles.y, xRot.eulerAngles.y);
            mRectTransform.localEulerAngles = new Vector3(0, 0, xR);
        }
    }

    /// <summary>
    /// Binds a torpedo and clears all per-torpedo timers and samples, tints the arrow by the
    /// owner's team (other teams go to CSLog.ThrowException), and starts transparent.
    /// </summary>
    public void SetUnderwaterTorpedoInstance(UnderwaterTorpedoInstance instance)
    {
        mUnderwaterTorpedoInstance = instance;

        mIsDead = false;
        mDieTime = 0f;
        mTimeVisible = 0f;
        mLastDistance = 0f;
        mLastDistanceCheckTime = 0f;
        mLastApproachingState = false;
            
        Color xColor = Color.black;

        ShipTeam team = mUnderwaterTorpedoInstance.mOwnerShip.GetShipGamePlayData().GetTeam();
        if (team == ShipTeam.PlayerTeam)
        {
            xColor = mPlayerTeamColor;
        }
        else if (team == ShipTeam.EnemyTeam)
        {
            xColor = mEnemyTeamColor;
        }
        else
        {
            CSLog.ThrowException("Wrong team:" + (int)team);
        }

        mArrow.color = xColor;
        
        mCanvasGroup.alpha = 0f;
    }
    
    public UnderwaterTorpedoInstance GetUnderwaterTorpedoInstance()
    {
        return mUnderwaterTorpedoInstance;
    }
    
    /// <summary>
    /// Only starts the timed fade-out handled in Update.
    /// </summary>
    public void OnUnderwaterTorpedoInstanceDie()
    {
        mIsDead = true;
        mDieTime = Time.time;
    }
}
