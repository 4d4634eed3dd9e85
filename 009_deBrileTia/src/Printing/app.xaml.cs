using System.Windows;

namespace de.BrileTia.Printing
{
    partial class App : Application
    {
    }
}
