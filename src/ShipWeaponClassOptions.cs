/*
 * Manages one weapon class on a ship: its selectable weapon options and the spots where the weapon
 * is mounted. Awake reads the options from the children of Options and wraps each child of Spots
 * in a ShipWeaponSpot with its local pose, scale and any torpedo side. ShipData then supplies the
 * back-reference, weapon type and index. InstantiateOption loads the chosen option's prefab by
 * name from Resources, spawns it on every spot and applies the level data that fits the weapon
 * type. After OnShipDie, Update fades in the destroyed material's detail alpha over 0.3 seconds.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShipWeaponClassOptions : MonoBehaviour 
{
    private ShipData                mShipData           = null;
    private ShipWeaponType          mWeaponType;
    private ObscuredInt             mIndex;

    /// <summary>
    /// Kept in the child order of Options, which GetFirstOption and GetNextOption rely on.
    /// </summary>
    private ShipWeaponData[]        mOptions            = null;

    private ShipWeaponSpot[]        mWeaponSpots        = null;

    /// <summary>
    /// The option and level last applied. InstantiateOption compares against them to skip repeated
    /// work.
    /// </summary>
    private ShipWeaponData          mCurrentOption      = null;
    private ObscuredInt             mCurrentLevel       = 0;


    /// <summary>
    /// Fade state: the time counter drives the alpha, the flag runs the animation, and the material
    /// is this class's own copy.
    /// </summary>
    private float                   mTimeElapsedSinceDead           = 0;
    private bool                    mDestroyedMaterialAnimation     = false;
    private Material                mDestroyedMaterial              = null;

    void Awake()
    {
        Transform optionsTransform = transform.Find("Options");

        mOptions = new ShipWeaponData[ optionsTransform.childCount ];

        for (int i = 0; i < mOptions.Length; i++)
        {
            mOptions[i] = optionsTransform.GetChild( i ).GetComponent<ShipWeaponData>();
        }


        Transform spotsTransform = transform.Find("Spots");

        mWeaponSpots = new ShipWeaponSpot[ spotsTransform.childCount ];

        for (int i = 0; i < mWeaponSpots.Length; i++)
        {
            ShipWeaponSpotData weaponSpotData = spotsTransform.GetChild(i).GetComponent< ShipWeaponSpotData >();

            mWeaponSpots[i] = new ShipWeaponSpot();
            // Each spot copies the spot object's local position, rotation, look direction, outline
            // material and scale, plus its index within this class.
            mWeaponSpots[i].Init(this, i, weaponSpotData.mLookDirection, weaponSpotData.mOutlineMaterial, weaponSpotData.transform.localPosition, weaponSpotData.transform.localRotation, weaponSpotData.mScale);

            // Only spots carrying a TorpedoSpotData get an active side.
            TorpedoSpotData torpedoSpotData = weaponSpotData.GetComponent<TorpedoSpotData>();

            if( torpedoSpotData )
                mWeaponSpots[i].SetTorpedoSpotActiveSide( torpedoSpotData.GetActiveSide() );
        }
    }

    void Update()
    {      
        if( mDestroyedMaterialAnimation )
        {
            // For example, 0.15 seconds in gives an alpha of 0.5. The time is added after the
            // alpha is set, so the first frame writes 0.
            float percent = mTimeElapsedSinceDead / 0.3f;

            if (percent >= 1f)
            {
                // Snaps the alpha to exactly 1 and stops the animation.
                mDestroyedMaterial.SetFloat( "_DetailGlobalAlpha", 1f );
                mDestroyedMaterialAnimation = false;
            }
            else
            {
                mDestroyedMaterial.SetFloat( "_DetailGlobalAlpha", percent );
                mTimeElapsedSinceDead += Time.deltaTime;
            }
        }
    }


    public void                     SetShipData(ShipData ship)              { mShipData = ship;             }
    public ShipData                 GetShipData()                           { return mShipData;             }

    public void                     SetWeaponType(ShipWeaponType weaponType){ mWeaponType = weaponType;     }
    public ShipWeaponType           GetShipWeaponType()                     { return mWeaponType;           }

    public void                     SetIndex(int index)                     { mIndex = index;               }
    public int                      GetIndex()                              { return mIndex;                }


    public int                      SpotsCount()            { return mWeaponSpots.Length;     }
    public ShipWeaponSpot           GetSpot(int i)          { return mWeaponSpots[i];         }


    public void SetOutline(bool selected)
    {
        foreach (var spot in mWeaponSpots)
        {
            spot.SetOutline( selected );
        }
    }

    public void OnShipDie()
    {
        foreach (var spot in mWeaponSpots)
        {
            spot.OnShipDie();
        }

        // The fade starts only when a destroyed material was copied in InstantiateOption.
        if (mDestroyedMaterial)
            mDestroyedMaterialAnimation = true;
    }


    public ShipWeaponData           GetFirstOption()
    {
        // Throws IndexOutOfRangeException when the class has no options.
        return mOptions[0];
    }
    /// <summary>
    /// Returns null after the last option. An unknown name gives index -1 + 1, so the first option
    /// is returned.
    /// </summary>
    public ShipWeaponData           GetNextOption( string startOption )
    {
        int index = GetOptionIndex( startOption ) + 1;

        return index < mOptions.Length ? mOptions[index] : null;
    }
    public ShipWeaponData           GetDefaultPurchasedOption()
    {
        foreach (var option in mOptions)
        {
            if( option.IsPurchasedByDefault() )
                return option;
        }
        return null;
    }
    public ShipWeaponData           GetOption(string option)
    {
        foreach (var shipWeaponData in mOptions)
        {
            if ( shipWeaponData.GetName() == option)
                return shipWeaponData;
        }
        return null;
    }

    public ShipWeaponData           GetCurrentOption()  { return mCurrentOption;        }
    public int                      GetCurrentLevel()   { return mCurrentLevel;         }

    /// <summary>
    /// Skips all work when the option and level equal the cached ones. The cache is updated before
    /// the warplane check, so in the gameplay scene a warplane class records its option without
    /// spawning anything.
    /// </summary>
    public void                     InstantiateOption( string option, int level )
    {
        ShipWeaponData optionData = GetOption( option );

        if( mCurrentOption != optionData || mCurrentLevel != level )
        {
            mCurrentOption  = optionData;
            mCurrentLevel   = level;


            // Do nothing while analysing a scene 'cause aircraft spawned in game play scene. For ship preview that's maybe good
            if( mWeaponType == ShipWeaponType.CarrierWarplane && MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE )
            {
                return;
            }


            // The prefab is loaded from a Resources path equal to the option's name.
            WeaponInstance    weaponPrefab  = Resources.Load< WeaponInstance >( optionData.GetName() );

            Material weaponDestroyedMaterial    = weaponPrefab.GetDestroyedMaterial();
            // Copying the material lets the fade in Update change this class's copy rather than
            // the loaded asset.
            mDestroyedMaterial                  = weaponDestroyedMaterial ? Instantiate( weaponDestroyedMaterial ) : null;

            foreach (var weaponSpot in mWeaponSpots)
            {         
                // Every spot gets its own instance, but all of them share the one material copy,
                // so they fade together.
                WeaponInstance weaponInstance = weaponSpot.InstantiateWeapon(weaponPrefab, optionData.GetScale());
                weaponInstance.SetDestroyedMaterial( mDestroyedMaterial );

                // Each cast requires the option data and spawned instance to match the weapon
                // type, e.g. ShipMainGunData with a TurretInstance for main guns. Torpedo and gun
                // levels are read with the same level number.
                if( mWeaponType == ShipWeaponType.MainGun )
                {
                    ShipMainGunLevel mainGunLevel = ((ShipMainGunData)optionData).GetLevel( level );

                    TurretInstance turretInstance = (TurretInstance)weaponInstance;
                    turretInstance.SetMainGunLevel( mainGunLevel );
                }
                else if (mWeaponType == ShipWeaponType.SecondGun)
                {
                    ShipSecondGunLevel secondGunLevel = ((ShipSecondGunData)optionData).GetLevel( level );

                    TurretInstance turretInstance = (TurretInstance)weaponInstance;
                    turretInstance.SetSecondGunLevel( secondGunLevel );
                }
                else if (mWeaponType == ShipWeaponType.Torpedo)
                {
                    ShipTorpedoLevel torpedoLevel = ((ShipTorpedoData)optionData).GetLevel( level );

                    TorpedoInstance torpedoInstance = (TorpedoInstance)weaponInstance;
                    torpedoInstance.SetLevel( torpedoLevel );
                }
            }
        }
    }

    /// <summary>
    /// Destroys the Spots child object, while the ShipWeaponSpot wrappers stay in mWeaponSpots.
    /// </summary>
    public void Optimize()
    {
        // Disable all spots
        Transform todayOfferTransform = transform.Find( "Spots" );      
        Destroy( todayOfferTransform.gameObject );
    }



    /// <summary>
    /// Returns -1 when no option has the name.
    /// </summary>
    private int                     GetOptionIndex( string option )
    {
        for (int i = 0; i < mOptions.Length; i++)
        {
            if( mOptions[i].GetName() == option)
                return i;
        }
        return -1;
    }


}
