/*
 * Places a tube object at its launcher's position, turned to the given yaw and scaled uniformly.
 * It then clears leftover motion and gives it a small pitch spin and a forward push.
 */
using UnityEngine;


public class TorpedoTubeInstance : MonoBehaviour
{
    [SerializeField]
    Rigidbody mRigidbody;

    public MeshRenderer mMeshRenderer;


    [HideInInspector]
    public Ship mOwnerShip;

    [HideInInspector]
    public TorpedoInstance mLauncher;

    [HideInInspector]
    public float mAngle;





    public void Init(Ship owner, TorpedoInstance launcher, float angle, float scale)
    {
        mOwnerShip = owner;
        mLauncher = launcher;
        mAngle = angle;
        
        transform.position = mLauncher.transform.position;
        transform.rotation = Quaternion.Euler(0, angle, 0);
        transform.localScale = Vector3.one * scale;

        // Velocities are zeroed before the impulses so a reused object starts from rest rather
        // than adding to its old motion.
        mRigidbody.velocity = Vector3.zero;
        mRigidbody.angularVelocity = Vector3.zero;
        mRigidbody.AddRelativeTorque(Vector3.right * 0.2f, ForceMode.Impulse);
        mRigidbody.AddRelativeForce(Vector3.forward * 40f, ForceMode.Impulse);
    }
}
