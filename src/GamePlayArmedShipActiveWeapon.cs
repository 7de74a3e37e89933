/// <summary>
/// Lists three selectable weapons: MainGuns 0, Torpedoes 1 and Interceptors 2.
/// </summary>
public enum GamePlayArmedShipActiveWeapon
{
	MainGuns,
	Torpedoes,
	Interceptors
}
