/*
 * Top-level broadcast category, where NETWORK is 0 and APP is 1.
 */
namespace Model.Broadcast
{
	public enum MessageCode
	{
		NETWORK,
		APP
	}
}
