/*
 * The constructor builds one AdmiralSkill for each skill type, each with the same nine values from
 * 10 to 90, and GetSkill looks them up by type.
 */
using System.Collections.Generic;

public class AdmiralSkills
{
    private Dictionary<AdmiralSkillType, AdmiralSkill> mSkills = new Dictionary<AdmiralSkillType, AdmiralSkill>();

    public AdmiralSkills()
    {
        AdmiralSkill[] skillsArray = new AdmiralSkill[]
        {
            new AdmiralSkill( AdmiralSkillType.IncreaseDollarReward, new int[]{ 10, 20, 30, 40, 50, 60, 70, 80, 90 } ),
            new AdmiralSkill( AdmiralSkillType.IncreasePointReward, new int[]{ 10, 20, 30, 40, 50, 60, 70, 80, 90 } ),
            new AdmiralSkill( AdmiralSkillType.DecreaseUpgradeCost, new int[]{ 10, 20, 30, 40, 50, 60, 70, 80, 90 } ),
            new AdmiralSkill( AdmiralSkillType.IncreaseItemDrop, new int[]{ 10, 20, 30, 40, 50, 60, 70, 80, 90 } ),
        };

        foreach (AdmiralSkill skill in skillsArray)
        {
            // Entries are keyed by the skill's own SkillType(), so a repeated type in the array
            // replaces the earlier entry.
            mSkills[skill.SkillType()] = skill;
        }
    }

    public AdmiralSkill GetSkill(AdmiralSkillType skillType)
    {
        // A type that was not registered above throws KeyNotFoundException.
        return mSkills[skillType];
    }
}
