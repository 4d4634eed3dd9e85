namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IWarenbegleitschein
    {
        long ID { get; set; }
    }
}
