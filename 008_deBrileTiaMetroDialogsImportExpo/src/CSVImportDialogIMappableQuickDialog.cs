/*
 * Runs a CSV import for a mappable type without a dialog subclass, because a private nested dialog
 * forwards each mapped row, the prepare step and the post-import result to delegates. Callers can
 * configure the dialog through an init callback before it is shown modeless or modal. The
 * list-returning overload collects the imported objects: it starts a fresh list when the import is
 * prepared and drops it when the import reports failure.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
	public static class CSVImportDialogIMappableQuickDialog<T> where T : MappableObject, new()
	{
		public delegate void ImportMappableRowCallback(T obj, TargetField[] targetFields);

		public static void Show(Action<CSVImportDialogIMappable<T>> initDlgCB, ImportMappableRowCallback callback, Action prepareImportCB, Action<bool> postImportCB)
		{
			var dialog = new Dialog(callback, prepareImportCB, postImportCB);
			initDlgCB?.Invoke(dialog);
			dialog.Show();
		}

		public static void ShowDialog(Action<CSVImportDialogIMappable<T>> initDlgCB, ImportMappableRowCallback callback, Action prepareImportCB, Action<bool> postImportCB)
		{
			var dialog = new Dialog(callback, prepareImportCB, postImportCB);
			initDlgCB?.Invoke(dialog);
			dialog.ShowDialog();
		}

		/// <summary>
		/// Returns null when no import was prepared or when the import reported failure.
		/// </summary>
		public static List<T> ShowDialog(Action<CSVImportDialogIMappable<T>> initDlgCB = null)
		{
			List<T> ret = null;
			ShowDialog(initDlgCB, (o, t) =>
			{
				ret.Add(o);
			}, () =>
			{
				ret = new List<T>();
			},
			(s) =>
			{
				if (!s) ret = null;
			});
			return ret;
		}

		class Dialog : CSVImportDialogIMappable<T>
		{
			readonly ImportMappableRowCallback callback;
			readonly  Action prepareImportCB;
			Action<bool> postImportCB;
			public Dialog(ImportMappableRowCallback callback, Action prepareImportCB, Action<bool> postImportCB)
			{
				this.callback = callback;
				this.prepareImportCB = prepareImportCB;
				this.postImportCB = postImportCB;
				// Window states are saved, which makes CSVImportWindow.ApplySetting hook its save
				// and load events.
				SaveWindowStates = true;
			}

			protected override void ImportMappableRow(T obj, TargetField[] targetFields)
			{
				callback(obj, targetFields);
			}

			protected override void PostImport(IDataSourceReader file, Dispatcher dispatcher, IProgress progress, bool success, TargetField[] targetFields)
			{
				base.PostImport(file, dispatcher, progress, success, targetFields);
				postImportCB?.Invoke(success);
				// Only a successful import closes the window, so after a failure it stays open.
				if (success)
					Close();
			}
			protected override void PrepareImport(IDataSourceReader file, Dispatcher dispatcher, IProgress progress, TargetField[] targetFields)
			{
				base.PrepareImport(file, dispatcher, progress, targetFields);
				prepareImportCB?.Invoke();
			}
		}
	}
}
