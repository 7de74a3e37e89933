/*
 * Shows one battle chat line with a ship class icon; Setup hides it and Update then fades it in at
 * APPEAR_SPEED alpha per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayBattleChatMessage : MonoBehaviour
{
	public const float APPEAR_SPEED = 3f;	
	
	[SerializeField]
	private Text mMessageText;
	[SerializeField]
	private Image mShipClassIcon;
	[SerializeField]
	private CanvasGroup mCanvasGroup;

	public void Setup(string message, Sprite shipIcon)
	{
		mMessageText.text = message;
		mShipClassIcon.sprite = shipIcon;
		mCanvasGroup.alpha = 0.0f;
	}
	
	void Update()
	{
		if (mCanvasGroup.alpha < 1.0f)
		{
			// At 3 alpha per second the fade-in lasts about a third of a second, and the clamp
			// stops it exactly at 1.
			mCanvasGroup.alpha = Mathf.Clamp (mCanvasGroup.alpha + APPEAR_SPEED * Time.deltaTime, 0.0f, 1.0f);
		}
	}
}
