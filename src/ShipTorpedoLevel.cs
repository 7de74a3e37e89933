/*
 * Serializable stats for one torpedo level (damage, speed, rounds, reload time and price), with
 * the four numbers kept as ObscuredInt fields that convert to and from int in the getters and
 * setters. InitFromOther copies the four numeric stats but leaves the price as it was, and
 * SetMaxFromTwo and SetMinFromTwo merge another level stat by stat.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class ShipTorpedoLevel {
    [SerializeField]
    private ObscuredInt mObscuredDamage;
    [SerializeField]
    private ObscuredInt mObscuredSpeed;
    [SerializeField]
    private ObscuredInt mObscuredRounds;
    [SerializeField]
    private ObscuredInt mObscuredReloadTime;
    [SerializeField]
    private Price mPrice;

    public void SetDamage(int value) {
        mObscuredDamage = value;
    }
    public int GetDamage() {
        return mObscuredDamage;
    }

    public void SetSpeed(int value) {
        mObscuredSpeed = value;
    }
    public int GetSpeed() {
        return mObscuredSpeed;
    }

    public void SetRounds(int value) {
        mObscuredRounds = value;
    }
    public int GetRounds() {
        return mObscuredRounds;
    }

    public void SetReloadTime(int value) {
        mObscuredReloadTime = value;
    }
    public int GetReloadTime() {
        return mObscuredReloadTime;
    }

    public void SetPrice(Price price) {
        mPrice = price;
    }
    public Price GetPrice() {
        return mPrice;
    }

    public void InitFromOther(ShipTorpedoLevel other) {
        mObscuredDamage = other.mObscuredDamage;
        mObscuredSpeed = other.mObscuredSpeed;
        mObscuredRounds = other.mObscuredRounds;
        mObscuredReloadTime = other.mObscuredReloadTime;
    }

    /// <summary>
    /// Each stat is merged on its own, so the result can mix both levels: damage 100, speed 40 with
    /// damage 80, speed 50 gives damage 100, speed 50. Applied over several levels in turn, it
    /// leaves the per-stat maximum.
    /// </summary>
    public void SetMaxFromTwo(ShipTorpedoLevel other) {
        mObscuredDamage = Mathf.Max(mObscuredDamage, other.mObscuredDamage);
        mObscuredSpeed = Mathf.Max(mObscuredSpeed, other.mObscuredSpeed);
        mObscuredRounds = Mathf.Max(mObscuredRounds, other.mObscuredRounds);
        mObscuredReloadTime = Mathf.Max(mObscuredReloadTime, other.mObscuredReloadTime);
    }

    /// <summary>
    /// Same per-stat merge keeping the smaller value; the example above gives damage 80, speed 40.
    /// Price is not touched.
    /// </summary>
    public void SetMinFromTwo(ShipTorpedoLevel other) {
        mObscuredDamage = Mathf.Min(mObscuredDamage, other.mObscuredDamage);
        mObscuredSpeed = Mathf.Min(mObscuredSpeed, other.mObscuredSpeed);
        mObscuredRounds = Mathf.Min(mObscuredRounds, other.mObscuredRounds);
        mObscuredReloadTime = Mathf.Min(mObscuredReloadTime, other.mObscuredReloadTime);
    }
}
