/*
 * Keyed store for strings, ints, floats, longs, bools and DateTimes, each type in its own
 * dictionary keyed by ObscuredString, with all values but DateTime held in anti-cheat Obscured
 * types. Setters mark the store changed only when a value actually differs, and Changed/Validate
 * let a caller check and clear that dirty flag. Serialize writes a version int followed by the six
 * dictionaries with BinaryFormatter, and Deserialize reads them back in the same order, then moves
 * renamed weapon-option keys for two ships.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CodeStage.AntiCheat.ObscuredTypes;

public class Save
{
	/// <summary>
	/// Static, so all Save instances share one ObscuredString per key text and do not build it
	/// again on each lookup.
	/// </summary>
	private static Dictionary<string, ObscuredString> sKeyCache = new Dictionary<string, ObscuredString>();

	/// <summary>
	/// Dirty flag set by any mutation that changes content; only Validate clears it.
	/// </summary>
	private bool mChanged = false;
	private Dictionary<ObscuredString, ObscuredString> mStrings = new Dictionary<ObscuredString, ObscuredString>();
	private Dictionary<ObscuredString, ObscuredInt> mInts = new Dictionary<ObscuredString, ObscuredInt>();
	private Dictionary<ObscuredString, ObscuredFloat> mFloats = new Dictionary<ObscuredString, ObscuredFloat>();
	private Dictionary<ObscuredString, ObscuredLong> mLongs = new Dictionary<ObscuredString, ObscuredLong>();
	private Dictionary<ObscuredString, ObscuredBool> mBools = new Dictionary<ObscuredString, ObscuredBool>();
	private Dictionary<ObscuredString, DateTime> mDateTimes = new Dictionary<ObscuredString, DateTime>();

	public Save()
	{
	}

	public Save(byte[] data)
	{
		Deserialize(data);
	}

	public bool Changed()
	{
		return mChanged;
	}

	public void Validate()
	{
		mChanged = false;
	}

	public void Deserialize(byte[] data)
	{
		// Empty data leaves every dictionary empty, the same as the parameterless constructor.
		if (data.Length == 0)
		{
			return;
		}

		CSLog.Log("Save::Deserialize");
		using (MemoryStream memStream = new MemoryStream())
		{
			BinaryFormatter binForm = new BinaryFormatter();
			memStream.Write(data, 0, data.Length);
			memStream.Seek(0, SeekOrigin.Begin);
			// The version is read first to move past it; the dictionaries must then be read in
			// exactly the order Serialize writes them.
			int version = (int)binForm.Deserialize(memStream);
			mStrings = (Dictionary<ObscuredString, ObscuredString>)binForm.Deserialize(memStream);
			mInts = (Dictionary<ObscuredString, ObscuredInt>)binForm.Deserialize(memStream);
			mFloats = (Dictionary<ObscuredString, ObscuredFloat>)binForm.Deserialize(memStream);
			mLongs = (Dictionary<ObscuredString, ObscuredLong>)binForm.Deserialize(memStream);
			mBools = (Dictionary<ObscuredString, ObscuredBool>)binForm.Deserialize(memStream);
			mDateTimes = (Dictionary<ObscuredString, DateTime>)binForm.Deserialize(memStream);

			// Migration runs through DeleteKey and the setters, so a save that held old keys comes
			// back with Changed true.
			FixOldKeys();
		}
	}

	public byte[] Serialize()
	{
		CSLog.Log("Save::Serialize");
		byte[] bytes;
		using (MemoryStream memStream = new MemoryStream())
		{
			BinaryFormatter binForm = new BinaryFormatter();
			// Version 1 comes before the dictionaries, and Deserialize depends on this order.
			binForm.Serialize(memStream, 1);
			binForm.Serialize(memStream, mStrings);
			binForm.Serialize(memStream, mInts);
			binForm.Serialize(memStream, mFloats);
			binForm.Serialize(memStream, mLongs);
			binForm.Serialize(memStream, mBools);
			binForm.Serialize(memStream, mDateTimes);
			// Rewind so the whole stream can be copied into the array.
			memStream.Seek(0, SeekOrigin.Begin);

			bytes = new byte[memStream.Length];
			memStream.Read(bytes, 0, (int)memStream.Length);
		}
		return bytes;
	}

	/// <summary>
	/// Logs every entry. Detailed mode also sums an estimated size per entry: two bytes per key
	/// character plus the value size, which is 4 for int and float, 8 for long and 1 for bool,
	/// while strings and DateTimes count the combined text of key and value. For example, an int
	/// key "Gold" counts 4*2 + 4 = 12.
	/// </summary>
	public void PrintAll(bool detailed)
	{
		int bytes = 0;
		string everything = string.Empty;
		foreach (var kv in mStrings)
		{
			if (detailed)
			{
				int keySize = (kv.Key + kv.Value).Length * 2;
				bytes += keySize;
				CSLog.Log("String - " + kv.Key + ": " + kv.Value + ", " + keySize);
			}
			else
			{
				string text = kv.Key + " : " + kv.Value;
				everything += text + "\n";
				CSLog.Log(text);
			}
		}
		foreach (var kv in mInts)
		{
			if (detailed)
			{
				int keySize = kv.Key.Length * 2 + 4;
				bytes += keySize;
				CSLog.Log("Int - " + kv.Key + ": " + kv.Value + ", " + keySize);
			}
			else
			{
				string text = kv.Key + " : " + kv.Value;
				everything += text + "\n";
				CSLog.Log(text);
			}
		}
		foreach (var kv in mFloats)
		{
			if (detailed)
			{
				int keySize = kv.Key.Length * 2 + 4;
				bytes += keySize;
				CSLog.Log("Float - " + kv.Key + ": " + kv.Value + ", " + keySize);
			}
			else
			{
				string text = kv.Key + " : " + kv.Value;
				everything += text + "\n";
				CSLog.Log(text);
			}
		}
		foreach (var kv in mLongs)
		{
			if (detailed)
			{
				int keySize = kv.Key.Length * 2 + 8;
				bytes += keySize;
				CSLog.Log("Long - " + kv.Key + ": " + kv.Value + ", " + keySize);
			}
			else
			{
				string text = kv.Key + " : " + kv.Value;
				everything += text + "\n";
				CSLog.Log(text);
			}
		}
		foreach (var kv in mBools)
		{
			if (detailed)
			{
				int keySize = kv.Key.Length * 2 + 1;
				bytes += keySize;
				CSLog.Log("Bool - " + kv.Key + ": " + kv.Value + ", " + keySize);
			}
			else
			{
				string text = kv.Key + " : " + kv.Value;
				everything += text + "\n";
				CSLog.Log(text);
			}
		}
		foreach (var kv in mDateTimes)
		{
			if (detailed)
			{
				int keySize = (kv.Key + kv.Value).Length * 2;
				bytes += keySize;
				CSLog.Log("DateTime - " + kv.Key + ": " + kv.Value + ", " + keySize);
			}
			else
			{
				string text = kv.Key + " : " + kv.Value;
				everything += text + "\n";
				CSLog.Log(text);
			}
		}

		CSLog.Log("Data bytes:" + bytes);
		// Runs a full Serialize so the estimate can be compared with the real byte count.
		CSLog.Log("Serialized bytes:" + Serialize().Length);
		CSLog.Log(everything);
	}

	public void DeleteAll()
	{
		// Sets the change flag only when there is something to clear.
		if (mStrings.Count > 0 || mInts.Count > 0 || mFloats.Count > 0 || mLongs.Count > 0 || mBools.Count > 0 || mDateTimes.Count > 0)
		{
			mChanged = true;
			mStrings.Clear();
			mInts.Clear();
			mFloats.Clear();
			mLongs.Clear();
			mBools.Clear();
			mDateTimes.Clear();
		}
	}

	public bool DeleteKey(string key)
    {
        ObscuredString correctKey = GetObscuredKey(key);
        // The same key text may exist in several dictionaries; found is true if any of them holds
        // it, and the key is removed from all six.
        bool found = mStrings.ContainsKey(correctKey) || mInts.ContainsKey(correctKey) || mFloats.ContainsKey(correctKey) || mLongs.ContainsKey(correctKey) || mBools.ContainsKey(correctKey) || mDateTimes.ContainsKey(correctKey);
        if (found)
        {
            mChanged = true;
            mStrings.Remove(correctKey);
			mInts.Remove(correctKey);
			mFloats.Remove(correctKey);
			mLongs.Remove(correctKey);
			mBools.Remove(correctKey);
			mDateTimes.Remove(correctKey);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool HasKey(string key)
    {
        return GetKeyType(key) != SaveKeyType.NoKey;
    }

    /// <summary>
    /// Checks the dictionaries in a fixed order, so a key present under several types reports the
    /// first match: String, then Int, Float, Long, Bool, DateTime.
    /// </summary>
    public SaveKeyType GetKeyType(string key)
    {
        ObscuredString correctKey = GetObscuredKey(key);
        if (mStrings.ContainsKey(correctKey))
        {
            return SaveKeyType.String;
        }
        else if (mInts.ContainsKey(correctKey))
        {
            return SaveKeyType.Int;
        }
        else if (mFloats.ContainsKey(correctKey))
        {
            return SaveKeyType.Float;
        }
		else if (mLongs.ContainsKey(correctKey))
		{
			return SaveKeyType.Long;
		}
		else if (mBools.ContainsKey(correctKey))
		{
			return SaveKeyType.Bool;
		}
		else if (mDateTimes.ContainsKey(correctKey))
		{
			return SaveKeyType.DateTime;
		}
		else
        {
            return SaveKeyType.NoKey;
        }
    }

	public void SetString(string key, string value)
	{
		ObscuredString correctKey = GetObscuredKey(key);
		ObscuredString obscuredValue = value;
		ObscuredString tmpValue = null;
		// Writes only when the key is missing or the value differs, so setting an equal value
		// leaves Changed false.
		if (!mStrings.TryGetValue(correctKey, out tmpValue) || tmpValue != obscuredValue)
		{
			mStrings[correctKey] = obscuredValue;
			mChanged = true;
		}
	}

	public string GetString(string key, string defaultValue = "")
	{
		ObscuredString correctKey = GetObscuredKey(key);
		// A missing key returns defaultValue, which is an empty string unless one is given.
		return mStrings.ContainsKey(correctKey) ? mStrings[correctKey].GetDecrypted() : defaultValue;
	}

	public void SetInt(string key, int value)
	{
		ObscuredString correctKey = GetObscuredKey(key);
		ObscuredInt obscuredValue = value;
		ObscuredInt tmpValue = 0;
		if (!mInts.TryGetValue(correctKey, out tmpValue) || tmpValue != obscuredValue)
		{
			mInts[correctKey] = obscuredValue;
			mChanged = true;
		}
	}
	
	public int GetInt(string key, int defaultValue = 0)
	{
		ObscuredString correctKey = GetObscuredKey(key);
		return mInts.ContainsKey(correctKey) ? mInts[correctKey].GetDecrypted() : defaultValue;
	}

	public void SetFloat(string key, float value)
	{
		ObscuredString correctKey = GetObscuredKey(key);
		ObscuredFloat obscuredValue = value;
		ObscuredFloat tmpValue = 0f;
		if (!mFloats.TryGetValue(correctKey, out tmpValue) || tmpValue != obscuredValue)
		{
			mFloats[correctKey] = obscuredValue;
			mChanged = true;
		}
	}

	public float GetFloat(string key, float defaultValue = 0f)
	{
		ObscuredString correctKey = GetObscuredKey(key);
		return mFloats.ContainsKey(correctKey) ? mFloats[correctKey].GetDecrypted() : defaultValue;
	}

	public void SetBool(string key, bool value)
	{
		ObscuredString correctKey = GetObscuredKey(key);
		ObscuredBool obscuredValue = value;
		ObscuredBool tmpValue = false;
		if (!mBools.TryGetValue(correctKey, out tmpValue) || tmpValue != obscuredValue)
		{
			mBools[correctKey] = obscuredValue;
			mChanged = true;
		}
	}

	public bool GetBool(string key, bool defaultValue = false)
	{
		ObscuredString correctKey = GetObscuredKey(key);
		return mBools.ContainsKey(correctKey) ? mBools[correctKey].GetDecrypted() : defaultValue;
	}

	public void SetDateTime(string key, DateTime value)
	{
		ObscuredString correctKey = GetObscuredKey(key);
		// DateTimes are stored as plain values, not obscured.
		DateTime tmpValue = DateTime.MinValue;
		if (!mDateTimes.TryGetValue(correctKey, out tmpValue) || tmpValue != value)
		{
			mDateTimes[correctKey] = value;
			mChanged = true;
		}
	}

	public DateTime GetDateTime(string key, DateTime defaultValue = default(DateTime))
	{
		ObscuredString correctKey = GetObscuredKey(key);
		return mDateTimes.ContainsKey(correctKey) ? mDateTimes[correctKey] : defaultValue;
	}

	/// <summary>
	/// Builds the ObscuredString for a key text once and returns the cached one on later calls.
	/// </summary>
	private ObscuredString GetObscuredKey(string key)
	{
		ObscuredString value = null;
		if (sKeyCache.TryGetValue(key, out value))
		{
			return value;
		}
		value = key;
		sKeyCache[key] = value;
		return value;
	}

	private void FixOldKeys()
	{
		FixYamato();
		FixMusashi();
	}

	/// <summary>
	/// Deletes the saved current-option choice for each listed weapon class, then moves level,
	/// upgrade start time and purchased state from each old option name to its new one.
	/// </summary>
	private void FixYamato()
	{
		string shipName = "Yamato";
		DeleteKey(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(shipName, ShipWeaponType.MainGun, 0));
		DeleteKey(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(shipName, ShipWeaponType.MainGun, 1));
		DeleteKey(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(shipName, ShipWeaponType.SecondGun, 0));
		DeleteKey(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(shipName, ShipWeaponType.SecondGun, 1));
		DeleteKey(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(shipName, ShipWeaponType.SecondGun, 2));
		DeleteKey(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(shipName, ShipWeaponType.SecondGun, 3));
		DeleteKey(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(shipName, ShipWeaponType.Interceptor, 0));

		HandleWeaponOptionChange(shipName, ShipWeaponType.MainGun, 0, "Turret49", "Turret100");
		HandleWeaponOptionChange(shipName, ShipWeaponType.MainGun, 1, "Turret50", "Turret101");
		HandleWeaponOptionChange(shipName, ShipWeaponType.SecondGun, 0, "Turret53", "Turret103");
		HandleWeaponOptionChange(shipName, ShipWeaponType.SecondGun, 1, "Turret51", "Turret102");
		HandleWeaponOptionChange(shipName, ShipWeaponType.SecondGun, 2, "Turret52", "Turret105");
		HandleWeaponOptionChange(shipName, ShipWeaponType.SecondGun, 3, "Turret54", "Turret104");
		HandleWeaponOptionChange(shipName, ShipWeaponType.Interceptor, 0, "Warplane6", "Warplane11");
	}

	private void FixMusashi()
	{
		string shipName = "Musashi";
		DeleteKey(SaveKeys.GetShip_WeaponClassOptionCurrentOptionKey(shipName, ShipWeaponType.Interceptor, 0));

		HandleWeaponOptionChange(shipName, ShipWeaponType.Interceptor, 0, "Warplane6", "Warplane11");
	}

	/// <summary>
	/// Moves three values for one option; each move is skipped when its old key is absent.
	/// </summary>
	private void HandleWeaponOptionChange(string shipName, ShipWeaponType weaponType, int classIndex, string oldOption, string newOption)
	{
		ChangeInt(SaveKeys.GetShip_WeaponClassOption_OptionLevelKey(shipName, weaponType, classIndex, oldOption), SaveKeys.GetShip_WeaponClassOption_OptionLevelKey(shipName, weaponType, classIndex, newOption));
		ChangeDateTime(SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey(shipName, weaponType, classIndex, oldOption), SaveKeys.GetShip_WeaponClassOption_OptionLevelUpgradeStartTimeKey(shipName, weaponType, classIndex, newOption));
		ChangeBool(SaveKeys.GetShip_WeaponClassOption_OptionPurchasedStateKey(shipName, weaponType, classIndex, oldOption), SaveKeys.GetShip_WeaponClassOption_OptionPurchasedStateKey(shipName, weaponType, classIndex, newOption));
	}

	/// <summary>
	/// Copies the value, then deletes the old key, so a migrated key is not moved again on a later
	/// load. HasKey checks every type, so if the old key exists only under another type, the new
	/// int gets 0 and the old key is still removed.
	/// </summary>
	private void ChangeInt(string oldKey, string newKey)
	{
		if (HasKey(oldKey))
		{
			SetInt(newKey, GetInt(oldKey, 0));
			DeleteKey(oldKey);
		}
	}

	private void ChangeDateTime(string oldKey, string newKey)
	{
		// Same pattern as ChangeInt; an old key held under another type yields the default
		// DateTime.
		if (HasKey(oldKey))
		{
			SetDateTime(newKey, GetDateTime(oldKey));
			DeleteKey(oldKey);
		}
	}

	private void ChangeBool(string oldKey, string newKey)
	{
		// Same pattern as ChangeInt; an old key held under another type yields false.
		if (HasKey(oldKey))
		{
			SetBool(newKey, GetBool(oldKey, false));
			DeleteKey(oldKey);
		}
	}
}
