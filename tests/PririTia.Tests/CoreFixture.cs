using System.Globalization;
using PririTia;
using Xunit;

namespace PririTia.Tests;

// Every test runs with the start-up string table and its own PririTia home folder.
public sealed class CoreFixture
{
	public CoreFixture()
	{
		Environment.SetEnvironmentVariable("PRIRITIA_HOME", Path.Combine(Path.GetTempPath(), "PririTia.Tests." + Environment.ProcessId));
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		aeCore.AekvXk ??= new aeCore();
		aeCore.AekvXk.Initialize();
	}
}

[CollectionDefinition("core")]
public sealed class CoreCollection : ICollectionFixture<CoreFixture>
{
}
