/// <summary>
/// Toggles reflections; Enabled is 0, so it is the default value.
/// </summary>
public enum Reflections
{
	Enabled,
	Disabled
}
