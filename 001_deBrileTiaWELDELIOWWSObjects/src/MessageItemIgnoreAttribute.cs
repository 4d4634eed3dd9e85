using System;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Not exposed via WebServices
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class MessageItemIgnoreAttribute : Attribute
    {
    }
}
