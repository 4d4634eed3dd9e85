/*
 * Serializable, change-notifying record of the default print form for one form key. It holds the
 * chosen document and the first-page, last-page and text-block page IDs, each with a display name.
 * For XmlSerializer, the names and the category are marked XmlIgnore, so the IDs, the form key and
 * the hide-selection flag are what gets written. The category is read lazily from the
 * PrintFormCategoryAttribute on the form key's enum field and kept until FormKey changes.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.UI.Converter;
using de.BrileTia.WELDELIO.WWS.GUI;
using System.Reflection;
using System.Xml.Serialization;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
	[System.Serializable]
	public class DefaultPrintForm : NotifyBase, ICloneable<DefaultPrintForm>, System.ICloneable
	{
		[System.NonSerialized]
		private PrintFormKey? _Category;
		private long? _DocumentID;
		private string _DocumentName;
		private long? _FirstPageID;
		private string _FirstPageName;
		private bool _FormAuswahlNichtAnzeigen = false;
		private PrintFormKey _FormKey;
		private long? _LastPageID;
		private string _LastPageName;
		private long? _TextBlockPageID;
		private string _TextBlockPageName;

		[System.NonSerialized]
		private bool categoryIsLoaded = false;

		[XmlIgnore]
		public PrintFormKey? Category
		{
			get
			{
				if (!_Category.HasValue)
				{
					// A found category is kept in _Category. categoryIsLoaded also stops the
					// reflection from repeating when the enum field has no attribute, because
					// _Category then stays null.
					if (!categoryIsLoaded)
					{
						var att = FormKey.GetType().GetField(FormKey.ToString()).GetCustomAttribute(typeof(PrintFormCategoryAttribute)) as PrintFormCategoryAttribute;
						if (att is object)
							_Category = att.Category;
						categoryIsLoaded = true;
					}
				}
				return _Category;
			}
			private set
			{
				_Category = value;
				// Clearing the flag makes the next read look the attribute up again, which is how
				// a new FormKey gets its own category.
				categoryIsLoaded = false;
				RaisePropertyChanged();
			}
		}
		/// <summary>
		/// Null when there is no category; otherwise the text comes from the shared enum-to-string
		/// converter.
		/// </summary>
		public string CategoryName => Category is null ? null : LSValueConverter<EnumValueToStringConverter>.Instance.Convert(Category, null, null, null) as string;

		public long? DocumentID
		{
			get => _DocumentID;
			set
			{
				_DocumentID = value;
				RaisePropertyChanged();
			}
		}

		[XmlIgnore]
		public string DocumentName
		{
			get => _DocumentName;
			set
			{
				_DocumentName = value;
				RaisePropertyChanged();
			}
		}

		public long? FirstPageID
		{
			get => _FirstPageID;
			set
			{
				_FirstPageID = value;
				RaisePropertyChanged();
			}
		}

		[XmlIgnore]
		public string FirstPageName
		{
			get => _FirstPageName;
			set
			{
				_FirstPageName = value;
				RaisePropertyChanged();
			}
		}

		[XmlAttribute]
		public bool FormAuswahlNichtAnzeigen
		{
			get => _FormAuswahlNichtAnzeigen;
			set
			{
				_FormAuswahlNichtAnzeigen = value;
				RaisePropertyChanged();
			}
		}

		[XmlAttribute]
		public PrintFormKey FormKey
		{
			get => _FormKey; set
			{
				_FormKey = value;
				RaisePropertyChanged();
				RaisePropertyChanged(nameof(FormKeyName));
				// Must follow the key assignment, so the lazy lookup works from the new key's enum
				// field.
				Category = null;
			}
		}
		public string FormKeyName => LSValueConverter<EnumValueToStringConverter>.Instance.Convert(FormKey, null, null, null) as string;

		public long? LastPageID
		{
			get => _LastPageID;
			set
			{
				_LastPageID = value;
				RaisePropertyChanged();
			}
		}

		[XmlIgnore]
		public string LastPageName
		{
			get => _LastPageName;
			set
			{
				_LastPageName = value;
				RaisePropertyChanged();
			}
		}

		public long? TextBlockPageID
		{
			get => _TextBlockPageID;
			set
			{
				_TextBlockPageID = value;
				RaisePropertyChanged();
			}
		}

		[XmlIgnore]
		public string TextBlockPageName
		{
			get => _TextBlockPageName;
			set
			{
				_TextBlockPageName = value;
				RaisePropertyChanged();
			}
		}

		public DefaultPrintForm Clone()
		{
			// Builds a new instance and fills it through UpdateProperties from this one.
			var ret = new DefaultPrintForm();
			ret.UpdateProperties(this);
			return ret;
		}

		object System.ICloneable.Clone()
		{
			return Clone();
		}
	}
}
