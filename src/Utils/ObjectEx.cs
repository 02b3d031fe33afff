/*
 * Bit helpers for the card masks of CardEx.
 */
namespace Utils
{
    public static class ObjectEx
    {
        /// <summary>
        /// The lowest set bit of mask alone, or 0 for 0; 0b1100 gives 0b0100.
        /// </summary>
        public static long LowestBit(long mask)
        {
            return mask & -mask;
        }
    }
}
