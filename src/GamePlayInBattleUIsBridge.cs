using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passes the battle's ship-died and battle-finished events to every in-battle UI controller.
/// Created on first use, because the controllers register from their own Awake.
/// </summary>
public class GamePlayInBattleUIsBridge : MonoBehaviour
{
    private static GamePlayInBattleUIsBridge sInstance;

    private List<GamePlayInBattleUIController> mControllers = new List<GamePlayInBattleUIController>();

    public static GamePlayInBattleUIsBridge Instance
    {
        get
        {
            // Lives with the gameplay scene; a new one is made after the scene is reloaded.
            if (sInstance == null)
            {
                GameObject go = new GameObject(typeof(GamePlayInBattleUIsBridge).Name);
                sInstance = go.AddComponent<GamePlayInBattleUIsBridge>();
            }
            return sInstance;
        }
    }

    public void Register(GamePlayInBattleUIController ui)
    {
        mControllers.Add(ui);
    }

    public void OnShipDie()
    {
        foreach (GamePlayInBattleUIController ui in mControllers)
        {
            if (ui)
            {
                ui.OnShipDie();
            }
        }
    }

    public void OnBattleFinished()
    {
        foreach (GamePlayInBattleUIController ui in mControllers)
        {
            if (ui)
            {
                ui.OnBattleFinished();
            }
        }
    }
}
