using System;
using System.Collections;
using System.Drawing;
using Ini;

//---------------------------------------------------------------------*
//	ii_z_l : settings of the run (program, OS, paths, session, errors,  
//	switches) and the screen sizes, font and brushes                    
//---------------------------------------------------------------------*
public partial class ii_z_l
{
	//---------------------------------------------------------------------*
	//	switches (z_mt_l.sw_err, sw_on_keyboard, sql return codes)          
	//	return codes follow 0 ok / 5 error / 9 abort                        
	//---------------------------------------------------------------------*
	public readonly int SW_OFF = 0;
	public readonly int SW_ON = 1;
	public readonly int SW_ERROR = 5;		//error: back to the input
	public readonly int SW_ABORT = 9;		//abort: the program ends

	//---------------------------------------------------------------------*
	//	end of a transaction (sql close_v / transaction)                    
	//---------------------------------------------------------------------*
	public readonly int ROLLBACK = 0;
	public readonly int COMMIT = 1;
	public readonly int NOT_TRANSACTION = -1;	//neither commit nor rollback

	//---------------------------------------------------------------------*
	//	focus state (z_mt_l.sw_focus starts at FOCUS_START), in order       
	//---------------------------------------------------------------------*
	public readonly int FOCUS_START = -2;
	public readonly int FOCUS_OFF = -1;
	public readonly int FOCUS_OFF_TO_ON = 0;
	public readonly int FOCUS_ON_TO_ON = 1;

	//---------------------------------------------------------------------*
	//	screen : cell of X_WIDTH x Y_HIGH dots, X_MAX columns, Y_MAX lines  
	//---------------------------------------------------------------------*
	public readonly int X_WIDTH = 8;
	public readonly int Y_HIGH = 16;
	public readonly int X_MAX = 80;
	public readonly int Y_MAX = 25;

	//---------------------------------------------------------------------*
	//	brushes : Brush_nx index (same order as ii_z_mt_l)                  
	//	0 white 1 lightgray 2 back 3 darkgray 4 black 5 yellow 6 red        
	//	7 green 8 blue 9 orange 10 purple                                   
	//---------------------------------------------------------------------*
	public readonly int BACKCOLOR = 2;
	public readonly int DARKGRAY = 3;
	public readonly int BLACK = 4;
	public int N_COLOR = 192;			//gray level of the back colour (menu INI)
	public Brush[] Brush_nx = null;		//filled by ii_z_mt_l
	public Graphics Graphics_n = null;
	public Font Font_n = null;
	public string font_s = "";
	public string font_org_s = "";
	public int x_font2 = 0;			//width of "X"

	//---------------------------------------------------------------------*
	//	program, OS and paths                                               
	//---------------------------------------------------------------------*
	public readonly char FRAMEWORK_C = '4';	//.NET Framework 4 (ICHART/IPRINT exe name)
	public readonly int SERVICE_PORT_NO = 6540;	//file service (654 + no for UDP)
	public string main_program_s = "";		//MENU, TIME, ...
	public char os_c = 'W';			//'W' Windows, 'U' Unix
	public string os_drive_s = "";		//II_OS_DRIVE, else "C:" / ""
	public string os_ver_s = "";
	public string dir_s = "\\";			//folder separator
	public string exe_name_s = "";		//path of the running exe
	public string exe_path_s = "";		//its folder (with dir_s)
	public string exe_param_s = "";		//argument 1 (timeouts)
	public string exe_option_s = "";		//exe_param_s + option file
	public string version_s = "";
	public string title_s = "";
	public string computer_s = "";		//machine name for table and record keys

	//---------------------------------------------------------------------*
	//	session                                                             
	//---------------------------------------------------------------------*
	public string job_s = "ZZZZ000000";
	public string job_name_s = "";
	public string job_cgi_s = "";
	public string person_s = "";
	public string person_name_s = "";
	public string person_permission_s = "";
	public string person_security_s = "";
	public string person_cgi_s = "";
	public string password_s = "";
	public string password_cgi_s = "";
	public string password_real_s = "";
	public string password_test_s = "";
	public string password_link_s = "";
	public string password64_check_s = "";
	public string system_s = "";
	public string system_name_s = "";
	public string server_name_s = "";
	public string instance_s = "";
	public string setup_s = "";
	public string lang_s = "JA";
	public string lang_system_s = "JA";
	public string test_s = "REAL";		//REAL or TEST
	public string real_test_s = "REAL";
	public string menu_kind_s = "";
	public string menu_permission_s = "ZZZZ";
	public string menu_security_s = "";
	public string inp_out_s = "OUT";		//INP or OUT
	public string page_sw_s = "";
	public string[] parameter_sx = null;	//argument 1 split by '/'

