using System;
using de.BrileTia.Core;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.Resources;
using de.BrileTia.UI.SaveWindowState;

namespace de.BrileTia.Metro
{
	/// <summary>
	/// Dialog window that brings its own strings, so that its DynamicResource texts are found
	/// without the application's resources. Subclasses take part in saving their window state
	/// through the OnSaveWindowStates... methods.
	/// </summary>
	public class StandaloneMetroWindow : DialogWindowBase
	{
		public StandaloneMetroWindow(StringResourceLoaderBase stringResourceLoader, IDialogSettings settings) : base(settings)
		{
			stringResourceLoader?.AddResourceStrings(this);
			var states = SaveWindowStates.GetSaveWindowStates(this);
			states.AdditionalDataLoadedEvent += this.OnSaveWindowStatesLoaded;
			states.PreviewSaveEvent += this.OnSaveWindowStatesSaving;
		}

		/// <summary>
		/// Runs when the window is initialized, after its content was loaded.
		/// </summary>
		protected virtual void InternalOnInitialized(EventArgs e)
		{
		}

		protected sealed override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			this.InternalOnInitialized(e);
		}

		protected virtual void OnSaveWindowStatesLoaded(SaveWindowStates sws, LSGenericEventArgs<object> additionalData)
		{
		}

		protected virtual void OnSaveWindowStatesSaving(SaveWindowStates sws, LSGenericEventArgs<StateObject> states)
		{
		}
	}
}
