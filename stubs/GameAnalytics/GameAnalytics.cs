// Stand-in for the GameAnalytics SDK: events are kept in order and printed; events sent before
// Initialize are dropped with a line, as the SDK drops them.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        static bool initialized;
        static readonly List<string> events = new List<string>();

        /// <summary>The events sent since launch, oldest first.</summary>
        public static IReadOnlyList<string> Events => events;

        public static void Initialize()
        {
            initialized = true;
            Console.WriteLine("[analytics] initialized");
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01) => Send("progression " + status + " " + progression01);
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score)
            => Send("progression " + status + " " + progression01 + " score " + score);
        public static void NewDesignEvent(string eventName) => Send("design " + eventName);

        static void Send(string e)
        {
            if (!initialized) { Console.WriteLine("[analytics] dropped before Initialize: " + e); return; }
            events.Add(e);
            Console.WriteLine("[analytics] " + e);
        }

        internal static void Reset() { initialized = false; events.Clear(); }
    }
}
