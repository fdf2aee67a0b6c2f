using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Job and menu mode, login, ixtime's timed batch job and CGI page (README, "Jobs behind the option
// file"): each run begins behind option_b, by setting what it sets, on the PostgreSQL of .ci/run.
public class JobTests
{
	const string PW = "ii_db_pass";
	const BindingFlags ALL = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
	// ixtime_l is internal, and the build writes no InternalsVisibleTo: reached by reflection
	static readonly Type TIME = typeof(ixmenu_l).Assembly.GetType("ixtime_l");
	static object time(string name_s, params object[] a) { return TIME.GetMethod(name_s, ALL).Invoke(null, a); }
	static object get(Type t, object o, string name_s) { return t.GetField(name_s, ALL).GetValue(o); }

	// What option_b sets from the option file, set directly (the file's check stays in force)
	static void option_v(ii_z_mt_l mt, string db_soft_s = "POSTGRESQL")
	{
		ii_z_l z = mt.z_n;
		z.lang_system_s = "ENU";
		z.server_name_s = "localhost";
		z.system_s = z.system_name_s = "SYS";
		mt.set_db_soft_v(db_soft_s);
		z.instance_s = 'D' == z.db_c ? "/var/lib/firebird/3.0/data" : "";
		z.setup_s = "SETUP";
		z.password_real_s = ii_password_l.pwddb_s(PW, "_PASSWORD_REAL", z, "IN");
	}

	// SQL as DBO; "$" stands for the system tables' prefix
	static void sql_v(ii_z_mt_l mt, params string[] sql_sx)
	{
		foreach (string s in sql_sx)
			Assert.True(0 == mt.sql_n.sql_dbo_zzzz(s.Replace("$", mt.sql_n.m_real_dbo_zzzzzz_s())), mt.z_n.err_s + " " + s);
	}

	static object[] rows_x(ii_z_mt_l mt, string sql_s)
	{
		ArrayList a = new ArrayList();
		Assert.True(0 == mt.sql_n.sql_dbo_zzzz(a, sql_s.Replace("$", mt.sql_n.m_real_dbo_zzzzzz_s())), mt.z_n.err_s);
		return a.ToArray();
	}

	// A run with the fix data's versions (etc table, key @; schema/tables.sql ships 22 and 1)
	// changed, and put back after it
	static void fix_v(string version1_s, string version2_s, Action run_v)
	{
		ii_z_mt_l mt = new ii_z_mt_l(new ii_z_l("MENU"));
		option_v(mt);
		string sql_s = "UPDATE $_ETC_TABLE SET SYSTEM_ETC=CASE SYSTEM_KEY2 WHEN 'ZZZZZZ_VERSION1' THEN '{0}' ELSE '{1}' END WHERE SYSTEM_KEY1='ZZZZZZ_@'";
		sql_v(mt, string.Format(sql_s, version1_s, version2_s));
		try { run_v(); }
		finally { sql_v(mt, string.Format(sql_s, "22", "1")); }
	}

	// A job's menu row (security, name "Step <MENU3>" unless given) and its program from examples/ (none for null)
	static void job_v(ii_z_mt_l mt, string job_s, string security_s, string file_s, string name_s = null)
	{
		sql_v(mt, "DELETE FROM $_I_MENU_TABLE WHERE SYSTEM_MENU0='" + job_s.Substring(0, 4) + "' AND SYSTEM_MENU1='" + job_s.Substring(4, 2) + "' AND SYSTEM_MENU2='" + job_s.Substring(6, 2) + "' AND SYSTEM_MENU3='" + job_s.Substring(8) + "'",
			"INSERT INTO $_I_MENU_TABLE(SYSTEM_LANG,SYSTEM_MENU0,SYSTEM_MENU1,SYSTEM_MENU2,SYSTEM_MENU3,SYSTEM_SECURITY,SYSTEM_MENU) VALUES('EN','"
			+ job_s.Substring(0, 4) + "','" + job_s.Substring(4, 2) + "','" + job_s.Substring(6, 2) + "','" + job_s.Substring(8) + "','" + security_s + "'," + mt.sql_char_s(name_s ?? "Step " + job_s.Substring(8)) + ")",
			"DELETE FROM $_I_PROGRAM_TABLE WHERE SYSTEM_JOB='" + job_s + "'");
		string[] line_sx = null == file_s ? new string[0] : File.ReadAllLines(Path.Combine(TestDrive.root_s(), "examples", file_s));
		for (int i = 0; i < line_sx.Length; i++)
			sql_v(mt, "INSERT INTO $_I_PROGRAM_TABLE(SYSTEM_JOB,SYSTEM_SEQ,SYSTEM_PROGRAM) VALUES('" + job_s + "'," + i + "," + mt.sql_char_s(line_sx[i]) + ")");
	}

