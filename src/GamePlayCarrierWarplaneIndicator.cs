/*
 * Drives one pooled screen marker for a carrier warplane. SetCarrierWarplaneInstance binds the
 * plane, colors the marker by owner and shows the torpedo or bomb icon. Each frame, Update places
 * the marker above the plane, fades it by distance to the player's ship and mirrors HP onto a fill
 * bar. GamePlayCarrierWarplaneIndicators calls the die, landed and threw-weapon hooks. After a die
 * or land, the marker holds its last position, fades for half a second, then hands itself back to
 * that manager for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayCarrierWarplaneIndicator : MonoBehaviour
{
	[SerializeField]
	private CanvasGroup mCanvasGroup;
	[SerializeField]
	private Image mBombIcon;
	[SerializeField]
	private Image mTorpedoIcon;
	[SerializeField]
	private Image mHPProgress;
	[SerializeField]
	private Color mPlayerColor;
	[SerializeField]
	private Color mPlayerTeamColor;
	[SerializeField]
	private Color mEnemyTeamColor;

	private InAirCarrierWarplaneInstance mCarrierWarplaneInstance;
	private GamePlayGlobalData mGamePlayGlobalData;
	private RectTransform mRectTransform;
	private RectTransform mParentRectTransform;
	private Vector3 mLastWarplanePosition;
	private bool mIsDead;
	private float mDieTime;
	/// <summary>
	/// Starts at -1 so the first Update sees a change and sets the HP bar.
	/// </summary>
	private int mLastHP = -1;

	private void Awake ()
	{
		mRectTransform = GetComponent<RectTransform> ();
		mGamePlayGlobalData = GamePlayGlobalData.Instance;
	}

	private void Update ()
	{
		if (mIsDead) {
			// fillup runs from 0 to 1 over 0.5 s after death; past 1, the plane reference is
			// dropped and the marker returns to the pool. Alpha falls by 2 per second here, so an
			// opaque marker reaches 0 in that half second.
			var fillup = (mGamePlayGlobalData.GetTime () - mDieTime) / 0.5f;
			if (fillup > 1.0f) {
				mCarrierWarplaneInstance = null;
				GamePlayCarrierWarplaneIndicators.Instance.OnIndicatorDone (this);
				return;
			} else {
				var alpha = mCanvasGroup.alpha;
				if (alpha > 0.0f) {
					mCanvasGroup.alpha = alpha - Time.deltaTime * 2.0f;
				}
			}
		}

		// After death, the plane object is not read; the position stored on the last live frame is
		// used instead.
		var position = mIsDead ? mLastWarplanePosition : mCarrierWarplaneInstance.transform.position;
		// The point is offset 10 units up so the marker sits above the plane; z > 0 means it is in
		// front of the camera. Behind the camera or outside the unit rectangle, the marker is
		// scaled to zero rather than deactivated.
		var viewPortPoint = mGamePlayGlobalData.GetWorldCamera ().WorldToViewportPoint (position + new Vector3 (0.0f, 10f, 0.0f));
		if (viewPortPoint.z > 0.0f && MyMath.IsInUnitRectangle (viewPortPoint)) {
			mRectTransform.localScale = Vector3.one;

			// Viewport 0..1 is scaled by the parent rect size; for example, x = 0.25 on an
			// 800-wide parent gives an anchored x of 200.
			mRectTransform.anchoredPosition = new Vector2 (viewPortPoint.x * mParentRectTransform.rect.width,
				viewPortPoint.y * mParentRectTransform.rect.height);
		} else {
			if (mRectTransform.localScale != Vector3.zero) {
				mRectTransform.localScale = Vector3.zero;
			}
			return;
		}

		// A dying marker only tracks position and fade; the visibility and HP steps below need the
		// live plane.
		if (mIsDead) {
			return;
		}

		mLastWarplanePosition = position;

		var player = GamePlayShipsManager.Instance.GetPlayerShip ();
		if (!player) {
			ChangeVisibility (false);
			return;
		}

		var playerInstance = mCarrierWarplaneInstance.GetOwner () == player;
		if (playerInstance) {
			ChangeVisibility (true);
		} else {
			var isPlayerDead = player.GetState () == ShipState.Dead;
			var isSameTeam = mCarrierWarplaneInstance.GetOwner ().GetShipGamePlayData ().GetTeam () == player.GetShipGamePlayData ().GetTeam ();
			// Distance is measured to the player's ship, or to the camera position once that ship
			// is dead, with the target's y set to 0.
			var to = isPlayerDead ? GamePlayGlobalData.Instance.GetWorldCameraPos () : player.transform.position;
			to.y = 0.0f;
			float goodDistance = 0;
			var weaponType = mCarrierWarplaneInstance.GetRoute ().GetTargetWeapon ();
			if (weaponType == CarrierWarplaneTargetWeapon.Torpedoes) {
				// Allied planes show from farther away than enemy ones: torpedo planes within 1350
				// or 900 units, bombers within 900 or 600.
				goodDistance = isSameTeam ? 12.0f * 112.5f : 8.0f * 112.5f;
			} else if (weaponType == CarrierWarplaneTargetWeapon.Bombs) {
				goodDistance = isSameTeam ? 8.0f * 112.5f : 600.0f;
			} else {
				CSLog.ThrowException ("Unknown weapon:" + weaponType);
			}
			var distance = Vector3.Distance (position, to);
			ChangeVisibility (distance < goodDistance);
		}

		var hp = mCarrierWarplaneInstance.GetCurrentHP ();
		if (mLastHP != hp) {
			mLastHP = hp;
			// The cast to float makes 30 of 40 HP give a 0.75 fill instead of integer 0.
			mHPProgress.fillAmount = mCarrierWarplaneInstance.GetCurrentHP () / (float)mCarrierWarplaneInstance.GetTotalHP ();
		}
	}

	public void SetCarrierWarplaneInstance (InAirCarrierWarplaneInstance instance)
	{
		mCarrierWarplaneInstance = instance;
		// The parent rect is read here, so the marker must already be parented; the manager
		// parents new instances before calling this.
		mParentRectTransform = transform.parent.GetComponent<RectTransform> ();
		mLastWarplanePosition = Vector3.zero;
		mIsDead = false;
		mDieTime = 0.0f;
		mLastHP = -1;
		var playerShip = instance.GetOwner ();
		var color = Color.black;
		var team = playerShip.GetShipGamePlayData ().GetTeam ();
		var myPlayerShip = GamePlayShipsManager.Instance.GetPlayerShip ();
		// The local player's own planes take mPlayerColor even though they are also on the player
		// team; any team other than the two handled ones throws.
		if (playerShip == myPlayerShip) {
			color = mPlayerColor;
		} else if (team == ShipTeam.PlayerTeam) {
			color = mPlayerTeamColor;
		} else if (team == ShipTeam.EnemyTeam) {
			color = mEnemyTeamColor;
		} else {
			CSLog.ThrowException ("Wrong team:" + team);
		}

		var warplaneType = instance.GetWarplaneType ();
		if (warplaneType == InAirWarplaneType.TorpedoBomber) {
			mTorpedoIcon.enabled = true;
			mBombIcon.enabled = false;
		} else if (warplaneType == InAirWarplaneType.DiveBomber) {
			mTorpedoIcon.enabled = false;
			mBombIcon.enabled = true;
		} else {
			CSLog.ThrowException ("Unknown warplane type:" + warplaneType);
		}

		mHPProgress.color = mTorpedoIcon.color = mBombIcon.color = color;
		// Starts transparent and at zero scale, so it appears only after Update positions it and
		// ChangeVisibility fades it in.
		mCanvasGroup.alpha = 0.0f;
		mRectTransform.localScale = Vector3.zero;
	}

	public InAirCarrierWarplaneInstance GetCarrierWarplaneInstance ()
	{
		return mCarrierWarplaneInstance;
	}

	public void OnCarrierWarplaneInstanceDie ()
	{
		mIsDead = true;
		mDieTime = Time.time;
	}

	public void OnCarrierWarplaneInstanceThrewWeapon ()
	{
		// Hides both weapon icons while the HP bar stays.
		mTorpedoIcon.enabled = false;
		mBombIcon.enabled = false;
	}

	public void OnCarrierWarplaneInstanceLanded ()
	{
		// Landing takes the same fade-out and pooling path as death.
		mIsDead = true;
		mDieTime = Time.time;
	}

	private void ChangeVisibility (bool visible)
	{
		// Alpha moves by 4 per second of gameplay delta time, so a full fade takes about 0.25 s.
		// The plane itself is told the target visibility at once.
		var alpha = mCanvasGroup.alpha;
		if (visible) {
			if (alpha < 1.0f) {
				mCanvasGroup.alpha = alpha + mGamePlayGlobalData.GetDeltaTime () * 4.0f;
			}
		} else {
			if (alpha > 0.0f) {
				mCanvasGroup.alpha = alpha - mGamePlayGlobalData.GetDeltaTime () * 4.0f;
			}
		}

		mCarrierWarplaneInstance.SetVisible (visible);
	}
}
