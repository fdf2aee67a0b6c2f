using System;
using System.IO.Ports;
using System.Text;
public class ii_serialport_l 
{
	private ii_z_l z_n;
	private System.IO.Ports.SerialPort SerialPort_n = null;
	public string file_s = "";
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
			SerialPort_n.Write (data_si);
		}
		catch (Exception e)
		{
			z_n.err_s = e.Message;
			this.close_v ();
			return false;
		}
		return true;
	}
	public int read(int i_ii)
	{
		if (SerialPort_n == null) 
		{
			z_n.err_s = "not open serialport";
			return 5;
		}
		try
		{
			char[] data_sa;
			data_sa = new char[i_ii];
			int n_i = SerialPort_n.Read (data_sa ,0 ,i_ii);
			data_s = new string (data_sa, 0, n_i);
		}
		catch (Exception e)
		{
			z_n.err_s = e.Message;
			this.close_v ();
			return 5;
		}
		return 0;
	}
	public bool open_b(string s1_si, string s2_si)
	{
		int baudrate_i;
		System.IO.Ports.Parity parity_n;
		int databit_i;
		System.IO.Ports.StopBits stopbit_n;
		if (SerialPort_n != null) 
		{
			z_n.err_s = "alread open serialport";
			return false;
		}
		string[] input_a;
		input_a = z_n.split_sx(s1_si, ',');
		file_s = input_a[0];
		baudrate_i = 9600;
		if (1 < z_n.count(input_a))
		{
			baudrate_i = z_n.to_int (input_a[1], '-', 0, 1);
			if (!z_n.return_b) return false;
		}
		string switch_3on_2;
					
		switch_3on_2 = 2 >= z_n.count(input_a)?"NONE":z_n.upper_s(input_a[2]);
		switch (switch_3on_2) {
			case "EVEN":
				parity_n = System.IO.Ports.Parity.Even;
				break;
			case "MARK":
				parity_n = System.IO.Ports.Parity.Mark;
				break;
			case "NONE":
				parity_n = System.IO.Ports.Parity.None;
				break;
			case "ODD":
				parity_n = System.IO.Ports.Parity.Odd;
				break;
			case "SPACE":
				parity_n = System.IO.Ports.Parity.Space;
				break;
			default:
				z_n.err_s = "(Parity=" + input_a[2] + ")(EVEN,MARK,NONE,ODD,SPACE) error";
				return false;
		}
		databit_i = 8;
		if (3 < z_n.count(input_a))
		{
			databit_i = z_n.to_int (input_a[3], '-', 0, 1);
			if (!z_n.return_b) return false;
		}
		string switch_4on_2;
					
		switch_4on_2 = 4 >= z_n.count(input_a)?"ONE":z_n.upper_s(input_a[4]);
		switch (switch_4on_2) {
			case "NONE":
				stopbit_n = System.IO.Ports.StopBits.None;
				break;
			case "ONE":
				stopbit_n = System.IO.Ports.StopBits.One;
				break;
			case "ONEPOINTFIVE":
				stopbit_n = System.IO.Ports.StopBits.OnePointFive;
				break;
			case "TWO":
				stopbit_n = System.IO.Ports.StopBits.Two;
				break;
			default:
				z_n.err_s = "(StopBits=" + input_a[4] + ")(NONE,ONE,ONEPOINTFIVE,TWO) Error";
				return false;
		}
		try
		{
			SerialPort_n = new System.IO.Ports.SerialPort (file_s ,baudrate_i ,parity_n ,databit_i ,stopbit_n);
			if (!(z_n.equal_b(s2_si, "")))
			{
				SerialPort_n.Encoding = z_n.Encoding_n (s2_si);
			}
			SerialPort_n.Open ();
			SerialPort_n.DtrEnable = true;
			SerialPort_n.RtsEnable = true;
		}
		catch (Exception e)
		{
			z_n.err_s = e.Message;
			this.close_v ();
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
				SerialPort_n.Close ();
				SerialPort_n.Dispose ();
			}
		}
		catch (Exception)
		{
		}
		SerialPort_n = null;
	}
}
