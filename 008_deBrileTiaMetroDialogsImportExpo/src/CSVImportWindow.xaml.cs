/*
 * Window of a CSV import dialog, bound to a view model built from that dialog. It shows the loaded
 * file's rows in one list view and a result preview in another. The file view is rebuilt on the UI
 * thread each time FileLoaded fires, with one column per field name. The preview columns are built
 * once at construction, one per field assignment.
 */
using de.BrileTia.Core;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.Metro.Dialogs.ImportExport.Resources.Help;
using LSUI = de.BrileTia.UI.Resources;
using de.BrileTia.UI.Converter;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Collections.ObjectModel;
using de.BrileTia.UI.SaveWindowState;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
	// Interaction logic for CSVImportWindow.xaml
	partial class CSVImportWindow : DialogWindowBase
	{
		readonly CSVImportWindowViewModel vModel;

		static CSVImportWindow()
		{
			// The static constructor registers the settings type with the XML serializer once, so
			// the object attached at save time can be written and read back.
			XMLSaveWindowStatesSerializer.GlobalAdditionalTypes.Add(typeof(CSVImportSaveWindowStatesSettings));
		}

		public CSVImportWindow(CSVImportDialog dialog) : base(dialog)
		{
			(HelpResourceLoader.Instance as LSUI.StringResourceLoaderBase).AddResourceStrings(this);
			InitializeComponent();
			// The view model receives this window's Dispatcher, and the preview is built from its
			// Assignments as they exist at construction.
			vModel = new CSVImportWindowViewModel(dialog, Dispatcher);
			vModel.FileLoaded += VModel_FileLoaded;
			this.DataContext = vModel;
			InitResultPreviewListView(vModel.Assignments);
		}

		protected override void ApplySetting(de.BrileTia.UI.Dialogs.IDialogSettings settings)
		{
			base.ApplySetting(settings);
			// The events are hooked only when the dialog saves its window states.
			var saveState = settings.SaveWindowStates ? SaveWindowStates.GetSaveWindowStates(this) : null;

			if (saveState != null)
			{
				saveState.PreviewSaveEvent += SaveWindowStates_PreviewSaveEvent;
				saveState.AdditionalDataLoadedEvent += SaveWindowStates_AdditionalDataLoadedEvent;
			}
		}

		private GridViewColumn GetRowIndexGridViewColumn(string indexBindingPath = null, VerticalAlignment verticalAlignment = VerticalAlignment.Center)
		{
			// Builds a right-aligned column 50 wide whose cell shows the row item itself when the
			// path is null, or the named property, such as Key in the file view.
			FrameworkElementFactory contentPresenterCellIndex = new FrameworkElementFactory(typeof(ContentPresenter));
			contentPresenterCellIndex.SetBinding(ContentPresenter.ContentProperty, new Binding(indexBindingPath));
			contentPresenterCellIndex.SetValue(ContentPresenter.VerticalAlignmentProperty, verticalAlignment);
			contentPresenterCellIndex.SetValue(ContentPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Right);
			return new GridViewColumn
			{
				Width = 50,
				CellTemplate = new DataTemplate() { VisualTree = contentPresenterCellIndex }
			};
		}
		private void InitResultPreviewListView(ReadOnlyCollection<FieldAssignment> assignments)
		{
			GridView previewGridView = new GridView();
			DataTemplate colHeaderTemplate = (DataTemplate) previewListView.FindResource("HeaderTemplate");
			DataTemplate cellTemplate = (DataTemplate)previewListView.FindResource("CellContentTemplate");
			previewGridView.Columns.Add(GetRowIndexGridViewColumn());
			foreach (var assignment in assignments)
			{
				// Each preview column gets its own converter holding its assignment, so one row
				// item yields a different cell in each column.
				BindingBase binding = new Binding() { Converter = new RowNumberToResultPreviewCellProxyConverter(assignment) };
				FrameworkElementFactory contentPresenterCell = new FrameworkElementFactory(typeof(ContentPresenter));
				contentPresenterCell.SetBinding(ContentPresenter.ContentProperty, binding);
				contentPresenterCell.SetValue(ContentPresenter.ContentTemplateProperty, cellTemplate);
				// The header is the assignment's Target object, rendered through the
				// HeaderTemplate resource.
				var previewGridViewColumn = new GridViewColumn { Header = assignment.Target, CellTemplate = new DataTemplate() { VisualTree = contentPresenterCell }, HeaderTemplate = colHeaderTemplate };
				previewGridView.Columns.Add(previewGridViewColumn);
			}
			previewListView.View = previewGridView;
		}

		private void SaveWindowStates_AdditionalDataLoadedEvent(SaveWindowStates sender, LSGenericEventArgs<object> e)
		{
			if (e.Value is CSVImportSaveWindowStatesSettings settings)
			{
			}
		}

		private void SaveWindowStates_PreviewSaveEvent(SaveWindowStates sender, LSGenericEventArgs<StateObject> e)
		{
			CSVImportSaveWindowStatesSettings settings = new CSVImportSaveWindowStatesSettings()
			{
			};
			// Attaches a new settings object as the state's additional data on every save.
			e.Value.Additional = settings;
		}

		private void VModel_FileLoaded(object sender, IDataSourceReader file)
		{
			// FileLoaded may arrive on another thread, so the handler runs itself again,
			// synchronously, on the UI thread.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(() => { VModel_FileLoaded(sender, file); });
				return;
			}
			// A null file clears both the items and the columns.
			if (file == null)
			{
				fileContentListView.ItemsSource = null;
				fileContentListView.View = null;
				return;
			}
			GridView gridView = new GridView();
			gridView.Columns.Add(GetRowIndexGridViewColumn("Key", VerticalAlignment.Top));
			var fieldNames = file.FieldNames;
			DataTemplate cellTemplate = (DataTemplate) fileContentListView.FindResource("CellContentTemplate");
			for (int i = 0; i < fieldNames.Count; i++)
			{
				FrameworkElementFactory contentPresenterCell = new FrameworkElementFactory(typeof(ContentPresenter));
				// Each field column binds the row's Value and passes its column index as the
				// converter parameter, so the third column passes 2.
				contentPresenterCell.SetBinding(ContentPresenter.ContentProperty, new Binding("Value") { Converter = ListEntryToValueConverter.Instance, ConverterParameter = i });
				contentPresenterCell.SetValue(ContentPresenter.ContentTemplateProperty, cellTemplate);
				var gridViewColumn = new GridViewColumn { Header = fieldNames[i], CellTemplate = new DataTemplate() { VisualTree = contentPresenterCell } };
				gridView.Columns.Add(gridViewColumn);
			}
			fileContentListView.View = gridView;
			// The reader is enumerated as one string list per row and wrapped by
			// ToCountEnumerable, which supplies the Key and Value bound above.
			fileContentListView.ItemsSource = ((IEnumerable<List<string>>)file).ToCountEnumerable();
		}
	}
}
