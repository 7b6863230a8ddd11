// Stand-in: empty declarations of the Google Play Games plug-in types that its fragments in src/
// name. Nothing in the game calls them.
namespace GooglePlayGames { public class TokenClient { } }
namespace GooglePlayGames.Native { static class Placeholder { } }
namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }
namespace GooglePlayGames.Native.Cwrapper { public static class Types { } }
namespace GooglePlayGames.OurUtils { static class Placeholder { } }
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This stub declares no members, unlike the plug-in's enum, which names its status values.
    /// </summary>
    public struct PlayGamesClientConfiguration { }
    public enum CommonStatusCodes { }
    public class PlayerStats { }
    public enum ResponseStatus { }
}
namespace GooglePlayGames.BasicApi.Events { public interface IEvent { } }
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
    public class TurnBasedMatch { }
}
namespace GooglePlayGames.BasicApi.Nearby { public struct EndpointDetails { } }
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> { }
}
namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
