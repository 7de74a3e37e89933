/// <summary>
/// GameData's place for the quests. Each quest type (QuestTypeBase and its subclasses) keeps its
/// own state under its own keys; nothing in the game reads them through this object.
/// </summary>
public class Quests
{
}
