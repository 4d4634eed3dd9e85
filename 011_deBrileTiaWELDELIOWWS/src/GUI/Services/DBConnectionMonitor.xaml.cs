/*
 * Plots how many database connections are in use, as a scrolling graph. The constructor starts a
 * 50 ms DispatcherTimer and subscribes to the handler's free-connection-count change event, and
 * OnClosing undoes both. Between ticks, the event handler collects free-connection counts into a
 * list shared under averageListLock. On each tick, the history shifts one place and a new in-use
 * value goes in front. The sample list is then replaced and the graph is redrawn.
 */
using de.BrileTia.Data;
using de.BrileTia.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services {
    public partial class DBConnectionMonitor : MahApps.Metro.Controls.MetroWindow {
        public DBConnectionMonitor() {
            this.InitializeComponent();
            this.timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(50) };
            this.timer.Tick += this.Timer_Tick;
            this.timer.Start();
            ConnectionHandler.Current.FreeConnectionCountChangedEvent += this.Current_FreeConnectionCountChangedEvent;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            base.OnClosing(e);
            ConnectionHandler.Current.FreeConnectionCountChangedEvent -= this.Current_FreeConnectionCountChangedEvent;
            this.timer.Stop();
        }

        private void Current_FreeConnectionCountChangedEvent(object sender, EventArgs e) {
            lock (this.averageListLock) {
                this.currentAverage?.Add(ConnectionHandler.Current.FreeConnections);
            }
        }

        private void Timer_Tick(object sender, EventArgs e) {
            // Moves every entry one slot toward the end, so index 0 can take the newest value and
            // the oldest value at the last index drops off.
            Array.Copy(this.connectionHistory, 0, this.connectionHistory, 1, this.connectionHistory.Length - 1);
            lock (this.averageListLock) {
                // The lowest free count seen during the interval gives the peak use, for example
                // ConnectionCount 10 with samples 7, 3, 5 gives 10 - 3 = 7; with no samples it
                // falls back to the current in-use count.
                this.connectionHistory[0] = this.currentAverage.Count > 0 ?
                            ConnectionHandler.Current.ConnectionCount - this.currentAverage.Min() :
                            ConnectionHandler.Current.ConnectionCount - ConnectionHandler.Current.FreeConnections;
                // The list is swapped inside the lock, so the event handler adds only to the next
                // interval's samples.
                this.currentAverage = new List<int>();
            }
            this.graph.DrawList(this.connectionHistory);
        }

        private readonly object averageListLock = new object();
        private readonly DispatcherTimer timer;
        /// <summary>
        /// At 500 entries and a 50 ms tick, the graph spans 25 seconds.
        /// </summary>
        private readonly int[] connectionHistory = new int[500];
        private List<int> currentAverage = new List<int>();
    }
}
