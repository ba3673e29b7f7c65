/*
 * Holds a game's matchmaking parameters, its timing limits in whole seconds, and the caller's
 * event handlers. The game classes read the limits and report events through the Invoke methods.
 * Each handler is optional. The constructor combines it into a protected delegate field, so
 * subclasses can add more handlers to the same fields. Each Invoke method checks its field for
 * null first, so an event with no handler is silently dropped.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Multiplayer.Message;
using UnityEngine;

namespace CalbeVio.Multiplayer.Game
{
	public class MultiplayerGameSettings
	{
		protected OnMessageReceivedWithWrongReliabilityDelegate MessageReceivedWithWrongReliability;
		
		protected OnMessageReceivedDelegate MessageReceived;
		
		protected OnUnknownMessageReceivedDelegate UnknownMessageReceivedDelegate;
		
		protected OnMessageSentWithExceptionDelegate MessageSentWithException;
		
		protected OnMessageReceivedWithExceptionDelegate MessageReceivedWithExceptionDelegate;
		
		protected OnRoomLeftDelegate RoomLeftDelegate;
		
		protected OnAllPlayersOfflineDelegate AllPlayersOffline;
		
		protected OnPeersConnectedDelegate PeersConnected;

		protected OnPeersDisconnectedDelegate PeersDisconnected;
		
		protected OnMultiplayerSetupProgressDelegate SetupProgress;

		protected OnMultiplayerSetupResultDelegate SetupResult;
		
		protected OnMultiplayerSetupTimeoutDelegate SetupTimeout;

		// ---------------------------------------------

		public MultiplayerGameSettings(int minOpponents = 1, 
			                           int maxOpponents = 1,
			                           int gameVariant = 0,
		                               int timeoutMatchmakeInSeconds = 30,
		                               int considerAbnormalExitIfNoMessageArrivedInSeconds = 15, 
		                               int checkAbnormalExitInSeconds = 5, 
		                               int sendStatusMessageIfRequiredInSeconds = 5,
		                               OnMessageSentWithExceptionDelegate messageSentWithExceptionDelegate = null,
		                               OnMessageReceivedDelegate messageReceivedDelegate = null,
		                               OnUnknownMessageReceivedDelegate unknownMessageReceivedDelegate = null,
		                               OnMessageReceivedWithExceptionDelegate messageReceivedWithExceptionDelegate = null,
		                               OnRoomLeftDelegate roomLeftDelegate = null,
		                               OnPeersConnectedDelegate peersConnectedDelegate = null,
		                               OnPeersDisconnectedDelegate peersDisconnectedDelegate = null,
		                               OnAllPlayersOfflineDelegate allPlayersOfflineDelegate = null,
		                               OnMessageReceivedWithWrongReliabilityDelegate messageReceivedWithWrongReliabilityDelegate = null,
		                               OnMultiplayerSetupProgressDelegate setupProgressDelegate = null,
		                               OnMultiplayerSetupResultDelegate setupResultDelegate = null,
		                               OnMultiplayerSetupTimeoutDelegate setupTimeoutDelegate = null)
		{
			this.MinOpponents = minOpponents;
			this.MaxOpponents = maxOpponents;
			this.GameVariant = gameVariant;
			this.TimeoutMatchmakeInSeconds = timeoutMatchmakeInSeconds;
			this.ConsiderAbnormalExitIfNoMessageArrivedInSeconds = considerAbnormalExitIfNoMessageArrivedInSeconds;
			this.CheckAbnormalExitInSeconds = checkAbnormalExitInSeconds;
			this.SendStatusMessageIfRequiredInSeconds = sendStatusMessageIfRequiredInSeconds;
			// Combining a delegate field with a null argument leaves the field unchanged, so
			// handlers that are left out need no special handling.
			this.MessageSentWithException += messageSentWithExceptionDelegate;
			this.MessageReceived += messageReceivedDelegate;
			this.UnknownMessageReceivedDelegate += unknownMessageReceivedDelegate;
			this.MessageReceivedWithExceptionDelegate += messageReceivedWithExceptionDelegate;
			this.RoomLeftDelegate += roomLeftDelegate;
			this.PeersConnected += peersConnectedDelegate;
			this.PeersDisconnected += peersDisconnectedDelegate;
			this.AllPlayersOffline += allPlayersOfflineDelegate;
			this.MessageReceivedWithWrongReliability += messageReceivedWithWrongReliabilityDelegate;
			this.SetupProgress += setupProgressDelegate;
			this.SetupResult += setupResultDelegate;
			this.SetupTimeout += setupTimeoutDelegate;
		}
		
		/// <summary>
		/// Cast to uint when a quick game is created, together with MaxOpponents and GameVariant.
		/// </summary>
		public int MinOpponents { get; protected set; }
		
		public int MaxOpponents { get; protected set; }
		
		public int GameVariant { get; protected set; }
		
		/// <summary>
		/// Seconds without any message, status messages included, before CheckParticipantTimeouts
		/// marks a peer offline.
		/// </summary>
		public int ConsiderAbnormalExitIfNoMessageArrivedInSeconds { get; protected set; }
		
		/// <summary>
		/// Minimum gap in seconds between two runs of the peer timeout checks in Update.
		/// </summary>
		public int CheckAbnormalExitInSeconds { get; protected set; }

		/// <summary>
		/// Seconds since this side's last send before Update sends a StatusMessage to keep peers
		/// from timing it out.
		/// </summary>
		public int SendStatusMessageIfRequiredInSeconds { get; protected set; }
		
		/// <summary>
		/// Seconds from SetMatchMakeTimeout until the matchmaking deadline counts as passed.
		/// </summary>
		public int TimeoutMatchmakeInSeconds { get; protected set; }
		
		// ---------------------------------------------
		
		public void InvokeMessageReceivedWithWrongReliability(Participant sender, IMessage message)
		{
			if (MessageReceivedWithWrongReliability != null)
			{
				MessageReceivedWithWrongReliability.Invoke(sender, message);
			}
		}
		
		/// <summary>
		/// inOrder comes from the per-sender message-number check, and playerOnline is the inverse
		/// of IsOffline.
		/// </summary>
		public void InvokeMessageReceived(Participant sender, IMessage message, bool inOrder, bool playerOnline)
		{
			if (MessageReceived != null)
			{
				MessageReceived.Invoke(sender, message, inOrder, playerOnline);
			}
		}
		
		public void InvokeUnknownMessageReceived(Participant sender, byte[] message)
		{
			if (UnknownMessageReceivedDelegate != null)
			{
				UnknownMessageReceivedDelegate.Invoke(sender, message);
			}
		}
		
		/// <summary>
		/// Also used for sends attempted while no game is running, with a MessageException as the
		/// exception.
		/// </summary>
		public void InvokeMessageSentWithException(IMessage message, Exception exception)
		{
			if (MessageSentWithException != null)
			{
				MessageSentWithException.Invoke(message, exception);
			}
		}

		/// <summary>
		/// Reports an exception thrown while handling received bytes. Exceptions from the
		/// message-received handler itself arrive here too.
		/// </summary>
		public void InvokeMessageReceivedWithException(Participant sender, byte[] message, Exception exception)
		{
			if (MessageReceivedWithExceptionDelegate != null)
			{
				MessageReceivedWithExceptionDelegate.Invoke(sender, message, exception);
			}
		}
		
		public void InvokeRoomLeftDelegate()
		{
			if (RoomLeftDelegate != null)
			{
				RoomLeftDelegate.Invoke();
			}
		}
		
		public void InvokeAllPlayersOffline()
		{
			if (AllPlayersOffline != null)
			{
				AllPlayersOffline.Invoke();
			}
		}
		
		public void InvokePeersConnected(List<Participant> peers)
		{
			if (PeersConnected != null)
			{
				PeersConnected.Invoke(peers);
			}
		}

		public void InvokePeersDisconnected(List<Participant> peers)
		{
			if (PeersDisconnected != null)
			{
				PeersDisconnected.Invoke(peers);
			}
		}
		
		// ---------------------------------------------
		
		public void InvokeMultiplayerSetupProgress(string message, float progress)
		{
			if (SetupProgress != null)
			{
				SetupProgress.Invoke(message, progress);
			}
		}
		
		public void InvokeMultiplayerSetupResult(bool success)
		{
			if (SetupResult != null)
			{
				SetupResult.Invoke(success);
			}
		}

		/// <summary>
		/// Fired by FireMatchMakeTimeout in place of a setup result or room-left event when
		/// matchmaking runs out.
		/// </summary>
		public void InvokeMultiplayerSetupTimeout()
		{
			if (SetupTimeout != null)
			{
				SetupTimeout.Invoke();
			}
		}
	}
}
