/*
 * Drives one weapon class tab in the workshop. Init sets the class index and fills the spot count
 * and the second gun icon. Start hides the tab for weapon types the in-use ship's type cannot
 * carry. Each Update outlines the class on the menu ship, polls upgrade timers across every option
 * of the class, and picks one of four mutually exclusive visual states from whether the class
 * exists and whether this tab is selected in WorkShopSceneController.
 */
using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

using System;

public class WorkShopWeaponButton : MonoBehaviour
{
	#region Inspector Variables

	[SerializeField]
	private WorkShopSceneController	mWorkShopController = null;
	[SerializeField]
	private ShipWeaponType			mWeapon = default(ShipWeaponType);
	[SerializeField]
	private GameObject				mNormalState = null;
	[SerializeField]
	private GameObject				mSelectedState = null;
	[SerializeField]
	private GameObject				mDisabledNormalState = null;
	[SerializeField]
	private GameObject				mDisabledSelectedState = null;
	[SerializeField]
	private Text					mWeaponsCount = null;
	[SerializeField]
	private Image					mIconShadow = null;
	[SerializeField]
	private Image					mIcon = null;
	[SerializeField]
	private GameObject				mWatchIcon = null;
	[SerializeField]
	private GameObject				mProgress = null;
	[SerializeField]
	private Image					mProgressFill = null;

	#endregion

	#region Private Variables

	private Button					mButton = null;

	/// <summary>
	/// Set by Init and returned by GetClass. Until Init runs it is 0.
	/// </summary>
	private int						mClassIndex = 0;

	private string					mShipName = null;
	private ShipData				mShipData = null;

	/// <summary>
	/// Countdown between upgrade polls, with the same 61-frame rhythm as the specification tab.
	/// </summary>
	private int						mCheckFrames = 0;

	#endregion

	#region	Unity Methods

