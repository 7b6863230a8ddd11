/*
 * Platform hooks a client implementation supplies: building a token client and a platform
 * configuration, placing popups on a native API client handle, and fetching player stats. The
 * stats arrive through a callback together with a status code.
 */
using System;
using GooglePlayGames.OurUtils;
using Types = GooglePlayGames.Native.Cwrapper.Types;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native;


namespace GooglePlayGames
{

  internal interface IClientImpl {
    GooglePlayGames.TokenClient CreateTokenClient(bool reset);
    GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);
    void SetGravityForPopups(System.IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);
    void GetPlayerStats( System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
  }  // interface IClientImpl

}  // namespace GooglePlayGames
