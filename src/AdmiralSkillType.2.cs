/// <summary>
/// Lists four admiral skill kinds, valued 0 to 3 in declared order.
/// </summary>
public enum AdmiralSkillType
{
	IncreaseDollarReward,
	IncreasePointReward,
	DecreaseUpgradeCost,
	IncreaseItemDrop
}
