using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using de.BrileTia.Core;
using de.BrileTia.Core.UI;

using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Resources.Controls
{
    // Work-Around :: Der VisualStudioDesigner kann die Generic-Constraints nicht auflösen
    class ErstellenBarbeitenDialogHeaderViewModelDesignTimeInstance : IErstellenBarbeitenDialogHeaderViewModel
    {
        /// <summary>
        /// Every flag is false, so the designer renders the header idle, with no item selected and
        /// no unsaved changes.
        /// </summary>
        public bool HasSearchText => false;

        public bool IsItemInsertedIntoDatabase => false;

        public bool IsItemSelected => false;

        public bool IsLoading => false;

        /// <summary>
        /// Both commands are null, so buttons bound to them do nothing at design time.
        /// </summary>
        public System.Windows.Input.ICommand SearchCommand => null;

        public string SearchText { get; set; }

        public ICommand SelectItemInAuswahlDialogCommand => null;

        public bool UnsavedChanges => false;

#pragma warning disable 67
        /// <summary>
        /// The interface requires these events but nothing here raises them, hence warning 67 is
        /// suppressed.
        /// </summary>
        public event LSValueEventHandler<IIsLoading, bool> IsLoadingChanged;

        public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 67
    }
}
