// Stand-in for ControlzEx, so the program's code compiles and runs; it is not the real library.
using System.Windows;

namespace ControlzEx
{
    public static class KeyboardNavigationEx
    {
        /// <summary>Gives the element the keyboard focus.</summary>
        public static void Focus(UIElement element)
        {
            element?.Focus();
        }
    }
}
