/// <summary>
/// Toggles post processing; Enabled is 0, so it is the default value.
/// </summary>
public enum PostProcessing
{
	Enabled,
	Disabled
}
