using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

// Messages between programs, the file service, the serial port (a socat pty pair stands in for the
// device), URL download and the trace and error logs, through the objects that the programs' starts
// join: ii_z_mt_l's socket_n and url_n, ii_program_l's serialport_nx.
public class CommsTests
{
	// ixmenu's start in file mode (window under Xvfb) with ZZZZZZ_ABORT=NO (no error dialog), the
	// drive as the working folder and examples/COMMS_EN.TXT in it; the form's ii_z_mt_l comes out
	// through its private fields.
	static ixmenu_l menu(out ii_z_mt_l mt, params string[] args)
	{
		Directory.SetCurrentDirectory(TestDrive.make_s());
		File.Copy(Path.Combine(TestDrive.root_s(), "examples", "COMMS_EN.TXT"), "COMMS_EN.TXT");
		File.Copy("COMMS_EN.TXT", "TRACE_COMMS_EN.TXT");
		ixmenu_l form = new ixmenu_l(args.Concat(new[] { "ZZZZZZ_ABORT=NO" }).ToArray(), new ii_z_l("MENU"));
		mt = (ii_z_mt_l)field(field(form, "sc_n"), "z_mt_n");
		return form;
	}
	static object field(object o, string name) =>
		o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

	// A program without a window, as ixtime's start makes it.
	static ii_z_mt_l batch()
	{
		ii_z_l z = new ii_z_l("TIME");
		ii_z_mt_l mt = new ii_z_mt_l(z);
		mt.program_list_n = new ii_program_list_l(z, mt);
		z.server_name_s = "localhost";
		return mt;
	}
	static string tmp(string name) => Path.Combine(Environment.GetEnvironmentVariable("II_OS_DRIVE"), "I", "TMP", name);
	static Process run(string file, string args, string dir = null)
	{
		ProcessStartInfo p = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = dir ?? "" };
		return Process.Start(p);
	}
	static void wait(Func<bool> done)
	{
		for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
	}
	// Mono binds every socket with SO_REUSEADDR, so a receive shows in ii_socket_l's listeners.
	static bool receiving(ii_z_mt_l mt) => null != field(mt.socket_n, "receive4_n");

	[Fact]
	public void message_from_one_program_is_received_by_another()
	{
		// A program's end cancels its receive.
		ixmenu_l form = menu(out ii_z_mt_l b, "COMMS_EN.TXT");
		Assert.Equal(0, b.socket_n.receive("9", b.z_n, b));
		Assert.True(receiving(b));
		form.Dispose();
		Assert.False(receiving(b));
		menu(out b, "COMMS_EN.TXT");
		ii_z_mt_l a = batch();
		a.z_n.job_s = "ABCD010203";
		Assert.Equal(0, b.socket_n.receive("9", b.z_n, b));
		Assert.Equal(0, a.socket_n.send("9", "localhost", "hello", a.z_n));
		wait(() => b.z_n.receive_sw_s == "1");
		Assert.Equal("hello", b.z_n.receive_s.TrimEnd());
		Assert.Equal("ABCD010203", b.z_n.receive_job_s);
		Assert.Equal(Environment.MachineName.ToUpper(), b.z_n.receive_computer_name_s);
		// The UDP timer ends the wait once the keyboard is idle, and cancels the receive.
		b.sw_keyboard = 1;
		wait(() => !receiving(b));
		Assert.False(receiving(b));
	}

	// A section's SEND{no}{names}{message} (examples/SEND_EN.TXT) reaches a receiving program.
	[Fact]
	public void section_send_is_received_by_another_program()
	{
		ixmenu_l form = menu(out ii_z_mt_l b, "COMMS_EN.TXT");
		Assert.Equal(0, b.socket_n.receive("7", b.z_n, b));
		new ixmenu_l(new[] { Path.Combine(TestDrive.root_s(), "examples", "SEND_EN.TXT"), "ZZZZZZ_ABORT=NO" }, new ii_z_l("MENU")).Dispose();
		wait(() => b.z_n.receive_sw_s == "1");
		Assert.Equal("hello", b.z_n.receive_s.TrimEnd());
		form.Dispose();
	}

	// The receiver keeps only messages signed with its setup (pwd15_setup_s) and of its test mode.
	[Theory]
	[InlineData("OTHER", "REAL")]
	[InlineData("", "TEST")]
	public void message_with_a_wrong_header_or_test_mode_is_refused(string setup, string test)
	{
		TestDrive.make_s();
		ii_z_mt_l a = batch(), b = batch();
		a.z_n.setup_s = setup;
		a.z_n.test_s = test;
		b.socket_n.receive("8", b.z_n, b);
		a.socket_n.send("8", "localhost", "hello", a.z_n);
		Thread.Sleep(300);
		b.socket_n.receive_cancel();
		Assert.Equal("", b.z_n.receive_sw_s);
	}

	// The file service's other end on SERVICE_PORT_NO (no server is in the code): it checks the
	// request's signature as client() makes it, then runs ii_socket_l's read (download) or write
	// (upload); read's file error goes back as a '9' frame.
	static Thread service(string file, string t1)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, new ii_z_l("TIME").SERVICE_PORT_NO);
		l.Start();
		Thread t = new Thread(() =>
		{
			Socket s = l.AcceptSocket();
			l.Stop();
			ii_z_l z = new ii_z_l("TIME") { server_name_s = "localhost" };
			byte[] b = new byte[1026];
			string req = Encoding.UTF8.GetString(b, 0, s.Receive(b)), sign = req.Substring(1, 15), body = req.Substring(16);
			string t2 = z.substring_s(z.date_time_s(z.date_time_now_s(), 0), 8, 6);
			ii_socket_l so = new ii_socket_l();
			if (sign != ii_password_l.pwd15_server_name_s(z, body + t1) && sign != ii_password_l.pwd15_server_name_s(z, body + t2))
				s.Send(Encoding.UTF8.GetBytes("9bad sign"));
			else if (body.StartsWith("0SERVER_GET ") && -1 == so.read(s, file, z))
				s.Send(Encoding.UTF8.GetBytes("9" + z.err_s));
			else if (body.StartsWith("0SERVER_PUT "))
			{
				s.Send(new byte[] { (byte)'0' });
				so.write(s, file, z);
				s.Send(new byte[] { (byte)'0' });
			}
			s.Close();
		});
		t.Start();
		return t;
	}

	[Theory]
	[InlineData("SERVER_GET")]
	[InlineData("SERVER_PUT")]
	public void file_goes_over_the_socket_to_and_from_the_service(string cmd)
	{
		string srv = Path.Combine(TestDrive.make_s(), "SRV.BIN");
		ii_z_mt_l mt = batch();
		byte[] data = new byte[3000];
		new Random(1).NextBytes(data);
		File.WriteAllBytes(cmd == "SERVER_GET" ? srv : tmp("FILE.BIN"), data);
		Thread t = service(srv, mt.z_n.substring_s(mt.sql_n.sql_time_s(), 8, 6));
		Assert.Equal(0, mt.socket_n.client(cmd, "DIR", "FILE.BIN", mt.z_n, mt));
		t.Join();
		Assert.Equal(data, File.ReadAllBytes(cmd == "SERVER_GET" ? tmp("FILE.BIN") : srv));
	}

	[Fact]
	public void file_service_error_and_no_service_come_back_as_the_error()
	{
		string srv = Path.Combine(TestDrive.make_s(), "NONE.BIN");
		ii_z_mt_l mt = batch();
		Thread t = service(srv, mt.z_n.substring_s(mt.sql_n.sql_time_s(), 8, 6));
		Assert.Equal(1, mt.socket_n.client("SERVER_GET", "DIR", "FILE.BIN", mt.z_n, mt));
		t.Join();
		Assert.Contains("NONE.BIN", mt.z_n.err_s);
		Assert.False(File.Exists(tmp("FILE.BIN")));
		Assert.Equal(1, mt.socket_n.client("SERVER_GET", "DIR", "FILE.BIN", mt.z_n, mt));
		Assert.Equal("Connect(localhost)", mt.z_n.err_s);
	}

	// Needs /usr/local/lib/ii_pty_modem.so preloaded (backend.runsettings, built by .ci/run).
	[Fact]
	public void serial_port_writes_and_reads_through_a_pty_pair()
	{
		TestDrive.make_s();
		ii_z_mt_l mt = batch();
		ii_program_l p = mt.program_n;
		Process socat = run("socat", "pty,raw,echo=0,link=" + tmp("TTYA") + " pty,raw,echo=0,link=" + tmp("TTYB"));
		try
		{
			wait(() => File.Exists(tmp("TTYA")) && File.Exists(tmp("TTYB")));
			p.serialport_nx[0] = new ii_serialport_l(mt.z_n);
			p.serialport_nx[1] = new ii_serialport_l(mt.z_n);
			Assert.True(p.serialport_nx[0].open_b(tmp("TTYA") + ",19200,EVEN,7,TWO", ""), mt.z_n.err_s);
			Assert.True(p.serialport_nx[1].open_b(tmp("TTYB") + ",19200,EVEN,7,TWO", "UTF-8"), mt.z_n.err_s);
			Assert.True(p.serialport_nx[0].write_b("hello"));
			Assert.Equal(0, p.serialport_nx[1].read(5));
			Assert.Equal("hello", p.serialport_nx[1].data_s);
			// The program's end closes its serial ports.
			mt.program_list_n.del_last_v();
			Assert.Null(p.serialport_nx[0]);
		}
		finally { socat.Kill(); }
	}

	[Theory]
	[InlineData("/dev/null/TTY", "")]
	[InlineData("TTY,9600,HIGH", "(Parity=HIGH)(EVEN,MARK,NONE,ODD,SPACE) error")]
	[InlineData("TTY,9600,NONE,8,HALF", "(StopBits=HALF)(NONE,ONE,ONEPOINTFIVE,TWO) Error")]
	public void serial_port_not_open_is_refused(string port, string err)
	{
		ii_z_l z = new ii_z_l("TIME");
		ii_serialport_l s = new ii_serialport_l(z);
		Assert.False(s.open_b(port, ""));
		if ("" != err) Assert.Equal(err, z.err_s);
		Assert.False(s.write_b("x"));
		Assert.Equal("not open serialport", z.err_s);
		Assert.Equal(5, s.read(1));
	}

	// python3's http.server on this machine serves the drive's WWW folder; as a proxy it serves
	// WWW/http:/host/path, which http.server makes of a proxy request's full URL.
	static Process web(out int port)
	{
		string www = Path.Combine(TestDrive.make_s(), "WWW");
		foreach (string d in new[] { "x", "http:/example.invalid/x" })
		{
			Directory.CreateDirectory(Path.Combine(www, d));
			File.WriteAllText(Path.Combine(www, d, "page.html"), d);
			File.WriteAllText(Path.Combine(www, d, "index.html"), d);
		}
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int p = port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		Process web = run("python3", "-m http.server " + port + " --bind 127.0.0.1", www);
		wait(() => { try { new TcpClient("127.0.0.1", p).Close(); return true; } catch (SocketException) { return false; } });
		return web;
	}

	[Theory]
	[InlineData("http://127.0.0.1:{0}/x/page.html", "", "page.html")]
	[InlineData("http://127.0.0.1:{0}/x/", "", "INDEX.HTML")]
	[InlineData("http://127.0.0.1:{0}/x/page.html?a=1", "", "INDEX.HTML")]
	[InlineData("http://example.invalid/x/page.html", "http://127.0.0.1:{0}", "page.html")]
	public void url_page_is_fetched_into_the_temp_folder(string url, string proxy, string name)
	{
		Process w = web(out int port);
		try
		{
			ii_z_mt_l mt = batch();
			Assert.Equal(0, mt.url_n.url(string.Format(url, port), string.Format(proxy, port)));
			Assert.Equal(name, mt.program_n.url_s);
			Assert.Equal("" == proxy ? "x" : "http:/example.invalid/x", File.ReadAllText(tmp(name)));
		}
		finally { w.Kill(); }
	}

	[Fact]
	public void url_page_not_found_is_an_error()
	{
		Process w = web(out int port);
		try
		{
			ii_z_mt_l mt = batch();
			Assert.Equal(1, mt.url_n.url("http://127.0.0.1:" + port + "/x/none.html", ""));
			Assert.Contains("(404)", mt.z_n.err_s);
			Assert.False(File.Exists(tmp("none.html")));
		}
		finally { w.Kill(); }
	}

	// TRACE_ program files and the TRACE of argument 1 write every trace line; otherwise only errors.
	[Theory]
	[InlineData(true, "TRACE_COMMS_EN.TXT")]
	[InlineData(true, "EN", "30/600/TRACE", "COMMS_EN.TXT")]
	[InlineData(false, "COMMS_EN.TXT")]
	public void trace_file_is_written_when_asked(bool traced, params string[] args)
	{
		menu(out ii_z_mt_l mt, args).Dispose();
		Assert.Equal(traced, File.Exists(tmp("_TRACE_MENU.TXT")) && File.ReadAllText(tmp("_TRACE_MENU.TXT")).Contains("*=(1,DATA=A)=*"));
	}

	// With ZZZZZZ_ABORT=NO, err_v appends the error to ZZZZZZ_ABORT.TXT (in file mode, the working
	// folder) instead of showing it, and the trace keeps it.
	[Fact]
	public void error_with_abort_no_is_appended_to_the_abort_file()
	{
		menu(out ii_z_mt_l mt, "NONE_EN.TXT");
		new ixmenu_l(new[] { "NONE_EN.TXT", "ZZZZZZ_ABORT=NO" }, new ii_z_l("MENU"));
		string[] lines = File.ReadAllLines("ZZZZZZ_ABORT.TXT");
		Assert.Equal(2, lines.Length);
		Assert.Contains("NONE_EN.TXT", lines[1]);
		Assert.Contains("*?(ERROR)?*", File.ReadAllText(tmp("_TRACE_MENU.TXT")));
	}
}
