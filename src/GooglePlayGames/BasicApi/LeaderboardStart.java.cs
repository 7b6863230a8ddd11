namespace GooglePlayGames.BasicApi
{

  /// <summary>
  /// Where to start loading scores from.
  /// </summary>
  public enum LeaderboardStart {

  /// <summary>
  /// There is no zero member, so default(LeaderboardStart) matches no named value.
  /// </summary>
  TopScores = 1,
  PlayerCentered = 2

  }  // LeaderboardStart

}  // namespace GooglePlayGames.BasicApi
