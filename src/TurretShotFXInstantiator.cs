/*
 * Spawns a shot effect when its turret fires, but only when the world camera is within a
 * zoom-adjusted 5000 and the shot position is in front of the camera and passes the viewport
 * check. A finished effect instance is reused when one exists; otherwise a random prefab from
 * mTurretShotsFXs is used. In Pool mode the instances are created, kept in mInstances and
 * respawned here. In the other mode FXPoolManager spawns them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TurretShotFXInstantiator : MonoBehaviour
{
    [SerializeField]
    private ShotFxInstantiationType mInstantiateType;
    [SerializeField]
    private TurretShotFXController[] mTurretShotsFXs;
    [NonSerialized]
    private List<TurretShotFXController> mInstances;

    public TurretShotFXInstantiator()
    {
        this.mInstances = new List<TurretShotFXController>();
    }

    public void OnShot()
    {
        Vector3 position = base.transform.position;
        float cameraDistance = Vector3.Distance(position, GamePlayGlobalData.Instance.GetWorldCameraPos());
        // Dividing by 60 makes a narrower field of view count as nearer.
        cameraDistance *= GamePlayGlobalData.Instance.GetWorldCameraFOV() / 60f;
        if (cameraDistance < 5000f)
        {
            Vector3 viewportPoint = GamePlayGlobalData.Instance.GetWorldCamera().WorldToViewportPoint(position);
            // A positive viewport z means the point is in front of the camera.
            bool inFrontOfCamera = viewportPoint.z > 0f;
            if (inFrontOfCamera && MyMath.IsInUnitRectangle(viewportPoint))
            {
                foreach (TurretShotFXController controller in this.mInstances)
                {
                    // The first finished instance is reused and the method returns, so at most one
                    // effect starts per shot.
                    if (controller.IsDone())
                    {
                        if (this.mInstantiateType == ShotFxInstantiationType.Pool)
                        {
                            controller.OnRespwaned(position, base.transform.rotation, base.transform.localScale);
                        }
                        else
                        {
                            FXPoolManager.Instance.SpawnEffect(controller, position, base.transform.rotation, base.transform.localScale);
                        }
                        return;
                    }
                }
                // Reached only when no stored instance is finished, so in Pool mode the list grows
                // by one.
                int index = MyMath.GetRandomInt(0, this.mTurretShotsFXs.Length - 1);
                if (this.mInstantiateType == ShotFxInstantiationType.Pool)
                {
                    TurretShotFXController newInstance = UnityEngine.Object.Instantiate<TurretShotFXController>(this.mTurretShotsFXs[index]);
                    this.mInstances.Add(newInstance);
                    newInstance.OnRespwaned(position, base.transform.rotation, base.transform.localScale);
                }
                else
                {
                    FXPoolManager.Instance.SpawnEffect(this.mTurretShotsFXs[index], position, base.transform.rotation, base.transform.localScale);
                }
            }
        }
    }

    /// <summary>
    /// Throws when no prefabs are assigned, since OnShot needs at least one to pick from.
    /// </summary>
    public void Test(string turretName)
    {
        if (this.mTurretShotsFXs.Length == 0)
        {
            CSLog.ThrowException("Zero fx: " + turretName);
        }
    }
}
