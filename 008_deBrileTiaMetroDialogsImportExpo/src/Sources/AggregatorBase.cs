/*
 * Defines the common base for aggregators, which turn the list of values collected from child
 * field sources into one result through Aggregate. Subclasses supply the edit template. They
 * report their state through the protected PreviewValue and CurrentError setters, and each setter
 * raises a property change that listeners such as FieldSourceGroup react to. Instances order
 * themselves by Name, which is taken from the type info.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using de.BrileTia.Core.UI;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [System.Serializable]
    public abstract class AggregatorBase : NotifyBaseIHaveTypeInfo, IComparable, IComparable<AggregatorBase>, IPreviewValue
    {
        #region Private Fields
        private ImportError _CurrentError;
        private string _PreviewValue;
        #endregion

        #region Public Properties
        [XmlIgnore]
        public abstract DataTemplate EditTemplate { get; }
        /// <summary>
        /// Subclasses set this when their configuration cannot work, and null means no known
        /// problem; FieldSourceGroup checks it before it validates any child.
        /// </summary>
        [XmlIgnore]
        public ImportError CurrentError
        {
            get
            {
                return _CurrentError;
            }
            protected set
            {
                _CurrentError = value;
                RaisePropertyChanged(nameof(CurrentError));
            }
        }
        [XmlIgnore]
        public string Name => Info.Name;
        [XmlIgnore]
        public string PreviewValue
        {
            get
            {
                return _PreviewValue;
            }
            protected set
            {
                _PreviewValue = value;
                RaisePropertyChanged(nameof(PreviewValue));
                RaisePropertyChanged(nameof(PreviewValue));
            }
        }

        object IPreviewValue.PreviewValue => PreviewValue;
        #endregion

        #region Public Methods
        public abstract object Aggregate(List<object> results, TargetField target);
        /// <summary>
        /// Any object that is not an AggregatorBase, null included, gets Int32.MinValue instead of
        /// an exception.
        /// </summary>
        public int CompareTo(object obj)
        {
            AggregatorBase myInfo = obj as AggregatorBase;
            if (myInfo == null)
                return Int32.MinValue;
            return CompareTo(myInfo);
        }
        public int CompareTo(AggregatorBase other)
            => Name.CompareTo(other.Name);
        #endregion

        #region Protected Methods
        /// <summary>
        /// Builds sample arguments for previews: letters counting up from 'A', with the last slot
        /// replaced by the string "..." when lastElementIsDots is true. With the defaults, the ten
        /// slots hold 'A' through 'I' followed by "...". With (3, false) the result is 'A', 'B',
        /// 'C'. A negative count returns null.
        /// </summary>
        protected static object[] GetValuesForPreview(int numOfElements = 10, bool lastElementIsDots = true)
        {
            if (numOfElements < 0)
                return null;
            object[] result = new object[numOfElements];
            int firstCharNums;
            if (lastElementIsDots == false)
                firstCharNums = numOfElements;
            else
                firstCharNums = numOfElements - 1;
            for (int i = 0; i < firstCharNums; i++)
                result[i] = (char)('A' + i);
            if (lastElementIsDots == true)
                result[result.Length - 1] = "...";
            return result;
        }
        #endregion
    }
}
