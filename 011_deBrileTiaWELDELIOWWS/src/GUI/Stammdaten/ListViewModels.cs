/*
 * Provides list view models for four master data types: shipping methods, supplier specialties,
 * VAT rates and payment terms. Each edit model plugs into a shared base class through overrides.
 * CreateNew opens a dialog and returns null when it is not confirmed, and UpdateSelectedItem edits
 * the item passed by reference and reports whether the edit took effect. CreateDummyItem fills
 * placeholder values, and GetAddCreateNewEntryEntryItem builds an entry labelled with the
 * comboboxAddNewItem string. Permission checks decide whether that entry may be added and, for
 * shipping methods and supplier specialties, whether a confirmed edit is kept. A separate list
 * model leaves out supplier specialties that appear in a given blacklist.
 */
using de.BrileTia.Core;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources;
using static de.BrileTia.UI.AppEx;
using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
	// Dieses Modul enthält die ViewModel für die ListViews der verschiedenen Stammdaten
	// (Versandart, Lieferanten-Fachgebiet, MwSt-Satz, Zahlungsbedingung).
	#region "ListEditViewModel"

	/// <summary>
	/// ViewModel für die ListView in Versandarten erstellen, bearbeiten & löschen
	/// </summary>
	class VersandartListEditViewModel: ListEditViewModelBase<Versandart, long>
	{
		/// <summary>
		/// The expression is evaluated on each access, so a permission change takes effect the next
		/// time the base class asks.
		/// </summary>
		protected override bool CreateNewEntryItemAddIsAllowed => PermissionManager.Current.UserHasPermission(typeof(VersandartenBearbeiten), "editShippingSpecies");

		/// <summary>
		/// Set to true for both long-keyed types in this file; the string-keyed VAT and payment
		/// models keep the base default.
		/// </summary>
		protected override bool InsertUsesAutoIncrementKey => true;

		protected override Versandart CreateDummyItem()
		{
			// Starts from the base class dummy and only replaces the label with a fixed
			// placeholder text.
			var versandart = base.CreateDummyItem();
			versandart.Bezeichnung = "bezeichnung";
			return versandart;
		}

		protected override ItemEditResultWithItemCollection<Versandart> CreateNew()
		{
			var textEingabe = new TextEingabe(CurrentAppEx.FindString("createShippingSpecie"));

			// The entered text becomes the label as is; any result other than true returns null.
			if (textEingabe.ShowDialog() == true)
			{
				// The new item is converted implicitly to the result type the base class expects.
				return new Versandart { Bezeichnung = textEingabe.Text };
			}
			return null;
		}

		protected override Versandart GetAddCreateNewEntryEntryItem()
		{
			return new Versandart { Bezeichnung = CurrentAppEx.FindString("comboboxAddNewItem") };
		}

		protected override IOrderByBuilder GetDefaultOrderBy()
		{
			// By default, entries are ordered by their label.
			return OrderBy.FromMappableObject<Versandart>(nameof(Versandart.Bezeichnung));
		}

		protected override ItemEditResult UpdateSelectedItem(ref Versandart item)
		{
			var textEingabe = new TextEingabe(CurrentAppEx.FindString("editShippingSpecie")) { Text = item.Bezeichnung };
			var result = textEingabe.ShowDialog() == true;

			// The permission is checked only after the dialog is confirmed, so a user without it
			// can open the editor, but the item stays unchanged and false is returned.
			if (!result || !PermissionManager.Current.UserHasPermission(typeof(VersandartenBearbeiten), "editShippingSpecies"))
			{
				return false;
			}
			item.Bezeichnung = textEingabe.Text;

			// At this point result is always true, since both false cases have returned above.
			return result;
		}
	}

	/// <summary>
	/// ViewModel für die ListView in LieferantFachgebiete erstellen, bearbeiten & löschen
	/// </summary>
	class LieferantFachgebietListEditViewModel : ListEditViewModelBase<LieferantenFachgebiet, long>
	{
		/// <summary>
		/// No add-entry permission, add-entry item or default order is overridden here, so the base
		/// behaviour applies to those.
		/// </summary>
		protected override bool InsertUsesAutoIncrementKey => true;

		protected override LieferantenFachgebiet CreateDummyItem()
		{
			var fachgebiet = base.CreateDummyItem();
			fachgebiet.Bezeichnung = "bezeichnung";
			return fachgebiet;
		}

		protected override ItemEditResultWithItemCollection<LieferantenFachgebiet> CreateNew()
		{
			var textEingabe = new TextEingabe(CurrentAppEx.FindString("createSupplierSubjectArea"));

			if (textEingabe.ShowDialog() != true)
			{
				return null;
			}
			return new LieferantenFachgebiet { Bezeichnung = textEingabe.Text };
		}

		protected override ItemEditResult UpdateSelectedItem(ref LieferantenFachgebiet item)
		{
			var textEingabe = new TextEingabe(CurrentAppEx.FindString("editSupplierSubjectArea")) { Text = item.Bezeichnung };

			if (textEingabe.ShowDialog() != true)
			{
				return false;
			}
			// Without editSuppliersSpecialties on LieferantenFachgebieteBearbeiten, the confirmed
			// text is dropped and the item keeps its old label.
			if (!PermissionManager.Current.UserHasPermission(typeof(LieferantenFachgebieteBearbeiten), "editSuppliersSpecialties"))
			{
				return false;
			}
			item.Bezeichnung = textEingabe.Text;
			return true;
		}
	}

	/// <summary>
	/// ViewModel für die ListView in LieferantenFachgebiete
	/// </summary>
	class LieferantFachgebietListViewModel : ListViewModelBase<LieferantenFachgebiet, long>
	{
		/// <summary>
		/// Null when the parameterless constructor is used, in which case ItemPreAdd lets every
		/// item through.
		/// </summary>
		private readonly IEnumerable<LieferantenFachgebiet> blacklist;

		public LieferantFachgebietListViewModel() { }

		public LieferantFachgebietListViewModel(IEnumerable<LieferantenFachgebiet> blacklist)
		{
			this.blacklist = blacklist;
		}

		protected override bool ItemPreAdd(LieferantenFachgebiet item)
		{
			// Items are matched by ID, not by reference. For example, with a blacklist holding ID
			// 3, an incoming item with ID 3 is rejected and one with ID 4 is added.
			return blacklist == null || !blacklist.Contains(i => i.ID == item.ID);
		}
	}

	#endregion

	#region "ListEditViewModel"
	
	/// <summary>
	/// ViewModel für die ListView in MwStSatz erstellen, bearbeiten & löschen
	/// </summary>
	class MwStSatzListEditViewModel : ListEditViewModelBase<MwStSatz, string>
	{
		protected override bool CreateNewEntryItemAddIsAllowed => PermissionManager.Current.UserHasPermission(typeof(MwStSaetzeBearbeiten), "editVatRates");

		protected override MwStSatz CreateDummyItem()
		{
			var mwStSatz = base.CreateDummyItem();
			mwStSatz.Bezeichnung = "bezeichnung";
			mwStSatz.Kuerzel = "tm";
			mwStSatz.Satz = 19.00d;
			return mwStSatz;
		}

		protected override ItemEditResultWithItemCollection<MwStSatz> CreateNew()
		{
			var mwStSatzBearbeiten = new MwStSatzBearbeiten();

			if (mwStSatzBearbeiten.ShowDialog() != true)
			{
				return null;
			}
			// The created item comes entirely from the dialog's MwStSatz property.
			return mwStSatzBearbeiten.MwStSatz;
		}

		protected override MwStSatz GetAddCreateNewEntryEntryItem()
		{
			// Both fields carry resource texts, since the default order below sorts by Kuerzel.
			return new MwStSatz { Kuerzel = CurrentAppEx.FindString("newAllUpperCase"), Bezeichnung = CurrentAppEx.FindString("comboboxAddNewItem") };
		}

		protected override IOrderByBuilder GetDefaultOrderBy()
		{
			return OrderBy.FromMappableObject<MwStSatz>(nameof(MwStSatz.Kuerzel));
		}

		protected override ItemEditResult UpdateSelectedItem(ref MwStSatz item)
		{
			// The dialog receives the item by reference and edits it itself. No permission check
			// follows confirmation here, so the result is simply whether the dialog returned true.
			var mwStSatzBearbeiten = new MwStSatzBearbeiten(ref item);
			return mwStSatzBearbeiten.ShowDialog() == true;
		}
	}

	/// <summary>
	/// ViewModel für die ListView in ZahlungsBedingung erstellen, bearbeiten & löschen
	/// </summary>
	class ZahlungsbedingungListEditViewModel : ListEditViewModelBase<ZahlungsBedingung, string>
	{
		protected override bool CreateNewEntryItemAddIsAllowed => PermissionManager.Current.UserHasPermission(typeof(ZahlungsbedingungenBearbeiten),"editTermsOfPayment");
		//Zahlungsbedingungen erstellen nur für user mit permission
		protected override ZahlungsBedingung CreateDummyItem()
		{
			var zahlungsBedingung = base.CreateDummyItem();
			zahlungsBedingung.Bezeichnung = "bezeichnung";
			zahlungsBedingung.Kuerzel = "tz";
			return zahlungsBedingung;
		}

		protected override ItemEditResultWithItemCollection<ZahlungsBedingung> CreateNew()
		{
			var zahlungsBedingungErstellen = new ZahlungsbedingungErstellenBearbeiten();

			if (zahlungsBedingungErstellen.ShowDialog() != true)
			{
				return null;
			}
			// As with VAT rates, the new item comes entirely from the dialog's property.
			return zahlungsBedingungErstellen.ZahlungsBedingung;
		}

		protected override ZahlungsBedingung GetAddCreateNewEntryEntryItem()
		{
			return new ZahlungsBedingung { Kuerzel = CurrentAppEx.FindString("newAllUpperCase"), Bezeichnung = CurrentAppEx.FindString("comboboxAddNewItem") };
		}

		protected override IOrderByBuilder GetDefaultOrderBy()
		{
			// Payment terms are ordered by their short code, like VAT rates.
			return OrderBy.FromMappableObject<ZahlungsBedingung>(nameof(ZahlungsBedingung.Kuerzel));
		}

		protected override ItemEditResult UpdateSelectedItem(ref ZahlungsBedingung item)
		{
			// As with VAT rates, the dialog edits the referenced item directly, and only its
			// confirmation decides the result.
			var zahlungsBedingungErstellen = new ZahlungsbedingungErstellenBearbeiten(ref item);
			return zahlungsBedingungErstellen.ShowDialog() == true;
		}
	}
	#endregion
}
