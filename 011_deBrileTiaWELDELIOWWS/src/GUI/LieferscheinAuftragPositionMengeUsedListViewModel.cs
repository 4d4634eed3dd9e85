/*
 * Handles used quantities of order positions in the context of delivery notes. The used quantity
 * of each position is computed in SQL as a subquery over delivery note positions.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class LieferscheinAuftragPositionMengeUsedListViewModel: AuftragPositionMengeUsedListViewModel
	{
		public LieferscheinAuftragPositionMengeUsedListViewModel(long auftragID, IEnumerable<long> existing) : base(auftragID, existing)
		{ }

		#region Designer/Fjuka-Constructors
		public LieferscheinAuftragPositionMengeUsedListViewModel()
			: this(0, null)
		{ }
		#endregion

		/// <summary>
		/// Adds a subquery column aliased as MengeBenutzt. It sums LieferscheinPosition.Menge over
		/// rows whose AngebotAuftragPositionID matches the order position's ID, so two delivery
		/// note rows of 3 and 4 give 7.
		/// </summary>
		override protected FieldCollection GetAdditonalFields()
		{
			var fields = new FieldCollection();
			fields.Add(new SubqueryField()
			{
				Select = new SelectBuilder()
				{
					Fields = Sum.FromMappableObject<LieferscheinPosition>(nameof(LieferscheinPosition.Menge)),
					From = TableName.FromMappableObject<LieferscheinPosition>(),
					Where = FieldComparer.FromMappableObject<LieferscheinPosition, AngebotAuftragPosition>(nameof(LieferscheinPosition.AngebotAuftragPositionID), Operator.Equal, nameof(AngebotAuftragPosition.ID))
				},
				Alias = MappableObject.GetFieldByPropertyName<AuftragPositionMengeUsed>(nameof(AuftragPositionMengeUsed.MengeBenutzt))
			});

			return fields;
		}
	}
}
