/*
 * Holds a long ID that can come from a MappableObjectID of the given type or from a raw number,
 * with implicit conversions in both directions. The type parameter only limits which objects
 * convert in, and the box stores nothing but the number.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using System;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    struct GoToMappableObjectIDBox<TMappableObjectID> where TMappableObjectID : MappableObjectID
    {
        public GoToMappableObjectIDBox(TMappableObjectID item)
        {
            // A null item is rejected, so converting a null object implicitly also throws instead
            // of producing a box.
            if (item is null) {
                throw new ArgumentNullException(nameof(item));
            }
            this.ID = item.ID;
        }

        public GoToMappableObjectIDBox(long id)
        {
            this.ID = id;
        }

        public long ID { get; }

        public static implicit operator GoToMappableObjectIDBox<TMappableObjectID>(TMappableObjectID src)
        {
            return new GoToMappableObjectIDBox<TMappableObjectID>(src);
        }

        public static implicit operator GoToMappableObjectIDBox<TMappableObjectID>(long src)
        {
            return new GoToMappableObjectIDBox<TMappableObjectID>(src);
        }

        /// <summary>
        /// Lets a box be used wherever a long is expected, e.g. a box made from 42 converts back to
        /// 42.
        /// </summary>
        public static implicit operator long(GoToMappableObjectIDBox<TMappableObjectID> src)
        {
            return src.ID;
        }

    }
}
