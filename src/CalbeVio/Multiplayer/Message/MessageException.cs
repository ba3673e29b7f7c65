/*
 * Exception for messages that cannot be sent or decoded; the receiver routes it to the
 * unknown-message callback instead of the general exception callback.
 */
using System;
using CalbeVio.Logging;

namespace CalbeVio.Multiplayer.Message
{
	public class MessageException : Exception
	{
		public MessageException(string message)
			: base(message)
		{
		}
	}
}
