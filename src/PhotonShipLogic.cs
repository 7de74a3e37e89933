/*
 * Keeps one ship consistent across Photon clients: the sending side shares movement, aim and
 * gameplay events, and clients apply them to their copy of the ship. Pose flows through
 * OnPhotonSerializeView, whose read side stores position and yaw errors that FixedUpdate blends in
 * over one send interval. Events go out through the share methods, which pack small values into
 * bit fields of a short or int and call an RPC; the private handler of the same name unpacks them
 * and drives the ship, its weapons, warplane managers or influences. Damage reports are batched
 * per ship and flushed from Update. Handler failures report to analytics and force the local
 * player out.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Ships logic for photon multiplayer.
/// </summary>
public class PhotonShipLogic : Photon.PunBehaviour, IPunObservable
{
    /// <summary>
    /// Largest age, in milliseconds of Photon server time, that CheckStartTime accepts for a
    /// received start time before replacing it with an estimate built from the current ping.
    /// </summary>
    private const int sMaxPing = 500;
    /// <summary>
    /// Filled in Awake from the same GameObject; every share method and RPC handler goes through
    /// mShip, while mRigidBody is moved by serialization and FixedUpdate.
    /// </summary>
    private Ship mShip;
    private Rigidbody mRigidBody;
    /// <summary>
    /// Time.time of the last received serialization; it stays at -1 until the first one arrives,
    /// which keeps FixedUpdate from applying errors before any data exists.
    /// </summary>
    private float mSyncronizationTime = -1.0f;
    /// <summary>
    /// Offsets from the local rigidbody to the last received pose, on x/z and yaw only, taken when
    /// the update arrived; FixedUpdate applies them in fractions rather than snapping.
    /// </summary>
    private Vector3 mPositionError;
    private Vector3 mRotationError;
    /// <summary>
    /// Last values sent; int.MaxValue lies outside every accepted range, so the first valid call
    /// always differs and is sent, and later calls send only on a change.
    /// </summary>
    private ObscuredInt mLastSpeedPosition = int.MaxValue;
    private ObscuredInt mLastTurnDirection = int.MaxValue;
    /// <summary>
    /// Batching state for damage reports: the flag and start time open a 0.3 second window in
    /// OnDamageDone, and the dictionary sums damage per ship until Update flushes it.
    /// </summary>
    private bool mPendingToSendDamageDone;
    private float mPengingToSendDamageDoneStartTime;
    private Dictionary<Ship, int> mDamageDonePendingShips;
    /// <summary>
    /// Set when the owner of this view leaves; it stops FixedUpdate from moving the ship toward
    /// stale network data.
    /// </summary>
    private bool mPlayerDisconnected;

    /// <summary>
    /// Before all.
    /// </summary>
    public void Awake()
    {
        // Components are looked up once here; the dictionary must exist before OnDamageDone or
        // Update run.
        mShip = GetComponent<Ship>();
        mRigidBody = GetComponent<Rigidbody>();
        mDamageDonePendingShips = new Dictionary<Ship, int>();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        // Sending damage.
        if (mPendingToSendDamageDone && Time.time - mPengingToSendDamageDoneStartTime > 0.3f)
        {
            // The flag is cleared before sending, so a later OnDamageDone opens a new 0.3 second
            // window rather than joining this flush.
            mPendingToSendDamageDone = false;
            foreach (KeyValuePair<Ship, int> damageValues in mDamageDonePendingShips)
            {
                // Packs the ship id into the low 8 bits and the summed damage above them; DmgDon
                // splits them back. Example: id 3 and damage 250 give 3 | 250 << 8 = 64003.
                int damageData = damageValues.Key.GetShipGamePlayData().InGameID();
                damageData |= damageValues.Value << 8;
                photonView.RPC("DmgDon", PhotonTargets.Others, damageData);
            }
            // Clearing after the loop, not inside it, keeps the dictionary unchanged while it is
            // being enumerated.
            mDamageDonePendingShips.Clear();
        }
    }

    /// <summary>
    /// Fixed update.
    /// </summary>
    private void FixedUpdate()
    {
        // Syncronizing.
        if (GamePlaySceneController.IsOnline() && !mShip.GetShipGamePlayData().IsLocalPlayer() && !mPlayerDisconnected)
        {
            // Only remote copies are corrected, and only after at least one update has been
            // received.
            if (mSyncronizationTime > 0.0f)
            {
                float currentSendRate = PhotonNetwork.sendRateOnSerialize;
                // Corrections stop once one send interval has passed since the last update, so the
                // ship is not pushed past the received pose while waiting for the next one.
                if (Time.time - mSyncronizationTime <= 1.0f / currentSendRate)
                {
                    // Fraction of the stored error applied per physics step. Example: send rate 10
                    // and fixed step 0.02 give 0.2 per step over a 0.1 second window, which is
                    // five steps, so the whole error is applied by the time the next update is
                    // due.
                    float currentSyncTime = Time.fixedDeltaTime * currentSendRate;
                    mRigidBody.position = mRigidBody.position + mPositionError * currentSyncTime;
                    // Only the yaw component of mRotationError is nonzero, so pitch and roll of
                    // the current rotation are kept.
                    mRigidBody.rotation = Quaternion.Euler(mRigidBody.rotation.eulerAngles + mRotationError * currentSyncTime);
                }
            }
        }
    }

    /// <summary>
    /// Gets the ship photon owner identifier.
    /// </summary>
    /// <returns>Photon owner ship as int.</returns>
    public int GetOwnerID()
    {
        // Unity's object check: returns -1 when no PhotonView is available.
        if (photonView)
        {
            return photonView.ownerId;
        }
        return -1;
    }

    #region Photon Hooks

    /// <summary>
    /// Disconnecting ship when player lose connection.
    /// </summary>
    /// <param name="otherPlayer">Photon player.</param>
    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        // Reacts only when the leaving player owns this ship's view; other players leaving are
        // ignored.
        if (otherPlayer.ID == photonView.ownerId)
        {
            mPlayerDisconnected = true;
            // The leave counts as a death only while the match is still running; after the end the
            // ship just stops being corrected.
            if (GamePlayStateMethods.IsNotEnded(GamePlaySceneController.Instance.GetGamePlayState()))
            {
                mShip.OnShipDie(ShipDieReason.Leave, transform.position);
            }
        }
    }

    #endregion

    #region Share Methods

    /// <summary>
    /// Method that invocked when speed position changed. This is used to syncronize other players.
    /// </summary>
    /// <param name="currentPosition">Current position.</param>
    public void OnSpeedPositionChanged(int currentPosition)
    {
        // Accepted positions are -1 to 3; anything else is treated as corrupted state and ends the
        // session through OneParameterCrash without sending.
        if (currentPosition < -1 || currentPosition > 3)
        {
            OneParameterCrash("pbug_speed_pos", "pos", currentPosition);
        }
        else if (mLastSpeedPosition != currentPosition)
        {
            // Sent as a short, which SpeedPos receives; the comparison above keeps repeated calls
            // with the same value from producing RPCs.
            mLastSpeedPosition = currentPosition;
            photonView.RPC("SpeedPos", PhotonTargets.Others, (short)mLastSpeedPosition);
        }
    }

    /// <summary>
    /// Method that invocked when turn direction changed. This is used to syncronize other players.
    /// </summary>
    /// <param name="currentDirection">Current direction.</param>
    public void OnTurnDirectionChanged(int currentDirection)
    {
        // Accepted directions are -1, 0 and 1; other values are reported the same way as speed
        // positions and nothing is sent.
        if (currentDirection < -1 || currentDirection > 1)
        {
            OneParameterCrash("pbug_turn_dir", "pos", currentDirection);
        }
        else if (mLastTurnDirection != currentDirection)
        {
            mLastTurnDirection = currentDirection;
            photonView.RPC("TurnDir", PhotonTargets.Others, (short)mLastTurnDirection);
        }
    }

    /// <summary>
    /// Method that invocked when turret shot.
    /// </summary>
    /// <param name="weaponType">Weapon type.</param>
    /// <param name="classIndex">Class index.</param>
    /// <param name="turretIndex">Turret index.</param>
    /// <param name="shellType">Which shell.</param>
    /// <param name="target">Shot target.</param>
    /// <param name="startTime">Shot time.</param>
    public void OnTurretShot(ShipWeaponType weaponType, int classIndex, int turretIndex, ShellType shellType, int availableShells, Vector3 target, int startTime)
    {
        // The clamp keeps the shell count within bits 18 to 31 of the packed value; counts of 8192
        // or more set bit 31 and make data negative, which TurrShot handles by masking with a
        // long.
        availableShells = Mathf.Clamp(availableShells, 0, 15000);
        TurretInstance turret = (TurretInstance)mShip.GetShipData().GetWeaponClassOptions(weaponType, classIndex).GetSpot(turretIndex).GetCurretWeapon();
        // Layout read back by TurrShot: bits 0-3 weapon type, 4-7 class index, 8-15 turret index,
        // 16-17 shell type, 18 and up shells. Example: type 1, class 2, turret 3, shell 1, 10
        // shells give 1 | 32 | 768 | 65536 | 2621440 = 2687777.
        int data = (int)weaponType;
        data |= classIndex << 4;
        data |= turretIndex << 8;
        data |= (int)shellType << 16;
        data |= availableShells << 18;
        // The muzzle point at send time goes along so the receiver can offset its projectiles by
        // the difference from its own turret position.
        photonView.RPC("TurrShot", PhotonTargets.Others, data, startTime, turret.GetGlobalEndsMidPoint(), target);
    }

    /// <summary>
    /// Method that invocked when anti ship turret changed target. This is used to syncronize other players.
    /// </summary>
    /// <param name="classIndex">Class index.</param>
    /// <param name="turretIndex">Turret index.</param>
    /// <param name="target">Target.</param>
    public void OnAntiShipTurretChangedTarget(int classIndex, int turretIndex, Ship target)
    {
        // Layout read by ASTurTarg: target id in bits 0-3, class index in 4-7, turret index in
        // 8-15; each value must fit its field to decode unchanged.
        int inGameID = target.GetShipGamePlayData().InGameID();
        short data = (short)inGameID;
        data |= (short)(classIndex << 4);
        data |= (short)(turretIndex << 8);
        photonView.RPC("ASTurTarg", PhotonTargets.Others, data);
    }

    /// <summary>
    /// Method that invocked when torpedoes thrown. This is used to syncronize other players.
    /// </summary>
    /// <param name="angle">Angle.</param>
    /// <param name="spreadType">Spread type.</param>
    /// <param name="classIndex">Class index.</param>
    /// <param name="torpedoIndex">Torpedo index.</param>
    public void OnTorpedoThrow(float angle, TorpedoSpreadType spreadType, int classIndex, int torpedoIndex)
    {
        // Layout read by TorpThrow: class index in bits 0-3, torpedo index in 4-7, spread type in
        // 8-15; the angle travels as a separate float.
        short data = (short)classIndex;
        data |= (short)(torpedoIndex << 4);
        data |= (short)((int)spreadType << 8);

        photonView.RPC("TorpThrow", PhotonTargets.Others, data, angle);
    }


    /// <summary>
    /// Method that invocked when torpedoes thrown when underwater submarine. This is used to syncronize other players.
    /// </summary>
    /// <param name="startPos">Start position.</param>
    /// <param name="angle">Angle.</param>
    /// <param name="classIndex">Class index.</param>
    /// <param name="torpedoIndex">Torpedo index.</param>
    public void OnTorpedoUnderwater(Vector3 startPos, float angle, int classIndex, int torpedoIndex)
    {
        // This layout differs from TorpThrow: class index takes bits 0-7 and torpedo index bits
        // 8-15, matching the masks in TorpUnder. The current server timestamp is sent as the start
        // time so receivers can place the launch in time.
        short data = (short)classIndex;
        data |= (short)(torpedoIndex << 8);

        photonView.RPC("TorpUnder", PhotonTargets.Others, data, PhotonNetwork.ServerTimestamp, startPos.x, startPos.z, angle);
    }

    /// <summary>
    /// Method that invoked if aircraft carrier starts new warplane. This is used to syncronize other players.
    /// </summary>
    /// <param name="route">Warplane route.</param>
    /// <param name="id">Warplane ID.</param>
    /// <param name="startTime">Start time.</param>
    public void OnCarrierWarplaneStart(GamePlayCarrierWarplaneRoute route, int id, int startTime)
    {
        // Target weapon in bits 0-3 and warplane id from bit 4 up; CrrW0 to CrrW3 read them with
        // masks 15 and 65520.
        short idAndTargetType = (short)route.GetTargetWeapon();
        idAndTargetType |= (short)(id << 4);
        // Routes of 2, 3, 4 and 5 points map to CrrW0, CrrW1, CrrW2 and CrrW3; any other count
        // sends nothing. Only x and z of each point are sent, and receivers rebuild them with y =
        // 0.
        if (route.PointsCount() == 2)
        {
            Vector3 wp0 = route.GetPoint(0);
            Vector3 wp1 = route.GetPoint(1);
            photonView.RPC("CrrW0", PhotonTargets.Others, startTime, idAndTargetType, wp0.x, wp0.z, wp1.x, wp1.z);
        }
        else if (route.PointsCount() == 3)
        {
            Vector3 wp0 = route.GetPoint(0);
            Vector3 wp1 = route.GetPoint(1);
            Vector3 wp2 = route.GetPoint(2);
            photonView.RPC("CrrW1", PhotonTargets.Others, startTime, idAndTargetType, wp0.x, wp0.z, wp1.x, wp1.z, wp2.x, wp2.z);
        }
        else if (route.PointsCount() == 4)
        {
            Vector3 wp0 = route.GetPoint(0);
            Vector3 wp1 = route.GetPoint(1);
            Vector3 wp2 = route.GetPoint(2);
            Vector3 wp3 = route.GetPoint(3);
            photonView.RPC("CrrW2", PhotonTargets.Others, startTime, idAndTargetType, wp0.x, wp0.z, wp1.x, wp1.z, wp2.x, wp2.z, wp3.x, wp3.z);
        }
        else if (route.PointsCount() == 5)
        {
            Vector3 wp0 = route.GetPoint(0);
            Vector3 wp1 = route.GetPoint(1);
            Vector3 wp2 = route.GetPoint(2);
            Vector3 wp3 = route.GetPoint(3);
            Vector3 wp4 = route.GetPoint(4);
            photonView.RPC("CrrW3", PhotonTargets.Others, startTime, idAndTargetType, wp0.x, wp0.z, wp1.x, wp1.z, wp2.x, wp2.z, wp3.x, wp3.z, wp4.x, wp4.z);
        }
    }

    /// <summary>
    /// Method that invoked if carrie warplane dies by anti aircraft. This is used to syncronize other players.
    /// </summary>
    /// <param name="id">Warplane ID.</param>
    /// <param name="killerShip">Kiler ship.</param>
    public void OnCarrierWarplaneDieByAntiAircraft(int id, Ship killerShip)
    {
        // Warplane id in bits 0-9 and killer id in bits 10-15, read with masks 1023 and 64512, so
        // the killer id decodes in the range 0 to 63.
        int killerInGameID = killerShip.GetShipGamePlayData().InGameID();
        short data = (short)id;
        data |= (short)(killerInGameID << 10);
        photonView.RPC("CrrWDieByAA", PhotonTargets.Others, data);
    }

    /// <summary>
    /// Method that invoked if carrie warplane dies by interceptor. This is used to syncronize other players.
    /// </summary>
    /// <param name="id">Warplane ID.</param>
    /// <param name="killerShip">Kiler ship.</param>
    public void OnCarrierWarplaneDieByInterceptor(int id, Ship killerShip)
    {
        // Same 10/6 bit layout as the anti-aircraft case; only the RPC name differs, which selects
        // the damage source on the receiver.
        int killerInGameID = killerShip.GetShipGamePlayData().InGameID();
        short data = (short)id;
        data |= (short)(killerInGameID << 10);
        photonView.RPC("CrrWDieByI", PhotonTargets.Others, data);
    }

    /// <summary>
    /// Method that invoked if carrie warplane throw its weapon. This is used to syncronize other players.
    /// </summary>
    /// <param name="id">Warplane ID.</param>
    public void OnCarrierWarplaneThrowWeapon(int id)
    {
        // Only the id is sent; CrrWThrow hands it straight to the warplane manager.
        short data = (short)id;
        photonView.RPC("CrrWThrow", PhotonTargets.Others, data);
    }

    /// <summary>
    /// Method that invoked if interceptor warplane starts. This is used to syncronize other players.
    /// </summary>
    /// <param name="id">Warplane ID.</param>
    /// <param name="spotID">Spot ID.</param>
    /// <param name="startTime">Start time.</param>
    public void OnInterceptorWarplaneStart(int id, int spotID, int startTime)
    {
        // Spot id in bits 0-3 and warplane id from bit 4 up, as ItcWStart decodes them.
        short idAndSpot = (short)spotID;
        idAndSpot |= (short)(id << 4);
        photonView.RPC("ItcWStart", PhotonTargets.Others, idAndSpot, startTime);
    }

    /// <summary>
    /// Method that invoked if interceptor warplane dies by anti aircraft. This is used to syncronize other players.
    /// </summary>
    /// <param name="id">Warplane ID.</param>
    /// <param name="killerShip">Kiler ship.</param>
    public void OnInterceptorWarplaneDieByAntiAircraft(int id, Ship killerShip)
    {
        // Same 10/6 bit layout as the carrier warplane deaths, sent to the interceptor handler
        // instead.
        int killerInGameID = killerShip.GetShipGamePlayData().InGameID();
        short data = (short)id;
        data |= (short)(killerInGameID << 10);
        photonView.RPC("ItcWDieByAA", PhotonTargets.Others, data);
    }

    /// <summary>
    /// Method that invoked if interceptor warplane dies by another interceptor. This is used to syncronize other players.
    /// </summary>
    /// <param name="id">Warplane ID.</param>
    /// <param name="killerShip">Kiler ship.</param>
    public void OnInterceptorWarplaneDieByInterceptor(int id, Ship killerShip)
    {
        int killerInGameID = killerShip.GetShipGamePlayData().InGameID();
        short data = (short)id;
        data |= (short)(killerInGameID << 10);
        photonView.RPC("ItcWDieByI", PhotonTargets.Others, data);
    }

    /// <summary>
    /// Method that invoked if influency added. This is used to syncronize other players.
    /// </summary>
    /// <param name="influencyType">Influency type.</param>
    /// <param name="initiatorShip">Initiator who added influency.</param>
    public void OnAddInfluency(ShipInfluenceType influencyType, Ship initiatorShip)
    {
        // Influence type in bits 0-7 and initiator id in 8-15. Unlike most share methods this RPC
        // targets All, so the sending client also applies the influence through AInf.
        int initiatorID = initiatorShip.GetShipGamePlayData().InGameID();
        short data = (short)influencyType;
        data |= (short)(initiatorID << 8);
        photonView.RPC("AInf", PhotonTargets.All, data);
    }

    /// <summary>
    /// Method that invoked if influency disapeared. This is used to syncronize other players.
    /// </summary>
    /// <param name="influencyType">Influency type.</param>
    public void OnRemoveInfluency(ShipInfluenceType influencyType)
    {
        // Also sent to All, so removal on the sender goes through RInf as on every other client.
        photonView.RPC("RInf", PhotonTargets.All, (short)influencyType);
    }

    /// <summary>
    /// Method that invoked if Damage was taken as result of specific ship catched damage. This is used to grow up damage dealer damage value and syncronize other players.
    /// </summary>
    public void OnDamageDone(int damage, Ship otherShip)
    {
        // The window starts at the first report after a flush; later reports join it without
        // moving the start time, so the batch goes out 0.3 seconds after its first report.
        if (!mPendingToSendDamageDone)
        {
            mPendingToSendDamageDone = true;
            mPengingToSendDamageDoneStartTime = Time.time;
        }
        // Damage is summed per ship, so several reports for one ship within a window become a
        // single RPC. Example: 40 then 60 for the same ship send 100.
        if (!mDamageDonePendingShips.ContainsKey(otherShip))
        {
            mDamageDonePendingShips.Add(otherShip, damage);
        }
        else
        {
            mDamageDonePendingShips[otherShip] += damage;
        }
    }

    /// <summary>
    /// Method that invoked if ship die. This is used to syncronize other players.
    /// </summary>
    /// <param name="reason">Die reason.</param>
    /// <param name="killerShip">Killer ship.</param>
    public void OnDie(ShipDieReason reason, Ship killerShip, Vector3 worldHitPoint)
    {
        // Reason in bits 0-7 and killer id in 8-15, as Die reads them; the hit point goes as a
        // separate Vector3.
        int killerInGameID = killerShip.GetShipGamePlayData().InGameID();
        short data = (short)reason;
        data |= (short)(killerInGameID << 8);
        photonView.RPC("Die", PhotonTargets.Others, data, worldHitPoint);
    }

    #endregion

    #region Photon Serialize

    /// <summary>
    /// Serialize view.
    /// </summary>
    /// <param name="stream">Stream.</param>
    /// <param name="info">Info.</param>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Without a stream nothing is sent or read.
        if (stream == null)
        {
            return;
        }
        try
        {
            // Write and read order must match exactly: x, z, yaw, a flag, and when the flag is set
            // the aim x and z.
            if (stream.isWriting)
            {
                stream.SendNext(mRigidBody.position.x);
                stream.SendNext(mRigidBody.position.z);
                stream.SendNext(mRigidBody.rotation.eulerAngles.y);
                // Aim is shared only for a ship flagged as the local player's and never for
                // aircraft carriers; every other ship writes false and no aim values.
                bool targetValue = mShip.GetShipGamePlayData().IsLocalPlayer() && mShip.GetShipData().GetShipType() != ShipType.AircraftCarrier;
                stream.SendNext(targetValue);
                if (targetValue)
                {
                    Vector3 mainGunsTarget = GamePlayArmedShipAiming.Instance.GetLastMainGunsAimingPoint();
                    stream.SendNext(mainGunsTarget.x);
                    stream.SendNext(mainGunsTarget.z);
                }
            }
            else
            {
                // Received values become errors against the current local pose instead of being
                // applied directly; FixedUpdate blends them in.
                float xError = ((float)stream.ReceiveNext()) - mRigidBody.position.x;
                float zError = ((float)stream.ReceiveNext()) - mRigidBody.position.z;
                // DeltaAngle gives the shortest signed turn, so a current yaw of 350 and a
                // received 10 give +20 instead of -340.
                float yRotationError = Mathf.DeltaAngle(mRigidBody.rotation.eulerAngles.y, (float)stream.ReceiveNext());
                mPositionError = new Vector3(xError, 0.0f, zError);
                mRotationError = new Vector3(0.0f, yRotationError, 0.0f);
                // Restarts the FixedUpdate correction window.
                mSyncronizationTime = Time.time;

                // The flag is read even when false so the stream stays aligned with the writer.
                if ((bool)stream.ReceiveNext())
                {
                    float mainGunXTarget = (float)stream.ReceiveNext();
                    float mainGunZTarget = (float)stream.ReceiveNext();
                    Vector3 mainGunsTarget = new Vector3(mainGunXTarget, 0.0f, mainGunZTarget);
                    mShip.GetShipData().AimMainGuns(mainGunsTarget, true);
                }
            }
        }
        catch
        {
            // Any failure ends the session; the message tells apart a missing ship, a missing
            // rigidbody and anything else.
            if (mShip == null)
            {
                OnCrash("ship_serialize_ship_null");
            }
            else if (mRigidBody == null)
            {
                OnCrash("ship_serialize_rb_null");
            }
            else
            {
                OnCrash("ship_serialize_unknown");
            }
        }
    }

    #endregion

    #region RPC Methods

    /// <summary>
    /// The handlers below are called by name from the photonView.RPC calls above, so renaming
    /// either side breaks delivery. Each one catches every exception and ends the session through
    /// OnCrash.
    /// </summary>
    [PunRPC]
    private void SpeedPos(short position)
    {
        try
        {
            mShip.SetSpeedPosition(position);
        }
        catch
        {
            OnCrash("speedpos_crash");
        }
    }

    [PunRPC]
    private void TurnDir(short direction)
    {
        try
        {
            mShip.SetTurnDirection(direction);
        }
        catch
        {
            OnCrash("turndir_crash");
        }
    }

    [PunRPC]
    private void TurrShot(int data, int startTime, Vector3 endsOldPos, Vector3 target)
    {
        try
        {
            // Reverses the OnTurretShot layout field by field.
            ShipWeaponType weaponType = (ShipWeaponType)(data & 15);
            int classIndex = (data & 240) >> 4;
            int turretIndex = (data & 65280) >> 8;
            ShellType shellType = (ShellType)((data & 196608) >> 16);
            // The mask is a long so a negative data, from shell counts that reach bit 31, still
            // yields the positive count after the shift.
            int availableShells = (int)((data & 4294705152L) >> 18);
            TurretInstance turret = (TurretInstance)mShip.GetShipData().GetWeaponClassOptions(weaponType, classIndex).GetSpot(turretIndex).GetCurretWeapon();
            turret.AntiShipShot(shellType, availableShells);
            // The offset between the sender's muzzle point and the local one shifts the spawned
            // projectiles; the start time is checked against server time first.
            turret.SpawnProjectiles(shellType, availableShells, endsOldPos - turret.GetGlobalEndsMidPoint(), target, CheckStartTime(startTime));
        }
        catch
        {
            OnCrash("turrshot_crash");
        }
    }

    [PunRPC]
    private void ASTurTarg(short data)
    {
        try
        {
            // Decodes the OnAntiShipTurretChangedTarget layout; the weapon type is fixed to
            // SecondGun here because it is not sent.
            int targetInGameID = data & 15;
            int classIndex = (data & 240) >> 4;
            int turretIndex = (data & 65280) >> 8;
            TurretInstance turret = (TurretInstance)mShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.SecondGun, classIndex).GetSpot(turretIndex).GetCurretWeapon();
            turret.SetAntiShipTurretTarget(GamePlayShipsManager.Instance.GetShipByInGameID(targetInGameID));
        }
        catch
        {
            OnCrash("asturtarg_crash");
        }
    }

    [PunRPC]
    private void TorpThrow(short data, float angle)
    {
        try
        {
            // Decodes the OnTorpedoThrow layout: class 0-3, torpedo 4-7, spread 8-15.
            int classIndex = data & 15;
            int torpedoIndex = (data & 240) >> 4;
            TorpedoSpreadType spreadType = (TorpedoSpreadType)((data & 65280) >> 8);

            TorpedoInstance torpedo = (TorpedoInstance)mShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.Torpedo, classIndex).GetSpot(torpedoIndex).GetCurretWeapon();
            torpedo.Throw(angle, spreadType);
        }
        catch
        {
            OnCrash("torpthrow_crash");
        }
    }

    [PunRPC]
    private void TorpUnder(short data, int startTime, float startX, float startZ, float angle)
    {
        try
        {
            // An 8/8 bit split, unlike TorpThrow, matching OnTorpedoUnderwater.
            int classIndex = data & 255;
            int torpedoIndex = (data & 65280) >> 8;
            TorpedoInstance torpedo = (TorpedoInstance)mShip.GetShipData().GetWeaponClassOptions(ShipWeaponType.Torpedo, classIndex).GetSpot(torpedoIndex).GetCurretWeapon();
            torpedo.OnTorpedoTubeUnderwater(new Vector3(startX, 0.0f, startZ), angle, CheckStartTime(startTime));
        }
        catch
        {
            OnCrash("torpunder_crash");
        }
    }

    [PunRPC]
    private void CrrW0(int startTime, short data, float xStart, float zStart, float xEnd, float zEnd)
    {
        try
        {
            // Shared by CrrW0 to CrrW3: low 4 bits weapon, bits 4-15 id. Mask 65520 keeps only
            // bits 4-15, so sign extension of a negative short does not reach the id.
            CarrierWarplaneTargetWeapon weaponType = (CarrierWarplaneTargetWeapon)(data & 15);
            int id = (data & 65520) >> 4;
            // The first point becomes the takeoff end and the last the target; CrrW0 has nothing
            // in between.
            GamePlayCarrierWarplaneRoute route = new GamePlayCarrierWarplaneRoute();
            route.SetTargetWeapon(weaponType);
            route.SetTakeoffEndPos(new Vector3(xStart, 0.0f, zStart));
            route.SetTargetPos(new Vector3(xEnd, 0.0f, zEnd));
            mShip.GetCarrierWarplanesManager().StartWarplane(route, id, CheckStartTime(startTime));
        }
        catch
        {
            OnCrash("crrw0_crash");
        }
    }

    [PunRPC]
    private void CrrW1(int startTime, short data, float xStart, float zStart, float xW1, float zW1, float xEnd, float zEnd)
    {
        try
        {
            CarrierWarplaneTargetWeapon weaponType = (CarrierWarplaneTargetWeapon)(data & 15);
            int id = (data & 65520) >> 4;
            GamePlayCarrierWarplaneRoute route = new GamePlayCarrierWarplaneRoute();
            route.SetTargetWeapon(weaponType);
            route.SetTakeoffEndPos(new Vector3(xStart, 0.0f, zStart));
            // Middle route points are added as waypoints in their original order.
            route.AddWaypoint(new Vector3(xW1, 0.0f, zW1));
            route.SetTargetPos(new Vector3(xEnd, 0.0f, zEnd));
            mShip.GetCarrierWarplanesManager().StartWarplane(route, id, CheckStartTime(startTime));
        }
        catch
        {
            OnCrash("crrw1_crash");
        }
    }

    [PunRPC]
    private void CrrW2(int startTime, short data, float xStart, float zStart, float xW1, float zW1, float xW2, float zW2, float xEnd, float zEnd)
    {
        try
        {
            CarrierWarplaneTargetWeapon weaponType = (CarrierWarplaneTargetWeapon)(data & 15);
            int id = (data & 65520) >> 4;
            GamePlayCarrierWarplaneRoute route = new GamePlayCarrierWarplaneRoute();
            route.SetTargetWeapon(weaponType);
            route.SetTakeoffEndPos(new Vector3(xStart, 0.0f, zStart));
            route.AddWaypoint(new Vector3(xW1, 0.0f, zW1));
            route.AddWaypoint(new Vector3(xW2, 0.0f, zW2));
            route.SetTargetPos(new Vector3(xEnd, 0.0f, zEnd));
            mShip.GetCarrierWarplanesManager().StartWarplane(route, id, CheckStartTime(startTime));
        }
        catch
        {
            OnCrash("crrw2_crash");
        }
    }

    [PunRPC]
    private void CrrW3(int startTime, short data, float xStart, float zStart, float xW1, float zW1, float xW2, float zW2, float xW3, float zW3, float xEnd, float zEnd)
    {
        try
        {
            CarrierWarplaneTargetWeapon weaponType = (CarrierWarplaneTargetWeapon)(data & 15);
            int id = (data & 65520) >> 4;
            GamePlayCarrierWarplaneRoute route = new GamePlayCarrierWarplaneRoute();
            route.SetTargetWeapon(weaponType);
            route.SetTakeoffEndPos(new Vector3(xStart, 0.0f, zStart));
            route.AddWaypoint(new Vector3(xW1, 0.0f, zW1));
            route.AddWaypoint(new Vector3(xW2, 0.0f, zW2));
            route.AddWaypoint(new Vector3(xW3, 0.0f, zW3));
            route.SetTargetPos(new Vector3(xEnd, 0.0f, zEnd));
            mShip.GetCarrierWarplanesManager().StartWarplane(route, id, CheckStartTime(startTime));
        }
        catch
        {
            OnCrash("crrw3_crash");
        }
    }

    [PunRPC]
    private void CrrWDieByAA(short data)
    {
        try
        {
            // Decodes the 10/6 bit layout used by all four die-by messages.
            int warplaneID = data & 1023;
            int killerShipID = (data & 64512) >> 10;
            Ship killerShip = GamePlayShipsManager.Instance.GetShipByInGameID(killerShipID);
            mShip.GetCarrierWarplanesManager().KillWarplane(warplaneID, InAirWarplaneDamagedBy.ByAntiAircraftGun, killerShip);
        }
        catch
        {
            OnCrash("crrwdiebyaa_crash");
        }
    }

    [PunRPC]
    private void CrrWDieByI(short data)
    {
        try
        {
            int warplaneID = data & 1023;
            int killerShipID = (data & 64512) >> 10;
            Ship killerShip = GamePlayShipsManager.Instance.GetShipByInGameID(killerShipID);
            mShip.GetCarrierWarplanesManager().KillWarplane(warplaneID, InAirWarplaneDamagedBy.ByInterceptors, killerShip);
        }
        catch
        {
            OnCrash("crrwdiebyi_crash");
        }
    }

    [PunRPC]
    private void CrrWThrow(short id)
    {
        try
        {
            mShip.GetCarrierWarplanesManager().TrowWeapon(id);
        }
        catch
        {
            OnCrash("crrwthrow_crash");
        }
    }

    [PunRPC]
    private void ItcWStart(short data, int startTime)
    {
        try
        {
            // Spot in bits 0-3, id in bits 4-15.
            int spotID = data & 15;
            int id = (data & 65520) >> 4;
            mShip.GetInterceptorWarplanesManager().StartInterceptor(id, spotID, CheckStartTime(startTime));
        }
        catch
        {
            OnCrash("itcwstart_crash");
        }
    }

    [PunRPC]
    private void ItcWDieByAA(short data)
    {
        try
        {
            int warplaneID = data & 1023;
            int killerShipID = (data & 64512) >> 10;
            Ship killerShip = GamePlayShipsManager.Instance.GetShipByInGameID(killerShipID);
            mShip.GetInterceptorWarplanesManager().KillWarplane(warplaneID, InAirWarplaneDamagedBy.ByAntiAircraftGun, killerShip);
        }
        catch
        {
            OnCrash("itcwdiebaa_crash");
        }
    }

    [PunRPC]
    private void ItcWDieByI(short data)
    {
        try
        {
            int warplaneID = data & 1023;
            int killerShipID = (data & 64512) >> 10;
            Ship killerShip = GamePlayShipsManager.Instance.GetShipByInGameID(killerShipID);
            mShip.GetInterceptorWarplanesManager().KillWarplane(warplaneID, InAirWarplaneDamagedBy.ByInterceptors, killerShip);
        }
        catch
        {
            OnCrash("itcwdiebyi_crash");
        }
    }

    [PunRPC]
    private void DmgDon(int data)
    {
        try
        {
            // Low 8 bits name the ship credited with damage done; the rest is the damage this ship
            // took. The long mask keeps a damage large enough to set bit 31 positive after the
            // shift.
            int targetInGameID = data & 255;
            int damage = (int)((data & 4294967040L) >> 8);
            Ship target = GamePlayShipsManager.Instance.GetShipByInGameID(targetInGameID);
            target.GetShipGamePlayData().AddDamageDone(damage);
            mShip.GetShipGamePlayData().AddDamageTaken(damage);
        }
        catch
        {
            OnCrash("dmgdon_crash");
        }
    }

    [PunRPC]
    private void Die(short data, Vector3 worldHitPoint)
    {
        try
        {
            // Reason in bits 0-7, killer id in 8-15.
            ShipDieReason dieReason = (ShipDieReason)(data & 255);
            int killerInGameID = (data & 65280) >> 8;
            Ship killerShip = GamePlayShipsManager.Instance.GetShipByInGameID(killerInGameID);
            // The killer's kill list and this ship's killer are recorded before OnShipDie runs.
            killerShip.GetShipGamePlayData().AddKilledShip(mShip);
            mShip.GetShipGamePlayData().SetKiller(killerShip);
            mShip.OnShipDie(dieReason, worldHitPoint);
        }
        catch
        {
            OnCrash("die_crash");
        }

    }

    [PunRPC]
    private void AInf(short data)
    {
        try
        {
            // Reverses OnAddInfluency; this also runs on the sender because the RPC targets All.
            ShipInfluenceType influencyType = (ShipInfluenceType)(data & 255);
            int initiatorID = (data & 65280) >> 8;
            Ship initiatorShip = GamePlayShipsManager.Instance.GetShipByInGameID(initiatorID);
            mShip.GetInfluenceManger().AddInfluence(influencyType, initiatorShip);
        }
        catch
        {
            OnCrash("ainf_crash");
        }
    }

    [PunRPC]
    private void RInf(short id)
    {
        try
        {
            mShip.GetInfluenceManger().RemoveInfluence((ShipInfluenceType)id);
        }
        catch
        {
            OnCrash("rinf_crash");
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Get valid time to start.
    /// </summary>
    /// <param name="startTime">Given start time.</param>
    /// <returns>Valid start time.</returns>
    private int CheckStartTime(int startTime)
    {
        // Accepts the sender's start time only if it is in the past and at most sMaxPing ms old;
        // otherwise it estimates one from the local ping. Example: server time 10000 and start
        // 9800 return 9800; start 9400 is 600 old, so with a ping of 80 it returns 9920. A start
        // equal to or after server time also falls back.
        int serverTime = PhotonNetwork.ServerTimestamp;
        if (startTime < serverTime && serverTime - startTime <= sMaxPing)
        {
            return startTime;
        }
        return serverTime - PhotonNetwork.GetPing();
    }

    private void OnCrash(string message)
    {
        // Once the state is ForcedLeave, further crashes are neither reported nor trigger another
        // leave.
        if (GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.ForcedLeave)
        {
            return;
        }
        AnalyticsManager.Instance.SimpletEvent(message);
        GamePlaySceneController.Instance.ForcedLeaveGame();
    }

    private void OneParameterCrash(string message, string paramName, object param)
    {
        // Same guard and flow as OnCrash, but the analytics event carries one named parameter.
        if (GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.ForcedLeave)
        {
            return;
        }
        AnalyticsManager.Instance.OneParameterEvent(message, paramName, param);
        GamePlaySceneController.Instance.ForcedLeaveGame();
    }

    #endregion
}
