namespace GooglePlayGames.BasicApi
{

  /// <summary>
  /// Where to position a popup window provided by the GPG API library
  /// </summary>
  public enum Gravity {

  /// <summary>
  /// These match Android Gravity bit flags and can be combined. Example: TOP | CENTER_HORIZONTAL =
  /// 49.
  /// </summary>
  TOP = 48,
  BOTTOM = 80,
  LEFT = 3,
  RIGHT = 5,
  CENTER_HORIZONTAL = 1

  }  // Gravity

}  // namespace GooglePlayGames.BasicApi