	// Person TESTER of the security data (its password as pwd_s keeps it), and its job rows:
	// "J" the job, "J-" the job, ended yesterday, "G" the job through group GR
	static void person_v(ii_z_mt_l mt, string mark_s, string permission_s, string job_s = "", string row_s = "")
	{
		string end_s = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
		sql_v(mt, "DELETE FROM $_I_SECURITY_TABLE WHERE SYSTEM_PERSON='TESTER'", "DELETE FROM $_I_SECURITY_J_TABLE WHERE SYSTEM_PERSON='TESTER'",
			"DELETE FROM $_I_SECURITY_G_TABLE WHERE PERSON='TESTER'", "DELETE FROM $_I_SECURITY_G_J_TABLE WHERE SYSTEM_GROUP='GR'",
			"INSERT INTO $_I_SECURITY_TABLE(SYSTEM_PERSON,SYSTEM_PASSWORD,SYSTEM_SECURITY_MARK,SYSTEM_PERSON_NAME,SYSTEM_PERMISSION) VALUES('TESTER','"
			+ ii_password_l.pwd_s("TESTER", mt.z_n.setup_s, "SECRET", mt.z_n) + "','" + mark_s + "','Test Person','" + permission_s + "')");
		if (row_s.StartsWith("J")) sql_v(mt, "INSERT INTO $_I_SECURITY_J_TABLE(SYSTEM_PERSON,SYSTEM_JOB,SYSTEM_END_DATE) VALUES('TESTER','" + job_s + "','" + ("J-" == row_s ? end_s : " ") + "')");
		if ("G" == row_s) sql_v(mt, "INSERT INTO $_I_SECURITY_G_TABLE(PERSON,SYSTEM_GROUP) VALUES('TESTER','GR')", "INSERT INTO $_I_SECURITY_G_J_TABLE(SYSTEM_GROUP,SYSTEM_JOB) VALUES('GR','" + job_s + "')");
	}

	// ixmenu_l.Main's start in job mode (LANG conn/sql OPTIONFILE JOB ...) as far as the option file,
	// which refuses (there is none); then behind it: what option_b sets, the refusal undone, the
	// rows, and ii_sc_l's start from the job code on (arg_v(3))
	static ii_sc_l menu_n(string[] arg_sx, out ii_z_mt_l mt, params Action<ii_z_mt_l>[] rows_vx)
	{
		TestDrive.make_s();
		ixmenu_l form_n = new ixmenu_l(arg_sx, new ii_z_l("MENU"));
		ii_sc_l sc = (ii_sc_l)get(typeof(ixmenu_l), form_n, "sc_n");
		mt = (ii_z_mt_l)get(typeof(ii_sc_l), sc, "z_mt_n");
		Assert.Contains(arg_sx[2], abort_s(mt));
		option_v(mt);
		mt.sw_err = mt.z_n.SW_OFF; mt.z_n.sw_program = 0; form_n.sw_close = 0;
		foreach (Action<ii_z_mt_l> rows_v in rows_vx) rows_v(mt);
		typeof(ii_sc_l).GetMethod("arg_v", ALL).Invoke(sc, new object[] { 3 });
		form_n.Show();
		Application.DoEvents();
		mt.sw_focus = mt.z_n.FOCUS_ON_TO_ON;
		return sc;
	}

	// The last error that ZZZZZZ_ABORT=NO sends to I/TMP/ZZZZZZ_ABORT.TXT (the window's end adds a
	// blank one)
	static string abort_s(ii_z_mt_l mt)
	{
		return Array.FindLast(File.ReadAllLines(mt.get_tmp_file_s("ZZZZZZ_ABORT.TXT")), l => "" != l.Trim()).Trim();
	}

	static void call(ii_sc_l sc, string name_s, object e)
	{
		typeof(ii_sc_l).GetMethod(name_s, ALL, null, new[] { typeof(object), e.GetType() }, null).Invoke(sc, new[] { null, e });
	}

	// Typed text (a key down clears Ctrl), then Enter
	static void type(ii_sc_l sc, string s)
	{
		foreach (char c in s)
		{
			call(sc, "key_down_v", new PreviewKeyDownEventArgs(Keys.ShiftKey));
			call(sc, "key_press_v", new KeyPressEventArgs(c));
		}
		call(sc, "key_down_v", new PreviewKeyDownEventArgs(Keys.Enter));
	}

