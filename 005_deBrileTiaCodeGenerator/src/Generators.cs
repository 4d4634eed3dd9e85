/*
 * Runs the code generators found in the loaded assemblies. It collects types implementing
 * ICodeGenerator that can be built without parameters and adds generators returned by provider
 * types. It then applies an optional type filter from the command line and calls Generate on each
 * one in turn, after printing a banner and its properties. A 'dir' argument sets the working
 * directory for relative output paths until all generators have run, and 'wait' pauses at the end.
 */
using de.BrileTia.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace de.BrileTia.CodeGenerator
{
  public static class Generators
  {
    /// <summary>
    /// A bare 'codeToConsole' turns console mode on. A value of N or NO in any case turns it off,
    /// and any other value turns it on. Without the argument, console mode follows whether a
    /// debugger is attached.
    /// </summary>
    public static Boolean UseCodeToConsole
    {
      get
      {
        if (CommandLineArgument.TryGet( "codeToConsole", out CommandLineArgument.Argument arg ))
        {
          if (!arg.HasValue)
            return true;

          var value = arg.Value.ToUpper();
          return value != "N" && value != "NO";
        }

        return Debugger.IsAttached;
      }
    }

    public static void Generate()
    {
      // With a debugger attached, errors during the type scan are thrown; otherwise the default
      // handling applies.
      var ehandling = (Debugger.IsAttached ? ErrorHandling.Throw : ErrorHandling.Default);

      if (UseCodeToConsole == false)
      {
        Console.WriteLine( "Command line arguments:" );
        foreach (var arg in CommandLineArgument.ParsedCommands)
        {
          Console.Write( " " );
          Console.Write( arg.Key );
          Console.Write( ": " );
          Console.WriteLine( arg.Value );
        }

        Console.WriteLine();
      }

      String currentDir = null;

      if (CommandLineArgument.TryGetValue( "dir", out String generationDir ))
      {
        currentDir = Directory.GetCurrentDirectory();
        // CreateDirectory does nothing when the directory already exists, so repeated runs reuse
        // it.
        Directory.CreateDirectory( generationDir );
        Directory.SetCurrentDirectory( generationDir );
      }

      Console.Write( "Working directory: " );
      Console.WriteLine( Directory.GetCurrentDirectory() );
      Console.WriteLine();

      Console.WriteLine( "Searching Generators..." );
      GetAllGeneratorsAndGeneratorProviders( out var generatorList, out var providers, ehandling );

      Console.WriteLine( $"Found {generatorList.Count} generators and {providers.Count} generator providers!" );
      if (providers.Count > 0)
      {
        Console.WriteLine( "Getting generators from generator providers..." );
        var generatorsCount = generatorList.Count;

        foreach (var provider in providers)
        {
          var generators = provider.GetGenerators();

          if (generators != null)
            generatorList.AddRange( generators );
        }
        Console.WriteLine( $"Added {generatorList.Count - generatorsCount} generators!" );
      }

      FilterGenerators( ref generatorList );

      Console.WriteLine();

      if (generatorList.Count > 0)
      {
        Console.WriteLine( "generating..." );

        foreach (var gen in generatorList)
        {
          Console.WriteLine();

          var header = gen.GetGeneratorHeaderValue();

          Int32 titleLength;
          // When output is redirected, the rule matches the header length up to 50, e.g. a
          // 30-character header gets 30 '=' signs.
          if (!Console.IsOutputRedirected)
            titleLength = Console.WindowWidth;
          else
            titleLength = Math.Min( header.Length, 50 );

          for (var i = 0; i < titleLength - 1; i++)
            Console.Write( '=' );

          Console.WriteLine( '=' );

          Console.WriteLine( header );
          Console.WriteLine();

          if (gen is ICodeGeneratorInfos info)
          {
            var generatorProperties = info.GeneratorProperties;
            if (generatorProperties != null)
            {
              foreach (var item in generatorProperties)
              {
                Console.Write( item.Key );
                Console.Write( ": " );
                Console.Write( item.Value );
                Console.WriteLine();
              }
              Console.WriteLine();
            }
          }

          // Generators run one after another, and an exception from one stops the rest.
          gen.Generate();
        }
      }

      if (currentDir != null)
        Directory.SetCurrentDirectory( currentDir );

      // The pause happens only when input is not redirected, so a scripted run cannot block on
      // ReadLine.
      if (CommandLineArgument.ContainsKey( "wait" ) && Console.IsInputRedirected == false)
      {
        Console.WriteLine();
        Console.WriteLine( "Done!" );

        Console.ReadLine();
      }
    }

    public static void GetAllGeneratorsAndGeneratorProviders( out List<ICodeGenerator> generators, out List<ICodeGeneratorProvider> providers, ErrorHandling errorHandling = ErrorHandling.Throw )
    {
      generators = new List<ICodeGenerator>();
      // A lambda cannot capture out parameters, so it fills local references to the same lists.
      var tmpGenerators = generators;

      var tmpProviders = new List<ICodeGeneratorProvider>();
      providers = tmpProviders;

      AppDomain.CurrentDomain.EnumerateAllTypes( ( ass, type ) =>
      {
        if (typeof( ICodeGenerator ).IsAssignableFrom( type ))
        {
          // Generator types that cannot be built without parameters are skipped.
          if (type.CanBeConstructedWithoutParameters() == false)
            return true;

          var gen = type.CreateInstance<ICodeGenerator>();

          tmpGenerators.Add( gen );
        }
        else if (typeof( ICodeGeneratorProvider ).IsAssignableFrom( type ) && !type.IsAbstract)
        {
          // Such providers are skipped unless handling is Throw, in which case creation is
          // attempted anyway.
          if (!type.CanBeConstructedWithoutParameters() && errorHandling != ErrorHandling.Throw)
            return true;

          var gen = type.CreateInstance<ICodeGeneratorProvider>();

          tmpProviders.Add( gen );
        }

        return true;
      }, errorHandling );
    }

    public static String GetGeneratorHeaderValue( this ICodeGenerator generator )
    {
      if (generator == null)
        throw new ArgumentNullException( nameof( generator ) );

      // Falls back to the type's full name when the header is blank or the generator has no infos.
      if (generator is ICodeGeneratorInfos infos)
      {
        var header = infos.Header;

        if (!String.IsNullOrWhiteSpace( header ))
          return header;
      }

      return generator.GetType().FullName;
    }


    private static void FilterGenerators( ref List<ICodeGenerator> generators )
    {
      // The filter step, including its summary line, runs only if some argument name starts with
      // 'filter' in any case.
      if (!CommandLineArgument.ParsedCommands.Contains( arg => arg.Key.StartsWith( "filter", StringComparison.OrdinalIgnoreCase ) ))
        return;

      var count = generators.Count;

      // generatorType
      if (CommandLineArgument.TryGetValue( "filterGeneratorType", out String typeStr ))
      {
        // The name must resolve or the run stops here; without an assembly qualifier, Type.GetType
        // searches only the calling assembly and the core library.
        var filterType = Type.GetType( typeStr, throwOnError: true, ignoreCase: false );

        Console.WriteLine( "Type filter: " + filterType.AssemblyQualifiedName );

        // Walking backwards keeps RemoveAt from shifting items that have not been checked yet.
        for (var i = generators.Count - 1; i >= 0 ; i--)
        {
          var gType = generators[i].GetType();

          if (!filterType.IsAssignableFrom( gType ))
            generators.RemoveAt( i );
        }
      }

     // For example, 4 of 10 remaining prints 'Filtered 4/10 generators.'
     Console.WriteLine( $"Filtered {generators.Count}/{count} generators." );
    }
  }
}
