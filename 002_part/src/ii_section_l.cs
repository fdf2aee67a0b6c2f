/*
 * Holds the working state and SQL-building helpers of a partial class that carries out one data
 * command of an interpreted program. program() reads the key names and values in key_sx/key_a and
 * the data names and values in data_sx/data_a, then runs a SELECT against the table named in
 * opt1_s. Depending on the first character of opt4_s and the three sw_*_program_b flags, it then
 * returns, reports an error, or issues a cancel, delete, insert or update. The name arrays and
 * value lists are parallel by index, so split_data_sx must fill a value list before sql_data_s or
 * sql_insert_s pair it with names. The text helpers share the edit cursor over edit_s, and
 * w_set_name_b resolves a data name into w_data_n, w_kind_s and w_name_top_s.
 */
using System.Collections;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.Common;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Collections.Generic;
using MySql.Data.MySqlClient;

public partial class ii_section_l {

    private ii_z_l z_n;
    private ii_z_mt_l z_mt_n;
    private ii_data_l w_data_n;
    private ii_read_l read_n;

    private bool sw_e_program_b;                    // EXIST 2014/12/18
    private bool sw_p_program_b;                    // POSSIBLE
    private bool sw_n_program_b;                    // NULL

    private string edit_s;
    private string w_kind_s;
    private string cmd2_s;
    private string usr_s;

    /// <summary>
    /// Static lookup tables of command words, one per class of command; every entry here maps to 0,
    /// so only a key's presence tells anything.
    /// </summary>
    private static Dictionary<string, int> copy_list_d =
        new Dictionary<string, int>(){
            {"ERROR_EDIT1",0},
            {"ERROR_EDIT2",0},
            {"GODO_MAKE",0},
            {"LIST_CODE",0},
            {"RANDOM",0},
            {"SETTLE_NUMBER",0},
            {"TIME_HHMM",0},
        };

    private static Dictionary<string, int> major_class_d =
        new Dictionary<string, int>(){
            {"BLANK",0},
            {"CHECK",0},
            {"CODE_TO_SPACE",0},
            {"EDIT_COMMA_EVERY3",0},
            {"EDIT_DIGIT3",0},
            {"EDIT_DOT",0},
            {"EDIT_DOT2",0},
            {"EDIT_FIGURE",0},
            {"EDIT_KEY",0},
            {"EDIT_LOGICAL",0},
            {"EDIT_MONEY",0},
            {"EDIT_ZENKAKU_HIRAGANA",0},
            {"JIS_X_0201_KANA",0},
            {"LENGTH_SIZE_CENTI",0},
            {"LENGTH_SIZE_MILLI_METER",0},
            {"LINE",0},
            {"LINE_CUT",0},
            {"LOGICAL",0},
            {"NEXT_SPACE",0},
        };

    private static Dictionary<string, int> edit_class_d =
        new Dictionary<string, int>(){

            { "ETC",0},
            { "EDIT_NUMBER",0},
            { "EDIT_KANA",0},
            { "LENGTH_SIZE",0},
            { "EDIT_LOGICAL_KANA",0},
            { "EDIT_ZENKANA",0},
            { "EDIT_KANA_MARK",0},
            { "GENGO",0},
            { "EDIT_ALPHA",0},
            { "EDIT_JIS_KANJI",0},
            { "EDIT_JIS_X_0208_99_MARK",0},
            { "EDIT_JIS_X_0201_KANA",0},
            { "EDIT_JIS_X_0201_KANA_MARK2",0},

            { "GRAPH_SOLID",0},
            { "RANDOM_ID",0},

            { "EDIT_EVERY3",0},
            { "EDIT_REVERSE_DEC",0},
            { "FULL_SIZE_DATE",0},
            { "KANJI_REM",0},
            { "SOUND",0},

        };

