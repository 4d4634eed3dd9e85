/*
 * Describes one field an import writes to: a required key, a display name and the value type, plus
 * optional settings and a default source. Equality, hashing and ordering all use Key only, so two
 * fields with the same key but different names or types are equal.
 */
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using System;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    public class TargetField : IComparable, IComparable<TargetField>
    {
        public TargetField(string key, Type targetType) : this(key, key, targetType) { }

        public TargetField(string name, string key, Type targetType)
        {
            // Name falls back to key; for example, new TargetField(null, "Id", typeof(int)) shows
            // as "Id".
            Name = name ?? key;
            Key = key ?? throw new ArgumentNullException(nameof(key));
            TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType));
        }

        public object AdditionalSettingsObject { get; set; }
        public DataTemplate AdditionalSettingsObjectEditTemplate { get; set; }
        public FieldSourceInfo DefaultSource { get; set; }
        public string Key { get; }
        public string Name { get; }
        public Type TargetType { get; }

        public int CompareTo(object obj)
        {
            TargetField tf = obj as TargetField;
            // Anything that is not a TargetField sorts as int.MinValue.
            if (tf == null)
                return int.MinValue;
            return CompareTo(tf);
        }
        public int CompareTo(TargetField other)
        {
            return Key.CompareTo(other.Key);
        }
        public override bool Equals(object obj)
        {
            TargetField tf = obj as TargetField;
            if (tf == null)
                return false;
            return Key == tf.Key;
        }
        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }
    }
}
