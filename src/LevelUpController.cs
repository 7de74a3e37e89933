/*
 * Shows a level-up reward panel: Start draws the current level with digit sprites, shows the
 * reward and mutes music. OnTriggered, from a UI hook or the Escape key, pays the reward once and
 * unmutes music; Update then fades the CanvasGroup out and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpController : MonoBehaviour
{
	private static LevelUpController sInstance;
	public static LevelUpController Instance
	{
		get
		{
			return sInstance;
		}
	}
	
	private const float PANEL_HIDE_DUR = 0.3f;
	private const float BASE_REWARD_FOR_FIRST_LEVEL = 50000f;
	
	[SerializeField]
	private Transform mDigitsTransform = null;
	[SerializeField]
	private Sprite[] mDigitsSprites = null;
	[SerializeField]
	private Text mGetRewardText = null;
	[SerializeField]
	private AudioClip mRewardedSound = null;
	
	private bool mDone;
	
	private float mTimeElapsedSinceDone;
	
	private void Awake()
	{
		sInstance = this;
	}
	
	public void Start()
	{
		string digits = string.Empty;
		
		int value = GameData.Instance.GetPlayerData().CurrentLevel();
		while(value > 0)
		{
			int lastDigit = value % 10;
			value = value / 10;
			digits = (char)(lastDigit + 48) + digits;  // '0' = 48
		}
		
		// Only three digit slots exist; for level 45, slots 0 and 1 show 4 and 5, and slot 2 is
		// hidden.
		for(int i=0 ; i<3 ; i++)
		{
			Image img = mDigitsTransform.GetChild(i).GetComponent<Image>();
			if(i < digits.Length)
			{
				img.sprite = mDigitsSprites[digits[i] - 48];  // '0' = 48
			}
			else
			{
				img.gameObject.SetActive(false);
			}
		}
		
		mGetRewardText.text = "+" + StringUtils.GetFormatedInt(GetPrizeAmount());
		
		Sound2DManager.Instance.MuteMusic();
	}
	
	private void Update()
	{
		if(mDone)
		{
			mTimeElapsedSinceDone += Time.deltaTime;
			if(mTimeElapsedSinceDone >= PANEL_HIDE_DUR)
			{
				Destroy(gameObject);
			}
			else
			{
				// Progress runs from 0 to 1 over 0.3 s and is eased before being inverted into
				// alpha.
				float alpha = mTimeElapsedSinceDone / PANEL_HIDE_DUR;
				alpha = Easing.Quadratic.InOut(alpha);
				GetComponent<CanvasGroup>().alpha = 1 - alpha;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnTriggered();
		}
	}
	
	public void OnTriggered()
	{
		// The mDone guard stops an Escape press plus a button press from paying twice.
		if(!mDone)
		{
			mDone = true;
			
			GetComponent<Animator>().enabled = false;
			
			GameData.Instance.GetCurrency().EarnDollars(GetPrizeAmount());
			
			Sound2DManager.Instance.PlaySFX(mRewardedSound);

			Sound2DManager.Instance.UnmuteMusic();
		}
	}
	
	public int GetPrizeAmount()
	{
		int level = GameData.Instance.GetPlayerData().CurrentLevel();
		// Level 1 pays 0; level 5 pays 50000 * sqrt(4) = 100000.
		return Mathf.RoundToInt(BASE_REWARD_FOR_FIRST_LEVEL * Mathf.Sqrt(level - 1));
	}
}
