/*
 * Parents this object to the world camera at start, so it moves with the camera.
 */
using UnityEngine;

public class SnowCameraFollow : MonoBehaviour
{
    private void Start()
    {
        transform.SetParent(GamePlayGlobalData.Instance.GetWorldCamera().transform);
    }
}
