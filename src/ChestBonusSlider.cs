/*
 * Shows the chest bonus as progress toward 2500: a "value/2500" text, a percentage and two
 * sliders. The bonus is read again from GameData on every access to TargetSliderValue, so the
 * display follows changes without being told of them. Each frame both sliders ease toward that
 * value at different speeds. UpdateChestStatus sets the Animator's "BonusMax" flag on start, on
 * enable, on bonus added and on click. The panel can also be re-parented between two anchors.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestBonusSlider : MonoBehaviour 
{
	[SerializeField]
	private RectTransform mSliderAncor1;
	[SerializeField]
	private RectTransform mSliderAncor2;
	[SerializeField]
	private Slider mRealValueSlider;
	[SerializeField]
	private Slider mAdditionalValueSlider;
	[SerializeField]
	private Text mValueText;
	[SerializeField]
	private Text mProcentText;
	[SerializeField]
	private Animator mBonusAnimator;

	/// <summary>
	/// Velocity state that Mathf.SmoothDamp keeps between frames; each slider has its own so their
	/// easing stays separate.
	/// </summary>
	private float mRealValueSliderRef;
	private float mAdditionalValueSliderRef;

	private int TargetSliderValue
	{
		get
		{
			return GameData.Instance.GetChestBonus().Bonus();
		}
	}

	void Start () 
	{
		mAdditionalValueSlider.minValue = 0;
		mAdditionalValueSlider.maxValue = 2500;
		mRealValueSlider.minValue = 0;
		mRealValueSlider.maxValue = 2500;

		// Both sliders start at the current bonus, so the panel does not animate up from zero on
		// first show.
		mRealValueSlider.value = TargetSliderValue;
		mAdditionalValueSlider.value = TargetSliderValue;

		UpdateChestStatus();
	}

	void OnEnable()
	{
		UpdateChestStatus();
	}

	void Update()
	{
		mValueText.text = TargetSliderValue +"/"+2500;
		// 0.0004 is 1/2500, so a bonus of 1250 gives (int)(0.5 * 100) = 50. The cast truncates,
		// and a bonus above 2500 would go past 100, so the check below pins the result to 100 from
		// 2500 on.
		int percent = (int) (0.0004f * TargetSliderValue * 100);

		if(TargetSliderValue >= 2500)
			percent = 100;

		mProcentText.text = percent + " <color=orange>%</color>";
		

		// Same target with different smoothing times: the additional slider reaches a new value in
		// about 0.3 seconds, and the real slider trails it over about a second.
		mRealValueSlider.value = Mathf.SmoothDamp(mRealValueSlider.value, TargetSliderValue, ref mRealValueSliderRef, 1.0f);
		mAdditionalValueSlider.value = Mathf.SmoothDamp(mAdditionalValueSlider.value, TargetSliderValue, ref mAdditionalValueSliderRef, 0.3f);
	}

	public void OnBonusAdded()
	{
		mBonusAnimator.SetTrigger("BonusAdded");
		UpdateChestStatus();
	}

	public void UpdateChestStatus()
	{
		bool maxValue = (TargetSliderValue >= 2500);
		mBonusAnimator.SetBool("BonusMax", maxValue);
	}

	public void OnTriggerClick()
	{
		ChestsPage page = FindObjectOfType<ChestsPage>();
		ChestViewWindow window = page.GetViewPage();

		window.ShowMessage(Chests.Instance.GetChestReference("ChestEpic"));
		window.gameObject.SetActive(true);
		UpdateChestStatus();
	}

	public void ChangeAncorTo2()
	{
		transform.SetParent(mSliderAncor2.transform, false);
		ResetPosition();
	}

	public void ChangeAncorTo1()
	{
		transform.SetParent(mSliderAncor1.transform, false);
		ResetPosition();
	}

	private void ResetPosition()
	{
		RectTransform rect = transform.GetComponent<RectTransform>();
		// Pins the panel to the new parent's top-left corner with zero inset, keeping its current
		// width and height.
		rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,0f,rect.rect.width);
		rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,0f,rect.rect.height);
	}
	
}
