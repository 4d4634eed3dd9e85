using System;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using MySqlConnector;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// base class for all MappableObjects which have an ID<br />
    /// </summary>

    [DebuggerDisplay("ID={ID}")]
    public abstract class MappableObjectID : MappableWWSObject
    {
        private long _ID;

        /// <summary>
        /// id of object
        /// </summary>
        [PrimaryKey()]
        [XmlIgnore]
        public virtual long ID
        {
            // XmlIgnore keeps the ID out of XML serialization.
            get => _ID;
            set
            {
                _ID = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Select of item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static SelectBuilder CreateSelectFromMappable<T>(MappableObjectID item) where T : MappableObjectID
        {
            // Only the item's ID is used; item must not be null.
            return CreateSelectFromMappable<T>(item.ID);
        }

        /// <summary>
        /// create query builder for this object with id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static SelectBuilder CreateSelectFromMappable<T>(long id) where T : MappableObjectID
        {
            // Selects all columns where the column mapped to ID equals the given id.
            return new SelectBuilder()
            {
                Fields = Field.All,
                From = TableName.FromMappableObject<T>(),
                Where = FieldValueComparer.FromMappableObject<T>(nameof(ID), Operator.Equal, id)
            };
        }

        /// <summary>
        /// create new item by select by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static T SelectAndMapSingle<T>(long id) where T : MappableObjectID, new()
        {
            var createBuilder = CreateSelectFromMappable<T>(id);
            // Runs on the current MySQL connection handler.
            return ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.Current.ExecuteMapSingle<T>(createBuilder);
        }

        /// <summary>
        /// create new item by select by id
        /// </summary>
        /// <param name="idOfElement"></param>
        /// <returns></returns>
        public static T SelectAndMapSingle<T>(MappableObjectID idOfElement) where T : MappableObjectID, new()
        {
            // Only the ID of the given element is used; the element itself is not changed.
            return SelectAndMapSingle<T>(idOfElement.ID);
        }
    }
}
