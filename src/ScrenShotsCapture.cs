/*
 * Editor-only singleton that saves numbered PNG screenshots when Tab is pressed, or on a timer
 * once SetSetAutoCapture turns auto capture on. The Instance getter lazily creates a persistent
 * host object for the component. Update checks input and elapsed time each frame, and Capture
 * writes the file, records the time and advances the counter.
 */
using UnityEngine;
public class ScrenShotsCapture : MonoBehaviour
{
	public static ScrenShotsCapture Instance
	{
		get
		{
			if(sInstance == null)
			{
				GameObject screenShotsCaptureGO = new GameObject(typeof(ScrenShotsCapture).Name);
				sInstance = screenShotsCaptureGO.AddComponent<ScrenShotsCapture>();
				DontDestroyOnLoad(screenShotsCaptureGO);
			}

			if(!Application.isEditor)
			{
				CSLog.ThrowException("ScrenShotsCapture: Not editor");
			}

			return sInstance;
		}
	}

	private void Update()
	{
		// mLastCapture starts at 0, so with auto capture on and an interval of 1 the first shot is
		// taken once Time.time reaches 1.
		if(Input.GetKeyDown(KeyCode.Tab) || (mAutoCapture && Time.time - mLastCapture >= mCaptureInterval))
		{
			Capture();
		}
	}

	public void SetSetAutoCapture(bool state, float interval)
	{
		mAutoCapture = state;
		mCaptureInterval = interval;
	}

	private void Capture()
	{
		Application.CaptureScreenshot("C:\\Users\\Admin\\Desktop\\Screens\\screen" + mScreenCounter + ".png");
		mLastCapture = Time.time;
		++mScreenCounter;
	}

	#region [FIELDS] :

	private static ScrenShotsCapture sInstance;
	private float mLastCapture;
	private int mScreenCounter;
	private bool mAutoCapture = false;
	private float mCaptureInterval = 1f;

	#endregion
}
