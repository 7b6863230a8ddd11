using GooglePlayGames.BasicApi.Multiplayer;


namespace GooglePlayGames.BasicApi.Multiplayer
{
  /// <summary>
  /// Called with a match and whether it should be launched automatically.
  /// </summary>
  public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);

}  // namespace GooglePlayGames.BasicApi.Multiplayer
