/*
 * Supports lists of records that report position counts. One method appends three localized
 * columns for the counts. The other adds two subqueries to a select, which count a record's
 * positions without and with a ChildOf value. Both rely on the property names of
 * IHavePositionCountInfo.
 */
using System.Collections.Generic;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Metro.Dialogs;

namespace de.BrileTia.WELDELIO.WWS.Objects {
    public static class IHavePositionCountInfoExtensions {
        public static IEnumerable<AuswahlBaseColumnInfo> AddPositionCountColumns(this IEnumerable<AuswahlBaseColumnInfo> src)
        {
            // A writable collection gets the columns appended in place, so the caller's collection
            // changes too. Anything else, such as an array, whose IsReadOnly is true, is first
            // copied into a new List.
            var columns = src as ICollection<AuswahlBaseColumnInfo>;

            if (columns is null || columns.IsReadOnly)
                columns = new List<AuswahlBaseColumnInfo>(src);

            // The headers come from the string resources under these keys, and each column binds
            // to the named property.
            columns.Add(new AuswahlBaseColumnInfo(UI.AppEx.CurrentAppEx.FindString("positionCountTotal"), nameof(IHavePositionCountInfo.PositionCountTotal)));
            columns.Add(new AuswahlBaseColumnInfo(UI.AppEx.CurrentAppEx.FindString("positionCountMainPositions"), nameof(IHavePositionCountInfo.PositionCountMainPositions)));
            columns.Add(new AuswahlBaseColumnInfo(UI.AppEx.CurrentAppEx.FindString("positionCountChildPositions"), nameof(IHavePositionCountInfo.PositionCountChildPositions)));

            return columns;
        }

        public static SelectBuilder AddPositionCountSelect<TItem, TPosition>(this SelectBuilder sb)
            where TItem : Core.Mapper.MappableObject, IHavePositionCountInfo
            where TPosition : PositionBase
        {
            // Replaces Fields with a new collection that nests the existing fields first and then
            // adds two count subqueries. Each subquery is aliased to the column mapped for its
            // IHavePositionCountInfo property and is tied to the outer row through the
            // TItem–TPosition relation. The second one uses invert to count positions whose
            // ChildOf is not null. PositionCountTotal is not selected here. The same builder is
            // returned.
            sb.Fields = new FieldCollection
            {
                sb.Fields,
                new SubqueryField()
                {
                    Alias = Core.Mapper.MappableObject.GetFieldByPropertyName<TItem>(nameof(IHavePositionCountInfo.PositionCountMainPositions)),
                    Select = new SelectBuilder()
                    {
                        Fields = Count.All,
                        From = TableName.FromMappableObject<TPosition>(),
                        Where = new AndWhere
                        {
                            FieldComparer.FromMappableRelation<TItem, TPosition>(),
                            IsNull.FromMappableObject<TPosition>(nameof(PositionBase.ChildOf))
                        }
                    }
                },
                new SubqueryField()
                {
                    Alias = Core.Mapper.MappableObject.GetFieldByPropertyName<TItem>(nameof(IHavePositionCountInfo.PositionCountChildPositions)),
                    Select = new SelectBuilder()
                    {
                        Fields = Count.All,
                        From = TableName.FromMappableObject<TPosition>(),
                        Where = new AndWhere
                        {
                            FieldComparer.FromMappableRelation<TItem, TPosition>(),
                            IsNull.FromMappableObject<TPosition>(nameof(PositionBase.ChildOf), invert: true)
                        }
                    }
                }
            };

            return sb;
        }
    }
}
