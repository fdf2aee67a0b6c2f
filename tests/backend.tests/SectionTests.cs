using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Section commands (ii_section_l.section): ixmenu's start on the program files in examples/, and
// ixtime's run of a time job's BEGIN section.
public class SectionTests
{
	// ixmenu_l.Main's start on a program file: fetch_b and the BEGIN section run in the window's
	// constructor (ZZZZZZ_ABORT=NO: an error goes to I/TMP/ZZZZZZ_ABORT.TXT, not to a dialog).
	static ii_z_mt_l menu_start(string file_s, out ii_sc_l sc_n)
	{
		TestDrive.make_s();
		Directory.SetCurrentDirectory(TestDrive.root_s());
		ixmenu_l form_n = new ixmenu_l(new[] { "examples/" + file_s, "ZZZZZZ_ABORT=NO" }, new ii_z_l("MENU"));
		sc_n = (ii_sc_l)typeof(ixmenu_l).GetField("sc_n", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form_n);
		return (ii_z_mt_l)typeof(ii_sc_l).GetField("z_mt_n", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sc_n);
	}

	// ixtime_l.time_v's run of one job step, with the step's lines as read_program_b leaves them.
	static ii_z_mt_l time_run(string lines_s, out int rc)
	{
		TestDrive.make_s();
		ii_z_l z = new ii_z_l("TIME");
		ii_z_mt_l mt = new ii_z_mt_l(z);
		mt.common_counter_v();
		mt.program_list_n = new ii_program_list_l(z, mt);
		mt.program_c = 'T';
		rc = run(mt, lines_s.Split('\n'));
		return mt;
	}

	// A time job behind the option file (DatabaseTests.open_n), as ixtime starts it (ii_z_l "TIME"), in
	// a job of kind INPUT (job_program_b: inp_out_s INP)
	static ii_z_mt_l job_n(string db_soft_s)
	{
		ii_z_mt_l mt = open_n(db_soft_s);
		mt.z_n.main_program_s = "TIME";
		mt.z_n.inp_out_s = "INP";
		mt.common_counter_v();
		mt.program_list_n = new ii_program_list_l(mt.z_n, mt);
		mt.program_c = 'T';
		return mt;
	}
	static ii_z_mt_l open_n(string db_soft_s)
	{
		return (ii_z_mt_l)typeof(DatabaseTests).GetMethod("open_n", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { db_soft_s });
	}

	// The lines as read_program_b leaves them in program_a, then fetch_b and the BEGIN section
	static int run(ii_z_mt_l mt, string[] sx)
	{
		ii_z_l z = mt.z_n;
		for (int i = 0; i < sx.Length; i++)
		{
			z.add_v(z.program_a, "0");
			z.add_v(z.program_a, "" + i);
			z.add_v(z.program_a, sx[i]);
		}
		z.program_a_max = z.count(z.program_a);
		Assert.True(mt.program_n.fetch_b(), z.err_s);
		return mt.program_n.section("BEGIN", mt.program_n.BEGIN);
	}

	static string v(ii_z_mt_l mt, string name_s)
	{
		Assert.True(mt.program_n.find_name_b(name_s));
		return mt.program_n.find_name_data_n.data_s;
	}

	[Fact]
	public void compute_job_keeps_each_items_type()
	{
		ii_z_mt_l mt = menu_start("COMPUTE_EN.TXT", out _);
		Assert.Equal(new[] { "37.05", "5.293", "5.292", "15" }, new[] { v(mt, "TOTAL"), v(mt, "AVG"), v(mt, "CUT"), v(mt, "RATE") });
		Assert.Equal("not found (data name) (X9) ", v(mt, "MSG"));
	}

	[Fact]
	public void text_job_sets_data_work_common_and_switch_names()
	{
		ii_z_mt_l mt = menu_start("TEXT_EN.TXT", out _);
		Assert.Equal("A01-Widget (A01)", v(mt, "LABEL"));
		Assert.Equal("A01", mt.common_set_data_n("#LAST", "A01").data_s);
		Assert.True(mt.get_name_b(mt.z_n.sw_a, "MODE"));
		Assert.Equal("-", mt.get_name_data_n.data_s);
		Assert.Equal("not set (data name @..) \"@ZZZZZZ_VERSION1\"", v(mt, "MSG"));
	}

	[Fact]
	public void files_job_writes_and_reads_records()
	{
		ii_z_mt_l mt = menu_start("FILES_EN.TXT", out _);
		Assert.Equal(new[] { "Washer", "250", "Washer,250" }, new[] { v(mt, "ITEM"), v(mt, "QTY"), v(mt, "LINE") });
		Assert.StartsWith("Could not find file", v(mt, "MSG"));
		Assert.Equal(new object[] { "Washer", "250", "Screw", "75" }, mt.program_n.sql0_a.ToArray());
		Assert.Equal(2, mt.program_n.output_record_cnt);
		mt.program_list_n.del_last_v();
		Assert.Equal("Bolt,12\n\"Nut, M6\",40\n", File.ReadAllText(Environment.GetEnvironmentVariable("II_OS_DRIVE") + "/I/TMP/ITEMS.CSV"));
	}

