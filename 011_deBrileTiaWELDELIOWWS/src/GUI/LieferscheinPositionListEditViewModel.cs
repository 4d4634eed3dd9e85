/*
 * Edits the positions of one delivery note. Creating a position opens a selection dialog for the
 * note's order, passing the order-position IDs already on the note. If the dialog is confirmed, a
 * new delivery-note position is built from the chosen order position, taking article data from it
 * and quantity and unit from its calculation. Existing positions are loaded by joining each to its
 * order position, article, calculation and unit, filtered to this note's ID. Editing an existing
 * one opens a detail dialog with the list and the delete command.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class LieferscheinPositionListEditViewModel : PositionListEditViewModel<LieferscheinPosition>
    {
        public LieferscheinPositionListEditViewModel(Lieferschein item)
        {
            Lieferschein = item;
        }

        /// <summary>
        /// Here Lieferschein stays null until InitForTesting assigns it. ParentID, the SELECT and
        /// position creation all read Lieferschein.ID, so it must be set before any of them run.
        /// </summary>
        public LieferscheinPositionListEditViewModel() : this(null)
        {
        }

        public Lieferschein Lieferschein { get; private set; }

        protected override long? ParentID => Lieferschein.ID;

        public LieferscheinPosition CreatePositionFromAuftragPosition(
            AuftragPositionMengeUsed pos)
        {
            LieferscheinPosition item = new LieferscheinPosition();

            // This ID links the new row back to the order position. CreateNew collects these IDs
            // to tell the dialog which positions are already taken.
            item.AngebotAuftragPositionID = pos.ID;

            item.LieferscheinID = Lieferschein.ID;
            item.ArtikelID = pos.ArtikelID;
            item.ArtikelBezeichnung = pos.ArtikelBezeichnung;
            item.ArtikelTeilekennzeichnung = pos.ArtikelTeilekennzeichnung;
            item.ArtikelVersorgungsnumer = pos.ArtikelVersorgungsnumer;
            // The position number comes from the current Items, so it depends on the rows already
            // loaded.
            item.Position = Items.GetNextPositionNumber();

            item.Menge = pos.TakeFromMenge;
            // MengeMax is the calculated quantity, the upper bound for this position.
            item.MengeMax = pos.Kalkulation.Menge;

            item.MengeneinheitID = pos.Kalkulation.MengeneinheitID;
            item.MengeneinheitBezeichnung = pos.Kalkulation.MengeneinheitBezeichnung;

            // Taking the full calculated quantity marks the position fully delivered. Anything
            // else marks a partial one. Example: Kalkulation.Menge 10 and TakeFromMenge 10 give
            // Total, while TakeFromMenge 4 gives Teil.
            item.Typ = pos.Kalkulation.Menge == pos.TakeFromMenge
                ? LieferscheinPositionTyp.Total
                : LieferscheinPositionTyp.Teil;

            item.Fremdposition = pos.Fremdposition;
            return item;
        }

        public override void InitForTesting()
        {
            // Loads one existing delivery note and one order position from the database. Their IDs
            // fill the dummy item so the generated commands have real keys.
            Lieferschein = MySqlHandler.SelectSingleForCommandTesting<Lieferschein>();
            DummyItem.LieferscheinID = Lieferschein.ID;
            DummyItem.AngebotAuftragPositionID = MySqlHandler.SelectSingleForCommandTesting<AngebotAuftragPosition>().ID;
        }


        protected override ItemEditResultWithItemCollection<LieferscheinPosition> CreateNew()
        {
            var auswahl = new LieferscheinNeuePositionAuswahl(Lieferschein.AuftragID, Items.Select(i => i.AngebotAuftragPositionID));
            // ShowDialog returns a nullable bool. Only true builds a position; false or null
            // returns null.
            if (auswahl.ShowDialog() == true)
            {
                return CreatePositionFromAuftragPosition(auswahl.SelectedItem);
            }
            return null;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            SelectBuilder select = new SelectBuilder();
            select.Fields = new FieldCollection()
            {
                TableName.FromMappableObject<LieferscheinPosition>(),
                Field.FromMappableObject<CalculationWithTradeCalculation, LieferscheinPosition>("Menge", "MengeMax"),
                Field.FromMappableObject<AngebotAuftragPosition, LieferscheinPosition>("ArtikelID", "ArtikelID"),
                Field.FromMappableObject<Artikel, LieferscheinPosition>("Bezeichnung", "ArtikelBezeichnung"),
                Field.FromMappableObject<Mengeneinheit, LieferscheinPosition>("Bezeichnung", "MengeneinheitBezeichnung")
            };
            // Inner joins to the order position and article hide delivery-note rows whose order
            // position or article has no match. The left join keeps positions without a
            // calculation, and MengeMax then has no source value.
            select.From = new JoinBuilder()
            {
                Left = new JoinBuilder()
                {
                    Left = new JoinBuilder()
                    {
                        Left = TableName.FromMappableObject<LieferscheinPosition>(),
                        Join = Join.Inner,
                        Right = TableName.FromMappableObject<AngebotAuftragPosition>(),
                        On = FieldComparer.FromMappableObject<LieferscheinPosition, AngebotAuftragPosition>(
                            "AngebotAuftragPositionID", Operator.Equal, "ID")
                    },
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<Artikel>(),
                    On = FieldComparer.FromMappableObject<AngebotAuftragPosition, Artikel>("ArtikelID", Operator.Equal, "ID")
                },
                Join = Join.Left,
                Right = TableName.FromMappableObject<CalculationWithTradeCalculation>(),
                On = FieldComparer.FromMappableObject<AngebotAuftragPosition, CalculationWithTradeCalculation>("KalkulationID", Operator.Equal, "ID")
            };
            select.Where = FieldValueComparer.FromMappableObject<LieferscheinPosition>("LieferscheinID", Operator.Equal, Lieferschein.ID, true);

            // The unit join is added last and fills MengeneinheitBezeichnung from MengeneinheitID.
            // The builder it returns is the final query.
            return select.AddMengeneinheitSelectAndJoin<LieferscheinPosition>("MengeneinheitID", "MengeneinheitBezeichnung", true);
        }

        protected override ItemEditResult UpdateSelectedItem(ref LieferscheinPosition item)
        {
            // The dialog gets the whole list and the delete command along with the item. Its
            // detailed result is passed straight back to the base class.
            return new LieferscheinPositionBearbeiten(item, Items, DeleteCommand).ShowDialogDetailedResult();
        }
    }
}
