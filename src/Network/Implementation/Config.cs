/*
 * Two-valued network setting in which NORMAL, being zero, is the default.
 */
namespace Network.Implementation
{
	public enum Config
	{
		NORMAL,
		HARDLY
	}
}
