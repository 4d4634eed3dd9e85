/*
 * Manages the list of text blocks linked to one parent record of type T. Each link is stored as a
 * TTextBausteinInBase row that holds the block's ID, the parent's ID as ForeignKey and an optional
 * text override. Loading joins the Textbaustein table with the link table and maps the columns
 * onto TextbausteinInItem, so each item carries both the original and the overridden text. Insert,
 * update and delete never use the item directly. Each builds a fresh link object from the item and
 * the current Parent, so ForeignKey always comes from Parent.ID at the time of the call.
 */
using System;
using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.UI;
using MahApps.Metro.Controls;
using Objects = de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    /// <summary>
    /// implementiert in wesentlichen Teilen <see cref="ListEditViewModelBase{TType, TIdentity}"/> für Textbausteine.
    /// Eine beliebige Anzahl von Textbausteinen können miteinander kombiniert werden. ($"Textbausteinliste A", 1, 1 , 1) => TextbausteinInBase TextbausteinA (ForeignKey "Textbausteinliste A" TextbausteinID 1) , TextbausteinB (ForeignKey "Textbausteinliste A" ...),
    /// </summary>
    class TextbausteinInListEditViewModel<T, TTextBausteinInBase>
        : ListEditViewModelBase<TextbausteinInItem, string>
        where T : Objects.MappableObjectID, new()
        where TTextBausteinInBase : Objects.TextbausteinInBase, new()
    {

        #region Public Constructors

        /// <summary>
        /// Provide <see cref="TextbausteinInItem.ForeignKey"/>
        /// </summary>
        public TextbausteinInListEditViewModel(T parent)
        {
            this.Parent = parent;
        }

        /// <summary>
        /// Without an explicit parent a new T is created, so ParentID is whatever a freshly
        /// constructed T reports as its ID.
        /// </summary>
        public TextbausteinInListEditViewModel() : this(new T())
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public T Parent { get; private set; }

        protected override long? ParentID => Parent.ID;

        #endregion Public Properties

        #region Protected Methods

        protected override ItemEditResultWithItemCollection<TextbausteinInItem> CreateNew()
        {
            // The selection dialog receives the IDs of the blocks already in the list.
            var selection = new TextbausteinAuswahl(this.Items.Select(i => i.TextbausteinID));
            var showDialogResult = selection.ShowDialog();
            // A false or null dialog result returns null and adds nothing.
            if (!(showDialogResult ?? false)) return null;
            var textbaustein = selection.SelectedItem;
            // A new item starts without an override. Only the name, original text and block ID are
            // copied, so its ActualText equals the block's text.
            TextbausteinInItem newItem = new TextbausteinInItem()
            {
                Bezeichnung = textbaustein.Bezeichnung,
                OriginalText = textbaustein.Text,
                TextbausteinID = textbaustein.ID,
            };
            return newItem;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            return new SelectBuilder()
            {
                //Build up from TextbausteinInItem <= Textbaustein + [Item TTextBausteinInBase].
                Fields = new FieldCollection
                {
                    Field.FromMappableObject<Objects.Textbaustein, TextbausteinInItem>(nameof(Objects.Textbaustein.ID), nameof(TextbausteinInItem.TextbausteinID)),
                    Field.FromMappableObject<Objects.Textbaustein, TextbausteinInItem>(nameof(Objects.Textbaustein.Bezeichnung), nameof(TextbausteinInItem.Bezeichnung)),
                    Field.FromMappableObject<Objects.Textbaustein, TextbausteinInItem>(nameof(Objects.Textbaustein.Text), nameof(TextbausteinInItem.OriginalText)),
                    Field.FromMappableObject<TTextBausteinInBase, TextbausteinInItem>(nameof(Objects.TextbausteinInBase.TextOverride), nameof(TextbausteinInItem.OverriddenText)),
                },
                From = new JoinBuilder()
                {
                    Left = TableName.FromMappableObject<Objects.Textbaustein>(),
                    Join = Join.Inner,
                    Right = TableName.FromMappableObject<TTextBausteinInBase>(),
                    On = FieldComparer.FromMappableObject<Objects.Textbaustein, TTextBausteinInBase>(nameof(Objects.Textbaustein.ID), Operator.Equal, nameof(Objects.TextbausteinInBase.TextbausteinID)),
                },
                Where = FieldValueComparer.FromMappableObject<TTextBausteinInBase>(nameof(Objects.TextbausteinInBase.ForeignKey), Operator.Equal, this.Parent.ID),
            };
        }

        protected override DeleteBuilder GetDeleteCommand(TextbausteinInItem item)
        {
            // The delete builder comes from a link object rebuilt from the item's block ID, the
            // parent's ID and the override text.
            var textBausteinIn = GetTextBausteinInFromItem(item);
            return textBausteinIn.ToDeleteBuilder();
        }

        protected override InsertIntoBuilder GetInsertIntoCommand(TextbausteinInItem item)
        {

            return GetTextBausteinInFromItem(item).ToInsertBuilder(true);
        }

        protected override UpdateBuilder GetUpdateCommand(TextbausteinInItem item)
        {
            return GetTextBausteinInFromItem(item).ToUpdateBuilder();
        }

        protected override ItemEditResult UpdateSelectedItem(ref TextbausteinInItem item)
        {
            // Without an override the editor would open on an empty text, so the original text is
            // copied in first. After this the item counts as overridden whenever the original has
            // non-whitespace text, even if the user changes nothing.
            if (!item.IsTextOverridden)
            {
                item.OverriddenText = item.OriginalText;
            }
            // The dialog title is looked up as the resource string "textBlock".
            return BezeichnungBeschreibungErstellenBearbeiten.Edit(AppEx.CurrentAppEx.FindString("textBlock"), item);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Builds the link row from the item, copying the override unchanged even when it is null
        /// or blank.
        /// </summary>
        private TTextBausteinInBase GetTextBausteinInFromItem(TextbausteinInItem item)
        {
            return new TTextBausteinInBase
            {
                TextbausteinID = item.TextbausteinID,
                ForeignKey = this.Parent.ID,
                TextOverride = item.OverriddenText,
            };
        }

        #endregion Private Methods

    }
}
