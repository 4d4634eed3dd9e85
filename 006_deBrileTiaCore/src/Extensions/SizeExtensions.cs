using System.Windows;

namespace de.BrileTia.Core
{
    public static class SizeExtensions
    {
        /// <summary>
        /// The size grown by the thickness on each side, e.g. 100 x 50 with 10 all round gives
        /// 120 x 70. An empty size stays empty.
        /// </summary>
        public static Size AddThickness(this Size size, Thickness thickness)
        {
            if (size.IsEmpty)
            {
                return size;
            }
            return new Size(size.Width + thickness.Left + thickness.Right, size.Height + thickness.Top + thickness.Bottom);
        }
    }
}
