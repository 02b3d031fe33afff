/*
 * Chartboost level-tracking categories with explicit codes 1 to 5, leaving 0 unnamed.
 */
namespace ChartboostSDK{
	public enum CBLevelType{
		// highest level reached
		HIGHEST_LEVEL_REACHED = 1,
		// current area
		CURRENT_AREA = 2,
		// character level attained
		CHARACTER_LEVEL = 3,
		// < 5 options with serial achievements
		OTHER_SEQUENTIAL = 4,
		// 5+ options with nonserial achievements
		OTHER_NONSEQUENTIAL = 5
	}
}
