/*
 * Keeps a most-recently-used list of numbers in lastListbox and stores it with the window state.
 * When additional state data loads, the saved numbers are added in their stored order, or a single
 * 0 if there are none. Before each save, the list is copied into a StockBalancingLastSetAll object
 * as the state's Additional value. StockBalancingViewModel_SetAllExecuted moves a number to the
 * front.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.WindowSettings;
using de.BrileTia.UI.SaveWindowState;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Services {
    [Permission("useStockBalancing", "stockBalancing")]
    partial class StockBalancing : MahApps.Metro.Controls.MetroWindow {
        public StockBalancing() {
            this.InitializeComponent();
            this.windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
            this.windowStatesHandler.AdditionalDataLoadedEvent += this.WindowStatesHandler_AdditionalDataLoadedEvent;
            this.windowStatesHandler.PreviewSaveEvent += this.WindowStatesHandler_PreviewSaveEvent;
        }
        public int AnzahlLastUsedItems { get; private set; }

        /// <summary>
        /// Moves e to the top. If e is already listed, it is removed first and nothing is trimmed.
        /// Otherwise trailing entries are dropped until the count is at most AnzahlLastUsedItems,
        /// and then e is inserted. For example, with a limit of 3, [5,4,3,2] becomes [9,5,4,3] for
        /// 9.
        /// </summary>
        private void StockBalancingViewModel_SetAllExecuted(object sender, int e) {
            bool wasInList = false;
            foreach (var item in this.lastListbox.Items) {
                if ((int)item == e) {
                    this.lastListbox.Items.Remove(e);
                    wasInList = true;
                    // The loop stops right after Remove, because enumerating Items after changing
                    // it would throw.
                    break;
                }
            }
            if (!wasInList) {
                while (this.lastListbox.Items.Count > this.AnzahlLastUsedItems) {
                    this.lastListbox.Items.RemoveAt(this.lastListbox.Items.Count - 1);
                }
            }
            this.lastListbox.Items.Insert(0, e);
        }

        private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, LSGenericEventArgs<object> e) {
            if (e.Value is StockBalancingLastSetAll item) {
                foreach (var nr in item.Items) {
                    this.lastListbox.Items.Add(nr);
                }
            }
            if (this.lastListbox.Items.Count == 0) {
                // An empty list gets 0, so the box always shows at least one entry after loading.
                this.lastListbox.Items.Add(0);
            }
        }

        private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, LSGenericEventArgs<StateObject> e) {
            var item = new StockBalancingLastSetAll();
            foreach (int nr in this.lastListbox.Items) {
                item.Items.Add(nr);
            }
            // The numbers are stored newest first, which is the same order the load handler adds
            // them back in.
            e.Value.Additional = item;
        }

        private readonly SaveWindowStates windowStatesHandler;
    }
}
