/// <summary>
/// Orders three water quality levels: Low 0, Medium 1 and Max 2.
/// </summary>
public enum WaterQuality
{
	Low,
	Medium,
	Max
}
