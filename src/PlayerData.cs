/*
 * Keeps the player's name, rank and level in SavedData, and reads the name through SocialBridge
 * when a social account is connected. Rank is stored as two running totals, earned and spent, and
 * every read derives the current rank and level from them.
 */
using UnityEngine;

public class PlayerData
{
	public PlayerData()
	{ 
	}

	public string PlayerName()
	{
		string key = SaveKeys.GetPlayerNameKey();
		
		// The random name is stored once, even while connected, so it stays the same for later
		// offline reads.
		if (!SavedData.Instance.HasKey(key))
			SavedData.Instance.SetString (key, GenerateRandomName());
		
		return SocialBridge.Instance.IsConnected() ? SocialBridge.Instance.GetPlayerName() : SavedData.Instance.GetString(key, string.Empty);
	}

    public void EarnRank(int amount)
    {
        string keyEarned = SaveKeys.GetRankEarnedKey();
        SavedData.Instance.SetInt(keyEarned, SavedData.Instance.GetInt(keyEarned, 0) + amount);

        if (SocialBridge.Instance.IsConnected())
            SocialBridge.Instance.SubmitLeaderboardScore(LeaderboardType.ByRank, SavedData.Instance.GetInt(keyEarned, 0));
    }

    public void SpendRank(int amount)
    {
        string keySpent = SaveKeys.GetRankSpentKey();
        SavedData.Instance.SetInt(keySpent, SavedData.Instance.GetInt(keySpent, 0) + amount);
    }

    public int Rank()
    {
        string keyEarned = SaveKeys.GetRankEarnedKey();
        string keySpent = SaveKeys.GetRankSpentKey();

        return SavedData.Instance.GetInt(keyEarned, 0) - SavedData.Instance.GetInt(keySpent, 0);
    }


    public int GetLevelRank(int level)
    {
        if (level == 1)
            return 0;
        else
        {
            level--;
            // Simplifies to 50*(level-1)^2 + 1: level 2 needs 51 and level 3 needs 201.
            return ((level + 50 * level * level) - level + 1);
        }
    }

    public int CurrentLevel()
    {
        int rank = Rank();
        int level = 1;
        while (true)
        {
            int requirement = GetLevelRank(level);
            // Returns the last level whose requirement fits: rank 51 passes level 2 (51) and stops
            // at level 3 (201), giving 2, while a negative rank fails level 1 and gives 0.
            if (requirement > rank)
                return level - 1;

            level++;
        }
    }

    private string GenerateRandomName()
    {
        // this generates a name like "Player_AsjHk48dd";
        string s = SmartLocalization.LanguageManager.Instance.GetTextValue("Player") + "_";
        for (int i = 0; i < 7; ++i)
        {
            int rr = MyMath.GetRandomInt(0, 2);
            if (rr == 0)
                s = s + (char)MyMath.GetRandomInt('A', 'Z');
            else if (rr == 1)
                s = s + (char)MyMath.GetRandomInt('a', 'z');
            else
                s = s + (char)MyMath.GetRandomInt('0', '9');
        }

        return s;
    }
}
