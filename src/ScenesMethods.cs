/// <summary>
/// Unity scene names of the Scenes values: each scene is named as its enum member, so
/// Enum.Parse of a scene name gives the value back.
/// </summary>
public static class ScenesMethods
{
    public static string AsString(this Scenes scene)
    {
        switch (scene)
        {
            case Scenes.INIT_SCENE:             return "INIT_SCENE";
            case Scenes.LOADING_SCREEN_SCENE:   return "LOADING_SCREEN_SCENE";
            case Scenes.MAIN_MENU_SCENE:        return "MAIN_MENU_SCENE";
            case Scenes.WORK_SHOP_SCENE:        return "WORK_SHOP_SCENE";
            case Scenes.STORE_SCENE:            return "STORE_SCENE";
            case Scenes.ADMIRAL_SCENE:          return "ADMIRAL_SCENE";
            case Scenes.SETTINGS_SCENE:         return "SETTINGS_SCENE";
            case Scenes.MARKET_SCENE:           return "MARKET_SCENE";
            case Scenes.WAITING_ROOM:           return "WAITING_ROOM";
            case Scenes.GAME_PLAY_SCENE:        return "GAME_PLAY_SCENE";
            case Scenes.CUSTOMIZE_SCENE:        return "CUSTOMIZE_SCENE";
            default:
                CSLog.ThrowException("Unknown scene:" + (int)scene);
                return null;
        }
    }
}
