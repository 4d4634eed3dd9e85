/*
 * An immutable width and height pair; SwapValues returns the same size turned sideways, with the
 * two sides exchanged.
 */
namespace de.BrileTia.Printing
{
    public struct PageRect
    {
        internal PageRect(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Height
        {
            get;
        }

        public double Width
        {
            get;
        }

        public PageRect SwapValues()
            => new PageRect(Height, Width);
    }
}
