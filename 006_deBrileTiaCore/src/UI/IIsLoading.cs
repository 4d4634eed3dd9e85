/*
 * Loading-state contract with a change event typed with bool; the settable variant adds a setter
 * for IsLoading.
 */
namespace de.BrileTia.Core.UI
{
    public interface IIsLoading
    {
        event LSValueEventHandler<IIsLoading, bool> IsLoadingChanged;
        bool IsLoading { get; }
    }

    public interface IIsLoadingSettable : IIsLoading
    {
        new bool IsLoading { get; set; }
    }
}
