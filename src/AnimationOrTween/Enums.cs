/*
 * Tween direction, plus conditions for enabling and disabling objects around a tween; signed
 * values put the reverse cases at -1, the forward cases at 1, and the neutral choice at 0.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Determines the conditions under which an object will be disabled after a tween finishes playing.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What conditions must be in place in order for the object to become enabled before the tween is played.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
