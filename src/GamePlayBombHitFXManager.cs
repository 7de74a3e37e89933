/*
 * Spawns a bomb-hit effect at a world position only when the hit is near enough and inside the
 * camera view. InstantiateExplosion reuses the first pooled instance whose IsDone is true, and
 * only when none is done does it instantiate a randomly chosen prefab and add it to the pool. The
 * static Instance is set in Awake, so callers must run after that.
 */
using System.Collections.Generic;
using UnityEngine;


public class GamePlayBombHitFXManager : MonoBehaviour
{
    private static GamePlayBombHitFXManager sInstance;

    [SerializeField] private BombHitFX[] mPrefabs;

    private List<BombHitFX> mInstances = new List<BombHitFX>();

    public static GamePlayBombHitFXManager Instance
    {
        get { return sInstance; }
    }

    private void Awake()
    {
        sInstance = this;
    }

    public void InstantiateExplosion(Vector3 pos)
    {
        // The distance is weighted by field of view over 60, so at FOV 30 a hit 4000 units away
        // counts as 2000 and passes the 3000 limit, while a wider view culls sooner.
        float distScale = Vector3.Distance(pos, GamePlayGlobalData.Instance.GetWorldCameraPos());
        distScale *= GamePlayGlobalData.Instance.GetWorldCameraFOV() / 60f;
        if (distScale < 3000f)
        {
            Vector3 pointAtScreen = GamePlayGlobalData.Instance.GetWorldCamera().WorldToViewportPoint(pos);
            // A z above zero keeps points in front of the camera; hits behind it or failing the
            // viewport rectangle check spawn nothing.
            if (pointAtScreen.z > 0f && MyMath.IsInUnitRectangle(pointAtScreen))
            {
                foreach (BombHitFX fx in mInstances)
                {
                    if (fx.IsDone() == true)
                    {
                        fx.OnRespwaned(pos);
                        return;
                    }
                }
                // The pool only grows, one instance per call in which every existing effect is
                // still playing.
                int randomIndex = MyMath.GetRandomInt(0, mPrefabs.Length - 1);
                BombHitFX instance = Instantiate(mPrefabs[randomIndex]);
                mInstances.Add(instance);
                instance.OnRespwaned(pos);
            }
        }
    }
}
