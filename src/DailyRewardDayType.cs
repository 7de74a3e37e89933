/// <summary>
/// Marks a daily reward day as Rewarded, AwaitingToClaim or Locked, valued 0 to 2.
/// </summary>
public enum DailyRewardDayType
{
	Rewarded,
	AwaitingToClaim,
	Locked
}
