/*
 * Popup for restoring the in-use ship's durability with gold. Start fills the ship's name, stars
 * and icons and seeds a ValueLerp with the current durability. Update eases the shown percentage
 * toward the stored value, toggles the full label and the restore button, and rewrites the timer
 * and price texts only when they change. A paid restore sets durability to 100 and waits for the
 * eased value to reach 100 before a delayed close; without enough gold the popup opens the market
 * on its gold tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RestoreDurabilityPopupController : PopupBase {

	[SerializeField] Text mShipNameText;
	[SerializeField] Transform mShipStars;
	[SerializeField] Image mShipTypeIcon;
	[SerializeField] Image mShipIconStroke;
	[SerializeField] Image mShipIconBg;
	[SerializeField] Image mShipIconFill;
	[SerializeField] Text mDurabilityPercentsText;
	[SerializeField] Image mDurabilityProgressFill;
	[SerializeField] Animator mDurabilityIconAnimator;
	[SerializeField] Text mPriceText;
	[SerializeField] GameObject mRestoreButton;
	[SerializeField] Text mDurabilityFullText;
	[SerializeField] Text mAutoRestoreTimer;

	[SerializeField] AudioClip mNoGoldSound;
	[SerializeField] AudioClip mRestoreSound;

	private State mState = State.Normal;
	private ValueLerp mDurabilityValueLerp;

	/// <summary>
	/// int.MaxValue marks "never written", so the first Update always writes both texts.
	/// </summary>
	private int mLastTimer = int.MaxValue;
	private int mLastPrice = int.MaxValue;

	protected override void Start () {
		base.Start();

		string currentInUseShipId = PlayerShipsState.Instance.GetCurrentInUseShip();
		ShipData shipData = ShipsData.Instance.GetShipData(currentInUseShipId);
		mShipNameText.text = shipData.GetTranslatedFullName().ToUpper();
		// Expects at least five star children under mShipStars; children with an index below the
		// star count are shown, e.g. 3 stars shows children 0 to 2.
		for(int i = 0; i < 5; i++) {
			mShipStars.GetChild(i).gameObject.SetActive(i < shipData.GetStarsCount());
		}

		mShipTypeIcon.sprite = shipData.GetShipType().GetIcon();
		mShipIconStroke.sprite = shipData.GetShipStrokeIcon();
		mShipIconFill.sprite = shipData.GetShipFillIcon();
		mShipIconBg.sprite = shipData.GetShipFillIcon();

		mDurabilityValueLerp = new ValueLerp(PlayerShipsState.Instance.GetDurability(currentInUseShipId), 1.0f);
	}

	protected override void Update () {
		string currentInUseShipId = PlayerShipsState.Instance.GetCurrentInUseShip();
		// The shown value eases over 1 second toward the stored durability and is rounded to whole
		// percents for the fills, label and warning animation.
		int durability = Mathf.RoundToInt(mDurabilityValueLerp.Update(PlayerShipsState.Instance.GetDurability(currentInUseShipId)));
		float percentsValue = durability / 100.0f;

		mDurabilityProgressFill.fillAmount = percentsValue;
		mShipIconFill.fillAmount = percentsValue;
		mDurabilityPercentsText.text = durability + "%";
		mDurabilityIconAnimator.SetBool("running", durability <= 20);

		// Uses the stored value, not the eased one, so the restore button hides as soon as a
		// restore happens while the bar is still filling.
		bool durabilityIsFull = PlayerShipsState.Instance.GetDurability(currentInUseShipId) == 100;
		mDurabilityFullText.gameObject.SetActive(durabilityIsFull);
		mRestoreButton.SetActive(!durabilityIsFull);

		TimeSpan autorestoreTimeSpan = PlayerShipsState.Instance.GetTimeToAutoRestoreDurability(currentInUseShipId);
		int currentTimer = (int)autorestoreTimeSpan.TotalSeconds;
		if(currentTimer != mLastTimer) {
			mLastTimer = currentTimer;
			mAutoRestoreTimer.text = StringUtils.GetFullFormatedTimeSpan(autorestoreTimeSpan);
		}

		int price = GetPrice();
		if(price != mLastPrice) {
			mLastPrice = price;
			mPriceText.text = StringUtils.GetFormatedInt(mLastPrice);
		}

		// The state moves to WaitToClose right away, so the close coroutine starts only once even
		// though later frames still read 100.
		if(mState == State.WaitForDurabilityToFill && durability == 100) {
			mState = State.WaitToClose;
			// The coroutine is started by its name string, so renaming CloseAfterSomeTime breaks
			// this call without a compile error.
			StartCoroutine("CloseAfterSomeTime");
		}

		base.Update();
	}

	#region Events
	public void OnCloseTriggered () {
		Close();
	}

	public override void OnBackButton() {
		base.OnBackButton();
		OnCloseTriggered();
	}

	public void OnRestoreTriggered () {
		int price = GetPrice();
		// Gold equal to the price is enough to pay.
		if(price <= GameData.Instance.GetCurrency().Gold()) {
			AnalyticsManager.Instance.OneParameterEvent("durability_restored", "gold", price);
			GameData.Instance.GetCurrency().SpendGold(price);
			Sound2DManager.Instance.PlaySFX(mRestoreSound);
			PlayerShipsState.Instance.SetDurability(PlayerShipsState.Instance.GetCurrentInUseShip(), 100);

			mState = State.WaitForDurabilityToFill;
		} else {
			AnalyticsManager.Instance.SimpletEvent("durability_restore_failed");
			Close();
			Sound2DManager.Instance.PlaySFX(mNoGoldSound);
			// The tab is stored before the market scene is pushed, so the market's Awake opens the
			// gold page.
			MarketTabs.SetCurrentTab(MarketTabs.Tab.Gold);
			MySceneManager.PushScene(Scenes.MARKET_SCENE);
		}
	}
	#endregion Events

	private int GetPrice() {
		int durability = PlayerShipsState.Instance.GetDurability(PlayerShipsState.Instance.GetCurrentInUseShip());
		// Price falls linearly from 30 at 0 durability to 0 at 100, e.g. durability 40 gives 30 -
		// 12 = 18 and durability 70 gives 30 - 21 = 9.
		return Mathf.RoundToInt(30 - durability / 3.333333333f);
	}

	private IEnumerator CloseAfterSomeTime() {
		yield return new WaitForSeconds(0.5f);
		Close();
	}

	private enum State {
		Normal,
		WaitForDurabilityToFill,
		WaitToClose
	}
}
