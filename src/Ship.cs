/*
 * Runs one warship in a Unity scene. Init makes a private copy of the ship's catalogue data, finds
 * child components by name, and sets speed and turning from specification levels plus flag
 * bonuses; LoadCustomization and CollectAllRenderers then rely on that setup. Each frame, Update
 * drives fire ignition while the ship is alive; once dead, it fades in the destroyed-hull detail
 * and sinks the ship until it is disabled, and in both cases it feeds the wake and picks a level
 * of detail. The hit handlers work out damage by weapon and target class. The controlling copy
 * (local player or bot) applies authoritative damage through OnDamaged and may start fire or
 * flooding, while every copy keeps a separate local damage count through OnLocalDamaged.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class Ship : MonoBehaviour
{
	/// <summary>
	/// Camera framing values set in the inspector. This class only hands them out through the
	/// getters and never reads them itself.
	/// </summary>
	[SerializeField]
	private Vector3 mCameraBox;

	[SerializeField]
	private float mLookAngle;

	[SerializeField]
	private float mCameraHeight;

	[SerializeField]
	private float mCameraZoom;

	/// <summary>
	/// Destroyed-hull materials whose _DetailGlobalAlpha Update raises from 0 to 1 after death.
	/// SwitchMaterialsToDestroyed always reassigns the transparent one, and reassigns the body one
	/// only when the ship data has a camouflage customization.
	/// </summary>
	[SerializeField]
	private Material mDestroyedBodyMaterial;

	[SerializeField]
	private Material mTransparentDestroyedBodyMaterial;

	/// <summary>
	/// Only ShipState.Dead is tested here. Once set by OnShipDie, it makes every damage handler
	/// return early and switches Update to the sinking path.
	/// </summary>
	private ShipState mState;

	/// <summary>
	/// A per-ship instance cloned in Init from the shared ShipsData entry, so weapon spots and
	/// turret instances belong to this ship alone.
	/// </summary>
	private ShipData mShipData;

	private ShipSpecificationsLevel mSpecificationsLevel;

	private ShipGamePlayData mShipGamePlayData;

	private ShipCustomizationData mShipCustomizationData;

	private PhotonShipLogic mPhotonShipLogic;

	private ShipCustomization mShipCustomization;

	private CarrierWarplanesManager mCarrierWarplanesManager;

	private InterceptorWarplanesManager mInterceptorWarplanesManager;

	private AirSpaceRadar mAirSpaceRadar;

	private ShipPhysics mShipPhysics;

	private ShipSounds mSounds;

	private ShipWake mShipWake;

	private ShipExhaust mExhaust;

	private ShipExplosionFXInstantiators mShipExplosionFXInstantiators;

	private ShipFireFXInstantiators mShipFireFXInstantiators;

	private ShipInfluenceManager mInfluenceManger;

	private ShipShellsManager mShipShellsManager;

	private ShipTorpedoesManager mShipTorpedoesManager;

	private ShipFireIgnitionController mShipFireIgnitionController;

	/// <summary>
	/// ObscuredInt from the anti-cheat library holds the value in obscured form in memory; it
	/// converts implicitly to and from int, which is why plain ints are assigned and cast back.
	/// </summary>
	private ObscuredInt mSpeedPosition;

	private ObscuredInt mTurnDirection;

	private Transform mMainModel;

	private Transform mLODModel;

	private Transform mDeckLevel;

	/// <summary>
	/// Local-space bounds of the main mesh. Its z extent (half the hull length) is the depth the
	/// ship must sink below before Update disables it.
	/// </summary>
	private Bounds mBounds;

	private MeshRenderer mMainModelMeshRenderer;

	private MeshRenderer mAlphaModelMeshRenderer;

	private MeshRenderer mLODModelMeshRenderer;

	/// <summary>
	/// Holds only direct children of the Mesh transform that carry a ShipAdditionalPiece. They are
	/// switched on and off together by CheckLOD and told about death in OnShipDie.
	/// </summary>
	private List<ShipAdditionalPiece> mShipAdditionalPieces;

	/// <summary>
	/// Both renderer lists stay null until CollectAllRenderers runs. SwitchMaterialsToDestroyed
	/// iterates the body list, so collection must happen before the ship can die.
	/// </summary>
	private List<MeshRenderer> mShipBodyMeshRenderers;

	private List<MeshRenderer> mShipWeaponsMeshRenderers;

	/// <summary>
	/// Starts at 0, so CheckLOD first re-evaluates once the effective camera distance exceeds 100.
	/// Until then the ship keeps the default level 0.
	/// </summary>
	private float mLastLODCheckDistance;

	private int mCurrentLODLevel;

	/// <summary>
	/// Grows by Time.deltaTime only while dead, and is used as the clock for the 0.3-second
	/// material fade.
	/// </summary>
	private float mTimeElapsedSinceDead;

	private bool mDestroyedMaterialFadeInDone;

	/// <summary>
	/// Lazy cache flag for GetTotalHP. The total is computed once, so later changes to
	/// specification level or flag are not picked up.
	/// </summary>
	private bool mTotalHPCached;

	private int mTotalHP;

	private Camera mCamera;

	/// <summary>
	/// Picks the camera that CheckLOD measures against: the gameplay world camera in the gameplay
	/// scene, Camera.main anywhere else.
	/// </summary>
	private void Awake()
	{
		if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE)
		{
			this.mCamera = GamePlayGlobalData.Instance.GetWorldCamera();
		}
		else
		{
			this.mCamera = Camera.main;
		}
	}

	/// <summary>
	/// Must run before anything else on the ship, since almost every method uses the fields set
	/// here. Children named Sounds, ShipWake, ShipExplosionFXInstantiators,
	/// ShipFireFXInstantiators, Mesh (with an alpha child) and LODMesh are required, and a missing
	/// one fails with a null dereference. Exhaust alone is optional and stays null when absent.
	/// </summary>
	public void Init(ShipGamePlayData shipGamePlayData, ShipSpecificationsLevel specificationsLevel, ShipCustomizationData shipCustomizationData, ShipInitialShells shells, ShipInitialTorpedoes torpedoes, ShipState state)
	{
		this.mState = state;
		// The catalogue entry is looked up by this GameObject's name, so the prefab name must
		// match a ShipsData key. The clone is renamed, activated and parented without keeping
		// world position, then linked back to this ship before Optimize.
		this.mShipData = UnityEngine.Object.Instantiate<ShipData>(ShipsData.Instance.GetShipData(this.GetName()));
		this.mShipData.name = this.GetName();
		this.mShipData.gameObject.SetActive(true);
		this.mShipData.transform.SetParent(base.transform, false);
		this.mShipData.SetShip(this);
		this.mShipData.Optimize();
		this.mSpecificationsLevel = specificationsLevel;
		this.mShipGamePlayData = shipGamePlayData;
		this.mShipCustomizationData = shipCustomizationData;
		this.mPhotonShipLogic = base.GetComponent<PhotonShipLogic>();
		this.mShipCustomization = base.GetComponent<ShipCustomization>();
		this.mCarrierWarplanesManager = base.GetComponent<CarrierWarplanesManager>();
		this.mInterceptorWarplanesManager = base.GetComponent<InterceptorWarplanesManager>();
		this.mAirSpaceRadar = base.GetComponent<AirSpaceRadar>();
		this.mInfluenceManger = base.GetComponent<ShipInfluenceManager>();
		// These three helpers are plain objects created per ship, unlike the components fetched
		// above. They are initialised at the end of Init, once physics and data are ready.
		this.mShipShellsManager = new ShipShellsManager();
		this.mShipTorpedoesManager = new ShipTorpedoesManager();
		this.mShipFireIgnitionController = new ShipFireIgnitionController();
		Transform transform = base.transform;
		this.mShipPhysics = transform.GetComponent<ShipPhysics>();
		this.mSounds = transform.Find("Sounds").GetComponent<ShipSounds>();
		this.mShipWake = transform.Find("ShipWake").GetComponent<ShipWake>();
		this.mShipExplosionFXInstantiators = transform.Find("ShipExplosionFXInstantiators").GetComponent<ShipExplosionFXInstantiators>();
		this.mShipFireFXInstantiators = transform.Find("ShipFireFXInstantiators").GetComponent<ShipFireFXInstantiators>();
		this.mMainModel = transform.Find("Mesh");
		this.mLODModel = transform.Find("LODMesh");
		this.mDeckLevel = transform.Find("DeckLevel");
		Transform exhaustTransform = transform.Find("Exhaust");
		if (exhaustTransform)
		{
			this.mExhaust = exhaustTransform.GetComponent<ShipExhaust>();
		}
		// MeshFilter.mesh gives this renderer's own mesh instance; its bounds are in the mesh's
		// local space.
		this.mBounds = this.mMainModel.GetComponent<MeshFilter>().mesh.bounds;
		this.mMainModelMeshRenderer = this.mMainModel.GetComponent<MeshRenderer>();
		this.mAlphaModelMeshRenderer = this.mMainModel.Find("alpha").GetComponent<MeshRenderer>();
		this.mLODModelMeshRenderer = this.mLODModel.GetComponent<MeshRenderer>();
		this.mShipAdditionalPieces = new List<ShipAdditionalPiece>();
		for (int i = 0; i < this.mMainModel.childCount; i++)
		{
			Transform child = this.mMainModel.GetChild(i);
			ShipAdditionalPiece additionalPiece = child.GetComponent<ShipAdditionalPiece>();
			if (additionalPiece)
			{
				this.mShipAdditionalPieces.Add(additionalPiece);
			}
		}
		this.mSounds.InformShipBounds(this.mBounds);
		// Speed uses the chosen specification level plus the flag's speed bonus. Turn passes both
		// the level-0 value and the chosen level's value, with the flag's turn addition subtracted
		// from the latter.
		int speedValue = this.mShipData.GetSpecification(ShipSpecificationType.Speed).GetLevel(this.mSpecificationsLevel.GetSpeedSpecificationLevel()).GetValue();
		int turnValue = this.mShipData.GetSpecification(ShipSpecificationType.Turn).GetLevel(this.mSpecificationsLevel.GetTurnSpecificationLevel()).GetValue();
		int baseTurnValue = this.mShipData.GetSpecification(ShipSpecificationType.Turn).GetLevel(0).GetValue();
		int speedFlagAddition = this.mShipData.GetFlagAddition(ShipBuffType.Speed, this.mShipCustomizationData.GetFlagName());
		int turnFlagAddition = this.mShipData.GetFlagAddition(ShipBuffType.Turn, this.mShipCustomizationData.GetFlagName());
		this.mShipPhysics.SetSpeedSpecification(speedValue + speedFlagAddition);
		this.mShipPhysics.SetTurnSpecification(baseTurnValue, turnValue - turnFlagAddition);
		this.mInfluenceManger.Init(this);
		this.mShipShellsManager.Init(this, shells);
		this.mShipTorpedoesManager.Init(this, torpedoes);
		this.mShipFireIgnitionController.Init(this);
	}

	/// <summary>
	/// Passes the flag, signal and camouflage names stored in Init to ShipCustomization, so Init
	/// must have run first.
	/// </summary>
	public void LoadCustomization()
	{
		this.mShipCustomization.Init(this.mShipCustomizationData.GetFlagName(), this.mShipCustomizationData.GetSignalName(), this.mShipCustomizationData.GetCamouflageName());
	}

	/// <summary>
	/// Gathers hull renderers (main, alpha, LOD and every additional piece) and weapon renderers
	/// (platform and trunk of each main and secondary turret, body of each torpedo mount). Each
	/// spot's current weapon is cast to TurretInstance or TorpedoInstance, so the weapons must
	/// already be placed; an empty spot or a weapon of another type makes the cast or call fail.
	/// </summary>
	public void CollectAllRenderers()
	{
		this.mShipBodyMeshRenderers = new List<MeshRenderer>();
		this.mShipWeaponsMeshRenderers = new List<MeshRenderer>();
		this.mShipBodyMeshRenderers.Add(this.mMainModelMeshRenderer);
		this.mShipBodyMeshRenderers.Add(this.mAlphaModelMeshRenderer);
		this.mShipBodyMeshRenderers.Add(this.mLODModelMeshRenderer);
		for (int i = 0; i < this.mShipAdditionalPieces.Count; i++)
		{
			this.mShipBodyMeshRenderers.Add(this.mShipAdditionalPieces[i].GetMeshRenderer());
		}
		for (int j = 0; j < this.mShipData.WeaponClassOptionsCount(ShipWeaponType.MainGun); j++)
		{
			ShipWeaponClassOptions weaponClassOptions = this.mShipData.GetWeaponClassOptions(ShipWeaponType.MainGun, j);
			for (int k = 0; k < weaponClassOptions.SpotsCount(); k++)
			{
				ShipWeaponSpot spot = weaponClassOptions.GetSpot(k);
				TurretInstance turretInstance = (TurretInstance)spot.GetCurretWeapon();
				this.mShipWeaponsMeshRenderers.Add(turretInstance.GetPlatformMeshRenderer());
				this.mShipWeaponsMeshRenderers.Add(turretInstance.GetTrunkMeshRenderer());
			}
		}
		for (int l = 0; l < this.mShipData.WeaponClassOptionsCount(ShipWeaponType.SecondGun); l++)
		{
			ShipWeaponClassOptions secondGunClassOptions = this.mShipData.GetWeaponClassOptions(ShipWeaponType.SecondGun, l);
			for (int m = 0; m < secondGunClassOptions.SpotsCount(); m++)
			{
				ShipWeaponSpot secondGunSpot = secondGunClassOptions.GetSpot(m);
				TurretInstance secondGunTurretInstance = (TurretInstance)secondGunSpot.GetCurretWeapon();
				this.mShipWeaponsMeshRenderers.Add(secondGunTurretInstance.GetPlatformMeshRenderer());
				this.mShipWeaponsMeshRenderers.Add(secondGunTurretInstance.GetTrunkMeshRenderer());
			}
		}
		for (int n = 0; n < this.mShipData.WeaponClassOptionsCount(ShipWeaponType.Torpedo); n++)
		{
			ShipWeaponClassOptions torpedoClassOptions = this.mShipData.GetWeaponClassOptions(ShipWeaponType.Torpedo, n);
			for (int spotIndex = 0; spotIndex < torpedoClassOptions.SpotsCount(); spotIndex++)
			{
				ShipWeaponSpot torpedoSpot = torpedoClassOptions.GetSpot(spotIndex);
				TorpedoInstance torpedoInstance = (TorpedoInstance)torpedoSpot.GetCurretWeapon();
				this.mShipWeaponsMeshRenderers.Add(torpedoInstance.GetBodyMeshRenderer());
			}
		}
	}

	/// <summary>
	/// The fade alpha is computed before the timer grows, so the first dead frame uses alpha 0.
	/// After 0.15 s it is 0.5, and from 0.3 s it is clamped to 1 and never written again.
	/// </summary>
	private void Update()
	{
		if (this.mState == ShipState.Dead)
		{
			if (!this.mDestroyedMaterialFadeInDone)
			{
				float fadeAlpha = this.mTimeElapsedSinceDead / 0.3f;
				if (fadeAlpha >= 1f)
				{
					this.mDestroyedMaterialFadeInDone = true;
					fadeAlpha = 1f;
				}
				this.mDestroyedBodyMaterial.SetFloat("_DetailGlobalAlpha", fadeAlpha);
				this.mTransparentDestroyedBodyMaterial.SetFloat("_DetailGlobalAlpha", fadeAlpha);
			}
			this.mTimeElapsedSinceDead += Time.deltaTime;
			// The ship counts as sunk once its pivot is lower than half the hull length below
			// zero. At that point physics is stopped and the whole GameObject is deactivated,
			// which also ends these Update calls.
			if (base.transform.position.y < -this.mBounds.extents.z)
			{
				this.mShipPhysics.Stop();
				base.gameObject.SetActive(false);
			}
		}
		else
		{
			this.mShipFireIgnitionController.ManualUpdate();
		}
		// Forward speed over maximum speed: 15 of a possible 30 gives the wake a ratio of 0.5.
		// Sideways speed is passed through unscaled. This runs alive or dead.
		this.mShipWake.SetShipSpeedRatio(this.mShipPhysics.GetCurrentSpeed().z / this.mShipPhysics.GetShipMaxSpeed());
		this.mShipWake.SetShipLateralSpeed(this.mShipPhysics.GetCurrentSpeed().x);
		this.CheckLOD();
	}

	public string GetName()
	{
		return base.name;
	}

	public Vector3 GetCameraBox()
	{
		return this.mCameraBox;
	}

	public float GetCameraLook()
	{
		return this.mLookAngle;
	}

	public float GetCameraHeight()
	{
		return this.mCameraHeight;
	}

	public float GetCameraZoom()
	{
		return this.mCameraZoom;
	}

	public Transform GetDeckLevel()
	{
		return this.mDeckLevel;
	}

	public Bounds GetBounds()
	{
		return this.mBounds;
	}

	public Transform GetLOD()
	{
		return this.mLODModel;
	}

	public ShipState GetState()
	{
		return this.mState;
	}

	public ShipData GetShipData()
	{
		return this.mShipData;
	}

	public ShipSpecificationsLevel GetSpecificationsLevel()
	{
		return this.mSpecificationsLevel;
	}

	public ShipGamePlayData GetShipGamePlayData()
	{
		return this.mShipGamePlayData;
	}

	public ShipCustomizationData GetShipCustomizationData()
	{
		return this.mShipCustomizationData;
	}

	public PhotonShipLogic GetPhotonShipLogic()
	{
		return this.mPhotonShipLogic;
	}

	public ShipCustomization GetShipCustomization()
	{
		return this.mShipCustomization;
	}

	public CarrierWarplanesManager GetCarrierWarplanesManager()
	{
		return this.mCarrierWarplanesManager;
	}

	public InterceptorWarplanesManager GetInterceptorWarplanesManager()
	{
		return this.mInterceptorWarplanesManager;
	}

	public AirSpaceRadar GetAirSpaceRadar()
	{
		return this.mAirSpaceRadar;
	}

	public ShipPhysics GetShipPhysics()
	{
		return this.mShipPhysics;
	}

	public ShipSounds GetShipSounds()
	{
		return this.mSounds;
	}

	public ShipInfluenceManager GetInfluenceManger()
	{
		return this.mInfluenceManger;
	}

	public ShipShellsManager GetShipShellsManager()
	{
		return this.mShipShellsManager;
	}

	public ShipTorpedoesManager GetShipTorpedoesManager()
	{
		return this.mShipTorpedoesManager;
	}

	public List<MeshRenderer> GetShipBodyMeshRenderers()
	{
		return this.mShipBodyMeshRenderers;
	}

	public List<MeshRenderer> GetShipWeaponsMeshRenderers()
	{
		return this.mShipWeaponsMeshRenderers;
	}

	/// <summary>
	/// The position is divided by 3, so position 3 gives accelerating power 1 and position 1 gives
	/// about 0.33; no range is enforced here. Only when MustSendData holds is the change also
	/// reported to PhotonShipLogic.
	/// </summary>
	public void SetSpeedPosition(int value)
	{
		this.mSpeedPosition = value;
		this.mShipPhysics.SetAcceleratingPower((float)this.mSpeedPosition / 3f);
		this.mSounds.SetAcceleratingPower((float)this.mSpeedPosition / 3f);
		if (this.MustSendData())
		{
			this.mPhotonShipLogic.OnSpeedPositionChanged(value);
		}
	}

	public int GetSpeedPosition()
	{
		return (int)this.mSpeedPosition;
	}

	/// <summary>
	/// The turn direction is passed to physics unchanged as turning power, and reported over the
	/// network only when MustSendData holds.
	/// </summary>
	public void SetTurnDirection(int value)
	{
		this.mTurnDirection = value;
		this.mShipPhysics.SetTurningPower((float)this.mTurnDirection);
		if (this.MustSendData())
		{
			this.mPhotonShipLogic.OnTurnDirectionChanged(value);
		}
	}

	public int GetTurnDirection()
	{
		return (int)this.mTurnDirection;
	}

	/// <summary>
	/// Total HP is the HP specification value at the ship's HP level plus the flag's HP bonus,
	/// computed on first call and cached afterwards.
	/// </summary>
	public int GetTotalHP()
	{
		if (!this.mTotalHPCached)
		{
			this.mTotalHPCached = true;
			int hPSpecificationLevel = this.mSpecificationsLevel.GetHPSpecificationLevel();
			int flagAddition = this.mShipData.GetFlagAddition(ShipBuffType.HP, this.mShipCustomizationData.GetFlagName());
			this.mTotalHP = this.mShipData.GetSpecification(ShipSpecificationType.HP).GetLevel(hPSpecificationLevel).GetValue() + flagAddition;
		}
		return this.mTotalHP;
	}

	/// <summary>
	/// Authoritative HP: total minus the damage counter that OnDamaged fills, never below 0.
	/// </summary>
	public int GetCurrentHP()
	{
		return Mathf.Max(0, this.GetTotalHP() - this.mShipGamePlayData.GetDamageTaken());
	}

	/// <summary>
	/// Display HP for this client: total minus the local damage counter that OnLocalDamaged fills
	/// on every copy, never below 0.
	/// </summary>
	public int GetLocalCurrentHP()
	{
		return Mathf.Max(0, this.GetTotalHP() - this.mShipGamePlayData.GetLocalDamageTaken());
	}

	/// <summary>
	/// Healing is capped at the missing authoritative HP. With total 1000 and current 900, a heal
	/// of 250 becomes 100. The same amount is then taken off both damage counters.
	/// </summary>
	public void AddHP(int value)
	{
		int totalHP = this.GetTotalHP();
		int currentHP = this.GetCurrentHP();
		value = Mathf.Min(totalHP - currentHP, value);
		this.mShipGamePlayData.AddDamageTaken(-value);
		this.mShipGamePlayData.AddLocalDamageTaken(-value);
	}

	/// <summary>
	/// When online and owned by the local player, the influence is handed to PhotonShipLogic
	/// instead of being applied here; otherwise it goes straight to the influence manager.
	/// RemoveInfluency below follows the same split.
	/// </summary>
	public void AddInfluency(ShipInfluenceType type, Ship initiatorShip)
	{
		if (this.MustSendData())
		{
			this.GetPhotonShipLogic().OnAddInfluency(type, initiatorShip);
		}
		else
		{
			this.GetInfluenceManger().AddInfluence(type, initiatorShip);
		}
	}

	public void RemoveInfluency(ShipInfluenceType type)
	{
		if (this.MustSendData())
		{
			this.GetPhotonShipLogic().OnRemoveInfluency(type);
		}
		else
		{
			this.GetInfluenceManger().RemoveInfluence(type);
		}
	}

	/// <summary>
	/// Damage from an ongoing influence is taken at the ship's own position. Only the controlling
	/// copy changes authoritative HP, while every copy updates its local count.
	/// </summary>
	public void OnInfluenceDamage(ShipDieReason reason, Ship initiatorShip, int damage)
	{
		if (this.mState == ShipState.Dead || !GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
		{
			return;
		}
		if (this.IsControllingShip())
		{
			this.OnDamaged(reason, initiatorShip, damage, base.transform.position);
		}
		this.OnLocalDamaged(reason, initiatorShip, damage, base.transform.position);
	}

	/// <summary>
	/// Ignores hits once dead or once the battle is no longer running. A hit from a teammate deals
	/// no damage and only warns the shooter when that shooter is the local player.
	/// </summary>
	public void OnProjectileHit(Ship ownerShip, ShellType shellType, float damageMultiplier, ShipWeaponType weaponType, int classIndex, int turretIndex, bool didHitDeck, Vector3 worldHitPoint)
	{
		if (this.mState == ShipState.Dead || !GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
		{
			return;
		}
		if (this.mShipGamePlayData.GetTeam() == ownerShip.GetShipGamePlayData().GetTeam())
		{
			if (ownerShip.GetShipGamePlayData().IsLocalPlayer())
			{
				GamePlayFriendlyFireWarning.Instance.OnFriendlyFire();
			}
			return;
		}
		// Base damage comes from the shooter's own turret instance at the given class and spot.
		// Every non-main-gun weapon counts as AntiShipGuns for the death reason.
		ShipWeaponClassOptions weaponClassOptions = ownerShip.GetShipData().GetWeaponClassOptions(weaponType, classIndex);
		ShipWeaponSpot spot = weaponClassOptions.GetSpot(turretIndex);
		TurretInstance turretInstance = (TurretInstance)spot.GetCurretWeapon();
		ShipDieReason reason = (weaponType != ShipWeaponType.MainGun) ? ShipDieReason.AntiShipGuns : ShipDieReason.MainGuns;
		int damage = turretInstance.GetDamage();
		// Turret damage is spread over all barrels of the class. A main gun with 300 damage on 3
		// spots of 2 ends gives 300 / 6 = 50. Other guns get double: 40 on 4 spots of 2 ends gives
		// 80 / 8 = 10.
		if (weaponType == ShipWeaponType.MainGun)
		{
			damage = Mathf.RoundToInt((float)damage / (float)(weaponClassOptions.SpotsCount() * turretInstance.EndsCount()));
		}
		else
		{
			damage = Mathf.RoundToInt((float)(damage * 2) / (float)(weaponClassOptions.SpotsCount() * turretInstance.EndsCount()));
		}
		ShipType shipType = this.mShipData.GetShipType();
		// Only the part of damageMultiplier above 1 is applied, weighted by the target's class.
		// For a cruiser with damage 50 and multiplier 1.5, damage grows by round(50 * 0.5 * 0.4) = 10,
		// giving 60. A multiplier below 1 lowers the damage.
		switch (shipType)
		{
		case ShipType.Destroyer:
			damage += Mathf.RoundToInt((float)damage * (damageMultiplier - 1f));
			break;
		case ShipType.Cruiser:
			damage += Mathf.RoundToInt((float)damage * (damageMultiplier - 1f) * 0.4f);
			break;
		case ShipType.AircraftCarrier:
			damage += Mathf.RoundToInt((float)damage * (damageMultiplier - 1f) * 0.5f);
			break;
		case ShipType.Battleship:
			damage += Mathf.RoundToInt((float)damage * (damageMultiplier - 1f) * 0.2f);
			break;
		default:
			CSLog.ThrowException("Unknown ship type:" + (int)shipType);
			break;
		}
		// Shell type then scales by target class. Armour-piercing shells are weakest against
		// destroyers (0.8) and full against battleships; high-explosive shells are the reverse.
		// The int cast drops any fraction, so 50 armour-piercing damage on a destroyer gives 40.
		switch (shellType)
		{
		case ShellType.ArmorPiercing:
			switch (shipType)
			{
			case ShipType.Destroyer:
				damage = (int)((float)damage * 0.8f);
				break;
			case ShipType.Cruiser:
				damage = (int)((float)damage * 0.9f);
				break;
			case ShipType.AircraftCarrier:
				damage = (int)((float)damage * 0.9f);
				break;
			case ShipType.Battleship:
				break;
			default:
				CSLog.ThrowException("Unknown ship type:" + (int)shipType);
				break;
			}
			break;
		case ShellType.HiExplosive:
			switch (shipType)
			{
			case ShipType.Destroyer:
				break;
			case ShipType.Cruiser:
				damage = (int)((float)damage * 0.9f);
				break;
			case ShipType.AircraftCarrier:
				damage = (int)((float)damage * 0.9f);
				break;
			case ShipType.Battleship:
				damage = (int)((float)damage * 0.8f);
				break;
			default:
				CSLog.ThrowException("Unknown ship type:" + (int)shipType);
				break;
			}
			break;
		default:
			CSLog.ThrowException("Unknown shell type:" + (int)shellType);
			break;
		}
		// A deck hit with a high-explosive shell can start a fire, but only on the controlling
		// copy and after the damage is applied.
		if (this.IsControllingShip())
		{
			this.OnDamaged(reason, ownerShip, damage, worldHitPoint);
			if (didHitDeck && shellType == ShellType.HiExplosive)
			{
				this.mShipFireIgnitionController.OnHighExplosiveHit(ownerShip);
			}
		}
		// The floating number shows the computed damage before OnDamaged caps it at remaining HP,
		// so a killing blow can show more than was actually taken.
		if (ownerShip.IsLocalShip())
		{
			GamePlayDamageFloatingPointsManager.Instance.OnHit(worldHitPoint, damage);
		}
		this.OnLocalDamaged(reason, ownerShip, damage, worldHitPoint);
	}

	/// <summary>
	/// Physics reacts to every torpedo, friendly ones included, because the team check comes after
	/// it. Damage is the flat level damage of the owner's torpedo at the given class and index.
	/// </summary>
	public void OnTorpedoHit(Ship ownerShip, int classIndex, int torpedoIndex, Vector3 worldHitPoint)
	{
		if (this.mState == ShipState.Dead || !GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
		{
			return;
		}
		this.mShipPhysics.OnTorpedoHit(worldHitPoint);
		if (this.mShipGamePlayData.GetTeam() == ownerShip.GetShipGamePlayData().GetTeam())
		{
			if (ownerShip.GetShipGamePlayData().IsLocalPlayer())
			{
				GamePlayFriendlyFireWarning.Instance.OnFriendlyFire();
			}
			return;
		}
		TorpedoInstance torpedoInstance = (TorpedoInstance)ownerShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.Torpedo, classIndex).GetSpot(torpedoIndex).GetCurretWeapon();
		int damage = torpedoInstance.GetLevel().GetDamage();
		if (this.IsControllingShip())
		{
			this.OnDamaged(ShipDieReason.Torpedo, ownerShip, damage, worldHitPoint);
			// Flooding can only start if the hit did not sink the ship and no flooding is active.
			// The chance depends on the target's class, from 0.75 for a destroyer down to 0.35 for
			// a battleship. It goes through AddInfluency so an online local player routes it over
			// the network.
			if (this.mState != ShipState.Dead && !this.mInfluenceManger.HasActiveInfluence(ShipInfluenceType.Flooding))
			{
				ShipType shipType = this.mShipData.GetShipType();
				float floodingChance;
				switch (shipType)
				{
				case ShipType.Destroyer:
					floodingChance = 0.75f;
					break;
				case ShipType.Cruiser:
					floodingChance = 0.45f;
					break;
				case ShipType.AircraftCarrier:
					floodingChance = 0.55f;
					break;
				case ShipType.Battleship:
					floodingChance = 0.35f;
					break;
				default:
					CSLog.ThrowException("Unknown ship type:" + (int)shipType);
					floodingChance = 0f;
					break;
				}
				if (MyMath.GetRandomFloat() < floodingChance)
				{
					this.AddInfluency(ShipInfluenceType.Flooding, ownerShip);
				}
			}
		}
		if (ownerShip.IsLocalShip())
		{
			GamePlayDamageFloatingPointsManager.Instance.OnHit(worldHitPoint, damage);
		}
		this.OnLocalDamaged(ShipDieReason.Torpedo, ownerShip, damage, worldHitPoint);
	}

	/// <summary>
	/// Aircraft torpedo damage is read from the owner's carrier-warplane class 0, using its current
	/// option and current level. Flooding odds match OnTorpedoHit.
	/// </summary>
	public void OnWarplaneTorpedoHit(Ship ownerShip, Vector3 worldHitPoint)
	{
		if (this.mState == ShipState.Dead || !GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
		{
			return;
		}
		this.mShipPhysics.OnTorpedoHit(worldHitPoint);
		if (this.mShipGamePlayData.GetTeam() == ownerShip.GetShipGamePlayData().GetTeam())
		{
			if (ownerShip.GetShipGamePlayData().IsLocalPlayer())
			{
				GamePlayFriendlyFireWarning.Instance.OnFriendlyFire();
			}
			return;
		}
		ShipWeaponClassOptions weaponClassOptions = ownerShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.CarrierWarplane, 0);
		ShipCarrierWarplaneData shipCarrierWarplaneData = (ShipCarrierWarplaneData)weaponClassOptions.GetCurrentOption();
		ShipCarrierWarplaneLevel level = shipCarrierWarplaneData.GetLevel(weaponClassOptions.GetCurrentLevel());
		int torpedoDamage = level.GetTorpedoDamage();
		if (this.IsControllingShip())
		{
			this.OnDamaged(ShipDieReason.TorpedoBomber, ownerShip, torpedoDamage, worldHitPoint);
			if (this.mState != ShipState.Dead && !this.mInfluenceManger.HasActiveInfluence(ShipInfluenceType.Flooding))
			{
				ShipType shipType = this.mShipData.GetShipType();
				float floodingChance;
				switch (shipType)
				{
				case ShipType.Destroyer:
					floodingChance = 0.75f;
					break;
				case ShipType.Cruiser:
					floodingChance = 0.45f;
					break;
				case ShipType.AircraftCarrier:
					floodingChance = 0.55f;
					break;
				case ShipType.Battleship:
					floodingChance = 0.35f;
					break;
				default:
					CSLog.ThrowException("Unknown ship type:" + (int)shipType);
					floodingChance = 0f;
					break;
				}
				if (MyMath.GetRandomFloat() < floodingChance)
				{
					this.AddInfluency(ShipInfluenceType.Flooding, ownerShip);
				}
			}
		}
		if (ownerShip.IsLocalShip())
		{
			GamePlayDamageFloatingPointsManager.Instance.OnHit(worldHitPoint, torpedoDamage);
		}
		this.OnLocalDamaged(ShipDieReason.TorpedoBomber, ownerShip, torpedoDamage, worldHitPoint);
	}

	/// <summary>
	/// Bomb damage comes from the same carrier-warplane class 0 level data. Unlike high-explosive
	/// shells, a bomb hit on the controlling copy always calls the dive-bomber fire check.
	/// </summary>
	public void OnWarplaneBombHit(Ship ownerShip, Vector3 worldHitPoint)
	{
		if (this.mState == ShipState.Dead || !GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
		{
			return;
		}
		this.mShipPhysics.OnBombHit(worldHitPoint);
		if (this.mShipGamePlayData.GetTeam() == ownerShip.GetShipGamePlayData().GetTeam())
		{
			if (ownerShip.GetShipGamePlayData().IsLocalPlayer())
			{
				GamePlayFriendlyFireWarning.Instance.OnFriendlyFire();
			}
			return;
		}
		ShipWeaponClassOptions weaponClassOptions = ownerShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.CarrierWarplane, 0);
		ShipCarrierWarplaneData shipCarrierWarplaneData = (ShipCarrierWarplaneData)weaponClassOptions.GetCurrentOption();
		ShipCarrierWarplaneLevel level = shipCarrierWarplaneData.GetLevel(weaponClassOptions.GetCurrentLevel());
		int bombDamage = level.GetBombDamage();
		if (this.IsControllingShip())
		{
			this.OnDamaged(ShipDieReason.DiveBomber, ownerShip, bombDamage, worldHitPoint);
			this.mShipFireIgnitionController.OnDiveBomberHit(ownerShip);
		}
		if (ownerShip.IsLocalShip())
		{
			GamePlayDamageFloatingPointsManager.Instance.OnHit(worldHitPoint, bombDamage);
		}
		this.OnLocalDamaged(ShipDieReason.DiveBomber, ownerShip, bombDamage, worldHitPoint);
	}

	/// <summary>
	/// The early return makes death happen once. The killer is read first because OnDamaged records
	/// it before calling here. Adding the remaining HP as damage makes GetCurrentHP report 0 from
	/// now on, even when death comes over the network.
	/// </summary>
	public void OnShipDie(ShipDieReason reason, Vector3 worldHitPoint)
	{
		if (this.mState == ShipState.Dead)
		{
			return;
		}
		Ship killer = this.mShipGamePlayData.GetKiller();
		this.mState = ShipState.Dead;
		this.mShipGamePlayData.AddDamageTaken(this.GetCurrentHP());
		if (this.mShipGamePlayData.IsLocalPlayer())
		{
			GamePlaySceneController.Instance.OnLocalPlayerShipDie();
		}
		// The saved destroyed-units count grows only when the local player killed an enemy.
		// Statistics and scene callbacks still run for a teammate kill.
		if (killer && killer.GetShipGamePlayData().IsLocalPlayer())
		{
			if (killer.mShipGamePlayData.GetTeam() != this.mShipGamePlayData.GetTeam())
			{
				string unitsDestroyedKey = SaveKeys.GetUnitsDestroyedKey();
				SavedData.Instance.SetInt(unitsDestroyedKey, SavedData.Instance.GetInt(unitsDestroyedKey, 0) + 1);
			}
			GamePlayStatistics.Instance.OnKill(reason, this);
			GamePlaySceneController.Instance.OnLocalPlayerKilledSomeone(reason, this);
		}
		this.mShipWake.OnShipDie();
		this.mShipPhysics.OnShipDie(worldHitPoint);
		this.mShipExplosionFXInstantiators.OnShipDie(worldHitPoint);
		this.mShipFireFXInstantiators.OnShipDie(worldHitPoint);
		this.mSounds.OnShipDie();
		GamePlayShipInfoIndicators.Instance.OnShipDie(this);
		GamePlayShipsTypesAndCount.Instance.OnShipDie(this);
		GamePlayMinimap.Instance.OnShipDie(this);
		GamePlayFragsIndicator.Instance.OnShipDie(reason, killer, this);
		this.GetInfluenceManger().RemoveInfluence(ShipInfluenceType.Fire);
		this.GetInfluenceManger().RemoveInfluence(ShipInfluenceType.Flooding);
		if (this.mExhaust)
		{
			this.mExhaust.OnShipDie();
		}
		if (this.mCarrierWarplanesManager)
		{
			this.mCarrierWarplanesManager.OnShipDie(reason);
		}
		if (this.mInterceptorWarplanesManager)
		{
			this.mInterceptorWarplanesManager.OnShipDie(reason);
		}
		foreach (ShipAdditionalPiece shipAdditionalPiece in this.mShipAdditionalPieces)
		{
			shipAdditionalPiece.OnShipDie();
		}
		// Materials switch after the additional pieces are notified, and then every weapon class
		// of every type gets its own death call.
		this.SwitchMaterialsToDestroyed();
		List<ShipWeaponType> allWeaponsTypes = ShipWeaponTypeMethods.GetAllWeaponsTypes();
		foreach (ShipWeaponType weaponType in allWeaponsTypes)
		{
			for (int i = 0; i < this.mShipData.WeaponClassOptionsCount(weaponType); i++)
			{
				this.mShipData.GetWeaponClassOptions(weaponType, i).OnShipDie();
			}
		}
		// Only the stored values are cleared here, with nothing sent to physics or the network;
		// physics was already told about the death above.
		this.mSpeedPosition = 0;
		this.mTurnDirection = 0;
	}

	/// <summary>
	/// Writes the fields and physics directly instead of using the setters, so the stop is not
	/// reported to PhotonShipLogic.
	/// </summary>
	public void OnBattleFinished()
	{
		this.mSpeedPosition = 0;
		this.mShipPhysics.SetAcceleratingPower(0f);
		this.mTurnDirection = 0;
		this.mShipPhysics.SetTurningPower(0f);
	}

	/// <summary>
	/// True only for the local player's ship in an online game. That copy reports its changes and
	/// damage to the other clients.
	/// </summary>
	public bool MustSendData()
	{
		return GamePlaySceneController.IsOnline() && this.mShipGamePlayData.IsLocalPlayer();
	}

	public bool IsLocalShip()
	{
		return this.mShipGamePlayData.IsLocalPlayer();
	}

	/// <summary>
	/// Bots and the local player's ship decide hits on their copy: authoritative damage, fire,
	/// flooding and death. Remote players' ships only update local counts.
	/// </summary>
	public bool IsControllingShip()
	{
		return this.mShipGamePlayData.IsLocalPlayer() || this.mShipGamePlayData.IsBot();
	}

	public void UpdatePosition()
	{
		this.mShipWake.UpdatePosition();
	}

	/// <summary>
	/// Damage is capped at remaining HP before it is recorded on both ships, so damage dealt never
	/// goes past the victim's HP. Camera shake scales as damage × 0.002, so 200 damage shakes by
	/// 0.4 for the local player.
	/// </summary>
	private void OnDamaged(ShipDieReason reason, Ship otherShip, int damage, Vector3 worldHitPoint)
	{
		if (this.mState == ShipState.Dead)
		{
			return;
		}
		damage = Mathf.Min(damage, this.GetCurrentHP());
		this.mShipGamePlayData.AddDamageTaken(damage);
		otherShip.mShipGamePlayData.AddDamageDone(damage);
		if (this.MustSendData())
		{
			this.mPhotonShipLogic.OnDamageDone(damage, otherShip);
		}
		if (this.mShipGamePlayData.IsLocalPlayer())
		{
			GamePlayCameraLook.Instance.Shake((float)damage * 0.002f);
		}
		// On death the killer and kill list are set before OnShipDie runs, since OnShipDie reads
		// the killer. The death is sent over the network afterwards, once the ship is already
		// Dead.
		if (this.GetCurrentHP() <= 0)
		{
			this.mShipGamePlayData.SetKiller(otherShip);
			otherShip.mShipGamePlayData.AddKilledShip(this);
			this.OnShipDie(reason, worldHitPoint);
			if (this.MustSendData())
			{
				this.mPhotonShipLogic.OnDie(reason, otherShip, worldHitPoint);
			}
		}
	}

	/// <summary>
	/// Local counterpart run on every copy. It caps damage at local remaining HP and credits
	/// statistics only when the attacker is the local player.
	/// </summary>
	private void OnLocalDamaged(ShipDieReason reason, Ship otherShip, int damage, Vector3 worldHitPoint)
	{
		if (this.mState == ShipState.Dead)
		{
			return;
		}
		damage = Mathf.Min(damage, this.GetLocalCurrentHP());
		this.mShipGamePlayData.AddLocalDamageTaken(damage);
		if (otherShip.GetShipGamePlayData().IsLocalPlayer())
		{
			GamePlayStatistics.Instance.OnDamaged(reason, damage, this);
		}
	}

	/// <summary>
	/// Setting and then reading back the alpha renderer's material stores the material that
	/// renderer now uses, and Update fades that one.
	/// </summary>
	private void SwitchMaterialsToDestroyed()
	{
		this.mAlphaModelMeshRenderer.material = this.mTransparentDestroyedBodyMaterial;
		this.mTransparentDestroyedBodyMaterial = this.mAlphaModelMeshRenderer.material;
		Shader shipShader = Shader.Find("FenneRo/ShipShader");
		Shader shipCamoShader = Shader.Find("FenneRo/ShipShaderCamo");
		Shader shipDestroyedShader = Shader.Find("FenneRo/ShipShaderDestroyed");
		Shader shipCamoDestroyedShader = Shader.Find("FenneRo/ShipShaderCamoDestroyed");
		List<MeshRenderer> shipBodyMeshRenderers = this.GetShipBodyMeshRenderers();
		ShipCamouflageCustomization shipCamouflageCustomization = this.mShipData.GetShipCamouflageCustomization();
		// Without camouflage data every body renderer just gets the plain destroyed shader and the
		// body material field is left as it is.
		if (shipCamouflageCustomization == null)
		{
			foreach (MeshRenderer meshRenderer in shipBodyMeshRenderers)
			{
				meshRenderer.material.shader = shipDestroyedShader;
			}
			return;
		}
		string camouflageName = this.mShipCustomizationData.GetCamouflageName();
		ShipCamouflageCustomizationOption shipCamouflageCustomizationOption = shipCamouflageCustomization.GetCamouflageByName(camouflageName);
		// An unknown camouflage name falls back to the default option. A missing texture selects
		// the plain destroyed shader instead of the camouflage one.
		if (shipCamouflageCustomizationOption == null)
		{
			shipCamouflageCustomizationOption = shipCamouflageCustomization.GetDefaultCamouflage();
		}
		Texture texture = shipCamouflageCustomizationOption.GetTexture();
		Shader shader = (!(texture == null)) ? shipCamoDestroyedShader : shipDestroyedShader;
		// The body material is cloned so that setting the shader and camouflage texture affects
		// only this ship. Only renderers still on the normal or camouflage ship shader get it, and
		// they share that one clone.
		this.mDestroyedBodyMaterial = UnityEngine.Object.Instantiate<Material>(this.mDestroyedBodyMaterial);
		this.mDestroyedBodyMaterial.shader = shader;
		if (shader == shipCamoDestroyedShader)
		{
			this.mDestroyedBodyMaterial.SetTexture("_CamoTex", texture);
		}
		foreach (MeshRenderer bodyMeshRenderer in shipBodyMeshRenderers)
		{
			Shader rendererShader = bodyMeshRenderer.material.shader;
			if (rendererShader == shipShader || rendererShader == shipCamoShader)
			{
				bodyMeshRenderer.sharedMaterial = this.mDestroyedBodyMaterial;
			}
		}
	}

	/// <summary>
	/// Distance is scaled by field of view over 60, so at 30 degrees a ship 800 away counts as 400.
	/// The check reruns only after that value moves more than 100 from the last one checked.
	/// </summary>
	private void CheckLOD()
	{
		float cameraDistance = Vector3.Distance(this.mCamera.transform.position, base.transform.position);
		cameraDistance *= this.mCamera.fieldOfView / 60f;
		if (Mathf.Abs(cameraDistance - this.mLastLODCheckDistance) > 100f)
		{
			this.mLastLODCheckDistance = cameraDistance;
			GraphicsLevel graphicsLevel = GameData.Instance.GetSettings().CurrentGraphicsLevel();
			// Thresholds are 500 and 900 at full quality, 375 and 675 on Medium, and 250 and 450
			// on Low. At full quality an effective distance of 600 gives level 1.
			float distanceScale = 1f;
			if (graphicsLevel == GraphicsLevel.Low)
			{
				distanceScale = 0.5f;
			}
			else if (graphicsLevel == GraphicsLevel.Medium)
			{
				distanceScale = 0.75f;
			}
			int lodLevel = 0;
			if (cameraDistance > 900f * distanceScale)
			{
				lodLevel = 2;
			}
			else if (cameraDistance > 500f * distanceScale)
			{
				lodLevel = 1;
			}
			// Renderers and layers change only when the level changes. Level 0 shows main, alpha
			// and LOD meshes with the LOD mesh on the Reflection layer. Level 1 shows only the LOD
			// mesh on ReflectionAndRender, and level 2 shows only the LOD mesh on layer 0.
			// Additional pieces and exhaust are active only at level 0.
			if (this.mCurrentLODLevel != lodLevel)
			{
				this.mCurrentLODLevel = lodLevel;
				if (lodLevel == 0)
				{
					this.mMainModelMeshRenderer.enabled = true;
					this.mAlphaModelMeshRenderer.enabled = true;
					this.mLODModelMeshRenderer.enabled = true;
					this.mLODModel.gameObject.layer = LayerMask.NameToLayer("Reflection");
					foreach (ShipAdditionalPiece shipAdditionalPiece in this.mShipAdditionalPieces)
					{
						shipAdditionalPiece.SetActive(true);
					}
					if (this.mExhaust)
					{
						this.mExhaust.gameObject.SetActive(true);
					}
				}
				else if (lodLevel == 1)
				{
					this.mMainModelMeshRenderer.enabled = false;
					this.mAlphaModelMeshRenderer.enabled = false;
					this.mLODModelMeshRenderer.enabled = true;
					this.mLODModel.gameObject.layer = LayerMask.NameToLayer("ReflectionAndRender");
					foreach (ShipAdditionalPiece shipAdditionalPiece in this.mShipAdditionalPieces)
					{
						shipAdditionalPiece.SetActive(false);
					}
					if (this.mExhaust)
					{
						this.mExhaust.gameObject.SetActive(false);
					}
				}
				else
				{
					this.mMainModelMeshRenderer.enabled = false;
					this.mAlphaModelMeshRenderer.enabled = false;
					this.mLODModelMeshRenderer.enabled = true;
					this.mLODModel.gameObject.layer = 0;
					foreach (ShipAdditionalPiece shipAdditionalPiece in this.mShipAdditionalPieces)
					{
						shipAdditionalPiece.SetActive(false);
					}
					if (this.mExhaust)
					{
						this.mExhaust.gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
