/*
 * Builds SQL fragments from the program's data items, finds names in enclosing programs, shows
 * status messages, and runs the login and per-job permission check. The constructor seeds data_a,
 * etc_a and set_a in a fixed order, and other code reads those items by index constants such as
 * START and JUDGE. password_b reads the person's security row, compares the computed password, and
 * keeps the error count and use stamp up to date. When security_check_b refuses, it falls back to
 * job rows and then group rows. sql_data_all_s joins matching items for get_sql_select_s, and
 * set_record_cnt_v turns page, line and column positions into a record number.
 */
using System.Windows.Forms;

public partial class ii_program_l {

    string select_s(ii_data_l i_n) {
        // now_n is kept so that display_msg_v can later edit this item's message_s.
        now_n = i_n;
        return z_n.equal_b(z_n.trim_s(i_n.select_s), "")
            ? z_mt_n.set_alias_column_name_s(i_n.name_s)
            : z_mt_n.edit_s(z_n.trim_s(i_n.select_s));
    }

    string o_insert_update_s(string si) {
        string ss = "";
        string s1_s = "";
        string s2_s = "";
        // Each entry is rewritten in place when its prefix is stripped, so a later call sees the
        // bare name and falls back to o_ws_s.
        for (int i = 0; i < z_n.count(o_insert_update_sx); i++) {
            // The value prefix is reset for every entry, so a "W." or "F." prefix affects only its
            // own column. With no prefix, o_ws_s is used.
            ss = z_mt_n.db_n.o_ws_s;
            if (z_n.starts_with_b(z_n.upper_s(o_insert_update_sx[i]), "W.")) {
                o_insert_update_sx[i] = z_n.substring_s(o_insert_update_sx[i], 2);
            }
            else if (z_n.starts_with_b(z_n.upper_s(o_insert_update_sx[i]), "F.")) {
                o_insert_update_sx[i] = z_n.substring_s(o_insert_update_sx[i], 2);
                ss = z_mt_n.db_n.o_fs_s;
            }
            // Any si starting with "_O_INSERT" builds the column list and the VALUES list. Every
            // other si builds a SET list of name=prefix+name pairs.
            if (z_n.starts_with_b(si, "_O_INSERT")) {
                // Example for _O_INSERT with entries {"F.A","B"}: s1_s becomes "(A,B" and s2_s
                // becomes " VALUES(" + o_fs_s + "A," + o_ws_s + "B".
                s1_s = s1_s + (z_n.equal_b(s1_s, "") ? "(" : ",") + o_insert_update_sx[i];
                s2_s = s2_s + (z_n.equal_b(s2_s, "") ? " VALUES(" : ",") + ss + o_insert_update_sx[i];
            }
            else
                s1_s = s1_s + (z_n.equal_b(s1_s, "") ? "SET " : ",") + o_insert_update_sx[i] + "=" + ss + o_insert_update_sx[i];
        }
        // Only these three exact values append extra generated columns. Other si values get no
        // tail.
        if (z_n.equal_b(si, "_O_UPDATE_ADD"))
            s1_s = s1_s + "," + z_mt_n.z_update_s("ADD", "", "");
        else if (z_n.equal_b(si, "_O_UPDATE_CHANGE"))
            s1_s = s1_s + "," + z_mt_n.z_update_s("CHANGE", "", "");
        else if (z_n.equal_b(si, "_O_INSERT")) {
            s1_s = s1_s + "," + z_mt_n.z_insert_name_s();
            s2_s = s2_s + "," + z_mt_n.z_insert_value_s();
        }
        // Only the insert form closes both parentheses, which gives "(A,B,names)
        // VALUES(...,values)". Update forms return the SET list unchanged.
        return s1_s + (z_n.starts_with_b(si, "_O_INSERT") ? ")" + s2_s + ")" : "");
    }

    bool set_data_err_b(string s_si) {
        // The message and the false return let a caller write "return set_data_err_b(name);".
        z_n.err_s = "not found (data name) (" + s_si + ") ";
        return false;
    }

