namespace GooglePlayGames.BasicApi
{

  /// <summary>
  /// Indicates whether the data retrieved from server should be current or not.
  /// </summary>
  public enum DataSource {

  /// <summary>
  /// ReadCacheOrNetwork is 0, so it is the default value.
  /// </summary>
  ReadCacheOrNetwork = 0,
  ReadNetworkOnly = 1

  }  // DataSource

}  // namespace GooglePlayGames.BasicApi
