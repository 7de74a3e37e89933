// Stands in for ProFlare's lens-flare batch component (ProFlareBatch): the renderer is not rebuilt, so it only
// holds its camera.
using UnityEngine;

public class ProFlareBatch : MonoBehaviour
{
    public Camera GameCamera;
}
