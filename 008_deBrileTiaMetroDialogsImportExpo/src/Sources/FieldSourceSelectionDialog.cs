/*
 * Dialog that lists all discovered field source types so the user can pick one, with search over
 * name and description.
 */
using de.BrileTia.Core;
using System;
using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    public sealed class FieldSourceSelectionDialog : IEnumerableAuswahlDialog<FieldSourceInfo, Type>
    {
        public FieldSourceSelectionDialog() : base(FieldSourceInfos.All, StringResourceLoader.Instance.FindString("sources"), false, WindowStartupLocation.CenterOwner, true) { }

        /// <summary>
        /// The bound selection value is the info's Type.
        /// </summary>
        protected override string SelectedValuePath { get => nameof(FieldSourceInfo.Type); }
        /// <summary>
        /// Returns null when the dialog ends without a true result, for example when it is
        /// cancelled.
        /// </summary>
        public static FieldSourceInfo Select()
        {
            FieldSourceSelectionDialog ret = new FieldSourceSelectionDialog();
            if (ret.ShowDialog() == true)
                return ret.SelectedItem;
            return null;
        }
        protected override bool Filter(FieldSourceInfo item, string searchText)
        {
            // Case-insensitive substring match on the name, then on the description when one
            // exists; for example, "csv" matches a name containing "CSV".
            if (item.Name.IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase) >= 0)
                return true;
            if (item.Description != null && item.Description.IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase) >= 0)
                return true;
            return false;
        }
        protected override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            return new AuswahlBaseColumnInfo[]
            {
                new AuswahlBaseColumnInfo(StringResourceLoader.Instance.FindString("name"), nameof(FieldSourceInfo.Name)),
                new AuswahlBaseColumnInfo(StringResourceLoader.Instance.FindString("description"), nameof(FieldSourceInfo.Description)) };
        }
    }
}
