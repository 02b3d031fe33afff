/*
 * Blend modes named in lower case, with normal as the zero default.
 */
namespace Spine
{
	public enum BlendMode
	{
		normal,
		additive,
		multiply,
		screen
	}
}
