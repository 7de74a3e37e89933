/// <summary>
/// Builds a flat overlay mesh on this object's MeshFilter every frame, showing the carrier warplane
/// route being planned: line segments between route points, spinning rings at intermediate
/// waypoints, and a target marker with a weapon icon that follows the point on the water the world
/// camera looks at. Update rebuilds the geometry through CreateCurrentRoute. Its Add* helpers
/// append quads into shared vertex, UV, color and triangle arrays at the running indices
/// mVertexIndex and mTriangleIndex, growing them with CheckVertexBuffer and CheckTriangleBuffer
/// before writing. PlaceWaypoint fixes the current look point as a new waypoint, and SetWeapon
/// picks torpedo or bomb markers and passes the weapon on to the guns range display.
/// </summary>
public class GamePlayAircraftCarrierRoutes : UnityEngine.MonoBehaviour {
    #region constants
    public const float sIconCircleRadius = 55.0f;
    public const float sIconOffset = -25.0f;
    public const float sMinDistanceFromLastPoint = 55;
    #endregion

    #region editor_variblaes
    [UnityEngine.SerializeField]
    private UnityEngine.Mesh mTorpedoIconMesh;

    [UnityEngine.SerializeField]
    private UnityEngine.Mesh mBombIconMesh;

    [UnityEngine.SerializeField]
    private GamePlayShipsGunsRange mShipsGunsRange;
    #endregion

    /// <summary>
    /// Set once Init has cached the player's warplane manager; until then Update draws nothing.
    /// </summary>
    private bool mInited;

    private GamePlayCarrierWarplaneRoute mCurrentRoute;
    private CarrierWarplanesManager mCarrierWarplanesManager;

    /// <summary>
    /// Mesh of this object's MeshFilter; all of its arrays are replaced at the end of each Update.
    /// </summary>
    private UnityEngine.Mesh mMesh;
    private UnityEngine.Vector3[] mVertices;
    private UnityEngine.Vector2[] mUVs;
    private UnityEngine.Color[] mColors;
    /// <summary>
    /// These arrays only grow, so entries past the current frame's write index keep old data, which
    /// is why Update blanks stale triangles.
    /// </summary>
    private int[] mTriangles;

    /// <summary>
    /// Triangle index count written in the previous frame, used to blank the leftover tail when the
    /// new frame writes fewer.
    /// </summary>
    private int mLastTriangleIndex = 0;

    /// <summary>
    /// Next free slot in the vertex, UV and color arrays and in mTriangles during a rebuild; both
    /// restart at zero each frame.
    /// </summary>
    private int mVertexIndex = 0;
    private int mTriangleIndex = 0;

    /// <summary>
    /// Icon geometry read from the serialized meshes in Awake and scaled there; CreateCurrentRoute
    /// rotates and places it at the target each frame.
    /// </summary>
    private UnityEngine.Vector3[] mTorpedoIconVertices;
    private int[] mTorpedoIconTriangles;

    private UnityEngine.Vector3[] mBombIconVertices;
    private int[] mBombIconTriangles;
    #region unity_methods
    /// <summary>
    /// Starts with empty buffers so the first rebuild grows them to the needed size. Both icons are
    /// shrunk to 70%, and the bomb icon is also shifted 3 units along its local -z, which after the
    /// rotation in CreateCurrentRoute moves it 3 units back along the route heading.
    /// </summary>
    private void Awake() {
        mCurrentRoute = new GamePlayCarrierWarplaneRoute();

        mMesh = GetComponent<UnityEngine.MeshFilter>().mesh;
        mVertices = new UnityEngine.Vector3[0];
        mUVs = new UnityEngine.Vector2[0];
        mColors = new UnityEngine.Color[0];
        mTriangles = new int[0];

        mTorpedoIconVertices = mTorpedoIconMesh.vertices;
        mTorpedoIconTriangles = mTorpedoIconMesh.triangles;
        for (int i = 0; i < mTorpedoIconVertices.Length; ++i) {
            mTorpedoIconVertices[i] = mTorpedoIconVertices[i] * 0.7f;
        }

        mBombIconVertices = mBombIconMesh.vertices;
        mBombIconTriangles = mBombIconMesh.triangles;
        for (int i = 0; i < mBombIconVertices.Length; ++i) {
            mBombIconVertices[i] = mBombIconVertices[i] * 0.7f;
            mBombIconVertices[i] = mBombIconVertices[i] - new UnityEngine.Vector3(0, 0, 3);
        }
    }

