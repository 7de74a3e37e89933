/*
 * Describes ship specifications. ShipSpecificationMethods maps each ShipSpecificationType to
 * localization keys, display units, icons, value scaling and a stored string. ShipSpecification
 * holds the per-level values of one specification. AsString and FromString form the round trip
 * used to save a specification as text. Values are ints, and Speed is shown divided by 10. The
 * level array is serialized by Unity and can be rebuilt with Clear, ClearAllButFirst and AddLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public static class ShipSpecificationMethods
{
	public static List<ShipSpecificationType> GetAllSpecifications()
	{
		List<ShipSpecificationType> list = new List<ShipSpecificationType>();
		// Lists every integer from 0 to InterceptorsCount, so it relies on the enum starting at 0,
		// running consecutively and ending with InterceptorsCount.
		for (int i = 0; i <= (int)ShipSpecificationType.InterceptorsCount; ++i)
		{
			list.Add((ShipSpecificationType)i);
		}
		return list;
	}

	public static bool LowerIsBetter(this ShipSpecificationType specification)
	{
		// Only Turn counts as improved when its value goes down.
		return specification == ShipSpecificationType.Turn;
	}

	public static string GetNameKey(this ShipSpecificationType specification)
	{
		switch (specification)
		{
			case ShipSpecificationType.HP:
				return "HP";
			case ShipSpecificationType.Speed:
				return "Speed";
			case ShipSpecificationType.Turn:
				return "Turn";
			case ShipSpecificationType.Radar:
				return "Radar";
			case ShipSpecificationType.CarrierWarplanesCount:
				return "Aircrafts";
			case ShipSpecificationType.InterceptorsCount:
				return "Interceptors";
		}
		CSLog.ThrowException("Unknown spec:" + specification);
		return null;
	}

	public static float GetValueMultiplier(this ShipSpecificationType specificationType)
	{
		switch (specificationType)
		{
			case ShipSpecificationType.Speed:
			{
				// Speed is stored in tenths, so a stored 235 stands for 23.5.
				return 0.1f;
			}

			case ShipSpecificationType.HP:
			case ShipSpecificationType.Turn:
			case ShipSpecificationType.Radar:
            case ShipSpecificationType.CarrierWarplanesCount:
            case ShipSpecificationType.InterceptorsCount:
            {
				return 1f;
			}
		}
		CSLog.ThrowException("Unknown spec:" + specificationType);
		return 0f;
	}

	public static string GetValueAsText(ShipSpecificationType specificationType, int value)
	{
		switch (specificationType)
		{
			case ShipSpecificationType.Speed:
			{
				// N1 gives one decimal place with the current culture's separators: 235 becomes
				// "23.5".
				return string.Format("{0,0:N1}", value / 10f);
			}

			case ShipSpecificationType.HP:
			case ShipSpecificationType.Turn:
			case ShipSpecificationType.Radar:
			case ShipSpecificationType.CarrierWarplanesCount:
			case ShipSpecificationType.InterceptorsCount:
			{
				// Every other type is shown as a whole number through StringUtils.
				return StringUtils.GetFormatedInt(value);
			}
		}
		CSLog.ThrowException("Unknown spec:" + specificationType);
		return null;
	}

	public static string GetTranslatedName(this ShipSpecificationType specification)
	{
		// Uses the same key as GetNameKey, so a new type needs a matching text entry.
		return LanguageManager.Instance.GetTextValue(GetNameKey(specification));
	}

	public static string GetMeasureUnits(this ShipSpecificationType specification)
	{
		switch(specification)
		{
			case ShipSpecificationType.HP:
            case ShipSpecificationType.CarrierWarplanesCount:
            case ShipSpecificationType.InterceptorsCount:
            {
				// These types are plain counts with no unit.
				return string.Empty;
			}
			case ShipSpecificationType.Speed:
			{
				return LanguageManager.Instance.GetTextValue("Knots");
			}
			case ShipSpecificationType.Turn:
			{
				return LanguageManager.Instance.GetTextValue("TimeMeasureUnit");
			}
			case ShipSpecificationType.Radar:
			{
				return LanguageManager.Instance.GetTextValue("RangeMeasureUnit");
			}
		}
		CSLog.ThrowException("Unknown spec:" + specification);
		return null;
	}

	/// <summary>
	/// These strings are stored in saved data, so changing one breaks reading back earlier saves
	/// through FromString.
	/// </summary>
	public static string AsString(this ShipSpecificationType specification)
	{
		switch (specification)
		{
			case ShipSpecificationType.HP:
			{
				return "ShipSpecificationTypeHP";
			}
			case ShipSpecificationType.Speed:
			{
				return "ShipSpecificationTypeSpeed";
			}
			case ShipSpecificationType.Turn:
			{
				return "ShipSpecificationTypeTurn";
			}
			case ShipSpecificationType.Radar:
			{
				return "ShipSpecificationTypeRadar";
			}
			case ShipSpecificationType.CarrierWarplanesCount:
			{
				return "ShipSpecificationTypeCarrierWarplanesCount";
			}
			case ShipSpecificationType.InterceptorsCount:
			{
				return "ShipSpecificationTypeInterceptorsCount";
			}
		}
		CSLog.ThrowException("Unknown specification:" + specification);
		return null;
	}

	public static ShipSpecificationType FromString(string s)
	{
		// Compares against AsString for each type in turn, so both must be changed together; a
		// string that matches none is reported, and HP is returned if reporting returns.
		if (s == ShipSpecificationType.HP.AsString())
		{
			return ShipSpecificationType.HP;
		}
		if (s == ShipSpecificationType.Speed.AsString())
		{
			return ShipSpecificationType.Speed;
		}
		if (s == ShipSpecificationType.Turn.AsString())
		{
			return ShipSpecificationType.Turn;
		}
		if (s == ShipSpecificationType.Radar.AsString())
		{
			return ShipSpecificationType.Radar;
		}
		if (s == ShipSpecificationType.CarrierWarplanesCount.AsString())
		{
			return ShipSpecificationType.CarrierWarplanesCount;
		}
		if (s == ShipSpecificationType.InterceptorsCount.AsString())
		{
			return ShipSpecificationType.InterceptorsCount;
		}
		CSLog.ThrowException("Unable to convert string to ShipSpecificationType:" + s);
		return ShipSpecificationType.HP;
	}

	public static Sprite GetIcon(this ShipSpecificationType specification)
	{
		switch(specification)
		{
			case ShipSpecificationType.HP:
			{
				return RuntimeSprites.Instance.GetSprite("ship2");
			}
			case ShipSpecificationType.Speed:
			{
				return RuntimeSprites.Instance.GetSprite("skrew");
			}
			case ShipSpecificationType.Turn:
			{
				return RuntimeSprites.Instance.GetSprite("turn");
			}
			case ShipSpecificationType.Radar:
			{
				return RuntimeSprites.Instance.GetSprite("radar");
			}
			case ShipSpecificationType.CarrierWarplanesCount:
			{
				return RuntimeSprites.Instance.GetSprite("carrierWarplanesCount");
			}
			case ShipSpecificationType.InterceptorsCount:
			{
				return RuntimeSprites.Instance.GetSprite("interceptorsCount");
			}
		}
		CSLog.ThrowException("Unknown spec:" + specification);
		return null;
	}
}

public class ShipSpecification : MonoBehaviour
{
	public int LevelsCount()
	{
		return mLevels.Length;
	}

	public ShipSpecificationLevel GetLevel(int level)
	{
		// Out-of-range levels are clamped, so -1 gives level 0 and 99 gives the last level; an
		// empty array has no valid index.
		level = Mathf.Clamp(level, 0, mLevels.Length - 1);
		return mLevels[level];
	}

	public int GetIncrementedValue(int currentLevel)
	{
		currentLevel = Mathf.Clamp(currentLevel, 0, mLevels.Length - 1);
		// Gain over level 0: with values 100, 120 and 150, level 2 gives 50.
		return mLevels[currentLevel].GetValue() - mLevels[0].GetValue();
	}

	public int GetDeltaToNextLevel(int currentLevel)
	{
		currentLevel = Mathf.Clamp(currentLevel, 0, mLevels.Length - 1);
		// Difference to the next level: with values 100, 120 and 150, level 0 gives 20. The next
		// index must exist, so the level must be below the last one.
		return mLevels[currentLevel + 1].GetValue() - mLevels[currentLevel].GetValue();
	}

	public int GetMaxLevelValue()
	{
		int maxLevelValue = 0;
		for (int i = 0; i < mLevels.Length; ++i)
		{
			// Seeded from the first element so that negative values work; an empty array yields 0.
			maxLevelValue = i == 0 ? mLevels[i].GetValue() : Mathf.Max(maxLevelValue, mLevels[i].GetValue());
		}
		return maxLevelValue;
	}

	public int GetMinLevelValue()
	{
		int minLevelValue = 0;
		for (int i = 0; i < mLevels.Length; ++i)
		{
			// Mirrors GetMaxLevelValue with Min, and an empty array also yields 0 here.
			minLevelValue = i == 0 ? mLevels[i].GetValue() : Mathf.Min(minLevelValue, mLevels[i].GetValue());
		}
		return minLevelValue;
	}

	public void Clear()
	{
		mLevels = new ShipSpecificationLevel[0];
	}

	public void ClearAllButFirst()
	{
		// Needs at least one level, since index 0 is read.
		ShipSpecificationLevel levelZero = mLevels[0];
		mLevels = new ShipSpecificationLevel[1];
		mLevels[0] = levelZero;
	}

	public void AddLevel(ShipSpecificationLevel level)
	{
		// Copies into an array one element longer and puts the new level last, replacing the old
		// array.
		ShipSpecificationLevel[] newSpecificationArray = new ShipSpecificationLevel[mLevels.Length + 1];
		for (int i = 0; i < mLevels.Length; ++i)
		{
			newSpecificationArray[i] = mLevels [i];
		}
		newSpecificationArray[newSpecificationArray.Length - 1] = level;
		mLevels = newSpecificationArray;
	}

	/// <summary>
	/// Ordered from level 0; the indexes match those taken by GetLevel and the level counts used by
	/// quests.
	/// </summary>
	[SerializeField]
	private ShipSpecificationLevel[] mLevels;
}
