/*
 * Holds the ground-plane target of one carrier warplane, taken from its route's last point and
 * last segment, plus a dead flag and the time of death set by OnDie.
 */
using UnityEngine;
using Utility;

public class GamePlayCarrierWarplaneTargetIndicator 
{
	public InAirCarrierWarplaneInstance mInstance;

	public bool mIsDead;
	public float mDieTime;
	public float mLastRate;
	public Vector3 mTargetPos;
	public Vector3 mTargetDir;
	public Vector3 mTargetRight;

	public void Init(InAirCarrierWarplaneInstance instance)
	{
		mInstance = instance;

		mIsDead = false;
		mDieTime = 0.0f;
		mLastRate = 0.0f;

		GamePlayCarrierWarplaneRoute route = mInstance.GetRoute();

		// The final route point is the target; zeroing y flattens it onto the ground plane.
		mTargetPos = route.GetPoint(route.PointsCount() - 1);
		mTargetPos.y = 0.0f;

		// The last segment direction is flattened before normalizing so the result lies in the
		// horizontal plane.
		mTargetDir = route.GetLastSegmentDirection();
        mTargetDir.y = 0.0f;
        mTargetDir.Normalize();

        mTargetRight = MyMath.GetPerpendicular(mTargetDir);
        mTargetRight.Normalize();
	}

	public void OnDie()
	{
		mIsDead = true;
		mDieTime = Time.time;
	}
}
