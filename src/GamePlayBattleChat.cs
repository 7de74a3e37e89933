/*
 * Runs the in-battle chat for online matches and removes itself when the match is offline. Sent
 * text goes out as a Photon RPC. Each receiver formats it with the sender's name coloured by team,
 * adds it as a message object under a content container and trims the oldest past a stack limit.
 * Update fades the whole chat out after a spell without activity, and fades the input panel with
 * activation. StampLastTrigger records activity: a received message or a focused input field.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class GamePlayBattleChat : MonoBehaviour {
	/// <summary>
	/// Set in Awake by the most recently awoken chat.
	/// </summary>
	public static GamePlayBattleChat Instance;

	[Header ("Properties")]
	[SerializeField] GamePlayBattleChatMessage mMessageReference;
	[SerializeField] RectTransform mMessageContent;

	[SerializeField] UnityEngine.UI.InputField mInputField;

	[SerializeField] RectTransform mActivatedContent;
	[SerializeField] RectTransform mDeactivatedContent;

	[SerializeField] CanvasGroup mCanvasGroup;

	[SerializeField] CanvasGroup mActivateContentCanvasGroup;

	[SerializeField] AudioClip mReciveMessageSound;

	[SerializeField] PhotonView mPhotonView;

	List <GamePlayBattleChatMessage> mMessages;

	/// <summary>
	/// Time.time of the last activity; the auto-hide countdown runs from here.
	/// </summary>
	float mTriggerMessageTime;

	/// <summary>
	/// Velocity state that Mathf.SmoothDamp carries between frames, one per faded CanvasGroup.
	/// </summary>
	float mSmoothAlphaRef;
	float mSmoothActivateContentAlphaRef;

	bool mActivated;

	[Header ("Messages Stack Collection")]
	[SerializeField] bool mManageMessageStack = true;
	[SerializeField] int mMessagesStackMax = 20;

	[Header ("Auto Hide")]
	[SerializeField] bool mAutoHide = true;
	[SerializeField] float mAutoHideTimeMax = 30f;
	[SerializeField] float mAutoHideAlphaSpeed = 0.25f;

	void Awake ()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		if (!GamePlaySceneController.IsOnline())
		{
			Destroy(gameObject);
			return;
		}

		Deactivate ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Focus keeps refreshing the activity time, so the chat never fades while the player
		// types.
		if (mInputField.isFocused)
		{
			OnTriggerInput();
		}

		float aimedAlpha = 1f;

		if (mAutoHide)
		{
			float timeSinceLastTrigger = Time.time - mTriggerMessageTime;

			// After mAutoHideTimeMax seconds without activity (30 by default) the target alpha
			// drops to 0; any new activity sets it back to 1.
			if (timeSinceLastTrigger > mAutoHideTimeMax)
			{
				aimedAlpha = 0f;
			}
		}

		// Eases toward the target with mAutoHideAlphaSpeed as the smoothing time; the compare
		// skips writing the CanvasGroup when nothing changed.
		float desireAlpha = Mathf.SmoothDamp (mCanvasGroup.alpha, aimedAlpha, ref mSmoothAlphaRef, mAutoHideAlphaSpeed);

		if (mCanvasGroup.alpha != desireAlpha)
		{
			mCanvasGroup.alpha = desireAlpha;
		}

		desireAlpha = Mathf.SmoothDamp (mActivateContentCanvasGroup.alpha, mActivated? 1f: 0f, ref mSmoothActivateContentAlphaRef, mAutoHideAlphaSpeed);

		if (mActivateContentCanvasGroup.alpha != desireAlpha)
		{
			mActivateContentCanvasGroup.alpha = desireAlpha;
		}
	}

	void Deactivate ()
	{
		mActivated = false;
		ClearMessage ();

		mInputField.DeactivateInputField ();

		mDeactivatedContent.gameObject.SetActive (true);

		mActivateContentCanvasGroup.interactable = false;
	}

	void Activate ()
	{
		mActivated = true;

		mDeactivatedContent.gameObject.SetActive (false);
		mActivateContentCanvasGroup.interactable = true;

		OnTriggerInput ();
	}

	public bool IsActivated()
	{
		// True only while the chat is open and the input field has focus.
		return mActivated && mInputField.isFocused;
	}

	public void OnTriggerDeactivate ()
	{
		Deactivate ();
	}

	public void OnTriggerActivate ()
	{
		Activate ();
	}

	public void OnTriggerInput ()
	{
		StampLastTrigger ();
	}

	public void OnTriggerSendMessage ()
	{
		Vector2 triggerInputPos = Input.mousePosition;

		if (Input.touchCount > 0)
		{
			triggerInputPos = Input.touches[0].position;
		}

		if (!mActivated)
			return;

		string text = mInputField.text.Trim();

		// Whitespace-only input is dropped and the chat stays open.
		if (string.IsNullOrEmpty(text))
			return;

		Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();

		if (playerShip)
		{
			int inGameID = playerShip.GetShipGamePlayData().InGameID();

			// Ships that must send data broadcast through the PhotonView to all targets; otherwise
			// MessageRPC runs directly, so the text still appears locally.
			if (playerShip.MustSendData())
			{
				mPhotonView.RPC ("MessageRPC", PhotonTargets.All, inGameID, text);
			}
			else
			{
				MessageRPC(inGameID, text);
			}
		}

		// With no player ship nothing is sent, but the input is still cleared and closed.
		ClearMessage ();
		Deactivate ();
	}

	[PunRPC]
	public void MessageRPC (int id, string text)
	{
		Ship notifier = GamePlayShipsManager.Instance.GetShipByInGameID (id);

		// Messages from an in-game ID with no known ship are dropped.
		if (!notifier)
			return;

		ShipGamePlayData notifierGamePlayData = notifier.GetShipGamePlayData();
		ShipTeam team = notifierGamePlayData.GetTeam();
		string nameOnResultBoard = notifierGamePlayData.GetPlayerName();
		Sprite shipIcon = ShipTypeMethods.GetIcon(notifier.GetShipData().GetShipType());

		string nameColor = "#FFFFFFFF";

		switch (team)
		{
			case ShipTeam.EnemyTeam:
				nameColor = "#FB4343FF";
				break;
			case ShipTeam.PlayerTeam:
				nameColor = "#0094DDFF";
				break;
		}

		// The controlling ship's colour overrides its team colour.
		if (notifier.IsControllingShip())
		{
			nameColor = "#56E185FF";
		}

		// Name and text are both escaped, so a typed '<' cannot open a tag. A message from an
		// enemy named Ann becomes a red "Ann:" followed by the text in white.
		string finalText = "" +
			"<color=" + nameColor + ">" +
			EscapeRichText(nameOnResultBoard) +
			":</color>" +
			"<color=white>" +
			EscapeRichText(text) +
			"</color>" +
			"";

		AddMessage (finalText, shipIcon);

		StampLastTrigger ();
	}

	void StampLastTrigger ()
	{
		mTriggerMessageTime = Time.time;
	}

	// Shows '<' literally by keeping the rich text parser from reading it as the start of a tag.
	private static string EscapeRichText (string value)
	{
		// Null and empty values are returned unchanged.
		if (string.IsNullOrEmpty(value))
			return value;

		return value.Replace("<", "<\u200B");
	}

	void AddMessage (string text, Sprite shipIcon)
	{
		if (string.IsNullOrEmpty(text))
			return;

		if (mMessages == null)
			mMessages = new List<GamePlayBattleChatMessage>();

		GamePlayBattleChatMessage newMessage = Instantiate (mMessageReference, mMessageContent.transform.position, mMessageContent.transform.rotation) as GamePlayBattleChatMessage;
		newMessage.transform.SetParent (mMessageContent.transform, false);
		newMessage.Setup (text, shipIcon);

		mMessages.Add (newMessage);
		// Local position is reset after parenting, so the message starts at the container's
		// origin.
		newMessage.transform.localPosition = Vector3.zero;

		Sound2DManager.Instance.PlaySFX (mReciveMessageSound);

		// Trimming runs after the add once the count reaches the maximum, so with the default 20
		// the list holds 19 messages after each add.
		if (mManageMessageStack && mMessages.Count >= mMessagesStackMax)
		{
			GamePlayBattleChatMessage firstMessage = mMessages.First();
			mMessages.Remove(firstMessage);

			Destroy(firstMessage.gameObject);
		}
	}

	void ClearMessage ()
	{
		mInputField.text = string.Empty;
	}
}
