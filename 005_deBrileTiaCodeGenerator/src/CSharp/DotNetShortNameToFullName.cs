/*
 * Turns a target framework short name into its long form, reading characters in lower case:
 * 'netstandard2.0' gives '.NETStandard2.0', 'net452' gives '.NETFramework4.5.2', and any other
 * 'net' name such as 'net6.0' stays 'net' plus the rest.
 */
using System;
using System.Text;

namespace de.BrileTia.CodeGenerator.CSharp
{
  public static class DotNetShortNameToFullName
  {
    public static String Get( String name )
    {
      var index = 0;

      if (!NextCharsAre( name, ref index, "net" ))
        throw new ArgumentException( "Name does not start with 'net'" );

      var sb = new StringBuilder( 32 ); // longest one: '.NETFramework4.5.2'

      if (NextCharsAre( name, ref index, "standard" ))
        sb.Append( ".NETStandard" );
      else if (GetNextChar( name, ref index, peek: true ) == '4')
      {
        index++;

        sb.Append( ".NETFramework4" );
        // Each remaining character becomes its own dotted version part, so 'net48' gives
        // '.NETFramework4.8'.
        while (true)
        {
          var c = GetNextChar( name, ref index, peek: false );
          if (c == '\0')
            break;

          sb.Append( '.' );
          sb.Append( c );
        }

        return sb.ToString();
      }
      else
        sb.Append( "net" );

      while (true)
      {
        var c = GetNextChar( name, ref index, peek: false );
        if (c == '\0')
          break;

        sb.Append( c );
      }

      return sb.ToString();
    }

    private static Char GetNextChar( String str, ref Int32 index, Boolean peek = false )
    {
      // Past the end it returns '\0', which the loops in Get treat as the end of input.
      if (index >= str.Length)
        return '\0';

      var c = str[index];
      if (!peek)
        index++;

      return Char.ToLower( c );
    }

    /// <summary>
    /// Index advances only over matching characters, and the method returns false at the first
    /// mismatch.
    /// </summary>
    private static Boolean NextCharsAre( String str, ref Int32 index, String search )
    {
      for (var i = 0; i < search.Length; i++)
      {
        if (GetNextChar( str, ref index, peek: true ) != search[i])
          return false;

        index++;
      }

      return true;
    }
  }
}
