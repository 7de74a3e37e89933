/*
 * Shows the localized, upper-cased description of the shell type for the workshop controller's
 * current shell button, and hides its content when no shell button is selected. The text is looked
 * up again only when the selected button differs from mLastWorkShopShellButton.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class WorkShopShellsDescription : MonoBehaviour
{
	[SerializeField] private Text mText;
	[SerializeField] private GameObject mContent;

	[SerializeField] private WorkShopSceneController mWorkShopController;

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
				mText.text = LanguageManager.Instance.GetTextValue(ShellTypeMethods.GetDescriptionKey(shellButton.GetShellType())).ToUpper();
			}
		}
		else
		{
			// Clearing the cache makes reselecting the same button after a deselect refresh the
			// text.
			mLastWorkShopShellButton = null;

			if(mContent.activeSelf)
			{
				mContent.SetActive(false);
			}
		}
	}
}
