/*
 * Makes the scroller's current ship the player's ship in use, then pushes the main menu scene.
 */
using UnityEngine;
using UnityEngine.Events;

public class StoreUseThisShipButton : MonoBehaviour
{
    [SerializeField] StoreShipsScroller mShipsScroller;

    #region Public methods
    public void OnTriggered()
    {
        PlayerShipsState.Instance.SetCurrentInUseShip(mShipsScroller.GetCurrentShip());
        MySceneManager.PushScene(Scenes.MAIN_MENU_SCENE, null);
    }
    #endregion
}
