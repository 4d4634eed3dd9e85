/*
 * Wraps a HashSet<T> held in a private field and forwards every set, collection and serialization
 * member to it, with the public members virtual so a subclass can hook changes.
 * HashSetLastChangeAtDateTime overrides Add, Remove, Clear and OnDeserialization to record the
 * local time after they change or rebuild the set. The other forwarding members, including
 * UnionWith, ExceptWith, IntersectWith and SymmetricExceptWith, are not overridden there and leave
 * the stamp as it was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace de.BrileTia.Core.Collection
{
    /// <summary>
    /// Represents a set of values found via a HashSet
    /// </summary>
    public abstract class ExtendableHashSet<T> : ISet<T>, IReadOnlyCollection<T>, IDeserializationCallback, ISerializable
    {
        public ExtendableHashSet() => internalSet = new HashSet<T>();

        public ExtendableHashSet(IEnumerable<T> collection) => internalSet = new HashSet<T>(collection);

        public ExtendableHashSet(IEqualityComparer<T> comparer) => internalSet = new HashSet<T>(comparer);

        /// <summary>
        /// With both arguments the comparer decides equality while the collection is copied, e.g.
        /// "a" and "A" collapse to one element under a case-insensitive string comparer.
        /// </summary>
        public ExtendableHashSet(IEnumerable<T> collection, IEqualityComparer<T> comparer) => internalSet = new HashSet<T>(collection, comparer);

        public int Count => ((ICollection<T>)internalSet).Count;
        bool ICollection<T>.IsReadOnly => ((ICollection<T>)internalSet).IsReadOnly;

        public virtual bool Add(T item) => ((ISet<T>)internalSet).Add(item);

        public virtual void Clear() => ((ICollection<T>)internalSet).Clear();

        public virtual bool Contains(T item) => ((ICollection<T>)internalSet).Contains(item);

        public virtual void CopyTo(T[] array, int arrayIndex) => ((ICollection<T>)internalSet).CopyTo(array, arrayIndex);

        public virtual void ExceptWith(IEnumerable<T> other) => ((ISet<T>)internalSet).ExceptWith(other);

        /// <summary>
        /// Returns the HashSet struct enumerator so foreach over this concrete type needs no
        /// interface call; the explicit interface versions below box it by casting.
        /// </summary>
        public virtual HashSet<T>.Enumerator GetEnumerator() => internalSet.GetEnumerator();

        /// <summary>
        /// Serialization data is exactly what the inner HashSet writes, so only its contents and
        /// comparer are stored, not subclass state such as LastChangeAt.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) => ((ISerializable)internalSet).GetObjectData(info, context);

        public virtual void IntersectWith(IEnumerable<T> other) => ((ISet<T>)internalSet).IntersectWith(other);

        public virtual bool IsProperSubsetOf(IEnumerable<T> other) => ((ISet<T>)internalSet).IsProperSubsetOf(other);

        public virtual bool IsProperSupersetOf(IEnumerable<T> other) => ((ISet<T>)internalSet).IsProperSupersetOf(other);

        public virtual bool IsSubsetOf(IEnumerable<T> other) => ((ISet<T>)internalSet).IsSubsetOf(other);

        public virtual bool IsSupersetOf(IEnumerable<T> other) => ((ISet<T>)internalSet).IsSupersetOf(other);

        public virtual void OnDeserialization(object sender) => ((IDeserializationCallback)internalSet).OnDeserialization(sender);

        public virtual bool Overlaps(IEnumerable<T> other) => ((ISet<T>)internalSet).Overlaps(other);

        public virtual bool Remove(T item) => ((ICollection<T>)internalSet).Remove(item);

        public virtual bool SetEquals(IEnumerable<T> other) => ((ISet<T>)internalSet).SetEquals(other);

        public virtual void SymmetricExceptWith(IEnumerable<T> other) => ((ISet<T>)internalSet).SymmetricExceptWith(other);

        public virtual void UnionWith(IEnumerable<T> other) => ((ISet<T>)internalSet).UnionWith(other);

        /// <summary>
        /// Routes ICollection&lt;T&gt;.Add through the virtual Add so subclass overrides still run
        /// when the set is used through that interface; the bool result is dropped.
        /// </summary>
        void ICollection<T>.Add(T item) => Add(item);

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => (IEnumerator<T>)GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => (IEnumerator)GetEnumerator();

        /// <summary>
        /// Assigned once by whichever constructor runs and never replaced, so Clear and the set
        /// operations all act on the same instance.
        /// </summary>
        readonly HashSet<T> internalSet;
    }

    /// <summary>
    /// LastChangeAt stays default(DateTime) until the first successful Add or Remove, a Clear, or
    /// deserialization.
    /// </summary>
    public class HashSetLastChangeAtDateTime<T> : ExtendableHashSet<T>
    {
        public DateTime LastChangeAt { get; private set; }

        public override bool Add(T item)
        {
            // Only a real insertion updates the stamp; adding an element already present returns
            // false and leaves LastChangeAt unchanged.
            if (!base.Add(item))
            {
                return false;
            }

            UpdateLastChangeAt();
            return true;
        }

        public override void Clear()
        {
            base.Clear();
            // Clear stamps the time on every call, even when the set was already empty.
            UpdateLastChangeAt();
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // Deserialization replaces the contents, so it counts as a change.
            UpdateLastChangeAt();
        }

        public override bool Remove(T item)
        {
            if (!base.Remove(item))
            {
                return false;
            }

            // Only a real removal reaches here; removing an absent element returned false above
            // without touching the stamp.
            UpdateLastChangeAt();
            return true;

        }

        /// <summary>
        /// DateTime.Now gives local time, not UTC.
        /// </summary>
        void UpdateLastChangeAt() => LastChangeAt = DateTime.Now;
    }
}