    private static Dictionary<string, int> condition_class_d =
        new Dictionary<string, int>(){
            {"AND",0},
            {"OR",0},
            {"CASE_3",0},
            {"EXECUTE",0},
            {"INCENTIVE_RANK_ADD_CLASS",0},
            {"INCENTIVE_RANK_CLASS",0},
            {"OWNER_TO_BAR",0},
            {"SERIES",0},
            {"INCENTIVE_POINT",0},
        };

    private static Dictionary<string, int> sort_class_d =
        new Dictionary<string, int>(){
            {"BIT_KEY",0},
            {"JIS_SORT",0},
            {"TOP_1",0},
        };

    private static Dictionary<string, int> var_class_d =
        new Dictionary<string, int>(){
            { "DEX"     ,0},
            { "VAR"     ,0},
        };

    /// <summary>
    /// Unlike the other tables, every entry here maps to 1.
    /// </summary>
    private static Dictionary<string, int> char_class_d =
        new Dictionary<string, int>(){
            {"FIGURE",1},
            {"KANA",1},
            {"KANJI",1},
            {"LOWER",1},
            {"ALPHA",1},
            {"KEY",1},
            {"KEY_＜＞",1},
            {"KEY_｜",1},
            {"KEY2",1},
            {"PROC",1},
            {"UPPER",1},
            {"KEY_SPACE_COMMA",1},
        };

    private static Dictionary<string, int> format_class_d =
        new Dictionary<string, int>(){
            {"ATTACHMENT_DBADD_ORG_DETAIL",0},
            {"BAR_RECORD",0},
            {"CODE39",0},
            {"CODE84",0},
            {"DATETIME_GOOD_HUMAN",0},
            {"DATETIME_IE",0},
            {"DATETIME_JIKAN",0},
            {"DATETIME_TIMESTAMP",0},
            {"DATETIME_UTC",0},
            {"DISPATCH",0},
            {"EDIT_ERROR",0},
            {"FIGURE",0},
            {"GAMEN_YOU_CONTENTS",0},
            {"G_CODE128",0},
            {"SQL_RETURN",0},
            {"SPACE_ZERO_RIGHT_TRIM",0},
        };

    private ii_zz_l cmd_s_n = new ii_zz_l();
    private ii_zz_l w_s_n = new ii_zz_l();

    /// <summary>
    /// Five distinct status codes, from -1 to 3; no two share a value.
    /// </summary>
    private readonly int CONTINUE_IF = -1;
    private readonly int CONTINUE_NORMAL = 0;
    private readonly int SKIP_NORMAL = 1;
    private readonly int SKIP_IF = 2;
    private readonly int IF_ERROR = 3;

    private bool sw_counter_b = true;

    // データエリアの定義があるかどうか
    private bool sw_data_b = false;

    private int counter = 1;
    private int counter_len_0 = 1;
    private int counter_len_m = 1;
    private int counter_len_p = 1;
    private int counter_len_old_0 = 1;
    private int counter_len_old_m = 1;
    private int counter_len_old_p = 1;

    private int edit = 0;
    private int prog_cmd = 0;
    private int sw_continue = 0;
    private int sw_if_error = 0;
    private int sw_jump_null = 0;
    private int cnt_back_null = 0;