	[Fact]
	public void flow_job_skips_jumps_and_starts_the_next_program()
	{
		ii_sc_l sc;
		ii_z_mt_l mt = menu_start("FLOW_EN.TXT", out sc);
		Assert.Equal(new[] { "500", "" }, new[] { v(mt, "TOTAL"), v(mt, "MSG") });
		foreach (string s in new[] { "150", "X", "12" })
		{
			mt.program_n.now_n.data_s = s;
			sc.main_v(Keys.Return, false, 1);
			// 150 overflows TOTAL: EXIT{CODE} skips it; X stays at CODE (ERROR{..}); 12 goes on.
			Assert.Equal("12" == s ? "MSG" : "CODE", mt.program_n.now_n.name_s);
		}
		Assert.Equal("over flow (TOTAL{4}) \"15000\"", v(mt, "MSG"));
		// The last item ends the program: the next PROGRAM= block starts (sw_program -2).
		sc.main_v(Keys.Return, false, 1);
		Assert.Equal(2, mt.program_list_n.a.Count);
		Assert.Equal("second program", v(mt, "NEXT"));
	}

	static string[] rows_sx(ii_z_mt_l mt, string where_s)
	{
		Assert.Equal(0, mt.sql_n.sql_usr("SELECT GOODS_CODE,GOODS_NAME,Z_CANCEL FROM " + mt.sql_n.m_real_dbo_zzzzzz_s() + "_GOODS_TABLE WHERE " + where_s + " ORDER BY 1", "OUT"));
		string[] sx = new string[mt.z_n.db_record_cnt];
		for (int i = 0; i < sx.Length; i++)
			sx[i] = mt.sql_n.sql_a[3 * i] + " " + mt.sql_n.sql_a[3 * i + 1] + ("" == (string)mt.sql_n.sql_a[3 * i + 2] ? "" : " -");
		return sx;
	}

	[Theory]
	[InlineData("POSTGRESQL")]
	[InlineData("MYSQL")]
	public void rows_job_reads_and_writes_rows(string db_soft_s)
	{
		ii_z_mt_l mt = job_n(db_soft_s);
		int rc = run(mt, File.ReadAllLines(Path.Combine(TestDrive.root_s(), "examples", "ROWS_EN.TXT")));
		Assert.True(0 == rc, mt.z_n.err_s);
		Assert.Equal(new[] { "2.25", "over (data count) 1<\"1\"", "bad (data count is zero) \"0\"" }, new[] { v(mt, "W2.GOODS_PRICE"), v(mt, "WMSG"), v(mt, "WMSG2") });
		Assert.Equal(new[] { "R1 Pen -", "R2 Ink" }, rows_sx(mt, "GOODS_CODE IN('R1','R2')"));
	}

	// The PROGRAM and INSERT row rules on S1 (live), S2 (cancelled), S3 (none) and S4, S5 (both of
	// count 7): the command's error, and the rows after it (" -": cancelled)
	const string ROWS = "S1 Old,S2 Old -,S4 Twin,S5 Twin";
	[Theory]
	[InlineData("S1", "PROGRAM{T}{W.GOODS_CODE}{W.GOODS_NAME}{2}", "over (data count) 1<\"1\"", ROWS)]
	[InlineData("S1", "PROGRAM{T}{W.GOODS_CODE}{W.GOODS_NAME}{2,EXIST}", "", "S1 New,S2 Old -,S4 Twin,S5 Twin")]
	[InlineData("S1", "PROGRAM{T}{W.GOODS_CODE}{W.GOODS_NAME}{2,NULL}", "", ROWS)]
	[InlineData("S2", "PROGRAM{T}{W.GOODS_CODE}{W.GOODS_NAME}{2}", "", "S1 Old,S2 New,S4 Twin,S5 Twin")]
	[InlineData("S3", "PROGRAM{T}{W.GOODS_CODE}{W.GOODS_NAME}{3}", "bad (data count is zero) \"0\"", ROWS)]
	[InlineData("S3", "PROGRAM{T}{W.GOODS_CODE}{W.GOODS_NAME}{3,EXIST}", "", "S1 Old,S2 Old -,S3 New,S4 Twin,S5 Twin")]
	[InlineData("S2", "PROGRAM{T}{W.GOODS_CODE}{}{1}", "bad (data count is zero) \"0\"", ROWS)]
	[InlineData("S1", "PROGRAM{T}{W.GOODS_CODE}{}{1}", "", "S1 Old -,S2 Old -,S4 Twin,S5 Twin")]
	[InlineData("S1", "PROGRAM2{T}{W.GOODS_CODE}{}{1}", "", "S2 Old -,S4 Twin,S5 Twin")]
	[InlineData("S1", "PROGRAM{T}{W0.GOODS_COUNT}{W.GOODS_NAME}{3}", "over (data count) 1<\"2\"", ROWS)]
	[InlineData("S1", "PROGRAM{T}{W0.GOODS_COUNT}{W.GOODS_NAME}{3,POSSIBLE}", "", "S1 Old,S2 Old -,S4 New,S5 New")]
	[InlineData("S1", "PROGRAM{T}{W.NONE}{}{1}", "not found (name) \"W.NONE\"", ROWS)]
	[InlineData("S1", "INSERT{T}{W.GOODS_CODE,W.NONE}", "data name (W.NONE) not found", ROWS)]
	public void program_and_insert_row_rules(string code_s, string cmd_s, string err_s, string rows_s)
	{
		ii_z_mt_l mt = open_n("POSTGRESQL");
		string t = mt.sql_n.m_real_dbo_zzzzzz_s() + "_GOODS_TABLE", c = "INSERT INTO " + t + "(GOODS_CODE,GOODS_NAME,GOODS_COUNT,Z_CANCEL) VALUES";
		foreach (string sql_s in new[] { "DELETE FROM " + t + " WHERE GOODS_CODE LIKE 'S%'", c + "('S1','Old',1,' ')", c + "('S2','Old',2,'x')", c + "('S4','Twin',7,' ')", c + "('S5','Twin',7,' ')" })
			Assert.True(0 == mt.sql_n.sql_usr(sql_s, "DBO"), mt.z_n.err_s);
		mt = job_n("POSTGRESQL");
		int rc = run(mt, new[] { "=SET{W.GOODS_CODE='" + code_s + "'};SET{W0.GOODS_COUNT=7};SET{W.GOODS_NAME='New'}", "=" + cmd_s.Replace("{T}", "{?_MM?_GOODS_TABLE}") });
		Assert.Equal(err_s, 0 == rc ? "" : mt.z_n.err_s);
		Assert.Equal(rows_s, string.Join(",", rows_sx(mt, "GOODS_CODE LIKE 'S%'")));
	}

