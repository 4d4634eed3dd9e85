using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;

namespace de.BrileTia.WELDELIO.WWS.Permissions
{
    /// <summary>
    /// Logs users in and answers which permissions the current user holds. A superuser holds all
    /// of them; any other user holds his own rights and those of his groups.
    /// </summary>
    public class PermissionManager : NotifyBase
    {
        private const int PasswordSaltLength = 16;
        private const int PasswordHashLength = 32;
        private const int PasswordHashIterations = 10000;
        private static readonly byte[] SafeStoreSalt = Encoding.UTF8.GetBytes("WELDELIO-WWS-SafeStore");
        private static Dictionary<ulong, PermissionInfo> _AllPermissions;

        private User _CurrentUser;
        private HashSet<ulong> currentPermissions = new HashSet<ulong>();

        /// <summary>
        /// The last created manager becomes the current one.
        /// </summary>
        public PermissionManager()
        {
            Current = this;
        }

        public static PermissionManager Current { get; private set; }

        /// <summary>
        /// Every permission declared by the attributes on the types of this assembly, by key ID.
        /// </summary>
        public static Dictionary<ulong, PermissionInfo> AllPermissions => _AllPermissions ??= CollectPermissions(typeof(PermissionManager).Assembly);

        public User CurrentUser
        {
            get => _CurrentUser;
            private set
            {
                _CurrentUser = value;
                RaisePropertyChanged();
            }
        }

        #region Permission keys

        /// <summary>
        /// The ID of a permission: the FNV-1a hash of the type's full name in the high 32 bits and
        /// that of the key in the low 32 bits, so it stays the same from build to build.
        /// </summary>
        public static ulong GenerateKeyID(Type type, string key) => ((ulong)Fnv1a(type.FullName) << 32) | Fnv1a(key);

        internal static Dictionary<ulong, PermissionInfo> CollectPermissions(Assembly assembly)
        {
            var result = new Dictionary<ulong, PermissionInfo>();
            foreach (Type type in assembly.GetTypes())
            {
                foreach (PermissionAttribute attr in type.GetCustomAttributes<PermissionAttribute>(false))
                    AddPermission(result, new PermissionInfo(type, attr.Key, attr.ResourceKey));
                foreach (PermissionAnyAttribute attr in type.GetCustomAttributes<PermissionAnyAttribute>(false))
                    foreach (string key in attr.Keys)
                        AddPermission(result, new PermissionInfo(type, key, key));
            }
            return result;
        }

        private static void AddPermission(Dictionary<ulong, PermissionInfo> permissions, PermissionInfo info)
        {
            if (!permissions.ContainsKey(info.GeneratedKeyID))
                permissions.Add(info.GeneratedKeyID, info);
        }

