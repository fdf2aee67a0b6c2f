/*
 * Provides network transfers. send posts a fixed-width message by UDP to a list of hosts. client
 * connects to the configured server by TCP and runs a command that may move a file. read and write
 * stream a file over an open socket in blocks. Each block and each reply starts with a status
 * byte, '0' meaning success; on any other byte the rest is taken as error text into err_s. Results
 * are 0 for success, 1 for network or peer errors and -1 for local file errors.
 */
using System;

/*
public(API)
public class ii_socket_l
{
	public ii_socket_l()
	public int send(string no2_si, string name_si, string message_si, ii_z_l z_ni)
	public int read(System.Net.Sockets.Socket Socket_ni, string file_si, ii_z_l z_ni)
	public int write(System.Net.Sockets.Socket Socket_ni, string file_si, ii_z_l z_ni)
	public int client(string cmd_str, string path_str, string file_p_str, ii_z_l z_ni, ii_z_mt_l z_mt_ni)
}
*/
public class ii_socket_l
{
	public ii_socket_l()
	{
	}

	/// <summary>
	/// Sends message_si to each host in the ';'-separated name_si, where an empty entry means the
	/// local host. The UDP port is "654" followed by no2_si, for example 6541 for "1". Each failure
	/// is appended to err_s with the host in parentheses and the loop moves on to the next host.
	/// The result is 1 if any host failed.
	/// </summary>
	public int send(string no2_si, string name_si, string message_si, ii_z_l z_ni)
	{
		int index_i = 0;
		ii_z_l z_n = z_ni;
		System.Net.Sockets.Socket Socket_n = null;
		string ss_s;
		byte[] sendBytes = new byte[1026];
		byte cmd_byte = (byte)'0';
		sendBytes[0] = cmd_byte;
		string senddata_s = "";
		int e_si = 0;
		string[] ip_a = z_ni.split_sx(name_si, ';');
		z_ni.err_s="";
		int break_i=0;
		const int break_none_ci = 0;
		const int break_error1_ci = 1;
		const int break_error2_ci = 2;

		for (;;) // end1
		{
			for (;;) // end0
			{
				ss_s = z_ni.trim_s(ip_a[index_i]);
				try
				{
					int DESTINATION_PORT_NO = z_ni.to_int("654" + no2_si);
					System.Net.IPHostEntry hst = System.Net.Dns.GetHostEntry(!z_ni.equal_b(ss_s, "") ? ss_s : System.Net.Dns.GetHostName());
					// Addresses are tried from last to first; on a datagram socket Connect sends
					// nothing and only sets the default destination.
					for (int address_i = hst.AddressList.Length - 1; address_i >= 0; --address_i)
					{
						System.Net.IPEndPoint ep = new System.Net.IPEndPoint(hst.AddressList[address_i], DESTINATION_PORT_NO);
						System.Net.Sockets.Socket so = new System.Net.Sockets.Socket(ep.AddressFamily, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
						so.Connect(ep);
						if (so.Connected)
						{
							Socket_n = so;
							break;
						}
					}
				}
				catch (Exception e)
				{
					z_n.err_s = z_n.err_s + "(" + ss_s + ")" + z_ni.message_s(e);
					e_si = 1;
					break_i=break_error2_ci;
					break;
				}
				if (Socket_n == null || !Socket_n.Connected)
				{
					z_n.err_s = z_n.err_s + "(" + ss_s + ")send{} Connect()";
					e_si = 1;
					break_i=break_error1_ci;
					break;
				}

				// The body is fixed width: language 2, test 4, system 8, job 10, person 8,
				// upper-case machine name 15 and message 128 characters. It is preceded by the
				// text from pwd15_setup_s and sent as UTF-8.
				senddata_s = (z_ni.fix_form_length_s(z_ni.lang_s,2)) + 
					(z_ni.fix_form_length_s(z_ni.test_s,4)) + 
					(z_ni.fix_form_length_s(z_ni.system_s,8)) + 
					(z_ni.fix_form_length_s(z_ni.job_s,10)) + 
					(z_ni.fix_form_length_s(z_ni.person_s,8)) + 
					(z_ni.fix_form_length_s(z_ni.upper_s(z_ni.machine_name_s()),15)) + 
					(z_ni.set_form_length_s(message_si,128));
				senddata_s = ii_password_l.pwd15_setup_s(z_n,senddata_s) + senddata_s;
				sendBytes = z_n.to_utf8_yx(senddata_s);

				try
				{
					Socket_n.Send(sendBytes, sendBytes.Length, System.Net.Sockets.SocketFlags.None);
				}
				catch (Exception e)
				{
					z_n.err_s = z_n.err_s + "(" + ss_s + ")" + z_ni.message_s(e);
					e_si = 1;
					break_i=break_error1_ci;
					break;
				}
				break_i=break_none_ci;
				break;
			} // end0

			// Shutdown is skipped after an exception while resolving or connecting
			// (break_error2_ci), but the socket is closed in every case before the next host.
			if (break_error1_ci >= break_i)
			{
				if (Socket_n != null) Socket_n.Shutdown(System.Net.Sockets.SocketShutdown.Both);
			}
			if (Socket_n != null)
			{
				Socket_n.Close();
				Socket_n = null;
			}
			if (++index_i >= z_ni.count(ip_a)) break;
			break_i=break_none_ci;
		} // end1
		return e_si;
	}

	/// <summary>
	/// Sends file_si over Socket_ni. Each block is '0' plus up to 1024 file bytes, and each must be
	/// answered by a reply starting with '0'.
	/// </summary>
	public int read(System.Net.Sockets.Socket Socket_ni, string file_si, ii_z_l z_ni)
	{
		System.IO.FileStream FileStream_n=null;
		System.IO.BinaryReader BinaryReader_n=null;

		byte[] recvBytes = new byte[1026];
		byte[] sendBytes = new byte[1026];
		byte cmd_byte = (byte)'0';
		sendBytes[0] = cmd_byte;
		int bytes;
		int ss = 1;
		int e_i = 0;
		int break_i=0;

		try
		{
			FileStream_n = System.IO.File.Open(file_si, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			BinaryReader_n = new System.IO.BinaryReader(FileStream_n);
		}
		catch (Exception e)
		{
			z_ni.err_s = z_ni.message_s(e);
			// break_i=1 keeps the loop from running, so a file that cannot be opened returns -1
			// without sending anything.
			e_i = -1;
			break_i=1;
		}

		while (0 >= break_i)
		{
			try
			{
				// ss counts the status byte, so it is 1 once the file is exhausted. That empty
				// block is still sent and acknowledged, then the loop ends.
				ss = BinaryReader_n.Read(sendBytes, 1, 1024) + 1;
			}
			catch (Exception e)
			{
				z_ni.err_s = z_ni.message_s(e);
				e_i = -1;
				break;
			}

			try
			{
				Socket_ni.Send(sendBytes, ss, System.Net.Sockets.SocketFlags.None);
				bytes = Socket_ni.Receive(recvBytes, 1026, System.Net.Sockets.SocketFlags.None);
			}
			catch (Exception e)
			{
				z_ni.err_s = z_ni.message_s(e);
				e_i = 1;
				break;
			}
			if(cmd_byte != recvBytes[0])
			{
				if (1 < bytes) z_ni.err_s = z_ni.to_utf8_s(recvBytes, 1, bytes - 1);
				else z_ni.err_s = "";
				e_i = 1;
				break;
			}

			if(ss == 1)break;
		}
		try
		{
			if(BinaryReader_n != null)BinaryReader_n.Close();
			if(FileStream_n != null)FileStream_n.Close();
		}
		catch (Exception)
		{
		}
		return e_i;
	}

	/// <summary>
	/// Receives a file into file_si, acknowledging each data block with a single '0' byte, until a
	/// block holding only the status byte arrives.
	/// </summary>
	public int write(System.Net.Sockets.Socket Socket_ni, string file_si, ii_z_l z_ni)
	{
		System.IO.FileStream FileStream_n=null;
		System.IO.BinaryWriter BinaryWriter_n=null;

		byte[] recvBytes = new byte[1026];
		byte[] sendBytes = new byte[1026];
		byte cmd_byte = (byte)'0';
		sendBytes[0] = cmd_byte;
		int bytes;
		int ss = 1;
		int e_i = 0;
		bool delete_b=false;

		while(e_i==0)
		{
			try
			{
				bytes = Socket_ni.Receive(recvBytes, 1026, System.Net.Sockets.SocketFlags.None);
			}
			catch (Exception e)
			{
				z_ni.err_s = z_ni.message_s(e);
				e_i = 1;
				break;
			}
			if(cmd_byte != recvBytes[0])
			{
				if (1 < bytes) z_ni.err_s = z_ni.to_utf8_s(recvBytes, 1, bytes - 1);
				else z_ni.err_s = "";
				e_i = 1;
				break;
			}

			// The file is created only after the first valid block, so an error reply before any
			// data leaves no file. delete_b records that this call created it.
			if (FileStream_n == null)
			{
				try
				{
					FileStream_n = new System.IO.FileStream(file_si, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
					BinaryWriter_n = new System.IO.BinaryWriter(FileStream_n);
				}
				catch (Exception e)
				{
					z_ni.err_s = z_ni.message_s(e);
					e_i = -1;
					break;
				}
				delete_b=true;
			}
			if (1 >= bytes) break;
			try
			{
				BinaryWriter_n.Write(recvBytes, 1, (bytes - 1));
			}
			catch (Exception e)
			{
				z_ni.err_s = z_ni.message_s(e);
				e_i = -1;
				break;
			}

			try
			{
				Socket_ni.Send(sendBytes, ss, System.Net.Sockets.SocketFlags.None);
			}
			catch (Exception e)
			{
				z_ni.err_s = z_ni.message_s(e);
				e_i = 1;
				break;
			}
		}
		try
		{
			if (BinaryWriter_n != null) BinaryWriter_n.Close();
			if (FileStream_n != null) FileStream_n.Close();
			// On failure the partly written file is deleted.
			if (e_i != 0)
			{
				if(delete_b)z_ni.delete_file_b(file_si, "");
			}
		}
		catch (Exception)
		{
		}
		return e_i;
	}

	/// <summary>
	/// Connects by TCP to z_ni.server_name_s on SERVICE_PORT_NO and sends cmd_si with path_si,
	/// bat_param_s and file_si. SERVER_BAT ends after the server's acknowledgement, SERVER_PUT
	/// uploads the local temp file, and any other command downloads into it.
	/// </summary>
	public int client(string cmd_si,string path_si,string file_si, ii_z_l z_ni, ii_z_mt_l z_mt_ni)
	{
		System.Net.Sockets.Socket SocketListen_n=null;
		byte[] recvBytes = new byte[1026];
		byte[] sendBytes = new byte[1026];
		byte cmd_byte = (byte)'0';
		sendBytes[0] = cmd_byte;
		string sServerPath_s ="";
		string sSendDatas_s="";

		int bytes;
		int break_i=0;
		int e_i = 0;
		System.Net.IPHostEntry IPHostEntry_n=null;
		const int break_none_ci = 0;
		const int break_error1_ci = 1;
		const int break_error2_ci = 2;

		for (;;)
		{
			try
			{
				IPHostEntry_n = System.Net.Dns.GetHostEntry(z_ni.server_name_s);
				// bytes is reused as the address index, counting from the last address down; if no
				// address connects it ends below 0 and the call fails.
				for(bytes=IPHostEntry_n.AddressList.Length-1;bytes>=0;--bytes)
				{
					System.Net.IPEndPoint IPEndPoint_n=new System.Net.IPEndPoint(IPHostEntry_n.AddressList[bytes],z_ni.SERVICE_PORT_NO);
					System.Net.Sockets.Socket SocketListen1_n=new System.Net.Sockets.Socket(IPEndPoint_n.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
					try
					{
						SocketListen1_n.Connect(IPEndPoint_n);
					}
					catch (Exception e)
					{
						if (bytes >= 0)continue;
						z_ni.err_s = z_ni.message_s(e);
						e_i=1;
						break_i=break_error2_ci;
						break;
					}
					if (SocketListen1_n.Connected)
					{
						SocketListen_n=SocketListen1_n;
						break_i=break_none_ci;
						break;
					}
				}
				if(break_none_ci!=break_i)break;
				if (0 > bytes)
				{
					z_ni.err_s = "Connect(" + z_ni.server_name_s + ")";
					e_i = 1;
					break_i=break_error1_ci;
					break;
				}
			}
			catch (Exception e)
			{
				z_ni.err_s = z_ni.message_s(e);
				e_i = 1;
				break_i=break_error2_ci;
				break;
			}

			if (SocketListen_n == null || !SocketListen_n.Connected)
			{
				z_ni.err_s = "Connected(" + IPHostEntry_n.AddressList[bytes] + ")";
				e_i = 1;
				break_i=break_error1_ci;
				break;
			}

			sSendDatas_s = "0" + cmd_si + " " + path_si + z_mt_ni.bat_param_s() + file_si;
			// The request is '0', then the pwd15_server_name_s result computed over the command
			// plus six characters from position 8 of the SQL time, then the command text with its
			// own leading '0'.
			sSendDatas_s = "0" + ii_password_l.pwd15_server_name_s(z_ni, sSendDatas_s + z_ni.substring_s(z_mt_ni.sql_n.sql_time_s(),8,6)) + sSendDatas_s;
			sendBytes = z_ni.to_utf8_yx(sSendDatas_s);

			try
			{
				SocketListen_n.Send(sendBytes, sendBytes.Length, System.Net.Sockets.SocketFlags.None);
			}
			catch (Exception e)
			{
				z_ni.err_s = z_ni.message_s(e);
				e_i = 1;
				break_i=break_error1_ci;
				break;
			}
			if (z_ni.equal_b(cmd_si, "SERVER_PUT", "SERVER_BAT"))
			{
				try
				{
					bytes = SocketListen_n.Receive(recvBytes, 1026, System.Net.Sockets.SocketFlags.None);
				}
				catch (Exception e)
				{
					z_ni.err_s = z_ni.message_s(e);
					e_i = 1;
					break_i=break_error1_ci;
					break;
				}
				if(cmd_byte != recvBytes[0])
				{
					if (1 < bytes) z_ni.err_s = z_ni.to_utf8_s(recvBytes, 1, bytes - 1);
					else z_ni.err_s = "";
					e_i = 1;
					break_i=break_error1_ci;
					break;
				}
				if(z_ni.equal_b(cmd_si,"SERVER_BAT"))
				{
					break_i=break_error1_ci;
					break;
				}
			}

			// The local file is file_si under the temp path of dir_s.
			sServerPath_s=z_ni.get_tmp_path_s(z_ni.dir_s) + file_si;
			if (!z_ni.equal_b(cmd_si, "SERVER_PUT"))
			{
				e_i=write(SocketListen_n,sServerPath_s,z_ni);
			}
			else
			{
				e_i=read(SocketListen_n,sServerPath_s,z_ni);
			}

			// A local file error (-1) is reported to the server as '9' followed by err_s.
			if(e_i == -1)
			{
				sSendDatas_s="9" + z_ni.err_s;
				sendBytes = z_ni.to_utf8_yx(sSendDatas_s);
				try
				{
					SocketListen_n.Send(sendBytes, sendBytes.Length, System.Net.Sockets.SocketFlags.None);
				}
				catch (Exception e)
				{
					z_ni.err_s = z_ni.message_s(e);
					e_i = 1;
					break_i=break_error1_ci;
					break;
				}
			}
			else if(z_ni.equal_b(cmd_si, "SERVER_PUT"))
			{
				try
				{
					bytes = SocketListen_n.Receive(recvBytes, 1026, System.Net.Sockets.SocketFlags.None);
				}
				catch (Exception e)
				{
					z_ni.err_s = z_ni.message_s(e);
					e_i = 1;
					break_i=break_error1_ci;
					break;
				}
				if(cmd_byte != recvBytes[0])
				{
					if (1 < bytes) z_ni.err_s = z_ni.to_utf8_s(recvBytes, 1, bytes - 1);
					else z_ni.err_s = "";
					e_i = 1;
					break_i=break_error1_ci;
					break;
				}
			}
				// A normal finish also sets break_error1_ci, so the socket is shut down below.
				break_i=break_error1_ci;
			break;
		}
		// Shutdown runs on every exit except an exception while resolving or connecting, and its
		// errors are ignored; Close follows in all cases.
		if (break_error1_ci >= break_i)
		{
			try
			{
				SocketListen_n.Shutdown(System.Net.Sockets.SocketShutdown.Both);
			}
			catch (Exception)
			{
			}
		}
		try
		{
			if(SocketListen_n != null)
			{
				SocketListen_n.Close();
				SocketListen_n = null;
			}
		}
		catch (Exception)
		{
		}
		return e_i;
	}
}
