/*
 * Manages text blocks (designation plus text), sorted by designation. Creating and editing go
 * through a shared designation/description dialog titled with the localized "text block" string.
 * An optional list of IDs given at construction becomes a negated IN condition added to the base
 * query, which leaves those text blocks out of the list.
 */
using de.BrileTia.Core;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using MahApps.Metro.IconPacks;
using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    internal class TextbausteinListEditViewModel : ListEditViewModelBase<Textbaustein, long>
    {

        public TextbausteinListEditViewModel()
        {

        }

        public TextbausteinListEditViewModel(IEnumerable<long> blacklist)
        {
            // Stored for GetBaseSelectCommand, which reads it every time the query is built.
            Blacklist = blacklist;
        }

        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        public IEnumerable<long> Blacklist { get; }

        protected override bool CreateNewEntryItemAddIsAllowed => de.BrileTia.WELDELIO.WWS.Permissions.PermissionManager.Current.UserHasPermission(typeof(TextbausteineBearbeiten), "editTextBlocks");
        protected override bool InsertUsesAutoIncrementKey => true;

        protected override Textbaustein CreateDummyItem()
        {
            var result = base.CreateDummyItem();
            result.Bezeichnung = "bezeichnung";
            result.Text = "text";
            return result;
        }


        protected override ItemEditResultWithItemCollection<Textbaustein> CreateNew()
        {
            return BezeichnungBeschreibungErstellenBearbeiten.Create<Textbaustein>(AppEx.CurrentAppEx.FindString("textBlock"));
            

        }

        protected override Data.SQL.Builder.SelectBuilder GetBaseSelectCommand()
        {
            var result = base.GetBaseSelectCommand();

            if(!Blacklist.IsEmpty())
            {
                // Example: IDs {3, 7} add the condition ID NOT IN (3, 7), combined by AND with the
                // query's existing where.
                result.GetWhereAsAnd().Add(InBuilder<long>.CreateFromMappableObject<Textbaustein>(nameof(Textbaustein.ID), Blacklist, isNot: true));
            }


            return result;
        }

        protected override IOrderByBuilder GetDefaultOrderBy()
        {
            return OrderBy.FromMappableObject<Textbaustein>(nameof(Textbaustein.Bezeichnung), SortDirection.Ascending, true);
        }

        protected override ItemEditResult UpdateSelectedItem(ref Textbaustein item)

        {

            return BezeichnungBeschreibungErstellenBearbeiten.Edit(AppEx.CurrentAppEx.FindString("textBlock"), item);

        }
    }
}
