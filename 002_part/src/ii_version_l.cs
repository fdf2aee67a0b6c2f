/// <summary>
/// Answers a command line of exactly two arguments, both VERSION in any case, by writing the
/// running program's version to I/TMP/VERSION_&lt;program&gt;.TXT and returning true, even if the
/// file cannot be opened; other arguments return false. ICHART writes VERSION_CHART, IPRINT writes
/// VERSION_PRINT, and others write VERSION1 and VERSION2 tab-separated.
/// </summary>
public class ii_version_l {
	public readonly static int VERSION2 = 1;
	public readonly static int VERSION1 = 22;
	public readonly static int VERSION_PRINT = 10;
	public readonly static int VERSION_CHART = 1;
	public ii_version_l() { }
	//
	public static bool version_b(string[] arg_sxi, ii_z_l z_ni)
	{
		if (2 != z_ni.count(arg_sxi)) { return false; }
		//
		if (!z_ni.equal_b(z_ni.upper_s(arg_sxi[0]), "VERSION") ||
			!z_ni.equal_b(z_ni.upper_s(arg_sxi[1]), "VERSION")) { return false; }
		//
		string s = z_ni.os_drive_s + z_ni.dir_s + "I" + z_ni.dir_s + "TMP" + z_ni.dir_s + "VERSION_" + z_ni.main_program_s + ".TXT";
		ii_write_l write_n = new ii_write_l(z_ni);
		if (write_n.open_b(s, "OT", "/"))
		{
			if (z_ni.equal_b(z_ni.main_program_s, "ICHART"))
			{
				write_n.write_b(""+VERSION_CHART);
			}
			else
			{
				write_n.write_b(z_ni.equal_b(z_ni.main_program_s, "IPRINT")
					? "" + VERSION_PRINT
					: "" + VERSION1 + "\t" + VERSION2);
			}
			write_n.close_v();
		}
		//
		return true;
	}
}
