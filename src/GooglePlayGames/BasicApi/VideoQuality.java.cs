/*
 * Video quality levels: Unknown is -1, and the rest count up from zero.
 */
namespace GooglePlayGames.BasicApi
{
  public enum VideoQualityLevel {

    Unknown = -1,
    SD = 0,
    HD = 1,
    XHD = 2,
    FullHD = 3

  }  // VideoQualityLevel

}  // namespace GooglePlayGames.BasicApi
