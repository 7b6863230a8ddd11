namespace GooglePlayGames.BasicApi
{

  /// <summary>
  /// The collection of scores to load.
  /// </summary>
  public enum LeaderboardCollection {

  /// <summary>
  /// There is no zero member, so default(LeaderboardCollection) matches no named value.
  /// </summary>
  Public = 1,
  Social = 2

  }  // LeaderboardCollection

}  // namespace GooglePlayGames.BasicApi
