/// <summary>
/// Orders three graphics levels: Low 0, Medium 1 and Max 2.
/// </summary>
public enum GraphicsLevel
{
	Low,
	Medium,
	Max
}
