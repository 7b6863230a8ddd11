/*
 * Holds the level leaderboard identifier as a compile-time constant.
 */
using UnityEngine;

public static class HighHoopsGameServices
{
    // Leaderboard
    public const string leaderboard_level = "LEADERBOARD_ID_PLACEHOLDER";

   
}
