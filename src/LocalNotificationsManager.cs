/*
 * Provides a lazily created singleton that lasts across scenes. Game code asks it for local
 * notifications about ship upgrades, free gold, daily rewards and the gold card, passing the delay
 * in seconds. A private helper checks whether a delay ends in night hours.
 */
using System;
using UnityEngine;

public class LocalNotificationsManager : MonoBehaviour
{
    private static LocalNotificationsManager sInstance;

    public static LocalNotificationsManager Instance
    {
        get
        {
            // On first access this creates a GameObject, attaches the component and marks it
            // DontDestroyOnLoad, so later scenes reuse the same instance.
            if (sInstance == null)
            {
                GameObject gameObject = new GameObject(typeof(LocalNotificationsManager).Name);
                sInstance = gameObject.AddComponent<LocalNotificationsManager>();
                DontDestroyOnLoad(gameObject);
            }

            return sInstance;
        }
    }

    // Ships
    public void RegisterSpecificationLevelUpgradeNotification(string ship, ShipSpecificationType specificationType, int seconds)
    {
    }

    public void RemoveSpecificationLevelUpgradeNotification(string ship, ShipSpecificationType specificationType)
    {
    }

    public void RegisterWeaponClassOptionLevelUpgradeNotification(string ship, ShipWeaponType weaponType, int classIndex, string option, int seconds)
    {
    }

    public void RemoveWeaponClassOptionLevelUpgradeNotification(string ship, ShipWeaponType weaponType, int classIndex, string option)
    {
    }

    // Gold, new daily rewards or new 28-daily reward iteration
    public void RegisterFreeGoldAvailableNotification(int seconds)
    {
    }

    public void RegisterDailyRewardAvailableNotification(int seconds)
    {
    }

    public void RegisterGoldCardAvailableNotification(int seconds)
    {
    }

    private void RegisterNotification(int id, string title, string message, int seconds)
    {
    }

    /// <summary>
    /// Uses the device's local clock, not UnbiasedTime, and counts 23:00 through 08:59 as night.
    /// For example, 21:30 plus 7200 seconds gives 23:30, which returns true.
    /// </summary>
    private bool IsNight(int seconds)
    {
       DateTime endTime = DateTime.Now.AddSeconds(seconds);
       return (endTime.Hour >=23 || endTime.Hour < 9);
    }
}
