using System;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// One permission declared by a <see cref="PermissionAttribute"/> (or a key of a
    /// <see cref="PermissionAnyAttribute"/>) on a type.
    /// </summary>
    public class PermissionInfo
    {
        public PermissionInfo(Type definedType, string key, string resourceKey)
        {
            DefinedType = definedType;
            Key = key;
            ResourceKey = resourceKey;
            GeneratedKeyID = PermissionManager.GenerateKeyID(definedType, key);
        }

        public Type DefinedType { get; }
        /// <summary>
        /// High 32 bits: hash of the type's full name; low 32 bits: hash of the key.
        /// </summary>
        public ulong GeneratedKeyID { get; }
        public string Key { get; }
        public string ResourceKey { get; }
        public string ResolvedResourceString => AppEx.AppFindString(ResourceKey) + " (" + DefinedType.Name + ")";

        public override string ToString() => ResolvedResourceString;
    }
}
