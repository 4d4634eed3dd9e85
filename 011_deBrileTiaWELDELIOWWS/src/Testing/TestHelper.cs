/*
 * Sets up a test environment once per process: verbose tracing for connections and pooling, an App
 * instance, a database connection with 10 connections, and a PermissionManager logged in as admin.
 */
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Data;
using System.Diagnostics;
using de.BrileTia.Core.Collection;

namespace de.BrileTia.WELDELIO.WWS.Testing
{
    public static class TestHelper
    {
        public static bool IsInitilized { get; private set; }

        public static void EnsureInitialized()
        {
            // Later calls return at once, so the setup steps run only the first time.
            if (IsInitilized)
                return;
            ConnectionHandler.TraceSource.Switch.Level = SourceLevels.Verbose;
            Pool.TraceSource.Switch.Level = SourceLevels.Verbose;
            new App();
            App.SetSettingsAndConnect(new LocalApplicationSettings() { DataBase = new SettingsDataBaseInfo() { ConnectionCount = 10 } });
            new PermissionManager();
            // This uses PermissionManager.Current after the manager is constructed on the line
            // before.
            PermissionManager.Current.LogInAdminUser();
            IsInitilized = true;
        }
    }
}
