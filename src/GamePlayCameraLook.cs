using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using Easing;


/// <summary>
/// Camera controller.
/// </summary>
public class GamePlayCameraLook : MonoBehaviour
{
    /// <summary>
    /// Time to enter spectating mode.
    /// </summary>
    private const float sSpectatingEnterTime = 1.0f;

    /// <summary>
    /// Time to enter battle end mode.
    /// </summary>
    private const float sBattleEndEnterTime = 1.0f;

    /// <summary>
    /// Hit duration
    /// </summary>
    private const float sShakeTime = 1.5f;

    /// <summary>
    /// Instance.
    /// </summary>
    private static GamePlayCameraLook sInstance;

    /// <summary>
    /// This camera's state.
    /// </summary>
    private CameraState mState;
    
    /// <summary>
    /// Calibration state.
    /// </summary>
    private Vector3 mCalibratedState;

    /// <summary>
    /// True after initial start look direction was computed.
    /// </summary>
    private bool mStartLookInited = false;

    /// <summary>
    /// Default camera look.
    /// </summary>
    private Vector2 mDefaultLook;
    
    /// <summary>
    /// Position camera should start looking at.
    /// </summary>
    private Vector2 mStartLook;
    
    /// <summary>
    /// Currently computed look
    /// </summary>
    private Vector2 mCurrentLook;
    
    /// <summary>
    /// Targeted look postion.
    /// </summary>
    private Vector2 mTargetLook;
    
    /// <summary>
    /// Time when moving to start position started.
    /// </summary>
    private float mMovingToStartPositionTime;
    
    /// <summary>
    /// Time when flying started.
    /// </summary>
    private float mSpectatingStartTime;
    
    /// <summary>
    /// Position we're "flying" around in.
    /// </summary>
    private Vector3 mSpectatingPos;

    /// <summary>
    /// First position of fingers.
    /// </summary>
    private Dictionary<int, Vector2> mFingerStartPos;

    /// <summary>
    /// Last position of fingers.
    /// </summary>
    private Dictionary<int, Vector2> mFingerLastPos;

    /// <summary>
    /// Start mouse position
    /// </summary>
    private Vector3 mStartMousePosition;

    /// <summary>
    /// Last mouse position
    /// </summary>
    private Vector3 mLastMousePosition;

    /// <summary>
    /// Place where camera should be looking at, when in carrier route placing mode.
    /// </summary>
    private Vector3 mCarrierRoutePlacingPos;

    /// <summary>
    /// Battle end time.
    /// </summary>
    private float mBattleEndTime;

    #region Zoom members

    /// <summary>
    /// Current zoom.
    /// </summary>
    private CameraZoom mCurrentZoom;
    
    /// <summary>
    /// Last zoom.
    /// </summary>
    private CameraZoom mLastZoom;
    
    /// <summary>
    /// Are we in the middle of zooming?
    /// </summary>
    private bool mIsZooming;
    
    /// <summary>
    /// Time when zooming started.
    /// </summary>
    private float mZoomChangeTime;

    #endregion

    /// <summary>
    /// Shake start time.
    /// </summary>
    private float mLastShakeTime;

    /// <summary>
    /// Shake intensity of last shake.
    /// </summary>
    private float mLastShakeIntensity;

    /// <summary>
    /// Sensitivity.
    /// </summary>
    private float mSensitivity;

    /// <summary>
    /// Ray cast hits.
    /// </summary>
    private RaycastHit[] mRayCastHits;

    /// <summary>
    /// Terrain collider layer mask.
    /// </summary>
    private int mTerrainColliderLayerMask;

    /// <summary>
    /// Control type.
    /// </summary>
    private ControlType mControlType;

    /// <summary>
    /// Cache camera.
    /// </summary>
    private Camera mWorldCamera;

    /// <summary>
    /// Current spectating altitude.
    /// </summary>
    private float mCurrentSpectatingAltitude = 100f;

    #region PROPERTIES

    /// <summary>
    /// Gets instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static GamePlayCameraLook Instance
    {
        get { return sInstance; }
    }

    #endregion
    
    #region API
    
    /// <summary>
    /// Called on awake.
    /// </summary>
    private void Awake()
    {
        // Static accessor points at the most recently awakened instance; a second camera look in
        // the scene would replace the first.
        sInstance = this;
        // Fixed buffer of ten for the non-allocating terrain raycast; hits beyond ten are dropped
        // and never compared for the closest one.
        mRayCastHits = new RaycastHit[10];
        mFingerStartPos = new Dictionary<int, Vector2>();
        mFingerLastPos = new Dictionary<int, Vector2>();
        // The world camera is cached once here, so every pose in LateUpdate is written to this one
        // camera.
        mWorldCamera = GamePlayGlobalData.Instance.GetWorldCamera();
    }
    
