namespace GooglePlayGames.BasicApi
{

  /// <summary>
  /// The time span to load.
  /// </summary>
  public enum LeaderboardTimeSpan {

  /// <summary>
  /// There is no zero member, so default(LeaderboardTimeSpan) matches no named value.
  /// </summary>
  Daily = 1,
  Weekly = 2,
  AllTime = 3

  }  // LeaderboardTimeSpan

}  // namespace GooglePlayGames.BasicApi