    /// <summary>
    /// Rebuilds the whole overlay each frame. Triangle slots written last frame but not this one
    /// are set to 0, which makes them degenerate triangles on vertex 0 that draw nothing, without
    /// shrinking the array. Example: 900 indices last frame and 840 now means slots 840 to 899 are
    /// zeroed.
    /// </summary>
    private void Update() {
        if (!Init()) {
            return;
        }

        mVertexIndex = 0;
        mTriangleIndex = 0;

        CreateCurrentRoute();

        for (int i = mTriangleIndex; i < mLastTriangleIndex; ++i) {
            mTriangles[i] = 0;
        }
        mLastTriangleIndex = mTriangleIndex;

        // Vertices are assigned before triangles so every index in the new triangle list refers to
        // an existing vertex; bounds are recalculated because the geometry moves with the camera.
        mMesh.vertices = mVertices;
        mMesh.uv = mUVs;
        mMesh.colors = mColors;
        mMesh.triangles = mTriangles;
        mMesh.RecalculateBounds();
    }
    #endregion

    #region interface
    public GamePlayCarrierWarplaneRoute GetCurrentRoute() {
        return mCurrentRoute;
    }

    public void Clear() {
        mCurrentRoute.Clear();
    }

    public void SetWeapon(CarrierWarplaneTargetWeapon weapon) {
        mCurrentRoute.SetTargetWeapon(weapon);
        mShipsGunsRange.SetWeapon(weapon);
    }

    /// <summary>
    /// Adds a waypoint at the current look point, measured from the point before the last route
    /// point, the same base point CreateCurrentRoute uses when placing the target.
    /// </summary>
    public void PlaceWaypoint() {
        UnityEngine.Vector3 lastPoint = mCurrentRoute.GetPoint(mCurrentRoute.PointsCount() - 2);
        mCurrentRoute.AddWaypoint(CalculateLookPoint(lastPoint));
    }
    #endregion

