/*
 * Spawns a projectile-hit effect at a world position, with the same distance, visibility and
 * pooling steps as the bomb-hit manager but its own prefabs and pool. Done instances are reused
 * first. A random prefab is instantiated only when every pooled effect is still busy. Instance is
 * set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePlayProjectileHitFXManager : MonoBehaviour
{
    private static GamePlayProjectileHitFXManager sInstance;

    [SerializeField] private ProjectileHitFX[] mPrefabs;

    private List<ProjectileHitFX> mInstances = new List<ProjectileHitFX>();

    public static GamePlayProjectileHitFXManager Instance
    {
        get { return sInstance; }
    }

    private void Awake()
    {
        sInstance = this;
    }

    public void InstantiateExplosion(Vector3 pos)
    {
        float distScale = Vector3.Distance(pos, GamePlayGlobalData.Instance.GetWorldCameraPos());
        // At FOV 90, a hit 2500 units away counts as 3750 and is dropped; at FOV 60 the plain
        // distance is used.
        distScale *= GamePlayGlobalData.Instance.GetWorldCameraFOV() / 60f;
        if (distScale < 3000f)
        {
            Vector3 pointAtScreen = GamePlayGlobalData.Instance.GetWorldCamera().WorldToViewportPoint(pos);
            if (pointAtScreen.z > 0f && MyMath.IsInUnitRectangle(pointAtScreen))
            {
                // Stops at the first finished effect, and the return skips creating a new one.
                foreach (ProjectileHitFX fx in mInstances)
                {
                    if (fx.IsDone() == true)
                    {
                        fx.OnRespwaned(pos);
                        return;
                    }
                }
                int randomIndex = MyMath.GetRandomInt(0, mPrefabs.Length - 1);
                ProjectileHitFX instance = Instantiate(mPrefabs[randomIndex]);
                mInstances.Add(instance);
                instance.OnRespwaned(pos);
            }
        }
    }
}
