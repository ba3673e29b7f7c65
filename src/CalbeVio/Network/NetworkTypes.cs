/*
 * Names the request protocols, server choices and a cancellable-request contract.
 */
namespace CalbeVio.Network
{
	public enum Protocols
	{
		Http	= 0,
		Https	= 1,
	}

	public enum Servers
	{
		Own		= 0,
		Google	= 1,
		Test	= 2,
	}
}

namespace CalbeVio.Network.Request
{
	public interface ICancellableRequest
	{
		void Cancel();
	}
}
