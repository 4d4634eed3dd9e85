using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// Lists the specialty areas assigned to one supplier. Adding and removing change only rows in
    /// the assignment table; the specialty areas themselves are never inserted or deleted here.
    /// </summary>
    internal class LieferantFachgebietZuordnungViewModel : ListEditViewModelBase<LieferantenFachgebiet, long>
    {
        public LieferantFachgebietZuordnungViewModel(long lieferantenID)
        {
            LieferantenID = lieferantenID;
        }
        public LieferantFachgebietZuordnungViewModel() : this(0)
        {
        }

        public long LieferantenID { get; private set; }

        protected override long? ParentID => LieferantenID;

        public override void InitForTesting()
        {
            LieferantenID = MySqlHandler.SelectSingleForCommandTesting<Lieferant>().ID;
            // The dummy takes a specialty area ID from an assignment that belongs to a supplier
            // other than the test supplier.
            DummyItem.ID = MySqlHandler.SqlExecuteScalar<long>(new SelectBuilder { Fields = Field.FromMappableObject<LieferantFachgebietZuordnung>(nameof(LieferantFachgebietZuordnung.IDFachgebiet), true), From = TableName.FromMappableObject<LieferantFachgebietZuordnung>(), Where = FieldValueComparer.FromMappableObject<LieferantFachgebietZuordnung>(nameof(LieferantFachgebietZuordnung.IDLieferant), Operator.NotEqual, LieferantenID, true) });
            DummyItem.Bezeichnung = "bez";
        }

        protected override ItemEditResultWithItemCollection<LieferantenFachgebiet> CreateNew()
        {
            var fachgebiete = new LieferantenFachgebietAuswahl(Items);
            // ShowDialog returns bool?, so both false and null count as cancel and nothing is
            // added.
            if (fachgebiete.ShowDialog() != true) return null;

            return fachgebiete.SelectedItem;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            // Only the specialty area table's columns are selected, so each joined row maps back
            // to a LieferantenFachgebiet.
            return new SelectBuilder
            {
                Fields = TableName.FromMappableObject<LieferantenFachgebiet>(),
                From = new JoinBuilder
                {
                    Left = TableName.FromMappableObject<LieferantenFachgebiet>(),
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<LieferantFachgebietZuordnung>(),
                    On = FieldComparer.FromMappableObject<LieferantenFachgebiet, LieferantFachgebietZuordnung>(nameof(MappableObjectID.ID), Operator.Equal, nameof(LieferantFachgebietZuordnung.IDFachgebiet))
                },
                Where = FieldValueComparer.FromMappableObject<LieferantFachgebietZuordnung>(nameof(LieferantFachgebietZuordnung.IDLieferant), Operator.Equal, LieferantenID, true)
            };
        }

        protected override DeleteBuilder GetDeleteCommand(LieferantenFachgebiet item)
        {
            // Both IDs are needed so that only this supplier's link to the area is removed.
            return new DeleteBuilder
            {
                TableName = TableName.FromMappableObject<LieferantFachgebietZuordnung>(),
                Where = new AndWhere
                {
                    FieldValueComparer.FromMappableObject<LieferantFachgebietZuordnung>(nameof(LieferantFachgebietZuordnung.IDLieferant), Operator.Equal, LieferantenID, true),
                    FieldValueComparer.FromMappableObject<LieferantFachgebietZuordnung>(nameof(LieferantFachgebietZuordnung.IDFachgebiet), Operator.Equal, item.ID, true),
                }
            };
        }

        protected override InsertIntoBuilder GetInsertIntoCommand(LieferantenFachgebiet item)
        {
            return new LieferantFachgebietZuordnung
            {
                IDFachgebiet = item.ID,
                IDLieferant = LieferantenID,
            }.ToInsertBuilder(true);
        }
    }
}
