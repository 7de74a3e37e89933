/// <summary>
/// Lists six frag weapon sources, from MainGuns at 0 through Flood at 5.
/// </summary>
public enum GamePlayFragWeapon
{
	MainGuns,
	AntiShipSecondGuns,
	Torpedo,
	Bomb,
	Fire,
	Flood
}
