/*
 * Previews one Auftrag record, extending the generic preview query for its id so the customer's
 * name is loaded too, via an inner join of Kunde on the order's KundeID.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources.Controls;

namespace de.BrileTia.WELDELIO.WWS.GUI.Controls
{
    /// <summary>
    /// Interaktionslogik für AuftragPreviewElement.xaml
    /// </summary>
    internal partial class AuftragPreviewElement : DBPreviewElement
    {
        public AuftragPreviewElement() : base(new VModel())
        {
            InitializeComponent();
        }

        class VModel : DBPreviewDataContext<Auftrag>
        {
            protected override SelectBuilder GetSelectCommand(long id)
            {
                var builder = base.GetSelectCommand(id);

                // Keeps the base fields and appends Kunde's Name column, mapped to the field
                // behind Auftrag.KundeName.
                builder.Fields = new FieldCollection()
                {
                    builder.Fields,
                    Field.FromMappableObject<Kunde>("Name", MappableObject.GetFieldByPropertyName<Auftrag>(nameof(Auftrag.KundeName), false), true),
                };

                // Because this is an inner join, an order whose KundeID matches no Kunde.ID
                // returns no row.
                builder.From = JoinBuilder.FromMappableObject<Kunde>(Join.Inner, builder.From, 
                    FieldComparer.FromMappableObject<Auftrag, Kunde>(nameof(Auftrag.KundeID), Operator.Equal, "ID")
                );

                return builder;
            }

        }

    }
}