        private static uint Fnv1a(string text)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(text))
            {
                hash ^= b;
                hash *= 16777619;
            }
            return hash;
        }

        #endregion

        #region Rights of the current user

        public bool UserHasPermission(Type type, string key) => UserHasPermission(GenerateKeyID(type, key));

        public bool UserHasPermission(ulong permission)
        {
            if (CurrentUser == null)
                return false;
            return CurrentUser.IsSuperuser || currentPermissions.Contains(permission);
        }

        /// <summary>
        /// A type without permission attributes may be opened by everyone; otherwise the user needs
        /// one of its permissions. A subclass without attributes of its own asks for those of its
        /// nearest base class that has some.
        /// </summary>
        public bool UserMayOpen(Type type)
        {
            while (type.BaseType != null && !type.IsDefined(typeof(PermissionAttribute), false) && !type.IsDefined(typeof(PermissionAnyAttribute), false))
                type = type.BaseType;
            var keys = type.GetCustomAttributes<PermissionAttribute>(false).Select(a => a.Key)
                .Concat(type.GetCustomAttributes<PermissionAnyAttribute>(false).SelectMany(a => a.Keys)).ToList();
            return keys.Count == 0 || keys.Any(k => UserHasPermission(type, k));
        }

        /// <summary>
        /// The rights of the user and of all groups he is a member of.
        /// </summary>
        public static HashSet<ulong> LoadPermissions(long userID)
        {
            var result = new HashSet<ulong>();
            foreach (var recht in ConnectionHandler.SqlExecuteMapAll<UserRecht>(new SelectBuilder
            {
                Fields = Field.All,
                From = TableName.FromMappableObject<UserRecht>(),
                Where = FieldValueComparer.FromMappableObject<UserRecht>(nameof(UserRecht.ID), Operator.Equal, userID)
            }))
                result.Add(recht.Permission);

            var groupIDs = ConnectionHandler.SqlExecuteMapAll<MitarbeiterInGruppe>(new SelectBuilder
            {
                Fields = Field.All,
                From = TableName.FromMappableObject<MitarbeiterInGruppe>(),
                Where = FieldValueComparer.FromMappableObject<MitarbeiterInGruppe>(nameof(MitarbeiterInGruppe.IDUser), Operator.Equal, userID)
            }).Select(m => m.IDGroup).ToList();
            if (groupIDs.Count > 0)
            {
                foreach (var recht in ConnectionHandler.SqlExecuteMapAll<GroupRecht>(new SelectBuilder
                {
                    Fields = Field.All,
                    From = TableName.FromMappableObject<GroupRecht>(),
                    Where = InBuilder<long>.CreateFromMappableObject<GroupRecht>(nameof(GroupRecht.ID), groupIDs)
                }))
                    result.Add(recht.Permission);
            }
            return result;
        }

        #endregion

        #region Login

        /// <summary>
        /// Shows the login window; the current user stays when it is cancelled.
        /// </summary>
        public bool Login(bool enableAutoLogin)
        {
            return new LoginWindow(this, enableAutoLogin).ShowDialog() == true;
        }

        /// <summary>
        /// Logs in an enabled user whose stored password hash matches the password.
        /// </summary>
        public bool Login(string username, string password)
        {
            if (string.IsNullOrWhiteSpace(username))
                return false;
            var where = new AndWhere(FieldValueComparer.FromMappableObject<User>(nameof(User.Benutzername), Operator.Equal, username),
                                     FieldValueComparer.FromMappableObject<User>(nameof(User.IsEnabled), Operator.Equal, true));
            string hash = ConnectionHandler.SqlExecuteScalar<string>(new SelectBuilder
            {
                Fields = new Field("Kennwort"),
                From = TableName.FromMappableObject<User>(),
                Where = where,
                Limit = new Limit(1)
            });
            if (!CheckPassword(password ?? string.Empty, hash))
                return false;
            var user = ConnectionHandler.SqlExecuteMapSingle<User>(new SelectBuilder
            {
                Fields = Field.All,
                From = TableName.FromMappableObject<User>(),
                Where = where,
                Limit = new Limit(1)
            });
            if (user == null)
                return false;
            SetCurrentUser(user);
            return true;
        }

        /// <summary>
        /// Logs in with the arguments user= and passwd= (the password as EncryptSafeStorePassword
        /// wrote it, see the auto-login link). False when they are missing or do not match.
        /// </summary>
        public bool LoginWithEnvironmentArgs()
        {
            if (!CommandLineArgument.TryGet("user", out var user) || !user.HasValue
                || !CommandLineArgument.TryGet("passwd", out var passwd) || !passwd.HasValue)
                return false;
            try
            {
                return Login(user.Value, DecryptSafeStorePassword(passwd.Value));
            }
            catch (CryptographicException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Logs in the first enabled superuser without a password (command tests).
        /// </summary>
        public void LogInAdminUser()
        {
            var user = ConnectionHandler.SqlExecuteMapSingle<User>(new SelectBuilder
            {
                Fields = Field.All,
                From = TableName.FromMappableObject<User>(),
                Where = new AndWhere(FieldValueComparer.FromMappableObject<User>(nameof(User.IsSuperuser), Operator.Equal, true),
                                     FieldValueComparer.FromMappableObject<User>(nameof(User.IsEnabled), Operator.Equal, true)),
                OrderBy = OrderBy.FromMappableObject<User>(nameof(User.ID)),
                Limit = new Limit(1)
            });
            if (user == null)
                throw new InvalidOperationException("No enabled superuser found.");
            SetCurrentUser(user);
        }

        private void SetCurrentUser(User user)
        {
            currentPermissions = LoadPermissions(user.ID);
            CurrentUser = user;
        }

        #endregion

        #region Passwords

        /// <summary>
        /// Salted PBKDF2 hash, written as base64(salt) + "$" + base64(hash) into column Kennwort.
        /// </summary>
        public static string GeneratePasswordHash(string password)
        {
            byte[] salt = new byte[PasswordSaltLength];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            return Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(HashPassword(password, salt));
        }

        /// <summary>
        /// False for a missing or malformed stored hash.
        /// </summary>
        public static bool CheckPassword(string password, string storedHash)
        {
            if (string.IsNullOrEmpty(storedHash))
                return false;
            string[] parts = storedHash.Split('$');
            if (parts.Length != 2)
                return false;
            byte[] salt, expected;
            try
            {
                salt = Convert.FromBase64String(parts[0]);
                expected = Convert.FromBase64String(parts[1]);
            }
            catch (FormatException)
            {
                return false;
            }
            byte[] actual = HashPassword(password, salt);
            if (actual.Length != expected.Length)
                return false;
            int diff = 0;
            for (int i = 0; i < actual.Length; i++)
                diff |= actual[i] ^ expected[i];
            return diff == 0;
        }

        private static byte[] HashPassword(string password, byte[] salt)
        {
            using (var kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), salt, PasswordHashIterations))
                return kdf.GetBytes(PasswordHashLength);
        }

        /// <summary>
        /// Encrypts a password for storing it in the saved login data or an auto-login link
        /// (AES, the IV in front, base64).
        /// </summary>
        public static string EncryptSafeStorePassword(string password)
        {
            using (var aes = CreateSafeStoreAes())
            {
                aes.GenerateIV();
                using (var ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(password ?? string.Empty);
                        cs.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public static string DecryptSafeStorePassword(string safePassword)
        {
            byte[] data = Convert.FromBase64String(safePassword);
            using (var aes = CreateSafeStoreAes())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                if (data.Length < iv.Length)
                    throw new CryptographicException("Invalid safe store password.");
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
            }
        }

        private static Aes CreateSafeStoreAes()
        {
            var aes = Aes.Create();
            using (var kdf = new Rfc2898DeriveBytes(App.MutexName, SafeStoreSalt, 1000))
                aes.Key = kdf.GetBytes(32);
            return aes;
        }

        #endregion
    }
}
