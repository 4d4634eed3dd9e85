/*
 * Saves and restores the generator's file name, brush option and namespace option through the
 * window-state handler. When the state loads, the stored settings object is copied into the view
 * model. Before each save, the view model's current values are packed into a new settings object.
 */
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core;
using de.BrileTia.UI.SaveWindowState;
using de.BrileTia.WELDELIO.WWS.WindowSettings;
using System.IO;
using System.Windows.Forms;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  partial class Base64ImageGenerator
  {
    private readonly SaveWindowStates windowStatesHandler;
    public Base64ImageGenerator()
    {
      this.InitializeComponent();
      this.windowStatesHandler = SaveWindowStates.GetSaveWindowStates(this, true);
      this.windowStatesHandler.AdditionalDataLoadedEvent += this.WindowStatesHandler_AdditionalDataLoadedEvent;
      this.windowStatesHandler.PreviewSaveEvent += this.WindowStatesHandler_PreviewSaveEvent;
    }

    private void WindowStatesHandler_AdditionalDataLoadedEvent(SaveWindowStates source, LSGenericEventArgs<object> e)
    {
      // Additional data of any other type is ignored, so the view model keeps its defaults.
      if (e.Value is Base64ImageGeneratorSettings)
      {
        var value = (Base64ImageGeneratorSettings)e.Value;
        // The view model is marked as initially loading while the stored values are applied, and
        // the mark is cleared afterwards.
        vModel.IsInitialLoading = true;
        // A stored file name is restored only if that file still exists.
        if (File.Exists(value.FileName)) vModel.FileName = value.FileName;
        vModel.GenerateBrush = value.GenerateBrush;
        vModel.IncludeNamespaces = value.GenerateNamespaces;
        vModel.IsInitialLoading = false;
      }
    }
    private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates source, LSGenericEventArgs<StateObject> e)
    {
      this.windowStatesHandler.States.Additional = new Base64ImageGeneratorSettings()
      {
        FileName = this.vModel.FileName,
        GenerateBrush = this.vModel.GenerateBrush,
        GenerateNamespaces = this.vModel.IncludeNamespaces
      };
    }
  }
}
