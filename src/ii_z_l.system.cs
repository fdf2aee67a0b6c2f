using System;
using System.Diagnostics;
using System.Windows.Forms;

//---------------------------------------------------------------------*
//	ii_z_l : program line reader and system helpers                     
//---------------------------------------------------------------------*
public partial class ii_z_l
{
	//---------------------------------------------------------------------*
	//	program line reader                                                 
	//	The line being read is prog_s_n.s and the read position is          
	//	prog_n.i (a char index, 0 = line start). Readers never skip blanks  
	//	on their own and compare exactly (ordinal, case as written).        
	//---------------------------------------------------------------------*
	public ii_zz_l prog_n = new ii_zz_l();		//.i = read position in prog_s_n.s
	public ii_zz_l prog_s_n = new ii_zz_l();	//.s = the program (or section) line being read
	public string prog_save_s = "";			//a program line put aside while prog_s_n holds other text

	//---------------------------------------------------------------------*
	//	prog_left_b : the line at prog_n.i starts with s_si                 
	//	On a match prog_n.i moves past s_si (by its length, no blank skip)  
	//	and true is returned; otherwise nothing moves. "" always matches.   
	//---------------------------------------------------------------------*
	public bool prog_left_b(string s_si)
	{
		string line_s = prog_s_n.s ?? "";
		int i = prog_n.i;
		if (0 > i || line_s.Length < i + s_si.Length) return false;
		if (0 != string.CompareOrdinal(line_s, i, s_si, 0, s_si.Length)) return false;
		prog_n.i = i + s_si.Length;
		return true;
	}

	//---------------------------------------------------------------------*
	//	prog_word_b : the word from prog_n.i up to end_si                   
	//	Found: s_no.s = the text before end_si (not trimmed), prog_n.i      
	//	moves past end_si, true. Not found: s_no.s = the rest of the line,  
	//	prog_n.i stays, false (a normal answer, so err_s is left alone).    
	//---------------------------------------------------------------------*
	public bool prog_word_b(ii_zz_l s_no, string end_si)
	{
		string line_s = prog_s_n.s ?? "";
		int i = Math.Min(Math.Max(prog_n.i, 0), line_s.Length);
		int j = line_s.IndexOf(end_si, i, StringComparison.Ordinal);
		if (0 > j)
		{
			s_no.s = line_s.Substring(i);
			return false;
		}
		s_no.s = line_s.Substring(i, j - i);
		prog_n.i = j + end_si.Length;
		return true;
	}

	//---------------------------------------------------------------------*
	//	word_b : the word of s_si from pos_n.i up to one of the chars of    
	//	end_si. Found: s_no.s = the word (blank-trimmed when trim_ii is 1), 
	//	end_n.c = the char that ended it, pos_n.i moves past that char,     
	//	true. Not found: s_no.s = the rest, end_n.c = '\0', pos_n.i stays,  
	//	err_s is set and false is returned.                                 
	//---------------------------------------------------------------------*
	public bool word_b(ii_zz_l s_no, ii_zz_l pos_n, ii_zz_l end_n, string s_si, string end_si, int trim_ii)
	{
		s_si = s_si ?? "";
		int i = Math.Min(Math.Max(pos_n.i, 0), s_si.Length);
		int j = s_si.IndexOfAny(end_si.ToCharArray(), i);
		s_no.s = (0 > j) ? s_si.Substring(i) : s_si.Substring(i, j - i);
		if (1 == trim_ii) s_no.s = trim_s(s_no.s);
		if (0 > j)
		{
			end_n.c = '\0';
			err_s = "not found \"" + end_si + "\" (" + s_si + ")";
			return false;
		}
		end_n.c = s_si[j];
		pos_n.i = j + 1;
		return true;
	}

	//---------------------------------------------------------------------*
	//	dot_string_s : the column part of a name, i.e. the text after the   
	//	last '.' ("S1.CODE" and "T.CODE" give "CODE"), trimmed.            
	//---------------------------------------------------------------------*
	public string dot_string_s(string s_si)
	{
		s_si = s_si ?? "";
		return trim_s(s_si.Substring(s_si.LastIndexOf('.') + 1));
	}

