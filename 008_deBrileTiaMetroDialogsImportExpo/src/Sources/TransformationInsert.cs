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
    /// Inserts a value at a position in a value
    /// </summary>
    [ResolvedTypeInfo("insert", "csvImportTransformationInsertDescription")]
    public sealed class TransformationInsert : TransformationBase
    {
        int _AtPosition;
        /// <summary>
        /// The position to insert the value if StringPosition is AtPosition
        /// </summary>
        [XmlAttribute]
        public int AtPosition
        {
            get
            {
                // Negative values are reset to 0 on read, so this never yields a negative index;
                // setting -3 inserts at the start.
                if (_AtPosition < 0)
                {
                    _AtPosition = 0;
                }
                return _AtPosition;
            }
            set
            {
                _AtPosition=value;
                RaisePropertyChanged(nameof(AtPosition));
                // Every setter reruns Update so error and preview match the new settings and the
                // owning chain is notified.
                Update();
            }
        }
        string _BeforeAfterNeedle;
        /// <summary>
        /// The string to search before or after to insert the value
        /// </summary>
        [XmlAttribute]
        public string BeforeAfterNeedle
        {
            // Never null, so IndexOf and Length in Transform always get a string. An empty needle
            // is found at index 0, so the insert goes to the start.
            get { return _BeforeAfterNeedle ?? string.Empty; }
            set
            {
                _BeforeAfterNeedle=value;
                RaisePropertyChanged(nameof(BeforeAfterNeedle));
                Update();
            }
        }
        bool _CancelOnError;
        /// <summary>
        /// Whether the synchronization should be cancelled if an error occurred
        /// </summary>
        [XmlAttribute]
        public bool CancelOnError
        {
            get { return _CancelOnError; }
            set
            {
                _CancelOnError=value;
                RaisePropertyChanged(nameof(CancelOnError));
                Update();
            }
        }
        /// <summary>
        /// The template to edit this dialog
        /// </summary>
        public override DataTemplate EditTemplate => (DataTemplate)CSVImportResources.Instance["TransformationInsertEditTemplate"];
        string _Insert;
        /// <summary>
        /// The value to insert
        /// </summary>
        [XmlAttribute]
        public string Insert
        {
            // Never null. An empty value still works in Transform, but Update reports it as an
            // error.
            get { return _Insert ?? string.Empty; }
            set
            {
                _Insert=value;
                RaisePropertyChanged(nameof(Insert));
                Update();
            }
        }
        TransformationInsertType _Type;
        /// <summary>
        /// The method how to search for the insert position
        /// </summary>
        [XmlAttribute]
        public TransformationInsertType Type
        {
            get { return _Type; }
            set
            {
                _Type=value;
                RaisePropertyChanged(nameof(Type));
                Update();
            }
        }
        /// <summary>
        /// Transforms the value
        /// </summary>
        /// <param name="obj">The current object to transform</param>
        /// <param name="target">The target field</param>
        /// <returns>The transformed value</returns>
        public override object Transform(object obj, TargetField target)
        {
            // Null passes through unchanged, whatever Type and CancelOnError are.
            if (obj==null)
            {
                return null;
            }
            // Non-string input is converted through ToString, so every non-null result is a string
            // or the target's default value.
            var str = obj as string;
            if (str==null)
            {
                str = obj.ToString();
            }
            int? pos = null;
            switch (Type)
            {
                // Beginning and End need no position and never fail.
                case TransformationInsertType.Beginning:
                    return Insert+str;
                case TransformationInsertType.End:
                    return str+Insert;
                case TransformationInsertType.AfterString:
                case TransformationInsertType.BeforeString:
                    // The match ignores case, so needle "ab" also matches "AB". A needle that is
                    // not found gives -1, which stays -1 and leads to the not-found error below.
                    pos=str.IndexOf(BeforeAfterNeedle, StringComparison.InvariantCultureIgnoreCase);
                    if (pos>=0&&Type==TransformationInsertType.AfterString)
                    {
                        // Example for AfterString: needle "ab" in "xxabyy" is found at 2, so the
                        // insert goes to 4, giving "xxab" + Insert + "yy".
                        pos+=BeforeAfterNeedle.Length;
                    }
                    break;
                case TransformationInsertType.AtPosition:
                    break;
                default:
                    throw new InvalidOperationException("Invalid type! "+Type.ToString());
            }
            if (!pos.HasValue)
            {
                // Only AtPosition leaves pos unset here; the needle types always have a value.
                pos=AtPosition;
            }
            // A position equal to the length is valid and appends at the end.
            if (pos.HasValue&&pos>=0&&pos<=str.Length)
            {
                return str.Insert(pos.Value, Insert);
            }
            else if (!CancelOnError)
            {
                // Without CancelOnError, a missing needle or a position past the end yields the
                // default value of the target type instead of an exception.
                return target.TargetType.GetDefaultValue();
            }
            // Only a needle that was not found can be negative here, since AtPosition never is.
            if (pos.HasValue&&pos.Value<0)
            {
                throw new IndexOutOfRangeException(StringResourceLoader.Instance.FindString("valueXNotFoundInY", BeforeAfterNeedle, str));
            }
            else
            {
                throw new IndexOutOfRangeException(StringResourceLoader.Instance.FindString("invalidPositionXForValueY", pos, str));
            }
        }
        /// <summary>
        /// Gets a dummy value to describe the action
        /// </summary>
        /// <returns>The dummy value</returns>
        private string GetPreviewString()
        {
            switch(Type)
            {
                case TransformationInsertType.Beginning:
                    return "'"+Insert+"' + X";
                case TransformationInsertType.End:
                    return "X + '"+Insert+"'";
                case TransformationInsertType.AfterString:
                    return "X + '"+BeforeAfterNeedle+"' + '"+Insert+"' + X";
                case TransformationInsertType.BeforeString:
                    return "X + '"+Insert+"' + '"+BeforeAfterNeedle+"' + X";
                case TransformationInsertType.AtPosition:
                    return string.Format("X + '{0}'@{1} + X", Insert, AtPosition);
                default:
                    throw new InvalidOperationException("Invalid type! "+Type.ToString());
            }
        }
        /// <summary>
        /// Updates this object
        /// </summary>
        private void Update()
        {
            if (string.IsNullOrEmpty(Insert))
            {
                CurrentError = new ImportError(ErrorType.Error, StringResourceLoader.Instance.FindString("insertValueIsEmpty"));
            }
            else
            {
                CurrentError=null;
            }
            // In the preview, X stands for the incoming text.
            PreviewValue=GetPreviewString();
            RaiseChanged();
        }
    }
}
