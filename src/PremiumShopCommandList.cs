/// <summary>
/// Holds shop command name strings together with an underscore separator character kept alongside
/// them.
/// </summary>
public static class PremiumShopCommandList
{
	public const char CMD_SEPARATOR = '_';

	public const string CMD_BUY_CAMOUFLAGE = "BuyCamouflage";
	public const string CMD_INSTALL_CAMOUFLAGE = "InstallCamouflage";

	public const string CMD_BUY_FLAG = "BuyFlag";
	public const string CMD_INSTALL_FLAG = "InstallFlag";
}