	static string row(ii_z_mt_l mt, int y)
	{
		string s = "";
		foreach (ii_paint_l t in mt.program_n.paint_list_n.paint_a) if (t.y == y) s += t.data_s + "|";
		return s;
	}

	// ixtime_l.time_v's start as far as the option file, for a batch run (arguments 0 and 3) or a
	// CGI one, with the statics as Main finds them (time_v itself needs the entry assembly's path,
	// which a test host lacks); then what option_b sets
	static ii_z_mt_l time_n(bool cgi_b, string db_soft_s = "POSTGRESQL")
	{
		TestDrive.make_s();
		TIME.TypeInitializer.Invoke(null, null);
		ii_z_l z = new ii_z_l("TIME");
		ii_z_mt_l mt = new ii_z_mt_l(z);
		TIME.GetField("z_n", ALL).SetValue(null, z);
		TIME.GetField("z_mt_n", ALL).SetValue(null, mt);
		mt.jobg_begin_time_s = z.date_time_s(z.date_time_now_s(), 0);
		z.person_s = " (TIME)";
		mt.common_counter_v();
		if (cgi_b) z.job_s = "CGI";
		else
		{
			mt.program_list_n = new ii_program_list_l(z, mt);
			mt.program_c = 'T';
			z.lang_s = z.lang_system_s = "EN";
			z.test_s = "REAL";
		}
		option_v(mt, db_soft_s);
		return mt;
	}

	// A batch run at 07:<mm> with the job argument, all steps
	static ii_z_mt_l time_run_n(string mm_s, string job_s, string db_soft_s = "POSTGRESQL")
	{
		ii_z_mt_l mt = time_n(false, db_soft_s);
		job_v(mt, "ZZJB500101", " ", "STEP_EN.TXT");
		job_v(mt, "ZZJB500102", " ", "STEP_EN.TXT", "O'Neil's run");
		job_v(mt, "ZZJB500201", " ", null);
		sql_v(mt, "DELETE FROM $_I_TIME_TABLE WHERE SYSTEM_MENU0='ZZJB'", "DELETE FROM $_I_TIME_LOG_TABLE WHERE SYSTEM_JOB LIKE 'ZZJB%'",
			"INSERT INTO $_I_TIME_TABLE(SYSTEM_HH,SYSTEM_MIN,SYSTEM_MENU0,SYSTEM_MENU1,SYSTEM_MENU2) VALUES('07','30','ZZJB','50','01')",
			"INSERT INTO $_I_TIME_TABLE(SYSTEM_HH,SYSTEM_MIN,SYSTEM_MENU0,SYSTEM_MENU1,SYSTEM_MENU2) VALUES('07','32','ZZJB','50','02')");
		time("job_v", (object)new[] { "EN", "30", "600", "REAL", "SYS", "", "07", mm_s, job_s, "ALL", "-" });
		return mt;
	}

	[System.Runtime.InteropServices.DllImport("libc")] static extern int dup(int fd);
	[System.Runtime.InteropServices.DllImport("libc")] static extern int dup2(int fd, int fd2);

	// A CGI request as a web server hands it on (PATH_INFO, REQUEST_METHOD, QUERY_STRING or a POST
	// body on standard input), and time_v's part behind its option file: begin_b, then the program
	// list and job_v, or fin_v; the page is what reaches standard output (fd 1)
	static string cgi_s(ii_z_mt_l mt, string path_s, string method_s, string query_s, bool job_b, out bool begin_b)
	{
		Environment.SetEnvironmentVariable("REQUEST_METHOD", method_s);
		Environment.SetEnvironmentVariable("QUERY_STRING", query_s);
		Environment.SetEnvironmentVariable("CONTENT_LENGTH", "" + query_s.Length);
		Console.SetIn(new StringReader(query_s));
		string file_s = mt.get_tmp_file_s("PAGE.HTML");
		TextWriter out_n = Console.Out;
		int fd = dup(1);
		using (FileStream f = File.Create(file_s))
		{
			dup2((int)f.SafeFileHandle.DangerousGetHandle(), 1);
			mt.cgi_n = new ii_cgi_l(mt.z_n, mt);
			if ((begin_b = mt.cgi_n.begin_b(path_s)) && job_b)
			{
				mt.program_list_n = new ii_program_list_l(mt.z_n, mt);
				mt.program_c = 'T';
				time("job_v", (object)new string[0]);
			}
			else time("fin_v");
			dup2(fd, 1);
		}
		Console.SetOut(out_n);
		return File.ReadAllText(file_s);
	}

