/*
 * Reads a setting from the command line, else from an environment variable converted to T, and
 * records its source.
 */
using de.BrileTia.Core;
using System;
using System.Diagnostics;

namespace de.BrileTia.CodeGenerator.Helpers
{
  public static class CommandLineHelper
  {
    public static ArgumentValue<T> TryGetFromCommandLineArgsOrEnviormentArg<T>( String commandLineKey, String envArgKey, T defaultValue = default )
    {
      if (CommandLineArgument.TryGetValue( commandLineKey, out T tmp ))
        return new ArgumentValue<T>( tmp, ArgumentSource.CommandLineArgument );

      // A missing variable gives the default with source None. A failed conversion gives the
      // default with source EnvironmentVariable, unless a debugger is attached, in which case the
      // exception propagates.
      try
      {
        var envArg = Environment.GetEnvironmentVariable( envArgKey );

        if (envArg == null)
          return new ArgumentValue<T>( defaultValue, ArgumentSource.None );

        tmp = envArg.ChangeType<T>();
      }
      catch (Exception) when (!Debugger.IsAttached)
      {
        tmp = defaultValue;
      }

      return new ArgumentValue<T>( tmp, ArgumentSource.EnvironmentVariable );
    }
  }
}
