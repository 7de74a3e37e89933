/*
 * Runs the pooled screen marker for one interceptor warplane. Binding colors the icon and HP bar
 * by owner. Update projects the plane, 10 units up, into the parent rect, fades the marker by
 * distance from the player's ship, and updates the HP and remaining-lifetime fills. After
 * OnInterceptorWarplaneInstanceDie, it holds the last position, fades for half a second and
 * returns to GamePlayInterceptorWarplaneIndicators.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayInterceptorWarplaneIndicator : MonoBehaviour
{
	[SerializeField]
	private Image mIcon;
	[SerializeField]
	private CanvasGroup mCanvasGroup;
	[SerializeField]
	private Image mHPProgress;
	[SerializeField]
	private Image mTimeToLiveProgress;
	[SerializeField]
	private Color mPlayerColor;
	[SerializeField]
	private Color mPlayerTeamColor;
	[SerializeField]
	private Color mEnemyTeamColor;

	private InAirInterceptorWarplaneInstance mInterceptorWarplaneInstance;
	private RectTransform mRectTransform;
	private RectTransform mParentRectTransform;
	private Vector3 mLastWarplanePosition;
	private bool mIsDead;
	private float mDieTime;
	private int mLastHP = -1;

	private void Awake ()
	{
		mRectTransform = GetComponent<RectTransform> ();
	}

	private void Update ()
	{
		if (mIsDead) {
			// fillup reaches 1 half a second after death; then the plane reference is cleared and
			// the marker goes back to the pool.
			var fillup = (Time.time - mDieTime) / 0.5f;
			if (fillup > 1.0f) {
				mInterceptorWarplaneInstance = null;
				GamePlayInterceptorWarplaneIndicators.Instance.OnIndicatorDone (this);
				return;
			} else {
				if (mCanvasGroup.alpha > 0.0f) {
					mCanvasGroup.alpha -= Time.deltaTime * 2.0f;
				}
			}
		}

		var position = mIsDead ? mLastWarplanePosition : mInterceptorWarplaneInstance.transform.position;
		var viewPortPoint = GamePlayGlobalData.Instance.GetWorldCamera ().WorldToViewportPoint (position + new Vector3 (0.0f, 10f, 0.0f));
		if (viewPortPoint.z > 0.0f && MyMath.IsInUnitRectangle (viewPortPoint)) {
			// Scale is written only when it differs, so an on-screen marker does not rewrite it
			// every frame.
			if (mRectTransform.localScale != Vector3.one) {
				mRectTransform.localScale = Vector3.one;
			}
			mRectTransform.anchoredPosition = new Vector2 (viewPortPoint.x * mParentRectTransform.rect.width,
				viewPortPoint.y * mParentRectTransform.rect.height);
		} else {
			if (mRectTransform.localScale != Vector3.zero) {
				mRectTransform.localScale = Vector3.zero;
			}
			return;
		}

		// For a dead plane only position and fade are handled; its owner, HP and lifetime are not
		// read.
		if (mIsDead) {
			return;
		}

		mLastWarplanePosition = position;

		var player = GamePlayShipsManager.Instance.GetPlayerShip ();
		if (!player) {
			ChangeVisibility (false);
			return;
		}

		var playerInstance = mInterceptorWarplaneInstance.GetOwner () == player;
		if (playerInstance) {
			ChangeVisibility (true);
		} else {
			var isPlayerDead = player.GetState () == ShipState.Dead;
			var isSameTeam = mInterceptorWarplaneInstance.GetOwner ().GetShipGamePlayData ().GetTeam () == player.GetShipGamePlayData ().GetTeam ();
			var to = isPlayerDead ? GamePlayGlobalData.Instance.GetWorldCameraPos () : player.transform.position;
			to.y = 0.0f;
			// Friendly interceptors stay visible up to 1500 units away, enemy ones up to 1000,
			// measured to the player's ship or, once it is dead, to the camera position with y set
			// to 0.
			var goodDistance = isSameTeam ? 12.0f * 125.0f : 8.0f * 125.0f;
			var distance = Vector3.Distance (position, to);
			ChangeVisibility (distance < goodDistance);
		}

		var hp = mInterceptorWarplaneInstance.GetCurrentHP ();
		if (mLastHP != hp) {
			mLastHP = hp;
			// The float cast turns, for example, 30 of 40 HP into a 0.75 fill.
			mHPProgress.fillAmount = mInterceptorWarplaneInstance.GetCurrentHP () / (float)mInterceptorWarplaneInstance.GetTotalHP ();
		}

		// The lifetime fill is compared first and set only when the rate changed.
		var timeToLive = mInterceptorWarplaneInstance.GetTimeToLiveRate ();
		if (mTimeToLiveProgress.fillAmount != timeToLive) {
			mTimeToLiveProgress.fillAmount = timeToLive;
		}
	}

	public void SetInterceptorWarplaneInstance (InAirInterceptorWarplaneInstance instance)
	{
		mInterceptorWarplaneInstance = instance;
		mParentRectTransform = transform.parent.GetComponent<RectTransform> ();
		mLastWarplanePosition = Vector3.zero;
		mIsDead = false;
		mDieTime = 0.0f;
		// -1 forces the first Update to set the HP bar.
		mLastHP = -1;
		var playerShip = instance.GetOwner ();
		var color = Color.black;
		var team = playerShip.GetShipGamePlayData ().GetTeam ();
		var myPlayerShip = GamePlayShipsManager.Instance.GetPlayerShip ();
		// The local player's own planes take mPlayerColor before the team checks; an unknown team
		// throws.
		if (playerShip == myPlayerShip) {
			color = mPlayerColor;
		} else if (team == ShipTeam.PlayerTeam) {
			color = mPlayerTeamColor;
		} else if (team == ShipTeam.EnemyTeam) {
			color = mEnemyTeamColor;
		} else {
			CSLog.ThrowException ("Wrong team:" + team);
		}
		// Only the icon and HP bar are tinted; the lifetime bar keeps its own color.
		mIcon.color = mHPProgress.color = color;
		mCanvasGroup.alpha = 0.0f;
		mRectTransform.localScale = Vector3.zero;
	}

	public InAirInterceptorWarplaneInstance GetInterceptorWarplaneInstance ()
	{
		return mInterceptorWarplaneInstance;
	}

	public void OnInterceptorWarplaneInstanceDie ()
	{
		mIsDead = true;
		mDieTime = Time.time;
	}

	private void ChangeVisibility (bool visible)
	{
		if (visible) {
			if (mCanvasGroup.alpha < 1.0f) {
				// Alpha moves 4 per second of Time.deltaTime, so a full fade takes about 0.25 s;
				// the plane gets the new visibility flag immediately.
				mCanvasGroup.alpha += Time.deltaTime * 4.0f;
			}
		} else {
			if (mCanvasGroup.alpha > 0.0f) {
				mCanvasGroup.alpha -= Time.deltaTime * 4.0f;
			}
		}

		mInterceptorWarplaneInstance.SetVisible (visible);
	}
}
