/*
 * Receiver interface for broadcasts, each tagged with a MessageCode and a MessageType.
 */
namespace Model.Broadcast
{
	public interface Messenger
	{
		void HandleMessage(MessageCode Code, MessageType Type, object Msg);
	}
}