	//---------------------------------------------------------------------*
	//	next_s : the next value (@NEXT), counting from the right like an    
	//	odometer: 0-9, A-Z and a-z carry ("A09" -> "A10", "AZ" -> "BA"),  
	//	any other char steps by one. Trailing blanks are kept as they are.  
	//---------------------------------------------------------------------*
	public string next_s(string s_si)
	{
		s_si = s_si ?? "";
		string body_s = s_si.TrimEnd(' ');
		char[] c_cx = body_s.ToCharArray();
		int i;
		for (i = c_cx.Length - 1; 0 <= i; i--)
		{
			char c = c_cx[i];
			if ('9' == c) c_cx[i] = '0';
			else if ('Z' == c) c_cx[i] = 'A';
			else if ('z' == c) c_cx[i] = 'a';
			else { c_cx[i]++; break; }
		}
		string n_s = new string(c_cx);
		// Carry out of the first place adds a place ("99" -> "100").
		if (0 > i && 0 < c_cx.Length)
		{
			char c = body_s[0];
			n_s = (('9' == c) ? "1" : ('Z' == c) ? "A" : "a") + n_s;
		}
		return n_s + s_si.Substring(body_s.Length);
	}

	//---------------------------------------------------------------------*
	//	read : reads the whole text file file_si into s_no.s (lines joined  
	//	by new_line_s). encoding_si as ii_read_l.open_b.                    
	//	Returns 0 = read, 1 = empty file, 2 = no such file (err_s left     
	//	alone: a free slot for window_begin_b), 5 = error (err_s set).      
	//---------------------------------------------------------------------*
	public int read(string file_si, string encoding_si, ii_zz_l s_no)
	{
		ii_read_l read_n = new ii_read_l(this);
		int rc, n = 0;
		s_no.s = "";
		if (!System.IO.File.Exists(file_si)) return 2;
		if (!read_n.open_b(file_si, encoding_si)) return 5;
		while (0 == (rc = read_n.read()))
		{
			s_no.s += ((0 < n++) ? new_line_s() : "") + read_n.data_s;
		}
		read_n.close_v();
		if (1 != rc) return 5;
		return (0 < n) ? 0 : 1;
	}

	//---------------------------------------------------------------------*
	//	write_b : writes data_si as one line to file_si                     
	//	append_si "ADD" appends, "OT" overwrites, else a new file only;     
	//	encoding_si "encoding[,U|W]" as ii_write_l.open_b.                  
	//---------------------------------------------------------------------*
	public bool write_b(string file_si, string append_si, string encoding_si, string data_si)
	{
		ii_write_l write_n = new ii_write_l(this);
		if (!write_n.open_b(file_si, append_si, encoding_si)) return false;
		bool ok_b = write_n.write_b(data_si);
		write_n.close_v();
		return ok_b;
	}

	//---------------------------------------------------------------------*
	//	log_file_v : adds a time-stamped line to file_si in the tmp folder  
	//	sw_ii 0 appends, else the file is written anew.                     
	//---------------------------------------------------------------------*
	public void log_file_v(int sw_ii, string s_si, string file_si)
	{
		write_b(get_tmp_path_s(dir_s) + file_si, (0 == sw_ii) ? "ADD" : "OT", "UTF-8",
			DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + s_si);
	}

	//---------------------------------------------------------------------*
	//	delete_file_b : deletes dir_si + file_si (a missing file is no      
	//	error); false with err_s when it cannot be deleted.                 
	//---------------------------------------------------------------------*
	public bool delete_file_b(string file_si, string dir_si)
	{
		try
		{
			System.IO.File.Delete(dir_si + file_si);
		}
		catch (Exception e)
		{
			err_s = message_s(e);
			return false;
		}
		return true;
	}

	//---------------------------------------------------------------------*
	//	arguments handed to a sub-program                                   
	//	arg_set_s makes a value one command-line word: '%', quotes, '\\'    
	//	and blanks/control chars become "%" + 4 hex digits. arg_get_s      
	//	turns them back; a '%' not followed by 4 hex digits stays.          
	//---------------------------------------------------------------------*
	public string arg_set_s(string s_si)
	{
		System.Text.StringBuilder sb_n = new System.Text.StringBuilder();
		foreach (char c in s_si ?? "")
		{
			if (' ' >= c || '%' == c || '"' == c || '\'' == c || '\\' == c) sb_n.Append('%').Append(((int)c).ToString("X4"));
			else sb_n.Append(c);
		}
		return sb_n.ToString();
	}
	public string arg_get_s(string s_si)
	{
		System.Text.StringBuilder sb_n = new System.Text.StringBuilder();
		s_si = s_si ?? "";
		int code_i;
		for (int i = 0; i < s_si.Length; i++)
		{
			if ('%' == s_si[i] && i + 4 < s_si.Length
				&& int.TryParse(s_si.Substring(i + 1, 4), System.Globalization.NumberStyles.AllowHexSpecifier, null, out code_i))
			{
				sb_n.Append((char)code_i);
				i += 4;
			}
			else sb_n.Append(s_si[i]);
		}
		return sb_n.ToString();
	}

