using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using de.BrileTia.UI.Dialogs;
using System;
using System.Collections.Generic;
using LSUI = de.BrileTia.UI.Resources;
using System.Windows.Threading;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
	/// <summary>
	/// Base for an import dialog that subclasses fill in with GetFieldList and ImportRow; the
	/// interface forwards to the protected hooks so the window can call them.
	/// </summary>
	public abstract class CSVImportDialog : MetroDialogBase, ICSVImportDialogInternalAccess
	{
		/// <summary>
		/// The title is looked up under "csvImport"; CSVImportDialogIMappable appends the type
		/// description to it.
		/// </summary>
		public CSVImportDialog()
		{
			Title = (StringResourceLoader.Instance as LSUI.StringResourceLoaderBase).FindString("csvImport");
		}
		public bool AutoAssignOnFileChange { get; set; }
		public virtual char DefaultSeparator => ';';
		public virtual bool ShowExecuteImportButton => true;

		/// <summary>
		/// Explicit interface members expose protected virtuals to the window without making them
		/// public.
		/// </summary>
		char ICSVImportDialogInternalAccess.DefaultSeparator => DefaultSeparator;
		string ICSVImportDialogInternalAccess.OpenFileDialogFilter => OpenFileDialogFilter;
		bool ICSVImportDialogInternalAccess.ParallelImport => ParallelImport;

		protected override bool AllowShow => true;

		protected override bool AllowShowDialog => true;

		protected virtual string OpenFileDialogFilter => @"CSV|*.csv";

		/// <summary>
		/// Wenn true, so wird die Import-Worker-Funktion parallel ausgeführt
		/// </summary>
		protected virtual bool ParallelImport => false;

		object ICSVImportDialogInternalAccess.ConvertCellValue(object value, TargetField target)
		{
			return ConvertCellValue(value, target);
		}

		TargetField[] ICSVImportDialogInternalAccess.GetFieldList()
		{
			return GetFieldList();
		}

		bool ICSVImportDialogInternalAccess.HandleRowException(Exception ex, List<string> line, TargetField currentTarget, Dictionary<string, object> allValues, TargetField[] targetFields)
		{
			return HandleRowException(ex, line, currentTarget, allValues, targetFields);
		}

		void ICSVImportDialogInternalAccess.ImportRow(Dictionary<string, object> values, TargetField[] targetFields)
		{
			ImportRow(values, targetFields);
		}

		void ICSVImportDialogInternalAccess.PostImport(IDataSourceReader file, Dispatcher dispatcher, ProgressDialog progress, bool success, TargetField[] targetFields)
		{
			PostImport(file, dispatcher, progress, success, targetFields);
		}

		void ICSVImportDialogInternalAccess.PrepareImport(IDataSourceReader file, Dispatcher dispatcher, ProgressDialog progress, TargetField[] targetFields)
		{
			PrepareImport(file, dispatcher, progress, targetFields);
		}

		void ICSVImportDialogInternalAccess.Validate(IDataSourceReader csvFile, Dictionary<TargetField, FieldSourceBase> assignedSources, List<ICSVValidationResult> errors)
		{
			Validate(csvFile, assignedSources, errors);
		}

		/// <param name="value">
		/// Der Wert aus dem aktuellen Datensatz der gerade importiert werden soll
		/// </param>
		/// <param name="target">
		/// Die Ziel-Datenstruktur
		/// </param>
		/// <returns>
		/// Der Wert, der in dem Feld stehen soll, entweder <paramref name="value"/> unverändert zurück geben,
		/// oder aber einen eigenen Wert setzen
		/// </returns>
		protected virtual object ConvertCellValue(object value, TargetField target)
		{
			// By default the cell value passes through unchanged.
			return value;
		}

		/// <summary>
		/// Closes the window of the dialog; callable from any thread.
		/// </summary>
		public void Close()
		{
			Window?.Dispatcher.BeginInvoke(new Action(Window.Close));
		}

		protected override MetroWindow GetDialogInstance()
		{
			return new CSVImportWindow(this);
		}

		/// <summary>
		/// Die Methode wird aufgerufen, wenn die Funktion <see cref="ConvertCellValue(object, TargetField)"/> eine <see cref="ArgumentException"/> wirft
		/// Sollte <b>true</b> zurück gegeben werden, so wird die entsprechende Zelle übersprungen. Sollte <b>false</b> zurück gegeben werden, so
		/// wird die Importfunktion abgebrochen, die exception wird ungünstigerweise ununterdrückt geworfen!
		/// </summary>
		protected virtual bool HandleRowException(Exception ex, List<string> line, TargetField currentTarget, Dictionary<string, object> allValues, TargetField[] targetFields)
		{
			// Returning false by default means any row exception aborts the import.
			return false;
		}

		/// <summary>
		/// Verarbeitet den Import
		/// </summary>
		/// <param name="values">
		/// Die Werte, mappbar über die <see cref="TargetField"/> ForeignKeys
		/// </param>
		/// <param name="targetFields">
		/// Auflistung aller <see cref="TargetField"/>
		/// </param>
		protected abstract void ImportRow(Dictionary<string, object> values, TargetField[] targetFields);

		/// <summary>
		/// Called after the import with success telling whether it completed; the default does
		/// nothing.
		/// </summary>
		protected virtual void PostImport(IDataSourceReader file, Dispatcher dispatcher, IProgress progress, bool success, TargetField[] targetFields)
		{

		}

		/// <summary>
		/// Called once before the first ImportRow; the default does nothing.
		/// </summary>
		protected virtual void PrepareImport(IDataSourceReader file, Dispatcher dispatcher, IProgress progress, TargetField[] targetFields)
		{

		}

		/// <summary>
		/// Adds found problems to errors; an empty list after the call means no objections from
		/// this hook.
		/// </summary>
		protected virtual void Validate(IDataSourceReader csvFile, Dictionary<TargetField, FieldSourceBase> assignedSources, List<ICSVValidationResult> errors)
		{

		}

		protected abstract TargetField[] GetFieldList();
	}

	/// <summary>
	/// Builds the target fields from the map of T and turns each row into a new T before handing it
	/// on.
	/// </summary>
	public abstract class CSVImportDialogIMappable<T>
		: CSVImportDialog
		where T : MappableObject, new()
	{
		public CSVImportDialogIMappable()
		{
			var title = MemberInfoExtension.GetLSDescription(typeof(T), false);
			// The result reads as the base title, " - ", then the description of T.
			Title = Title + " - " + title;
		}

		protected override TargetField[] GetFieldList()
		{
			// Field order follows map.Fields, so target i corresponds to map field i.
			var map = MappableObject.GetMap(typeof(T));
			TargetField[] retVal = new TargetField[map.Fields.Count];
			for (int i = 0; i < retVal.Length; i++)
			{
				var key = map.Fields[i].Name;
				// Falls back to the field name when the property has no LSDescriptionAttribute.
				var title = ((LSDescriptionAttribute)Attribute.GetCustomAttribute(map.Fields[i].Property, typeof(LSDescriptionAttribute)))?.Description ?? key;
				var type = map.Fields[i].Property.PropertyType;
				retVal[i] = new TargetField(title, key, type);
			}
			return retVal;
		}

		protected sealed override void ImportRow(Dictionary<string, object> values, TargetField[] targetFields)
		{
			var dbObj = new T();
			try
			{
				dbObj.Map(values);
			}
			catch (Exception ex)
			{
				// When OnMapFailed returns true the partly mapped object is still passed to
				// ImportMappableRow.
				if (!OnMapFailed(ex, values, targetFields))
					throw;
			}
			ImportMappableRow(dbObj, targetFields);
		}

		protected abstract void ImportMappableRow(T obj, TargetField[] targetFields);

		protected virtual bool OnMapFailed(System.Exception ex, Dictionary<string, object> values, TargetField[] targetFields)
		{
			// Default false rethrows the mapping exception.
			return false;
		}
	}
}
