using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Shows the shell name and the word "Shells" on two lines.
/// </summary>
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
				
				string text0 = LanguageManager.Instance.GetTextValue(ShellTypeMethods.GetNameKey(shellButton.GetShellType())).ToUpper();
				string text1 = LanguageManager.Instance.GetTextValue("Shells").ToUpper();

				// For these languages the two lines are swapped, so the word "Shells" goes on top.
				switch(GameData.Instance.GetSettings().CurrentLanguage())
				{
					case Language.PT:
					case Language.PT_BR:
					case Language.ES:
					case Language.ES_LatAm:
					case Language.IT:
					case Language.FR:
					{
						Utils.Swap(ref text0, ref text1);
						break;
					}
				}

				mTopText.text = text0;
				mBottomText.text = text1;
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
