/// <summary>
/// GameData's place for the lifetime statistics. Each block (StatisticsSkill, StatisticsMainGuns
/// and the rest) loads and saves its own keys; nothing in the game reads them through this object.
/// </summary>
public class Statistics
{
}
