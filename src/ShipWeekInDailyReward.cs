/// <summary>
/// NotDailyRewardPrize is 0, so Week1 through Week4 take the values 1 to 4.
/// </summary>
public enum ShipWeekInDailyReward
{
	NotDailyRewardPrize,
	Week1,
	Week2,
	Week3,
	Week4
}
