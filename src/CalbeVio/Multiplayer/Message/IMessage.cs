/*
 * Contract for a multiplayer message that turns itself into bytes and handles itself.
 */
namespace CalbeVio.Multiplayer.Message
{
	public interface IMessage
	{
		bool IsReliable { get; }
		byte MessageType { get; }
		byte ProtocolVersion { get; }
		/// <summary>
		/// Settable so the sender can assign the sequence number.
		/// </summary>
		uint MessageNumber { get; set; }

		byte[] ToNetwork();
		void Handle();
	}
}
