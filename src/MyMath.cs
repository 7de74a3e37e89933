using UnityEngine;

/// <summary>
/// Random helpers, float comparisons and small geometry used across the game. Angles are in
/// degrees, and a yaw grows clockwise seen from above, so a positive look angle is to the right.
/// </summary>
public static class MyMath
{
    public static float GetRandomFloat()
    {
        return Random.value;
    }

    public static float GetRandomFloat(float min, float max)
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// Both ends are included, so GetRandomInt(0, 2) gives 0, 1 or 2.
    /// </summary>
    public static int GetRandomInt(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    public static bool Aprox(float a, float b, float epsilon)
    {
        return Mathf.Abs(a - b) <= epsilon;
    }

    public static bool IsZero(float value, float epsilon)
    {
        return Mathf.Abs(value) <= epsilon;
    }

    /// <summary>
    /// Both bounds are included.
    /// </summary>
    public static bool IsBetween(int value, int min, int max)
    {
        return value >= min && value <= max;
    }

    /// <summary>
    /// True when a viewport point lies on the screen: x and y both in [0, 1]; z is not looked at.
    /// </summary>
    public static bool IsInUnitRectangle(Vector3 point)
    {
        return point.x >= 0f && point.x <= 1f && point.y >= 0f && point.y <= 1f;
    }

    /// <summary>
    /// Signed turn from the yaw fromAngle to the yaw toAngle, in [-180, 180]; positive means the
    /// target direction is on the right.
    /// </summary>
    public static float GetLookAngle(float fromAngle, float toAngle)
    {
        return Mathf.DeltaAngle(fromAngle, toAngle);
    }

    /// <summary>
    /// The horizontal unit vector to the right of direction, e.g. forward (0, 0, 1) gives (1, 0, 0).
    /// </summary>
    public static Vector3 GetPerpendicular(Vector3 direction)
    {
        return new Vector3(direction.z, 0f, -direction.x).normalized;
    }

    /// <summary>
    /// Lead point on the water plane: where a projectile of projectileSpeed fired from shooterPos
    /// meets a target moving along targetForward at targetSpeed. Heights are ignored for the
    /// solution and the target's height is kept. When no interception is possible the target's
    /// current position is returned.
    /// </summary>
    public static Vector3 GetPointToAimOnFloor(Vector3 targetPos, Vector3 targetForward, float targetSpeed, Vector3 shooterPos, float projectileSpeed)
    {
        Vector3 velocity = new Vector3(targetForward.x, 0f, targetForward.z).normalized * targetSpeed;
        Vector3 toTarget = new Vector3(targetPos.x - shooterPos.x, 0f, targetPos.z - shooterPos.z);

        // |toTarget + velocity * t| = projectileSpeed * t, solved for the earliest t > 0.
        float a = Vector3.Dot(velocity, velocity) - projectileSpeed * projectileSpeed;
        float b = 2f * Vector3.Dot(toTarget, velocity);
        float c = Vector3.Dot(toTarget, toTarget);
        float time = -1f;

        if (Mathf.Abs(a) < 0.0001f)
        {
            if (b < 0f)
                time = -c / b;
        }
        else
        {
            float discriminant = b * b - 4f * a * c;
            if (discriminant >= 0f)
            {
                float root = Mathf.Sqrt(discriminant);
                float t1 = (-b - root) / (2f * a);
                float t2 = (-b + root) / (2f * a);
                float tMin = Mathf.Min(t1, t2);
                float tMax = Mathf.Max(t1, t2);
                time = tMin > 0f ? tMin : tMax;
            }
        }

        if (time <= 0f)
            return targetPos;

        return targetPos + velocity * time;
    }

    /// <summary>
    /// Rounds down to a multiple of divisor, e.g. 2347 with 100 gives 2300.
    /// </summary>
    public static int LastDivisible(int value, int divisor)
    {
        return value - value % divisor;
    }

    /// <summary>
    /// Rounds up to a multiple of divisor; a multiple stays as it is, e.g. 2301 with 50 gives 2350
    /// and 2350 gives 2350.
    /// </summary>
    public static int NextDivisible(int value, int divisor)
    {
        int remainder = value % divisor;
        return remainder > 0 ? value - remainder + divisor : value - remainder;
    }

    public static float MetersPerSecondToKnots(float metersPerSecond)
    {
        // One knot is 1852 m per hour, so 1 m/s is 3600 / 1852 knots.
        return metersPerSecond * 1.943844f;
    }
}