    /// <summary>
    /// Called on start up.
    /// </summary>
    private void Start()
    {
        // Sensitivity.
        mSensitivity = GameData.Instance.GetSettings().CurrentSensitivity();
        // Settings are read once at start; changes to sensitivity or control type made later are
        // not picked up by this instance.
        mControlType = GameData.Instance.GetSettings().CurrentControlType();
    
        // Cache terrain collider mask.
        mTerrainColliderLayerMask = 1 << LayerMask.NameToLayer("TerrainProjectileCollider");
    }
    
    /// <summary>
    /// Gets camera state.
    /// </summary>
    /// <returns>
    /// The state.
    /// </returns>
    public CameraState GetState()
    {
        return mState;
    }

    /// <summary>
    /// Starts orbiting around the player ship.
    /// </summary>
    /// <param name='calibratedState'>
    /// Calibrated device tilt.
    /// </param>
    public void StartOrbiting(Vector3 calibratedState)
	{
        // Only the first call from DEFAULT starts the intro move; later calls are ignored, so
        // calibration cannot be reset this way.
        if (mState != CameraState.IN_START_POSITION)
        {
            return;
        }

        mState = CameraState.MOVING_TO_START_POSITION;
        mMovingToStartPositionTime = Time.time;

        // Zoom.
        mIsZooming = true;
        // The zoom blend starts from START, so GetViewAngleConstraints and GetCamerLook are called
        // with START for the first 0.3 seconds.
        mLastZoom = CameraZoom.START;
        mCurrentZoom = CameraZoom.NEAR;
        mZoomChangeTime = Time.time;
        
        // Calibration state.
        mCalibratedState = calibratedState;
    }

    /// <summary>
    /// Starts active carrier route placing.
    /// </summary>
    public void StartCarrierRoutePlacing()
    {
        if (mState != CameraState.ORBITING)
        {
            return;
        }

        mState = CameraState.CARRIER_ROUTE_PLACING;
        // Route placing is centred on where the camera currently sits at the present zoom, so the
        // top view opens above the same spot.
        mCarrierRoutePlacingPos = GetCamerLook(mCurrentZoom, mTargetLook).mPosition;

        // Zoom.
        mIsZooming = true;
        mLastZoom = mCurrentZoom;
        mCurrentZoom = CameraZoom.CARRIER_ROUTE_PLACING;
        mZoomChangeTime = Time.time;
    }

    /// <summary>
    /// Ends active carrier route placing.
    /// </summary>
    public void EndCarrierRoutePlacing()
    {
        if (mState != CameraState.CARRIER_ROUTE_PLACING)
        {
            return;
        }
        
        mState = CameraState.ORBITING;

        // Zoom.
        mIsZooming = true;
        mLastZoom = CameraZoom.CARRIER_ROUTE_PLACING;
        mCurrentZoom = CameraZoom.NEAR;
        mZoomChangeTime = Time.time;
    }

    /// <summary>
    /// Starts spectating.
    /// </summary>
    public void StartSpectating()
    {
        // Spectating can begin only from orbiting or route placing; from DEFAULT, intro or battle
        // end the call is ignored.
        if (mState != CameraState.ORBITING && mState != CameraState.CARRIER_ROUTE_PLACING)
        {
            return;
        }

        mState = CameraState.SPECTATING_ENTER;

        // Zoom.
        mIsZooming = true;
        mLastZoom = mCurrentZoom;
        mCurrentZoom = CameraZoom.FAR;
        mZoomChangeTime = Time.time;
        // Tilts the target look twenty degrees downward so the far view starts out looking at the
        // sea around the ship.
        mTargetLook.y = -20f;

        mSpectatingStartTime = Time.time;
    }

    /// <summary>
    /// Called when battle is finished.
    /// </summary>
    public void OnBattleFinished()
    {
        // Repeated battle-finished calls are ignored so the enter timer is not restarted; any
        // other state, including spectating, is overridden.
        if (mState == CameraState.BATTLE_END_ENTER || mState == CameraState.BATTLE_END_ACTIVE)
        {
            return;
        }
        
        mState = CameraState.BATTLE_END_ENTER;
        mBattleEndTime = Time.time; 
    }

    /// <summary>
    /// Zooms in
    /// </summary>
    public void ZoomIn()
    {
        // A zoom step is refused while a blend is in progress, so a held button advances at most
        // one level per 0.3 seconds.
        if (mIsZooming || mState != CameraState.ORBITING)
        {
            return;
        }

        mIsZooming = true;
        mLastZoom = mCurrentZoom;
        // Adds one to the enum value and lets ClampToOrbit keep the result inside the orbit
        // levels.
        mCurrentZoom = CameraZoomMethods.ClampToOrbit(mCurrentZoom + 1);
        mZoomChangeTime = Time.time;
    }
    
