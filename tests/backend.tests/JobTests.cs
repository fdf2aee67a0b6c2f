using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Xunit;

// Job and menu mode, login, ixtime's timed batch job and CGI page (README, "Jobs behind the option
// file"): each begins behind option_b, by setting what it sets, on the PostgreSQL that .ci/run starts.
public class JobTests
{
	const string PW = "ii_db_pass";
	const BindingFlags ST = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
	// ixtime_l is internal, and the build writes no InternalsVisibleTo: its statics by reflection
	static readonly Type TIME = typeof(ixmenu_l).Assembly.GetType("ixtime_l");
	static object time(string name_s, params object[] a) { return TIME.GetMethod(name_s, ST).Invoke(null, a); }
	static FieldInfo field(string name_s) { return TIME.GetField(name_s, ST); }

	// What option_b sets from the option file, set directly (the file's check stays in force)
	static void option_v(ii_z_mt_l mt)
	{
		ii_z_l z = mt.z_n;
		z.lang_system_s = "ENU";
		z.server_name_s = "localhost";
		z.system_s = z.system_name_s = "SYS";
		mt.set_db_soft_v("POSTGRESQL");
		z.setup_s = "SETUP";
		z.password_real_s = ii_password_l.pwddb_s(PW, "_PASSWORD_REAL", z, "IN");
	}

	// SQL as DBO; "$" stands for the system tables' prefix
	static void sql_v(ii_z_mt_l mt, params string[] sql_sx)
	{
		foreach (string s in sql_sx)
			Assert.True(0 == mt.sql_n.sql_dbo_zzzz(s.Replace("$", mt.sql_n.m_real_dbo_zzzzzz_s())), mt.z_n.err_s + " " + s);
	}

	// A menu row (MENU0..3, security, name) and its job's program from examples/, and the fix data
	static void job_v(ii_z_mt_l mt, string job_s, string security_s, string file_s)
	{
		string[] w = { job_s.Substring(0, 4), job_s.Substring(4, 2), job_s.Substring(6, 2), job_s.Substring(8, 2) };
		sql_v(mt, "DELETE FROM $_I_MENU_TABLE WHERE SYSTEM_MENU0='" + w[0] + "' AND SYSTEM_MENU1='" + w[1] + "' AND SYSTEM_MENU2='" + w[2] + "' AND SYSTEM_MENU3='" + w[3] + "'",
			"INSERT INTO $_I_MENU_TABLE(SYSTEM_LANG,SYSTEM_MENU0,SYSTEM_MENU1,SYSTEM_MENU2,SYSTEM_MENU3,SYSTEM_SECURITY,SYSTEM_MENU) VALUES('EN','" + w[0] + "','" + w[1] + "','" + w[2] + "','" + w[3] + "','" + security_s + "','Step " + w[3] + "')",
			"DELETE FROM $_I_PROGRAM_TABLE WHERE SYSTEM_JOB='" + job_s + "'",
			"DELETE FROM $_ETC_TABLE WHERE SYSTEM_KEY1='ZZZZZZ_@'",
			"INSERT INTO $_ETC_TABLE(SYSTEM_KEY1,SYSTEM_KEY2,SYSTEM_ETC) VALUES('ZZZZZZ_@','ZZZZZZ_VERSION1','" + ii_version_l.VERSION1 + "')",
			"INSERT INTO $_ETC_TABLE(SYSTEM_KEY1,SYSTEM_KEY2,SYSTEM_ETC) VALUES('ZZZZZZ_@','ZZZZZZ_VERSION2','" + ii_version_l.VERSION2 + "')");
		string[] line_sx = File.ReadAllLines(Path.Combine(TestDrive.root_s(), "examples", file_s));
		for (int i = 0; i < line_sx.Length; i++)
			sql_v(mt, "INSERT INTO $_I_PROGRAM_TABLE(SYSTEM_JOB,SYSTEM_SEQ,SYSTEM_PROGRAM) VALUES('" + job_s + "'," + i + "," + mt.sql_char_s(line_sx[i]) + ")");
	}

	// A person of the security data (password as pwd_s keeps it) and the jobs it may run
	static void person_v(ii_z_mt_l mt, string mark_s, string permission_s, string password_s, params string[] job_sx)
	{
		sql_v(mt, "DELETE FROM $_I_SECURITY_TABLE WHERE SYSTEM_PERSON='TESTER'", "DELETE FROM $_I_SECURITY_J_TABLE WHERE SYSTEM_PERSON='TESTER'",
			"INSERT INTO $_I_SECURITY_TABLE(SYSTEM_PERSON,SYSTEM_PASSWORD,SYSTEM_SECURITY_MARK,SYSTEM_PERSON_NAME,SYSTEM_PERMISSION) VALUES('TESTER','"
			+ ii_password_l.pwd_s("TESTER", mt.z_n.setup_s, password_s, mt.z_n) + "','" + mark_s + "','Test Person','" + permission_s + "')");
		foreach (string job_s in job_sx) sql_v(mt, "INSERT INTO $_I_SECURITY_J_TABLE(SYSTEM_PERSON,SYSTEM_JOB) VALUES('TESTER','" + job_s + "')");
	}

