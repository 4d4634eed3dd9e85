/*
 * Code-behind for the WareneingangBuchen window. It saves the selected WareneingangType as its
 * enum name with the window state and selects that type again on load. It also tells the view
 * model when WPF has finished loading the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.WELDELIO.WWS.Objects;
using MahApps.Metro.Controls;
using de.BrileTia.UI.SaveWindowState;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    partial class WareneingangBuchen : MetroWindow
    {
        public WareneingangBuchen()
        {
            InitializeComponent();

            var windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this);
            windowStatesHandler.AdditionalDataLoadedEvent += WindowStatesHandler_AdditionalDataLoadedEvent;
            windowStatesHandler.PreviewSaveEvent += WindowStatesHandler_PreviewSaveEvent;
        }


        
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Set from the Loaded event, so it becomes true only after the window has been laid
            // out.
            vModel.WindowsIsLoaded = true;
        }

        private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, de.BrileTia.Core.LSGenericEventArgs<object> e)
        {
            // Values that are not a string or do not parse leave SelectedType unchanged; numeric
            // strings such as "1" also parse, even when they match no named member.
            if (e.Value is string strVal && Enum.TryParse(strVal, out WareneingangType newVal)) {
                this.vModel.SelectedType = newVal;
            }
        }

        private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, de.BrileTia.Core.LSGenericEventArgs<StateObject> e)
        {
            // With no selection this saves null, so the next load skips the restore.
            e.Value.Additional = this.vModel.SelectedType.HasValue ? this.vModel.SelectedType.Value.ToString() : null;
        }

    }
}
