/*
 * Returns the opposing team; any value other than PlayerTeam maps to PlayerTeam.
 */
using UnityEngine;

public static class ShipTeamMethods 
{

	public static ShipTeam GetOther(this ShipTeam team)
	{

		if (team == ShipTeam.PlayerTeam)
		{
		
			return ShipTeam.EnemyTeam;
		
		}
		else
		{
		
			return ShipTeam.PlayerTeam;
		
		}

	}

}
