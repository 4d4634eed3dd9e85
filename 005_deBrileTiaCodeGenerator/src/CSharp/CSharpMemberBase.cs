/*
 * Base for generated C# members: it holds a name fixed at construction, an optional comment and a
 * lazily created attribute list, and subclasses write the member itself in WriteValue.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace de.BrileTia.CodeGenerator.CSharp
{
  public abstract class CSharpMemberBase<T> : IWriteValueToTextWriter<T>, ICSharpMember where T : CSharpMemberBase<T>
  {
    public CSharpMemberBase( String name )
    {
      Name = name;
    }


    public List<MemberAttribute> Attributes {
      get
      {
        if (_Attributes == null)
          _Attributes = new List<MemberAttribute>();
        return _Attributes;
      }
      set => _Attributes = value;
    }
    private List<MemberAttribute> _Attributes;

    public String Comment { get; set; }
    public String Name { get; }


    public abstract void WriteValue( TextWriter writer, Int32 indents );
  }
}
