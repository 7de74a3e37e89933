/// <summary>
/// Lists eight death reasons, from Leave at 0 through InfluenceFlooding at 7.
/// </summary>
public enum ShipDieReason
{
	Leave,
	MainGuns,
	AntiShipGuns,
	Torpedo,
	TorpedoBomber,
	DiveBomber,
	InfluenceFire,
	InfluenceFlooding
}
