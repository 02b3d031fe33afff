/*
 * Pairs an element with its integer index in one mutable holder.
 */
namespace Utils
{
    public class Iterator<TElement>
    {
        public TElement Element;
        public int Index;

        public Iterator(TElement element, int index)
        {
            this.Element = element;
            this.Index = index;
        }
    }
}
