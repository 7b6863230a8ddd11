using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Events;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Events client for the Google Play Games platform.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Results arrive through callbacks with a ResponseStatus.
        /// </summary>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
        /// <summary>
        /// The step count is unsigned, so an event cannot be decremented.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
