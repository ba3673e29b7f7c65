/*
 * Base for text messages that are always sent reliably. The payload is the text's UTF-8 byte count
 * as a 4-byte unsigned integer in BitConverter byte order, followed by those bytes. For example,
 * "hé" encodes to 3 bytes, giving a 7-byte payload after the header. Subclasses still supply
 * MessageType, ProtocolVersion and Handle.
 */
using System;
using CalbeVio.Logging;
using System.Text;
using System.IO;

namespace CalbeVio.Multiplayer.Message
{
	public abstract class ChatMessage : MessageBase
	{
		// ------------------------------------------------------------------------
		// CTOR
		// ------------------------------------------------------------------------
		
		public ChatMessage(string text)
		{
			this.Data = text;
		}
		
		// ------------------------------------------------------------------------
		// IMPLEMENTATION
		// ------------------------------------------------------------------------
		
		public override bool IsReliable { get { return true; } }
		
		public string Data { get; protected set; }
		
		protected override void WriteData(MemoryStream stream)
		{
			// Data
			byte[] dataBytes = Encoding.UTF8.GetBytes(Data);
			stream.Write(BitConverter.GetBytes((uint)dataBytes.Length), 0, 4);
			stream.Write(dataBytes, 0, dataBytes.Length);
		}
		
		protected override void ReadData(MemoryStream stream)
		{
			// Data
			byte[] dataBytes = new byte[4];
			stream.Read(dataBytes, 0, 4);
			uint dataLength = BitConverter.ToUInt32(dataBytes, 0);
			long remaining = stream.Length - stream.Position;
			// The declared length is checked against the bytes left in the stream. For example, a
			// length of 50 with 10 bytes remaining throws a MessageException, which the receiver
			// reports as an unknown message.
			if (remaining < 0 || dataLength > remaining)
			{
				throw new MessageException("Chat message length " + dataLength + " exceeds available data " + remaining);
			}
			dataBytes = new byte[dataLength];
			stream.Read(dataBytes, 0, (int)dataLength);
			Data = Encoding.UTF8.GetString(dataBytes);
		}
	}
}
