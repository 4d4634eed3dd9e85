using System;
using System.Windows.Controls;
using System.Windows;
using System.Xml.Serialization;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.Converter;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.UI.Resources;
namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    /// <summary>
    /// Searches for a value in a value and repaces it with another value
    /// </summary>
    [ResolvedTypeInfo("replace", "csvImportTransformationReplaceDescription")]
    public sealed class TransformationReplace : TransformationBase
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public TransformationReplace()
        {
            Update();
        }
        /// <summary>
        /// The template to edit the item
        /// </summary>
        public override DataTemplate EditTemplate => (DataTemplate)CSVImportResources.Instance["TransformationReplaceEditTemplate"];
        string _Replace;
        /// <summary>
        /// The value to search for
        /// </summary>
        [XmlAttribute]
        public string Replace
        {
            get { return _Replace ?? string.Empty; }
            set 
            {
                _Replace=value;
                RaisePropertyChanged(nameof(Replace));
                Update();
            }
        }
        string _With;
        /// <summary>
        /// The value to replace the needle with
        /// </summary>
        [XmlAttribute]
        public string With
        {
            get { return _With ?? string.Empty; }
            set 
            {
                _With=value;
                RaisePropertyChanged(nameof(With));
                Update();
            }
        }
        /// <summary>
        /// Transforms the value
        /// </summary>
        /// <param name="obj">The value to transform</param>
        /// <param name="target">The target field</param>
        /// <returns>The transformed value</returns>
        public override object Transform(object obj, TargetField target)
        {
            if (obj==null)
            {
                return null;
            }
            // Non-string input is converted through ToString, so every non-null result is a
            // string.
            var str = obj as string;
            if (str==null)
            {
                str = obj.ToString();
            }
            // String.Replace(string, string) compares ordinally and case-sensitively, replacing
            // every occurrence: "," with "." turns "1,5,0" into "1.5.0". An empty search value
            // makes it throw ArgumentException, the same condition Update reports.
            return str.Replace(Replace, With);
        }
        /// <summary>
        /// Updates this object
        /// </summary>
        private void Update()
        {
            // An empty search value is an error. An empty replacement is allowed and deletes every
            // match.
            if (string.IsNullOrEmpty(Replace))
            {
                CurrentError = new ImportError(ErrorType.Error, StringResourceLoader.Instance.FindString("replaceValueIsEmpty"));
            }
            else
            {
                CurrentError=null;
            }
            // Preview format is 'search' => 'replacement'.
            PreviewValue="'"+Replace+"' => '"+With+"'";
            RaiseChanged();
        }
    }
}
