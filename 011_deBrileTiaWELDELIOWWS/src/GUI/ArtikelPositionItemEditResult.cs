/*
 * Wraps an edited article position as an edit result that asks for its changes to be written. The
 * edit counts as successful only for a non-null item whose Kalkulation.Menge is above zero, so a
 * quantity of 0 fails. HasChildItems answers whether the article has linked sub-articles.
 * AddChildItems raises a change notification so a bound control can follow it.
 */
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI;
using MySqlConnector;
using System.Linq;
using System;

namespace de.BrileTia.WELDELIO.WWS.GUI;

class ArtikelPositionItemEditResult<T> : NotifyBase, IArtikelPositionItemEditResult, IItemEditResult<T> where T : ArtikelPositionKalkulationBase, IArtikelInfo
{
    private bool _AddChildItems;
    private AsyncLazy<bool> _HasChildItems;

    public ArtikelPositionItemEditResult(T item)
    {
        Item = item;
    }

    public bool AddChildItems
    {
        get => _AddChildItems;
        set
        {
            _AddChildItems = value;
            RaisePropertyChanged();
        }
    }
    public ResultFlags Flags => ResultFlags.WriteChanges;
    /// <summary>
    /// The count query runs only on first access and its answer is cached. It counts ArtikelLinks
    /// rows whose Oberartikel equals Item.ArtikelID. A null scalar counts as 0, which gives false.
    /// </summary>
    public AsyncLazy<bool> HasChildItems => _HasChildItems ??= new AsyncLazy<bool>(new Func<bool>(() => ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteScalar<int?>(new SelectBuilder()
    {
        Fields = Count.All,
        From = TableName.FromMappableObject<ArtikelLinks>(),
        Where = FieldValueComparer.FromMappableObject<ArtikelLinks>("Oberartikel", Operator.Equal, Item.ArtikelID, true)
    }).GetValueOrDefault() > 0));
    public bool HasSucceeded => Item is not null && Item.Kalkulation.Menge > 0;
    public T Item { get; }
    ArtikelPositionKalkulationBase IArtikelPositionItemEditResult.Item => Item;

    /// <summary>
    /// Lets a bare position be passed wherever this result type is expected.
    /// </summary>
    public static implicit operator ArtikelPositionItemEditResult<T>(T item)
    {
        return new ArtikelPositionItemEditResult<T>(item);
    }
}
