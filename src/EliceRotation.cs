/*
 * Spins this transform around its local forward axis every frame, scaled by mSpeed.
 */
using UnityEngine;

public class EliceRotation : MonoBehaviour
{
    [SerializeField]
    private float mSpeed;
    private float mStartTimeOffset;

    private void Awake()
    {
        this.mStartTimeOffset = MyMath.GetRandomFloat();
    }

    private void Update()
    {
        // Each frame turns by (deltaTime + mStartTimeOffset) × 3.14 × mSpeed degrees, so the
        // random offset from Awake adds a fixed extra angle every frame.
        base.transform.Rotate(Vector3.forward, (Time.deltaTime + this.mStartTimeOffset) * 3.14f * this.mSpeed);
    }
}