	static void call(ii_sc_l sc, string name_s, object e)
	{
		typeof(ii_sc_l).GetMethod(name_s, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), e.GetType() }, null).Invoke(sc, new[] { null, e });
	}

	// Typed text (a key down clears Ctrl), then Enter
	static void type(ii_sc_l sc, string s)
	{
		foreach (char c in s)
		{
			call(sc, "key_down_v", new System.Windows.Forms.PreviewKeyDownEventArgs(System.Windows.Forms.Keys.ShiftKey));
			call(sc, "key_press_v", new System.Windows.Forms.KeyPressEventArgs(c));
		}
		call(sc, "key_down_v", new System.Windows.Forms.PreviewKeyDownEventArgs(System.Windows.Forms.Keys.Enter));
	}

	static string row(ii_z_mt_l mt, int y)
	{
		string s = "";
		foreach (ii_paint_l t in mt.program_n.paint_list_n.paint_a) if (t.y == y) s += t.data_s + "|";
		return s;
	}

	// ixmenu_l.Main's start in job mode (LANG conn/sql OPTIONFILE JOB ...) as far as the option file,
	// which refuses (there is none); then behind it: what option_b sets and the refusal undone,
	// the rows, and ii_sc_l's start from the job code on (arg_v(3))
	static ii_sc_l menu_n(string[] arg_sx, out ii_z_mt_l mt, params Action<ii_z_mt_l>[] rows_vx)
	{
		TestDrive.make_s();
		ixmenu_l form_n = new ixmenu_l(arg_sx, new ii_z_l("MENU"));
		ii_sc_l sc = (ii_sc_l)typeof(ixmenu_l).GetField("sc_n", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form_n);
		mt = (ii_z_mt_l)typeof(ii_sc_l).GetField("z_mt_n", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sc);
		Assert.Contains(arg_sx[2], File.ReadAllText(mt.get_tmp_file_s("ZZZZZZ_ABORT.TXT")));
		option_v(mt);
		mt.sw_err = mt.z_n.SW_OFF; mt.z_n.sw_program = 0; form_n.sw_close = 0;
		foreach (Action<ii_z_mt_l> rows_v in rows_vx) rows_v(mt);
		typeof(ii_sc_l).GetMethod("arg_v", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sc, new object[] { 3 });
		form_n.Show();
		System.Windows.Forms.Application.DoEvents();
		mt.sw_focus = mt.z_n.FOCUS_ON_TO_ON;
		return sc;
	}

	[System.Runtime.InteropServices.DllImport("libc")] static extern int dup(int fd);
	[System.Runtime.InteropServices.DllImport("libc")] static extern int dup2(int fd, int fd2);

	// The CGI request as a web server hands it on (PATH_INFO, REQUEST_METHOD, QUERY_STRING or a
	// POST body on standard input), then time_v's part behind its option file: begin_b, the
	// program list, job_v; the page is what reaches standard output (fd 1)
	static string cgi_s(ii_z_mt_l mt, string path_s, string method_s, string query_s)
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
			if (mt.cgi_n.begin_b(path_s))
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

	// ixtime_l.time_v's start as far as the option file, for a batch run (arguments 0 and 3) or a
	// CGI one, with the statics as Main finds them; then what option_b sets
	static ii_z_mt_l time_n(bool cgi_b)
	{
		TestDrive.make_s();
		TIME.TypeInitializer.Invoke(null, null);
		ii_z_l z = new ii_z_l("TIME");
		ii_z_mt_l mt = new ii_z_mt_l(z);
		field("z_n").SetValue(null, z);
		field("z_mt_n").SetValue(null, mt);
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
		option_v(mt);
		return mt;
	}

	static ArrayList rows_a(ii_z_mt_l mt, string sql_s)
	{
		ArrayList a = new ArrayList();
		Assert.True(0 == mt.sql_n.sql_dbo_zzzz(a, sql_s.Replace("$", mt.sql_n.m_real_dbo_zzzzzz_s())), mt.z_n.err_s);
		return a;
	}

	// Job 3: at 07:30 the time table names job ZZJB5001; its two steps run their BEGIN sections
	[Fact]
	public void time_job_runs_its_steps()
	{
		string[] arg_sx = { "EN", "30", "600", "REAL", "SYS", "", "07", "30", "/", "ALL", "-" };
		ii_z_mt_l mt = time_n(false);
		job_v(mt, "ZZJB500101", " ", "STEP_EN.TXT");
		job_v(mt, "ZZJB500102", " ", "STEP_EN.TXT");
		sql_v(mt, "DELETE FROM $_I_TIME_TABLE WHERE SYSTEM_MENU0='ZZJB'", "DELETE FROM $_I_TIME_LOG_TABLE WHERE SYSTEM_JOB LIKE 'ZZJB%'",
			"INSERT INTO $_I_TIME_TABLE(SYSTEM_HH,SYSTEM_MIN,SYSTEM_MENU0,SYSTEM_MENU1,SYSTEM_MENU2) VALUES('07','30','ZZJB','50','01')");
		time("job_v", (object)arg_sx);
		Assert.Equal("", mt.z_n.err_s);
		Assert.Equal("ZZJB500101\nZZJB500102\n", File.ReadAllText(mt.z_n.get_tmp_path_s(mt.z_n.dir_s) + "STEPS.CSV"));
		Assert.Equal(new object[] { "BEGIN", "START", "STOP", "START", "STOP", "END" }, rows_a(mt, "SELECT SYSTEM_STATUS FROM $_I_TIME_LOG_TABLE WHERE SYSTEM_JOB LIKE 'ZZJB%' ORDER BY SYSTEM_TIME").ToArray());
	}

	// Job 1: job mode, job ZZJB010101 (no login: security X) read from the menu and program tables
	[Fact]
	public void menu_job_runs_its_program_from_the_database()
	{
		ii_z_mt_l mt;
		menu_n(new[] { "EN", "30/600", "SERVER_SYS.I", "ZZJB010101", "ZZZZZZ_ABORT=NO" }, out mt, m => job_v(m, "ZZJB010101", "X", "TEXT_EN.TXT"));
		Assert.Equal(mt.z_n.SW_OFF, mt.sw_err);
		Assert.Equal('J', mt.program_c);
		Assert.Equal("Step 01", mt.z_n.job_name_s);
		Assert.True(mt.program_n.find_name_b("LABEL"));
		Assert.Equal("A01-Widget (A01)", mt.program_n.find_name_data_n.data_s);
	}

	// Job 2: job ZZJB010102 asks for a login (security J); a wrong password is refused, the right one
	// passes pwd_s's comparison and the person's job row
	[Fact]
	public void login_checks_person_and_password()
	{
		ii_z_mt_l mt;
		ii_sc_l sc = menu_n(new[] { "EN", "30/600", "SERVER_SYS.I", "ZZJB010102", "ZZZZZZ_ABORT=NO" }, out mt,
			m => job_v(m, "ZZJB010102", "J", "TEXT_EN.TXT"), m => person_v(m, "PERSON", "ZZZZ", "SECRET", "ZZJB010102"));
		Assert.Equal("PASSWORD", mt.program_n.now_kind_s);
		type(sc, "TESTER");
		type(sc, "wrong");
		Assert.Equal("Person|TESTER|Password|*****|1/5||", row(mt, 2));
		Assert.Equal(new object[] { "1" }, rows_a(mt, "SELECT SYSTEM_ERROR_COUNT FROM $_I_SECURITY_TABLE WHERE SYSTEM_PERSON='TESTER'").ToArray());
		type(sc, "");
		type(sc, "secret");	// the field keeps it in capitals
		Assert.True(mt.program_n.sw_security_b);
		Assert.Equal("Test Person", mt.z_n.person_name_s);
		Assert.StartsWith("Test Person|", row(mt, 1));
		Assert.Equal(new object[] { "0", mt.z_n.computer_s }, rows_a(mt, "SELECT SYSTEM_ERROR_COUNT,USE_COMPUTER FROM $_I_SECURITY_TABLE WHERE SYSTEM_PERSON='TESTER'").ToArray());
	}

	// Job 4: the CGI page of job ZZJB800001 (security P: the person logs in with the request)
	[Fact]
	public void cgi_page_runs_the_job()
	{
		ii_z_mt_l mt = time_n(true);
		job_v(mt, "ZZJB800001", "P", "PAGE_EN.TXT");
		person_v(mt, "PERSON", "ZZZZ", "SECRET");
		string page_s = cgi_s(mt, "/I.SYS/ixtime.exe/real_en_ZZJB800001.x", "GET", "_person=tester&_password=secret&name=World+%C3%A9");
		Assert.StartsWith("Content-Type: text/html;\n\n<!DOCTYPE html><html lang=\"en\">", page_s);
		Assert.EndsWith("</head><body>\n<form action=\"real_en_ZZJB800001.x\" method=\"post\">\n<input type=\"hidden\" name=\"_job\" value=\"zzjb800001\">\n<br>\n"
			+ "<br>PERSON <input type=\"text\" name=\"_person\" size=\"8\" maxlength=\"8\"\n value=\"tester\">\nPASSWORD <input type=\"password\" name=\"_password\" size=\"16\" maxlength=\"16\">\n"
			+ "<input type=\"submit\" value=\"EXECUTION\"></form>\n</body></html>\n", page_s);
		Assert.Equal("World \u00e9,TESTER\n", File.ReadAllText(mt.get_tmp_file_s("PAGE.CSV")));
	}
}
