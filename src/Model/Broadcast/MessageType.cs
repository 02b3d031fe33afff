/*
 * Broadcast event kinds, covering both connection events and app-wide changes.
 */
namespace Model.Broadcast
{
	public enum MessageType
	{
		Connecting,
		Connected,
		Ready,
		Disconnect,
		Reconnected,
		Death,
		LostSession,
		ChangeLanguage,
		ChangeScene,
		CheckUpdate,
		RequestUpdate,
		Push
	}
}
