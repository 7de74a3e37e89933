/*
 * Holds a carrier warplane flight path made of a takeoff end point, a list of ground-plane
 * waypoints and a ground-plane target, and samples positions along it. The setters fill the route.
 * Randomize then picks a flight altitude from the seed and jitters each waypoint, and GetPoint
 * adds that altitude to every point except the takeoff end. GetRouteLength and GetPointOnRoute
 * walk the points in order to turn a fraction of the total length into a position. For landing,
 * RemakeForLanding inserts a placeholder first waypoint that UpdateForLanding then overwrites.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GamePlayCarrierWarplaneRoute {

    private CarrierWarplaneTargetWeapon mWeapon;
    private Vector3 mTakeoffEndPos;
    private List<Vector3> mRoute;
    private Vector3 mTargetPos;
    /// <summary>
    /// Vertical offset that GetPoint adds to the waypoints and the target; it stays zero until
    /// Randomize sets it.
    /// </summary>
    private Vector3 mAltitude;
    private Vector3 mLastSegmentDirection;
    
    public GamePlayCarrierWarplaneRoute() {
        mRoute = new List<Vector3>();
    }

    public void Clear() {
        mRoute.Clear();
    }

    public void SetTargetWeapon(CarrierWarplaneTargetWeapon weapon) {
        mWeapon = weapon;
    }

    public CarrierWarplaneTargetWeapon GetTargetWeapon() {
        return mWeapon;
    }

    public void SetTakeoffEndPos(Vector3 pos) {
        mTakeoffEndPos = pos;
    }

    public void AddWaypoint(Vector3 pos) {
        // Y is zeroed so waypoints lie on the ground plane; their height comes from mAltitude when
        // they are read back.
        mRoute.Add(Vector3.Scale(pos, new Vector3(1, 0, 1)));
    }

    public void SetTargetPos(Vector3 pos) {
        mTargetPos = Vector3.Scale(pos, new Vector3(1, 0, 1));
    }

    public int PointsCount() {
        // Counts the takeoff end, the waypoints and the target. With two waypoints there are four
        // points: index 0 is the takeoff end, 1 and 2 are the waypoints, and 3 is the target.
        return 2 + mRoute.Count;
    }

    public Vector3 GetPoint(int i) {
        if (i == 0) {
            return mTakeoffEndPos;
        } else if (i == PointsCount() - 1) {
            return mTargetPos + mAltitude;
        } else {
            return mRoute[i - 1] + mAltitude;
        }
    }

    public float GetRouteLength() {
        float length = 0;
        for (int i = 1, count = PointsCount(); i < count; ++i) {
            length += Vector3.Distance(GetPoint(i - 1), GetPoint(i));
        }
        return length;
    }

    public Vector3 GetPointOnRoute(float t, out Vector3 dir) {
        // The ends return the same points as GetPoint, so the target end keeps the altitude.
        if (t <= 0) {
            dir = GetPoint(1) - GetPoint(0);
            return mTakeoffEndPos;
        } else if (t >= 1) {
            dir = GetPoint(PointsCount() - 1) - GetPoint(PointsCount() - 2);
            return GetPoint(PointsCount() - 1);
        }

        float wholeLength = GetRouteLength();
        // Example: segments of 100 and 300 with t = 0.5 give length 200. The first segment ends at
        // 100, so the result lies (200 - 100) / 300, a third of the way along the second segment.
        // dir is the unnormalized segment vector.
        float length = wholeLength * t;
        float current = 0;
        for (int i = 1, count = PointsCount(); i < count; ++i) {
            dir = GetPoint(i) - GetPoint(i - 1);
            float d = dir.magnitude;
            if (current + d >= length) {
                return GetPoint(i - 1) + dir * ((length - current) / d);
            }
            current += d;
        }

        dir = Vector3.zero;
        return Vector3.zero;
    }

    public Vector3 GetLastSegmentDirection() {
        return mLastSegmentDirection;
    }

    public void RemakeForLanding() {
        Vector3 zero = Vector3.zero;
        // UpdateForLanding writes to mRoute[0], so this placeholder (or some waypoint) must exist
        // before it runs.
        mRoute.Insert(0, zero);
    }

    public void UpdateForLanding(Transform landingStartPos) {
        if (mWeapon == CarrierWarplaneTargetWeapon.Torpedoes) {
            // The first waypoint is placed behind the landing start along its forward axis: 200
            // units for torpedoes, 400 for bombs. Unlike AddWaypoint, this keeps the Y value.
            mRoute[0] = landingStartPos.position - landingStartPos.forward * 200;
        } else if (mWeapon == CarrierWarplaneTargetWeapon.Bombs) {
            mRoute[0] = landingStartPos.position - landingStartPos.forward * 400;
        } else {
            CSLog.ThrowException("Unknown weapon:" + mWeapon);
        }
        mTakeoffEndPos = landingStartPos.position;
    }

    public void Randomize(int seed) {
        System.Random rnd = new System.Random(seed);

        // This is taken before the altitude and jitter below are applied, so it uses the previous
        // mAltitude and the unjittered last waypoint.
        mLastSegmentDirection = GetPoint(PointsCount() - 1) - GetPoint(PointsCount() - 2);

        float altitude;
        if (mWeapon == CarrierWarplaneTargetWeapon.Torpedoes) {
            // Next excludes its upper bound, giving 70 to 89 here and 200 to 249 below. The same
            // seed with the same route gives the same altitude and offsets.
            altitude = rnd.Next(70, 90);
        } else {
            altitude = rnd.Next(200, 250);
        }
        mAltitude = new Vector3(0, altitude, 0);

        for (int i = 0; i < mRoute.Count; ++i) {
            Vector3 add = new Vector3(rnd.Next(-100, 100), rnd.Next(-100, 100), rnd.Next(-100, 100));
            // Each waypoint moves 10 units in a random direction, Y included. If all three draws
            // are zero, Normalize yields a zero vector and the point stays where it is.
            add.Normalize();
            mRoute[i] += add * 10f;
        }
    }

    public GamePlayCarrierWarplaneRoute Clone() {
        // mAltitude and mLastSegmentDirection are not copied, so they stay zero in the clone until
        // Randomize runs on it.
        GamePlayCarrierWarplaneRoute clone = new GamePlayCarrierWarplaneRoute();
        clone.mWeapon = mWeapon;
        clone.mTakeoffEndPos = mTakeoffEndPos;
        clone.mTargetPos = mTargetPos;
        for (int i = 0; i < mRoute.Count; ++i) {
            clone.mRoute.Add(mRoute[i]);
        }

        return clone;
    }
}
