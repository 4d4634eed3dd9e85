using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using System.Security.Permissions;
using FieldInfo = de.BrileTia.Core.Mapper.FieldInfo;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// a mappable WWS object with several helper methods eg Clone
    /// </summary>
    public abstract class MappableWWSObject : MappableNotifyBase, IMappableWWSObject, ICloneable
    {


        #region Fields

        /// <summary>
        /// indicates if the item is message, error or loading item
        /// </summary>
        private bool _IsMessageItem = false;

        /// <summary>
        /// Caches the first primary key info for this instance on first use in GetIdentifyingValue.
        /// </summary>
        private FieldInfo identifyingValueProperty;

        #endregion Fields

        #region Properties

        /// <summary>
        /// this item is a message, error or loading item
        /// </summary>
        public virtual bool IsMessageItem => _IsMessageItem;

        /// <summary>
        /// this item is not special
        /// </summary>
        public virtual bool IsNotMessageItem => !_IsMessageItem;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gibt alle Mappablen Felder es Typen zurück
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="includePK"></param>
        /// <returns></returns>
        public static string[] GetAllMapableFields<T>(bool includePK)
        {
            // Returns the mapped field names; primary key fields are only included when includePK
            // is true.
            var result = new List<string>();
            foreach (FieldInfo field in MappableObject.GetMap(typeof(T)))
            {
                if (!includePK && field.Flags.HasFlag(FieldFlags.PrimaryKey))
                {
                    continue;
                }
                else if (!field.Flags.HasFlag(FieldFlags.PrimaryKey) || (includePK && field.Flags.HasFlag(FieldFlags.PrimaryKey)))
                {
                    result.Add(field.Name);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Zeigt ein loading item
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetLoadingItem<T>() where T : IMappableWWSObject
        {
            // The message is the loadingDotDotDot resource text, or null when the resource is not
            // found.
            return GetMessageItem<T>(Application.Current.TryFindResource("loadingDotDotDot")?.ToString());
        }

        /// <summary>
        /// Error item
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="message"></param>
        /// <returns></returns>
        public static T GetMessageItem<T>(string message) where T : IMappableWWSObject
        {
            // T needs a public parameterless constructor; its writable string properties are then
            // filled with the message.
            var result = (T)Activator.CreateInstance(typeof(T));
            result.InitAsMessageItem(message);
            return result;
        }

        /// <summary>
        /// Returns the primary key / identifying field name
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static string GetPrimaryKeyFieldName<T>() where T : IMappableWWSObject
        {
            // Builds a throwaway instance just to read the key name; null if T has no primary
            // values.
            return ((T)Activator.CreateInstance(typeof(T))).GetPrimaryValues().FirstOrDefault().Key;
        }

        /// <summary>
        /// Creates samelect from mappable of this object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static SelectBuilder SelectAllFromMappable<T>() where T : MappableWWSObject
        {
            // The table name is used both as the field list and as the FROM source.
            var tableName = TableName.FromMappableObject<T>();
            return new SelectBuilder()
            {
                Fields = tableName,
                From = tableName
            };
        }

        public static SelectBuilder SelectSingleForCommandTesting<T>() where T : MappableWWSObject
        {
            // Selects every column and only one row.
            return new SelectBuilder()
            {
                Fields = Field.All,
                From = TableName.FromMappableObject<T>(),
                Limit = new Limit(1)
            };
        }

        /// <summary>
        /// Sets all instance of this object primite type porperties to their default value.
        /// </summary>
        public void ClearProperties()
        {

            // Every public writable property is reset, reference types included, not only
            // primitives.
            foreach (PropertyInfo prop in this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (prop.CanWrite)
                {
                    object defaultValue = prop.PropertyType.GetDefaultValue();
                    prop.SetValue(this, defaultValue);
                }
            }
        }

        /// <summary>
        /// Clones this item
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // Creates a new instance of the runtime type, not of the declared one, and copies the
            // properties over.
            var result = (MappableWWSObject)Activator.CreateInstance(this.GetType());
            result.UpdateWWSProperties(this);
            return result;
        }

        /// <summary>
        /// Clones this item
        /// </summary>
        /// <returns></returns>
        public virtual T Clone<T>() where T : IMappableWWSObject
        {
            // The target type can differ from this one; only properties with the same name and
            // type are copied.
            var result = (T)Activator.CreateInstance(typeof(T));
            result.UpdateWWSProperties(this);

            return result;
        }

        /// <summary>
        /// Get the identifying value
        /// </summary>
        /// <returns></returns>
        public virtual object GetIdentifyingValue()
        {
            if (identifyingValueProperty == null)
            {
                identifyingValueProperty = MappableObject.GetPrimaryKeyInfos(this.GetType()).FirstOrDefault();
            }
            // Returns null when the type has no primary key.
            return identifyingValueProperty?.Property.GetValue(this);
        }

        /// <summary>
        /// Inits this object as message item
        /// </summary>
        public virtual void InitAsMessageItem(string message)
        {
            // Properties marked MessageItemIgnore keep their values, so relation keys such as
            // ZahlungsBedingung are not overwritten.
            foreach (PropertyInfo prop in this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (prop.CanWrite && prop.PropertyType == typeof(string) && !prop.IsDefined(typeof(MessageItemIgnoreAttribute)))
                {
                    prop.SetValue(this, message);
                }
            }

            _IsMessageItem = true;
        }

        /// <summary>
        /// Sets the identifying value
        /// </summary>
        /// <param name="value"></param>
        public void SetIdentifyingValue(object value)
        {
            // Only the first primary key is set; types with a composite key get just that one.
            FieldInfo primaryKeyProperty = MappableObject.GetPrimaryKeyInfos(this.GetType()).FirstOrDefault();
            if (primaryKeyProperty == null)
            {
                throw new IndexOutOfRangeException("No PK found!");
            }
            // Converts the value to the key's property type first, so for example an int can be
            // set into a long ID.
            value = value.ChangeType(primaryKeyProperty.Property.PropertyType);

            primaryKeyProperty.Property.SetValue(this, value);
        }

        /// <summary>
        /// Updates Properties from property with the same name of other
        /// </summary>
        /// <param name="source"></param>
        public void UpdateWWSProperties(IMappableWWSObject source)
        {
            PropertyInfo[] propertiesOfSelf = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            PropertyInfo[] propertiesOfOtherType = source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo thisProp in propertiesOfSelf)
            {
                if (thisProp.IsDefined(typeof(NoCopyAttribute)))
                {
                    continue;
                }

                if (thisProp.CanWrite)
                {
                    // The value is copied only when the name and the exact type match; differently
                    // typed properties are skipped.
                    PropertyInfo otherPropertyInfo = propertiesOfOtherType.FindItem(p => p.Name == thisProp.Name && p.PropertyType == thisProp.PropertyType);
                    if (otherPropertyInfo != null && otherPropertyInfo.CanRead)
                    {
                        // Stays "N/A" in the error message if reading the source already fails.
                        object valueOfOther = "N/A";

                        try
                        {
                            valueOfOther = otherPropertyInfo.GetValue(source);
                            thisProp.SetValue(this, valueOfOther);
                        }
                        catch (Exception ex)
                        {
                            // Wraps the error with the property names and the value that could not
                            // be set.
                            throw new Exception($"Can not UpdateProperty '{thisProp.Name}' from '{otherPropertyInfo.Name}' with '{valueOfOther}'", ex);
                        }
                    }
                }
            }

            // Address and calculation are not ordinary properties, so they are copied separately
            // when both objects support them.
            if (source is IHaveAddress sourceAddress && this is IHaveAddress thisAddress)
            {
                sourceAddress.CopyAdresseTo(thisAddress);
            }

            if (source is IHaveCalculation calculationSource && this is IHaveCalculation calculatedMe)
            {
                calculationSource.CopyKalkulationTo(calculatedMe);
            }
        }

        #endregion Methods
    }
}
