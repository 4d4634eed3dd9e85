/*
 * Shows a splash window on its own STA thread with its own dispatcher, held in a static field.
 * Control access goes through that dispatcher. ShowWindow blocks until the window has loaded, and
 * CloseWindow waits until the dispatcher has shut down and cleared the field.
 */
using System.Windows;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI {

    [NoWindowStateSave]
    internal partial class SplashScreen : Window {

        private static SplashScreen instance;

        private SplashScreen() {
            InitializeComponent();
        }

        public static void CloseWindow() {
            if(instance != null) {
                instance.Dispatcher.Invoke(instance.Close);
            }
            while(instance != null) ;
        }

        public static void SetText(string message) {
            instance?.Dispatcher.Invoke(() => instance.statustext.Text = message);
        }

        public static void ShowWindow() {
            if(instance != null) {
                instance?.Dispatcher.Invoke(() => instance.Activate());
                return;
            }
            bool isOpen = false;
            System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(delegate {
                instance = new SplashScreen();
                instance.Loaded += (s, e) => isOpen = true;
                // Closing ends Dispatcher.Run on this thread; ShutdownFinished then clears
                // instance, which ends the wait loop in CloseWindow.
                instance.Closed += (s, e) => instance.Dispatcher.InvokeShutdown();
                instance.Show();
                instance.Dispatcher.ShutdownFinished += (s, e) => instance = null;
                Dispatcher.Run();
            }));
            thr.IsBackground = true;
            thr.SetApartmentState(System.Threading.ApartmentState.STA);
            thr.Start();
            while(!isOpen)
                System.Threading.Thread.Sleep(50);
        }
    }
}
