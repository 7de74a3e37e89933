using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the kill feed: killer, weapon icon and the ship lost, the names coloured by side.
/// Lines stack down from the feed's top, oldest first; each shows 6 seconds, fades for one and is
/// destroyed.
/// </summary>
public class GamePlayFragMessage : MonoBehaviour
{
    private const float sShowTime = 6f;
    private const float sFadeTime = 1f;

    [SerializeField]
    private Text mKillerName;
    [SerializeField]
    private Text mKilledName;
    [SerializeField]
    private Image mWeaponIcon;
    /// <summary>
    /// Indexed by GamePlayFragWeapon.
    /// </summary>
    [SerializeField]
    private Sprite[] mWeaponIcons;
    [SerializeField]
    private Sprite mLeaveIcon;
    [SerializeField]
    private CanvasGroup mCanvasGroup;
    [SerializeField]
    private Color mPlayerColor;
    [SerializeField]
    private Color mPlayerTeamColor;
    [SerializeField]
    private Color mEnemyTeamColor;

    private RectTransform mRectTransform;
    private float mStartTime;

    void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
    }

    void Start()
    {
        mStartTime = Time.time;
    }

    void Update()
    {
        float elapsed = Time.time - mStartTime;
        if (elapsed >= sShowTime + sFadeTime)
        {
            Destroy(gameObject);
            return;
        }
        mCanvasGroup.alpha = elapsed > sShowTime ? 1f - (elapsed - sShowTime) / sFadeTime : 1f;

        // The line's place in the feed follows the lines still shown before it.
        int index = 0;
        Transform feed = transform.parent;
        int count = GamePlayFragsIndicator.Instance.MessagesCount();
        for (int i = 0; i < count; i++)
        {
            if (feed.GetChild(i) == transform)
            {
                index = i;
                break;
            }
        }
        mRectTransform.anchoredPosition = new Vector2(0f, -index * GamePlayFragsIndicator.sMessageHeight);
    }

    public void OnShipKilled(Ship killer, Ship killed, GamePlayFragWeapon weapon)
    {
        // A ship lost to fire or flooding without a recorded killer shows only the ship lost.
        mKillerName.text = killer ? killer.GetShipGamePlayData().GetPlayerName() : string.Empty;
        if (killer)
        {
            mKillerName.color = GetColor(killer);
        }
        mKilledName.text = killed.GetShipGamePlayData().GetPlayerName();
        mKilledName.color = GetColor(killed);
        if ((int)weapon < mWeaponIcons.Length)
        {
            mWeaponIcon.sprite = mWeaponIcons[(int)weapon];
        }
    }

    public void OnShipLeaveBattle(Ship ship)
    {
        mKillerName.text = string.Empty;
        mKilledName.text = ship.GetShipGamePlayData().GetPlayerName();
        mKilledName.color = GetColor(ship);
        mWeaponIcon.sprite = mLeaveIcon;
    }

    private Color GetColor(Ship ship)
    {
        ShipGamePlayData data = ship.GetShipGamePlayData();
        if (data.IsLocalPlayer())
        {
            return mPlayerColor;
        }
        return data.GetTeam() == ShipTeam.PlayerTeam ? mPlayerTeamColor : mEnemyTeamColor;
    }
}
