// Stands in for the Android runtime-permissions plug-in (AndroidPermissionsManager, AndroidPermissionCallback):
// on this machine every permission, the storage one included, is granted.
using System;

public class AndroidPermissionCallback
{
    private readonly Action<string> mOnGranted;
    private readonly Action<string> mOnDenied;

    public AndroidPermissionCallback(Action<string> onGrantedCallback, Action<string> onDeniedCallback)
    {
        mOnGranted = onGrantedCallback;
        mOnDenied = onDeniedCallback;
    }

    internal void Granted(string permission)
    {
        if (mOnGranted != null)
        {
            mOnGranted(permission);
        }
    }
}

public static class AndroidPermissionsManager
{
    public static bool IsPermissionGranted(string permissionName)
    {
        return true;
    }

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        foreach (string permission in permissionNames)
        {
            callback.Granted(permission);
        }
    }
}
