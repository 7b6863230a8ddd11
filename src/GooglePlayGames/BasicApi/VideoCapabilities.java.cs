namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Represents the capture mode of the video
  /// </summary>
  public enum VideoCaptureMode {

    /// <summary>
    /// Unknown is -1, so 0 is File, not unknown.
    /// </summary>
    Unknown = -1,
    File = 0,
    Stream = 1

  }  // VideoCaptureMode

}  // namespace GooglePlayGames.BasicApi
