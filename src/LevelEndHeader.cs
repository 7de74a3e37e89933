/*
 * Styles the end-of-level banner once, in Start, from the game-play state read off
 * GamePlaySceneController. Victory and defeat each pick their own pair of gradient colors, tape
 * color and localized, upper-cased title, and the victory tip is shown only on victory. When the
 * state is LeaveSpectate the whole header object is deactivated instead and nothing else is set.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LevelEndHeader : MonoBehaviour 
{
    [SerializeField] private Text mTitle;

    [SerializeField] private Color mVictoryToUpGradientColor;
    [SerializeField] private Color mVictoryToDownGradientColor;
    [SerializeField] private Color mVictoryTapeColor;

    [SerializeField] private Color mDefeatToUpGradientColor;
    [SerializeField] private Color mDefeatToDownGradientColor;
    [SerializeField] private Color mDefeatTapeColor;

    [SerializeField] private Image mToUpGradient;
    [SerializeField] private Image mToDownGradient;
    [SerializeField] private Image mTape;

    [SerializeField] private GameObject mVictoryTip;

	void Start () 
    {
        var gamePlayState = GamePlaySceneController.Instance.GetGamePlayState();

        if (gamePlayState == GamePlayState.LeaveSpectate)
        {
            gameObject.SetActive(false);
            return;
        }

        // Any state other than Victory is treated as defeat, because LeaveSpectate has already
        // returned above.
        bool isVictory = (gamePlayState == GamePlayState.Victory);
        mToUpGradient.color = (isVictory ? mVictoryToUpGradientColor : mDefeatToUpGradientColor);
        mToDownGradient.color = (isVictory ? mVictoryToDownGradientColor : mDefeatToDownGradientColor);
        mTape.color = (isVictory ? mVictoryTapeColor : mDefeatTapeColor);
        mTitle.text = LanguageManager.Instance.GetTextValue(isVictory ? "Victory" : "Defeat").ToUpper();

        mVictoryTip.SetActive(isVictory);
	}
}
