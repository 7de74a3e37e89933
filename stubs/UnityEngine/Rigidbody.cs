// Stands in for Unity's engine: UnityEngine.Rigidbody. Physics is not rebuilt: position and rotation are the transform's,
// and a non-kinematic body only moves by a crude step (gravity, drag, velocity, spin) that the frame loop calls.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public sealed class Rigidbody : Component
    {
        static readonly Vector3 sGravity = new Vector3(0f, -9.81f, 0f);

        public Vector3 velocity { get; set; }
        // Radians per second, as in Unity.
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
        public void AddRelativeForce(Vector3 force) { AddRelativeForce(force, ForceMode.Force); }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
        // No inertia tensor: torque acts as on a unit sphere of the body's mass.
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mode); }
        public void AddRelativeTorque(Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: return v * (Time.fixedDeltaTime / m);
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                case ForceMode.Impulse: return v / m;
                default: return v;
            }
        }

        // One step for every active non-kinematic body (UnityEngine.StandIn.Engine calls it once a frame).
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody b in FindObjectsOfType<Rigidbody>())
            {
                if (b.isKinematic) continue;
                Vector3 v = b.velocity;
                if (b.useGravity) v += sGravity * dt;
                v *= Mathf.Clamp01(1f - b.drag * dt);
                b.velocity = v;
                Vector3 w = b.angularVelocity * Mathf.Clamp01(1f - b.angularDrag * dt);
                b.angularVelocity = w;
                Transform t = b.transform;
                t.position += v * dt;
                float rad = w.magnitude * dt;
                if (rad > 0f) t.rotation = Quaternion.AngleAxis(rad * Mathf.Rad2Deg, w) * t.rotation;
            }
        }
    }

    // Nothing collides in the stand-in, so the engine makes none; a plain holder for the game's own calls.
    public class Collision
    {
        public Vector3 relativeVelocity { get; set; }
        public Collider collider { get; set; }
        public Rigidbody rigidbody { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : rigidbody != null ? rigidbody.transform : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : rigidbody != null ? rigidbody.gameObject : null; } }
    }
}
