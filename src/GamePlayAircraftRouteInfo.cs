/// <summary>
/// Shows the planned route's length and flight time as two UI labels beside the target marker, only
/// on aircraft carriers and only while placement is active. Start removes the object for other ship
/// types and hides it at zero scale. ManualUpdate, called from outside, reveals it while placing,
/// refreshes the texts when their rounded values change, and projects two world points beside the
/// marker into the parent rect to position the labels.
/// </summary>
public class GamePlayAircraftRouteInfo : UnityEngine.MonoBehaviour {
    private static GamePlayAircraftRouteInfo sInstance;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text mRouteLength;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text mTimeToFly;

    [UnityEngine.SerializeField]
    private GamePlayAircraftCarrierRoutes mRoutes;

    private UnityEngine.RectTransform mParentRectTransform;

    /// <summary>
    /// -1 marks that nothing has been shown yet, so the first ManualUpdate writes both texts.
    /// </summary>
    private int mLastRouteLength = -1;
    private int mLastTimeToFly = -1;

    #region interface
    public static GamePlayAircraftRouteInfo Instance {
        get {
            return sInstance;
        }
    }
    #endregion

    #region unity_methods
    private void Awake() {
        // Whichever object runs Awake last becomes the instance.
        sInstance = this;
    }

    private void Start() {
        string shipName = PlayerShipsState.Instance.GetCurrentInUseShip();
        ShipData shipData = ShipsData.Instance.GetShipData(shipName);
        if (shipData.GetShipType() != ShipType.AircraftCarrier) {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }

        mParentRectTransform = transform.parent.GetComponent<UnityEngine.RectTransform>();

        transform.localScale = UnityEngine.Vector3.zero;
    }
    #endregion

    #region interface
    public void ManualUpdate() {
        if (GamePlayAircraftCarrierShipWeaponsController.Instance.IsPlacing()) {
            transform.localScale = UnityEngine.Vector3.one;
			GamePlayCarrierWarplaneRoute route = mRoutes.GetCurrentRoute();

            float routeLength = route.GetRouteLength();
			// Flight time is the route length divided by 160.
			float timeToFly = routeLength/160.0f;

			// The length text is rebuilt only when the value from MyMath.LastDivisible with 100
			// changes, although the text itself shows the unrounded length truncated to int.
			int roundedLength = MyMath.LastDivisible(UnityEngine.Mathf.RoundToInt(routeLength),100);
			if(mLastRouteLength != roundedLength) {
				mLastRouteLength = roundedLength;
				mRouteLength.text = GamePlayStringsPool.Instance.GetDistance((int)routeLength);
			}

			// Time is compared in whole seconds, and the shown value adds the take-off time
			// between the carrier's takeoff start and end.
			int roundedTime = UnityEngine.Mathf.RoundToInt(timeToFly);
			if(mLastTimeToFly != roundedTime) {
				mLastTimeToFly = roundedTime;
                Ship myShip = GamePlayShipsManager.Instance.GetPlayerShip();
                CarrierWarplanesManager carrierWarplanesManager = myShip.GetCarrierWarplanesManager();

                float takeOffTime = InAirCarrierWarplaneInstance.GetTakeOffTime(carrierWarplanesManager.GetTakeoffStart().position, 
                    carrierWarplanesManager.GetTakeoffEnd().position);
				mTimeToFly.text = GamePlayStringsPool.Instance.GetWholeSecondDelay((int)(timeToFly + takeOffTime));
			}

            UnityEngine.Camera worldCamera = GamePlayGlobalData.Instance.GetWorldCamera();
            // Direction at camera yaw minus 90 degrees, the camera's left on the water; the labels
            // sit 55 units either side of the icon center, length on the left and time on the
            // right.
            float rad = (worldCamera.transform.eulerAngles.y - 90) * UnityEngine.Mathf.Deg2Rad;
            UnityEngine.Vector3 offset = new UnityEngine.Vector3(UnityEngine.Mathf.Sin(rad), 0, UnityEngine.Mathf.Cos(rad)) * 55.0f;
            
			UnityEngine.Vector3 center = route.GetPoint(route.PointsCount() - 1);
			UnityEngine.Vector3 last = route.GetPoint(route.PointsCount() - 2);
            // The same 25-unit pull-back from the final point as the icon drawn in
            // GamePlayAircraftCarrierRoutes.
            center = center + (center - last).normalized * -25.0f;

			UnityEngine.Vector3 lengthWorldPoint = center + offset;
			UnityEngine.Vector3 timeWorldPoint = center - offset;

            UnityEngine.Rect rect = mParentRectTransform.rect;

            // Viewport coordinates minus 0.5 are relative to the screen center, then scaled by the
            // parent rect size; the -10 and +10 nudge the two labels further apart.
            UnityEngine.Vector3 lengthScreenPoint = worldCamera.WorldToViewportPoint(lengthWorldPoint) - new UnityEngine.Vector3(0.5f, 0.5f, 0.0f);
            UnityEngine.Vector3 timeScreenPoint = worldCamera.WorldToViewportPoint(timeWorldPoint) - new UnityEngine.Vector3(0.5f, 0.5f, 0.0f);

            mRouteLength.GetComponent<UnityEngine.RectTransform>().anchoredPosition = new UnityEngine.Vector2(lengthScreenPoint.x * rect.width - 10.0f, lengthScreenPoint.y * rect.height);
			mTimeToFly.GetComponent<UnityEngine.RectTransform>().anchoredPosition = new UnityEngine.Vector2(timeScreenPoint.x * rect.width + 10.0f, timeScreenPoint.y * rect.height);
		} else {
            transform.localScale = UnityEngine.Vector3.zero;
        }
    }
    #endregion
}
