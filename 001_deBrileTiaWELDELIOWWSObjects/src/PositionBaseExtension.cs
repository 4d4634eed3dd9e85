/*
 * Helpers for positions arranged as a tree through ChildOf. They find the children of a parent and
 * pick the next free position number among siblings, skipping any reserved numbers.
 */
using System.Collections.Generic;
using de.BrileTia.Core;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class PositionBaseExtension
    {
        public static IEnumerable<T> GetChildPositions<T> (this IEnumerable<T> items, T parent) where T : PositionBase
        {
            foreach (T pos in items)
            {
                // The parent must not be null, because its ID is read for every item.
                if (pos.ChildOf == parent.ID)
                    yield return pos; 
            }
        }

        public static int GetNextPositionNumber(this IEnumerable<PositionBase> items, PositionBase parentItem = null, params IEnumerable<int>[] additionalReservedPositionNumbers)
        {
            int nextPositionNumber = 0;
            // A null parent selects top-level items, whose ChildOf is null.
            long? parentItemId = parentItem == null ? null : (long?)parentItem.ID;

            foreach (PositionBase item in items)
            {
                //get next position only for a specific child of parent
                if (item.ChildOf == parentItemId)
                {
                    if (item.Position > nextPositionNumber)
                        nextPositionNumber = item.Position;
                }
            }

            // Runs at least once, so an empty list or no siblings gives 1. With siblings 1, 2 and
            // 5 and reserved {6, 7}, the loop moves from 5 past 6 and 7 and returns 8.
            do
            {
                nextPositionNumber++;
            }
            while (IsReservedPosition(nextPositionNumber, additionalReservedPositionNumbers));

            return nextPositionNumber;
        }

        private static bool IsReservedPosition(int position, IEnumerable<int>[] additionalReservedPositionNumbers)
        {
            // A null or empty array of reserved sets reserves nothing.
            if (additionalReservedPositionNumbers == null)
                return false;
            if (additionalReservedPositionNumbers.Length == 0)
                return false;
            for (int i = 0; i < additionalReservedPositionNumbers.Length; i++)
            {
                //idontknow if ?.ToList benchmarks faster, but this is better readable and less chances to make errors
                IEnumerable<int> positionsToCheck = additionalReservedPositionNumbers[i];
                // Each reserved set is searched in turn; any match reserves the number.
                if (positionsToCheck.IsEmpty())
                    continue;

                foreach (int item in positionsToCheck)
                {
                    if (item == position)
                        return true;
                }
            }
            return false;
        }
    }
}