	//---------------------------------------------------------------------*
	//	process : starts file_si with the argument line arg_si              
	//	wait_bi true waits and returns the exit code; false returns 0 once  
	//	started. -1 with err_s when it cannot be started.                   
	//---------------------------------------------------------------------*
	public int process(string file_si, string arg_si, bool wait_bi)
	{
		try
		{
			ProcessStartInfo info_n = new ProcessStartInfo(file_si, arg_si);
			info_n.UseShellExecute = false;
			using (Process process_n = Process.Start(info_n))
			{
				if (!wait_bi || null == process_n) return 0;
				process_n.WaitForExit();
				return process_n.ExitCode;
			}
		}
		catch (Exception e)
		{
			err_s = message_s(e);
			return -1;
		}
	}

	//---------------------------------------------------------------------*
	//	command : runs a command line in the system shell, no wait          
	//---------------------------------------------------------------------*
	public int command(string s_si)
	{
		if ('W' == os_c) return process("cmd.exe", "/c " + s_si, false);
		return process("/bin/sh", "-c \"" + s_si.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"", false);
	}

	//---------------------------------------------------------------------*
	//	environment_s : an environment variable, "" when not set            
	//---------------------------------------------------------------------*
	public string environment_s(string name_si)
	{
		return Environment.GetEnvironmentVariable(name_si) ?? "";
	}

	//---------------------------------------------------------------------*
	//	lang_find_s : the text of name_si in the language file              
	//	(lang_name_a / lang_a, loaded by ii_z_mt_l.lang_b), "" if none.      
	//---------------------------------------------------------------------*
	public string lang_find_s(string name_si)
	{
		int i = lang_name_a.IndexOf(name_si);
		return (0 > i || lang_a.Count <= i) ? "" : (string)lang_a[i];
	}

	//---------------------------------------------------------------------*
	//	screen and user helpers                                             
	//---------------------------------------------------------------------*
	public char input_c = ' ';			//char being typed, for the field's INPUT section (_INPUT)
	public string registry_s = "";			//registry text shown by _REGISTRY (filled when the registry is read)

	//	beep_v : the system beep; off Windows the terminal bell, as Mono's player keeps a pool
	//	thread busy for good when no sound card answers
	public void beep_v()
	{
		try { if ('W' == os_c) System.Media.SystemSounds.Beep.Play(); else Console.Write('\a'); }
		catch (Exception) { }
	}

	//	dialog_box_error_v : an error message box with title_si
	public void dialog_box_error_v(string s_si, string title_si)
	{
		MessageBox.Show(s_si, title_si, MessageBoxButtons.OK, MessageBoxIcon.Error);
	}

	//	get_clipboard_s : the clipboard text, "" when none
	public string get_clipboard_s()
	{
		try { return Clipboard.ContainsText() ? Clipboard.GetText() : ""; }
		catch (Exception) { return ""; }
	}

	//	set_clipboard_v : puts s_si on the clipboard ("" clears it)
	public void set_clipboard_v(string s_si)
	{
		try
		{
			if (string.IsNullOrEmpty(s_si)) Clipboard.Clear();
			else Clipboard.SetText(s_si);
		}
		catch (Exception) { }
	}

	//---------------------------------------------------------------------*
	//	set_display_s : a field value as shown on screen                    
	//	type2 '*' (password) shows each non-blank char as '*'.              
	//---------------------------------------------------------------------*
	public string set_display_s(char type2_ci, string s_si)
	{
		if ('*' != type2_ci || null == s_si) return s_si;
		char[] c_cx = s_si.ToCharArray();
		for (int i = 0; i < c_cx.Length; i++) if (' ' != c_cx[i]) c_cx[i] = '*';
		return new string(c_cx);
	}

	//---------------------------------------------------------------------*
	//	CGI run (ixtime) : the request path and its parts                   
	//---------------------------------------------------------------------*
	public string cgi_info_s = "";			//PATH_INFO (or argument) of the request
	public string cgi_info_begin_s = "";		//its start up to the job name
	public string cgi_info_job_s = "";		//the job name
	public string cgi_info_end_s = "";		//its rest from the last '.'
	public bool cgi_password_b = true;		//false once the person/password check failed
}
