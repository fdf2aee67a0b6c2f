using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Messages between programs, the file service, the serial port (a socat pty pair stands in for the
// device), URL download and the trace and error logs: through the section commands RECEIVE, SEND,
// SERVER_GET/PUT, SERIALPORT_.., URL of program files in ixmenu's file mode (examples/), and the
// rules under them through ii_z_mt_l's socket_n and url_n.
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
	// A program file of examples/ (or one given by its full path), run as ixmenu's start runs it
	static ixmenu_l example(out ii_z_mt_l mt, string file, params string[] args) =>
		menu(out mt, new[] { Path.Combine(TestDrive.root_s(), "examples", file) }.Concat(args).ToArray());
	static string value(ii_z_mt_l mt, string name)
	{
		Assert.True(mt.program_n.find_name_b(name));
		return mt.program_n.find_name_data_n.data_s;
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

	// RECEIVE_EN.TXT waits in RECEIVE{7}; SEND_EN.TXT's SEND{7}{}{hello}, from a second ixmenu, ends
	// the wait like Enter (ii_sc_l's UDP timer, once the keyboard is idle), and MSG's section shows
	// the text and the sender's job. A program's end cancels its receive.
	[Fact]
	public void received_message_ends_the_wait_and_shows()
	{
		ixmenu_l form = example(out ii_z_mt_l b, "RECEIVE_EN.TXT");
		Assert.True(receiving(b));
		form.Dispose();
		Assert.False(receiving(b));
		form = example(out b, "RECEIVE_EN.TXT");
		form.Show();
		Application.DoEvents();
		new ixmenu_l(new[] { Path.Combine(TestDrive.root_s(), "examples", "SEND_EN.TXT"), "ZZZZZZ_ABORT=NO" }, new ii_z_l("MENU")).Dispose();
		wait(() => { Application.DoEvents(); return value(b, "MSG") != ""; });
		Assert.Equal("hello", value(b, "MSG"));
		Assert.Equal("ZZZZ000000", value(b, "JOB"));
		Assert.Equal(Environment.MachineName.ToUpper(), b.z_n.receive_computer_name_s);
		Assert.False(receiving(b));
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

	// The file service's other end on SERVICE_PORT_NO (no server is in the code), for n requests:
	// it checks each request's signature as client() makes it (this second or the one before), then
	// runs ii_socket_l's read (download of dir/path/file) or write (upload to it); read's file error
	// goes back as a '9' frame. Bound to all addresses: file mode's server is the machine's name.
	static Thread service(string dir, int n)
	{
		TcpListener l = new TcpListener(IPAddress.Any, new ii_z_l("TIME").SERVICE_PORT_NO);
		l.Start();
		Thread t = new Thread(() =>
		{
			for (int i = 0; i < n; i++)
			{
				Socket s = l.AcceptSocket();
				ii_z_l z = new ii_z_l("TIME");
				byte[] b = new byte[1026];
				string req = Encoding.UTF8.GetString(b, 0, s.Receive(b)), sign = req.Substring(1, 15), body = req.Substring(16);
				string[] w = body.Split(' ');
				string file = Path.Combine(dir, w[1], w[w.Length - 1]);
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				ii_socket_l so = new ii_socket_l();
				if (sign != ii_password_l.pwd15_server_name_s(z, body + DateTime.Now.ToString("HHmmss")) && sign != ii_password_l.pwd15_server_name_s(z, body + DateTime.Now.AddSeconds(-1).ToString("HHmmss")))
					s.Send(Encoding.UTF8.GetBytes("9bad sign"));
				else if (body.StartsWith("0SERVER_GET ") && file.EndsWith("CUT.BIN"))
				{
					s.Send(Encoding.UTF8.GetBytes("0part"));
					s.Receive(b);
				}
				else if (body.StartsWith("0SERVER_GET ") && -1 == so.read(s, file, z))
					s.Send(Encoding.UTF8.GetBytes("9" + z.err_s));
				else if (body.StartsWith("0SERVER_PUT "))
				{
					s.Send(new byte[] { (byte)'0' });
					so.write(s, file, z);
					s.Send(new byte[] { (byte)'0' });
				}
				s.Close();
			}
			l.Stop();
		});
		t.Start();
		return t;
	}

	// SERVER_GET fetches a file of more than one frame into I/TMP, SERVER_PUT sends it back.
	[Fact]
	public void file_goes_to_and_from_the_service_by_section_commands()
	{
		string srv = Path.Combine(Path.GetTempPath(), "ii" + Guid.NewGuid().ToString("N").Substring(0, 8));
		byte[] data = new byte[3000];
		new Random(1).NextBytes(data);
		Directory.CreateDirectory(Path.Combine(srv, "DIR"));
		File.WriteAllBytes(Path.Combine(srv, "DIR", "FILE.BIN"), data);
		Thread t = service(srv, 2);
		string prog = Path.Combine(srv, "ROUND_EN.TXT");
		File.WriteAllLines(prog, new[] { "PROGRAM=NOT", "DATA=MSG{60}", "BEGIN", "=SERVER_GET{DIR}{FILE.BIN};SERVER_PUT{BACK}{FILE.BIN}" });
		example(out ii_z_mt_l mt, prog).Dispose();
		t.Join();
		Assert.Equal(data, File.ReadAllBytes(tmp("FILE.BIN")));
		Assert.Equal(data, File.ReadAllBytes(Path.Combine(srv, "BACK", "FILE.BIN")));
	}

	// SERVER_EN.TXT: the service's error, and no service, show in MSG.
	[Fact]
	public void file_service_error_and_no_service_show_as_the_error()
	{
		Thread t = service(Path.Combine(Path.GetTempPath(), "ii" + Guid.NewGuid().ToString("N").Substring(0, 8)), 1);
		ixmenu_l form = example(out ii_z_mt_l mt, "SERVER_EN.TXT");
		t.Join();
		Assert.Contains("ITEMS.CSV", value(mt, "MSG"));
		Assert.False(File.Exists(tmp("ITEMS.CSV")));
		form.Dispose();
		form = example(out mt, "SERVER_EN.TXT");
		Assert.Equal("Connect(" + mt.z_n.server_name_s + ")", value(mt, "MSG"));
		form.Dispose();
		// a download that the service breaks off (CUT.BIN: one frame, then it closes) is an error,
		// and its part is not kept
		string srv = Path.Combine(Path.GetTempPath(), "ii" + Guid.NewGuid().ToString("N").Substring(0, 8));
		Directory.CreateDirectory(srv);
		t = service(srv, 1);
		string prog = Path.Combine(srv, "CUT_EN.TXT");
		File.WriteAllLines(prog, new[] { "PROGRAM=NOT", "DATA=MSG{60}", "BEGIN", "=IF_ERROR_SERVER_GET{DIR}{CUT.BIN}SET{MSG='cut'};" });
		form = example(out mt, prog);
		t.Join();
		Assert.Equal("cut", value(mt, "MSG"));
		Assert.False(File.Exists(tmp("CUT.BIN")));
		form.Dispose();
	}

	// SERIAL_EN.TXT: slot 1 writes, slot 2 (the pty pair's other end) reads into LINE, a write on the
	// closed slot 1 shows its error; the program's end closes slot 2. Needs
	// /usr/local/lib/ii_pty_modem.so preloaded (backend.runsettings, built by .ci/run).
	[Fact]
	public void serial_port_commands_write_and_read_through_a_pty_pair()
	{
		string tty = Path.Combine(Path.GetTempPath(), "ii_tty_" + Guid.NewGuid().ToString("N"));
		Process socat = run("socat", "pty,raw,echo=0,link=" + tty + "A pty,raw,echo=0,link=" + tty + "B");
		try
		{
			wait(() => File.Exists(tty + "A") && File.Exists(tty + "B"));
			ixmenu_l form = example(out ii_z_mt_l mt, "SERIAL_EN.TXT", "TTYA=" + tty + "A", "TTYB=" + tty + "B");
			ii_program_l p = mt.program_n;
			Assert.Equal("hello", value(mt, "LINE"));
			Assert.Equal("not open serialport", value(mt, "MSG"));
			Assert.NotNull(p.serialport_nx[1]);
			form.Dispose();
			Assert.Null(p.serialport_nx[1]);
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

	// URL_EN.TXT: URL{?#URL?}{} saves the page in I/TMP and shows _URL; a missing page shows the error.
	[Fact]
	public void url_command_fetches_the_page_or_shows_the_error()
	{
		Process w = web(out int port);
		try
		{
			ixmenu_l form = example(out ii_z_mt_l mt, "URL_EN.TXT", "URL=http://127.0.0.1:" + port + "/x/page.html");
			Assert.Equal("page.html", value(mt, "NAME"));
			Assert.Equal("x", File.ReadAllText(tmp("page.html")));
			form.Dispose();
			form = example(out mt, "URL_EN.TXT", "URL=http://127.0.0.1:" + port + "/x/none.html");
			Assert.Contains("(404)", value(mt, "MSG"));
			Assert.False(File.Exists(tmp("none.html")));
			form.Dispose();
		}
		finally { w.Kill(); }
	}

	// The copy's name: INDEX.HTML for a folder or a query; through a proxy
	[Theory]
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
