/*
 * Orders positions so that each child follows its parent. The sort key is the top-level number,
 * either the position's own or its parent's, and then 0 for a main position or the child's own
 * number.
 */
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects {
    public static class IPositionComparer {
        /// <summary>
        /// Example: main position 2 gives (2,0), its child 1 gives (2,1) and main position 3 gives
        /// (3,0). Only the direct parent is read. A null or non-IPosiiton other returns
        /// int.MaxValue, and a null position throws.
        /// </summary>
        public static int Compare(IPosiiton position, object other)
        {
            if (position is null)
                throw new ArgumentNullException(nameof(position));

            if (other is null)
                return int.MaxValue;

            if (!(other is IPosiiton other_pos))
                return int.MaxValue;

            var positionParent = (position.Parent is null) ? position.Position : position.Parent.Position;
            var otherParent = (other_pos.Parent is null) ? other_pos.Position : other_pos.Parent.Position;

            var r = positionParent.CompareTo(otherParent);

            if (r != 0)
                return r;

            var positionPos = (position.Parent is null) ? 0 : position.Position;
            var otherPos = (other_pos.Parent is null) ? 0 : other_pos.Position;
            return positionPos.CompareTo(otherPos);
        }
    }
}
