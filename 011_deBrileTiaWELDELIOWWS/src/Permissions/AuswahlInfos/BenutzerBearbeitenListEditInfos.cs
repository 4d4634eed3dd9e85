/*
 * Configures the user administration list for the generic list-edit dialog. It wires a
 * UserListEditViewModel into the base class, names the columns shown, uses the user ID as the
 * selected value and supplies a filter element. Two extra buttons, change password and duplicate
 * user, bind their command and parameter to that view model, so they act on the row currently
 * selected in the list.
 */
using de.BrileTia.Metro.Dialogs;
using System;
using System.Collections.Generic;
using System.Windows.Data;
using MahApps.Metro.IconPacks;
using System.Windows.Controls;
using de.BrileTia.UI.Converter;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.Permissions.AuswahlInfos
{
    class BenutzerBearbeitenListEditInfos : ListBearbeitenInfos
    {
        public BenutzerBearbeitenListEditInfos() : base(new UserListEditViewModel())
        {
        }

        /// <summary>
        /// A new array and new buttons are built on every read of this property.
        /// </summary>
        public override IEnumerable<Button> AdditionnalControls => new[] { GetChangePasswordEditButton(),
                                                                          GetDuplicateUserButton()};
        private Button GetChangePasswordEditButton()
        {
            Button b = new Button();
            // The tooltip text is found by resource key through a resource reference, so it
            // follows resource changes at runtime.
            b.SetResourceReference(Button.ToolTipProperty, "changePassword");
            b.SetValue(Button.ContentProperty, new PackIconFontAwesome() { Kind = PackIconFontAwesomeKind.Key, Width = 8, Height = 8 });
            // The parameter tracks ViewModel.SelectedItem, and the command's can-execute check
            // also falls back to SelectedItem when the parameter is null.
            b.SetBinding(Button.CommandParameterProperty, new Binding(nameof(ViewModel.SelectedItem)) { Source = ViewModel });
            b.SetBinding(Button.CommandProperty, new Binding(nameof(UserListEditViewModel.ChangePasswordCommand)) { Source = ViewModel });
            return b;
        }
        /// <summary>
        /// Uses the same wiring as the password button, but with the copy icon and
        /// DuplicateUserCommand.
        /// </summary>
        private Button GetDuplicateUserButton()
        {
            Button b = new Button();
            b.SetResourceReference(Button.ToolTipProperty, "copy");
            b.SetValue(Button.ContentProperty, new PackIconFontAwesome() { Kind = PackIconFontAwesomeKind.Copy, Width = 8, Height = 8 });
            b.SetBinding(Button.CommandParameterProperty, new Binding(nameof(ViewModel.SelectedItem)) { Source = ViewModel });
            b.SetBinding(Button.CommandProperty, new Binding(nameof(UserListEditViewModel.DuplicateUserCommand)) { Source = ViewModel });
            return b;
        }


        /// <summary>
        /// The selected value of the list is the user's ID.
        /// </summary>
        public override string SelectedValuePath => nameof(Objects.Permissions.User.ID);

        /// <summary>
        /// Header texts come from AppFindString, and the three boolean columns show localized
        /// yes/no strings through BoolToStringConverter instead of True/False.
        /// </summary>
        public override IEnumerable<AuswahlBaseColumnInfo> GetColumns()
        {
            return new[] {new AuswahlBaseColumnInfo(AppEx.AppFindString("name"), nameof(Objects.Permissions.User.Anzeigename)),
                          new AuswahlBaseColumnInfo(AppEx.AppFindString("username"), nameof(Objects.Permissions.User.Benutzername)) ,
                          new AuswahlBaseColumnInfo(AppEx.AppFindString("isEnabled"), new Binding(nameof(Objects.Permissions.User.IsEnabled)) { Converter = new BoolToStringConverter() { FalseString = AppEx.AppFindString("no"), TrueString = AppEx.AppFindString("yes") } }),
                          new AuswahlBaseColumnInfo(AppEx.AppFindString("isSuperUser"), new Binding(nameof(Objects.Permissions.User.IsSuperuser)) { Converter = new BoolToStringConverter() { FalseString = AppEx.AppFindString("no"), TrueString = AppEx.AppFindString("yes") } }),
                          new AuswahlBaseColumnInfo(AppEx.AppFindString("isCEO"), new Binding(nameof(Objects.Permissions.User.IsCEO)) { Converter = new BoolToStringConverter() { FalseString = AppEx.AppFindString("no"), TrueString = AppEx.AppFindString("yes") } }),
                          new AuswahlBaseColumnInfo(AppEx.AppFindString("phone"), nameof(Objects.Permissions.User.Telefon)) ,
                          new AuswahlBaseColumnInfo(AppEx.AppFindString("eMail"), nameof(Objects.Permissions.User.EMail)) };
        }

        protected override UIElement GetNewFilterElement()
        {
            return new BenutzerBearbeitenFilter();
        }
    }
}
