using System.IO;
using System.Linq;
using System.Xml.Linq;
using de.BrileTia.UI.Resources;
using de.BrileTia.WELDELIO.WWS.Permissions;
using WWS.Tests.Data;
using WWS.Tests.Objects;
using Xunit;

namespace WWS.Tests.Start
{
    /// <summary>
    /// The first login to a fresh database and the program's strings.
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

        /// <summary>
        /// The message after copying suppliers to positions takes the two numbers its caller
        /// passes (pairs that existed, all pairs), formatted as AppEx.FindString formats it.
        /// </summary>
        [Fact]
        public void CopySupplierMessageTakesTheCallersTwoNumbers()
        {
            var file = Path.Combine(Path.GetDirectoryName(SchemaFixture.SchemaFile), "..", "src", "Resources", "Langs", "Strings_de-de.xaml");
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var format = XDocument.Load(file).Root.Elements().Single(e => (string)e.Attribute(x + "Key") == "copySupplierToPositionXCreatedYExisting").Value;

            Assert.Equal("Lieferantenanfragen angelegt, 2 von 6 bestanden bereits.", StringResourceLoaderBase.Format(format, 2, 6));
        }
    }
}
