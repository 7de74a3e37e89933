// Stands in for the iOS haptic feedback plug-in (iOSHapticFeedback): there is no vibration motor here, so
// Trigger does nothing.
using UnityEngine;

public class iOSHapticFeedback : MonoBehaviour
{
    public enum iOSFeedbackType
    {
        SelectionChange,
        ImpactLight,
        ImpactMedium,
        ImpactHeavy,
        Success,
        Warning,
        Failure
    }

    private static iOSHapticFeedback sInstance;

    public static iOSHapticFeedback Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new GameObject(typeof(iOSHapticFeedback).Name).AddComponent<iOSHapticFeedback>();
            }
            return sInstance;
        }
    }

    public void Trigger(iOSFeedbackType feedbackType)
    {
    }
}