	//=== one test a job ===

	// The option file: all eleven fields, but a check value that does not pass, at ixmenu's start
	[Fact]
	public void option_file_with_a_bad_check_value_is_refused()
	{
		string drive_s = TestDrive.make_s();
		string file_s = Path.Combine(drive_s, "I", "BIN", "SERVER_SYS.I");
		File.WriteAllText(file_s, "ENU\tlocalhost\tSYS\tPOSTGRESQL\tSETUP\t\tSYS\tx\tx\tx\t" + new string('0', 32) + "\n");
		ixmenu_l form_n = new ixmenu_l(new[] { "EN", "30/600", "SERVER_SYS.I", "ZZJB010101", "ZZZZZZ_ABORT=NO" }, new ii_z_l("MENU"));
		ii_z_mt_l mt = (ii_z_mt_l)get(typeof(ii_sc_l), get(typeof(ixmenu_l), form_n, "sc_n"), "z_mt_n");
		Assert.Equal(file_s + " Error", abort_s(mt));
		Assert.Equal("ZZZZ000000", mt.z_n.job_s);
	}

	// Job 1: job mode, job ZZJB010101 (no login: security X) read from the menu and program tables
	[Fact]
	public void menu_job_runs_its_program_from_the_database()
	{
		ii_z_mt_l mt;
		menu_n(new[] { "EN", "30/600", "SERVER_SYS.I", "ZZJB010101", "ZZZZZZ_ABORT=NO" }, out mt, m => job_v(m, "ZZJB010101", "X", "TEXT_EN.TXT"));
		Assert.Equal('J', mt.program_c);
		Assert.Equal("Step 01", mt.z_n.job_name_s);
		Assert.True(mt.program_n.find_name_b("LABEL"));
		Assert.Equal("A01-Widget (A01)", mt.program_n.find_name_data_n.data_s);
	}

	// Job 1: the context menu's F1-F4 start the help, menu, program source and menu list jobs
	// (process_i, here as on Windows, with a recorder for the program); the started menu (job code
	// ending 00: I/BIN/I_MENU.TXT) takes the person from the pass
	[Fact]
	public void menu_items_start_jobs_that_take_the_pass()
	{
		ii_z_mt_l mt;
		ii_sc_l sc = menu_n(new[] { "EN", "30/600", "SERVER_SYS.I", "ZZJB010102", "ZZZZZZ_ABORT=NO" }, out mt,
			m => job_v(m, "ZZJB010102", "J", "TEXT_EN.TXT"), m => person_v(m, "PERSON", "ZZZZ", "ZZJB010102", "J"));
		type(sc, "TESTER");
		type(sc, "SECRET");
		string args_s = mt.get_tmp_file_s("ARGS.TXT");
		File.WriteAllText(mt.get_tmp_file_s("REC.SH"), "#!/bin/sh\necho \"$@\" >> " + args_s + "\n");
		System.Diagnostics.Process.Start("chmod", "+x " + mt.get_tmp_file_s("REC.SH")).WaitForExit();
		mt.z_n.os_c = 'W';
		mt.z_n.exe_name_s = mt.get_tmp_file_s("REC.SH");
		for (int i = 0; i < 4; i++) sc.ContextMenu.MenuItems[i].PerformClick();
		mt.z_n.os_c = 'U';
		for (int i = 0; i < 50 && (!File.Exists(args_s) || File.ReadAllLines(args_s).Length < 4); i++) System.Threading.Thread.Sleep(100);
		string[] line_sx = File.ReadAllLines(args_s);
		Array.Sort(line_sx);
		string pass_s = " ZZZZZZ_ARG_PERSON=TESTER ZZZZZZ_ARG_PERMISSION=ZZZZ ZZZZZZ_ARG_PERSON_NAME=Test%0020Person ZZZZZZ_ARG_SECURITY=PERSON ZZZZZZ_ARG_PASS=";
		string[] job_sx = { "ZZJB0101", "ZZZZ010101", "ZZZZ010111", "ZZZZ010201" };
		string[] more_sx = { "", " ZZZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZZZ_ARG_JOB=ZZJB010102", "", " ZZZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZZZ_ARG_JOB=ZZJB010102" };
		for (int i = 0; i < 4; i++)
			Assert.Matches("^EN 30/600 SERVER_SYS.I " + job_sx[i] + " REAL" + pass_s + "[0-9A-F]{15}" + job_sx[i] + more_sx[i] + "$", line_sx[i]);
		menu_n((line_sx[0] + " ZZZZZZ_ABORT=NO").Split(' '), out mt);
		Assert.Equal(new[] { "M", "TESTER", "PERSON", "ZZJB010100" }, new[] { "" + mt.program_c, mt.z_n.person_s, mt.z_n.person_security_s, mt.z_n.job_s });
		Assert.True(mt.program_n.find_name_b("MENU"));
		Assert.Equal("ZZJB010100", mt.program_n.find_name_data_n.data_s);
	}

