using System.Linq;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.WELDELIO.WWS.Resources;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// The rights rows of one user or group (ID); new rights are picked in the permission
    /// selection, leaving out those already granted.
    /// </summary>
    class RechteListEditViewModel<T> : ListEditViewModelBase<T, ulong> where T : MappableWWSObject, IAnzeigeRecht, new()
    {
        private readonly long id;

        public RechteListEditViewModel(long id)
        {
            this.id = id;
        }

        protected override bool SelectItemsAfterInsert => false;

        protected override ItemEditResultWithItemCollection<T> CreateNew()
        {
            var dlg = new SelectPermission(Items?.Select(r => r.Permission));
            if (dlg.ShowDialog() != true)
                return null;
            return new ItemEditResultWithItemCollection<T>(dlg.SelectedItems.Select(p => new T
            {
                ID = id,
                Permission = p.GeneratedKeyID,
                AnzeigeName = p.ResolvedResourceString
            }));
        }

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            return new AndWhere(base.GetAdditionalSelectWhere(), FieldValueComparer.FromMappableObject<T>(nameof(IAnzeigeRecht.ID), Operator.Equal, id));
        }

        /// <summary>
        /// The display name comes from the declared permissions; rights of permissions no longer
        /// declared show their number.
        /// </summary>
        protected override bool ItemPreAdd(T item)
        {
            item.AnzeigeName = PermissionManager.AllPermissions.TryGetValue(item.Permission, out var info) ? info.ResolvedResourceString : item.Permission.ToString();
            return base.ItemPreAdd(item);
        }
    }
}
