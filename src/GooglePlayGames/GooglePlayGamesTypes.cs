/*
 * Declares delegates, enums and listener contracts for the Play Games API. These cover achievement
 * progress reporting, cache-or-network reads, event fetching and incrementing, invitations,
 * turn-based matches, and nearby endpoint discovery and messaging.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	/// <summary>
	/// Progress is a double, and the callback receives only a bool result.
	/// </summary>
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork	= 0,
		ReadNetworkOnly		= 1,
	}

	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Events
{
	/// <summary>
	/// The numbering starts at 1, so default(EventVisibility), which is 0, matches no named member.
	/// </summary>
	public enum EventVisibility
	{
		Hidden		= 1,
		Revealed	= 2,
	}

	public interface IEventsClient
	{
		/// <summary>
		/// Fetch results come back through a callback with a ResponseStatus, rather than as return
		/// values.
		/// </summary>
		void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
		void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
		/// <summary>
		/// Takes an unsigned step count, so negative increments can't be expressed.
		/// </summary>
		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi.Nearby
{
	/// <summary>
	/// Receives endpoint events: a full EndpointDetails when an endpoint is found, but only its id
	/// when it is lost.
	/// </summary>
	public interface IDiscoveryListener
	{
		void OnEndpointFound(EndpointDetails discoveredEndpoint);
		void OnEndpointLost(string lostEndpointId);
	}

	public interface IMessageListener
	{
		/// <summary>
		/// The flag tells the receiver which delivery mode the message used.
		/// </summary>
		void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
		void OnRemoteEndpointDisconnected(string remoteEndpointId);
	}
}
