/// <summary>
/// Numbers scenes explicitly from INVALID at 0 through CUSTOMIZE_SCENE at 11, so each value stays
/// fixed regardless of member order.
/// </summary>
public enum Scenes
{
	INVALID = 0,
	INIT_SCENE = 1,
	LOADING_SCREEN_SCENE = 2,
	MAIN_MENU_SCENE = 3,
	WORK_SHOP_SCENE = 4,
	STORE_SCENE = 5,
	ADMIRAL_SCENE = 6,
	SETTINGS_SCENE = 7,
	MARKET_SCENE = 8,
	WAITING_ROOM = 9,
	GAME_PLAY_SCENE = 10,
	CUSTOMIZE_SCENE = 11
};
