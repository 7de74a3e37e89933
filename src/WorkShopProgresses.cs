/*
 * Fills the workshop's stat bars for the selected specification or weapon button. Each Update asks
 * WorkShopSceneController which button is current and sends it to one Set*Progress method per
 * kind. Each of those methods reads the current ship, the player's level and purchase state, and
 * the global minimum and maximum level data, then passes current, next, min and max values to up
 * to four WorkShopProgress bars. The bars are split into a left and a right group, which are
 * toggled as a whole. The mLast* fields remember what was last drawn so the bars are only redrawn
 * when the selection changes. OnBought and OnUpgraded clear those fields to force a redraw.
 */
using UnityEngine;
using SmartLocalization;

using System;

public class WorkShopProgresses : MonoBehaviour
{
	#region Inspector Variables

	[SerializeField]
	private WorkShopSceneController							mWorkShopController				= null;
	[SerializeField]
	private GameObject										mContent						= null;
	[SerializeField]
	private GameObject										mLeftProgresses					= null;
	[SerializeField]
	private GameObject										mRightProgresses				= null;
	[SerializeField]
	private WorkShopProgress								mProgress1						= null;
	[SerializeField]
	private WorkShopProgress								mProgress2						= null;
	[SerializeField]
	private WorkShopProgress								mProgress3						= null;
	[SerializeField]
	private WorkShopProgress								mProgress4						= null;
	[SerializeField]
	private Sprite											mWeaponHPIcon					= null;
	[SerializeField]
	private Sprite											mWeaponRangeIcon				= null;
	[SerializeField]
	private Sprite											mWeaponDamageIcon				= null;
	[SerializeField]
	private Sprite											mWeaponReloadTimeIcon			= null;
	[SerializeField]
	private Sprite											mWeaponDPSIcon					= null;
	[SerializeField]
	private Sprite											mWeaponAccuracyIcon				= null;
	[SerializeField]
	private Sprite											mWeaponSpeedIcon				= null;
	[SerializeField]
	private Sprite											mWeaponCountIcon				= null;

	#endregion

	#region Private Variables

	/// <summary>
	/// Name of the specification last drawn, or null when a weapon was drawn last or a redraw is
	/// forced.
	/// </summary>
	private string											mLastSpecification				= null;
	/// <summary>
	/// Name of the weapon option last drawn. Together with mLastWeaponClass it forms the change key
	/// for the weapon methods.
	/// </summary>
	private string											mLastWeapon						= null;
	/// <summary>
	/// -1 matches no real class, so it forces the next weapon draw.
	/// </summary>
	private int												mLastWeaponClass				= -1;
	/// <summary>
	/// Set only by OnUpgraded and cleared at the end of every Update, so it is true for just the
	/// one redraw that follows an upgrade. That redraw passes it on to every bar.
	/// </summary>
	private bool											mUpgraded						= false;

	#endregion

    #region Public Methods

	/// <summary>
	/// Clears the change keys so the next Update redraws with fresh purchase state, without the
	/// upgraded flag.
	/// </summary>
	public void OnBought()
	{
		mLastSpecification		= null;
		mLastWeapon				= null;
		mLastWeaponClass		= -1;
	}
	/// <summary>
	/// Like OnBought, but it also raises mUpgraded so the forced redraw tells the bars that an
	/// upgrade just happened.
	/// </summary>
	public void OnUpgraded()
	{
		mLastSpecification		= null;
		mLastWeapon				= null;
		mLastWeaponClass		= -1;
		mUpgraded				= true;
	}

	#endregion

    #region Unity Methods

