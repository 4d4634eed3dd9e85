/*
 * An ArrayList that runs a supplied callback after each call to this Add override, passing the
 * index the item landed at and the item itself.
 */
using System;
using System.Collections;

namespace de.BrileTia.Core.Collection
{
    public class AddCallbackArrayList : ArrayList
    {
        public AddCallbackArrayList(Action<int, object> addedCallback) : base(1)
        {
            this.addedCallback = addedCallback;
        }

        public override int Add(object value)
        {
            var ret = base.Add(value);
            addedCallback(ret, value);
            return ret;
        }

        private readonly Action<int, object> addedCallback;
    }
}
