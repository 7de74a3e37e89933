/*
 * Models one admiral skill. The length of the price array is its level count, and the current
 * level is stored in SavedData under a key built from the skill type (default 0), so all instances
 * of one type share progress.
 */
using UnityEngine;

public class AdmiralSkill
{

    private AdmiralSkillType mSkillType;
    private int[] mPrices;

    public AdmiralSkill(AdmiralSkillType skillType, int [] prices)
    {
        mSkillType = skillType;
        mPrices = prices;
    }

    public AdmiralSkillType SkillType()
    {
        return mSkillType;
    }

    public int LevelsCount()
    {
        return mPrices.Length;
    } 

    public int CurrentLevel()
    {
        return SavedData.Instance.GetInt(SaveKeys.GetAdmiralSkillCurrentLevelKey(mSkillType), 0);
    }

    public void IncreaseLevel()
    {
        SavedData.Instance.SetInt(SaveKeys.GetAdmiralSkillCurrentLevelKey(mSkillType), CurrentLevel() + 1);
    }

    public bool IsMaxed()
    {
        return CurrentLevel() >= LevelsCount();
    }

    public int GetPrice(int level)
    {
        return mPrices[level];
    }

    public int GetCurrentLevelPrice()
    {
        // Valid only while IsMaxed is false: with three prices, level 3 has no entry.
        return mPrices[CurrentLevel()];
    }
}
