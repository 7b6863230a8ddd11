using GooglePlayGames.BasicApi.Nearby;


namespace GooglePlayGames.BasicApi.Nearby
{
  /// <summary>
  /// Discovery listener interface for a class that wants to be notified that
  /// another device has become discoverable.
  /// </summary>
  public interface IDiscoveryListener
  {

    /// <summary>
    /// Endpoint was found.
    /// </summary>
    /// <param name="discoveredEndpoint">The discovered endpoint.</param>
    ///
    void OnEndpointFound(EndpointDetails discoveredEndpoint);

    /// <summary>
    /// Endpoint was lost.
    /// </summary>
    /// <param name="lostEndpointId">EndpointId of endpoint that has been lost.</param>
    void OnEndpointLost(string lostEndpointId);

  }  // interface IDiscoveryListener

  /// <summary>
  /// Message listener interface for a class that wants to be notified of incoming
  /// messages from other devices.
  /// </summary>
  public interface IMessageListener
  {

    /// <summary>
    /// Device has received a message from connected endpoint.
    /// </summary>
    /// <param name="remoteEndpointId">EndpointId of endpoint that the message came from.</param>
    /// <param name="data">The message data.</param>
    /// <param name="isReliableMessage">Whether the message was sent reliably.</param>
    ///
    void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

    /// <summary>
    /// Endpoint discconnected.
    /// </summary>
    /// <param name="remoteEndpointId">Remote endpoint id of endpoint that become disconnected.</param>
    void OnRemoteEndpointDisconnected(string remoteEndpointId);

  }  // interface IMessageListener

}  // namespace GooglePlayGames.BasicApi.Nearby
