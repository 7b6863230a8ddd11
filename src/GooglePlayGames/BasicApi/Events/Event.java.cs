namespace GooglePlayGames.BasicApi.Events
{

  /// <summary>
  /// Visibility of an event.
  /// </summary>
  public enum EventVisibility {

        /// <summary>
        /// There is no zero member, so default(EventVisibility) matches no named value.
        /// </summary>
        Hidden = 1,
        Revealed = 2

  }  // EventVisibility

}  // namespace GooglePlayGames.BasicApi.Events
