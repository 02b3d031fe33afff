/*
 * Texture wrap modes, with MirroredRepeat as the zero default value.
 */
namespace Spine
{
	public enum TextureWrap
	{
		MirroredRepeat,
		ClampToEdge,
		Repeat
	}
}
