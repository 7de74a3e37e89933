/*
 * Outside the editor, checks the build's signature, installer ID and debuggable flag, and logs an
 * analytics event for each failed check. On any failure it shows a localized popup whose OK button
 * quits the app, and it returns true only when all three checks pass.
 */
using UnityEngine;
using UnityEngine.Events;

public class APKIntegrityCheck
{
	private static UnityAction co;
	
	public APKIntegrityCheck()
	{
	}
	
	public static bool Check()
	{
		if (Application.isEditor)
		{
			return true;
		}
		string installerID = ZennoNiawareNative.Instance.GetInstallerID();
		bool lvlResp = ZennoNiawareNative.Instance.ValidateSignature("C4E0F4BF9ED7AB729E735759A615FA3DCD8F81B2");
		
        bool isWarez = installerID != "com.android.vending";
		
		bool isDebug = ZennoNiawareNative.Instance.IsDebuggable();
		
		int errorCode = 0;
		
		if (!lvlResp)
		{
			AnalyticsManager.Instance.SimpletEvent("tamper");
			// Each check sets its own bit, so the codes combine: a bad signature on a debuggable
			// build gives 1|4 = 5.
			errorCode |= 1;
		}
		
		if (isWarez)
		{
			AnalyticsManager.Instance.OneParameterEvent("wild", "id", installerID);
            errorCode |= 2;
		}
		
		if (isDebug)
		{
			AnalyticsManager.Instance.SimpletEvent("debug");
			errorCode |= 4;
		}
		
		if (errorCode != 0)
		{
			string msg = SmartLocalization.LanguageManager.Instance.GetTextValue("Error").ToUpper();
			string content = SmartLocalization.LanguageManager.Instance.GetTextValue("APKCheckError").ToUpper() + "\nCode:" + errorCode;
			// The method returns false right away, and the app quits only after the user confirms
			// the popup.
			PopupsManager.Instance.ShowDefaultOkNotification(msg, content, delegate()
			{
				Application.Quit();
			});
		}
		
		return errorCode == 0;
	}
}
