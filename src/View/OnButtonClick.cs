/*
 * Parameterless callback type with no return value, used for button presses.
 */
namespace View
{
	public delegate void OnButtonClick();
}
