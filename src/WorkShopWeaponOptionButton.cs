/*
 * Displays one weapon option of a class: its thumbnail, lock and check icons, selection frame,
 * level pips and upgrade timer, all recomputed every frame from the current ship and
 * PlayerShipsState. Init must run right after instantiation. It stores the weapon type, class and
 * name, builds one pip per upgradable level, and calls Update once. OnTriggered puts the option on
 * the ship, and saves it as the class choice only when it has been purchased.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WorkShopWeaponOptionButton : MonoBehaviour
{
	[SerializeField] private CanvasGroup mContent;
	[SerializeField] private Transform mLevels;
	[SerializeField] private Color mUnlockedLevelColor;
	[SerializeField] private Color mLockedLevelColor;
	[SerializeField] private Image mThumbnail;
	[SerializeField] private Image mLockIconShadow;
	[SerializeField] private Image mLockIcon;
	[SerializeField] private Image mCheckIconShadow;
	[SerializeField] private Image mCheckIcon;
	[SerializeField] private Image mSelectedFrame;
	[SerializeField] private GameObject mUpgradingIndicator;
	[SerializeField] private Text mUpgradingTimerText;
	[SerializeField] private Image mUpgradingFill;

	private Button mButton;
	private Image[] mLevelImages;

	private ShipWeaponType mWeaponType;
	private int mClassIndex;
	private string mWeaponName;

	private float mTimeElapsed = 0.0f;
	private int mLastTimer = int.MaxValue;

	void Update()
	{
		Ship ship = MenuShipController.Instance.GetCurrentShip();
		string name = ship.GetName();
		
		ShipWeaponData option = GetOption();
		// selected compares this option with the class's current option. saved compares it with
		// the option name stored in PlayerShipsState.
		bool selected = mWeaponName == GetCurrentOption().GetName();
		bool purchased = PlayerShipsState.Instance.GetWeaponClassOptionPurchased(name, mWeaponType, mClassIndex, mWeaponName);
		bool saved = option.GetName() == GetSavedOption().GetName();

		bool upgrading = false;
		TimeSpan timer = TimeSpan.Zero;
		float timeFromStart = 0.0f;
		int level = PlayerShipsState.Instance.GetWeaponClassOptionLevelChecked(name, mWeaponType, mClassIndex, mWeaponName, out upgrading, out timer, out timeFromStart);
		
		mUpgradingIndicator.SetActive(upgrading);
		if(upgrading)
		{
			int newTimer = (int)timer.TotalSeconds;
			if(newTimer != mLastTimer)
			{
				mLastTimer = newTimer;
				mUpgradingTimerText.text = StringUtils.GetFullFormatedTimeSpanWithDays(timer);
			}
			
			mUpgradingFill.fillAmount = timeFromStart;
		}

		mContent.alpha = purchased ? 1.0f : 0.5f;
		mLockIconShadow.gameObject.SetActive(!purchased);
		mLockIcon.gameObject.SetActive(!purchased);
		mCheckIcon.gameObject.SetActive(saved);
		mCheckIconShadow.gameObject.SetActive(saved);
		mSelectedFrame.gameObject.SetActive(selected);

		for(int i = 0; i < mLevelImages.Length; i++)
		{
			if(selected && purchased && level == i)
			{
				// The pip at the current level of a selected, purchased option blinks. With t =
				// mTimeElapsed mod 0.7, the blend is t*t/0.7, which rises from 0 toward 0.7 and
				// then restarts; for example, 0.35 s gives 0.175. The colour therefore never fully
				// reaches the locked colour.
				mLevelImages[i].color = Color.Lerp(mUnlockedLevelColor, mLockedLevelColor, (mTimeElapsed % 0.7f) * (mTimeElapsed % 0.7f) / 0.7f);
			}
			else if(level > i)
			{
				mLevelImages[i].color = mUnlockedLevelColor;
			}
			else
			{
				mLevelImages[i].color = mLockedLevelColor;
			}
		}

		// The option that is already selected cannot be clicked again.
		mButton.interactable = !selected;

		mTimeElapsed += Time.deltaTime;
	}

	public void OnTriggered()
	{
		// Resets the blink, so the pip starts again from the unlocked colour.
		mTimeElapsed = 0.0f;

		Ship ship = MenuShipController.Instance.GetCurrentShip();
		ShipData shipData = ship.GetShipData();
		
		string name = ship.GetName();

		if(PlayerShipsState.Instance.GetWeaponClassOptionPurchased(name, mWeaponType, mClassIndex, mWeaponName))
		{
			PlayerShipsState.Instance.SetWeaponClassOption(name, mWeaponType, mClassIndex, mWeaponName);
		}

		// The option is placed on the ship even when it is not purchased, while the saved class
		// choice changes only for purchased options.
		shipData.GetWeaponClassOptions(mWeaponType, mClassIndex).InstantiateOption(mWeaponName, 0);
	}

	public void Init(ShipWeaponType weaponType, int classIndex, string weaponName)
	{
		// Renames the GameObject after the weapon.
		name = weaponName;
		
		mWeaponType = weaponType;
		mClassIndex = classIndex;
		mWeaponName = weaponName;

		ShipWeaponData option = GetOption();

		mThumbnail.sprite = RuntimeSprites.Instance.GetSprite("weaponThumbnail_" + mWeaponName);

		// There is one pip per level after the base level, so LevelsCount 5 gives 4 pips. The
		// single template pip is cloned to fill that count, or destroyed at once when the option
		// has only one level.
		mLevelImages = new Image[option.LevelsCount() - 1];
		if(mLevelImages.Length > 0)
		{
			for(int i = 1; i < mLevelImages.Length; i++)
			{
				Transform child = (Transform)Instantiate(mLevels.GetChild(0));
				child.SetParent(mLevels, false);
			}
			for(int i = 0; i < mLevelImages.Length; i++)
			{
				mLevelImages[i] = mLevels.GetChild(i).GetComponent<Image>();
			}
		}
		else
		{
			DestroyImmediate(mLevels.GetChild(0).gameObject);
		}

		mButton = GetComponent<Button>();

		//First update variables that may not be initalized due to execution order
		Update();
	}

	private ShipWeaponData GetOption()
	{
		return MenuShipController.Instance.GetCurrentShip().GetShipData().GetWeaponClassOptions(mWeaponType, mClassIndex).GetOption(mWeaponName);
	}

	private ShipWeaponData GetCurrentOption()
	{
		return MenuShipController.Instance.GetCurrentShip().GetShipData().GetWeaponClassOptions(mWeaponType, mClassIndex).GetCurrentOption();
	}

	private ShipWeaponData GetSavedOption()
	{
		ShipData shipData = MenuShipController.Instance.GetCurrentShip().GetShipData();
		// Uses the option name stored in player state for this ship, weapon type and class.
		string name = PlayerShipsState.Instance.GetWeaponClassOption(shipData.GetName(), mWeaponType, mClassIndex);
		return shipData.GetWeaponClassOptions(mWeaponType, mClassIndex).GetOption(name);
	}
}
