using UnityEngine;

/// <summary>
/// The ship model of the menu scenes and the camera that orbits it. Each menu scene gets its own
/// controller on first use; the controller and the ship go with the scene.
/// </summary>
public class MenuShipController : MonoBehaviour
{
    private static readonly float sPitch = 12.0f;
    private static readonly float sDragSpeed = 0.25f;
    private static readonly float sCameraSpeed = 5.0f;

    private static MenuShipController sInstance;

    /// <summary>
    /// Where the camera stands instead of its orbit; null for the orbit.
    /// </summary>
    public Transform mOverrideCameraTransform;
    /// <summary>
    /// What the camera looks at instead of the ship; null for the ship.
    /// </summary>
    public Transform mCameraFocusPoint;

    private Ship mShip;
    private float mYaw;
    private float mLastDragX;

    public static MenuShipController Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new GameObject(typeof(MenuShipController).Name).AddComponent<MenuShipController>();
            }
            return sInstance;
        }
    }

    public void InstantiateCurrentInUseShip()
    {
        InstantiateShip(PlayerShipsState.Instance.GetCurrentInUseShip());
    }

    /// <summary>
    /// Replaces the shown ship, for example to preview one in the store.
    /// </summary>
    public void InstantiateShip(string shipName)
    {
        if (mShip != null)
        {
            Destroy(mShip.gameObject);
        }
        mShip = Ships.Instance.GetMenuInstance(shipName);
        ResetCamera();
    }

    /// <summary>
    /// A scene that asks for the ship before its controller has built one gets the ship in use.
    /// </summary>
    public Ship GetCurrentShip()
    {
        if (mShip == null)
        {
            InstantiateCurrentInUseShip();
        }
        return mShip;
    }

    /// <summary>
    /// Outlines the weapons of one class of the shown ship.
    /// </summary>
    public void SetWeaponClassOutline(ShipWeaponType weapon, int classIndex, bool selected)
    {
        GetCurrentShip().GetShipData().GetWeaponClassOptions(weapon, classIndex).SetOutline(selected);
    }

    /// <summary>
    /// Back to the ship's own view angle.
    /// </summary>
    public void ResetCamera()
    {
        if (mShip != null)
        {
            mYaw = mShip.GetCameraLook();
        }
    }

    private void LateUpdate()
    {
        Camera camera = Camera.main;
        if (camera == null || mShip == null)
        {
            return;
        }

        // Dragging turns the orbit around the ship.
        if (Input.GetMouseButtonDown(0))
        {
            mLastDragX = Input.mousePosition.x;
        }
        else if (Input.GetMouseButton(0))
        {
            mYaw += (Input.mousePosition.x - mLastDragX) * sDragSpeed;
            mLastDragX = Input.mousePosition.x;
        }

        Vector3 shipCenter = mShip.transform.position + Vector3.up * mShip.GetCameraHeight();
        Vector3 target = mCameraFocusPoint != null ? mCameraFocusPoint.position : shipCenter;
        Vector3 position;
        if (mOverrideCameraTransform != null)
        {
            position = mOverrideCameraTransform.position;
        }
        else
        {
            float distance = mShip.GetCameraBox().z + mShip.GetCameraZoom();
            position = shipCenter + Quaternion.Euler(sPitch, mYaw, 0.0f) * Vector3.back * distance;
        }

        // The camera eases to its place, so a new focus or a reset glides there.
        float t = Mathf.Clamp01(Time.deltaTime * sCameraSpeed);
        camera.transform.position = Vector3.Lerp(camera.transform.position, position, t);
        if (target != position)
        {
            camera.transform.rotation = Quaternion.Slerp(camera.transform.rotation, Quaternion.LookRotation(target - position), t);
        }
    }
}
