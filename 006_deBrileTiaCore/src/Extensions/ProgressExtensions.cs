namespace de.BrileTia.Core
{
    public static class ProgressExtensions
    {
        /// <summary>
        /// Sets the progress text when there is a progress.
        /// </summary>
        public static void TrySetMessage(this IProgress progress, string message)
        {
            if (progress != null)
            {
                progress.Message = message;
            }
        }
    }
}
