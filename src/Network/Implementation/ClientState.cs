/*
 * Connection lifecycle states, where INIT is zero and therefore the default value.
 */
namespace Network.Implementation
{
	public enum ClientState
	{
		INIT,
		CONNECTING,
		CONNECTED,
		READY,
		DISCONNECT,
		RECONNECTED,
		DEATH,
		CONNECT_FAIL
	}
}
