/*
 * Marks an underwater torpedo's on-screen position with a colored icon, a rotating circle and
 * arrows. It also controls whether the torpedo itself is visible, through
 * UnderwaterTorpedoInstance.SetVisible. Update projects the torpedo into the viewport, hides the
 * marker off screen, and fades it in or out by owner and distance. After
 * OnUnderwaterTorpedoInstanceDie, the marker stays at the last known position while it fades, and
 * after 0.5 s it reports done to GamePlayTorpedoIndicators.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayTorpedoIndicator : MonoBehaviour
{
    [SerializeField] private CanvasGroup mCanvasGroup = null;

    [SerializeField] private Image mArrow1 = null;
    [SerializeField] private Image mArrow2 = null;
    [SerializeField] private Image mTorpedoIcon = null;
    [SerializeField] private Image mCircle = null;
    
    /// <summary>
    /// Three tints: the player's own torpedoes, teammates' torpedoes, and enemy torpedoes.
    /// </summary>
    [SerializeField] private Color mPlayerColor;
    [SerializeField] private Color mPlayerTeamColor;
    [SerializeField] private Color mEnemyTeamColor;
    
    private UnderwaterTorpedoInstance mUnderwaterTorpedoInstance = null;
    private RectTransform mRectTransform = null;
    private RectTransform mParentRectTransform = null;
    /// <summary>
    /// Last live position, used to keep the fading marker in place once the torpedo is dead.
    /// </summary>
    private Vector3 mLastTorpedoPosition;

    private bool mIsDead = false;
    private float mDieTime = 0f;
    
    private void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        Ship xShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // Nothing runs until a player ship exists.
        if (xShip == null)
        {
            return;
        }
        
        if (mIsDead)
        {
            // The death fade runs at 2 alpha per second, and the marker is released after 0.5 s;
            // positioning below still runs during the fade.
            float xT = (Time.time - mDieTime) / 0.5f;
            if (xT > 1f)
            {
                mUnderwaterTorpedoInstance = null;
                GamePlayTorpedoIndicators.Instance.OnIndicatorDone(this);
                return;
            }

            if (mCanvasGroup.alpha > 0f)
            {
                mCanvasGroup.alpha -= Time.deltaTime * 2f;
            }
        }
        
        Vector3 xTorpedoPosition = mIsDead ? mLastTorpedoPosition : mUnderwaterTorpedoInstance.transform.position;

        // calculate screen position
        Vector3 xViewPointPosition = GamePlayGlobalData.Instance.GetWorldCamera().WorldToViewportPoint(xTorpedoPosition);
        // Only points in front of the camera and inside the view are drawn, 5 units above the
        // projected point; otherwise the marker collapses to zero scale.
        if (xViewPointPosition.z > 0f && MyMath.IsInUnitRectangle(xViewPointPosition))
        {
            if (mRectTransform.localScale != Vector3.one)
            {
                mRectTransform.localScale = Vector3.one;
            }
            mRectTransform.anchoredPosition = new Vector2(xViewPointPosition.x * mParentRectTransform.rect.width, xViewPointPosition.y * mParentRectTransform.rect.height + 5);
        } 
        else
        {
            if (mRectTransform.localScale != Vector3.zero)
            {
                mRectTransform.localScale = Vector3.zero;
            }
            return;
        }

        // A dead torpedo only keeps its position; the visibility rules and circle spin are
        // skipped.
        if (mIsDead)
        {
            return;
        }
        
        mLastTorpedoPosition = xTorpedoPosition;
        
        bool xSameShip = mUnderwaterTorpedoInstance.mOwnerShip == xShip;
        
        // The player's own torpedoes are always shown.
        if (xSameShip)
        {
            ChangeVisibility(true);
        }
        else
        {
            bool xIsDead = xShip.GetState() == ShipState.Dead;
            bool xSameTeam = mUnderwaterTorpedoInstance.mOwnerShip.GetShipGamePlayData().GetTeam() == xShip.GetShipGamePlayData().GetTeam();
            // For other torpedoes the reference point is the player's flattened position, or the
            // camera position once the player's ship is dead. Teammates' torpedoes show within
            // 1300 units and others within 800.
            Vector3 xPlayerShipPosition = xIsDead ? GamePlayGlobalData.Instance.GetWorldCameraPos() : xShip.transform.position;
            xPlayerShipPosition.y = 0f;
            float xDetectRadius = xSameTeam ? 1300 : 800;
            float xDistance = Vector3.Distance(xTorpedoPosition, xPlayerShipPosition);
            ChangeVisibility(xDistance < xDetectRadius);
        }

        // Spins by 2 degrees each frame, so the speed depends on frame rate.
        mCircle.transform.Rotate(Vector3.forward, -2f);
    }

    /// <summary>
    /// Binds a torpedo and caches the parent rect for positioning. It picks a tint by owner: the
    /// player's own ship first, then team, with other teams going to CSLog.ThrowException. It
    /// starts fully hidden.
    /// </summary>
    public void SetUnderwaterTorpedoInstance(UnderwaterTorpedoInstance instance)
    {
        mUnderwaterTorpedoInstance = instance;
        mParentRectTransform = transform.parent.GetComponent<RectTransform>();
        mLastTorpedoPosition = mUnderwaterTorpedoInstance.transform.position;

        mIsDead = false;
        mDieTime = 0f;
        
        Ship xShip = mUnderwaterTorpedoInstance.mOwnerShip;

        Color xColor = Color.black;

        ShipTeam team = xShip.GetShipGamePlayData().GetTeam();
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();

        if (xShip == playerShip)
        {
            xColor = mPlayerColor;
        }
        else if (team == ShipTeam.PlayerTeam)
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

        mCircle.color = mTorpedoIcon.color = mArrow2.color = mArrow1.color = xColor;
        
        mCanvasGroup.alpha = 0f;
        mRectTransform.localScale = Vector3.zero;
    }

    public UnderwaterTorpedoInstance GetUnderwaterTorpedoInstance()
    {
        return mUnderwaterTorpedoInstance;
    }
    
    public void OnUnderwaterTorpedoInstanceDie()
    {
        mIsDead = true;
        mDieTime = Time.time;
    }

    /// <summary>
    /// Fades at 4 alpha per second and passes the same flag on to the torpedo each frame, so the
    /// torpedo's own visibility follows the marker's rule.
    /// </summary>
    private void ChangeVisibility(bool visible)
    {
        if (visible)
        {
            if (mCanvasGroup.alpha < 1)
            {
                mCanvasGroup.alpha += Time.deltaTime * 4f;
            }   
        }
        else
        {
            if (mCanvasGroup.alpha > 0)
            {
                mCanvasGroup.alpha -= Time.deltaTime * 4f;
            }   
        }
        
        mUnderwaterTorpedoInstance.SetVisible(visible);
    }
}
