/*
 * Describes the field source types available for import and discovers them at run time.
 * FieldSourceInfo wraps one FieldSourceBase subclass, reads its name, description and importance
 * from its FieldSourceInfoAttributeBase-derived attribute, and creates instances on demand.
 * FieldSourceInfos scans every type in the current AppDomain once, wraps each qualifying type,
 * sorts the list with important sources first and then by name, and caches it. The Important list
 * and both lookup dictionaries are built lazily from that cached list.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Reflection;
using de.BrileTia.Core.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    [DebuggerDisplay("{Name}: {Type}")]
    public sealed class FieldSourceInfo : NotifyBase, IFieldSourceInfo, IComparable<FieldSourceInfo>, ITypeInfo
    {
        readonly FieldSourceInfoAttributeBase fieldSourceInfoAttribute;

        /// <summary>
        /// Rejects the type unless it is non-null, constructible without parameters, a
        /// FieldSourceBase and marked with the attribute; each failure throws.
        /// </summary>
        internal FieldSourceInfo(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("Type");
            if (type.CanBeConstructedWithoutParameters() == false)
                throw new ArgumentException("Type can not be constructed without parameters!", "type");
            if (typeof(FieldSourceBase).IsAssignableFrom(type) == false)
                throw new ArgumentException("Type " + type.FullName + " is not of type " + typeof(FieldSourceBase).FullName, "type");

            Type = type;

            // Attribute.GetCustomAttribute also searches base classes, and the attribute is
            // declared Inherited, so a subclass of a marked source picks up its base's attribute
            // and name.
            fieldSourceInfoAttribute = (FieldSourceInfoAttributeBase)Attribute.GetCustomAttribute(type, typeof(FieldSourceInfoAttributeBase));

            if (fieldSourceInfoAttribute == null)
                throw new ArgumentException("Type " + type.FullName + " does not define an Attribute of Type " + typeof(FieldSourceInfoAttributeBase).FullName + "!");

            // Important types are instantiated once here only to read their icon template, which
            // must not be null. Types that are not important keep ImportantTypeIconTemplate null.
            if (fieldSourceInfoAttribute.IsImportant)
            {
                DataTemplate dt = type.CreateInstance<FieldSourceBase>().ImportantTypeIconTemplate;
                if (dt == null)
                    throw new InvalidOperationException(type.FullName + " is a important Type but Property " + nameof(ImportantTypeIconTemplate) + " returned null!");
                ImportantTypeIconTemplate = dt;
            }
        }

        public string Description { get => fieldSourceInfoAttribute.Description; }

        public DataTemplate ImportantTypeIconTemplate { get; }
        public bool IsImportant { get => fieldSourceInfoAttribute.IsImportant; }
        public string Name { get => fieldSourceInfoAttribute.Name; }
        public Type Type { get; }
        /// <summary>
        /// An argument that is not a FieldSourceInfo, null included, sorts as int.MinValue.
        /// </summary>
        public int CompareTo(object obj)
        {
            FieldSourceInfo fsi = obj as FieldSourceInfo;
            if (fsi == null)
                return int.MinValue;
            return CompareTo(fsi);
        }
        public int CompareTo(FieldSourceInfo other)
        {
            // Important infos sort before the others, and within a group the names decide. For
            // example, important "Zeta" comes before unimportant "Alpha", and "Alpha" comes before
            // "Beta" when both are important.
            if (IsImportant != other.IsImportant)
            {
                if (IsImportant == false)
                    return 1;
                return -1;
            }
            return Name.CompareTo(other.Name);
        }
        public FieldSourceBase GetNewInstance()
        {
            return GetNewInstance<FieldSourceBase>();
        }
        public T GetNewInstance<T>() where T : FieldSourceBase
        {
            return Type.CreateInstance<T>();
        }
        public override string ToString()
        {
            return Name + " (" + Type.FullName + ")";
        }
    }
    /// <summary>
    /// AllowMultiple false and Inherited true: one attribute per type, and it is visible on
    /// subclasses too.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public abstract class FieldSourceInfoAttributeBase : TypeInfoAttribute
    {
        public FieldSourceInfoAttributeBase() : base()
        {
            IsImportant = false;
        }
        internal FieldSourceInfoAttributeBase(bool isImportant)
        {
            IsImportant = isImportant;
        }
        public bool IsImportant { get; }
    }
    public static class FieldSourceInfos
    {
        /// <summary>
        /// Null until All is first read; after that the same sorted read-only list is returned.
        /// </summary>
        private static ReadOnlyCollection<FieldSourceInfo> _All = null;
        public static ReadOnlyCollection<FieldSourceInfo> All { get {
                if (_All == null)
                {
                    List<FieldSourceInfo> ret = new List<FieldSourceInfo>();
                    // Each type that passes TypeCanBeUsedAsSourceType is wrapped. If such a type
                    // lacks the attribute, FieldSourceInfo's constructor throws inside this
                    // callback, and handling that is left to the LoggingOnly option passed to the
                    // enumeration.
                    AppDomain.CurrentDomain.EnumerateAllTypes((assembly, type) =>
                    {
                        if (TypeCanBeUsedAsSourceType(type) == false)
                            return true;
                        FieldSourceInfo i = new FieldSourceInfo(type);
                        ret.Add(i);
                        return true;
                    }, ErrorHandling.LoggingOnly);

                    // Sort uses CompareTo(FieldSourceInfo), so important sources come first.
                    ret.Sort();
                    _All = ret.AsReadOnly();
                }

                return _All;
            } }

        private static ReadOnlyCollection<FieldSourceInfo> _Important = null;
        /// <summary>
        /// Where keeps the order of All, so the important list is also sorted by name.
        /// </summary>
        public static ReadOnlyCollection<FieldSourceInfo> Important { get => PropertyHelper.LazyGetter(ref _Important, () => {
            var tmp =  All.Where(i => i.IsImportant).ToList();
            return tmp.AsReadOnly();
        }); }

        private static ReadOnlyDictionary<Type, FieldSourceInfo> _LookupByType;
        public static ReadOnlyDictionary<Type, FieldSourceInfo> LookupByType { get => LookupBy(ref _LookupByType, i => i.Type); }

        private static ReadOnlyDictionary<string, FieldSourceInfo> _LookupByFullTypename;
        public static ReadOnlyDictionary<string, FieldSourceInfo> LookupByFullTypename { get => LookupBy(ref _LookupByFullTypename, i => i.Type.FullName); }


        public static FieldSourceInfo GetBy<T>() where T : FieldSourceBase
        {
            return GetBy(typeof(T));
        }
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a type that is not in All.
        /// </summary>
        public static FieldSourceInfo GetBy(Type type)
        {
            return LookupByType[type];
        }
        public static string GetNameBy<T>() where T : FieldSourceBase
        {
            return GetNameBy(typeof(T));
        }
        public static string GetNameBy(Type type)
        {
            return GetBy(type).Name;
        }
        /// <summary>
        /// Builds the map once from All and caches it in the backing field passed by ref. A second
        /// info with the same key, such as two types sharing a full name in different assemblies,
        /// throws InvalidOperationException naming the first info.
        /// </summary>
        private static ReadOnlyDictionary<T, FieldSourceInfo> LookupBy<T>(ref ReadOnlyDictionary<T, FieldSourceInfo> backingField, Func<FieldSourceInfo, T> getKey)
        {
            if (backingField != null)
                return backingField;

            Dictionary<T, FieldSourceInfo> dict = new Dictionary<T, FieldSourceInfo>();

            foreach (var item in All)
            {
                T key = getKey.Invoke(item);
                FieldSourceInfo i;
                if (dict.TryGetValue(key, out i))
                {
                    throw new InvalidOperationException($"Info {i}");
                }
                dict.Add(key, item);
            }
            backingField = new ReadOnlyDictionary<T, FieldSourceInfo>(dict);
            return backingField;

        }
        
        /// <summary>
        /// Checks only constructibility and the base type; the attribute check happens in
        /// FieldSourceInfo's constructor.
        /// </summary>
        private static bool TypeCanBeUsedAsSourceType(Type type)
        {
            if (type.CanBeConstructedWithoutParameters() == false)
            {
                return false;
            }

            if (typeof(FieldSourceBase).IsAssignableFrom(type) == false)
            {
                return false;
            }

            return true;
        }
    }
}
