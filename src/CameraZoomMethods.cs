///=============================================================================
using UnityEngine;

public static class CameraZoomMethods
{
	/// <summary>
	/// Clamps a zoom value into the range NEAR to BINOCULUS, inclusive, using the enum's ordering;
	/// values already inside come back unchanged.
	/// </summary>
	public static CameraZoom ClampToOrbit( this CameraZoom zoom )
	{
		if( zoom > CameraZoom.BINOCULUS )
		{
			zoom = CameraZoom.BINOCULUS;
		}
		else if( zoom < CameraZoom.NEAR )
		{
			zoom = CameraZoom.NEAR;
		}

		return zoom;
	}
}
