namespace de.BrileTia.UI
{
    /// <summary>
    /// A window that takes data sent to it through <see cref="AppEx.SendCommandToWindow{TTargetWindow, TParam}"/>.
    /// </summary>
    public interface IWindowCommandReceiver<in T>
    {
        /// <summary>
        /// Returns whether the window could use the data.
        /// </summary>
        bool Handle(T data);
    }
}