	/// <summary>
	/// Specification selection takes priority over weapon selection. If neither is selected, the
	/// whole panel is hidden.
	/// </summary>
	private void							Update									()
	{
		WorkShopSpecificationButton			specificationButton						= mWorkShopController.GetCurrentSpecificationButton();
		WorkShopWeaponButton				weaponButton							= mWorkShopController.GetCurrentWeaponButton();

		if (specificationButton != null)
		{
			// The activeSelf check avoids calling SetActive every frame once the panel is already
			// shown.
			if (!mContent.activeSelf)
			{
                mContent.SetActive(true);
			}

			SetSpecificationProgress(specificationButton.GetSpecificationType());
		}
		else if (weaponButton != null)
		{
			if (!mContent.activeSelf)
			{
				mContent.SetActive(true);
			}
			
			// Each weapon type has its own method because the level types and shown stats differ.
			if (weaponButton.GetWeaponType() == ShipWeaponType.MainGun)
			{
				SetMainGunProgress(weaponButton.GetClass());
			}
			else if (weaponButton.GetWeaponType() == ShipWeaponType.SecondGun)
			{
				SetSecondGunProgress(weaponButton.GetClass());
			}
			else if (weaponButton.GetWeaponType() == ShipWeaponType.Torpedo)
			{
				SetTorpedoProgress(weaponButton.GetClass());
			}
			else if (weaponButton.GetWeaponType() == ShipWeaponType.CarrierWarplane)
			{
				SetCarrierWarplaneProgress(weaponButton.GetClass());
			}
			else if (weaponButton.GetWeaponType() == ShipWeaponType.Interceptor)
			{
				SetInterceptorProgress(weaponButton.GetClass());
			}
			else
			{
				// Any weapon type not listed above is reported as an exception through CSLog.
				CSLog.ThrowException("Unknown weapon type:" + (int)weaponButton.GetWeaponType());
			}
		}
		else if (mContent.activeSelf)
		{
			mContent.SetActive(false);
		}

		// Reset after the draw above, so an upgrade flag raised before this Update reaches the
		// bars once and then lapses.
		mUpgraded = false;
	}

	#endregion

    #region Private Methods

