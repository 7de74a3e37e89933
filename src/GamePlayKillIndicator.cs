using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Banner shown when the local player destroys a ship: the ship's type icon, its name and its
/// captain. It fades in, stays 2 seconds and fades out.
/// </summary>
public class GamePlayKillIndicator : MonoBehaviour
{
    private const float sFadeTime = 0.3f;
    private const float sShowTime = 2f;

    private static GamePlayKillIndicator sInstance;

    [SerializeField]
    private CanvasGroup mContent;
    [SerializeField]
    private Image mShipTypeIcon;
    [SerializeField]
    private Text mShipName;
    [SerializeField]
    private Text mPlayerName;

    /// <summary>
    /// -99 puts the last kill far in the past, so nothing shows at start.
    /// </summary>
    private float mKillTime = -99f;

    public static GamePlayKillIndicator Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
        mContent.alpha = 0f;
    }

    void Update()
    {
        float elapsed = Time.time - mKillTime;
        float alpha;
        if (elapsed < sFadeTime)
        {
            alpha = elapsed / sFadeTime;
        }
        else if (elapsed < sFadeTime + sShowTime)
        {
            alpha = 1f;
        }
        else
        {
            alpha = 1f - (elapsed - sFadeTime - sShowTime) / sFadeTime;
        }
        mContent.alpha = Mathf.Clamp01(alpha);
    }

    public void OnKilled(ShipDieReason reason, Ship killedShip)
    {
        ShipData shipData = killedShip.GetShipData();
        mShipTypeIcon.sprite = ShipTypeMethods.GetIcon(shipData.GetShipType());
        mShipName.text = shipData.GetTranslatedFullName().ToUpper();
        mPlayerName.text = killedShip.GetShipGamePlayData().GetPlayerName();
        mKillTime = Time.time;
    }
}