	// Job 2: job ZZJB010102 asks for a login (security J); a wrong password is refused with the count
	// of failures, the right one passes pwd_s's comparison and the person's job row
	[Fact]
	public void login_checks_person_and_password()
	{
		ii_z_mt_l mt;
		ii_sc_l sc = menu_n(new[] { "EN", "30/600", "SERVER_SYS.I", "ZZJB010102", "ZZZZZZ_ABORT=NO" }, out mt,
			m => job_v(m, "ZZJB010102", "J", "TEXT_EN.TXT"), m => person_v(m, "PERSON", "ZZZZ", "ZZJB010102", "J"));
		Assert.Equal("PASSWORD", mt.program_n.now_kind_s);
		type(sc, "TESTER");
		type(sc, "wrong");
		Assert.Equal("Person|TESTER|Password|*****|1/5||", row(mt, 2));
		Assert.Equal(new object[] { "1" }, rows_x(mt, "SELECT SYSTEM_ERROR_COUNT FROM $_I_SECURITY_TABLE WHERE SYSTEM_PERSON='TESTER'"));
		type(sc, "");
		type(sc, "secret");	// the field keeps it in capitals
		Assert.True(mt.program_n.sw_security_b);
		Assert.StartsWith("Test Person|", row(mt, 1));
		Assert.Equal(new object[] { "0", mt.z_n.computer_s }, rows_x(mt, "SELECT SYSTEM_ERROR_COUNT,USE_COMPUTER FROM $_I_SECURITY_TABLE WHERE SYSTEM_PERSON='TESTER'"));
	}

	// Job 3: at 07:30 the time table names job ZZJB5001; its two steps run their BEGIN sections, in
	// their order on each engine; the time table and log get their values as parameters (a step
	// name with quotes comes back as it was)
	[Theory]
	[InlineData("POSTGRESQL")]
	[InlineData("MYSQL")]
	[InlineData("D")]
	public void time_job_runs_its_steps(string db_soft_s)
	{
		ii_z_mt_l mt = time_run_n("30", "/", db_soft_s);
		Assert.Equal("", mt.z_n.err_s);
		Assert.Equal("ZZJB500101\nZZJB500102\n", File.ReadAllText(mt.get_tmp_file_s("STEPS.CSV")));
		Assert.Equal(new object[] { "BEGIN", "ZZJB5001", "ALL", "END", "ZZJB5001", "ALL", "START", "ZZJB500101", "Step 01", "START", "ZZJB500102", "O'Neil's run",
			"STOP", "ZZJB500101", "Step 01", "STOP", "ZZJB500102", "O'Neil's run" },
			rows_x(mt, "SELECT SYSTEM_STATUS,SYSTEM_JOB,SYSTEM_NAME FROM $_I_TIME_LOG_TABLE WHERE SYSTEM_JOB LIKE 'ZZJB%' ORDER BY 1,2"));
		Assert.Equal(new object[] { "", mt.begin_time_s, mt.end_time_s, "" }, rows_x(mt, "SELECT SYSTEM_STATUS,SYSTEM_BEGIN_TIME,SYSTEM_END_TIME,SYSTEM_ERROR FROM $_I_TIME_TABLE WHERE SYSTEM_MIN='30'"));
	}

