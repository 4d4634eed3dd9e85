/*
 * Backs the user administration list. ListEditViewModelBase does the loading and editing, while
 * this class adds the create and edit dialogs, an enabled-state filter appended to the base WHERE
 * clause, and two commands. DuplicateUserCommand copies a user together with its rights and group
 * memberships in a background transaction, then adds the copy to Items on the UI thread. After an
 * update of the logged-in user, the current session's user object is refreshed.
 * UserRechtListEditViewModel ties a rights list to one user's ID.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    class UserListEditViewModel : ListEditViewModelBase<User, long>
    {
        private ICommand _ChangePasswordCommand;
        public ICommand ChangePasswordCommand
        {
            get
            {
                if (_ChangePasswordCommand == null)
                {
                    // The command can execute with an explicit user or, failing that, a selected
                    // item; the dialog gets the parameter first and SelectedItem otherwise.
                    _ChangePasswordCommand = new RelayICommand<User>((p) => p != null || this.SelectedItem != null,
                                                                     (p) =>
                                                                     {
                                                                         var dlg = new ChangePassword(p ?? this.SelectedItem);
                                                                         dlg.ShowDialog();
                                                                     });
                }
                return _ChangePasswordCommand;
            }
        }

        private RelayICommand<User> _DuplicateUserCommand;
        public ICommand DuplicateUserCommand
        {
            get
            {
                if (_DuplicateUserCommand == null)
                {
                    _DuplicateUserCommand = new RelayICommand<User>(
                        p => p != null || this.SelectedItem != null,
                        p =>
                        {
                            p = p ?? this.SelectedItem;
                            string username = TextEingabeDialog.Show(AppEx.AppFindString("username"), false);
                            // An empty or whitespace name, or the source user's own name, cancels
                            // before any database work.
                            if (string.IsNullOrWhiteSpace(username) || username == p.Benutzername) return;
                            // Database work runs off the UI thread, so Items and the error message
                            // box are reached through Dispatcher.Invoke.
                            Task.Run(() =>
                            {
                                try
                                {
                                    ConnectionHandler.SqlUseTransaction(ctpair =>
                                    {
                                        // The clone keeps all source fields; only both names
                                        // change, and the return value of the insert becomes the
                                        // copy's ID.
                                        var newUser = p.Clone<User>();
                                        newUser.Benutzername = username;
                                        newUser.Anzeigename = username;
                                        newUser.ID = ctpair.ExecuteNonQuery(newUser.ToInsertBuilder());
                                        // UserRecht rows are matched on ID equal to the source
                                        // user's ID; each is re-pointed to the new ID and inserted
                                        // in one batch.
                                        var urights = ctpair.ExecuteMapAll<List<UserRecht>, UserRecht>(new SelectBuilder
                                        {
                                            Fields = TableName.FromMappableObject<UserRecht>(),
                                            From = TableName.FromMappableObject<UserRecht>(),
                                            Where = FieldValueComparer.FromMappableObject<UserRecht>(nameof(UserRecht.ID), Operator.Equal, p.ID),
                                        });
                                        // Nothing is inserted when the source user has no rights.
                                        if (urights.Count > 0)
                                        {
                                            foreach (var r in urights)
                                            {
                                                r.ID = newUser.ID;
                                            }
                                            ctpair.ExecuteNonQuery(urights.ToInsertBuilder(true));
                                        }
                                        // Group memberships are copied the same way, matched and
                                        // rewritten through IDUser.
                                        var mts = ctpair.ExecuteMapAll<List<MitarbeiterInGruppe>, MitarbeiterInGruppe>(new SelectBuilder
                                        {
                                            Fields = TableName.FromMappableObject<MitarbeiterInGruppe>(),
                                            From = TableName.FromMappableObject<MitarbeiterInGruppe>(),
                                            Where = FieldValueComparer.FromMappableObject<MitarbeiterInGruppe>(nameof(MitarbeiterInGruppe.IDUser), Operator.Equal, p.ID),
                                        });
                                        if (mts.Count > 0)
                                        {
                                            foreach (var m in mts)
                                            {
                                                m.IDUser = newUser.ID;
                                            }
                                            ctpair.ExecuteNonQuery(mts.ToInsertBuilder(true));
                                        }
                                        // For example, duplicating a user with three rights and
                                        // two groups inserts one user row, then three and two
                                        // copied rows, before the copy appears in the list.
                                        App.Current.Dispatcher.Invoke(() => Items.Add(newUser));
                                    });
                                }
                                catch (Exception ex) { App.Current.Dispatcher.Invoke(() => ex.ShowAsErrorMessageBox()); }
                            });
                        });
                }
                return _DuplicateUserCommand;
            }
        }
        /// <summary>
        /// Defaults to true, so only enabled users load; null shows all users.
        /// </summary>
        private bool? _IsEnabledFilter = true;
        public bool? IsEnabledFilter
        {
            get { return _IsEnabledFilter; }
            set
            {
                _IsEnabledFilter = value;
                RaisePropertyChanged();
                // Setting Items to null drops the list loaded under the previous filter value.
                Items = null;
            }
        }
        protected override bool InsertUsesAutoIncrementKey => true;

        protected override User CreateDummyItem()
        {
            var item = base.CreateDummyItem();
            // Sets placeholder names on the dummy item created by the base class.
            item.Benutzername = "username";
            item.Anzeigename = "anzeigename";
            return item;
        }

        protected override ItemEditResultWithItemCollection<User> CreateNew()
        {
            var dlg = new UserErstellenBearbeiten();
            // ShowDialog returns a nullable bool, and anything but true, including cancel, yields
            // null.
            return dlg.ShowDialog() == true ? (ItemEditResultWithItemCollection<User>)dlg.User : null;
        }

        /// <summary>
        /// Base conditions are kept inside the AndWhere; the IsEnabled condition is added only when
        /// the filter is not null.
        /// </summary>
        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            var retval = new AndWhere(base.GetAdditionalSelectWhere());
            if (this.IsEnabledFilter.HasValue)
            {
                retval.Add(FieldValueComparer.FromMappableObject<User>(nameof(User.IsEnabled), Operator.Equal, IsEnabledFilter));
            }
            return retval;
        }

        protected override void PostUpdate(User oldItem, User newItem, ProgressDialog progress, Dispatcher dispatcher)
        {
            base.PostUpdate(oldItem, newItem, progress, dispatcher);
            // Edits to the logged-in user are copied into PermissionManager's current user so the
            // running session sees them.
            if (newItem.ID == PermissionManager.Current.CurrentUser.ID)
            {
                PermissionManager.Current.CurrentUser.Map(newItem.GetValues(false));
            }
        }

        protected override ItemEditResult UpdateSelectedItem(ref User item)
        {
            var dlg = new UserErstellenBearbeiten(item);
            // The bool dialog result is converted implicitly to ItemEditResult.
            return dlg.ShowDialog() == true;
        }
    }

    class UserRechtListEditViewModel : RechteListEditViewModel<UserRecht>
    {
        /// <summary>
        /// Rights are keyed by the user's ID; the parameterless form uses a new, empty User.
        /// </summary>
        public UserRechtListEditViewModel(User user) : base(user.ID)
        { }
        public UserRechtListEditViewModel() : this(new Objects.Permissions.User()) { }
    }
}
