/*
 * Shows a bill of materials as an article tree, prints it, and copies its summed quantities into
 * the positions of an offer or order. Loading runs LoadChildItems, which queries the link table
 * once for each node and builds the tree of Unterartikel with back-references to Oberartikel. The
 * tree is then flattened in one of two ways. For printing, the root's descendants are summed by
 * ID. For the transfer, the root and its descendants are summed into groups and matched against
 * the direct child positions of a chosen root position. Dialogs run through the dispatcher, and
 * database writes pair a Kalkulation row with each new position.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.Metro;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using static de.BrileTia.WELDELIO.WWS.PrintFormHelper;
using ConnectionHandler = de.BrileTia.Data.ConnectionHandler<MySqlConnector.MySqlConnection, MySqlConnector.MySqlCommand, MySqlConnector.MySqlDataReader, MySqlConnector.MySqlTransaction, MySqlConnector.MySqlConnectionStringBuilder>;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	/// <summary>
	/// Unsaved-change tracking is turned off, so the view never warns on close and only the offer
	/// or order positions are written to the database.
	/// </summary>
	internal class StuecklisteErstellenBearbeitenViewModel : ArtikelErstellenBearbeitenViewModelBase<LinkArtikel>
	{
		private RelayICommand<object> _PrintCommand;
		private ObservableCollection<LinkArtikel> _TreeViewItemsSorce;
		private ProgressRelayCommand _UebergebenAnAngebotAuftragPositionCommand;

		public override LinkArtikel Item
		{
			get
			{
				return base.Item;
			}
			set
			{
				base.Item = value;
				// The tree view binds to a collection, so each new Item is wrapped as the single
				// root of a fresh collection.
				TreeViewItemsSorce = new ObservableCollection<LinkArtikel>()
				{
					value
				};
			}
		}

		public ICommand PrintCommand
		{
			get
			{
				if (_PrintCommand == null)
				{
					// Printing is possible as soon as a tree exists. If GetPrintStreamInfo returns
					// null, the dialog ends without a preview.
					_PrintCommand = new RelayICommand<object>((p) => TreeViewItemsSorce != null, (p) =>
					{
						de.BrileTia.Metro.Dialogs.ProgressDialog.Show((dlg, d) =>
						{
							dlg.Title = AppEx.CurrentAppEx.FindString("working");
							string printFilename = AppEx.CurrentAppEx.FindString("billsOfMaterial") + " " + Item.TeilKennzeichnung;
							PrintStreamInfo printStreamInfo = GetPrintStreamInfo(PrintFormKey.Stueckliste, printFilename, d);
							if (printStreamInfo == null)
								return;

							PrintStueckliste massterStueckliste = new PrintStueckliste();
							massterStueckliste.UpdateWWSProperties(Item);
							massterStueckliste.IsMainItem = true;
							List<PrintStuecklisteArtikel> detailsStuecklistenArtikel = new List<PrintStuecklisteArtikel>();
							AddChildItemstoPrintItemList(detailsStuecklistenArtikel, Item);
							// Children are sorted by Bezeichnung before the master entry is
							// appended, so the master entry always ends up last in the detail
							// list.
							detailsStuecklistenArtikel = detailsStuecklistenArtikel.OrderBy((i) => i.Bezeichnung).ToList() ;
							detailsStuecklistenArtikel.Add(massterStueckliste);
							PrintFormHelper.ShowListPageDocumentPaginatorPeview<PrintStueckliste, PrintStuecklisteArtikel, de.BrileTia.Printing.Controls.XAMLListPage>(printStreamInfo, massterStueckliste,detailsStuecklistenArtikel, DateTime.Now, printFilename, PrintFormKey.Stueckliste);

						}, true);
					});
				}
				return _PrintCommand;
			}
		}

		public ObservableCollection<LinkArtikel> TreeViewItemsSorce
		{
			get
			{
				return _TreeViewItemsSorce;
			}
			set
			{
				_TreeViewItemsSorce = value;
				RaisePropertyChanged(nameof(TreeViewItemsSorce));
			}
		}

		public ICommand UebergebenAnAngebotAuftragPositionCommand
		{
			get
			{
				if (_UebergebenAnAngebotAuftragPositionCommand == null)
				{
					// A non-null command parameter picks an order, a null one picks an offer. The
					// selection dialogs are shown through the dispatcher because this body runs
					// inside the progress dialog.
					_UebergebenAnAngebotAuftragPositionCommand = new ProgressRelayCommand((p) => Item != null, (p, dlg, d) =>
					{
						//Angebot oder Auftrag
						IWhereBuilder whereAngebotOderAuftrag = null;
						MappableObjectID parentElement = null;
						if (!d.Invoke(() => SelectAngebotOderAuftrag(p != null, out whereAngebotOderAuftrag, out parentElement)))
							return;
						//Root Position
						var rootPosition = GetRootPosition(d, whereAngebotOderAuftrag, parentElement);
						if (rootPosition == null)
							return;

						dlg.Message = AppEx.AppFindString("searchingChildPositions");
						var angobotAuftragPositionen = GetChildItems(whereAngebotOderAuftrag, rootPosition);
						// The root position joins the search list so that the group entry for Item
						// itself finds it and gets its quantity updated instead of a duplicate.
						angobotAuftragPositionen.Add(rootPosition);

						var artikelGroup = GetItemsAsGroup();
						dlg.Max = artikelGroup.Count();
						dlg.Message = null;
						dlg.IsIndeterminate = false;

						foreach (var art in artikelGroup)
						{
							dlg.Increment();
							// Each article ID occurs only once in artikelGroup. The match is by
							// ArtikelID among the root and its direct children, including
							// positions created earlier in this loop.
							AngebotAuftragPosition position = angobotAuftragPositionen.FindItem((i) => i.ArtikelID == art.ID);

							if (position == null)
							{
								//Position mit Unterartikel hinzufügen
								//Die Positionsnummer entspricht der ersten freien Positionsnummer auf dieser Ebene

								position = new AngebotAuftragPosition();
								position.SetValuesFromAngebotOrAuftrag(parentElement);
								position.ChildOf = rootPosition.ID;
								position.ArtikelID = art.ID;
								position.Position = angobotAuftragPositionen.GetNextPositionNumber(rootPosition);
								// A null summed quantity falls back to 1.
								position.Kalkulation.Menge = art.Menge ?? 1;

								// The Kalkulation row is inserted first, and its returned value is
								// stored in KalkulationID before the position row is inserted in
								// the same transaction.
								ConnectionHandler.SqlUseTransaction((conntrans) =>
								{
									position.KalkulationID = conntrans.ExecuteNonQuery(position.Kalkulation.ToInsertBuilder());
									position.ID = conntrans.ExecuteNonQuery(position.ToInsertBuilder());
								});

								// Adding the new position keeps GetNextPositionNumber current, so
								// the next new position in the loop gets a different number.
								angobotAuftragPositionen.Add(position);
							}
							else
							{
								//Vorhandene Position updaten

								position.Kalkulation.Menge = art.Menge ?? 1;
								// Only the calculation row is rewritten; the existing position
								// keeps its number and parent.
								ConnectionHandler.SqlExecuteNonQuery(position.Kalkulation.ToUpdateBuilder());
							}
						}

					});
				}
				return _UebergebenAnAngebotAuftragPositionCommand;
			}
		}

		/// <summary>
		/// The getter always reports false, and the setter ignores the value and forces the base
		/// flag to false.
		/// </summary>
		public override sealed bool UnsavedChanges
		{
			get
			{
				return false;
			}
			set
			{
				base.UnsavedChanges = false;
			}
		}

		protected override bool WarnOnUnsavedChanges
		{
			get
			{
				return false;
			}
		}

		protected override void WhileLoad(LinkArtikel item)
		{
			// The root counts as one unit, so child quantities derived from their parents start
			// from a quantity of 1.
			item.Menge = 1;
			LoadChildItems(item);
		}

		/// <summary>
		/// Reads only the Position column of every position that matches the offer or order filter,
		/// at all levels, and returns the next free number computed from them.
		/// </summary>
		private static int FindEmptyParentPosition(IWhereBuilder where)
		{
			var parentPositionen = ConnectionHandler.SqlExecuteMapAll<List<ArtikelPositionBase>, ArtikelPositionBase>(new SelectBuilder()
			{
				Fields = Field.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.Position), true),
				From = TableName.FromMappableObject<AngebotAuftragPosition>(),
				Where = where
			});
			return parentPositionen.GetNextPositionNumber();
		}

		/// <summary>
		/// Walks the tree depth-first and merges repeated articles by ID into one print entry. A
		/// new entry starts at 0 and adds each occurrence's MengeBasedOnParentMenge. For example, a
		/// part used with 2 under one assembly and 3 under another prints as 5. A null amount
		/// leaves the sum unchanged. The root itself is not added.
		/// </summary>
		private void AddChildItemstoPrintItemList(List<PrintStuecklisteArtikel> targetList, LinkArtikel parent)
		{
			foreach (var item in parent.Unterartikel)
			{
				var printItem = targetList.FindItem((i) => i.ID == item.ID);
				if (printItem == null)
				{
					printItem = new PrintStuecklisteArtikel();
					printItem.UpdateWWSProperties(item);
					printItem.Menge = 0;
					targetList.Add(printItem);
				}
				if (printItem.Menge != null && item.MengeBasedOnParentMenge != null)
					printItem.Menge = printItem.Menge + item.MengeBasedOnParentMenge;

				// The recursion runs for every occurrence, so the children of a sub-assembly used
				// twice are counted once per path.
				AddChildItemstoPrintItemList(targetList, item);
			}
		}

		/// <summary>
		/// Returns only positions directly under the root (ChildOf equals its ID) within the chosen
		/// offer or order, with their calculation joined in; deeper levels are not read.
		/// </summary>
		private List<AngebotAuftragPosition> GetChildItems(IWhereBuilder where, AngebotAuftragPosition rootPosition)
		{

			var selK = new SelectBuilder()
			{
				Fields = Field.All,
				From = TableName.FromMappableObject<AngebotAuftragPosition>(),
				Where = new AndWhere()
				{
					where,
					FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof (AngebotAuftragPosition.ChildOf), Operator.Equal, rootPosition.ID, true)
				}
			};

			selK.AddKalkulationSelectAndJoin<AngebotAuftragPosition>("KalkulationID");

			return ConnectionHandler.SqlExecuteMapAll<List<AngebotAuftragPosition>, AngebotAuftragPosition>(selK);
		}

		/// <summary>
		/// Flattens the tree including Item itself into one entry per article ID. Quantities are
		/// summed as nullable values, so once any occurrence is null the sum stays null; for
		/// example, 2 plus null gives null.
		/// </summary>
		private List<LinkArtikel> GetItemsAsGroup()
		{
			List<LinkArtikel> ret = new List<LinkArtikel>();

			RecursiveItemsAction(Item, (i) =>
			{
				var retItem = ret.FindItem((a) => a.ID == i.ID);
				if (retItem == null)
				{
					retItem = new LinkArtikel()
					{
						ID = i.ID,
						Menge = i.MengeBasedOnParentMenge
					};
					ret.Add(retItem);
				}
				else
				{
					retItem.Menge = retItem.Menge + i.MengeBasedOnParentMenge;
				}
			});
			return ret;
		}

		/// <summary>
		/// Finds the positions of the chosen offer or order that carry Item's article. With
		/// several, the user picks one on the UI thread, and cancelling returns null, which stops
		/// the caller.
		/// </summary>
		private AngebotAuftragPosition GetRootPosition(Dispatcher dispatcher, IWhereBuilder where, MappableObjectID angebotOderauftrag)
		{
			var selRoot = new SelectBuilder()
			{
				Fields = Field.All,
				From = TableName.FromMappableObject<AngebotAuftragPosition>(),
				Where = new AndWhere()
				{
					where,
					FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof (AngebotAuftragPosition.ArtikelID), Operator.Equal, Item.ID, true)
				}
			};

			selRoot.AddKalkulationSelectAndJoin<AngebotAuftragPosition>("KalkulationID");

			List<AngebotAuftragPosition> parentPositions = ConnectionHandler.SqlExecuteMapAll<List<AngebotAuftragPosition>, AngebotAuftragPosition>(selRoot);

			if (parentPositions.Count > 1)
			{
				return dispatcher.Invoke(() =>
				{
					AngebotAuftragPositionAuswahl dlg = new AngebotAuftragPositionAuswahl(parentPositions, false);
					if (dlg.ShowDialog() != true)
						return null;
					return dlg.SelectedItem;

				});
			}

			// If no position exists, a new top-level position is created at the first free number
			// of the whole offer or order and stored together with its calculation.
			if (parentPositions.Count == 0)
			{

				AngebotAuftragPosition aap = new AngebotAuftragPosition();
				aap.Position = FindEmptyParentPosition(where);
				aap.ArtikelID = Item.ID;
				aap.SetValuesFromAngebotOrAuftrag(angebotOderauftrag);

				ConnectionHandler.SqlUseTransaction((conntrans) =>
				{
					aap.KalkulationID = conntrans.ExecuteNonQuery(aap.Kalkulation.ToInsertBuilder());
					aap.ID = conntrans.ExecuteNonQuery(aap.ToInsertBuilder());
				});

				return aap;
			}

			return parentPositions[0];
		}
		/// <summary>
		/// Loads the direct children of parent by joining articles to the link rows where parent is
		/// the Oberartikel. Each child's Menge comes from the link row, and the unit name is joined
		/// in. Each child gets its back-reference before recursing, which costs one query per node.
		/// </summary>
		private void LoadChildItems(LinkArtikel parent)
		{
			var undervonquery = new SelectBuilder();

			undervonquery.Fields = new FieldCollection()
			{
				TableName.FromMappableObject<LinkArtikel>(),
				Field.FromMappableObject<ArtikelLinks, LinkArtikel>(nameof(LinkArtikel.Menge), nameof(LinkArtikel.Menge))
			};
			undervonquery.From = new JoinBuilder()
			{
				Left = TableName.FromMappableObject<LinkArtikel>(),
				Join = Join.Inner,
				Right = TableName.FromMappableObject<ArtikelLinks>(),
				On = FieldComparer.FromMappableObject<LinkArtikel, ArtikelLinks>(nameof(LinkArtikel.ID), Operator.Equal, nameof(ArtikelLinks.Unterartikel))
			};
			undervonquery.Where = FieldValueComparer.FromMappableObject<ArtikelLinks>(nameof(ArtikelLinks.Oberartikel), Operator.Equal, parent.ID, true);

			undervonquery.AddMengeneinheitSelectAndJoin<Artikel>(nameof(Artikel.MengeneinheitID), nameof(Artikel.MengeneinheitBezeichnung), false);
			var undervon = ConnectionHandler.SqlExecuteMapAll<List<LinkArtikel>, LinkArtikel>(undervonquery);
			foreach (var curUV in undervon)
			{
				curUV.Oberartikel = parent;
				parent.Unterartikel.Add(curUV);
				LoadChildItems(curUV);
			}
		}

		/// <summary>
		/// Pre-order traversal: the action runs on a node before any of its descendants.
		/// </summary>
		private void RecursiveItemsAction(LinkArtikel art, Action<LinkArtikel> action)
		{
			action(art);

			foreach (var curart in art.Unterartikel)
				RecursiveItemsAction(curart, action);

		}

		/// <summary>
		/// Shows an order or an offer selection dialog. On confirmation it returns a filter on
		/// AuftragID or AngebotID and the chosen object. On cancel both outputs are null and the
		/// result is false.
		/// </summary>
		private bool SelectAngebotOderAuftrag(bool isAuftrag, out IWhereBuilder builder, out MappableObjectID item)
		{
			if (isAuftrag)
			{
				AuftragAuswahl dlg = new AuftragAuswahl();
				if (dlg.ShowDialog() == true)
				{
					builder = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AuftragID), Operator.Equal, dlg.SelectedItem.ID);
					item = dlg.SelectedItem;
					return true;
				}
			}
			else
			{
				AngebotAuswahl dlg = new AngebotAuswahl();
				if (dlg.ShowDialog() == true)
				{
					builder = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.AngebotID), Operator.Equal, dlg.SelectedItem.ID);
					item = dlg.SelectedItem;
					return true;
				}
			}

			builder = null;
			item = null;
			return false;
		}
	}
}
