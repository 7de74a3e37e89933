using UnityEngine;

/// <summary>
/// The battle minimap: one icon per ship, placed and turned by the icon itself.
/// </summary>
public class GamePlayMinimap : MonoBehaviour
{
    private static GamePlayMinimap sInstance;

    [SerializeField]
    private RectTransform mShipsParent;
    [SerializeField]
    private GamePlayMinimapShip mGamePlayMinimapShipPrefab;
    /// <summary>
    /// Shown once the local ship is lost, e.g. a spectating frame around the map.
    /// </summary>
    [SerializeField]
    private GameObject mSpectatingContent;

    public static GamePlayMinimap Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
        mSpectatingContent.SetActive(false);
    }

    public void OnShipSpawned(Ship ship)
    {
        GamePlayMinimapShip minimapShip = Instantiate(mGamePlayMinimapShipPrefab);
        minimapShip.transform.SetParent(mShipsParent, false);
        minimapShip.SetShip(ship);
        minimapShip.SetMinimapSize(mShipsParent.rect.width);
    }

    public void OnShipDie(Ship ship)
    {
        for (int i = 0; i < mShipsParent.childCount; i++)
        {
            GamePlayMinimapShip minimapShip = mShipsParent.GetChild(i).GetComponent<GamePlayMinimapShip>();
            if (minimapShip && minimapShip.GetShip() == ship)
            {
                minimapShip.OnShipDie();
                return;
            }
        }
    }

    public void StartSpectating()
    {
        mSpectatingContent.SetActive(true);
    }
}
