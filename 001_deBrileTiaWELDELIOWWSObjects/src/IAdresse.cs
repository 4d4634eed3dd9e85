/*
 * Seven settable string parts of an address. As an IMappableWWSObject, it must also support
 * cloning, change notification and mapping.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IAdresse: IMappableWWSObject
    {
        string Name1 { get; set; }
        string Name2 { get; set; }
        string Name3 { get; set; }
        string Strasse { get; set; }
        string Ort { get; set; }
        string PLZ { get; set; }
        string Land { get; set; }
    }
}
