// Stand-in for the NiceVibrations plug-in: there is no vibration motor, so each call prints what would buzz.
using System;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void AndroidVibrate(long milliseconds, int amplitude)
            => Console.WriteLine("[vibrate] " + milliseconds + " ms at amplitude " + amplitude);

        public static void AndroidVibrate(long[] pattern, int repeat)
            => Console.WriteLine("[vibrate] pattern " + string.Join(",", pattern) + " repeat " + repeat);
    }
}
