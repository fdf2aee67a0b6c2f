/*
 * Turns a job script, stored in z_n.program_a as triples of file number, sequence and text, into
 * the class's sections, data fields, SQL pieces and screen layout, then draws the first screen.
 * fetch_b runs as one loop over numbered states; each state's block also runs for every lower
 * state, so a step either falls through to the next block or sets a state and restarts the loop.
 * Each line passes through placeholder substitution, then condition prefixes, then a command or
 * field-definition parser; program_cnt then moves on three entries. COPY and the REPEAT loops move
 * program_cnt backward, or into appended text, using saved positions. Results go into fields
 * shared with the rest of the partial class (data_a, set_a, form_a, the join lists, CONTROL_IX),
 * which the layout code at st_end reads once the script is used up.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Oracle.DataAccess.Client;
using Npgsql;
using FirebirdSql.Data.FirebirdClient;
using System.Management;
using IBM.Data.DB2;

public partial class ii_program_l {

  /// <summary>
  /// Returns true in four cases: the screen is laid out, a time job has been read, program_no is
  /// still below the program list size, or the password step has taken over. Returns false after a
  /// parse error or when form_data_b fails. The drawing and input code reads the lists and
  /// positions this method fills.
  /// </summary>
  public bool fetch_b() {
   // State numbers are ordered, and each block below is guarded by state <= st_x, so it runs for
   // its own state and every lower one. Falling through runs the following blocks in order, while
   // continue restarts at the top with the chosen state's block first. Every error state is at or
   // above st_error, so one comparison catches them all.
   int
    st_fetch = 1, st_line = 2, st_if = 3, st_true = 4, st_false = 5,
    st_command = 6, st_bad_command = 7, st_data = 8, st_mark = 9,
    st_brace = 10, st_section = 11, st_section_next = 12, st_data_end = 13,
    st_next = 14, st_copy_end = 15, st_repeat = 16, st_repeat0 = 17,
    st_repeat2 = 18, st_end = 19, st_begin2 = 20, st_error = 21,
    st_bad_name = 22, st_bad_type1 = 23, st_bad_type2 = 24,
    st_bad_mark = 25, st_bad_filler = 26;
   // Dotted form of the current data name, kept from the name step through st_data_end for titles
   // and the key and data name lists.
   string 
    dot_name_s = "";
                      // Scratch holders: data_dummy_n receives the type get_data_b gives for a $
                      // item in the length group, and data_type_n the type of a $-referenced old
                      // value.
                      ii_zz_l data_dummy_n = new ii_zz_l(), 
                              data_type_n = new ii_zz_l();
   // OR state of the current line: 0 none, 1 a false prefix was followed by '|', 2 a true prefix
   // was followed by '|'. For "A|B X=1": a false A sets 1, so B alone decides. A true A sets 2, so
   // a false B is ignored and X=1 still runs.
   int 
     or_cnt = 0;
   // The two signs that close a %name condition prefix.
   char[] 
     sign_cx = new char[2] {'+', '-'} ;
   // File number and sequence of the line being read; both are used to build err2_s on failure.
   string file_no_s = "", work_s= "";
   int ix= 0, ix2 = 0, section_end, brace_ix, section_start;
   string key_mark_s, input_mark_s, label_s;
   int data_no, set_no, from_ix, to_ix, label_length, set_column= 1,
    set_line= 4, sw_check= 0, sw_check2= 0, sw_title= 0, sw_message= 0, 
    state;
   bool found_b;
   ii_zz_l edit_n;
                        int name_sw, char_ix, clear_sw;
                        ii_zz_l alias1_n, alias2_n, alias3_n, alias4_n;
    ii_zz_l table_name_n, table_data_n, table_type_n, title_n;
   bool first_b;
   int indent, form_column, field_length;
   string form_line_s;
                                ii_data_l text_n;
   int cut_length;
   // Resets the counters and flags the parse fills; they are class fields, so values from an
   // earlier call would otherwise remain.
   z_n.prog_save_s= ""; sw_data= SW_NON; sw_comment= 0; sw_comment2= 0; column= 0;
   line= begin_line; name_start= 0; name2_start= 0;
   repeat_start= 0; repeat_max= 0; repeat_cnt= 0;
   repeat2_start= 0; repeat2_max= 0; repeat2_cnt= 0;
   repeat0_start= 0; repeat0_max= 0; repeat0_cnt= 0;
   program_cnt= 0;
   // Minus one marks an index that no field has set yet; later steps test for it.
   set_input_start= 0; keyboard_start_cnt= keyboard_cnt= -1;
   now_cnt= 0; sw_program_next= 0;
   data_input_end_cnt= data_key_cnt= set_input_end_cnt
    = -1;
   set_input_start= 0; click_set_top= click_set_bottom=
    click_data_top= click_data_bottom= -1;
   sw_x_scroll= 0; line_start= 4; line_occurs= 0; line_offset= 1;
   column_max= column_occurs= 0; form_column_offset= column_offset= 0;
   scroll_cnt_start= 0;
   // Scroll tops start at the largest value, so no scroll region applies until the layout sets
   // one.
   scroll_x_line_top= scroll_y_line_top= z_n.max_value();
   record_max= sw_y_scroll= 0; record_cnt= record_start_cnt= 1;
   sw_set_input_b= sw_set_key_input_b= false;
   page_now= page_max= 0; line_now= 1;
   form_y_max= line_max= z_n.Y_MAX;
   column_max= form_x_max= form_right_max= scroll_cnt_max= z_n.X_MAX;
   program_s= ""; w_data_dummy_s_n.s= ""; wmi_s= code39_s= digit11_s= jan_s= full_size_s= page_s= "";
   z_n.sw_program= -1;
   section_end= 0; brace_ix= 0; section_start= 0; key_mark_s= input_mark_s= label_s= "";
        data_no = 0;
   from_ix= 0; to_ix= 0; set_column= 1; set_line= 4; sw_check= 0; sw_check2= 0; sw_title= 0; sw_message= 0;
   sw_resize_b= false;
   sw_form= 0; sw_caret_keep= 0; form_occurs_start= -1; data_start= 1;
   set_start= 0;
   // Menu and time-job scripts start with program_no 1 and kind NOT, so their commands take effect
   // without a PROGRAM= line. Other scripts keep program_s empty, which makes most commands be
   // skipped until the matching PROGRAM= line sets a kind.
   if(z_n.equal_b(z_mt_n.program_c, 'M', 'T')) {
    program_no= 1; program_s= "NOT";
   }
   else {
    program_no= 0;
   }
   // A time job reads under the menu permission, and its '=' continuation lines go to the BEGIN
   // section from the first line on.
   if('T' == z_mt_n.program_c) {
    job_permission_default_s= job_permission_s= sql_permission_s= z_n.menu_permission_s;
    sw_data= SW_ETC;
    section_data_n= w_data_n= (ii_data_l)z_n.get_n(etc_a, BEGIN);
    program_s= "NOT";
   }
   // State 0 lies below st_fetch, so the first pass reads the first script line.
   state= 0;
   while(true) {
    if(state <= st_fetch) {
     or_cnt= 0;
     // The script is finished when no COPY is active and program_cnt has passed program_a_max.
     // Text that COPY appends from the database lies beyond program_a_max, so it is read only
     // during a COPY jump.
     if(z_n.count(copy_end_a) == 0
      && program_cnt >= z_n.program_a_max) {
      // A join still waiting for its JOIN_KEY or JOIN_ON lines is completed before the end.
      if(!z_n.equal_b(join_cmd_s, "")) {
        join_after_v();
      }
      z_n.prog_s_n.s= seq_s= "";
      file_no_s= "";
      state= st_end;
      continue;
     }
     // Past the list while a COPY is active: go through st_next so the copy stack can return to
     // the saved position.
     if(program_cnt >= z_n.count(z_n.program_a)) {
      state= st_next;
      continue;
     }
     // Each script line is three entries: file number, sequence and text.
     file_no_s= (string)z_n.get_n(z_n.program_a, program_cnt);
     seq_s= z_n.trim_s((string)z_n.get_n(z_n.program_a, program_cnt + 1));
     z_n.prog_s_n.s= z_n.trim_s((string)z_n.get_n(z_n.program_a,
      program_cnt + 2));
     // $$, $- and $+ become the active REPEAT0 count (or, without one, the REPEAT2 count), that
     // count minus one, and that count plus one. With repeat2_cnt 3 and no REPEAT0, "A$$ B$-"
     // becomes "A3 B2". Nothing is replaced when both counts are 0.
     if(0 != repeat0_cnt) {
      z_n.prog_s_n.s= z_n.replace_s(z_n.replace_s(z_n.replace_s(
       z_n.prog_s_n.s, "$$", ""+ repeat0_cnt), "$-", ""+ (repeat0_cnt
         - 1)), "$+", ""+ (repeat0_cnt + 1));
     }
     else if(0 != repeat2_cnt) {
      z_n.prog_s_n.s= z_n.replace_s(z_n.replace_s(z_n.replace_s(
       z_n.prog_s_n.s, "$$", ""+ repeat2_cnt), "$-", ""+ (repeat2_cnt
         - 1)), "$+", ""+ (repeat2_cnt + 1));
     }
     // ##, #- and #+ take the REPEAT count in the same way, separately from the $ forms, so an
     // inner and an outer loop can both number one line.
     if(0 != repeat_cnt) {
      z_n.prog_s_n.s= z_n.replace_s(z_n.replace_s(z_n.replace_s(
       z_n.prog_s_n.s, "##", ""+ repeat_cnt), "#-", ""+ (repeat_cnt
         - 1)), "#+", ""+ (repeat_cnt + 1));
     }
     // ~~ becomes the menu permission, ~+ that permission followed by part_s, and ~- part_s alone.
     z_n.prog_s_n.s= z_n.replace_s(z_n.prog_s_n.s, "~~",
      z_n.menu_permission_s);
     z_n.prog_s_n.s= z_n.replace_s(z_n.prog_s_n.s, "~+",
      z_n.menu_permission_s + z_n.part_s);
     z_n.prog_s_n.s= z_n.replace_s(z_n.prog_s_n.s, "~-",
       z_n.part_s);
     // Parsing of each line starts at its first character.
     z_n.prog_n.i= 0;
    }
    // Runs for every new line, and again after each condition prefix is consumed, so a line can
    // carry several prefixes before its command.
    if(state <= st_line) {
     // A line starting with * is a comment and is skipped.
     if(z_n.prog_left_b("*")) {
      state= st_next;
      continue;
     }
     // The comment markers are tested before the in-comment check below, so an end marker is still
     // seen inside a comment block. COMMENT_END closes both kinds of block; COMMENT2_END closes
     // only the second.
     if(z_n.prog_left_b("COMMENT_BEGIN")) {
      sw_comment= 1;
      state= st_next;
      continue;
     }
     else if(z_n.prog_left_b("COMMENT2_BEGIN")) {
      sw_comment2= 1;
      state= st_next;
      continue;
     }
     else if(z_n.prog_left_b("COMMENT_END")) {
      sw_comment= 0;
      sw_comment2= 0;
      state= st_next;
      continue;
     }
     else if(z_n.prog_left_b("COMMENT2_END")) {
      sw_comment2= 0;
      state= st_next;
      continue;
     }
     // Inside a comment block only condition prefixes are parsed. A line whose prefixes hold comes
     // back here and can reach a COMMENT_END marker; any other line is dropped by the last branch
     // of the condition step.
     if(1 == sw_comment || 1 == sw_comment2) {
      state= st_if;
      continue;
     }
     // A line starting with = continues the current section: its text after the = is added as a
     // new line of section2_s. Without a program kind such lines are ignored.
     if(z_n.prog_left_b("=")) {
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       continue;
      }
      // No DATA=, SET=, SQL= or section keyword has chosen a section yet, so there is nowhere to
      // add the text.
      if(SW_NON == sw_data) {
       z_n.err_s= "not after (DATA=,SET=,SQL=,START,"
        + "STOP_BEFORE,STOP_AFTER,BEGIN_END,END)";
       state= st_error;
       break;
      }
      section_data_n.section2_s += z_n.substring_s(
       z_n.prog_s_n.s, z_n.prog_n.i) + z_n.new_line_s();
      // BEGIN_END text is kept twice: in the BEGIN section, which is the current one, and in the
      // END section.
      if(SW_BEGIN_END == sw_data) {
       ((ii_data_l)z_n.get_n(etc_a, END)).section2_s
        += z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i)
        + z_n.new_line_s();
      }
      state= st_next;
      continue;
     }
    }
    // Condition prefixes. Each prefix proves true (st_true) or false (st_false). When none is
    // present, the line goes on to the command parser.
    if(state <= st_if) {
     // %name followed by + or - tests a switch in sw_a. A stored "-" counts as off; any other
     // stored value, or a missing name, counts as on. For "%DBG- X=1", DBG set to "-" makes the
     // prefix true, and DBG unset makes it false.
     if(z_n.prog_left_b("%")) {
      ix= z_n.index_any(z_n.prog_s_n.s, sign_cx, z_n.prog_n.i);
      // It is an error when no sign follows the % or the sign sits right at the cursor, leaving
      // the name empty.
      if(z_n.equal_b(ix, -1, z_n.prog_n.i)) {
       state= st_error;
       break; 
      }
      work_s= z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i, ix
       - z_n.prog_n.i);
      if(z_mt_n.get_name_b(z_n.sw_a, work_s)) {
       work_s= z_mt_n.get_name_data_n.data_s;
       if(!z_n.equal_b(work_s, "-")) {
        work_s= "+";
       }
      }
      else {
       work_s= "+";
      }
      // The cursor moves past the sign so the next step sees the rest of the line.
      z_n.prog_n.i= ix + 1;
      if(z_n.get_c(z_n.prog_s_n.s, ix) == z_n.get_c(work_s, 0)) {
       state= st_true;
      }
      else {
       state= st_false;
      }
     }
     else {
      // Leading digits are matched against the REPEAT count, written with the same number of
      // digits. The code treats a sw_check_b result of 2 as true and 1 as false; any other result
      // leaves the line undecided, and the next kind of prefix is tried.
      ix= z_n.prog_n.i;
      while(z_n.length(z_n.prog_s_n.s) > ix
       && '0' <= z_n.get_c(z_n.prog_s_n.s, ix)
       && z_n.get_c(z_n.prog_s_n.s, ix) <= '9') ix++;
      if(ix != z_n.prog_n.i) {
       if(2 == (ix= sw_check_b(ix - z_n.prog_n.i,
        ""+ z_n.to_string_s(repeat_cnt, ix - z_n.prog_n.i), ""))) {
        state= st_true;
        continue;
       }
       if(1 == ix) {
        state= st_false;
        continue;
       }
      }
      // $ followed by digits is the same test against the REPEAT0 count, or against the REPEAT2
      // count when no REPEAT0 loop runs.
      if(z_n.prog_left_b("$")) {
       ix= z_n.prog_n.i;
       while(z_n.length(z_n.prog_s_n.s) > ix
        && '0' <= z_n.get_c(z_n.prog_s_n.s, ix)
        && z_n.get_c(z_n.prog_s_n.s, ix) <= '9') ix++;
       if(ix != z_n.prog_n.i) {
        if(0 != repeat0_cnt) {
         if(2 == (ix= sw_check_b(ix - z_n.prog_n.i,
          ""+ z_n.to_string_s(repeat0_cnt, ix - z_n.prog_n.i), ""))) {
          state= st_true;
          continue;
         }
        }
        else if(2 == (ix= sw_check_b(ix - z_n.prog_n.i,
         ""+ z_n.to_string_s(repeat2_cnt, ix - z_n.prog_n.i), ""))) {
         state= st_true;
         continue;
        }
        if(1 == ix) {
         state= st_false;
         continue;
        }
       }
      }
      // The remaining prefix kinds are tried in a fixed order: 1 to 6, then 10 and 11. They are
      // checked against the OS and database codes, the language, the program kind, the test flag
      // and the menu kind. The first kind that returns 2 or 1 decides.
      if(2 == (ix= sw_check_b(1, ""+ z_n.os_c, ""+ z_n.db_c))) {
       state= st_true;
      }
      else if(1 == ix) {
       state= st_false;
      }
      else if(2 == (ix= sw_check_b(2, z_n.lang_s, ""))) {
       state= st_true;
      }
      else if(1 == ix) {
       state= st_false;
      }
      else if(2 == (ix= sw_check_b(3, program_s, ""))) {
       state= st_true;
      }
      else if(1 == ix) {
       state= st_false;
      }
      else if(2 == (ix= sw_check_b(4, z_n.test_s, ""))) {
       state= st_true;
      }
      else if(1 == ix) {
       state= st_false;
      }
      else if(2 == (ix= sw_check_b(5, program_s, ""))) {
       state= st_true;
      }
      else if(1 == ix) {
       state= st_false;
      }
      else if(2 == (ix= sw_check_b(6, program_s, ""))) {
       state= st_true;
      }
      else if(1 == ix) {
       state= st_false;
      }
      else if(2 == (ix= sw_check_b(10, "MENU_"
        + z_n.menu_kind_s, ""))) {
       state= st_true;
      }
      else if(1 == ix) {
       state= st_false;
      }
      else if(2 == (ix= sw_check_b(11, "MENU_"
        + z_n.menu_kind_s, ""))) {
       state= st_true;
      }
      else if(1 == ix) {
       state= st_false;
      }
      else if(1 == sw_comment || 1 == sw_comment2 || 1 == or_cnt) {
       state= st_next;
       continue;
      }
      else state= st_command;
     }
    }
    
    // A true prefix. A following '|' sets or_cnt to 2, so the remaining alternatives cannot make
    // the line false. Spaces are skipped and the rest of the line is parsed again from st_line.
    if(state <= st_true) {
     if(z_n.prog_left_b("|")) { or_cnt= 2; } else { or_cnt= 0; }
     for(; z_n.prog_n.i < z_n.length(z_n.prog_s_n.s); z_n.prog_n.i++) {
      if(z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i) != ' ') {
       break;
      }
     }
     state= st_line;
     continue;
    }
    // A false prefix. With a following '|' the next alternative decides, and or_cnt becomes 1
    // unless an earlier alternative was already true.
    if(state <= st_false) {
     if(z_n.prog_left_b("|")) {
      if(0 == or_cnt) {
       or_cnt= 1;
      }
      for(; z_n.prog_n.i < z_n.length(z_n.prog_s_n.s); z_n.prog_n.i++) {
       if(z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i) != ' ') {
        break;
       }
      }
      state= st_line;
      continue;
     }
     else if(2 == or_cnt) {
      or_cnt= 0;
      state= st_line;
      continue;
     }
     else state= st_next;
     continue;
    }
    if(state <= st_command) {
     // Section keywords are read only in a MENU main program once a kind is set. Each keyword
     // selects the section that later = lines extend.
     if(z_n.equal_b(z_n.main_program_s, "MENU")
      && !z_n.equal_b(program_s, "")) {
      if(z_n.prog_left_b("START")) {
       sw_data= SW_START;
       section_data_n= w_data_n= (ii_data_l)z_n.get_n(
        data_a, START);
       state= st_next;
       continue;
      }
      else if(z_n.prog_left_b("STOP_BEFORE")) {
       sw_data= SW_ETC;
       section_data_n= w_data_n= (ii_data_l)z_n.get_n(
        etc_a, STOP_BEFORE);
       state= st_next;
       continue;
      }
      else if(z_n.prog_left_b("STOP_AFTER")
       || z_n.prog_left_b("STOP")) {
       sw_data= SW_ETC;
       section_data_n= w_data_n= (ii_data_l)z_n.get_n(
        etc_a, STOP_AFTER);
       state= st_next;
       continue;
      }
      else if(z_n.prog_left_b("BEGIN_END")) {
       sw_data= SW_BEGIN_END;
       section_data_n= w_data_n= (ii_data_l)z_n.get_n(
        etc_a, BEGIN);
       state= st_next;
       continue;
      }
      else if(z_n.prog_left_b("BEGIN")) {
       sw_data= SW_ETC;
       section_data_n= w_data_n= (ii_data_l)z_n.get_n(
        etc_a, BEGIN);
       state= st_next;
       continue;
      }
      else if(z_n.prog_left_b("END")) {
       sw_data= SW_ETC;
       section_data_n= w_data_n= (ii_data_l)z_n.get_n(
        etc_a, END);
       state= st_next;
       continue;
      }
      else if(z_n.prog_left_b("COLOR")) {
       sw_data= SW_ETC;
       section_data_n= w_data_n= (ii_data_l)z_n.get_n(
        etc_a, COLOR);
       state= st_next;
       continue;
      }
     }
     // The command is the word before '='. A line without '=' is ignored before PROGRAM= and is an
     // error after it.
     found_b= z_n.prog_word_b(w_s_n, "=");
                                   cmd_s= w_s_n.s;
     if(!found_b) {
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       continue;
      }
      state= st_bad_command;
      continue;
     }
     // Command names are upper-cased before matching, so the script's letter case does not matter.
     cmd_s= z_n.upper_s(cmd_s);
     // JOIN_KEY and JOIN_ON/JOIN_WHERE add to the join opened by INNER=, LEFT=, RIGHT= or FULL=.
     // Any other command calls join_after_v first, so these lines belong right after the join
     // command.
     if(z_n.equal_b(cmd_s, "JOIN_KEY")) {
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       continue;
      }
      // A COMMA= join takes no key, so JOIN_KEY is refused for it, as it is with no join pending.
      if(z_n.equal_b(join_cmd_s, "", "COMMA")) {
       z_n.err_s= "not after (INNER=,LEFT=,RIGHT=,FULL=)";
       state= st_error;
       break;
      }
      // Keys accumulate across JOIN_KEY lines. Their comma-separated total may not exceed the key
      // columns taken from the join's index.
      join_key_s += z_n.trim_s(z_n.substring_s(z_n.prog_s_n.s,
       z_n.prog_n.i));
      sx= z_n.split_sx(join_key_s, ',');
      if(z_n.count(sx) > z_n.count(join_key_my_a)) {
       z_n.err_s= "over (index) (" + z_n.count(sx) + ">"
        + z_n.count(join_key_my_a) + ")";
       state= st_error;
       break;
      }
      state= st_next;
      continue;
     }
     else if(z_n.equal_b(cmd_s, "JOIN_ON", "JOIN_WHERE")) {
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       continue;
      }
      if(z_n.equal_b(join_cmd_s, "", "COMMA")) {
       z_n.err_s= "not after (INNER=,LEFT=,RIGHT=,FULL=)";
       state= st_error;
       break;
      }
      join_on_s= join_on_s +((z_n.equal_b(join_on_s, ""))
       ? "": z_n.new_line_s()) + z_n.substring_s(
       z_n.prog_s_n.s, z_n.prog_n.i);
      state= st_next;
      continue;
     }
     // A pending join is completed before any other command, so join text comes only from the
     // lines directly after the join command.
     if(!z_n.equal_b(join_cmd_s, "")) join_after_v();
     state= st_command;
                      // First group of commands; several of them act even before PROGRAM= has set
                      // a kind. Inside the switch, break leaves only the switch. The checks after
                      // the switch end the loop on error, or restart it when the state changed.
                      switch(cmd_s) {
                      case "COPY":
      // COPY inserts at this point the lines of a NAME= block, or of a stored text whose name
      // starts with @.
      if(!data_set_b(name_copy_s_n, 2)) {
       state= st_error;
       break;
      }
      if(z_n.equal_b(name_copy_s_n.s, "")) {
       z_n.err_s= "COPY is null";
       state= st_error;
       break;
      }
      // Blocks recorded by NAME= and NAME2= are looked up first.
      if(-1 == (ix= z_n.index(name_a, name_copy_s_n.s))) {
       if(z_n.starts_with_b(name_copy_s_n.s, "@")) {
        if(-1 == (ix= z_n.index(z_n.copy_etc_name_a,
         name_copy_s_n.s))) {
         // Reads the stored text for an @name: rows whose first key is ZZZZZZ_COPY and whose first
         // 25 key characters, trimmed, equal the name without its @. Each row yields '9', the five
         // key characters from position 26 as the sequence, and the text, which matches the
         // three-entry shape of program_a. Rows are sorted by sequence and cancelled rows are
         // excluded. Quotes in the name are doubled for the SQL literal, and when db_c is 'F' the
         // trim uses TRIM instead of RTRIM.
         if(0 != z_mt_n.sql_n.sql_dbo_zzzz(
          "SELECT '9',"
          + z_mt_n.db_n.substr_s + "(SYSTEM_KEY2"
          + z_mt_n.db_n.from_s + "26"
          + z_mt_n.db_n.for_s + "5),SYSTEM_ETC FROM "
          + z_mt_n.sql_n.m_real_dbo_zzzzzz_s()
          + "_ETC_TABLE WHERE SYSTEM_KEY1='ZZZZZZ_COPY' AND "
          + ('F' == z_n.db_c ? "": "R")
          + "TRIM(" + z_mt_n.db_n.substr_s + "(SYSTEM_KEY2"
          + z_mt_n.db_n.from_s + "1" + z_mt_n.db_n.for_s + "25))='"
          + z_n.replace_s(z_n.substring_s(name_copy_s_n.s, 1), "'", "''")
          + "' AND Z_CANCEL=' ' ORDER BY 2")) {
          // A nonzero return from the query counts as failure.
          z_n.err_s= "bad (program) ZZZZZZ_ETC_TABLE/ZZZZZZ_COPY("
           + z_n.substring_s(name_copy_s_n.s, 1) + ")";
          state= st_error;
          break;
         }
         if(0 == z_n.count(z_mt_n.sql_n.sql_a)) {
          z_n.err_s= "not found ZZZZZZ_ETC_TABLE/ZZZZZZ_COPY("
           + z_n.substring_s(name_copy_s_n.s, 1) + ")";
          state= st_error;
          break;
         }
         // The fetched lines are appended after program_a's end and their range is cached by name,
         // so a second COPY of the same @name reads no database.
         z_n.add_v(z_n.copy_etc_name_a, name_copy_s_n.s);
         z_n.add_v(z_n.copy_etc_start_a, z_n.count(z_n.program_a));
         for(ix= 0; ix
          < z_n.count(z_mt_n.sql_n.sql_a); ix++) {
          z_n.add_v(z_n.program_a, z_n.get_n(
           z_mt_n.sql_n.sql_a, ix));
         }
         z_n.clear_v(z_mt_n.sql_n.sql_a);
         z_n.add_v(z_n.copy_etc_end_a, z_n.count(z_n.program_a));
         ix= z_n.count(z_n.copy_etc_end_a) - 1;
        }
        // The range is also registered in name_a so later lookups find it at once; ix then points
        // at this new entry.
        z_n.add_v(name_a, z_n.get_n(z_n.copy_etc_name_a, ix));
        z_n.add_v(name_start_a,
         z_n.get_n(z_n.copy_etc_start_a, ix));
        z_n.add_v(name_end_a, z_n.get_n(z_n.copy_etc_end_a, ix));
        ix= z_n.count(name_end_a) - 1;
       }
       else {
        z_n.err_s= "not found (NAME? ="
         + name_copy_s_n.s + ")";
        state= st_error;
        break;
       }
      }
      // A nonempty range pushes two values: the line after COPY as the return point, and the range
      // end as the stop point. Reading then jumps to the range start, and st_copy_end pops both
      // values once program_cnt reaches the end. Nested COPY lines stack the same way.
      if((int)z_n.get_n(name_end_a, ix) > (int)z_n.get_n(
       name_start_a, ix)) {
       z_n.add_v(copy_save_a, program_cnt + 3);
       z_n.add_v(copy_end_a, (int)z_n.get_n(name_end_a,
        ix));
       program_cnt= (int)z_n.get_n(name_start_a, ix);
       state= st_fetch;
       break;
      }
      // An empty range copies nothing.
      state= st_next;
      break;
     // DICTIONARY passes its value to set_dictionary together with table_a, the input/output mode
     // and the job permission. A nonzero result stops the parse.
     case "DICTIONARY":
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       break;
      }
      if(!data_set_b(w_s_n)) {
       state= st_error;
       break;
      }
      if(0 != z_mt_n.sql_n.set_dictionary(table_a, w_s_n.s,
       z_n.inp_out_s, job_permission_s)) {
       state= st_error;
       break;
      }
      state= st_next;
      break;
     // FORM0 adds a form line as FORM= does, and its first use records where the repeating part of
     // the form begins. The layout at st_end repeats the lines from form_occurs_start on for each
     // record.
     case "FORM0":
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       break;
      }
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(-1 == form_occurs_start) {
       form_occurs_start= z_n.count(form_a);
      }
      z_n.add_v(form_a, z_n.substring_s(z_n.prog_s_n.s,
       z_n.prog_n.i));
      sw_form= 1;
      state= st_next;
      break;
     // FORM and FORM1 add one screen line made of literal text and runs of @ marking fields.
     case "FORM":
     case "FORM1":
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       break;
      }
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      z_n.add_v(form_a, z_n.substring_s(z_n.prog_s_n.s,
       z_n.prog_n.i));
      sw_form= 1;
      state= st_next;
      break;
     // FORM2 extends the last form line so a long line can be split. It is valid only after a FORM
     // line, because it clears sw_form and only the FORM commands set it.
     case "FORM2":
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       break;
      }
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(1 != sw_form) {
       z_n.err_s= "not after (FORM0=,FORM1=)";
       state= st_error;
       break;
      }
      z_n.set_v(form_a, z_n.count(form_a) - 1,
       (string)z_n.get_n(form_a, z_n.count(form_a) - 1)
       + z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i));
      sw_form= 0;
      state= st_next;
      break;
     // LINE sets line_default, which caps how many record rows a list screen shows.
     case "LINE":
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       break;
      }
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(!data_set_b(w_s_n, 2)) {
       state= st_error;
       break;
      }
      line_default= z_n.to_int(w_s_n.s, '0', 0, 1);
      if(!z_n.return_b) {
       state= st_error;
       break;
      }
      state= st_next;
      break;
     // NAME starts a named block of lines for COPY. Any block still open is closed first at this
     // line, which is not part of it: NAME2 first, then NAME. A block with no lines is an error.
     case "NAME":
      if(0 != name2_start) {
       if(name2_start == program_cnt) {
        z_n.err_s= "program is null (NAME2=" + name2_name_n.s + ")";
        state= st_error;
        break;
       }
       z_n.add_v(name_a, name2_name_n.s);
       z_n.add_v(name_start_a, name2_start);
       z_n.add_v(name_end_a, program_cnt);
       name2_start= 0;
      }
      if(0 != name_start) {
       if(name_start == program_cnt) {
        z_n.err_s= "program is null (NAME=" + name_name_n.s + ")";
        state= st_error;
        break;
       }
       z_n.add_v(name_a, name_name_n.s);
       z_n.add_v(name_start_a, name_start);
       z_n.add_v(name_end_a, program_cnt);
       name_start= 0;
      }
      // The new block starts on the next line. An empty name only closes the open block. Names
      // must be unique among recorded blocks.
      if(!data_set_b(name_name_n, 1)) {
       state= st_error;
       break;
      }
      if(-1 != z_n.index(name_a, name_name_n.s)) {
       z_n.err_s= "same (NAME) (NAME?=" + name_name_n.s + ")";
       state= st_error;
       break;
      }
      if(!z_n.equal_b(name_name_n.s, "")) name_start= program_cnt + 3;
      state= st_next;
      break;
     // NAME2 lines are ignored while a COPY is active. Otherwise NAME2 closes only an open NAME2
     // block, so a NAME2 block can sit inside a NAME block.
     case "NAME2":
      if(z_n.count(copy_save_a) > 0) {
       state= st_next;
       break;
      }
      if(0 != name2_start) {
       if(name2_start == program_cnt) {
        z_n.err_s= "program is null (NAME2=" + name2_name_n.s + ")";
        state= st_error;
        break;
       }
       z_n.add_v(name_a, name2_name_n.s);
       z_n.add_v(name_start_a, name2_start);
       z_n.add_v(name_end_a, program_cnt);
       name2_start= 0;
      }
      if(!data_set_b(name2_name_n, 1)) {
       state= st_error;
       break;
      }
      // The NAME2 name may not match a recorded block, nor the NAME block still open.
      if(-1 != z_n.index(name_a, name2_name_n.s)
       || !z_n.equal_b(name2_name_n.s, "")
       && z_n.equal_b(name_name_n.s, name2_name_n.s)) {
       z_n.err_s= "find (same name) (NAME?=" + name2_name_n.s + ")";
       state= st_error;
       break;
      }
      if(!z_n.equal_b(name2_name_n.s, "")) name2_start= program_cnt + 3;
      state= st_next;
      break;
     // PERMISSION and JOB_PERMISSION replace all three permission values once check_permission_b
     // accepts the value. They are refused in menu and time-job scripts.
     case "PERMISSION":
     case "JOB_PERMISSION":
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       break;
      }
      if('M' == z_mt_n.program_c) {
       z_n.err_s= "not use (i?_menu.txt)";
       state= st_error;
       break;
      }
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(!data_set_b(w_s_n, 2)) {
       state= st_error;
       break;
      }
      if(!z_mt_n.check_permission_b(w_s_n.s, cmd_s +"=")) {
       state= st_error;
       break;
      }
      job_permission_default_s= job_permission_s= sql_permission_s= w_s_n.s;
      state= st_next;
      break;
     // FROM names the base table as alias,table. It is refused once any table alias is registered.
     // A value without a comma is ignored.
     case "FROM":
      if('M' == z_mt_n.program_c) {
       z_n.err_s= "not use (i?_menu.txt)";
       state= st_error;
       break;
      }
      if('J' == z_mt_n.program_c) {
       z_n.err_s= "not use (MENU)";
       state= st_error;
       break;
      }
      if(0 < z_n.count(keep_alias_a)) {
       z_n.err_s= "only one (FROM)";
       state= st_error;
       break;
      }
                                sx= z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i), ',');
      if(1 < z_n.count(sx)) {
       table_alias_s= z_mt_n.alias_s(z_n.trim_s(sx[0]));
       table_s= z_n.trim_s(sx[1]);
       if(!set_table_b()) {
        state= st_error;
        break;
       }
      }
      state= st_next;
      break;
     // PROGRAM picks which program of the list this run builds; program_no counts PROGRAM= lines,
     // and only the one where the count reaches the list size applies. With a list of 2 and
     // program_no 0: the first PROGRAM= raises it to 1 and is skipped, and the second raises it to
     // 2 and applies. A third one ends the parse with sw_program_next set.
     case "PROGRAM":
      if('M' == z_mt_n.program_c) {
       z_n.err_s= "not use (i?_menu.txt)";
       state= st_error;
       break;
      }
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(program_no == z_n.count(z_mt_n.program_list_n.a)) {
       sw_program_next= 1;
       state= st_end;
       break;
      }
      program_no++;
      if(program_no < z_n.count(z_mt_n.program_list_n.a)) {
       state= st_next;
       break;
      }
      // Permissions reset to the menu permission. The first field sets the program kind; when it
      // is empty the kind is the menu kind.
      job_permission_default_s= job_permission_s= sql_permission_s= z_n.menu_permission_s;
                                sx= z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i), ',');
      program_s= z_n.upper_s(z_n.trim_s(sx[0]));
      if(z_n.equal_b(program_s, "")) {
       program_s= z_n.menu_kind_s;
      }
      if(!z_n.equal_b(program_s, "OUTPUT", "INPUT", "NOT")) {
       z_n.err_s= z_n.equal_err_s;
       state= st_error;
       break;
      }
      // INPUT screens also display data_a[0], so display starts at index 0 instead of 1.
      if(z_n.equal_b(program_s, "INPUT")) {
       data_start= 0;
      }
      // Later = lines go to the BEGIN section.
      sw_data= SW_ETC;
      section_data_n= w_data_n= (ii_data_l)z_n.get_n(etc_a, BEGIN);
      sel_s= z_n.inp_out_s;
      // Default SQL switches: OUTPUT turns Z_CANCEL_SELECT off and Z_CANCEL_WHERE on, other kinds
      // the reverse, and every ZZZZZZ_SQL_ switch is turned on. % prefixes read these switches,
      // and MINUS=/PLUS= change them.
      z_mt_n.set_name_data_b(z_n.sw_a, "Z_CANCEL_SELECT", 
       z_n.equal_b(program_s, "OUTPUT") ? "-": "+");
      z_mt_n.set_name_data_b(z_n.sw_a, "Z_CANCEL_WHERE", 
       z_n.equal_b(program_s, "OUTPUT") ? "+": "-");
      z_mt_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_SELECT", "+");
      z_mt_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_FROM", "+");
      z_mt_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_LEFT", "+");
      z_mt_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_WHERE", "+");
      z_mt_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_GROUP", "+");
      z_mt_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_HAVING", "+");
      z_mt_n.set_name_data_b(z_n.sw_a, "ZZZZZZ_SQL_ORDER", "+");
      // Optional second and third fields name the base table alias and table, as FROM= does.
      if(2 < z_n.count(sx)) {
       table_alias_s= z_mt_n.alias_s(z_n.trim_s(sx[1]));
       table_s= z_n.trim_s(sx[2]);
       if(!set_table_b()) {
        state= st_error;
        break;
       }
      }
      state= st_next;
      break;
     // REPEAT= both closes and opens a loop. If the inner REPEAT2 loop, or then this REPEAT loop,
     // has passes left, reaching the line jumps back to that loop's start. Otherwise the counters
     // clear and new bounds are read. Bounds i_n 3 and j_n 1 run the body with ## as 1, 2 and 3.
     case "REPEAT":
      if(repeat2_cnt < repeat2_max) {
       state= st_repeat2;
       break;
      }
      repeat2_cnt= repeat2_max= repeat2_start= 0;
      if(repeat_cnt < repeat_max) {
       state= st_repeat;
       break;
      }
      repeat_cnt= repeat_max= repeat_start= 0;
      if(!repeat_set_b(i_n, j_n)) {
       state= st_error;
       break;
      }
      // Bounds with i_n below j_n start no loop. Otherwise the body starts at the next line and
      // counts from j_n up to i_n.
      if(!(i_n.i < j_n.i)) {
       repeat_max= i_n.i;
       repeat_cnt= j_n.i;
       repeat_start= program_cnt + 3;
      }
      state= st_next;
      break;
     // REPEAT0 is the outermost loop: it first handles pending REPEAT2 and REPEAT passes, then
     // checks its own.
     case "REPEAT0":
      if(repeat2_cnt < repeat2_max) {
       state= st_repeat2;
       break;
      }
      repeat2_cnt= repeat2_max= repeat2_start= 0;
      if(repeat_cnt < repeat_max) {
       state= st_repeat;
       break;
      }
      repeat_cnt= repeat_max= repeat_start= 0;
      if(repeat0_cnt < repeat0_max) {
       state= st_repeat0;
       break;
      }
      repeat0_cnt= repeat0_max= repeat0_start= 0;
      if(!repeat_set_b(i_n, j_n)) {
       state= st_error;
       break;
      }
      if(!(i_n.i < j_n.i)) {
       repeat0_max= i_n.i;
       repeat0_cnt= j_n.i;
       repeat0_start= program_cnt + 3;
      }
      state= st_next;
      break;
     // REPEAT2 is the innermost loop and checks only itself.
     case "REPEAT2":
      if(repeat2_cnt < repeat2_max) {
       state= st_repeat2;
       break;
      }
      repeat2_cnt= repeat2_max= repeat2_start= 0;
      if(!repeat_set_b(i_n, j_n)) {
       state= st_error;
       break;
      }
      if(!(i_n.i < j_n.i)) {
       repeat2_max= i_n.i;
       repeat2_cnt= j_n.i;
       repeat2_start= program_cnt + 3;
      }
      state= st_next;
      break;
     // Table and join commands take alias,table, and joins add an optional other alias and index
     // number. TABLE only adds a table. The join commands also start a join, which needs a base
     // table from PROGRAM= or FROM=.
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
      if(z_n.equal_b(program_s, "")) {
       state= st_next;
       break;
      }
      if(!z_n.equal_b(cmd_s, "TABLE")) {
       join_cmd_s= cmd_s;
       if(z_n.equal_b(table_alias_s, "")) {
        z_n.err_s= "not after(PROGRAM=...TABLE)";
        state= st_error;
        break;
       }
      }
      sx= z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,
       z_n.prog_n.i), ',');
      if(2 > z_n.count(sx)) {
       z_n.err_s= "not found (,)";
       state= st_error;
       break;
      }
      w_s_n.s= z_mt_n.alias_s(z_n.trim_s(sx[0]));
      // Aliases starting with S are refused.
      if(z_n.starts_with_b(w_s_n.s, "S")) {
       z_n.err_s= "bad (alias name S..) (" + w_s_n.s + ") ";
       state= st_error;
       break;
      }
      // break here leaves only the for loop; the state test after it then leaves the switch.
      for(ix= 0; ix < z_n.count(keep_alias_a); ix++) {
       if(z_n.equal_b(w_s_n.s, (string)z_n.get_n(keep_alias_a, ix))) {
        z_n.err_s= ""
         + "find (same alias name) \"&" + w_s_n.s + "\"";
        state= st_error;
        break;
       }
      }
      if(st_error == state) {
       break;
      }
      z_n.add_v(keep_alias_a, w_s_n.s);
      z_n.add_v(keep_table_a, z_n.trim_s(sx[1]));
      // The table is registered as &alias under its edited table name.
      if(0 != z_mt_n.sql_n.set_table(table_a, "&" + w_s_n.s,
       z_mt_n.edit_s(z_n.trim_s(sx[1])), z_n.inp_out_s, 0)) {
       state= st_error;
       break;
      }
      // For a join, this alias is recorded on its own side. The other side defaults to the first
      // entry of join_alias_my_a, which may be this same alias. A named other alias must already
      // be listed there.
      if(!z_n.equal_b(join_cmd_s, "")) {
       for(ix= 0; ix < z_n.count(join_alias_my_a); ix++) {
        if(z_n.equal_b(w_s_n.s, (string)z_n.get_n(join_alias_my_a, ix))) {
         z_n.err_s= ""
          + "find (same alias name) \"&" + w_s_n.s + "\"";
         state= st_error;
         break;
        }
       }
       if(st_error == state) {
        break;
       }
       z_n.add_v(join_alias_my_a, w_s_n.s);
       join_table_s= z_n.trim_s(sx[1]);
       w_s_n.s= (2 < z_n.count(sx)) ?
        z_mt_n.alias_s(z_n.trim_s(sx[2])): "";
       if(z_n.equal_b(w_s_n.s, "")) {
        w_s_n.s= (string)z_n.get_n(join_alias_my_a, 0);
       }
       else {
        for(ix= 0; ix < z_n.count(join_alias_my_a); ix++) {
         if(z_n.equal_b(w_s_n.s, (string)z_n.get_n(join_alias_my_a, ix))) {
          break;
         }
        }
        if(ix == z_n.count(join_alias_my_a)) {
         z_n.err_s= "not found (alias name) (&" + w_s_n.s + ") ";
         state= st_error;
         break;
        }
       }
       z_n.add_v(join_alias_other_a, w_s_n.s);
       // The index number defaults to 0, and * or a COMMA join takes no key. Otherwise the number
       // must be a whole number from 0 to 9. Each index_a triple whose first entry equals it adds
       // its third entry as a key on both sides.
       w_s_n.s= (3 < z_n.count(sx)) ? z_n.trim_s(sx[3]): "0";
       if(!z_n.equal_b(w_s_n.s, "*")
        && !z_n.equal_b(join_cmd_s, "COMMA")) {
        if(z_n.equal_b(w_s_n.s, "")) {
         w_s_n.s= "0";
        }
        ix= z_n.to_int(w_s_n.s, '+', 0, 0);
        if(!z_n.return_b) {
         z_n.err_s= "bad (index not plus) index(" + w_s_n.s + ")";
         state= st_error;
         break;
        }
        if(9 < ix) {
         z_n.err_s= "over (index) (" + w_s_n.s + ">9)";
         state= st_error;
         break;
        }
        for(ix= 0; ix < z_n.count(z_mt_n.sql_n.index_a); ix += 3) {
         if(z_n.equal_b(w_s_n.s, (string)z_n.get_n(z_mt_n.sql_n.index_a, ix))) {
          z_n.add_v(join_key_my_a,
           z_n.get_n(z_mt_n.sql_n.index_a, ix + 2));
          z_n.add_v(join_key_othor_a,
           z_n.get_n(z_mt_n.sql_n.index_a, ix + 2));
         }
        }
        // An index matching no triple leaves join_key_my_a empty, which is an error.
        if(0 == z_n.count(join_key_my_a)) {
         z_n.err_s= "not found (index) (" + w_s_n.s + ")";
         state= st_error;
         break;
        }
       }
      }
      state= st_next;
      break;
     // MINUS and PLUS take %name and turn that switch off or on for later % prefixes.
     case "MINUS":
      if(!data_set_b(w_s_n, 2)) {
       state= st_error;
       break;
      }
      z_mt_n.space_cut_v(w_s_n);
      if(z_n.length(w_s_n.s) < 2 || '%' != z_n.get_c(w_s_n.s, 0)) {
       state= st_error;
       break;
      }
      z_mt_n.set_name_data_b(z_n.sw_a, z_n.substring_s(w_s_n.s, 1), "-");
      state= st_next;
      break;
     case "PLUS":
      if(!data_set_b(w_s_n, 2)) {
       state= st_error;
       break;
      }
      z_mt_n.space_cut_v(w_s_n);
      if(z_n.length(w_s_n.s) < 2 || '%' != z_n.get_c(w_s_n.s, 0)) {
       state= st_error;
       break;
      }
      z_mt_n.set_name_data_b(z_n.sw_a, z_n.substring_s(w_s_n.s, 1), "+");
      state= st_next;
      break;
                      }
     // An error state ends the loop. Any other change, such as st_next or st_fetch after COPY,
     // restarts it.
     if(st_error <= state) {
      break;
     }
     if(st_command != state) {
      continue;
     }
     // The remaining commands need a program kind and are skipped before PROGRAM=.
     if(z_n.equal_b(program_s, "")) {
      state= st_next;
      continue;
     }
                      switch(cmd_s) {
                      // WORK defines a work field. sw_data is saved and restored at st_data_end,
                      // and section_data_n stays on the previous section, so CHECK=, TITLE= and
                      // similar lines still go to that DATA or SET section.
                      case "WORK":
      sw_data_save= sw_data;
      sw_data= SW_WORK;
      z_n.add_v(work_a, w_data_n= new ii_data_l(z_n));
      state= st_data;
      break;
     // CHECK and CHECK1 append check text. The first one while sw_check is 0 replaces the old
     // text; sw_check returns to 0 only at a MENU field line.
     case "CHECK":
     case "CHECK1":
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
       z_n.err_s= "not after (DATA=,SET=)";
       state= st_error;
       break;
      }
      if(0 == sw_check) {
       sw_check= 1; section_data_n.check_s= "";
      }
      // OUTPUT programs keep check text only for SET sections. CHECK clears the CHECK2 text and
      // CHECK2 clears the CHECK text, so whichever comes later wins.
      if(!z_n.equal_b(program_s, "OUTPUT")
       || SW_SET == sw_data) {
       section_data_n.check_s += z_n.substring_s(
        z_n.prog_s_n.s, z_n.prog_n.i); section_data_n.check2_s= "";
      }
      state= st_next;
      break;
     case "CHECK2":
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
       z_n.err_s= "not after (DATA=,SET=)";
       state= st_error;
       break;
      }
      if(0 == sw_check2) {
       sw_check2= 1; section_data_n.check2_s= "";
      }
      if(!z_n.equal_b(program_s, "OUTPUT")
       || SW_SET == sw_data) {
       // CHECK2 pieces are joined with a space unless the new piece starts with a comma or the
       // text is still empty. "A" then ",B" gives "A,B"; "A" then "B" gives "A B".
       section_data_n.check2_s +=
        ((z_n.starts_with_b(z_n.substring_s(z_n.prog_s_n.s,
         z_n.prog_n.i), ",")
        || z_n.equal_b(section_data_n.check2_s, "")) ? "" : " ")
        + z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
       section_data_n.check_s= "";
      }
      state= st_next;
      break;
     // CLICK and INPUT text are appended to the current section with no separator.
     case "CLICK":
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
       z_n.err_s= "not after (DATA=,SET=)";
       state= st_error;
       break;
      }
      section_data_n.click_s += z_n.substring_s(
       z_n.prog_s_n.s, z_n.prog_n.i);
      state= st_next;
      break;
     // DATA and SET open a new section in data_a or set_a, then parse the field definition on the
     // same line.
     case "DATA":
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      sw_data= SW_DATA;
      z_n.add_v(data_a, w_data_n=
       section_data_n=new ii_data_l(z_n));
      state= st_data;
      break;
     case "INPUT":
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
       z_n.err_s= "not after (DATA=,SET=)";
       state= st_error;
       break;
      }
      section_data_n.input_s += z_n.substring_s(
       z_n.prog_s_n.s, z_n.prog_n.i);
      state= st_next;
      break;
     case "SET":
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      sw_data= SW_SET;
      z_n.add_v(set_a, w_data_n=
       section_data_n= new ii_data_l(z_n));
      state= st_data;
      break;
     // SQL text collects in sql_s line by line, and later = lines go to the SQL section.
     case "SQL":
      if('M' == z_mt_n.program_c) {
       z_n.err_s= "not use (i?_menu.txt)";
       state= st_error;
       break;
      }
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      sql_s +=  z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i)
       + z_n.new_line_s();
      sw_data= SW_ETC;
      section_data_n= w_data_n=
       (ii_data_l)z_n.get_n(etc_a, SQL);
      state= st_next;
      break;
     // SQL_SELECT pieces are joined with line breaks.
     case "SQL_SELECT":
      if('M' == z_mt_n.program_c) {
       z_n.err_s= "not use (i?_menu.txt)";
       state= st_error;
       break;
      }
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      sql_select_s +=
       (z_n.equal_b(sql_select_s, "") ? "" : z_n.new_line_s())
       + z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
      state= st_next;
      break;
     // CONTROL turns flags on by name. The whole line is edited first. The value up to a tab is
     // then split on commas, empty items are skipped, and each name sets CONTROL_IX to 1 at its
     // index in CONTROL_SX.
     case "CONTROL":
      z_mt_n.edit_b(z_n.prog_s_n, z_n.prog_s_n.s);
      z_n.prog_word_b(w_s_n, "\t"); sx= z_n.split_sx(z_n.upper_s(w_s_n.s), ',');
      ix= 0;
      while(z_n.count(sx) > ix) {
       if(z_n.equal_b(z_n.trim_s(sx[ix]), "")) {
        ix++;
        continue;
       }
       if(-1 == (ix2= z_n.index(CONTROL_SX, z_n.trim_s(sx[ix])))) {
        z_n.err_s= "bad (control) (" + z_n.trim_s(sx[ix]) + ")";
        state= st_error;
        break;
       }
       CONTROL_IX[ix2]= 1;
       // The SQL connection controls must pass menu_check_b. They select the sel_s mode, except
       // the test control, which sets sel_test_s.
       if(z_n.equal_b(ix2, C_SQL_DBO, C_SQL_D, C_SQL_OUT, C_SQL_O,
        C_SQL_LOGIN, C_SQL_TEST)) {
        if(!z_mt_n.menu_check_b("CONTROL=" + z_n.trim_s(sx[ix]))) {
         state= st_error;
         break;
        }
        if(z_n.equal_b(ix2, C_SQL_DBO, C_SQL_D)) {
         sel_s= "DBO";
        }
        else if(z_n.equal_b(ix2, C_SQL_OUT, C_SQL_O)) {
         sel_s= "OUT";
        }
        else if(ix2 == C_SQL_LOGIN) {
         sel_s= "LOGIN";
        }
        else if(ix2 == C_SQL_TEST) {
         sel_test_s= "TEST";
        }
       }
       ix++;
      }
      // break inside the while leaves only that loop, so the state is tested again here.
      if(st_error == state) {
       break;
      }
      state= st_next;
      break;
     case "MESSAGE":
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
       z_n.err_s= "not after (DATA=,SET=)";
       state= st_error;
       break;
      }
      // MESSAGE and TITLE work like CHECK: the first line replaces the old text and later lines
      // append.
      if(0 == sw_message) {
       sw_message= 1;
       section_data_n.message_s= "";
      }
      section_data_n.message_s += z_n.substring_s(
       z_n.prog_s_n.s, z_n.prog_n.i);
      state= st_next;
      break;
     case "TITLE":
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      if(!z_n.equal_b(sw_data, SW_DATA, SW_SET, SW_WORK)) {
       z_n.err_s= "not after (DATA=,SET=)";
       state= st_error;
       break;
      }
      if(0 == sw_title) {
       sw_title= 1;
       section_data_n.title_s= "";
      }
      section_data_n.title_s += z_n.substring_s(
       z_n.prog_s_n.s, z_n.prog_n.i);
      // The whole title so far is edited again after each append.
      edit_n= new ii_zz_l();
      edit_n.s= section_data_n.title_s;
      z_mt_n.edit_b(edit_n, section_data_n.title_s);
      section_data_n.title_s= edit_n.s;
      state= st_next;
      break;
     case "SELECT":
      if('T' == z_mt_n.program_c) {
       z_n.err_s= "not use (time-job)";
       state= st_error;
       break;
      }
      // SELECT is refused after WORK; its pieces are joined with line breaks.
      if(!z_n.equal_b(sw_data, SW_DATA, SW_SET)) {
       z_n.err_s= "not after (DATA=,SET=)";
       state= st_error;
       break;
      }
      section_data_n.select_s +=
       (z_n.equal_b(section_data_n.select_s, "") ? "" : z_n.new_line_s())
       + z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
      state= st_next;
      break;
                      }
     // A command no case took keeps st_command and goes to the bad-command step. DATA, SET and
     // WORK go to st_data, and st_next skips to the line advance.
     if(st_command > state) {
      continue;
     }
     if(st_error <= state) {
      break;
     }
    }
    // An empty command name, or one whose first character is NUL, is ignored. Any other unmatched
    // name is an error.
    if(state <= st_bad_command) {
     if(z_n.equal_b(cmd_s, "")
      || 0 < z_n.length(cmd_s) && '\0' == z_n.get_c(cmd_s, 0)) {
      state= st_next;
      continue;
     }
     z_n.err_s= "bad (command) (" + cmd_s + ")";
     state= st_error;
     break;
    }
    // Field definition after DATA=, SET= or WORK=, in this order: optional
    // {marks,alias,filler,color}, the name, {length,decimals,type1,type2}, up to six optional
    // brace groups, an optional {{section}}, and the title.
    if(state <= st_data) {
     // In a MENU main program, CHECK, CHECK2, TITLE and MESSAGE start over for each DATA or SET
     // field; WORK fields leave them as they are.
     if(z_n.equal_b(z_n.main_program_s, "MENU")
      && !z_n.equal_b(cmd_s, "WORK")) {
      sw_check= sw_check2= sw_title= sw_message= 0;
     }

     // The line is edited before the brace groups are read.
     z_mt_n.edit_b(z_n.prog_s_n, z_n.prog_s_n.s);
     // Without a leading {, the field has no marks, alias, filler or color.
     if(!z_n.prog_left_b("{")) {
      sx= z_n.split_sx("", ',');
      state= st_mark;
      continue;
     }
     // The mark group is edited once more, then split on commas.
     if(!z_n.prog_word_b(w_s_n, "}")) {
      state= st_error;
      break;
     }
     if(!z_mt_n.edit_b(w_s_n, w_s_n.s)) {
      state= st_error;
      break;
     }
     sx= z_n.split_sx(w_s_n.s, ',');
    }
    if(state <= st_mark) {
     // Marks are read one character at a time, upper-cased, with spaces removed. K or * sets
     // mark1; O, N, /, ! or # sets mark2; a comparison builds mark3; G sets mark4; a digit 1 to 9
     // sets mark5. Each slot takes one value, so "KK" is a bad mark, while "K<=" gives mark1 K and
     // mark3 "<=".
     w_s_n.s= z_n.replace_s(z_n.upper_s(z_n.trim_s(sx[0])),
      " ", "");
     if(!z_n.equal_b(z_n.trim_s(sx[0]), "")) {
      for(ix= 0; z_n.length(w_s_n.s) > ix; ix++) {
       if(z_n.equal_b(z_n.get_c(w_s_n.s, ix), 'K', '*')) {
        if(' ' == w_data_n.mark1_c) {
         w_data_n.mark1_c= z_n.get_c(w_s_n.s, ix);
        }
        else {
         state= st_bad_mark;
         break;
        }
       }
       else if(z_n.equal_b(z_n.get_c(w_s_n.s, ix), 'O', 'N', '/', '!', '#')) {
        if(' ' == w_data_n.mark2_c) {
         w_data_n.mark2_c= z_n.get_c(w_s_n.s, ix);
         if('O' == z_n.get_c(w_s_n.s, ix)) {
          // An O mark also applies the "L" color.
          w_data_n.org_color_v("L", z_n);
         }
        }
        else {
         state= st_bad_mark;
         break;
        }
       }
       else if('=' == z_n.get_c(w_s_n.s, ix)) {
        // = may follow nothing, < or >, and > may follow nothing or <. mark3 therefore ends as =,
        // <=, >=, >, <>, or a single <, L, I, E, A, C or D.
        if(z_n.equal_b(w_data_n.mark3_s, "", "<", ">")) {
         w_data_n.mark3_s += z_n.get_c(w_s_n.s, ix);
        }
        else {
         state= st_bad_mark;
         break;
        }
       }
       else if('>' == z_n.get_c(w_s_n.s, ix)) {
        if(z_n.equal_b(w_data_n.mark3_s, "", "<")) {
         w_data_n.mark3_s += z_n.get_c(w_s_n.s, ix);
        }
        else {
         state= st_bad_mark;
         break;
        }
       }
       else if(z_n.equal_b(z_n.get_c(w_s_n.s, ix),
        '<', 'L', 'I', 'E', 'A', 'C', 'D')) {
        if(z_n.equal_b(w_data_n.mark3_s, "")) {
         w_data_n.mark3_s += z_n.get_c(w_s_n.s, ix);
        }
        else {
         state= st_bad_mark;
         break;
        }
       }
       else if('G' == z_n.get_c(w_s_n.s, ix)) {
        if(z_n.equal_b(w_data_n.mark4_s, "")) {
         w_data_n.mark4_s += z_n.get_c(w_s_n.s, ix);
        }
        else {
         state= st_bad_mark;
         break;
        }
       }
       else if('1' <= z_n.get_c(w_s_n.s, ix)
        && '9' >= z_n.get_c(w_s_n.s, ix)) {
        if(0 == w_data_n.mark5) {
         w_data_n.mark5= z_n.to_int(
          z_n.get_c(w_s_n.s, ix));
        }
        else {
         state= st_bad_mark;
         break;
        }
       }
       else
       {
        state= st_bad_mark;
        break;
       }
      }
     }
     if(st_bad_mark == state) {
      break;
     }
     // In a MENU main program, order_count becomes this field's index for a DATA key field whose
     // mark3 is not C, or for any DATA field marked A or D.
     if(z_n.equal_b(z_n.main_program_s, "MENU")) {
      if(SW_DATA == sw_data
       && ('K' == w_data_n.mark1_c
       && !z_n.equal_b(w_data_n.mark3_s, "C")
       || z_n.equal_b(w_data_n.mark3_s, "A", "D"))) { 

       order_count= z_n.count(data_a) - 1;
      }
     }
     // The second, third and fourth items are the alias, the filler and the color.
     if(1 < z_n.count(sx) && !z_n.equal_b(z_n.trim_s(sx[1]), "")) {
      w_data_n.alias_s= z_n.trim_s(sx[1]);
     }
     if(2 < z_n.count(sx) && !z_n.equal_b(z_n.trim_s(sx[2]), "")) {
      // Filler adds columns after a SET field in the layout. A value that to_int rejects stops the
      // parse.
      w_data_n.filler= z_n.to_int(z_n.trim_s(sx[2]), '+', 0, 1);
      if(!z_n.return_b) {
       state= st_bad_filler;
       break;
      }
     }
     if(3 < z_n.count(sx) && !z_n.equal_b(z_n.trim_s(sx[3]), "")) {
      w_data_n.org_color_v(z_n.trim_s(sx[3]), z_n);
     }
     // The field name runs to the next {. With no { left, the rest of the line is the name and the
     // cursor moves to the end.
     if(!z_n.prog_word_b(w_s_n , "{")) {
      if(z_n.length(z_n.prog_s_n.s) > z_n.prog_n.i) {
       w_s_n.s= z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
       z_n.prog_n.i= z_n.length(z_n.prog_s_n.s);
      }
     }
     w_s_n.s= z_n.upper_s(w_s_n.s);
     name_sw= 0;
     // A digit is refused only as the first character, a hyphen anywhere. "1AB" fails at position
     // 1, "A-B" at position 2, and "A1" passes.
     for(char_ix= 0; char_ix < z_n.length(w_s_n.s); char_ix++) {
      if(0 == name_sw && '0' <= z_n.get_c(w_s_n.s, char_ix)
       && '9' >= z_n.get_c(w_s_n.s, char_ix)
       || '-' == z_n.get_c(w_s_n.s, char_ix)) {
       z_n.err_s= "bad (data name) ["+ (char_ix + 1)
        + "]='" + z_n.get_c(w_s_n.s, char_ix) + "'";
       state= st_error;
       break;
      }
      name_sw= 1;
     }
     if(st_error == state) {
      break;
     }
     // Names may not begin with any of the listed prefix characters.
     if(z_n.starts_with_b(w_s_n.s, "_")
      || z_n.starts_with_b(w_s_n.s, "#")
      || z_n.starts_with_b(w_s_n.s, "&")
      || z_n.starts_with_b(w_s_n.s, "@")
      || z_n.starts_with_b(w_s_n.s, "!")
      || z_n.starts_with_b(w_s_n.s, "^")) {
      z_n.err_s= "bad (data name _..,#..,&..,@..,!..,^..) ("
       + w_s_n.s + ") ";
      state= st_error;
      break;
     }
     // $NAME copies an existing value into a new field of the same name. This is allowed for SET
     // and WORK fields, and for DATA fields only in NOT programs. The value and type come from
     // set_old_data_data_b, and the BEGIN section gets SET{NAME=$NAME}; to assign the value at
     // start.
     if(z_n.starts_with_b(w_s_n.s, "$")) {
      w_s_n.s= z_n.trim_s(z_n.substring_s(w_s_n.s, 1));
      if(z_n.equal_b(program_s, "NOT") && z_n.equal_b(cmd_s, "DATA")
       || !z_n.equal_b(cmd_s, "DATA")) {
       found_b= set_old_data_data_b(w_s_n.s);
       w_data_n.data_s= set_data_data_s;
       data_type_n.c= set_data_type_c;
       if(!found_b) {
        state= st_bad_name;
        break;
       }
       ((ii_data_l)z_n.get_n(etc_a, BEGIN)).section1_s += "SET{"
        + w_s_n.s + "=$" + w_s_n.s + "};";
      }
      else {
       state= st_bad_name;
       break;
      }
     }
     if(z_n.equal_b(w_s_n.s, "")) {
      z_n.err_s= "data name is null";
      state= st_error;
      break;
     }
     // A name that find_name_b reports as already present is an error.
     if(find_name_b(w_s_n.s)) {
      z_n.err_s= "same (data name) \"" + w_s_n.s + "\"";
      state= st_error;
      break;
     }
     // The default title is the dotted name with the permission prefix cut off. With job
     // permission PPPP and no part match, the dotted name "PPPP_QTY" has its '_' at 4, so the cut
     // is 5 and the title is "QTY". Without a '_' at 4, the first four characters are cut; with
     // the part suffix the cut is 7 or 6 in the same way.
     w_data_n.name_s= w_s_n.s;
     dot_name_s= z_n.dot_string_s(w_data_n.name_s);
     if(z_n.length(dot_name_s) > 3
      && z_n.starts_with_b(dot_name_s, job_permission_s)) {
      ix= z_n.index(dot_name_s, '_');
      if(z_n.length(dot_name_s) > 5
       && z_n.starts_with_b(dot_name_s, job_permission_s
       + z_n.part_s)) {
       if(6 == ix) {
        ix= 7;
       }
       else {
        ix= 6;
       }
      }
      else {
       if(4 == ix) {
        ix= 5;
       }
       else {
        ix= 4;
       }
      }
      w_data_n.title_s= z_n.substring_s(dot_name_s, ix);
     }
     else {
      w_data_n.title_s= dot_name_s;
     }
     // The length group follows the name. An item starting with $ is replaced by what get_data_b
     // returns for it, so lengths can come from other data.
     if(!z_n.prog_word_b(w_s_n , "}")) {
      state= st_error;
      break;
     }
     if(!z_mt_n.edit_b(w_s_n , w_s_n.s)) {
      state= st_error;
      break;
     }
     sx= z_n.split_sx(w_s_n.s, ',');
     for(ix= 0; z_n.count(sx) > ix; ix++)
     { 
      w_s_n.s= z_n.trim_s(sx[ix]);
      if(!z_n.equal_b(w_s_n.s, "") && '$'
       == z_n.get_c(w_s_n.s, 0)) {
       edit_n= new ii_zz_l();
       found_b= get_data_b(edit_n, data_dummy_n, w_s_n.s);
       sx[ix]= edit_n.s;
       if(!found_b) {
        state= st_error;
        break;
       }
      }
     }
     if(st_error == state) {
      break;
     }
     // The length is required; the decimals are optional.
     w_data_n.length1= z_n.to_int(z_n.trim_s(sx[0]), '+', 0, 1);
     if(!z_n.return_b) {
      state= st_error;
      break;
     }
     if(1 < z_n.count(sx)) {
      w_data_n.length2= z_n.to_int(z_n.trim_s(sx[1]), '+', 0, 1);
      if(!z_n.return_b) {
       state= st_error;
       break;
      }
     }
     // An empty type becomes a single space. A type longer than one character may not contain +,
     // -, D, F, T or E, so these work only as one-character types.
     if(2 < z_n.count(sx)) {
      w_data_n.type1_s= z_n.equal_b(
       z_n.trim_s(sx[2]), "") ? " "
       : z_n.trim_s(sx[2]);
      if(1 < z_n.length(w_data_n.type1_s)) {
       if(-1 != z_n.index(w_data_n.type1_s, '+')) {
        state= st_bad_type1;
        break;
       }
       if(-1 != z_n.index(w_data_n.type1_s, '-')) {
        state= st_bad_type1;
        break;
       }
       if(-1 != z_n.index(w_data_n.type1_s, 'D')) {
        state= st_bad_type1;
        break;
       }
       if(-1 != z_n.index(w_data_n.type1_s, 'F')) {
        state= st_bad_type1;
        break;
       }
       if(-1 != z_n.index(w_data_n.type1_s, 'T')) {
        state= st_bad_type1;
        break;
       }
       if(-1 != z_n.index(w_data_n.type1_s, 'E')) {
        state= st_bad_type1;
        break;
       }
      }
     }
     // type2 is checked against type1: numeric types + and - accept C, Z or E, and all other types
     // accept I, L, K, X, *, # or R.
     if(3 < z_n.count(sx)) {
      w_s_n.s= z_n.trim_s(sx[3]);
      if(!z_n.equal_b(w_s_n.s, "")) if(z_n.equal_b(
       w_data_n.type1_s, "+", "-")) {
       if(z_n.equal_b(w_s_n.s, "C", "Z", "E")) { 
        w_data_n.type2_c= z_n.get_c(w_s_n.s, 0);
       }
       else {
        state= st_bad_type2;
        break;
       }
      }
      else {
       if(z_n.equal_b(w_s_n.s, "I", "L", "K",
        "X", "*", "#", "R")) {
        w_data_n.type2_c= z_n.get_c(w_s_n.s, 0);
       }
       else {
        state= st_bad_type2;
        break;
       }
      }
     }
     // A mark digit widens the stored length. length0 then becomes the display width.
     w_data_n.length1 += w_data_n.mark5;
     w_data_n.length0= w_data_n.length1;
     // A zero length is sized later, from the form or the SET layout.
     if(0 == w_data_n.length0) {
      state= st_brace;
      continue;
     }
     // Display width is capped at 80 columns, except for N fields.
     if('N' != w_data_n.mark2_c && 80 < w_data_n.length1)
      w_data_n.length0= 80;
     // A numeric display width is the length plus extra columns. Add one for the sign of a - type
     // and one for the decimal point. Unless type2 is C or E, add one per group of three integer
     // digits. Add one for a leading zero when all digits are decimals. For +, length 7, decimals
     // 2, type2 Z: 7 + 1 + (7-1-2)/3 = 9.
     switch(z_n.get_c(w_data_n.type1_s, 0)) {
     case '-':
     case '+':
      if('-' == z_n.get_c(w_data_n.type1_s, 0))
       w_data_n.length0++;
      if(0 < w_data_n.length2)
       w_data_n.length0 += 1;
      if(!z_n.equal_b(w_data_n.type2_c, 'C', 'E'))
       w_data_n.length0 += (w_data_n.length1
        - 1 - w_data_n.length2) / 3;
      if(w_data_n.length1 == w_data_n.length2)
       w_data_n.length0 += 1;
      break;
     // Date widths of 8 or 9 become 10.
     case 'D':
      if(7 < w_data_n.length0 && 10 > w_data_n.length0)
       w_data_n.length0= 10;
      break;
     // E and T widths: 8-9 become 10, 12-13 become 16, 14-16 become 19, and 17-22 become 23.
     // Widths of 10, 11 and anything above 22 stay as given.
     case 'E':
     case 'T':
      if(7 < w_data_n.length0 && 10 > w_data_n.length0)
       w_data_n.length0= 10;
      if(11 < w_data_n.length0 && 14 > w_data_n.length0)
       w_data_n.length0= 16;
      else if(13 < w_data_n.length0 && 17 > w_data_n.length0)
       w_data_n.length0= 19;
      else if(16 < w_data_n.length0 && 23 > w_data_n.length0)
       w_data_n.length0= 23;
      break;
     case ',':
      break;
     default:
      break;
     }
    }
    // Up to six single-brace groups fill, in order: check, check2, message, dictionary check,
    // dictionary table and dictionary join text. A double brace at any point starts the section
    // instead.
    if(state <= st_brace) {
     if(z_n.prog_left_b("{")) {
      // After a {, the cursor is saved. A second { means a section; otherwise the cursor returns
      // to the saved point and the group runs to }.
      section_start= z_n.prog_n.i;
      if(z_n.prog_left_b("{")) {
       state= st_section;
       continue;
      }
      z_n.prog_n.i= section_start;
      if(!z_n.prog_word_b(w_s_n , "}")) {
       state= st_error;
       break;
      }
      w_data_n.check_s= w_s_n.s;
     }
     if(z_n.prog_left_b("{")) {
      section_start= z_n.prog_n.i;
      if(z_n.prog_left_b("{")) {
       state= st_section;
       continue;
      }
      z_n.prog_n.i= section_start;
      if(!z_n.prog_word_b(w_s_n , "}")) {
       state= st_error;
       break;
      }
      w_data_n.check2_s= w_s_n.s;
     }
     if(z_n.prog_left_b("{")) {
      section_start= z_n.prog_n.i;
      if(z_n.prog_left_b("{")) {
       state= st_section;
       continue;
      }
      z_n.prog_n.i= section_start;
      if(!z_n.prog_word_b(w_s_n , "}")) {
       state= st_error;
       break;
      }
      w_data_n.message_s= w_s_n.s;
     }
     if(z_n.prog_left_b("{")) {
      section_start= z_n.prog_n.i;
      if(z_n.prog_left_b("{")) {
       state= st_section;
       continue;
      }
      z_n.prog_n.i= section_start;
      if(!z_n.prog_word_b(w_s_n , "}")) {
       state= st_error;
       break;
      }
      w_data_n.dictionary_check_s= w_s_n.s;
     }
     if(z_n.prog_left_b("{")) {
      section_start= z_n.prog_n.i;
      if(z_n.prog_left_b("{")) {
       state= st_section;
       continue;
      }
      z_n.prog_n.i= section_start;
      if(!z_n.prog_word_b(w_s_n , "}")) {
       state= st_error;
       break;
      }
      w_data_n.dictionary_table_s= w_s_n.s;
     }
     if(z_n.prog_left_b("{")) {
      section_start= z_n.prog_n.i;
      if(z_n.prog_left_b("{")) {
       state= st_section;
       continue;
      }
      z_n.prog_n.i= section_start;
      if(!z_n.prog_word_b(w_s_n , "}")) {
       state= st_error;
       break;
      }
      w_data_n.dictionary_left_s= w_s_n.s;
     }
     // After six groups, {{ still starts a section. A single { is not read as a group, so the
     // cursor returns to before it and the rest of the line becomes the title.
     section_start= z_n.prog_n.i;
     if(z_n.prog_left_b("{"))
      if(z_n.prog_left_b("{")) {
       state= st_section;
       continue;
      }
     z_n.prog_n.i= section_start;
     state= st_data_end;
     continue;
    }
    // section_start marks the text right after {{. It is set only on first entry, so
    // st_section_next keeps it across passes.
    if(state <= st_section)
     section_start= z_n.prog_n.i;
    if(state <= st_section_next)
    {
     // Text is read up to each }. A } without another } right after it belongs to the section, so
     // reading continues until }} ends it. The section must close on this line.
     if(!z_n.prog_word_b(w_s_n, "}")) {
      state= st_error;
      break;
     }
     section_end= z_n.prog_n.i;
     if(!z_n.prog_left_b("}"))
     {
      state= st_section_next;
      continue;
     }
     // section1_s becomes the trimmed text between {{ and the closing }}.
     w_data_n.section1_s= z_n.trim_s(z_n.substring_s(
      z_n.prog_s_n.s, section_start, section_end - section_start - 1));
    }
    // Finishing the field: any text left on the line becomes the title, replacing the one made
    // from the name.
    if(state <= st_data_end)
    {
     if(z_n.length(z_n.prog_s_n.s) > z_n.prog_n.i) {
      w_data_n.title_s= z_n.substring_s(
       z_n.prog_s_n.s, z_n.prog_n.i);
     }
     // Names starting with Z_ default to mark1 *, and to mark2 O when mark2 is unset.
     if(' ' == w_data_n.mark1_c && z_n.starts_with_b(dot_name_s,
      "Z_")) {
      w_data_n.mark1_c= '*';
      if(' ' == w_data_n.mark2_c)
      w_data_n.mark2_c= 'O';
     }
     // Key fields (K) are added to program_name_key_s, and the last DATA key index is kept. Plain
     // DATA fields are added to program_name_data_s. Each list uses its own separator field, which
     // becomes a comma after the first name.
     if('K' == w_data_n.mark1_c
      && !z_n.equal_b(cmd_s, "WORK")) {
      if(z_n.equal_b(cmd_s, "DATA")) {
       data_key_cnt= z_n.count(data_a) - 1;
      }
      program_name_key_s +=
       program_name_key_sep_s + dot_name_s;
      program_name_key_sep_s= ",";
     }
     else if(' ' == w_data_n.mark1_c
      && z_n.equal_b(cmd_s, "DATA")) {
      program_name_data_s +=
       program_name_data_sep_s + dot_name_s;
      program_name_data_sep_s= ",";
      // A C_3 control flag of 2 is cleared once a plain DATA field exists.
      if(2 == CONTROL_IX[C_3]) {
       CONTROL_IX[C_3]= 0;
      }
     }
     // Each DATA field name is collected in two comma lists: as written, and as its SQL alias
     // column name.
     if(z_n.equal_b(cmd_s, "DATA")) {
      data_all_s +=
       (z_n.equal_b(data_all_s, "") ? "" : ",")
       + w_data_n.name_s;
      data_all_sql_s += (z_n.equal_b(data_all_sql_s, "")
       ? "" : ",")
       + z_mt_n.set_alias_column_name_s(w_data_n.name_s);
     }
     // Input fields (mark2 blank, /, ! or #) move forward the index of the last input DATA or SET
     // field.
     if(z_n.equal_b(w_data_n.mark2_c, ' ', '/', '!', '#')) {
      if(z_n.equal_b(cmd_s, "DATA")) {
       data_input_end_cnt= z_n.count(data_a) - 1;
      }
      else if(z_n.equal_b(cmd_s, "SET")) {
       set_input_end_cnt= z_n.count(set_a) - 1;
      }
     }
     clear_sw= 0;
     alias1_n= new ii_zz_l();
     alias2_n= new ii_zz_l();
     alias3_n= new ii_zz_l();
     alias4_n= new ii_zz_l();
     // alias_s returns x_s and fills four flag holders; the flags decide below which check and
     // section texts stay.
     z_n.x_s= z_mt_n.alias_s(alias1_n, alias2_n, alias3_n, alias4_n, w_data_n);
     edit_n= new ii_zz_l();
     table_name_n= new ii_zz_l();
     table_data_n= new ii_zz_l();
     table_type_n= new ii_zz_l();
     // For SECTION1, SECTION2, SELECT... and LISTBOX... dictionary checks, the dictionary table is
     // compared with the base table.
     if(z_n.equal_b(w_data_n.dictionary_check_s,
      "SECTION1", "SECTION2")
      || z_n.starts_with_b(w_data_n.dictionary_check_s, "SELECT")
      || z_n.starts_with_b(w_data_n.dictionary_check_s, "LISTBOX")) {
      z_mt_n.edit_b(edit_n, w_data_n.dictionary_table_s);
      z_mt_n.edit_b(table_name_n, table_s);
      // clear_sw 9 drops the section, check and check2 texts in two cases: the dictionary table
      // equals the base table with no SAME control, or the fourth alias flag is 0.
      if(z_n.equal_b(edit_n.s, table_name_n.s)
       && 0 == CONTROL_IX[C_SAME] || 0 == alias4_n.i) {
       clear_sw= 9;
       w_data_n.section1_s= "";
      }
      else {
       // Otherwise, when &alias.TABLE holds a value, it must name the same table as the dictionary
       // table.
       if(get_data_b(table_data_n, table_type_n, "&" + z_n.x_s + ".TABLE")) {
        z_mt_n.edit_b(table_name_n, table_data_n.s);
        if(!z_n.equal_b(edit_n.s, table_name_n.s)) {
         z_n.err_s= "not equal (table name) (&"
          + z_n.x_s + ")!='" + z_n.dot_string_s(edit_n.s) + "'";
         state= st_error;
         break;
        }
        if(0 != alias3_n.i || 0 != alias1_n.i
         || z_n.equal_b(w_data_n.mark2_c, 'O', 'N')) {
         // This applies when alias flag 3 or 1 is set or mark2 is O or N. SELECT and LISTBOX
         // checks, and O and N marks, drop the section. A SECTION2 check keeps SQL_SET{ and the
         // text from its first } on, so "SQL_SET{A=B}C" becomes "SQL_SET{}C".
         if(z_n.starts_with_b(w_data_n.dictionary_check_s, "SELECT")
          || z_n.starts_with_b(w_data_n.dictionary_check_s, "LISTBOX")
          || z_n.equal_b(w_data_n.mark2_c, 'O', 'N')) {
          w_data_n.section1_s= "";
         }
         else if(z_n.equal_b(w_data_n.dictionary_check_s, "SECTION2")) {
          if(z_n.starts_with_b(w_data_n.section1_s, "SQL_SET{")) {
           if(7 < (brace_ix= z_n.index(w_data_n.section1_s, '}'))) {
            w_data_n.section1_s=
             z_n.substring_s(w_data_n.section1_s, 0, 8)
             + z_n.substring_s(w_data_n.section1_s, brace_ix);
           }
          }
         }
        }
       }
      }
     }
     else
     {
      // Without a dictionary check, a check2 that starts with SELECT is dropped, and alias flag 2
      // drops check, check2 and the section.
      if(z_n.starts_with_b(z_n.trim_s(z_n.upper_s(
       w_data_n.check2_s)), "SELECT "))
       w_data_n.check2_s= "";
      if(0 != alias2_n.i)
       w_data_n.check2_s= w_data_n.check_s= 
        w_data_n.section1_s= "";
     }
     if(9 == clear_sw) {
      w_data_n.section1_s= w_data_n.check2_s=
       w_data_n.check_s= "";
     }

     // A WORK field returns sw_data to the section it interrupted.
     if(z_n.equal_b(cmd_s, "WORK"))
      sw_data= sw_data_save;
    }
    // Next line: three entries further on.
    if(state <= st_next)
     program_cnt= program_cnt + 3;
    // When program_cnt reaches the end of the innermost COPY, reading returns to the saved line
    // and both stacks lose their top entry. st_copy_end repeats, so COPYs ending on the same line
    // unwind together.
    if(state <= st_copy_end) {
     if(z_n.count(copy_end_a) > 0)
      if((int)z_n.get_n(copy_end_a,
       z_n.count(copy_end_a) - 1) <= program_cnt) {
       program_cnt= (int)z_n.get_n(copy_save_a,
        z_n.count(copy_save_a) - 1);
       z_n.remove_v(copy_end_a, z_n.count(copy_end_a) - 1);
       z_n.remove_v(copy_save_a, z_n.count(copy_save_a) - 1);
       state= st_copy_end;
       continue;
      }
     state= st_fetch;
     continue;
    }
    // Loop pass: the count rises and reading resumes at the line after the REPEAT= line.
    if(state <= st_repeat) {
     repeat_cnt++;
     program_cnt= repeat_start;
     state= st_fetch;
     continue;
    }
    if(state <= st_repeat0) {
     repeat0_cnt++;
     program_cnt= repeat0_start;
     state= st_fetch;
     continue;
    }
    if(state <= st_repeat2) {
     repeat2_cnt++;
     program_cnt= repeat2_start;
     state= st_fetch;
     continue;
    }
    // At the end of the script, loops with passes left run first: REPEAT2, then REPEAT, then
    // REPEAT0.
    if(state <= st_end) {
     if(repeat2_cnt < repeat2_max) {
      state= st_repeat2;
      continue;
     }
     if(repeat_cnt < repeat_max) {
      state= st_repeat;
      continue;
     }
     if(repeat0_cnt < repeat0_max) {
      state= st_repeat0;
      continue;
     }
     // A time job needs no screen. When program_no is below the list size, sw_program gets the
     // last list index and the call returns before any layout.
     if(z_n.equal_b(z_n.main_program_s, "TIME")) return true;
     if(program_no < z_n.count(z_mt_n.program_list_n.a)) {
      z_n.sw_program= z_n.count(z_mt_n.program_list_n.a) - 1;
      return true;
     }
     // SET fields from index 1 are laid out left to right on an 80-column screen. Each gets its
     // title, a key mark (+ for a key, * otherwise) and an input mark (# for input, = for
     // display), followed by the field.
     for(ix= 1; ix < z_n.count(set_a); ix++) {
      w_data_n= (ii_data_l)z_n.get_n(set_a, ix);
      if('K' == w_data_n.mark1_c && 'O' != w_data_n.mark2_c) {
       sw_set_key_input_b= true;
      }
      if('K' == w_data_n.mark1_c) {
       key_mark_s= "+";
      }
      else {
       key_mark_s= "*";
      }
      if(z_n.equal_b(w_data_n.mark2_c, ' ', '!', '/', '#')) {
       sw_set_input_b= true;
       input_mark_s= "#";
       if(0 == set_start)
        set_input_start= ix;
       set_start= 1;
      }
      else
      {
       // N fields get width 80 when unsized and are not placed.
       if('N' == w_data_n.mark2_c) {
        if(0 == w_data_n.length0) w_data_n.length0= 80;
         continue;
       }
       input_mark_s= "=";
      }
      title_n= new ii_zz_l();
      z_mt_n.edit_b(title_n, w_data_n.title_s);
      w_data_n.title_s= title_n.s;
      label_s= w_data_n.title_s + key_mark_s + input_mark_s;
      label_length= z_n.form_length(label_s);
      // Numeric types default type2 to Z and turn C into E.
      if(z_n.equal_b(w_data_n.type1_s, "+", "-")) {
       if(' ' == w_data_n.type2_c) {
        w_data_n.type2_c= 'Z';
       }
       else if('C' == w_data_n.type2_c) {
        w_data_n.type2_c= 'E';
       }
      }
      // An unsized field takes the rest of the line after its label, or 79 minus the label width
      // when that rest is below 1.
      if(0 == w_data_n.length0) {
       ix2= 80 - (set_column + label_length);
       if(1 > ix2) ix2= 79 - label_length;
       w_data_n.length0= ix2;
       w_data_n.length1= ix2;
      }
      if(-1 == click_set_top) {
       click_set_top= set_line;
      }
      // The label wraps to a new line when label and field together pass column 80. A field too
      // wide to share a line with its label is left out of that sum.
      if(80 < set_column + label_length + ((81 > label_length + w_data_n.length0) ?
       w_data_n.length0: 0)) {
       set_line++;
       set_column= 1;
      }
      display_v(label_s, set_line, set_column, label_length, 'N');
      set_column += label_length;
      // The field itself wraps when it does not fit after the label.
      if(80 < set_column + w_data_n.length0) {
       set_line++;
       set_column= 1;
      }
      if(13 < set_line) {
       z_n.err_s= "over (display 10 line SET=)";
       state= st_error;
       break;
      }
      w_data_n.line= set_line;
      // A field not at column 1 starts one column after its label. With set_column 1, label width
      // 6 and field width 10, the label takes columns 1-6, the field starts at 8, and the next
      // label at 18 plus the filler.
      w_data_n.column= set_column
       + ((1 == set_column) ? 0: 1);
      set_column += w_data_n.length0;
      set_column += 1 + w_data_n.filler;
      click_set_bottom= set_line;
     }
     if(st_error <= state) {
      break;
     }
     if(-1 == click_set_top) {
      click_set_bottom= click_set_top= 2;
     }
     // The last input field with a blank mark2 gets / for DATA or # for SET.
     if(-1 != data_input_end_cnt)
      if(' ' == ((ii_data_l)z_n.get_n(data_a,
       data_input_end_cnt)).mark2_c)
       ((ii_data_l)z_n.get_n(data_a,
        data_input_end_cnt)).mark2_c= '/';
     if(-1 != set_input_end_cnt)
      if(' ' == ((ii_data_l)z_n.get_n(set_a,
       set_input_end_cnt)).mark2_c)
       ((ii_data_l)z_n.get_n(set_a,
        set_input_end_cnt)).mark2_c= '#';
     first_b= true;
     indent= 0;
     // INPUT screens indent the first field line to 13; OUTPUT screens with the C_0 control indent
     // it to 2.
     if(z_n.equal_b(program_s, "INPUT")) {
      indent= 13;
     }
     else if(z_n.equal_b(program_s, "OUTPUT")
      && 1 == CONTROL_IX[C_0]) {
      indent= 2;
     }
     ix= 0; ix2= 0; data_no= 0;
     for(; ix < z_n.count(form_a); ix++) {
      form_column= 1;
      from_ix= 0;
      // Form lines are encoded: tabs become spaces, and each run of @ becomes a tab followed by a
      // character whose code is the run length. "No @@@@@ Qty" becomes "No ", a tab, the character
      // with code 5, and " Qty".
      form_line_s= z_n.replace_s((string)z_n.get_n(form_a, ix), '\t',
       ' ');
      work_s= "";
      for(from_ix= to_ix= 0; from_ix < z_n.length(form_line_s); from_ix= ix2) {
       if(-1 == (to_ix= z_n.index(form_line_s, '@', from_ix))) {
        work_s += z_n.substring_s(form_line_s, from_ix);
        break;
       }
       ix2= to_ix;
       for(; ix2 < z_n.length(form_line_s); ix2++) {
        if(z_n.get_c(form_line_s, ix2) != '@') {
         break;
        }
       }
       work_s += z_n.substring_s(form_line_s, from_ix, to_ix - from_ix) + '\t'
        + ((char)(ix2 - to_ix));
      }
      // The encoded line is edited, then split at each tab into literal text and fields.
      title_n= new ii_zz_l();
      z_mt_n.edit_b(title_n, work_s);
      work_s= title_n.s;
      for(from_ix= to_ix= 0; from_ix < z_n.length(work_s);) {
       if(-1 == (to_ix= z_n.index(work_s, '\t', from_ix))) {
        to_ix= z_n.length(work_s);
       }
       else {
        // Without FORM0=, the repeating part starts at the first form line that holds a field.
        if(-1 == form_occurs_start) {
         form_occurs_start= ix;
        }
        // At the first field, data_a[0] is put on that line. If the line's first non-space
        // character lies left of the indent, spaces are added in front: with indent 13, text at
        // column 0 gets 13 spaces.
        if(first_b) {
         first_b= false;
         if(0 < indent) {
          ((ii_data_l)z_n.get_n(data_a, 0)).line= ix;
          for(char_ix= 0; char_ix < z_n.length(work_s); char_ix++) {
           if(z_n.get_c(work_s, char_ix) == ' ')
            continue;
           if(char_ix < indent) {
            char_ix= indent - char_ix;
            work_s= z_n.pad_end_s("", char_ix, ' ') + work_s;
            to_ix += char_ix;
           }
           break;
          }
          indent= 0;
         }
        }
       }
       // Leading spaces only move the column.
       while(z_n.length(work_s) > from_ix && z_n.get_c(work_s, from_ix) == ' ')
       {
        from_ix++;
        form_column++;
       }
       // Text before a field becomes a form_data_a entry with its line, column and trimmed width.
       // One column is added when the text ends right at the field.
       if(from_ix < to_ix) {
        text_n= new ii_data_l(z_n);
        text_n.data_s= z_n.substring_s(work_s,from_ix, to_ix - from_ix);
        text_n.line= ix;
        text_n.column= form_column;
        if(0 < to_ix && ' ' != z_n.get_c(work_s, to_ix - 1)) form_column++;
        form_column += z_n.form_length(text_n.data_s);
        text_n.data_s= z_n.trim_end_s(text_n.data_s);
        text_n.length0= z_n.form_length(text_n.data_s);
        text_n.length1= z_n.form_length(text_n.data_s);
        text_n.org_color_v("N", z_n);
        if(0 < text_n.length0)
         z_n.add_v(form_data_a, text_n);
        // form_width_v widens the form whenever a column passes form_x_max.
        if(form_x_max < form_column) {
         form_width_v(form_column);
        }
       }
       if(to_ix == z_n.length(work_s)) {
        break;
       }
       // Each field goes to the next data_a entry not marked N, starting at index 1. Once no entry
       // is left, the rest of the line is not read.
       data_no++;
       while(data_no < z_n.count(data_a) &&
        'N' == ((ii_data_l)z_n.get_n(data_a, data_no)).mark2_c) { 
        data_no++; 
       }
       if(data_no >= z_n.count(data_a)) {
        break;
       }
       if(0 == ((ii_data_l)z_n.get_n(data_a, data_no)).line)
        ((ii_data_l)z_n.get_n(data_a, data_no)).line= ix;
       if(0 == ((ii_data_l)z_n.get_n(data_a, data_no)).column)
        ((ii_data_l)z_n.get_n(data_a, data_no)).column= form_column;
       // The character after the tab holds the run length.
       field_length= z_n.get_c(work_s, to_ix + 1);
       // An unsized field takes the run length, and numeric types keep only the digits. Cut one
       // for the - sign and one for the point; unless type2 is C or E, also cut one per four
       // columns for separators. For a run of 9, type +, 2 decimals, type2 Z: cut 1 + (9-1-2)/4 =
       // 2, so length1 is 7.
       if(0 == ((ii_data_l)z_n.get_n(data_a, data_no)).length0) {
        ((ii_data_l)z_n.get_n(data_a, data_no)).length0= field_length;
        ((ii_data_l)z_n.get_n(data_a, data_no)).length1=
         ((ii_data_l)z_n.get_n(data_a, data_no)).length0;
        if(z_n.equal_b(z_n.get_c(((ii_data_l)z_n.get_n(data_a,
         data_no)).type1_s, 0), '+', '-')) {
         cut_length= 0;
         if('-' == z_n.get_c(((ii_data_l)z_n.get_n(data_a,
          data_no)).type1_s, 0)) {
          cut_length++;
         }
         if(0 < ((ii_data_l)z_n.get_n(data_a, data_no)).length2) {
          cut_length++;
         }
         if(!z_n.equal_b(((ii_data_l)z_n.get_n(data_a, data_no)).type2_c,
          'C', 'E')) {
          cut_length += (((ii_data_l)z_n.get_n(data_a, data_no)).length1
           - cut_length - ((ii_data_l)z_n.get_n(data_a, data_no)).length2) / 4;
         }
         ((ii_data_l)z_n.get_n(data_a, data_no)).length1=
          ((ii_data_l)z_n.get_n(data_a, data_no)).length1 - cut_length;
        }
       }
       // Skip the tab and the length character.
       from_ix= to_ix + 2;
       form_column += ((ii_data_l)z_n.get_n(data_a, data_no)).length0;
       // A run wider than the field leaves the remainder blank. A field wider than its run takes
       // over up to that many following spaces, and gets one column of gap if text follows right
       // after.
       if(field_length > ((ii_data_l)z_n.get_n(data_a, data_no)).length0) {
        form_column += field_length - ((ii_data_l)z_n.get_n(data_a, data_no)).length0;
       }
       else {
        for(ix2= ((ii_data_l)z_n.get_n(data_a, data_no)).length0
         - field_length; 0 < ix2 && from_ix < z_n.length(work_s); ix2--, from_ix++) {
         if(z_n.get_c(work_s, from_ix) != ' ') {
          break;
         }
        }
        if(from_ix < z_n.length(work_s) && z_n.get_c(work_s, from_ix) != ' ') {
         form_column++;
        }
       }
       if(form_x_max < form_column) {
          form_width_v(form_column);
       }
      }
     }
     // Data entries not placed in the form each get a new empty form line, at column indent plus
     // one.
     if(0 != z_n.count(form_a)) {
      data_no++;
      for(; data_no < z_n.count(data_a); data_no++) {
       if('N' != ((ii_data_l)z_n.get_n(data_a, data_no)).mark2_c) {
        if(first_b) {
         first_b= false;
         ((ii_data_l)z_n.get_n(data_a, 0)).line= ix;
         if(-1 == form_occurs_start)
          form_occurs_start= ix;
        }
        if(0 == ((ii_data_l)z_n.get_n(data_a, data_no)).line)
         ((ii_data_l)z_n.get_n(data_a, data_no)).line= ix;
        if(0 == ((ii_data_l)z_n.get_n(data_a, data_no)).column)
         ((ii_data_l)z_n.get_n(data_a, data_no)).column=
          indent + 1;
        indent= 0;
        z_n.add_v(form_a, "");
        ix++;
       }
      }
     }
     // With no form lines, ii_format_l.format builds the layout.
     if(0 == z_n.count(form_a)) {
      ii_format_l.format(z_n, z_mt_n);
     }
     else if('M' == z_mt_n.program_c
      || z_n.equal_b(program_s, "NOT")) {
      scroll_y_line_top= 4;
      for(ix= 0; ix < z_n.count(form_data_a); ix++)
       display_v(1, (ii_data_l)z_n.get_n(form_data_a,
        ix), line_offset + line_start - 1, column_offset);
      line_max= line_start + z_n.count(form_a) - 1;
      if(line_max > form_y_max)
       form_high_v(line_max);
      else if(0 == CONTROL_IX[C_HIGH]) {
       form_y_max= line_max;
       sw_resize_b= true;
      }
      for(ix= data_start; ix < z_n.count(data_a); ix++)
       display_v(1, (ii_data_l)z_n.get_n(data_a,
        ix), line_offset + line_start - 1, column_offset);
     }
     else
     {
      // Other programs show a list. The lines before form_occurs_start are drawn once, and the
      // rest are repeated for each record row between two separator lines.
      sw_y_scroll= 2;
      sw_resize_b= true;
      y_largechange= y_maximum= 0;
      if(-1 == line_start) {
       line_offset= 1;
       line_start= 3;
      }
      else {
       line_offset= z_n.count(form_a) - form_occurs_start;
       if(4 > click_set_bottom) {
        line_start= 5;
       }
       else {
        line_start= click_set_bottom + 2;
       }
       click_data_top= line_start - 1;
       if(line_offset != 0 && !z_n.equal_b(program_s, "NOT")) {
        // Records that fit: the desktop height (or form_y_max with HIGH), minus the list top,
        // minus 1, minus the header lines, divided by rows per record, and capped by LINE=. With
        // height 30, click_data_top 4, form_occurs_start 1 and 2 rows per record: (30-4-1-1)/2 =
        // 12.
        line_occurs= ((CONTROL_IX[C_HIGH] == 0 ?
           z_mt_n.form_y_desktop: form_y_max)
         - click_data_top - 1 - form_occurs_start)
         / line_offset;
        if(0 != line_default && line_occurs > line_default) {
         line_occurs= line_default;
        }
       }
       if(0 < form_occurs_start) {
        form_display_v(0, form_occurs_start - 1,
         line_start);
       }
       // At least one record row is shown.
       if(0 == line_occurs) {
        line_occurs= 1;
       }
       for(data_no= line_start, ix= 0;
        ix < line_occurs; ix++) {
        form_display_v(form_occurs_start,
         z_n.count(form_a), data_no);
        data_no += line_offset;
       }
       // Separator lines of = mark the top and bottom of the list; the bottom position also sets
       // the form height.
       w_s_n.s= z_n.pad_end_s("", z_n.X_MAX, '=');
       paint_list_n.add_v(w_s_n.s, click_data_top, 1,
        z_n.X_MAX, z_n.font_s,
        z_n.Font_n, z_n.Brush_nx[z_mt_n.BACKCOLOR], z_n, z_mt_n);
       data_no += form_occurs_start;
       form_y_max= data_no + 1;
       click_data_bottom= data_no;
       paint_list_n.add_v(w_s_n.s, click_data_bottom, 1,
        z_n.X_MAX, z_n.font_s,
        z_n.Font_n, z_n.Brush_nx[z_mt_n.BACKCOLOR], z_n, z_mt_n);
       column_occurs= 1;
      }
     }
     // form_data_b(0) fills the fields; if it fails, the method returns false.
     if(!form_data_b(0)) {
      return false;
     }
     // SET fields with a nonzero width get their painted box.
     for(set_no= 1; set_no < z_n.count(set_a); set_no++) {
      w_data_n= (ii_data_l)z_n.get_n(set_a, set_no);
      if('N' != w_data_n.mark2_c && 0 != w_data_n.length0) {
       paint_list_n.add_v("", w_data_n.line,
        w_data_n.column, w_data_n.length0, w_data_n.font_s,
         w_data_n.Font_n, w_data_n.org_Brush_n, z_n, z_mt_n);
      }
     }
     form_max= line_occurs * column_occurs;
     record_limit= record_down_limit= 0;
     z_n.clear_v(sql0_a);
     // INPUT screens allow one record per row. Each row gets a -1 message entry and three empty
     // SQL strings per data field. record_down_limit is set unless the C_2 or C_MAX control is on.
     // data_a[0] becomes the one-column _START field.
     if(z_n.equal_b(program_s, "INPUT")) {
      ((ii_data_l)z_n.get_n(data_a, 0)).column= 12;
      z_n.clear_v(msg_a);
      record_limit= form_max;
      if(CONTROL_IX[C_2] == 0 && 0 == CONTROL_IX[C_MAX]) {
       record_down_limit= record_limit;
      }
      for(ix= 0; form_max > ix; ix++ ) {
       z_n.add_v(msg_a, -1);
       for(ix2= 0; z_n.count(data_a) > ix2; ix2++) {
        z_n.add_v(sql0_a, "");
        z_n.add_v(sql0_a, "");
        z_n.add_v(sql0_a, "");
       }
      }
     }
     else {
      ((ii_data_l)z_n.get_n(data_a, 0)).column= 1;
     }
     ((ii_data_l)z_n.get_n(data_a, 0)).length0= 1;
     ((ii_data_l)z_n.get_n(data_a, 0)).length1= 1;
     ((ii_data_l)z_n.get_n(data_a, 0)).title_s= "_START";
     // With scroll mode 1, the page is the visible height, and the scroll maximum is rounded up to
     // whole pages minus one. Taking form_y_max 30 and line_max 50: the page is 27, 47 lines round
     // up to 54, y_maximum is 53, and scroll_cnt_max is 20.
     if(1 == sw_y_scroll) {
      sw_resize_b= true;
      scroll_y_line_top= 4;
      if(0 == CONTROL_IX[C_HIGH]) {
       form_y_max= z_mt_n.form_y_desktop;
      }
      form_max= y_largechange= form_y_max - scroll_y_line_top + 1;
      y_maximum= line_max - scroll_y_line_top + 1;
      y_maximum= (y_maximum / y_largechange +
       ((y_maximum % y_largechange == 0) ? 0: 1))
       * y_largechange - 1;
      scroll_cnt_start= 0;
      scroll_cnt_max= line_max - form_y_max;
     }
     if(sw_resize_b) {
      z_mt_n.sc_n.resize_v(1);
     }
     z_mt_n.title_bar_v();
     if(z_n.equal_b(z_n.test_s, "TEST")) {
      display_v("****[ TEST ]****", 1, 1, 16, 'R');
      z_n.head_c= 'R';
     }
     else {
      display_v(z_n.person_name_s, 1, 1, 16, 'N');
      z_n.head_c= 'N';
     }
     display_v(('M' == z_mt_n.program_c) ?
      "[" + z_n.title_s + "]":
      "(" + z_n.job_name_s + ")", 1, 28, 32,
      z_n.head_c);
     // This applies to the first program of a job that is not of kind M or F, when menu security
     // is not X. The person security is cleared unless the pass date equals the first eight
     // characters of today's date-time text. If it is still set and menu security is not A, a true
     // password_b(1) leads to st_begin2; otherwise a person and password prompt is shown.
     if(!z_n.equal_b(z_n.menu_security_s, "X")
      && 'M' != z_mt_n.program_c
      && 'F' != z_mt_n.program_c && 1 == program_no) {
      if(z_n.equal_b(z_mt_n.pass_date_s, "")
       || !z_n.equal_b(z_mt_n.pass_date_s,
        z_n.substring_s(z_n.date_time_s(
         z_n.date_time_now_s(), 0), 0, 8))) {
       z_n.person_security_s = "";
      }
      if(!z_n.equal_b(z_n.menu_security_s, "A")
       && !z_n.equal_b(z_n.person_security_s, "")) {
       if(password_b(1)) {
        state= st_begin2;
        continue;
       }
      }
      column= line= 0;
      display_v((string)z_n.get_n(z_n.lang_a,
       z_mt_n.txt_person), 2, 4,
       z_mt_n.txt_person_cnt, 'N');
      display_v((string)z_n.get_n(z_n.lang_a,
       z_mt_n.txt_password), 2, 14 + z_mt_n.txt_person_cnt,
       z_mt_n.txt_password_cnt, 'N');
      // Input runs on the security fields: PASSWORD is cleared and shown, then PERSON is filled
      // from person_s and shown, and main_v starts the input.
      now_a= z_n.security_a;
      now_kind_s= "PASSWORD";
      now_n= (ii_data_l)z_n.get_n(z_n.security_a, PASSWORD);
      now_n.data_s= "";
      display_v(2);
      now_cnt= PERSON;
      now_n= (ii_data_l)z_n.get_n(now_a, now_cnt);
      now_n.data_s= z_n.person_s;
      display_v(2);
      main_v(Keys.None, false, 0);
      return true;
     }
    }
    // Reached only from the password step.
    if(state <= st_begin2) {
     begin2_v();
     return true;
    }
   }
   // Fills err_s for the detailed error states from the item that failed.
   if(st_bad_name == state) {
    z_n.err_s= "bad name \""
     + w_s_n.s + "\"";
   }
   else if(st_bad_type1 == state) {
    z_n.err_s= "bad type1 \""
     + z_n.trim_s(sx[2]) + "\"";
   }
   else if(st_bad_type2 == state) {
    z_n.err_s= "bad type2 \""
     + z_n.trim_s(sx[3]) + "\"";
   }
   else if(st_bad_mark == state) {
    z_n.err_s= "bad mark \""
     + z_n.get_c(sx[0],ix) + "\"";
   }
   else if(st_bad_filler == state) {
    z_n.err_s= "not numeric or < 1 filler \""
     + z_n.trim_s(sx[1]) + "\"";
   }
   // err2_s names the failing line: the program name for its file number (0 counts as 9), the
   // sequence padded to six digits, and the line text after substitution.
   if(st_error <= state) {
    if(z_n.equal_b(file_no_s, "")) {
     z_n.err2_s= "";
    }
    else {
     ix= z_n.to_int(file_no_s);
     if(0 == ix) ix= 9;
     z_n.err2_s= 
      ((z_n.count(z_n.program_name_a) > ix)
      ? (string)z_n.get_n(z_n.program_name_a, ix)
      : "") + " [" + z_n.pad_start_s(seq_s, 6, '0')
      + "] " + z_n.prog_s_n.s;
    }
    z_n.err3_s= "";
    z_mt_n.sw_err= z_n.SW_ABORT;
    return false;
   }
   return false;
  
  }
 
}
