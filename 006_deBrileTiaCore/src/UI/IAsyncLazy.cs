/*
 * Lazily loaded item with a loading flag; the generic form narrows Item and WaitForValue to T.
 */
namespace de.BrileTia.Core.UI
{
    public interface IAsyncLazy: IIsLoading
    {
        object Item { get; }
        object WaitForValue();
    }

    public interface IAsyncLazy<out T> : IIsLoading, IAsyncLazy
    {
        new T Item { get; }
        new T WaitForValue();
    }
}
