/// <summary>
/// Selects which rigidbody values are serialized: velocity, angular velocity, or All.
/// </summary>
public enum OnSerializeRigidBody
{
	OnlyVelocity,
	OnlyAngularVelocity,
	All
}
