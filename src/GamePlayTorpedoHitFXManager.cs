/*
 * Spawns torpedo hit effects through a scene-wide instance that Awake sets, and only when the hit
 * point is close enough and inside the camera view. Effect objects are kept in a list and reused
 * once finished. A new copy of a randomly chosen prefab is made only when every existing one is
 * still playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayTorpedoHitFXManager : MonoBehaviour
{
    // TorpedoHitFX

    static GamePlayTorpedoHitFXManager sInstance;

    [SerializeField]
    TorpedoHitFX[] mPrefabs;

    List<TorpedoHitFX> mInstances = new List<TorpedoHitFX>();


    public static GamePlayTorpedoHitFXManager Instance
    {
        get
        {
            return sInstance;
        }
    }


    void Awake()
    {
        sInstance = this;
    }


    public void InstantiateExplosion(Vector3 pos)
    {
        float distance = (Vector3.Distance(pos, GamePlayGlobalData.Instance.GetWorldCameraPos()));
        // Scales distance by FOV relative to 60. At FOV 30, a hit 40000 away counts as 20000 and
        // passes the cutoff; at FOV 120 it counts as 80000 and is skipped.
        distance *= GamePlayGlobalData.Instance.GetWorldCameraFOV() / 60f;

        if (distance < 30000f)
        {
            Vector3 viewPortPos = GamePlayGlobalData.Instance.GetWorldCamera().WorldToViewportPoint(pos);

            // Positive z means the point is in front of the camera. The rectangle test then keeps
            // only points within the viewport.
            if (viewPortPos.z > 0 && MyMath.IsInUnitRectangle(viewPortPos))
            {
                // The first finished effect is restarted at the new position. The list only grows,
                // so it ends at the peak number of effects playing at once.
                for (int i = 0; i < mInstances.Count; i++)
                {
                    if (mInstances[i].IsDone())
                    {
                        mInstances[i].OnRespwaned(pos);
                        return;
                    }
                }

                int prefabIndex = MyMath.GetRandomInt(0, mPrefabs.Length - 1);
                TorpedoHitFX torpedoHitFX = (TorpedoHitFX)Instantiate(mPrefabs[prefabIndex]);
                mInstances.Add(torpedoHitFX);

                torpedoHitFX.OnRespwaned(pos);
            }
        }
    }

}
