/*
 * Serializable list of item IDs; its getter never returns null.
 */
using System;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.WindowSettings
{
    [Serializable]
    public class StockBalancingLastSetAll
    {
        private List<int> _Items = null;

        public List<int> Items
        {
            get
            {
                // The list is created on first access, including after Items was set to null.
                if (_Items == null)
                    _Items = new List<int>();
                return _Items;
            }
            set => _Items = value;
        }
    }
}
