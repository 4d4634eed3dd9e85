/*
 * Creation time and employee id always hold a value; the change pair is nullable, so it may be
 * unset.
 */
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface ICreateChangeInfo
    {
        DateTime ErstelltAm { get; set; }
        long ErstelltVonMitarbeiter { get; set; }
        DateTime? GeaendertAm { get; set; }
        long? GeaendertVonMitarbeiter { get; set; }
    }
}
