public partial class ii_program_l {
/// <summary>
/// Resolves one placeholder, the text s1_si followed by s2_si, into a value in s_ni.s and a
/// one-character type mark in type_c_ni.c. It returns false on failure, after setting z_n.err_s or
/// through set_data_err_b / set_data_err2_b. The marks used here are '-' for a literal number, '+'
/// for a computed number, ' ' for text, or the first letter of an item's type1_s. Many branches
/// also update fields that later placeholders read, such as o_sql_s, where_and_s, order_by_s,
/// group_by_s and continue_s. sw_ii 1 makes an unknown '#' name an error.
/// </summary>
private bool get_data_b(ii_zz_l s_ni, ii_zz_l type_c_ni, string s1_si, string s2_si, int sw_ii) {
  string src_s, value_s, suffix_s, key_s;
  ii_data_l data_n;
  ii_zz_l from_ni, length_ni, pos_ni, word_ni, end_ni;
  from_ni = new ii_zz_l();
  length_ni = new ii_zz_l();
  int wrap_i;
  // -1 in from_ni means no "[from;length]" slice was given, and -1 in length_ni means no length;
  // the output step tests from_ni for -1 before calling set_unicode_s.
  from_ni.i = -1;
  length_ni.i = -1;
        int fill_i;
        int state_i;
        int hex_i;

  string like_s, quote_s, tail_s, head_s;
  int dot_i;
  string mark_s, like_kind_s, op_s, op2_s;

  string g_na, g_dt, g_nm, g_wd, g_w1, g_w2, g_w3, g_du;
  int g_ix, g_ct, g_ps, g_st, g_kd, g_pc, g_cnt, g_bv, g_bw, g_k, g_m, g_cd, g_js;
  bool g_fg, g_io, g_cg;
  string[] g_wx, g_vy;
  ii_zz_l g_rv, g_rt, g_ed, g_v1nx, g_v2nx, g_cx, g_dx;

  // The error paths below pass only s2_si to set_data_err_b, not the joined text.
  src_s = s1_si + s2_si;
  // Outputs are cleared first, so an early return leaves an empty value and a blank type unless a
  // branch set them.
  s_ni.s = "";
  type_c_ni.c = ' ';

  wrap_i = 0;
  // fill_i starts at 1 and becomes 0 only when the slice is written with a doubled ";;"; it is the
  // last argument of set_unicode_s.
  fill_i = 1;
  value_s = "";
  suffix_s = "";

        // data_n starts as an empty item, so it is null at the end only after stages 5 and 6 clear
        // it.
        data_n = new ii_data_l();
        pos_ni = new ii_zz_l();
        word_ni = new ii_zz_l();
        end_ni = new ii_zz_l();
        like_s = " LIKE ";
        quote_s = "'";

  tail_s = "";
  head_s = "";
  dot_i = -5;
  mark_s = "";
  like_kind_s = "";
  op_s = "";
  op2_s = "";

  // An empty placeholder yields an empty value with a blank type.
  if (z_n.equal_b(src_s, "")) {
    s_ni.s = "";
    return true;
  }

  // Text wrapped in single quotes is a literal: the outer quotes are removed and each doubled
  // quote is halved, so 'it''s' yields it's. At least two characters are needed, so a lone quote
  // is not taken as a literal.
  if (1 < z_n.length(src_s) && '\'' == z_n.get_c(src_s, 0) && '\'' == z_n.get_c(src_s, z_n.length(src_s) - 1)) {
    s_ni.s = z_n.replace_s(z_n.substring_s(src_s, 1, z_n.length(src_s) - 2), "''", "'");
    return true;
  }

  // Names are matched in upper case, so every case label and prefix test below is written in
  // capitals; _L( and _P( rebuild lower case themselves.
  key_s = z_n.trim_s(z_n.upper_s(src_s));
        // Stage numbers for the dispatch below. The tail tests each stage with >=, so a branch
        // that sets a low stage also runs every later step. Stage 2 looks the name up in data_a,
        // set_a and work_a. Stage 3 copies that result, and 4 takes value and type from data_n.
        // Stage 5 marks the type '+', 6 clears data_n, and 7 slices and applies the '@' suffix.
        // Stage 8 skips all of this because s_ni.s is already set.
        const int after_while_loop_g = 1;
        const int break_while_loop_g = 2;
        const int next_if_h = 3;
        const int after_word_ii = 4;
        const int after_l_if_h = 5;
        const int next_l_if_h = 6;
        const int after_get_data_number_h = 7;
        const int after_get_data_s1_s2_h = 8;
        const int bc_begin_g = 0;

        state_i = bc_begin_g;

        // A '[' after the first character starts a slice such as NAME[3;2]; a '[' at position 0
        // fails the 0 < test, so the whole text stays the name. The loop body runs once and leaves
        // with break.
        if (0 < (pos_ni.i = z_n.index(src_s, '['))) {
          while (true) {
            // The name is the text before '['; pos_ni moves past the bracket so word_b reads the
            // from-expression next.
            key_s = z_n.upper_s(z_n.trim_s(z_n.substring_s(src_s, 0, pos_ni.i)));
            pos_ni.i++;

            // When only blanks precede '[', the text is handled as if no slice were given, and the
            // literal tests below still run.
            if (z_n.equal_b(key_s, "")) {
              key_s = z_n.trim_s(z_n.upper_s(src_s));
              pos_ni.i = 0;
              break;
            }
            // word_b reads up to ';' or ']' into word_ni and reports the stop character in
            // end_ni.c.
            if (!z_n.word_b(word_ni, pos_ni, end_ni, src_s, ";]", 1)) return false;
            if (';' == end_ni.c) {
              // After a ';' any control characters are skipped. A second ';' right after them sets
              // fill_i to 0, so NAME[3;;2] slices with fill 0 while NAME[3;2] uses fill 1.
              while (true)
                if (z_n.length(src_s) > pos_ni.i && ' ' > z_n.get_c(src_s, pos_ni.i))
                  pos_ni.i++;
                else
                  break;
              if (z_n.length(src_s) > pos_ni.i && ';' == z_n.get_c(src_s, pos_ni.i)) {
                fill_i = 0;
                pos_ni.i++;
              }
            }
            // compute_b evaluates the from-expression; a result of 0 is rejected as a position.
            if (!compute_b(from_ni, word_ni.s)) return false;
            if (0 == from_ni.i) {
              z_n.err_s = "bad (position) (" + word_ni.s + ") ";
              return false;
            }
            // A length is read only when the first part ended with ';'; NAME[3] keeps length_ni at
            // -1.
            if (';' == end_ni.c) {
              if (!z_n.word_b(word_ni, pos_ni, end_ni, src_s, "]", 1)) return false;
              if (!compute_b(length_ni, word_ni.s)) return false;
            }

            // Stage 1 still enters the name loop but skips the literal-number test below, so a
            // sliced name is never read as a number.
            state_i = after_while_loop_g;
            break;
          }
        }

        // Literal detection runs only without a slice. It tries a decimal, then a double, then a
        // 0X hex form; the first two return the text unchanged with type '-' and stage 8.
        if (bc_begin_g == state_i) {
          hex_i = 0;
          // These parsers report success through z_n.return_b, which is read right after each
          // call.
          z_n.to_decimal_d(src_s, '-', z_n.decimal_d(0), 0);
          if (z_n.return_b) {
            s_ni.s = src_s;
            type_c_ni.c = '-';

            state_i = after_get_data_s1_s2_h;
          } else {
            z_n.to_double_o(src_s, 0, 0);
            if (z_n.return_b) {
              s_ni.s = src_s;
              type_c_ni.c = '-';

              state_i = after_get_data_s1_s2_h;
            } else {
              // A hex literal is "0X" plus one to four characters, 3 to 6 in total. Digits are
              // read until the first non-hex character, so 0X41 gives hex_i = 4*16+1 = 65 and 0X4G
              // gives 4. The result is the single character with that code, with a blank type.
              value_s = z_n.upper_s(src_s);
              if (z_n.starts_with_b(value_s, "0X") && 3 <= z_n.length(value_s) && 6 >= z_n.length(value_s)) {
                for (i = 2; z_n.length(value_s) > i; i++) {
                  if (-1 == z_n.hex(z_n.get_c(value_s, i)))
                    break;
                  hex_i = hex_i * 16 + z_n.hex(z_n.get_c(value_s, i));
                }
                s_ni.s = z_n.to_string_s((char)hex_i);

                state_i = after_get_data_s1_s2_h;
              }
            }
          }
        }

        // The body runs once: every path leaves with break or return, and break is how each branch
        // carries its chosen stage to the tail.
        while (after_while_loop_g >= state_i) {
          // A trailing modifier such as NAME@LENGTH is split off. The search runs from position 1,
          // so a leading '@' stays part of the name. The suffix keeps its '@' and is applied at
          // the end.
          if (z_n.length(key_s) > 2 && -1 != (i = z_n.index(key_s, '@', 1))) {
            suffix_s = z_n.upper_s(z_n.substring_s(key_s, i));
            key_s = z_n.upper_s(z_n.substring_s(key_s, 0, i));
          }
          // Fixed names. Each case sets value_s and a stage: after_l_if_h marks the result numeric
          // with '+', and next_l_if_h keeps the type as set, blank unless the case sets it. A name
          // not listed leaves the stage unchanged and drops to the function and numbered-name
          // tests below.
          if (z_n.starts_with_b(key_s, "_")) {
            switch (key_s) {
              case "_": value_s = " "; state_i = next_l_if_h; break;
              case "_A": value_s = "@"; state_i = next_l_if_h; break;
              // An empty and_space_s yields nothing; otherwise its text is wrapped as " AND(...)".
              case "_AND_SPACE": value_s = z_n.equal_b(and_space_s, "") ? "" : " AND(" + and_space_s + ")"; state_i = next_l_if_h; break;
              case "_ARG": value_s = arg_s; state_i = next_l_if_h; break;
              case "_C": value_s = z_mt_n.db_n.c_s; state_i = next_l_if_h; break;
              case "_CGI_INFO": value_s = z_n.cgi_info_s; state_i = next_l_if_h; break;
              case "_CGI_INFO_BEGIN": value_s = z_n.cgi_info_begin_s; state_i = next_l_if_h; break;
              case "_CGI_INFO_JOB": value_s = z_n.cgi_info_job_s; state_i = next_l_if_h; break;
              case "_CGI_INFO_END": value_s = z_n.cgi_info_end_s; state_i = next_l_if_h; break;
              case "_CHECK_TYPE": value_s = z_mt_n.db_n.CHECK_TYPE_S; state_i = next_l_if_h; break;
              case "_CHECK1_TYPE": value_s = z_mt_n.db_n.CHECK_TYPE_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE1": value_s = z_n.CHECK2_TYPE1_CHAR_S + "," + z_n.CHECK2_TYPE1_NCHAR_S + "," + z_n.CHECK2_TYPE1_DECIMAL_S + "," + z_n.CHECK2_TYPE1_DATETIME_S + "," + z_n.CHECK2_TYPE1_FLOAT_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE1_CHAR": value_s = z_n.CHECK2_TYPE1_CHAR_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE1_NCHAR": value_s = z_n.CHECK2_TYPE1_NCHAR_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE1_DECIMAL": value_s = z_n.CHECK2_TYPE1_DECIMAL_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE1_FLOAT": value_s = z_n.CHECK2_TYPE1_FLOAT_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE1_DATETIME": value_s = z_n.CHECK2_TYPE1_DATETIME_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE1_INT": value_s = z_n.CHECK2_TYPE1_INT_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE2_CHAR": value_s = z_n.CHECK2_TYPE2_CHAR_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE2_NCHAR": value_s = z_n.CHECK2_TYPE2_NCHAR_S; state_i = next_l_if_h; break;
              case "_CHECK2_TYPE2_DECIMAL": value_s = z_n.CHECK2_TYPE2_DECIMAL_S; state_i = next_l_if_h; break;
              case "_(C": case "_C(": case "_CL": value_s = z_mt_n.db_n.cl_s; state_i = next_l_if_h; break;
              case "_CODE": value_s = code_s; state_i = next_l_if_h; break;
              case "_CODE39": value_s = code39_s; state_i = next_l_if_h; break;
              // _COMPUTER is the upper-case machine name with '-' turned into '_'; _COMPUTER_NAME
              // keeps the '-'.
              case "_COMPUTER": value_s = z_n.replace_s(z_n.upper_s(z_n.machine_name_s()), '-', '_'); state_i = next_l_if_h; break;
              case "_COMPUTER_NAME": value_s = z_n.upper_s(z_n.machine_name_s()); state_i = next_l_if_h; break;
              // _COUNTER reads element 0 of z_n.common_a and takes its type from that element's
              // type1_s. It uses next_l_if_h, so that type is not overwritten with '+'.
              case "_COUNTER": value_s = ((ii_data_l)z_n.get_n(z_n.common_a, 0)).data_s; type_c_ni.c
              = z_n.get_c(((ii_data_l)z_n.get_n(z_n.common_a, 0)).type1_s, 0); state_i
              = next_l_if_h; break;
              case "_)C": case "_C)": case "_CR": value_s = z_mt_n.db_n.cr_s; state_i = next_l_if_h; break;
              case "_CURSOR_BEGIN": value_s = z_mt_n.db_n.cursor_begin9_s; state_i = next_l_if_h; break;
              case "_CURSOR_CURSOR": value_s = z_mt_n.db_n.cursor_cursor_s; state_i = next_l_if_h; break;
              case "_CURSOR_END": value_s = z_mt_n.db_n.cursor_end0_s; state_i = next_l_if_h; break;
              case "_CURSOR_FETCH": value_s = z_mt_n.db_n.cursor_fetch_s; state_i = next_l_if_h; break;
              case "_CURSOR_LOOP": value_s = z_mt_n.db_n.cursor_loop_s; state_i = next_l_if_h; break;
              case "_CURSOR_START": value_s = z_mt_n.db_n.cursor_start_s; state_i = next_l_if_h; break;
              case "_CURSOR_STOP": value_s = z_mt_n.db_n.cursor_stop_s; state_i = next_l_if_h; break;
              case "_D": value_s = z_mt_n.db_n.d_s; state_i = next_l_if_h; break;
              // _DATA needs a current item (now_kind_b). Its value and type then come from now_n
              // through stage 4, so attribute suffixes such as @TITLE work on it.
              case "_DATA": if (now_kind_b()) { data_n = now_n; state_i = after_word_ii; } else return set_data_err_b(s2_si); break;
              // These counts subtract 1 from count(data_a), because element 0 is not a numbered
              // item: _NAMEn and _n below accept only 1 to count-1. Four elements give 3.
              case "_GROUP_COUNT": case "_LEFT_COUNT": case "_SELECT_COUNT": case "_DATA_COUNT": value_s = "" + (z_n.count(data_a) - 1); state_i = after_l_if_h; break;
              case "_DATA_ALL": value_s = data_all_s; state_i = next_l_if_h; break;
              case "_DATA_ALL_SQL": value_s = data_all_sql_s; state_i = next_l_if_h; break;
              case "_DATE": value_s = date_s; state_i = next_l_if_h; break;
              case "_DATE_GOOD": value_s = date_good_s; state_i = next_l_if_h; break;
              case "_DATETIME": value_s = date_time_s; state_i = next_l_if_h; break;
              case "_DATETIME_GOOD": value_s = date_time_good_s; state_i = next_l_if_h; break;
              case "_DIGIT11": value_s = digit11_s; state_i = next_l_if_h; break;
              case "_DB": value_s = "" + z_n.db_c; state_i = next_l_if_h; break;
              case "_DB_ERROR": value_s = z_n.db_error_s; state_i = next_l_if_h; break;
              // For db_c 'D' the header is only the first character of real_test_s. Otherwise it
              // is "I", a separator, system_s, a separator and that character; the separator is
              // '_' for 'I' and user_sep_s for the others. 'P' lowers the whole text. For db_c
              // 'I', system_s "AB" and real_test_s starting with X, the result is I_AB_X.
              case "_DB_HEADER": value_s = ('D' == z_n.db_c ? "" : "I" + ('I' == z_n.db_c ? "_" : z_mt_n.db_n.user_sep_s) + z_n.system_s + ('I' == z_n.db_c ? "_" : z_mt_n.db_n.user_sep_s)) + (z_n.substring_s(z_n.real_test_s, 0, 1));
                  if ('P' == z_n.db_c)
                    value_s = z_n.lower_s(value_s);
                  state_i = next_l_if_h; break;
              case "_DB_I_ERROR": value_s = z_n.db_i_error_s; state_i = next_l_if_h; break;
              case "_DB_SOFT": value_s = z_n.db_soft_s; state_i = next_l_if_h; break;
              case "_DRIVES": value_s = z_n.drives_s(); state_i = next_l_if_h; break;
              case "_E": value_s = z_mt_n.db_n.e_s; state_i = next_l_if_h; break;
              case "_EC": value_s = z_mt_n.db_n.ec_s; state_i = next_l_if_h; break;
              case "_EDIT": value_s = edit_s; state_i = next_l_if_h; break;
              case "_EDIT_ERROR": value_s = edit_error_s; state_i = next_l_if_h; break;
              case "_ENVIRONMENT": value_s = environment_s; state_i = next_l_if_h; break;
              case "_ERROR": value_s = z_n.err_s; state_i = next_l_if_h; break;
              case "_EXE_NAME": value_s = z_n.exe_name_s; state_i = next_l_if_h; break;
              case "_EXE_OPTION": value_s = z_n.exe_option_s; state_i = next_l_if_h; break;
              case "_EXE_PARAM": value_s = z_n.exe_param_s; state_i = next_l_if_h; break;
              case "_EXE_PATH": value_s = z_n.exe_path_s; state_i = next_l_if_h; break;
              case "_FIND_CHAR": value_s = find_char_s; state_i = after_l_if_h; break;
              case "_FIND_CHAR_NOT": value_s = find_char_not_s; state_i = after_l_if_h; break;
              case "_FIND_CHAR_LAST": value_s = find_char_last_s; state_i = after_l_if_h; break;
              case "_FIND_CHAR_LAST_NOT": value_s = find_char_last_not_s; state_i = after_l_if_h; break;
              case "_FIND_COUNT": value_s = find_count_s; state_i = after_l_if_h; break;
              case "_FIND_REPEAT": value_s = find_repeat_s; state_i = after_l_if_h; break;
              case "_FIND_STRING": value_s = find_string_s; state_i = after_l_if_h; break;
              case "_FIND_STRING_NOT": value_s = find_string_not_s; state_i = after_l_if_h; break;
              case "_FIND_STRING_LAST": value_s = find_string_last_s; state_i = after_l_if_h; break;
              case "_FIND_STRING_LAST_NOT": value_s = find_string_last_not_s; state_i = after_l_if_h; break;
              case "_FOR": value_s = z_mt_n.db_n.for_s; state_i = after_l_if_h; break;
              case "_FROM": value_s = z_mt_n.db_n.from_s; state_i = after_l_if_h; break;
              case "_PART": value_s = z_n.part_s; state_i = next_l_if_h; break;
              case "_PI": value_s = "3.14159265358979"; state_i = after_l_if_h; break;
              case "_SETUP": value_s = z_n.setup_s; state_i = next_l_if_h; break;
              case "_SPACE": value_s = space_s; state_i = next_l_if_h; break;
              case "_SPACE_ERASE": value_s = space_erase_s; state_i = next_l_if_h; break;
              case "_SQL": value_s = z_n.sql_s; state_i = next_l_if_h; break;
              case "_SQL_FILE": value_s = z_n.job_s + z_n.hh_s
                                  + z_n.mm_s; state_i = next_l_if_h; break;
              case "_SQL_FILE_COUNT": value_s = "" + file_record_cnt; state_i = after_l_if_h; break;
              case "_SQL_FILE_COLUMN": value_s = "" + file_column_cnt; state_i = after_l_if_h; break;
              case "_SQL_OLD": value_s = z_n.sql_old_s; state_i = next_l_if_h; break;
              case "_FONT": value_s = z_n.font_org_s ?? ""; state_i = next_l_if_h; break;
              case "_FONT_SIZE": value_s = "" + z_mt_n.font_org_i; state_i = after_l_if_h; break;
              case "_FRAMEWORK": value_s = "" + z_n.FRAMEWORK_C; state_i = next_l_if_h; break;
              case "_FROM_WORK": value_s = ""; state_i = after_l_if_h; break;

              case "_FROM_COUNT": value_s = "" + z_n.count(join_a); state_i = after_l_if_h; break;
              // _FROM_DUAL replaces '*' in from_dual_s with system_s plus the first character of
              // real_test_s.
              case "_FROM_DUAL": value_s = z_n.replace_s(z_mt_n.db_n.from_dual_s, "*", z_n.system_s + z_n.substring_s(z_n.real_test_s, 0, 1)); state_i = next_l_if_h; break;
              case "_FULL_SIZE": value_s = full_size_s; state_i = next_l_if_h; break;
              case "_FUNC_BEGIN": value_s = z_mt_n.db_n.func_begin_s; state_i = next_l_if_h; break;
              case "_FUNC_END": value_s = z_mt_n.db_n.func_end_s; state_i = next_l_if_h; break;
              case "_FUNC_RETURNS": value_s = z_mt_n.db_n.func_returns_s; state_i = next_l_if_h; break;
              case "_HAVING": value_s = having_s; state_i = next_l_if_h; break;
              case "_HHMM": value_s = z_n.hh_s + z_n.mm_s; state_i = next_l_if_h; break;
              // _ICHART and _IPRINT build a file name from the bin path, the key without its '_',
              // os_c, FRAMEWORK_C and ".EXE".
              case "_ICHART": case "_IPRINT": value_s = z_n.get_bin_path_s() + z_n.substring_s(key_s, 1) + z_n.os_c + z_n.FRAMEWORK_C + ".EXE"; state_i = next_l_if_h; break;
              case "_ICHART2": case "_IPRINT2": value_s = ""; state_i = next_l_if_h; break;
              case "_INP_OUT": value_s = z_n.inp_out_s; state_i = next_l_if_h; break;
              case "_INPUT": value_s = z_n.to_string_s(z_n.input_c); state_i = next_l_if_h; break;
              // get_unicode() is shifted by one, so the position is reported from 1.
              case "_INPUT_POSITION": value_s = ""+(keyboard_n.get_unicode() + 1); state_i = after_l_if_h; break;
              case "_INSTANCE": value_s = z_n.instance_s; state_i = next_l_if_h; break;
              case "_I": value_s = z_n.get_bin_path_s(); state_i = next_l_if_h; break;
              case "_IDB_L": value_s = z_n.lower_s("I_" + z_n.system_s + "_" + z_n.real_test_s); state_i = next_l_if_h; break;
              case "_IV": value_s = z_n.iv_s; state_i = next_l_if_h; break;
              case "_JAN": value_s = jan_s; state_i = next_l_if_h; break;
              case "_JOB": value_s = z_n.job_s; state_i = next_l_if_h; break;
              case "_JOB_CGI": value_s = z_n.job_cgi_s; state_i = next_l_if_h; break;
              case "_JOB_NAME": value_s
                                  = z_n.job_name_s; state_i = next_l_if_h; break;
              case "_JOB_PERMISSION": value_s = job_permission_s; state_i = next_l_if_h; break;
              case "_SQL_PERMISSION": value_s = sql_permission_s; state_i = next_l_if_h; break;
              case "_L": value_s = "{"; state_i = next_l_if_h; break;
              case "_LANG": value_s = z_n.lang_s; state_i = next_l_if_h; break;
              case "_LANG_SYSTEM": value_s = z_n.lang_system_s; state_i = next_l_if_h; break;
              case "_LIST_BOX_COMMENT": value_s = z_mt_n.listbox_n.comment_s; state_i = next_l_if_h; break;
              case "_LOCK1": value_s = z_mt_n.db_n.lock1_s; state_i = next_l_if_h; break;
              case "_LOCK2": value_s = z_mt_n.db_n.lock2_s; state_i = next_l_if_h; break;
              case "_LOGIN_ID": value_s = login_id_s; state_i = next_l_if_h; break;
              case "_LOGIN_ID_ADMIN": value_s = z_mt_n.db_n.admin_s; state_i = next_l_if_h; break;
              case "_LOWER": value_s = lower_s; state_i = next_l_if_h; break;
              // _M, _MM and _MX pass the key, real_test_s as mode, an empty third argument and
              // job_permission_s to _pmx_s. The _REAL/_TEST variants take the four-character mode
              // from the key itself, at offset 3 for _M_ and offset 4 for _MM_.
              case "_M": case "_MM": case "_MX": value_s = _pmx_s(key_s, z_n.real_test_s, "", job_permission_s); state_i = next_l_if_h; break;
              case "_M_REAL": case "_M_TEST": value_s = _pmx_s(key_s, z_n.substring_s(key_s, 3, 4), "", job_permission_s); state_i = next_l_if_h; break;
              case "_MM_REAL": case "_MM_TEST": value_s = _pmx_s(key_s, z_n.substring_s(key_s, 4, 4), "", job_permission_s); state_i = next_l_if_h; break;
              case "_MENU_KIND": value_s = z_n.menu_kind_s; state_i = next_l_if_h; break;
              case "_MENU_PERMISSION": value_s = z_n.menu_permission_s; state_i = next_l_if_h; break;
              case "_MENU_SECURITY": value_s = z_n.menu_security_s; state_i = next_l_if_h; break;
              case "_N": value_s = z_mt_n.db_n.n_s; state_i = next_l_if_h; break;
              // Without a current item _NAME sets no stage. It then reaches the _NAME prefix test
              // below, where the missing number makes it an error.
              case "_NAME": if (now_kind_b()) { value_s = now_n.name_s; state_i = next_l_if_h; } break;
              // Any exception, including one from reading now_n.name_s, yields an empty value
              // instead of an error.
              case "_NAME_SQL": try { value_s = z_mt_n.set_alias_column_name_s(now_n.name_s); } catch (System.Exception) { value_s = ""; } state_i = next_l_if_h;
                  break;
              case "_NEXT": value_s = next_s; state_i = next_l_if_h; break;
              case "_NEW_LINE": value_s = z_n.new_line_s(); state_i = next_l_if_h; break;
              case "_NOW_DATE": value_s = z_mt_n.db_n.now_date_s; state_i = next_l_if_h; break;
              case "_NOW0": value_s = z_mt_n.db_n.now0_s; state_i = next_l_if_h; break;
              case "_NOW8": value_s = z_mt_n.db_n.now8_s; state_i = next_l_if_h; break;
              case "_NOW17": value_s = z_mt_n.db_n.now17_s; state_i = next_l_if_h; break;
              case "_O": value_s
                  = o_o_s; state_i = next_l_if_h; break;
              // The _O_INSERT and _O_UPDATE family without parentheses is handed to
              // o_insert_update_s with the full key. The forms with arguments, handled further
              // down, first store their arguments in o_insert_update_sx.
              case "_O_INSERT": case "_O_INSERT2": case "_O_UPDATE_ADD": case "_O_UPDATE_ADD2": case "_O_UPDATE_CHANGE": case "_O_UPD_CHA": case "_O_UPDATE_CHANGE2": case "_O_UPD_CHA2": value_s =
                    o_insert_update_s(key_s); state_i = next_l_if_h; break;
              case "_O_DATA": value_s = z_mt_n.db_n.o_data_s; state_i = next_l_if_h; break;
              case "_O_DATA_SQL": value_s = z_mt_n.db_n.o_data_sql_s; state_i = next_l_if_h; break;
              case "_O_DEFAULT": value_s = z_mt_n.db_n.o_default_s; state_i = next_l_if_h; break;
              case "_O_ELSE": value_s = z_mt_n.db_n.o_end_s + "  ELSE BEGIN "; state_i = next_l_if_h; break;
              case "_O_END": value_s = z_mt_n.db_n.o_end_s; state_i = next_l_if_h; break;
              case "_O_END_IF": value_s = z_mt_n.db_n.o_end_if_s; state_i = next_l_if_h; break;
              case "_O_EQUAL": value_s = z_mt_n.db_n.o_equal_s; state_i = next_l_if_h; break;
              case "_O_FD": value_s = z_mt_n.db_n.o_fd_s; state_i = next_l_if_h; break;
              case "_O_FROM": value_s = z_mt_n.db_n.o_from_s; state_i = next_l_if_h; break;
              case "_O_FS": value_s = z_mt_n.db_n.o_fs_s; state_i = next_l_if_h; break;
              case "_O_IF": value_s = z_mt_n.db_n.o_if_s; state_i = next_l_if_h; break;
              case "_O_IF_END": value_s = z_mt_n.db_n.o_end_s + " " + z_mt_n.db_n.o_end_if_s; state_i = next_l_if_h; break;
              case "_O_IN1": value_s = z_mt_n.db_n.o_in1_s; state_i = next_l_if_h; break;
              case "_O_IN2": value_s = z_mt_n.db_n.o_in2_s; state_i = next_l_if_h; break;
              case "_O_INTO": value_s = o_into_s; state_i = next_l_if_h; break;
              case "_O_NEW": value_s = z_mt_n.db_n.o_new_s; state_i = next_l_if_h; break;
              case "_O_OLD": value_s = z_mt_n.db_n.o_old_s; state_i = next_l_if_h; break;
              case "_O_DECLARE": value_s = z_mt_n.db_n.o_declare_s; state_i = next_l_if_h; break;
              case "_O_SET": value_s = z_mt_n.db_n.o_set_s; state_i = next_l_if_h; break;
              case "_O_SQL": value_s = o_sql_s; state_i = next_l_if_h; break;
              case "_O_THEN": value_s = z_mt_n.db_n.o_then_s; state_i = next_l_if_h; break;
              case "_O_WD": value_s = z_mt_n.db_n.o_wd_s; state_i = next_l_if_h; break;
              // _O_WHERE adds a Z_CANCEL=' ' condition to o_where_s; _O_WHERE2 returns it
              // unchanged.
              case "_O_WHERE": value_s = o_where_s + " AND Z_CANCEL=' '"; state_i = next_l_if_h; break;
              case "_O_WHERE2": value_s = o_where_s; state_i = next_l_if_h; break;
              case "_O_WS": value_s = z_mt_n.db_n.o_ws_s; state_i = next_l_if_h; break;
              case "_OBJECT_AS": value_s = z_mt_n.db_n.object_as_s; state_i = next_l_if_h; break;
              case "_OBJECT_BEGIN": value_s = z_mt_n.db_n.object_begin_s; state_i = next_l_if_h; break;
              case "_OBJECT_END": value_s = z_mt_n.db_n.object_end_s; state_i = next_l_if_h; break;
              case "_OBJECT_MAIN": value_s = z_mt_n.db_n.object_main_s; state_i = next_l_if_h; break;
              // A non-zero order_count is used as is; 0 falls back to the data count,
              // count(data_a) - 1.
              case "_ORDER_COUNT": value_s = "" + (0 == order_count ? z_n.count(data_a) - 1 : order_count); state_i = after_l_if_h; break;
              case "_OS": value_s = "" + z_n.os_c; state_i = next_l_if_h; break;
              case "_OS_DRIVE": value_s = z_n.os_drive_s; state_i
                  = next_l_if_h; break;
              case "_OS_VERSION": value_s = z_n.os_ver_s; state_i = next_l_if_h; break;
              case "_P": value_s = z_n.dir_s; state_i = next_l_if_h; break;
              // _PASS_DAY is the two characters at offset 6 of pass_date_s, or empty when that
              // string is empty.
              case "_PASS_DAY": value_s = z_n.equal_b(z_mt_n.pass_date_s, "") ? "" : z_n.substring_s(z_mt_n.pass_date_s, 6, 2); state_i = next_l_if_h; break;
              case "_PASSWORD": value_s = z_n.password_s; state_i = next_l_if_h; break;
              case "_PASSWORD64_CHECK": value_s = z_n.password64_check_s; state_i = next_l_if_h; break;
              case "_PASSWORD_LINK": value_s = z_n.password_s; state_i = next_l_if_h; break;
              case "_PAGE_SW": value_s = z_n.page_sw_s; state_i = next_l_if_h; break;
              case "_PATH": value_s = z_n.get_tmp_path_s(""); state_i = next_l_if_h; break;
              // These person values need sw_security_b. Before it is set they fail with "not
              // ready" and the key.
              case "_PERMISSION": if (!sw_security_b) { z_n.err_s = "not ready (" + key_s + ")"; return false; } value_s = z_n.person_permission_s; state_i = next_l_if_h; break;
              case "_PERSON": if (!sw_security_b) { z_n.err_s = "not ready (" + key_s + ")"; return false; } value_s = z_n.person_s; state_i = next_l_if_h; break;
              case "_SECURITY": if (!sw_security_b) { z_n.err_s = "not ready (" + key_s + ")"; return false; } value_s = z_n.person_security_s; state_i = next_l_if_h; break;
              case "_PERSON_NAME": if (!sw_security_b) { z_n.err_s = "not ready (" + key_s + ")"; return false; } value_s = z_n.person_name_s; state_i = next_l_if_h; break;
              case "_PP": value_s = z_n.menu_permission_s + z_n.part_s; state_i = next_l_if_h; break;
              case "_PP1": value_s = z_n.menu_permission_s; state_i = next_l_if_h; break;
              case "_PP2": value_s = z_n.part_s; state_i = next_l_if_h; break;
              case "_PROC": value_s = z_mt_n.db_n.proc_s; state_i = next_l_if_h; break;
              case "_PROC_L": value_s = z_mt_n.db_n.proc_l_s; state_i = next_l_if_h; break;
              case "_PROC_R": value_s = z_mt_n.db_n.proc_r_s; state_i = next_l_if_h; break;
              // sql_record_cnt_ix and sql_column_cnt_ix hold one count per query slot. Slot 0
              // serves _SQL_COUNT/_SQL_COLUMN, 1 and 2 serve _SQL1_/_SQL2_, 3 serves
              // _PROGRAM_COUNT, 4 serves _SQL_SET_ and 5 serves _SQL_REPEAT_.
              case "_PROGRAM_COUNT": value_s = "" + sql_record_cnt_ix[3];
              state_i = after_l_if_h; break;
              case "_PROGRAM_DATA": value_s = program_name_data_s; state_i = next_l_if_h; break;
              case "_PROGRAM_KEY": value_s = program_name_key_s; state_i = next_l_if_h; break;
              case "_PROGRAM_NO": value_s = "" + z_n.count(z_mt_n.program_list_n.a); state_i = after_l_if_h; break;
              case "_Q": value_s = "?"; state_i = next_l_if_h; break;
              case "_R": value_s = "}"; state_i = next_l_if_h; break;
              case "_RAND()": value_s = z_mt_n.db_n.cast_oracle1_s + z_mt_n.db_n.rand_s + z_mt_n.db_n.cast_oracle2_s; state_i = next_l_if_h;
                  break;
              case "_RANDOM": value_s = z_mt_n.random_s(random_i); state_i = after_l_if_h; break;
              case "_READ1_DATA": value_s = read_nx[0].data_s; state_i = next_l_if_h; break;
              case "_READ2_DATA": value_s = read_nx[1].data_s; state_i = next_l_if_h; break;
              case "_REAL_TEST": value_s = z_n.real_test_s; state_i = next_l_if_h; break;
              case "_REAL_TEST_L": value_s = z_n.lower_s(z_n.real_test_s); state_i = next_l_if_h; break;
              case "_RECEIVE_LANG": value_s = z_n.receive_lang_s; state_i = next_l_if_h; break;
              case "_RECEIVE_SYSTEM": value_s = z_n.receive_system_s; state_i = next_l_if_h; break;
              case "_RECEIVE_JOB": value_s = z_n.receive_job_s; state_i = next_l_if_h; break;
              case "_RECEIVE_PERSON": value_s = z_n.receive_person_s; state_i = next_l_if_h; break;
              case "_RECEIVE_COMPUTER_NAME": value_s = z_n.receive_computer_name_s; state_i = next_l_if_h; break;
              case "_RECEIVE": value_s = z_n.receive_s; state_i = next_l_if_h; break;
              case "_RECEIVE_SW": value_s = z_n.receive_sw_s; state_i = next_l_if_h; break;
              case "_REGISTRY": value_s = z_n.registry_s; state_i = next_l_if_h; break;
              case "_REPEAT": value_s = z_mt_n.db_n.repeat_s; state_i = next_l_if_h; break;
              case "_S": value_s = "#"; state_i = next_l_if_h; break;
              // && binds tighter than ||. The value is person_security_s when it is PERSON or
              // ADMIN and menu_permission_s is ZZZZ or equals person_permission_s. It is also
              // person_security_s whenever it is GUEST, with no permission check. Otherwise it is
              // empty.
              case "_PERSON_ADMIN": if (!sw_security_b) { z_n.err_s = "not ready (" + key_s + ")"; return false; } if (z_n.equal_b(z_n.person_security_s,
                    "PERSON", "ADMIN") && z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s) || z_n.equal_b(z_n.person_security_s, "GUEST")) value_s = z_n.person_security_s;
  else value_s = "";
                  state_i = after_l_if_h; break;
              case "_SERVER": value_s = z_n.replace_s(z_n.server_name_s, '-', '_'); state_i = next_l_if_h; break;
              case "_SERVER_NAME": value_s = z_n.server_name_s; state_i = next_l_if_h; break;
              case "_SET": value_s = z_n.set_s; state_i = next_l_if_h; break;
              case "_WHERE_COUNT": case "_SET_COUNT": value_s = "" + (z_n.count(set_a) - 1); state_i = after_l_if_h; break;
              case "_SET1": value_s = z_mt_n.db_n.set1_s ?? ""; state_i = next_l_if_h; break;
              case "_SET2": value_s = z_mt_n.db_n.set2_s ?? ""; state_i = next_l_if_h; break;
              case "_SPLIT_COUNT": value_s = "" + z_n.split_count; state_i = after_l_if_h; break;
              case "_SPLIT_CHAR_COUNT": value_s = "" + split_char_count; state_i = after_l_if_h; break;
              case "_SPLIT_FORM_COUNT": value_s = "" + split_form_count; state_i = after_l_if_h; break;
              case "_SQL_1_UPDATE": value_s = "" + z_n.db_record_cnt; state_i = after_l_if_h; break;
              case "_SQL_CHAR_SET": value_s = z_mt_n.db_n.sql_char_set_s; state_i = next_l_if_h; break;
              case "_SQL_COUNT": value_s = "" + sql_record_cnt_ix[0]; state_i = after_l_if_h; break;
              case "_SQL_COUNT_123": value_s = "" + z_n.sql_count_123; state_i = after_l_if_h; break;
              case "_SQL_COLUMN": value_s = "" + sql_column_cnt_ix[0]; state_i = after_l_if_h; break;
              case "_SQL_DATETIME": value_s = z_mt_n.db_n.sql_date_time_s; state_i = next_l_if_h; break;
              case "_SQL_LENGTH": value_s = z_mt_n.db_n.sql_length_s; state_i = after_l_if_h; break;
              case "_SQL_NCHAR": value_s = z_mt_n.db_n.sql_nchar_s; state_i = next_l_if_h; break;
              case "_SQL_NULL": value_s = z_mt_n.db_n.sql_null_s; state_i = next_l_if_h; break;
              case "_SQL_NVARCHAR": value_s = z_mt_n.db_n.sql_nvarchar_s; state_i = next_l_if_h; break;
              case "_SQL_REPEAT_COUNT": value_s = "" + sql_record_cnt_ix[5]; state_i = after_l_if_h; break;
              case "_SQL_REPEAT_COLUMN": value_s = "" + sql_column_cnt_ix[5]; state_i
                  = after_l_if_h; break;
              case "_SQL_SET_COUNT": value_s = "" + sql_record_cnt_ix[4]; state_i = after_l_if_h; break;
              case "_SQL_SET_COLUMN": value_s = "" + sql_column_cnt_ix[4]; state_i = after_l_if_h; break;
              case "_SQL_VARCHAR": value_s = z_mt_n.db_n.sql_varchar_s; state_i = next_l_if_h; break;
              case "_SQL1_COUNT": value_s = "" + sql_record_cnt_ix[1]; state_i = after_l_if_h; break;
              case "_SQL1_COLUMN": value_s = "" + sql_column_cnt_ix[1]; state_i = after_l_if_h; break;
              case "_SQL2_COUNT": value_s = "" + sql_record_cnt_ix[2]; state_i = after_l_if_h; break;
              case "_SQL2_COLUMN": value_s = "" + sql_column_cnt_ix[2]; state_i = after_l_if_h; break;
              // _START is the data_s of element 0 of data_a, which the numbered names never reach.
              case "_START": value_s = ((ii_data_l)z_n.get_n(data_a, 0)).data_s; state_i = next_l_if_h; break;
              case "_STRING_0_9": value_s = "0123456789"; state_i = next_l_if_h; break;
              case "_STRING_A_Z": value_s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; state_i = next_l_if_h; break;
              case "_SUBSTR": value_s = z_mt_n.db_n.substr_s; state_i = next_l_if_h; break;
              case "_SYSTEM": value_s = z_n.system_s; state_i = next_l_if_h; break;
              case "_SYSTEM_L": value_s = z_n.lower_s(z_n.system_s); state_i = next_l_if_h; break;
              case "_SYSTEM_NAME": value_s = z_n.system_name_s; state_i = next_l_if_h; break;
              case "_T": value_s = table_alias_s; state_i = next_l_if_h; break;
              case "_TILDE": value_s = "~"; state_i = next_l_if_h; break;
              case "_TT": value_s = "~~"; state_i = next_l_if_h; break;
              // _TABLE fails when table_s is empty; otherwise table_s goes through z_mt_n.edit_b
              // and the edited text is returned.
              case "_TABLE": if (z_n.equal_b(table_s, "")) return set_data_err_b(s2_si);
                  z_mt_n.edit_b(word_ni, table_s); value_s = word_ni.s; state_i = next_l_if_h; break;
              case "_TIMEOUT_CONNECT": value_s = "" + z_n.timeout_connect; state_i = after_l_if_h; break;
              case "_TIMEOUT_SQL": value_s = "" + z_n.timeout_sql; state_i = after_l_if_h; break;
              case "_TMP": value_s = z_n.get_tmp_path_s(z_n.dir_s) ?? ""
                  ; state_i = next_l_if_h; break;
              case "_TODAY": value_s = z_mt_n.sql_n.sql_date_s(); state_i = next_l_if_h; break;
              // The client-side forms are the first 8 and the first 17 characters of date_time_s
              // applied to the current time, taken on this machine rather than from the database.
              case "_TODAY_CLIENT": value_s = z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(), 0), 0, 8);
              state_i = next_l_if_h; break;
              case "_TODAY_TIME": value_s = z_mt_n.sql_n.sql_time_s(); state_i = next_l_if_h; break;
              case "_TODAY_TIME_CLIENT": value_s = z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(), 0), 0, 17); state_i = next_l_if_h; break;
              case "_TRIM": value_s = z_n.trim_trim_s; state_i = next_l_if_h; break;
              case "_UPPER": value_s = upper_s; state_i = next_l_if_h; break;
              case "_URL": value_s = url_s; state_i = next_l_if_h; break;
              case "_USER": value_s = z_n.user_name_s(); state_i = next_l_if_h; break;
              case "_USER_DOMAIN": value_s = System.Environment.UserDomainName; state_i = next_l_if_h; break;
              case "_UTF8_GET": value_s = z_n.to_string_s(z_mt_n.db_n.utf8_get); state_i = after_l_if_h; break;
              case "_UTF8_SET": value_s = z_n.to_string_s(z_mt_n.db_n.utf8_set); state_i = after_l_if_h; break;
              case "_VERSION1": value_s = "" + ii_version_l.VERSION1; state_i = after_l_if_h; break;
              case "_VERSION2": value_s = "" + ii_version_l.VERSION2; state_i = after_l_if_h; break;
              // The _W family adds an input/output part to the _pmx_s call. Here both it and the
              // mode come from inp_out_s and real_test_s; the suffixed forms below take them from
              // the key.
              case "_W": case "_WW": case "_WX": value_s = _pmx_s(key_s, z_n.real_test_s, z_n.inp_out_s, job_permission_s); state_i = next_l_if_h; break;
              // Here the input/output letter is cut from the key at offset 3, and real_test_s is
              // the mode.
              case "_W_I": case "_W_INP": case "_W_O": case "_W_OUT": value_s = _pmx_s(key_s, z_n.real_test_s, z_n.substring_s(key_s, 3, 1), job_permission_s); state_i = next_l_if_h; break;
              case "_W_REAL": case "_W_TEST": value_s = _pmx_s(key_s, z_n.substring_s(key_s, 3, 4), z_n.inp_out_s, job_permission_s); state_i = next_l_if_h; break;
              // Both parts come from the key: _W_REAL_OUT yields mode REAL from offset 3 and
              // letter O from offset 8. The _WW_ forms below shift both offsets by one.
              case "_W_REAL_I": case "_W_REAL_INP": case "_W_REAL_O": case "_W_REAL_OUT": case "_W_TEST_I": case "_W_TEST_INP": case "_W_TEST_O": case "_W_TEST_OUT": value_s = _pmx_s(key_s, z_n.substring_s(key_s, 3, 4), z_n.substring_s(key_s, 8, 1), job_permission_s); state_i = next_l_if_h; break;
              case "_WW_I": case "_WW_INP": case "_WW_O": case "_WW_OUT": value_s = _pmx_s(key_s, z_n.real_test_s, z_n.substring_s(key_s, 4, 1), job_permission_s); state_i = next_l_if_h; break;
              case "_WW_REAL": case "_WW_TEST": value_s = _pmx_s(key_s, z_n.substring_s(key_s, 4, 4), z_n.inp_out_s, job_permission_s); state_i = next_l_if_h; break;
              case "_WW_REAL_I": case "_WW_REAL_INP": case "_WW_REAL_O": case "_WW_REAL_OUT": case "_WW_TEST_I": case "_WW_TEST_INP": case "_WW_TEST_O": case "_WW_TEST_OUT": value_s = _pmx_s(key_s, z_n.substring_s(key_s, 4, 4), z_n.substring_s(key_s, 9, 1), job_permission_s); state_i = next_l_if_h; break;
              // Returns the current connector and then switches it to AND. After _WHERE## the
              // first use yields WHERE and later uses yield AND.
              case "_WHERE_AND": value_s = where_and_s; where_and_s = "AND"; state_i = next_l_if_h; break;
              case "_WINDOW": value_s = z_mt_n.window_s; state_i = next_l_if_h; break;
              case "_WMI": value_s = wmi_s; state_i = next_l_if_h; break;
              case "_WORK": value_s = z_mt_n.work_s(); state_i = next_l_if_h; break;
              case "_WORK_TABLE": value_s = z_mt_n.work_table_s(); state_i = next_l_if_h; break;
              case "_X": value_s = z_n.x_s; state_i = next_l_if_h; break;
              case "_YEN": value_s = "\\"; state_i = next_l_if_h; break;
              case "_Z_ALL_NAME": value_s = z_mt_n.z_all_name_s(""); state_i = next_l_if_h; break;
              case "_Z_ALL_NAME_VALUE": value_s = z_mt_n.z_all_name_s("'"); state_i = next_l_if_h; break;
              case "_Z_CREATE": value_s = z_mt_n.z_create_s(); state_i = next_l_if_h; break;
              case "_Z_INSERT_NAME": value_s = z_mt_n.z_insert_name_s(); state_i = next_l_if_h; break;
              case "_Z_INSERT_VALUE": value_s = z_mt_n.z_insert_value_s(); state_i = next_l_if_h; break;
              case "_Z_UPDATE_ADD": value_s = z_mt_n.z_update_s("ADD", "", ""); state_i = next_l_if_h; break;
              case "_Z_UPDATE_CANCEL": value_s = z_mt_n.z_update_s("CANCEL", "", ""); state_i = next_l_if_h; break;
              case "_Z_UPDATE_CHANGE": value_s = z_mt_n.z_update_s("CHANGE", "", ""); state_i = next_l_if_h; break;
              case "_(SUBSTR": value_s = z_mt_n.db_n.substr_s + "("; state_i = next_l_if_h; break;
              case "_)SUBSTR": value_s = ")"; state_i = next_l_if_h; break;
            }

            // Function-style names. The do/while(false) lets each recognised form leave with
            // break; a name that fits none leaves with its stage unchanged and goes on to the '&'
            // and prefix tests.
            do {
              // A switch case already chose a stage, so function parsing is skipped.
              if (after_while_loop_g < state_i) break;
              g_na = "";
              g_dt = "";
              g_ix = -1;
              g_ct = 1;
              // A database function name ends at the first '(' found from position 2. _(NAME and
              // _)NAME have no such '(' and take the whole rest from offset 2 as the name; they
              // emit only the opening or closing part.
              g_ps = z_n.index(key_s, '(', 2);
              if (-1 == g_ps) if (z_n.starts_with_b(key_s, "_(") || z_n.starts_with_b(key_s, "_)")) { g_ct = 2; g_ps = z_n.length(key_s); }

              // k_a lists function names. s1_a, s2_a, oracle_a and cnt_a hold, at the same index,
              // the text placed before and after the arguments, a cast flag and the minimum
              // argument count.
              if (-1 != g_ps) g_ix = z_n.index(z_mt_n.db_n.k_a, z_n.substring_s(key_s, g_ct, g_ps - g_ct));
              if (-1 != g_ix) {
                g_na = (string)z_n.get_n(z_mt_n.db_n.s1_a, g_ix); g_dt = (string)z_n.get_n(z_mt_n.db_n.s2_a, g_ix);
                // With neither stored text, the function name itself is the opening text, and an
                // empty closing text becomes "(" and ")". A plain entry ABS with argument X
                // therefore emits ABS(X).
                if (z_n.equal_b(g_na + g_dt, "")) g_na = (string)z_n.get_n(z_mt_n.db_n.k_a, g_ix);
                if (z_n.equal_b(g_dt, "")) { g_na += "("; g_dt = ")";
                }

                // oracle_a 1 wraps the whole call in cast_oracle1_s and cast_oracle2_s.
                if (1 == (int)z_n.get_n(z_mt_n.db_n.oracle_a, g_ix)) { g_na = z_mt_n.db_n.cast_oracle1_s + g_na; g_dt += z_mt_n.db_n.cast_oracle2_s; }

                // The _( and _) forms return only the opening or only the closing text, so
                // arguments can be written between two placeholders.
                if (2 == g_ct) {
                  if (z_n.starts_with_b(key_s, "_(")) {
                    value_s = g_na; state_i = next_l_if_h;
                  } else { value_s = g_dt; state_i = next_l_if_h;
                  }
                  break;
                }
              }

              // Every remaining function form must end with ')'.
              if (!z_n.ends_with_b(key_s, ")")) break;
              g_st = 0;
              g_kd = 0; g_pc = 1;
              g_fg = false; g_io = false;
              // g_st is where the arguments start, the prefix length, e.g. 8 for "_CONCAT(". g_pc
              // is the minimum argument count or a negative rewrite mode. g_kd is -1 for _CONTINUE
              // and 1 for date forms, g_io marks insert/update forms, and g_fg marks any other
              // NAME(...) passed through as a call. Several prefixes share a g_st, so later code
              // tests flags and prefixes before g_st.
              if (-1 != g_ix) { g_st = g_ps + 1; g_pc = (int)z_n.get_n(z_mt_n.db_n.cnt_a, g_ix); }

              else if (z_n.starts_with_b(key_s, "_CONCAT(")) { g_st = 8; g_pc = 2; } else if (z_n.starts_with_b(key_s, "_CONTINUE(")) { g_st = 10; g_kd = -1; } else if (z_n.starts_with_b(key_s, "_DATE(")) { g_st = 6; g_kd = 1; } else if (z_n.starts_with_b(key_s, "_DAY_CHAR(")) { g_st = 10; g_pc = 2; } else if (z_n.starts_with_b(key_s, "_DAY_DATE(")) { g_st = 10; g_pc = 2; g_kd = 1; } else if (z_n.starts_with_b(key_s, "_DIV(")) { g_st = 5; g_pc = 2; } else if (z_n.starts_with_b(key_s, "_FIND(")) { g_st = 6; g_pc = 2; } else if (z_n.starts_with_b(key_s, "_FUNC(")) { g_st = 6;
              } else if (z_n.starts_with_b(key_s, "_INPUT(")) { g_st = 7; g_pc = 3; } else if (z_n.starts_with_b(key_s, "_L(")) { g_st = 3;
              } else if (z_n.starts_with_b(key_s, "_MOD(")) { g_st = 5; g_pc = 2;
              } else if (z_n.starts_with_b(key_s, "_O_IF(")) { g_st = 6; g_pc = -1;
              } else if (z_n.starts_with_b(key_s, "_O_INSERT(")) { g_st = 10; g_pc = 1; g_io = true;
              } else if (z_n.starts_with_b(key_s, "_O_INSERT2(")) { g_st = 11; g_pc = 1; g_io = true;
              } else if (z_n.starts_with_b(key_s, "_O_INTO(")) { g_st = 8; g_pc = 2;
              } else if (z_n.starts_with_b(key_s, "_O_SET(")) { g_st = 7; g_pc = -2;
              } else if (z_n.starts_with_b(key_s, "_O_SQL(")) { g_st = 7; g_pc = -5;
              } else if (z_n.starts_with_b(key_s, "_O_UPDATE_ADD(")) { g_st = 14; g_pc = 1; g_io = true;
              } else if (z_n.starts_with_b(key_s, "_O_UPDATE_ADD2(")) { g_st = 15; g_pc = 1; g_io = true;
              } else if (z_n.starts_with_b(key_s, "_O_UPDATE_CHANGE(")) { g_st = 17; g_pc = 1; g_io = true;
              } else if (z_n.starts_with_b(key_s, "_O_UPD_CHA(")) { g_st = 11; g_pc = 1; g_io = true;
              } else if (z_n.starts_with_b(key_s, "_O_UPDATE_CHANGE2(")) { g_st = 18; g_pc = 1; g_io = true;
              } else if (z_n.starts_with_b(key_s, "_O_UPD_CHA2(")) { g_st = 12; g_pc = 1; g_io = true;
              } else if (z_n.starts_with_b(key_s, "_P(")) { g_st = 3;
              } else if (z_n.starts_with_b(key_s, "_R(")) { g_st = 3; g_pc = 3;
              } else if (z_n.starts_with_b(key_s, "_REPEAT(")) { g_st = 8; g_pc = 2;
              } else if (z_n.starts_with_b(key_s, "_ROUNDUP(")) { g_st = 9; g_pc = 2;
              } else if (z_n.starts_with_b(key_s, "_SUBSTR(")) { g_st = 8; g_pc = 3;
              } else if (z_n.starts_with_b(key_s, "_WEEK_CHAR(")) { g_st = 11;
              } else if (z_n.starts_with_b(key_s, "_WEEK_DATE(")) { g_st = 11; g_kd = 1;
              } else if (-1 != (g_st = z_n.index(key_s, '(') + 1)) { g_fg = true;
              } else break;
              // g_wd is the argument text between the opening '(' and the final ')'.
              g_wd = z_n.substring_s(key_s, g_st, z_n.length(key_s) - g_st - 1);
              // _L( and _P( use their argument text directly: _L(ABC) gives abc and _P(ABC) gives
              // Abc.
              if (!g_fg && 3 == g_st) {
                if (z_n.starts_with_b(key_s, "_L(")) { value_s = z_n.lower_s(g_wd); state_i = next_l_if_h; break; }
                if (z_n.starts_with_b(key_s, "_P(")) { value_s = z_n.upper_s(z_n.substring_s(g_wd, 0, 1)) + z_n.lower_s(z_n.substring_s(g_wd, 1)); state_i = next_l_if_h; break;
                }
              }
              // An argument written as (NAME), with no ';' or blank inside, is replaced by the
              // value get_data_b resolves for NAME. A failure reports the name and the key.
              if (z_n.starts_with_b(g_wd, "(") && z_n.ends_with_b(g_wd, ")") && -1 == z_n.index(g_wd, ';') && -1 == z_n.index(g_wd, ' ')) {
                g_rv = new ii_zz_l();
                g_rt = new ii_zz_l();
                if (get_data_b(g_rv, g_rt, z_n.substring_s(g_wd, 1, z_n.length(g_wd) - 2))) g_wd = g_rv.s;
                else { z_n.err_s = "not found (data name) " + g_wd + " (" + key_s + ")"; return false
                      ;
                }
              }

              // _CONTINUE outputs nothing and adds its argument to continue_s. The next function
              // form puts that text in front of its own arguments and clears it: _CONTINUE(A;)
              // then _CONCAT(B;C) gives the arguments A;B;C.
              if (-1 == g_kd) {
                value_s = ""; continue_s += g_wd; state_i = next_l_if_h;
              } else {
                g_wd = continue_s + g_wd; continue_s = "";
                // A negative g_pc marks _O_IF (-1), _O_SET (-2) and _O_SQL (-5). Their argument is
                // one expression whose prefixes are rewritten in place, not split by ';'.
                if (g_pc < 0) {
                  g_w3 = ""; g_w1 = ""; g_w2 = "";
                  // g_du lists the characters that end a name. g_w1 builds the output, g_bv marks
                  // where copying resumes, and g_w3 remembers the last name written after a
                  // prefix.
                  g_du = " ()+-*/%=<>!,;:";
                  g_bv = 0; g_bw = 0;
                  // _O_SQL starts o_sql_s afresh; the rewritten text is appended to it below.
                  if (-5 == g_pc) o_sql_s = "";
                  // In _O_SET the token (=) becomes o_from_s before prefixes are rewritten.
                  if (-2 == g_pc) g_wd = z_n.replace_s(g_wd, "(=)", z_mt_n.db_n.o_from_s);
                  // Scanning starts at 1 because a prefix letter must precede each '.'.
                  for (g_k = 1; g_k < z_n.length(g_wd); g_k++) {
                    if ('.' == z_n.get_c(g_wd, g_k)) {
                      g_bw = 0; g_w2 = "";
                      // A '.' counts only after C, F or W, in either case, when that letter starts
                      // the text or follows a delimiter. A.B or XF.B are therefore copied
                      // unchanged.
                      if (z_n.equal_b(z_n.to_upper_c(z_n.get_c(g_wd, g_k - 1)), 'C', 'F', 'W') &&
                          (1 == g_k || -1 != z_n.index(g_du, z_n.get_c(g_wd, g_k - 2)))) {
                        g_bw = 1;
                        // F. becomes o_fd_s and W. becomes o_wd_s, or o_fs_s and o_ws_s for
                        // _O_SQL; C. has no replacement, so only the prefix is dropped.
                        if ('F' == z_n.to_upper_c(z_n.get_c(g_wd, g_k - 1))) g_w2 = -5 < g_pc ? z_mt_n.db_n.o_fd_s : z_mt_n.db_n.o_fs_s;
                        else
                        if ('W' == z_n.to_upper_c(z_n.get_c(g_wd, g_k - 1))) g_w2 = -5 < g_pc ? z_mt_n.db_n.o_wd_s : z_mt_n.db_n.o_ws_s;

                        // The text before the prefix letter and the replacement are copied, and
                        // copying resumes after the '.'.
                        g_w1 += z_n.substring_s(g_wd, g_bv, g_k - g_bw - g_bv) + g_w2; g_bv = g_k + 1;
                        // A prefix with no name after it repeats the last remembered name;
                        // otherwise the name up to the next delimiter is remembered. F.A=W. thus
                        // becomes o_fd_s + "A=" + o_wd_s + "A".
                        if (g_k + 1 == z_n.length(g_wd) || -1 != z_n.index(g_du, z_n.get_c(g_wd, g_k + 1))) g_w1 += g_w3;
                        else {
                          for (g_m = g_bv; g_m < z_n.length(g_wd); g_m++) {
                            if (-1 != z_n.index(g_du, z_n.get_c(g_wd, g_m))) break;
                          }

                          g_w3 = z_n.substring_s(g_wd, g_bv, g_m - g_bv);
                        }
                      }
                    }
                  }
                  // The text after the last prefix is copied as is.
                  g_w1 += z_n.substring_s(g_wd, g_bv);
                  // _O_IF wraps the result in o_if_s, o_then_s and " BEGIN". _O_SET puts o_set_s
                  // in front and ends with ';'. _O_SQL returns the result and also appends it,
                  // after a blank, to o_sql_s.
                  if (-1 == g_pc) value_s = z_mt_n.db_n.o_if_s + g_w1 + z_mt_n.db_n.o_then_s + " BEGIN"; else
                  if (-2 == g_pc) value_s = z_mt_n.db_n.o_set_s + g_w1 + ";"; else { value_s = g_w1; o_sql_s += " " + g_w1; }
                  state_i = next_l_if_h;
                } else {
                  // All other forms split their arguments on ';' and need at least g_pc of them;
                  // more are accepted.
                  g_wx = z_n.split_sx(g_wd, ';');
                  g_cnt = z_n.count(g_wx);
                  if (g_cnt < g_pc) { z_n.err_s = "under (parameter count) (" + g_cnt + "<" + g_pc + ")(" + key_s + ")"; return false
                        ;
                  }
                  g_vy = new string[g_cnt];
                  for (g_k = 0; g_k < g_cnt; g_k++) {
                    g_wx[g_k] = z_n.trim_s(g_wx[g_k]);
                    // Each trimmed argument is literal unless written as (NAME) or "NAME". Both
                    // resolve NAME with get_data_b; the quoted form also goes through sql_string_s
                    // and is wrapped in single quotes.
                    if (z_n.starts_with_b(g_wx[g_k], "(") && z_n.ends_with_b(g_wx[g_k], ")") || z_n.starts_with_b(
                          g_wx[g_k], "\"") && z_n.ends_with_b(g_wx[g_k], "\"")) {
                      g_rv = new ii_zz_l();
                      g_rt = new ii_zz_l();
                      if (get_data_b(g_rv, g_rt, z_n.substring_s(g_wx[g_k], 1, z_n.length(g_wx[g_k]) - 2))) g_vy[g_k] = g_rv.s; else { z_n.err_s = "not found (data name) " + g_wx[g_k] + " (" + key_s + ")"; return false
                            ;
                      }
                      if (z_n.starts_with_b(g_wx[g_k], "\"") && z_n.ends_with_b(g_wx[g_k], "\"")) g_vy
                          [g_k] = "'" + z_mt_n.sql_string_s(g_vy[g_k]) + "'";
                    }

                    else g_vy[g_k] = g_wx[g_k];
                    // Except in _R(, an argument starting with '.' gets table_alias_s in front of
                    // it.
                    if (!z_n.starts_with_b(key_s, "_R(")) if (z_n.starts_with_b(g_vy[g_k], ".")) g_vy[g_k] = table_alias_s + g_vy[g_k];
                  }

                  // Insert/update forms store the argument array for o_insert_update_s and pass it
                  // the name before '(', such as _O_INSERT.
                  if (g_io) { o_insert_update_sx = g_vy;
                    value_s = o_insert_update_s(z_n.substring_s(key_s, 0, g_st - 1)); state_i = next_l_if_h;
                  } else if (g_fg) { value_s = z_n.substring_s(key_s, 1, g_st - 1) + g_vy[0];
                    for (g_k = 1; g_k < z_n.count(g_vy); g_k++) { value_s += "," + g_vy[g_k];
                    }
                    value_s += ")"; state_i = next_l_if_h;
                  } else {
                    // Known database functions join their arguments between the stored texts;
                    // _ATAN2 swaps its first two arguments when db_c is 'I'. Fixed prefixes
                    // dispatch on g_st: 3 is _R(text;from;to) through replace_s, 5 is _DIV/_MOD,
                    // and 6 is _FUNC, _FIND and _DATE. 7 is _INPUT(name;size;label), an HTML text
                    // input whose value is the HTML-encoded #name. 8 is _REPEAT, _SUBSTR, _CONCAT
                    // and _O_INTO, 9 is _ROUNDUP, 10 is _DAY_CHAR/_DAY_DATE, and anything else is
                    // _WEEK_.
                    if (-1 != g_ix) { if (z_n.starts_with_b(key_s,
                      "_ATAN2")) { value_s = g_na + g_vy['I' == z_n.db_c ? 1 : 0] + "," + g_vy['I' == z_n.db_c ? 0 : 1] + g_dt;
                      } else { value_s = g_na + g_vy[0];
                        for (g_k = 1; g_k < z_n.count(g_vy); g_k++) { value_s += "," + g_vy[g_k];
                        }

                        value_s += g_dt;
                      }
                    } else if (3 == g_st) value_s = z_n.replace_s(g_vy[0], g_vy[1], g_vy[2]);
                    else if (5 == g_st) {
                      // _DIV places '/' between its two arguments inside div1_s and div2_s; _MOD
                      // places them between mod1_s, mod2_s and mod3_s.
                      if (z_n.starts_with_b(key_s, "_DIV(")) value_s = z_mt_n.db_n.div1_s + g_vy[0] + "/" + g_vy[1] + z_mt_n.db_n.div2_s;
                      else value_s = z_mt_n.db_n.mod1_s + g_vy[0] + z_mt_n.db_n.mod2_s + g_vy[1] + z_mt_n.db_n.mod3_s;
                    } else if (6 == g_st) { if (0 == g_kd) { if (1 == g_pc) {
                          // _FUNC(F;A;B) gives F(A,B); with only one argument it gives F().
                          value_s = g_vy[0] + "(";
                          for (g_k = 1; g_k < g_cnt; g_k++) value_s += (1 == g_k ? "" : ",") + g_vy[g_k]; value_s += ")";
                        } else value_s = z_mt_n.db_n.find1_s + (!z_n.equal_b(z_n.db_c, 'D', 'M', 'P') ? g_vy[0] : g_vy[1]) + z_mt_n.db_n.find2_s + (z_n.equal_b(z_n.db_c, 'D', 'M', 'P') ? g_vy[0] : g_vy[1]) + z_mt_n.db_n.find3_s;
                      } else value_s = func_date_s(g_vy[0], 0);
                    } else if (7 == g_st) { value_s = g_vy[2] + " <input type=\"text\" name=\""
                              + z_n.lower_s(g_vy[0]) + "\" value=\"" + System.Net.WebUtility.HtmlEncode(get_data_s("#" + g_vy[0])) + "\" size=\""
                              + g_vy[1] + "\" maxlength=\"" + g_vy[1] + "\">";
                    } else if (8 == g_st) {
                      // _REPEAT(x;n) becomes an RPAD of x to LENGTH(x)*n filled with x for db_c
                      // 'O', REPLICATE(x,n) for 'M', and REPEAT(x,n) otherwise. _SUBSTR(x;f;l)
                      // uses substr_s, from_s and for_s. _CONCAT joins its arguments with c_s
                      // between cl_s and cr_s.
                      if (z_n.starts_with_b(key_s, "_REPEAT(")) value_s = ('O' == z_n.db_c ? "RPAD(" + g_vy[0] + ",LENGTH(" + g_vy[0] + ")*" + g_vy[1] + "," : ('M' == z_n.db_c ? "REPLICATE" : "REPEAT") + "(") + g_vy[0] + ('O' == z_n.db_c ? "" : "," + g_vy[1]) + ")";
                      else
                      if (3 == g_pc) value_s = z_mt_n.db_n.substr_s + "(" + g_vy[0] + z_mt_n.db_n.from_s + g_vy[1] + z_mt_n.db_n.for_s + g_vy[2] + ")";
                      else if (z_n.starts_with_b(key_s, "_CONCAT(")) { value_s = z_mt_n.db_n.cl_s + g_vy[0];
                        for (g_k = 1; g_k < g_cnt; g_k++) value_s += z_mt_n.db_n.c_s + g_vy[g_k]; value_s += z_mt_n.db_n.cr_s;
                      } else { o_into_s = ""; value_s = "";
                        // _O_INTO takes target;source pairs. A W. or F. prefix on a target chooses
                        // o_ws_s or o_fs_s, o_ws_s being the default. The value lists each source,
                        // or the target when the source is missing or empty; for 'M' each entry is
                        // written as prefix, target, '=' and source.
                        for (g_k = 0; g_k < g_cnt; g_k += 2) {
                          g_nm = z_mt_n.db_n.o_ws_s;
                          if (z_n.starts_with_b(z_n.upper_s(g_vy[g_k]), "W.")) g_vy[g_k] = z_n.substring_s(g_vy[g_k], 2);
                          else
                          if (z_n.starts_with_b(z_n.upper_s(g_vy[g_k]), "F.")) { g_vy[g_k] = z_n.substring_s(g_vy[g_k], 2); g_nm = z_mt_n.db_n.o_fs_s;
                          }

                          value_s += (z_n.equal_b(value_s, "") ? "" : ",") + ('M' == z_n.db_c ? g_nm + g_vy[g_k] + "=" : "") + (g_k + 1 < g_cnt && !z_n.equal_b(g_vy[g_k + 1], "") ? g_vy[g_k + 1] : g_vy[g_k]);
                          // For other databases the targets collect in o_into_s as "INTO" followed
                          // by the prefixed targets separated by ','.
                          if (!('M' == z_n.db_c)) o_into_s += (z_n.equal_b(o_into_s, "") ? "INTO " : ",") + g_nm + g_vy[g_k];
                        }

                        // Except for D and M, the INTO list is appended to the value and cleared;
                        // for D it stays in o_into_s for a later _O_INTO placeholder. For
                        // instance, _O_INTO(W.A;1;F.B;2) gives 1,2 INTO o_ws_s A,o_fs_s B.
                        if ('D' != z_n.db_c && 'M' != z_n.db_c) { value_s += " " + o_into_s; o_into_s = ""; }
                        }
                    } else if (9 == g_st) value_s = "CASE WHEN " + g_vy[1] + "<0 THEN " + z_mt_n.db_n.ceil_s + "((" + g_vy[0] + ")/POWER(10,0-(" + g_vy[1] + ")))*POWER(10,0-(" + g_vy[1] + ")) ELSE " + z_mt_n.db_n.ceil_s + "((" + g_vy[0] + ")*POWER(10,"
                                + g_vy[1] + "))/POWER(10," + g_vy[1] + ") END";
                    else if (10 == g_st) value_s = z_mt_n.db_n.day1_s + (!z_n.equal_b(z_n.db_c, 'D', 'M')
                                ? func_date_s(g_vy[0], g_kd) : g_vy[1]) + z_mt_n.db_n.day2_s + (z_n.equal_b(z_n.db_c, 'D', 'M') ? func_date_s(g_vy[0], g_kd) : g_vy[1]) + z_mt_n.db_n.day3_s;
                    else value_s = z_mt_n.db_n.week1_s + func_date_s(g_vy[0], g_kd) + z_mt_n.db_n.week2_s;
                    // _ROUNDUP(x;n) scales by POWER(10,n): for n = 2 it computes
                    // ceil_s((x)*POWER(10,2))/POWER(10,2), and for negative n it divides first and
                    // multiplies back. The _DAY_ forms order their two parts by db_c, and the
                    // _WEEK_ forms wrap func_date_s in week1_s and week2_s.
                    state_i = next_l_if_h;
                  }
                }
              }
            } while (false);
            // Once a function form has set a stage, the name loop ends.
            if (after_while_loop_g < state_i) break;

            // Comparison form, e.g. _VGE&PRICE. The letters between '_' and '&' choose the value
            // kind and operator, and the text after '&' is the column. i walks those letters from
            // position 1.
            i = 1;
            if (0 < z_n.index(key_s, '&')) {
              dot_i = -5;
              if (!(i < z_n.length(key_s))) return set_data_err_b(s2_si);
              if (z_n.equal_b(z_n.get_c(key_s, i), 'L', 'I', 'E')) { mark_s = "?"; op_s = " LIKE "; like_kind_s = "" + z_n.get_c(key_s, i);
              } else if ('N' == z_n.get_c(key_s, i)) dot_i = 0; else if ('V' == z_n.get_c(key_s, i)) mark_s = "?"; else return set_data_err_b(s2_si);
              i++;
              if (!(i < z_n.length(key_s))) return set_data_err_b(s2_si);
              // R, valid only before any cut was chosen, also cuts the left name at its last '.'.
              // C then drops the left name entirely.
              if ('R' == z_n.get_c(key_s, i)) { if (-5 == dot_i) { dot_i = 0; i++;
                } else return set_data_err_b(s2_si);
              }
              if ('C' == z_n.get_c(key_s, i)) { dot_i = -9; i++;
              }

              if (i > z_n.length(key_s)) return set_data_err_b(s2_si);
              // Without LIKE, the operator letters are E for =, G for > or >= (GE), and L for <,
              // <= (LE) or <> (LG).
              if (z_n.equal_b(op_s, "")) {
                if ('E' == z_n.get_c(key_s, i)) { op_s = "="; i++;
                } else if ('G' == z_n.get_c(key_s, i)) { op_s = ">"; i++;
                  if (i < z_n.length(key_s)) if ('E' == z_n.get_c(key_s, i)) { op2_s = "="; i++; }
                } else if ('L' == z_n.get_c(key_s, i)) { op_s = "<"; i++;
                  if (i < z_n.length(key_s)) {
                    if ('E' == z_n.get_c(key_s, i)) { op2_s = "="; i++; }
                    else if ('G' == z_n.get_c(key_s, i)) { op2_s = ">"; i++; }
                  }
                }
              }

              if (!(i < z_n.length(key_s))) return set_data_err_b(s2_si);
              // The letters must end exactly at '&'.
              if (!('&' == z_n.get_c(key_s, i))) return set_data_err_b(s2_si); i++;
              g_na = z_n.substring_s(key_s, i);
              g_dt = z_n.substring_s(key_s, i);
              // dot_i becomes the last '.' position, or -1. The left text then starts after it, so
              // T.PRICE gives PRICE and PRICE stays whole.
              if (0 == dot_i) dot_i = z_n.last_index(g_na, '.');
              g_ix = 0;
              // With a value mark, the name is first tried as old data when it starts with '$',
              // then in data_a, set_a and work_a. The right side becomes the SQL text of the found
              // item from sql_data_s. Without a value mark the right side is the aliased column
              // name.
              if (z_n.equal_b(mark_s, "?")) {
                if (z_n.starts_with_b(g_na, "$")) if (set_old_data_data_b(z_n.substring_s(g_na, 1))) g_ix = 1;
                if (0 == g_ix) { if (set_data_data_b(g_na, data_a)) g_ix = 1; else
                if (set_data_data_b(g_na, set_a)) g_ix = 1; else
                if (set_data_data_b(g_na, work_a)) g_ix = 1; else
                return set_data_err_b(s2_si); }
              } else g_dt = z_mt_n.set_alias_column_name_s(g_dt);
              // data_n and the type follow the found item, so attribute suffixes such as @TITLE
              // also work on a compared item.
              if (1 == g_ix) { data_n = set_data_data_n; g_dt = set_data_data_s; type_c_ni.c = set_data_type_c; g_dt = z_mt_n.sql_data_s(data_n, like_kind_s); }

              // Without N, R or C the left name goes through set_alias_column_name_s. _VGE&PRICE
              // gives the aliased PRICE, then >=, then the SQL value.
              if (-5 == dot_i) g_na = z_mt_n.set_alias_column_name_s(g_na);
              value_s = (-9 != dot_i ? z_n.substring_s(g_na, -1 <= dot_i ? ++dot_i : 0) : "") + op_s + op2_s + g_dt; state_i
                  = after_get_data_number_h; break;
            }

            // _A_x with one capital letter gives its position in the alphabet, marked numeric:
            // _A_C gives 3.
            if (z_n.starts_with_b(key_s, "_A_")) {
              value_s = "";
              if (4 == z_n.length(key_s)) if ('A' <= z_n.get_c(key_s, 3) && 'Z' >= z_n.get_c(key_s, 3)) { value_s = z_n.to_string_s(z_n.get_c(key_s, 3) - 'A' + 1); state_i = after_l_if_h;
                  break;
              }

              return set_data_err_b(s2_si);
            }

            // _An with n from 1 to 26 gives that capital letter: _A3 gives C. Other numbers or
            // text are errors.
            if (z_n.starts_with_b(key_s, "_A") && 2 < z_n.length(key_s)) {
              value_s = "";
              i = z_n.to_int(z_n.substring_s(key_s, 2), '-', 0, 1);
              if (2 < z_n.length(key_s) && z_n.return_b) if (0 < i && 27 > i) { value_s = "" + (char)('A' + (i - 1)); state_i
                    = next_l_if_h; break;
              }

              return set_data_err_b(s2_si);
            }

            // _NAMEn returns the name_s of data item n, for n from 1 to count(data_a)-1. _NAME##
            // and _NAME$$ yield an empty value.
            if (z_n.starts_with_b(key_s, "_NAME")) {
              if ((z_n.equal_b(key_s, "_NAME##", "_NAME$$"))) { value_s = ""; state_i = next_l_if_h; break; }
              i = z_n.to_int(z_n.substring_s(key_s, 5), '-', 0, 1);
              if (5 < z_n.length(key_s) && z_n.return_b) {
                if (1 > i || z_n.count(data_a) <= i) { z_n.err_s = "bad number count[" + i + "]"; return false
                      ;
                }
              } else return set_data_err_b(s2_si);
              value_s = ((ii_data_l)z_n.get_n(data_a, i)).name_s; state_i = next_l_if_h; break;
            }

            // _SELECT1 starts the list with "SELECT ", plus the edited sql_select_s when set. Each
            // other _SELECTn adds "," and select_s of item n. _SELECT## yields SELECT ' '.
            if (z_n.starts_with_b(key_s, "_SELECT")) {
              if ((z_n.equal_b(key_s, "_SELECT##", "_SELECT$$"))) { value_s = "SELECT ' '"; state_i = next_l_if_h; break;
              }

              i = z_n.to_int(z_n.substring_s(key_s, 7), '-', 0, 1);
              if ((7 < z_n.length(key_s)) && z_n.return_b) {
                if (1 > i || z_n.count(data_a) <= i) { z_n.err_s = "bad number count[" + i + "]"; return false
                      ;
                }
              } else return set_data_err_b(s2_si);
              value_s = (z_n.equal_b(key_s, "_SELECT1") ? "SELECT " + (z_n.equal_b(sql_select_s, "") ? "" : z_mt_n.edit_s(sql_select_s) + " ") : ",") + select_s((ii_data_l)z_n.get_n(data_a, i));
              state_i = next_l_if_h; break;
            }

            // _O_TABLEn is 1-based into o_table_sx; a number out of range yields ?????.
            if (z_n.starts_with_b(key_s, "_O_TABLE")) {
              i = z_n.to_int(z_n.substring_s(key_s, 8), '-', 0, 1) - 1; if (0 > i || z_n.count(o_table_sx) <= i) value_s = "?????";
              else value_s = o_table_sx[i];
              state_i = next_l_if_h; break;
            }
            g_ed = new ii_zz_l();
            // _TEXT1 to _TEXT6 return text_sx entries passed through edit_b; any other number is
            // an error.
            if (z_n.starts_with_b(key_s, "_TEXT")) {
              value_s = "";
              i = z_n.to_int(z_n.substring_s(key_s, 5), '-', 0, 1);
              if (5 < z_n.length(key_s) && z_n.return_b) {
                if (0 < i && 7 > i) { z_mt_n.edit_b(g_ed, text_sx[i]); value_s = g_ed.s; state_i = next_l_if_h;
                    break;
                }
              }
              return set_data_err_b(s2_si);
            }

            // _EXE_PARAMETERn is 1-based into parameter_sx and empty when out of range or when
            // parameter_sx is null.
            if (z_n.starts_with_b(key_s, "_EXE_PARAMETER")) {
              value_s = "";
              i = z_n.to_int(z_n.substring_s(key_s, 14), '-', 0, 1);
              if (z_n.return_b) if (0 < i && null != z_n.parameter_sx && i - 1 < z_n.count(z_n.parameter_sx)) value_s = z_n.parameter_sx
                    [i - 1];
              state_i = next_l_if_h; break;
            }

            // Tested before _ORDER because it shares that prefix. _ORDER_BY1 is "ORDER BY 1", ##
            // and $$ give a blank, and _ORDER_BYn gives ",n", e.g. _ORDER_BY3 gives ",3".
            if (z_n.starts_with_b(key_s, "_ORDER_BY")) {
              value_s = z_n.equal_b(key_s, "_ORDER_BY1") ? "ORDER BY 1" : z_n.equal_b(key_s, "_ORDER_BY##", "_ORDER_BY$$")
                  ? " " : "," + z_n.substring_s(key_s, 9); state_i = next_l_if_h; break;
            }

            // _ORDERn builds one ORDER BY across placeholders through order_by_s. _ORDER## or
            // _ORDER1 resets it. Items whose mark3_s is C are left out, D adds DESC, and each
            // emitted term switches the connector to ",". _ORDER1 then _ORDER2 on a D item give
            // "ORDER BY 1" and ",2 DESC".
            if (z_n.starts_with_b(key_s, "_ORDER")) {
              if ((z_n.equal_b(key_s, "_ORDER##", "_ORDER$$"))) { value_s = " "; order_by_s = "ORDER BY "; state_i = next_l_if_h; break;
              }

              i = z_n.to_int(z_n.substring_s(key_s, 6), '-', 0, 1);
              if ((6 < z_n.length(key_s)) && z_n.return_b) {
                // When _GROUP1 has stored a closing text in cube_rollup_s, _ORDER1 emits that text
                // and the other _ORDERn emit nothing.
                if (z_n.equal_b(cube_rollup_s, "")) {
                  if (1 == i) order_by_s = "ORDER BY ";
                  g_na = "";
                  if (z_n.count(data_a) > i) {
                    if (z_n.equal_b(((ii_data_l)z_n.get_n(data_a, i)).mark3_s, "C")) { value_s = ""; state_i = next_l_if_h;
                        break;
                    }

                    if (z_n.equal_b(((ii_data_l)z_n.get_n(data_a, i)).mark3_s, "D")) g_na = " DESC";
                  }

                  value_s = order_by_s + z_n.substring_s(key_s, 6) + g_na; order_by_s = ",";
                } else value_s = 1 == i ? cube_rollup_s : "";
                state_i = next_l_if_h; break;
              }
            }

            // _GROUPn mirrors _ORDERn with group_by_s. _GROUP1 resets it and checks
            // CONTROL_IX[C_CUBE], then C_ROLLUP. When one is 1, the first text (cube1_s or
            // rollup1_s) plus "(" is appended when set. The closing text goes to cube_rollup_s:
            // ")" when the second text is empty, otherwise that text and a blank.
            if (z_n.starts_with_b(key_s, "_GROUP")) {
              if ((z_n.equal_b(key_s, "_GROUP##", "_GROUP$$"))) { value_s = " "; group_by_s = "GROUP BY "; state_i = next_l_if_h
                    ; break;
              }

              i = z_n.to_int(z_n.substring_s(key_s, 6), '-', 0, 1);
              if ((6 < z_n.length(key_s)) && z_n.return_b) {
                if (1 == i) {
                  cube_rollup_s = ""; group_by_s = "GROUP BY ";
                  if (1 == CONTROL_IX[C_CUBE]) { group_by_s += z_n.equal_b(z_mt_n.db_n.cube1_s, "")
                        ? "" : z_mt_n.db_n.cube1_s + "("; cube_rollup_s = z_n.equal_b(z_mt_n.db_n.cube2_s,
                        "") ? ")" : z_mt_n.db_n.cube2_s + " ";
                  } else if (1 == CONTROL_IX[C_ROLLUP]) { group_by_s += z_n.equal_b(z_mt_n.db_n.rollup1_s,
                        "") ? "" : z_mt_n.db_n.rollup1_s + "("; cube_rollup_s = z_n.equal_b(z_mt_n.db_n.rollup2_s,
                        "") ? ")" : z_mt_n.db_n.rollup2_s + " ";
                    }
                }
                // Only items whose mark4_s is G take part; others yield "". The term is select_s
                // of the item.
                if (z_n.count(data_a) > i) if (!z_n.equal_b(((ii_data_l)z_n.get_n(data_a, i)).mark4_s, "G")) { value_s = ""; state_i = next_l_if_h;
                    break;
                }

                value_s = group_by_s + select_s((ii_data_l)z_n.get_n(data_a, i)); group_by_s = ",";
                state_i = next_l_if_h; break;
              }
            }

            // _SQL_VALUE_n is 1-based into sql0_a, which is read as rows of sql_column_cnt_ix[0]
            // values. The type comes from data item 1 + (n-1) % column count: with 3 columns,
            // _SQL_VALUE_5 reads element 4 and takes item 2's type. Past the end the value is
            // empty.
            if (z_n.starts_with_b(key_s, "_SQL_VALUE_")) {
              i = z_n.to_int(z_n.substring_s(key_s, 11), '-', 0, 1);
              if (11 < z_n.length(key_s) && z_n.return_b) {
                if (1 > i) { z_n.err_s = "bad _SQL_VALUE_[" + i + "]";
                  return false;
                }
              } else return set_data_err_b(s2_si);
              if (z_n.count(sql0_a) < i) value_s = ""; else value_s = (string)z_n.get_n(sql0_a, --i);
              i = 0 < sql_column_cnt_ix[0] ? 1 + i % sql_column_cnt_ix[0] : 0;
              if (0 < i && z_n.count(data_a) > i) type_c_ni.c = z_n.get_c(((ii_data_l)z_n.get_n(data_a, i)).type1_s, 0);
              state_i = next_l_if_h; break;
            }

            // Permission forms pass the key, a mode, an input/output part and a four-character
            // permission to _pmx_s, chosen by length: 8 is _xx_PPPP and 13 is _xx_MMMM_PPPP.
            // _MP_/_MX_ allow only these two. _WP_/_WX_ also accept 10 _xx_I_PPPP, 12
            // _xx_III_PPPP, 15 _xx_MMMM_I_PPPP and 17 _xx_MMMM_III_PPPP.
            if (z_n.starts_with_b(key_s, "_MP_") || z_n.starts_with_b(key_s, "_MX_") || z_n.starts_with_b(key_s, "_WP_") || z_n.starts_with_b(
                  key_s, "_WX_")) {
              if ((8 == z_n.length(key_s))) { value_s = _pmx_s(key_s, z_n.real_test_s, z_n.inp_out_s, z_n.substring_s(key_s
                        , 4, 4)); state_i = next_l_if_h; break;
              } else if (13 == z_n.length(key_s) && '_' == z_n.get_c(key_s, 8))
              { value_s = _pmx_s(key_s, z_n.substring_s(key_s, 4, 4), z_n.inp_out_s, z_n.substring_s(key_s, 9, 4)); state_i = next_l_if_h; break;
              } else if ('M' == z_n.get_c(key_s, 2)) return set_data_err_b(s2_si);
              else if (10 == z_n.length(key_s) && '_' == z_n.get_c(key_s, 5))
              { value_s = _pmx_s(key_s, z_n.real_test_s, z_n.substring_s(key_s, 4, 1), z_n.substring_s(key_s, 6, 4)); state_i = next_l_if_h; break;
              } else if (12 == z_n.length(key_s) && '_' == z_n.get_c(key_s, 7))
              { value_s = _pmx_s(key_s, z_n.real_test_s, z_n.substring_s(key_s, 4, 3), z_n.substring_s(key_s, 8, 4)); state_i = next_l_if_h; break;
              } else if (15 == z_n.length(key_s) && '_' == z_n.get_c(key_s, 8) && '_' == z_n.get_c(key_s, 10)) { value_s
                    = _pmx_s(key_s, z_n.substring_s(key_s, 4, 4), z_n.substring_s(key_s, 9, 1), z_n.substring_s(key_s, 11, 4)); state_i = next_l_if_h; break;
              } else if (17 == z_n.length(key_s) && '_' == z_n.get_c(key_s, 8) && '_' == z_n.get_c(key_s, 12)) { value_s = _pmx_s(key_s
                        , z_n.substring_s(key_s, 4, 4), z_n.substring_s(key_s, 9, 3), z_n.substring_s(key_s, 13, 4)); state_i = next_l_if_h; break;
              }
              return set_data_err_b(s2_si);
            }

            // _MA_ reads one SYSTEM_ETC value keyed by menu_permission_s plus part_s and by the
            // text after _MA_, each value passed through sql_string_s. A failed query or an empty
            // result is an error naming the key.
            if (z_n.starts_with_b(key_s, "_MA_")) {
              rc = z_mt_n.sql_n.sql_dbo_zzzz(@"SELECT SYSTEM_ETC FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s()
                    + @"_ETC_TABLE WHERE SYSTEM_KEY1='ZZZZZZ_PART2:" + z_mt_n.sql_string_s(z_n.menu_permission_s + z_n.part_s)
                    + @"' AND SYSTEM_KEY2='" + z_mt_n.sql_string_s(z_n.substring_s(key_s, 4)) + @"' AND Z_CANCEL=' '");
              if (0 != rc || 0 == z_n.count(z_mt_n.sql_n.sql_a)) { z_n.err_s = "(" + key_s + ") not found ZZZZZZ_ETC_TABLE/ZZZZZZ_PART2:"
                    + z_n.menu_permission_s + z_n.part_s + "/" + z_n.substring_s(key_s, 4);
                return false;
              }

              // The first four characters of the result are the permission for _pmx_s with "_MP"
              // and real_test_s; the next two are appended to its output.
              g_dt = (string)z_n.get_n(z_mt_n.sql_n.sql_a, 0);
              value_s = _pmx_s("_MP", z_n.real_test_s, "", z_n.substring_s(g_dt, 0, 4)) + (z_n.substring_s(g_dt, 4, 2));
              state_i = next_l_if_h; break;
            }

            // Tested before _UNION because it shares that prefix. The first member (_UNION_ALL1,
            // ## or $$) gives nothing and every other member gives UNION ALL, so the keyword
            // appears only between members.
            if (z_n.starts_with_b(key_s, "_UNION_ALL")) {
              value_s = z_n.equal_b(key_s, "_UNION_ALL1", "_UNION_ALL##", "_UNION_ALL$$") ? "" : "UNION ALL";
              state_i = next_l_if_h; break;
            }

            // Same scheme as above: the first member yields nothing, the others UNION.
            if (z_n.starts_with_b(key_s, "_UNION")) {
              value_s = z_n.equal_b(key_s, "_UNION1", "_UNION##", "_UNION$$") ? "" : "UNION";
              state_i = next_l_if_h; break;
            }

            // _FROMn returns join n, from 1 to count(join_a), after edit_b. It first sets z_n.x_s
            // from that join's alias; the fixed _FROM names were already handled by the switch.
            if (z_n.starts_with_b(key_s, "_FROM")) {
              if (z_n.equal_b(key_s, "_FROM##", "_FROM$$")) { value_s = " "; state_i = next_l_if_h; break; }

              i = z_n.to_int(z_n.substring_s(key_s, 5), '-', 0, 1);
              if (5 < z_n.length(key_s) && z_n.return_b) {
                if (1 > i || z_n.count(join_a) < i) { z_n.err_s = "over (_FROM" + i + " > _FROM_COUNT(" + z_n.count(join_a)
                      + "))";
                  return false;
                }

                z_n.x_s = z_mt_n.alias_s((string)z_n.get_n(join_alias_my_a, i - 1));
                value_s = (string)z_n.get_n(join_a, i - 1);
                z_mt_n.edit_b(g_ed, value_s);
                value_s = g_ed.s; state_i = next_l_if_h; break;
              }
            }

            // _WHEREn adds the where_s of set item n, for n from 1 to count(set_a)-1. _WHERE## or
            // _WHERE1 reset the connector to WHERE. An empty condition yields nothing and keeps
            // the connector; a non-empty one yields " WHERE(cond)" or " AND  (cond)" and switches
            // to AND.
            if (z_n.starts_with_b(key_s, "_WHERE")) {
              if ((z_n.equal_b(key_s, "_WHERE##", "_WHERE$$"))) { value_s = " "; where_and_s = "WHERE"; state_i = next_l_if_h; break;
              }

              i = z_n.to_int(z_n.substring_s(key_s, 6), '-', 0, 1);
              if ((6 < z_n.length(key_s)) && z_n.return_b) {
                if (1 > i || z_n.count(set_a) <= i) { z_n.err_s = "over (_WHERE" + i + " > _SET_COUNT("
                      + (z_n.count(set_a) - 1) + "))";
                  return false;
                }

                if (1 == i) where_and_s = "WHERE"; if (z_n.equal_b(z_n.trim_s(((ii_data_l)z_n.get_n(set_a, i)).
                            where_s), "")) value_s = ""; else { value_s = " " + where_and_s
                      + (z_n.equal_b(where_and_s, "AND") ? "  " : "") + "(" + z_n.trim_s(((ii_data_l)z_n.get_n(set_a, i)).
                            where_s) + ")";
                where_and_s = "AND"; }
                state_i = next_l_if_h; break;
              }
            }

            // _LEFTn emits a join for data item n only under two conditions. alias_s must leave
            // g_v1nx, g_v2nx and g_cx at zero and g_dx non-zero. The item's dictionary_check_s
            // must start with SECTION2, SELECT2 or LISTBOX2. Otherwise it yields "".
            if (z_n.starts_with_b(key_s, "_LEFT")) {
              if ((z_n.equal_b(key_s, "_LEFT##", "_LEFT$$"))) { value_s = " "; state_i = next_l_if_h; break;
              }

              i = z_n.to_int(z_n.substring_s(key_s, 5), '-', 0, 1);
              if ((5 < z_n.length(key_s)) && z_n.return_b) {
                if (1 > i || z_n.count(data_a) <= i) { z_n.err_s = "over (_LEFT" + i + " > _DATA_COUNT("
                      + (z_n.count(data_a) - 1) + "))";
                  return false;
                }

                g_v1nx = new ii_zz_l(); g_v2nx = new ii_zz_l(); g_cx = new ii_zz_l(); g_dx = new ii_zz_l();
                z_n.x_s = z_mt_n.alias_s(g_v1nx, g_v2nx, g_cx, g_dx, (ii_data_l)z_n.get_n(data_a, i));
                if (g_cx.i != 0 || g_dx.i == 0 || g_v2nx.i != 0 || 0 != g_v1nx.i) { value_s = ""; state_i = next_l_if_h; break
                      ;
                }

                if (!z_n.starts_with_b(((ii_data_l)z_n.get_n(data_a, i)).dictionary_check_s, "SECTION2") && !z_n.starts_with_b(
                      ((ii_data_l)z_n.get_n(data_a, i)).dictionary_check_s, "SELECT2") && !z_n.starts_with_b(((
                      ii_data_l)z_n.get_n(data_a, i)).dictionary_check_s, "LISTBOX2")) {
                  value_s = ""; state_i = next_l_if_h; break;
                }

                // The join uses ?_X? as the alias of dictionary_table_s and matches the item's
                // column to dictionary_left_s; edit_b then processes the whole text.
                value_s = "LEFT OUTER JOIN " + ((ii_data_l)z_n.get_n(data_a, i)).dictionary_table_s + " ?_X?" + z_n.new_line_s()
                    + " ON  " + z_mt_n.set_alias_s(z_n.trim_s(((ii_data_l)z_n.get_n(data_a, i)).name_s)) + "."
                    + z_n.dot_string_s(((ii_data_l)z_n.get_n(data_a, i)).name_s) + "=?_X?." + ((ii_data_l)z_n.get_n(data_a, i)).dictionary_left_s;
                z_mt_n.edit_b(g_ed, value_s);
                value_s = g_ed.s;
                state_i = next_l_if_h; break;
              }
            }

            // _n gives the aliased column name of data item n, from 1 to count(data_a)-1, e.g. _2
            // for item 2.
            i = z_n.to_int(z_n.substring_s(key_s, 1), '-', 0, 1);
            if (1 < z_n.length(key_s) && z_n.return_b) {
              if (1 > i || z_n.count(data_a) <= i) { z_n.err_s = "bad (data count[" + i + "])";
                return false;
              }

              value_s = z_mt_n.set_alias_column_name_s(((ii_data_l)z_n.get_n(data_a, i)).name_s); state_i = next_l_if_h; break;
            }
          }
          // Prefix-character names. find_name_i is loaded from i before each find_name_b and read
          // back after; i is 0 here.
          i = 0;
          // A one-character name goes straight to the plain lookup.
          if (z_n.length(key_s) < 2) { state_i = break_while_loop_g; break; }
          g_js = 0;
          // ^NAME is a link name rewritten into an @ name. With a '_' after position 1, ^A_B
          // becomes @ZZZZZZ_LINK_A_r_B, where r is the first character of real_test_s; otherwise
          // the whole rest is used and job_permission_s is appended. g_js then makes a found link
          // return "I_" + system_s + "_" + its data.
          if (z_n.starts_with_b(key_s, "^")) { g_js = 1; g_ix = z_n.index(key_s, '_');
            if (2 > g_ix || g_ix + 1 == z_n.length(key_s)) key_s = "@ZZZZZZ_LINK_" + z_n.substring_s(key_s
                  , 1) + "_" + z_n.substring_s(z_n.real_test_s, 0, 1) + '_' + job_permission_s;
            else
            key_s = "@ZZZZZZ_LINK_" + z_n.substring_s(key_s, 1, g_ix - 1) + "_" + z_n.substring_s(z_n.real_test_s, 0, 1)
                  + '_' + z_n.substring_s(key_s, g_ix + 1);
          }

          // @NAME looks NAME up in z_n.fix_a and is rejected when program_c is 'F'. A miss yields
          // "" when CONTROL_IX[C_ERROR] is non-zero, otherwise an error.
          if (z_n.starts_with_b(key_s, "@")) {
            if ('F' == z_mt_n.program_c) { z_n.err_s = "bad (data name file-job @..) (" + s2_si + ")"; return false;
            }

            find_name_i = i;
            g_cg = find_name_b(z_n.substring_s(key_s, 1), z_n.fix_a);
            i = find_name_i; data_n = find_name_data_n;
            if (g_cg) {
              if (1 == g_js) { value_s = "I_" + z_n.system_s + "_" + data_n.data_s; state_i = next_l_if_h; break; }

              state_i = after_word_ii; break;
            }
            if (0 != CONTROL_IX[C_ERROR]) { value_s = ""; state_i = next_l_if_h; break; }

            return set_data_err_b(s2_si);
          } else if (z_n.starts_with_b(key_s, "&")) {
            find_name_i = i;
            g_cg = find_name_b((z_n.starts_with_b(key_s, "&.")) ? "&" + table_alias_s
                  + z_n.substring_s(key_s, 1) : key_s, table_a); i = find_name_i; data_n = find_name_data_n;
            if (g_cg) { state_i = after_word_ii; break; }

            return set_data_err_b(s2_si);
          } else if (z_n.starts_with_b(key_s, "$")) {
            if ('T' == z_mt_n.program_c) { z_n.err_s = "bad (data name time-job $..) (" + s2_si + ")"; return false;
            }

            g_cg = set_old_data_data_b(z_n.substring_s(key_s, 1));
            value_s = set_data_data_s; type_c_ni.c = set_data_type_c;
            if (g_cg) { state_i = next_l_if_h; break; }

            // When no old item matches, $_SQL_COUNT, $_SQL_COLUMN and $_SQL_VALUE_n read the
            // counts of an earlier program. The list is walked back from its second-to-last entry,
            // entries whose program_s is NOT are skipped, and the first other one is used. If none
            // qualifies, the counts give "0" and values give "".
            if (z_n.equal_b(key_s, "$_SQL_COUNT", "$_SQL_COLUMN") || z_n.starts_with_b(key_s, "$_SQL_VALUE_")) {
              if (z_n.equal_b(key_s, "$_SQL_COUNT", "$_SQL_COLUMN")) { value_s = "0"; state_i = after_l_if_h; }
              else { value_s = ""; state_i = next_l_if_h; }
              for (g_cd = z_n.count(z_mt_n.program_list_n.a) - 2; 0 <= g_cd; --g_cd) {
                if (z_n.equal_b(((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, g_cd)).program_s, "NOT")) continue;
                else if (z_n.starts_with_b(key_s, "$_SQL_VALUE_")) {
                  // The number is parsed and checked only once a program qualifies; the lookup
                  // mirrors _SQL_VALUE_n on that program's sql0_a and data_a.
                  i = z_n.to_int(z_n.substring_s(key_s, 12), '-', 0, 1);
                  if (12 < z_n.length(key_s) && z_n.return_b) { if (1 > i) return set_data_err_b(s2_si); }

                  else return set_data_err_b(s2_si);
                  if (z_n.count(((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, g_cd)).sql0_a) >= i) value_s = (string)z_n.get_n(((
                        ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, g_cd)).sql0_a, --i);
                  i = 0 < ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, g_cd)).sql_column_cnt_ix[0] ? 1 + i % ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, g_cd)).sql_column_cnt_ix[0] : 0;
                  if (0 < i && z_n.count(((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, g_cd)).data_a) > i) type_c_ni.c
                      = z_n.get_c(((ii_data_l)z_n.get_n(((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, g_cd))
                      .data_a, i)).type1_s, 0);
                  break;
                } else if (z_n.equal_b(key_s, "$_SQL_COUNT")) { value_s = "" + ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, g_cd)).sql_record_cnt_ix[0]; state_i = after_l_if_h;
                    break;
                } else if (z_n.equal_b(key_s, "$_SQL_COLUMN")) { value_s = "" + ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, g_cd)).sql_column_cnt_ix[0]; state_i = after_l_if_h;
                    break;
                }
              }

              // Leaves the name loop; the stage was set before the search.
              break;
            }
            return set_data_err_b(s2_si);
          } else if (z_n.starts_with_b(key_s, "#")) {
            if ('T' == z_mt_n.program_c && 0 == z_n.sw_cgi) { z_n.err_s = "bad (data name time-job #..) (" + s2_si + ")"; return false; }

            find_name_i = i;
            g_cg = find_name_b(key_s, z_n.common_a);
            i = find_name_i; data_n = find_name_data_n;
            if (g_cg) { state_i = after_word_ii; break; }

            if (1 == sw_ii) { z_n.err_s = "not found (data name) (#" + s2_si + ")";
              return false;
            }

            value_s = ""; state_i = next_l_if_h; break;
          } else if (z_n.starts_with_b(key_s, "!")) {
            if ('T' == z_mt_n.program_c) { z_n.err_s = "bad (data name time-job !..) (" + s2_si + ")"; return false; }

            if (z_n.starts_with_b(now_kind_s, "STOP")) { z_n.err_s = "bad (data name STOP.. !..) (" + s2_si + ")";
              return false;
            }

            get_keep(z_n.substring_s(key_s, 1));
            if (2 == z_n.count(z_mt_n.sql_n.sql_a) && z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 1), "")) value_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a, 0); else value_s = "";
            state_i = next_l_if_h; break;
          }

          // Any other name keeps its stage and falls through to the plain lookup.
          break;
        }

        // Plain names are searched in data_a, then set_a, then work_a. The first list holding the
        // name wins, and a name in none of them is an error.
        if (break_while_loop_g >= state_i) {
          if (set_data_data_b(key_s,
              data_a)) state_i = next_if_h;
          else
          if (set_data_data_b(key_s, set_a)) state_i = next_if_h;
          else
          if (set_data_data_b(key_s, work_a)) state_i = next_if_h;
          else return set_data_err_b(s2_si);
        }
        // set_data_data_b leaves its result in set_data_data_n, set_data_data_s and
        // set_data_type_c; they are copied here and the stage jumps to the output step.
        if (next_if_h >= state_i) { data_n = set_data_data_n; value_s = set_data_data_s; type_c_ni.c = set_data_type_c;
          state_i = after_get_data_number_h; }

        // Items found through _DATA, @, & or # give their data_s; an empty type1_s gives a blank
        // type.
        if (after_word_ii >= state_i) { value_s = data_n.data_s;
          type_c_ni.c
              = (1 > z_n.length(data_n.type1_s) ? ' ' : z_n.get_c(data_n.type1_s, 0));
          state_i = after_get_data_number_h; }

        // Stage 5 marks the value numeric. Stages 5 and 6 then clear data_n, which is how the
        // attribute suffixes below recognise a value without an item.
        if (after_l_if_h >= state_i) type_c_ni.c = '+';
        if (next_l_if_h >= state_i) data_n = null;
        // Slicing calls set_unicode_s with the parsed from, length and fill_i; from -1 keeps the
        // whole value.
        if (after_get_data_number_h >= state_i) { if (-1 == from_ni.i) { s_ni.s = value_s; } else
          {
            s_ni.s = z_n.set_unicode_s(value_s, from_ni.i, length_ni.i, fill_i);
          }

          // The suffix works on the sliced value. @COUNT, @FORM_LENGTH and @LENGTH give numbers
          // marked '+'. The following text suffixes transform the value and set a blank type.
          if (!z_n.equal_b(suffix_s, "")) {
            if (z_n.equal_b(suffix_s, "@COUNT")) { s_ni.s = z_n.to_string_s(z_n.unicode_length(s_ni.s)); type_c_ni.c = '+';
            } else if (z_n.equal_b(suffix_s, "@FORM_LENGTH")) { s_ni.s = z_n.to_string_s(z_n.form_length(s_ni.s)); type_c_ni.c =
                  '+';
            } else if (z_n.equal_b(suffix_s, "@LENGTH")) { s_ni.s = z_n.to_string_s(z_n.length(s_ni.s)); type_c_ni.c = '+';
            } else if (z_n.equal_b(suffix_s, "@LOWER")) { s_ni.s = z_n.lower_s(s_ni.s);
              type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@UPPER")) { s_ni.s = z_n.upper_s(s_ni.s); type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@ARG")) { s_ni.s = z_n.arg_set_s(s_ni.s); type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@CODE")) {
              // @CODE gives "1" for an empty value, otherwise kind_code of the first character.
              s_ni.s = z_n.equal_b(s_ni.s, "") ? "1" : "" + z_n.kind_code(z_n.get_c(s_ni.s, 0)); type_c_ni.c
                  = '+';
            } else if (z_n.equal_b(suffix_s, "@CODE39")) { s_ni.s = z_n.code39_s(s_ni.s);
              type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@DATE_GOOD")) { s_ni.s = z_n.date_good_s(s_ni.s, 0); type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@DATETIME")) { s_ni.s = z_n.date_time_edit_s(s_ni.s, 2);
              type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@DATETIME_GOOD")) { s_ni.s = z_n.date_time_good_s(s_ni.s); type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@DIGIT11")) { s_ni.s = z_n.digit11_s(s_ni.s);
              type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@EDIT_ERROR")) { z_mt_n.edit_b(s_ni, s_ni.s); type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@FULL_SIZE")) { s_ni.s = z_n.full_size_s(s_ni.s);
              type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@JAN")) { s_ni.s = z_n.jan_s(s_ni.s); type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@NEXT")) { s_ni.s = z_n.next_s(s_ni.s);
              type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@SPACE")) {
              g_w1 = s_ni.s;
              // @SPACE turns each control character, anything below ' ', into a blank.
              s_ni.s = ""; for (i = 0; i < z_n.length(g_w1); i++) s_ni.s += ' ' > z_n.get_c(g_w1, i) ? ' ' : z_n.get_c(g_w1, i);
            } else if (z_n.equal_b(suffix_s, "@SPACE_ERASE")) { s_ni.s = z_n.replace_s(s_ni.s, " ", ""); type_c_ni.c = ' ';
            } else if (z_n.equal_b(suffix_s, "@TRIM")) { s_ni.s = z_n.trim_s(s_ni.s); type_c_ni.c = ' ';
            } else {
              // The remaining suffixes read fields of data_n, so they need an item. A value from a
              // fixed name, a count or a function (stages 5 and 6) fails here, and so does any
              // unknown suffix.
              if (null == data_n) return set_data_err2_b(suffix_s);
              // @LENGTH0, @LENGTH1 and @LENGTH2 return the item's length fields as numbers marked
              // '+'.
              if (z_n.equal_b(suffix_s, "@LENGTH0")) { s_ni.s = data_n.length0 + "";
                type_c_ni.c = '+';
              } else if (z_n.equal_b(suffix_s, "@LENGTH1")) { s_ni.s = data_n.length1 + ""; type_c_ni.c = '+'; } else
              if (z_n.equal_b(suffix_s, "@LENGTH2")) { s_ni.s = data_n.length2 + ""; type_c_ni.c = '+'; } else if (z_n.equal_b(suffix_s,
                  "@MARK1")) { s_ni.s = data_n.mark1_c + ""; type_c_ni.c = ' '; } else if (z_n.equal_b(suffix_s, "@MARK2")) { s_ni.s
                    = data_n.mark2_c + ""; type_c_ni.c = ' '; } else if (z_n.equal_b(suffix_s, "@MARK3")) { s_ni.s = data_n.mark3_s;
                  type_c_ni.c = ' '; } else if (z_n.equal_b(suffix_s, "@MARK4")) { s_ni.s = data_n.mark4_s; type_c_ni.c = ' ';
              } else if (z_n.equal_b(suffix_s, "@OLD")) { s_ni.s = data_n.data_save_s; type_c_ni.c
                        = (1 > z_n.length(data_n.type1_s) ? ' ' : z_n.get_c(data_n.type1_s, 0));
              } else if (z_n.equal_b(suffix_s, "@SELECT")) { s_ni.s = data_n.select_s; type_c_ni.c = ' ';
              } else if (z_n.equal_b(suffix_s, "@TITLE")) { s_ni.s = data_n.title_s; type_c_ni.c = ' ';
              } else if (z_n.equal_b(suffix_s, "@TYPE1")) { s_ni.s = data_n.type1_s; type_c_ni.c
                    = ' ';
              } else if (z_n.equal_b(suffix_s, "@TYPE2")) { s_ni.s = data_n.type2_c + ""; type_c_ni.c = ' ';
              } else if (z_n.equal_b(suffix_s, "@WHERE")) { s_ni.s = data_n.where_s; type_c_ni.c = ' ';
              } else return set_data_err2_b(suffix_s);
            }
          }
        }

        if (0 == wrap_i) return true;

        s_ni.s = src_s + like_s + (z_n.equal_b(quote_s, "'") ? z_mt_n.db_n.n_s : "") + quote_s + head_s + (z_n.equal_b(quote_s, "") && z_n.equal_b(s_ni.s, "") ? "0" : "") + s_ni.s + tail_s + quote_s;

        return true;
      }
}