    /// <summary>
    /// Zooms out.
    /// </summary>
    public void ZoomOut()
    {
        if (mIsZooming || mState != CameraState.ORBITING)
        {
            return;
        }
        
        mIsZooming = true;
        mLastZoom = mCurrentZoom;
        mCurrentZoom = CameraZoomMethods.ClampToOrbit(mCurrentZoom - 1);
        mZoomChangeTime = Time.time;
    }
    
    /// <summary>
    /// Gets the zoom.
    /// </summary>
    /// <returns>
    /// The zoom.
    /// </returns>
    public CameraZoom GetZoom()
    {
        return mCurrentZoom;
    }

    /// <summary>
    /// Call this to simulate a swipe.
    /// </summary>
    /// <param name='delta'>
    /// Finger delta.
    /// </param>
    public void OnSwiped(Vector2 delta)
    {
        if (mState != CameraState.ORBITING && mState != CameraState.CARRIER_ROUTE_PLACING)
        {
            return;
        }

        // Delta.
        float xDelta = (delta.x / (float) Screen.width) * 150f * mSensitivity;
        float yDelta = (delta.y / (float) Screen.height) * 100f * mSensitivity;

        // Apply offset.
        if (MyMath.Aprox(mWorldCamera.fieldOfView, 60f, 0.01f))
        {
            mTargetLook += new Vector2(xDelta, yDelta);
        }
        else
        {
            mTargetLook += new Vector2(xDelta * 0.5f, yDelta * 0.5f) * (mWorldCamera.fieldOfView / 60f);
        }
    }

    /// <summary>
    /// Controller moved forward.
    /// </summary>
    public void OnMovementControllerForward()
    {
        OnMovement(mCurrentLook.x);
    }

    /// <summary>
    /// Controller moved back.
    /// </summary>
    public void OnMovementControllerBack()
    {
        // Directions are relative to the current camera yaw: back is +180, left −90, right +90.
        OnMovement(mCurrentLook.x + 180f);
    }

    /// <summary>
    /// Controller moved left.
    /// </summary>
    public void OnMovementControllerLeft()
    {
        OnMovement(mCurrentLook.x - 90f);
    }

    /// <summary>
    /// Controller moved right.
    /// </summary>
    public void OnMovementControllerRight()
    {
        OnMovement(mCurrentLook.x + 90f);
    }

    /// <summary>
    /// Moved up.
    /// </summary>
    public void OnMovementControllerUp()
    {
        OnUpDown(1f);
    }

    /// <summary>
    /// Moved down.
    /// </summary>
    public void OnMovementControllerDown()
    {
        OnUpDown(-1f);
    }

    /// <summary>
    /// Shake.
    /// </summary>
    public void Shake(float intensity)
    {
        // A new shake replaces the running one only if the old one has ended or the new one is at
        // least as strong, so weak hits do not cut short a strong shake.
        if (Time.time - mLastShakeTime > sShakeTime || intensity >= mLastShakeIntensity)
        {
            mLastShakeTime = Time.time;
            mLastShakeIntensity = intensity;
        }
    }
    
    #endregion

    #region Camera controller

