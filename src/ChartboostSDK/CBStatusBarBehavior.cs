/*
 * Choices for how Chartboost ads treat the device status bar.
 */
namespace ChartboostSDK{
	public enum CBStatusBarBehavior {
		// Do nothing with the status bar.
		Ignore,
		// Respects native buttons.
		RespectButtons,
		// Respects native buttons and app content.
		Respect
	}
}
