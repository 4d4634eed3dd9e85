/*
 * Declares the WPF application class with only a default constructor.
 */
using System.Windows;

namespace de.BrileTia.Metro
{
    internal class App : System.Windows.Application
    {
        public App() : base()
        {
        }
    }
}
