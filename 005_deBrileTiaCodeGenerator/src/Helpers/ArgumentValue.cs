using System;

namespace de.BrileTia.CodeGenerator.Helpers
{
  /// <summary>
  /// Represents an argument that was provided or not.
  /// </summary>
  public struct ArgumentValue<T>
  {
    public ArgumentValue( T value, ArgumentSource source )
    {
      Value = value;
      Source = source;
    }


    /// <summary>
    /// Defines where the argument value was provided.
    /// </summary>
    public ArgumentSource Source { get; }
    public T Value { get; }


    /// <summary>
    /// Conversions let one value serve as its source, as a "was provided" flag, or as the value
    /// (default when not provided).
    /// </summary>
    public static implicit operator ArgumentSource( ArgumentValue<T> val ) => val.Source;

    public static implicit operator Boolean( ArgumentValue<T> val ) => val.Source != ArgumentSource.None;

    public static implicit operator T( ArgumentValue<T> val ) => ((val.Source != ArgumentSource.None) ? val.Value : default( T ));
  }
}