	/// <summary>
	/// Draws one bar for a ship specification, using the player's level plus the bonus from the
	/// chosen flag customization. The next-level value is shown only when a higher level exists.
	/// </summary>
	private void			SetSpecificationProgress			(ShipSpecificationType specificationType)
	{
		//	Check changes
		if (mLastSpecification == ShipSpecificationMethods.AsString(specificationType))
		{
			//	Not changed
			return;
		}

		// The change check above runs before this null check. mLastSpecification is not set here,
		// so the bars are retried every frame until a ship exists.
		Ship				currentShip							= MenuShipController.Instance.GetCurrentShip();
		if (currentShip == null)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		ShipData			shipData							= currentShip.GetShipData();

		string				shipName							= shipData.GetName();
		// Recording the specification and clearing the weapon keys means a later switch back to a
		// weapon always redraws.
		mLastSpecification										= ShipSpecificationMethods.AsString(specificationType);
		mLastWeapon												= null;
		mLastWeaponClass										= -1;

		ShipSpecification	specification						= shipData.GetSpecification(specificationType);
		int					playerShipSpecificationLevel		= PlayerShipsState.Instance.GetSpecificationLevelUnchecked(shipName, specificationType);

		//	Total upgrades levels
		string				playerShipFlagsClassOption			= PlayerShipsState.Instance.GetCustomizeClassOption(shipName, ShipCustomizationType.Flags);

		// These are ranges across all ships from ShipsData, not this ship's own range, so bars are
		// comparable between ships.
		int					maxSpecificationLevel				= ShipsData.Instance.GetMaxSpecification(specificationType);
		int					minSpecificationLevel				= ShipsData.Instance.GetMinSpecification(specificationType);
			
		int					shipSpecificationValue				= specification.GetLevel(playerShipSpecificationLevel).GetValue();
		int					flagAddition						= shipData.GetFlagAddition
			(
				ShipBuffTypeMethods.ShipSpecToBuff(specificationType),
				playerShipFlagsClassOption
			);

		// The flag bonus always improves the stat. For example, a lower-is-better value of 30 with
		// a flag addition of 2 shows 28, while a higher-is-better value of 30 shows 32.
		if (ShipSpecificationMethods.LowerIsBetter(specificationType))
		{
			shipSpecificationValue -= flagAddition;
		}
		else
		{
			shipSpecificationValue += flagAddition;
		}

		// At the last level the next value equals the current one, so no gain is shown.
		int	nextShipSpecificationValue													= shipSpecificationValue;
		if (playerShipSpecificationLevel < specification.LevelsCount() - 1)
		{
			// The same flag bonus is applied to the next level so that the gap between the two
			// values reflects only the level change.
			nextShipSpecificationValue												= specification.GetLevel(playerShipSpecificationLevel + 1).GetValue();
			if (ShipSpecificationMethods.LowerIsBetter(specificationType))
			{
				nextShipSpecificationValue											-= flagAddition;
			}
			else
			{
				nextShipSpecificationValue											+= flagAddition;
			}
		}

		// The lower-is-better setter also receives the minimum, and the higher-is-better setter
		// receives only the maximum.
		if (ShipSpecificationMethods.LowerIsBetter(specificationType))
		{
			mProgress1.SetSpecificationLowerBetter									(specificationType, shipSpecificationValue, nextShipSpecificationValue, minSpecificationLevel, maxSpecificationLevel, mUpgraded);
		}
		else
		{
			mProgress1.SetSpecificationHigherBetter									(specificationType, shipSpecificationValue, nextShipSpecificationValue, maxSpecificationLevel, mUpgraded);
		}
		// Only the first bar is used for specifications, so the second left bar is disabled and
		// the right group is hidden.
		mProgress2.SetEnabled														(false);

		mLeftProgresses.SetActive													(true);
		mRightProgresses.SetActive													(false);
    }
	/// <summary>
	/// Shows main gun damage and reload time for the current option of the given class, with flag
	/// bonuses added to damage and taken from reload time.
	/// </summary>
	private void			SetMainGunProgress					(int weaponClass)
	{
		Ship				currentShip							= MenuShipController.Instance.GetCurrentShip();
		if (currentShip == null)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		ShipData			shipData							= currentShip.GetShipData();
		// A ship with no main gun classes gets no bars, and the change keys are left untouched.
		if (shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun) == 0)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}
		ShipMainGunData		mainGunData							= (ShipMainGunData)shipData.GetWeaponClassOptions
			(
				ShipWeaponType.MainGun,
				weaponClass
			).
			GetCurrentOption();

		//	Total upgrades levels
		string				playerShipFlagsClassOption			= PlayerShipsState.Instance.GetCustomizeClassOption(currentShip.GetName(), ShipCustomizationType.Flags);
		// Flag bonuses are read before the change check, so they are fetched every frame even when
		// nothing is redrawn.
		int					damageFlagAddition					= shipData.GetFlagAddition(ShipBuffType.Damage, playerShipFlagsClassOption);
		int					reloadTimeFlagAddition				= shipData.GetFlagAddition(ShipBuffType.ReloadTime, playerShipFlagsClassOption);

		//	Check changes
		if
		(
			mLastWeapon			== mainGunData.GetName() &&
			mLastWeaponClass	== weaponClass
		)
		{
			//	Not changed
			return;
		}

		// Clearing mLastSpecification lets a later switch back to a specification redraw it.
		mLastSpecification		= null;
		mLastWeapon				= mainGunData.GetName();
		mLastWeaponClass		= weaponClass;

		string					shipName							= currentShip.GetName();
		int						playerMainGunWeaponClassOptionLevel	= PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked
			(
				shipName,
				ShipWeaponType.MainGun,
				weaponClass,
				mainGunData.GetName()
			);
		bool					purchasedWeaponClassOption			= PlayerShipsState.Instance.GetWeaponClassOptionPurchased
			(
				shipName,
				ShipWeaponType.MainGun,
				weaponClass,
				mainGunData.GetName()
			);

		ShipMainGunLevel		mainGunLevel						= mainGunData.GetLevel(playerMainGunWeaponClassOptionLevel);
		ShipMainGunLevel		nextLevel							= mainGunLevel;
		// The next level is shown only for a bought option below its last level. For example, with
		// 3 levels and player level 1, the next level is 2. An unbought option shows the same
		// value for current and next.
		if (purchasedWeaponClassOption && playerMainGunWeaponClassOptionLevel < mainGunData.LevelsCount() - 1)
		{
			nextLevel																					= mainGunData.GetLevel(playerMainGunWeaponClassOptionLevel + 1);
		}

		// Bar scales come from WeaponsData ranges shared by all main guns. The flag bonus is not
		// applied to these min and max values.
		ShipMainGunLevel		maxLevelData										= WeaponsData.Instance.GetMainGunMaxLevelData();
		ShipMainGunLevel		minLevelData										= WeaponsData.Instance.GetMainGunMinLevelData();

		LanguageManager			languageManager										= LanguageManager.Instance;

		string					damageString										= languageManager.GetTextValue("Damage").ToUpper();
		string					reloadTimeString									= languageManager.GetTextValue("ReloadTime").ToUpper();
		string					reloadTimeMeasureUnitString							= languageManager.GetTextValue("TimeMeasureUnit");

		// The second argument is true only on reload-time rows across this class. The first
		// argument is 1.0f on every row except the interceptor speed row.
		mProgress1.SetWeapon(1.0f, false, mainGunLevel.GetDamage() + damageFlagAddition, nextLevel.GetDamage() + damageFlagAddition, minLevelData.GetDamage(), maxLevelData.GetDamage(), mWeaponDamageIcon, damageString, string.Empty, mUpgraded);
		// Reload time is reduced by its flag bonus. For example, 10 with a bonus of 2 shows 8, and
		// the next level gets the same reduction.
		mProgress2.SetWeapon(1.0f, true, mainGunLevel.GetReloadTime() - reloadTimeFlagAddition, nextLevel.GetReloadTime() - reloadTimeFlagAddition, minLevelData.GetReloadTime(), maxLevelData.GetReloadTime(), mWeaponReloadTimeIcon, reloadTimeString, reloadTimeMeasureUnitString, mUpgraded);

		mLeftProgresses.SetActive(true);
		mRightProgresses.SetActive(false);
	}
	/// <summary>
	/// Shows second gun stats, picking bar ranges and rows by whether the current option is
	/// anti-ship or anti-aircraft. No flag bonus is applied here.
	/// </summary>
	private void			SetSecondGunProgress				(int weaponClass)
	{
		Ship				currentShip							= MenuShipController.Instance.GetCurrentShip();
		if (currentShip == null)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		ShipData			shipData							= currentShip.GetShipData();
		if (shipData.WeaponClassOptionsCount(ShipWeaponType.SecondGun) == 0)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		ShipSecondGunData		secondGunData						= (ShipSecondGunData)shipData.GetWeaponClassOptions
			(
				ShipWeaponType.SecondGun,
				weaponClass
			).
			GetCurrentOption();

		//	Check changes
		if
		(
			mLastWeapon		== secondGunData.GetName() &&
			mLastWeaponClass == weaponClass
		)
		{
			//	Not changed
			return;
		}

		mLastSpecification		= null;
		mLastWeapon				= secondGunData.GetName();
		mLastWeaponClass		= weaponClass;

		string					shipName							= currentShip.GetName();
		int						playerSecondGunWeaponClassOptionLevel	= PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked
			(
				shipName,
				ShipWeaponType.SecondGun,
				weaponClass,
				secondGunData.GetName()
			);
		bool					purchasedWeaponClassOption			= PlayerShipsState.Instance.GetWeaponClassOptionPurchased
			(
				shipName,
				ShipWeaponType.SecondGun,
				weaponClass,
				secondGunData.GetName()
			);

		ShipSecondGunLevel		secondGunLevel						= secondGunData.GetLevel(playerSecondGunWeaponClassOptionLevel);
		ShipSecondGunLevel		nextLevel							= secondGunLevel;

		ShipSecondGunLevel		maxLevelData										= null;
		ShipSecondGunLevel		minLevelData										= null;
		// Anti-ship and anti-aircraft guns each have their own global min and max ranges.
		if (secondGunData.GetGunType() == ShipSecondGunType.AntiShip)
		{
			maxLevelData														= WeaponsData.Instance.GetSecondGunAntiShipMaxLevelData();
			minLevelData														= WeaponsData.Instance.GetSecondGunAntiShipMinLevelData();
		}
		else if (secondGunData.GetGunType() == ShipSecondGunType.AntiAircraft)
		{
			maxLevelData														= WeaponsData.Instance.GetSecondGunAntiAircraftMaxLevelData();
			minLevelData														= WeaponsData.Instance.GetSecondGunAntiAircraftMinLevelData();
		}
		else
		{
			// For an unknown gun type, both range objects stay null.
			CSLog.ThrowException("Unknown second gun type:" + (int)secondGunData.GetGunType());
		}

		LanguageManager			languageManager										= LanguageManager.Instance;

		// This happens after the range lookup but follows the same rule as the other weapons: only
		// a bought option below its last level shows a next value.
		if (purchasedWeaponClassOption && playerSecondGunWeaponClassOptionLevel < secondGunData.LevelsCount() - 1)
		{
			nextLevel															= secondGunData.GetLevel(playerSecondGunWeaponClassOptionLevel + 1);
		}

		// Anti-aircraft guns show a single bar labelled DPS, fed from GetDamage, on the left side
		// only.
		if (secondGunData.GetGunType() == ShipSecondGunType.AntiAircraft)
		{
			string					DPSString									= languageManager.GetTextValue("DPS").ToUpper();

			mProgress1.SetWeapon(1.0f, false, secondGunLevel.GetDamage(), nextLevel.GetDamage(), minLevelData.GetDamage(), maxLevelData.GetDamage(), mWeaponDamageIcon, DPSString, string.Empty, mUpgraded);
			mProgress2.SetEnabled(false);

			mLeftProgresses.SetActive(true);
			mRightProgresses.SetActive(false);
		}
		else
		{
			string					damageString								= languageManager.GetTextValue("Damage").ToUpper();
			string					rangeString									= languageManager.GetTextValue("Range").ToUpper();
			string					rangeMeasureUnitString						= languageManager.GetTextValue("RangeMeasureUnit");
			string					reloadTimeString							= languageManager.GetTextValue("ReloadTime").ToUpper();
			string					reloadTimeMeasureUnitString					= languageManager.GetTextValue("TimeMeasureUnit");

			// Anti-ship guns fill three bars across both groups: range, damage and reload time.
			// The fourth bar is disabled.
			mProgress1.SetWeapon(1.0f, false, secondGunLevel.GetRange(), nextLevel.GetRange(), minLevelData.GetRange(), maxLevelData.GetRange(), mWeaponRangeIcon, rangeString, rangeMeasureUnitString, mUpgraded);
			mProgress2.SetWeapon(1.0f, false, secondGunLevel.GetDamage(), nextLevel.GetDamage(), minLevelData.GetDamage(), maxLevelData.GetDamage(), mWeaponDamageIcon, damageString, string.Empty, mUpgraded);
			mProgress3.SetWeapon(1.0f, true, secondGunLevel.GetReloadTime(), nextLevel.GetReloadTime(), minLevelData.GetReloadTime(), maxLevelData.GetReloadTime(), mWeaponReloadTimeIcon, reloadTimeString, reloadTimeMeasureUnitString, mUpgraded);
			mProgress4.SetEnabled(false);

			mLeftProgresses.SetActive(true);
			mRightProgresses.SetActive(true);
		}
	}
	/// <summary>
	/// Shows torpedo damage, speed, rounds and reload time across all four bars. It keeps the class
	/// options object because the rounds row also needs its spot count.
	/// </summary>
	private void			SetTorpedoProgress					(int weaponClass)
	{
		Ship				currentShip							= MenuShipController.Instance.GetCurrentShip();
		if (currentShip == null)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		ShipData			shipData							= currentShip.GetShipData();
		if (shipData.WeaponClassOptionsCount(ShipWeaponType.Torpedo) == 0)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		// The class options are kept apart from the current option because SpotsCount is read from
		// the class, not from the option.
		ShipWeaponClassOptions torpedoData = shipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, weaponClass);
		ShipTorpedoData torpedoBaseData = (ShipTorpedoData)torpedoData.GetCurrentOption();

		//	Check changes
		if
		(
			mLastWeapon == torpedoBaseData.GetName() &&
			mLastWeaponClass == weaponClass
		)
		{
			//	Not changed
			return;
		}

		mLastSpecification		= null;
		mLastWeapon				= torpedoBaseData.GetName();
		mLastWeaponClass		= weaponClass;

		string					shipName								= currentShip.GetName();
		int						playerTorpedoWeaponClassOptionLevel		= PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked
			(
				shipName,
				ShipWeaponType.Torpedo,
				weaponClass,
				torpedoBaseData.GetName()
			);
		bool					purchasedWeaponClassOption				= PlayerShipsState.Instance.GetWeaponClassOptionPurchased
			(
				shipName,
				ShipWeaponType.Torpedo,
				weaponClass,
				torpedoBaseData.GetName()
			);
					
		// The current level's data is also the default for the next level, so maxed or unbought
		// torpedoes show no gain.
		ShipTorpedoLevel		torpedoLevelData						= torpedoBaseData.GetLevel(playerTorpedoWeaponClassOptionLevel);
		ShipTorpedoLevel		nextLevel								= torpedoLevelData;
		ShipTorpedoLevel		maxLevelData							= WeaponsData.Instance.GetTorpedoMaxLevelData();
		ShipTorpedoLevel		minLevelData							= WeaponsData.Instance.GetTorpedoMinLevelData();

		LanguageManager			languageManager							= LanguageManager.Instance;

		string					damageString							= languageManager.GetTextValue("Damage").ToUpper();
		string					speedString								= languageManager.GetTextValue("Speed").ToUpper();
		string					speedMeasureUnitString					= languageManager.GetTextValue("SpeedMeasureUnit");
		string					roundsString							= languageManager.GetTextValue("Rounds").ToUpper();
		string					reloadTimeString						= languageManager.GetTextValue("ReloadTime").ToUpper();
		string					reloadTimeMeasureUnitString				= languageManager.GetTextValue("TimeMeasureUnit");

		if (purchasedWeaponClassOption && playerTorpedoWeaponClassOptionLevel < torpedoBaseData.LevelsCount() - 1)
		{
			nextLevel															= torpedoBaseData.GetLevel(playerTorpedoWeaponClassOptionLevel + 1);
		}

		mProgress1.SetWeapon(1.0f, false, torpedoLevelData.GetDamage(), nextLevel.GetDamage(), minLevelData.GetDamage(), maxLevelData.GetDamage(), mWeaponDamageIcon, damageString, string.Empty, mUpgraded);
		mProgress2.SetWeapon(1.0f, false, torpedoLevelData.GetSpeed(), nextLevel.GetSpeed(), minLevelData.GetSpeed(), maxLevelData.GetSpeed(), mWeaponSpeedIcon, speedString, speedMeasureUnitString, mUpgraded);
		// The rounds row's unit text is the class's spot count. For example, 3 spots shows "x3"
		// next to the rounds value.
		mProgress3.SetWeapon(1.0f, false, torpedoLevelData.GetRounds(), nextLevel.GetRounds(), minLevelData.GetRounds(), maxLevelData.GetRounds(), mWeaponCountIcon, roundsString, "x" + torpedoData.SpotsCount(), mUpgraded);
		mProgress4.SetWeapon(1.0f, true, torpedoLevelData.GetReloadTime(), nextLevel.GetReloadTime(), minLevelData.GetReloadTime(), maxLevelData.GetReloadTime(), mWeaponReloadTimeIcon, reloadTimeString, reloadTimeMeasureUnitString, mUpgraded);

		mLeftProgresses.SetActive(true);
		mRightProgresses.SetActive(true);
	}

	
	/// <summary>
	/// Shows carrier warplane HP, torpedo damage, bomb damage and reload time across all four bars,
	/// using global warplane ranges.
	/// </summary>
	private void			SetCarrierWarplaneProgress				(int weaponClass)
	{
		Ship				currentShip							= MenuShipController.Instance.GetCurrentShip();
		if (currentShip == null)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		ShipData			shipData							= currentShip.GetShipData();
		if (shipData.WeaponClassOptionsCount(ShipWeaponType.CarrierWarplane) == 0)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		ShipCarrierWarplaneData warplaneData = (ShipCarrierWarplaneData)shipData.GetWeaponClassOptions(ShipWeaponType.CarrierWarplane, weaponClass).GetCurrentOption();

		//	Check changes
		if
		(
			mLastWeapon == warplaneData.GetName() &&
			mLastWeaponClass == weaponClass
		)
		{
			//	Not changed
			return;
		}

		mLastSpecification		= null;
		mLastWeapon				= warplaneData.GetName();
		mLastWeaponClass		= weaponClass;

		string					shipName								= currentShip.GetName();
		int						playerCarrierWarplaneWeaponClassOptionLevel		= PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked
			(
				shipName,
				ShipWeaponType.CarrierWarplane,
				weaponClass,
				warplaneData.GetName()
			);
		bool					purchasedWeaponClassOption				= PlayerShipsState.Instance.GetWeaponClassOptionPurchased
			(
				shipName,
				ShipWeaponType.CarrierWarplane,
				weaponClass,
				warplaneData.GetName()
			);
					
		ShipCarrierWarplaneLevel	warplaneLevelData						= warplaneData.GetLevel(playerCarrierWarplaneWeaponClassOptionLevel);
		ShipCarrierWarplaneLevel	nextLevel								= warplaneLevelData;
		ShipCarrierWarplaneLevel	maxLevelData							= WeaponsData.Instance.GetCarrierWarplaneMaxLevel();
		ShipCarrierWarplaneLevel	minLevelData							= WeaponsData.Instance.GetCarrierWarplaneMinLevel();

		LanguageManager			languageManager							= LanguageManager.Instance;

		string					hpString								= languageManager.GetTextValue("HP").ToUpper();
		string					torpedoDamageString						= languageManager.GetTextValue("TorpedoDamage").ToUpper();
		string					bombDamageString						= languageManager.GetTextValue("BombDamage").ToUpper();
		string					reloadTimeString						= languageManager.GetTextValue("ReloadTime").ToUpper();
		string					reloadTimeMeasureUnitString				= languageManager.GetTextValue("TimeMeasureUnit");

		// An unbought or maxed warplane keeps nextLevel equal to the current level.
		if (purchasedWeaponClassOption && playerCarrierWarplaneWeaponClassOptionLevel < warplaneData.LevelsCount() - 1)
		{
			nextLevel															= warplaneData.GetLevel(playerCarrierWarplaneWeaponClassOptionLevel + 1);
		}

		// Torpedo and bomb damage share the damage icon and are told apart only by their labels.
		mProgress1.SetWeapon(1.0f, false, warplaneLevelData.GetHP(), nextLevel.GetHP(), minLevelData.GetHP(), maxLevelData.GetHP(), mWeaponHPIcon, hpString, string.Empty, mUpgraded);
		mProgress2.SetWeapon(1.0f, false, warplaneLevelData.GetTorpedoDamage(), nextLevel.GetTorpedoDamage(), minLevelData.GetTorpedoDamage(), maxLevelData.GetTorpedoDamage(), mWeaponDamageIcon, torpedoDamageString, string.Empty, mUpgraded);
		mProgress3.SetWeapon(1.0f, false, warplaneLevelData.GetBombDamage(), nextLevel.GetBombDamage(), minLevelData.GetBombDamage(), maxLevelData.GetBombDamage(), mWeaponDamageIcon, bombDamageString, string.Empty, mUpgraded);
		mProgress4.SetWeapon(1.0f, true, warplaneLevelData.GetReloadTime(), nextLevel.GetReloadTime(), minLevelData.GetReloadTime(), maxLevelData.GetReloadTime(), mWeaponReloadTimeIcon, reloadTimeString, reloadTimeMeasureUnitString, mUpgraded);

		mLeftProgresses.SetActive(true);
		mRightProgresses.SetActive(true);
	}
	/// <summary>
	/// Shows interceptor HP, speed and DPS on three bars, with the fourth bar disabled.
	/// </summary>
	private void			SetInterceptorProgress					(int weaponClass)
	{
		Ship				currentShip							= MenuShipController.Instance.GetCurrentShip();
		if (currentShip == null)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		ShipData			shipData							= currentShip.GetShipData();
		if (shipData.WeaponClassOptionsCount(ShipWeaponType.Interceptor) == 0)
		{
			mLeftProgresses.SetActive(false);
			mRightProgresses.SetActive(false);
			return;
		}

		ShipInterceptorData interceptorData = (ShipInterceptorData)shipData.GetWeaponClassOptions(ShipWeaponType.Interceptor, weaponClass).GetCurrentOption();

		//	Check changes
		if
		(
			mLastWeapon == interceptorData.GetName() &&
			mLastWeaponClass == weaponClass
		)
		{
			//	Not changed
			return;
		}

		mLastSpecification		= null;
		mLastWeapon				= interceptorData.GetName();
		mLastWeaponClass		= weaponClass;

		string					shipName							= currentShip.GetName();
		int						playerInterceptorWeaponClassOptionLevel		= PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked
			(
				shipName,
				ShipWeaponType.Interceptor,
				weaponClass,
				interceptorData.GetName()
			);
		bool					purchasedWeaponClassOption				= PlayerShipsState.Instance.GetWeaponClassOptionPurchased
			(
				shipName,
				ShipWeaponType.Interceptor,
				weaponClass,
				interceptorData.GetName()
			);
					
		ShipInterceptorLevel		interceptorLevelData					= interceptorData.GetLevel(playerInterceptorWeaponClassOptionLevel);
		ShipInterceptorLevel		nextLevel								= interceptorLevelData;
		ShipInterceptorLevel		maxLevelData							= WeaponsData.Instance.GetInterceptorMaxLevel();
		ShipInterceptorLevel		minLevelData							= WeaponsData.Instance.GetInterceptorMinLevel();

		LanguageManager			languageManager							= LanguageManager.Instance;

		string					hpString								= languageManager.GetTextValue("HP").ToUpper();
		string					speedString								= languageManager.GetTextValue("Speed").ToUpper();
		// Interceptor speed uses the SpeedKmMeasureUnit key, unlike the torpedo speed row.
		string					speedMeasureUnitString					= languageManager.GetTextValue("SpeedKmMeasureUnit");
		string					dpsString								= languageManager.GetTextValue("DPS").ToUpper();

		if (purchasedWeaponClassOption && playerInterceptorWeaponClassOptionLevel < interceptorData.LevelsCount() - 1)
		{
			nextLevel															= interceptorData.GetLevel(playerInterceptorWeaponClassOptionLevel + 1);
		}

		mProgress1.SetWeapon(1.0f, false, interceptorLevelData.GetHP(), nextLevel.GetHP(), minLevelData.GetHP(), maxLevelData.GetHP(), mWeaponHPIcon, hpString, string.Empty, mUpgraded);
		// This is the only row in this class whose first argument is not 1.0f. The factor is
		// passed to the bar together with the speed values.
		mProgress2.SetWeapon(3.6f, false, interceptorLevelData.GetSpeed(), nextLevel.GetSpeed(), minLevelData.GetSpeed(), maxLevelData.GetSpeed(), mWeaponSpeedIcon, speedString, speedMeasureUnitString, mUpgraded);
		mProgress3.SetWeapon(1.0f, false, interceptorLevelData.GetDamage(), nextLevel.GetDamage(), minLevelData.GetDamage(), maxLevelData.GetDamage(), mWeaponDamageIcon, dpsString, string.Empty, mUpgraded);
		// Both groups stay active even though only three bars are filled.
		mProgress4.SetEnabled(false);

		mLeftProgresses.SetActive(true);
		mRightProgresses.SetActive(true);
	}

	#endregion
}