	// Job 4: the CGI page of job ZZJB800001 (security P: the person logs in with the POST request); with
	// a wrong password the page says so (error_v) and shows the login form again, and no step runs: no
	// file, no use row
	const string FORM = "<form action=\"real_en_ZZJB800001.x\" method=\"post\">\n<input type=\"hidden\" name=\"_job\" value=\"zzjb800001\">\n<br>\n"
		+ "<br>PERSON <input type=\"text\" name=\"_person\" size=\"8\" maxlength=\"8\"\n value=\"tester\">\nPASSWORD <input type=\"password\" name=\"_password\" size=\"16\" maxlength=\"16\">\n"
		+ "<input type=\"submit\" value=\"EXECUTION\"></form>\n";
	[Theory]
	[InlineData("secret", FORM, "World \u00e9,TESTER\n", "TESTER 1")]
	[InlineData("wrong", "<div class=\"red\">*ERROR* PERSON OR PASSWORD</div>\n" + FORM, "", "")]
	public void cgi_page_runs_the_job(string password_s, string body_s, string csv_s, string use_s)
	{
		ii_z_mt_l mt = time_n(true);
		job_v(mt, "ZZJB800001", "P", "PAGE_EN.TXT");
		person_v(mt, "PERSON", "ZZZZ");
		sql_v(mt, "DELETE FROM $_I_USE_TABLE WHERE SYSTEM_JOB='ZZJB800001'");
		bool begin_b;
		string page_s = cgi_s(mt, "/I.SYS/ixtime.exe/real_en_ZZJB800001.x", "POST", "_person=tester&_password=" + password_s + "&name=World+%C3%A9", true, out begin_b);
		Assert.StartsWith("Content-Type: text/html;\n\n<!DOCTYPE html><html lang=\"en\">", page_s);
		Assert.EndsWith("</style>\n</head><body>\n" + body_s + "</body></html>\n", page_s);
		Assert.Equal(csv_s, File.Exists(mt.get_tmp_file_s("PAGE.CSV")) ? File.ReadAllText(mt.get_tmp_file_s("PAGE.CSV")) : "");
		Assert.Equal(use_s, string.Join(" ", rows_x(mt, "SELECT SYSTEM_PERSON,SYSTEM_USE FROM $_I_USE_TABLE WHERE SYSTEM_JOB='ZZJB800001'")));
	}

	//=== the rules the jobs rest on ===

	// Job codes: ixmenu's (four letters, short ones filled with Z, then pairs 00-40), ixtime's
	// (by code or by the time table's one row at HH:MM; steps from 50 on) and the CGI page's (four
	// letters but W-Y, then 80 and four digits)
	[Theory]
	[InlineData("A1", "MENU0(ZZA1)")]
	[InlineData("ZZJB50", "MENU1(50)")]
	[InlineData("ZZJB0141", "menu2(41)")]
	[InlineData("ZZJB01010X", "menu3(0X)")]
	public void menu_job_code_is_checked(string job_s, string err_s)
	{
		ii_z_mt_l mt;
		menu_n(new[] { "EN", "30/600", "SERVER_SYS.I", job_s, "ZZZZZZ_ABORT=NO" }, out mt);
		Assert.Equal(err_s, abort_s(mt));
	}

	[Theory]
	[InlineData("30", "ZZJB0101", "menu1<'50'")]
	[InlineData("31", "/", "TIME (07:31) Error")]
	[InlineData("30", "ZZJB5099", "JOB NOT FOUND(ZZJB5099  )")]
	public void time_job_code_is_checked(string mm_s, string job_s, string err_s)
	{
		Assert.Equal(err_s, time_run_n(mm_s, job_s).z_n.err_s);
	}

	[Theory]
	[InlineData("ZZJB800001", true)]
	[InlineData("VZJB800001", true)]
	[InlineData("WZJB800001", false)]
	[InlineData("ZZJB700001", false)]
	[InlineData("ZZJB80000A", false)]
	[InlineData("ZZJB80001", false)]
	public void cgi_job_code_is_checked(string job_s, bool ok_b)
	{
		Assert.Equal(ok_b, new ii_cgi_l(new ii_z_l("TIME"), null).job_b(job_s));
	}

	// read_etc_b: the fix data's VERSION1 must be this program's, VERSION2 no newer; the jobs that
	// mend the fix data (ZZZZ010511 ..) are not asked for VERSION2
	[Theory]
	[InlineData("21", "1", "ZZJB010101", "@ZZZZZZ_VERSION1(21) != 22 UNMATCH")]
	[InlineData("2X", "1", "ZZJB010101", "@ZZZZZZ_VERSION1 NOT NUMERIC")]
	[InlineData("22", "2", "ZZJB010101", "@ZZZZZZ_VERSION2(2) > 1 UNMATCH(RUN ZZZZ010511)")]
	[InlineData("22", "2", "ZZZZ010511", "not found menu (ZZZZ010511)")]
	public void fix_data_versions_are_checked(string version1_s, string version2_s, string job_s, string err_s)
	{
		ii_z_mt_l mt = null;
		fix_v(version1_s, version2_s, () => menu_n(new[] { "EN", "30/600", "SERVER_SYS.I", job_s, "ZZZZZZ_ABORT=NO" }, out mt));
		Assert.Equal(err_s, abort_s(mt));
	}

