/*
 * Drives the end-of-battle screen: it plays a victory or defeat sound on entry, switches between
 * three tabbed pages, and returns to the main menu through the loading screen. The chosen page
 * lives in mCurrentPage. OnPageChanged rebuilds every button and page from that field, so each tab
 * handler only sets the field and calls it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelEndScreenController : MonoBehaviour {

	private enum Page { Rewards, Team, Statistics };

	#region Variables

	[SerializeField]
	private Button mRewardsButton;

	[SerializeField]
	private Button mTeamButton;

	[SerializeField]
	private Button mStatisticsButton;

	[SerializeField]
	private GameObject mRewardsPage;

	[SerializeField]
	private GameObject mTeamPage;

	[SerializeField]
	private GameObject mStatisticsPage;

    [SerializeField]
    private GameObject mRewardsButtonSelectedState;

    [SerializeField]
    private GameObject mRewardsButtonUnselectedState;

    [SerializeField]
    private GameObject mTeamButtonSelectedState;

    [SerializeField]
    private GameObject mTeamButtonUnselectedState;

    [SerializeField]
    private GameObject mStatisticsButtonSelectedState;

    [SerializeField]
    private GameObject mStatisticsButtonUnselectedState;

    [SerializeField]
    private AudioClip mVictorySound;

    [SerializeField]
    private AudioClip mDefeatSound;

	private Page mCurrentPage;
	
	/// <summary>
	/// Set by the first menu request, so later presses and Escape do not push the loading scene a
	/// second time.
	/// </summary>
	private bool mExiting = false;

	#endregion
	#region Unity Methods

	private void Start() {
        SavedData.Instance.SetAutoSaving(true);

		GamePlayState state = GamePlaySceneController.Instance.GetGamePlayState ();

		// After leaving a spectated battle, the team tab is hidden and no result sound plays.
		if (state == GamePlayState.LeaveSpectate) {
			mTeamButton.gameObject.SetActive (false);
		}

        if (state != GamePlayState.LeaveSpectate) {
            // Apart from LeaveSpectate, every state other than Victory plays the defeat sound.
            if (GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.Victory)
                Sound2DManager.Instance.PlaySFX(mVictorySound);
            else
                Sound2DManager.Instance.PlaySFX(mDefeatSound);
        }

		mCurrentPage = Page.Rewards;
		OnPageChanged();
	}

	private void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Escape goes to the menu only when no popup is open.
			if(PopupsManager.Instance.ActivePopups() == 0) {
				OnToMenuTriggered();
			}
		}
	}

	#endregion
	#region Public Methods

	public void OnToMenuTriggered() {
		if(mExiting) {
			return;
		}

		mExiting = true;

        // The main menu is registered as the next scene before the loading screen is pushed.
        LoadingScreenSceneController.SetNextSceneToLoad(Scenes.MAIN_MENU_SCENE);

        // The callback disconnects from Photon unless it is already disconnected.
        MySceneManager.PushScene(Scenes.LOADING_SCREEN_SCENE, () => {
            if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
                PhotonNetwork.Disconnect();
        });
	}

	public void OnRewardsTriggered() {
		mCurrentPage = Page.Rewards;
		OnPageChanged();
	}

	public void OnTeamTriggered() {
		mCurrentPage = Page.Team;
		OnPageChanged();
	}

	public void OnStatisticsTriggered() {
		mCurrentPage = Page.Statistics;
		OnPageChanged();
	}

	#endregion
	#region Private Methods

	private void OnPageChanged() {
		// The tab for the current page becomes non-interactable and shows its selected visual.
		// After each call exactly one of the three pages is active.
		mRewardsButton.interactable = mCurrentPage != Page.Rewards;
		mTeamButton.interactable = mCurrentPage != Page.Team;
		mStatisticsButton.interactable = mCurrentPage != Page.Statistics;

        mRewardsButtonSelectedState.SetActive(mCurrentPage == Page.Rewards);
        mRewardsButtonUnselectedState.SetActive(mCurrentPage != Page.Rewards);
        mRewardsPage.SetActive(mCurrentPage == Page.Rewards);

        mTeamButtonSelectedState.SetActive(mCurrentPage == Page.Team);
        mTeamButtonUnselectedState.SetActive(mCurrentPage != Page.Team);
        mTeamPage.SetActive(mCurrentPage == Page.Team);

        mStatisticsButtonSelectedState.SetActive(mCurrentPage == Page.Statistics);
        mStatisticsButtonUnselectedState.SetActive(mCurrentPage != Page.Statistics);
        mStatisticsPage.SetActive(mCurrentPage == Page.Statistics);
	}

	#endregion
}
