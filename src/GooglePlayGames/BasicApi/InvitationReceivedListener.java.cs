using GooglePlayGames.BasicApi.Multiplayer;


namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// An invitation has been received, if shouldAutoAccept is passed, the platform
  /// has determined that the invitation should be immediately accepted.
  /// </summary>
  public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

}  // namespace GooglePlayGames.BasicApi