    // データ名
    private readonly string[] RESERV_SX = new string[]{
        "_PART",
        "_JOB_PERMISSION",
        "_SQL_PERMISSION",
        "_WMI",
        "_CLICK",
        "_CODE",
        "_CODE39",
        "_DATE",
        "_DATE_GOOD",
        "_DIGIT11",
        "_EDIT",
        "_DATETIME",
        "_DATETIME_GOOD",
        "_EDIT_ERROR",
        "_ENVIRONMENT",
        "_SPACE",
        "_SPACE_ERASE",
        "_ESC",
        "_RETURN_SQL",
        "_FULL_SIZE",
        "_JAN",
        "_NEXT",
        "_RANDOM",
        "_REAL_TEST",
        "_RESTORE_DB",
        "_TRACE",
        "_JOB",
        "_JOB_CGI",
        "_HEAD",
        "_TITLE",
        "_PASSWORD",
        "_SQL_LIMIT",
        "_PAGE_SW",
        "_LOGIN_PASSWORD",
        "_LOGIN_ID",
        "_UPPER",
        "_LOWER",
        "_X",
        "_SET",
        "_DATA",
        "_TRIM",
        "_HAVING",
        "_ARG",
        "_FIND_CHAR",
        "_FIND_CHAR_NOT",
        "_FIND_CHAR_LAST",
        "_FIND_CHAR_LAST_NOT",
        "_FIND_COUNT",
        "_FIND_STRING",
        "_FIND_STRING_NOT",
        "_FIND_STRING_LAST",
        "_FIND_STRING_LAST_NOT",
        "_AND_SPACE"
        };

    // 再定義
    private readonly string[] RESERV2_SX = new string[]{
        "_SETUP",
        "_DB_SOFT",
        "_INSTANCE",
        "_SYSTEM",
        "_SYSTEM_NAME",
        "_SERVER_NAME",
        "_PASSWORD_LINK",
        "_PASSWORD_REAL",
        "_PASSWORD_TEST",
        "_PASSWORD64_CHECK",
        "_REGISTRY",
        "_REGISTRY_WRITE",
        "_LANG_SYSTEM",
        "_PERSON",
        };

    private readonly char[] FILE_CX = new char[] { ':', '/', '\\' };

    private char edit_c = '\0';
    private string w_name_top_s = "";
    private string opt1_s = "", opt2_s = "", opt3_s = "", opt4_s = "", opt5_s = "", opt6_s = "", opt7_s = "";

    /// <summary>
    /// Names of the key and data columns; the constructor gives each one empty element, which
    /// program() reads as "no data names given".
    /// </summary>
    private string[] key_sx = new string[1];
    private string[] data_sx = new string[1];

    /// <summary>
    /// SQL literal values matched by index to key_sx and data_sx, as filled by split_data_sx.
    /// </summary>
    private System.Collections.ArrayList key_a = new System.Collections.ArrayList();
    private System.Collections.ArrayList data_a = new System.Collections.ArrayList();

    private System.Collections.ArrayList o_cursor_table_a = new System.Collections.ArrayList();
    private string o_select_s = "", o_order1_s = "", o_order2_s = "", o_declare_s = "", o_into_s = "";
    private string o_sql_key1_s = "", o_sql_key2_s = "";

    /// <summary>
    /// prog_edit_org_s_n receives the raw text up to "}" and prog_edit_s_n the edited result copied
    /// into edit_s.
    /// </summary>
    private ii_zz_l prog_edit_s_n = new ii_zz_l();
    private ii_zz_l prog_edit_org_s_n = new ii_zz_l();
    /// <summary>
    /// Set by split_data_sx to report whether every name was found; the array it returns does not
    /// show a failure.
    /// </summary>
    private bool split_data_b = false;

