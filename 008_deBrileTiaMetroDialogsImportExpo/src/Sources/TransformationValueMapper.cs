using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.Converter;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.UI.Resources;
using System.Collections.Specialized;
using de.BrileTia.Core.Mapper;
using de.BrileTia.UI;
namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    /// <summary>
    /// A transformation to translate one string to another
    /// </summary>
    [ResolvedTypeInfo("csvImportTransformationValueMapperName", "csvImportTransformationValueMapperDescription")]
    public sealed class TransformationValueMapper : TransformationBase
    {
        /// <summary>
        /// Built by Prepare from Items and read by Transform. It is null until Prepare has run, and
        /// later edits to Items do not reach it until the next Prepare.
        /// </summary>
        ReadOnlyDictionary<string, string> valueLookup;
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public TransformationValueMapper()
        {
            // Runs the duplicate-key check once, which also creates the empty Items collection.
            Update();
        }
        RelayICommand _AddCommand;
        /// <summary>
        /// The command to add an item
        /// </summary>
        [XmlIgnore]
        public ICommand AddCommand
        {
            get
            {
                if (_AddCommand == null)
                {
                    _AddCommand=new RelayICommand((p) =>
                    {
                        // A new item has an empty key, so adding two before filling them in makes
                        // Update report a duplicate key.
                        Items.Add(new TransformationValueMapperItem());
                    });
                }
                return _AddCommand;
            }
        }
        /// <summary>
        /// The template to edit this item
        /// </summary>
        public override DataTemplate EditTemplate => (DataTemplate)CSVImportResources.Instance["TransformationValueMapperEditTemplate"];
        TransformationValueMapperErrorHandeling _ErrorHandeling;
        /// <summary>
        /// How to handle a key that was not found
        /// </summary>
        [XmlAttribute]
        public TransformationValueMapperErrorHandeling ErrorHandeling
        {
            get { return _ErrorHandeling; }
            set 
            {
                _ErrorHandeling=value;
                RaisePropertyChanged(nameof(ErrorHandeling));
                Update();
            }
        }
        RelayICommand _ExportCommand;
        /// <summary>
        /// The command to export the items in the workspace to a csv file
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                if (_ExportCommand == null)
                {
                    _ExportCommand=new RelayICommand((p) => Items!=null&&Items.Count> 0 , (p) =>
                    {
                        // Items are written with a semicolon as the field separator.
                        CSVExportDialog.ExportMappable<TransformationValueMapperItem>(Items, ';');
                    });
                }
                return _ExportCommand;
            }
        }
        string _FallbackValue;
        /// <summary>
        /// The value to return if the mode is set to fallback
        /// </summary>
        [XmlAttribute]
        public string FallbackValue
        {
            get { return _FallbackValue ?? string.Empty; }
            set 
            {
                _FallbackValue=value;
                RaisePropertyChanged(nameof(FallbackValue));
                Update();
            }
        }
        bool _IgnoreCase;
        /// <summary>
        /// Whether upper and lower case should yield different target values
        /// </summary>
        [XmlAttribute]
        public bool IgnoreCase
        {
            get { return _IgnoreCase; }
            set 
            {
                _IgnoreCase=value;
                RaisePropertyChanged(nameof(IgnoreCase));
                // IgnoreCase changes which keys collide, so the duplicate check must rerun. "a"
                // and "A" are distinct keys only while it is false.
                Update();
            }
        }
        RelayICommand _ImportCommand;
        /// <summary>
        /// The command to import item collections
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                if (_ImportCommand == null)
                {
                    _ImportCommand=new RelayICommand((p) =>
                    {
                        var res = CSVImportDialogIMappableQuickDialog<TransformationValueMapperItem>.ShowDialog(d =>
                        {
                            d.AutoAssignOnFileChange=true;
                        });
                        // A null result adds nothing.
                        if (res!=null)
                        {
                            Items.AddRange(res);
                        }
                    });
                }
                return _ImportCommand;
            }
        }
        ObservableCollection<TransformationValueMapperItem> _Items;
        /// <summary>
        /// The items in this transformation
        /// </summary>
        public ObservableCollection<TransformationValueMapperItem> Items
        {
            get
            {
                if (_Items == null)
                {
                    _Items = new ObservableCollection<TransformationValueMapperItem>();
                    _Items.CollectionChanged += Items_CollectionChanged;
                    // Null arguments only rerun Update; no items are subscribed here.
                    Items_CollectionChanged(this, null);
                }
                return _Items;
            }
            set
            {
                if (_Items != null)
                {
                    // Unhook the old collection so its changes no longer trigger the duplicate
                    // check.
                    _Items.CollectionChanged -= Items_CollectionChanged;
                }
                _Items = value;
                RaisePropertyChanged(nameof(Items));
                if (_Items != null)
                {
                    _Items.CollectionChanged += Items_CollectionChanged;
                    foreach (var item in _Items)
                    {
                        item.PropertyChanged -= Item_PropertyChanged;
                        item.PropertyChanged += Item_PropertyChanged;
                    }
                    Items_CollectionChanged(this, null);
                }
            }
        }
        RelayICommand<TransformationValueMapperItem> _RemoveCommand;
        /// <summary>
        /// The command to remove an item
        /// </summary>
        [XmlIgnore]
        public ICommand RemoveCommand
        {
            get
            {
                if (_RemoveCommand == null)
                {
                    _RemoveCommand = new RelayICommand<TransformationValueMapperItem>((p) => p != null, (p) =>
                    {
                        Items.Remove(p);
                    });
                }
                return _RemoveCommand;
            }
        }
        RelayICommand _RemoveDuplicatesCommand;
        /// <summary>
        /// The command to remove duplicates
        /// </summary>
        public ICommand RemoveDuplicatesCommand
        {
            get
            {
                if (_RemoveDuplicatesCommand == null)
                {
                    _RemoveDuplicatesCommand=new RelayICommand(p => Items!=null&&Items.Count>0, p =>
                    {
                        // Items are grouped first and removed afterwards, since Items cannot be
                        // changed while it is being enumerated.
                        var itemsByKey = new Dictionary<string, List<TransformationValueMapperItem>>();
                        foreach (var item in Items)
                        {
                            // Uses the same uniform key as the lookup, so with IgnoreCase "a" and
                            // "A" form one group.
                            var key = ToUniformKey(item.Key);
                            if (!itemsByKey.TryGetValue(key, out var coll))
                            {
                                coll=new List<TransformationValueMapperItem>();
                                itemsByKey.Add(key, coll);
                            }
                            coll.Add(item);
                        }
                        foreach (var item in itemsByKey)
                        {
                            if (item.Value.Count!=1)
                            {
                                // One item of each group stays: the first with a non-empty value,
                                // otherwise the last. Example with IgnoreCase: "a"→"", "A"→"x",
                                // "a"→"y" keeps "A"→"x".
                                TransformationValueMapperItem notEmptyVal = null;
                                foreach (var val in item.Value)
                                {
                                    if (!string.IsNullOrEmpty(val.Value))
                                    {
                                        notEmptyVal = val;
                                        break;
                                    }
                                }
                                if (notEmptyVal==null)
                                {
                                    item.Value.RemoveAt(item.Value.Count-1);
                                }
                                else
                                {
                                    item.Value.Remove(notEmptyVal);
                                }
                                foreach (var rem in item.Value)
                                {
                                    // Each removal raises CollectionChanged and reruns Update, so
                                    // the duplicate error clears once the last duplicate is gone.
                                    Items.Remove(rem);
                                }
                            }
                        }
                    });
                }
                return _RemoveDuplicatesCommand;
            }
        }
        /// <summary>
        /// Prepares the synchronisaton
        /// </summary>
        /// <param name="file">The file to work on</param>
        /// <param name="target">The target field</param>
        public override void Prepare(IDataSourceReader file, TargetField target)
        {
            // Cleared first so a failure below leaves no table from an earlier run.
            valueLookup=null;
            base.Prepare(file, target);
            var dict = new Dictionary<string, string>();
            foreach (var item in Items)
            {
                var key = ToUniformKey(item.Key);
                // Dictionary.Add throws ArgumentException on a repeated uniform key, the same
                // condition Update reports as an error. Keys are never null because Key returns an
                // empty string instead.
                dict.Add(key, item.Value);
            }
            valueLookup=new ReadOnlyDictionary<string, string>(dict);
        }
        /// <summary>
        /// Transforms the value
        /// </summary>
        /// <param name="obj">The value to transform</param>
        /// <param name="target">The target field</param>
        /// <returns>The transformed value</returns>
        public override object Transform(object obj, TargetField target)
        {
            // Null input looks up the empty key, so an item with an empty key maps both null and
            // empty text.
            var key = (obj?.ToString()??string.Empty);
            var uniformKey = ToUniformKey(key);
            if (valueLookup.TryGetValue(uniformKey, out var val))
            {
                return val;
            }
            switch (ErrorHandeling)
            {
                case TransformationValueMapperErrorHandeling.ReturnInput:
                    // Returns the original object, not its string form.
                    return obj;
                case TransformationValueMapperErrorHandeling.FallbackValue:
                    return FallbackValue;
                case TransformationValueMapperErrorHandeling.Throw:
                default:
                    // The message shows the uniform key, upper-cased when IgnoreCase is set.
                    // Values outside the enum also throw.
                    throw new KeyNotFoundException(StringResourceLoader.Instance.FindString("keyXNotFound", uniformKey));
            }
        }
        /// <summary>
        /// Occurs when the items collection changed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e != null && e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (TransformationValueMapperItem newItem in e.NewItems)
                {
                    // Any later change to an added item's Key or Value reruns the duplicate check.
                    newItem.PropertyChanged+=Item_PropertyChanged;
                }
            }
            Update();
        }
        /// <summary>
        /// Occurs when a item got changed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event arguments</param>
        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }
        /// <summary>
        /// Converts a key to its uniform representation
        /// </summary>
        /// <param name="item">The key to convert</param>
        /// <returns>The converted value</returns>
        private string ToUniformKey(string item)
        {
            if (IgnoreCase)
            {
                // ToUpper uses the current culture, so which keys count as equal can depend on it.
                return item?.ToUpper();
            }
            return item;
        }
        /// <summary>
        /// Updates this instance
        /// </summary>
        private void Update()
        {
            // Reset before the scan so a resolved duplicate no longer shows. Only the first
            // repeated key is reported, and PreviewValue is never set by this transformation.
            CurrentError = null;
            var currentKeyReference = new HashSet<string>();
            foreach (var item in Items)
            {
                var key = ToUniformKey(item.Key);
                if (!currentKeyReference.Add(key))
                {
                    CurrentError = new ImportError(ErrorType.Error, StringResourceLoader.Instance.FindString("keyXExists", key));
                    break;
                }
            }
            RaiseChanged();
        }
    }
    /// <summary>
    /// An item to be used in a TransformationValueMapper
    /// </summary>
    [Serializable]
    [LocalizedStringLoaderDescription("csvImportTransformationValueMapperItemName")]
    public class TransformationValueMapperItem : MappableNotifyBase
    {
        string _Key;
        /// <summary>
        /// The key to search for
        /// </summary>
        [XmlAttribute]
        [LocalizedStringLoaderDescription("key")]
        [Mappable]
        public string Key
        {
            // Never null; an unset key acts as the empty key in lookups and duplicate checks.
            get { return _Key ?? string.Empty; }
            set 
            {
                _Key=value;
                RaisePropertyChanged(nameof(Key));
            }
        } 
        string _Value;
        /// <summary>
        /// The value to replace the key with
        /// </summary>
        [XmlAttribute]
        [LocalizedStringLoaderDescription("value")]
        [Mappable]
        public string Value 
        {
            // Never null, so an unset value maps to the empty string and counts as empty for
            // RemoveDuplicates.
            get { return _Value ?? string.Empty; }
            set
            {
                _Value=value;
                RaisePropertyChanged(nameof(Value));
            }
        }
    }
}
