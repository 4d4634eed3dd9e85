/*
 * Lets an object take part in sorting by a string that a delegate yields at comparison time. The
 * delegate is called again on every access, so the sort key can change between comparisons. The
 * comparison itself is done by AdvancedStringComparer.
 */
using System;

namespace de.BrileTia.Core.Text
{
    public class AdvancedStringComparerProxy : IComparable<string>, IComparable
    {
        private readonly Func<string> getString;

        public AdvancedStringComparerProxy(Func<string> getString)
        {
            this.getString = getString;
        }

        public string String => this.getString();

        public static implicit operator string(AdvancedStringComparerProxy proxy)
        {
            return proxy.String;
        }

        public int CompareTo(string other)
        {
            return AdvancedStringComparer.Instance.Compare(this.String, other);
        }

        /// <summary>
        /// Accepts a plain string or another proxy. Any other object, null included, fails both
        /// type patterns, so this proxy sorts after it.
        /// </summary>
        public int CompareTo(object obj)
        {
            switch (obj)
            {
                case string other:
                    return CompareTo(other);
                case AdvancedStringComparerProxy other:
                    return CompareTo(other.String);
                default:
                    return 1;
            }
        }
    }
}
