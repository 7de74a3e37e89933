/*
 * Moves a point around a square route. Its four corners lie at radius in front of, right of,
 * behind and left of a centre, in that order. UpdateRoute sets the corners, Reset chooses the
 * starting corner, and GetPointOnRoute turns elapsed time and speed into a position.
 */
using UnityEngine;

public class InAirInterceptorRoute
{
    private int mStartPoint;
    private float mRoutePointsTime;
    private Vector3[] mPoints = new Vector3[4];

    public Vector3 GetPointOnRoute(float timeElapsed, float speed)
    {
        // All four sides measure radius × √2, so side 0→1 stands for each. With radius 100 and
        // speed 10, a side is 141.4 long and takes 14.14 s. At 20 s one side is done and progress
        // is 0.414, so from start corner 0 the point lies between corners 1 and 2.
        float sideLength = Vector3.Distance(this.mPoints[0], this.mPoints[1]);
        float sideTime = sideLength / speed;
        int sidesPassed = (int) (timeElapsed / sideTime);
        float timeOnSide = timeElapsed % sideTime;
        float sideProgress = timeOnSide / sideTime;
        // Reset's id must be non-negative, since a negative sum makes % return a negative index.
        int index = (this.mStartPoint + sidesPassed) % 4;
        int nextIndex = (index + 1) % 4;
        Vector3 sideVector = this.mPoints[nextIndex] - this.mPoints[index];
        return (this.mPoints[index] + (sideVector * sideProgress));
    }

    public void Reset(int id)
    {
        this.mStartPoint = id;
    }

    public void UpdateRoute(Vector3 pos, float radius)
    {
        this.mPoints[0] = pos + (Vector3.forward * radius);
        this.mPoints[1] = pos + (Vector3.right * radius);
        this.mPoints[2] = pos + (Vector3.back * radius);
        this.mPoints[3] = pos + (Vector3.left * radius);
    }
}
