/*
 * Combines child results into one string by joining them with the Glue separator, and an unset
 * Glue joins them with no separator. Setting Glue recomputes the preview from the default ten
 * sample values. This class sets no error other than clearing it in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [ResolvedTypeInfo("csvImportFieldSourceGroupAggregatorStringJoinName")]
    public class AggregatorStringJoin : AggregatorBase
    {
        #region Private Fields
        private string _Glue;
        #endregion

        #region Public Constructors
        public AggregatorStringJoin()
        {
            // Going through the setter also builds the initial preview; with a null separator
            // String.Join uses an empty one, which gives "ABCDEFGHI...".
            Glue = null;
            CurrentError = null;
        }
        #endregion

        #region Public Properties
        public override DataTemplate EditTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceGroupAggregatorStringJoinEditTemplate"];
        [XmlAttribute]
        public string Glue
        {
            get
            {
                return _Glue ?? string.Empty;
            }
            set
            {
                _Glue = value;
                RaisePropertyChanged(nameof(Glue));
                PreviewValue = String.Join(value, GetValuesForPreview());
            }
        }
        #endregion

        #region Public Methods
        public override object Aggregate(List<object> results, TargetField target)
            => String.Join(Glue, results);
        #endregion
    }
}
