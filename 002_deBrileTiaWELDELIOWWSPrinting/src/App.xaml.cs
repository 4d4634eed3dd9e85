/*
 * Declares the WPF application class, adding nothing beyond Application.
 */
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.Printing
{
    class App : Application
    {
    }
}
