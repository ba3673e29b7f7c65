/*
 * Shared game-session logic between a transport subclass and the caller's MultiplayerGameSettings
 * callbacks. Outgoing messages get a rising per-game number and are handed as bytes to the
 * subclass's abstract send. A subclass that feeds in received messages uses the per-sender number
 * and time maps to judge order and liveness. Update is called from the owning singleton's Update.
 * It first checks the matchmaking deadline and the sign-in. While the game runs, it then marks
 * silent peers offline at a throttled rate and sends a StatusMessage when this side has been quiet
 * too long. SetMatchMakeTimeout should run before the first Update, because the deadline field
 * starts at 0.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Logging;
using CalbeVio.Multiplayer.Message;
using UnityEngine;

namespace CalbeVio.Multiplayer.Game
{
	public abstract class MultiplayerGameBase : IMultiplayerGame
	{
		// ------------------------------------------------------------------------
		// CTOR
		// ------------------------------------------------------------------------
		
		public MultiplayerGameBase(MultiplayerSettings multiplayerSettings, MultiplayerGameSettings multiplayerGameSettings)
		{
			this.MultiplayerSettings = multiplayerSettings;
			this.MultiplayerGameSettings = multiplayerGameSettings;
		
			// Valid message numbers start at 1
			MyNextMessageNumber = 1;
		}
		
		// ------------------------------------------------------------------------
		// IMPLEMENTATION
		// ------------------------------------------------------------------------
	
		public abstract void Leave();
		public abstract List<Participant> GetParticipants();
		public abstract Participant GetMyselfAsParticipent();

		/// <summary>
		/// Transport hook. The public SendMessageToAll numbers and serialises a message, then calls
		/// this with the message's reliability flag and bytes. The Google Play implementation also
		/// records its own send time here, and that time is what Update uses to decide when a
		/// status message is due.
		/// </summary>
		protected abstract void SendMessageToAll(bool reliable, byte[] data);
		public abstract void OnApplicationPause(bool pauseStatus);

		// ------------------------------------------------------------------------
		// SEND/RECEIVE
		// ------------------------------------------------------------------------
		
		protected MultiplayerSettings MultiplayerSettings { get; private set; }
		
		protected MultiplayerGameSettings MultiplayerGameSettings { get; private set; }

		/// <summary>
		/// Number given to the next outgoing message; it is per game instance, not per receiver.
		/// </summary>
		private uint MyNextMessageNumber;
		
		/// <summary>
		/// Highest message number accepted so far from each participant identifier; only
		/// StoreMessageNumberAndDetermineIfInOrder writes it.
		/// </summary>
		protected Dictionary<string, uint> LastMessageNumbersHandled = new Dictionary<string, uint>();
		
		/// <summary>
		/// Seconds of Time.realtimeSinceStartup when each participant was last heard from. For this
		/// side's own identifier, the value is when it last sent.
		/// </summary>
		protected Dictionary<string, float> LastMessageTimesHandled = new Dictionary<string, float>();
		
		/// <summary>
		/// Online flag per participant identifier. IsOffline treats an identifier with no entry as
		/// offline.
		/// </summary>
		private Dictionary<string, bool> ParticipantsOnlineStatus = new Dictionary<string, bool>();
	
		protected bool Running { get; set; }
		
		public bool IsRunning()
		{
			return Running;
		}

		protected bool Finished { get; set; }
		
		public bool IsFinished()
		{
			return Finished;
		}

		/// <summary>
		/// Failures never throw to the caller. A send while not running, or an exception from
		/// serialising or the transport, is reported through InvokeMessageSentWithException, and
		/// only when game settings exist.
		/// </summary>
		public void SendMessageToAll(IMessage message)
		{
			if (!IsRunning())
			{
				if (this.MultiplayerGameSettings != null)
				{
					this.MultiplayerGameSettings.InvokeMessageSentWithException(message, new MessageException("Cannot send message as no multiplayer game is running"));
				}
			}
			else
			{
				try	
				{
					// The counter advances before ToNetwork runs, so a message whose serialisation
					// or send throws still uses up its number and the next message gets a fresh
					// one.
					message.MessageNumber = MyNextMessageNumber++;
					byte[] data = message.ToNetwork();
					SendMessageToAll(message.IsReliable, data);
				}
				catch (Exception e)
				{
					if (this.MultiplayerGameSettings != null)
					{
						this.MultiplayerGameSettings.InvokeMessageSentWithException(message, e);
					}
				}
			}
		}
		
		/// <summary>
		/// In order means strictly greater than the last accepted number. For example, after 5 was
		/// accepted, 6 and 9 pass but 5 or 3 do not. A first message from a sender always passes,
		/// and only passing numbers are stored, so a late 3 leaves 5 in place.
		/// </summary>
		protected bool StoreMessageNumberAndDetermineIfInOrder(Participant sender, IMessage message)
		{
			bool inOrder;
			
			uint messageNumberLast;
			if (LastMessageNumbersHandled.TryGetValue(sender.Identifier, out messageNumberLast))
			{
				inOrder = message.MessageNumber > messageNumberLast;
			}
			else
			{
				inOrder = true;
			}
			
			if (inOrder)
			{
				LastMessageNumbersHandled[sender.Identifier] = message.MessageNumber;
			}
			
			return inOrder;
		}
		
		protected void StoreLastMessageTime(Participant sender)
		{
			LastMessageTimesHandled[sender.Identifier] = Time.realtimeSinceStartup;
		}
		
		/// <summary>
		/// With the default 15 second limit, a peer last heard at 100.0 is marked offline by a
		/// check at 116.0, since 100 + 15 &lt; 116, but not by one at 114.0. A peer that stays
		/// silent is marked offline again on every check.
		/// </summary>
		protected void CheckParticipantTimeouts()
		{
			float time = Time.realtimeSinceStartup;
			foreach (KeyValuePair<string, float> entry in LastMessageTimesHandled)
			{
				// This side's own entry holds its last send time, not a receive time, so it must
				// not mark itself offline.
				if (entry.Key.Equals(GetMyselfAsParticipent().Identifier))
				{
					continue;
				}
				
				if (entry.Value + this.MultiplayerGameSettings.ConsiderAbnormalExitIfNoMessageArrivedInSeconds < time)
				{
					SetOnlineStatus(entry.Key, false, true);
					
					if (Logging.Logging.IsDebugging)
					{
						Logging.Logging.Log(this, "CheckParticipantTimeouts: " + entry.Key);
					}
				}
			}
		}
		
		/// <summary>
		/// With resetToOnline set, the given status is written unconditionally. Without it, a known
		/// participant can only be switched to offline and never back to online, and an unknown
		/// participant takes whatever status is given.
		/// </summary>
		protected void SetOnlineStatus(string participantId, bool status, bool resetToOnline)
		{
			if (resetToOnline)
			{
				ParticipantsOnlineStatus[participantId] = status;
			}
			else if (ParticipantsOnlineStatus.ContainsKey(participantId))
			{
				if (!status)
				{
					ParticipantsOnlineStatus[participantId] = status;
				}
			}
			else
			{
				ParticipantsOnlineStatus[participantId] = status;
			}
		}
		
		protected bool IsOffline(Participant sender)
		{
			bool status;
			if (ParticipantsOnlineStatus.TryGetValue(sender.Identifier, out status))
			{
				return !status;
			}
			return true;
		}
		
		/// <summary>
		/// Counts the entries that are online and belong to someone other than this side. A zero
		/// count fires the all-players-offline callback, and that includes an empty status map or a
		/// map holding only this side. The callback fires again on each call while the count stays
		/// zero.
		/// </summary>
		protected void InvokeAllPeersOfflineIfRequired()
		{
			int peersOnline = 0;
			foreach (KeyValuePair<string, bool> entry in ParticipantsOnlineStatus)
			{
				if (entry.Value)
				{
					if (entry.Key.Equals(GetMyselfAsParticipent().Identifier))
					{
						continue;
					}
					
					peersOnline++;
				}
			}
			
			if (peersOnline == 0)
			{
				this.MultiplayerGameSettings.InvokeAllPlayersOffline();
			}
		}
		
		// ------------------------------------------------------------------------
		// UPDATE
		// ------------------------------------------------------------------------
		
		private float LastUpdateTime;
	
		/// <summary>
		/// Order matters here. The matchmaking deadline is checked first so its flags are current,
		/// then a signed-out state or a failed matchmaking makes the game leave. Either of those
		/// cases calls Leave on every Update until room callbacks end the game.
		/// </summary>
		public void Update()
		{
			CheckMatchMakeTimeout();
			
			if (!this.MultiplayerSettings.GetMultiplayer().IsLoggedIn())
			{
				// Not quite sure yet what else to do
				Leave();
				return;
			}
			
			if (MatchMakeTimeoutReached && MatchMakeTimeoutReachedAndAbnormalExit)
			{
				// Invoke it on update instead of game setup timeout, so that it happens on main thread
				Leave();
				return;
			}
			
			if (Running && !Finished)
			{
				float currentTime = Time.realtimeSinceStartup;
				// The timeout checks run at most once per CheckAbnormalExitInSeconds.
				// LastUpdateTime starts at 0, so with the default of 5 the first check happens
				// once realtimeSinceStartup passes 5.
				if (currentTime - this.MultiplayerGameSettings.CheckAbnormalExitInSeconds > LastUpdateTime)
				{
					LastUpdateTime = currentTime;
					CheckParticipantTimeouts();
					InvokeAllPeersOfflineIfRequired();
				}
				
				float timeLast;
				bool sendStatusMessage = true;
				// A status message goes out when this side has no send time yet, or when its last
				// send is older than SendStatusMessageIfRequiredInSeconds. For example, with 5
				// seconds and a last send at 10.0, a frame at 15.2 sends one, and that send resets
				// the timer.
				if (LastMessageTimesHandled.TryGetValue(GetMyselfAsParticipent().Identifier, out timeLast))
				{
					sendStatusMessage = timeLast + this.MultiplayerGameSettings.SendStatusMessageIfRequiredInSeconds < currentTime;
				}
				
				if (sendStatusMessage)
				{
					if (Logging.Logging.IsDebugging)
					{
						Logging.Logging.Log(this, "Sending status message");
					}
					SendMessageToAll(new StatusMessage());
				}
			}
		}
		
		// ------------------------------------------------------------------------
		// MATCHMAKE TIMEOUT
		// ------------------------------------------------------------------------
		
		protected bool MatchMakeTimeoutReachedAndAbnormalExit { get; set; }

		protected bool MatchMakeTimeoutFired { get; set; }
		
		/// <summary>
		/// Absolute deadline in realtimeSinceStartup seconds; it stays 0 until SetMatchMakeTimeout
		/// runs.
		/// </summary>
		private float MatchMakeTimeout;
		
		private bool MatchMakeTimeoutReached;

		public void SetMatchMakeTimeout()
		{
			MatchMakeTimeout = Time.realtimeSinceStartup + this.MultiplayerGameSettings.TimeoutMatchmakeInSeconds;
		}

		/// <summary>
		/// The deadline latches: once passed, later calls return at once. If the game is not
		/// running at that moment, the abnormal-exit flag is set, and Update then leaves the room.
		/// </summary>
		protected void CheckMatchMakeTimeout()
		{
			if (this.MatchMakeTimeoutReached)
			{
				return;
			}
			
			float currentTime = Time.realtimeSinceStartup;
			if (currentTime > MatchMakeTimeout)
			{
				MatchMakeTimeoutReached = true;
				if (MatchMakeTimeoutReached && !IsRunning())
				{
					MatchMakeTimeoutReachedAndAbnormalExit = true;
				}
			}
		}
		
		/// <summary>
		/// Called from the room callbacks. Setting MatchMakeTimeoutFired stops those callbacks from
		/// reporting a setup result or a room-left event later. Clearing the abnormal-exit flag
		/// stops Update from calling Leave again.
		/// </summary>
		protected void FireMatchMakeTimeout()
		{
			// Disable events firing further down the line - but not setup timeout, obviously
			MatchMakeTimeoutFired = true;
			
			// We reset this here as the onRoomLeft event may be fired twice
			MatchMakeTimeoutReachedAndAbnormalExit = false;
			
			this.MultiplayerGameSettings.InvokeMultiplayerSetupTimeout();
		}
	}
}
