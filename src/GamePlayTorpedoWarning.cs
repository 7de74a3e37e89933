/*
 * Shows a torpedo warning panel with a distance text and a repeating sound. SetNearestEnemyTorpedo
 * receives the nearest distance; it turns the warning on within 700 units and sets how often the
 * sound repeats. Update fades the panel in or out at 4 alpha per second, so a full fade takes 0.25
 * seconds, and plays the sound on that interval. The warning is forced off while the battle is not
 * going on or the player ship is dead.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class GamePlayTorpedoWarning : MonoBehaviour {

  private static GamePlayTorpedoWarning sInstance;

  [SerializeField]
  private CanvasGroup mContent;

  [SerializeField]
  private Text mDistanceText;

  [SerializeField]
  private AudioClip mWarningSound;

  private bool mWarningActive;
  private float mSoundInterval;
  private int mLastTextDistance;
  private float mTimer;
  private string mDistanceMeasureUnits;


  public static GamePlayTorpedoWarning Instance {
    get {
      return sInstance;
    }
  }


  void Awake() {
    sInstance = this;
  }

  void Start() {
    this.mDistanceMeasureUnits = LanguageManager.Instance.GetTextValue("RadarMeasureUnits");
    this.mContent.alpha = 0f;
  }

  void Update() {
    if (!GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState())) {
      this.mWarningActive = false;
    }

    Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
    if (!!playerShip && playerShip.GetState() == ShipState.Dead) {
      this.mWarningActive = false;
    }

    float timestep = Time.deltaTime;
    float currentAlpha = this.mContent.alpha;
    if (this.mWarningActive) {
      if (mContent.alpha < 1f) {
        this.mContent.alpha = currentAlpha + timestep * 4f;
      }
      this.mTimer += timestep;
      // mTimer is zeroed on activation, so the first sound plays one interval after the warning
      // appears.
      if (this.mTimer >= this.mSoundInterval) {
        this.mTimer = 0f;
        Sound2DManager.Instance.PlaySFX(this.mWarningSound);
      }

    } else if (currentAlpha > 0f) {
      this.mContent.alpha = currentAlpha - timestep * 4f;
    }
  }

  public void SetNearestEnemyTorpedo(float distance) {
    if (distance <= 700f) {
      // The voice line and timer reset happen only when the warning switches from off to on, so a
      // threat that stays in range is announced once.
      if (!this.mWarningActive) {
        GamePlayVoiceManager.Instance.OnEnemyTorpedoDetected();
        this.mWarningActive = true;
        this.mTimer = 0f;
      }
      int floorDistance = Mathf.FloorToInt(distance);
      if (floorDistance != this.mLastTextDistance) {
        this.mLastTextDistance = floorDistance;
        this.mDistanceText.text = StringUtils.GetFormatedInt(mLastTextDistance) + this.mDistanceMeasureUnits;
      }
      // The interval grows with distance, floored at 0.3 before doubling. For example, 700 gives 2
      // seconds, 350 gives 1 second, and 210 or less gives 0.6 seconds.
      this.mSoundInterval = Mathf.Max(0.3f, distance / 700f) * 2f;
    } else {
      this.mWarningActive = false;
      // Clearing the value makes the next in-range call rewrite the text, unless its floored
      // distance is 0.
      this.mLastTextDistance = 0;
    }
  }
}