    bool set_data_err2_b(string property_s) {
        z_n.err_s = "not found (property name) (" + property_s + ") ";
        return false;
    }

    /// <summary>
    /// Reads the program text at cursor z_n.prog_n.i. It returns 0 and leaves the cursor unmoved if
    /// fewer than i_ii characters remain or any of them is '='. It also returns 0 if the first
    /// non-space character after those is neither '+' nor '-'.
    /// </summary>
    int sw_check_b(int i_ii, string s1_si, string s2_si) {
        int i = 0;
        for (i = 0; i < i_ii; i++)
            if (z_n.length(z_n.prog_s_n.s) <= z_n.prog_n.i + i
                || '=' == z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i + i))
                return 0;
        char c = ' ';
        // i counts the spaces skipped after the first i_ii characters, so the sign sits at offset
        // i_ii+i.
        for (i = 0; z_n.prog_n.i + i_ii + i < z_n.length(z_n.prog_s_n.s); i++) {
            if (z_n.equal_b(z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i + i_ii + i), ' '))
                continue;
            if (z_n.equal_b(c = z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i + i_ii + i), '+', '-')) {
                // When prog_left_b matches s1_si, or a non-empty s2_si, the cursor moves by 1+i
                // and '+' maps to 2. Otherwise the cursor moves past the sign and '-' maps to 2.
                if (z_n.prog_left_b(s1_si) || !z_n.equal_b(s2_si, "") && z_n.prog_left_b(s2_si)) {
                    z_n.prog_n.i += 1 + i;
                    return '+' == c ? 2 : 1;
                }
                else {
                    // Example: with text "X -", i_ii=1 and the cursor on X, one space is skipped
                    // (i=1), so the cursor moves by 3 to just after '-' and 2 is returned.
                    z_n.prog_n.i += 1 + i + i_ii;
                    return '-' == c ? 2 : 1;
                }
            }
            // Only the first non-space character is checked.
            break;
        }
        return 0;
    }

    bool set_old_data_data_b(string name_si) {
        // The set_data_* results are cleared first, so a failed search leaves nothing behind from
        // an earlier lookup.
        set_data_data_n = null;
        set_data_data_s = "";
        set_data_type_c = ' ';
        if (z_n.length(name_si) > 0) {
            // With a single program on the list, the name counts as found without any search, and
            // set_data_data_n stays null.
            if (1 == z_n.count(z_mt_n.program_list_n.a))
                return true;
            // Walks from the second-to-last program back to the first, skipping the last entry. In
            // each program it tries data_a, set_a, work_a and table_a in that order, and the first
            // hit wins.
            for (int i = z_n.count(z_mt_n.program_list_n.a) - 2; 0 <= i; i--) {
                // A name "&.X" is rewritten per program as "&" + that program's table_alias_s +
                // ".X". With alias T this gives "&T.X".
                string ss = z_n.starts_with_b(name_si, "&.")
                    ? "&" + ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, i)).table_alias_s + z_n.substring_s(name_si, 1)
                    : name_si;
                if (set_data_data_b(ss, ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, i)).data_a))
                    return true;
                else if (set_data_data_b(ss, ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, i)).set_a))
                    return true;
                else if (set_data_data_b(ss, ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, i)).work_a))
                    return true;
                else if (set_data_data_b(ss, ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, i)).table_a))
                    return true;
            }
        }
        return false;
    }


    public bool now_kind_b() {
        return z_n.equal_b(now_kind_s, "DATA", "SET", "PASSWORD", "START");
    }

    public void display_msg_v(string s_si) {
        // The -1 path colours the line 'L' when the text is non-empty and 'N' when it is empty.
        msg_data_n.data_s = s_si;
        display_msg_v(-1);
    }

    /// <summary>
    /// sw_ii 0 clears the line and -1 shows msg_data_n as it stands. Any other value shows now_n's
    /// edited message, or, when sw_err is not off, err_s in 'R'.
    /// </summary>
    public void display_msg_v(int sw_ii) {
        ii_zz_l w_zz_n = new ii_zz_l();
        // While a PASSWORD screen is current, the message line is left untouched.
        if (z_n.equal_b(now_kind_s, "PASSWORD"))
            return;
        if (0 == sw_ii) {
            msg_data_n.org_Brush_n = z_n.Brush_n('N');
            msg_data_n.data_s = "";
        }
        else if (-1 == sw_ii)
            msg_data_n.org_Brush_n = z_n.Brush_n(z_n.equal_b(msg_data_n.data_s, "") ? 'N' : 'L');
        else if (z_n.SW_OFF == z_mt_n.sw_err) {
            z_mt_n.edit_b(w_zz_n, now_n.message_s);
            msg_data_n.data_s = w_zz_n.s;
            msg_data_n.org_Brush_n = z_n.Brush_n(z_n.equal_b(msg_data_n.data_s, "") ? 'N' : 'L');
        }
        else {
            msg_data_n.org_Brush_n = z_n.Brush_n('R');
            msg_data_n.data_s = z_n.err_s;
            // A database error is traced before the general error text, so both show up in the
            // trace.
            if (!z_n.equal_b(z_n.db_error_s, "")) {
                z_mt_n.trace_v(1, "*?(DB_ERROR)?*" + z_n.db_error_s);
            }
            z_mt_n.trace_v(1, "*?(ERROR)?*" + z_n.err_s);
        }
        display_v(0, msg_data_n, 2, 4);
    }

    /// <summary>
    /// Also stores the edited table name in table_edit_s. lock_ii 1 wraps the query with the
    /// database's lock1_s and lock2_s fragments.
    /// </summary>
    string get_sql_select_s(string s_si, int lock_ii) {
        ii_zz_l edit_sp_n = new ii_zz_l();
        z_mt_n.edit_b(edit_sp_n, table_s);
        table_edit_s = edit_sp_n.s;
        // Example with key items A and B: "SELECT cols FROM t WHERE A=<a> AND B=<b>". The first
        // item gets the leading space and later ones get " AND ".
        return "SELECT " + s_si + " FROM " + table_edit_s
            + (1 == lock_ii
                ? z_mt_n.db_n.lock1_s
                : "")
            + " WHERE"
            + sql_data_all_s(" AND ", 'K', 1, "")
            + (1 == lock_ii
                ? z_mt_n.db_n.lock2_s
                : "");
    }

    /// <summary>
    /// sep_s_ni is shared across items. Each emitted item uses the separator held there and then
    /// replaces it with sep_si, so only the first emitted item gets the initial separator.
    /// </summary>
    string sql_data_s(ii_zz_l sep_s_ni, ii_data_l data_ni, string sep_si, int name_ii, string chg_si) {
        string s_s = sep_s_ni.s;
        // In CHANGE mode on an INPUT program, unchanged items emit nothing. They do not use up the
        // separator, so the next changed item still gets the leading one.
        if (z_n.equal_b(chg_si, "CHANGE") && z_n.equal_b(program_s, "INPUT")) {
            if (z_n.equal_b(data_ni.data_s, data_ni.data_save_s))
                return "";
            if (data_ni.compare_save_b(data_ni.data_s, z_n))
                return "";
        }
        sep_s_ni.s = sep_si;
        // An empty item of type1_s "E" is compared with " IS " instead of "=".
        string s1_s = (z_n.equal_b(data_ni.type1_s, "E") && z_n.equal_b(data_ni.data_s, "")) ? " IS " : "=";
        return s_s
            + (1 == name_ii
                ? z_n.dot_string_s(data_ni.name_s) + s1_s
                : "")
            + z_mt_n.sql_data_s(data_ni, "");
    }

    /// <summary>
    /// name_ii 1 emits "name=value" pairs and other values emit values only.
    /// </summary>
    public string sql_data_all_s(string sep_si, char mark_ci, int name_ii, string chg_si) {
        string s_s = "";
        ii_zz_l sp_n = new ii_zz_l();
        sp_n.s = " ";
        // For key selection, set_a items marked 'K' come before data_a items.
        if ('K' == mark_ci) {
            // Loops start at index 1, so the first entry of each list is skipped. The constructor
            // adds _DUMMY first to set_a and _START first to data_a.
            for (int i = 1; z_n.count(set_a) > i; i++)
                if ('K' == ((ii_data_l)z_n.get_n(set_a, i)).mark1_c)
                    s_s += sql_data_s(sp_n, (ii_data_l)z_n.get_n(set_a, i), sep_si, name_ii, chg_si);
        }
        for (int i = 1; z_n.count(data_a) > i; i++) {
            if (mark_ci == ((ii_data_l)z_n.get_n(data_a, i)).mark1_c) {
                s_s += sql_data_s(sp_n, (ii_data_l)z_n.get_n(data_a, i), sep_si, name_ii, chg_si);
            }
        }
        return s_s;
    }



    public ii_program_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni, ii_program_l program_ni) {
        int i = 0;
        z_n = z_ni;
        z_mt_n = z_mt_ni;
        // Resets all five SQL switch slots.
        sw_sql_ix[0] = sw_sql_ix[1] = sw_sql_ix[2] = sw_sql_ix[3] = sw_sql_ix[4] = 0;
        text_sx = new string[9];
        opt_org_sx = new string[9];
        z_n.err11_s = "";
        z_n.err21_s = "";
        // Two read and write slots are created, and their serial ports start null.
        for (i = 0; 2 > i; i++) {
            read_nx[i] = new ii_read_l(z_n);
            write_nx[i] = new ii_write_l(z_n);
            serialport_nx[i] = null;
        }
        dir_n = new ii_dir_l(z_n);
        dir_dir_n = new ii_dir_l(z_n);
        section_n = new ii_section_l(z_n, z_mt_n);
        // The order of additions to etc_a fixes each item's index. The JUDGE lookup below depends
        // on that order, so additions must not be reordered.
        z_n.add_v(etc_a, new ii_data_l(" BEGIN", z_n));
        keyboard_n = new ii_keyboard_l(z_n, z_mt_n);
        // _START is looked up through START right after being added, so it must land at that
        // index.
        z_n.add_v(data_a, new ii_data_l("_START", z_n));
        ((ii_data_l)z_n.get_n(data_a, START)).length0 = 1;
        ((ii_data_l)z_n.get_n(data_a, START)).length1 = 1;
        ((ii_data_l)z_n.get_n(data_a, START)).title_s = "_START";
        z_n.add_v(etc_a, new ii_data_l(" STOP_BEFORE", z_n));
        z_n.add_v(etc_a, new ii_data_l(" STOP_AFTER", z_n));
        z_n.add_v(etc_a, new ii_data_l("_END", z_n));
        z_n.add_v(etc_a, new ii_data_l(" SQL", z_n));
        z_n.add_v(etc_a, new ii_data_l(" COLOR", z_n));
        z_n.add_v(etc_a, new ii_data_l(" JUDGE", "", "9", 2, 1, 1, 1, 0, z_n));
        ((ii_data_l)z_n.get_n(etc_a, JUDGE)).title_s = " JUDGE";
        z_n.add_v(set_a, new ii_data_l("_DUMMY", "", "!", 2, 1, 2, 2, 0, z_n));
        // The message item is 77 characters wide, which display_v uses when drawing it.
        msg_data_n = new ii_data_l(z_n);
        msg_data_n.length0 = 77;
        msg_data_n.length1 = 77;
        // A nested program inherits the parent's login id, password and security flag, so it needs
        // no new login.
        if (null != program_ni) {
            login_password_s = program_ni.login_password_s;
            login_id_s = program_ni.login_id_s;
            sw_security_b = program_ni.sw_security_b;
        }
    }



    /// <summary>
    /// sw_ii 1 skips the person lookup and the password comparison and goes straight to the
    /// permission, job and group checks. Those checks use the person fields stored by an earlier
    /// call.
    /// </summary>
    public bool password_b(int sw_ii) {
        int i = 0;
        string person_s = "";
        string password_s = "";
        // Screen mode reads the credentials from the security fields. CGI mode uses the uppercased
        // request values.
        if (0 == z_n.sw_cgi) {
            person_s = ((ii_data_l)z_n.get_n(z_n.security_a, PERSON)).data_s;
            password_s = ((ii_data_l)z_n.get_n(z_n.security_a, PASSWORD)).data_s;
        }
        else {
            person_s = z_n.upper_s(z_n.person_cgi_s);
            password_s = z_n.upper_s(z_n.password_cgi_s);
        }
        string s1_s = "";
        // s2_s is the use stamp of time and computer, written by every failure and success update
        // below.
        string s2_s = "USE_DATE17=" + z_mt_n.db_n.now17_s
            + ",USE_COMPUTER=" + z_mt_n.sql_char_s(z_n.computer_s);
        if (1 != sw_ii) {
            // Result columns: 0 password, 1 mark, 2 name, 3 permission, 4 status, 5 error count.
            // Status holds the begin date if not yet begun, the end date if already ended, 'LIMIT'
            // if the password limit has passed, or blank.
            if (0 != z_mt_n.sql_n.sql_dbo_zzzz(
                    "SELECT "
                    + ('D' == z_n.db_c ? "CAST(" : "")
                    + "SYSTEM_PASSWORD"
                    + ('D' == z_n.db_c ? " AS VARCHAR(16))" : "")
                    + ",SYSTEM_SECURITY_MARK,SYSTEM_PERSON_NAME,"
                    + ('D' == z_n.db_c ? "CAST(" : "")
                    + "SYSTEM_PERMISSION"
                    + ('D' == z_n.db_c ? " AS VARCHAR(4))" : "")
                    + ",CASE WHEN SYSTEM_BEGIN_DATE>" + z_mt_n.db_n.now8_s
                    + " THEN SYSTEM_BEGIN_DATE "
                    + " WHEN SYSTEM_END_DATE!=' ' AND SYSTEM_END_DATE<" + z_mt_n.db_n.now8_s
                    + " THEN SYSTEM_END_DATE"
                    + " WHEN SYSTEM_PASSWORD_LIMIT_DATE!=' ' AND SYSTEM_PASSWORD_LIMIT_DATE<" + z_mt_n.db_n.now8_s
                    + " THEN 'LIMIT' ELSE ' ' END"
                    + ",SYSTEM_ERROR_COUNT FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(person_s)
                    + " AND SYSTEM_SECURITY_MARK IN('PERSON','ADMIN','GUEST') AND Z_CANCEL=' '"
                ))
                return false;
            // Exactly one matching person row is required.
            if (1 != z_n.db_record_cnt)
                return false;
            if (0 == z_n.sw_cgi) {
                display_v(z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 4), "LIMIT") ? "Change Password" : (!z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 4), "") ? "Person " + z_n.date_time_edit_s((string)z_n.get_n(z_mt_n.sql_n.sql_a, 4), 1) : ""),
                        2, 10 + ((ii_data_l)z_n.get_n(z_n.security_a, PASSWORD)).column + z_mt_n.txt_password_cnt, 17, z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 4), "") ? 'N' : 'R');
                // The error count is capped to five digits, so a bad value does not stop the
                // check.
                i = z_n.to_int((string)z_n.get_n(z_mt_n.sql_n.sql_a, 5), '+', 5, 0);
                // Five errors or an expired password starts process ZZZZ010121 for this person.
                // The login still fails below because the status is not blank.
                if (5 == i || z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 4), "LIMIT"))
                    z_mt_n.process_i("ZZZZ010121", "ZZZZZZ_ARG_PERSON=" + z_n.arg_set_s(person_s),"REAL");
                display_v(1 <= i ? (string)z_n.get_n(z_mt_n.sql_n.sql_a, 5) + "/5" : "",
                        2, 6 + ((ii_data_l)z_n.get_n(z_n.security_a, PASSWORD)).column + z_mt_n.txt_password_cnt, 3, 5 > i ? 'N' : 'R');
                // More than four recorded errors refuses the login in screen mode before the
                // password is checked.
                if (4 < i)
                    return false;
            }
            // Any non-blank status, whether a date or LIMIT, refuses the login.
            if (!z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 4), ""))
                return false;
            s1_s = ii_password_l.pwd_s(person_s, z_n.setup_s, password_s, z_n);
            string s_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a, 0);
            // The stored value is padded to 16 characters so that it compares equal with pwd_s's
            // result.
            while (z_n.length(s_s) < 16)
                s_s += " ";
            if (!z_n.equal_b(s1_s, s_s)) {
                if (0 == z_n.sw_cgi) {
                    // The error count is raised in the database only while below five. The screen
                    // shows the new count, for example "3/5", and turns red at five.
                    if (5 > i)
                        z_mt_n.sql_n.sql_dbo_zzzz(
                                "UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE SET " + s2_s
                                + ",SYSTEM_ERROR_COUNT=SYSTEM_ERROR_COUNT+1 WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(person_s));
                    i++;
                    display_v(i.ToString() + "/5",
                            2, 6 + ((ii_data_l)z_n.get_n(z_n.security_a, PASSWORD)).column + z_mt_n.txt_password_cnt, 3, 5 > i ? 'N' : 'R');
                }
                return false;
            }
            // The count is cleared so that later code does not read a stale failure count.
            i = 0;
            z_n.person_security_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a, 1);
            z_n.person_name_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a, 2);
            z_n.person_permission_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a, 3);
            if (!z_n.equal_b(z_n.person_s, person_s)) {
                z_n.person_s = person_s;
            }
            if (0 == z_n.sw_cgi)
                display_v(z_n.person_name_s, 1, 1, 16, 'N');
            // pass_date_s keeps the first 8 characters of the formatted current date and time.
            z_mt_n.pass_date_s = z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(), 0), 0, 8);
        }
        // When the menu check fails, a job row for this person is needed. If none exists, a group
        // row linked to the job is needed.
        if (!security_check_b()) {
            if (0 != z_mt_n.sql_n.sql_dbo_zzzz(
                "SELECT CASE WHEN SYSTEM_BEGIN_DATE>" + z_mt_n.db_n.now8_s
                + " THEN SYSTEM_BEGIN_DATE "
                + " WHEN SYSTEM_END_DATE!=' ' AND SYSTEM_END_DATE<" + z_mt_n.db_n.now8_s
                + " THEN SYSTEM_END_DATE ELSE ' ' END FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s()
                + "_I_SECURITY_J_TABLE WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(person_s)
                + " AND SYSTEM_JOB=" + z_mt_n.sql_char_s(z_n.job_s)
                + " AND Z_CANCEL=' '"))
                return false;
            if (1 > z_n.db_record_cnt) {
                // ORDER BY 1 sorts on the status column, and only the first row is used.
                if (0 != z_mt_n.sql_n.sql_dbo_zzzz(
                        "SELECT CASE WHEN SYSTEM_BEGIN_DATE>" + z_mt_n.db_n.now8_s
                        + " THEN SYSTEM_BEGIN_DATE "
                        + " WHEN SYSTEM_END_DATE!=' ' AND SYSTEM_END_DATE<" + z_mt_n.db_n.now8_s
                        + " THEN SYSTEM_END_DATE ELSE ' ' END,G2.SYSTEM_GROUP FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s()
                        + "_I_SECURITY_G_TABLE G2," + z_mt_n.sql_n.m_real_dbo_zzzzzz_s()
                        + "_I_SECURITY_G_J_TABLE G3 WHERE PERSON=" + z_mt_n.sql_char_s(person_s) + " AND SYSTEM_JOB=" + z_mt_n.sql_char_s(z_n.job_s)
                        + " AND G2.SYSTEM_GROUP=G3.SYSTEM_GROUP AND G2.Z_CANCEL=' ' AND G3.Z_CANCEL=' ' ORDER BY 1"))
                    return false;
                if (1 > z_n.db_record_cnt)
                    return false;
                // A non-blank status means the group is outside its dates, and access is refused.
                if (!z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), "")) {
                    if (0 == z_n.sw_cgi)
                        display_v("Group " + z_n.date_time_edit_s((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), 1),
                                2, 10 + ((ii_data_l)z_n.get_n(z_n.security_a, PASSWORD)).column + z_mt_n.txt_password_cnt, 17, 'R');
                    return false;
                }
                z_mt_n.sql_n.sql_dbo_zzzz(
                    "UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s()
                    + "_I_SECURITY_G_TABLE SET " + s2_s + " WHERE PERSON=" + z_mt_n.sql_char_s(person_s)
                    + " AND SYSTEM_GROUP=" + z_mt_n.sql_char_s((string)z_n.get_n(z_mt_n.sql_n.sql_a, 1)));
            }
            else {
                // A non-blank status on the job row refuses access in the same way.
                if (!z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), "")) {
                    if (0 == z_n.sw_cgi)
                        display_v("Job " + z_n.date_time_edit_s((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), 1),
                                2, 10 + ((ii_data_l)z_n.get_n(z_n.security_a, PASSWORD)).column + z_mt_n.txt_password_cnt, 17, 'R');
                    return false;
                }
                z_mt_n.sql_n.sql_dbo_zzzz(
                    "UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s()
                    + "_I_SECURITY_J_TABLE SET " + s2_s + "  WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(person_s)
                    + " AND SYSTEM_JOB=" + z_mt_n.sql_char_s(z_n.job_s));
            }
        }
        // On success the person's error count is reset to 0 and the use stamp is written.
        z_mt_n.sql_n.sql_dbo_zzzz(
            "UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s()
            + "_I_SECURITY_TABLE SET " + s2_s + ",SYSTEM_ERROR_COUNT=0 WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(person_s));
        paint_list_n.remove_v(2, z_n);
        sw_security_b = true;
        return true;
    }

    /// <summary>
    /// Passes an ADMIN, or a PERSON on a menu marked "P", when the menu permission is "ZZZZ" or
    /// equals the person's permission.
    /// </summary>
    bool security_check_b() {
        if (z_n.equal_b(z_n.person_security_s, "ADMIN")
            || (z_n.equal_b(z_n.menu_security_s, "P") && z_n.equal_b(z_n.person_security_s, "PERSON")))
            if (z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s))
                return true;
        // In TEST mode, any non-GUEST passes when either permission is "ZZZZ" or the two are
        // equal, unless the menu is marked "A" and the person is not ADMIN.
        if (z_n.equal_b(z_n.test_s, "TEST") && !z_n.equal_b(z_n.person_security_s, "GUEST")
            && (z_n.equal_b(z_n.person_permission_s, "ZZZZ", z_n.menu_permission_s)
                || z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s)))
            if (!z_n.equal_b(z_n.menu_security_s, "A") || z_n.equal_b(z_n.person_security_s, "ADMIN"))
                return true;
        return false;
    }

    public void display_time_v() {
        // Uses the database's time, cut to 16 characters, and stores it in time_s before drawing
        // it at column 62.
        z_mt_n.time_s = z_n.substring_s(z_n.date_time_edit_s(z_mt_n.sql_n.sql_time_s(), 1), 0, 16);
        display_v(z_mt_n.time_s, 1, 62, 16, 'N');
    }

    public void set_record_cnt_first_v() {
        set_record_cnt_v(0);
    }

    public void set_record_cnt_v() {
        set_record_cnt_v(1);
    }

    void set_record_cnt_v(int sw_ii) {
        // Example: form_max 10, page_now 3, line_now 2 gives 22. With sw_ii 1, line_cnt 3,
        // column_cnt 2 and line_occurs 5, it adds 2+5 for a total of 29.
        record_cnt = form_max * (page_now - 1) + line_now;
        // The first-record variant also resets line_cnt and column_cnt to 1.
        if (0 == sw_ii)
            line_cnt = column_cnt = 1;
        else
            record_cnt += line_cnt - 1 + (column_cnt - 1) * line_occurs;
    }

}
