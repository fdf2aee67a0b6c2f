using Xunit;
public class JobDebug
{
	[Fact]
	public void dbg()
	{
		var t = typeof(JobTests);
		var mt = (ii_z_mt_l)t.GetMethod("time_n", System.Reflection.BindingFlags.Static|System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[]{false});
		var z = mt.z_n;
		z.job_s = "ZZJB500101";
		mt.program_list_n.del_last_v(); mt.program_list_n.add_last_v();
		bool b1 = mt.read_program_b();
		string s = "read " + b1 + " " + z.err_s + " cnt=" + z.count(z.program_a) + " ";
		foreach (object o in z.program_a) s += "[" + o + "]";
		bool b2 = mt.program_n.fetch_b();
		s += " fetch " + b2 + " " + z.err_s;
		int rc = mt.program_n.section("BEGIN", mt.program_n.BEGIN);
		s += " section " + rc + " " + z.err_s + "|" + z.err2_s + "|" + z.err3_s;
		System.IO.File.WriteAllText("/tmp/hJ/dbg.txt", s);
	}
}