    public ii_section_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni) {

        // A single empty entry keeps index 0 valid for program(), which reads data_sx[0] before
        // checking the count.
        key_sx[0] = "";
        data_sx[0] = "";

        z_n = z_ni;
        z_mt_n = z_mt_ni;
        read_n = new ii_read_l(z_n);
    }

    // 先頭の文字が合致しているかどうか調査。合致している場合にはその文字の次の位置を, edit にセットし, true を返す。合致していない場合には false を返す,
    public bool edit_equal_left_b(string s1_si, string s2_si) {

        // Works on a copy of the edit cursor, so a failed match leaves edit where it was.
        int w_len_i = edit;
        while (true) {

            if (z_n.length(s2_si) <= w_len_i) {
                return false;
            }
            // Skips every character at or below a space; if only such characters remain to the
            // end, there is nothing to match and the result is false.
            if (' ' < z_n.get_c(s2_si, w_len_i)) { break; }
            w_len_i += 1;
        }

        string s_s = z_n.upper_s(z_n.substring_s(s2_si, w_len_i));

        // Both sides are upper-cased, so the match ignores case.
        if (!z_n.starts_with_b(s_s, z_n.upper_s(s1_si))) {
            return false;
        }

        // Example: edit=0, s2="  set x", s1="SET": the scan stops at index 2, "SET X" starts with
        // "SET", and edit becomes 2+3=5.
        edit = w_len_i + z_n.length(s1_si);

        return true;
    }

    /// <summary>
    /// Builds "(columns)VALUES(values)" for an INSERT, with key columns first and data columns only
    /// when sw_data_b is set; columns come from the name arrays and values from key_a and data_a in
    /// the same order.
    /// </summary>
    public string sql_insert_s(bool sw_program2_bi) {
        string sep_s = "";
        string sql_s = "(";

        // When set, the columns and values from z_insert_name_s and z_insert_value_s come first,
        // and sep_s is primed so that the next item gets a comma.
        if (sw_program2_bi) {
            sql_s += z_mt_n.z_insert_name_s();
            sep_s = ",";
        }
        for (int i = 0 ; i < z_n.count(key_sx) ; i++) {
            sql_s = sql_s + sep_s + z_n.dot_string_s(key_sx[i]);
            sep_s = ",";
        }
        if (sw_data_b) {
            for (int i = 0 ; i < z_n.count(data_sx) ; i++) {
                sql_s = sql_s + sep_s + z_n.dot_string_s(data_sx[i]);
                sep_s = ",";
            }
        }

        sep_s = "";
        sql_s += ")VALUES(";
        if (sw_program2_bi) {
            sql_s += z_mt_n.z_insert_value_s();
            sep_s = ",";
        }
        // The separator restarts empty for the value list so it lines up with the column list.
        for (int i = 0 ; i < z_n.count(key_a) ; i++) {
            sql_s = sql_s + sep_s + (string)z_n.get_n(key_a, i);
            sep_s = ",";
        }
        if (sw_data_b) {
            for (int i = 0 ; i < z_n.count(data_a) ; i++) {
                sql_s = sql_s + "," + (string)z_n.get_n(data_a, i);
            }
        }

        return sql_s + ")";
    }

    /// <summary>
    /// Returns 0 when there is nothing more to do or the final statement succeeded, 1 on a SELECT
    /// failure or a record-count error, 9 when a data name cannot be resolved or stored, and
    /// otherwise the result of the final sql_usr call.
    /// </summary>
    public int program() {
        string s_s = "";
        string at_s = "";
        int at_select = (int)ii_sql_l.sql_cnt.SELECT;
        bool sw_be_b = true;

        // PROGRAM2 clears sw_be_b, which drops every Z_CANCEL condition and column and turns a
        // cancel into a plain DELETE.
        if (z_n.equal_b(cmd2_s, "PROGRAM2")) {
            sw_be_b = false;
        }

        // Resets the SELECT counter slot before this command's own query runs.
        z_mt_n.program_n.sql_cnt_ix[at_select] = 0;

        // Only the Z_CANCEL column, or a constant for PROGRAM2, is selected when opt4_s does not
        // start with '0' or when no data names are given; otherwise the data columns themselves
        // are read.
        if (z_n.get_c(opt4_s, 0) != '0' || (z_n.equal_b(z_n.trim_s(data_sx[0]), "") && (z_n.count(data_sx) == 1))) {
            s_s = "SELECT " + (!sw_be_b ? "' '" : "Z_CANCEL") + " FROM " + opt1_s + z_mt_n.db_n.lock1_s + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) + (((z_n.get_c(opt4_s, 0) == '0') || (sw_p_program_b)) && sw_be_b ? " AND Z_CANCEL=' '" : "") + z_mt_n.db_n.lock2_s;
        } else {
            s_s = "SELECT " + sql_data_s("", ",", data_sx) + " FROM " + opt1_s + z_mt_n.db_n.lock1_s + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) + (((z_n.get_c(opt4_s, 0) == '0') || (sw_p_program_b)) && sw_be_b ? " AND Z_CANCEL=' '" : "") + z_mt_n.db_n.lock2_s;
        }
        // A failing SELECT stops here with 1 before any record count is stored.
        if (z_mt_n.sql_n.sql_usr(s_s, usr_s) != 0) {
            return 1;
        }

        // Stores the row count of this SELECT in the SELECT slot.
        z_mt_n.program_n.sql_record_cnt_ix[at_select] = z_n.db_record_cnt;      // _SELECT_RECORD用
        // Mode '0' is a pure read: it copies the selected columns into the named data items and
        // never writes to the table.
        if (z_n.get_c(opt4_s, 0) == '0') {
            if ((z_n.equal_b(z_n.trim_s(data_sx[0]), "")) && (z_n.count(data_sx) == 1)) {
                return 0;
            }
            for (int i = 0 ; i < z_n.count(data_sx) ; i++) {
                if (!w_set_name_b(z_n.trim_s(data_sx[i]))) {
                    return 9;
                }
                // Column i of the first result maps to data_sx[i]; with no rows each item is given
                // "".
                if (w_data_set_b(z_n.db_record_cnt != 0 ? (string)(z_n.get_n(z_mt_n.sql_n.sql_a, i)) : "") != 0) {
                    return 9;
                }
            }
            return 0;
        }

        // For the NULL flag, a missing row or a non-empty first column ends modes '1' and '3'
        // quietly. A row whose first column is empty ends mode '2' quietly.
        if (sw_n_program_b) {
            if (z_n.db_record_cnt == 0 || !z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), "")) {
                if (z_n.equal_b(z_n.get_c(opt4_s, 0), '1', '3')) {
                    return 0;
                }
            } else {
                if (z_n.get_c(opt4_s, 0) == '2') {
                    return 0;
                }
            }
        }

        // Without the POSSIBLE flag, more than one matching row is an error. So is any matching
        // row in mode '2' whose first column is empty, unless the EXIST flag is set.
        if (!sw_p_program_b) {
            if (1 < z_n.db_record_cnt || (0 < z_n.db_record_cnt && z_n.get_c(opt4_s, 0) == '2' && !sw_e_program_b && z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), ""))) {
                z_n.err_s = "over (data count) 1<\"" + z_n.db_record_cnt + "\"";
                return 1;
            }
        }

        // A missing row or a non-empty first column in modes '1' or '3' is an error unless EXIST
        // is set. With EXIST, mode '1' returns 0, and mode '3' returns 0 only when POSSIBLE is
        // also set.
        if (z_n.db_record_cnt == 0 || !z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), "")) {
            if (z_n.equal_b(z_n.get_c(opt4_s, 0), '1', '3')) {
                if (!sw_e_program_b) {
                    z_n.err_s = "bad (data count is zero) \"0\"";
                    return 1;
                } else if (z_n.get_c(opt4_s, 0) == '1' || (z_n.get_c(opt4_s, 0) == '3' && (sw_p_program_b && sw_e_program_b))) {
                    return 0;
                }
            }
        }

        // Mode '1' cancels the keyed row: it marks the row through z_update_s("CANCEL") only where
        // Z_CANCEL is blank, or deletes it outright under PROGRAM2.
        if (z_n.get_c(opt4_s, 0) == '1') {
            if (sw_be_b) {
                s_s = "UPDATE " + opt1_s + " SET " + z_mt_n.z_update_s("CANCEL", "", "")
                + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) + " AND Z_CANCEL=' '";
            } else {
                s_s = "DELETE FROM " + opt1_s + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a);
            }
        } else {
            // An insert happens only when the SELECT found no row, in mode '2' or in mode '3' with
            // EXIST.
            if (z_n.db_record_cnt == 0 && (z_n.get_c(opt4_s, 0) == '2' || (z_n.get_c(opt4_s, 0) == '3' && sw_e_program_b))) {// 0件
                s_s = "INSERT INTO " + opt1_s + sql_insert_s(sw_be_b);
            } else if (sw_data_b || (0 < z_n.db_record_cnt && !z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0), ""))) {
                s_s = "UPDATE " + opt1_s + " SET ";
                if (sw_be_b) {  // 途中が完了に書き替るなことを防止
                    s_s += z_mt_n.z_update_s("ADD_CHANGE_PROGRAM", "", "");
                    at_s = ",";
                }
                // The trailing AND( ... <> ... OR ...) limits the UPDATE to rows where some data
                // column differs from its new value or, outside PROGRAM2, Z_CANCEL is not blank.
                // Example: names A,B with values 1,2 give " AND(A<>1 OR B<>2 OR Z_CANCEL<>' ')".
                s_s = s_s + (!sw_data_b ? "" : sql_data_s(at_s, ",", data_sx, "=", data_a))
                + sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) + ((z_n.get_c(opt4_s, 0) == '3') && (sw_p_program_b) && sw_be_b ? " AND Z_CANCEL=' '" : "")
                + (!sw_data_b ? "" : sql_data_s(" AND(", " OR ", data_sx, "<>", data_a) + ((sw_be_b) ? " OR Z_CANCEL<>' '" : "")
                                + ")");
            }
        }
        // The result of this second statement is the method's return value.
        return z_mt_n.sql_n.sql_usr(s_s, usr_s);
    }

    /// <summary>
    /// Resets the edit cursor, reads program text up to "}" and runs it through edit_b, lowering
    /// the raw text first when b_bi is set. edit_s is assigned even on failure, so it is then
    /// empty.
    /// </summary>
    private bool prog_edit1_b(bool b_bi) {
        bool b_b = true;

        edit = 0;
        prog_edit_s_n.s = "";
        if (b_b = z_n.prog_word_b(prog_edit_org_s_n, "}")) {
            b_b = z_mt_n.edit_b(prog_edit_s_n, !b_bi ? prog_edit_org_s_n.s : z_n.lower_s(prog_edit_org_s_n.s));
        }
        edit_s = prog_edit_s_n.s;

        return b_b;
    }

    /// <summary>
    /// Like prog_edit1_b, but the next program token must be "{", and otherwise err_s names the
    /// current command; the text is never lower-cased.
    /// </summary>
    private bool prog_edit2_b() {
        bool b_b = true;

        edit = 0;
        prog_edit_s_n.s = "";
        if (!(b_b = z_n.prog_left_b("{"))) {
            z_n.err_s = "not found \"{\" or bad command \"" + cmd_s_n.s + "\"";
        } else {
            if (b_b = z_n.prog_word_b(prog_edit_org_s_n, "}")) {
                b_b = z_mt_n.edit_b(prog_edit_s_n, prog_edit_org_s_n.s);
            }
        }
        edit_s = prog_edit_s_n.s;

        return b_b;
    }

    /// <summary>
    /// Strips line breaks, splits on commas and replaces data_ai with one SQL literal per trimmed
    /// name. Example: "A, B" gives the literals of A and B in that order.
    /// </summary>
    private string[] split_data_sx(System.Collections.ArrayList data_ai, string s_si) {
        string[] ss = z_n.split_sx(z_n.replace_s(s_si, z_n.new_line_s(), ""), ',');

        z_n.clear_v(data_ai);
        for (int i = 0 ; i < z_n.count(ss) ; i++) {
            // The first unknown name stops the loop, so data_ai keeps only the values found before
            // it.
            if (!z_mt_n.program_n.find_name_b(z_n.trim_s(ss[i]))) {
                z_n.err_s = "not found (name) \"" + z_n.trim_s(ss[i]) + "\"";
                split_data_b = false;
                return ss;
            }
            z_n.add_v(data_ai, z_mt_n.sql_data_s(z_mt_n.program_n.find_name_data_n, ""));
        }

        split_data_b = true;
        return ss;
    }

    /// <summary>
    /// Joins name and value pairs: sep1 goes before the first pair and sep2 before each later one.
    /// Example: (" WHERE ", " AND ", [K1,K2], "=", [v1,v2]) gives " WHERE K1=v1 AND K2=v2", with
    /// each name passed through dot_string_s. An empty name array gives "".
    /// </summary>
    private string sql_data_s(string sep1_si, string sep2_si, string[] name_sxi, string pat_si, System.Collections.ArrayList data_ai) {
        string field_s = "";

        for (int i = 0 ; i < z_n.count(name_sxi) ; i++) {
            field_s = field_s + (i != 0 ? sep2_si : sep1_si) + z_n.dot_string_s(name_sxi[i]) + pat_si + z_n.get_n(data_ai, i);
        }

        return field_s;
    }

    /// <summary>
    /// Same joining without values, used for the SELECT column list.
    /// </summary>
    private string sql_data_s(string sep1_si, string sep2_si, string[] name_sxi) {
        string field_s = "";

        for (int i = 0 ; i < z_n.count(name_sxi) ; i++) {
            field_s = field_s + (i != 0 ? sep2_si : sep1_si) + z_n.dot_string_s(name_sxi[i]);
        }

        return field_s;
    }

    /// <summary>
    /// Tests the next word of edit_s against s_si, advancing edit on a match.
    /// </summary>
    public bool edit_left_b(string s_si) {
        return edit_equal_left_b(s_si, edit_s);
    }

    // 区切り文字と合致している場合には切り出し
    private bool edit_word_b(ii_zz_l s_ni, string s_si) {
        // Cuts the next word from edit_s starting at the edit cursor, then stores the new cursor
        // in edit and the delimiter that ended the word in edit_c. The appended "}" gives the scan
        // a terminator at the end of the text.
        ii_zz_l start_n = new ii_zz_l();
        ii_zz_l c_n = new ii_zz_l();

        start_n.i = edit;
        bool word_edit_b = z_n.word_b(s_ni, start_n, c_n, edit_s + "}", s_si, 1);
        edit = start_n.i;
        edit_c = c_n.c;
        return word_edit_b;
    }

    /// <summary>
    /// Passes straight through to the program object's get_data_b.
    /// </summary>
    private bool get_data_b(ii_zz_l s_ni, ii_zz_l c_ni, string s_si) {
        bool b_b = z_mt_n.program_n.get_data_b(s_ni, c_ni, s_si);

        return b_b;
    }

    // データ名
    private bool w_set_name_b(string s_si) {
        // Cleared first, so it keeps a prefix only for "#" and "%" names.
        w_name_top_s = "";
        if (!z_n.equal_b(s_si, "")) {
            // "_COUNTER" is checked before the name table, so a defined item of that name is never
            // used; it maps to the first common entry.
            if (z_n.equal_b(s_si, "_COUNTER")) {
                sw_counter_b = true;
                w_data_n = (ii_data_l)(z_n.get_n(z_n.common_a, 0));
                w_kind_s = "WORK";
                return true;
            }
            // Names already known to the program take the data item and kind found by find_name_b.
            if (z_mt_n.program_n.find_name_b(s_si)) {
                w_data_n = z_mt_n.program_n.find_name_data_n;
                w_kind_s = z_mt_n.program_n.find_name_kind_s;
                return true;
            }
            // Any other name starting with W or w creates a new work item, appended to work_a and
            // then used as the target.
            if (z_n.to_upper_c(z_n.get_c(s_si, 0)) == 'W') {
                z_n.add_v(z_mt_n.program_n.work_a, new ii_data_l(s_si, z_n));
                w_data_n = (ii_data_l)(z_n.get_n(z_mt_n.program_n.work_a, z_n.count(z_mt_n.program_n.work_a) - 1));

                if (z_n.length(s_si) > 1) {
                    // A digit run after the W sets length2. Example: "W12X" stops the scan at
                    // w_di=3, so the two characters from index 1, "12", give length2=12 and
                    // type1_s "-".
                    if ('0' <= z_n.get_c(s_si, 1) && '9' >= z_n.get_c(s_si, 1)) {
                        int w_di = 2;
                        while (z_n.length(s_si) > w_di) {
                            if ('0' > z_n.get_c(s_si, w_di) || '9' < z_n.get_c(s_si, w_di)) {
                                break;
                            }
                            w_di += 1;
                        }
                        w_data_n.length2 = z_n.to_int(z_n.substring_s(s_si, 1, w_di - 1));
                        w_data_n.type1_s = "-";
                    } else if (z_n.equal_b(z_n.get_c(s_si, 1), 'E', 'F')) {
                        w_data_n.type1_s = "" + z_n.get_c(s_si, 1);
                    } else if (z_n.get_c(s_si, 1) == 'C') {

                    } else {
                        w_data_n.type1_s = "!";
                    }
                }

                w_kind_s = "WORK";
                return true;
            }
            // The prefixed forms below need at least two characters; shorter names fall through to
            // "not found".
            if (z_n.length(s_si) >= 2) {
                if (z_n.starts_with_b(s_si, "#")) {
                    // "#" names are refused when program_c is 'T' and sw_cgi is 0.
                    if (z_mt_n.program_c == 'T' && z_n.sw_cgi == 0) {
                        z_n.err_s = "not use (data name time-job #..) \"" + s_si + "\"";
                        return false;
                    }
                    w_data_n = z_mt_n.common_set_data_n(s_si, "");
                    w_kind_s = "COMMON";
                    w_name_top_s = "#";
                    return true;
                }
                // "%" names look up or add the rest of the name in sw_a.
                if (z_n.starts_with_b(s_si, "%")) {
                    z_mt_n.get_name_add_b(z_n.sw_a, z_n.substring_s(s_si, 1));
                    w_data_n = z_mt_n.get_name_data_n;
                    w_kind_s = "SW";
                    w_name_top_s = "%";
                    return true;
                }
                // "!" names share the second common entry and overwrite its name_s, so only the
                // latest such name is held; they are refused when program_c is 'T' or now_kind_s
                // starts with "STOP".
                if (z_n.starts_with_b(s_si, "!")) {
                    if (z_mt_n.program_c == 'T') {
                        z_n.err_s = "not use (data name time-job !..)  \"" + s_si + "\"";
                        return false;
                    }
                    if (z_n.starts_with_b(z_mt_n.program_n.now_kind_s, "STOP")) {
                        z_n.err_s = "not use (data name STOP.. !..) \"" + s_si + "\"";
                        return false;
                    }
                    w_data_n = (ii_data_l)(z_n.get_n(z_n.common_a, 1));
                    w_data_n.name_s = s_si;
                    w_kind_s = "KEEP";
                    return true;
                }
                // "@" names can never be set through this path.
                if (z_n.starts_with_b(s_si, "@")) {
                    z_n.err_s = "not set (data name @..) \"" + s_si + "\"";
                    return false;
                }
            }
        }
        z_n.err_s = "not found (data name) \"" + s_si + "\"";
        return false;
    }

    public int section(int prog_i) {
        // Runs the three-argument section with "?" and the data item at now_cnt in now_a.
        return section("?", (ii_data_l)(z_n.get_n(z_mt_n.program_n.now_a, z_mt_n.program_n.now_cnt)), prog_i);
    }

}
