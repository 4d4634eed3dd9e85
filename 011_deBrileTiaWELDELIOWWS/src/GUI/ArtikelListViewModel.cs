/*
 * Lists articles, with optional filters on standard supplier, on whether an article has child or
 * parent links, and on a blacklist of IDs. GetBaseSelectCommand builds the query with two counting
 * subqueries over ArtikelLinks and a HAVING block for the link filters. GetAdditionalSelectWhere
 * adds the supplier condition, and ItemPreAdd drops blacklisted rows as they are added. Each
 * filter setter sets Items to null, so rows loaded under the old filter are discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  internal class ArtikelListViewModel : ListViewModelBase<Artikel,long>
  {
    private RelayICommand _ClearSelectedLieferantCommand;
    private bool? _HasChildItemsFilter;
    private bool? _HasParentItemsFilter;
    /// <summary>
    /// Article IDs to keep out of the list; null means nothing is excluded.
    /// </summary>
    private HashSet<long> _ItemIDBlacklist;
    private Lieferant _SelectedLieferant;
    private RelayICommand _SelectLieferantCommand;

    public ICommand ClearSelectedLieferantCommand
    {
      get
      {
        if (_ClearSelectedLieferantCommand == null)
          _ClearSelectedLieferantCommand = new RelayICommand(p => SelectedLieferant != null, p => SelectedLieferant = null);
        return _ClearSelectedLieferantCommand;
      }
    }

    /// <summary>
    /// Null means no filter; true keeps articles with at least one child link, and false keeps
    /// those with none.
    /// </summary>
    public bool? HasChildItemsFilter
    {
      get => _HasChildItemsFilter;
      set
      {
        _HasChildItemsFilter = value;
        RaisePropertyChanged(nameof(HasChildItemsFilter));
        Items = null;
      }
    }
    /// <summary>
    /// Null means no filter; true keeps articles with at least one parent link, and false keeps
    /// those with none.
    /// </summary>
    public bool? HasParentItemsFilter
    {
      get => _HasParentItemsFilter;
      set
      {
        _HasParentItemsFilter = value;
        RaisePropertyChanged(nameof(HasParentItemsFilter));
        Items = null;
      }
    }


    public HashSet<long> ItemIDBlacklist
    {
      get => _ItemIDBlacklist;
      set
      {
        _ItemIDBlacklist = value;
        RaisePropertyChanged(nameof(ItemIDBlacklist));
        Items = null;
      }
    }

    public Lieferant SelectedLieferant
    {
      get => _SelectedLieferant;
      set
      {
        _SelectedLieferant = value;
        Items = null;
        RaisePropertyChanged(nameof(SelectedLieferant));
      }
    }

    public ICommand SelectLieferantCommand
    {
      get
      {
        if (_SelectLieferantCommand == null)
          _SelectLieferantCommand = new RelayICommand(p =>
          {
            var dlg = new LieferantAuswahl();
            if (dlg.ShowDialog() == true)
              SelectedLieferant = dlg.SelectedItem;
          });
        return _SelectLieferantCommand;
      }
    }

    protected override IWhereBuilder GetAdditionalSelectWhere()
    {
      // Wraps the base condition in an AND so the supplier filter narrows the result. With no
      // supplier selected, only the base condition remains.
      var block = new AndWhere();
      block.Add(base.GetAdditionalSelectWhere());
      var where = block as AndWhere;
      if (SelectedLieferant != null)
        where.Add(FieldValueComparer.FromMappableObject<Artikel>("StandartLieferant", Operator.Equal, SelectedLieferant.ID, true));
      return where;
    }

    protected override SelectBuilder GetBaseSelectCommand()
    {
      // The HAVING conditions compare the subquery aliases against 0. Example: HasChildItemsFilter
      // = false adds AnzahlUnterartikel = 0, true adds AnzahlUnterartikel <> 0, and null adds
      // nothing.
      var withblock = new AndWhere();
      if (HasChildItemsFilter != null)
        withblock.Add(FieldValueComparer.FromMappableObject<Artikel>("AnzahlUnterartikel", HasChildItemsFilter == true ? Operator.NotEqual : Operator.Equal , 0, false));
      if (HasParentItemsFilter != null)
        withblock.Add(FieldValueComparer.FromMappableObject<Artikel>("AnzahlOberartikel", HasParentItemsFilter == true ? Operator.NotEqual : Operator.Equal, 0, false));

      // Selects all article columns plus two counts. AnzahlOberartikel counts ArtikelLinks rows
      // whose Unterartikel is this article, which are its parents. AnzahlUnterartikel counts rows
      // whose Oberartikel is this article, which are its children.
      var select = new SelectBuilder
      {
        Fields = new FieldCollection
                   {
                     TableName.FromMappableObject<Artikel>(),
                     new SubqueryField
                       {
                         Select = new SelectBuilder
                                    {
                                      Fields = Count.All,
                                      From = TableName.FromMappableObject<ArtikelLinks>(),
                                      Where = FieldComparer.FromMappableObject<Artikel,ArtikelLinks>("ID", Operator.Equal, "Unterartikel")
                                    },
                         Alias = MappableObject.GetFieldByPropertyName<Artikel>("AnzahlOberartikel", false)
                       },
                     new SubqueryField
                       {
                         Select = new SelectBuilder
                                    {
                                      Fields = Count.All,
                                      From = TableName.FromMappableObject<ArtikelLinks>(),
                                      Where = FieldComparer.FromMappableObject<Artikel, ArtikelLinks>("ID", Operator.Equal, "Oberartikel")
                                    },
                         Alias = MappableObject.GetFieldByPropertyName<Artikel>("AnzahlUnterartikel", false)
                       }
                   },
        From = TableName.FromMappableObject<Artikel>(),
        Having = withblock
      };
      // Adds joins that fill MengeneinheitBezeichnung and StandartLieferantName from the
      // referenced unit and supplier.
      MengeneinheitExtension.AddMengeneinheitSelectAndJoin<Artikel>(select, "MengeneinheitID", "MengeneinheitBezeichnung", false);
      PersonExtension.AddLieferantSelectAndJoin<Artikel>(select, "StandartLieferant", "StandartLieferantName", true);
   
      return select;
    }


    /// <summary>
    /// Returns false if item should be blacklisted
    /// </summary>
    protected override bool ItemPreAdd(Artikel item)
    {
      // With no blacklist, every item is accepted. Otherwise, for example, the blacklist {5, 9}
      // rejects item 9 and accepts item 7.
      if (ItemIDBlacklist == null)
        return true;
      return !ItemIDBlacklist.Contains(item.ID);
    }
  }
}
