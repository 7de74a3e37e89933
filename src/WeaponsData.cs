/*
 * Builds, once per run, cached upper and lower bounds of weapon level data taken from every ship
 * definition, so other code can read them without rescanning ships. The lazy Instance getter
 * creates a persistent GameObject that carries this component and runs Init before handing it out.
 * Init walks each ship named in Ships.sShipsName, each weapon type from
 * ShipWeaponTypeMethods.GetAllWeaponsTypes, each weapon class of that type and each option in the
 * class. It folds every option's max and min level data with SetMaxFromTwo and SetMinFromTwo into
 * three scopes: all ships, one ship by name, and one ship's class by index. Init also stores
 * per-ship main gun damage totals and the largest torpedo round count. The getters read these
 * caches, while the two public damage methods recompute from ShipsData, and from PlayerShipsState,
 * on each call.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Meant to live on the GameObject that Instance creates. Its fields are filled by Init, and no
/// member shown here assigns them after that.
/// </summary>
public class WeaponsData : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, null until Instance is first read. It is assigned just before Init runs,
    /// so it refers to a filled object only once that first read has returned.
    /// </summary>
    static private WeaponsData sInstance;

    /// <summary>
    /// Global main gun bounds over every ship, class and option. Both stay null when no main gun
    /// option exists, because they are assigned only in Init's main gun branch.
    /// </summary>
    private ShipMainGunLevel mMainGunMaxLevel;
    private ShipMainGunLevel mMainGunMinLevel;

    /// <summary>
    /// Largest per-ship main gun damage total. It starts at the int default of 0 and is only raised
    /// through Mathf.Max, so it is never below 0.
    /// </summary>
    private int mMainGunsMaxDamage;

    /// <summary>
    /// Second gun bounds are split by GetGunType, so anti-ship and anti-aircraft values never merge
    /// into the same object.
    /// </summary>
    private ShipSecondGunLevel mSecondGunAntiShipMaxLevel;
    private ShipSecondGunLevel mSecondGunAntiShipMinLevel;

    private ShipSecondGunLevel mSecondGunAntiAircraftMaxLevel;
    private ShipSecondGunLevel mSecondGunAntiAircraftMinLevel;

    /// <summary>
    /// Torpedo bounds follow the same rule as the gun fields: null until a torpedo option is seen.
    /// </summary>
    private ShipTorpedoLevel mTorpedoMaxLevel;
    private ShipTorpedoLevel mTorpedoMinLevel;

    /// <summary>
    /// Largest product of an option's max-level rounds and its class's spot count over all torpedo
    /// classes. It stays 0 when no torpedo option exists.
    /// </summary>
    private int mMaxTorpedoesRounds;

    /// <summary>
    /// Carrier warplane and interceptor global bounds. Each stays null when no ship has an option
    /// of that kind.
    /// </summary>
    private ShipCarrierWarplaneLevel mShipCarrierWarplaneMaxLevel;
    private ShipCarrierWarplaneLevel mShipCarrierWarplaneMinLevel;

    private ShipInterceptorLevel mShipInterceptorMaxLevel;
    private ShipInterceptorLevel mShipInterceptorMinLevel;

    /// <summary>
    /// Per-ship main gun damage totals, keyed by the id string from Ships.sShipsName. The level
    /// dictionaries below are keyed by ShipData.GetName() instead.
    /// </summary>
    private Dictionary<string, int> mShipMainGunsMaxDamage = new Dictionary<string, int>();

    /// <summary>
    /// Per-ship bounds keyed by ship name, and per-class bounds in a nested dictionary keyed by
    /// ship name and then class index; every weapon kind below repeats this pair. A ship appears
    /// only if it has at least one option of that kind, and an inner dictionary holds only the
    /// class indexes that were visited.
    /// </summary>
    private Dictionary<string, ShipMainGunLevel> mShipMainGunMaxLevel = new Dictionary<string, ShipMainGunLevel>();
    private Dictionary<string, ShipMainGunLevel> mShipMainGunMinLevel = new Dictionary<string, ShipMainGunLevel>();
    private Dictionary<string, Dictionary<int, ShipMainGunLevel>> mShipWeaponClassMainGunMaxLevel = new Dictionary<string, Dictionary<int, ShipMainGunLevel>>();
    private Dictionary<string, Dictionary<int, ShipMainGunLevel>> mShipWeaponClassMainGunMinLevel = new Dictionary<string, Dictionary<int, ShipMainGunLevel>>();

    private Dictionary<string, ShipSecondGunLevel> mShipSecondGunAntiShipMaxLevel = new Dictionary<string, ShipSecondGunLevel>();
    private Dictionary<string, ShipSecondGunLevel> mShipSecondGunAntiShipMinLevel = new Dictionary<string, ShipSecondGunLevel>();
    private Dictionary<string, Dictionary<int, ShipSecondGunLevel>> mShipWeaponClassSecondGunAntiShipMaxLevel = new Dictionary<string, Dictionary<int, ShipSecondGunLevel>>();
    private Dictionary<string, Dictionary<int, ShipSecondGunLevel>> mShipWeaponClassSecondGunAntiShipMinLevel = new Dictionary<string, Dictionary<int, ShipSecondGunLevel>>();

    private Dictionary<string, ShipSecondGunLevel> mShipSecondGunAntiAircraftMaxLevel = new Dictionary<string, ShipSecondGunLevel>();
    private Dictionary<string, ShipSecondGunLevel> mShipSecondGunAntiAircraftMinLevel = new Dictionary<string, ShipSecondGunLevel>();
    private Dictionary<string, Dictionary<int, ShipSecondGunLevel>> mShipWeaponClassSecondGunAntiAircraftMaxLevel = new Dictionary<string, Dictionary<int, ShipSecondGunLevel>>();
    private Dictionary<string, Dictionary<int, ShipSecondGunLevel>> mShipWeaponClassSecondGunAntiAircraftMinLevel = new Dictionary<string, Dictionary<int, ShipSecondGunLevel>>();

    private Dictionary<string, ShipTorpedoLevel> mShipTorpedoMaxLevel = new Dictionary<string, ShipTorpedoLevel>();
    private Dictionary<string, ShipTorpedoLevel> mShipTorpedoMinLevel = new Dictionary<string, ShipTorpedoLevel>();
    private Dictionary<string, Dictionary<int, ShipTorpedoLevel>> mShipWeaponClassTorpedoMaxLevel = new Dictionary<string, Dictionary<int, ShipTorpedoLevel>>();
    private Dictionary<string, Dictionary<int, ShipTorpedoLevel>> mShipWeaponClassTorpedoMinLevel = new Dictionary<string, Dictionary<int, ShipTorpedoLevel>>();

    private Dictionary<string, ShipCarrierWarplaneLevel> mShipShipCarrierWarplaneMaxLevel = new Dictionary<string, ShipCarrierWarplaneLevel>();
    private Dictionary<string, ShipCarrierWarplaneLevel> mShipShipCarrierWarplaneMinLevel = new Dictionary<string, ShipCarrierWarplaneLevel>();
    private Dictionary<string, Dictionary<int, ShipCarrierWarplaneLevel>> mShipWeaponClassShipCarrierWarplaneMaxLevel = new Dictionary<string, Dictionary<int, ShipCarrierWarplaneLevel>>();
    private Dictionary<string, Dictionary<int, ShipCarrierWarplaneLevel>> mShipWeaponClassShipCarrierWarplaneMinLevel = new Dictionary<string, Dictionary<int, ShipCarrierWarplaneLevel>>();

    private Dictionary<string, ShipInterceptorLevel> mShipShipInterceptorMaxLevel = new Dictionary<string, ShipInterceptorLevel>();
    private Dictionary<string, ShipInterceptorLevel> mShipShipInterceptorMinLevel = new Dictionary<string, ShipInterceptorLevel>();
    private Dictionary<string, Dictionary<int, ShipInterceptorLevel>> mShipWeaponClassShipInterceptorMaxLevel = new Dictionary<string, Dictionary<int, ShipInterceptorLevel>>();
    private Dictionary<string, Dictionary<int, ShipInterceptorLevel>> mShipWeaponClassShipInterceptorMinLevel = new Dictionary<string, Dictionary<int, ShipInterceptorLevel>>();

    /// <summary>
    /// The first read creates a GameObject named after the type, attaches the component, fills
    /// every cache through Init and keeps the object across scene loads. Later reads return the
    /// same instance. Because sInstance is set before Init is called, a read of Instance made
    /// during Init would return the partly filled object.
    /// </summary>
    static public WeaponsData Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject of = new GameObject(typeof(WeaponsData).Name);
                sInstance = of.AddComponent<WeaponsData>();
                sInstance.Init();
                // Keeps the object and its caches alive across scene changes. Without this, a
                // scene load would destroy the component, Unity's null check would then succeed,
                // and the next read would build and scan everything again.
                DontDestroyOnLoad(of);
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Called only from the Instance getter. It runs two passes. The first loads each ShipData and
    /// computes the main gun damage totals. The second nests weapon type, ship, class and option,
    /// and folds level data into the three scopes of each weapon kind.
    /// </summary>
    private void Init()
    {
        // The array follows Ships.sShipsName index for index, so the second pass can reuse each
        // ShipData without asking ShipsData again.
        ShipData[] sShipData = new ShipData[ Ships.sShipsName.Length ];
        for ( int shipIndex = 0; shipIndex < sShipData.Length; shipIndex++ )
        {
            string shipId = Ships.sShipsName[ shipIndex ];
            sShipData[ shipIndex ] = ShipsData.Instance.GetShipData( shipId );
            // Each ship's total is stored by id and raises the global maximum. For example, totals
            // of 60 and 45 for two ships leave mMainGunsMaxDamage at 60.
            int mainGunMaxDamage = GetMainGunsMaxDamage( shipId );
            mShipMainGunsMaxDamage[ shipId ] = mainGunMaxDamage;
            mMainGunsMaxDamage = Mathf.Max( mMainGunsMaxDamage, mainGunMaxDamage );
        }

        // The list drives the outer loop. Every type it yields must match one of the five branches
        // below, otherwise the final else passes it to CSLog.ThrowException.
        List<ShipWeaponType> weaponTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes();

        foreach ( var weaponType in weaponTypes )
        {
            for ( int shipIndex = 0; shipIndex < sShipData.Length; shipIndex++ )
            {
                string shipName = sShipData[shipIndex].GetName();
                // The class count is read again on each pass. Class indexes run from 0 to count
                // minus 1 and become the inner keys of the per-class dictionaries. A ship with
                // zero classes of this type adds nothing and gets no key for it.
                for ( int classIndex = 0; classIndex < sShipData[shipIndex].WeaponClassOptionsCount( weaponType ); classIndex++ )
                {
                    ShipWeaponClassOptions item = sShipData[shipIndex].GetWeaponClassOptions( weaponType, classIndex );
                    // Options are walked as a chain: start with GetFirstOption, then ask
                    // GetNextOption with the current option's name until it returns null. The
                    // do-while handles the first option before any null test.
                    ShipWeaponData option = item.GetFirstOption();
                    do
                    {
                        // Each branch casts the option to the data type of its weapon type. A cast
                        // to a type the object does not have throws InvalidCastException.
                        if ( weaponType == ShipWeaponType.MainGun )
                        {
                            // The first main gun option seen anywhere supplies the global max
                            // object as returned. Each later option is merged by calling
                            // SetMaxFromTwo on that stored object, so its values depend on every
                            // option visited so far.
                            if ( mMainGunMaxLevel == null )
                            {
                                mMainGunMaxLevel = ( (ShipMainGunData)option ).GetMaxLevelsData();
                            }
                            else
                            {
                                mMainGunMaxLevel.SetMaxFromTwo( ( (ShipMainGunData)option ).GetMaxLevelsData() );
                            }
                            // The min side mirrors the max side, seeding from GetMinLevelsData and
                            // merging with SetMinFromTwo.
                            if ( mMainGunMinLevel == null )
                            {
                                mMainGunMinLevel = ( (ShipMainGunData)option ).GetMinLevelsData();
                            }
                            else
                            {
                                mMainGunMinLevel.SetMinFromTwo( ( (ShipMainGunData)option ).GetMinLevelsData() );
                            }
                            // Per-ship scope: ContainsKey decides between storing this ship's
                            // first main gun level data and merging into what the ship already
                            // has.
                            if ( mShipMainGunMaxLevel.ContainsKey( shipName ) )
                            {
                                mShipMainGunMaxLevel[shipName].SetMaxFromTwo( ( (ShipMainGunData)option ).GetMaxLevelsData() );
                            }
                            else
                            {
                                mShipMainGunMaxLevel[shipName] = ( (ShipMainGunData)option ).GetMaxLevelsData();;
                            }
                            if ( mShipMainGunMinLevel.ContainsKey( shipName ) )
                            {
                                mShipMainGunMinLevel[shipName].SetMinFromTwo( ( (ShipMainGunData)option ).GetMinLevelsData() );
                            }
                            else
                            {
                                mShipMainGunMinLevel[shipName] = ( (ShipMainGunData)option ).GetMinLevelsData();;
                            }
                            // Per-class scope needs two checks: whether the ship has an inner
                            // dictionary yet, and then whether this class index is in it. For
                            // example, a ship with main gun classes 0 and 1, each with two
                            // options, ends with inner keys 0 and 1, and each entry is the fold of
                            // its own two options.
                            if ( mShipWeaponClassMainGunMaxLevel.ContainsKey( shipName ) )
                            {
                                if ( mShipWeaponClassMainGunMaxLevel[shipName].ContainsKey( classIndex ) )
                                {
                                    mShipWeaponClassMainGunMaxLevel[shipName][classIndex].SetMaxFromTwo( ( (ShipMainGunData)option ).GetMaxLevelsData() );
                                }
                                else
                                {
                                    mShipWeaponClassMainGunMaxLevel[shipName][classIndex] = ( (ShipMainGunData)option ).GetMaxLevelsData();
                                }
                            }
                            else
                            {
                                // The inner dictionary must exist before the nested assignment.
                                // Reading the outer indexer for a missing ship would throw
                                // KeyNotFoundException.
                                mShipWeaponClassMainGunMaxLevel[shipName] = new Dictionary<int, ShipMainGunLevel>();
                                mShipWeaponClassMainGunMaxLevel[shipName][classIndex] = ( (ShipMainGunData)option ).GetMaxLevelsData();
                            }
                            if ( mShipWeaponClassMainGunMinLevel.ContainsKey( shipName ) )
                            {
                                if ( mShipWeaponClassMainGunMinLevel[shipName].ContainsKey( classIndex ) )
                                {
                                    mShipWeaponClassMainGunMinLevel[shipName][classIndex].SetMinFromTwo( ( (ShipMainGunData)option ).GetMinLevelsData() );
                                }
                                else
                                {
                                    mShipWeaponClassMainGunMinLevel[shipName][classIndex] = ( (ShipMainGunData)option ).GetMinLevelsData();
                                }
                            }
                            else
                            {
                                mShipWeaponClassMainGunMinLevel[shipName] = new Dictionary<int, ShipMainGunLevel>();
                                mShipWeaponClassMainGunMinLevel[shipName][classIndex] = ( (ShipMainGunData)option ).GetMinLevelsData();
                            }
                        }
                        else if ( weaponType == ShipWeaponType.SecondGun )
                        {
                            // The gun type picks which set of anti-ship or anti-aircraft fields
                            // this option updates. A ship whose second guns are all anti-aircraft
                            // gets no key in the anti-ship dictionaries, so the anti-ship per-ship
                            // getters throw for it.
                            ShipSecondGunType gunType = ( (ShipSecondGunData)option ).GetGunType();
                            if ( gunType == ShipSecondGunType.AntiShip )
                            {
                                // Anti-ship global bounds are seeded by the first anti-ship option
                                // and merged with later ones, in the same way as the main gun
                                // fields.
                                if ( mSecondGunAntiShipMaxLevel == null )
                                {
                                    mSecondGunAntiShipMaxLevel = ( (ShipSecondGunData)option ).GetMaxLevelsData();
                                }
                                else
                                {
                                    mSecondGunAntiShipMaxLevel.SetMaxFromTwo( ( (ShipSecondGunData)option ).GetMaxLevelsData() );
                                }
                                if ( mSecondGunAntiShipMinLevel == null )
                                {
                                    mSecondGunAntiShipMinLevel = ( (ShipSecondGunData)option ).GetMinLevelsData();
                                }
                                else
                                {
                                    mSecondGunAntiShipMinLevel.SetMinFromTwo( ( (ShipSecondGunData)option ).GetMinLevelsData() );
                                }
                                if ( mShipSecondGunAntiShipMaxLevel.ContainsKey( shipName ) )
                                {
                                    mShipSecondGunAntiShipMaxLevel[shipName].SetMaxFromTwo( ( (ShipSecondGunData)option ).GetMaxLevelsData() );
                                }
                                else
                                {
                                    mShipSecondGunAntiShipMaxLevel[shipName] = ( (ShipSecondGunData)option ).GetMaxLevelsData();
                                }
                                if ( mShipSecondGunAntiShipMinLevel.ContainsKey( shipName ) )
                                {
                                    mShipSecondGunAntiShipMinLevel[shipName].SetMinFromTwo( ( (ShipSecondGunData)option ).GetMinLevelsData() );
                                }
                                else
                                {
                                    mShipSecondGunAntiShipMinLevel[shipName] = ( (ShipSecondGunData)option ).GetMinLevelsData();
                                }
                                // The anti-ship per-class entry is keyed by the class index of the
                                // second gun class list, which is separate from the main gun class
                                // indexes of the same ship.
                                if ( mShipWeaponClassSecondGunAntiShipMaxLevel.ContainsKey( shipName ) )
                                {
                                    if ( mShipWeaponClassSecondGunAntiShipMaxLevel[shipName].ContainsKey( classIndex ) )
                                    {
                                        mShipWeaponClassSecondGunAntiShipMaxLevel[shipName][classIndex].SetMaxFromTwo( ( (ShipSecondGunData)option ).GetMaxLevelsData() );
                                    }
                                    else
                                    {
                                        mShipWeaponClassSecondGunAntiShipMaxLevel[shipName][classIndex] = ( (ShipSecondGunData)option ).GetMaxLevelsData();
                                    }
                                }
                                else
                                {
                                    mShipWeaponClassSecondGunAntiShipMaxLevel[shipName] = new Dictionary<int, ShipSecondGunLevel>();
                                    mShipWeaponClassSecondGunAntiShipMaxLevel[shipName][classIndex] = ( (ShipSecondGunData)option ).GetMaxLevelsData();
                                }
                                if ( mShipWeaponClassSecondGunAntiShipMinLevel.ContainsKey( shipName ) )
                                {
                                    if ( mShipWeaponClassSecondGunAntiShipMinLevel[shipName].ContainsKey( classIndex ) )
                                    {
                                        mShipWeaponClassSecondGunAntiShipMinLevel[shipName][classIndex].SetMinFromTwo( ( (ShipSecondGunData)option ).GetMinLevelsData() );
                                    }
                                    else
                                    {
                                        mShipWeaponClassSecondGunAntiShipMinLevel[shipName][classIndex] = ( (ShipSecondGunData)option ).GetMinLevelsData();
                                    }
                                }
                                else
                                {
                                    mShipWeaponClassSecondGunAntiShipMinLevel[shipName] = new Dictionary<int, ShipSecondGunLevel>();
                                    mShipWeaponClassSecondGunAntiShipMinLevel[shipName][classIndex] = ( (ShipSecondGunData)option ).GetMinLevelsData();
                                }
                            }
                            else if ( gunType == ShipSecondGunType.AntiAircraft )
                            {
                                // Anti-aircraft bounds follow the same three scopes as anti-ship,
                                // in their own fields and dictionaries.
                                if ( mSecondGunAntiAircraftMaxLevel == null )
                                {
                                    mSecondGunAntiAircraftMaxLevel = ( (ShipSecondGunData)option ).GetMaxLevelsData();
                                }
                                else
                                {
                                    mSecondGunAntiAircraftMaxLevel.SetMaxFromTwo( ( (ShipSecondGunData)option ).GetMaxLevelsData() );
                                }
                                if ( mSecondGunAntiAircraftMinLevel == null )
                                {
                                    mSecondGunAntiAircraftMinLevel = ( (ShipSecondGunData)option ).GetMinLevelsData();
                                }
                                else
                                {
                                    mSecondGunAntiAircraftMinLevel.SetMinFromTwo( ( (ShipSecondGunData)option ).GetMinLevelsData() );
                                }
                                if ( mShipSecondGunAntiAircraftMaxLevel.ContainsKey( shipName ) )
                                {
                                    mShipSecondGunAntiAircraftMaxLevel[shipName].SetMaxFromTwo( ( (ShipSecondGunData)option ).GetMaxLevelsData() );
                                }
                                else
                                {
                                    mShipSecondGunAntiAircraftMaxLevel[shipName] = ( (ShipSecondGunData)option ).GetMaxLevelsData();
                                }
                                if ( mShipSecondGunAntiAircraftMinLevel.ContainsKey( shipName ) )
                                {
                                    mShipSecondGunAntiAircraftMinLevel[shipName].SetMinFromTwo( ( (ShipSecondGunData)option ).GetMinLevelsData() );
                                }
                                else
                                {
                                    mShipSecondGunAntiAircraftMinLevel[shipName] = ( (ShipSecondGunData)option ).GetMinLevelsData();
                                }
                                // For a class whose options are all anti-aircraft, this creates an
                                // anti-aircraft inner entry for its index and no anti-ship one.
                                // The two per-class dictionaries can therefore hold different
                                // index sets.
                                if ( mShipWeaponClassSecondGunAntiAircraftMaxLevel.ContainsKey( shipName ) )
                                {
                                    if ( mShipWeaponClassSecondGunAntiAircraftMaxLevel[shipName].ContainsKey( classIndex ) )
                                    {
                                        mShipWeaponClassSecondGunAntiAircraftMaxLevel[shipName][classIndex].SetMaxFromTwo( ( (ShipSecondGunData)option ).GetMaxLevelsData() );
                                    }
                                    else
                                    {
                                        mShipWeaponClassSecondGunAntiAircraftMaxLevel[shipName][classIndex] = ( (ShipSecondGunData)option ).GetMaxLevelsData();
                                    }
                                }
                                else
                                {
                                    mShipWeaponClassSecondGunAntiAircraftMaxLevel[shipName] = new Dictionary<int, ShipSecondGunLevel>();
                                    mShipWeaponClassSecondGunAntiAircraftMaxLevel[shipName][classIndex] = ( (ShipSecondGunData)option ).GetMaxLevelsData();
                                }
                                if ( mShipWeaponClassSecondGunAntiAircraftMinLevel.ContainsKey( shipName ) )
                                {
                                    if ( mShipWeaponClassSecondGunAntiAircraftMinLevel[shipName].ContainsKey( classIndex ) )
                                    {
                                        mShipWeaponClassSecondGunAntiAircraftMinLevel[shipName][classIndex].SetMinFromTwo( ( (ShipSecondGunData)option ).GetMinLevelsData() );
                                    }
                                    else
                                    {
                                        mShipWeaponClassSecondGunAntiAircraftMinLevel[shipName][classIndex] = ( (ShipSecondGunData)option ).GetMinLevelsData();
                                    }
                                }
                                else
                                {
                                    mShipWeaponClassSecondGunAntiAircraftMinLevel[shipName] = new Dictionary<int, ShipSecondGunLevel>();
                                    mShipWeaponClassSecondGunAntiAircraftMinLevel[shipName][classIndex] = ( (ShipSecondGunData)option ).GetMinLevelsData();
                                }
                            }
                            else 
                            {
                                // Any gun type other than the two handled is reported through
                                // CSLog.ThrowException with the type in the message.
                                CSLog.ThrowException( "Unknown second gun type:" + gunType );
                            }
                        }
                        else if ( weaponType == ShipWeaponType.Torpedo )
                        {
                            // Torpedo bounds use the same seed-then-merge steps at the global,
                            // per-ship and per-class scopes.
                            if ( mTorpedoMaxLevel == null )
                            {
                                mTorpedoMaxLevel = ( (ShipTorpedoData)option ).GetMaxLevelsData();
                            }
                            else
                            {
                                mTorpedoMaxLevel.SetMaxFromTwo( ( (ShipTorpedoData)option ).GetMaxLevelsData() );
                            }
                            if ( mTorpedoMinLevel == null )
                            {
                                mTorpedoMinLevel = ( (ShipTorpedoData)option ).GetMinLevelsData();
                            }
                            else
                            {
                                mTorpedoMinLevel.SetMinFromTwo( ( (ShipTorpedoData)option ).GetMinLevelsData() );
                            }
                            if ( mShipTorpedoMaxLevel.ContainsKey( shipName ) )
                            {
                                mShipTorpedoMaxLevel[shipName].SetMaxFromTwo( ( (ShipTorpedoData)option ).GetMaxLevelsData() );
                            }
                            else
                            {
                                mShipTorpedoMaxLevel[shipName] = ( (ShipTorpedoData)option ).GetMaxLevelsData();
                            }
                            if ( mShipTorpedoMinLevel.ContainsKey( shipName ) )
                            {
                                mShipTorpedoMinLevel[shipName].SetMinFromTwo( ( (ShipTorpedoData)option ).GetMinLevelsData() );
                            }
                            else
                            {
                                mShipTorpedoMinLevel[shipName] = ( (ShipTorpedoData)option ).GetMinLevelsData();
                            }
                            // Torpedo per-class entries are filled in the same two-level way,
                            // first creating the ship's inner dictionary when the name is new.
                            if ( mShipWeaponClassTorpedoMaxLevel.ContainsKey( shipName ) )
                            {
                                if ( mShipWeaponClassTorpedoMaxLevel[shipName].ContainsKey( classIndex ) )
                                {
                                    mShipWeaponClassTorpedoMaxLevel[shipName][classIndex].SetMaxFromTwo( ( (ShipTorpedoData)option ).GetMaxLevelsData() );
                                }
                                else
                                {
                                    mShipWeaponClassTorpedoMaxLevel[shipName][classIndex] = ( (ShipTorpedoData)option ).GetMaxLevelsData();
                                }
                            }
                            else
                            {
                                mShipWeaponClassTorpedoMaxLevel[shipName] = new Dictionary<int, ShipTorpedoLevel>();
                                mShipWeaponClassTorpedoMaxLevel[shipName][classIndex] = ( (ShipTorpedoData)option ).GetMaxLevelsData();
                            }
                            if ( mShipWeaponClassTorpedoMinLevel.ContainsKey( shipName ) )
                            {
                                if ( mShipWeaponClassTorpedoMinLevel[shipName].ContainsKey( classIndex ) )
                                {
                                    mShipWeaponClassTorpedoMinLevel[shipName][classIndex].SetMinFromTwo( ( (ShipTorpedoData)option ).GetMinLevelsData() );
                                }
                                else
                                {
                                    mShipWeaponClassTorpedoMinLevel[shipName][classIndex] = ( (ShipTorpedoData)option ).GetMinLevelsData();
                                }
                            }
                            else
                            {
                                mShipWeaponClassTorpedoMinLevel[shipName] = new Dictionary<int, ShipTorpedoLevel>();
                                mShipWeaponClassTorpedoMinLevel[shipName][classIndex] = ( (ShipTorpedoData)option ).GetMinLevelsData();
                            }

                            // Rounds for a whole class: this option's max-level rounds times the
                            // class's spot count. For example, 4 rounds on a class with 3 spots
                            // gives 12. The field keeps the largest product found for any single
                            // option; products are not added across classes.
                            int shipClassOptionRounds = ( (ShipTorpedoData)option ).GetMaxLevelsData().GetRounds() * item.SpotsCount();
                            mMaxTorpedoesRounds = Mathf.Max( shipClassOptionRounds, mMaxTorpedoesRounds );
                        }
                        else if ( weaponType == ShipWeaponType.CarrierWarplane )
                        {
                            // Carrier warplane bounds use the same three scopes. Its per-ship and
                            // per-class dictionaries are the fields that start with
                            // mShipShipCarrierWarplane.
                            if ( mShipCarrierWarplaneMaxLevel == null )
                            {
                                mShipCarrierWarplaneMaxLevel = ( (ShipCarrierWarplaneData)option ).GetMaxLevelsData();
                            }
                            else
                            {
                                mShipCarrierWarplaneMaxLevel.SetMaxFromTwo( ( (ShipCarrierWarplaneData)option ).GetMaxLevelsData() );
                            }
                            if ( mShipCarrierWarplaneMinLevel == null )
                            {
                                mShipCarrierWarplaneMinLevel = ( (ShipCarrierWarplaneData)option ).GetMinLevelsData();
                            }   
                            else
                            {
                                mShipCarrierWarplaneMinLevel.SetMinFromTwo( ( (ShipCarrierWarplaneData)option ).GetMinLevelsData() );
                            }
                            if ( mShipShipCarrierWarplaneMaxLevel.ContainsKey( shipName ) )
                            {
                                mShipShipCarrierWarplaneMaxLevel[shipName].SetMaxFromTwo( ( (ShipCarrierWarplaneData)option ).GetMaxLevelsData() );
                            }
                            else
                            {
                                mShipShipCarrierWarplaneMaxLevel[shipName] = ( (ShipCarrierWarplaneData)option ).GetMaxLevelsData();
                            }
                            if ( mShipShipCarrierWarplaneMinLevel.ContainsKey( shipName ) )
                            {
                                mShipShipCarrierWarplaneMinLevel[shipName].SetMinFromTwo( ( (ShipCarrierWarplaneData)option ).GetMinLevelsData() );
                            }
                            else
                            {
                                mShipShipCarrierWarplaneMinLevel[shipName] = ( (ShipCarrierWarplaneData)option ).GetMinLevelsData();
                            }
                            // Carrier warplane per-class bounds are keyed by this ship's carrier
                            // warplane class index.
                            if ( mShipWeaponClassShipCarrierWarplaneMaxLevel.ContainsKey( shipName ) )
                            {
                                if ( mShipWeaponClassShipCarrierWarplaneMaxLevel[shipName].ContainsKey( classIndex ) )
                                {
                                    mShipWeaponClassShipCarrierWarplaneMaxLevel[shipName][classIndex].SetMaxFromTwo( ( (ShipCarrierWarplaneData)option ).GetMaxLevelsData() );
                                }
                                else
                                {
                                    mShipWeaponClassShipCarrierWarplaneMaxLevel[shipName][classIndex] = ( (ShipCarrierWarplaneData)option ).GetMaxLevelsData();
                                }
                            }
                            else
                            {
                                mShipWeaponClassShipCarrierWarplaneMaxLevel[shipName] = new Dictionary<int, ShipCarrierWarplaneLevel>();
                                mShipWeaponClassShipCarrierWarplaneMaxLevel[shipName][classIndex] = ( (ShipCarrierWarplaneData)option ).GetMaxLevelsData();
                            }
                            if ( mShipWeaponClassShipCarrierWarplaneMinLevel.ContainsKey( shipName ) )
                            {
                                if ( mShipWeaponClassShipCarrierWarplaneMinLevel[shipName].ContainsKey( classIndex ) )
                                {
                                    mShipWeaponClassShipCarrierWarplaneMinLevel[shipName][classIndex].SetMinFromTwo( ( (ShipCarrierWarplaneData)option ).GetMinLevelsData() );
                                }
                                else
                                {
                                    mShipWeaponClassShipCarrierWarplaneMinLevel[shipName][classIndex] = ( (ShipCarrierWarplaneData)option ).GetMinLevelsData();
                                }
                            }
                            else
                            {
                                mShipWeaponClassShipCarrierWarplaneMinLevel[shipName] = new Dictionary<int, ShipCarrierWarplaneLevel>();
                                mShipWeaponClassShipCarrierWarplaneMinLevel[shipName][classIndex] = ( (ShipCarrierWarplaneData)option ).GetMinLevelsData();
                            }
                        }
                        else if ( weaponType == ShipWeaponType.Interceptor )
                        {
                            // Interceptor bounds repeat the carrier warplane pattern in the
                            // mShipShipInterceptor and mShipWeaponClassShipInterceptor
                            // dictionaries.
                            if ( mShipInterceptorMaxLevel == null )
                            {
                                mShipInterceptorMaxLevel = ( (ShipInterceptorData)option ).GetMaxLevelsData();
                            }
                            else
                            {
                                mShipInterceptorMaxLevel.SetMaxFromTwo( ( (ShipInterceptorData)option ).GetMaxLevelsData() );
                            }
                            if ( mShipInterceptorMinLevel == null )
                            {
                                mShipInterceptorMinLevel = ( (ShipInterceptorData)option ).GetMinLevelsData();
                            } 
                            else
                            {
                                mShipInterceptorMinLevel.SetMinFromTwo( ( (ShipInterceptorData)option ).GetMinLevelsData() );
                            }
                            if ( mShipShipInterceptorMaxLevel.ContainsKey( shipName ) )
                            {
                                mShipShipInterceptorMaxLevel[shipName].SetMaxFromTwo( ( (ShipInterceptorData)option ).GetMaxLevelsData() );
                            }
                            else
                            {
                                mShipShipInterceptorMaxLevel[shipName] = ( (ShipInterceptorData)option ).GetMaxLevelsData();
                            }
                            if ( mShipShipInterceptorMinLevel.ContainsKey( shipName ) )
                            {
                                mShipShipInterceptorMinLevel[shipName].SetMinFromTwo( ( (ShipInterceptorData)option ).GetMinLevelsData() );
                            }
                            else
                            {
                                mShipShipInterceptorMinLevel[shipName] = ( (ShipInterceptorData)option ).GetMinLevelsData();
                            }
                            // Interceptor per-class entries are created only for classes of that
                            // type that were actually visited.
                            if ( mShipWeaponClassShipInterceptorMaxLevel.ContainsKey( shipName ) )
                            {
                                if ( mShipWeaponClassShipInterceptorMaxLevel[shipName].ContainsKey( classIndex ) )
                                {
                                    mShipWeaponClassShipInterceptorMaxLevel[shipName][classIndex].SetMaxFromTwo( ( (ShipInterceptorData)option ).GetMaxLevelsData() );
                                }
                                else
                                {
                                    mShipWeaponClassShipInterceptorMaxLevel[shipName][classIndex] =  ( (ShipInterceptorData)option ).GetMaxLevelsData();
                                }
                            }
                            else
                            {
                                mShipWeaponClassShipInterceptorMaxLevel[shipName] = new Dictionary<int, ShipInterceptorLevel>();
                                mShipWeaponClassShipInterceptorMaxLevel[shipName][classIndex] = ( (ShipInterceptorData)option ).GetMaxLevelsData();;
                            }
                            if ( mShipWeaponClassShipInterceptorMinLevel.ContainsKey( shipName ) )
                            {
                                if ( mShipWeaponClassShipInterceptorMinLevel[shipName].ContainsKey( classIndex ) )
                                {
                                    mShipWeaponClassShipInterceptorMinLevel[shipName][classIndex].SetMinFromTwo( ( (ShipInterceptorData)option ).GetMinLevelsData() );
                                }
                                else
                                {
                                    mShipWeaponClassShipInterceptorMinLevel[shipName][classIndex] = ( (ShipInterceptorData)option ).GetMinLevelsData();
                                }
                            }
                            else
                            {
                                mShipWeaponClassShipInterceptorMinLevel[shipName] = new Dictionary<int, ShipInterceptorLevel>();
                                mShipWeaponClassShipInterceptorMinLevel[shipName][classIndex] = ( (ShipInterceptorData)option ).GetMinLevelsData();
                            }
                        }
                        else
                        {
                            // Reached by any type from GetAllWeaponsTypes that none of the five
                            // branches handles, and reported with the type in the message.
                            CSLog.ThrowException( "Wrong weapon type:" + weaponType );
                        }
                        // The walk advances by name, so the next option is whatever GetNextOption
                        // finds after the current name in this class's options.
                        option = item.GetNextOption( option.GetName() );
                    }
                    while ( option != null );
                }
            }
        }
    }

    /// <summary>
    /// Returns the cached global object itself, or null when Init saw no main gun option. No copy
    /// is made here.
    /// </summary>
    public ShipMainGunLevel GetMainGunMaxLevelData()
    {
        return mMainGunMaxLevel;
    }

    /// <summary>
    /// The global main gun min bound, null under the same condition as the max.
    /// </summary>
    public ShipMainGunLevel GetMainGunMinLevelData()
    {
        return mMainGunMinLevel;
    }

    /// <summary>
    /// Keyed by ShipData.GetName(). The dictionary indexer throws KeyNotFoundException for a ship
    /// with no main gun option.
    /// </summary>
    public ShipMainGunLevel GetMainGunMaxLevelData( string ship )
    {
        return mShipMainGunMaxLevel[ ship ];
    }

    /// <summary>
    /// Per-ship min counterpart; it throws under the same condition as the max.
    /// </summary>
    public ShipMainGunLevel GetMainGunMinLevelData(string ship)
    {
        return mShipMainGunMinLevel[ ship ];
    }

    /// <summary>
    /// Needs both the ship name and a class index that Init visited. A missing key at either level
    /// throws KeyNotFoundException.
    /// </summary>
    public ShipMainGunLevel GetMainGunMaxLevelData( string ship, int classIndex )
    {
        return mShipWeaponClassMainGunMaxLevel[ship][classIndex];
    }

    /// <summary>
    /// Per-class min counterpart, with the same key requirements.
    /// </summary>
    public ShipMainGunLevel GetMainGunMinLevelData( string ship, int classIndex )
    {
        return mShipWeaponClassMainGunMinLevel[ship][classIndex];
    }

    /// <summary>
    /// Global anti-ship second gun max bound; null if no anti-ship option was found.
    /// </summary>
    public ShipSecondGunLevel GetSecondGunAntiShipMaxLevelData()
    {
        return mSecondGunAntiShipMaxLevel;
    }

    /// <summary>
    /// Global anti-ship min bound, null under the same condition.
    /// </summary>
    public ShipSecondGunLevel GetSecondGunAntiShipMinLevelData()
    {
        return mSecondGunAntiShipMinLevel;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a ship without anti-ship second guns, even if the ship has
    /// anti-aircraft ones.
    /// </summary>
    public ShipSecondGunLevel GetSecondGunAntiShipMaxLevelData( string ship )
    {
        return mShipSecondGunAntiShipMaxLevel[ship];
    }

    public ShipSecondGunLevel GetSecondGunAntiShipMinLevelData( string ship )
    {
        return mShipSecondGunAntiShipMinLevel[ship];
    }

    /// <summary>
    /// The class index refers to the ship's second gun classes, and only classes that hold
    /// anti-ship options have an entry here.
    /// </summary>
    public ShipSecondGunLevel GetSecondGunAntiShipMaxLevelData( string ship, int classIndex )
    {
        return mShipWeaponClassSecondGunAntiShipMaxLevel[ship][classIndex];
    }

    public ShipSecondGunLevel GetSecondGunAntiShipMinLevelData( string ship, int classIndex )
    {
        return mShipWeaponClassSecondGunAntiShipMinLevel[ship][classIndex];
    }

    /// <summary>
    /// Global anti-aircraft max bound; null when no anti-aircraft option was found.
    /// </summary>
    public ShipSecondGunLevel GetSecondGunAntiAircraftMaxLevelData()
    {
        return mSecondGunAntiAircraftMaxLevel;
    }

    public ShipSecondGunLevel GetSecondGunAntiAircraftMinLevelData()
    {
        return mSecondGunAntiAircraftMinLevel;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a ship without anti-aircraft second guns.
    /// </summary>
    public ShipSecondGunLevel GetSecondGunAntiAircraftMaxLevelData(string ship)
    {
        return mShipSecondGunAntiAircraftMaxLevel[ ship ];
    }

    public ShipSecondGunLevel GetSecondGunAntiAircraftMinLevelData(string ship)
    {
        return mShipSecondGunAntiAircraftMinLevel[ ship ];
    }

    /// <summary>
    /// Only classes that hold anti-aircraft options have an entry; other indexes throw.
    /// </summary>
    public ShipSecondGunLevel GetSecondGunAntiAircraftMaxLevelData(string ship, int classIndex)
    {
        return mShipWeaponClassSecondGunAntiAircraftMaxLevel[ship][classIndex];
    }

    public ShipSecondGunLevel GetSecondGunAntiAircraftMinLevelData(string ship, int classIndex)
    {
        return mShipWeaponClassSecondGunAntiAircraftMinLevel[ship][classIndex];
    }

    /// <summary>
    /// Global torpedo max bound; null when no ship has torpedo options.
    /// </summary>
    public ShipTorpedoLevel GetTorpedoMaxLevelData()
    {
        return mTorpedoMaxLevel;
    }

    public ShipTorpedoLevel GetTorpedoMinLevelData()
    {
        return mTorpedoMinLevel;
    }

    /// <summary>
    /// Per-ship torpedo max; throws KeyNotFoundException for a ship without torpedoes.
    /// </summary>
    public ShipTorpedoLevel GetTorpedoMaxLevelData( string ship )
    {
        return mShipTorpedoMaxLevel[ ship ];
    }

    public ShipTorpedoLevel GetTorpedoMinLevelData( string ship )
    {
        return mShipTorpedoMinLevel[ ship ];
    }

    /// <summary>
    /// Per-class torpedo max; both keys must have been visited by Init.
    /// </summary>
    public ShipTorpedoLevel GetTorpedoMaxLevelData(string ship, int classIndex)
    {
        return mShipWeaponClassTorpedoMaxLevel[ship][classIndex];
    }

    public ShipTorpedoLevel GetTorpedoMinLevelData(string ship, int classIndex)
    {
        return mShipWeaponClassTorpedoMinLevel[ship][classIndex];
    }

    /// <summary>
    /// Largest single-option round product computed in Init, or 0 when no torpedo option exists.
    /// </summary>
    public int GetMaxTorpedoesRounds()
    {
        return mMaxTorpedoesRounds;
    }

    /// <summary>
    /// Global carrier warplane max; null when no ship has that weapon type.
    /// </summary>
    public ShipCarrierWarplaneLevel GetCarrierWarplaneMaxLevel()
    {
        return mShipCarrierWarplaneMaxLevel;
    }
    
    public ShipCarrierWarplaneLevel GetCarrierWarplaneMinLevel()
    {
        return mShipCarrierWarplaneMinLevel;
    }
    
    /// <summary>
    /// Per-ship carrier warplane max, keyed by ShipData.GetName(); it throws for a ship without
    /// carrier warplanes.
    /// </summary>
    public ShipCarrierWarplaneLevel GetCarrierWarplaneMaxLevel( string ship )
    {
        return mShipShipCarrierWarplaneMaxLevel[ship];
    }
    
    public ShipCarrierWarplaneLevel GetCarrierWarplaneMinLevel( string ship )
    {
        return mShipShipCarrierWarplaneMinLevel[ship];
    }
    
    /// <summary>
    /// Per-class carrier warplane max; an index Init never visited for this ship throws
    /// KeyNotFoundException.
    /// </summary>
    public ShipCarrierWarplaneLevel GetCarrierWarplaneMaxLevel( string ship, int classIndex )
    {
        return mShipWeaponClassShipCarrierWarplaneMaxLevel[ship][classIndex];
    }
    
    public ShipCarrierWarplaneLevel GetCarrierWarplaneMinLevel( string ship, int classIndex )
    {
        return mShipWeaponClassShipCarrierWarplaneMinLevel[ship][classIndex];
    }
    
    /// <summary>
    /// Global interceptor max; null when no ship has interceptor options.
    /// </summary>
    public ShipInterceptorLevel GetInterceptorMaxLevel()
    {
        return mShipInterceptorMaxLevel;
    }
    
    public ShipInterceptorLevel GetInterceptorMinLevel()
    {
        return mShipInterceptorMinLevel;
    }
    
    /// <summary>
    /// Per-ship interceptor max; it throws for a ship with no interceptor classes.
    /// </summary>
    public ShipInterceptorLevel GetInterceptorMaxLevel( string ship )
    {
        return mShipShipInterceptorMaxLevel[ship];
    }
    
    public ShipInterceptorLevel GetInterceptorMinLevel( string ship )
    {
        return mShipShipInterceptorMinLevel[ship];
    }
    
    /// <summary>
    /// Per-class interceptor max, with the same key rules as the other per-class getters.
    /// </summary>
    public ShipInterceptorLevel GetInterceptorMaxLevel( string ship, int classIndex )
    {
        return mShipWeaponClassShipInterceptorMaxLevel[ship][classIndex];
    }
    
    public ShipInterceptorLevel GetInterceptorMinLevel( string ship, int classIndex )
    {
        return mShipWeaponClassShipInterceptorMinLevel[ship][classIndex];
    }

    /// <summary>
    /// Largest per-ship total from Init's first pass, never below 0.
    /// </summary>
    public int GetMainGunsMaxDamageForAll()
    {
        return mMainGunsMaxDamage;
    }

    /// <summary>
    /// Keyed by the ids in Ships.sShipsName. Any other string throws KeyNotFoundException.
    /// </summary>
    public int GetMainGunsMaxDamageForShip( string ship )
    {
        return mShipMainGunsMaxDamage[ship];
    }
    
    /// <summary>
    /// Recomputed on each call from ShipsData and not cached. It adds the level 0 damage of the
    /// first option of each main gun class. For example, classes whose first options deal 10 and 15
    /// at level 0 give 25. A ship with no main gun classes gives 0.
    /// </summary>
    public int GetZeroLevelFirstOptionMainGunsDamage( string ship )
    {
        ShipData sData = ShipsData.Instance.GetShipData( ship );
        int damage = 0;
        for ( int classIndex = 0; classIndex < sData.WeaponClassOptionsCount( ShipWeaponType.MainGun ); classIndex++ )
        {
            ShipWeaponClassOptions options = sData.GetWeaponClassOptions(ShipWeaponType.MainGun, classIndex);
            ShipMainGunData data = (ShipMainGunData)options.GetFirstOption();
            damage += data.GetLevel( 0 ).GetDamage();
        }
        return damage;
    }

    /// <summary>
    /// Recomputed on each call. For each main gun class it asks PlayerShipsState for the chosen
    /// option name and that option's level, then adds the damage of that level. For example, class
    /// 0 at level 2 dealing 30 and class 1 at level 0 dealing 12 give 42.
    /// </summary>
    public int GetCurrentMainGunsDamage( string ship )
    {
        ShipData sData = ShipsData.Instance.GetShipData( ship );
        int damage = 0;
        for ( int classIndex = 0; classIndex < sData.WeaponClassOptionsCount( ShipWeaponType.MainGun ); classIndex++ )
        {
            ShipWeaponClassOptions options = sData.GetWeaponClassOptions( ShipWeaponType.MainGun, classIndex );
            // Player state is looked up by sData.GetName() and class index. The returned name then
            // selects the option within this class.
            string option = PlayerShipsState.Instance.GetWeaponClassOption( sData.GetName(), ShipWeaponType.MainGun, classIndex );
            ShipMainGunData data = (ShipMainGunData)options.GetOption( option );
            int level = PlayerShipsState.Instance.GetWeaponClassOptionLevelUnchecked( sData.GetName(), ShipWeaponType.MainGun, classIndex, option );
            ShipMainGunLevel optionLevel = data.GetLevel(level);
            damage += optionLevel.GetDamage();
        }
        return damage;
    }

    /// <summary>
    /// Used by Init's first pass. For each main gun class it folds the max level data of all
    /// options with SetMaxFromTwo and adds the merged level's damage. For example, if class 0's
    /// merged level reports 40 and class 1's reports 20, the ship total is 60.
    /// </summary>
    private int GetMainGunsMaxDamage(string ship)
    {
        ShipData sData = ShipsData.Instance.GetShipData(ship);
        int damage = 0;
        for ( int classIndex = 0; classIndex < sData.WeaponClassOptionsCount(ShipWeaponType.MainGun); classIndex++ )
        {
            ShipWeaponClassOptions options = sData.GetWeaponClassOptions(ShipWeaponType.MainGun, classIndex);
            ShipWeaponData option = options.GetFirstOption();
            // Starts as null so the first option's max level data is taken as it is, and later
            // options are merged into it.
            ShipMainGunLevel maxLevel = null;
            do
            {
                ShipMainGunData data = (ShipMainGunData)option;
                if (maxLevel == null)
                {
                    maxLevel = data.GetMaxLevelsData();
                }
                else
                {
                    maxLevel.SetMaxFromTwo(data.GetMaxLevelsData());
                }
                option = options.GetNextOption(option.GetName());
            }
            while (option != null);
            // Damage is read once per class, after every option of that class has been merged.
            damage += maxLevel.GetDamage();
        }
        return damage;
    }
}
