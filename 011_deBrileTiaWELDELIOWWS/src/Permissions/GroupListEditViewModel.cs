using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// Groups in three forms: all groups (edit groups), all groups but the excluded ones
    /// (selection), or the groups of one user, where adding and removing change his memberships.
    /// </summary>
    class GroupListEditViewModel : ListEditViewModelBase<Group, long>
    {
        private readonly User user;
        private readonly List<long> blacklist;

        public GroupListEditViewModel()
        { }

        public GroupListEditViewModel(IEnumerable<long> blacklist)
        {
            // The list is a copy of the passed sequence. A null blacklist stays null and excludes
            // nothing.
            this.blacklist = blacklist?.ToList();
        }

        public GroupListEditViewModel(User user)
        {
            this.user = user;
        }

        /// <summary>
        /// For a user, a new row is a membership keyed by both IDs, so no auto-increment key is
        /// taken from the insert.
        /// </summary>
        protected override bool InsertUsesAutoIncrementKey => user == null;

        protected override ItemEditResultWithItemCollection<Group> CreateNew()
        {
            if (user != null)
            {
                // Items may still be null before the first load, so the dialog gets an empty
                // sequence then.
                var dlgAuswahl = new GroupAuswahl(Items ?? Enumerable.Empty<Group>());
                // A cancelled dialog yields null.
                return dlgAuswahl.ShowDialog() == true ? (ItemEditResultWithItemCollection<Group>)dlgAuswahl.Group : null;
            }
            var dlg = new GroupErstellenBearbeiten();
            return dlg.ShowDialog() == true ? (ItemEditResultWithItemCollection<Group>)dlg.Group : null;
        }

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            var retval = new AndWhere(base.GetAdditionalSelectWhere());
            if (user != null)
            {
                var groupIDs = ConnectionHandler.SqlExecuteMapAll<MitarbeiterInGruppe>(new SelectBuilder
                {
                    Fields = Field.All,
                    From = TableName.FromMappableObject<MitarbeiterInGruppe>(),
                    Where = FieldValueComparer.FromMappableObject<MitarbeiterInGruppe>(nameof(MitarbeiterInGruppe.IDUser), Operator.Equal, user.ID)
                }).Select(m => m.IDGroup);
                // Only the user's groups are listed, found through his membership rows.
                retval.Add(InBuilder<long>.CreateFromMappableObject<Group>(nameof(Group.ID), groupIDs));
            }
            else if (blacklist != null && blacklist.Count > 0)
            {
                // NOT IN the excluded IDs; an empty list adds no condition.
                retval.Add(InBuilder<long>.CreateFromMappableObject<Group>(nameof(Group.ID), blacklist, isNot: true));
            }
            return retval;
        }

        /// <summary>
        /// For a user the membership is removed, not the group.
        /// </summary>
        protected override DeleteBuilder GetDeleteCommand(Group item)
        {
            return user != null ? Membership(item).ToDeleteBuilder() : base.GetDeleteCommand(item);
        }

        protected override InsertIntoBuilder GetInsertIntoCommand(Group item)
        {
            return user != null ? Membership(item).ToInsertBuilder(true) : base.GetInsertIntoCommand(item);
        }

        /// <summary>
        /// A deleted group takes its memberships and rights with it.
        /// </summary>
        protected override void PreDelete(Group item, ProgressDialog progress, Dispatcher dispatcher)
        {
            // In user mode only the membership row goes, so nothing else is deleted.
            base.PreDelete(item, progress, dispatcher);
            if (user != null)
                return;
            // The memberships and rights of the group are removed together with the group.
            ConnectionHandler.SqlExecuteNonQuery(new DeleteBuilder
            {
                TableName = TableName.FromMappableObject<MitarbeiterInGruppe>(),
                Where = FieldValueComparer.FromMappableObject<MitarbeiterInGruppe>(nameof(MitarbeiterInGruppe.IDGroup), Operator.Equal, item.ID)
            });
            ConnectionHandler.SqlExecuteNonQuery(new DeleteBuilder
            {
                TableName = TableName.FromMappableObject<GroupRecht>(),
                Where = FieldValueComparer.FromMappableObject<GroupRecht>(nameof(GroupRecht.ID), Operator.Equal, item.ID)
            });
        }

        protected override ItemEditResult UpdateSelectedItem(ref Group item)
        {
            // A user's group list does not edit groups; false leaves the item unchanged.
            if (user != null)
                return false;
            var dlg = new GroupErstellenBearbeiten(item);
            return dlg.ShowDialog() == true;
        }

        /// <summary>
        /// Called only when a user is set; it builds the membership row of that user and the group.
        /// </summary>
        private MitarbeiterInGruppe Membership(Group group) => new MitarbeiterInGruppe { IDGroup = group.ID, IDUser = user.ID };
    }

    /// <summary>
    /// One group in the create/edit dialog; the rights are loaded for a stored group only.
    /// </summary>
    class GroupErstellenBearbeitenViewModel : Core.UI.NotifyBase
    {
        private GroupRechtListEditViewModel _GroupRechte;

        public GroupErstellenBearbeitenViewModel(Group group)
        {
            Group = group ?? new Group();
        }

        public Group Group { get; }
        /// <summary>
        /// ID 0 marks a group that is not stored yet.
        /// </summary>
        public bool IsCreate => Group.ID == 0;

        public GroupRechtListEditViewModel GroupRechte
        {
            get
            {
                // Built on first access and only for a stored group; for a new group this stays
                // null.
                if (_GroupRechte == null && !IsCreate)
                    _GroupRechte = new GroupRechtListEditViewModel(Group);
                return _GroupRechte;
            }
        }
    }

    class GroupRechtListEditViewModel : RechteListEditViewModel<GroupRecht>
    {
        public GroupRechtListEditViewModel(Group group) : base(group.ID)
        { }
        public GroupRechtListEditViewModel() : this(new Group()) { }
    }
}
