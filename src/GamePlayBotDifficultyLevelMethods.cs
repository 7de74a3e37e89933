public static class GamePlayBotDifficultyLevelMethods
{
    /// <summary>
    /// Where a bot of this level sits between the weakest and the strongest ship setup: Dumb 0,
    /// Beginner 1/3, Experienced 2/3, Pro 1.
    /// </summary>
    public static float GetAsRatio(this GamePlayBotDifficultyLevel level)
    {
        switch (level)
        {
            case GamePlayBotDifficultyLevel.Dumb:           return 0f;
            case GamePlayBotDifficultyLevel.Beginner:       return 1f / 3f;
            case GamePlayBotDifficultyLevel.Experienced:    return 2f / 3f;
            case GamePlayBotDifficultyLevel.Pro:            return 1f;
            default:
                CSLog.ThrowException("Unknown bot level:" + (int)level);
                return 0f;
        }
    }
}
