/*
 * Loads the menu environment when the store starts, and pops the scene on Escape or a back trigger
 * unless a popup is open.
 */
using UnityEngine;

public class StoreSceneController : MonoBehaviour
{
    #region Unity
    private void Start()
    {
        MenuEvironmentContent.Load();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PopupsManager.Instance.ActivePopups() == 0)
            {
                OnBackTriggered();
            }
        }
    }
    #endregion

    #region Events
    public void OnBackTriggered()
    {
        MySceneManager.PopScene(null);
    }
    #endregion
}
