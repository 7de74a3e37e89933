using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections.Generic;

public class ChestViewWindow : MonoBehaviour
{
	[SerializeField]
	private Image mChestIconImage;
	[SerializeField]
	private Text mChestNameText;	
	[SerializeField]
	private Text mChestPointsText;	
	[SerializeField]
	private Text mRarutyText;
	[SerializeField]
	private Text mChestDestcriptionText;
	[SerializeField]
	private RectTransform mScrollView;
	[SerializeField]
	private Button mSpinButton;
	[SerializeField]
	private Image mSpinButtonGlow;
	[SerializeField]
	private Text mSpinButtonText;
	[SerializeField]
	private Button mSpinButtonX10;
	[SerializeField]
	private Image mSpinButtonX10Glow;
	[SerializeField]
	private Text mSpinButtonX10Text;
	[SerializeField]
	private ChestReelItem mChestItemReference;

	private ChestReference mCurrentChestReference;
	List<ChestReelItem> mReelItems = new List<ChestReelItem>();
	
	private void ClearReel()
	{
		foreach (ChestReelItem element in mReelItems)
		{
			Destroy(element.gameObject);
		}

		mReelItems.Clear();
	}

	public void ShowMessage(ChestReference chest)
	{
		mCurrentChestReference = chest;

		mChestIconImage.sprite = chest.GetIcon();
		mChestNameText.text = LanguageManager.Instance.GetTextValue(chest.GetName()).ToUpper();

		string bonusText = string.Empty;

		if(chest.GetSellType() == ChestSellType.Bonus)
		{
			bonusText = LanguageManager.Instance.GetTextValue("ChestEpicPointsClear");
		}
		else
		{
			bonusText = "+ <color=orange>"+chest.GetBonusValue() + "</color> "+ LanguageManager.Instance.GetTextValue("ChestEpicPoints");
		}

		mChestPointsText.text = bonusText;
		mChestDestcriptionText.text = chest.GetDescription();

		mRarutyText.text = LanguageManager.Instance.GetTextValue("ChestRariry" + ChestRarityMethods.GetName(chest.GetRatiry())).ToUpper();

		Color color = ChestRarityMethods.GetColor(chest.GetRatiry()) * 2.0f;
		mRarutyText.color = new Color(color.r, color.g, color.b, 1.0f);

		ClearReel();

		List<ChestProductPlacement> products = mCurrentChestReference.GetProducts();
		GenerateProducts(products);

		Price chestPrice = mCurrentChestReference.GetPrice();
		PriceCurrency currency = chestPrice.GetCurrency();
		string currencyLabel = LanguageManager.Instance.GetTextValue(currency.ToString()).ToUpper();

		string singleSpinText = LanguageManager.Instance.GetTextValue("ChestOpen") + " - " + StringUtils.GetFormatedInt(chestPrice.GetValue()) + 
									" <color="+PriceCurrencyMethods.GetHexColor(currency)+">"+currencyLabel+"</color>";

		int chestsCount = 10;

		string multiSpinText = LanguageManager.Instance.GetTextValue("ChestOpen") 
									+ " <color=orange>X"+ chestsCount +"</color> - " + StringUtils.GetFormatedInt(chestPrice.GetValue() * chestsCount) + 
									" <color=" +PriceCurrencyMethods.GetHexColor(currency)+">"+currencyLabel+"</color>";

		if (currency == PriceCurrency.Free)
		{
			singleSpinText = LanguageManager.Instance.GetTextValue("ChestOpen");
			multiSpinText = singleSpinText;
		}

		mSpinButtonText.text = singleSpinText;
		mSpinButtonX10Text.text = multiSpinText;
		mSpinButtonX10.gameObject.SetActive(mCurrentChestReference.EnableRespin() && mCurrentChestReference.EnableX10Spin());
	}

	private void GenerateProducts(List<ChestProductPlacement> products)
	{
		mChestItemReference.gameObject.SetActive(false);

		foreach(ChestProductPlacement item in products)
		{
			GameObject reelItem = Instantiate( mChestItemReference.gameObject, mScrollView.transform );
			reelItem.transform.SetParent(mScrollView, false);
			
			ChestReelItem chestItem = reelItem.GetComponent<ChestReelItem>();
			chestItem.LoadItem(item);

			mReelItems.Add(chestItem);
			chestItem.gameObject.SetActive(true);
		}
	}

	void Update()
	{
		mSpinButtonX10.interactable = mCurrentChestReference.PossibleToOpenNow();
		mSpinButton.interactable = mCurrentChestReference.PossibleToOpenNow();

		if(mSpinButtonGlow.gameObject.activeSelf != mSpinButton.interactable)
		{
			mSpinButtonGlow.gameObject.SetActive(mSpinButton.interactable);
		}

		if(mSpinButtonX10Glow.gameObject.activeSelf != mSpinButtonX10.interactable)
		{
			mSpinButtonX10Glow.gameObject.SetActive(mSpinButtonX10.interactable);
		}
		
#if UNITY_ANDROID
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			OnBackButtonTriggered();
		}
#endif
	}

	public void OnSpinClick()
	{
		Close();

		ChestsPage page = FindObjectOfType<ChestsPage>();
		page.LoadReel(mCurrentChestReference);
	}

	public void OnSpinX10Click()
	{
		Close();
		ChestsPage page = FindObjectOfType<ChestsPage>();
		page.LoadReel(mCurrentChestReference, true);
	}

	public void OnBackButtonTriggered()
	{
		Close();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
