/*
 * Shows which premium duration was bought. SetState(days) activates only the object for 10, 20 or
 * 30 days and hides the others, reporting any other value through CSLog.ThrowException. OK and
 * back both close the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SocialPlatforms;
using SmartLocalization;

public class PremiumBoughtPopup : PopupBase
{
	[SerializeField] private GameObject m10DaysPremium;
	[SerializeField] private GameObject m20DaysPremium;
	[SerializeField] private GameObject m30DaysPremium;

	public void SetState(int days)
	{
		if (days != 10 && days != 20 && days != 30)
		{
			CSLog.ThrowException("Invalid days:" + days);
		}
		
		m10DaysPremium.SetActive(days == 10);
		m20DaysPremium.SetActive(days == 20);
		m30DaysPremium.SetActive(days == 30);
	}

	public void OnOkTriggered()
	{
		Close();
	}

	public override void OnBackButton()
	{
		base.OnBackButton();
		OnOkTriggered();
	}


}
