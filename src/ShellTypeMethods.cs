/*
 * Static data for shell types: a list of every type, an identifier string, localization keys for
 * name and description, and a starting count. Each lookup reports an unhandled value through
 * CSLog.ThrowException and then returns null or 0.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ShellTypeMethods
{
	public static List<ShellType> GetAllShellTypes()
	{
		List<ShellType> list = new List<ShellType>();

		// Relies on the members from ArmorPiercing to HiExplosive being consecutive integers.
		for (var i = (int)ShellType.ArmorPiercing; i <= (int)ShellType.HiExplosive; ++i)
		{
			list.Add((ShellType)i);
		}
		return list;
	}

	public static string AsString(this ShellType shellType)
	{
		switch (shellType)
		{
			case ShellType.ArmorPiercing:
			{
				return "ShellTypeArmorPiercing";
			}

			case ShellType.HiExplosive:
			{
				return "ShellTypeHiExplosive";
			}
		}
		CSLog.ThrowException("Unknown shell type:" + shellType);
		return null;
	}

	/// <summary>
	/// These are text keys, not display text; look them up through the language manager.
	/// </summary>
	public static string GetNameKey(this ShellType shellType)
	{
		switch (shellType)
		{
			case ShellType.ArmorPiercing:
			{
				return "ArmorPiercingShells";
			}

			case ShellType.HiExplosive:
			{
				return "HiExplosiveShells";
			}
		}
		CSLog.ThrowException("Unknown shell type:" + shellType);
		return null;
	}

	public static string GetDescriptionKey(this ShellType shellType)
	{
		switch (shellType)
		{
			case ShellType.ArmorPiercing:
			{
				return "ArmorPiercingShellsDescription";
			}

			case ShellType.HiExplosive:
			{
				return "HiExplosiveShellsDescription";
			}
		}
		CSLog.ThrowException("Unknown shell type:" + shellType);
		return null;
	}

	/// <summary>
	/// Armor-piercing shells start at 1500 and high-explosive shells at 500.
	/// </summary>
	public static int GetDefaultCount(this ShellType shellType)
	{
		switch (shellType)
		{
			case ShellType.ArmorPiercing:
			{
				return 1500;
			}

			case ShellType.HiExplosive:
			{
				return 500;
			}
		}
		CSLog.ThrowException("Unknown shell type:" + shellType);
		return 0;
	}
}
