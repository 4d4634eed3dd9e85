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
    /// Allows to round a number
    /// </summary>
    [ResolvedTypeInfo("roundNumber", "csvImportTransformationRoundNumberDescription")]
    public sealed class TransformationRoundNumber : TransformationBase
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public TransformationRoundNumber()
        {
            Update();
        }
        /// <summary>
        /// The template to edit this instance
        /// </summary>
        public override DataTemplate EditTemplate => (DataTemplate)CSVImportResources.Instance["TransformationRoundNumberEditTemplate"];
        int? _NumberOfDecimalPlaces;
        /// <summary>
        /// The number of decimal places to round
        /// </summary>
        public int? NumberOfDecimalPlaces
        {
            get
            {
                return _NumberOfDecimalPlaces;
            }
            set
            {
                _NumberOfDecimalPlaces=value;
                RaisePropertyChanged(nameof(NumberOfDecimalPlaces));
                Update();
            }
        }
        TransformationRoundNumberType _Type;
        /// <summary>
        /// The type of rounding to perform
        /// </summary>
        [XmlAttribute]
        public TransformationRoundNumberType Type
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
        /// <param name="obj">The value to transform</param>
        /// <param name="target">The target field</param>
        /// <returns>The transformed value</returns>
        public override object Transform(object obj, TargetField target)
        {
            if (obj==null)
            {
                return null;
            }
            // Every non-null input is converted to double first. The result is a long or a double
            // depending on NumberOfDecimalPlaces, never the input's own type.
            var val = obj.ChangeType<double>();
            if (NumberOfDecimalPlaces.HasValue)
            {
                // Scaling moves the kept digits before the point. With 2 places, 3.14159 becomes
                // 314.159, rounds to 314 and is divided back to 3.14. Negative places round to
                // tens or hundreds: with -1 and Round, 1234 gives 1230.
                val *= Math.Pow(10, NumberOfDecimalPlaces.Value);
            }
            switch (Type)
            {
                case TransformationRoundNumberType.Floor:
                    val=Math.Floor(val);
                    break;
                case TransformationRoundNumberType.Ceiling:
                    val=Math.Ceiling(val);
                    break;
                case TransformationRoundNumberType.Round:
                    // Math.Round without a MidpointRounding argument rounds halves to the nearest
                    // even number, so 2.5 gives 2 and 3.5 gives 4.
                    val=Math.Round(val);
                    break;
            }
            if (!NumberOfDecimalPlaces.HasValue)
            {
                // Without decimal places the result is returned as a long, not a double.
                return (long)val;
            }
            return val/Math.Pow(10, NumberOfDecimalPlaces.Value);
        }
        /// <summary>
        /// Updates this object
        /// </summary>
        private void Update()
        {
            // The preview is just the rounding type.
            PreviewValue=Type;
            RaiseChanged();
        }
    }
}
