using de.BrileTia.Core.Reflection;
using System;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// Type info whose name and description are string resources of this part, looked up on each
    /// read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ResolvedTypeInfoAttribute : TypeInfoAttribute
    {
        public ResolvedTypeInfoAttribute(string nameResourceKey, string descriptionResourceKey = null)
        {
            NameResourceKey = nameResourceKey;
            DescriptionResourceKey = descriptionResourceKey;
        }

        public override string Description => DescriptionResourceKey == null ? null : StringResourceLoader.Instance.FindString(DescriptionResourceKey);
        public string DescriptionResourceKey { get; }
        public override string Name => StringResourceLoader.Instance.FindString(NameResourceKey);
        public string NameResourceKey { get; }
    }
}
