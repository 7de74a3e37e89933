/*
 * Shared helpers: list shuffling, color conversion to and from RGBA hex, a value swap, a debug
 * cube, a countdown for a 24-hour package window, and localized region names. The package timer
 * keeps its window start in SavedData. It caches the last shown second in two static fields, one
 * for popups and one for other views.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.UI;

public static class Utils
{
	public static void Shuffle<T>(this IList<T> list)
	{
		int n = list.Count;
		while (n > 1)
		{
			n--;
			// Swaps the last unshuffled slot with an index from MyMath.GetRandomInt(0, n),
			// shrinking the unshuffled range from the end.
			int k = MyMath.GetRandomInt(0, n);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	public static string ColorToRGBAHex(Color color)
	{
		// Scales each channel to 0–255 and writes it as two hex digits, so (1, 0.5, 0, 1) gives
		// "FF8000FF".
		return Mathf.RoundToInt(color.r * 255f).ToString("X2") + Mathf.RoundToInt(color.g * 255f).ToString("X2") +
			   Mathf.RoundToInt(color.b * 255f).ToString("X2") + Mathf.RoundToInt(color.a * 255f).ToString("X2");
	}

	public static Color RGBAHexToColor(uint hex)
	{
		// Reverses ColorToRGBAHex on a packed 0xRRGGBBAA value: 0xFF8000FF gives r 1, g 128/255, b
		// 0, a 1.
		float r = (((hex & 0xFF000000) >> 24)) / 255f;
		float g = (((hex & 0x00FF0000) >> 16)) / 255f;
		float b = (((hex & 0x0000FF00) >> 8)) / 255f;
		float a = (((hex & 0x000000FF) >> 0)) / 255f;
		return new Color(r, g, b, a);
	}

	public static void Swap<T>(ref T lhs, ref T rhs)
	{
		T tmp = lhs;
		lhs = rhs;
		rhs = tmp;
	}



	public static void CreateWorldCube(Vector3 pos, float scale)
	{
		GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		// Removes the collider at once, so the cube takes part in no collisions.
		GameObject.DestroyImmediate(cube.GetComponent<BoxCollider>());
		cube.transform.position = pos;
		cube.transform.localScale = Vector3.one * scale;
	}

	public static void UpdatePackageTimer(Text timer, bool inPopup)
	{
		string packageStartTimeKey = SaveKeys.GetPackagesStartTimeKey();
		if (!SavedData.Instance.HasKey(packageStartTimeKey))
		{
			// The first call starts the window at the current unbiased time.
			SavedData.Instance.SetDateTime(packageStartTimeKey, UnbiasedTime.Instance.Now());
		}
		DateTime packageStartTime = SavedData.Instance.GetDateTime(packageStartTimeKey, new DateTime());
		DateTime currentTime = UnbiasedTime.Instance.Now();


		// A saved start later than now restarts the window from now and clears the text.
		if (packageStartTime > currentTime)
		{
			SavedData.Instance.SetDateTime(packageStartTimeKey, UnbiasedTime.Instance.Now());
			timer.text = string.Empty;
			return;
		}

		TimeSpan delta = currentTime - packageStartTime;
		// Once 24 hours have passed, a new window starts and the text is cleared for this call.
		if (delta.TotalHours > 24)
		{
			SavedData.Instance.SetDateTime(packageStartTimeKey, UnbiasedTime.Instance.Now());
			timer.text = string.Empty;
			return;
		}

		// Turns elapsed time into remaining time: a window started 5.5 hours ago shows 18.5 hours
		// left.
		delta = new TimeSpan(24, 0, 0) - delta;

		// Rewrites the text only when the whole number of remaining seconds changes; each cache is
		// shared by every caller of that kind.
		if (!inPopup && (int)delta.TotalSeconds != sLastPackageTimer)
		{
			sLastPackageTimer = (int)delta.TotalSeconds;
			timer.text = StringUtils.GetFullFormatedTimeSpan(delta);
		}
		else if (inPopup && (int)delta.TotalSeconds != sLastPackageInPopupTimer)
		{
			sLastPackageInPopupTimer = (int)delta.TotalSeconds;
			timer.text = StringUtils.GetFullFormatedTimeSpan(delta);
		}
	}

	public static string GetLocalizedRegion(CloudRegionCode code)
	{
		switch(code)
		{
			case CloudRegionCode.eu:
			{
				return LanguageManager.Instance.GetTextValue("RegionEurope");
			}

			case CloudRegionCode.us:
			{
				return LanguageManager.Instance.GetTextValue("RegionUS");
			}
			case CloudRegionCode.asia:
			{
				return LanguageManager.Instance.GetTextValue("RegionAsia");
			}
			case CloudRegionCode.jp:
			{
				return LanguageManager.Instance.GetTextValue("RegionJapan");
			}
			case CloudRegionCode.au:
			{
				return LanguageManager.Instance.GetTextValue("RegionAustralia");
			}
			case CloudRegionCode.usw:
			{
				return LanguageManager.Instance.GetTextValue("RegionUSWest");
			}
			case CloudRegionCode.sa:
			{
				return LanguageManager.Instance.GetTextValue("RegionSouthAmerica");
			}
			case CloudRegionCode.cae:
			{
				return LanguageManager.Instance.GetTextValue("RegionCanada");
			}
			case CloudRegionCode.kr:
			{
				return LanguageManager.Instance.GetTextValue("RegionSouthKorea");
			}
			case CloudRegionCode.@in:
			{
				return LanguageManager.Instance.GetTextValue("RegionIndia");
			}
			// Any other region code shows the RegionNone text.
			default:
			{
				return LanguageManager.Instance.GetTextValue("RegionNone");
			}
		}
	}

	/// <summary>
	/// int.MaxValue never equals a remaining count within 24 hours, so the first countdown update
	/// always writes the text.
	/// </summary>
	private static int sLastPackageTimer = int.MaxValue;
	private static int sLastPackageInPopupTimer = int.MaxValue;
}
