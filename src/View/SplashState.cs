/*
 * Splash loading steps in declared order, running from SOCKET_INIT at zero to DONE.
 */
namespace View
{
	public enum SplashState
	{
		SOCKET_INIT,
		UDT0,
		ASSET_BUNDLE,
		LOGIN,
		DONE
	}
}
