using System;
using System.IO;
using Xunit;

// Tests share process-wide settings (II_OS_DRIVE, ii_z_l's lists), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A folder of its own that II_OS_DRIVE points at, with the shipped I/BIN files copied in.
public static class TestDrive
{
	public static string make_s()
	{
		string drive = Path.Combine(Path.GetTempPath(), "ii_test_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(drive, "I", "TMP"));
		Directory.CreateDirectory(Path.Combine(drive, "I", "BIN"));
		string bin = Path.Combine(root_s(), "I", "BIN");
		foreach (string f in Directory.GetFiles(bin))
			File.Copy(f, Path.Combine(drive, "I", "BIN", Path.GetFileName(f)));
		Environment.SetEnvironmentVariable("II_OS_DRIVE", drive);
		return drive;
	}

	// The repository's root, as the build wrote it into the test assembly.
	public static string root_s()
	{
		foreach (System.Reflection.AssemblyMetadataAttribute a in typeof(TestDrive).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyMetadataAttribute), false))
			if (a.Key == "root") return a.Value;
		return null;
	}
}
