/*
 * Gives the local wall-clock time in seconds, and the seconds elapsed since the class was first
 * initialised.
 */
using UnityEngine;
using CalbeVio.Singleton;
using System;

public static class SystemTime
{
    /// <summary>
    /// Captured once, when the static fields are initialised.
    /// </summary>
    private static double _timeAtLaunch = SystemTime.time;

    public static double time
    {
        get
        {
            double preciseTime = 0;
            DateTime originalDateTime = DateTime.Now;
            long originalTimeMs = originalDateTime.Ticks;
            // Ticks are 100 ns units, so 10,000,000 ticks give 1.0 second.
            preciseTime = originalTimeMs * .0000001d;
            return preciseTime;
        }
    }

    public static double timeSinceLaunch
    {
        get
        {
            return SystemTime.time - _timeAtLaunch;
        }
    }
}
