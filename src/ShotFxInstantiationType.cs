/// <summary>
/// Chooses how shot effects are spawned: Instantiate 0 or Pool 1.
/// </summary>
public enum ShotFxInstantiationType
{
	Instantiate,
	Pool
}
