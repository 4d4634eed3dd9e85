/*
 * Lists slips, optionally limited to one order. The base select joins each slip to its order line,
 * article and order to bring in article data and the order number. When Auftrag is set,
 * GetAdditionalSelectWhere filters those rows by the order line's AuftragID.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
  class WarenbegleitscheinListViewModel : ListViewModelBase<Warenbegleitschein, long>
  {
    /// <summary>
    /// A null order lists the slips of all orders; Auftrag cannot change after construction.
    /// </summary>
    public WarenbegleitscheinListViewModel(Auftrag auftrag)
    {
      Auftrag = auftrag;
    }//ctor

    /// <summary>
    /// The parameterless form passes null, so all slips are listed.
    /// </summary>
    public WarenbegleitscheinListViewModel() : this(null)
    {
    }
    public Auftrag Auftrag { get; }

    protected override IWhereBuilder GetAdditionalSelectWhere()
    {
      var ret = base.GetAdditionalSelectWhere();
      // If the base returns an AndWhere, the order filter is added to it; otherwise a new empty
      // AndWhere replaces the base result.
      var andWhere = ret as AndWhere;
      if (andWhere is null)
      {
        andWhere = new AndWhere();
        ret = andWhere;
      }
      if (!(Auftrag is null))
      {
        // Filters on the order line's AuftragID, which is in the query because of the join in
        // GetBaseSelectCommand.
        andWhere.Add(FieldValueComparer.FromMappableObject<Objects.AngebotAuftragPosition>(nameof(Objects.AngebotAuftragPosition.AuftragID), Operator.Equal, Auftrag.ID));
      }

      return ret;
    }


    protected override SelectBuilder GetBaseSelectCommand()
    {
      var ret = new SelectBuilder();
      // Selects all slip columns plus the article columns and the order number, each aliased to
      // the slip property it is mapped to.
      ret.Fields = new FieldCollection
      {
        TableName.FromMappableObject<Objects.Warenbegleitschein>(),
        Field.FromMappableObject<Artikel, Objects.Warenbegleitschein>(nameof(Objects.Artikel.ID), "ArtikelID"),
        Field.FromMappableObject<Artikel, Warenbegleitschein>(nameof(Objects.Artikel.Bezeichnung), "ArtikelBezeichnung"),
        Field.FromMappableObject<Artikel, Warenbegleitschein>(nameof(Objects.Artikel.TeilKennzeichnung), "ArtikelTeilekennzeichnung"),
        Field.FromMappableObject<Artikel, Warenbegleitschein>(nameof(Objects.Artikel.Versorgungsnummer), "ArtikelVersorgungsnumer"),
        Field.FromMappableObject<Objects.Auftrag, Objects.Warenbegleitschein>(nameof(Objects.Auftrag.AngebotAuftragNummer), nameof(Objects.Warenbegleitschein.AngebotAuftragNummer)),
      };
      
      // Builds three inner joins: slip to order line, order line to article, then order to order
      // line, so a slip missing any of these rows is not listed. In the last join nameof yields
      // only "ID", the same name as nameof(Auftrag.ID), so it compares the order's ID with the
      // order line's AuftragID.
      ret.From = new JoinBuilder() {
        Left = new JoinBuilder() {
          Left = new JoinBuilder() {
            Left = TableName.FromMappableObject<Objects.Warenbegleitschein>(),
            Join = Join.Inner,
            Right = TableName.FromMappableObject<Objects.AngebotAuftragPosition>(),
            On = FieldComparer.FromMappableObject<Objects.Warenbegleitschein, Objects.AngebotAuftragPosition>(nameof(Objects.Warenbegleitschein.AngebotAuftragPositionID), Operator.Equal, nameof(Objects.AngebotAuftragPosition.ID)),
          },
          Join = Join.Inner,
          Right = TableName.FromMappableObject<Objects.Artikel>(),
          On = FieldComparer.FromMappableObject<Objects.AngebotAuftragPosition, Objects.Artikel>(nameof(Objects.AngebotAuftragPosition.ArtikelID), Operator.Equal, nameof(Artikel.ID)),
        },
          Join = Join.Inner,
        Right = TableName.FromMappableObject<Objects.Auftrag>(),
        On = FieldComparer.FromMappableObject<Objects.Auftrag, Objects.AngebotAuftragPosition>(nameof(Objects.AngebotAuftragPosition.ID), Operator.Equal, nameof(Objects.AngebotAuftragPosition.AuftragID)),
      };
      return ret;
    }
  }
}
