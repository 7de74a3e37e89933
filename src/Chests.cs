using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chests the market sells. It is created from the "Chests" prefab in Resources on first
/// access.
/// </summary>
public class Chests : MonoBehaviour
{
    /// <summary>
    /// Chest bonus points that open the bonus chest (the full chest bonus slider).
    /// </summary>
    public static readonly int sMaxBonus = 2500;

    private static Chests sInstance;

    [SerializeField] private List<ChestReference> mChests = new List<ChestReference>();

    public static Chests Instance
    {
        get
        {
            if (sInstance == null)
            {
                Chests prefab = Resources.Load<Chests>("Chests");
                sInstance = Instantiate<Chests>(prefab);
                sInstance.name = prefab.name;
                DontDestroyOnLoad(sInstance.gameObject);
            }
            return sInstance;
        }
    }

    public ChestReference GetChestReference(string chestName)
    {
        ChestReference chest = mChests.Find(c => c.GetName() == chestName);
        if (chest == null)
        {
            CSLog.ThrowException("Unknown chest:" + chestName);
        }
        return chest;
    }
}
