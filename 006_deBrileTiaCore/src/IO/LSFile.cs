using System;
using System.IO;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// File operations that report their progress, e.g. to a progress dialog.
    /// </summary>
    public static class LSFile
    {
        /// <summary>
        /// Copies source to destination (overwriting it) in blocks of bufferSize bytes. After each
        /// block progress gets the copied fraction from 0 to 1; when it returns false the copy
        /// stops and the partial destination file is left to the caller.
        /// </summary>
        public static void CopyFile(string source, string destination, Func<double, bool> progress, int bufferSize = 81920)
        {
            using (var input = new FileStream(source, FileMode.Open, FileAccess.Read))
            using (var output = new FileStream(destination, FileMode.Create, FileAccess.Write))
            {
                var buffer = new byte[bufferSize];
                long length = input.Length;
                long copied = 0;
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    copied += read;
                    if (progress != null && !progress((double)copied / length))
                    {
                        return;
                    }
                }
            }
        }
    }
}