	[Fact]
	public void time_job_runs_its_begin_section()
	{
		int rc;
		ii_z_mt_l mt = time_run("=SET{W2A=10};COMPUTE{W2C=W2A/3}\n=SET{WTXT='?W2C? each'}\n=SET{WQ='[?_SQL_VALUE_1?]'};SET{WA='?_W_I?'};SET{WB='?_W_REAL_I?'}", out rc);
		Assert.Equal(0, rc);
		Assert.Equal("3.33 each", v(mt, "WTXT"));
		// a query's value before any query is empty; _W_I names the input login's tables as
		// _W_REAL_I does in a real run
		Assert.Equal("[]", v(mt, "WQ"));
		Assert.Equal(v(mt, "WB"), v(mt, "WA"));
	}

	[Theory]
	[InlineData("COMPUTE{W2X=10/3}", "3.33")]
	[InlineData("COMPUTE_CUT{W2X=2/3}", "0.66")]
	[InlineData("COMPUTE{W2X=5-7.5}", "-2.5")]
	[InlineData("COMPUTE{W0X=7/2}", "4")]
	[InlineData("COMPUTE_CUT{W0X=7/2}", "3")]
	[InlineData("COMPUTE{WFX=1/8}", "0.125")]
	[InlineData("COMPUTE{WFX=1.5*2,+=0.25}", "3.25")]
	[InlineData("COMPUTE{WCX=7/2}", "3.5")]
	public void compute_keeps_type_and_scale(string cmd_s, string value_s)
	{
		int rc;
		ii_z_mt_l mt = time_run("=" + cmd_s, out rc);
		Assert.Equal(0, rc);
		Assert.Equal(value_s, v(mt, cmd_s.Substring(cmd_s.IndexOf('{') + 1, 3)));
	}

	[Theory]
	[InlineData("COMPUTE{W0X=2*'A'}", "not numeric (A)")]
	[InlineData("COMPUTE{W0X=2*NOPE}", "not found (data name) (NOPE) ")]
	[InlineData("SET{NOPE=1}", "not found (data name) \"NOPE\"")]
	[InlineData("SET{@NOPE=1}", "not set (data name @..) \"@NOPE\"")]
	[InlineData("SET{#NOPE=1}", "not use (data name time-job #..) \"#NOPE\"")]
	[InlineData("SET{!NOPE=1}", "not use (data name time-job !..)  \"!NOPE\"")]
	[InlineData("NOPE{1}", "not found (command) \"NOPE\"")]
	[InlineData("COMPUTE{W2X=1/0}", "zero divide (0)")]
	public void a_bad_name_or_value_ends_the_section(string cmd_s, string err_s)
	{
		int rc;
		ii_z_mt_l mt = time_run("=" + cmd_s, out rc);
		Assert.NotEqual(0, rc);
		Assert.Equal(err_s, mt.z_n.err_s);
	}

	[Fact]
	public void a_keep_name_is_refused_in_a_stop_section()
	{
		ii_z_mt_l mt = menu_start("TEXT_EN.TXT", out _);
		((ii_data_l)mt.program_n.etc_a[mt.program_n.STOP_AFTER]).section2_s = "SET{!KEPT='1'}";
		Assert.NotEqual(0, mt.program_n.section("STOP_AFTER", mt.program_n.STOP_AFTER));
		Assert.Equal("not use (data name STOP.. !..) \"!KEPT\"", mt.z_n.err_s);
	}
}
