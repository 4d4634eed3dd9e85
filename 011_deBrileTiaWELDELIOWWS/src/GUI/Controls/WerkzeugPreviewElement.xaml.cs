/*
 * Previews one Werkzeug record with the generic preview data context unchanged, so the default
 * select for the record's id runs without extra joins.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources.Controls;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Interaktionslogik für WerkzeugPreviewElement.xaml
    /// </summary>
    internal partial class WerkzeugPreviewElement : DBPreviewElement
    {

        public WerkzeugPreviewElement() : base(new DBPreviewDataContext<Werkzeug>())
        {
            InitializeComponent();
        }

    }
}