    #region auxilary_methods
    /// <summary>
    /// Refreshes the route's takeoff end and target from the carrier and the camera, then emits
    /// geometry in a fixed order: segments and waypoint rings, the optional torpedo guide line, the
    /// target marker or progress rings, and last the weapon icon.
    /// </summary>
    private void CreateCurrentRoute() {
		Ship myShip = GamePlayShipsManager.Instance.GetPlayerShip();
        UnityEngine.Vector3 takeOffStart = myShip.GetCarrierWarplanesManager().GetTakeoffEnd().position;
        mCurrentRoute.SetTakeoffEndPos(takeOffStart);

        // The base point is flattened to y = 0 so the look-point distance is measured on the water
        // plane.
        UnityEngine.Vector3 lastPoint = mCurrentRoute.GetPoint(mCurrentRoute.PointsCount() - 2);
        lastPoint.y = 0.0f;
        UnityEngine.Vector3 target = CalculateLookPoint(lastPoint);
        mCurrentRoute.SetTargetPos(target);

        bool canStartPlaneNow = mCarrierWarplanesManager.CanStartPlaneNow();

        // One color is used when a plane can launch now and the target is not over terrain, and
        // the other in every other case; every piece drawn below shares it.
        UnityEngine.Color color = (canStartPlaneNow && !GamePlayTorpedoesManager.Instance.PositionIsTerrain(target)) ? Utils.RGBAHexToColor(0xFFCC00FFU) : Utils.RGBAHexToColor(0xEC0600FFU);

        for (int i = 1; i < mCurrentRoute.PointsCount(); ++i) {
            UnityEngine.Vector3 from = mCurrentRoute.GetPoint(i - 1);
            UnityEngine.Vector3 to = mCurrentRoute.GetPoint(i);

            // The final segment runs into the target; AddVectorLength with -60 pulls its end back
            // along the segment so the line stops short of the target marker.
            if (i == mCurrentRoute.PointsCount() - 1) {
                to = from + Math3D.AddVectorLength(to - from, -60.0f);
            } else {
                to = mCurrentRoute.GetPoint(i);
            }

            AddLine(from, to, color, 4.0f);

            // Rings mark only the intermediate points; the first point is a segment start and
            // never a ring position, and the final point gets the target marker instead.
            if (i < mCurrentRoute.PointsCount() - 1) {
                AddCircle(to, 16, true, 4.0f, 20.0f, false, color);
            }
        }

        UnityEngine.Vector3[] iconVertices = null;
        int[] iconTriangles = null;

        CarrierWarplaneTargetWeapon targetWeapon = mCurrentRoute.GetTargetWeapon();
        // For torpedoes that can launch now, a faint line with alpha 0.1 extends 3000 units past
        // the target along the final segment's direction.
        if (targetWeapon == CarrierWarplaneTargetWeapon.Torpedoes) {
            if (canStartPlaneNow) {
                UnityEngine.Vector3 lastPointInRoute = mCurrentRoute.GetPoint(mCurrentRoute.PointsCount() - 1);
                UnityEngine.Vector3 prevLastPointInRoute = mCurrentRoute.GetPoint(mCurrentRoute.PointsCount() - 2);
                UnityEngine.Vector3 lineDir = (lastPointInRoute - prevLastPointInRoute).normalized;
                AddLine(lastPointInRoute, lastPointInRoute + lineDir * 3000.0f, new UnityEngine.Color(color.r, color.g, color.b, 0.1f), 4.0f);
            }
            iconVertices = mTorpedoIconVertices;
            iconTriangles = mTorpedoIconTriangles;
        } else if (targetWeapon == CarrierWarplaneTargetWeapon.Bombs) {
            iconVertices = mBombIconVertices;
            iconTriangles = mBombIconTriangles;
        } else {
            CSLog.ThrowException("Unknown weapon:" + (int)targetWeapon);
        }

        // When ready to launch, the marker is a small filled dot inside a spinning ring of radius
        // sIconCircleRadius.
        if (canStartPlaneNow) {
            AddFilledCircle(target, 18, 4.0f, color);
            AddCircle(target, 18, true, 4.0f, sIconCircleRadius, false, color);
        } else {
            // Otherwise the ring becomes a progress arc. With planes ready it shows take-off
            // progress; with none ready it shows whichever wait is longer. Example: 8 s of reload
            // left and 3 s of take-off left picks the reload progress.
            float progress = 0.0f;
            if (mCarrierWarplanesManager.GetReadyCount() > 0) {
                progress = mCarrierWarplanesManager.GetTakeOffProgress();
            } else {
                float takeOffReloadTimeRemained = mCarrierWarplanesManager.GetCurrentWarplaneReloadingRemained();
                float waitingTimeRemained = mCarrierWarplanesManager.GetTakeOffTimeRemained();
                progress = (takeOffReloadTimeRemained > waitingTimeRemained) ? mCarrierWarplanesManager.GetCurrentWarplaneReloadingProgress() : mCarrierWarplanesManager.GetTakeOffProgress();
            }

            UnityEngine.Vector3 lastPointInRouteViz = mCurrentRoute.GetPoint(mCurrentRoute.PointsCount() - 1);
            UnityEngine.Vector3 prevLastPointInRouteViz = mCurrentRoute.GetPoint(mCurrentRoute.PointsCount() - 2);
            // Yaw of the final segment, so the progress arc starts at the route's heading.
            float angleOffset = UnityEngine.Quaternion.LookRotation(lastPointInRouteViz - prevLastPointInRouteViz).eulerAngles.y;

            // Two thin static rings at radius 60 and 52 frame the 3-unit-wide arc that spans
            // radius 55 to 58.
            AddCircle(target, 30, false, 1.0f, sIconCircleRadius+5.0f, true, color);
            AddCircle(target, 30, false, 1.0f, sIconCircleRadius-3.0f, true, color);
            AddProgressCircle(target, 30, 3.0f, sIconCircleRadius, color, angleOffset, progress);
        }

        // Buffers are grown for the whole icon up front because the loops below write by index
        // without checks.
        CheckVertexBuffer(iconVertices.Length);
        CheckTriangleBuffer(iconTriangles.Length);

        // The icon sits 25 units short of the target, back toward the base point, because
        // sIconOffset is negative.
        UnityEngine.Vector3 iconPos = target + (target - lastPoint).normalized * sIconOffset;
        // Negated yaw in radians, so the 2D rotation below turns the icon's local +z onto the
        // direction from the base point to the target.
        float iconAngleY = -UnityEngine.Quaternion.LookRotation(target - lastPoint).eulerAngles.y * UnityEngine.Mathf.Deg2Rad;
        int baseVertices = mVertexIndex;
        for (int i = 0; i < iconVertices.Length; ++i) {
            float x = iconVertices[i].x * UnityEngine.Mathf.Cos(iconAngleY) - iconVertices[i].z * UnityEngine.Mathf.Sin(iconAngleY);
            float y = iconVertices[i].x * UnityEngine.Mathf.Sin(iconAngleY) + iconVertices[i].z * UnityEngine.Mathf.Cos(iconAngleY);
            // Lifted 0.1 like the other pieces, with UVs pinned to the texture center so the icon
            // samples a single texel.
            mVertices[mVertexIndex] = iconPos + new UnityEngine.Vector3(x, 0.1f, y);
            mUVs[mVertexIndex] = new UnityEngine.Vector2(0.5f, 0.5f);
            mColors[mVertexIndex] = color;

            ++mVertexIndex;
        }

        for (int i = 0; i < iconTriangles.Length; ++i) {
            // Icon triangle indices are local to the icon mesh, so they are offset by the first
            // vertex written for it.
            mTriangles[mTriangleIndex] = baseVertices + iconTriangles[i];
            ++mTriangleIndex;
        }
    }

