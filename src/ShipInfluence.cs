/*
 * A timed effect on a ship, such as fire or flooding, reporting to its ShipInfluenceManager. The
 * constructor adds the type's configured duration, which starts the influence and notifies the
 * manager. Update counts the time down, fires an effect tick after each working-time interval
 * while active, and expires the influence when time runs out. AddTime can extend an influence or
 * restart an expired one.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class ShipInfluence : IShipInfluence
{
    #region Members

    private ShipInfluenceManager mManager;

    private Ship mInitiatorShip;

    private ObscuredFloat mTime;

    private ObscuredFloat mEffectTime;

    private ShipInfluenceType mInfluenceType = ShipInfluenceType.Nothing;

    private ObscuredBool isStarted = false;

    private ObscuredBool isExpired = false;
    #endregion

    #region Constructor
    public ShipInfluence(ShipInfluenceManager manager, ShipInfluenceType type)
    {
        mManager = manager;

        mInfluenceType = type;

        // The enum value indexes the settings arrays, so each type needs an entry in both arrays.
        AddTime(ShipInfluenceSettings.mInfluenceDuration[(int)type]);
    }
    #endregion

    #region Public Methods

    public void Update()
    {
        float deltaTime = Time.deltaTime;

        // The remaining time can end up to one frame's delta below zero.
        if (mTime > 0)
        {
            mTime -= deltaTime;
        }

        if (IsActiveInfluence())
        {
            mEffectTime += deltaTime;

            // For example, with a working time of 1 s a tick fires about once per second.
            // Resetting to 0 drops the leftover fraction.
            if (mEffectTime >= ShipInfluenceSettings.mInfluenceWorkingTime[(int)GetInfluenceType()])
            {
                OnEffectTime();

                mEffectTime = 0.0f;
            }
        }

        // Expire keeps being called on later frames, but its guard limits the manager notification
        // to once.
        if (mTime <= 0.0f)
        {
            Expire();
        }
    }

    public void Expire()
    {
        if (isExpired)
        {
            return;
        }

        OnExpired();

        isExpired = true;
        isStarted = false;
    }

    public void SetInitiatorShip(Ship ship)
    {
        mInitiatorShip = ship;
    }

    public Ship GetInitiatorShip()
    {
        return mInitiatorShip;
    }

    /// <summary>
    /// OnStarted fires only when the influence was not yet started or has been expired. The expired
    /// flag is cleared on every call.
    /// </summary>
    public void AddTime(float time)
    {
        mTime += time;

        if (mTime > 0.0f && isStarted == false)
        {
            isStarted = true;

            OnStarted();
        }

        isExpired = false;
    }

    #endregion

    #region Private Methods

    private void OnExpired()
    {
        mManager.OnInfluenceExpired(this);
    }

    private void OnEffectTime()
    {
        mManager.OnInfluenceEffectTime(this);
    }

    private void OnStarted()
    {
        mManager.OnInfluenceStarted(this);
    }

    #endregion

    #region Getters & Setters 

    /// <summary>
    /// True between the start and the expiry.
    /// </summary>
    public bool IsActiveInfluence()
    {
        return (bool)isStarted && !(bool)isExpired;
    }
    public ShipInfluenceType GetInfluenceType()
    {
        return mInfluenceType;
    }

    public string GetInfluenceName()
    {
        return string.Empty;
    }

    #endregion
}
