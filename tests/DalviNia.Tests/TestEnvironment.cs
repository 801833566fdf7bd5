using System.Runtime.CompilerServices;

namespace DalviNia.Tests;

static class TestEnvironment
{
    // Runs before any app type is touched: WindowsPreferences caches its LocalApplicationData
    // ($XDG_DATA_HOME on Linux) path in a static field on first use.
    [ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("dalvinia-data-").FullName);
        Environment.SetEnvironmentVariable("DALVINIA_SERVER_DIR", Directory.CreateTempSubdirectory("dalvinia-server-").FullName);
    }
}