    /// <summary>
    /// Appends one flat quad of 4 vertices and 2 triangles between the points at y = 0.1. V runs
    /// from 0 to texCoordCount, which is length divided by width and then by 4, rounded to a whole
    /// number (a fraction of exactly 0.5 rounds down) so the texture repeats a whole number of
    /// times. Example: 100 units long and width 4 gives 100 / 4 / 4 = 6.25, rounded to 6.
    /// </summary>
    private void AddLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color, float width) {
        start.y = 0;
        end.y = 0;

        UnityEngine.Vector3 up = new UnityEngine.Vector3(0.0f, 0.1f, 0.0f);

        float halfWidth = width * 0.5f;
        float height = 4.0f;

        float realDistance = UnityEngine.Vector3.Distance(start, end);
        float texCoordCount = realDistance / (halfWidth * 2.0f) / height;

        if (texCoordCount % 1.0f > 0.5f) {
            texCoordCount += (1.0f - (texCoordCount % 1.0f));
        } else {
            texCoordCount -= (texCoordCount % 1.0f);
        }

        // Sideways direction from MyMath.GetPerpendicular; the two long edges sit half the width
        // on either side of the line.
        UnityEngine.Vector3 perpLine = MyMath.GetPerpendicular(end - start);

        CheckVertexBuffer(4);
        CheckTriangleBuffer(6);
        mVertices[mVertexIndex] = start + perpLine * halfWidth + up;
        mVertices[mVertexIndex + 1] = start - perpLine * halfWidth + up;
        mVertices[mVertexIndex + 2] = end + perpLine * halfWidth + up;
        mVertices[mVertexIndex + 3] = end - perpLine * halfWidth + up;

        mUVs[mVertexIndex] = new UnityEngine.Vector2(0, 0);
        mUVs[mVertexIndex + 1] = new UnityEngine.Vector2(1, 0);
        mUVs[mVertexIndex + 2] = new UnityEngine.Vector2(0, texCoordCount);
        mUVs[mVertexIndex + 3] = new UnityEngine.Vector2(1, texCoordCount);

        mColors[mVertexIndex] = color;
        mColors[mVertexIndex + 1] = color;
        mColors[mVertexIndex + 2] = color;
        mColors[mVertexIndex + 3] = color;

        mTriangles[mTriangleIndex] = mVertexIndex;
        mTriangles[mTriangleIndex + 1] = mVertexIndex + 3;
        mTriangles[mTriangleIndex + 2] = mVertexIndex + 1;

        mTriangles[mTriangleIndex + 3] = mVertexIndex;
        mTriangles[mTriangleIndex + 4] = mVertexIndex + 2;
        mTriangles[mTriangleIndex + 5] = mVertexIndex + 3;

        mVertexIndex += 4;
        mTriangleIndex += 6;
    }

    /// <summary>
    /// Appends a ring as a strip of quads between radius and radius + width. It writes one inner
    /// and one outer vertex per angle step of 360 / segments degrees (integer division) and joins
    /// each pair to the previous pair. Example: 18 segments steps 20 degrees, writing 19 pairs from
    /// 0 to 360 and 18 quads, matching the 2 * (segments + 1) vertices reserved.
    /// </summary>
    private void AddCircle(UnityEngine.Vector3 position, int segments, bool rotating, float width, float radius, bool solid, UnityEngine.Color color) {
        position.y = 0.0f;

        UnityEngine.Vector3 up = new UnityEngine.Vector3(0.0f, 0.1f, 0.0f);

        float height = 4.0f;

        // Texture repeats are counted along the circumference and rounded as in AddLine.
        float realDistance = 2 * UnityEngine.Mathf.PI * radius;
        float texCoordCount = realDistance / (width * 2.0f) / height;

        if (texCoordCount % 1.0f > 0.5f) {
            texCoordCount += (1.0f - (texCoordCount % 1.0f));
        } else {
            texCoordCount -= (texCoordCount % 1.0f);
        }

        CheckVertexBuffer(2 * (segments + 1));
        CheckTriangleBuffer(6 * segments);

        float time = UnityEngine.Time.time;
        for (int i = 0; i <= 360; i += 360 / segments) {
            float rad = i * UnityEngine.Mathf.Deg2Rad;
            // Rotating rings turn by Time.time * 3 radians, so their spin follows game time.
            if (rotating) {
                rad += time * 3.0f;
            }

            // Sin for x and cos for z make 0 degrees point along +z and grow toward +x, matching
            // Unity's yaw.
            UnityEngine.Vector3 perpLine = new UnityEngine.Vector3(UnityEngine.Mathf.Sin(rad), 0, UnityEngine.Mathf.Cos(rad));
            mVertices[mVertexIndex] = position + perpLine * radius + up;
            mVertices[mVertexIndex + 1] = position + perpLine * (radius + width) + up;

            // Solid rings sample only the texture center; the others run V from 0 to texCoordCount
            // around the ring.
            if (solid) {
                mUVs[mVertexIndex] = new UnityEngine.Vector2(0.5f, 0.5f);
                mUVs[mVertexIndex + 1] = new UnityEngine.Vector2(0.5f, 0.5f);
            } else {
                mUVs[mVertexIndex] = new UnityEngine.Vector2(0, texCoordCount * (i / 360.0f));
                mUVs[mVertexIndex + 1] = new UnityEngine.Vector2(1, texCoordCount * (i / 360.0f));
            }

            mColors[mVertexIndex] = color;
            mColors[mVertexIndex + 1] = color;


            if (i > 0) {
                mTriangles[mTriangleIndex] = mVertexIndex;
                mTriangles[mTriangleIndex + 1] = mVertexIndex - 1;
                mTriangles[mTriangleIndex + 2] = mVertexIndex + 1;

                mTriangles[mTriangleIndex + 3] = mVertexIndex;
                mTriangles[mTriangleIndex + 4] = mVertexIndex - 2;
                mTriangles[mTriangleIndex + 5] = mVertexIndex - 1;

                mTriangleIndex += 6;
            }

            mVertexIndex += 2;
        }
    }

    /// <summary>
    /// Draws an arc covering rate * 360 degrees starting at angleOffset, stepping 360 / segments
    /// degrees; the last sample is clamped to the exact end angle so the arc does not overshoot.
    /// Example: rate 0.25 with 30 segments samples 0, 12, ..., 84, then clamps 96 to 90, giving 9
    /// pairs and 8 quads; rate 0 writes one pair and no triangles.
    /// </summary>
    private void AddProgressCircle(UnityEngine.Vector3 position, int segments, float width, float radius, UnityEngine.Color color, float angleOffset, float rate) {
        position.y = 0.0f;

        UnityEngine.Vector3 up = new UnityEngine.Vector3(0.0f, 0.1f, 0.0f);

        for (float i = 0.0f;;) {
            bool exit = false;
            if (i >= rate * 360) {
                exit = true;
                i = rate * 360.0f;
            }

            float rad = (i + angleOffset) * UnityEngine.Mathf.Deg2Rad;
            UnityEngine.Vector3 perpLine = new UnityEngine.Vector3(UnityEngine.Mathf.Sin(rad), 0, UnityEngine.Mathf.Cos(rad));
            // The sample count is not computed ahead, so the buffers grow one step at a time.
            CheckVertexBuffer(2);
            mVertices[mVertexIndex] = position + perpLine * radius + up;
            mVertices[mVertexIndex + 1] = position + perpLine * (radius + width) + up;

            mUVs[mVertexIndex] = new UnityEngine.Vector2(0.5f, 0.5f);
            mUVs[mVertexIndex + 1] = new UnityEngine.Vector2(0.5f, 0.5f);

            mColors[mVertexIndex] = color;
            mColors[mVertexIndex + 1] = color;

            if (i > 0.0f) {
                CheckTriangleBuffer(6);
                mTriangles[mTriangleIndex] = mVertexIndex;
                mTriangles[mTriangleIndex + 1] = mVertexIndex - 1;
                mTriangles[mTriangleIndex + 2] = mVertexIndex + 1;

                mTriangles[mTriangleIndex + 3] = mVertexIndex;
                mTriangles[mTriangleIndex + 4] = mVertexIndex - 2;
                mTriangles[mTriangleIndex + 5] = mVertexIndex - 1;

                mTriangleIndex += 6;
            }

            mVertexIndex += 2;
            if (exit) {
                break;
            }
            i += 360 / segments;
        }
    }

    /// <summary>
    /// Appends a triangle fan: one center vertex, then rim vertices every 360 / segments degrees,
    /// each joined to the previous rim vertex and the center. At y = 0.11 it sits just above the
    /// rings at 0.1. Example: 18 segments gives 1 + 19 vertices, which is segments + 2, and 18
    /// triangles.
    /// </summary>
    private void AddFilledCircle(UnityEngine.Vector3 position, int segments, float radius, UnityEngine.Color color) {
        position.y = 0.0f;

        UnityEngine.Vector3 up = new UnityEngine.Vector3(0.0f, 0.11f, 0.0f);

        CheckVertexBuffer(segments + 2);
        CheckTriangleBuffer(3 * segments);

        int centerVertice = mVertexIndex;
        mVertices[mVertexIndex] = position + up;
        mUVs[mVertexIndex] = new UnityEngine.Vector2(0.5f, 0.5f);
        mColors[mVertexIndex] = color;
        ++mVertexIndex;

        for (int i = 0; i <= 360; i += 360 / segments) {
            float rad = i * UnityEngine.Mathf.Deg2Rad;
            UnityEngine.Vector3 perpLine = new UnityEngine.Vector3(UnityEngine.Mathf.Sin(rad), 0, UnityEngine.Mathf.Cos(rad));
            mVertices[mVertexIndex] = position + perpLine * radius + up;
            mUVs[mVertexIndex] = new UnityEngine.Vector2(0.5f, 0.5f);
            mColors[mVertexIndex] = color;


            if (i > 0) {
                mTriangles[mTriangleIndex] = mVertexIndex;
                mTriangles[mTriangleIndex + 1] = centerVertice;
                mTriangles[mTriangleIndex + 2] = mVertexIndex - 1;

                mTriangleIndex += 3;
            }

            mVertexIndex += 1;
        }
    }

    /// <summary>
    /// Caches the player ship's warplane manager on the first call where the ship exists, and
    /// returns false until then so Update skips drawing.
    /// </summary>
    private bool Init() {
        if(mInited) {
            return true;
        }

		Ship myShip = GamePlayShipsManager.Instance.GetPlayerShip();
		if (!myShip) {
			return false;
		}

        mCarrierWarplanesManager = myShip.GetCarrierWarplanesManager();

        mInited = true;
        return true;
    }

    /// <summary>
    /// Finds where the world camera's forward ray meets the y = 0 plane and limits that point to
    /// 1500 units horizontally from the camera. It then returns a point in that direction from
    /// lastPoint, at least 55 units away.
    /// </summary>
    private UnityEngine.Vector3 CalculateLookPoint(UnityEngine.Vector3 lastPoint) {
        UnityEngine.Transform worldCameraTransform = GamePlayGlobalData.Instance.GetWorldCamera().transform;
        UnityEngine.Vector3 origin = worldCameraTransform.position;
        UnityEngine.Vector3 dir = worldCameraTransform.forward;
        // A level or upward view never meets the plane, so the ray is tilted slightly down and the
        // far hit is caught by the 1500 clamp. Example: a camera at height 100 with dir.y -0.001
        // hits 100000 units along the ray, which is cut to 1500.
        if (dir.y >= 0.0f) {
            dir.y = -0.001f;
        }
        // The ray parameter origin.y / -dir.y takes y from the camera height down to 0.
        UnityEngine.Vector3 planePoint = origin + dir * (origin.y / (-dir.y));
        planePoint.y = 0.0f;
        origin.y = 0.0f;

        float cameraDist = UnityEngine.Vector3.Distance(origin, planePoint);
        planePoint = origin + (planePoint - origin).normalized * UnityEngine.Mathf.Min(cameraDist, 1500.0f);

        float distFromLastPoint = UnityEngine.Vector3.Distance(planePoint, lastPoint);
        // Within 0.1 of lastPoint the direction is too short to normalize reliably, so a point
        // along the camera's horizontal forward is used instead.
        if (distFromLastPoint < 0.1f) {
            planePoint = lastPoint + UnityEngine.Vector3.Scale(dir, new UnityEngine.Vector3(1, 0, 1));
        }

        // Example: a look point 30 units away is pushed out to 55, while one 200 units away stays
        // at 200; the nudged case above always lands at 55.
        return lastPoint + (planePoint - lastPoint).normalized * UnityEngine.Mathf.Max(distFromLastPoint, 55.0f);
    }

    /// <summary>
    /// Grows the three parallel vertex arrays together to exactly the size needed, keeping existing
    /// data; they never shrink.
    /// </summary>
    private void CheckVertexBuffer(int needed) {
        if (mVertexIndex + needed > mVertices.Length) {
            int newSize = mVertexIndex + needed;
            System.Array.Resize(ref mVertices, newSize);
            System.Array.Resize(ref mUVs, newSize);
            System.Array.Resize(ref mColors, newSize);
        }
    }

    /// <summary>
    /// The triangle index array follows the same growth rule.
    /// </summary>
    private void CheckTriangleBuffer(int needed) {
        if (mTriangleIndex + needed > mTriangles.Length) {
            System.Array.Resize(ref mTriangles, mTriangleIndex + needed);
        }
    }
    #endregion
}
