/*
 * Command that opens a new picker of the given dialog type modally. It passes the selected item to
 * the callback only when the dialog returns true. It can always execute, and the command parameter
 * is ignored.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.UI;
using System;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  internal class SelectCommand<TItem, TAuswahlDialog> : CommandBase
    where TAuswahlDialog : Metro.Dialogs.AuswahlDialog<TItem>, new()
  {
    private readonly Action<TItem> onSelected;
    public SelectCommand(Action<TItem> onSelected)
    {
      // A null callback is rejected when the command is constructed, not when it runs.
      this.onSelected = onSelected ?? throw new ArgumentNullException(nameof(onSelected));
    }
    public override bool CanExecute(object parameter) => true;
    public override void Execute(object parameter)
    {
      TAuswahlDialog dlg = new TAuswahlDialog();
      var res = dlg.ShowDialog();
      if (res == true)
      {
        onSelected(dlg.SelectedItem);
      }
    }
  }
}
