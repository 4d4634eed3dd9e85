/*
 * Used-quantity list for order positions in the context of material provision. No extra SQL fields
 * are added.
 */
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class MaterialbeistellungAuftragPositionMengeUsedListViewModel : AuftragPositionMengeUsedListViewModel
	{
		public MaterialbeistellungAuftragPositionMengeUsedListViewModel(long auftragID, IEnumerable<long> existing) : base(auftragID, existing)
		{ }

		#region Designer/Fjuka-Constructors
		public MaterialbeistellungAuftragPositionMengeUsedListViewModel()
			: this(0, null)
		{ }
		#endregion

		override protected FieldCollection GetAdditonalFields()
		{
			// Returns null instead of a field collection, so this variant supplies no
			// used-quantity subquery.
			return null;
		}
	}
}
