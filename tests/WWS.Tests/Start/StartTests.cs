using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using de.BrileTia.Core;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.UI.SaveWindowState;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.WindowSettings;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Start
{
    /// <summary>
    /// Logging in by user name and password and the rights the user then holds.
    /// </summary>
    [Collection("Database")]
    public class LoginTests
    {
        /// <summary>
        /// The fixture is taken only so the shared database is set up before the tests run.
        /// </summary>
        public LoginTests(DatabaseFixture db) { }

        /// <summary>
        /// These empty types only serve as distinct owners for permission keys.
        /// </summary>
        private sealed class Fenster { }
        private sealed class AnderesFenster { }

        /// <summary>
        /// A user with his password hash stored as the password dialog stores it.
        /// </summary>
        internal static User CreateUser(string password, bool enabled = true, bool superuser = false)
        {
            // The Guid keeps user names unique across runs against the same database.
            var user = new User { Benutzername = "t10-" + Guid.NewGuid().ToString("N"), IsEnabled = enabled, IsSuperuser = superuser };
            user.ID = ConnectionHandler.SqlExecuteNonQuery(user.ToInsertBuilder());
            // The hash is written straight into the Kennwort column, so Login has to match
            // GeneratePasswordHash output exactly.
            ConnectionHandler.SqlExecuteNonQuery(new UpdateBuilder
            {
                TableName = TableName.FromMappableObject<User>(),
                SetList = new KeyValuePair("Kennwort", PermissionManager.GeneratePasswordHash(password)),
                Where = FieldValueComparer.FromMappableObject<User>("ID", Operator.Equal, user.ID, true)
            });
            return user;
        }

        [Fact]
        public void LoginWithRightPasswordGivesOwnAndGroupRightsOnly()
        {
            // The space and umlaut cover non-ASCII text in hashing.
            var user = CreateUser("Geheim 1ä");
            ulong own = PermissionManager.GenerateKeyID(typeof(Fenster), "edit");
            ulong fromGroup = PermissionManager.GenerateKeyID(typeof(Fenster), "delete");
            ulong otherGroup = PermissionManager.GenerateKeyID(typeof(AnderesFenster), "edit");
            var gruppe = new Group { Bezeichnung = "t10-" + user.ID };
            gruppe.ID = ConnectionHandler.SqlExecuteNonQuery(gruppe.ToInsertBuilder());
            var fremd = new Group { Bezeichnung = "t10-fremd-" + user.ID };
            fremd.ID = ConnectionHandler.SqlExecuteNonQuery(fremd.ToInsertBuilder());
            ConnectionHandler.SqlExecuteNonQuery(new UserRecht { ID = user.ID, Permission = own }.ToInsertBuilder(true));
            ConnectionHandler.SqlExecuteNonQuery(new MitarbeiterInGruppe { IDGroup = gruppe.ID, IDUser = user.ID }.ToInsertBuilder(true));
            ConnectionHandler.SqlExecuteNonQuery(new GroupRecht { ID = gruppe.ID, Permission = fromGroup }.ToInsertBuilder(true));
            // The user is not a member of this group, so its right must not reach him.
            ConnectionHandler.SqlExecuteNonQuery(new GroupRecht { ID = fremd.ID, Permission = otherGroup }.ToInsertBuilder(true));

            var manager = new PermissionManager();
            // Before any login, no right is held.
            Assert.False(manager.UserHasPermission(typeof(Fenster), "edit"));
            Assert.True(manager.Login(user.Benutzername, "Geheim 1ä"));

            Assert.Equal(user.ID, manager.CurrentUser.ID);
            Assert.True(manager.UserHasPermission(typeof(Fenster), "edit"));
            Assert.True(manager.UserHasPermission(fromGroup));
            Assert.False(manager.UserHasPermission(otherGroup));
            // OrderBy on a bool puts false first, so the own right leads whatever order the rows
            // load in. Nothing from the other group may appear.
            Assert.Equal(new[] { own, fromGroup }, PermissionManager.LoadPermissions(user.ID).OrderBy(p => p == fromGroup));
        }

        [Fact]
        public void WrongPasswordDisabledOrUnknownUserDoNotLogIn()
        {
            var user = CreateUser("richtig");
            var disabled = CreateUser("richtig", enabled: false);
            var manager = new PermissionManager();

            Assert.False(manager.Login(user.Benutzername, "falsch"));
            // A null password returns false rather than throwing.
            Assert.False(manager.Login(user.Benutzername, null));
            Assert.False(manager.Login(disabled.Benutzername, "richtig"));
            Assert.False(manager.Login("t10-niemand", "richtig"));
            // Failed logins leave CurrentUser null.
            Assert.Null(manager.CurrentUser);
        }

        [Fact]
        public void SuperuserHoldsEveryRight()
        {
            var user = CreateUser("chef", superuser: true);
            var manager = new PermissionManager();
            Assert.True(manager.Login(user.Benutzername, "chef"));
            // No key for this action is stored anywhere, so only the superuser flag can grant it.
            Assert.True(manager.UserHasPermission(typeof(AnderesFenster), "irgendwas"));
        }

        /// <summary>
        /// The arguments of the auto-login link (user= passwd=, the password encrypted), fed to
        /// the parser in place of the test runner's own command line.
        /// </summary>
        [Fact]
        public void LoginWithEnvironmentArgsTakesUserAndEncryptedPassword()
        {
            var user = CreateUser("auto pw");
            // CommandLineArgument keeps parsed arguments in a private static cache. The test fills
            // that cache with its own parse so the test runner's command line is never read.
            var cache = typeof(CommandLineArgument).GetField("parsedCommands", BindingFlags.NonPublic | BindingFlags.Static);
            var parse = typeof(CommandLineArgument).GetMethod("Parse", BindingFlags.NonPublic | BindingFlags.Static);
            bool LoginWith(params string[] args)
            {
                // As with a real command line, the first element is the program name.
                cache.SetValue(null, (ReadOnlyCollection<CommandLineArgument.Argument>)parse.Invoke(null, new object[] { args }));
                return new PermissionManager().LoginWithEnvironmentArgs();
            }
            try
            {
                Assert.True(LoginWith("WWS.exe", "user=" + user.Benutzername, "passwd=" + PermissionManager.EncryptSafeStorePassword("auto pw")));
                // A successful login also sets PermissionManager.Current.
                Assert.Equal(user.ID, PermissionManager.Current.CurrentUser.ID);
                Assert.False(LoginWith("WWS.exe", "user=" + user.Benutzername, "passwd=" + PermissionManager.EncryptSafeStorePassword("falsch")));
                // The password in plain text is rejected; it must arrive encrypted.
                Assert.False(LoginWith("WWS.exe", "user=" + user.Benutzername, "passwd=auto pw"));
                // Well-formed base64 that does not decrypt to the password must give false, not an
                // exception.
                Assert.False(LoginWith("WWS.exe", "user=" + user.Benutzername, "passwd=" + Convert.ToBase64String(new byte[32])));
                Assert.False(LoginWith("WWS.exe", "user=" + user.Benutzername));
            }
            finally
            {
                // Clearing the cache keeps these arguments from reaching later code.
                cache.SetValue(null, null);
            }
        }
    }

    public class StartTests
    {
        /// <summary>
        /// The login window stores its data as the window state's additional data; the password
        /// is kept only encrypted and read back.
        /// </summary>
        [Fact]
        public void SavedLoginDataKeepsPasswordEncryptedThroughWindowStateXml()
        {
            // GlobalAdditionalTypes is static, so this registration holds for every serializer in
            // the process.
            XMLSaveWindowStatesSerializer.GlobalAdditionalTypes.Add(typeof(SavedLoginData));
            var serializer = new XMLSaveWindowStatesSerializer();
            var saved = new SavedLoginData { UserName = "anna", SavePassword = true, AutoLogin = true, Password = "Pässwort=1" };
            Assert.NotEqual("Pässwort=1", saved.SafePassword);
            // Two encryptions of the same text differ, so stored passwords can be checked only by
            // decrypting, never by comparing ciphertext.
            Assert.NotEqual(saved.SafePassword, PermissionManager.EncryptSafeStorePassword("Pässwort=1"));

            var stream = new MemoryStream();
            serializer.Serialize(stream, new StateObject { Additional = saved });
            // The plain password must not appear anywhere in the written XML.
            Assert.DoesNotContain("Pässwort", System.Text.Encoding.UTF8.GetString(stream.ToArray()));
            stream.Position = 0;
            var loaded = Assert.IsType<SavedLoginData>(serializer.Deserialize(stream).Additional);

            Assert.Equal("Pässwort=1", loaded.Password);
            Assert.Equal("anna", loaded.UserName);
            Assert.True(loaded.SavePassword && loaded.AutoLogin);
            // An unset password reads as an empty string, not null.
            Assert.Equal(string.Empty, new SavedLoginData().Password);
            // Invalid ciphertext throws, so callers of DecryptSafeStorePassword have to handle
            // CryptographicException.
            Assert.ThrowsAny<CryptographicException>(() => PermissionManager.DecryptSafeStorePassword(Convert.ToBase64String(new byte[8])));
        }

        /// <summary>
        /// The create-settings path: without config.xml the settings dialog edits new settings,
        /// whose database part counts as changed; otherwise it edits a copy.
        /// </summary>
        [Fact]
        public void EditSettingsEditsNewSettingsOrACopy()
        {
            // A null argument stands for no config.xml. The database part then counts as changed
            // from the start.
            var created = new EditSettingsViewModel(null);
            Assert.NotNull(created.Settings.DataBase);
            Assert.True(created.DBSettingsDidChange);

            var current = new LocalApplicationSettings();
            current.DataBase.Server = "db.example";
            current.SoftwareUsage.DefaultUnitType = 3;
            // The view model edits a copy, so the later changes leave current untouched.
            var edit = new EditSettingsViewModel(current);
            Assert.False(edit.DBSettingsDidChange);
            Assert.Equal(3L, edit.Settings.SoftwareUsage.DefaultUnitType);

            edit.Settings.SoftwareUsage.DefaultUnitType = 4;
            // Only changes to the database part raise DBSettingsDidChange.
            Assert.False(edit.DBSettingsDidChange);
            edit.Settings.DataBase.Server = "other.example";
            Assert.True(edit.DBSettingsDidChange);
            Assert.Equal("db.example", current.DataBase.Server);
            Assert.Equal(3L, current.SoftwareUsage.DefaultUnitType);
        }
    }
}
