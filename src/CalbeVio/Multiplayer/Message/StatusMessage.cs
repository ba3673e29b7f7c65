/*
 * Empty heartbeat message with type 0 and protocol version 0, sent unreliably and made of the six
 * header bytes only. Games send it when they have been quiet and ignore it apart from updating the
 * sender's last-seen time. MultiplayerSettings registers it after the caller's messages so the
 * factory can decode it.
 */
using CalbeVio.Logging;
using System.IO;

namespace CalbeVio.Multiplayer.Message
{
	public class StatusMessage : MessageBase
	{
		private const byte TYPE = 0;
		
		// ------------------------------------------------------------------------
		// CTOR
		// ------------------------------------------------------------------------
		
		public StatusMessage()
		{
		}
	
		// ------------------------------------------------------------------------
		// IMPLEMENTATION
		// ------------------------------------------------------------------------

		public static bool IsStatusMessage(IMessage message)
		{
			// Only the type is compared, so any message with type 0 counts as a status message
			// whatever its protocol version.
			return message.MessageType == TYPE;
		}
	
		public override bool IsReliable { get { return false; } }
		
		public override byte MessageType { get { return TYPE; } }
		
		public override byte ProtocolVersion { get { return 0; } }
		
		public override void Handle()
		{
			// Do nothing
		}

		protected override void WriteData(MemoryStream stream)
		{
			// Nothing to write
		}
		
		protected override void ReadData(MemoryStream stream)
		{
			// Nothing to read
		}
	}
}
