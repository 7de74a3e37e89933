/*
 * Lists the four admiral skill kinds and gives two helpers. GetAllSkills counts integer values
 * from 0 up to IncreaseItemDrop, and AsString maps each kind to a fixed name that SaveKeys builds
 * on.
 */
using System.Collections.Generic;
using UnityEngine;

public enum AdmiralSkillType
{
    // NOTE: Don't forget to update AdmiralSkillTypeMethods.GetAllSkills()
    IncreaseDollarReward = 0,
    IncreasePointReward,
    DecreaseUpgradeCost,
    IncreaseItemDrop
}

public static class AdmiralSkillTypeMethods
{
    public static List<AdmiralSkillType> GetAllSkills()
    {
        List<AdmiralSkillType> skills = new List<AdmiralSkillType>();
        // The loop assumes the values are contiguous from 0 with IncreaseItemDrop last, and yields
        // 4 entries. A member placed after IncreaseItemDrop is left out unless this bound changes.
        for (int i = 0; i <= (int)AdmiralSkillType.IncreaseItemDrop; i++)
            skills.Add((AdmiralSkillType)i);

        return skills;
    }

    public static string AsString(this AdmiralSkillType skillType)
    {
        switch (skillType)
        {
            case AdmiralSkillType.IncreaseDollarReward:
                return "AdmiralSkillIncreaseDollarReward";
            case AdmiralSkillType.IncreasePointReward:
                return "AdmiralSkillIncreasePointReward";
            case AdmiralSkillType.DecreaseUpgradeCost:
                return "AdmiralSkillDecreaseUpgradeCost";
            case AdmiralSkillType.IncreaseItemDrop:
                return "AdmiralSkillIncreaseItemDrop";

            default:
                // The null after this is what the method yields if ThrowException returns instead
                // of throwing.
                CSLog.ThrowException("Unknown admiral skill type:" + skillType);
                return null;
        }
    }
}
