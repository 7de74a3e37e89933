/// <summary>
/// Lists the ports in order: Empty, Italy, London.
/// </summary>
public enum Port
{
	Empty,
	Italy,
	London
}
