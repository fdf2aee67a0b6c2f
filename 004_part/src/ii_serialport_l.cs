/*
 * Wraps a System.IO.Ports.SerialPort behind string-based calls, reporting failures through
 * z_n.err_s instead of throwing. open_b parses a comma-separated settings string into port name,
 * speed, parity, data bits and stop bits, then opens the port; write_b and read need a successful
 * open_b first. An exception in open, write or read closes the port, so open_b must be called
 * again before more I/O.
 */
using System;

/*
public(API)
public class ii_serialport_l
{
	public string file_s = "";
	public string data_s = "";
	public ii_serialport_l(ii_z_l z_ni)

	public bool write_b(string data_si)
	public int read(int i_ii)
	public bool open_b(string s1_si, string s2_si)
	public void close_v()
*/
public class ii_serialport_l
{
	// private
	ii_z_l z_n;
	/// <summary>
	/// Null means closed; each method checks it to decide whether the port can be used.
	/// </summary>
	System.IO.Ports.SerialPort SerialPort_n=null;

	// public
	public string file_s = "";
	/// <summary>
	/// Holds the text from the most recent successful read.
	/// </summary>
	public string data_s = "";

	public ii_serialport_l(ii_z_l z_ni)
	{
		z_n = z_ni;
	}
	public bool write_b(string data_si)
	{
		if (SerialPort_n == null)
		{
			z_n.err_s = "not open serialport";
			return false;
		}

		try
		{
			SerialPort_n.Write(data_si);
		}
		catch (Exception e)
		{
			z_n.err_s = e.Message;
			close_v();
			return false;
		}
		return true;
	}
	public int read(int i_ii)
	{
		if (SerialPort_n == null)
		{
			z_n.err_s = "not open serialport";
			// read returns 5 on failure and 0 on success, unlike the bool results of the other
			// methods.
			return 5;
		}

		try
		{
			char[] readChars = new char[i_ii];
			// Read may return fewer chars than requested, so only the n_i chars read go into
			// data_s; for example, i_ii=64 and n_i=10 give a 10-char string.
			int n_i = SerialPort_n.Read(readChars, 0, i_ii);
			data_s = new string(readChars, 0, n_i);
		}
		catch (Exception e)
		{
			z_n.err_s = e.Message;
			close_v();
			return 5;
		}
		return 0;
	}
	public bool open_b(string s1_si, string s2_si)
	{
		if (SerialPort_n != null)
		{
			z_n.err_s = "alread open serialport";
			return false;
		}

		// Example: "COM3,115200,even,8,two" gives port COM3, 115200, Even parity, 8 data bits and
		// Two stop bits; omitted trailing fields default to 9600, NONE, 8 and ONE.
		string[] a = z_n.split_sx(s1_si,',');

		file_s = a[0];
		int speed_i = 9600;
		if (1 < z_n.count(a))
		{
			speed_i = z_n.to_int(a[1], '-', 0, 1);
			if (!z_n.return_b) return false;
		}
		System.IO.Ports.Parity parity_e;
		string s_s = 2 >= z_n.count(a) ? "NONE":z_n.upper_s(a[2]);
		switch (s_s)
		{
		case "EVEN":
			parity_e = System.IO.Ports.Parity.Even;
			break;
		case "MARK":
			parity_e = System.IO.Ports.Parity.Mark;
			break;
		case "NONE":
			parity_e = System.IO.Ports.Parity.None;
			break;
		case "ODD":
			parity_e = System.IO.Ports.Parity.Odd;
			break;
		case "SPACE":
			parity_e = System.IO.Ports.Parity.Space;
			break;
		default:
			z_n.err_s = "(Parity=" + a[2] + ")(EVEN,MARK,NONE,ODD,SPACE) error";
			return false;
		}
		int bits_i = 8;
		if (3 < z_n.count(a))
		{
			bits_i = z_n.to_int(a[3], '-', 0, 1);
			if (!z_n.return_b) return false;
		}
		System.IO.Ports.StopBits stopBits_e;
		s_s = 4 >= z_n.count(a) ? "ONE" : z_n.upper_s(a[4]);
		switch (s_s)
		{
		case "NONE":
			stopBits_e = System.IO.Ports.StopBits.None;
			break;
		case "ONE":
			stopBits_e = System.IO.Ports.StopBits.One;
			break;
		case "ONEPOINTFIVE":
			stopBits_e = System.IO.Ports.StopBits.OnePointFive;
			break;
		case "TWO":
			stopBits_e = System.IO.Ports.StopBits.Two;
			break;
		default:
			z_n.err_s = "(StopBits=" + a[4] + ")(NONE,ONE,ONEPOINTFIVE,TWO) Error";
			return false;
		}
		try
		{
			SerialPort_n = new System.IO.Ports.SerialPort(file_s, speed_i, parity_e, bits_i, stopBits_e);
			// The encoding is only replaced when s2_si is non-empty; otherwise the SerialPort
			// default stays.
			if (!z_n.equal_b(s2_si, ""))
			{
				SerialPort_n.Encoding = (System.Text.Encoding)z_n.Encoding_n(s2_si);
			}
			SerialPort_n.Open();
			SerialPort_n.DtrEnable = true;
			SerialPort_n.RtsEnable = true;
		}
		catch (Exception e)
		{
			z_n.err_s = e.Message;
			// Disposes a partly built port and resets SerialPort_n so a later open_b is not
			// refused as already open.
			close_v();
			return false;
		}
		return true;
	}

	public void close_v()
	{
		try
		{
			if (SerialPort_n != null)
			{
				SerialPort_n.Close();
				SerialPort_n.Dispose();
			}
		}
		catch (Exception)
		{
		}
		// Reset even when Close or Dispose throws, so the object always ends closed and open_b can
		// retry.
		SerialPort_n = null;
	}
}