	private void		Start							()
	{
		mShipName																= PlayerShipsState.Instance.GetCurrentInUseShip();
		mShipData																= ShipsData.Instance.GetShipData(mShipName);
		// Interceptors are shown only on cruisers and battleships, and carrier warplanes only on
		// aircraft carriers. Other weapon types are not filtered here.
		if (mWeapon == ShipWeaponType.Interceptor && mShipData.GetShipType() != ShipType.Cruiser && mShipData.GetShipType() != ShipType.Battleship)
		{
			gameObject.SetActive(false);
		}
		else if (mWeapon == ShipWeaponType.CarrierWarplane && mShipData.GetShipType() != ShipType.AircraftCarrier)
		{
			gameObject.SetActive(false);
		}
		mButton																	= GetComponent<Button>();
	}
	private void		Update							()
	{
		WorkShopWeaponButton weaponButton										= mWorkShopController.GetCurrentWeaponButton();

		int weaponClassOptionsCount												= mShipData.WeaponClassOptionsCount(mWeapon);
		bool selected															= (mWorkShopController.GetCurrentWeaponButton() == this);
		// With no classes for this weapon, there is no outline or polling, only the disabled
		// visuals below.
		if (weaponClassOptionsCount > 0)
		{
			// Called every frame so the outline on the ship model follows selection.
			MenuShipController.Instance.SetWeaponClassOutline(mWeapon, mClassIndex, selected);
			if (mCheckFrames <= 0)
			{
				mCheckFrames														= 60;

				TimeSpan		time												= TimeSpan.Zero;
				float			progress											= 0.0f;
				bool			stillUpgrading										= false;

				ShipWeaponClassOptions options										= mShipData.GetWeaponClassOptions(mWeapon, mClassIndex);
				ShipWeaponData firstOption											= options.GetFirstOption();
				// Walks every option of the class through GetNextOption until it returns null. The
				// do-while assumes GetFirstOption returns an option.
				do
				{
					bool		loopStillUpgrading									= false;
					float		loopProgress										= 0.0f;
					PlayerShipsState.Instance.GetWeaponClassOptionLevelChecked
						(
							mShipName,
							mWeapon,
							mClassIndex,
							firstOption.GetName(),
							out loopStillUpgrading,
							out time,
							out loopProgress
						);
					if (loopStillUpgrading)
					{
						if (!stillUpgrading)
						{
							stillUpgrading											= true;
							// The first upgrading option seeds progress, and later upgrading ones
							// keep the highest value. For example, options at 0.3 and 0.7 show
							// 0.7, while a non-upgrading option is ignored.
							progress												= loopProgress;
						}
						else
						{
							progress												= Math.Max(progress, loopProgress);
						}
					}

					firstOption														= options.GetNextOption(firstOption.GetName());
				} while (firstOption != null);

				if (stillUpgrading)
				{
					mProgressFill.fillAmount										= progress;
				}
				if (mWatchIcon.activeSelf != stillUpgrading)
				{
					mWatchIcon.SetActive(stillUpgrading);
				}
				if (mProgress.activeSelf != stillUpgrading)
				{
					mProgress.SetActive(stillUpgrading);
				}
			}
			else
			{
				--mCheckFrames;
			}
		}

		// Exactly one of these four is true, based on whether the class exists and whether this
		// tab is selected.
		bool	normalState									= (weaponClassOptionsCount > 0 && !selected);
		bool	selectedState								= (weaponClassOptionsCount > 0 && selected);
		bool	disabledNormalState							= (weaponClassOptionsCount == 0 && !selected);
		bool	disabledSelectedState						= (weaponClassOptionsCount == 0 && selected);

		if (mNormalState.activeSelf != normalState)
		{
			mNormalState.SetActive(normalState);
		}
		if (mSelectedState.activeSelf != selectedState)
		{
			mSelectedState.SetActive(selectedState);
		}
		if (mDisabledNormalState.activeSelf != disabledNormalState)
		{
			mDisabledNormalState.SetActive(disabledNormalState);
		}
		if (mDisabledSelectedState.activeSelf != disabledSelectedState)
		{
			mDisabledSelectedState.SetActive(disabledSelectedState);
		}

		mButton.interactable	= !selected;
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Sets which class of this weapon type the tab stands for and fills its count label. For
	/// second guns, it also picks the icon from the option types. It reads the ship itself, so it
	/// does not depend on Start having run.
	/// </summary>
	public void		Init							(int classIndex)
	{
		mClassIndex																= classIndex;

		ShipData			shipData											= ShipsData.Instance.GetShipData(PlayerShipsState.Instance.GetCurrentInUseShip());
		int					weaponClassOptionsCount								= shipData.WeaponClassOptionsCount(mWeapon);
		if (weaponClassOptionsCount == 0)
		{
			// A weapon type with no classes shows "x0" and skips the class lookup, which would
			// need an existing class.
			mWeaponsCount.text													= "x0";
		}
		else
		{
			// The label shows the class's spot count. For example, 2 spots gives "x2".
			mWeaponsCount.text													= "x" + shipData.GetWeaponClassOptions(mWeapon, mClassIndex).SpotsCount();
			if (mWeapon == ShipWeaponType.SecondGun)
			{
				bool																antiShip = false;
				bool																antiAircraft = false;

				ShipWeaponClassOptions												classOptions = shipData.GetWeaponClassOptions(mWeapon, classIndex);
				ShipWeaponData														weaponData = classOptions.GetFirstOption();
				do
				{
					ShipSecondGunData												secondGunData = (ShipSecondGunData)weaponData;
					if (secondGunData.GetGunType() == ShipSecondGunType.AntiShip)
					{
						antiShip														= true;
					}
					else if (secondGunData.GetGunType() == ShipSecondGunType.AntiAircraft)
					{
						antiAircraft													= true;
					}
					weaponData															= classOptions.GetNextOption(weaponData.GetName());
				} while (weaponData != null);

				// Every option in a second gun class must share one gun type, since the single
				// icon below stands for the whole class.
				if (antiShip && antiAircraft)
				{
					CSLog.ThrowException("Mixed weapon types in one class");
				}

				// If no anti-ship option is found, the anti-aircraft sprite is used. Both the
				// shadow and the icon get the same sprite.
				Sprite																iconSprite = RuntimeSprites.Instance.GetSprite(antiShip ? "projectileSmall" : "antiAircraftBullet");
				mIconShadow.sprite													= iconSprite;
				mIcon.sprite														= iconSprite;
			}
		}
	}
	public int		GetClass						()
	{
		return mClassIndex;
	}
	public ShipWeaponType	GetWeaponType			()
	{
		return mWeapon;
	}

	#endregion
}
