/*
 * Steps through the Android permissions in mPermissions one at a time as a state machine in
 * Update, optionally showing a localized rationale popup first. Then, on one frame, it asks
 * GooglePlayDownloader to fetch the main OBB if no path is found. On later frames it pushes the
 * loading screen scene once the "OBBCheck" resource loads. The callbacks from the popup and the
 * permission request only change mPermissionState; Update acts on it on a later frame.
 */
using UnityEngine;

public class InitSceneController : MonoBehaviour
{
	private const string cOBBCheckFileName = "OBBCheck";

	/// <summary>
	/// The machine starts in RequestNext, the enum's default value.
	/// </summary>
	private enum PermissionState
	{
		RequestNext,
		ShowRationale,
		ContinueAfterRationale,
		WaitingForResponse,
		Granted,
		Denied,
		Done
	}

	private PermissionState mPermissionState;

	/// <summary>
	/// Parallel to mPermissionsRationale: each permission is paired with the localization key at
	/// the same index.
	/// </summary>
	private string[] mPermissions = {"android.permission.WRITE_EXTERNAL_STORAGE"};
	private string[] mPermissionsRationale = {"StoragePermission"};
	
	private int mCurrentPermission = 0;


	private bool mTestedForOBB = false;

	private void Start()
	{
	}

	private void Update()
	{
		if (mPermissionState == PermissionState.RequestNext)
		{
			if (mCurrentPermission < mPermissions.Length)
			{
				if (!AndroidPermissionsManager.IsPermissionGranted(mPermissions[mCurrentPermission]))
				{
					// The rationale popup is shown only when the check resource loads; otherwise
					// the request goes out directly.
					if (Resources.Load<Object>(cOBBCheckFileName))
					{
						mPermissionState = PermissionState.ShowRationale;
						string xText = SmartLocalization.LanguageManager.Instance.GetTextValue(mPermissionsRationale[mCurrentPermission]);
						PopupsManager.Instance.ShowDefaultOkNotification("Android".ToUpper(), xText.ToUpper(), delegate
						{
							mPermissionState = PermissionState.ContinueAfterRationale;
						});
					}
					else
					{
						mPermissionState = PermissionState.ContinueAfterRationale;
					}
				}
				else
				{
					mPermissionState = PermissionState.Granted;
				}
			}
			else
			{
				mPermissionState = PermissionState.Done;
			}
		}
		else if (mPermissionState == PermissionState.ContinueAfterRationale)
		{
			// Moves to WaitingForResponse first so the request is sent only once; the callbacks
			// then set Granted or Denied.
			mPermissionState = PermissionState.WaitingForResponse;
			AndroidPermissionsManager.RequestPermission(new []{mPermissions[mCurrentPermission]}, new AndroidPermissionCallback(delegate(string grantedPermission)
			{
				mPermissionState = PermissionState.Granted;
			},
			delegate(string deniedPermission)
			{
				mPermissionState = PermissionState.Denied;
			} ));
		}
		else if (mPermissionState == PermissionState.Granted)
		{
			mCurrentPermission++;
			mPermissionState = PermissionState.RequestNext;
		}
		else if (mPermissionState == PermissionState.Denied)
		{
			mCurrentPermission++;
			mPermissionState = PermissionState.RequestNext;
		}
		// after permissions
		else if (mPermissionState == PermissionState.Done)
		{
			// these tests will happen just once
			if (!mTestedForOBB)
			{
				mTestedForOBB = true;
				
				string xExpansionFilePath = GooglePlayDownloader.GetExpansionFilePath();
				string xObbPath = GooglePlayDownloader.GetMainOBBPath(xExpansionFilePath);
				if (xObbPath == null)
				{
					// newly installed, no obb
					GooglePlayDownloader.FetchOBB();
				}
			} 
			else 
			{
				// Resources.Load returns null while the asset is unavailable, so this retries
				// every frame until it loads.
				if (Resources.Load<Object>(cOBBCheckFileName))
				{
					MySceneManager.InstantPushScene(Scenes.LOADING_SCREEN_SCENE);
				}
			}

		}
	}
}
