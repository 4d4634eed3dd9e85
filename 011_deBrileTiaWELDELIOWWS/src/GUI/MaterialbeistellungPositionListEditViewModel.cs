/*
 * Loads, creates and edits the positions of one material provision. A base list class drives the
 * list, and this class supplies four pieces: the parent ID, a select command limited to the
 * provision, a create step that lets the user pick a position of the provision's order, and an
 * edit step that opens a separate dialog. A new position copies its article, amount, maximum
 * amount and unit from the chosen order position and its calculation. The select command loads
 * those fields back from the same sources, so saved and freshly created items show the same
 * values.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using System.Linq;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class MaterialbeistellungPositionListEditViewModel : PositionListEditViewModel<MaterialbeistellungPosition>
    {
        public MaterialbeistellungPositionListEditViewModel(Materialbeistellung bereitstellung)
        {
            Bereitstellung = bereitstellung;
        }

        /// <summary>
        /// Without an argument, the view model works on a newly constructed provision. ParentID and
        /// the Where filter then use whatever ID that object carries.
        /// </summary>
        public MaterialbeistellungPositionListEditViewModel()
            : this(new Materialbeistellung()) 
        { }

        public Materialbeistellung Bereitstellung { get; }

        /// <summary>
        /// Read on every access, so it follows the provision's current ID rather than the one it
        /// had at construction.
        /// </summary>
        protected override long? ParentID => Bereitstellung.ID;

        /// <summary>
        /// Fills the provision and the DummyItem each with one record that MySqlHandler selects for
        /// command testing, through UpdateWWSProperties.
        /// </summary>
        public override void InitForTesting()
        {
            Bereitstellung.UpdateWWSProperties(MySqlHandler.SelectSingleForCommandTesting<Materialbeistellung>());
            DummyItem.UpdateWWSProperties(MySqlHandler.SelectSingleForCommandTesting<MaterialbeistellungPosition>());
        }

        protected override ItemEditResultWithItemCollection<MaterialbeistellungPosition> CreateNew()
        {
            // Collects the order position IDs already used by the list's items. The selection
            // dialog receives them together with the provision's order ID.
            var verfuegbareAPositionen = Items.Select(i => i.AngebotAuftragPositionID).ToList();

            var auswahl = new MaterialbeistellungNeuePositionAuswahl(Bereitstellung.AuftragID, verfuegbareAPositionen);
            AuftragPositionMengeUsed result;
            // A cancelled or closed dialog (false or null) returns null to the base class, and no
            // position is built.
            if (auswahl.ShowDialog() != true)
            {
                return null;
            }
            else
            {
                result = auswahl.SelectedItem;
            }

            // Menge takes the amount chosen in the dialog, while MengeMax and the unit come from
            // the order position's calculation. For example, a calculation amount of 10 and
            // TakeFromMenge of 4 give Menge 4 and MengeMax 10. Position is the next number that
            // Items hands out.
            var newItem = new MaterialbeistellungPosition
            {
                AngebotAuftragPositionID = result.ID,
                MaterialbeistellungID = Bereitstellung.ID,

                ArtikelID = result.ArtikelID,
                ArtikelBezeichnung = result.ArtikelBezeichnung,
                Position = Items.GetNextPositionNumber(),
                Menge = result.TakeFromMenge,
                MengeMax = result.Kalkulation.Menge,
                MengeneinheitID = result.Kalkulation.MengeneinheitID,
                MengeneinheitBezeichnung = result.Kalkulation.MengeneinheitBezeichnung,
            };

            return newItem;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            var command = new SelectBuilder();
            command.Fields = new FieldCollection
            {
                TableName.FromMappableObject<MaterialbeistellungPosition>()
            };
            // The order position is inner-joined, so a position without one does not appear; its
            // supplier is left-joined, so a position whose order position has none is listed too.
            command.From = new JoinBuilder
            {
                Left = new JoinBuilder
                {
                    Left = TableName.FromMappableObject<MaterialbeistellungPosition>(),
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<AngebotAuftragPosition>(),
                    On = FieldComparer.FromMappableObject<MaterialbeistellungPosition, AngebotAuftragPosition>(nameof(MaterialbeistellungPosition.AngebotAuftragPositionID), Operator.Equal, nameof(AngebotAuftragPosition.ID))
                },
                Join = Join.Left,
                Right = TableName.FromMappableObject<Lieferant>(),
                On = FieldComparer.FromMappableObject<Lieferant, AngebotAuftragPosition>(nameof(Lieferant.ID), Operator.Equal, nameof(AngebotAuftragPosition.Lieferant))
            };
            // Adds the tool and article columns with their joins through shared helpers, keyed by
            // the position's WerkzeugID and ArtikelID.
            command.AddWerkzeugSelectAndJoin<MaterialbeistellungPosition>(nameof(MaterialbeistellungPosition.WerkzeugID), nameof(MaterialbeistellungPosition.Werkzeugname), true);
            command.AddArtikelSelectAndJoin<MaterialbeistellungPosition, AngebotAuftragPosition>(nameof(MaterialbeistellungPosition.ArtikelID));
            // MengeMax and the unit name are loaded as CreateNew fills them: the amount of the order
            // position's calculation and the name of the position's own unit.
            command.AddSelectAndJoin<AngebotAuftragPosition, CalculationWithTradeCalculation>(true, nameof(AngebotAuftragPosition.KalkulationID), nameof(CalculationWithTradeCalculation.ID),
                Field.FromMappableObject<CalculationWithTradeCalculation, MaterialbeistellungPosition>(nameof(Calculation.Menge), nameof(MaterialbeistellungPosition.MengeMax)));
            // The unit name is joined through the position's own MengeneinheitID, not through the
            // order position's unit.
            command.AddMengeneinheitSelectAndJoin<MaterialbeistellungPosition>(nameof(MaterialbeistellungPosition.MengeneinheitID), nameof(MaterialbeistellungPosition.MengeneinheitBezeichnung), false);
            // Only the positions of this provision are loaded.
            command.Where = FieldValueComparer.FromMappableObject<MaterialbeistellungPosition>(nameof(MaterialbeistellungPosition.MaterialbeistellungID), Operator.Equal, Bereitstellung.ID);

            return command;
        }

        protected override ItemEditResult UpdateSelectedItem(ref MaterialbeistellungPosition item)
        {
                // The edit dialog receives the item, the whole item list and the delete command,
                // and its detailed result is returned unchanged to the base class.
                return new MaterialbeistellungPositionBearbeiten(item, Items, DeleteCommand).ShowDialogDetailedResult();
        }
    }
}
