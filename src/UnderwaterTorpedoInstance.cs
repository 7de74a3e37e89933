/*
 * Holds the state of a torpedo running underwater, fired either from a ship's torpedo slot or by a
 * carrier warplane. Each public init method sets the speed and source fields, then shares one
 * private Init. That Init stores the flattened start point, resets the synchronized timer to the
 * launch time and picks a tint by owner and team. Awake builds a LOD controller from the tube
 * mesh's size. SetVisible drives that controller's forced state.
 */
using UnityEngine;

public class UnderwaterTorpedoInstance : MonoBehaviour
{
    public const float sWarplaneTorpedoSpeed = 55f;

    public Transform mWarhead;

    [SerializeField]
    MeshRenderer mTopedoTubeMeshRenderer;

    [SerializeField]
    Material mPlayerMaterial;

    [SerializeField]
    Material mPlayerTeamMaterial;

    [SerializeField]
    Material mEnemyTeamMaterial;



    [HideInInspector]
    public Ship mOwnerShip;

    [HideInInspector]
    public ShipWeaponType mWeaponType;

    [HideInInspector]
    public int mClassIndex;

    [HideInInspector]
    public int mTorpedoIndex;

    [HideInInspector]
    public Vector3 mStartPos;

    [HideInInspector]
    public float mAngle;

    [HideInInspector]
    public float mSpeed;

    [HideInInspector]
    public ShipWeaponInstanceLODController mLODController;

    [HideInInspector]
    public bool mIsDead;

    [HideInInspector]
    public float mDieTime;

    [HideInInspector]
    public float mLastDistnaceFromPlayer;

    bool mVisible;


    [HideInInspector]
    public GamePlaySyncronizedTimer mTimeElapsed = new GamePlaySyncronizedTimer();





    void Awake()
    {
        // The size is the mesh bounds volume times 60 times the renderer's x scale. For example,
        // bounds of 1 by 1 by 10 at scale 0.5 give 300, which is passed to the LOD controller.
        float size = mTopedoTubeMeshRenderer.GetComponent<MeshFilter>().mesh.bounds.size.x *
                    mTopedoTubeMeshRenderer.GetComponent<MeshFilter>().mesh.bounds.size.y *
                    mTopedoTubeMeshRenderer.GetComponent<MeshFilter>().mesh.bounds.size.z *
                    60f * mTopedoTubeMeshRenderer.transform.localScale.x;

        mLODController = new ShipWeaponInstanceLODController(
            transform,
            new MeshRenderer[] { mTopedoTubeMeshRenderer },
            size);
    }




    public void InitAsTorpedoLaunched(Ship ownerShip, int classIndex, int torpedoIndex, Vector3 startPos, float angle, int startTime)
    {
        // Speed comes from the level of the weapon currently fitted in that slot of the owner's
        // torpedo class.
        TorpedoInstance torpedoInst = ownerShip.GetShipData().GetWeaponClassOptions(
                    ShipWeaponType.Torpedo, classIndex).GetSpot(torpedoIndex).GetCurretWeapon() as TorpedoInstance;

        mWeaponType = ShipWeaponType.Torpedo;
        mSpeed = torpedoInst.GetLevel().GetSpeed();
        mClassIndex = classIndex;
        mTorpedoIndex = torpedoIndex;

        Init(ownerShip, startPos, angle, startTime);
    }

    /// <summary>
    /// Warplane torpedoes use a fixed speed, class 0 and a torpedo index of -1 instead of a ship
    /// slot.
    /// </summary>
    public void InitAsWarplaneLaunched(Ship ownerShip, Vector3 startPos, float angle, int startTime)
    {
        mWeaponType = ShipWeaponType.CarrierWarplane;
        mSpeed = sWarplaneTorpedoSpeed;
        mClassIndex = 0;
        mTorpedoIndex = -1;

        Init(ownerShip, startPos, angle, startTime);
    }


    void Init(Ship ownerShip, Vector3 startPos, float angle, int startTime)
    {
        mOwnerShip = ownerShip;
        // Height is dropped so the start point lies on the y = 0 plane.
        mStartPos = new Vector3(startPos.x, 0f, startPos.z);
        // The angle is kept in radians here, while the transform rotation below takes degrees.
        mAngle = angle * Mathf.Deg2Rad;

        mTimeElapsed.Reset(startTime);

        ShipTeam team = ownerShip.GetShipGamePlayData().GetTeam();
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();

        Material mat = null;

        // The player's own ship is checked before the team, so its torpedoes get mPlayerMaterial
        // whatever team it is on.
        if (mOwnerShip == playerShip)
        {
            mat = mPlayerMaterial;
        }
        else if (team == ShipTeam.PlayerTeam)
        {
            mat = mPlayerTeamMaterial;
        }
        else if (team == ShipTeam.EnemyTeam)
        {
            mat = mEnemyTeamMaterial;
        }
        else
        {
            CSLog.ThrowException("Unknown team:" + (int)team);
        }

        mTopedoTubeMeshRenderer.material = mat;

        transform.position = mStartPos;
        transform.rotation = Quaternion.Euler(0, angle, 0);

        // Death fields are cleared so a reused instance starts alive.
        mIsDead = false;
        mDieTime = 0f;
        mLastDistnaceFromPlayer = 0f;
    }


    /// <summary>
    /// Showing removes the forced state and leaves drawing to the LOD controller. Hiding forces
    /// that state to false.
    /// </summary>
    public void SetVisible(bool visible)
    {
        mVisible = visible;

        if (visible)
        {
            mLODController.DisableForcedState();
        }
        else
        {
            mLODController.SetForcedState(false);
        }
    }


    /// <summary>
    /// Returns the last requested flag, not whether the LOD controller is currently drawing the
    /// tube.
    /// </summary>
    public bool IsVisible()
    {
        return mVisible;
    }
}
