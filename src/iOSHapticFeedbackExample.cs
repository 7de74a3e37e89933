/*
 * Draws one GUI button per haptic feedback type; clicking a button triggers that type.
 */
using UnityEngine;

public class iOSHapticFeedbackExample : MonoBehaviour
{
	void OnGUI()
	{
		var feedbackTypes = (iOSHapticFeedback.iOSFeedbackType[])System.Enum.GetValues( typeof( iOSHapticFeedback.iOSFeedbackType ) );

		// we can't use ForEach because of closures
		for( int i = 0; i < feedbackTypes.Length; i++ )
		{
			// Buttons stack 60 pixels apart, so the third button (i=2) sits at y=120.
			if( GUI.Button( new Rect( 0, i * 60, 300, 50 ), "Trigger " + feedbackTypes[i] ) )
				iOSHapticFeedback.Instance.Trigger( feedbackTypes[i] );
		}
	}
}
