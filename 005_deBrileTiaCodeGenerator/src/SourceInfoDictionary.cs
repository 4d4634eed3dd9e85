/*
 * A string dictionary that acts as its own source info by returning itself.
 */
using System.Collections.Generic;

namespace de.BrileTia.CodeGenerator
{
  public class SourceInfoDictionary : Dictionary<string, string>, ISourceInfo
  {
    public Dictionary<string, string> GetInfos()
    {
      return this;
    }
  }
}
