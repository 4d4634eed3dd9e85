/*
 * Holds one print-form selection for a PrintFormKey: the company, the main document, the first,
 * last and text-block pages, and whether the selection dialog is shown. Each setter raises
 * PropertyChanged so bound UI updates. Clone produces an independent holder with the same key.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: PrintFormSelectionData

	/// <summary>
	/// Key is fixed at construction. Every other property can be replaced later and notifies on
	/// change.
	/// </summary>
	internal class PrintFormSelectionData : NotifyBase, ICloneable<PrintFormSelectionData>, System.ICloneable
	{
		#region Construction

		public PrintFormSelectionData(PrintFormKey key)
		{
			Key = key;
		}

		#endregion

		#region Properties

		public SimpleCompanyInfo Company
		{
			get => _Company;
			set
			{
				// The event is raised even when the same value is assigned again.
				_Company = value;
				RaisePropertyChanged(nameof(Company));
			}
		}

		public DruckFormular Document
		{
			get => _Document;
			set
			{
				_Document = value;
				RaisePropertyChanged(nameof(Document));
			}
		}

		public DruckFormular FirstPage
		{
			get => _FirstPage;
			set
			{
				_FirstPage = value;
				RaisePropertyChanged(nameof(FirstPage));
			}
		}

		public PrintFormKey Key { get; }

		public DruckFormular LastPage
		{
			get => _LastPage;
			set
			{
				_LastPage = value;
				RaisePropertyChanged(nameof(LastPage));
			}
		}

		public bool ShowFormSelectDialog
		{
			get => _ShowFormSelectDialog;
			set
			{
				_ShowFormSelectDialog = value;
				RaisePropertyChanged(nameof(ShowFormSelectDialog));
			}
		}

		public DruckFormular TextBlockPage
		{
			get => _TextBlockPage;
			set
			{
				_TextBlockPage = value;
				RaisePropertyChanged(nameof(TextBlockPage));
			}
		}

		#endregion

		#region Bindables

		#endregion

		#region Fields

		private SimpleCompanyInfo _Company;
		private DruckFormular _Document;
		private DruckFormular _FirstPage;
		private DruckFormular _LastPage;
		private bool _ShowFormSelectDialog;
		private DruckFormular _TextBlockPage;

		#endregion

		#region Methods

		/// <summary>
		/// Shallow copy: the clone shares the same DruckFormular and company instances. Its setters
		/// raise events only on the new object, which has no listeners yet.
		/// </summary>
		public PrintFormSelectionData Clone() => new PrintFormSelectionData(Key)
		{
			FirstPage = FirstPage,
			Document = Document,
			LastPage = LastPage,
			TextBlockPage = TextBlockPage,
			Company = Company,
			ShowFormSelectDialog = ShowFormSelectDialog
		};

		/// <summary>
		/// The untyped interface member forwards to the typed Clone, so both give the same copy.
		/// </summary>
		object System.ICloneable.Clone() => Clone();

		#endregion
	}

	#endregion
}
