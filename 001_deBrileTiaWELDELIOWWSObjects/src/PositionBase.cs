/*
 * Models one line of a document in a two-level list, where a main position has no ChildOf and a
 * sub position refers to its main position through ChildOf and Parent. SortIndex is computed on
 * first read and cached. The ChildOf, Parent and Position setters clear that cache, so the next
 * read recomputes it from current values. Comparisons are handed to IPositionComparer.
 */
using System;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
	[System.Diagnostics.DebuggerDisplay("ID={ID}; SortIndex={SortIndex};")]
	public abstract class PositionBase : MappableObjectID, IPosiiton, IComparable, IComparable<IPosiiton>, IComparable<PositionBase>
	{
		private long? _ChildOf;
		private string _Freitext;
		private PositionBase _Parent;
		private Int32 _Positon;
		private long? _SortIndex;

		[Mappable]
		[ForeignKey(typeof(PositionBase), "ID")]
		public virtual long? ChildOf
		{
			get { return _ChildOf; }
			set
			{
				_ChildOf = value;
				RaisePropertyChanged(nameof(ChildOf));
				RaisePropertyChanged(nameof(IsHauptposition));
				RaisePropertyChanged(nameof(IsUnterposition));
				// ChildOf decides whether this is a main or sub position, and that decides the
				// SortIndex formula, so the cache must be cleared.
				ClarSortIndex();
			}
		}
		[Mappable("Zusatztext")]
		public virtual string Freitext
		{
			get { return _Freitext; }
			set
			{
				_Freitext = value; RaisePropertyChanged(nameof(Freitext));
			}
		}

		/// <summary>
		/// A sub position with a Parent reports the parent's Position, so it shares the group
		/// number of its main position.
		/// </summary>
		public long GroupIndex
		{
			get
			{
				if (Parent != null)
					return Parent.Position;
				return Position;
			}
		}

		public bool IsHauptposition
		{
			get
			{
				return !ChildOf.HasValue;
			}
		}

		public bool IsUnterposition
		{
			get
			{
				return !IsHauptposition;
			}
		}

		public virtual PositionBase Parent
		{
			get
			{
				return _Parent;
			}
			set
			{
				_Parent = value;
				RaisePropertyChanged(nameof(Parent));
				RaisePropertyChanged(nameof(Position));
				ClarSortIndex();
			}
		}
		[Mappable("Position")]
		public virtual Int32 Position
		{
			get { return _Positon; }
			set
			{
				_Positon = value;
				RaisePropertyChanged(nameof(Position)); ClarSortIndex();
			}
		}
		public long SortIndex
		{
			get
			{
				// For a main position at 3 the cache holds 3 * 1000000 = 3000000, and a sub
				// position at 2 under parent position 3 gets 3000002. A sub position without
				// Parent gets just its own Position.
				if (!_SortIndex.HasValue)
				{
					long parent = 0;
					long position = 0;
					if (IsUnterposition)
					{
						if (Parent != null)
							parent = Parent.Position;
						position = Position;
					}
					else
						parent = Position;
					_SortIndex = parent * 1000000 + position;
				}
				return _SortIndex.Value;
			}

		}

		IPosiiton IPosiiton.Parent
		{
			get
			{
				return Parent;
			}

			set
			{
				// The cast throws InvalidCastException for an IPosiiton that is not a
				// PositionBase; null passes through.
				Parent = (PositionBase)value;
			}
		}

		public int CompareTo(PositionBase other)
		{
			return IPositionComparer.Compare(this, other);
		}

		public int CompareTo(IPosiiton other)
		{
			return IPositionComparer.Compare(this, other);
		}
		/// <summary>
		/// Null or any object that is not a PositionBase returns Int32.MaxValue, so it is treated
		/// as greater than this position.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			var pos = obj as PositionBase;
			if (pos != null)
				return CompareTo(pos);
			else
				return Int32.MaxValue;
		}

		private void ClarSortIndex()
		{
			_SortIndex = null;
			RaisePropertyChanged(nameof(SortIndex));
		}


	}
}
