namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Represents the overlay state of the video
  /// </summary>
  public enum VideoCaptureOverlayState {

    /// <summary>
    /// There is no zero member, so default(VideoCaptureOverlayState) matches no named value.
    /// </summary>
    Unknown = -1,
    Shown = 1,
    Started = 2,
    Stopped = 3,
    Dismissed = 4

  }  // VideoCaptureOverlayState

}  // namespace GooglePlayGames.BasicApi
