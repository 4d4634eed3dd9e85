/*
 * The base interface holds only the GuetePruefung text. The derived one adds a nullable checked
 * flag and two optional dates.
 */
using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveGuetePruefungBase
	{
        string GuetePruefung { get; set; }
	}
    public interface IHaveGuetepruefung : IHaveGuetePruefungBase
    {
        bool? GueteGeprueft { get; set; }
        DateTime? GueteGeprueftAm { get; set; }
        DateTime? GuetePruefungAm { get; set; }
    }
}
