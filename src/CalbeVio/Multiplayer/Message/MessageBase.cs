/*
 * Turns messages into bytes and back with a fixed header: one byte of message type, one byte of
 * protocol version, then the 4-byte message number in BitConverter byte order, six bytes in all.
 * Subclasses append and read their own payload after it. Decoding is split into two steps.
 * MessageFactory first reads the two leading bytes with the static ReadPartialHeader to choose a
 * class, then the new instance's FromNetwork skips those two bytes and reads the number and
 * payload.
 */
using System;
using CalbeVio.Logging;
using System.IO;

namespace CalbeVio.Multiplayer.Message
{
	public abstract class MessageBase : IMessage
	{
		// ------------------------------------------------------------------------
		// CTOR
		// ------------------------------------------------------------------------
		
		protected MessageBase()
		{
		}
		
		// ------------------------------------------------------------------------
		// IMPLEMENTATION
		// ------------------------------------------------------------------------
	
		public uint MessageNumber { get; set; }

		// ------------------------------------------------------------------------
		// ABSTRACT
		// ------------------------------------------------------------------------
	
		// IMessage
		
		public abstract bool IsReliable { get; }
		/// <summary>
		/// Together with ProtocolVersion, this forms the key MessageFactory uses to pick the class
		/// for incoming bytes.
		/// </summary>
		public abstract byte MessageType { get; }
		public abstract byte ProtocolVersion { get; }
		public abstract void Handle();
		
		protected abstract void WriteData(MemoryStream stream);
		protected abstract void ReadData(MemoryStream stream);
		
		// ------------------------------------------------------------------------
		// CONVERSION
		// ------------------------------------------------------------------------
		
		public byte[] ToNetwork()
		{
			// The header is written before the payload, so a StatusMessage numbered 7 encodes to
			// just six bytes: 0, 0 and the four bytes of 7.
			using (MemoryStream stream = new MemoryStream())
			{
				WriteHeader(stream);
				WriteData(stream);
				return stream.ToArray();
			}
		}

		private void WriteHeader(MemoryStream stream)
		{
			stream.WriteByte(MessageType);
			stream.WriteByte(ProtocolVersion);
			stream.Write(BitConverter.GetBytes(MessageNumber), 0, 4);
		}

		private const int HEADER_LENGTH = 6;
		
		private void ReadPartialHeader(MemoryStream stream)
		{
			// MessageType and ProtocolVersion already read away earlier
			byte[] uintBytes = new byte[4];
			stream.Read(uintBytes, 0, 4);
			MessageNumber = BitConverter.ToUInt32(uintBytes, 0);
		}

		public void FromNetwork(byte[] data)
		{
			// The stream starts at offset 2, so reading begins at the message number; the type and
			// version bytes were already read by MessageFactory.
			using (MemoryStream stream = new MemoryStream(data, 2, data.Length - 2))
			{
				ReadPartialHeader(stream);
				ReadData(stream);
			}
		}

		public static void ReadPartialHeader(byte[] data, out byte messageType, out byte protocolVersion)
		{
			messageType = data[0];
			protocolVersion = data[1];
		}
	}
}
