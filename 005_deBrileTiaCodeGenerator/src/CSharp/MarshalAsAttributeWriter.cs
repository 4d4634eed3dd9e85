/*
 * Writes the arguments of a MarshalAs attribute from its Value and SizeConst, e.g.
 * 'UnmanagedType.ByValArray, SizeConst = 16'; no other fields are written.
 */
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.CodeGenerator.CSharp
{
  public sealed class MarshalAsAttributeWriter : MemberAttribute<MarshalAsAttribute>
  {
    public MarshalAsAttributeWriter( MarshalAsAttribute attr ) : base( attr )
    {

    }

    protected override String GetConstructorContent( MarshalAsAttribute instance )
      => $"{nameof( UnmanagedType )}.{instance.Value}, {nameof( MarshalAsAttribute.SizeConst )} = {instance.SizeConst}";
  }
}
