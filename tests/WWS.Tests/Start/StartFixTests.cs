using de.BrileTia.WELDELIO.WWS.Permissions;
using WWS.Tests.Data;
using Xunit;

namespace WWS.Tests.Start
{
    /// <summary>
    /// The first login to a fresh database.
    /// </summary>
    [Collection("Database")]
    public class StartFixTests
    {
        public StartFixTests(DatabaseFixture db) { }

        private sealed class Fenster { }

        /// <summary>
        /// The schema's first user, named in the README, logs in with the initial password and
        /// holds every right.
        /// </summary>
        [Fact]
        public void FirstUserOfTheSchemaLogsInAsSuperuser()
        {
            var manager = new PermissionManager();
            Assert.True(manager.Login("admin", "admin"));
            Assert.True(manager.CurrentUser.IsEnabled && manager.CurrentUser.IsSuperuser);
            Assert.True(manager.UserHasPermission(typeof(Fenster), "edit"));
        }
    }
}
