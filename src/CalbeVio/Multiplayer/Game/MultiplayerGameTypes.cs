/*
 * Declares the contract for a running multiplayer game and the delegates it raises through setup,
 * messaging and disconnection. The game sends IMessage objects to all participants and reports
 * incoming ones as decoded messages, raw bytes with an exception, or unknown raw bytes. Update and
 * OnApplicationPause are plain interface methods, so the game's owner has to call them.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Multiplayer.Message;

namespace CalbeVio.Multiplayer.Game
{
	public interface IMultiplayerGame
	{
		void Leave();
		bool IsRunning();
		bool IsFinished();
		List<Participant> GetParticipants();
		Participant GetMyselfAsParticipent();
		void SendMessageToAll(IMessage message);
		void Update();
		void OnApplicationPause(bool pauseStatus);
	}

	public delegate void OnAllPlayersOfflineDelegate();
	/// <summary>
	/// Carries the decoded message plus flags for in-order delivery and whether the sender is still
	/// online.
	/// </summary>
	public delegate void OnMessageReceivedDelegate(Participant sender, IMessage message, bool inOrder, bool playerOnline);
	/// <summary>
	/// Hands over the raw bytes rather than an IMessage, together with the exception raised while
	/// processing them.
	/// </summary>
	public delegate void OnMessageReceivedWithExceptionDelegate(Participant sender, byte[] message, Exception exception);
	public delegate void OnMessageReceivedWithWrongReliabilityDelegate(Participant sender, IMessage message);
	public delegate void OnMessageSentWithExceptionDelegate(IMessage message, Exception exception);
	/// <summary>
	/// Reports setup as a text message paired with a float progress value.
	/// </summary>
	public delegate void OnMultiplayerSetupProgressDelegate(string message, float progress);
	public delegate void OnMultiplayerSetupResultDelegate(bool success);
	public delegate void OnMultiplayerSetupTimeoutDelegate();
	public delegate void OnPeersConnectedDelegate(List<Participant> peers);
	public delegate void OnPeersDisconnectedDelegate(List<Participant> peers);
	public delegate void OnRoomLeftDelegate();
	public delegate void OnUnknownMessageReceivedDelegate(Participant sender, byte[] message);
}
