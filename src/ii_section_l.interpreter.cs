public partial class ii_section_l
{
	//---------------------------------------------------------------------*
	//	section : runs the commands of one section
	//---------------------------------------------------------------------*
	/// <summary>
	/// INPUT runs data_ni.input_s, CLICK data_ni.click_s, any other kind section1_s then section2_s,
	/// from position prog_i. A command is WORD{opt1}{opt2}.., and ";" or blanks may stand between
	/// commands. An IF_ERROR_ prefix keeps the command's error from ending the section: the commands
	/// after it, up to the next ";", then run only when it failed. The return is 0, or non-zero with
	/// z_n.err_s set and sw_err at SW_ERROR. When sw_program turns -2 it returns 0 with z_n.prog_n.i
	/// after that command, so the next call resumes there.
	/// </summary>
	public int section(string kind_si, ii_data_l data_ni, int prog_i)
	{
		ii_zz_l w_n = new ii_zz_l();
		ii_zz_l c_n = new ii_zz_l();
		ii_read_l file_read_n;
		ii_write_l file_write_n;
		ii_serialport_l port_n;
		int port_i;
		string[] sx;
		int rc = 0;
		char c;

		z_n.prog_s_n.s = z_n.equal_b(kind_si, "INPUT") ? data_ni.input_s :
			z_n.equal_b(kind_si, "CLICK") ? data_ni.click_s :
			data_ni.section1_s + z_n.new_line_s() + data_ni.section2_s;
		z_n.prog_n.i = prog_i;
		usr_s = z_n.inp_out_s;
		sw_continue = CONTINUE_NORMAL;
		for (;;)
		{
			// A ";" closes the branch of an IF_ERROR_ command.
			for (; z_n.prog_n.i < z_n.length(z_n.prog_s_n.s); z_n.prog_n.i++)
			{
				if ((c = z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i)) == ';') sw_continue = CONTINUE_NORMAL;
				else if (c > ' ') break;
			}
			if (z_n.prog_n.i >= z_n.length(z_n.prog_s_n.s)) return 0;
			if (!z_n.prog_word_b(cmd_s_n, "{"))
			{
				z_n.err_s = "not found \"{\" or bad command \"" + cmd_s_n.s + "\"";
				rc = 9;
				break;
			}
			cmd2_s = z_n.upper_s(z_n.trim_s(cmd_s_n.s));
			sw_if_error = CONTINUE_NORMAL;
			if (z_n.starts_with_b(cmd2_s, "IF_ERROR_"))
			{
				sw_if_error = IF_ERROR;
				cmd2_s = z_n.substring_s(cmd2_s, 9);
			}
			// A skipped command is only read past; its braces are not expanded.
			if (sw_continue == SKIP_IF)
			{
				z_n.prog_word_b(w_n, "}");
				while (z_n.prog_left_b("{")) z_n.prog_word_b(w_n, "}");
				continue;
			}
			switch (cmd2_s)
			{
			case "SET":
				// SET{name=value}
				rc = (opt_b(1) && edit_word_b(w_s_n, "=") && w_set_name_b(w_s_n.s) &&
					edit_word_b(w_s_n, "}") && get_data_b(w_n, c_n, w_s_n.s)) ? w_data_set_b(w_n.s) : 9;
				break;
			case "SQL_SET":
				// SQL_SET{names}{select}: the first row goes into the names, index 4 keeps the
				// counts (_SQL_SET_COUNT). No row sets the names to "" and fails.
				if (!opt_b(2)) { rc = 9; break; }
				if ((rc = z_mt_n.sql_n.sql_usr(opt2_s, usr_s)) != 0) break;
				z_mt_n.program_n.sql_record_cnt_ix[4] = z_n.db_record_cnt;
				z_mt_n.program_n.sql_column_cnt_ix[4] = z_n.db_column_cnt;
				sx = z_n.split_sx(opt1_s, ',');
				for (int i = 0; i < z_n.count(sx) && 0 == rc; i++)
				{
					if (z_n.equal_b(z_n.trim_s(sx[i]), "")) continue;
					rc = !w_set_name_b(z_n.trim_s(sx[i])) ? 9 :
						w_data_set_b((0 == z_n.db_record_cnt || z_n.count(z_mt_n.sql_n.sql_a) <= i) ?
							"" : (string)z_n.get_n(z_mt_n.sql_n.sql_a, i));
				}
				if (0 == rc && 0 == z_n.db_record_cnt)
				{
					z_n.err_s = z_n.substring_s((string)z_n.get_n(z_n.lang_a, z_mt_n.txt_ng_none), 1);
					rc = 1;
				}
				break;
			case "ERROR":
				// ERROR{message}: an empty message keeps the err_s of the command that failed.
				if (!opt_b(1)) { rc = 9; break; }
				if (!z_n.equal_b(opt1_s, "")) z_n.err_s = opt1_s;
				rc = 1;
				break;
			case "PROGRAM":
			case "PROGRAM2":
				// {table}{keys}{data}{mode[,EXIST][,POSSIBLE][,NULL]}: mode '0' reads the data
				// names, '1' cancels (PROGRAM2 deletes), '2' adds, '3' changes (see program()). A
				// name's part after its last '.' is the column (W.GOODS_CODE).
				if (!opt_b(4)) { rc = 9; break; }
				opt4_s = z_n.upper_s(z_n.replace_s(opt4_s, " ", ""));
				sx = z_n.split_sx(opt4_s, ',');
				sw_e_program_b = -1 != z_n.index(sx, "EXIST");
				sw_p_program_b = -1 != z_n.index(sx, "POSSIBLE");
				sw_n_program_b = -1 != z_n.index(sx, "NULL");
				sw_data_b = !z_n.equal_b(z_n.trim_s(opt3_s), "");
				key_sx = split_data_sx(key_a, opt2_s);
				if (split_data_b)
				{
					data_sx = (z_n.get_c(opt4_s, 0) == '0' || !sw_data_b) ?
						z_n.split_sx(opt3_s, ',') : split_data_sx(data_a, opt3_s);
				}
				rc = split_data_b ? program() : 9;
				break;
			case "REPLACE_ALL":
			case "REPLACE_ALL2":
			case "REPLACE_PART":
			case "REPLACE_PART2":
			case "REPLACE_PART_ADD":
			case "REPLACE_PART_ADD2":
			case "REPLACE_PART_CHANGE":
			case "REPLACE_PART_CHANGE2":
			case "REPLACE_PART_CANCEL":
				// {output table}{input table}{keys}{items}{output where}{input where}
				rc = opt_b(6) ? replace_s() : 9;
				break;
			case "INSERT":
				// INSERT{table}{names}
				rc = opt_b(2) ? insert(opt1_s, opt2_s) : 9;
				break;
			case "COMPUTE":
			case "COMPUTE_CUT":
				// COMPUTE rounds to the target's decimals, COMPUTE_CUT cuts.
				rc = opt_b(1) ? compute(z_n.equal_b(cmd2_s, "COMPUTE") ? 0 : 1) : 9;
				break;
			case "READ1":
			case "READ2":
				// READ1{file}{encoding}{names}: a file other than the open one is opened first
				// (ii_read_l.open_b). The read line stays in read_nx[].data_s (_READ1_DATA,
				// _READ2_DATA). End of file returns 1.
				if (!opt_b(3)) { rc = 9; break; }
				file_read_n = z_mt_n.program_n.read_nx[z_n.equal_b(cmd2_s, "READ1") ? 0 : 1];
				if (!z_n.equal_b(file_read_n.file_s, opt1_s))
				{
					file_read_n.close_v();
					if (!file_read_n.open_b(opt1_s, opt2_s)) { file_read_n.file_s = ""; rc = 5; break; }
				}
				rc = read(file_read_n);
				break;
			case "WRITE1":
			case "WRITE2":
				// WRITE1{file}{ADD, OT or new}{encoding[,U or W]}{names}: opened as
				// ii_write_l.open_b takes them when the file is not the open one.
				if (!opt_b(4)) { rc = 9; break; }
				file_write_n = z_mt_n.program_n.write_nx[z_n.equal_b(cmd2_s, "WRITE1") ? 0 : 1];
				if (!z_n.equal_b(file_write_n.file_s, opt1_s))
				{
					file_write_n.close_v();
					if (!file_write_n.open_b(opt1_s, opt2_s, opt3_s)) { file_write_n.file_s = ""; rc = 5; break; }
				}
				rc = write(file_write_n);
				break;
			case "EXIT":
			case "EXIT2":
				// EXIT{name} goes on at data item name (ii_program_l.exit_b); EXIT2 also runs
				// that item's check and section again (main_v's sw_exit 2).
				rc = (opt_b(1) && z_mt_n.program_n.exit_b(z_n.trim_s(opt1_s), cmd2_s)) ? 0 : 9;
				if (0 == rc) z_mt_n.sw_exit = z_n.equal_b(cmd2_s, "EXIT") ? 1 : 2;
				break;
			case "OUTPUT":
				// OUTPUT{names} adds one record to sql0_a, OUTPUT_CLEAR{} empties it.
				rc = opt_b(1) ? output() : 9;
				break;
			case "OUTPUT_CLEAR":
				rc = opt_b(1) ? output_clear_v() : 9;
				break;
			case "SEND":
				// SEND{no}{names}{message}: one UDP message to port 654no of each name (';' between
				// them, "" = this machine), as ii_socket_l.send's "send{}" error names it
				rc = opt_b(3) ? z_mt_n.socket_n.send(opt1_s, opt2_s, opt3_s, z_n) : 9;
				break;
			case "RECEIVE":
				// RECEIVE{no}: ii_socket_l.receive listens on port 654no; a message fills _RECEIVE,
				// _RECEIVE_JOB, .. and ii_sc_l's UDP timer then ends the wait like Enter
				rc = opt_b(1) ? z_mt_n.socket_n.receive(opt1_s, z_n, z_mt_n) : 9;
				break;
			case "URL":
				// URL{url}{proxy}: ii_url_l.url saves the page in I/TMP, its name in _URL
				rc = opt_b(2) ? z_mt_n.url_n.url(opt1_s, opt2_s) : 9;
				break;
			case "SERVER_GET":
			case "SERVER_PUT":
			case "SERVER_BAT":
				// SERVER_GET{path}{file}: ii_socket_l.client with the file service on server_name_s;
				// the file is in I/TMP
				rc = opt_b(2) ? z_mt_n.socket_n.client(cmd2_s, opt1_s, opt2_s, z_n, z_mt_n) : 9;
				break;
			case "SERIALPORT_OPEN1":
			case "SERIALPORT_OPEN2":
			case "SERIALPORT_WRITE1":
			case "SERIALPORT_WRITE2":
			case "SERIALPORT_READ1":
			case "SERIALPORT_READ2":
			case "SERIALPORT_CLOSE1":
			case "SERIALPORT_CLOSE2":
				// SERIALPORT_OPEN1{device,baud,parity,bits,stop}{encoding} makes slot 1 (2) and opens
				// it; SERIALPORT_WRITE1{text}; SERIALPORT_READ1{n}{names} reads n characters into the
				// names as READ1 does; SERIALPORT_CLOSE1{}. A slot not open: "not open serialport".
				port_i = z_n.get_c(cmd2_s, z_n.length(cmd2_s) - 1) - '1';
				port_n = z_mt_n.program_n.serialport_nx[port_i] ?? new ii_serialport_l(z_n);
				switch (z_n.substring_s(cmd2_s, 11, z_n.length(cmd2_s) - 12))
				{
				case "OPEN":
					z_mt_n.program_n.serialport_nx[port_i] = port_n;
					rc = !opt_b(2) ? 9 : port_n.open_b(opt1_s, opt2_s) ? 0 : 5;
					break;
				case "WRITE":
					rc = !opt_b(1) ? 9 : port_n.write_b(opt1_s) ? 0 : 5;
					break;
				case "READ":
					if (!opt_b(2)) rc = 9;
					else if (0 == (rc = port_n.read(z_n.to_int(opt1_s)))) rc = read_set(port_n.data_s, port_n.file_s);
					break;
				default:
					rc = opt_b(1) ? 0 : 9;
					port_n.close_v();
					break;
				}
				break;
			default:
				z_n.err_s = "not found (command) \"" + cmd_s_n.s + "\"";
				rc = 9;
				break;
			}
			if (sw_if_error == IF_ERROR)
			{
				sw_continue = (0 == rc) ? SKIP_IF : CONTINUE_IF;
				rc = 0;
			}
			if (0 != rc) break;
			if (-2 == z_n.sw_program) return 0;
		}
		if (z_n.SW_OFF == z_mt_n.sw_err) z_mt_n.sw_err = z_n.SW_ERROR;
		return rc;
	}
	/// <summary>
	/// Reads n_ii brace groups of the command into opt1_s.., each expanded by edit_b. The last one
	/// stays in edit_s for edit_word_b.
	/// </summary>
	private bool opt_b(int n_ii)
	{
		string[] opt_sx = { "", "", "", "", "", "" };

		for (int i = 0; i < n_ii; i++)
		{
			if (!((0 == i) ? prog_edit1_b(false) : prog_edit2_b())) return false;
			opt_sx[i] = edit_s;
		}
		opt1_s = opt_sx[0];
		opt2_s = opt_sx[1];
		opt3_s = opt_sx[2];
		opt4_s = opt_sx[3];
		opt5_s = opt_sx[4];
		opt6_s = opt_sx[5];
		return true;
	}
}
