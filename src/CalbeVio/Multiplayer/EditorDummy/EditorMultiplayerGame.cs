/*
 * Stands in for a multiplayer game in the editor: leaving, sending and pausing do nothing, there
 * are no other participants, and the local player is a fixed dummy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using CalbeVio.Multiplayer.Game;

namespace CalbeVio.Multiplayer.EditorDummy 
{
    public class EditorMultiplayerGame : MultiplayerGameBase
    {
        public EditorMultiplayerGame(MultiplayerSettings multiplayerSettings, MultiplayerGameSettings multiplayerGameSettings) : base(multiplayerSettings, multiplayerGameSettings)
        {
        }

        public override void Leave()
        {
        }

        public override List<Participant> GetParticipants()
        {
			// A fresh empty list on each call, so adding to it changes nothing here.
			return new List<Participant>();
        }

        public override Participant GetMyselfAsParticipent()
        {
			// A new Participant with the same fixed id and name on each call.
			return new Participant("DUMMYID", "DummyName");
        }

        /// <summary>
        /// Messages are dropped, whatever the reliable flag is.
        /// </summary>
        protected override void SendMessageToAll(bool reliable, byte[] data)
        {
        }

		public override void OnApplicationPause (bool pauseStatus)
		{
		}
	}
}
