namespace Com.Google.Android.Gms.Games.Stats {

/// <summary>
/// <para>The main entry point for Google Play Games stats support integration.</para>
/// </summary>
public interface Stats {

/// <summary>
/// <para>Retrieves player stats for a given player.</para>
/// </summary>
Com.Google.Android.Gms.Common.Api.PendingResult<global::Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1
, bool arg_bool_2
);
}

/// <summary>
/// <para>Result of a request to load a player's stats.</para>
/// </summary>
public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {

/// <summary>
/// <para>Returns the stats for the loaded player.</para>
/// </summary>
Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
}
}  // namespace Com.Google.Android.Gms.Games.Stats
