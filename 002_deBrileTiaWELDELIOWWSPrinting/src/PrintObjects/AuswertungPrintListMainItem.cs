/*
 * Holds what a printed list needs: the column descriptions, the DataTemplates for its header row
 * and its rows, and the user shown on the printout. Each setter stores the value and then raises a
 * change notice named after the property, so bindings pick up the new value.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.Metro.Dialogs;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class AuswertungPrintListMainItem : NotifyBase, IUserInfo
    {
        #region Felder
        private DataTemplate _HeaderRowTemplate;
        private DataTemplate _RowTemplate;
        private User _User;

        #endregion

        #region Properties

        /// <summary>
        /// Auto-property without a change notice, so replacing it after binding does not refresh
        /// bound views.
        /// </summary>
        public IEnumerable<AuswahlBaseColumnInfo> ColumnInfos { get; set; }
        public DataTemplate HeaderRowTemplate
        {
            get { return _HeaderRowTemplate; }
            set
            {
                _HeaderRowTemplate = value;
                RaisePropertyChanged("HeaderRowTemplate");
            }
        }
        public DataTemplate RowTemplate
        {
            get { return _RowTemplate; }
            set
            {
                _RowTemplate = value;
                RaisePropertyChanged("RowTemplate");
            }
        }
        public User User
        {
            get { return _User; }
            set
            {
                _User = value;
                RaisePropertyChanged("User");
            }
        }

        #endregion

    }
}
