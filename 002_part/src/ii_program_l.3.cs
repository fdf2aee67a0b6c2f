/*
 * Reads the stored program lines and builds the screen definition from them in one pass of a
 * numbered state machine. fetch_b walks z_n.program_a three elements at a time (file number,
 * sequence, text). For each line it expands repeat and permission placeholders, resolves
 * conditional prefixes and comment blocks, and dispatches the command, which fills data_a, set_a,
 * work_a, form_a, the join lists or SQL text. COPY, NAME blocks and three REPEAT levels move
 * program_cnt around, with copy_save_a and copy_end_a as a return stack. When the lines run out it
 * lays out SET fields, splits FORM rows into labels and field positions, paints form and caption,
 * then hands over to password input or begin2_v.
 */
using System;
using System.Windows.Forms;

// ****** ii_program_l ******
public partial class ii_program_l
{
	/// <summary>
	/// Returns true when the screen was built or control was passed on (password input, begin2_v, a
	/// TIME run, or too few PROGRAM lines), and false on any error. It reads z_n.program_a, which
	/// must already hold the program lines, and it resets the class's per-run fields first, so a
	/// second call starts from a clean state.
	/// </summary>
	public bool fetch_b()
	{
		// State numbers for cc. Every stage below is guarded by 'cX >= cc', so when a stage sets
		// cc lower and does not continue, control falls through each later stage in turn. cK and
		// above are error states that end the loop; cL to cP only choose a more specific message
		// after it.
		const int
			c0 = 1,
			c1 = 2,
			c2 = 3,
			c3 = 4,
			c4 = 5,
			c5 = 6,
			c6 = 7,
			c7 = 8,
			c8 = 9,
			c9 = 10,
			cA = 11,
			cB = 12,
			cC = 13,
			cD = 14,
			cE = 15,
			cF = 16,
			cG = 17,
			cH = 18,
			cI = 19,
			cJ = 20,
			cK = 21,
			cL = 22,
			cM = 23,
			cN = 24,
			cO = 25,
			cP = 26;
		string
			tp_s = "";
		ii_zz_l
			w_s_n = new ii_zz_l(),
			w_s2_n = new ii_zz_l(),
			w_s3_n = new ii_zz_l();
		int
			warning_i = 0;
		// The two signs that can end a %name condition; the one found is compared with the switch
		// value.
		char[]
			cx = { '+', '-' };
		string
			file_no_s = "",
			xs = "";
		int
			i = 0,
			i0 = 0,
			i1 = 0;
		bool
			result;
		//
		z_n.prog_save_s = "";
		// Clears every per-run field so nothing from a previous program survives. Values of -1
		// mean 'not set yet' and are tested later, for example click_set_top, form_occurs_start
		// and data_input_end_cnt.
		sw_data = SW_NON;
		sw_comment = 0;
		sw_comment2 = 0;
		column = 0;
		line = begin_line;
		name_start = 0;
		name2_start = 0;
		repeat_start = 0;
		repeat_max = 0;
		repeat_cnt = 0;
		repeat2_start = 0;
		repeat2_max = 0;
		repeat2_cnt = 0;
		repeat0_start = 0;
		repeat0_max = 0;
		repeat0_cnt = 0;
		program_cnt = 0;
		set_input_start = 0;
		keyboard_start_cnt = keyboard_cnt = -1;
		now_cnt = 0;
		sw_program_next = 0;
		data_key_cnt = data_input_end_cnt = set_input_end_cnt = -1;
		set_input_start = 0;
		click_set_top = -1;
		click_set_bottom = -1;
		click_data_top = -1;
		click_data_bottom = -1;
		sw_x_scroll = 0;
		line_start = 4;
		line_occurs = 0;
		line_offset = 1;
		column_max = 0;
		column_occurs = 0;
		form_column_offset = 0;
		column_offset = 0;
		scroll_cnt_start = 0;
		// Both scroll tops start at z_n.max_value() until the layout below gives them real values
		// (scroll_y_line_top becomes 4).
		scroll_x_line_top = z_n.max_value();
		scroll_y_line_top = z_n.max_value();
		record_max = sw_y_scroll = 0;
		record_cnt = record_start_cnt = 1;
		sw_set_input_b = false;
		sw_set_key_input_b = false;
		page_now = 0;
		page_max = 0;
		line_now = 1;
		// Window limits start at the full Y_MAX and X_MAX sizes; the layout later shrinks or grows
		// them.
		line_max = form_y_max = z_n.Y_MAX;
		scroll_cnt_max = column_max = form_right_max = form_x_max = z_n.X_MAX;
		program_s = "";
		w_data_dummy_s_n.s = "";
		wmi_s = "";
		code39_s = "";
		digit11_s = "";
		jan_s = "";
		full_size_s = "";
		page_s = "";
		//
		z_n.sw_program = -1;
		int
			work_int = 0;
		//
		string
			key_mark_s = "",
			input_mark_s = "",
			title_mark_s = "";
		int
			p = 0,
			q = 0,
			pos_i = 0,
			mark_i = 0,
			end_i = 0,
			li = 0;
		int
			win_width;
		// Column and row cursor for the SET layout: columns count from 1 and rows start at 4.
		int
			line_next = 1,
			text_y = 4;
		// These flags make the first CHECK=, CHECK2=, TITLE= or MESSAGE= line of an item replace
		// the text instead of appending; under the MENU main program c7 resets them for each new
		// DATA or SET item.
		int
			sw_check = 0,
			sw_check2 = 0,
			sw_title = 0,
			sw_message = 0;
		//
		sw_resize_b = false;
		sw_form = 0;
		sw_caret_keep = 0;
		// form_occurs_start stays -1 until FORM0 or the first field position sets it; data_start 1
		// keeps entry 0 of data_a from being drawn, and an INPUT program sets it to 0.
		form_occurs_start = -1;
		data_start = 1;
		set_start = 0;
		//
		if(z_n.equal_b(z_mt_n.program_c,'M','T'))
		{
			program_no = 1;
			program_s = "NOT";
		}
		else
		{
			program_no = 0;
		}
		if('T' == z_mt_n.program_c)
		{
			job_permission_default_s = job_permission_s = sql_permission_s = z_n.menu_permission_s;
			sw_data = SW_ETC;
			section_data_n = w_data_n = (ii_data_l) z_n.get_n(etc_a,BEGIN);
			program_s = "NOT";
		}
		// cc starts at 0, below c0, so the first pass begins by reading the first line.
		int
			cc = 0;
		//
		for(;;)
		{
			// ****** loop start ******
			//
			if(cK <= cc)
			{
				// Only error states end the loop; every normal exit is a return inside the
				// end-of-program stage.
				break;
			}
			if(c0 >= cc)
			{
				// ****** cc=c0; program ******
				//
				warning_i = 0;
				// Stage c0 reads the triple at program_cnt. The end test against z_n.program_a_max
				// is skipped while copy_end_a holds an active COPY; reaching the end first closes
				// any pending join, then jumps to the end stage cI.
				if(1 > z_n.count(copy_end_a)
				&& program_cnt >= z_n.program_a_max)
				{
					if(!z_n.equal_b(join_cmd_s,""))
					{
						join_after_v();
					}
					z_n.prog_s_n.s = 
					seq_s = 
					file_no_s = "";
					cc = cI;
					continue;
				}
				if(program_cnt >= z_n.count(z_n.program_a))
				{
					// Past the last stored element the line counts as empty and goes to cD, whose
					// copy check can still return to a saved position.
					cc = cD;
					continue;
				}
				// Each program line is three elements: file number, sequence number and text.
				file_no_s = (string) z_n.get_n(z_n.program_a,program_cnt);
				seq_s = z_n.trim_s((string) z_n.get_n(z_n.program_a,program_cnt+1));
				z_n.prog_s_n.s = z_n.trim_s((string) z_n.get_n(z_n.program_a,program_cnt+2));
				// Placeholders: with repeat0_cnt 0 and repeat2_cnt 4, 'X$$Y$-Z$+' becomes
				// 'X4Y3Z5'. repeat0_cnt is used instead when it is non-zero. '##', '#-' and '#+'
				// work the same way with repeat_cnt. A zero counter leaves its placeholders in the
				// text.
				if(0 != repeat0_cnt)
				{
					z_n.prog_s_n.s = z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.prog_s_n.s,"$$",""+repeat0_cnt),"$-",""+(repeat0_cnt-1)),"$+",""+(repeat0_cnt+1));
				}
				else if(0 != repeat2_cnt)
				{
					z_n.prog_s_n.s = z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.prog_s_n.s,"$$",""+repeat2_cnt),"$-",""+(repeat2_cnt-1)),"$+",""+(repeat2_cnt+1));
				}
				if(0 != repeat_cnt)
				{
					z_n.prog_s_n.s = z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.prog_s_n.s,"##",""+repeat_cnt),"#-",""+(repeat_cnt-1)),"#+",""+(repeat_cnt+1));
				}
				// '~~' becomes the menu permission, '~+' the menu permission followed by part_s,
				// and '~-' part_s alone, replaced in that order.
				z_n.prog_s_n.s = z_n.replace_s(z_n.prog_s_n.s,"~~",z_n.menu_permission_s);
				z_n.prog_s_n.s = z_n.replace_s(z_n.prog_s_n.s,
					"~+",z_n.menu_permission_s+z_n.part_s);
				z_n.prog_s_n.s = z_n.replace_s(z_n.prog_s_n.s,
					"~-",z_n.part_s);
				// ****** program read ok ******
				z_n.prog_n.i = 0;
			}
			//
			if(c1 >= cc)
			{
				// ****** cc=c1; COMMENT ******
				//
				// **** *... ****
				if(z_n.prog_left_b("*"))
				{
					cc = cD;
					continue;
				}
				// **** COMMENT_BEGIN ****
				if(z_n.prog_left_b("COMMENT_BEGIN"))
				{
					sw_comment = 1;
					cc = cD;
					continue;
				}
				// **** COMMENT2_BEGIN ****
				if(z_n.prog_left_b("COMMENT2_BEGIN"))
				{
					sw_comment2 = 1;
					cc = cD;
					continue;
				}
				// **** COMMENT_END ****
				if(z_n.prog_left_b("COMMENT_END"))
				{
					// COMMENT_END closes both kinds of comment block, while COMMENT2_END below
					// closes only the second kind.
					sw_comment = 0;
					sw_comment2 = 0;
					cc = cD;
					continue;
				}
				// **** COMMENT2_END ****
				if(z_n.prog_left_b("COMMENT2_END"))
				{
					sw_comment2 = 0;
					cc = cD;
					continue;
				}
				// **** COMMENT ****
				if(1 == sw_comment || 1 == sw_comment2)
				{
					// Inside a comment block a line still passes through the condition stage, so a
					// true conditional prefix can reach COMMENT_END; a line with no true condition
					// is sent to cD by c2.
					cc = c2;
					continue;
				}
				// **** ==... ****
				if(z_n.prog_left_b("="))
				{
					// '=' lines add to the section2_s text of the current section. Before a
					// PROGRAM= line (program_s empty) they are dropped silently; with no section
					// open they are an error.
					if(z_n.equal_b(program_s,""))
					{
						cc = cD;
						continue;
					}
					if(SW_NON == sw_data)
					{
						z_n.err_s = "not after " +
							"(DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END)";
						cc = cK;
						continue;
					}
					section_data_n.section2_s += 
						z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i) +
						z_n.new_line_s();
					// Under BEGIN_END each continuation line is written into both the BEGIN and
					// the END entries of etc_a.
					if(SW_BEGIN_END == sw_data)
					{
						w_data_n = (ii_data_l) z_n.get_n(etc_a,END);
						w_data_n.section2_s += 
							z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i) +
							z_n.new_line_s();
					}
					cc = cD;
					continue;
				}
			}
			if(c2 >= cc)
			{
				// ****** cc=c2; %, number read data ******
				//
				// **** %... ****
				if(z_n.prog_left_b("%"))
				{
					// For '%name+' or '%name-' the name runs up to the first '+' or '-' after the
					// cursor. A missing sign, or a sign right at the cursor (empty name), is an
					// error.
					i1 = z_n.index_any(z_n.prog_s_n.s,cx,z_n.prog_n.i);
					if(z_n.equal_b(i1,-1,z_n.prog_n.i))
					{
						cc = cK;
						continue;
					}
					xs = z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i,i1 - z_n.prog_n.i);
					// A name missing from z_n.sw_a, or holding any value other than '-', counts as
					// '+'. The condition is on when the sign equals that value: with X set to '-',
					// '%X-' is on and '%X+' is off. PLUS= and MINUS= set these values.
					if(z_mt_n.get_name_b(z_n.sw_a,xs))
					{
						xs = z_mt_n.get_name_data_n.data_s;
						if(!z_n.equal_b(xs,"-"))
						{
							xs = "+";
						}
					}
					else
					{
						xs = "+";
					}
					z_n.prog_n.i = i1 + 1;
					if(z_n.get_c(z_n.prog_s_n.s,i1) == z_n.get_c(xs,0))
					{
						cc = c3;
					}
					else
					{
						cc = c4;
					}
				}
				else
				{
					// **** number ****
					i1 = z_n.prog_n.i;
					// A leading run of digits is a condition on repeat_cnt, passed to sw_check_b
					// with the digit count. A result of 2 switches the line on, 1 switches it off,
					// and anything else falls through to the next test.
					while(z_n.length(z_n.prog_s_n.s) > i1
					&& '0' <= z_n.get_c(z_n.prog_s_n.s,i1)
					&& '9' >= z_n.get_c(z_n.prog_s_n.s,i1))
					{
						i1++;
					}
					if(i1 != z_n.prog_n.i)
					{
						i1 = sw_check_b(i1 - z_n.prog_n.i,
							""+z_n.to_string_s(repeat_cnt,i1 - z_n.prog_n.i),
							"");
						if(2 == i1)
						{
							cc = c3;
							continue;
						}
						if(1 == i1)
						{
							cc = c4;
							continue;
						}
					}
					// **** $number ****
					if(z_n.prog_left_b("$"))
					{
						// '$' followed by digits does the same against repeat0_cnt, or against
						// repeat2_cnt when repeat0_cnt is 0.
						i1 = z_n.prog_n.i;
						while(z_n.length(z_n.prog_s_n.s) > i1
						&& '0' <= z_n.get_c(z_n.prog_s_n.s,i1)
						&& '9' >= z_n.get_c(z_n.prog_s_n.s,i1))
						{
							i1++;
						}
						if(i1 != z_n.prog_n.i)
						{
							if(0 != repeat0_cnt)
							{
								i1 = sw_check_b(i1 - z_n.prog_n.i,
									""+z_n.to_string_s(repeat0_cnt,i1 - z_n.prog_n.i),
									"");
							}
							else
							{
								i1 = sw_check_b(i1 - z_n.prog_n.i,
									""+z_n.to_string_s(repeat2_cnt,i1 - z_n.prog_n.i),
									"");
							}
							if(2 == i1)
							{
								cc = c3;
								continue;
							}
							if(1 == i1)
							{
								cc = c4;
								continue;
							}
						}
					}
					// With no prefix matched, the fixed checks are tried in order, each with its
					// code and the value it compares; the first that returns 2 or 1 decides. If
					// none applies, a line inside a comment block, or one left by a false '|'
					// condition (warning_i 1), is skipped; anything else goes to c5 as a command.
					if(2 == (i1 = sw_check_b(1,""+z_n.os_c,""+z_n.db_c)))
					{
						cc = c3;
					}
					else if(1 == i1)
					{
						cc = c4;
					}
					else if(2 == (i1 = sw_check_b(2,z_n.lang_s,"")))
					{
						cc = c3;
					}
					else if(1 == i1)
					{
						cc = c4;
					}
					else if(2 == (i1 = sw_check_b(3,program_s,"")))
					{
						cc = c3;
					}
					else if(1 == i1)
					{
						cc = c4;
					}
					else if(2 == (i1 = sw_check_b(4,z_n.test_s,"")))
					{
						cc = c3;
					}
					else if(1 == i1)
					{
						cc = c4;
					}
					else if(2 == (i1 = sw_check_b(5,program_s,"")))
					{
						cc = c3;
					}
					else if(1 == i1)
					{
						cc = c4;
					}
					else if(2 == (i1 = sw_check_b(6,program_s,"")))
					{
						cc = c3;
					}
					else if(1 == i1)
					{
						cc = c4;
					}
					else if(2 == (i1 = sw_check_b(10,"MENU_" + z_n.menu_kind_s,"")))
					{
						cc = c3;
					}
					else if(1 == i1)
					{
						cc = c4;
					}
					else if(2 == (i1 = sw_check_b(11,"MENU_" + z_n.menu_kind_s,"")))
					{
						cc = c3;
					}
					else if(1 == i1)
					{
						cc = c4;
					}
					else if(1 == sw_comment || 1 == sw_comment2 || warning_i == 1)
					{
						cc = cD;
					}
					else
					{
						cc = c5;
					}
				}
				continue;
			}
			if(c3 >= cc)
			{
				// ****** cc=c3; switch on ******
				//
				// **** |... ****
				if(z_n.prog_left_b("|"))
				{
					// After a true condition, a following '|' sets warning_i to 2, so a later
					// false condition on the same line cannot switch it off. Spaces are skipped
					// and parsing restarts at c1 on the rest of the line.
					warning_i = 2;
				}
				else
				{
					warning_i = 0;
				}
				while(z_n.prog_n.i < z_n.length(z_n.prog_s_n.s))
				{
					if(z_n.get_c(z_n.prog_s_n.s,z_n.prog_n.i) != ' ')
					{
						break;
					}
					z_n.prog_n.i = z_n.prog_n.i + 1;
				}
				cc = c1;
				continue;
			}
			if(c4 >= cc)
			{
				// ****** cc=c4; switch off ******
				//
				// **** |... ****
				if(z_n.prog_left_b("|"))
				{
					// A false condition followed by '|' leaves the decision to the next condition:
					// warning_i becomes 1 unless an earlier one was true. Without '|', an earlier
					// true condition (warning_i 2) still lets the line run; otherwise it is
					// skipped. So '%A+|%B+ CMD' runs CMD when either switch is '+'.
					if(0 == warning_i)
					{
						warning_i = 1;
					}
					while(z_n.prog_n.i < z_n.length(z_n.prog_s_n.s))
					{
						if(z_n.get_c(z_n.prog_s_n.s,z_n.prog_n.i) != ' ')
						{
							break;
						}
						z_n.prog_n.i = z_n.prog_n.i + 1;
					}
					cc = c1;
				}
				else if(2 == warning_i)
				{
					warning_i = 0;
					cc = c1;
				}
				else
				{
					cc = cD;
				}
				continue;
			}
			if(c5 >= cc)
			{
				// ****** cc=c5; command ******
				//
				if(z_n.equal_b(z_n.main_program_s,"MENU")
				&& !z_n.equal_b(program_s,""))
				{
					// **** START ****
					if(z_n.prog_left_b("START"))
					{
						// Section switches work only under the MENU main program after PROGRAM=.
						// Each one points both section_data_n and w_data_n at a fixed entry of
						// data_a or etc_a, where later '=' lines collect. Longer keywords are
						// tested before the shorter ones they start with: STOP_BEFORE and
						// STOP_AFTER before STOP, BEGIN_END before BEGIN.
						sw_data = SW_START;
						section_data_n = w_data_n
							= (ii_data_l) z_n.get_n(data_a,START);
						cc = cD;
						continue;
					}
					// **** STOP_BEFORE ****
					if(z_n.prog_left_b("STOP_BEFORE"))
					{
						sw_data = SW_ETC;
						section_data_n = w_data_n
							= (ii_data_l) z_n.get_n(etc_a,STOP_BEFORE);
						cc = cD;
						continue;
					}
					// **** STOP_AFTER or STOP ****
					if(z_n.prog_left_b("STOP_AFTER")
					|| z_n.prog_left_b("STOP"))
					{
						sw_data = SW_ETC;
						section_data_n = w_data_n
							= (ii_data_l) z_n.get_n(etc_a,STOP_AFTER);
						cc = cD;
						continue;
					}
					// **** BEGIN_END ****
					if(z_n.prog_left_b("BEGIN_END"))
					{
						// SW_BEGIN_END is what makes '=' lines go to both BEGIN and END.
						sw_data = SW_BEGIN_END;
						section_data_n = w_data_n
							= (ii_data_l) z_n.get_n(etc_a,BEGIN);
						cc = cD;
						continue;
					}
					// **** BEGIN ****
					if(z_n.prog_left_b("BEGIN"))
					{
						sw_data = SW_ETC;
						section_data_n = w_data_n
							= (ii_data_l) z_n.get_n(etc_a,BEGIN);
						cc = cD;
						continue;
					}
					// **** END ****
					if(z_n.prog_left_b("END"))
					{
						sw_data = SW_ETC;
						section_data_n = w_data_n
							= (ii_data_l) z_n.get_n(etc_a,END);
						cc = cD;
						continue;
					}
					// **** COLOR ****
					if(z_n.prog_left_b("COLOR"))
					{
						sw_data = SW_ETC;
						section_data_n = w_data_n
							= (ii_data_l) z_n.get_n(etc_a,COLOR);
						cc = cD;
						continue;
					}
				}
				// **** command... ****
				bool
					word_b = z_n.prog_word_b(w_s_n,"=");
				cmd_s = w_s_n.s;
				// The command is the word before '='. When prog_word_b fails, the line is dropped
				// before PROGRAM=; after it the line goes to c6, which passes empty or NUL text
				// and reports anything else as a bad command.
				if(!word_b)
				{
					if(z_n.equal_b(program_s,""))
					{
						cc = cD;
						continue;
					}
					cc = c6;
					continue;
				}
				// Upper-casing lets commands be written in any case.
				cmd_s = z_n.upper_s(cmd_s);
				// ****** JOIN_KEY ******
				if(z_n.equal_b(cmd_s,"JOIN_KEY"))
				{
					if(z_n.equal_b(program_s,""))
					{
						cc = cD;
						continue;
					}
					// JOIN_KEY needs a pending join opened by a join command other than COMMA.
					// Text from several JOIN_KEY lines is concatenated, and its comma-separated
					// count may not exceed the number of key columns found from the join index.
					if(z_n.equal_b(join_cmd_s,"","COMMA"))
					{
						z_n.err_s = "not after (INNER=,LEFT=,RIGHT=,FULL=)";
						cc = cK;
						continue;
					}
					join_key_s += z_n.trim_s(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i));
					sx = z_n.split_sx(join_key_s,',');
					if(z_n.count(sx) > z_n.count(join_key_my_a))
					{
						z_n.err_s = "over (index) ("+z_n.count(sx)+">"+z_n.count(join_key_my_a)+")";
						cc = cK;
						continue;
					}
					cc = cD;
					continue;
				}
				// ****** JOIN_ON JOIN_WHERE ******
				if(z_n.equal_b(cmd_s,"JOIN_ON","JOIN_WHERE"))
				{
					if(z_n.equal_b(program_s,""))
					{
						cc = cD;
						continue;
					}
					if(z_n.equal_b(join_cmd_s,"","COMMA"))
					{
						z_n.err_s = "not after (INNER=,LEFT=,RIGHT=,FULL=)";
						cc = cK;
						continue;
					}
					// JOIN_ON and JOIN_WHERE lines are collected into one text, one line each.
					join_on_s += (z_n.equal_b(join_on_s,"") ? "" : z_n.new_line_s())
						+ z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
					cc = cD;
					continue;
				}
				// Any other command first closes a pending join, so JOIN_KEY, JOIN_ON and
				// JOIN_WHERE lines must follow their join command directly.
				if(!z_n.equal_b(join_cmd_s,""))
				{
					join_after_v();
				}
				// cc stays c5 when neither switch has a matching case, and c6 then reports the
				// word as a bad command.
				cc = c5;
				// ****** COPY .. ******
				switch(cmd_s)
				{
				case "COPY":
					// COPY runs the lines of a NAME block, or of an '@' block stored in the
					// database, and then returns to the line after COPY.
					if(!data_set_b(name_copy_s_n,2))
					{
						cc = cK;
						continue;
					}
					// ****** NAME ******
					if(z_n.equal_b(name_copy_s_n.s,""))
					{
						z_n.err_s = "COPY is null";
						cc = cK;
						continue;
					}
					// ****** NAME ******
					if((i = z_n.index(name_a,name_copy_s_n.s)) == -1)
					{
						if(z_n.starts_with_b(name_copy_s_n.s,"@"))
						{
							// **** different PROGRAM? ****
							if((i = z_n.index(z_n.copy_etc_name_a,name_copy_s_n.s)) == -1)
							{
								// An '@name' not seen before is loaded from the _ETC_TABLE rows
								// whose SYSTEM_KEY1 is 'ZZZZZZ_COPY' and whose trimmed first 25
								// characters of SYSTEM_KEY2 equal the name without '@', single
								// quotes doubled and ordered by the second selected column. The
								// function is RTRIM unless z_n.db_c is 'F'. A failing query and an
								// empty result are separate errors.
								if(0 != z_mt_n.sql_n.sql_dbo_zzzz(
									"SELECT '9',"+
									z_mt_n.db_n.substr_s+"(SYSTEM_KEY2"+z_mt_n.db_n.from_s+"26"+z_mt_n.db_n.for_s+"5),"+
									"SYSTEM_ETC "+

									"FROM "+
									z_mt_n.sql_n.m_real_dbo_zzzzzz_s()+"_ETC_TABLE "+

									"WHERE "+
									"SYSTEM_KEY1='ZZZZZZ_COPY' AND "+
									(z_n.db_c != 'F' ? "R": "")+"TRIM("+
									z_mt_n.db_n.substr_s+"(SYSTEM_KEY2"+z_mt_n.db_n.from_s+"1"+z_mt_n.db_n.for_s+"25))="+
									"'"+z_n.substring_s(name_copy_s_n.s,1).Replace("'","''")+"' AND "+
									"Z_CANCEL=' ' "+
									
									"ORDER BY 2"))
								{
									z_n.err_s = "bad (program) ZZZZZZ_ETC_TABLE/ZZZZZZ_COPY"+
										"("+z_n.substring_s(name_copy_s_n.s,1)+")";
									cc = cK;
									continue;
								}
								if(z_n.count(z_mt_n.sql_n.sql_a) == 0)
								{
									z_n.err_s = "not found ZZZZZZ_ETC_TABLE/ZZZZZZ_COPY"+
										"("+z_n.substring_s(name_copy_s_n.s,1)+")";
									cc = cK;
									continue;
								}
								// The loaded rows are appended to program_a and their start and
								// end recorded in the copy_etc lists, so later COPYs of the same
								// name reuse the range without another query.
								z_n.add_v(z_n.copy_etc_name_a,name_copy_s_n.s);
								z_n.add_v(z_n.copy_etc_start_a,z_n.count(z_n.program_a));
								for(i=0;i<z_n.count(z_mt_n.sql_n.sql_a);i++)
								{
									z_n.add_v(z_n.program_a,z_n.get_n(z_mt_n.sql_n.sql_a,i));
								}
								z_n.clear_v(z_mt_n.sql_n.sql_a);
								z_n.add_v(z_n.copy_etc_end_a,z_n.count(z_n.program_a));
								i = z_n.count(z_n.copy_etc_end_a) - 1;
							}
							// The range is also registered as a NAME, so the common path below
							// works with index i in the name lists.
							z_n.add_v(name_a,z_n.get_n(z_n.copy_etc_name_a,i));
							z_n.add_v(name_start_a,z_n.get_n(z_n.copy_etc_start_a,i));
							z_n.add_v(name_end_a,z_n.get_n(z_n.copy_etc_end_a,i));
							i = z_n.count(name_end_a) - 1;
						}
						else
						{
							z_n.err_s = "not found (NAME? =" + name_copy_s_n.s + ")";
							cc = cK;
							continue;
						}
					}
					if((int)z_n.get_n(name_end_a,i) <= (int)z_n.get_n(name_start_a,i))
					{
						cc = cD;
						continue;	// nothing
					}
					// Pushes the return position (the line after COPY) and the range end, then
					// jumps to the range start. cE pops both when program_cnt reaches that end, so
					// COPYs can nest.
					z_n.add_v(copy_save_a,program_cnt + 3);
					z_n.add_v(copy_end_a,(int) z_n.get_n(name_end_a,i));
					program_cnt = (int) z_n.get_n(name_start_a,i);
					cc = c0;
					continue;
				case "DICTIONARY":
					{
						if(z_n.equal_b(program_s,""))
						{
							cc = cD;
							continue;
						}
						if(!data_set_b(w_s_n))
						{
							cc = cK;
							continue;
						}
						// The value goes to set_dictionary together with table_a and the current
						// job permission.
						if(0 != z_mt_n.sql_n.set_dictionary(
							table_a,w_s_n.s,z_n.inp_out_s,job_permission_s))
						{
							cc = cK;
							continue;
						}
						cc = cD;
						continue;
					}
				case "FORM0":
				case "FORM":
				case "FORM1":
					{
						if(z_n.equal_b(program_s,""))
						{
							cc = cD;
							continue;
						}
						if('T' == z_mt_n.program_c)
						{
							z_n.err_s = "not use (time-job)";
							cc = cK;
							continue;
						}
						// Each FORM line is one row of the form layout. Only the first FORM0
						// counts: it records the index of the row about to be added as the start
						// of the repeated record part. '@' runs inside the text are field
						// positions, split out at the end.
						if(z_n.equal_b(cmd_s,"FORM0")
						&& -1 == form_occurs_start)
						{
							form_occurs_start = z_n.count(form_a);
						}
						// ****** FORM1 ******
						z_n.add_v(form_a,z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i));
						sw_form = 1;
						cc = cD;
						continue;
					}
				case "FORM2":
					{
						if(z_n.equal_b(program_s,""))
						{
							cc = cD;
							continue;
						}
						if('T' == z_mt_n.program_c)
						{
							z_n.err_s = "not use (time-job)";
							cc = cK;
							continue;
						}
						if(1 != sw_form)
						{
							z_n.err_s = "not after (FORM0=,FORM1=)";
							cc = cK;
							continue;
						}
						// FORM2 appends its text to the row just added by FORM, FORM0 or FORM1.
						// sw_form drops to 0, so a second FORM2 in a row is rejected.
						z_n.set_v(form_a,z_n.count(form_a) - 1,
							((string) z_n.get_n(form_a,z_n.count(form_a) - 1)) +
							z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i));
						sw_form = 0;
						cc = cD;
						continue;
					}
				case "LINE":
					{
						if(z_n.equal_b(program_s,""))
						{
							cc = cD;
							continue;
						}
						if('T' == z_mt_n.program_c)
						{
							z_n.err_s = "not use (time-job)";
							cc = cK;
							continue;
						}
						if(!data_set_b(w_s_n,2))
						{
							cc = cK;
							continue;
						}
						// line_default caps how many record blocks the list layout repeats; 0
						// leaves the computed count.
						line_default = z_n.to_int(w_s_n.s,'0',0,1);
						if(!z_n.return_b)
						{
							cc = cK;
							continue;
						}
						cc = cD;
						continue;
					}
				case "NAME":
					{
						// NAME first closes any open NAME2 and NAME blocks, each ending just
						// before this line (the end is exclusive), then opens a new block at the
						// next line. A block with no lines is an error, and an empty NAME= only
						// closes.
						if(0 != name2_start)
						{
							if(name2_start == program_cnt)
							{
								z_n.err_s = "program is null (NAME2=" + name2_name_n.s + ")";
								cc = cK;
								continue;
							}
							z_n.add_v(name_a,name2_name_n.s);
							z_n.add_v(name_start_a,name2_start);
							z_n.add_v(name_end_a,program_cnt);
							name2_start = 0;
						}
						if(0 != name_start)
						{
							if(name_start == program_cnt)
							{
								z_n.err_s = "program is null (NAME=" + name_name_n.s + ")";
								cc = cK;
								continue;
							}
							z_n.add_v(name_a,name_name_n.s);
							z_n.add_v(name_start_a,name_start);
							z_n.add_v(name_end_a,program_cnt);
							name_start = 0;
						}
						if(!data_set_b(name_name_n,1))
						{
							cc = cK;
							continue;
						}
						if(0 <= z_n.index(name_a,name_name_n.s))
						{
							z_n.err_s = "same (NAME) (NAME?=" + name_name_n.s + ")";
							cc = cK;
							continue;
						}
						if(!z_n.equal_b(name_name_n.s,""))
						{
							name_start = program_cnt + 3;
						}
						cc = cD;
						continue;
					}
				case "NAME2":
					{
						// NAME2 is ignored while a COPY is running. It closes only an open NAME2
						// block, so NAME2 blocks can lie inside a NAME block; its name may repeat
						// neither a registered name nor the open NAME.
						if(z_n.count(copy_save_a) > 0)
						{
							cc = cD;
							continue;
						}
						if(0 != name2_start)
						{
							if(name2_start == program_cnt)
							{
								z_n.err_s = "program is null (NAME2=" + name2_name_n.s + ")";
								cc = cK;
								continue;
							}
							z_n.add_v(name_a,name2_name_n.s);
							z_n.add_v(name_start_a,name2_start);
							z_n.add_v(name_end_a,program_cnt);
							name2_start = 0;
						}
						if(!data_set_b(name2_name_n,1))
						{
							cc = cK;
							continue;
						}
						if(0 <= z_n.index(name_a,name2_name_n.s) ||
						(
							!z_n.equal_b(name2_name_n.s,"") &&
							z_n.equal_b(name_name_n.s,name2_name_n.s))
						)
						{
							z_n.err_s = "find (same name) (NAME?=" + name2_name_n.s + ")";
							cc = cK;
							continue;
						}
						if(!z_n.equal_b(name2_name_n.s,""))
						{
							name2_start = program_cnt + 3;
						}
						cc = cD;
						continue;
					}
				case "PERMISSION":
				case "JOB_PERMISSION":
					{
						if(z_n.equal_b(program_s,""))
						{
							cc = cD;
							continue;
						}
						// Not allowed in menu (M) or time-job (T) programs; the checked value
						// becomes the job, default and SQL permission together.
						if('M' == z_mt_n.program_c)
						{
							z_n.err_s = "not use (i?_menu.txt)";
							cc = cK;
							continue;
						}
						if('T' == z_mt_n.program_c)
						{
							z_n.err_s = "not use (time-job)";
							cc = cK;
							continue;
						}
						if(!data_set_b(w_s_n,2))
						{
							cc = cK;
							continue;
						}
						if(!z_mt_n.check_permission_b(w_s_n.s,cmd_s+"="))
						{
							cc = cK;
							continue;
						}
						job_permission_default_s = job_permission_s = sql_permission_s = w_s_n.s;
						cc = cD;
						continue;
					}
				case "FROM":
					{
						// FROM sets the main alias and table from 'alias,table' and is refused
						// once keep_alias_a holds an alias or for program kinds M and J. With
						// fewer than two fields it does nothing.
						if('M' == z_mt_n.program_c)
						{
							z_n.err_s = "not use (i?_menu.txt)";
							cc = cK;
							continue;
						}
						if('J' == z_mt_n.program_c)
						{
							z_n.err_s = "not use (MENU)";
							cc = cK;
							continue;
						}
						if(0 < z_n.count(keep_alias_a))
						{
							z_n.err_s = "only one (FROM)";
							cc = cK;
							continue;
						}
						sx = z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),',');
						if(1 < z_n.count(sx))
						{
							table_alias_s = z_mt_n.alias_s(z_n.trim_s(sx[0]));
							table_s = z_n.trim_s(sx[1]);
							if(!set_table_b())
							{
								cc = cK;
								continue;
							}
						}
						cc = cD;
						continue;
					}
				case "PROGRAM":
					{
						if('M' == z_mt_n.program_c)
						{
							z_n.err_s = "not use (i?_menu.txt)";
							cc = cK;
							continue;
						}
						if('T' == z_mt_n.program_c)
						{
							z_n.err_s = "not use (time-job)";
							cc = cK;
							continue;
						}
						// PROGRAM lines are counted in program_no against the entries of
						// z_mt_n.program_list_n.a. With 2 entries and program_no starting at 0,
						// the first PROGRAM line is skipped and the second is parsed; a third sets
						// sw_program_next and ends reading at cI.
						if(program_no == z_n.count(z_mt_n.program_list_n.a))
						{
							sw_program_next = 1;
							cc = cI;
							continue;
						}
						if(++program_no < z_n.count(z_mt_n.program_list_n.a))
						{
							cc = cD;
							continue;
						}
						// Parsing restarts from the menu permission; an empty first field takes
						// z_n.menu_kind_s, and only OUTPUT, INPUT and NOT are accepted.
						job_permission_default_s = job_permission_s = sql_permission_s = z_n.menu_permission_s;
						sx = z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),',');
						program_s = z_n.upper_s(z_n.trim_s(sx[0]));
						if(z_n.equal_b(program_s,""))
						{
							program_s = z_n.menu_kind_s;
						}
						if(!z_n.equal_b(program_s,"OUTPUT","INPUT","NOT"))
						{
							z_n.err_s = z_n.equal_err_s;
							cc = cK;
							continue;
						}
						if(z_n.equal_b(program_s,"INPUT"))
						{
							// INPUT programs draw data_a from entry 0.
							data_start = 0;
						}
						sw_data = SW_ETC;
						section_data_n = w_data_n
							= (ii_data_l) z_n.get_n(etc_a,BEGIN);
						sel_s = z_n.inp_out_s;
						// Z_CANCEL_SELECT is '+' unless the program is OUTPUT and Z_CANCEL_WHERE
						// is '+' only for OUTPUT; all seven ZZZZZZ_SQL switches are turned on.
						// Optional second and third fields give the main alias and table.
						z_mt_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_SELECT",
							!z_n.equal_b(program_s,"OUTPUT") ? "+" : "-");
						z_mt_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_WHERE",
							z_n.equal_b(program_s,"OUTPUT") ? "+" : "-");
						z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_SELECT","+");
						z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_FROM","+");
						z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_LEFT","+");
						z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_WHERE","+");
						z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_GROUP","+");
						z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_HAVING","+");
						z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_ORDER","+");
						if(2 < z_n.count(sx))
						{
							table_alias_s = z_mt_n.alias_s(z_n.trim_s(sx[1]));
							table_s = z_n.trim_s(sx[2]);
							if(!set_table_b())
							{
								cc = cK;
								continue;
							}
						}
						cc = cD;
						continue;
					}
				case "REPEAT":
					{
						// A REPEAT line both closes the current loop and opens a new one. An
						// unfinished inner REPEAT2 loop runs again first (cH), then the REPEAT
						// loop itself (cF). Only when both are done is the line's own range read:
						// with i_n 3 and j_n 1 the following lines run with repeat_cnt 1, 2 and 3.
						// If i_n is below j_n, no loop opens.
						if(repeat2_cnt < repeat2_max)
						{
							cc = cH;
							continue;
						}
						repeat2_start = repeat2_cnt = repeat2_max = 0;
						if(repeat_cnt < repeat_max)
						{
							cc = cF;
							continue;
						}
						repeat_start = repeat_cnt = repeat_max = 0;
						if(!repeat_set_b(i_n,j_n))
						{
							cc = cK;
							continue;
						}
						if(i_n.i >= j_n.i)
						{
							repeat_max = i_n.i;
							repeat_cnt = j_n.i;
							repeat_start = program_cnt + 3;
						}
						cc = cD;
						continue;
					}
				case "REPEAT0":
					{
						// REPEAT0 is the outermost level: it finishes REPEAT2, then REPEAT, then
						// its own loop before reading a new range.
						if(repeat2_cnt < repeat2_max)
						{
							cc = cH;
							continue;
						}
						repeat2_start = repeat2_cnt = repeat2_max = 0;
						if(repeat_cnt < repeat_max)
						{
							cc = cF;
							continue;
						}
						repeat_start = repeat_cnt = repeat_max = 0;
						if(repeat0_cnt < repeat0_max)
						{
							cc = cG;
							continue;
						}
						repeat0_start = repeat0_cnt = repeat0_max = 0;
						if(!repeat_set_b(i_n,j_n))
						{
							cc = cK;
							continue;
						}
						if(i_n.i >= j_n.i)
						{
							repeat0_max = i_n.i;
							repeat0_cnt = j_n.i;
							repeat0_start = program_cnt + 3;
						}
						cc = cD;
						continue;
					}
				case "REPEAT2":
					{
						// REPEAT2 is the innermost level and checks only its own loop.
						if(repeat2_cnt < repeat2_max)
						{
							cc = cH;
							continue;
						}
						repeat2_start = repeat2_cnt = repeat2_max = 0;
						if(!repeat_set_b(i_n,j_n))
						{
							cc = cK;
							continue;
						}
						if(i_n.i >= j_n.i)
						{
							repeat2_max = i_n.i;
							repeat2_cnt = j_n.i;
							repeat2_start = program_cnt + 3;
						}
						cc = cD;
						continue;
					}
				case "FULL":
				case "FULL2":
				case "LEFT":
				case "LEFT2":
				case "RIGHT":
				case "RIGHT2":
				case "INNER2":
				case "INNER":
				case "COMMA":
				case "TABLE":
					{
						// TABLE adds a table under an alias; the other words also open a join of
						// that kind and need the main alias from PROGRAM= or FROM=. Fields are
						// alias, table, an optional partner alias and an optional index number.
						if(z_n.equal_b(program_s,""))
						{
							cc = cD;
							continue;
						}
						if(!z_n.equal_b(cmd_s,"TABLE"))
						{
							join_cmd_s = cmd_s;
							if(z_n.equal_b(table_alias_s,""))
							{
								z_n.err_s = "not after(PROGRAM=...TABLE)";
								cc = cK;
								continue;
							}
						}
						sx = z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),',');
						if(2 > z_n.count(sx))
						{
							z_n.err_s = "not found (,)";
							cc = cK;
							continue;
						}
						w_s_n.s = z_mt_n.alias_s(z_n.trim_s(sx[0]));
						// Alias names starting with 'S' are refused.
						if(z_n.starts_with_b(w_s_n.s,"S"))
						{
							z_n.err_s = "bad (alias name S..) (" + w_s_n.s + ") ";
							cc = cK;
							continue;
						}
						for(i=0;i<z_n.count(keep_alias_a);i++)
						{
							if(z_n.equal_b(w_s_n.s,(string) z_n.get_n(keep_alias_a,i)))
							{
								z_n.err_s = "find (same alias name) \"&" + w_s_n.s + "\"";
								cc = cK;
								break;
							}
						}
						z_n.add_v(keep_alias_a,w_s_n.s);
						z_n.add_v(keep_table_a,z_n.trim_s(sx[1]));
						if(0 != z_mt_n.sql_n.set_table(
							table_a,"&" + w_s_n.s,
							z_mt_n.edit_s(z_n.trim_s(sx[1])),z_n.inp_out_s,0))
						{
							cc = cK;
							continue;
						}
						// For a join the partner alias defaults to the first joined alias; a named
						// partner must already be in join_alias_my_a, which by now includes this
						// alias.
						if(!z_n.equal_b(join_cmd_s,""))
						{
							for(i=0;i<z_n.count(join_alias_my_a);i++)
							{
								if(z_n.equal_b(w_s_n.s,(string) z_n.get_n(join_alias_my_a,i)))
								{
									z_n.err_s = "find (same alias name) \"&"+w_s_n.s+"\"";
									cc = cK;
									break;
								}
							}
							z_n.add_v(join_alias_my_a,w_s_n.s);
							join_table_s = z_n.trim_s(sx[1]);
							w_s_n.s = (2 >= z_n.count(sx) ? "" : z_mt_n.alias_s(z_n.trim_s(sx[2])));
							if(z_n.equal_b(w_s_n.s,""))
							{
								w_s_n.s = (string) z_n.get_n(join_alias_my_a,0);
							}
							else
							{
								for(i=0;i<z_n.count(join_alias_my_a);i++)
								{
									if(z_n.equal_b(w_s_n.s,(string) z_n.get_n(join_alias_my_a,i)))
									{
										break;
									}
								}
								if(i == z_n.count(join_alias_my_a))
								{
									z_n.err_s = "not found (alias name) (&"+w_s_n.s+") ";
									cc = cK;
									continue;
								}
							}
							z_n.add_v(join_alias_other_a,w_s_n.s);
							// The index field defaults to '0', and '*' or a COMMA join takes no
							// key columns. Otherwise it must be a whole number up to 9. Every
							// group of three in z_mt_n.sql_n.index_a whose first element equals
							// that text adds its third element to both key lists, and finding none
							// is an error.
							w_s_n.s = (3 >= z_n.count(sx) ? "0" : z_n.trim_s(sx[3]));
							if(!z_n.equal_b(w_s_n.s,"*") && !z_n.equal_b(join_cmd_s,"COMMA"))
							{
								if(z_n.equal_b(w_s_n.s,""))
								{
									w_s_n.s = "0";
								}
								i = z_n.to_int(w_s_n.s,'+',0,0);
								if(!z_n.return_b)
								{
									z_n.err_s = "bad (index not plus) index("+w_s_n.s+")";
									cc = cK;
									continue;
								}
								if(i > 9)
								{
									z_n.err_s = "over (index) ("+w_s_n.s+">9)";
									cc = cK;
									continue;
								}
								for(i=0;i<z_n.count(z_mt_n.sql_n.index_a);i+=3)
								{
									if(z_n.equal_b(w_s_n.s,(string) z_n.get_n(z_mt_n.sql_n.index_a,i)))
									{
										z_n.add_v(join_key_my_a,z_n.get_n(z_mt_n.sql_n.index_a,i+2));
										z_n.add_v(join_key_othor_a,z_n.get_n(z_mt_n.sql_n.index_a,i+2));
									}
								}
								if(z_n.count(join_key_my_a) == 0)
								{
									z_n.err_s = "not found (index) ("+w_s_n.s+")";
									cc = cK;
									continue;
								}
							}
						}
						cc = cD;
						continue;
					}
				case "MINUS":
				case "PLUS":
					{
						// PLUS and MINUS set a switch in z_n.sw_a to '+' or '-' for the %
						// conditions in c2. After spaces are cut the value must be '%' followed by
						// at least one character.
						if(!data_set_b(w_s_n,2))
						{
							cc = cK;
							continue;
						}
						z_mt_n.space_cut_v(w_s_n);
						if(z_n.length(w_s_n.s) < 2
						|| z_n.get_c(w_s_n.s,0) != '%')
						{
							cc = cK;
							continue;
						}
						z_mt_n.set_name_data_b(z_n.sw_a,z_n.substring_s(w_s_n.s,1),
							z_n.equal_b(cmd_s,"PLUS") ? "+" : "-");
						cc = cD;
						continue;
					}
				}
				// ****** SET INPUT ******
				if(z_n.equal_b(program_s,""))
				{
					cc = cD;
					continue;
				}
				switch(cmd_s)
				{
				case "WORK":
					// WORK adds a work item but leaves section_data_n on the previous DATA or SET
					// item, so CHECK=, INPUT= and similar lines after it still write there.
					// sw_data is saved here and restored when the item line is finished in cC; the
					// rest of the line is parsed from c7.
					sw_data_save = sw_data;
					sw_data = SW_WORK;
					w_data_n = new ii_data_l(z_n);
					z_n.add_v(work_a,w_data_n);
					cc = c7;
					break;
				case "CHECK":
				case "CHECK1":
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					if(!z_n.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
					{
						z_n.err_s = "not after (DATA=,SET=)";
						cc = cK;
						break;
					}
					if(0 == sw_check)
					{
						sw_check = 1;
						section_data_n.check_s = "";
					}
					// Outside OUTPUT programs, or in a SET item, the text is appended to check_s
					// and check2_s is cleared; CHECK2 does the reverse, so whichever kind was
					// written last is kept. For a DATA item in an OUTPUT program the first line
					// only clears the old check.
					if(!z_n.equal_b(program_s,"OUTPUT")
						|| SW_SET == sw_data)
					{
						section_data_n.check_s += z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
						section_data_n.check2_s = "";
					}
					cc = cD;
					break;
				case "CHECK2":
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					if(!z_n.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
					{
						z_n.err_s = "not after (DATA=,SET=)";
						cc = cK;
						break;
					}
					if(0 == sw_check2)
					{
						sw_check2 = 1;
						section_data_n.check2_s = "";
					}
					if(!z_n.equal_b(program_s,"OUTPUT")
						|| SW_SET == sw_data)
					{
						// CHECK2 lines are joined with one space unless the new text starts with
						// ','.
						section_data_n.check2_s
							+= ((!z_n.starts_with_b(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),",")
							&& !z_n.equal_b(section_data_n.check2_s,"")) ? " " : "")
							+ z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
						section_data_n.check_s = "";
					}
					cc = cD;
					break;
				case "CLICK":
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					if(!z_n.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
					{
						z_n.err_s = "not after (DATA=,SET=)";
						cc = cK;
						break;
					}
					section_data_n.click_s += z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
					cc = cD;
					break;
				case "DATA":
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					// DATA and SET each start a new item, appended to data_a or set_a and made
					// current for both w_data_n and section_data_n; the rest of the line is parsed
					// from c7.
					sw_data = SW_DATA;
					z_n.add_v(data_a,
						w_data_n = section_data_n
						= new ii_data_l(z_n));
					cc = c7;
					break;
				case "INPUT":
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					if(!z_n.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
					{
						z_n.err_s = "not after (DATA=,SET=)";
						cc = cK;
						break;
					}
					section_data_n.input_s += z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
					cc = cD;
					break;
				case "SET":
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					sw_data = SW_SET;
					z_n.add_v(set_a,
						w_data_n = section_data_n
						= new ii_data_l(z_n));
					cc = c7;
					break;
				case "SQL":
					if('M' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (i?_menu.txt)";
						cc = cK;
						break;
					}
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					// SQL lines build sql_s one line at a time and make the SQL entry of etc_a the
					// current section for '=' lines.
					sql_s += z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i) +
						z_n.new_line_s();
					sw_data = SW_ETC;
					section_data_n = w_data_n
						= (ii_data_l) z_n.get_n(etc_a,SQL);
					cc = cD;
					break;
				case "SQL_SELECT":
					if('M' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (i?_menu.txt)";
						cc = cK;
						break;
					}
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					sql_select_s += (z_n.equal_b(sql_select_s,"") ? "" : z_n.new_line_s())
						+ z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
					cc = cD;
					break;
				case "CONTROL":
					// CONTROL takes a comma list, up to a tab, of names from CONTROL_SX and sets
					// each name's CONTROL_IX flag to 1. The SQL names need menu_check_b, whose
					// refusal clears the flag again and aborts, and they choose sel_s or
					// sel_test_s. An unknown name leaves the inner loop with cc at cK, which the
					// test after it keeps.
					z_mt_n.edit_b(z_n.prog_s_n,z_n.prog_s_n.s);
					z_n.prog_word_b(w_s_n,"\t");
					sx = z_n.split_sx(z_n.upper_s(w_s_n.s),',');
					for(i=0;i<z_n.count(sx);i++)
					{
						if(z_n.equal_b(z_n.trim_s(sx[i]),""))
						{
							continue;
						}
						if(0 > (i0 = z_n.index(CONTROL_SX,z_n.trim_s(sx[i]))))
						{
							z_n.err_s = "bad (control) ("+z_n.trim_s(sx[i])+")";
							cc = cK;
							break;
						}
						CONTROL_IX[i0] = 1;
						if(z_n.equal_b(i0,C_SQL_DBO,C_SQL_D,
							C_SQL_OUT,C_SQL_O,
							C_SQL_LOGIN,
							C_SQL_TEST))
						{
							if(!z_mt_n.menu_check_b(
								"CONTROL="+z_n.trim_s(sx[i])))
							{
								CONTROL_IX[i0] = 0;
								cc = cK;
								break;
							}
							if(z_n.equal_b(i0,C_SQL_DBO,C_SQL_D))
							{
								sel_s = "DBO";
							}
							else if(z_n.equal_b(i0,C_SQL_OUT,C_SQL_O))
							{
								sel_s = "OUT";
							}
							else if(C_SQL_LOGIN == i0)
							{
								sel_s = "LOGIN";
							}
							else if(C_SQL_TEST == i0)
							{
								sel_test_s = "TEST";
							}
						}
					}
					if(cK > cc)
					{
						cc = cD;
					}
					break;
				case "MESSAGE":
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					if(!z_n.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
					{
						z_n.err_s = "not after (DATA=,SET=)";
						cc = cK;
						break;
					}
					if(0 == sw_message)
					{
						sw_message = 1;
						section_data_n.message_s = "";
					}
					// Message text from several lines is concatenated.
					section_data_n.message_s += z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
					cc = cD;
					break;
				case "TITLE":
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					if(!z_n.equal_b(sw_data,SW_DATA,SW_SET,SW_WORK))
					{
						z_n.err_s = "not after (DATA=,SET=)";
						cc = cK;
						break;
					}
					if(0 == sw_title)
					{
						sw_title = 1;
						section_data_n.title_s = "";
					}
					// Each TITLE line is appended, then the whole title so far goes through edit_b
					// again.
					section_data_n.title_s += z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
					ii_zz_l
						title_n = new ii_zz_l();
					title_n.s = section_data_n.title_s;
					z_mt_n.edit_b(title_n,section_data_n.title_s);
					section_data_n.title_s = title_n.s;
					cc = cD;
					break;
				case "SELECT":
					if('T' == z_mt_n.program_c)
					{
						z_n.err_s = "not use (time-job)";
						cc = cK;
						break;
					}
					// Unlike the other item commands, SELECT is refused for WORK items.
					if(!z_n.equal_b(sw_data,SW_DATA,SW_SET))
					{
						z_n.err_s = "not after (DATA=,SET=)";
						cc = cK;
						break;
					}
					section_data_n.select_s +=
						(z_n.equal_b(section_data_n.select_s,"") ? "" : z_n.new_line_s())
						+
						z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
					cc = cD;
					break;
				}
				// An error in the second switch leaves cc at cK; otherwise cc is cD, c7, or still
				// c5 for an unknown word.
				if(cK <= cc)
				{
					continue;
				}
			}
			//
			if(c6 >= cc)
			{
				// ****** cc=c6; command check ******
				//
				if(z_n.equal_b(cmd_s,"")
				|| (0 < z_n.length(cmd_s)
				&& 0 == z_n.get_c(cmd_s,0)))		// <NUL>
				{
					// Only an empty word, or one starting with a NUL character, passes as a blank
					// command.
					cc = cD;
					continue;
				}
				z_n.err_s = "bad (command) (" + cmd_s + ")";
				cc = cK;
				continue;
			}
			if(c7 >= cc)
			{
				// ****** cc=c7; DATA SET WORK ******
				//
				if(z_n.equal_b(z_n.main_program_s,"MENU")
				&& !z_n.equal_b(cmd_s,"WORK"))
				{
					// Under the MENU main program each new DATA or SET item resets the first-line
					// flags, so its first CHECK=, CHECK2=, TITLE= and MESSAGE= lines replace what
					// its brace blocks set.
					sw_message =
					sw_title =
					sw_check2 =
					sw_check = 0;
				}
				z_mt_n.edit_b(z_n.prog_s_n,z_n.prog_s_n.s);
				// **** not {...} ****
				if(!z_n.prog_left_b("{"))
				{
					// Without a leading '{...}' block the marks stage sees no marks, alias, filler
					// or color.
					sx = z_n.split_sx("",',');
					cc = c8;
					continue;
				}
				// ****** short notation ******
				// **** mark,alias,filler,color ****
				if(!z_n.prog_word_b(w_s_n,"}"))
				{
					cc = cK;
					continue;
				}
				if(!z_mt_n.edit_b(w_s_n,w_s_n.s))
				{
					cc = cK;
					continue;
				}
				// Short notation '{marks,alias,filler,color}': every field is optional.
				sx = z_n.split_sx(w_s_n.s,',');
			}
			if(c8 >= cc)
			{
				// ****** cc=c8; marks ******
				//
				w_s_n.s = z_n.replace_s(z_n.upper_s(z_n.trim_s(sx[0])),
					" ",
					"");
				// Marks are read one character at a time, upper-cased with spaces removed, and
				// each group may be set once. K or * sets mark1; O, N, /, !, # set mark2 (O also
				// sets color 'L'); mark3 takes one of <, L, I, E, A, C, D, =, > or the pairs <=,
				// >=, <>; G sets mark4; a digit 1 to 9 sets mark5. Any repeat or other character
				// ends at cO.
				if(!z_n.equal_b(z_n.trim_s(sx[0]),""))
				{
					for(i=0;i<z_n.length(w_s_n.s);i++)
					{
						// ****** mark1 K ******
						if(z_n.equal_b(z_n.get_c(w_s_n.s,i),'K','*'))
						{
							if(w_data_n.mark1_c == ' ')
							{
								w_data_n.mark1_c = z_n.get_c(w_s_n.s,i);
							}
							else
							{
								cc = cO;
								break;
							}
						}
						// ****** mark2 O ******
						else if(z_n.equal_b(z_n.get_c(w_s_n.s,i),'O','N','/','!','#'))
						{
							if(w_data_n.mark2_c == ' ')
							{
								w_data_n.mark2_c = z_n.get_c(w_s_n.s,i);
								if(z_n.get_c(w_s_n.s,i) == 'O')
								{
									w_data_n.org_color_v("L",z_n);
								}
							}
							else
							{
								cc = cO;
								break;
							}
						}
						// ****** mark3 = ******
						else if(z_n.get_c(w_s_n.s,i) == '=')
						{
							if(z_n.equal_b(w_data_n.mark3_s,"","<",">"))
							{
								w_data_n.mark3_s += z_n.get_c(w_s_n.s,i);
							}
							else
							{
								cc = cO;
								break;
							}
						}
						// ****** mark3 > ******
						else if(z_n.get_c(w_s_n.s,i) == '>')
						{
							if(z_n.equal_b(w_data_n.mark3_s,"","<"))
							{
								w_data_n.mark3_s += z_n.get_c(w_s_n.s,i);
							}
							else
							{
								cc = cO;
								break;
							}
						}
						// ****** mark3 < ******
						else if(z_n.equal_b(z_n.get_c(w_s_n.s,i),'<','L','I','E','A','C','D'))
						{
							if(z_n.equal_b(w_data_n.mark3_s,""))
							{
								w_data_n.mark3_s += z_n.get_c(w_s_n.s,i);
							}
							else
							{
								cc = cO;
								break;
							}
						}
						// ****** mark4 G ******
						else if(z_n.get_c(w_s_n.s,i) == 'G')
						{
							if(z_n.equal_b(w_data_n.mark4_s,""))
							{
								w_data_n.mark4_s += z_n.get_c(w_s_n.s,i);
							}
							else
							{
								cc = cO;
								break;
							}
						}
						// ****** mark5 number +1 ******
						else if('1' <= z_n.get_c(w_s_n.s,i)
						&& '9' >= z_n.get_c(w_s_n.s,i))
						{
							if(0 == w_data_n.mark5)
							{
								w_data_n.mark5 = z_n.to_int(z_n.get_c(w_s_n.s,i));
							}
							else
							{
								cc = cO;
								break;
							}
						}
						else
						{
							cc = cO;
							break;
						}
					}
				}
				if(cO == cc)
				{
					continue;
				}
				// For a DATA item under the MENU main program, order_count takes the item's index
				// when it is a key (K) not marked C, or when mark3 is A or D; the last such item
				// wins.
				if(z_n.equal_b(z_n.main_program_s,"MENU") && SW_DATA == sw_data)
				{
					if((w_data_n.mark1_c == 'K' && !z_n.equal_b(w_data_n.mark3_s,"C"))
					|| z_n.equal_b(w_data_n.mark3_s,"A","D"))
					{
						order_count = z_n.count(data_a) - 1;
					}
				}
				// ****** alias ******
				if(1 < z_n.count(sx)
				&& !z_n.equal_b(z_n.trim_s(sx[1]),""))
				{
					w_data_n.alias_s = z_n.trim_s(sx[1]);
				}
				// ****** filler ******
				if(2 < z_n.count(sx)
				&& !z_n.equal_b(z_n.trim_s(sx[2]),""))
				{
					// A filler that to_int rejects ends at cP.
					w_data_n.filler = z_n.to_int(z_n.trim_s(sx[2]),'+',0,1);
					if(!z_n.return_b)
					{
						cc = cP;
						continue;
					}
				}
				// ****** color ******
				if(3 < z_n.count(sx)
				&& !z_n.equal_b(z_n.trim_s(sx[3]),""))
				{
					w_data_n.org_color_v(z_n.trim_s(sx[3]),z_n);
				}
				// **** data name ... ****
				if(!z_n.prog_word_b(w_s_n,"{")
				&& z_n.length(z_n.prog_s_n.s) > z_n.prog_n.i)
				{
					w_s_n.s = z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
					z_n.prog_n.i = z_n.length(z_n.prog_s_n.s);
				}
				w_s_n.s = z_n.upper_s(w_s_n.s);
				int
					ii = 0;
				// The name may not start with a digit or contain '-' anywhere: '1AB' fails at [1]
				// and 'A-B' at [2].
				for(i=0;i<z_n.length(w_s_n.s);i++)
				{
					if((0 == ii
					&& '0' <= z_n.get_c(w_s_n.s,i)
					&& '9' >= z_n.get_c(w_s_n.s,i))
					|| z_n.get_c(w_s_n.s,i) == '-')
					{
						z_n.err_s = "bad (data name) [" + (i + 1) + "]='" + z_n.get_c(w_s_n.s,i) + "'";
						cc = cK;
						break;
					}
					ii = 1;
				}
				if(cK == cc)
				{
					continue;
				}
				// **** ( _...,#...,&...,@...,!...,^... ) error ****
				if(z_n.starts_with_b(w_s_n.s,"_")
				|| z_n.starts_with_b(w_s_n.s,"#")
				|| z_n.starts_with_b(w_s_n.s,"&")
				|| z_n.starts_with_b(w_s_n.s,"@")
				|| z_n.starts_with_b(w_s_n.s,"!")
				|| z_n.starts_with_b(w_s_n.s,"^"))
				{
					z_n.err_s = "bad (data name _..,#..,&..,@..,!..,^..) (" + w_s_n.s + ") ";
					cc = cK;
					continue;
				}
				// **** $..., restore data ****
				if(z_n.starts_with_b(w_s_n.s,"$"))
				{
					// '$name' takes its data from an earlier entry: allowed for every SET or WORK
					// item, and for DATA only in a NOT program, otherwise cL. The data and type
					// are stored before the result is checked, and a matching 'SET{name=$name};'
					// is added to the BEGIN section.
					w_s_n.s = z_n.trim_s(z_n.substring_s(w_s_n.s,1));
					if(z_n.equal_b(program_s,"NOT")
					&& z_n.equal_b(cmd_s,"DATA")
					|| !z_n.equal_b(cmd_s,"DATA"))
					{
						result = set_old_data_data_b(w_s_n.s);
						w_data_n.data_s = set_data_data_s;
						w_s3_n.c = set_data_type_c;
						if(!result)
						{
							cc = cL;
							continue;
						}
						ii_data_l
							begin_n = (ii_data_l) z_n.get_n(etc_a,BEGIN);
						begin_n.section1_s +=
							"SET{" + w_s_n.s + "=$" + w_s_n.s + "};";
					}
					else
					{
						cc = cL;
						continue;
					}
				}
				// ****** ERROR EXIT ******
				if(z_n.equal_b(w_s_n.s,""))
				{
					z_n.err_s = "data name is null";
					cc = cK;
					continue;
				}
				// data name duplication error
				if(find_name_b(w_s_n.s))
				{
					z_n.err_s = "same (data name) \"" + w_s_n.s + "\"";
					cc = cK;
					continue;
				}
				// ****** name ******
				w_data_n.name_s = w_s_n.s;
				// tp_s, the dotted form of the name, is reused later for the 'Z_' rule and the key
				// and data name lists.
				tp_s = z_n.dot_string_s(w_data_n.name_s);
				// **** title_s ****
				if(z_n.length(tp_s) > 3 && z_n.starts_with_b(tp_s,job_permission_s))
				{
					i = z_n.index(tp_s,'_');
					if(z_n.length(tp_s) > 5
					&& z_n.starts_with_b(tp_s,job_permission_s + z_n.part_s))
					{
						if(6 == i)
						{
							i = 7;
						}
						else
						{
							i = 6;
						}
					}
					else if(4 == i)
					{
						i = 5;
					}
					else
					{
						i = 4;
					}
					w_data_n.title_s = z_n.substring_s(tp_s,i);
				}
				else
				{
					w_data_n.title_s = tp_s;
				}
				// ****** length,type refer $..., restore data ******
				if(!z_n.prog_word_b(w_s_n,"}"))
				{
					cc = cK;
					continue;
				}
				if(!z_mt_n.edit_b(w_s_n,w_s_n.s))
				{
					cc = cK;
					continue;
				}
				sx = z_n.split_sx(w_s_n.s,',');
				for(i=0;i<z_n.count(sx);i++)
				{
					w_s_n.s = z_n.trim_s(sx[i]);
					if(!z_n.equal_b(w_s_n.s,"")
					&& z_n.get_c(w_s_n.s,0) == '$')
					{
						ii_zz_l
							data_ref_n = new ii_zz_l();
						result = get_data_b(data_ref_n,w_s2_n,w_s_n.s);
						sx[i] = data_ref_n.s;
						if(!result)
						{
							cc = cK;
							break;
						}
					}
				}
				if(cK == cc)
				{
					continue;
				}
				// ****** length1 ******
				w_data_n.length1 = z_n.to_int(z_n.trim_s(sx[0]),'+',0,1);
				if(!z_n.return_b)
				{
					cc = cK;
					continue;
				}
				// ****** length2 ******
				if(1 < z_n.count(sx))
				{
					w_data_n.length2 = z_n.to_int(z_n.trim_s(sx[1]),'+',0,1);
					if(!z_n.return_b)
					{
						cc = cK;
						continue;
					}
				}
				// ****** type1 + - F D T E ******
				if(2 < z_n.count(sx))
				{
					// An empty type1 becomes a single space, and a type1 longer than one character
					// containing +, -, D, F, T or E ends at cM.
					w_data_n.type1_s = !z_n.equal_b(z_n.trim_s(sx[2]),"") ?
						z_n.trim_s(sx[2]) : " ";
					if(1 < z_n.length(w_data_n.type1_s))
					{
						if(0 <= z_n.index(w_data_n.type1_s,'+')
						|| 0 <= z_n.index(w_data_n.type1_s,'-')
						|| 0 <= z_n.index(w_data_n.type1_s,'D')
						|| 0 <= z_n.index(w_data_n.type1_s,'F')
						|| 0 <= z_n.index(w_data_n.type1_s,'T')
						|| 0 <= z_n.index(w_data_n.type1_s,'E'))
						{
							cc = cM;
							continue;
						}
					}
				}
				// ****** type2 ******
				if(3 < z_n.count(sx))
				{
					w_s_n.s = z_n.trim_s(sx[3]);
					if(!z_n.equal_b(w_s_n.s,""))
					{
						// type2_c numeric
						if(z_n.equal_b(w_data_n.type1_s,"+","-"))
						{
							if(z_n.equal_b(w_s_n.s,"C","Z","E"))
							{
								w_data_n.type2_c = z_n.get_c(w_s_n.s,0);
							}
							else
							{
								cc = cN;
								continue;
							}
						}
						// type2_c other
						else
						{
							if(z_n.equal_b(w_s_n.s,"I","L","K","X","*","#","R"))
							{
								w_data_n.type2_c = z_n.get_c(w_s_n.s,0);
							}
							else
							{
								cc = cN;
								continue;
							}
						}
					}
				}
				// ****** length0 ******
				w_data_n.length1 += w_data_n.mark5;
				// length1 now includes the mark5 digit, and length0 is the display width. A zero
				// width skips to c9 and leaves sizing to the FORM layout or the SET layout later.
				w_data_n.length0 = w_data_n.length1;
				if(0 == w_data_n.length0)
				{
					cc = c9;
					continue;
				}
				// ****** data length 80 over to 80 ******
				if('N' != w_data_n.mark2_c
				&& 80 < w_data_n.length1)
				{
					// Except for N items the display width is capped at 80 columns, while length1
					// keeps the full length.
					w_data_n.length0 = 80;
				}
				// ****** length0 on display ******
				switch(z_n.get_c(w_data_n.type1_s,0))	// type1_s
				{
				case '-':
				case '+':
					{
						// Example: length1 7, length2 2, type1 '-', type2 Z gives 7 + 1 sign + 1 +
						// (7 - 1 - 2) / 3 = 10. One more column is added when every digit is a
						// decimal place (length1 equals length2).
						if('-' == z_n.get_c(w_data_n.type1_s,0))
						{
							w_data_n.length0++;		// minus sign space
						}
						if(0 < w_data_n.length2)
						{
							w_data_n.length0 += 1;
						}
						if(!z_n.equal_b(w_data_n.type2_c,'C','E'))			// type2_c
						{
							w_data_n.length0 += 
								(w_data_n.length1 - 1 - w_data_n.length2)
								/ 3;										// comma space
						}
						if(w_data_n.length1 == w_data_n.length2)
						{
							w_data_n.length0 += 1;
						}
						break;
					}
				case 'D':
					{
						if(7 < w_data_n.length0
						&& 10 > w_data_n.length0)
						{
							w_data_n.length0 = 10;	// DATE xxxx-xx-xx
						}
						break;
					}
				case 'E': case 'T':
					{
						// E and T widths of 8 or 9 widen to 10, 12 or 13 to 16, 14 to 16 to 19,
						// and 17 to 22 to 23; 10, 11 and 23 or more are kept.
						if(7 < w_data_n.length0
						&& 10 > w_data_n.length0)
						{
							w_data_n.length0 = 10;	// DATE xxxx-xx-xx
						}
						if(11 < w_data_n.length0
						&& 14 > w_data_n.length0)
						{
							w_data_n.length0 = 16;
						}
						else if(13 < w_data_n.length0
						&& 17 > w_data_n.length0)
						{
							w_data_n.length0 = 19;
						}
						else if(16 < w_data_n.length0
						&& 23 > w_data_n.length0)
						{
							w_data_n.length0 = 23;
						}
						break;
					}
				}
			}
			if(c9 >= cc)
			{
				// ****** cc=c9; {...} sections ******
				//
				// **** CHECK ****
				if(z_n.prog_left_b("{"))
				{
					// Up to six optional '{...}' blocks follow in fixed order: CHECK, CHECK2,
					// MESSAGE, dictionary check, dictionary table, dictionary left. Where '{{'
					// appears instead, the remaining blocks are skipped and section1 is read from
					// cA.
					i1 = z_n.prog_n.i;
					if(z_n.prog_left_b("{"))
					{
						cc = cA;
						continue;
					}
					// A single '{': the cursor is restored to just after it before the block is
					// read.
					z_n.prog_n.i = i1;
					if(!z_n.prog_word_b(w_s_n,"}"))
					{
						cc = cK;
						continue;
					}
					w_data_n.check_s = w_s_n.s;
				}
				// **** CHECK2 ****
				if(z_n.prog_left_b("{"))
				{
					i1 = z_n.prog_n.i;
					if(z_n.prog_left_b("{"))
					{
						cc = cA;
						continue;
					}
					z_n.prog_n.i = i1;
					if(!z_n.prog_word_b(w_s_n,"}"))
					{
						cc = cK;
						continue;
					}
					w_data_n.check2_s = w_s_n.s;
				}
				// **** MESSAGE ****
				if(z_n.prog_left_b("{"))
				{
					i1 = z_n.prog_n.i;
					if(z_n.prog_left_b("{"))
					{
						cc = cA;
						continue;
					}
					z_n.prog_n.i = i1;
					if(!z_n.prog_word_b(w_s_n,"}"))
					{
						cc = cK;
						continue;
					}
					w_data_n.message_s = w_s_n.s;
				}
				// **** dictionary check ****
				if(z_n.prog_left_b("{"))
				{
					i1 = z_n.prog_n.i;
					if(z_n.prog_left_b("{"))
					{
						cc = cA;
						continue;
					}
					z_n.prog_n.i = i1;
					if(!z_n.prog_word_b(w_s_n,"}"))
					{
						cc = cK;
						continue;
					}
					w_data_n.dictionary_check_s = w_s_n.s;
				}
				// **** dictionary table ****
				if(z_n.prog_left_b("{"))
				{
					i1 = z_n.prog_n.i;
					if(z_n.prog_left_b("{"))
					{
						cc = cA;
						continue;
					}
					z_n.prog_n.i = i1;
					if(!z_n.prog_word_b(w_s_n,"}"))
					{
						cc = cK;
						continue;
					}
					w_data_n.dictionary_table_s = w_s_n.s;
				}
				// **** dictionary left ****
				if(z_n.prog_left_b("{"))
				{
					i1 = z_n.prog_n.i;
					if(z_n.prog_left_b("{"))
					{
						cc = cA;
						continue;
					}
					z_n.prog_n.i = i1;
					if(!z_n.prog_word_b(w_s_n,"}"))
					{
						cc = cK;
						continue;
					}
					w_data_n.dictionary_left_s = w_s_n.s;
				}
				// After the blocks only '{{' may follow; otherwise the cursor is put back and the
				// rest of the line is handled as title text in cC.
				i1 = z_n.prog_n.i;
				if(z_n.prog_left_b("{")
				&& z_n.prog_left_b("{"))
				{
					cc = cA;
					continue;
				}
				else
				{
					z_n.prog_n.i = i1;				// return "{"
					cc = cC;
					continue;
				}
			}
			//
			else
			{
				if(cA >= cc)
				{
					i1 = z_n.prog_n.i;				// "{{" mark
				}
				if(cB >= cc)
				{
					// ****** {{ section1 }} ******
					if(!z_n.prog_word_b(w_s_n,"}"))
					{
						cc = cK;
						continue;
					}
					// section1 ends at '}}'; a single '}' inside is kept and the search goes on.
					// For '{{A}B}}' the stored text is 'A}B', since the length i0 - i1 - 1 leaves
					// out the '}' that i0 sits just past.
					i0 = z_n.prog_n.i;	// "}" mark
					if(!z_n.prog_left_b("}"))
					{
						cc = cB;
						continue;
					}
					w_data_n.section1_s = z_n.trim_s(z_n.substring_s(z_n.prog_s_n.s,i1,i0 - i1 - 1));
				}
				if(cC >= cc)
				{
					// ****** title_s space not suppress ******
					if(z_n.length(z_n.prog_s_n.s) > z_n.prog_n.i)
					{
						// Text left on the line after all brace blocks replaces the title derived
						// from the name.
						w_data_n.title_s = z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
					}
					// ****** PERSON KEY ******
					if(' ' == w_data_n.mark1_c
					&& z_n.starts_with_b(tp_s,"Z_"))
					{
						// Names whose dotted form starts with 'Z_' and carry no mark1 become '*'
						// items, with mark2 'O' if none was given.
						w_data_n.mark1_c = '*';
						if(w_data_n.mark2_c == ' ')
						{
							w_data_n.mark2_c = 'O';
						}
					}
					// ****** KEY ******
					if(w_data_n.mark1_c == 'K'
					&& !z_n.equal_b(cmd_s,"WORK"))
					{
						// Key items record the last DATA index in data_key_cnt and join the comma
						// list program_name_key_s; plain DATA items join program_name_data_s and
						// reset a CONTROL_IX[C_3] value of 2 to 0.
						if(z_n.equal_b(cmd_s,"DATA"))
						{
							data_key_cnt = z_n.count(data_a) - 1;
						}
						program_name_key_s +=
							program_name_key_sep_s + tp_s;
						program_name_key_sep_s = ",";
					}
					// ****** DATA ******
					else if(w_data_n.mark1_c == ' '
					&& z_n.equal_b(cmd_s,"DATA"))
					{
						program_name_data_s +=
							program_name_data_sep_s + tp_s;
						program_name_data_sep_s = ",";
						if(2 == CONTROL_IX[C_3])
						{
							CONTROL_IX[C_3] = 0;
						}
					}
					// ****** DATA ******
					if(z_n.equal_b(cmd_s,"DATA"))
					{
						// Every DATA name is also gathered in data_all_s, and its alias column
						// form in data_all_sql_s.
						data_all_s +=
							(z_n.equal_b(data_all_s,"") ? "" : ",")
							+ w_data_n.name_s;
						data_all_sql_s +=
							(z_n.equal_b(data_all_sql_s,"") ? "" : ",")
							+
							z_mt_n.set_alias_column_name_s(w_data_n.name_s);
					}
					// ****** INPUT ******
					if(z_n.equal_b(w_data_n.mark2_c,' ','/','!','#'))
					{
						// Items with mark2 ' ', '/', '!' or '#' record the index of the last such
						// DATA or SET item; after the last line that item's mark2 becomes '/' or
						// '#' if it is still blank.
						if(z_n.equal_b(cmd_s,"DATA"))
						{
							data_input_end_cnt = z_n.count(data_a) - 1;
						}
						else if(z_n.equal_b(cmd_s,"SET"))
						{
							set_input_end_cnt = z_n.count(set_a) - 1;
						}
					}
					// ****** alias ******
					i = 0;
					ii_zz_l
						zs = new ii_zz_l(),
						zs2 = new ii_zz_l(),
						zs3 = new ii_zz_l(),
						zs4 = new ii_zz_l();
					// alias_s returns the alias in z_n.x_s and fills zs to zs4; only their .i
					// values are used below.
					z_n.x_s = z_mt_n.alias_s(zs,zs2,zs3,zs4,w_data_n);	// alias_s,mark1_s,mark2_s,length1
					ii_zz_l
						zs5 = new ii_zz_l(),
						zs6 = new ii_zz_l(),
						zs9 = new ii_zz_l(),
						zs10 = new ii_zz_l();
					// ****** SECTION1= SECTION2= SELECT= LISTBOX= TABLE name ******
					if(z_n.equal_b(w_data_n.dictionary_check_s,"SECTION1","SECTION2")
					|| z_n.starts_with_b(w_data_n.dictionary_check_s,"SELECT")
					|| z_n.starts_with_b(w_data_n.dictionary_check_s,"LISTBOX"))
					{
						// For dictionary SECTION1, SECTION2, SELECT or LISTBOX items: when the
						// dictionary table equals the main table (both passed through edit_b) and
						// CONTROL C_SAME is off, or zs4.i is 0, i becomes 9 and section1, check
						// and check2 are cleared. Otherwise, if '&alias.TABLE' resolves, its table
						// must match the dictionary table.
						z_mt_n.edit_b(zs9,w_data_n.dictionary_table_s);
						z_mt_n.edit_b(zs10,table_s);
						if(z_n.equal_b(zs9.s,zs10.s)
						&& 0 == CONTROL_IX[C_SAME]
						|| 0 == zs4.i)						// length1 = 0
						{
							i = 9;
							w_data_n.section1_s = "";
						}
						// ****** table alias name from another program ******
						else if(get_data_b(zs5,zs6,"&" + z_n.x_s + ".TABLE"))
						{
							// ****** &A.TABLE check ******
							z_mt_n.edit_b(zs10,zs5.s);
							if(!z_n.equal_b(zs9.s,zs10.s))		// space suppress compare
							{
								z_n.err_s = "not equal (table name) (&" + z_n.x_s +
									")!='" + z_n.dot_string_s(zs9.s) + "'";
								cc = cK;
								continue;
							}
							// ****** copy optimize ******
							if(0 != zs3.i || 0 != zs.i
							|| z_n.equal_b(w_data_n.mark2_c,'O','N'))
							{
								// Under these conditions SELECT or LISTBOX items and O or N items
								// drop section1, while SECTION2 items keep only the 'SQL_SET{'
								// head and the text from the first '}': 'SQL_SET{A=1}X' becomes
								// 'SQL_SET{}X'.
								if(z_n.starts_with_b(w_data_n.dictionary_check_s,"SELECT")
								|| z_n.starts_with_b(w_data_n.dictionary_check_s,"LISTBOX")
								|| z_n.equal_b(w_data_n.mark2_c,'O','N'))
								{
									w_data_n.section1_s = "";
								}
								// **** optimize 2 ****
								else if(z_n.equal_b(w_data_n.dictionary_check_s,"SECTION2")
								&& z_n.starts_with_b(w_data_n.section1_s,"SQL_SET{"))
								{
									if(7 < (i1 = z_n.index(w_data_n.section1_s,'}')))
									{
										w_data_n.section1_s =
											z_n.substring_s(w_data_n.section1_s,0,8)
											+ z_n.substring_s(w_data_n.section1_s,i1);
									}
								}
							}
						}
					}
					else
					{
						// ****** SQL SELECT programer select check ******
						if(z_n.starts_with_b(z_n.trim_s(z_n.upper_s(w_data_n.check2_s)),"SELECT "))
						{
							// For other items a check2 holding a SELECT statement is dropped, and
							// a non-zero zs2.i clears section1, check and check2.
							w_data_n.check2_s = "";
						}
						if(0 != zs2.i)
						{
							w_data_n.section1_s = w_data_n.check_s = w_data_n.check2_s = "";
						}
					}
					if(9 == i)
					{
						w_data_n.section1_s =
						w_data_n.check2_s =
						w_data_n.check_s = "";
					}
					// ****** work ******
					if(z_n.equal_b(cmd_s,"WORK"))
					{
						// Returns sw_data to the section that was open before WORK=.
						sw_data = sw_data_save;
					}
				}
				// ****** next program line ******
				//
				if(cD >= cc)
				{
					// Next triple.
					program_cnt += 3;
				}
				if(cE >= cc)
				{
					// cE pops a finished COPY and returns to the line after it; cc stays cE so
					// nested COPYs that end at the same place pop too, and then c0 reads the next
					// line.
					if(z_n.count(copy_end_a) > 0
					&& (int) z_n.get_n(copy_end_a,z_n.count(copy_end_a) - 1) <= program_cnt)
					{
						program_cnt = (int) z_n.get_n(copy_save_a,z_n.count(copy_save_a) - 1);
						z_n.remove_v(copy_end_a,z_n.count(copy_end_a) - 1);
						z_n.remove_v(copy_save_a,z_n.count(copy_save_a) - 1);
						cc = cE;
						continue;
					}
					else
					{
						cc = c0;
						continue;
					}
				}
				else if(cF >= cc)
				{
					// Loop jumps for REPEAT, REPEAT0 and REPEAT2: raise the counter and go back to
					// the line after the opening command.
					repeat_cnt++;
					program_cnt = repeat_start;
					cc = c0;
					continue;
				}
				else if(cG >= cc)
				{
					repeat0_cnt++;
					program_cnt = repeat0_start;
					cc = c0;
					continue;
				}
				else if(cH >= cc)
				{
					repeat2_cnt++;
					program_cnt = repeat2_start;
					cc = c0;
					continue;
				}
				else
				{
					if(cI >= cc)
					{
						// ****** end of program ******
						if(repeat2_cnt < repeat2_max)
						{
							// At the end of the lines, unfinished loops continue, innermost first.
							// A TIME main program stops here without any screen work. When
							// program_no is still below the number of program_list_n.a entries,
							// z_n.sw_program gets the last entry index and the method returns
							// true.
							cc = cH;
							continue;
						}
						if(repeat_cnt < repeat_max)
						{
							cc = cF;
							continue;
						}
						if(repeat0_cnt < repeat0_max)
						{
							cc = cG;
							continue;
						}
						if(z_n.equal_b(z_n.main_program_s,"TIME"))
						{
							return true;
						}
						if(program_no < z_n.count(z_mt_n.program_list_n.a))
						{
							z_n.sw_program = z_n.count(z_mt_n.program_list_n.a) - 1;
							return true;
						}
						// ****** SET display ******
						for(i=1;i<z_n.count(set_a);i++)
						{
							// SET items from entry 1 on are laid out left to right on 80-column
							// rows from row 4: label, then '+' for a key or '*', then '#' for an
							// input item or '=', then the field. N items get width 80 if none was
							// given and are not shown.
							w_data_n = (ii_data_l) z_n.get_n(set_a,i);
							if(w_data_n.mark1_c == 'K'
							&& w_data_n.mark2_c != 'O')
							{
								sw_set_key_input_b = true;
							}
							if(w_data_n.mark1_c == 'K')
							{
								key_mark_s = "+";
							}
							else
							{
								key_mark_s = "*";
							}
							if(z_n.equal_b(w_data_n.mark2_c,' ','!','/','#'))
							{
								sw_set_input_b = true;
								input_mark_s = "#";
								if(set_start == 0)
								{
									set_input_start = i;
								}
								set_start = 1;
							}
							else
							{
								if(w_data_n.mark2_c == 'N')
								{
									if(w_data_n.length0 == 0)
									{
										w_data_n.length0 = 80;
									}
									continue;
								}
								input_mark_s = "=";
							}
							ii_zz_l
								title2_n = new ii_zz_l();
							z_mt_n.edit_b(title2_n,w_data_n.title_s);
							w_data_n.title_s = title2_n.s;
							title_mark_s = w_data_n.title_s + key_mark_s + input_mark_s;
							win_width = z_n.form_length(title_mark_s);
							// ****** type1_s check ******
							if(z_n.equal_b(w_data_n.type1_s,"+","-"))
							{
								// Numeric SET fields default to type2 Z, and C is turned into E.
								if(' ' == w_data_n.type2_c)
								{
									w_data_n.type2_c = 'Z';
								}
								else if('C' == w_data_n.type2_c)
								{
									w_data_n.type2_c = 'E';
								}
							}
							// ****** length0 check ******
							if(0 == w_data_n.length0)
							{
								// A zero width fills the rest of the row: with line_next 1 and a
								// 10-column label, 80 - 11 = 69. Below 1, the width is taken as if
								// the label started the row.
								work_int = 80 - (line_next + win_width);
								if(1 > work_int)
								{
									work_int = 80 - (win_width + 1);
								}
								w_data_n.length0 = work_int;
								w_data_n.length1 = work_int;
							}
							// ****** click & display & next position check ******
							if(-1 == click_set_top)
							{
								click_set_top = text_y;
							}
							// Wraps before the label when label plus field would pass column 80
							// (the field counts only if label and field fit in 80 columns at all),
							// and again before the field if it does not fit after the label. Row
							// 14 or beyond, more than ten rows from row 4, is an error.
							if(80 < line_next + win_width
							+ (80 < win_width + w_data_n.length0 ? 0 : w_data_n.length0)
							)
							{
								text_y += 1;
								line_next = 1;
							}
							display_v(title_mark_s,text_y,line_next,win_width,'N');
							line_next += win_width;
							if(80 < line_next + w_data_n.length0)
							{
								text_y += 1;
								line_next = 1;
							}
							if(13 < text_y)
							{
								z_n.err_s = "over (display 10 line SET=)";
								cc = cK;
								break;
							}
							w_data_n.line = text_y;
							// The field starts one column after the label unless it opens a row;
							// the next item starts after one more column plus the filler.
							w_data_n.column = line_next + (line_next == 1 ? 0 : 1);
							line_next += w_data_n.length0;
							line_next += 1 + w_data_n.filler;
							click_set_bottom = text_y;
						}
						if(cK == cc)
						{
							continue;
						}
						if(-1 == click_set_top)
						{
							// With no SET item shown, the click area is row 2.
							click_set_bottom = click_set_top = 2;
						}
						if(-1 != data_input_end_cnt
						&& z_n.equal_b(((ii_data_l) z_n.get_n(data_a,data_input_end_cnt)).mark2_c,' '))
						{
							((ii_data_l) z_n.get_n(data_a,data_input_end_cnt)).mark2_c = '/';
						}
						if(-1 != set_input_end_cnt
						&& z_n.equal_b(((ii_data_l) z_n.get_n(set_a,set_input_end_cnt)).mark2_c,' '))
						{
							((ii_data_l) z_n.get_n(set_a,set_input_end_cnt)).mark2_c = '#';
						}
						// ****** form divide ******
						bool
							sw_line_b = true;
						int
							defalut_x = 0;
						// INPUT forms pad the first form row holding a field so its first
						// non-space character is at index 13; OUTPUT forms with CONTROL C_0 use
						// index 2. That row is also stored as the line of data_a entry 0.
						if(z_n.equal_b(program_s,"INPUT"))
						{
							defalut_x = 13;
						}
						else if(z_n.equal_b(program_s,"OUTPUT")
						&& CONTROL_IX[C_0] == 1)
						{
							defalut_x = 2;
						}
						p = i0 = q = 0;
						for(p=0;p<z_n.count(form_a);p++)
						{
							// ****** FORM line, @ is data position ******
							int
								column_i = 1;
							int
								field_length;
							string
								form_s = z_n.replace_s((string) z_n.get_n(form_a,p),'\t',' ');
							xs = "";
							// '@' runs become a tab followed by a character whose code is the run
							// length, so 'Name @@@@@' turns into 'Name ' + '\t' + (char)5.
							for(pos_i = mark_i = 0;pos_i < z_n.length(form_s);pos_i = end_i)
							{
								if(-1 == (mark_i = z_n.index(form_s,'@',pos_i)))
								{
									xs += z_n.substring_s(form_s,pos_i);
									break;
								}
								end_i = mark_i;
								for( ;end_i<z_n.length(form_s);end_i++)
								{
									if('@' != z_n.get_c(form_s,end_i))
									{
										break;
									}
								}
								xs += z_n.substring_s(form_s,pos_i,mark_i - pos_i) + '\t' + (char)(end_i - mark_i);	// tab + length
							}
							ii_zz_l
								form_n = new ii_zz_l();
							z_mt_n.edit_b(form_n,xs);
							xs = form_n.s;
							pos_i = mark_i = 0;
							// Walks the row: the text before each tab becomes a label in
							// form_data_a, and each tab marks the next field position.
							while(pos_i < z_n.length(xs))
							{
								if(-1 == (mark_i = z_n.index(xs,'\t',pos_i)))
								{
									mark_i = z_n.length(xs);
								}
								else
								{
									if(-1 == form_occurs_start)
									{
										form_occurs_start = p;
									}
									if(sw_line_b)
									{
										sw_line_b = false;
										if(0 < defalut_x)
										{
											((ii_data_l) z_n.get_n(data_a,0)).line = p;
											for(int k=0;k<z_n.length(xs);k++)
											{
												if(' ' == z_n.get_c(xs,k))
												{
													continue;
												}
												if(k < defalut_x)
												{
													k = defalut_x - k;
													xs = z_n.pad_end_s("",k,' ') + xs;
													mark_i += k;
												}
												break;
											}
											defalut_x = 0;
										}
									}
								}
								// Leading spaces only move the column.
								while(z_n.length(xs) > pos_i && ' ' == z_n.get_c(xs,pos_i))
								{
									pos_i++;
									column_i++;
								}
								if(pos_i < mark_i)
								{
									ii_data_l
										form_data_n = new ii_data_l(z_n);
									form_data_n.data_s = z_n.substring_s(xs,pos_i,mark_i - pos_i);
									form_data_n.line = p;
									form_data_n.column = column_i;
									// A label touching the field gets one column of gap. Trailing
									// spaces are trimmed from the stored label, and empty labels
									// are not kept.
									if(0 < mark_i
									&& ' ' != z_n.get_c(xs,mark_i - 1))
									{
										column_i++;
									}
									column_i += z_n.form_length(form_data_n.data_s);
									form_data_n.data_s = z_n.trim_end_s(form_data_n.data_s);
									form_data_n.length0 = z_n.form_length(form_data_n.data_s);
									form_data_n.length1 = z_n.form_length(form_data_n.data_s);
									form_data_n.org_color_v("N",z_n);
									if(0 < form_data_n.length0)
									{
										z_n.add_v(form_data_a,form_data_n);
									}
									if(form_x_max < column_i)
									{
										form_width_v(column_i);
									}
								}
								if(mark_i == z_n.length(xs))
								{
									break;
								}
								// Each field position goes to the next data_a entry not marked N,
								// from entry 1 on; when entries run out the row ends. Non-zero
								// line, column and width already on the item are kept.
								q++;
								for( ;q<z_n.count(data_a) && 'N' == ((ii_data_l) z_n.get_n(data_a,q)).mark2_c;q++);
								if(q >= z_n.count(data_a))
								{
									break;
								}
								if(0 == ((ii_data_l) z_n.get_n(data_a,q)).line)
								{
									((ii_data_l) z_n.get_n(data_a,q)).line = p;
								}
								if(0 == ((ii_data_l) z_n.get_n(data_a,q)).column)
								{
									((ii_data_l) z_n.get_n(data_a,q)).column = column_i;
								}
								field_length = z_n.get_c(xs,mark_i + 1);
								if(0 == ((ii_data_l) z_n.get_n(data_a,q)).length0)
								{
									((ii_data_l) z_n.get_n(data_a,q)).length0 = field_length;
									((ii_data_l) z_n.get_n(data_a,q)).length1 = ((ii_data_l) z_n.get_n(data_a,q)).length0;
									// A numeric item sized by the form loses sign, point and
									// separator columns from length1: width 10, type1 '-', length2
									// 2, type2 Z gives n = 1 + 1 + (10 - 2 - 2) / 4 = 3, so
									// length1 7.
									if(z_n.equal_b(z_n.get_c(((ii_data_l) z_n.get_n(data_a,q)).type1_s,0),'+','-'))	// type1_s
									{
										int
											n = 0;
										if('-' == z_n.get_c(((ii_data_l) z_n.get_n(data_a,q)).type1_s,0))
										{
											n++;
										}
										if(0 < ((ii_data_l) z_n.get_n(data_a,q)).length2)
										{
											n++;
										}
										if(!z_n.equal_b(((ii_data_l) z_n.get_n(data_a,q)).type2_c,'C','E'))
										{
											n += (((ii_data_l) z_n.get_n(data_a,q)).length1 - n - ((ii_data_l) z_n.get_n(data_a,q)).length2) / 4;
										}
										((ii_data_l) z_n.get_n(data_a,q)).length1 = ((ii_data_l) z_n.get_n(data_a,q)).length1 - n;
									}
								}
								// Skips the tab and the length character. When the item is wider
								// than its '@' run, up to the extra width of following spaces is
								// consumed, and one more column is counted if text follows
								// directly.
								pos_i = mark_i + 2;
								column_i += ((ii_data_l) z_n.get_n(data_a,q)).length0;
								if(field_length > ((ii_data_l) z_n.get_n(data_a,q)).length0)
								{
									column_i += field_length - ((ii_data_l) z_n.get_n(data_a,q)).length0;
								}
								else
								{
									li = ((ii_data_l) z_n.get_n(data_a,q)).length0 - field_length;
									for( ;0 < li && pos_i < z_n.length(xs);li--,pos_i++)
									{
										if(' ' != z_n.get_c(xs,pos_i))
										{
											break;
										}
									}
									if(pos_i < z_n.length(xs) && ' ' != z_n.get_c(xs,pos_i))
									{
										column_i++;
									}
								}
								if(form_x_max < column_i)
								{
									form_width_v(column_i);
								}
							}
						}
						if(0 != z_n.count(form_a))
						{
							// Data entries left over after the FORM rows each get a new empty row,
							// at column defalut_x + 1 for the first and 1 for the rest; with no
							// field position met so far, this row also becomes the start of the
							// record part.
							for(++q;q<z_n.count(data_a);q++)
							{
								if('N' != ((ii_data_l) z_n.get_n(data_a,q)).mark2_c)
								{
									if(sw_line_b)
									{
										sw_line_b = false;
										((ii_data_l) z_n.get_n(data_a,0)).line = p;
										if(-1 == form_occurs_start)
										{
											form_occurs_start = p;
										}
									}
									if(0 == ((ii_data_l) z_n.get_n(data_a,q)).line)
									{
										((ii_data_l) z_n.get_n(data_a,q)).line = p;
									}
									if(0 == ((ii_data_l) z_n.get_n(data_a,q)).column)
									{
										((ii_data_l) z_n.get_n(data_a,q)).column = defalut_x + 1;
									}
									defalut_x = 0;
									z_n.add_v(form_a,"");
									p++;
								}
							}
						}
						// ****** form display ******
						if(0 == z_n.count(form_a))
						{
							// Without FORM rows the layout is left to ii_format_l.format. Menu and
							// NOT programs draw the form once as a fixed page; other programs draw
							// a list whose record part repeats.
							ii_format_l.format(z_n,z_mt_n);
						}
						else if('M' == z_mt_n.program_c
						|| z_n.equal_b(program_s,"NOT"))
						{
							scroll_y_line_top = 4;
							for(i=0;i<z_n.count(form_data_a);i++)
							{
								display_v(1,(ii_data_l) z_n.get_n(form_data_a,i),line_offset + line_start - 1,column_offset);
							}
							// The window grows through form_high_v when the form is taller than
							// form_y_max, and otherwise shrinks to fit unless CONTROL C_HIGH is
							// set.
							line_max = line_start + z_n.count(form_a) - 1;
							if(line_max > form_y_max)
							{
								form_high_v(line_max);
							}
							else if(0 == CONTROL_IX[C_HIGH])
							{
								form_y_max = line_max;
								sw_resize_b = true;
							}
							for(i=data_start;i<z_n.count(data_a);i++)
							{
								display_v(1,(ii_data_l) z_n.get_n(data_a,i),line_offset + line_start - 1,column_offset);
							}
						}
						else
						{
							sw_y_scroll = 2;
							sw_resize_b = true;
							y_largechange = 0;
							y_maximum = 0;
							if(-1 == line_start)
							{
								line_offset = 1;
								line_start = 3;
							}
							else
							{
								// line_offset is the rows per record, from form_occurs_start to
								// the last FORM row; the list starts two rows below the SET area,
								// or at row 5. With height 40, click_data_top 4, form_occurs_start
								// 2 and line_offset 3, (40 - 4 - 1 - 2) / 3 = 11 records fit, then
								// LINE= caps it. The height is form_y_max under C_HIGH, else the
								// desktop height.
								line_offset = z_n.count(form_a) - form_occurs_start;
								if(4 > click_set_bottom)
								{
									line_start = 5;
								}
								else
								{
									line_start = click_set_bottom + 2;
								}
								click_data_top = line_start - 1;
								if(0 != line_offset
								&& !z_n.equal_b(program_s,"NOT"))
								{
									line_occurs =
										((0 != CONTROL_IX[C_HIGH] ? form_y_max : z_mt_n.form_y_desktop)
										- click_data_top - 1 - form_occurs_start) / line_offset;
									if(0 != line_default
									&& line_occurs > line_default)
									{
										line_occurs = line_default;
									}
								}
								// Header rows before the record part are drawn once, and at least
								// one record block is drawn.
								if(0 < form_occurs_start)
								{
									form_display_v(0,form_occurs_start - 1,line_start);
								}
								if(0 == line_occurs)
								{
									line_occurs = 1;
								}
								q = line_start;
								for(i=0;i<line_occurs;i++)
								{
									form_display_v(form_occurs_start,z_n.count(form_a),q);
									q += line_offset;
								}
								// Rows of '=' across the full width mark the top and bottom of the
								// record area.
								w_s_n.s = z_n.pad_end_s("",z_n.X_MAX,'=');
								paint_list_n.add_v(w_s_n.s,
									click_data_top,1,z_n.X_MAX,
									z_n.font_s,z_n.Font_n,
									z_n.Brush_nx[z_mt_n.BACKCOLOR],z_n,z_mt_n);
								q += form_occurs_start;
								form_y_max = q + 1;
								click_data_bottom = q;
								paint_list_n.add_v(w_s_n.s,
									click_data_bottom,1,z_n.X_MAX,
									z_n.font_s,z_n.Font_n,
									z_n.Brush_nx[z_mt_n.BACKCOLOR],z_n,z_mt_n);
								column_occurs = 1;
							}
						}
						// A failing form_data_b returns false without the abort setup at the end.
						if(!form_data_b(0))
						{
							return false;
						}
						// ****** SET input paint ******
						for(i=1;i<z_n.count(set_a);i++)
						{
							// Blank paint boxes for every shown SET field with a width, in the
							// item's own font and brush.
							w_data_n = (ii_data_l) z_n.get_n(set_a,i);
							if('N' != w_data_n.mark2_c)
							{
								if(0 != w_data_n.length0)
								{
									paint_list_n.add_v("",
										w_data_n.line,w_data_n.column,
										w_data_n.length0,
										w_data_n.font_s,w_data_n.Font_n,
										w_data_n.org_Brush_n,z_n,z_mt_n);
								}
							}
						}
						form_max = line_occurs * column_occurs;
						record_limit = record_down_limit = 0;
						z_n.clear_v(sql0_a);
						// INPUT programs keep per-record state: one msg_a entry of -1 per record
						// and three empty sql0_a strings per data entry per record, so 11 records
						// and 5 entries give 165 strings. record_down_limit stays 0 when CONTROL
						// C_2 or C_MAX is set.
						if(z_n.equal_b(program_s,"INPUT"))
						{
							((ii_data_l) z_n.get_n(data_a,0)).column = 12;				// 11 + 1
							z_n.clear_v(msg_a);
							record_limit = form_max;
							if(0 == CONTROL_IX[C_2] && 0 == CONTROL_IX[C_MAX])
							{
								record_down_limit = record_limit;
							}
							for(i=0;i<form_max;i++)
							{
								z_n.add_v(msg_a,-1);									// length 0
								for(li=0;li<z_n.count(data_a);li++)
								{
									z_n.add_v(sql0_a,"");
									z_n.add_v(sql0_a,"");
									z_n.add_v(sql0_a,"");
								}
							}
						}
						else
						{
							((ii_data_l) z_n.get_n(data_a,0)).column = 1;
						}
						((ii_data_l) z_n.get_n(data_a,0)).length0 = 1;
						((ii_data_l) z_n.get_n(data_a,0)).length1 = 1;
						((ii_data_l) z_n.get_n(data_a,0)).title_s = "_START";
						// **** Y scroll bar, vscrollbar ****
						if(1 == sw_y_scroll)
						{
							// The page size is the rows from row 4 down, and y_maximum is rounded
							// up to whole pages minus one: line_max 30 and a page of 10 give 27,
							// rounded to (2 + 1) * 10 - 1 = 29.
							sw_resize_b = true;
							scroll_y_line_top = 4;
							if(0 == CONTROL_IX[C_HIGH])
							{
								form_y_max = z_mt_n.form_y_desktop;
							}
							y_largechange = 
							form_max =
								form_y_max - scroll_y_line_top + 1;		// -4 + 1
							y_maximum = line_max - scroll_y_line_top + 1;	// -4 + 1
							y_maximum =
								((y_maximum / y_largechange) + (y_maximum % y_largechange == 0 ? 0 : 1)) *
									y_largechange - 1;
							scroll_cnt_start = 0;
							scroll_cnt_max = line_max - form_y_max;
						}
						if(sw_resize_b)
						{
							z_mt_n.sc_n.resize_v(1);
						}
						// ****** caption ******
						z_mt_n.title_bar_v();
						// Row 1 shows a TEST banner or the person name in 16 columns, then at
						// column 28 the job name in parentheses, or the title in brackets for menu
						// programs; head_c keeps the colour letter for both.
						if(z_n.equal_b(z_n.test_s,"TEST"))
						{
							display_v("****[ TEST ]****",1,1,16,'R');
							z_n.head_c = 'R';
						}
						else
						{
							display_v(z_n.person_name_s,1,1,16,'N');
							z_n.head_c = 'N';
						}
						display_v
							(
							'M' != z_mt_n.program_c ?
							"(" + z_n.job_name_s + ")" :
							"[" + z_n.title_s + "]",
							1,28,32,z_n.head_c
							);
						// Password handling happens only when program_no is 1, the program kind is
						// neither M nor F, and menu security is not 'X'. A pass date that is empty
						// or differs from the first 8 characters of the current date text clears
						// person_security_s. Unless menu security is 'A', a remaining person
						// security plus a successful password_b(1) goes straight to begin2_v
						// through cJ.
						if(!z_n.equal_b(z_n.menu_security_s,"X")
						&& 'M' != z_mt_n.program_c
						&& 'F' != z_mt_n.program_c
						&& 1 == program_no)
						{
							if(z_n.equal_b(z_mt_n.pass_date_s,"")
							|| !z_n.equal_b(z_mt_n.pass_date_s,z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(),0),0,8)))
							{
								z_n.person_security_s = "";
							}
							if(!z_n.equal_b(z_n.menu_security_s,"A")
							&& !z_n.equal_b(z_n.person_security_s,"")
							&& password_b(1))
							{
								cc = cJ;
								continue;
							}
							// ****** PASSWORD INPUT ******
							column = 0;
							line = 0;
							display_v((string) z_n.get_n(z_n.lang_a,z_mt_n.txt_person),2,4,z_mt_n.txt_person_cnt,'N');
							display_v((string) z_n.get_n(z_n.lang_a,z_mt_n.txt_password),2,14 + z_mt_n.txt_person_cnt,z_mt_n.txt_password_cnt,'N');
							now_a = z_n.security_a;
							now_kind_s = "PASSWORD";
							now_n = (ii_data_l) z_n.get_n(z_n.security_a,PASSWORD);
							now_n.data_s = "";
							display_v(2);
							now_cnt = PERSON;
							now_n = (ii_data_l) z_n.get_n(now_a,now_cnt);
							now_n.data_s = z_n.person_s;
							display_v(2);
							main_v(Keys.None,false,0);
							return true;
						}
					}
					// **** input display ****
					if(cJ >= cc)
					{
						// cJ ends a successful build by calling begin2_v.
						begin2_v();
						return true;
					}
				}
			}
		}
		//
		// ****** error ******
		if(cL == cc)
		{
			// The specific error states only choose the message; all of them share the exit below.
			z_n.err_s = "bad name \"" + w_s_n.s + "\"";
		}
		else if(cM == cc)
		{
			z_n.err_s = "bad type1 \"" + z_n.trim_s(sx[2]) + "\"";
		}
		else if(cN == cc)
		{
			z_n.err_s = "bad type2 \"" + z_n.trim_s(sx[3]) + "\"";
		}
		else if(cO == cc)
		{
			z_n.err_s = "bad mark \""+z_n.get_c(sx[0],i)+"\"";
		}
		else if(cP == cc)
		{
			z_n.err_s = "not numeric or < 1 filler \"" + z_n.trim_s(sx[2]) + "\"";
		}
		//
		if(cK <= cc)
		{
			// err2_s names the failing line: the program name at file_no_s (0 is looked up as 9,
			// and an index out of range gives no name), the sequence padded to six zeros such as
			// '[000042]' for '42', and the line text.
			if(z_n.equal_b(file_no_s,""))
			{
				z_n.err2_s = "";
			}
			else
			{
				i1 = z_n.to_int(file_no_s);
				if(0 == i1)
				{
					i1 = 9;
				}
				z_n.err2_s = 
					(z_n.count(z_n.program_name_a) <= i1 ? "" : (string) z_n.get_n(z_n.program_name_a,i1)) +
					" [" + z_n.pad_start_s(seq_s,6,'0') + "] " + z_n.prog_s_n.s;
			}
			z_n.err3_s = "";
			// SW_ABORT marks the error for the caller before false is returned.
			z_mt_n.sw_err = z_n.SW_ABORT;
			return false;
		}
		return false;
	}
}
