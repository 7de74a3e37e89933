// Stands in for the UnbiasedTime plug-in (a clock the player cannot wind by changing the device time):
// here it reads the system clock.
using System;

public class UnbiasedTime
{
    private static UnbiasedTime sInstance;

    public static UnbiasedTime Instance
    {
        get { return sInstance ?? (sInstance = new UnbiasedTime()); }
    }

    public DateTime Now()
    {
        return DateTime.Now;
    }
}
