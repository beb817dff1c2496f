using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in keeps one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class TestEnvironment
{
	// PlayerPrefs and the other saved data of the tests go to a temporary folder.
	[ModuleInitializer]
	internal static void Init()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "garvinor-tests-" + Guid.NewGuid().ToString("N")));
	}
}
