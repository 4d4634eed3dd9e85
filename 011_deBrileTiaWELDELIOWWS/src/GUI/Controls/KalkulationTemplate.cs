/*
 * Binds Calculation to KalkulationTemplateValue entries on the generic MappableObjectFile base.
 * The property filter override removes the KalkulationID field from the fields the base accepts.
 */
using System;
using System.ComponentModel;
using de.BrileTia.WELDELIO.WWS.MappableObjectFiles;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class KalkulationTemplate : MappableObjectFile<Calculation, KalkulationTemplateValue>
    {
        public KalkulationTemplate() { }
        public KalkulationTemplate(Calculation kalkulation) : base(kalkulation) { }

        /// <inheritdoc/>
        protected override bool FilterProperty(string mappableObjectFieldName)
        {
            // Accepts every field the base accepts except KalkulationID.
            return base.FilterProperty(mappableObjectFieldName)
                && mappableObjectFieldName != "KalkulationID";
        }
    }

    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class KalkulationTemplateValue : MappableObjectFileValue
    {
        /// <summary>
        /// Key and Value are assigned only after the parameterless base constructor has run.
        /// </summary>
        public KalkulationTemplateValue(string key, string value) : base()
        {
            Key = key;
            Value = value;
        }

        public KalkulationTemplateValue()
        {
        }
    }
}
