using UnityEngine;

/// <summary>
/// Moves the ship on the water each frame: forward speed follows the accelerating power, the
/// rudder follows the turning power, and the heading turns with the rudder and the speed. Hits
/// and explosions rock the hull; after death the ship lists, stops and sinks.
/// Speeds are in world units per second: a knot is 0.514444 m/s, and one m/s is 1.3 units (the
/// speed indicator divides by 1.3 to show knots).
/// </summary>
public class ShipPhysics : MonoBehaviour
{
    private const float sKnotToUnitsPerSecond = 0.514444f * 1.3f;
    // Seconds to go from stop to full speed.
    private const float sAccelerationTime = 10f;
    private const float sTurnHeel = 3f;
    private const float sDeathRoll = 15f;
    private const float sDeathPitch = 6f;
    private const float sRockSpring = 2f;
    private const float sRockDamping = 1.5f;
    private const float sSinkAcceleration = 0.5f;
    private const float sMaxSinkSpeed = 8f;

    [SerializeField]
    private float mBuoyancyY;

    private bool mIsGamePlay;
    private float mMaxSpeed;
    private float mTurnRate;
    private float mRudderTime;
    private float mAcceleratingPower;
    private float mTurningPower;
    private float mAcceleratingBoost = 1f;
    private float mRudder;
    private Vector3 mCurrentSpeed;
    private float mRoll;
    private float mRollVelocity;
    private float mPitch;
    private float mPitchVelocity;
    private float mTargetDeathRoll;
    private bool mIsDead;
    private float mSinkSpeed;
    private bool mStopped;

    void Awake()
    {
        // The ship is moved here, not by the physics engine: its body only follows.
        Rigidbody body = GetComponent<Rigidbody>();
        if (body)
        {
            body.isKinematic = true;
            body.useGravity = false;
        }
    }

    void Start()
    {
        // Ships shown in the menus stay where they are placed.
        mIsGamePlay = MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE;
    }

    /// <summary>
    /// Speed specification in tenths of a knot, e.g. 300 is 30 knots.
    /// </summary>
    public void SetSpeedSpecification(int speed)
    {
        mMaxSpeed = speed * 0.1f * sKnotToUnitsPerSecond;
    }

    /// <summary>
    /// Turn specifications in seconds (lower is better): the upgraded value is the time of a full
    /// circle at full speed, and the level-0 value over ten is the time the rudder takes from
    /// amidships to hard over.
    /// </summary>
    public void SetTurnSpecification(int baseTurn, int upgradedTurn)
    {
        mTurnRate = 360f / Mathf.Max(1, upgradedTurn);
        mRudderTime = Mathf.Max(1, baseTurn) * 0.1f;
    }

    /// <summary>
    /// -1..1: the share of the maximum speed the engines drive toward; negative goes astern.
    /// </summary>
    public void SetAcceleratingPower(float power)
    {
        if (mIsDead)
        {
            return;
        }
        mAcceleratingPower = power;
    }

    /// <summary>
    /// 1 turns to port (heading decreases), -1 to starboard, 0 keeps the course.
    /// </summary>
    public void SetTurningPower(float direction)
    {
        if (mIsDead)
        {
            return;
        }
        mTurningPower = direction;
    }

    public void SetAcceleratingBoost(float boost)
    {
        mAcceleratingBoost = boost;
    }

    /// <summary>
    /// Velocity in the ship's own axes: z forward, x sideways drift while turning.
    /// </summary>
    public Vector3 GetCurrentSpeed()
    {
        return mCurrentSpeed;
    }

    public float GetShipMaxSpeed()
    {
        return mMaxSpeed;
    }

    public float GetBuoyancyY()
    {
        return mBuoyancyY;
    }

    public void Stop()
    {
        mStopped = true;
        mCurrentSpeed = Vector3.zero;
    }

    public void OnTorpedoHit(Vector3 worldHitPoint)
    {
        Rock(worldHitPoint, 6f);
    }

    public void OnBombHit(Vector3 worldHitPoint)
    {
        Rock(worldHitPoint, 2f);
    }

    public void OnShipExplosion(Vector3 pos, float scale)
    {
        Rock(pos, 3f * scale);
    }

    /// <summary>
    /// The engines stop and the ship lists toward the side that took the last hit, then sinks.
    /// </summary>
    public void OnShipDie(Vector3 worldHitPoint)
    {
        mIsDead = true;
        mAcceleratingPower = 0f;
        mTurningPower = 0f;
        mTargetDeathRoll = SideOf(worldHitPoint) > 0f ? -sDeathRoll : sDeathRoll;
    }

    void Update()
    {
        if (!mIsGamePlay || mStopped)
        {
            return;
        }
        float deltaTime = Time.deltaTime;

        // Forward speed moves toward the wanted speed at a fixed rate.
        float targetSpeed = mAcceleratingPower * mAcceleratingBoost * mMaxSpeed;
        float maxChange = mMaxSpeed / sAccelerationTime * deltaTime;
        mCurrentSpeed.z += Mathf.Clamp(targetSpeed - mCurrentSpeed.z, -maxChange, maxChange);

        float rudderChange = deltaTime / mRudderTime;
        mRudder += Mathf.Clamp(mTurningPower - mRudder, -rudderChange, rudderChange);

        // The rudder bites with the water flow: no turn when stopped, reversed when going astern.
        float speedRatio = mMaxSpeed > 0f ? Mathf.Clamp(mCurrentSpeed.z / mMaxSpeed, -1f, 1f) : 0f;
        float yawDelta = -mRudder * mTurnRate * speedRatio * deltaTime;
        mCurrentSpeed.x = -mRudder * mCurrentSpeed.z * 0.1f;

        // Rocking: a damped spring toward the turning heel, or toward the list after death.
        float targetRoll = mIsDead ? mTargetDeathRoll : mRudder * speedRatio * sTurnHeel;
        float targetPitch = mIsDead ? sDeathPitch : 0f;
        mRollVelocity += ((targetRoll - mRoll) * sRockSpring - mRollVelocity * sRockDamping) * deltaTime;
        mRoll += mRollVelocity * deltaTime;
        mPitchVelocity += ((targetPitch - mPitch) * sRockSpring - mPitchVelocity * sRockDamping) * deltaTime;
        mPitch += mPitchVelocity * deltaTime;

        Transform shipTransform = transform;
        float yaw = shipTransform.eulerAngles.y + yawDelta;
        Quaternion heading = Quaternion.Euler(0f, yaw, 0f);
        Vector3 position = shipTransform.position;
        position += heading * new Vector3(mCurrentSpeed.x, 0f, mCurrentSpeed.z) * deltaTime;
        if (mIsDead)
        {
            mSinkSpeed = Mathf.Min(mSinkSpeed + sSinkAcceleration * deltaTime, sMaxSinkSpeed);
            position.y -= mSinkSpeed * deltaTime;
        }
        shipTransform.position = position;
        shipTransform.rotation = Quaternion.Euler(mPitch, yaw, mRoll);
    }

    /// <summary>
    /// Rolls the hull away from the side that was hit, by an impulse in degrees per second.
    /// </summary>
    private void Rock(Vector3 worldPoint, float impulse)
    {
        mRollVelocity += SideOf(worldPoint) > 0f ? impulse : -impulse;
    }

    /// <summary>
    /// Positive for a point on the starboard side, negative for port.
    /// </summary>
    private float SideOf(Vector3 worldPoint)
    {
        return Vector3.Dot(worldPoint - transform.position, transform.right);
    }
}
