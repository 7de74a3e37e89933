/*
 * Holds the editor-set data for one ship: hidden and chest-only flags, shell and purchase or rent
 * prices, type, stars and dimensions. Awake resolves components from the child hierarchy:
 * Specifications, Weapons/<group>/ClassN and Customization. It also gives each weapon class a
 * back-reference, its type and its index. Lookups by specification or weapon type switch over
 * those cached fields, so they are only valid after Awake. The buff getters resolve a named flag,
 * signal or camouflage, falling back to the default one, and return its first buff of the asked
 * type. Static tables give upgrade times and prices by level, and the price shrinks with the
 * seconds still left.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class ShipData : MonoBehaviour
{
    // Should it be hidden from player in the player's Pool? Usefull for ships that not removed from the game, but can't be bought yet.
    [SerializeField]
    private bool			mIsHidden							= false;

    // Ship is available only via letsboxes\game chests
    [SerializeField]
    private bool            mIsChestOnly                        = false;

    // Shell covers in Ship Detail Screen. It is more ergonomic to set everything in one ShipData to avoid inspector hell.
    [SerializeField]
    private int				mArmorPiercingShellDollarsPrice		= 0;
    [SerializeField]
    private int				mHiExplosiveShellDollarsPrice		= 0;


    // Template ID to get relative truegold tempalte form analytics
    [SerializeField]
    private ObscuredString	mProductID;

    /// <summary>
    /// Stored obscured and returned as a plain string by GetDefaultCamouflage.
    /// </summary>
    [SerializeField]
    private ObscuredString	mDefaultCamouflage;

    [SerializeField]
    private ShipFlag		mFlag;

    [SerializeField]
    private ShipType		mShipType;

    [SerializeField]
    private bool			mIsPurchasedByDefault				= false;

    [SerializeField]
    private Price			mBuyPrice							= null;

    [SerializeField]
    private Price			mRentFor30DaysPrice					= null;

    [SerializeField]
    private Price			mRentFor7DaysPrice					= null;

    [SerializeField]
    private Price			mRentFor1DayPrice					= null;

    // information about weewd, when ship should be added as daly reward
    [SerializeField]
    ShipWeekInDailyReward   mShipWeekInDailyReward;

    /// <summary>
    /// Can be replaced at runtime through SetBallancerPower.
    /// </summary>
    [SerializeField]
    private int				mBallancerPower;

    [SerializeField]
	private int				mStars;

    /// <summary>
    /// Exposed through GetMinimumLevelToUnlock.
    /// </summary>
    [SerializeField]
    private int				mMinimumLevelToBuy					= 0;

	[SerializeField]				
	private float			mDisplacement						= 0f;	// Full copy of material from ship characteristic model

	[SerializeField]
	private float			mLength								= 0f;	// Full copy of material from ship characteristic model

	[SerializeField]
	private float			mBeam								= 0f;	// Full copy of material from ship characteristic model
																						   	
	[SerializeField]
	private float			mDraft								= 0f;	// Full copy of material from ship characteristic model

    /// <summary>
    /// Upgrade durations in the same unit as the remainedSeconds passed to the price methods. There
    /// are fifteen entries, and level n reads entry n - 1.
    /// </summary>
    public static readonly ObscuredInt[] sSpecUpgradingTime = new ObscuredInt[]
    {
        60,
        300,
        900,
        1800,
        3600,
        7200,
        14400,
        28800,
        57600,
        115200,
        230400,
        259200,
        288000,
        316800,
        345600
    };

    /// <summary>
    /// Base upgrade prices, parallel to sSpecUpgradingTime. The entry at the same index is scaled
    /// by the fraction of time left.
    /// </summary>
    public static readonly ObscuredInt[] sSpecUpgradingPrice = new ObscuredInt[]
    {
        2,
        4,
        8,
        16,
        32,
        56,
        80,
        96,
        112,
        128,
        144,
        160,
        176,
        192,
        208,
    };

    /// <summary>
    /// Weapon upgrade durations: thirteen entries, and level n reads entry n - 1.
    /// </summary>
    public static readonly ObscuredInt[] sWeaponUpgradingTime = new ObscuredInt[]
    {
        60,
        300,
        900,
        1800,
        3600,
        7200,
        14400,
        28800,
        57600,
        115200,
        230400,
        259200,
        288000
    };

    /// <summary>
    /// Base weapon upgrade prices, parallel to sWeaponUpgradingTime.
    /// </summary>
    public static readonly ObscuredInt[] sWeaponUpgradingPrice = new ObscuredInt[]
    {
        2,
        4,
        8,
        16,
        32,
        56,
        80,
        96,
        112,
        128,
        144,
        160,
        176
    };

    /// <summary>
    /// Assigned from outside through SetShip; it stays null until then.
    /// </summary>
    private Ship            mShip               = null;

    /// <summary>
    /// Resolved in Awake from the children of the Specifications object and returned by
    /// GetSpecification.
    /// </summary>
    private ShipSpecification   mHPSpecification                    = null;
    private ShipSpecification   mSpeedSpecification                 = null;
    private ShipSpecification   mTurnSpecification                  = null;
    private ShipSpecification   mRadarSpecification                 = null;
    private ShipSpecification   mCarrierWarplanesCountSpecification = null;
    private ShipSpecification   mInterceptorsCountSpecification     = null;

    /// <summary>
    /// One array per weapon group, with one element per ClassN child. The array is empty rather
    /// than null when the group child is absent.
    /// </summary>
    private ShipWeaponClassOptions[]     mMainGunOptions                   = null;
    private ShipWeaponClassOptions[]     mSecondGunOptions                 = null;
    private ShipWeaponClassOptions[]     mTorpedoOptions                   = null;
    private ShipWeaponClassOptions[]     mCarrierWarplaneOptions           = null;
    private ShipWeaponClassOptions[]     mInterceptorOptions               = null;

    /// <summary>
    /// The flag and signal components are required, while the camouflage component stays null when
    /// there is no Camouflage child.
    /// </summary>
    private ShipFlagCustomization            mFlagCustomization      = null;
    private ShipSignalCustomization     mSignalCustomization    = null;
    private ShipCamouflageCustomization  mCamouflageCustomization  = null;

	// Use this for initialization
	void Awake()
	{
		// The Transform.Find calls return null for a missing child, so Specifications and each
		// named specification child must exist, or GetComponent is called on null and throws.
		Transform specificationsTransform					= transform.Find("Specifications");

		mHPSpecification                    = specificationsTransform.Find("HP").GetComponent< ShipSpecification >();
		mSpeedSpecification                 = specificationsTransform.Find("Speed").GetComponent< ShipSpecification >();
		mTurnSpecification                  = specificationsTransform.Find("Turn").GetComponent< ShipSpecification >();
		mRadarSpecification                 = specificationsTransform.Find("Radar").GetComponent< ShipSpecification >();
		mCarrierWarplanesCountSpecification = specificationsTransform.Find("CarrierWarplanesCount").GetComponent< ShipSpecification >();
		mInterceptorsCountSpecification     = specificationsTransform.Find("InterceptorsCount").GetComponent< ShipSpecification >();

		// The Weapons child itself must exist. Missing group children under it are handled by the
		// null check in InitWeaponClassOptions.
		Transform weaponsTransform = transform.Find("Weapons");

		InitWeaponClassOptions(weaponsTransform.Find("MainGuns")         , ref mMainGunOptions        , ShipWeaponType.MainGun        );
		InitWeaponClassOptions(weaponsTransform.Find("SecondGuns")       , ref mSecondGunOptions      , ShipWeaponType.SecondGun      );
		InitWeaponClassOptions(weaponsTransform.Find("Torpedoes")        , ref mTorpedoOptions        , ShipWeaponType.Torpedo        );
		InitWeaponClassOptions(weaponsTransform.Find("CarrierWarplanes") , ref mCarrierWarplaneOptions, ShipWeaponType.CarrierWarplane);
		InitWeaponClassOptions(weaponsTransform.Find("Interceptors")     , ref mInterceptorOptions    , ShipWeaponType.Interceptor    );

		Transform customizationTransform					= transform.Find("Customization");

		mFlagCustomization              = customizationTransform.Find("Flags").GetComponent< ShipFlagCustomization >();
		mSignalCustomization            = customizationTransform.Find("Signals").GetComponent< ShipSignalCustomization >();

        // Camouflage is optional, and GetCamouflateAdditional returns 0 when it is absent.
        Transform camouflageTransform = customizationTransform.Find("Camouflage");

		if (camouflageTransform)
			mCamouflageCustomization        = camouflageTransform.GetComponent< ShipCamouflageCustomization >();
    }
	
    public bool                         IsHidden()						{ return mIsHidden;                 }
    public bool                         IsChestOnly()                   { return mIsChestOnly;              }


    /// <summary>
    /// Writes the same editor fields that GetShellDollarsPrice reads. Any shell type other than the
    /// two handled is reported through CSLog.ThrowException.
    /// </summary>
    public void							SetShellDollarsPrice(ShellType shellType, int price)
	{
		switch (shellType)
		{
			case ShellType.ArmorPiercing:	mArmorPiercingShellDollarsPrice = price; break;
			case ShellType.HiExplosive:		mHiExplosiveShellDollarsPrice   = price; break;
			default: CSLog.ThrowException("Unknown shell type:" + (int)shellType);   break;
		}
	}
	public int							GetShellDollarsPrice(ShellType shellType)
	{
		if (shellType == ShellType.ArmorPiercing)
			return mArmorPiercingShellDollarsPrice;
		if (shellType == ShellType.HiExplosive)
			return mHiExplosiveShellDollarsPrice;

		CSLog.ThrowException("Unknown shell type:" + (int)shellType);
		return 0;
	}

	/// <summary>
	/// The ship counts as premium when its buy price is in the premium currency, so mBuyPrice must
	/// be assigned.
	/// </summary>
	public bool							IsPremium()						{ return mBuyPrice.GetCurrency() == PriceCurrency.Premium; }
    public string                       GetProductID()                  { return mProductID;                }
    public ShipFlag                     GetShipFlag()                   { return mFlag;                     }
	public ShipType						GetShipType()					{ return mShipType;                 }
	public bool							IsPurchasedByDefault()			{ return mIsPurchasedByDefault;     }
    public Price                        GetPurchasePrice()              { return mBuyPrice;                 }
    public Price                        GetRentFor30DaysPrice()         { return mRentFor30DaysPrice;       }
    public Price                        GetRentFor7DaysPrice()          { return mRentFor7DaysPrice;        }
    public Price                        GetRentFor1DayPrice()           { return mRentFor1DayPrice;         }
    public ShipWeekInDailyReward        GetShipWeekInDailyReward()      { return mShipWeekInDailyReward;    }


	public void							SetBallancerPower(int value)	{ mBallancerPower								= value;}
	public int							GetBallancerPower()				{ return mBallancerPower;                       }

	public int							GetStarsCount()					{ return mStars;                   }
	public int							GetMinimumLevelToUnlock()		{ return mMinimumLevelToBuy;		}
	public float						GetDisplacement()				{ return mDisplacement;            }
	public float						GetLength()						{ return mLength;                  }
	public float						GetBeam()						{ return mBeam;                    }
	public float						GetDraft()						{ return mDraft;                   }

	/// <summary>
	/// The GameObject name serves as the key for translated names and runtime sprites.
	/// </summary>
	public string						GetName()						{ return name;                      }
	public string						GetDefaultCamouflage()			{ return mDefaultCamouflage;		}



    public void                         SetShip( Ship ship )            { mShip = ship;                                     }
    public Ship                         GetShip()                       { return mShip;                                     }


    public string                       GetTranslatedFullName()         { return Ships.Instance.GetUIFullName( GetName() );   }
    public string                       GetTranslatedShortName()        { return Ships.Instance.GetUIShortName( GetName() );  }


    /// <summary>
    /// Sprites are looked up by a prefix plus the ship name, e.g. "shipThumbnail_" followed by the
    /// object name.
    /// </summary>
    public Sprite                       GetShipThumbnailIcon()          { return RuntimeSprites.Instance.GetSprite( "shipThumbnail_" + GetName() ); }
    public Sprite                       GetShipFillIcon()               { return RuntimeSprites.Instance.GetSprite( "shipHPFill_"    + GetName() ); }
    public Sprite                       GetShipStrokeIcon()             { return RuntimeSprites.Instance.GetSprite( "shipHPStroke_"  + GetName() ); }

    public ShipFlagCustomization        GetShipFlagCustomization()      { return mFlagCustomization;                       }
    public ShipSignalCustomization      GetShipSignalCustomization()    { return mSignalCustomization;                     }
    public ShipCamouflageCustomization  GetShipCamouflageCustomization(){ return mCamouflageCustomization;                 }


    public ShipSpecification            GetSpecification(ShipSpecificationType specification)
    {
        switch (specification)
        {
            case ShipSpecificationType.HP:                      return mHPSpecification;
            case ShipSpecificationType.Speed:                   return mSpeedSpecification;
            case ShipSpecificationType.Turn:                    return mTurnSpecification;
            case ShipSpecificationType.Radar:                   return mRadarSpecification;
            case ShipSpecificationType.CarrierWarplanesCount:   return mCarrierWarplanesCountSpecification;
            case ShipSpecificationType.InterceptorsCount:       return mInterceptorsCountSpecification;
        }

        CSLog.ThrowException("No specification of type:" + (int)specification);
        return null;
    }
    /// <summary>
    /// HP, speed, turn and radar apply to every ship. The warplane count applies only to aircraft
    /// carriers. The interceptor count applies only to non-carriers with at least one interceptor
    /// spot, which needs the weapon arrays built in Awake.
    /// </summary>
    public bool                         IsValidSpecification(ShipSpecificationType specification)
    {
        switch (specification)
        {
            case ShipSpecificationType.HP:                      return true;
            case ShipSpecificationType.Speed:                   return true;
            case ShipSpecificationType.Turn:                    return true;
            case ShipSpecificationType.Radar:                   return true;
            case ShipSpecificationType.CarrierWarplanesCount:   return mShipType == ShipType.AircraftCarrier;
            case ShipSpecificationType.InterceptorsCount:       return mShipType != ShipType.AircraftCarrier && TotalSpotsCount(ShipWeaponType.Interceptor) > 0;
        }

        CSLog.ThrowException("No specification of type:" + (int)specification);
        return false;
    }

    /// <summary>
    /// Returns 0 when there is no flag component. An unknown flag name falls back to the default
    /// flag. The first buff of the matching type wins, and its value is cast to int, dropping any
    /// fraction.
    /// </summary>
    public int                          GetFlagAddition(ShipBuffType buffType, string flagName)
    {
        if(!mFlagCustomization)
        {
            return 0;
        }

        ShipFlagCustomizationOption flag = mFlagCustomization.GetFlagByName( flagName );

        if( flag == null)
        {
            flag = mFlagCustomization.GetDefaultFlag();
        }

        List< ShipSpecificationBuff >   flagBuff = flag.GetBuffList();

        foreach (var buff in flagBuff)
        {
            if( buff.mType == buffType )
            {
                return (int)buff.mValue;
            }
        }
        return 0;
    }

    /// <summary>
    /// Works like GetFlagAddition, with the lookup going through the signal component's
    /// GetFlagByName and GetDefaultFlag.
    /// </summary>
    public int                          GetSignalAddition(ShipBuffType buffType, string signalName)
    {
        if( !mSignalCustomization )
        {
            return 0;
        }

        ShipSignalCustomizationOption signal = mSignalCustomization.GetFlagByName( signalName );

        if( signal == null )
        {
            signal = mSignalCustomization.GetDefaultFlag();
        }

        List<ShipSpecificationBuff> signalBuff = signal.GetBuffList();

        foreach( var buff in signalBuff )
        {
            if( buff.mType == buffType )
            {
                return (int)buff.mValue;
            }
        }
        return 0;
    }

    /// <summary>
    /// Works like GetFlagAddition, with a camouflage looked up by name and the default camouflage
    /// used when the name is not found.
    /// </summary>
    public int                         GetCamouflateAdditional(ShipBuffType buffType, string signalName)
    {
        if (!mCamouflageCustomization)
        {
            return 0;
        }

        ShipCamouflageCustomizationOption camouflage = mCamouflageCustomization.GetCamouflageByName(signalName);

        if( camouflage == null )
        {
            camouflage = mCamouflageCustomization.GetDefaultCamouflage();
        }

        List< ShipSpecificationBuff > camouflageBuff = camouflage.GetBuffList();

        foreach (var buff in camouflageBuff )
        {
            if( buff.mType == buffType )
            {
                return (int)buff.mValue;
            }
        }
        return 0;
    }


    /// <summary>
    /// Sums the spots over all classes of one weapon type; e.g. classes with 2 and 3 spots give 5.
    /// An absent weapon group gives 0.
    /// </summary>
    public int TotalSpotsCount(ShipWeaponType weaponType)
    {
        int result = 0;

        for (int i = 0; i < WeaponClassOptionsCount(weaponType); i++)
        {
            result += GetWeaponClassOptions(weaponType, i).SpotsCount();
        }

        return result;
    }


    /// <summary>
    /// Casts the current weapon on every main gun spot to TurretInstance, so each main gun spot
    /// must hold a turret when this is called.
    /// </summary>
    public void AimMainGuns(Vector3 worldPoint, bool autoAim)
    {
        foreach (var weaponClass in mMainGunOptions)
        {
            for (int i = 0; i < weaponClass.SpotsCount(); i++)
            {
                TurretInstance turret = (TurretInstance)weaponClass.GetSpot(i).GetCurretWeapon();
                turret.AimAntiShipGuns( worldPoint, autoAim );
            }
        }
    }



    public int WeaponClassOptionsCount(ShipWeaponType weaponType)
    {
        return GetWeaponClassOptions( weaponType ).Length;
    }
    public ShipWeaponClassOptions GetWeaponClassOptions(ShipWeaponType weaponType, int index)
    {
        return GetWeaponClassOptions( weaponType )[index];
    }


    /// <summary>
    /// Class children must be named Class1 to ClassN, where N is the child count, so any other
    /// naming makes Find return null and the setup calls throw. Each class gets its 0-based
    /// position as its index.
    /// </summary>
    private void InitWeaponClassOptions(Transform weaponTypeParent, ref ShipWeaponClassOptions[] weaponClass, ShipWeaponType weaponType)
    {
        if (weaponTypeParent)
        {
            weaponClass = new ShipWeaponClassOptions[weaponTypeParent.childCount];

            for (int i = 0; i < weaponClass.Length; i++)
            {
                weaponClass[i] = weaponTypeParent.Find("Class" + (i + 1).ToString()).GetComponent<ShipWeaponClassOptions>();
                weaponClass[i].SetShipData( this );
                weaponClass[i].SetWeaponType( weaponType );
                weaponClass[i].SetIndex( i );
            }
        }
        else
        {
            weaponClass = new ShipWeaponClassOptions[0];
        }
    }
    /// <summary>
    /// Weapon types outside the five handled are reported through CSLog.ThrowException.
    /// </summary>
    private ShipWeaponClassOptions[] GetWeaponClassOptions(ShipWeaponType weaponType)
    {
        switch (weaponType)
        {
            case ShipWeaponType.MainGun:            return mMainGunOptions;        
            case ShipWeaponType.SecondGun:          return mSecondGunOptions;      
            case ShipWeaponType.Torpedo:            return mTorpedoOptions;        
            case ShipWeaponType.CarrierWarplane:    return mCarrierWarplaneOptions;
            case ShipWeaponType.Interceptor:        return mInterceptorOptions;    
        }

        CSLog.ThrowException("Wrong weapon type:" + (int)weaponType);
        return null;
    }

    /// <summary>
    /// Clamps the level into the table's index range and reads the entry at forLevel - 1, e.g.
    /// level 3 gives 900. Warplane and interceptor count upgrades take 100 times as long: 90000 for
    /// level 3.
    /// </summary>
    public static int  GetSpecificationUpgradingTime( ShipSpecificationType specificationType, int forLevel )
    {
        forLevel = Mathf.Clamp( forLevel, 0, sSpecUpgradingTime.Length - 1 );

        if( specificationType == ShipSpecificationType.InterceptorsCount || specificationType == ShipSpecificationType.CarrierWarplanesCount )
            return sSpecUpgradingTime[ forLevel - 1 ] * 100;
        else 
            return sSpecUpgradingTime[ forLevel - 1 ];
    }
    /// <summary>
    /// Scales the base price by the share of upgrade time still left. For HP at level 3 the price
    /// is 8 and the time is 900, so 450 seconds left gives 8 × 0.5 = 4. Count upgrades use 15 times
    /// the base price.
    /// </summary>
    public static int  GetSpecificationUpgradingPrice( ShipSpecificationType specificationType, int forLevel, int remainedSeconds )
    {
        forLevel = Mathf.Clamp( forLevel, 0, sSpecUpgradingPrice.Length - 1 );

        int price = 0;

        if( specificationType == ShipSpecificationType.InterceptorsCount || specificationType == ShipSpecificationType.CarrierWarplanesCount )
            price = sSpecUpgradingPrice[ forLevel - 1 ] * 15;  
        else
            price = sSpecUpgradingPrice[ forLevel - 1 ];

        int upgradingTime = GetSpecificationUpgradingTime( specificationType, forLevel );

        // Capping the remaining seconds at the full duration keeps the fraction at 1 or below, so
        // the price never exceeds the base price.
        remainedSeconds = Mathf.Min( remainedSeconds, upgradingTime ); // special for aim premium and ship upgrading
        float percent = (float)remainedSeconds / (float)upgradingTime;

        // Never below 1, even when no time remains or the remaining seconds are negative.
        return Mathf.RoundToInt( Mathf.Max( 1, price * percent ) );
    }

    public static int  GetWeaponUpgradeTime( ShipWeaponType weaponType, int forLevel )
    {
        forLevel = Mathf.Clamp( forLevel, 0, sWeaponUpgradingTime.Length - 1 );

        return sWeaponUpgradingTime[ forLevel - 1 ];
    }
    /// <summary>
    /// Scales the base weapon price by the time left. The fraction is clamped to 0–1, so for level
    /// 4 (price 16, time 1800) any value from 1800 seconds up gives 16, and 0 seconds gives the
    /// floor of 1.
    /// </summary>
    public static int  GetWeaponUpgradePrice( ShipWeaponType weaponType, int forLevel, int remainedSeconds )
    {
        forLevel = Mathf.Clamp( forLevel, 0, sWeaponUpgradingPrice.Length - 1 );

        int price           = sWeaponUpgradingPrice[ forLevel - 1 ];

        int upgradeTime     = GetWeaponUpgradeTime( weaponType, forLevel );

        float percent       = (float)remainedSeconds / (float)upgradeTime;

        return Mathf.RoundToInt( Mathf.Max( 1, price * Mathf.Clamp01(percent) ) );
    }

	/// <summary>
	/// Calls Optimize on every class of every weapon type from ShipWeaponTypeMethods, and each
	/// class destroys its Spots child.
	/// </summary>
	public void Optimize()
	{
        List<ShipWeaponType> weaponsTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes();

        foreach( var weaponType in weaponsTypes)
        {
            for (int i = 0; i < WeaponClassOptionsCount(weaponType); i++)
            {
                GetWeaponClassOptions(weaponType, i).Optimize();
            }
        }
    }
}