	// The pass that process_i hands on (pass_menu_s of the person, its security, the login's date,
	// the time, and the job): taken for its job, on the login's day, made up to nine seconds before
	[Theory]
	[InlineData(0, 0, "ZZJB0101", "PERSON")]
	[InlineData(8, 0, "ZZJB0101", "PERSON")]
	[InlineData(12, 0, "ZZJB0101", "")]
	[InlineData(0, -1, "ZZJB0101", "")]
	[InlineData(0, 0, "ZZJB0102", "")]
	public void pass_is_taken_for_its_job_and_time(int back_i, int day_i, string job_s, string security_s)
	{
		ii_z_mt_l mt = new ii_z_mt_l(new ii_z_l("MENU"));
		option_v(mt);
		mt.z_n.person_s = "TESTER";
		mt.z_n.person_permission_s = "ZZZZ";
		mt.pass_date_s = DateTime.Now.AddDays(day_i).ToString("yyyyMMdd");
		string pass_s = mt.pass_menu_s("PERSON", DateTime.Now.AddSeconds(-back_i).ToString("HHmmss")) + job_s;
		menu_n(new[] { "EN", "30/600", "SERVER_SYS.I", "ZZJB0101", "REAL", "ZZZZZZ_ARG_PERSON=TESTER", "ZZZZZZ_ARG_PERMISSION=ZZZZ", "ZZZZZZ_ARG_SECURITY=PERSON", "ZZZZZZ_ARG_PASS=" + pass_s, "ZZZZZZ_ABORT=NO" }, out mt);
		Assert.Equal(security_s, mt.z_n.person_security_s);
	}

	// check_permission_b (a program called with a permission) and menu_check_b (a control): outside
	// a ZZZZ menu only an A menu's program may use controls and none may call; inside the menu, a
	// person's permission must be the program's, or either ZZZZ
	[Theory]
	[InlineData("ZZZZ", "MENU", "J", "AB01", "AB01", "", "")]
	[InlineData("ZZZZ", "MENU", "J", "AB01", "AB02", "(P=) _PERSON_PERMISSION!='AB02'", "")]
	[InlineData("ZZZZ", "MENU", "X", "ZZZZ", "AB01", "(P=) _MENU_SECURITY='X'", "")]
	[InlineData("ZZZZ", "MENU", "J", "AB01", "AB0", "(P=) @LENGTH!=4 (AB0)", "")]
	[InlineData("AB01", "MENU", "A", "ZZZZ", "ZZZZ", "(P=) _MENU_PERMISSION!='ZZZZ'", "")]
	[InlineData("AB01", "MENU", "J", "ZZZZ", "ZZZZ", "(P=) _MENU_PERMISSION!='ZZZZ'", "(P=) _MENU_SECURITY!='A'")]
	[InlineData("AB01", "TIME", "J", "ZZZZ", "ZZZZ", "(P=) _MENU_PERMISSION!='ZZZZ'", "(P=) _MENU_PERMISSION!='ZZZZ'")]
	[InlineData("ZZZZ", "TIME", "X", "AB01", "AB02", "", "")]
	public void permission_is_checked(string menu_permission_s, string main_s, string menu_security_s, string person_permission_s, string permission_s, string check_s, string menu_s)
	{
		ii_z_l z = new ii_z_l(main_s);
		ii_z_mt_l mt = new ii_z_mt_l(z);
		z.menu_permission_s = menu_permission_s;
		z.menu_security_s = menu_security_s;
		z.person_permission_s = person_permission_s;
		Assert.Equal(new[] { check_s, menu_s }, new[] { mt.check_permission_b(permission_s, "P=") ? "" : z.err_s, mt.menu_check_b("P=") ? "" : z.err_s });
	}

