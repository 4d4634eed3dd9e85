/*
 * Combines child results by passing them, in order, as the arguments of a composite format string,
 * so {0} receives the first result that was kept. Every change to Format re-runs
 * SetPreviewAndError. That method formats the string against generated sample letters to build a
 * preview. When string.Format throws, it stores the innermost exception message as both the
 * preview and an error.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using de.BrileTia.Core;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [ResolvedTypeInfo("csvImportFieldSourceGroupAggregatorStringFormatName")]
    public class AggregatorStringFormat : AggregatorBase
    {
        #region Private Fields
        private string _Format;
        #endregion

        #region Public Constructors
        /// <summary>
        /// This runs once with an empty format, which needs no arguments and yields an empty
        /// preview with no error.
        /// </summary>
        public AggregatorStringFormat()
        {
            SetPreviewAndError();
        }
        #endregion

        #region Public Properties
        public override DataTemplate EditTemplate => (DataTemplate)CSVImportResources.Instance["FieldSourceGroupAggregatorStringFormatEditTemplate"];
        [XmlAttribute]
        public string Format
        {
            get
            {
                return _Format ?? string.Empty;
            }
            set
            {
                _Format = value;
                RaisePropertyChanged(nameof(Format));
                SetPreviewAndError();
            }
        }
        #endregion

        #region Public Methods
        public override object Aggregate(List<object> results, TargetField target)
            => string.Format(Format, results.ToArray());
        #endregion

        #region Private Methods
        /// <summary>
        /// Worked example: for "{0} - {2}" the two braces give a count of 2, the index 2 raises it
        /// to 3, and the sample arguments 'A', 'B', 'C' produce the preview "A - C". A malformed
        /// format such as "{x}" makes string.Format throw instead, and the catch block turns that
        /// into the error.
        /// </summary>
        private void SetPreviewAndError()
        {
            string format = Format;
            int numOfParameters = 0;
            // Each opening brace counts as one parameter, including escaped ones like "{{", and the
            // count is raised to cover the highest index that follows any opening brace. Like
            // string.Format, digits stop being read once the index reaches 1000000.
            foreach (char item in format)
            {
                if (item == '{')
                    numOfParameters++;
            }
            for (int i = 0; i < format.Length; i++)
            {
                if (format[i] != '{')
                    continue;
                int index = 0;
                int j = i + 1;
                while (j < format.Length && format[j] >= '0' && format[j] <= '9' && index < 1000000)
                {
                    index = index * 10 + (format[j] - '0');
                    j++;
                }
                if (j > i + 1)
                    numOfParameters = Math.Max(numOfParameters, index + 1);
            }

            // Passing false keeps every slot a letter instead of ending on "...", so each index
            // the format can reach has a value.
            object[] testParameters = GetValuesForPreview(numOfParameters, false);
            try
            {
                PreviewValue = string.Format(format, testParameters);
                CurrentError = null;
            }
            catch (Exception eX)
            {
                Exception finalException = eX.GetMostInnerException();
                PreviewValue = finalException.Message;
                CurrentError = new ImportError(ErrorType.Error, finalException.Message);
            }
        }
        #endregion
    }
}
