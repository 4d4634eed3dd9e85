/*
 * Describes a C# enum with two members, Offen = 0 and Erledigt = 1, in namespace
 * Beispiel.Generiert; Main does nothing itself and hands the whole run to Generators.Generate.
 */
using de.BrileTia.CodeGenerator;
using de.BrileTia.CodeGenerator.CSharp;

namespace CodeGeneratorExample
{
  /// <summary>
  /// Writes the C# enum BelegStatus.cs; run with dir=FOLDER to choose where.
  /// </summary>
  public sealed class BelegStatusGenerator : EnumGenerator
  {
    public BelegStatusGenerator()
    {
      Fields.Add( new EnumField( "Offen" ) { Value = 0 } );
      Fields.Add( new EnumField( "Erledigt" ) { Value = 1 } );
    }

    public override string FilePath => GetFileNameFromTypeName( "cs" );
    public override string Name => "BelegStatus";
    public override NamespaceDefinition Namespace => "Beispiel.Generiert";
  }

  internal static class Program
  {
    private static void Main() => Generators.Generate();
  }
}
