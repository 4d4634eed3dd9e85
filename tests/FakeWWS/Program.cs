using System;
using System.IO;

// Appends the folder it was started from to ran.log in the working directory.
internal static class Program
{
    private static void Main() => File.AppendAllText("ran.log", Path.GetFileName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')) + Environment.NewLine);
}
