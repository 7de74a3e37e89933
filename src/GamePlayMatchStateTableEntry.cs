/*
 * Shows one ship's row in the match scoreboard. SetShip binds the ship, sets the team colours and
 * the fixed texts, and then calls Update so the row fills at once. Update runs every frame after
 * that, but it rewrites HP, kills and damage only when a value has changed. The background tint is
 * recomputed only when the row's sibling index changes, so reordering the rows also recolours the
 * alternating stripes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayMatchStateTableEntry : MonoBehaviour {

  [SerializeField]
  private Image mLevelBg;

  [SerializeField]
  private Image mPlayerNameBg;

  [SerializeField]
  private Image mHPBg;

  [SerializeField]
  private Image mKillsBg;

  [SerializeField]
  private Image mDamagedBg;

  [SerializeField]
  private Image mShipBg;


  [SerializeField]
  private Text mLevel;

  [SerializeField]
  private RankIconController mRankIcon;

  [SerializeField]
  private Text mPlayerName;

  [SerializeField]
  private GameObject mDestroyedIcon;

  [SerializeField]
  private Image mShipClass;

  [SerializeField]
  private Text mShipName;

  [SerializeField]
  private Text mHPText;

  [SerializeField]
  private Image mHPProgressFill;

  [SerializeField]
  private Text mKills;

  [SerializeField]
  private Text mDamageDone;

  [SerializeField]
  private Color mPlayerColor;

  [SerializeField]
  private Color mPlayerTeamColor;

  [SerializeField]
  private Color mEnemyTeamColor;


  private Ship mShip;
  /// <summary>
  /// The int.MaxValue starting values mark fields as not yet shown, so the first Update writes
  /// every field unless a real value equals int.MaxValue.
  /// </summary>
  private int mLastHP = int.MaxValue;
  private int mLastKills = int.MaxValue;
  private int mLastDamageDone = int.MaxValue;
  private int mLastSiblingIndex = int.MaxValue;


  void Update() {
    this.mDestroyedIcon.SetActive(this.mShip.GetState() == ShipState.Dead);

    int newHP = this.mShip.GetCurrentHP();
    if (newHP != this.mLastHP) {
      this.mLastHP = newHP;
      // Despite its name, curHP holds the total HP here. For example, 750 of 1000 gives the text
      // "750 / 1000" and a fill of 0.75.
      int curHP = this.mShip.GetTotalHP();
      this.mHPText.text = StringUtils.GetFormatedInt(newHP) + " / " + StringUtils.GetFormatedInt(curHP);
      this.mHPProgressFill.fillAmount = (float)newHP / (float)curHP;
    }

    int kills = this.mShip.GetShipGamePlayData().KilledShips();
    if (kills != this.mLastKills) {
      this.mLastKills = kills;
      this.mKills.text = this.mLastKills.ToString();
    }

    int damageDone = this.mShip.GetShipGamePlayData().GetDamageDone();
    if (damageDone != this.mLastDamageDone) {
      this.mLastDamageDone = damageDone;
      this.mDamageDone.text = StringUtils.GetFormatedInt(this.mLastDamageDone);
    }

    // Sibling index decides both the stripe shade and when to recolour, so the tint is skipped
    // while the row keeps its place.
    int siblingIndex = this.transform.GetSiblingIndex();
    if (siblingIndex != this.mLastSiblingIndex) {
      this.mLastSiblingIndex = siblingIndex;

      Color bgColor = Color.black;
      ShipTeam team = this.mShip.GetShipGamePlayData().GetTeam();
      if (team == ShipTeam.PlayerTeam) {
        bgColor = this.mPlayerTeamColor;
      } else if (team == ShipTeam.EnemyTeam) {
        bgColor = this.mEnemyTeamColor;
      } else {
        CSLog.ThrowException("Wrong team:" + (int)team);
      }
      // The local player's row gets the strongest tint (alpha 100/255). Other rows alternate
      // between 40/255 on an even index and 20/255 on an odd one, which gives striped rows.
      if (this.mShip.GetShipGamePlayData().IsLocalPlayer()) {
        bgColor.a = 100f/255f;
      } else {
        if (this.transform.GetSiblingIndex() % 2 == 0) {
          bgColor.a = 40f/255f;
        } else {
          bgColor.a = 20f/255f;
        }
      }

      this.mLevelBg.color = bgColor;
      this.mPlayerNameBg.color = bgColor;
      this.mHPBg.color = bgColor;
      this.mKillsBg.color = bgColor;
      this.mDamagedBg.color = bgColor;
      this.mShipBg.color = bgColor;
    }
  }

  public void SetShip(Ship ship) {
    this.mShip = ship;

    ShipTeam team = this.mShip.GetShipGamePlayData().GetTeam();
    // The local-player check comes before the team check, so the player's own name and class icon
    // use mPlayerColor while the HP bar keeps the player team colour.
    if (this.mShip.GetShipGamePlayData().IsLocalPlayer()) {
      this.mShipClass.color = this.mPlayerColor;
      this.mPlayerName.color = this.mPlayerColor;
      this.mHPProgressFill.color = this.mPlayerTeamColor;
    } else if (team == ShipTeam.PlayerTeam) {
      this.mShipClass.color = this.mPlayerTeamColor;
      this.mPlayerName.color = this.mPlayerTeamColor;
      this.mHPProgressFill.color = this.mPlayerTeamColor;
    } else if (team == ShipTeam.EnemyTeam) {
      this.mShipClass.color = this.mEnemyTeamColor;
      this.mPlayerName.color = this.mEnemyTeamColor;
      this.mHPProgressFill.color = this.mEnemyTeamColor;
    } else {
      CSLog.ThrowException("Wrong team:" + (int)team);
    }

    ShipGamePlayData mShipGamePlayData = this.mShip.GetShipGamePlayData();
    this.mLevel.text = mShipGamePlayData.GetPlayerLevel().ToString();
    this.mRankIcon.SetLevel(mShipGamePlayData.GetPlayerLevel());
    this.mPlayerName.text = mShipGamePlayData.GetPlayerName();
    this.mShipClass.sprite = ShipTypeMethods.GetIcon(ship.GetShipData().GetShipType());
    this.mShipName.text = ship.GetShipData().GetTranslatedFullName().ToUpper();
    // Calling Update directly fills HP, kills, damage, the destroyed icon and the background right
    // away rather than waiting for the next frame.
    Update();
  }

  public Ship GetShip() {
    return this.mShip;
  }
}
