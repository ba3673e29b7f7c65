/*
 * Maps a message type byte and protocol version byte to the class that decodes it. Prototype
 * instances are registered once from MultiplayerSettings, and FromNetwork creates a fresh instance
 * of the matching class for each incoming byte array.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Logging;

namespace CalbeVio.Multiplayer.Message
{
	public class MessageFactory
	{
		/// <summary>
		/// Outer key is the message type and inner key is the protocol version, so one type can
		/// have a different class for each version.
		/// </summary>
		protected IDictionary<byte, IDictionary<byte, Type>> MappingMessageTypeAndProtocolToClass = new Dictionary<byte, IDictionary<byte, Type>>();
		
		// ------------------------------------------------------------------------
		// CTOR
		// ------------------------------------------------------------------------

		public MessageFactory()
		{
		}
		
		// ------------------------------------------------------------------------
		// IMPLEMENTATION
		// ------------------------------------------------------------------------

		public void Register(MessageBase message)
		{
			IDictionary<byte, Type> protocolVersionAndClassName;
			
			if (!MappingMessageTypeAndProtocolToClass.TryGetValue(message.MessageType, out protocolVersionAndClassName))
			{
				protocolVersionAndClassName = new Dictionary<byte, Type>();
				MappingMessageTypeAndProtocolToClass[message.MessageType] = protocolVersionAndClassName;
			}
			
			// A second registration with the same type and version replaces the earlier class
			// without warning.
			protocolVersionAndClassName[message.ProtocolVersion] = message.GetType();
		}
		
		/// <summary>
		/// Either lookup miss throws MessageException. An array shorter than two bytes fails
		/// earlier, with IndexOutOfRangeException, and the receiver reports that through the
		/// general exception callback.
		/// </summary>
		public MessageBase FromNetwork(byte[] data)
		{
			byte messageType;
			byte protocolVersion;
			MessageBase.ReadPartialHeader(data, out messageType, out protocolVersion);

			IDictionary<byte, Type> protocolVersionAndClassName;
			if (MappingMessageTypeAndProtocolToClass.TryGetValue(messageType, out protocolVersionAndClassName))
			{
				Type dataType;
				if (protocolVersionAndClassName.TryGetValue(protocolVersion, out dataType))
				{
					// The class is created with no arguments, so every registered message class
					// needs a public parameterless constructor.
					MessageBase messageToReturn = (MessageBase)Activator.CreateInstance(dataType);
					messageToReturn.FromNetwork(data);
					return messageToReturn;
				}
				else
				{
					throw new MessageException("Cannot find message type and protocol " + messageType + "/" + protocolVersion);
				}
			}
			else
			{
				throw new MessageException("Cannot find message type " + messageType);
			}
		}
	}
}