	// password_b (here the CGI page's: person and password from the request): ADMIN, or PERSON on a
	// P menu, with the menu's permission or ZZZZ passes (security_check_b), and in TEST mode anyone
	// but GUEST, but on an A menu; the others need the job's row or a group's, inside its dates
	[Theory]
	[InlineData("ADMIN", "AB01", "J", "AB01", "REAL", "", true)]
	[InlineData("PERSON", "AB01", "P", "ZZZZ", "REAL", "", true)]
	[InlineData("PERSON", "AB01", "P", "AB02", "REAL", "", false)]
	[InlineData("PERSON", "ZZZZ", "J", "AB01", "TEST", "", true)]
	[InlineData("GUEST", "ZZZZ", "J", "ZZZZ", "TEST", "", false)]
	[InlineData("PERSON", "ZZZZ", "A", "ZZZZ", "TEST", "", false)]
	[InlineData("PERSON", "ZZZZ", "J", "ZZZZ", "REAL", "J", true)]
	[InlineData("PERSON", "ZZZZ", "J", "ZZZZ", "REAL", "J-", false)]
	[InlineData("PERSON", "ZZZZ", "J", "ZZZZ", "REAL", "G", true)]
	public void job_needs_the_persons_security_or_a_job_row(string mark_s, string person_permission_s, string menu_security_s, string menu_permission_s, string test_s, string row_s, bool ok_b)
	{
		ii_z_mt_l mt = time_n(true);
		person_v(mt, mark_s, person_permission_s, "ZZJB800002", row_s);
		ii_z_l z = mt.z_n;
		z.sw_cgi = 1;
		z.person_cgi_s = "tester";
		z.password_cgi_s = "secret";
		z.job_s = "ZZJB800002";
		z.menu_security_s = menu_security_s;
		z.menu_permission_s = menu_permission_s;
		z.test_s = test_s;
		mt.program_list_n = new ii_program_list_l(z, mt);
		Assert.Equal(ok_b, mt.program_n.password_b(0));
	}

	// The request: PATH_INFO ../real_|test_<la>_<job>.<ext>, then name=value pairs (GET query or POST
	// body), %XX and + decoded as UTF-8: #_JOB, #_PERSON and #_PASSWORD for the page, other names
	// common data (#NAME); a bad one gives the error page (abort_v)
	[Theory]
	[InlineData("/c/real_en_ZZJB800001.x", "GET", "name=A+B%21", "ZZJB800001 A B!")]
	[InlineData("/c/test_en_ZZJB800001.x", "POST", "name=%E6%97%A5&_job=zzjb800002", "ZZJB800002 \u65e5")]
	[InlineData("/c/real_en_ZZJB8000.x", "GET", "", "PATH_INFO(length(over 18))")]
	[InlineData("/c/life_en_ZZJB800001.x", "GET", "", "PATH_INFO(real_/test_)")]
	[InlineData("/c/real_enXZZJB800001.x", "GET", "", "PATH_INFO(not(_,8))")]
	[InlineData("/c/real_en_ZZJB700001.x", "GET", "", "PATH_INFO(not found job)")]
	[InlineData("/c/real_en_ZZJB800001.x", "GET", "name", "NAME=VALUE[name]")]
	[InlineData("/c/real_en_ZZJB800001.x", "GET", "name=%4", "ENCODE VALUE[name=%4]")]
	[InlineData("/c/real_en_ZZJB800001.x", "POST", "_job=zzjb70001", "_JOB[ZZJB70001]")]
	public void request_is_parsed(string path_s, string method_s, string query_s, string got_s)
	{
		ii_z_mt_l mt = time_n(true);
		bool begin_b;
		string[] line_sx = cgi_s(mt, path_s, method_s, query_s, false, out begin_b).Split('\n');
		int i = Array.FindIndex(line_sx, l => l.Contains("( program error )"));
		Assert.Equal(got_s, begin_b ? mt.z_n.job_s + " " + (mt.get_name_b(mt.z_n.common_a, "#NAME") ? mt.get_name_data_n.data_s : "") : line_sx[i + 1].Replace("<br>", ""));
	}

	// A failing time job: the step's error goes to the time table (ERROR), the time log and the trace
	// (I/TMP/_TRACE_TIME.TXT); one before the steps (the fix data) to I/TMP/ERROR_<job>.TXT
	[Theory]
	[InlineData("22", "ERROR", "_TRACE_TIME.TXT", "*?(ERROR)?*program is null")]
	[InlineData("21", "", "ERROR_ZZJB5002  .TXT", "ERROR(ZZJB5002  )not equal (@ZZZZZZ_VERSION1(21) != 22)")]
	public void time_job_failure_is_logged(string version1_s, string status_s, string file_s, string text_s)
	{
		ii_z_mt_l mt = null;
		fix_v(version1_s, "1", () => mt = time_run_n("32", "/"));
		Assert.Contains(text_s, File.ReadAllText(mt.get_tmp_file_s(file_s)));
		Assert.Equal(new object[] { status_s }, rows_x(mt, "SELECT SYSTEM_STATUS FROM $_I_TIME_TABLE WHERE SYSTEM_MIN='32'"));
	}
}
