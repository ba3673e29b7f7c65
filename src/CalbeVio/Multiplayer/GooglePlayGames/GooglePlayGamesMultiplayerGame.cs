/*
 * Connects the Google Play Games real-time room to the shared game logic. It is passed as the room
 * listener when a quick game is created. Its callbacks set Running and Finished, keep the
 * participant cache and online flags, and forward setup, peer and message events to the game
 * settings. The participant dictionary and list are rebuilt from the room's connected participants
 * when peers join and when an unknown identifier is looked up. Incoming bytes are decoded by the
 * settings' MessageFactory. Status messages only refresh the sender's last-seen time, while other
 * messages also get an order check and go to the message callback.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Logging;
using CalbeVio.Multiplayer.Game;
using CalbeVio.Multiplayer.Message;
using GooglePlayGames;
using UnityEngine;
using RealTime = GooglePlayGames.BasicApi.Multiplayer;

namespace CalbeVio.Multiplayer.GooglePlayGames
{
	/// <summary>
	/// Listener of the plugin's real-time room: room callbacks map onto the base-class bookkeeping
	/// and setup or room-left events.
	/// </summary>
	public class GooglePlayGamesMultiplayerGame : MultiplayerGameBase, RealTime.RealTimeMultiplayerListener
	{
		/// <summary>
		/// Display name given to a participant that cannot be found in the room even after a
		/// refresh.
		/// </summary>
		private const string NAME_UNKNOWN = "?";
		
		// ------------------------------------------------------------------------
		// CTOR
		// ------------------------------------------------------------------------

		public GooglePlayGamesMultiplayerGame(MultiplayerSettings multiplayerSettings, MultiplayerGameSettings multiplayerGameSettings)
			: base(multiplayerSettings, multiplayerGameSettings)
		{
		}
			
		// ------------------------------------------------------------------------
		// IMPLEMENTATION
		// ------------------------------------------------------------------------

		public override void Leave()
		{
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		}
		
		private Dictionary<string, Participant> KnownParticipantsDictionary = new Dictionary<string, Participant>(); 
		
		private List<Participant> KnownParticipantsList = new List<Participant>();
		
		/// <summary>
		/// While running, this returns the cache list itself rather than a copy. A later refresh
		/// clears and refills that same list.
		/// </summary>
		public override List<Participant> GetParticipants()
		{
			if (!IsRunning())
			{
				return new List<Participant>(0);
			}
			
			return KnownParticipantsList;
		}

		/// <summary>
		/// Refills the known participants (self included) from the room's connected ones.
		/// </summary>
		protected void RepopulateParticipants()
		{
			KnownParticipantsDictionary.Clear();
			KnownParticipantsList.Clear();
			foreach (RealTime.Participant p in PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants())
			{
				Participant participant = new Participant(p.ParticipantId, p.DisplayName);
				KnownParticipantsDictionary[p.ParticipantId] = participant;
				KnownParticipantsList.Add(participant);
			}
		}
		
		/// <summary>
		/// A miss triggers a full refresh from the room. An identifier that is still unknown gets a
		/// new Participant named "?", which is not cached, so each later lookup for it refreshes
		/// again.
		/// </summary>
		protected Participant GetParticipant(string id)
		{
			Participant result = null;
			if (!KnownParticipantsDictionary.TryGetValue(id, out result))
			{
				RepopulateParticipants();
				if (!KnownParticipantsDictionary.TryGetValue(id, out result))
				{
					// This should never ever happen - but we need some kind of fallback nevertheless
					result = new Participant(id, NAME_UNKNOWN);
				}
			}
				
			return result;
		}
		
		public override Participant GetMyselfAsParticipent()
		{
			return GetParticipant(PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId);
		}
		
		protected override void SendMessageToAll(bool reliable, byte[] data)
		{
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(reliable, data);
			// Recording this side's send time drives the status-message timer in the base class's
			// Update.
			StoreLastMessageTime(GetMyselfAsParticipent());
		}
		
		// ------------------------------------------------------------------------
		// EVENTS TO SET
		// ------------------------------------------------------------------------
		
		public void OnRoomSetupProgress(float percent)
		{
			MultiplayerGameSettings.InvokeMultiplayerSetupProgress(string.Empty, percent);
		}
		
		public void OnRoomConnected(bool success)
		{
			// Every connected participant, this side included, gets a last-seen time now, so the
			// peer timeouts count from connection and not from the first message.
			RepopulateParticipants();
			foreach (var p in KnownParticipantsList)
			{
				StoreLastMessageTime(p);
			}
			
			// A failed connection marks the game finished, so the singleton drops it on its next
			// Update.
			Running = success;
			Finished = !success;

			// The timeout event takes priority when matchmaking ran out before the game was
			// running; once it has fired, no setup result is reported.
			if (!success && MatchMakeTimeoutReachedAndAbnormalExit)
			{
				FireMatchMakeTimeout();
			}
			else if (!MatchMakeTimeoutFired)
			{
				MultiplayerGameSettings.InvokeMultiplayerSetupResult(success);
			}
		}
		
		/// <summary>
		/// The leave room call seems to return twice if we called it and not caused by another player
		/// </summary>
		public void OnLeftRoom()
		{
			if (MatchMakeTimeoutReachedAndAbnormalExit)
			{
				FireMatchMakeTimeout();
			}
			else if (!MatchMakeTimeoutFired)
			{
				MultiplayerGameSettings.InvokeRoomLeftDelegate();
			}

			// These are set after the callbacks run, so a room-left handler still sees the game as
			// running.
			Running = false;
			Finished = true;
		}
		
		public void OnPeersConnected(string[] participantIds)
		{
			RepopulateParticipants();
			List<Participant> addedParticipants = new List<Participant>();
			foreach (string participantId in participantIds)
			{
				Participant participant = GetParticipant(participantId);
				addedParticipants.Add(participant);
				// The reset flag matters here: without it, a known peer that was marked offline
				// could not be switched back to online.
				SetOnlineStatus(participantId, true, true);
			}
			MultiplayerGameSettings.InvokePeersConnected(addedParticipants);
		}
		
		public void OnPeersDisconnected(string[] participantIds)
		{
			List<Participant> removedParticipants = new List<Participant>();
			foreach (string participantId in participantIds)
			{
				Participant participant = GetParticipant(participantId);
				removedParticipants.Add(participant);
				// The participant cache is not rebuilt here, so a departed peer can still be
				// looked up by GetParticipant.
				SetOnlineStatus(participantId, false, true);
			}
			MultiplayerGameSettings.InvokePeersDisconnected(removedParticipants);
			InvokeAllPeersOfflineIfRequired();
		}

		public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data) 
		{
			Participant sender = null;
			
			try
			{
				// The sender is resolved before decoding so both catch blocks can pass it on. It
				// stays null only if the lookup itself throws.
				sender = GetParticipant(senderId);
				
				MessageBase message = this.MultiplayerSettings.MessageFactory.FromNetwork(data);
				
				// Any message that decodes, status messages included, counts as a sign of life for
				// the timeout checks.
				StoreLastMessageTime(sender);
				
				if (StatusMessage.IsStatusMessage(message))
				{
					if (Logging.Logging.IsDebugging)
					{
						Logging.Logging.Log(this, "Status message received from " + senderId);
					}
				}
				else
				{
					// USER MESSAGE - HANDLE IT
					MultiplayerGameSettings.InvokeMessageReceived(sender, message, StoreMessageNumberAndDetermineIfInOrder(sender, message), !IsOffline(sender));
					
					// The mismatch is reported after the message has already been delivered, and
					// it does not stop delivery.
					if (isReliable != message.IsReliable)
					{
						MultiplayerGameSettings.InvokeMessageReceivedWithWrongReliability(sender, message);
					}
				}
			}
			catch (MessageException)
			{
				// A MessageException comes from an unregistered type or version, or from a chat
				// length check. It also covers one thrown by the message-received handler.
				MultiplayerGameSettings.InvokeUnknownMessageReceived(sender, data);
			}
			catch (Exception e) 
			{
				MultiplayerGameSettings.InvokeMessageReceivedWithException(sender, data, e);
			}
			
		}
		
		// ------------------------------------------------------------------------
		// ConnectionManager
		// ------------------------------------------------------------------------
		
		public override void OnApplicationPause(bool pauseStatus)
		{
			if (CalbeVio.Logging.Logging.IsDebugging)
			{
				CalbeVio.Logging.Logging.Info(this, "OnApplicationPause: " + pauseStatus);
			}

			// Leaves the room when pauseStatus is false, meaning when the application resumes, not
			// when it pauses.
			if (!pauseStatus)
			{
				Leave();
			}
		}
	}
}
