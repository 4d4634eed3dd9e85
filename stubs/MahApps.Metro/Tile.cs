// Stand-in for MahApps.Metro, so the program's code compiles and runs; it is not the real library.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>A large button on a start panel.</summary>
    public class Tile : Button
    {
    }

    public class MetroTabControl : TabControl
    {
    }
}
