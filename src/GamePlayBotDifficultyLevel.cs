/// <summary>
/// Orders four bot difficulty levels, from Dumb at 0 to Pro at 3.
/// </summary>
public enum GamePlayBotDifficultyLevel
{
	Dumb,
	Beginner,
	Experienced,
	Pro
}
