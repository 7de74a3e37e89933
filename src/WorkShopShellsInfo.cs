/*
 * Fills two labels with the localized shell name and the localized word for shells for the
 * currently selected shell button, and hides the content when nothing is selected. The strings are
 * rebuilt only when the selected button changes.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class WorkShopShellsInfo : MonoBehaviour 
{
	[SerializeField] private GameObject mContent;
	[SerializeField] private WorkShopSceneController mWorkShopController;
	
	[SerializeField] private Text mTopText;
	[SerializeField] private Text mBottomText;
	
	private WorkShopShellButton mLastWorkShopShellButton;
	
	void Update()
	{
		WorkShopShellButton shellButton = mWorkShopController.GetCurrentShellButton();
		
		if(shellButton)
		{
			if(!mContent.activeSelf)
			{
				mContent.SetActive(true);
			}
			
			if(shellButton != mLastWorkShopShellButton)
			{
				mLastWorkShopShellButton = shellButton;
				
				string topText = LanguageManager.Instance.GetTextValue(ShellTypeMethods.GetNameKey(shellButton.GetShellType())).ToUpper();
				string bottomText = LanguageManager.Instance.GetTextValue("Shells").ToUpper();

				// For the listed languages the two strings trade places, so the shell word goes on
				// top and the name goes below. Every other language keeps the name on top.
				switch(GameData.Instance.GetSettings().CurrentLanguage())
				{
					case Language.PT:
					case Language.PT_BR:
					case Language.ES:
					case Language.ES_LatAm:
					case Language.IT:
					case Language.FR:
					{
						Utils.Swap(ref topText, ref bottomText);
						break;
					}
				}

				mTopText.text = topText;
				mBottomText.text = bottomText;
			}
		}
		else
		{
			mLastWorkShopShellButton = null;
			
			if(mContent.activeSelf)
			{
				mContent.SetActive(false);
			}
		}
	}
}