	//---------------------------------------------------------------------*
	//	database                                                            
	//---------------------------------------------------------------------*
	public char db_c = ' ';			//' ' none yet, M, L, O, I, P, F, H, D
	public string db_soft_s = "";
	public string db_error_s = "";		//code of the rdbms ("L1050", ...)
	public string db_i_error_s = "";		//EXIST, NOT_EXIST, DUPLICATE_KEY, ERROR
	public int db_record_cnt = 0;
	public int db_column_cnt = 0;
	public int db_affected_cnt = 0;
	public int db_cancel = -1;			//column of Z_CANCEL, -1 none
	public int timeout_connect = 30;
	public int timeout_sql = 600;
	public int sql_limit = 0;			//rows to read, 0 all
	public int sql_count_123 = 0;
	public string sql_s = "";
	public string sql_old_s = "";
	public string sql_program_s = "";

	//---------------------------------------------------------------------*
	//	errors                                                              
	//---------------------------------------------------------------------*
	public string err_s = "";
	public string err2_s = "";
	public string err3_s = "";
	public string err11_s = "";
	public string err21_s = "";

	//---------------------------------------------------------------------*
	//	trace                                                               
	//---------------------------------------------------------------------*
	public string sw_trace_s = "0";		//"1" all, "0" errors only
	public string trace_file_s = "";
	public string trace_add_s = "OT";		//first write new, then ADD

	//---------------------------------------------------------------------*
	//	shared lists                                                        
	//---------------------------------------------------------------------*
	public ArrayList program_a = new ArrayList();	//file no, seq, line
	public int program_a_max = 0;
	public ArrayList program_name_a = new ArrayList();
	public ArrayList common_a = new ArrayList();
	public ArrayList fix_a = new ArrayList();
	public ArrayList sw_a = new ArrayList();
	public ArrayList security_a = new ArrayList();
	public ArrayList lang_a = new ArrayList();
	public ArrayList lang_name_a = new ArrayList();
	public ArrayList copy_etc_name_a = new ArrayList();
	public ArrayList copy_etc_start_a = new ArrayList();
	public ArrayList copy_etc_end_a = new ArrayList();

	//---------------------------------------------------------------------*
	//	received frame (ii_socket_l)                                        
	//---------------------------------------------------------------------*
	public string receive_s = "";
	public string receive_sw_s = "";
	public string receive_lang_s = "";
	public string receive_system_s = "";
	public string receive_job_s = "";
	public string receive_person_s = "";
	public string receive_computer_name_s = "";

	//---------------------------------------------------------------------*
	//	window state                                                        
	//---------------------------------------------------------------------*
	public int sw_cgi = 0;			//0 batch, 1 header, 2 body, 3 end
	public int sw_program = 0;
	public int sw_return_sql = 0;
	public int sw_setup = 0;
	public int sw_exe = 0;
	public int sw_mouse = 0;
	public int sw_beep = 0;
	public int sw_beep_udp = 0;
	public bool sw_click_b = false;
	public int scroll_x_now = 0;
	public int scroll_y_now = 0;
	public int x_now = 0;
	public int y_now = 0;

	//---------------------------------------------------------------------*
	//	ii_z_l : the start of a program ("MENU", "TIME")                    
	//---------------------------------------------------------------------*
	public ii_z_l(string main_program_si)
	{
		main_program_s = main_program_si;
		PlatformID platform_n = Environment.OSVersion.Platform;
		os_c = (PlatformID.Unix == platform_n || PlatformID.MacOSX == platform_n || 128 == (int)platform_n) ? 'U' : 'W';
		dir_s = "" + System.IO.Path.DirectorySeparatorChar;
		// The root of the I folders: a run or a test may point it elsewhere.
		os_drive_s = Environment.GetEnvironmentVariable("II_OS_DRIVE");
		os_drive_s = null == os_drive_s ? ('W' == os_c ? "C:" : "") : os_drive_s.TrimEnd('/', '\\');
		os_ver_s = Environment.OSVersion.Version.ToString();
		System.Reflection.Assembly Assembly_n = System.Reflection.Assembly.GetEntryAssembly();
		exe_name_s = null != Assembly_n ? Assembly_n.Location : "";
		exe_path_s = exe_name_s != "" ? System.IO.Path.GetDirectoryName(exe_name_s) + dir_s : "";
		version_s = ii_version_l.VERSION1 + "." + ii_version_l.VERSION2;
		server_name_s = machine_name_s().ToUpper();
		computer_s = server_name_s.Replace('-', '_');
		trace_file_s = "_TRACE_" + main_program_s + ".TXT";

		// Back colour from the program's INI in the bin folder, e.g. MENU.INI [MENU] N_COLOR=192.
		int n_color_i;
		if (int.TryParse(new ii_ini_l(get_bin_path_s() + main_program_s + ".INI").read_s(main_program_s, "N_COLOR", ""), out n_color_i)
			&& 0 <= n_color_i && 255 >= n_color_i)
		{
			N_COLOR = n_color_i;
		}

		font_s = font_org_s = 'W' == os_c ? "MS Gothic" : FontFamily.GenericMonospace.Name;
	}

