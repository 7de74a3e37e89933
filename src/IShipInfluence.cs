/// <summary>
/// Implemented by ShipInfluence, a timed effect on a ship. The game only ever uses ShipInfluence
/// itself, so nothing is called through this interface.
/// </summary>
public interface IShipInfluence
{
}
