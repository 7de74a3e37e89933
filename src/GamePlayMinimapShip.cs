/*
 * Places and tints one ship's icon on the minimap. Start reads the world map size, and
 * SetMinimapSize supplies the minimap size used for scaling. Update moves the icon from world X/Z
 * to minimap units at most once per second. After OnShipDie the icon turns the dead colour, holds
 * for three seconds, fades out over one more second and then destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayMinimapShip : MonoBehaviour {

  [SerializeField]
  private Color mPlayerColor;

  [SerializeField]
  private Color mPlayerTeamColor;

  [SerializeField]
  private Color mEnemyTeamColor;

  [SerializeField]
  private Color mDeadColor;
  
  private Ship mShip;
  private RectTransform mRectTransform;
  private Image mImage;
  private bool mIsDead;
  private float mDieTime;
  /// <summary>
  /// A start of -10 makes the gap exceed one second on the first Update, so the icon is positioned
  /// at once.
  /// </summary>
  private float mLastUpdate = -10f;
  private float mMinimapSize;
  private float mMapSize;


  void Awake() {
    this.mRectTransform = GetComponent<RectTransform>();
    this.mImage = GetComponent<Image>();
  }


  void Start() {
    this.mMapSize = MapsManager.Instance.GetCurrentMapInstance().GetMapData().GetSize();
  }

  void Update() {
    float currentTime = Time.time;
    if (this.mIsDead && currentTime - this.mDieTime > 3f) {
      // This is the fraction of the one-second fade. For example, 3.5 seconds after death it is
      // 0.5, and the alpha is the dead colour's alpha times 1 minus the eased 0.5.
      float remainedTime = (currentTime - this.mDieTime - 3f) / 1f;
      if (remainedTime >= 1f) {
        GameObject.Destroy(this.gameObject);
        return;
      }
      this.mImage.color = new Color(
        this.mDeadColor.r,
        this.mDeadColor.g,
        this.mDeadColor.b,
        this.mDeadColor.a * (1 - Easing.Cubic.InOut(remainedTime)));
    }

    if (currentTime - this.mLastUpdate > 1f) {
      this.mLastUpdate = currentTime;

      Vector3 shipPos = this.mShip.transform.position;
      Vector3 shipAngles = this.mShip.transform.eulerAngles;
      
      // For example, with a 2000-unit map and a 200-unit minimap, world x 500 maps to 50.
      float posX = (shipPos.x / this.mMapSize) * this.mMinimapSize;
      float posZ = (shipPos.z / this.mMapSize) * this.mMinimapSize;

      // The clamp keeps the icon 7 units inside each edge, so a 200-unit minimap allows -93 to 93.
      posX = Mathf.Clamp(posX, -this.mMinimapSize * 0.5f + 7f, this.mMinimapSize * 0.5f - 7f);
      posZ = Mathf.Clamp(posZ, -this.mMinimapSize * 0.5f + 7f, this.mMinimapSize * 0.5f - 7f);

      this.mRectTransform.anchoredPosition = new Vector2(posX, posZ);
      // Negating the yaw turns Unity's clockwise-from-above heading into a UI Z rotation. The +90
      // offsets it, so yaw 0 gives a 90-degree icon rotation.
      this.mRectTransform.localRotation = Quaternion.Euler(0, 0, -shipAngles.y + 90);
    }
  }


  public void SetShip(Ship ship) {
    this.mShip = ship;
    ShipData shipData = this.mShip.GetShipData();
    this.mImage.sprite = ShipTypeMethods.GetIcon(shipData.GetShipType());
    if (this.mShip.GetShipGamePlayData().IsLocalPlayer()) {
      this.mImage.color = this.mPlayerColor;
    } else if (this.mShip.GetShipGamePlayData().GetTeam() == ShipTeam.PlayerTeam) {
      this.mImage.color = this.mPlayerTeamColor;
    } else if (this.mShip.GetShipGamePlayData().GetTeam() == ShipTeam.EnemyTeam) {
      this.mImage.color = this.mEnemyTeamColor;
    } else {
      CSLog.ThrowException("Wrong ship");
    }
  }

  public void SetMinimapSize(float size) {
    this.mMinimapSize = size;
  }

  public Ship GetShip() {
    return this.mShip;
  }

  public void OnShipDie() {
    this.mImage.color = this.mDeadColor;
    this.mIsDead = true;
    this.mDieTime = Time.time;
  }
}
