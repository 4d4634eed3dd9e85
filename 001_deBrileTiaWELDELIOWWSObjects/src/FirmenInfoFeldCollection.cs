/*
 * An observable list of company-info fields with a string indexer that reads or writes a field's
 * Wert by its VarName. Reading an unknown name yields null. Writing an unknown name does nothing,
 * because the indexer never adds fields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public class FirmenInfoFeldCollection : ObservableCollection<FirmenInfoFeld>
    {
        public FirmenInfoFeldCollection() : base() { }
        public FirmenInfoFeldCollection(IEnumerable<FirmenInfoFeld> felder) : base(felder) { }

        public string this[string name]
        {
            get => this.Find(name)?.Wert;
            set
            {
                var f = this.Find(name);
                if (f != null)
                {
                    f.Wert = value;
                }
            }
        }


        private FirmenInfoFeld Find(string name)
        {
            // The name is only upper-cased, without removing spaces. "firmaname" therefore matches
            // the stored "FIRMANAME", but "firma name" does not. A null name throws
            // NullReferenceException here. The scan is linear, and the first match wins.
            name = name.ToUpper();
            foreach (var item in this)
            {
                if (item.VarName == name)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
