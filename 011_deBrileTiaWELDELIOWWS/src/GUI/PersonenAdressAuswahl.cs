/*
 * Chooses an address belonging to a person of type T. Select queries that person's addresses while
 * a progress dialog is shown. With no rows it returns null, with one row it returns that address
 * without asking, and with more it opens this picker. SelectAndSet copies the chosen address onto
 * a target.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using de.BrileTia.Data.SQL.Builder;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  class PersonenAdressAuswahl<T> : AuswahlDialog<PersonenAdresse>
    where T : Person
  {
    public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
    public PersonenAdressAuswahl(T person)
      : base(AppEx.AppFindString("addresses"), false, WindowStartupLocation.CenterOwner, true)
    {
      AuswahlInfos = new AuswahlInfos.PersonenAdresseAuswahlInfo<T>(person);
    }
    /// <summary>
    /// The picker only needs the person's ID, so a bare T is built to carry it.
    /// </summary>
    public PersonenAdressAuswahl(long id) : this(IDToPerson(id)) { }

    public static PersonenAdresse Select(long personenid)
    {
      List<PersonenAdresse> addresses = null;
      ProgressDialog.Show((d, dd) =>
      {
        d.Title = AppEx.AppFindString("addresses");
        // Limiting the query to two rows is enough to tell 'none', 'exactly one' and 'several'
        // apart.
        var getAddressesQuery = new SelectBuilder()
        {
          Fields = TableName.FromMappableObject<PersonenAdresse>(),
          From = JoinBuilder.FromMappableRelation<PersonenAdresse, T>(),
          Where = FieldValueComparer.FromMappableObject<T>("ID", Operator.Equal, personenid),
          Limit = new Limit(2)
        };

        addresses = Data.ConnectionHandler<MySqlConnector.MySqlConnection,
        MySqlConnector.MySqlCommand,
        MySqlConnector.MySqlDataReader,
        MySqlConnector.MySqlTransaction,
        MySqlConnector.MySqlConnectionStringBuilder>.SqlExecuteMapAll<List<PersonenAdresse>, PersonenAdresse>(getAddressesQuery);
      });
      if (addresses == null || addresses.Count == 0)
        return null;
      else if (addresses.Count > 1)
      {
        PersonenAdressAuswahl<T> dlg = new PersonenAdressAuswahl<T>(personenid);
        // Returns null if the dialog is cancelled or closed without confirming.
        if (dlg.ShowDialog() != true) return null;
        else return dlg.SelectedItem;
      }
      else return addresses[0];
    }

    public static void SelectAndSet(long personId, IHaveAddress target)
    {
      var adr = Select(personId);
      // If no address was chosen, the target is left unchanged.
      if (adr != null)
        adr.CopyAdresseTo(target);
    }
    private static T IDToPerson(long id)
    {
      // Activator.CreateInstance requires T to have a public parameterless constructor and throws
      // otherwise.
      var res = (T)Activator.CreateInstance(typeof(T));
      res.ID = id;
      return res;
    }
  }
}
