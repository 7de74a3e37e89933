using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazy singleton loaded from the Resources prefab named RuntimeData and kept across scene loads,
/// like RuntimeSprites. It hands out the strings of its RuntimeDataEntity list by index, exactly
/// as stored.
/// </summary>
public class RuntimeData : MonoBehaviour
{
    private static RuntimeData sInstance;
    public static RuntimeData Instance
    {
        get
        {
            // Resources.Load returns null if the prefab is missing, and Instantiate then throws.
            if (sInstance == null)
            {
                RuntimeData prefab = Resources.Load<RuntimeData>("RuntimeData");
                sInstance = Instantiate(prefab);
                sInstance.name = prefab.name;
                DontDestroyOnLoad(sInstance.gameObject);
            }

            return sInstance;
        }
    }

    [SerializeField] List<RuntimeDataEntity> mEntities;

    public string GetData(int index)
    {
        if (mEntities != null && index >= 0 && index < mEntities.Count && mEntities[index])
        {
            return mEntities[index].data;
        }
        // A missing entry is reported through CSLog; null is returned if that call comes back.
        CSLog.ThrowException("Runtime data not found:" + index);
        return null;
    }
}
