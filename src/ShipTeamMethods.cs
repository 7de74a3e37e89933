using UnityEngine;

public static class ShipTeamMethods 
{

	public static ShipTeam GetOther(this ShipTeam team)
	{

		if (team == ShipTeam.Blue)
		{
		
			return ShipTeam.Red;
		
		}
		else
		{
		
			return ShipTeam.Blue;
		
		}

	}

}