	//---------------------------------------------------------------------*
	//	paths : <os_drive_s>\I\BIN\ and <os_drive_s>\I\TMP<end_si>          
	//---------------------------------------------------------------------*
	public string get_bin_path_s()
	{
		return os_drive_s + dir_s + "I" + dir_s + "BIN" + dir_s;
	}
	// end_si is dir_s for a folder to add a file name to, "" for the folder itself.
	public string get_tmp_path_s(string end_si)
	{
		return os_drive_s + dir_s + "I" + dir_s + "TMP" + end_si;
	}

	//---------------------------------------------------------------------*
	//	machine, user, drives, new line                                     
	//---------------------------------------------------------------------*
	public string machine_name_s()
	{
		return Environment.MachineName;
	}
	public string user_name_s()
	{
		return Environment.UserName;
	}
	public string drives_s()
	{
		return string.Join(",", Environment.GetLogicalDrives());
	}
	public string new_line_s()
	{
		return Environment.NewLine;
	}
	public string message_s(Exception e_ni)
	{
		return null != e_ni ? e_ni.Message : "";
	}

	//---------------------------------------------------------------------*
	//	Encoding_n : "" the OS default, else by name; null if unknown       
	//---------------------------------------------------------------------*
	public System.Text.Encoding Encoding_n(string s_si)
	{
		if (string.IsNullOrEmpty(s_si)) return System.Text.Encoding.Default;
		try
		{
			return System.Text.Encoding.GetEncoding(s_si);
		}
		catch (Exception)
		{
			return null;
		}
	}

	//---------------------------------------------------------------------*
	//	type_s : kind of a column type ("CHAR" ...)                         
	//	" " char, "/" national char, "E" date and time, "D" "I" "F" number  
	//---------------------------------------------------------------------*
	public string type_s(string type_si)
	{
		switch ((type_si ?? "").ToUpper())
		{
			case "NCHAR": case "MCHAR": case "NVARCHAR": case "NVARCHAR2": case "MVARCHAR": return "/";
			case "DATE": case "TIME": case "DATETIME": case "TIMESTAMP": return "E";
			case "DECIMAL": case "NUMERIC": case "NUMBER": return "D";
			case "INT": case "INTEGER": case "SMALLINT": case "BIGINT": return "I";
			case "FLOAT": case "REAL": case "DOUBLE": return "F";
		}
		return " ";
	}

	//---------------------------------------------------------------------*
	//	font_n / x_font_size / fill_rect_v                                  
	//---------------------------------------------------------------------*
	public Font font_n(string font_si, int size_ii)
	{
		return new Font(font_si, (float)size_ii);
	}
	// Width in dots of s_si in Font_n, measured as it is drawn: TextRenderer on
	// Windows, DrawString elsewhere (see ii_z_mt_l.text_renderer2_b).
	public int x_font_size(string s_si)
	{
		if ('W' == os_c)
		{
			return null != Graphics_n
				? System.Windows.Forms.TextRenderer.MeasureText(Graphics_n, s_si, Font_n, new Size(int.MaxValue, int.MaxValue), System.Windows.Forms.TextFormatFlags.NoPrefix).Width
				: System.Windows.Forms.TextRenderer.MeasureText(s_si, Font_n, new Size(int.MaxValue, int.MaxValue), System.Windows.Forms.TextFormatFlags.NoPrefix).Width;
		}
		if (null != Graphics_n) return (int)Math.Round(Graphics_n.MeasureString(s_si, Font_n).Width);
		using (Bitmap Bitmap_n = new Bitmap(1, 1))
		using (Graphics Graphics_w = Graphics.FromImage(Bitmap_n))
		{
			return (int)Math.Round(Graphics_w.MeasureString(s_si, Font_n).Width);
		}
	}
	public void fill_rect_v(Graphics Graphics_ni, Brush Brush_ni, float x_left_fi, float y_left_fi, float x_len_fi, float y_len_fi)
	{
		try
		{
			Graphics_ni.FillRectangle(Brush_ni, x_left_fi, y_left_fi, x_len_fi, y_len_fi);
		}
		catch (Exception)
		{
		}
	}

	//---------------------------------------------------------------------*
	//	Brush_n : brush of a colour letter (ii_data_l.set_color_Brush_n)    
	//	W white, L lightgray, N normal (back), D darkgray, K black,         
	//	Y yellow, R red, G green, B blue, O orange, P purple; else N        
	//---------------------------------------------------------------------*
	public Brush Brush_n(char color_ci)
	{
		switch (char.ToUpper(color_ci))
		{
			case 'W': return Brush_nx[0];
			case 'L': return Brush_nx[1];
			case 'D': return Brush_nx[DARKGRAY];
			case 'K': return Brush_nx[BLACK];
			case 'Y': return Brush_nx[5];
			case 'R': return Brush_nx[6];
			case 'G': return Brush_nx[7];
			case 'B': return Brush_nx[8];
			case 'O': return Brush_nx[9];
			case 'P': return Brush_nx[10];
		}
		return Brush_nx[BACKCOLOR];
	}
}
