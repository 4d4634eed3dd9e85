namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IOrder
    {
        long ID { get; set; }
    }
}
