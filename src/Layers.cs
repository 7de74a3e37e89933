/// <summary>
/// Holds layer names as string constants, each spelled exactly like its identifier without the
/// leading s, so every caller uses one shared spelling.
/// </summary>
public static class Layers
{
	/// <summary>
	/// For example, sReflection holds "Reflection" and sLensFlare holds "LensFlare".
	/// </summary>
	public const string sReflection = "Reflection";
	public const string sReflectionAndRender = "ReflectionAndRender";
	public const string sShipHullCollider = "ShipHullCollider";
	public const string sTerrainProjectileCollider = "TerrainProjectileCollider";
	public const string sTerrainBorderCollider = "TerrainBorderCollider";
	public const string sLensFlare = "LensFlare";
	public const string sNavigation = "Navigation";
	public const string sShipDeckAndTowerCollider = "ShipDeckAndTowerCollider";
}
