/*
 * Checks that a two-argument version request returns true and writes VERSION_MENU.TXT under the
 * test drive's I/TMP, while a lone "VERSION" argument returns false.
 */
using System.IO;
using Xunit;

public class VersionTests
{
	[Fact]
	public void version_request_writes_the_version_file()
	{
		string drive = TestDrive.make_s();
		ii_z_l z = new ii_z_l("MENU");
		Assert.True(ii_version_l.version_b(new[] { "version", "VERSION" }, z));
		// Trailing CR and LF are trimmed, so the comparison holds whatever line ending ends the
		// file.
		Assert.Equal("22\t1", File.ReadAllText(Path.Combine(drive, "I", "TMP", "VERSION_MENU.TXT")).TrimEnd('\r', '\n'));
		Assert.False(ii_version_l.version_b(new[] { "VERSION" }, z));
	}
}
