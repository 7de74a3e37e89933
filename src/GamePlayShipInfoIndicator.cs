/*
 * Draws a ship's floating screen label with its player name, ship name, type icon, distance and a
 * two-layer health bar, and fades it out and destroys it after the ship dies. SetShip must run
 * before Start, because Start reads the ship's total HP through mShip. After that, ManualUpdate is
 * driven from outside once per frame. Each call grows or shrinks the label with the camera zoom,
 * places it above the ship's bounds in viewport space, animates the HP fills toward the current HP
 * ratio, and refreshes the distance text. Hide zero-scales the label and snaps both fills to
 * current HP, so no damage animation plays when it reappears.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GamePlayShipInfoIndicator : MonoBehaviour
{
    /// <summary>
    /// Progress bar size limits in UI units: it grows from 50x4 to 120x6 while zoomed to binoculars
    /// and shrinks back otherwise.
    /// </summary>
    private const int cProgressMinWidth = 50;
    private const int cProgressMaxWidth = 120;
    
    private const int cProgressMinHeight = 4;
    private const int cProgressMaxHeight = 6;
    
    [SerializeField] private UnityEngine.UI.Text mPlayerName = null;
    
    [SerializeField] private RectTransform mProgressRectTransform = null;
    [SerializeField] private CanvasGroup mShipInfoWhenBigObject = null;
    [SerializeField] private CanvasGroup mShipInfWhenSmallObject = null;
    
    [SerializeField] private UnityEngine.UI.Image mShipTypeIcon = null;
    [SerializeField] private UnityEngine.UI.Text mShipName = null;

    [SerializeField] private UnityEngine.UI.Text mShipDistance = null;
    [SerializeField] private UnityEngine.UI.Text mShipDistanceWhenSmall = null;
    /// <summary>
    /// Trailing "damage" layer: it is enabled on an HP drop and catches up to the top fill only
    /// after a one-second pause.
    /// </summary>
    [SerializeField] private UnityEngine.UI.Image mProgressBottom = null;
    [SerializeField] private UnityEngine.UI.Image mProgressTop = null;
    
    [SerializeField] private Color mPlayerTeamColor;
    [SerializeField] private Color mEnemyTeamColor;
    
    private Ship mShip = null;
    
    private RectTransform mParentRectTransform = null;
    private RectTransform mRectTransform = null;
    private CanvasGroup mCanvasGroup = null;
    
    /// <summary>
    /// Last distance value shown, so the text is rebuilt only when the rounded value changes.
    /// </summary>
    private int mLastDistance = 0;
    
    /// <summary>
    /// Max HP for the ship's HP specification level, set in Start; it is the divisor for every fill
    /// ratio.
    /// </summary>
    private ObscuredInt mTotalHP;
    private ObscuredInt mLastHP;
    /// <summary>
    /// Time.time of the most recent HP drop; the bottom bar stays frozen for one second after it.
    /// </summary>
    private float mLastHPChangeTime = 0f;
    
    /// <summary>
    /// Target fill, current HP divided by total HP; for example, 750 of 1000 gives 0.75.
    /// </summary>
    private float mCurrentFill;
    
    private bool mIsDead = false;
    private float mTimeSinceIsDead = 0f;

    private Camera mWorldCamera = null;

    private void Awake()
    {
        mCanvasGroup = GetComponent<CanvasGroup>();
        mRectTransform = GetComponent<RectTransform>();

        mWorldCamera = GamePlayGlobalData.Instance.GetWorldCamera();
    }
    
    /// <summary>
    /// Reads max HP at the ship's current HP specification level, hides the zoomed-in info block,
    /// and starts the bar at its minimum size.
    /// </summary>
    private void Start()
    {
        int SpecificationsLevel = mShip.GetSpecificationsLevel().GetHPSpecificationLevel();
        mTotalHP =(int)mShip.GetShipData().GetSpecification(ShipSpecificationType.HP).GetLevel(SpecificationsLevel).GetValue();
        mShipInfoWhenBigObject.alpha = 0f;
        mProgressRectTransform.sizeDelta = new Vector2(cProgressMinWidth, cProgressMinHeight);
    }

    /// <summary>
    /// Per-frame update called from outside, not by Unity. Its early returns skip the remaining
    /// steps: after destruction, and when the ship is off screen, where Hide runs instead.
    /// </summary>
    public void ManualUpdate()
    {
        float xDeltaTime = Time.deltaTime;
        
        // dead things
        
        if (mIsDead)
        {
            // The label stays fully visible for one second after death, then fades over 0.7 s; for
            // example, 1.35 s gives w = 0.5, and at 1.7 s the object is destroyed.
            if (mTimeSinceIsDead > 1f)
            {
                float w = (mTimeSinceIsDead - 1f) / 0.7f;
                if (w >= 1f)
                {
                    Destroy(gameObject);
                    return;
                }
                
                // hide
                if (mCanvasGroup.alpha > 0)
                {
                    mCanvasGroup.alpha = 1f - Easing.Quadratic.InOut(w);
                }
            }
            
            mTimeSinceIsDead += xDeltaTime;
        }
        
        // calculate sizes and info visibility
        
        CameraZoom xZoomType = GamePlayCameraLook.Instance.GetZoom();
        // In binocular zoom the detailed block fades in at 3 alpha per second (about 0.33 s), and
        // the compact block takes the complementary alpha.
        if (xZoomType == CameraZoom.BINOCULUS)
        {
            if (mShipInfoWhenBigObject.alpha < 1f)
            {
                mShipInfoWhenBigObject.alpha += xDeltaTime * 3f;
            }
            
            if (mShipInfWhenSmallObject.alpha > 0)
            {
                mShipInfWhenSmallObject.alpha = 1f - mShipInfoWhenBigObject.alpha;
            }
            
            Vector2 xSize = mProgressRectTransform.sizeDelta;
            // Width grows by 210 units per second and height by 6 per second, so going from 50 to
            // 120 takes about a third of a second; the clamp keeps them at the maximum.
            float xWidth = Mathf.Min(cProgressMaxWidth, xSize.x + 70f * xDeltaTime * 3f);
            float xHeight =  Mathf.Min(cProgressMaxHeight, xSize.y + 2f * xDeltaTime * 3f);
            
            if (xSize.x != xWidth || xSize.y != xHeight)
            {
                mProgressRectTransform.sizeDelta = new Vector2(xWidth, xHeight);   
            }
        }
        else
        {
            if (mShipInfoWhenBigObject.alpha > 0)
            {
                mShipInfoWhenBigObject.alpha -= xDeltaTime * 3f;
            }
            
            if (mShipInfWhenSmallObject.alpha < 1f)
            {
                mShipInfWhenSmallObject.alpha = 1f - mShipInfoWhenBigObject.alpha;
            }
            
            Vector2 xSize = mProgressRectTransform.sizeDelta;
            // Mirror of the zoom-in branch: the bar shrinks at the same rates, clamped at the
            // minimum size.
            float xWidth = Mathf.Max(cProgressMinWidth, xSize.x - 70f * xDeltaTime * 3f);
            float xHeight = Mathf.Max(cProgressMinHeight, xSize.y - 2f * xDeltaTime * 3f);

            if (xSize.x != xWidth || xSize.y != xHeight)
            {
                mProgressRectTransform.sizeDelta = new Vector2(xWidth, xHeight);   
            }
        }
        
        // progress fills
        
        int CH = mShip.GetCurrentHP();
        // Anchor point is the top of the ship's bounds, taken in local space straight up and
        // converted to world space.
        Vector3 mScreenPosition = mShip.transform.TransformPoint(Vector3.up * mShip.GetBounds().max.y);
        Vector3 shipPosition = mWorldCamera.WorldToViewportPoint(mScreenPosition);
        // z > 0 means the point is in front of the camera; together with the unit-rectangle test,
        // the label is shown only when the point is inside the view.
        if (shipPosition.z > 0 && MyMath.IsInUnitRectangle(shipPosition))
        {
            if (mRectTransform.localScale != Vector3.one)
            {
                mRectTransform.localScale = Vector3.one;
            }
            // Viewport 0..1 coordinates are scaled by the parent rect to get anchored pixels, then
            // lifted 20 units above the ship.
            mRectTransform.anchoredPosition = new Vector2(shipPosition.x * mParentRectTransform.rect.width, shipPosition.y * mParentRectTransform.rect.height + 20);
        } 
        else
        {
            Hide();
            return;
        }
        
        // A change of HP in either direction updates the target fill; only a drop restarts the
        // one-second hold and turns on the bottom layer.
        if (CH != mLastHP)
        {
            if (CH < mLastHP)
            {
                mLastHPChangeTime = Time.time;
                if (!mProgressBottom.enabled)
                {
                    mProgressBottom.enabled = true;
                }
            }
            mLastHP = CH;
            mCurrentFill = (float)CH / (int)mTotalHP;
        }

        // The top fill moves toward the target at 0.5 per second and is clamped so it never
        // overshoots; a fall from 1.0 to 0.75 takes half a second.
        if (mProgressTop.fillAmount > mCurrentFill)
        {
            float progress = mProgressTop.fillAmount - 0.5f * xDeltaTime;
            if (progress < mCurrentFill)
            {
                progress = mCurrentFill;
            }
            if (mProgressTop.fillAmount != progress)
            {
                mProgressTop.fillAmount = progress;
            }
        }
        else if (mProgressTop.fillAmount < mCurrentFill)
        {
            float progress = mProgressTop.fillAmount + 0.5f * Time.deltaTime;
            if (progress > mCurrentFill)
            {
                progress = mCurrentFill;
            }
            if (mProgressTop.fillAmount != progress)
            {
                mProgressTop.fillAmount = progress;
            }
        }

        // The bottom layer moves toward the target at the same 0.5 per second only once one second
        // has passed since the last HP drop, so a band showing recent damage lingers between the
        // two fills.
        if (Time.time - mLastHPChangeTime > 1f)
        {
            if (mProgressBottom.fillAmount > mCurrentFill)
            {
                float progress = mProgressBottom.fillAmount - 0.5f * Time.deltaTime;
                // This step would pass the target, so the layer snaps to it and is switched off.
                if (progress < mCurrentFill)
                {
                    if (mProgressBottom.enabled)
                    {
                        mProgressBottom.enabled = false;
                    }
                    if (mProgressBottom.fillAmount != mCurrentFill)
                    {
                        mProgressBottom.fillAmount = mCurrentFill;
                    }
                }
                else
                {
                    if (mProgressBottom.fillAmount != progress)
                    {
                        mProgressBottom.fillAmount = progress;
                    }
                    if (!mProgressBottom.enabled)
                    {
                        mProgressBottom.enabled = false;
                    }
                }
            }
            else if (mProgressBottom.fillAmount < mCurrentFill)
            {
                float progress = mProgressBottom.fillAmount + 0.5f * Time.deltaTime;
                if (progress > mCurrentFill)
                {
                    if (mProgressBottom.enabled)
                    {
                        mProgressBottom.enabled = false;
                    }
                    if (mProgressBottom.fillAmount != mCurrentFill)
                    {
                        mProgressBottom.fillAmount = mCurrentFill;
                    }
                }
                else
                {
                    if (mProgressBottom.fillAmount != progress)
                    {
                        mProgressBottom.fillAmount = progress;
                    }
                    if (!mProgressBottom.enabled)
                    {
                        mProgressBottom.enabled = true;
                    }
                }
            }
            else
            {
                // The fills already match, so the damage layer is not needed.
                if (mProgressBottom.enabled)
                {
                    mProgressBottom.enabled = false;
                }
            }
        }

        Ship xPlayer = GamePlayShipsManager.Instance.GetPlayerShip();
        // Distance is measured from the player's ship, or from the camera once the player's ship
        // is dead.
        Vector3 xCompanionPos = xPlayer.GetState() != ShipState.Dead ? xPlayer.transform.position : mWorldCamera.transform.position;

        float xDistance = Vector3.Distance(xCompanionPos, mShip.transform.position);

        // this is to decrease frequency of text updates
        int xRoundDistance = MyMath.LastDivisible((int)xDistance, 100);

        if (xRoundDistance != mLastDistance)
        {
            mLastDistance = xRoundDistance;
            string distance = GamePlayStringsPool.Instance.GetDistance(mLastDistance);
            mShipDistance.text = mShipDistanceWhenSmall.text = distance;
        }
    }

    /// <summary>
    /// Binds the label to a ship: it fills in the static texts and icon, caches the parent rect
    /// used for positioning, and picks the top bar color by team. A team other than player or enemy
    /// goes to CSLog.ThrowException.
    /// </summary>
    public void SetShip(Ship ship)
    {
        ShipData shipData = ship.GetShipData();

        mShip = ship;
        mPlayerName.text = ship.GetShipGamePlayData().GetPlayerName();
        mShipName.text = shipData.GetTranslatedShortName().ToUpper();
        mParentRectTransform = transform.parent.GetComponent<RectTransform>();
        mShipTypeIcon.sprite = ShipTypeMethods.GetIcon(shipData.GetShipType());

        ShipTeam xTeam = mShip.GetShipGamePlayData().GetTeam();
        if (xTeam == ShipTeam.PlayerTeam)
        {
            mProgressTop.color = mPlayerTeamColor;
        }
        else if (xTeam == ShipTeam.EnemyTeam)
        {
            mProgressTop.color = mEnemyTeamColor;
        }
        else
        {
            CSLog.ThrowException("Wrong ship team");
        }
        
        // Starts hidden; ManualUpdate restores the scale once the ship is on screen.
        Hide();
    }

    public Ship GetShip()
    {
        return mShip;
    }

    /// <summary>
    /// Only sets the flag; the fade-out and Destroy happen in later ManualUpdate calls.
    /// </summary>
    public void OnShipDie()
    {
        mIsDead = true;
    }
    
    /// <summary>
    /// Collapses the label to zero scale and resyncs the HP state with the ship. Because both fills
    /// jump straight to the current ratio, hits taken while off screen do not animate later.
    /// </summary>
    private void Hide()
    {
        int xHP = mShip.GetCurrentHP();
        if (mRectTransform.localScale != Vector3.zero)
        {
            mRectTransform.localScale = Vector3.zero;
        }
        mLastHP = xHP;
        mCurrentFill = (float)xHP / (int)mTotalHP;
        if (mProgressTop.fillAmount != mCurrentFill)
        {
            mProgressTop.fillAmount = mCurrentFill;
        }
        if (mProgressBottom.fillAmount != mCurrentFill)
        {
            mProgressBottom.fillAmount = mCurrentFill;
        }
    }
}
