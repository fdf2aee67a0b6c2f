/*
 * Sends and receives short text messages over UDP and moves files over TCP with a
 * chunk-and-acknowledge scheme. receive starts two receive_l listeners, one IPv6 and one IPv4, on
 * the same port; each keeps its own socket but writes into the same ii_z_l object. send builds a
 * fixed-width header plus message and sends it by UDP to each listed host. client connects by TCP
 * to z_ni.server_name_s and sends a command line. It then hands the socket to read (upload) or
 * write (download), which exchange packets whose first byte '0' means success.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Security.Cryptography;

using System.IO;

/// <summary>
/// Holds the two listener objects and their threads so that receive_cancel can close them before
/// receive starts new ones.
/// </summary>
public class ii_socket_l
{
 private Thread Thread_receive6_n = null;
 private Thread Thread_receive4_n = null;
 private int receive_port = 0;

 /// <summary>
 /// A listener clears its Socket_n in close_v and sets rc when binding or receiving fails; receive
 /// reads that rc from this thread.
 /// </summary>
 private receive_l receive6_n = null, receive4_n = null;

 public ii_socket_l()
 {}
 //------------------------------------------------------------
 public int receive_cancel()
 {
  // Closing the socket ends a blocked Receive, and the listener thread then ends by itself (under
  // Mono, Thread.Abort on it crashes the runtime).
  if (receive6_n != null)
   {
    receive6_n.close_v();
   }
  if (receive4_n != null)
   {
    receive4_n.close_v();
   }

  receive_port = 0;
  receive6_n = null;
  receive6_n = null;
  receive4_n = null;
  receive4_n = null;
  return(0);
 }
 //------------------------------------------------------------
 public int receive(string no2_si, ii_z_l z_ni, ii_z_mt_l z_mt_ni)
 {
  // Any listeners from an earlier call are closed first, so two sockets never try to bind the same
  // port.
  receive_cancel();
  // The port number is the digits "654" followed by no2_si. For example, no2_si "12" gives 65412.
  // A conversion failure is reported through return_b.
  receive_port = z_ni.to_int("654"+no2_si, '-', 0, 0);
  if (!z_ni.return_b)
   {
    z_ni.err_s = "receive no ?("+no2_si+")";
    return(1);
   }

  receive6_n = new receive_l(receive_port, z_ni, z_mt_ni, 6);
  Thread_receive6_n = new Thread(receive6_n.go_v);
  Thread_receive6_n.Start();
  receive4_n = new receive_l(receive_port, z_ni, z_mt_ni, 4);
  Thread_receive4_n = new Thread(receive4_n.go_v);
  Thread_receive4_n.Start();

  // The result is 0 when at least one address family is listening. Example: the IPv6 bind fails
  // with rc 1 and IPv4 succeeds, so the result is 0. If both fail, the IPv4 listener's rc is
  // returned.
  int rc = 99;
  // The listener threads set rc only after they try to bind, so they get 100 ms to do it before
  // their rc is read.
  z_ni.sleep_v(100);
  if (0 != receive6_n.rc)
   {
    receive6_n.close_v();
    Thread_receive6_n.Abort();
    rc = receive6_n.rc;
   }
  else
   rc = 0;
  if (0 != receive4_n.rc)
   {
    receive4_n.close_v();
    Thread_receive4_n.Abort();
    if (0 != rc)
     rc = receive4_n.rc;
   }
  else
   rc = 0;
  return(rc);
 }
 //------------------------------------------------------------
 public int send(string no2_si, string name_si, string message_si, ii_z_l z_ni) 
 {
  int rc = 0;
  ii_z_l z_n = z_ni;

  Socket Socket_n = null;

  string s_n;
  byte[] SendBuff_byte_n = new byte[1024+2];
  SendBuff_byte_n[0] = (byte)'0';
  string send_s = "";
  int debug_ai = 0;
  int send_port =  0;
  // name_si may list several hosts separated by ';'. Each host is handled on its own, so one
  // failure does not stop the rest, but rc stays 1.
  string[] send_s_ax = z_ni.split_sx(name_si, ';');
  z_ni.err_s = "";
  //---
  for (int i=0; i<z_ni.count(send_s_ax); i++)
   {
    debug_ai = 0;
    s_n = z_ni.trim_s(send_s_ax[i]);
    // The loop body runs once; its break statements only jump to the socket cleanup below.
    do
    {
    try
     {
      send_port =  z_ni.to_int("654"+no2_si);

      // An empty host name means the local machine.
      IPHostEntry host_n = Dns.GetHostEntry(!z_ni.equal_b(s_n, "") ? s_n : Dns.GetHostName());
      // Addresses are tried from last to first. A UDP Connect only sets the default destination,
      // so the first address that does not throw is used.
      for (int j = host_n.AddressList.Length - 1; 0 <= j; j--)
        {
	 IPEndPoint remoteEndPoint_n = new IPEndPoint(host_n.AddressList[j], send_port);
	 Socket Sockettmp_n = new Socket(remoteEndPoint_n.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
         Sockettmp_n.Connect(remoteEndPoint_n);
         if (Sockettmp_n.Connected)
          {
           Socket_n = Sockettmp_n;    
           break;
          }
        }
    }
    catch(System.Exception Exceptionrc_n)
    {
     // Errors add up across hosts, each tagged with the host name in parentheses.
     z_n.err_s += "("+s_n+")"+z_ni.message_s(Exceptionrc_n);
     rc = 1;
     debug_ai = 2;
     break;
    }
    if (Socket_n == null || !Socket_n.Connected)
     {
      z_ni.err_s += "("+s_n+")send{} Connect()";
      rc = 1;
      debug_ai = 1;
      break;
     }
    //---
    send_s =   z_ni.fix_form_length_s(z_ni.lang_s, 2)
          + z_ni.fix_form_length_s(z_ni.test_s, 4)
          + z_ni.fix_form_length_s(z_ni.system_s,   8)
          + z_ni.fix_form_length_s(z_ni.job_s,  10)
          + z_ni.fix_form_length_s(z_ni.person_s,  8)
          + z_ni.fix_form_length_s(z_ni.upper_s(z_ni.machine_name_s()),  15)
          + z_ni.set_form_length_s(message_si, 128)
          ;
    // The header fields are 2, 4, 8, 10, 8, 15 and 128 characters wide, which gives the offsets 0,
    // 2, 6, 14, 24, 32 and 47 that receive_l.go_v reads. The pwd15_setup_s prefix is checked by
    // the receiver over its first 15 characters.
    send_s = ii_password_l.pwd15_setup_s(z_n, send_s) + send_s;
    SendBuff_byte_n = z_ni.to_utf8_yx(send_s);
    try
     {
      Socket_n.Send(SendBuff_byte_n);
     }
    catch(System.Exception Exceptionrc_n)
     {
      z_ni.err_s += "("+s_n+")"+z_ni.message_s(Exceptionrc_n);
      rc = 1;
      debug_ai = 1;
      break;
     }
    }while (0>0);
    // debug_ai is 0 on success, 1 on a connect or send failure and 2 after an exception during
    // lookup or connect. Shutdown runs only for 0 or 1.
    if (1 >= debug_ai && Socket_n != null)
     Socket_n.Shutdown(SocketShutdown.Both);

    if (Socket_n != null)
     {
      Socket_n.Close();
      Socket_n = null;
     }
   }
  return(rc);
 }
 //------------------------------------------------------------
 public int read(Socket Socket_ni, string file_si, ii_z_l z_ni)
 {
  FileStream FileStream_n = null;
  BinaryReader BinaryReader_n = null;
  byte[] RecvBuff_byte_n = new byte[1024+2];
  byte[] SendBuff_byte_n = new byte[1024+2];
  // Byte 0 of each outgoing packet stays '0' and file data fills bytes 1 to 1024.
  SendBuff_byte_n[0] = (byte)'0';
  int respons_i;
  int read_i = 1;
  int rc = 0;
  int debug3_i = 0;

  try
   {
    FileStream_n = File.Open(file_si, FileMode.Open, FileAccess.Read, FileShare.Read);
    BinaryReader_n = new BinaryReader(FileStream_n);
   }
  catch(System.Exception Exceptionrc_n)
   {
    z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
    rc = -1;
    debug3_i = 1;
   }
  // If the file could not be opened, debug3_i is 1, the loop is skipped and rc stays -1.
  while (0 >= debug3_i)
   {
    //---  
    try
     {
      // read_i counts the marker byte too. For example, a 2500-byte file is sent as packets of
      // 1025, 1025 and 453 bytes, then a 1-byte packet when Read returns 0.
      read_i = BinaryReader_n.Read(SendBuff_byte_n, 1, 1024) + 1;
     }
    catch(System.Exception Exceptionrc_n)
     {
      z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
      rc = -1;
      break;
     }
    //---  
    try
     {
      Socket_ni.Send(SendBuff_byte_n, read_i, SocketFlags.None);
      // Each chunk must be answered before the next one is sent. A reply whose first byte is not
      // '0' carries the peer's error text in its remaining bytes.
      respons_i = Socket_ni.Receive(RecvBuff_byte_n, 1026, SocketFlags.None);
     }
    catch(System.Exception Exceptionrc_n)
     {
      z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
      rc = 1;
      break;
     }
    if ((byte)'0' != RecvBuff_byte_n[0])
     {
      if (1<respons_i)
       z_ni.err_s = z_ni.to_utf8_s(RecvBuff_byte_n, 1, respons_i-1);
     else
       z_ni.err_s = "";
      rc = 1;
      break;
     }
    // The 1-byte end packet has been sent and acknowledged, so the upload is complete.
    if (1 == read_i) break;
   }
  //---  
  try
   {
    if (BinaryReader_n != null) BinaryReader_n.Close();
    if (FileStream_n != null) FileStream_n.Close();
   }
  catch(System.Exception)
   {
   }
  return(rc);
 }
 //------------------------------------------------------------
 public int write(Socket Socket_ni, string file_si, ii_z_l z_ni)
 {
  FileStream FileStream_n = null;
  BinaryWriter BinaryWriter_n = null;
  byte[] RecvBuff_byte_n = new byte[1024+2];
  byte[] SendBuff_byte_n = new byte[1024+2];
  // The acknowledgement sent back for each chunk is this single '0' byte, because send_i is 1.
  SendBuff_byte_n[0] = (byte)'0';
  int respons_i;
  int send_i = 1;
  int rc = 0;
  // delsw records that this method created the file, so a failed transfer deletes only a file that
  // it created.
  bool delsw = false;

  while (0 == rc)
   {
    //---  
    try
     {
      respons_i = Socket_ni.Receive(RecvBuff_byte_n, 1026, SocketFlags.None);
     }
    catch(System.Exception Exceptionrc_n)
     {
      z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
      rc = 1;
      break;
     }
    // A zero-length receive means the peer closed the connection. Both that and a first byte other
    // than '0' end the transfer with rc 1.
    if (0 == respons_i || (byte)'0' != RecvBuff_byte_n[0])
     {
      if (1<respons_i)
       z_ni.err_s = z_ni.to_utf8_s(RecvBuff_byte_n, 1, respons_i-1);
      else
       z_ni.err_s = "";
      rc = 1;
      break;
     }
    //---  
    if (null == FileStream_n)
     {
      try
        {
         // The file is created only after the first valid packet arrives. FileMode.Create empties
         // any file that already exists.
         FileStream_n = new FileStream(file_si, FileMode.Create, FileAccess.Write, FileShare.Read);
         BinaryWriter_n = new BinaryWriter(FileStream_n);
        }
      catch(System.Exception Exceptionrc_n)
        {
         z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
         rc = -1;
         break;
        }
      delsw = true;
     }
    // A packet holding only the '0' byte marks the end of the file and gets no acknowledgement.
    if (1 >= respons_i) break;
    //---  
    try
     {
      BinaryWriter_n.Write(RecvBuff_byte_n, 1, respons_i-1);
     }
    catch(System.Exception Exceptionrc_n)
     {
      z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
      rc = -1;
      break;
     }
    //---  
    try
     {
      Socket_ni.Send(SendBuff_byte_n, send_i, SocketFlags.None);
     }
    catch(System.Exception Exceptionrc_n)
     {
      z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
      rc = 1;
      break;
     }
   }
  try
   {
    if (BinaryWriter_n != null) BinaryWriter_n.Close();
    if (FileStream_n != null) FileStream_n.Close();
    // After a failure the partly written file is deleted.
    if (0 != rc && delsw)
     z_ni.delete_file_b(file_si, "");
   }
  catch(System.Exception){}
  return(rc);
 }
 //------------------------------------------------------------
 public int client(string cmd_si, string path_si, string file_si, ii_z_l z_ni, ii_z_mt_l z_mt_ni) 
 {
  Socket Socket_n = null;
  byte[] RecvBuff_byte_n = new byte[1024+2];
  byte[] SendBuff_byte_n = new byte[1024+2];
  string sSendBuff_s_n = "";
  string tmp_file_s_n = "";
  int respons_i;
  int rc = 0;
  // debug_ai is 0 while connecting, 1 once a connection exists (Shutdown is then allowed), and 2
  // after a lookup or connect exception.
  int debug_ai = 0;
  int debug1_ai = 1;
  int debug2_ai = 2;
  IPHostEntry IPHostEntry_n = null;
  int i;
  //------------------------------------------------------------
  SendBuff_byte_n[0] = (byte)'0';
  //---  
  do
  {
  try
    {
     // Addresses are tried from last to first. The first TCP connection that succeeds is kept.
     IPHostEntry_n = Dns.GetHostEntry(z_ni.server_name_s);
     for (i=IPHostEntry_n.AddressList.Length-1; 0<=i; i--)
      {
       IPEndPoint IPEndPoint_n = new IPEndPoint(IPHostEntry_n.AddressList[i], z_ni.SERVICE_PORT_NO);
       Socket Sockettmp_n = new Socket(IPEndPoint_n.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
       try
        {
         Sockettmp_n.Connect(IPEndPoint_n);
        }
       catch(System.Exception Exceptionrc_n)
        {
         if (0 <= i) continue;
         z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
         rc = 1;
         debug_ai = debug2_ai;
         break;
        }
       if (Sockettmp_n.Connected)
       {
         Socket_n = Sockettmp_n;
         debug_ai = 0;
         break;
       }
      }
    if (debug_ai != 0) break;
    // i below 0 means every address was tried and none connected.
    if (0 > i)
     {
      z_ni.err_s = "Connect("+z_ni.server_name_s+")";
      rc = 1;
      debug_ai = debug1_ai;
      break;
     }
    }
  catch(System.Exception Exceptionrc_n)
    {
     z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
     rc = 1;
     debug_ai = debug2_ai;
     break;
    }
  if (null == Socket_n || !Socket_n.Connected)
   {
    z_ni.err_s =   "Connected(" + IPHostEntry_n.AddressList[i] + ")";
    rc = 1;
    debug_ai = debug1_ai;
    break;
   }
  //---  
  sSendBuff_s_n = "0" + cmd_si + " " + path_si + z_mt_ni.bat_param_s() + file_si;
  // Six characters taken from offset 8 of sql_time_s are added only to the text passed to
  // pwd15_server_name_s and are not sent. The line on the wire is "0", then that result, then "0",
  // the command, path, bat parameters and file name.
  sSendBuff_s_n = "0" + ii_password_l.pwd15_server_name_s(z_ni, sSendBuff_s_n+z_ni.substring_s(z_mt_ni.sql_n.sql_time_s(), 8, 6)) + sSendBuff_s_n;
  SendBuff_byte_n = z_ni.to_utf8_yx(sSendBuff_s_n);
  try
    {
     Socket_n.Send(SendBuff_byte_n, SendBuff_byte_n.Length, SocketFlags.None);
    }
  catch(System.Exception Exceptionrc_n)
    {
     z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
     rc = 1;
     debug_ai = debug1_ai;
     break;
    }
  // SERVER_PUT and SERVER_BAT wait for a '0' acknowledgement before anything else. SERVER_BAT ends
  // there, with no file transfer.
  if (z_ni.equal_b(cmd_si, "SERVER_PUT", "SERVER_BAT"))
   {
    //---  
    try
     {
      respons_i = Socket_n.Receive(RecvBuff_byte_n, 1026, SocketFlags.None);
     }
    catch(System.Exception Exceptionrc_n)
     {
      z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
      rc = 1;
      debug_ai = debug1_ai;
      break;
     }
    if ((byte)'0' != RecvBuff_byte_n[0])
     {
      if (1<respons_i)
       z_ni.err_s = z_ni.to_utf8_s(RecvBuff_byte_n, 1, respons_i-1);
      else
       z_ni.err_s = "";
      rc = 1;
      debug_ai = debug1_ai;
      break;
     }
    if (z_ni.equal_b(cmd_si, "SERVER_BAT"))
     {
      debug_ai = debug1_ai;
      break;
     }
   }
  // The local file is file_si inside the temp path built from z_ni.dir_s.
  tmp_file_s_n = z_ni.get_tmp_path_s(z_ni.dir_s) + file_si;
  // Every command except SERVER_PUT downloads into that file; SERVER_PUT uploads it.
  if (!z_ni.equal_b(cmd_si, "SERVER_PUT"))
    rc = write(Socket_n, tmp_file_s_n, z_ni);
  else
    rc = read(Socket_n, tmp_file_s_n, z_ni);
  // rc -1 marks a local file error, which is reported to the peer as "9" followed by the error
  // text.
  if (-1 == rc)
   {
    sSendBuff_s_n = "9" + z_ni.err_s;
    SendBuff_byte_n = z_ni.to_utf8_yx(sSendBuff_s_n);
    try
     {
      Socket_n.Send(SendBuff_byte_n, SendBuff_byte_n.Length, SocketFlags.None);
     }
    catch(System.Exception Exceptionrc_n)
     {
      z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
      rc = 1;
      debug_ai = debug1_ai;
      break;
     }
   }
  else if (z_ni.equal_b(cmd_si, "SERVER_PUT"))
   {
    //---  
    try
     {
      respons_i = Socket_n.Receive(RecvBuff_byte_n, 1026, SocketFlags.None);
     }
    catch(System.Exception Exceptionrc_n)
     {
      z_ni.err_s =   z_ni.message_s(Exceptionrc_n);
      rc = 1;
      debug_ai = debug1_ai;
      break;
     }
    if ((byte)'0' != RecvBuff_byte_n[0])
     {
      if (1<respons_i)
       z_ni.err_s = z_ni.to_utf8_s(RecvBuff_byte_n, 1, respons_i-1);
      else
       z_ni.err_s = "";
      rc = 1;
      debug_ai = debug1_ai;
      break;
     }
   }
  // Setting debug_ai to 1 makes the connected socket get a Shutdown before it is closed.
  debug_ai = debug1_ai;
  }while (0>0);
  //---  
  if (debug1_ai >= debug_ai)
   {
    try
     {
      Socket_n.Shutdown(SocketShutdown.Both);
     }
    catch(System.Exception)
     {
     }
   }
  //---  
  try
   {
    // The socket is closed in every case, including after a failed Shutdown.
    if (Socket_n != null)
     {
      Socket_n.Close();
      Socket_n = null;
     }
   }
  catch(System.Exception)
   {
   }
  return(rc);
 }
}

/// <summary>
/// Runs on its own thread and listens on one address family until it receives one valid message or
/// its socket is closed.
/// </summary>
internal class receive_l
{
 private ii_z_l z_n;
 private ii_z_mt_l z_mt_n;
 /// <summary>
 /// 4 selects IPv4; any other value selects IPv6.
 /// </summary>
 public int ip46;
 /// <summary>
 /// 0 while the listener is working; 1 after a bind or receive failure.
 /// </summary>
 public int  rc = 0;
 private int receive_port = 0;
 public Socket Socket_n = null;

 public receive_l(int receive_port_ii, ii_z_l z_ni, ii_z_mt_l z_mt_ni, int ip46_ii)
 {
  receive_port = receive_port_ii;
  z_n = z_ni;
  z_mt_n = z_mt_ni;
  ip46 = ip46_ii;
 }
 //------------------------------------------------------------
 public void go_v()
 {
  string receive_s = "";
  byte[] RecvBuff_byte_n = new byte[1024+2];
  int respons_i;
  IPEndPoint host_n = null;

  try
  {
   // Binding to the Any address accepts datagrams on every local interface of this family.
   host_n = new IPEndPoint(4 != ip46 ? IPAddress.IPv6Any : IPAddress.Any, receive_port);
   Socket_n = new Socket(host_n.Address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
   Socket_n.Bind(host_n);
  }
  catch(System.Exception Exceptionrc_n)
  {
   z_n.err_s =   z_n.message_s(Exceptionrc_n);
   rc = 1;
   close_v();
   return;
  }
  //---
  while (true)
  {
    try
    {
     // A blocked Receive throws when close_v closes the socket from another thread. The catch then
     // sets rc to 1 and returns.
     respons_i = Socket_n.Receive(RecvBuff_byte_n, 1024, SocketFlags.None);
     // Datagrams whose first 15 characters do not match pwd15_setup_s of the rest are ignored, and
     // the loop keeps listening.
     if (0 < respons_i)
      receive_s = z_n.to_utf8_s(RecvBuff_byte_n, 0, respons_i);
     else
      receive_s =  "";
     //---  
     if (!z_n.equal_b(z_n.substring_s(receive_s, 0, 15), ii_password_l.pwd15_setup_s(z_n, z_n.substring_s(receive_s, 15))))
      continue;
     receive_s = z_n.substring_s(receive_s, 15);
     // Only messages whose test field, at characters 2 to 5 after the prefix, matches this
     // instance's test_s are accepted.
     if (z_n.equal_b(z_n.test_s, z_n.substring_s(receive_s, 2, 4)))
      {
       // The fields are read at the offsets that send writes. Person and computer name are trimmed
       // of their padding, and everything from offset 47 on is the message.
       z_n.receive_lang_s = z_n.substring_s(receive_s, 0, 2);
       z_n.receive_system_s = z_n.substring_s(receive_s, 6, 8);
       z_n.receive_job_s = z_n.substring_s(receive_s, 14, 10);
       z_n.receive_person_s = z_n.trim_s(z_n.substring_s(receive_s, 24, 8));
       z_n.receive_computer_name_s = z_n.trim_s(z_n.substring_s(receive_s, 32, 15));
       z_n.receive_s = z_n.substring_s(receive_s, 47);
       // Both listeners store into the same z_n fields. receive_sw_s "1" marks that a message is
       // waiting before the timer_udp_v call.
       z_n.receive_sw_s = "1";
       z_mt_n.sc_n.timer_udp_v();
       // After one accepted message this listener closes its socket and its thread ends. The
       // listener for the other address family keeps running.
       break;
      }
     }
   catch(System.Exception Exceptionrc_n)
     {
      z_n.err_s =   z_n.message_s(Exceptionrc_n);
      rc = 1;
      close_v();
      return;
     }
   }//end while (true)
  //---  
  close_v();
  return;
 }
 
public void close_v()
{
  // An sw_beep value of 2 is reset to 0 whenever a listener closes.
  if (2 == z_n.sw_beep) z_n.sw_beep = 0;
  try
   {
    if (Socket_n != null)
     {
      // An unconnected UDP socket refuses Shutdown (ENOTCONN): Close must still run.
      try { Socket_n.Shutdown(SocketShutdown.Both); } catch(System.Exception) {}
      Socket_n.Close();
     }
   }
  catch(System.Exception)
  {}
  // Clearing the socket lets a second close_v call, from receive_cancel or the thread itself, skip
  // the socket steps.
  Socket_n = null;
 }
}
