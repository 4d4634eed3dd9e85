using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.WELDELIO.WWS.Permissions;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Start
{
    /// <summary>
    /// Which windows a logged-in user may open, by the permissions the window types declare.
    /// </summary>
    [Collection("Database")]
    public class PermissionTests
    {
        public PermissionTests(DatabaseFixture db) { }

        [Permission("createOffer")]
        [Permission("changeOffer")]
        private class Angebotsfenster { }
        private sealed class Anfragefenster : Angebotsfenster { }

        /// <summary>
        /// The accept-inquiry window is a subclass of the offer window without attributes of its
        /// own: it asks for the offer window's permissions, not for none.
        /// </summary>
        [Fact]
        public void SubclassWithoutOwnAttributesAsksForThoseOfItsBase()
        {
            var ohneRecht = LoginTests.CreateUser("pw");
            var mitRecht = LoginTests.CreateUser("pw");
            ConnectionHandler.SqlExecuteNonQuery(new UserRecht { ID = mitRecht.ID, Permission = PermissionManager.GenerateKeyID(typeof(Angebotsfenster), "changeOffer") }.ToInsertBuilder(true));
            var manager = new PermissionManager();

            Assert.True(manager.Login(ohneRecht.Benutzername, "pw"));
            Assert.False(manager.UserMayOpen(typeof(Anfragefenster)));
            Assert.True(manager.Login(mitRecht.Benutzername, "pw"));
            Assert.True(manager.UserMayOpen(typeof(Anfragefenster)));
            Assert.True(manager.UserMayOpen(typeof(Angebotsfenster)));
        }
    }
}
