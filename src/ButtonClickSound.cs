/*
 * Plays the configured clip through Sound2DManager whenever the sibling Button is clicked;
 * SetEnabled toggles this at runtime without removing the listener.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonClickSound : MonoBehaviour
{
	[SerializeField]
	private AudioClip mAudioClip = null;

	private bool mEnabled = true;

	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	public void SetEnabled(bool value)
	{
		mEnabled = value;
	}

	private void OnClick()
	{
		if (mEnabled)
		{
			Sound2DManager.Instance.PlaySFX(mAudioClip);
		}
	}
}
