/*
 * Declares three Chartboost enums; CBLevelType starts at 1, so its members run 1 to 5, while the
 * other two count from 0.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}

	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA,
    	CHARACTER_LEVEL,
    	OTHER_SEQUENTIAL,
    	OTHER_NONSEQUENTIAL
	}

	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect,
	}
}