    /// <summary>
    /// Movement.
    /// </summary>
    /// <param name='angle'>
    /// Angle.
    /// </param>
    private void OnMovement(float angle)
    {
        var mapInstance = MapsManager.Instance.GetCurrentMapInstance();
        if (mState == CameraState.CARRIER_ROUTE_PLACING)
        {
            angle *= Mathf.Deg2Rad;
            // Yaw in degrees is turned into a heading on the water plane, with 0 along +Z and 90
            // along +X. The speed is 1000 units per second, scaled by frame time.
            mCarrierRoutePlacingPos += new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle)) * 1000f * Time.deltaTime;
            // The point is clamped to the level boundaries after every step so the top view cannot
            // drift off the map.
            mCarrierRoutePlacingPos = mapInstance.GetLevelBoundaries().ClampPoint(mCarrierRoutePlacingPos);
        }
        else if (mState == CameraState.SPECTATING_ACTIVE)
        {
            angle *= Mathf.Deg2Rad;
            // Free spectating moves at half the route-placing speed, 500 units per second, and is
            // also kept inside the level boundaries.
            mSpectatingPos += new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle)) * 500f * Time.deltaTime;
            mSpectatingPos = mapInstance.GetLevelBoundaries().ClampPoint(mSpectatingPos);
        }
    }

    /// <summary>
    /// Up or down.
    /// </summary>
    /// <param name="value">Direction of the altitude change.</param>
    private void OnUpDown(float value)
    {
        if (mState == CameraState.SPECTATING_ACTIVE)
        {
            // Altitude moves at 250 units per second and is clamped to 30 through 500.
            mCurrentSpectatingAltitude = Mathf.Clamp(mCurrentSpectatingAltitude + value * Time.deltaTime * 250f, 30f, 500f);
        }
    }

    /// <summary>
    /// Late update.
    /// </summary>
    private void LateUpdate()
    {
        // Player ship.
        var playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        // Nothing is updated until the player ship exists, and the start look is not chosen before
        // that either.
        if (playerShip == null)
        {
            return;
        }

        // Figure start look.
        if (!mStartLookInited)
        {
            mStartLookInited = true;

            // Compute some default look direction.
            var direction = MyMath.GetRandomInt(0, 3);
            if (direction == 0)
            {
                mDefaultLook = new Vector2(playerShip.transform.eulerAngles.y + 150f, -3f);
            }
            else if (direction == 1)
            {
                mDefaultLook = new Vector2(playerShip.transform.eulerAngles.y - 150f, -3f);
            }
            else if (direction == 2)
            {
                mDefaultLook = new Vector2(playerShip.transform.eulerAngles.y + 25f, -3f);
            }
            else
            {
                mDefaultLook = new Vector2(playerShip.transform.eulerAngles.y - 25f, -3f);
            }

            // Take ship rotation.
            mStartLook = new Vector2(playerShip.transform.eulerAngles.y, 0f);
        }

        if (mState == CameraState.IN_START_POSITION)
        {
            // While idle, the target and current look are held together so the intro starts from
            // the default angle with no lag.
            mTargetLook = mCurrentLook = mDefaultLook;
        }
        else if (mState == CameraState.MOVING_TO_START_POSITION)
        {
            // The intro lasts 0.8 seconds. For example, at 0.4 seconds t is 0.5 and the cubic ease
            // is at the midpoint.
            float t = ((Time.time - mMovingToStartPositionTime) / 0.8f);
            if (t >= 1f)
            {
                mState = CameraState.ORBITING;
                mTargetLook = mStartLook;
            }
            else
            {
                mTargetLook = Vector2.Lerp(mDefaultLook, mStartLook, Cubic.InOut(t));
            }
        }
        else if (mState == CameraState.ORBITING)
        {
            if (Application.isMobilePlatform && mControlType == ControlType.Accelerometer)
            {
                // Apply tilt.
                float xLook;
                float yLook;
            
                xLook = Input.acceleration.x;

                // The accelerometer axis nearer to gravity at calibration time is used for pitch.
                // This keeps tilt usable whether the device was held upright or flat.
                if (Mathf.Abs(mCalibratedState.y) < Mathf.Abs(mCalibratedState.z))
                {
                    yLook = Input.acceleration.y - mCalibratedState.y;
                }
                else
                {
                    yLook = -(Input.acceleration.z - mCalibratedState.z);
                }

                // Tilt is added on every frame, so holding the device tilted keeps the camera
                // turning at a steady rate rather than moving to a fixed angle.
                Vector3 gyroscopeOffset = new Vector2(xLook, -yLook) * mSensitivity;
                mTargetLook += new Vector2(gyroscopeOffset.x, gyroscopeOffset.y) * (mWorldCamera.fieldOfView / 60f) * 2f;
            }
        }
        else if (mState == CameraState.SPECTATING_ENTER)
        {
            if (Time.time - mSpectatingStartTime >= sSpectatingEnterTime)
            {
                // Start spectating.
                mState = CameraState.SPECTATING_ACTIVE;
                // Spectating starts above the point the far camera reached. The ground point is
                // stored at y = 0 and the height is kept separately.
                mSpectatingPos = GetCamerLook(mCurrentZoom, mTargetLook).mPosition;
                mCurrentSpectatingAltitude = mSpectatingPos.y;
                mSpectatingPos.y = 0f;
                    
                // Zoom!
                mIsZooming = true;
                mLastZoom = mCurrentZoom;
                mCurrentZoom = CameraZoom.SPECTATING;
                mZoomChangeTime = Time.time;
            }
        }
        else if (mState == CameraState.SPECTATING_ACTIVE)
        {
            // Only drags that began on the right half of the screen steer the look, and only one
            // such finger is used each frame.
            if (Application.isMobilePlatform)
            {
                // Touch fingers.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    // Get finger info.
                    var pos = Input.touches[i].position;
                    var index = Input.touches[i].fingerId;
                    
                    // Handle different touch phases.
                    if (Input.touches[i].phase == TouchPhase.Began)
                    {
                        // Add.
                        mFingerStartPos[index] = pos;
                        mFingerLastPos[index] = pos;
                    }
                    else if (mFingerStartPos.ContainsKey(index) && mFingerLastPos.ContainsKey(index))
                    {
                        if (Input.touches[i].phase == TouchPhase.Moved)
                        {
                            // Drag.
                            var start = mFingerStartPos[index];
                            
                            if (start.x > Screen.width * 0.5f)
                            {
                                // In the right part of the screen.
                                var delta = pos - mFingerLastPos[index];
                                mFingerLastPos[index] = pos;
                                
                                // Apply drag.
                                float xDelta = (delta.x / (float) Screen.width) * 200;
                                float yDelta = (delta.y / (float) Screen.height) * 150;
                                mTargetLook += new Vector2(xDelta, yDelta) * mSensitivity;

                                // Only one finger handled.
                                break;
                            }
                        }
                        else if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
                        {
                            // Remove finger.
                            mFingerStartPos.Remove(index);
                            mFingerLastPos.Remove(index);
                        }
                    }
                }
            }
            else
            {
                // Mouse.
                Vector3 mousePosition = Input.mousePosition;
                if (Input.GetMouseButtonDown(0))
                {
                        mStartMousePosition = mousePosition;
                        mLastMousePosition = mousePosition;
                }
                else if (Input.GetMouseButton(0))
                {
                    // Mouse dragging follows the same right-half rule, based on where the button
                    // was pressed.
                    if (mStartMousePosition.x > Screen.width * 0.5f)
                    {
                        // In the right part of the screen.
                        var delta = mousePosition - mLastMousePosition;
                        mLastMousePosition = mousePosition;

                        // Apply drag.
                        float xDelta = (delta.x / (float) Screen.width) * 200;
                        float yDelta = (delta.y / (float) Screen.height) * 150;
                        mTargetLook += new Vector2(xDelta, yDelta) * mSensitivity;
                    }
                }
            }
        }
        else if (mState == CameraState.BATTLE_END_ENTER)
        {
            // Strictly greater than, so the battle-end zoom starts on the first frame more than
            // one second after the battle finished.
            if (Time.time - mBattleEndTime > sBattleEndEnterTime)
            {
                mState = CameraState.BATTLE_END_ACTIVE;
                
                // Zoom!
                mIsZooming = true;
                mLastZoom = mCurrentZoom;
                mCurrentZoom = CameraZoom.BATTLE_END;
                mZoomChangeTime = Time.time;
            }
        }
        else if (mState == CameraState.BATTLE_END_ACTIVE)
        {
        }

        // Camera.
        CameraLook newCameraLook = new CameraLook();
        if (mIsZooming)
        {
            // Zooming.
            float t = (Time.time - mZoomChangeTime) / 0.3f;
            if (t >= 1f)
            {
                // Zoom complete.
                mIsZooming = false;
            }
            else
            {
                t = Quadratic.InOut(t);
            
                Vector2 lastViewAngleConstraints = GetViewAngleConstraints(mLastZoom);
                Vector2 currentViewAngleConstraints = GetViewAngleConstraints(mCurrentZoom);

                // During the blend the current look snaps to the target, so no lag remains when
                // the normal smoothing resumes.
                mCurrentLook = mTargetLook;
                mCurrentLook.y = Mathf.Clamp(mCurrentLook.y, currentViewAngleConstraints.x, currentViewAngleConstraints.y);

                Vector2 lastLook = mTargetLook;
                Vector2 currentLook = mTargetLook;

                lastLook.y = Mathf.Clamp(lastLook.y, lastViewAngleConstraints.x, lastViewAngleConstraints.y);
                currentLook.y = Mathf.Clamp(currentLook.y, currentViewAngleConstraints.x, currentViewAngleConstraints.y);

                CameraLook lastCameraLook = GetCamerLook(mLastZoom, lastLook);
                CameraLook currentCameraLook = GetCamerLook(mCurrentZoom, currentLook);

                newCameraLook = CameraLook.Lerp(lastCameraLook, currentCameraLook, t);
            }
        }
        
        // On the frame a blend completes, this branch sets the pose, so the camera is never left
        // without a pose.
        if (!mIsZooming)
        {
            // Normal mode.
            Vector2 viewAngleConstraints = GetViewAngleConstraints(mCurrentZoom);
            mTargetLook.y = Mathf.Clamp(mTargetLook.y, viewAngleConstraints.x, viewAngleConstraints.y);

            // Moves 10% of the remaining gap each frame, so smoothing speed depends on frame rate.
            mCurrentLook = Vector2.Lerp(mCurrentLook, mTargetLook, 0.1f);
            newCameraLook = GetCamerLook(mCurrentZoom, mCurrentLook);
        }
        
        // Set new look.
        mWorldCamera.transform.position = newCameraLook.mPosition + GetShakingVector();
        mWorldCamera.transform.rotation = newCameraLook.mRotation;
        mWorldCamera.fieldOfView = newCameraLook.mFOV;

        // Alert GUI that camera has changed.
        GamePlayShipInfoIndicators.Instance.ManualUpdate();
        if (GamePlayArmedShipAiming.Instance)
        {
            GamePlayArmedShipAiming.Instance.ManualUpdate();
        }
        if (GamePlayAircraftRouteInfo.Instance)
        {
            GamePlayAircraftRouteInfo.Instance.ManualUpdate();
        }
    }

    /// <summary>
    /// Gets camera look state for the specified zoom and look angle.
    /// </summary>
    /// <param name="zoom">
    /// Zoom.
    /// </param>
    /// <param name="look">
    /// Look angle.
    /// </param>
    private CameraLook GetCamerLook(CameraZoom zoom, Vector2 look)
    {
        if (zoom == CameraZoom.CARRIER_ROUTE_PLACING)
        {
            // Carrier route placing mode.
            return new CameraLook(mCarrierRoutePlacingPos + Vector3.up * 350f, Quaternion.Euler(-look.y, look.x, 0f), 60f);
        }
        else if (zoom == CameraZoom.SPECTATING)
        {
            // Figure out position.
            int hitCount = Physics.RaycastNonAlloc(mSpectatingPos + Vector3.up * 10000f, Vector3.down, mRayCastHits, 20000f, 
                                                   mTerrainColliderLayerMask, QueryTriggerInteraction.Ignore);
            if (hitCount == 0)
            {
                // Hit water.
                return new CameraLook(mSpectatingPos + Vector3.up * mCurrentSpectatingAltitude, Quaternion.Euler(-look.y, look.x, 0f), 60f);
            }
            else
            {
                // Hit terrain.
                int closestHit = 0;
                for (int i = 1; i < hitCount; i++)
                {
                    if (mRayCastHits[i].distance < mRayCastHits[closestHit].distance)
                    {
                        closestHit = i;
                    }
                }
                
                // The chosen spectating height never goes below the terrain hit point, and that
                // floor is also written back to the stored altitude.
                mCurrentSpectatingAltitude = Mathf.Max(mRayCastHits[closestHit].point.y, mCurrentSpectatingAltitude);
                return new CameraLook(mSpectatingPos + mCurrentSpectatingAltitude * Vector3.up, Quaternion.Euler(-look.y, look.x, 0f), 60f);
            }
        }
        else
        {
            // In ship states.
            Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
            // Only the ship's horizontal position is used, so waves and ship bobbing do not move
            // the orbit centre up and down.
            Vector3 shipPosition = Vector3.Scale(playerShip.transform.position, new Vector3(1f, 0f, 1f));
            
            // Cache stuff.
            Bounds bounds = playerShip.GetBounds();
            Vector3 cameraBox = playerShip.GetCameraBox() + Vector3.one * playerShip.GetCameraZoom();
            Vector3 deckPosition = playerShip.GetDeckLevel().localPosition;
            float shipYRotation = playerShip.transform.eulerAngles.y;
            
            // Get transforms.
            Matrix4x4 shipMatrix = new Matrix4x4();
            shipMatrix.SetTRS(shipPosition, Quaternion.Euler(0f, shipYRotation, 0f), Vector3.one);
            Matrix4x4 shipInvMatrix = shipMatrix.inverse;
            Matrix4x4 towardsPointMatrix = new Matrix4x4();
            Quaternion lookRotation = Quaternion.Euler(-look.y, look.x, 0f);
            
            towardsPointMatrix.SetTRS(Vector3.zero, lookRotation, Vector3.one);
            
            // Get a point we're looking towards.
            Vector3 towardsPoint = towardsPointMatrix.MultiplyPoint(Vector3.forward * 100000000f);
            if (towardsPoint.y < 0.0001f)
            {
                // Project look direction down to the water plane.
                float distance = 300f;
                
                towardsPoint.Normalize();
                if (towardsPoint.y != 0f)
                {
                    // For example, a direction with y = −0.5 scales by 300/0.5 = 600, giving a
                    // point 600 units along the ray, on the plane y = 0.
                    towardsPoint = Vector3.up * distance + towardsPoint * (distance / -towardsPoint.y);
                }
                else
                {
                    towardsPoint = Vector3.up * distance;
                }
            }
            
            towardsPoint += shipPosition;
            towardsPoint = shipInvMatrix.MultiplyPoint(towardsPoint);

            float lookAngle = MyMath.GetLookAngle(shipYRotation, lookRotation.eulerAngles.y);
            // Shifts the aim along the ship's length by up to one half-length: zero at beam-on,
            // −extents.z looking along the bow and +extents.z looking astern, measured by
            // GetLookAngle.
            Vector3 cameraBoardProjection = Vector3.forward * bounds.extents.z * (Mathf.Abs(lookAngle) - 90f) / 90f;
            towardsPoint += cameraBoardProjection;
            
            // Get camera position.
            if (zoom == CameraZoom.START)
            {
                cameraBox = Vector3.Scale(cameraBox, new Vector3(1.44f, 0.6f, 1.32f));
            }
            else if (zoom == CameraZoom.NEAR)
            {
                cameraBox = Vector3.Scale(cameraBox, new Vector3(3.0f, 1.4f, 1.5f));
            }
            else if (zoom == CameraZoom.FAR)
            {
                // Far, binocular and battle-end views use the box length for both horizontal axes,
                // which makes the orbit circular before scaling.
                cameraBox.x = cameraBox.z;
                cameraBox = Vector3.Scale(cameraBox, new Vector3(2.04f, 2.5f, 2.52f));
            }
            else if (zoom == CameraZoom.BINOCULUS)
            {
                cameraBox.x = cameraBox.z;
                cameraBox = Vector3.Scale(cameraBox, new Vector3(2.04f, 0f, 2.52f));
                cameraBox.y = 0f;
            }
            else if (zoom == CameraZoom.BATTLE_END)
            {
                cameraBox.x = cameraBox.z;
                cameraBox = Vector3.Scale(cameraBox, new Vector3(3.06f, 0f, 3.78f));
                cameraBox.y = 300f;
            }
            else
            {
                CSLog.ThrowException("Unknown zoom:" + (int) zoom);
            }

            // The camera ellipse is scaled to a circle of radius cameraBox.z. The ray from the aim
            // projection back through the scaled look point is then intersected with it, and the
            // far root is taken by subtracting the square root.
            float zToXRatio = cameraBox.z / cameraBox.x;
            
            Vector3 scaledTowardsPoint = Vector3.Scale(towardsPoint, new Vector3(zToXRatio, 0f, 1f));
            Vector3 normalizedCameraPosition = scaledTowardsPoint - cameraBoardProjection;
            Vector3 towardsPointProjection = cameraBoardProjection;
            
            float quadraticA = Vector3.Dot(normalizedCameraPosition, normalizedCameraPosition);
            float quadraticB = 2.0f * Vector3.Dot(towardsPointProjection, normalizedCameraPosition);
            float quadraticC = Vector3.Dot(towardsPointProjection, towardsPointProjection) - (cameraBox.z * cameraBox.z);
            float discriminant = quadraticB * quadraticB - 4.0f * quadraticA * quadraticC;
            // If the discriminant is negative, or quadraticA is zero, this gives NaN, and that NaN
            // carries into the camera position.
            float lambda = (-quadraticB - Mathf.Sqrt(discriminant)) / (2.0f * quadraticA);
            
            Vector3 cameraOnEllipse = cameraBoardProjection + normalizedCameraPosition * lambda;
            Vector3 localTowardsPoint = towardsPoint;
            towardsPoint = shipMatrix.MultiplyPoint(towardsPoint);

            float fov = 60f;
            if (zoom == CameraZoom.BINOCULUS)
            {
                // Recompute some stuff.
                float distance = Vector3.Distance(shipPosition, towardsPoint);
                // Binocular height and zoom depend on how far away the aimed point is, saturating
                // at 5000 units. Repeated sine easing makes the field of view narrow quickly with
                // distance, down to 4 degrees.
                float t = Mathf.Clamp01(distance / 5000f);
                
                // Height.
                t = Mathf.Sin(t * Mathf.PI * 0.5f);
                cameraBox.y = Mathf.Lerp(deckPosition.y * 2.0f, 300f, t);
                
                // FOV.
                t = Mathf.Sin(t * Mathf.PI * 0.5f);
                t = Mathf.Sin(t * Mathf.PI * 0.5f);
                fov = Mathf.Lerp(4f, 60f, 1f - t);
            }

            // Apply ship transform.
            Vector3 cameraPosition = Vector3.Scale(cameraOnEllipse, new Vector3(1 / zToXRatio, 0f, 1f));
            if (zoom == CameraZoom.BINOCULUS)
            {
                cameraPosition += Vector3.up * cameraBox.y;

                // Make binoclus fly a little bit behind the ship.
                Vector3 directionToTarget = (localTowardsPoint - cameraPosition).normalized;
                // Moves the camera along the aim direction by twice its distance from the ship.
                cameraPosition += directionToTarget * cameraPosition.magnitude * 2.0f;

                // Add height.
                if (cameraPosition.y < deckPosition.y)
                {
                    // If the move takes the camera below deck height, it is slid back along the
                    // same ray until it sits at deck level.
                    cameraPosition -= directionToTarget * ((deckPosition.y - cameraPosition.y) / -directionToTarget.y);
                }
            }
            else
            {
                cameraPosition += Vector3.up * (deckPosition.y + cameraBox.y);
            }

            cameraPosition = shipMatrix.MultiplyPoint(cameraPosition);
            return new CameraLook(cameraPosition, Quaternion.LookRotation(towardsPoint - cameraPosition), fov);
        }
    }

    /// <summary>
    /// Gets the view angle constraints.
    /// </summary>
    /// <returns>
    /// The view angle constraints.
    /// </returns>
    /// <param name='zoom'>
    /// Zoom.
    /// </param>
    private Vector2 GetViewAngleConstraints(CameraZoom zoom)
    {
        if (zoom == CameraZoom.START)
        {
            return new Vector2(-80f, -0.001f);
        }
        else if (zoom == CameraZoom.NEAR)
        {
            return new Vector2(-75f, -0.001f);
        }
        else if (zoom == CameraZoom.FAR)
        {
            return new Vector2(-60f, -0.001f);
        }
        else if (zoom == CameraZoom.BINOCULUS)
        {
            return new Vector2(-30f, -2f);
        }
        else if (zoom == CameraZoom.SPECTATING || zoom == CameraZoom.CARRIER_ROUTE_PLACING)
        {
            return new Vector2(-70f, 50f);
        }
        else if (zoom == CameraZoom.BATTLE_END)
        {
            return new Vector2(-80f, 0f);
        }
        else
        {
            CSLog.ThrowException("Unknown zoom:" + zoom);
            return Vector2.zero;
        }
    }
    
    /// <summary>
    /// Gets the shaking vector.
    /// </summary>
    /// <returns>
    /// The shaking vector.
    /// </returns>
    private Vector3 GetShakingVector()
    {
        float t = (Time.time - mLastShakeTime) / sShakeTime;
        if (t >= 1f)
        {
            return Vector3.zero;
        }
        else
        {
            // Perlin noise gives a signed amplitude in about −1 to 1, fading with a cubic ease
            // over 1.5 seconds. The direction is a new random unit vector each frame.
            float shakeIntensity = (0.5f - Mathf.PerlinNoise(0f, t * 10f)) * 2f * mLastShakeIntensity * Cubic.In(1f - t);
            return UnityEngine.Random.onUnitSphere * shakeIntensity;
        }
    }
    
    #endregion
    /// <summary>
    /// Gets the current zoom.
    /// </summary>
    /// <returns>The current zoom.</returns>

    public CameraZoom GetCurrentZoom()
    {
        return mCurrentZoom;
    }

    /// <summary>
    /// Gets the current look.
    /// </summary>
    /// <returns>The current look.</returns>
    public Vector2 GetCurrentLook()
    {
        return mCurrentLook;
    }

    #region LOCAL_DEFINITIONS
    
    /// <summary>
    /// Camera look state.
    /// </summary>
    private struct CameraLook
    {
        /// <summary>
        /// Look position.
        /// </summary>
        public Vector3 mPosition;
        
        /// <summary>
        /// Look rotation.
        /// </summary>
        public Quaternion mRotation;
        
        /// <summary>
        /// FOV.
        /// </summary>
        public float mFOV;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GamePlayCameraLook+CameraLook"/> struct.
        /// </summary>
        /// <param name='position'>
        /// Position.
        /// </param>
        /// <param name='rotation'>
        /// Rotation.
        /// </param>
        /// <param name='FOV'>
        /// FOV.
        /// </param>
        public CameraLook(Vector3 position, Quaternion rotation, float FOV)
        {
            mPosition = position;
            mRotation = rotation;
            mFOV = FOV;
        }
        
        /// <summary>
        /// Lerp the specified start and end.
        /// </summary>
        /// <param name='start'>
        /// Start.
        /// </param>
        /// <param name='end'>
        /// End.
        /// </param>
        /// <param name='t'>
        /// T.
        /// </param>
        public static CameraLook Lerp(CameraLook start, CameraLook end, float t)
        {
            return new CameraLook
            {
                mPosition = Vector3.Lerp(start.mPosition, end.mPosition, t),
                mRotation = Quaternion.Lerp(start.mRotation, end.mRotation, t),
                mFOV = Mathf.Lerp(start.mFOV, end.mFOV, t)
            };
        }
    }
    
    #endregion
}
