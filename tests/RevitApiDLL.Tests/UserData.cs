using System.Runtime.CompilerServices;

namespace RevitApiDLL.Tests;

/// <summary>
/// Each test run gets a fresh folder, so preferences saved by one run never reach the next.
/// </summary>
internal static class UserData
{
    /// <summary>
    /// The add-in keeps its preferences (section mappings, material recognition, support parameters) in the user's
    /// application-data folder, which follows XDG_CONFIG_HOME on Mono: the tests keep theirs in a temporary folder.
    /// </summary>
    [ModuleInitializer]
    internal static void UseTemporaryFolder()
        => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "RevitApiDLL.Tests_" + Guid.NewGuid().ToString("N")));
}
