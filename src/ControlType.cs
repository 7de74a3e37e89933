/// <summary>
/// Chooses between two control schemes: Accelerometer 0 and Swipe 1.
/// </summary>
public enum ControlType
{
	Accelerometer,
	Swipe
}
