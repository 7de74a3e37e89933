/*
 * Shows a title and a row of level pips for the workshop's selected ship specification or weapon,
 * refreshed every frame. Without a current ship or selection the content is hidden. The pips are
 * rebuilt from a template child only when the selection changes, tracked by remembering the last
 * button or weapon data. Each frame the pips are coloured against the current level, and the pip
 * at that level pulses.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class WorkShopUpgradeInfo : MonoBehaviour 
{
	[SerializeField]
	private GameObject mContent;
	[SerializeField]
	private WorkShopSceneController mWorkShopController;
	[SerializeField]
	private Text mTopText;
	[SerializeField]
	private Transform mLevelsTransform;
	[SerializeField]
	private Color mUnlockedLevelColor;
	[SerializeField]
	private Color mLockedLevelColor;
	
	/// <summary>
	/// Clones of the template, rebuilt only when the selection changes. Null when no pips are
	/// shown.
	/// </summary>
	private Image[] mLevelImages;
	/// <summary>
	/// The selection the pips were built for. Each branch clears the other, so returning to a
	/// previous selection rebuilds the pips.
	/// </summary>
	private WorkShopSpecificationButton mLastWorkShopSpecificationButton;
	private ShipWeaponData mLastWeaponData;
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mCurrentLevel;

	/// <summary>
	/// Advances only on frames where the panel is shown, and drives only the pulse.
	/// </summary>
	private float mTimeElapsed;
	// Update is called once per frame
	void Update () 
	{
		Ship currentShip = MenuShipController.Instance.GetCurrentShip();
		if(currentShip == null)
		{
			mContent.SetActive(false);
			return;
		}

		WorkShopSpecificationButton workShopSpecificationButton = mWorkShopController.GetCurrentSpecificationButton();
		WorkShopWeaponButton workShopWeaponButton = mWorkShopController.GetCurrentWeaponButton();
		ShipData shipData = currentShip.GetShipData();
		string shipName = currentShip.GetName();

		// -1 keeps the current pips. Any other value is one less than the level count, so 5 levels
		// give 4 pips.
		int newLevelsCount = -1;
		bool clearLevels = false;
		if(workShopSpecificationButton != null)
		{
			if(!mContent.activeSelf)
				mContent.SetActive(true);
			ShipSpecification shipSpecification = shipData.GetSpecification(workShopSpecificationButton.GetSpecificationType());
			mCurrentLevel = PlayerShipsState.Instance.GetSpecificationLevelUnchecked(shipName, workShopSpecificationButton.GetSpecificationType());
			// The title and level refresh every frame for specifications, but the pips rebuild
			// only when the button changes.
			mTopText.text = ShipSpecificationMethods.GetTranslatedName(workShopSpecificationButton.GetSpecificationType()).ToUpper();

			if(mLastWorkShopSpecificationButton != workShopSpecificationButton)
			{
				mLastWorkShopSpecificationButton = workShopSpecificationButton;
				mLastWeaponData = null;
				newLevelsCount = shipSpecification.LevelsCount() - 1;
			}
		}
		else if(workShopWeaponButton != null)
		{
			if(!mContent.activeSelf)
				mContent.SetActive(true);
			ShipWeaponType weaponType = workShopWeaponButton.GetWeaponType();

			// For secondary guns the title comes from the gun type further down, and only when the
			// weapon changes.
			string typeName = string.Empty;
			if(weaponType == ShipWeaponType.MainGun)
				typeName = LanguageManager.Instance.GetTextValue("MainGuns").ToUpper();
			else if(weaponType == ShipWeaponType.SecondGun)
				typeName = string.Empty;
			else if(weaponType == ShipWeaponType.Torpedo)
				typeName = LanguageManager.Instance.GetTextValue("Torpedoes").ToUpper();
			else if(weaponType == ShipWeaponType.CarrierWarplane)
				typeName = LanguageManager.Instance.GetTextValue("Aircrafts").ToUpper();
			else if(weaponType == ShipWeaponType.Interceptor)
				typeName = LanguageManager.Instance.GetTextValue("Interceptors").ToUpper();
			else
				CSLog.ThrowException("Unknown spec:" + (int)weaponType); 

			// With no options of this type the pips are removed and only the title is shown.
			if(shipData.WeaponClassOptionsCount(workShopWeaponButton.GetWeaponType()) > 0)
			{
				ShipWeaponData shipWeaponData = shipData.GetWeaponClassOptions(workShopWeaponButton.GetWeaponType(), 
				                                                               workShopWeaponButton.GetClass()).GetCurrentOption();
				mCurrentLevel = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked(shipName, weaponType,
				                                                                             workShopWeaponButton.GetClass(),
				                                                                             shipWeaponData.GetName());
				if(mLastWeaponData != shipWeaponData)
				{
					mLastWeaponData = shipWeaponData;
					mLastWorkShopSpecificationButton = null;
					newLevelsCount = shipWeaponData.LevelsCount() - 1;
					
					if(weaponType == ShipWeaponType.SecondGun)
					{
                        string key = ((ShipSecondGunData)shipWeaponData).GetGunType() == ShipSecondGunType.AntiAircraft ? "SecondGunsAntiAircraft" : "SecondGunsAntiShip";
						typeName = LanguageManager.Instance.GetTextValue(key).ToUpper();
					}

					// Weapon titles are written only when the option changes, so the text persists
					// afterwards.
					mTopText.text = typeName;
				}
			}
			else
			{
				mLastWeaponData = null;
				mLastWorkShopSpecificationButton = null;
				clearLevels = true;

				mTopText.text = typeName;
			}
		}
		else
		{
			mLastWorkShopSpecificationButton = null;
			mLastWeaponData = null;
			if(mContent.activeSelf)
				mContent.SetActive(false);
			return;
		}

		if(clearLevels)
		{
			if(mLevelImages != null)
			{
				for(int i = 0; i < mLevelImages.Length; i++)
					DestroyImmediate(mLevelImages[i].gameObject);
			}
			mLevelImages = null;
		}

		if(newLevelsCount != -1)
		{
			if(mLevelImages != null)
			{
				for(int i = 0; i < mLevelImages.Length; i++)
					DestroyImmediate(mLevelImages[i].gameObject);
			}
			mLevelImages = new Image[newLevelsCount];

			// Child 0 is the template. It is active only during cloning so the clones start
			// active, and the clones are added after it so it stays at index 0.
			Transform template = mLevelsTransform.GetChild(0);
			template.gameObject.SetActive(true);
			for(int i = 0; i < newLevelsCount; i++)
			{
				mLevelImages[i] = Instantiate(template).GetComponent<Image>();
				mLevelImages[i].transform.SetParent(mLevelsTransform, false);
			}
			template.gameObject.SetActive(false);
		}

		if(mLevelImages != null)
		{
			for(int i = 0; i < mLevelImages.Length; i++)
			{
				// Pips below the current level show the unlocked colour and pips above show the
				// locked colour. A level at or past the pip count leaves every pip unlocked.
				if(i == mCurrentLevel)
				{
					// The blend factor is (t mod 0.7)² / 0.7, rising from 0 to just under 0.7
					// before snapping back. At 0.35 s it is 0.175, and the pip never fully reaches
					// the locked colour.
					mLevelImages[i].color = Color.Lerp(mUnlockedLevelColor, mLockedLevelColor, (mTimeElapsed % 0.7f) * (mTimeElapsed % 0.7f) / 0.7f);
				}
				else if(mCurrentLevel > i)
				{
					mLevelImages[i].color = mUnlockedLevelColor;
				}
				else
				{
					mLevelImages[i].color = mLockedLevelColor;
				}
			}
		}

		mTimeElapsed += Time.deltaTime;
	}
}
