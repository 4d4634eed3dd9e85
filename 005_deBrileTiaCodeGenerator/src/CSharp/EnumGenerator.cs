/*
 * Supplies enum fields through a lazily created list, which GetFields hands to EnumGeneratorBase
 * so the fields are written in list order.
 */
using System.Collections.Generic;
using de.BrileTia.Core;
using de.BrileTia.Core.Text;

namespace de.BrileTia.CodeGenerator.CSharp
{
  /// <summary>
  /// Defines a C# enum type.
  /// </summary>
  public abstract class EnumGenerator : EnumGeneratorBase
  {
    public List<EnumField> Fields
    {
      get
      {
        if (_Fields == null)
          _Fields = new List<EnumField>();
        return _Fields;
      }
      set => _Fields = value;
    }
    private List<EnumField> _Fields;


    protected override IEnumerable<EnumField> GetFields()
    {
      return Fields;
    }
  }
}
