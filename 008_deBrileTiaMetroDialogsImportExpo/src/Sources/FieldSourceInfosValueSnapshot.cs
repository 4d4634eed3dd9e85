/*
 * Records one step of how a field source produced a value: a header, the source's own PreviewValue
 * and the Output. Childs holds nested steps, such as an applied transformation. The header comes
 * from the first match among a string, an IHaveTypeInfo's info name and an ITypeInfo's name, and
 * stays null otherwise.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Reflection;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [DebuggerDisplay("{Header}: {Output}")]
    public class FieldSourceInfosValueSnapshot : IPreviewValue
    {
        public FieldSourceInfosValueSnapshot(object source) : this(source, null) { }

        public List<FieldSourceInfosValueSnapshot> Childs { get; } = new List<FieldSourceInfosValueSnapshot>();

        public FieldSourceInfosValueSnapshot(object source, object output)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            string str = source as string;
            if (str != null)
            {
                Header = str;
            }
            else
            {
                IHaveTypeInfo iht = source as IHaveTypeInfo;
                if (iht != null)
                {
                    Header = iht.Info.Name;
                }
                else
                {
                    ITypeInfo ti = source as ITypeInfo;
                    if (ti != null)
                    {
                        Header = ti.Name;
                    }
                }
            }
            // PreviewValue is read once here, so later changes on the source do not show in this
            // snapshot.
            IPreviewValue pv = source as IPreviewValue;
            if (pv != null)
            {
                PreviewValue = pv.PreviewValue;
            }
            Output = output;
        }

        public string Header { get; }
        /// <summary>
        /// Settable so that a later step can replace the output with its transformed value.
        /// </summary>
        public object Output { get; set; }

        public object PreviewValue { get; }
    }
}
