using UnityEngine;

/// <summary>
/// Admiral screen (statistics and leaderboards): the back button and Escape return to the
/// previous scene.
/// </summary>
public class AdmiralSceneController : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            this.OnBackTriggered();
    }

    public void OnBackTriggered()
    {
        MySceneManager.PopScene(null);
    }
}
