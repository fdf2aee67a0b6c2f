public partial class ii_program_l {

/// <summary>
/// Parses the program text in z_n.program_a and builds the form's data, join and section state from
/// it. Each line takes three slots: an index into program_name_a, a sequence number and the line
/// text. The loop is a state machine driven by act. It returns true once the last line and every
/// running repeat loop are done. On the first error it sets z_n.err_s, err2_s and sw_err and
/// returns false.
/// </summary>
public bool fetch_b() {

// These are the stage numbers for act, and their order is the order of processing. Most blocks
// below are guarded by "STAGE >= act", so setting act to a stage runs that block and then every
// later block guarded the same way in the same pass, until a continue or break.
const int READ_LINE = 1;
const int CHECK_LINE = 2;
const int CHECK_SWITCH = 3;
const int SWITCH_ON = 4;
const int SWITCH_OFF = 5;
const int COMMAND = 6;
const int BAD_COMMAND = 7;
const int DATA_BEGIN = 8;
const int DATA_NAME = 9;
const int DATA_SECTION = 10;
const int SECTION_BEGIN = 11;
const int SECTION_NEXT = 12;
const int DATA_END = 13;
const int NEXT_LINE = 14;
const int COPY_END = 15;
const int REPEAT = 16;
const int REPEAT0 = 17;
const int REPEAT2 = 18;
const int PROGRAM_END = 19;
// Values from ERR_RETURN up leave the loop. Each BAD_ value only selects its own message after the
// loop.
const int ERR_RETURN = 21;
const int BAD_NAME = 22;
const int BAD_TYPE1 = 23;
const int BAD_TYPE2 = 24;
const int BAD_MARK = 25;
const int BAD_FILLER = 26;

string data_name_message_s = "";
ii_zz_l data_dummy_n = new ii_zz_l();
ii_zz_l data_type = new ii_zz_l();
// Records how "|" joins switch prefixes. It holds "2" after an on prefix followed by "|", and "1"
// after an off prefix followed by "|" when nothing earlier in the chain was on. It is cleared for
// each line.
string operand_prev_s = "";
// These two characters end a "%name" prefix and choose which switch value makes it true.
char[] data_sptblnk = new char[] {'+','-'};
// Holds the first slot of the current line; on error it selects the program_name_a entry shown in
// err2_s.
string comment_before_s = "";
string data_name_search_s = "";
int idx = 0;
int control_idx = 0;

	// The per-parse fields are reset so that each call starts at begin_line with no open NAME
	// blocks, repeat loops or comment blocks, and with the line cursor program_cnt at slot 0.
	z_n.prog_save_s = "";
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
	set_input_end_cnt = data_input_end_cnt = data_key_cnt = -1;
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
	scroll_x_line_top = z_n.max_value();
	scroll_y_line_top = z_n.max_value();
	record_max = sw_y_scroll = 0;
	record_cnt = record_start_cnt = 1;
	sw_set_input_b = false;
	sw_set_key_input_b = false;
	page_now = 0;
	page_max = 0;
	line_now = 1;
	line_max = form_y_max = z_n.Y_MAX;
	column_max = scroll_cnt_max = form_x_max = form_right_max = z_n.X_MAX;
	program_s = "";
	w_data_dummy_s_n.s = "";
	wmi_s = "";
	code39_s = "";
	digit11_s = "";
	jan_s = "";
	full_size_s = "";
	page_s = "";
	z_n.sw_program = -1;
    int section_end = 0;
    int brace_pos = 0;
    int section_start = 0;
	// A time job (program_c 'T') starts as if PROGRAM=NOT had been read: menu permissions, the
	// BEGIN entry of etc_a as current section and program_s "NOT". Its lines are therefore not
	// ignored as text before PROGRAM=.
	if (z_mt_n.program_c == 'T') {
		job_permission_default_s = job_permission_s = sql_permission_s = z_n.menu_permission_s;
		sw_data = SW_ETC;
		section_data_n = ((ii_data_l)z_n.get_n(etc_a, BEGIN));
		w_data_n = section_data_n;
		program_s = "NOT";
	}
	int act = 0;

while (true) {
		// READ_LINE loads the three slots at program_cnt and expands the placeholders before any
		// parsing.
		if (READ_LINE >= act) {
			operand_prev_s = "";
			// The end test also requires copy_end_a to be empty. Lines fetched for "@" copies are
			// appended to program_a, so while one runs program_cnt can be past program_a_max.
			if (z_n.count(copy_end_a) == 0 && program_cnt >= z_n.program_a_max) {
				// A join still being collected at the end of the text is closed here, as the next
				// command would close it.
				if (!z_n.equal_b(join_cmd_s, "")) {
					join_after_v();
				}
				z_n.prog_s_n.s = seq_s = comment_before_s = "";
				act = PROGRAM_END;
				continue;
			}
			// A cursor past the stored slots is treated as an empty line. NEXT_LINE advances it
			// and lets the copy-end check return from a copy.
			if (program_cnt >= z_n.count(z_n.program_a)) {
				act = NEXT_LINE;
				continue;
			}
			comment_before_s = (string)z_n.get_n(z_n.program_a, program_cnt);
			seq_s = z_n.trim_s((string)z_n.get_n(z_n.program_a, program_cnt + 1));
			z_n.prog_s_n.s = z_n.trim_s((string)z_n.get_n(z_n.program_a, program_cnt + 2));
			// "$$", "$-" and "$+" become the REPEAT0 counter and its neighbours, or the REPEAT2
			// counter when REPEAT0 is 0. "##", "#-" and "#+" do the same for REPEAT. A counter of
			// 0 leaves the marks as written. Example: with repeat_cnt 3, "A##,B#-,C#+" becomes
			// "A3,B2,C4".
			if (repeat0_cnt != 0) {
				z_n.prog_s_n.s = z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.prog_s_n.s, "$$", "" + repeat0_cnt), "$-", "" + (repeat0_cnt - 1)), "$+", "" + (repeat0_cnt + 1));
			}
			else if (repeat2_cnt != 0) {
				z_n.prog_s_n.s = z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.prog_s_n.s, "$$", "" + repeat2_cnt), "$-", "" + (repeat2_cnt - 1)), "$+", "" + (repeat2_cnt + 1));
			}
			if (repeat_cnt != 0) {
				z_n.prog_s_n.s = z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.prog_s_n.s, "##", "" + repeat_cnt), "#-", "" + (repeat_cnt - 1)), "#+", "" + (repeat_cnt + 1));
			}
			// "~~" becomes the menu permission, "~+" that permission followed by part_s, and "~-"
			// part_s alone.
			z_n.prog_s_n.s = z_n.replace_s(z_n.prog_s_n.s, "~~", z_n.menu_permission_s);
			z_n.prog_s_n.s = z_n.replace_s(z_n.prog_s_n.s, "~+", z_n.menu_permission_s + z_n.part_s);
			z_n.prog_s_n.s = z_n.replace_s(z_n.prog_s_n.s, "~-", z_n.part_s);
			// prog_n.i is the parse position in the line; the prefix tests below consume what they
			// match from here.
			z_n.prog_n.i = 0;
		}

		// CHECK_LINE is re-entered after each on switch prefix, so a comment marker or an "=" line
		// may follow switches on the same line.
		if (CHECK_LINE >= act) {
			// A leading "*" makes the whole line a comment.
			if (z_n.prog_left_b("*")) {
				act = NEXT_LINE;
				continue;
			}
			if (z_n.prog_left_b("COMMENT_BEGIN")) {
				sw_comment = 1;
				act = NEXT_LINE;
				continue;
			}
			if (z_n.prog_left_b("COMMENT2_BEGIN")) {
				sw_comment2 = 1;
				act = NEXT_LINE;
				continue;
			}
			if (z_n.prog_left_b("COMMENT_END")) {
				sw_comment = 0;
				sw_comment2 = 0;
				act = NEXT_LINE;
				continue;
			}
			if (z_n.prog_left_b("COMMENT2_END")) {
				sw_comment2 = 0;
				act = NEXT_LINE;
				continue;
			}
			// Inside a comment block the switch prefixes are still parsed, but the final test in
			// CHECK_SWITCH sends the line to NEXT_LINE instead of COMMAND. The end markers are
			// tested before this so a block can be closed.
			if (sw_comment == 1 || sw_comment2 == 1) {
				act = CHECK_SWITCH;
				continue;
			}
			// An "=" line continues a section. Its text after "=" is appended with a line break to
			// section2_s of the current section entry, and for BEGIN_END also to the END entry of
			// etc_a. Before PROGRAM= such lines are ignored.
			if (z_n.prog_left_b("=")) {
				if (z_n.equal_b(program_s, "")) {
					act = NEXT_LINE;
					continue;
				}
				if (sw_data == SW_NON) {
					z_n.err_s = "not after (DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END)";
					act = ERR_RETURN;
					break;
				}
				section_data_n.section2_s += z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i) + z_n.new_line_s();
				if (sw_data == SW_BEGIN_END) {
					((ii_data_l)z_n.get_n(etc_a, END)).
section2_s += z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i) + z_n.new_line_s();
				}
				act = NEXT_LINE;
				continue;
			}
		}
		// CHECK_SWITCH tries the prefix kinds in a fixed order. Each ends in SWITCH_ON, which
		// keeps reading the line, or SWITCH_OFF; only a line with no further prefix reaches
		// COMMAND.
		if (CHECK_SWITCH >= act) {
			// "%name+" is on when switch name in z_n.sw_a is "+" or not defined, and "%name-" is
			// on only when it is "-". Any stored value other than "-" counts as "+". Example:
			// after MINUS=%NAME, "%NAME-" is on and "%NAME+" is off.
			if (z_n.prog_left_b("%")) {
				idx = z_n.index_any(z_n.prog_s_n.s, data_sptblnk, z_n.prog_n.i);
				// An error occurs when no sign follows or the sign sits right at the current
				// position, which leaves an empty name.
				if (z_n.equal_b(idx, -1, z_n.prog_n.i)) {
					act = ERR_RETURN;
					break;
				}
				data_name_search_s = z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i, idx - z_n.prog_n.i);
				if (z_mt_n.get_name_b(z_n.sw_a, data_name_search_s)) {
					data_name_search_s = z_mt_n.get_name_data_n.data_s;
					if (!z_n.equal_b(data_name_search_s, "-")) {
						data_name_search_s = "+";
					}
				}
				else {
					data_name_search_s = "+";
				}
				z_n.prog_n.i = idx + 1;
				if (z_n.get_c(z_n.prog_s_n.s, idx) == z_n.get_c(data_name_search_s, 0)) {
					act = SWITCH_ON;
				}
				else {
					act = SWITCH_OFF;
				}
				continue;
			}
			// A leading run of digits is tested against repeat_cnt through sw_check_b. It gets the
			// digit count and the counter as rendered by to_string_s with that count. A result of
			// 2 means on, 1 means off, and any other value falls through to the next prefix kind.
			idx = z_n.prog_n.i;
			while (z_n.length(z_n.prog_s_n.s) > idx && '0' <= z_n.get_c(z_n.prog_s_n.s, idx) && '9' >= z_n.get_c(z_n.prog_s_n.s, idx)) {
				idx += 1;
			}
			if (idx != z_n.prog_n.i) {
				idx = sw_check_b(idx - z_n.prog_n.i, "" + z_n.to_string_s(repeat_cnt, idx - z_n.prog_n.i), "");
				if (idx == 2) {
					act = SWITCH_ON;
					continue;
				}
				if (idx == 1) {
					act = SWITCH_OFF;
					continue;
				}
			}
			// "$" followed by digits is tested the same way against the REPEAT0 counter, or
			// against REPEAT2 when REPEAT0 is 0.
			if (z_n.prog_left_b("$")) {
				idx = z_n.prog_n.i;
				while (z_n.length(z_n.prog_s_n.s) > idx && '0' <= z_n.get_c(z_n.prog_s_n.s, idx) && '9' >= z_n.get_c(z_n.prog_s_n.s, idx)) {
					idx += 1;
				}
				if (idx != z_n.prog_n.i) {
					if (repeat0_cnt != 0) {
						idx = sw_check_b(idx - z_n.prog_n.i, "" + z_n.to_string_s(repeat0_cnt, idx - z_n.prog_n.i), "");
						if (idx == 2) {
							act = SWITCH_ON;
							continue;
						}
					}
					else {
						idx = sw_check_b(idx - z_n.prog_n.i, "" + z_n.to_string_s(repeat2_cnt, idx - z_n.prog_n.i), "");
						if (idx == 2) {
							act = SWITCH_ON;
							continue;
						}
					}
					if (idx == 1) {
						act = SWITCH_OFF;
						continue;
					}
				}
			}
			// The remaining kinds go through sw_check_b with codes 1 to 6, 10 and 11. Each code is
			// tested against its own value: os_c with db_c, lang_s, program_s, test_s, program_s
			// twice more, and "MENU_" plus menu_kind_s. The first code that answers 2 or 1
			// decides.
			idx = sw_check_b(1, "" + z_n.os_c, "" + z_n.db_c);
			if (idx == 2) {
				act = SWITCH_ON;
			}
			else if (idx == 1) {
				act = SWITCH_OFF;
			}
			else {
				idx = sw_check_b(2, z_n.lang_s, "");
				if (idx == 2) {
					act = SWITCH_ON;
				}
				else if (idx == 1) {
					act = SWITCH_OFF;
				}
				else {
					idx = sw_check_b(3, program_s, "");
					if (idx == 2) {
						act = SWITCH_ON;
					}
					else if (idx == 1) {
						act = SWITCH_OFF;
					}
					else {
						idx = sw_check_b(4, z_n.test_s, "");
						if (idx == 2) {
							act = SWITCH_ON;
						}
						else if (idx == 1) {
							act = SWITCH_OFF;
						}
						else {
							idx = sw_check_b(5, program_s, "");
							if (idx == 2) {
								act = SWITCH_ON;
							}
							else if (idx == 1) {
								act = SWITCH_OFF;
							}
							else {
								idx = sw_check_b(6, program_s, "");
								if (idx == 2) {
									act = SWITCH_ON;
								}
								else if (idx == 1) {
									act = SWITCH_OFF;
								}
								else {
									idx = sw_check_b(10, "MENU_" + z_n.menu_kind_s, "");
									if (idx == 2) {
										act = SWITCH_ON;
									}
									else if (idx == 1) {
										act = SWITCH_OFF;
									}
									else {
										idx = sw_check_b(11, "MENU_" + z_n.menu_kind_s, "");
										if (idx == 2) {
											act = SWITCH_ON;
										}
										else if (idx == 1) {
											act = SWITCH_OFF;
										}
										else {
											// No prefix is left at this point. The command is
											// skipped inside a comment block, or when the last
											// prefix was off and followed by "|" with nothing
											// after it.
											if (sw_comment == 1 || sw_comment2 == 1 || operand_prev_s == "1") {
												act = NEXT_LINE;
												continue;
											}
											act = COMMAND;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		else if (SWITCH_ON >= act) {
			// SWITCH_ON: a "|" after an on prefix records "2", so a following off prefix does not
			// cancel the line. Spaces are skipped and the rest of the line is checked again from
			// CHECK_LINE.
			if (z_n.prog_left_b("|")) {
				operand_prev_s = "2";
			}
			else {
				operand_prev_s = "";
			}
			while (z_n.prog_n.i < z_n.length(z_n.prog_s_n.s)) {		// Space jump
				if (z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i) != ' ') {
					break;
				}
				z_n.prog_n.i += 1;
			}
			act = CHECK_LINE;
			continue;
		}
		else if (SWITCH_OFF >= act) {
			// SWITCH_OFF: with a following "|", the next prefix gets its chance. Example: for "A|B
			// cmd" with A off and B on, B's SWITCH_ON clears the "1" and the command runs. With
			// both off, the line is skipped.
			if (z_n.prog_left_b("|")) {
				if (operand_prev_s == "") {
					operand_prev_s = "1";
				}
				while (z_n.prog_n.i < z_n.length(z_n.prog_s_n.s)) {		// Space jump
					if (z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i) != ' ') {
						break;
					}
					z_n.prog_n.i += 1;
				}
				act = CHECK_LINE;
				continue;
			}
			// Here an off prefix ends a chain that was already on, so the line still proceeds.
			if (operand_prev_s == "2") {
				operand_prev_s = "";
				act = CHECK_LINE;
				continue;
			}
			// Otherwise an off prefix drops the rest of the line.
			act = NEXT_LINE;
			continue;
		}
		else {
		// COMMAND reads the word before "=" as the command name. Before PROGRAM=, lines that are
		// not a handled command are ignored rather than reported.
		if (COMMAND >= act) {
			bool word_b = z_n.prog_word_b(w_s_n, "=");
			cmd_s = w_s_n.s;
			if (!word_b) {
				if (z_n.equal_b(program_s, "")) {
					act = NEXT_LINE;
					continue;
				}
				act = BAD_COMMAND;
				continue;
			}
			cmd_s = z_n.upper_s(cmd_s);
			// JOIN_KEY may be repeated, and each value is appended to join_key_s. The total count
			// of comma-separated keys may not exceed the keys found for the join's index.
			if (z_n.equal_b(cmd_s, "JOIN_KEY")) {
				if (z_n.equal_b(program_s, "")) {
					act = NEXT_LINE;
					continue;
				}
				// JOIN_KEY, JOIN_ON and JOIN_WHERE belong to the last INNER, LEFT, RIGHT or FULL
				// command, with or without the 2. After COMMA, or with no join open, they are an
				// error.
				if (z_n.equal_b(join_cmd_s, "", "COMMA")) {
					z_n.err_s = "not after (INNER=,LEFT=,RIGHT=,FULL=)";
					act = ERR_RETURN;
					break;
				}
				join_key_s += z_n.trim_s(z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i));
				sx = z_n.split_sx(join_key_s, ',');
				if (z_n.count(sx) > z_n.count(join_key_my_a)) {
					z_n.err_s = "over (index) (" + z_n.count(sx) + ">" + z_n.count(join_key_my_a) + ")";
					act = ERR_RETURN;
					break;
				}
				act = NEXT_LINE;
				continue;
			}
			if (z_n.equal_b(cmd_s, "JOIN_ON", "JOIN_WHERE")) {
				if (z_n.equal_b(program_s, "")) {
					act = NEXT_LINE;
					continue;
				}
				if (z_n.equal_b(join_cmd_s, "", "COMMA")) {
					z_n.err_s = "not after (INNER=,LEFT=,RIGHT=,FULL=)";
					act = ERR_RETURN;
					break;
				}
				// Several JOIN_ON or JOIN_WHERE lines are joined with line breaks into one text.
				join_on_s += (!z_n.equal_b(join_on_s, "") ? z_n.new_line_s() : "") + z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
				act = NEXT_LINE;
				continue;
			}
			// Any other command ends the join being collected, so join_after_v runs before that
			// command's own work.
			if (!z_n.equal_b(join_cmd_s, "")) {
				join_after_v();
			}
			// act is preset to COMMAND so that a name matched by no case here can be detected
			// afterwards and tried in the second switch. A break inside a case leaves only the
			// switch; act is checked after it.
			act = COMMAND;
			switch (cmd_s) {
			// COPY=name replays the lines of an earlier NAME or NAME2 block, or, for "@name",
			// lines stored in the ETC table, then returns to the line after COPY=.
			case "COPY":
				if (!data_set_b(name_copy_s_n, 2)) {
					act = ERR_RETURN;
					break;
				}
				if (z_n.equal_b(name_copy_s_n.s, "")) {
					z_n.err_s = "COPY is null";
					act = ERR_RETURN;
					break;
				}
				// The name is looked up first among closed NAME blocks, then among "@" copies
				// already fetched, and only then in the database.
				if ((idx = z_n.index(name_a, name_copy_s_n.s)) == -1) {
					if (z_n.starts_with_b(name_copy_s_n.s, "@")) {
						if ((idx = z_n.index(z_n.copy_etc_name_a,name_copy_s_n.s)) == -1) {
							// Fetches the stored lines for the name without its "@": key1
							// 'ZZZZZZ_COPY', characters 1-25 of key2 equal to the name (with
							// single quotes doubled), and a blank Z_CANCEL, ordered by characters
							// 26-30 of key2. A nonzero return is a query error, and no rows means
							// the name is unknown.
							if (z_mt_n.sql_n.sql_dbo_zzzz("SELECT '9'," + z_mt_n.db_n.substr_s + "(SYSTEM_KEY2" + z_mt_n.db_n.from_s + "26" + z_mt_n.db_n.for_s + "5),SYSTEM_ETC FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE WHERE SYSTEM_KEY1='ZZZZZZ_COPY' AND " + (z_n.db_c == 'F' ? "" : "R") + "TRIM(" + z_mt_n.db_n.substr_s + "(SYSTEM_KEY2" + z_mt_n.db_n.from_s + "1" + z_mt_n.db_n.for_s + "25))='" + z_n.replace_s(z_n.substring_s(name_copy_s_n.s, 1), "'", "''") + "' AND Z_CANCEL=' ' ORDER BY 2") != 0) {
								z_n.err_s = "bad (program) ZZZZZZ_ETC_TABLE/ZZZZZZ_COPY(" + z_n.substring_s(name_copy_s_n.s, 1) + ")";
								act = ERR_RETURN;
								break;
							}
							if (z_n.count(z_mt_n.sql_n.sql_a) == 0) {
								z_n.err_s = "not found ZZZZZZ_ETC_TABLE/ZZZZZZ_COPY(" + z_n.substring_s(name_copy_s_n.s, 1) + ")";
								act = ERR_RETURN;
								break;
							}
							// The rows are appended to program_a and their slot range is cached in
							// the copy_etc lists. A later COPY of the same "@" name then reuses
							// them without a query.
							z_n.add_v(z_n.copy_etc_name_a,name_copy_s_n.s);
							z_n.add_v(z_n.copy_etc_start_a,z_n.count(z_n.program_a));
							idx = 0;
							while (idx < z_n.count(z_mt_n.sql_n.sql_a)) {
								z_n.add_v(z_n.program_a,z_n.get_n(z_mt_n.sql_n.sql_a, idx));
								idx += 1;
							}
							z_n.clear_v(z_mt_n.sql_n.sql_a);
							z_n.add_v(z_n.copy_etc_end_a,z_n.count(z_n.program_a));
							idx = z_n.count(z_n.copy_etc_end_a) - 1;
						}
						// The cached range is also entered in name_a, so the code below treats it
						// like a NAME block.
						z_n.add_v(name_a,z_n.get_n(z_n.copy_etc_name_a, idx));
						z_n.add_v(name_start_a,z_n.get_n(z_n.copy_etc_start_a, idx));
						z_n.add_v(name_end_a,z_n.get_n(z_n.copy_etc_end_a, idx));
						idx = z_n.count(name_end_a) - 1;
					}
					else {
						z_n.err_s = "not found (NAME? =" + name_copy_s_n.s + ")";
						act = ERR_RETURN;
						break;
					}
				}
				// A block whose end is not after its start is empty and is skipped like a blank
				// line.
				if ((int)z_n.get_n(name_end_a, idx) <= (int)z_n.get_n(name_start_a, idx)) {
					act = NEXT_LINE;
					break;
				}
				// copy_save_a and copy_end_a form a stack. The return slot (the line after COPY=)
				// and the block end are pushed, and COPY_END pops them when program_cnt reaches
				// the end. This lets COPY inside a copied block nest.
				z_n.add_v(copy_save_a,program_cnt + 3);
				z_n.add_v(copy_end_a,(int)z_n.get_n(name_end_a, idx));
				program_cnt = (int)z_n.get_n(name_start_a, idx);
				act = READ_LINE;
				break;
			// DICTIONARY loads entries for the given value into table_a through set_dictionary
			// with the current job permission.
			case "DICTIONARY":
				if (z_n.equal_b(program_s, "")) {
					act = NEXT_LINE;
					break;
				}
				if (!data_set_b(w_s_n)) {
					act = ERR_RETURN;
					break;
				}
				if (z_mt_n.sql_n.set_dictionary(table_a, w_s_n.s, z_n.inp_out_s, job_permission_s) != 0) {
					act = ERR_RETURN;
					break;
				}
				act = NEXT_LINE;
				break;
			// NAME=name closes any open NAME2 and NAME block, recording the slots from its start
			// up to this line, and opens a new block at the next line. The block's lines still run
			// in place; the record only lets COPY replay them. An empty name closes without
			// opening.
			case "NAME":
				if (name2_start != 0) {
					// A block opened on the line just before this one has no lines, which is an
					// error.
					if (name2_start == program_cnt) {
						z_n.err_s = "program is null (NAME2=" + name2_name_n.s + ")";
						act = ERR_RETURN;
						break;
					}
					z_n.add_v(name_a,name2_name_n.s);
					z_n.add_v(name_start_a,name2_start);
					z_n.add_v(name_end_a,program_cnt);
					name2_start = 0;
				}
				if (name_start != 0) {
					if (name_start == program_cnt) {
						z_n.err_s = "program is null (NAME=" + name_name_n.s + ")";
						act = ERR_RETURN;
						break;
					}
					z_n.add_v(name_a,name_name_n.s);
					z_n.add_v(name_start_a,name_start);
					z_n.add_v(name_end_a,program_cnt);
					name_start = 0;
				}
				if (!data_set_b(name_name_n, 1)) {
					act = ERR_RETURN;
					break;
				}
				// Block names must differ from every closed block.
				if (z_n.index(name_a,name_name_n.s) != -1) {
					z_n.err_s = "same (NAME) (NAME?=" + name_name_n.s + ")";
					act = ERR_RETURN;
					break;
				}
				if (!z_n.equal_b(name_name_n.s, "")) {
					name_start = program_cnt + 3;
				}
				act = NEXT_LINE;
				break;
			// NAME2 works like NAME but closes only NAME2 blocks, so a NAME2 block can lie inside
			// a NAME block. It is ignored while a COPY runs, and its name may not equal the open
			// NAME.
			case "NAME2":
				if (z_n.count(copy_save_a) > 0) {
					act = NEXT_LINE;
					break;
				}
				if (name2_start != 0) {
					if (name2_start == program_cnt) {
						z_n.err_s = "program is null (NAME2=" + name2_name_n.s + ")";
						act = ERR_RETURN;
						break;
					}
					z_n.add_v(name_a,name2_name_n.s);
					z_n.add_v(name_start_a,name2_start);
					z_n.add_v(name_end_a,program_cnt);
					name2_start = 0;
				}
				if (!data_set_b(name2_name_n, 1)) {
					act = ERR_RETURN;
					break;
				}
				if (z_n.index(name_a,name2_name_n.s) != -1 || !z_n.equal_b(name2_name_n.s, "") && z_n.equal_b(name_name_n.s, name2_name_n.s)) {
					z_n.err_s = "find (same name) (NAME?=" + name2_name_n.s + ")";
					act = ERR_RETURN;
					break;
				}
				if (!z_n.equal_b(name2_name_n.s, "")) {
					name2_start = program_cnt + 3;
				}
				act = NEXT_LINE;
				break;
			// PERMISSION and JOB_PERMISSION replace the job, SQL and default permissions once
			// check_permission_b accepts the value. Menu files ('M') and time jobs ('T') may not
			// use them.
			case "PERMISSION":
			case "JOB_PERMISSION":
				if (z_n.equal_b(program_s, "")) {
					act = NEXT_LINE;
					break;
				}
				if (z_mt_n.program_c == 'M') {
					z_n.err_s = "not use (i?_menu.txt)";
					act = ERR_RETURN;
					break;
				}
				if (z_mt_n.program_c == 'T') {
					z_n.err_s = "not use (time-job)";
					act = ERR_RETURN;
					break;
				}
				if (!data_set_b(w_s_n, 2)) {
					act = ERR_RETURN;
					break;
				}
				if (!z_mt_n.check_permission_b(w_s_n.s,cmd_s + "=")) {
					act = ERR_RETURN;
					break;
				}
				job_permission_default_s = job_permission_s = sql_permission_s = w_s_n.s;
				act = NEXT_LINE;
				break;
			// FROM=alias,table sets the main table through set_table_b. It is refused once
			// keep_alias_a holds any alias, and without a comma nothing is set.
			case "FROM":
				if (z_mt_n.program_c == 'M') {
					z_n.err_s = "not use (i?_menu.txt)";
					act = ERR_RETURN;
					break;
				}
				if (z_mt_n.program_c == 'J') {
					z_n.err_s = "not use (MENU)";
					act = ERR_RETURN;
					break;
				}
				if (0 < z_n.count(keep_alias_a)) {
					z_n.err_s = "only one (FROM)";
					act = ERR_RETURN;
					break;
				}
				sx = z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),',');
				if (1 < z_n.count(sx)) {
					table_alias_s = z_mt_n.alias_s(z_n.trim_s(sx[0]));
					table_s = z_n.trim_s(sx[1]);
					if (!set_table_b()) {
						act = ERR_RETURN;
						break;
					}
				}
				act = NEXT_LINE;
				break;
			// PROGRAM=kind[,alias,table] starts the program part. The kind must be OUTPUT, INPUT
			// or NOT, and an empty kind means menu_kind_s. The BEGIN entry of etc_a becomes the
			// current section and the default switches are set.
			case "PROGRAM":
				if (z_mt_n.program_c == 'M') {
					z_n.err_s = "not use (i?_menu.txt)";
					act = ERR_RETURN;
					break;
				}
				if (z_mt_n.program_c == 'T') {
					z_n.err_s = "not use (time-job)";
					act = ERR_RETURN;
					break;
				}
				job_permission_default_s = job_permission_s = sql_permission_s = z_n.menu_permission_s;
				sx = z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),',');
				program_s = z_n.upper_s(z_n.trim_s(sx[0]));
				if (z_n.equal_b(program_s, "")) {
					program_s = z_n.menu_kind_s;
				}
				if (!z_n.equal_b(program_s ,"OUTPUT","INPUT","NOT")) {
					z_n.err_s = z_n.equal_err_s;
					act = ERR_RETURN;
					break;
				}
				sw_data = SW_ETC;
				section_data_n = ((ii_data_l)z_n.get_n(etc_a, BEGIN));
				w_data_n = section_data_n;
				sel_s = z_n.inp_out_s;
				// OUTPUT turns Z_CANCEL_SELECT off and Z_CANCEL_WHERE on; INPUT and NOT do the
				// opposite. Every ZZZZZZ_SQL_ switch starts on.
				z_mt_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_SELECT",(!z_n.equal_b(program_s ,"OUTPUT") ? "+" : "-"));
				z_mt_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_WHERE",(!z_n.equal_b(program_s ,"OUTPUT") ? "-" : "+"));
				z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_SELECT","+");
				z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_FROM","+");
				z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_LEFT","+");
				z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_WHERE","+");
				z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_GROUP","+");
				z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_HAVING","+");
				z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_ORDER","+");
				if (2 < z_n.count(sx)) {
					table_alias_s = z_mt_n.alias_s(z_n.trim_s(sx[1]));
					table_s = z_n.trim_s(sx[2]);
					if (!set_table_b()) {
						act = ERR_RETURN;
						break;
					}
				}
				act = NEXT_LINE;
				break;
			// A REPEAT line both opens and closes a loop. Reached again with the counter below the
			// upper bound, it jumps back with the counter one higher. Example: with i_n 3 and j_n
			// 1, the body runs with ## as 1, 2 and 3. The fourth pass finds 3 not below 3, resets,
			// and reads this line's own bounds. A running REPEAT2 loop is served first.
			case "REPEAT":
				if (repeat2_cnt < repeat2_max) { // nest
					act = REPEAT2;
					break;
				}
				repeat2_cnt = repeat2_max = repeat2_start = 0;
				if (repeat_cnt < repeat_max) {
					act = REPEAT;
					break;
				}
				repeat_cnt = repeat_max = repeat_start = 0;
				if (!repeat_set_b(i_n,j_n)) {
					act = ERR_RETURN;
					break;
				}
				// If i_n is below j_n, no loop is set up and the following lines run once with the
				// counter at 0.
				if (i_n.i >= j_n.i) {
					repeat_max = i_n.i;
					repeat_cnt = j_n.i;
					repeat_start = program_cnt + 3;
				}
				act = NEXT_LINE;
				break;
			// REPEAT0 is the outermost loop. Before starting a new one it lets a running REPEAT2,
			// then REPEAT, then REPEAT0 loop continue, clearing each loop once it is finished.
			case "REPEAT0":
				if (repeat2_cnt < repeat2_max) { // nest
					act = REPEAT2;
					break;
				}
				repeat2_cnt = repeat2_max = repeat2_start = 0;
				if (repeat_cnt < repeat_max) {
					act = REPEAT;
					break;
				}
				repeat_cnt = repeat_max = repeat_start = 0;
				if (repeat0_cnt < repeat0_max) {
					act = REPEAT0;
					break;
				}
				repeat0_cnt = repeat0_max = repeat0_start = 0;
				if (!repeat_set_b(i_n,j_n)) {
					act = ERR_RETURN;
					break;
				}
				if (i_n.i >= j_n.i) {
					repeat0_max = i_n.i;
					repeat0_cnt = j_n.i;
					repeat0_start = program_cnt + 3;
				}
				act = NEXT_LINE;
				break;
			// REPEAT2 is the innermost loop and checks only itself.
			case "REPEAT2":
				if (repeat2_cnt < repeat2_max) { // nest
					act = REPEAT2;
					break;
				}
				repeat2_cnt = repeat2_max = repeat2_start = 0;
				if (!repeat_set_b(i_n,j_n)) {
					act = ERR_RETURN;
					break;
				}
				if (i_n.i >= j_n.i) {
					repeat2_max = i_n.i;
					repeat2_cnt = j_n.i;
					repeat2_start = program_cnt + 3;
				}
				act = NEXT_LINE;
				break;
			// TABLE and the join commands register alias,table[,other alias[,index]]. Joins need
			// the main alias from PROGRAM or FROM. Aliases may not start with "S" and must be
			// unique.
			case "FULL": case "FULL2": case "LEFT": case "LEFT2":
			case "RIGHT": case "RIGHT2": case "INNER2": case "INNER":
			case "COMMA":
			case "TABLE":
				if (z_n.equal_b(program_s, "")) {
					act = NEXT_LINE;
					break;
				}
				if (!z_n.equal_b(cmd_s, "TABLE")) {
					join_cmd_s = cmd_s;
					if (z_n.equal_b(table_alias_s, "")) {
						z_n.err_s = "not after(PROGRAM=...TABLE)";
						act = ERR_RETURN;
						break;
					}
				}
				sx = z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),',');
				if (2 > z_n.count(sx)) {
					z_n.err_s = "not found (,)";
					act = ERR_RETURN;
					break;
				}
				w_s_n.s = z_mt_n.alias_s(z_n.trim_s(sx[0]));
				if (z_n.starts_with_b(w_s_n.s, "S")) {
					z_n.err_s = "bad (alias name S..) (" + w_s_n.s + ") ";
					act = ERR_RETURN;
					break;
				}
				idx = 0;
				// The break only leaves this while; act is tested next to leave the switch.
				while (idx < z_n.count(keep_alias_a)) {
					if (z_n.equal_b(w_s_n.s,(string)z_n.get_n(keep_alias_a, idx))) {
						z_n.err_s = "find (same alias name) \"&" + w_s_n.s + "\"";
						act = ERR_RETURN;
						break;
					}
					idx += 1;
				}
				if (ERR_RETURN <= act) {
					break;
				}
				z_n.add_v(keep_alias_a,w_s_n.s);
				z_n.add_v(keep_table_a,z_n.trim_s(sx[1]));
				if (z_mt_n.sql_n.set_table(table_a,"&" + w_s_n.s,z_mt_n.edit_s(z_n.trim_s(sx[1])),z_n.inp_out_s,0) != 0) {
					act = ERR_RETURN;
					break;
				}
				// For a join, the other alias defaults to the first entry of join_alias_my_a;
				// otherwise it must already be in that list.
				if (!z_n.equal_b(join_cmd_s, "")) {
					idx = 0;
					while (idx < z_n.count(join_alias_my_a)) {
						if (z_n.equal_b(w_s_n.s,(string)z_n.get_n(join_alias_my_a, idx))) {
							z_n.err_s = "find (same alias name) \"&" + w_s_n.s + "\"";
							act = ERR_RETURN;
							break;
						}
						idx += 1;
					}
					if (ERR_RETURN <= act) {
						break;
					}
					z_n.add_v(join_alias_my_a,w_s_n.s);
					join_table_s = z_n.trim_s(sx[1]);
					w_s_n.s = (2 >= z_n.count(sx) ? "" : z_mt_n.alias_s(z_n.trim_s(sx[2])));
					if (z_n.equal_b(w_s_n.s, "")) {
						w_s_n.s = (string)z_n.get_n(join_alias_my_a, 0);
					}
					else {
						idx = 0;
						while (idx < z_n.count(join_alias_my_a)) {
							if (z_n.equal_b(w_s_n.s,(string)z_n.get_n(join_alias_my_a, idx))) {
								break;
							}
							idx += 1;
						}
						if (idx == z_n.count(join_alias_my_a)) {
							z_n.err_s = "not found (alias name) (&" + w_s_n.s + ") ";
							act = ERR_RETURN;
							break;
						}
					}
					z_n.add_v(join_alias_other_a,w_s_n.s);
					// The index defaults to "0", and "*" or a COMMA join skip the key lookup.
					// Otherwise the index must pass to_int and be at most 9. It is then matched as
					// written against the first of each three entries of sql_n.index_a, and the
					// third entry of every match goes to both key lists.
					w_s_n.s = (3 >= z_n.count(sx) ? "0" : z_n.trim_s(sx[3]));
					if (!z_n.equal_b(w_s_n.s, "*") && !z_n.equal_b(join_cmd_s, "COMMA")) {
						if (z_n.equal_b(w_s_n.s, "")) {
							w_s_n.s = "0";
						}
						idx = z_n.to_int(w_s_n.s,'+',0,0);
						if (!z_n.return_b) {
							z_n.err_s = "bad (index not plus) index(" + w_s_n.s + ")";
							act = ERR_RETURN;
							break;
						}
						if (9 < idx) {
							z_n.err_s = "over (index) (" + w_s_n.s + ">9)";
							act = ERR_RETURN;
							break;
						}
						idx = 0;
						while (idx < z_n.count(z_mt_n.sql_n.index_a)) {
							if (z_n.equal_b(w_s_n.s,(string)z_n.get_n(z_mt_n.sql_n.index_a, idx))) {
								z_n.add_v(join_key_my_a,z_n.get_n(z_mt_n.sql_n.index_a, (idx + 2)));
								z_n.add_v(join_key_othor_a,z_n.get_n(z_mt_n.sql_n.index_a, (idx + 2)));
							}
							idx += 3;
						}
						if (z_n.count(join_key_my_a) == 0) {
							z_n.err_s = "not found (index) (" + w_s_n.s + ")";
							act = ERR_RETURN;
							break;
						}
					}
				}
				act = NEXT_LINE;
				break;
			// MINUS=%name and PLUS=%name set a switch to "-" or "+" for later "%name-" and
			// "%name+" prefixes. The value needs the "%" and at least one more character.
			case "MINUS":
				if (!data_set_b(w_s_n, 2)) {
					act = ERR_RETURN;
					break;
				}
				z_mt_n.space_cut_v(w_s_n);
				if (z_n.length(w_s_n.s) < 2 || z_n.get_c(w_s_n.s, 0) != '%') {
					act = ERR_RETURN;
					break;
				}
				z_mt_n.set_name_data_b(z_n.sw_a,z_n.substring_s(w_s_n.s,1),"-");
				act = NEXT_LINE;
				break;
			case "PLUS":
				if (!data_set_b(w_s_n, 2)) {
					act = ERR_RETURN;
					break;
				}
				z_mt_n.space_cut_v(w_s_n);
				if (z_n.length(w_s_n.s) < 2 || z_n.get_c(w_s_n.s, 0) != '%') {
					act = ERR_RETURN;
					break;
				}
				z_mt_n.set_name_data_b(z_n.sw_a,z_n.substring_s(w_s_n.s,1),"+");
				act = NEXT_LINE;
				break;
			default:
				break;
			} // end switch
			// Error stages leave the loop. Any other new stage, such as NEXT_LINE, READ_LINE or a
			// repeat jump, restarts the loop at that stage.
			if (ERR_RETURN <= act) {
				break;
			}
			if (COMMAND != act) {
				continue;
			}
/* next control */
			if (z_n.equal_b(program_s, "")) {
				act = NEXT_LINE;
				continue;
			}
			switch (cmd_s) {
			// WORK defines a work item: a new ii_data_l is appended to work_a, becomes w_data_n,
			// and is parsed from DATA_BEGIN on. sw_data is saved here and restored at DATA_END.
			case "WORK":
				sw_data_save = sw_data;
				sw_data = SW_WORK;
				z_n.add_v(work_a,w_data_n = new ii_data_l(z_n));
				act = DATA_BEGIN;
				break;
			// CONTROL takes comma-separated flags up to a tab. Each flag must be in CONTROL_SX and
			// sets its CONTROL_IX entry to 1. The SQL flags also need menu_check_b and set sel_s
			// to DBO, OUT or LOGIN, or set sel_test_s.
			case "CONTROL":
				z_mt_n.edit_b(z_n.prog_s_n,z_n.prog_s_n.s);
				z_n.prog_word_b(w_s_n, "\t");
				sx = z_n.split_sx(z_n.upper_s(w_s_n.s),',');
				idx = 0;
				while (z_n.count(sx) > idx) {
					if (z_n.equal_b(z_n.trim_s(sx[idx]), "")) {
						idx += 1;
						continue;
					}
					if ((control_idx = z_n.index(CONTROL_SX,z_n.trim_s(sx[idx]))) == -1) {
						z_n.err_s = "bad (control) (" + z_n.trim_s(sx[idx]) + ")";
						act = ERR_RETURN;
						break;
					}
					CONTROL_IX[control_idx] = 1;
					if (z_n.equal_b(control_idx, C_SQL_DBO, C_SQL_D, C_SQL_OUT, C_SQL_O, C_SQL_LOGIN, C_SQL_TEST)) {
						if (!z_mt_n.menu_check_b("CONTROL=" + z_n.trim_s(sx[idx]))) {
							act = ERR_RETURN;
							break;
						}
						if (z_n.equal_b(control_idx, C_SQL_DBO, C_SQL_D)) {
							sel_s = "DBO";
						}
						else if (z_n.equal_b(control_idx, C_SQL_OUT, C_SQL_O)) {
							sel_s = "OUT";
						}
						else if (control_idx == C_SQL_LOGIN) {
							sel_s = "LOGIN";
						}
						else if (control_idx == C_SQL_TEST) {
							sel_test_s = "TEST";
						}
					}
					idx += 1;
				} // end while
				if (ERR_RETURN > act) {
					act = NEXT_LINE;
				}
				break;
			default:
				break;
			} // end switch
			// A stage below COMMAND restarts the loop. DATA_BEGIN and NEXT_LINE fall through to
			// the blocks below in this pass. A name matched by neither switch keeps COMMAND and
			// reaches BAD_COMMAND.
			if (COMMAND > act) {
				continue;
			}
			if (ERR_RETURN <= act) {
				break;
			}
		}
		// An empty command name, or one starting with a NUL character, is skipped; any other
		// unhandled name is an error.
		if (BAD_COMMAND >= act) {
			if (z_n.equal_b(cmd_s, "") || 0 < z_n.length(cmd_s) && z_n.get_c(cmd_s, 0) == 0) {
				act = NEXT_LINE;
				continue;
			}
			z_n.err_s = "bad (command) (" + cmd_s + ")";
			act = ERR_RETURN;
			break;
		}
		// DATA_BEGIN: an optional "{marks,alias,filler,color}" group may come before the data
		// name. Without it, sx is split from an empty string, so only an empty first field is
		// seen.
		if (DATA_BEGIN >= act) {
			z_mt_n.edit_b(z_n.prog_s_n,z_n.prog_s_n.s);
			if (!z_n.prog_left_b("{")) {
				sx = z_n.split_sx("",',');
				act = DATA_NAME;
				continue;
			}
			if (!z_n.prog_word_b(w_s_n, "}")) {
				act = ERR_RETURN;
				break;
			}
			if (!z_mt_n.edit_b(w_s_n,w_s_n.s)) {
				act = ERR_RETURN;
				break;
			}
			sx = z_n.split_sx(w_s_n.s,',');
		}
		if (DATA_NAME >= act) {
			// Marks are read one character at a time, with spaces removed and upper-cased, and
			// each group may appear once. K or * sets mark1; O, N, /, ! or # sets mark2 (O also
			// sets colour "L"); G sets mark4; a digit 1-9 sets mark5. mark3 is one of < L I E A C
			// D = > or a pair <=, >=, <>. Example: "K=3" gives mark1 K, mark3 "=", mark5 3, while
			// "KK" is BAD_MARK.
			w_s_n.s = z_n.replace_s(z_n.upper_s(z_n.trim_s(sx[0])), " ", "");
			if (!z_n.equal_b(z_n.trim_s(sx[0]), "")) {
				idx = 0;
				while (z_n.length(w_s_n.s) > idx) {
					if (z_n.equal_b(z_n.get_c(w_s_n.s, idx), 'K', '*')) {
						if (w_data_n.mark1_c == ' ') {
							w_data_n.mark1_c = z_n.get_c(w_s_n.s, idx);
						}
						else {
							act = BAD_MARK;
							break;
						}
					}
					else if (z_n.equal_b(z_n.get_c(w_s_n.s, idx), 'O', 'N', '/', '!', '#')) {
						if (w_data_n.mark2_c == ' ') {
							w_data_n.mark2_c = z_n.get_c(w_s_n.s, idx);
							if (z_n.get_c(w_s_n.s, idx) == 'O') {
								w_data_n.org_color_v("L",z_n);
							}
						}
						else {
							act = BAD_MARK;
							break;
						}
					}
					else if (z_n.get_c(w_s_n.s, idx) == '=') {
						if (z_n.equal_b(w_data_n.mark3_s, "", "<", ">")) {
							w_data_n.mark3_s += z_n.get_c(w_s_n.s, idx);
						}
						else {
							act = BAD_MARK;
							break;
						}
					}
					else if (z_n.get_c(w_s_n.s, idx) == '>') {
						if (z_n.equal_b(w_data_n.mark3_s, "", "<")) {
							w_data_n.mark3_s += z_n.get_c(w_s_n.s, idx);
						}
						else {
							act = BAD_MARK;
							break;
						}
					}
					else if (z_n.equal_b(z_n.get_c(w_s_n.s, idx), '<', 'L', 'I', 'E', 'A', 'C', 'D')) {
						if (z_n.equal_b(w_data_n.mark3_s, "")) {
							w_data_n.mark3_s += z_n.get_c(w_s_n.s, idx);
						}
						else {
							act = BAD_MARK;
							break;
						}
					}
					else if (z_n.get_c(w_s_n.s, idx) == 'G') {
						if (z_n.equal_b(w_data_n.mark4_s, "")) {
							w_data_n.mark4_s += z_n.get_c(w_s_n.s, idx);
						}
						else {
							act = BAD_MARK;
							break;
						}
					}
					else if ('1' <= z_n.get_c(w_s_n.s, idx) && '9' >= z_n.get_c(w_s_n.s, idx)) {
						if (w_data_n.mark5 == 0) {
							w_data_n.mark5 = z_n.to_int(z_n.get_c(w_s_n.s, idx));
						}
						else {
							act = BAD_MARK;
							break;
						}
					}
					else {
						act = BAD_MARK;
						break;
					}
					idx += 1;
				}
			}
			// The break above only left the scan, so BAD_MARK ends the parse here.
			if (BAD_MARK == act) {
				break;
			}
			if (1 < z_n.count(sx) && !z_n.equal_b(z_n.trim_s(sx[1]), "")) {
				w_data_n.alias_s = z_n.trim_s(sx[1]);
			}
			if (2 < z_n.count(sx) && !z_n.equal_b(z_n.trim_s(sx[2]), "")) {
				w_data_n.filler = z_n.to_int(z_n.trim_s(sx[2]), '+', 0, 1);
				if (!z_n.return_b) {
					act = BAD_FILLER;
					break;
				}
			}
			if (3 < z_n.count(sx) && !z_n.equal_b(z_n.trim_s(sx[3]), "")) {
				w_data_n.org_color_v(z_n.trim_s(sx[3]),z_n);
			}
			// The data name runs up to the next "{", or to the end of the line when there is none.
			if (!z_n.prog_word_b(w_s_n, "{") && z_n.length(z_n.prog_s_n.s) > z_n.prog_n.i) {
				w_s_n.s = z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
				z_n.prog_n.i = z_n.length(z_n.prog_s_n.s);
			}
			w_s_n.s = z_n.upper_s(w_s_n.s);
			idx = 0;
			while (idx < z_n.length(w_s_n.s)) {
				// A name may not start with a digit or contain "-" anywhere; the message gives the
				// 1-based position.
				if (idx == 0 && '0' <= z_n.get_c(w_s_n.s, idx) && '9' >= z_n.get_c(w_s_n.s, idx) || z_n.get_c(w_s_n.s, idx) == '-') {
					z_n.err_s = "bad (data name) [" + (idx + 1) + "]='" + z_n.get_c(w_s_n.s, idx) + "'";
					act = ERR_RETURN;
					break;
				}
				idx += 1;
			}
			if (ERR_RETURN == act) {
				break;
			}
			if (z_n.starts_with_b(w_s_n.s, "_") || z_n.starts_with_b(w_s_n.s, "#") || z_n.starts_with_b(w_s_n.s, "&") || z_n.starts_with_b(w_s_n.s, "@") || z_n.starts_with_b(w_s_n.s, "!") || z_n.starts_with_b(w_s_n.s, "^")) {
				z_n.err_s = "bad (data name _..,#..,&..,@..,!..,^..) (" + w_s_n.s + ") ";
				act = ERR_RETURN;
				break;
			}
			// A "$" name copies an old data item through set_old_data_data_b and adds a
			// "SET{name=$name};" step to section1_s of the BEGIN entry. It is allowed for commands
			// other than DATA, and for DATA only under PROGRAM=NOT.
			if (z_n.starts_with_b(w_s_n.s, "$")) {
				w_s_n.s = z_n.trim_s(z_n.substring_s(w_s_n.s,1));
				if (z_n.equal_b(program_s, "NOT") && z_n.equal_b(cmd_s, "DATA") || !z_n.equal_b(cmd_s, "DATA")) {
					bool old_data_b = set_old_data_data_b(w_s_n.s);
					w_data_n.data_s = set_data_data_s;
					data_type.c = set_data_type_c;
					if (!old_data_b) {
						act = BAD_NAME;
						break;
					}
					((ii_data_l)z_n.get_n(etc_a, BEGIN)).section1_s += "SET{" + w_s_n.s + "=$" + w_s_n.s + "};";
				}
				else {
					act = BAD_NAME;
					break;
				}
			}
			if (z_n.equal_b(w_s_n.s, "")) {
				z_n.err_s = "data name is null";
				act = ERR_RETURN;
				break;
			}
			if (find_name_b(w_s_n.s)) {
				z_n.err_s = "same (data name) \"" + w_s_n.s + "\"";
				act = ERR_RETURN;
				break;
			}
			w_data_n.name_s = w_s_n.s;
			data_name_message_s = z_n.dot_string_s(w_data_n.name_s);
			// The title is the name with a leading job permission prefix cut off, along with
			// part_s and an "_" right after it when present. Example, with job_permission_s "ABC":
			// in "ABC_NAME" the "_" is at index 3, not 4, so the cut is at 4 and the title is
			// "NAME".
			if (z_n.length(data_name_message_s) > 3 && z_n.starts_with_b(data_name_message_s,job_permission_s)) {
				idx = z_n.index(data_name_message_s,'_');
				if (z_n.length(data_name_message_s) > 5 && z_n.starts_with_b(data_name_message_s,job_permission_s + z_n.part_s)) {
					if (idx == 6) {
						idx = 7;
					}
					else {
						idx = 6;
					}
				}
				else if (idx == 4) {
					idx = 5;
				}
				else {
					idx = 4;
				}
				w_data_n.title_s = z_n.substring_s(data_name_message_s,idx);
			}
			else {
				w_data_n.title_s = data_name_message_s;
			}
			// A size group "{length1,length2,type1,type2}" follows the name. A field written as
			// "$..." is replaced through get_data_b before it is parsed.
			if (!z_n.prog_word_b(w_s_n, "}")) {
				act = ERR_RETURN;
				break;
			}
			if (!z_mt_n.edit_b(w_s_n,w_s_n.s)) {
				act = ERR_RETURN;
				break;
			}
			sx = z_n.split_sx(w_s_n.s,',');
			idx = 0;
			while (z_n.count(sx) > idx) {
				w_s_n.s = z_n.trim_s(sx[idx]);
				if (!z_n.equal_b(w_s_n.s, "") && z_n.get_c(w_s_n.s, 0) == '$') {
					ii_zz_l w_s_dummy_n = new ii_zz_l();
					bool data_b = get_data_b(w_s_dummy_n,data_dummy_n,w_s_n.s);
					sx[idx] = w_s_dummy_n.s;
					if (!data_b) {
						act = ERR_RETURN;
						break;
					}
				}
				idx += 1;
			} // end while
			if (ERR_RETURN == act) {
				break;
			}
			// length1 is required and must pass to_int; length2 is optional.
			w_data_n.length1 = z_n.to_int(z_n.trim_s(sx[0]),'+',0,1);
			if (!z_n.return_b) {
				act = ERR_RETURN;
				break;
			}
			if (1 < z_n.count(sx)) {
				w_data_n.length2 = z_n.to_int(z_n.trim_s(sx[1]),'+',0,1);
				if (!z_n.return_b) {
					act = ERR_RETURN;
					break;
				}
			}
			if (2 < z_n.count(sx)) {
				// An empty type1 becomes a single space. A type1 longer than one character may not
				// contain +, -, D, F, T or E.
				w_data_n.type1_s = (!z_n.equal_b(z_n.trim_s(sx[2]), "") ? z_n.trim_s(sx[2]) : " ");
				if (1 < z_n.length(w_data_n.type1_s)) {
					if (z_n.index(w_data_n.type1_s,'+') != -1) {
						act = BAD_TYPE1;
						break;
					}
					if (z_n.index(w_data_n.type1_s,'-') != -1) {
						act = BAD_TYPE1;
						break;
					}
					if (z_n.index(w_data_n.type1_s,'D') != -1) {
						act = BAD_TYPE1;
						break;
					}
					if (z_n.index(w_data_n.type1_s,'F') != -1) {
						act = BAD_TYPE1;
						break;
					}
					if (z_n.index(w_data_n.type1_s,'T') != -1) {
						act = BAD_TYPE1;
						break;
					}
					if (z_n.index(w_data_n.type1_s,'E') != -1) {
						act = BAD_TYPE1;
						break;
					}
				}
			}
			if (3 < z_n.count(sx)) {
				w_s_n.s = z_n.trim_s(sx[3]);
				if (!z_n.equal_b(w_s_n.s, "")) {
					// For type1 "+" or "-", type2 must be C, Z or E; for other types it must be I,
					// L, K, X, *, # or R.
					if (z_n.equal_b(w_data_n.type1_s, "+","-")) {
						if (z_n.equal_b(w_s_n.s, "C","Z","E")) {
							w_data_n.type2_c = z_n.get_c(w_s_n.s, 0);
						}
						else {
							act = BAD_TYPE2;
							break;
						}
					}
					else if (z_n.equal_b(w_s_n.s, "I","L","K","X","*","#","R")) {
						w_data_n.type2_c = z_n.get_c(w_s_n.s, 0);
					}
					else {
						act = BAD_TYPE2;
						break;
					}
				}
			}
			// mark5 adds to length1, and length0 is the display width derived from it. A width of
			// 0 skips the width rules and goes straight to the sections.
			w_data_n.length1 += w_data_n.mark5;
			w_data_n.length0 = w_data_n.length1;
			if (w_data_n.length0 == 0) {
				act = DATA_SECTION;
				continue;
			}
			// The display width is capped at 80 unless mark2 is 'N'.
			if (w_data_n.mark2_c != 'N' && 80 < w_data_n.length1) {
				w_data_n.length0 = 80;
			}
			// Numeric widths add one for a "-" sign and one for a decimal point. Unless type2 is C
			// or E, they add (integer digits - 1) / 3 separators, and one more when every digit is
			// a decimal. Example: type1 "-", length1 7, length2 2 gives 7 + 1 + 1 + (7-1-2)/3 =
			// 10.
			switch (z_n.get_c(w_data_n.type1_s, 0)) {
			case '-':
			case '+':
				if (z_n.get_c(w_data_n.type1_s, 0) == '-') {
					w_data_n.length0 += 1;
				}
				if (0 < w_data_n.length2) {
					w_data_n.length0 += 1;
				}
				if (!z_n.equal_b(w_data_n.type2_c, 'C', 'E')) {
					w_data_n.length0 += (w_data_n.length1 - 1 - w_data_n.length2) / 3;
				}
				if (w_data_n.length1 == w_data_n.length2) {
					w_data_n.length0 += 1;
				}
				break;
			// Type D widens a width of 8 or 9 to 10.
			case 'D':
				if (7 < w_data_n.length0 && 10 > w_data_n.length0) {
					w_data_n.length0 = 10;
				}
				break;
			// Types E and T widen 8-9 to 10, 12-13 to 16, 14-16 to 19 and 17-22 to 23; other
			// widths are kept.
			case 'E': case 'T':
				if (7 < w_data_n.length0 && 10 > w_data_n.length0) {
					w_data_n.length0 = 10;
				}
				if (11 < w_data_n.length0 && 14 > w_data_n.length0) {
					w_data_n.length0 = 16;
				}
				else if (13 < w_data_n.length0 && 17 > w_data_n.length0) {
					w_data_n.length0 = 19;
				}
				else if (16 < w_data_n.length0 && 23 > w_data_n.length0) {
					w_data_n.length0 = 23;
				}
				break;
			default:
				break;
			} // end switch
		}
		// DATA_SECTION reads up to six optional single-brace groups in fixed order: check, check2,
		// message, dictionary_check, dictionary_table and dictionary_left. A "{{" at any of these
		// points starts the section at once, and the remaining groups are skipped.
		if (DATA_SECTION >= act) {
			if (z_n.prog_left_b("{")) {
				// The position after the first "{" is kept, so a failed test for a second "{" can
				// be undone before the group is read up to "}".
				section_start = z_n.prog_n.i;
				if (z_n.prog_left_b("{")) {
					act = SECTION_BEGIN;
					continue;
				}
				z_n.prog_n.i = section_start;
				if (!z_n.prog_word_b(w_s_n, "}")) {
					act = ERR_RETURN;
					break;
				}
				w_data_n.check_s = w_s_n.s;
			}
/* CHECK AND ... */
			if (z_n.prog_left_b("{")) {
				section_start = z_n.prog_n.i;
				if (z_n.prog_left_b("{")) {
					act = SECTION_BEGIN;
					continue;
				}
				z_n.prog_n.i = section_start;
				if (!z_n.prog_word_b(w_s_n, "}")) {
					act = ERR_RETURN;
					break;
				}
				w_data_n.check2_s = w_s_n.s;
			}
/* MESSAGE */
			if (z_n.prog_left_b("{")) {
				section_start = z_n.prog_n.i;
				if (z_n.prog_left_b("{")) {
					act = SECTION_BEGIN;
					continue;
				}
				z_n.prog_n.i = section_start;
				if (!z_n.prog_word_b(w_s_n, "}")) {
					act = ERR_RETURN;
					break;
				}
				w_data_n.message_s = w_s_n.s;
			}
/* DICTIONARY_CHECK */
			if (z_n.prog_left_b("{")) {
				section_start = z_n.prog_n.i;
				if (z_n.prog_left_b("{")) {
					act = SECTION_BEGIN;
					continue;
				}
				z_n.prog_n.i = section_start;
				if (!z_n.prog_word_b(w_s_n, "}")) {
					act = ERR_RETURN;
					break;
				}
				w_data_n.dictionary_check_s = w_s_n.s;
			}
/* DICTIONARY_TABLE */
			if (z_n.prog_left_b("{")) {
				section_start = z_n.prog_n.i;
				if (z_n.prog_left_b("{")) {
					act = SECTION_BEGIN;
					continue;
				}
				z_n.prog_n.i = section_start;
				if (!z_n.prog_word_b(w_s_n, "}")) {
					act = ERR_RETURN;
					break;
				}
				w_data_n.dictionary_table_s = w_s_n.s;
			}
/* DICTIONARY_LEFT */
			if (z_n.prog_left_b("{")) {
				section_start = z_n.prog_n.i;
				if (z_n.prog_left_b("{")) {
					act = SECTION_BEGIN;
					continue;
				}
				z_n.prog_n.i = section_start;
				if (!z_n.prog_word_b(w_s_n, "}")) {
					act = ERR_RETURN;
					break;
				}
				w_data_n.dictionary_left_s = w_s_n.s;
			}
			// After the groups, "{{" opens the section; otherwise the position is restored and the
			// rest of the line goes to DATA_END.
			section_start = z_n.prog_n.i;
/* SQL or EXP */
			if (z_n.prog_left_b("{") && z_n.prog_left_b("{")) {
				act = SECTION_BEGIN;
			}
			else {
				z_n.prog_n.i = section_start;
				act = DATA_END;
			}
			continue;
		}
		// SECTION_BEGIN: the section text starts right after "{{".
		if (SECTION_BEGIN >= act) {
			section_start = z_n.prog_n.i;
		}
		// SECTION_NEXT reads up to each "}" until one is directly followed by another "}", so
		// single braces inside the section are kept. The trimmed text between "{{" and "}}"
		// becomes section1_s, with the first brace of the closing pair left out. The whole section
		// must be on this line.
		if (SECTION_NEXT >= act) {
			if (!z_n.prog_word_b(w_s_n, "}")) {
				act = ERR_RETURN;
				break;
			}
			section_end = z_n.prog_n.i;
			if (!z_n.prog_left_b("}")) {
				act = SECTION_NEXT;
				continue;
			}
			w_data_n.section1_s = z_n.trim_s(z_n.substring_s(z_n.prog_s_n.s,section_start,section_end - section_start - 1));
		}

		// DATA_END: any text left on the line replaces the title.
		if (DATA_END >= act) {
			if (z_n.length(z_n.prog_s_n.s) > z_n.prog_n.i) {
				w_data_n.title_s = z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
			}
			// A "Z_" name without mark1 defaults to '*', and to mark2 'O' when mark2 is blank too.
			if (w_data_n.mark1_c == ' ' && z_n.starts_with_b(data_name_message_s,"Z_")) {
				w_data_n.mark1_c = '*';
				if (w_data_n.mark2_c == ' ') {
					w_data_n.mark2_c = 'O';
				}
			}
			// Key items (K) outside WORK are added to program_name_key_s, and plain DATA items to
			// program_name_data_s. Each separator starts empty and becomes "," after the first
			// entry. For DATA keys, data_key_cnt takes the last index of data_a.
			if (w_data_n.mark1_c == 'K' && !z_n.equal_b(cmd_s, "WORK")) {
				if (z_n.equal_b(cmd_s, "DATA")) {
					data_key_cnt = z_n.count(data_a) - 1;
				}
				program_name_key_s += program_name_key_sep_s + data_name_message_s;
				program_name_key_sep_s = ",";
			}
			else if (w_data_n.mark1_c == ' ' && z_n.equal_b(cmd_s, "DATA")) {
				program_name_data_s += program_name_data_sep_s + data_name_message_s;
				program_name_data_sep_s = ",";
				// A plain DATA item also resets a CONTROL_IX[C_3] value of 2 to 0.
				if (CONTROL_IX[C_3] == 2) {
					CONTROL_IX[C_3] = 0;
				}
			}
			if (z_n.equal_b(cmd_s, "DATA")) {
				data_all_s += (!z_n.equal_b(data_all_s, "") ? "," : "") + w_data_n.name_s;
				data_all_sql_s += (!z_n.equal_b(data_all_sql_s, "") ? "," : "") + z_mt_n.set_alias_column_name_s(w_data_n.name_s);
			}
			// For mark2 blank, '/', '!' or '#', the last index of data_a or set_a is stored in
			// data_input_end_cnt or set_input_end_cnt.
			if (z_n.equal_b(w_data_n.mark2_c, ' ', '/', '!', '#')) {
				if (z_n.equal_b(cmd_s, "DATA")) {
					data_input_end_cnt = z_n.count(data_a) - 1;
				}
				else if (z_n.equal_b(cmd_s, "SET")) {
					set_input_end_cnt = z_n.count(set_a) - 1;
				}
			}
			int control_message = 0;
			ii_zz_l alias1_n = new ii_zz_l();
			ii_zz_l alias2_n = new ii_zz_l();
			ii_zz_l alias3_n = new ii_zz_l();
			ii_zz_l alias4_n = new ii_zz_l();
			// alias_s fills four helper values from w_data_n and returns the alias text used
			// below; their i fields choose which sections are cleared.
			z_n.x_s = z_mt_n.alias_s(alias1_n,alias2_n,alias3_n,alias4_n,w_data_n);
			ii_zz_l dictionary_table_n = new ii_zz_l();
			ii_zz_l table_n = new ii_zz_l();
			ii_zz_l data_table_n = new ii_zz_l();
			ii_zz_l data_table_dummy_n = new ii_zz_l();
			// For dictionary items (SECTION1, SECTION2, SELECT..., LISTBOX...), the sections are
			// cleared when the dictionary table equals the main table and CONTROL_IX[C_SAME] is 0,
			// or when alias4_n.i is 0. Otherwise the table of the item's alias must equal the
			// dictionary table.
			if (z_n.equal_b(w_data_n.dictionary_check_s, "SECTION1","SECTION2") || z_n.starts_with_b(w_data_n.dictionary_check_s, "SELECT") || z_n.starts_with_b(w_data_n.dictionary_check_s, "LISTBOX")) {
				z_mt_n.edit_b(dictionary_table_n,w_data_n.dictionary_table_s);
				z_mt_n.edit_b(table_n,table_s);
				if (z_n.equal_b(dictionary_table_n.s, table_n.s) && CONTROL_IX[C_SAME] == 0 || alias4_n.i == 0) {
					control_message = 9;
					w_data_n.section1_s = "";
				}
				else if (get_data_b(data_table_n,data_table_dummy_n,"&" + z_n.x_s + ".TABLE")) {
					z_mt_n.edit_b(table_n,data_table_n.s);
					if (!z_n.equal_b(dictionary_table_n.s, table_n.s)) {
						z_n.err_s = "not equal (table name) (&" + z_n.x_s + ")!='" + z_n.dot_string_s(dictionary_table_n.s) + "'";
						act = ERR_RETURN;
						break;
					}
					if (alias3_n.i != 0 || alias1_n.i != 0 || z_n.equal_b(w_data_n.mark2_c, 'O', 'N')) {
						if (z_n.starts_with_b(w_data_n.dictionary_check_s, "SELECT") || z_n.starts_with_b(w_data_n.dictionary_check_s, "LISTBOX") || z_n.equal_b(w_data_n.mark2_c, 'O', 'N')) {
							w_data_n.section1_s = "";
						}
						else if (z_n.equal_b(w_data_n.dictionary_check_s, "SECTION2") && z_n.starts_with_b(w_data_n.section1_s, "SQL_SET{")) {
							if (7 < (brace_pos = z_n.index(w_data_n.section1_s,'}'))) {
								w_data_n.section1_s = z_n.substring_s(w_data_n.section1_s,0,8) + z_n.substring_s(w_data_n.section1_s,brace_pos);
							}
						}
					}
				}
			}
			else {
				// Other items drop a check2 that starts with "SELECT ", and all check and section
				// text when alias2_n.i is nonzero.
				if (z_n.starts_with_b(z_n.trim_s(z_n.upper_s(w_data_n.check2_s)),"SELECT ")) {
					w_data_n.check2_s = "";
				}
				if (alias2_n.i != 0) {
					w_data_n.section1_s = w_data_n.check_s = w_data_n.check2_s = "";
				}
			}
			if (control_message == 9) {
				w_data_n.section1_s = w_data_n.check2_s = w_data_n.check_s = "";
			}
			// This restores the sw_data saved by WORK.
			if (z_n.equal_b(cmd_s, "WORK")) {
				sw_data = sw_data_save;
			}
		}
		// NEXT_LINE moves the cursor to the next three-slot line.
		if (NEXT_LINE >= act) {
			program_cnt += 3;
		}
		if (COPY_END >= act) {
			// When the innermost copy has reached its end, the cursor returns to the saved slot
			// and the entry is popped. act stays COPY_END, so copies ending at the same slot are
			// all closed before the next read.
			if (z_n.count(copy_end_a) > 0 && (int)z_n.get_n(copy_end_a, z_n.count(copy_end_a) - 1) <= program_cnt) {
				program_cnt = (int)z_n.get_n(copy_save_a, z_n.count(copy_save_a) - 1);
				z_n.remove_v(copy_end_a, z_n.count(copy_end_a) - 1);
				z_n.remove_v(copy_save_a, z_n.count(copy_save_a) - 1);
				act = COPY_END;
			}
			else {
				act = READ_LINE;
			}
		}
		else if (REPEAT >= act) {
			repeat_cnt += 1;
			program_cnt = repeat_start;
			act = READ_LINE;
		}
		else if (REPEAT0 >= act) {
			repeat0_cnt += 1;
			program_cnt = repeat0_start;
			act = READ_LINE;
		}
		else if (REPEAT2 >= act) {
			repeat2_cnt += 1;
			program_cnt = repeat2_start;
			act = READ_LINE;
		}
		else if (PROGRAM_END >= act) {
			// At the end of the text, loops still running continue innermost first, so a loop with
			// no closing line repeats to the end. Only when none is left does the parse succeed.
			if (repeat2_cnt < repeat2_max) { // nest
				act = REPEAT2;
			}
			else if (repeat_cnt < repeat_max) {
				act = REPEAT;
			}
			else if (repeat0_cnt < repeat0_max) {
				act = REPEAT0;
			}
			else {
				return true;
			}
		}
		}
}
// The BAD_ stages only choose the message; all of them then take the common error path.
if (BAD_NAME == act) {
	z_n.err_s = "bad name \"" + w_s_n.s + "\"";
}
else if (BAD_TYPE1 == act) {
	z_n.err_s = "bad type1 \"" + z_n.trim_s(sx[2]) + "\"";
}
else if (BAD_TYPE2 == act) {
	z_n.err_s = "bad type2 \"" + z_n.trim_s(sx[3]) + "\"";
}
else if (BAD_MARK == act) {
	z_n.err_s = "bad mark \"" + z_n.get_c(sx[0], idx) + "\"";
}
else if (BAD_FILLER == act) {
	z_n.err_s = "not numeric or < 1 filler \"" + z_n.trim_s(sx[2]) + "\"";
}
// err2_s shows where the parse stopped: the program_name_a entry chosen by comment_before_s (0
// becomes 9, out of range gives ""), the sequence number padded to six characters with '0', and
// the line text. Example: seq "12" appears as "[000012]".
if (ERR_RETURN <= act) {
	if (z_n.equal_b(comment_before_s, "")) {
		z_n.err2_s = "";
	}
	else {
		idx = z_n.to_int(comment_before_s);
		if (idx == 0) {
			idx = 9;
		}
		z_n.err2_s = (z_n.count(z_n.program_name_a) <= idx ? "" : (string)z_n.get_n(z_n.program_name_a, idx)) + " [" + z_n.pad_start_s(seq_s, 6, '0') + "] " + z_n.prog_s_n.s;
	}
	z_n.err3_s = "";
	z_mt_n.sw_err = z_n.SW_ABORT;
	return false;
}
return false;
}

}
