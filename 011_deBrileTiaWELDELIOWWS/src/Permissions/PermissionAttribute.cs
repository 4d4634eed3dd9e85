using System;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// Declares a permission of a window (or other class). The permission is identified by the
    /// type it stands on and its key; the key (or the given resource key) names the string shown
    /// for it. A window carrying permissions may only be opened by a user who holds one of them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class PermissionAttribute : Attribute
    {
        public PermissionAttribute(string key) : this(key, key)
        {
        }

        public PermissionAttribute(string key, string resourceKey)
        {
            Key = key;
            ResourceKey = resourceKey;
        }

        public string Key { get; }
        public string ResourceKey { get; }
    }

    /// <summary>
    /// The permission to use the debugging functions of a window.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class DebugPermissionAttribute : PermissionAttribute
    {
        public const string DebugKey = "debug";

        public DebugPermissionAttribute() : base(DebugKey)
        {
        }
    }

    /// <summary>
    /// Several permissions of a window, any of which allows opening it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class PermissionAnyAttribute : Attribute
    {
        public PermissionAnyAttribute(params string[] keys)
        {
            Keys = keys;
        }

        public string[] Keys { get; }
    }
}
