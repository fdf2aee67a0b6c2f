/*
 * Part of a program object's behaviour, plus two helper classes. Its methods resolve data names
 * against a stack of program objects and build SQL column and value fragments for insert or
 * update. They also check a person's password and job or group permission against security tables,
 * evaluate one-operator integer expressions, run a section while saving and restoring the current
 * section state, and check stored version numbers. ii_program_list_l keeps the program stack in an
 * ArrayList and mirrors its top into z_mt_n.program_n. ii_read_l reads text files line by line;
 * open_b must succeed before read, and close_v resets it for reuse. Errors are reported through
 * z_n.err_s with a false or nonzero return.
 */
using System; // Console
using System.Collections; // ArrayList
using System.Data; // IsolationLevel
using System.Data.Common; // DbConnection, DbCommand, DbDataReader
using System.Data.SqlClient; // SqlConnection
using System.Data.Odbc; // OdbcConnection, OdbcCommand
using System.Data.OleDb; // OleDbConnection, OleDbCommand
using System.Data.SqlTypes;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using System.IO; // File
using System.Text; // StringBuilder
using System.Windows.Forms;
using System.Management; // WMI

using System.Threading; // Monitor

using System.Diagnostics; // Stopwatch

using System.Net; // HttpWebRequest

using System.Text.RegularExpressions; // Regex

using System.Globalization; // CultureInfo

public partial class ii_program_l {
	/// <summary>
	/// Records i_n as the current item in now_n. Returns its select expression trimmed and passed
	/// through edit_s; a blank select falls back to an alias column name made from the item's name.
	/// </summary>
	private String select_s(ii_data_l i_n) {
		now_n = i_n;
		return(!z_n.equal_b(z_n.trim_s(i_n.select_s), "") ? z_mt_n.edit_s(z_n.trim_s(i_n.select_s)) : z_mt_n.set_alias_column_name_s(i_n.name_s));
	}

	/// <summary>
	/// Builds from o_insert_update_sx either an insert fragment "(cols) VALUES(vals)" or an update
	/// fragment "SET col=val,...". A "W." or "F." prefix (any case) picks the value prefix o_ws_s
	/// or o_fs_s; without a prefix o_ws_s is used. Example: entries "W.A","F.B" with si "_O_INSERT"
	/// give "(A,B,&lt;insert names&gt;) VALUES(&lt;ws&gt;A,&lt;fs&gt;B,&lt;insert values&gt;)".
	/// </summary>
	private String o_insert_update_s(String si) {
		String db_s = "";
		String column_s = "";
		String value_s = "";

		for (int t = 0; t < z_n.count(o_insert_update_sx); ++t) {
			db_s = z_mt_n.db_n.o_ws_s;
			// The stripped name is written back into the array, so the entry holds the bare name
			// after this call.
			if (z_n.starts_with_b(z_n.upper_s(o_insert_update_sx[t]), "W.")) {
				o_insert_update_sx[t] = z_n.substring_s(o_insert_update_sx[t], 2);
			}
			else if (z_n.starts_with_b(z_n.upper_s(o_insert_update_sx[t]), "F.")) {
				o_insert_update_sx[t] = z_n.substring_s(o_insert_update_sx[t], 2);
				db_s = z_mt_n.db_n.o_fs_s;
			}
			// Any si beginning with _O_INSERT builds the insert form, but only an exact
			// "_O_INSERT" appends the extra insert columns below.
			if (z_n.starts_with_b(si, "_O_INSERT")) {
				column_s = column_s + (!z_n.equal_b(column_s, "") ? "," : "(") + o_insert_update_sx[t];
				value_s = value_s + (!z_n.equal_b(value_s, "") ? "," : " VALUES(") + db_s + o_insert_update_sx[t];
			}
			else {
				column_s = column_s + (!z_n.equal_b(column_s, "") ? "," : "SET ") + o_insert_update_sx[t] + "=" + db_s + o_insert_update_sx[t];
			}
		}
		// Extra update columns from z_update_s are appended after the listed ones with a leading
		// comma.
		if (z_n.equal_b(si, "_O_UPDATE_ADD")) {
			column_s = column_s + "," + z_mt_n.z_update_s("ADD", "", "");
		}
		else if (z_n.equal_b(si, "_O_UPDATE_CHANGE")) {
			column_s = column_s + "," + z_mt_n.z_update_s("CHANGE", "", "");
		}
		else if (z_n.equal_b(si, "_O_INSERT")) {
			column_s = column_s + "," + z_mt_n.z_insert_name_s();
			value_s = value_s + "," + z_mt_n.z_insert_value_s();
		}
		// The insert form closes both parentheses here; the update form is returned as built.
		return(column_s + (!z_n.starts_with_b(si, "_O_INSERT") ? "" : ")" + value_s + ")"));
	}

	/// <summary>
	/// Sets err_s and returns false, so a caller can return this call's result directly.
	/// </summary>
	private bool set_data_err_b(String s_si) {
		z_n.err_s = "not found (data name) (" + s_si + ") ";
		return(false);
	}

	/// <summary>
	/// Same pattern as set_data_err_b, but for an unknown property name.
	/// </summary>
	private bool set_data_err2_b(String property_s) {
		z_n.err_s = "not found (property name) (" + property_s + ") ";
		return(false);
	}

	/// <summary>
	/// Looks at the program text at prog_n.i and returns 0 if the next i_ii characters run past the
	/// end or include '='. It also returns 0 if the first non-space character after them is not '+'
	/// or '-'. On a sign it advances prog_n.i and returns 1 or 2; which sign gives 2 depends on
	/// prog_left_b matching s1_si, or s2_si when that is non-empty.
	/// </summary>
	private int sw_check_b(int i_ii, String s1_si, String s2_si) {
		int x = 0;

		x = 0;
		for (x = 0; x < i_ii; ++x) {
			if (z_n.length(z_n.prog_s_n.s) <= z_n.prog_n.i + x || z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i + x) == '=') {
				return(0);
			}
		}
		char l = ' ';
		for (x = 0; z_n.prog_n.i + i_ii + x < z_n.length(z_n.prog_s_n.s); ++x) {
			if (z_n.equal_b(z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i + i_ii + x), ' ')) {
				continue;
			}
			if (z_n.equal_b(l = z_n.get_c(z_n.prog_s_n.s, z_n.prog_n.i + i_ii + x), '+', '-')) {
				// When prog_left_b holds, the cursor moves only past the spaces and the sign, not
				// the i_ii characters, and '+' gives 2. Otherwise it moves past all of them and
				// '-' gives 2.
				if (z_n.prog_left_b(s1_si) || !z_n.equal_b(s2_si, "") && z_n.prog_left_b(s2_si)) {
					z_n.prog_n.i += 1 + x;
					return(l != '+' ? 1 : 2);
				}
				z_n.prog_n.i += 1 + x + i_ii;
				return(l != '-' ? 1 : 2);
			}
			break;
		}
		return(0);
	}

	/// <summary>
	/// Clears the set_data_* result fields, then searches the programs below the current one (index
	/// count-2 down to 0), nearest first. In each it tries data_a, set_a, work_a and table_a in
	/// that order, and the first hit returns true. An empty name returns false; a list holding one
	/// program returns true without searching.
	/// </summary>
	private bool set_old_data_data_b(String name_si) {
		set_data_data_n = null;
		set_data_data_s = "";
		set_data_type_c =' ';

		if (z_n.length(name_si) > 0) {
			if (z_n.count(z_mt_n.program_list_n.a) == 1) {
				return(true);
			}
			for (int u = z_n.count(z_mt_n.program_list_n.a) - 2; 0 <= u; --u) {
				String program_name_s = "";
				// A name starting "&." is rewritten for each program with that program's table
				// alias, e.g. "&.QTY" with alias "T1" becomes "&T1.QTY".
				program_name_s = !z_n.starts_with_b(name_si, "&.") ? name_si : "&" + ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, u)).table_alias_s + z_n.substring_s(name_si, 1);
				if (set_data_data_b(program_name_s, ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, u)).data_a)) {
					return(true);
				}
				if (set_data_data_b(program_name_s, ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, u)).set_a)) {
					return(true);
				}
				if (set_data_data_b(program_name_s, ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, u)).work_a)) {
					return(true);
				}
				if (set_data_data_b(program_name_s, ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, u)).table_a)) {
					return(true);
				}
			}
		}
		return(false);
	}
	/// <summary>
	/// Checks the person's login and permission, then stamps the usage date and computer in the
	/// security tables. When sw_ii is 1 the password query is skipped and the person fields already
	/// in z_n are used. Credentials come from security_a, or, when sw_cgi is nonzero, from the
	/// uppercased CGI values.
	/// </summary>
	public bool password_b(int sw_ii) {
		String password_person_s = "";
		String password_password_s = "";
		if (z_n.sw_cgi == 0) {
			password_person_s = ((ii_data_l)z_n.get_n(z_n.security_a, PERSON)).data_s;
			password_password_s = ((ii_data_l)z_n.get_n(z_n.security_a, PASSWORD)).data_s;
		}
		else {
			password_person_s = z_n.upper_s(z_n.person_cgi_s);
			password_password_s = z_n.upper_s(z_n.password_cgi_s);
		}
		String password_save_s = "";
		String password_update_s = "USE_DATE17=" + z_mt_n.db_n.now17_s + ",USE_COMPUTER=" + z_mt_n.sql_char_s(z_n.computer_s);

		if (sw_ii != 1) {
			// A nonzero result from sql_dbo_zzzz counts as failure. Column 4 is blank only when
			// the begin date has arrived and neither the end date nor the password limit date has
			// passed. For db_c 'D' the password and permission are cast to text.
			if (0 != z_mt_n.sql_n.sql_dbo_zzzz("SELECT " + (z_n.db_c != 'D' ? "" : "CAST(") + "SYSTEM_PASSWORD" + (z_n.db_c != 'D' ? "" : " AS VARCHAR(16))") + ",SYSTEM_SECURITY_MARK,SYSTEM_PERSON_NAME," + (z_n.db_c != 'D' ? "" : "CAST(") + "SYSTEM_PERMISSION" + (z_n.db_c != 'D' ? "" : " AS VARCHAR(4))") + ",CASE WHEN SYSTEM_BEGIN_DATE>" + z_mt_n.db_n.now8_s + " THEN SYSTEM_BEGIN_DATE " + " WHEN SYSTEM_END_DATE!=' ' AND SYSTEM_END_DATE<" + z_mt_n.db_n.now8_s + " THEN SYSTEM_END_DATE" + " WHEN SYSTEM_PASSWORD_LIMIT_DATE!=' ' AND SYSTEM_PASSWORD_LIMIT_DATE<" + z_mt_n.db_n.now8_s + " THEN 'LIMIT' ELSE ' ' END,SYSTEM_ERROR_COUNT" + " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE" + " WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(password_person_s) + " AND SYSTEM_SECURITY_MARK IN('PERSON','ADMIN','GUEST') AND Z_CANCEL=' '")) {
				return(false);
			}
			// Anything but exactly one matching row fails, so duplicate person rows are rejected
			// as well.
			if (1 != z_n.db_record_cnt) {
				return(false);
			}
			if (!z_n.equal_b((String)z_n.get_n(z_mt_n.sql_n.sql_a, 4), "")) {
				return(false);
			}
			password_save_s = ii_password_l.pwd_s(password_person_s, z_n.setup_s, password_password_s, z_n);
			String password_db_s = (String)z_n.get_n(z_mt_n.sql_n.sql_a, 0);
			// Pads the stored password with spaces to 16 characters so it can equal the value from
			// pwd_s; a longer value is left as is.
			for (; z_n.length(password_db_s) < 16; password_db_s = password_db_s + " ") {
			}
			if (!z_n.equal_b(password_save_s, password_db_s)) {
				return(false);
			}
			z_n.person_security_s = (String)z_n.get_n(z_mt_n.sql_n.sql_a, 1);
			z_n.person_name_s = (String)z_n.get_n(z_mt_n.sql_n.sql_a, 2);
			z_n.person_permission_s = (String)z_n.get_n(z_mt_n.sql_n.sql_a, 3);
			if (!z_n.equal_b(z_n.person_s, password_person_s)) {
				z_n.person_s = password_person_s;
			}
		}
		// When the person's mark and permission do not already grant the menu, access must come
		// from a job row for this person and job. Failing that, it must come from a group linked
		// to the job.
		if (!security_check_b()) {
			if (0 != z_mt_n.sql_n.sql_dbo_zzzz("SELECT CASE WHEN SYSTEM_BEGIN_DATE>" + z_mt_n.db_n.now8_s + " THEN SYSTEM_BEGIN_DATE " + " WHEN SYSTEM_END_DATE!=' ' AND SYSTEM_END_DATE<" + z_mt_n.db_n.now8_s + " THEN SYSTEM_END_DATE ELSE ' ' END" + " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_J_TABLE" + " WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(password_person_s) + " AND SYSTEM_JOB=" + z_mt_n.sql_char_s(z_n.job_s) + " AND Z_CANCEL=' '")) {
				return(false);
			}
			if (1 > z_n.db_record_cnt) {
				// ORDER BY 1 sorts on the validity column and only the first row is checked, so
				// the group whose validity value sorts lowest decides.
				if (0 != z_mt_n.sql_n.sql_dbo_zzzz("SELECT CASE WHEN SYSTEM_BEGIN_DATE>" + z_mt_n.db_n.now8_s + " THEN SYSTEM_BEGIN_DATE " + " WHEN SYSTEM_END_DATE!=' ' AND SYSTEM_END_DATE<" + z_mt_n.db_n.now8_s + " THEN SYSTEM_END_DATE ELSE ' ' END SYSTEM_END" + ",G2.SYSTEM_GROUP" + " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_TABLE G2," + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_J_TABLE G3" + " WHERE PERSON=" + z_mt_n.sql_char_s(password_person_s) + " AND SYSTEM_JOB=" + z_mt_n.sql_char_s(z_n.job_s) + " AND G2.SYSTEM_GROUP=G3.SYSTEM_GROUP AND G2.Z_CANCEL=' ' AND G3.Z_CANCEL=' ' ORDER BY 1")) {
					return(false);
				}
				if (1 > z_n.db_record_cnt) {
					return(false);
				}
				if (!z_n.equal_b((String)z_n.get_n(z_mt_n.sql_n.sql_a, 0), "")) {
					return(false);
				}
				// The return codes of these UPDATE calls are not checked, so login still succeeds
				// if they fail.
				z_mt_n.sql_n.sql_dbo_zzzz("UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_TABLE" + " SET " + password_update_s + " WHERE PERSON=" + z_mt_n.sql_char_s(password_person_s) + " AND GROUP_X=" + z_mt_n.sql_char_s((String)z_n.get_n(z_mt_n.sql_n.sql_a, 1)));
			}
			else {
				if (!z_n.equal_b((String)z_n.get_n(z_mt_n.sql_n.sql_a, 0), "")) {
					return(false);
				}
				z_mt_n.sql_n.sql_dbo_zzzz("UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_J_TABLE" + " SET " + password_update_s + " " + " WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(password_person_s) + " AND SYSTEM_JOB=" + z_mt_n.sql_char_s(z_n.job_s));
			}
		}
		// Success resets SYSTEM_ERROR_COUNT to 0 and then sets sw_security_b.
		z_mt_n.sql_n.sql_dbo_zzzz("UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE" + " SET " + password_update_s + ",SYSTEM_ERROR_COUNT=0" + " WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(password_person_s));
		sw_security_b = true;
		return(true);
	}
	/// <summary>
	/// Grants access when the person is ADMIN, or is PERSON on a menu marked "P", and the menu
	/// permission is "ZZZZ" or equals the person's permission. In TEST mode any non-GUEST also
	/// passes when either permission is "ZZZZ" or the two match, except that menus marked "A" still
	/// need ADMIN. equal_b with several arguments is true when the first equals any of the rest.
	/// </summary>
	private bool security_check_b() {
		if (z_n.equal_b(z_n.person_security_s, "ADMIN") || z_n.equal_b(z_n.menu_security_s, "P") && z_n.equal_b(z_n.person_security_s, "PERSON")) {
			if (z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s)) {
				return(true);
			}
		}
		if (z_n.equal_b(z_n.test_s, "TEST") && !z_n.equal_b(z_n.person_security_s, "GUEST")) {
			if (z_n.equal_b(z_n.person_permission_s, "ZZZZ", z_n.menu_permission_s) || z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s)) {
				if (!z_n.equal_b(z_n.menu_security_s, "A") || z_n.equal_b(z_n.person_security_s, "ADMIN")) {
					return(true);
				}
			}
		}
		return(false);
	}

	/// <summary>
	/// Evaluates a data name, or "name op name" with one of + - * / %, into i_ni.i using integer
	/// arithmetic on values fetched by get_data_b. A second operator, an unknown name, a
	/// non-numeric value, a zero divisor or a negative result sets err_s and returns false.
	/// Example: values 7 and 2 give 3 for "/" and 1 for "%"; "2-7" fails at -5.
	/// </summary>
	public bool compute_b(ii_zz_l i_ni, String s_si) {
		char[] pattern_cx = { '+', '-', '*', '/', '%'};
		int sw_i = 0;
		int DO_NOT_USE_old_v1_i = 0;
		int DO_NOT_USE_old_v2_i = 0;
		String[] DO_NOT_USE_old_s_ix = { "", "" };
		ii_zz_l s_n = new ii_zz_l();
		ii_zz_l dummy_n = new ii_zz_l();

		// index_any gives the first operator position; any operator character after it rejects the
		// expression.
		if ((sw_i = z_n.index_any(s_si, pattern_cx)) != -1) {
			if (z_n.index_any(z_n.substring_s(s_si, sw_i + 1), pattern_cx) != -1) {
				z_n.err_s = "only one (+-*/%)";
				return(false);
			}
			DO_NOT_USE_old_s_ix = z_n.split_sx(s_si, z_n.get_c(s_si, sw_i));
			if (!get_data_b(s_n, dummy_n, DO_NOT_USE_old_s_ix[0])) {
				z_n.err_s = "not found (data name) (" + DO_NOT_USE_old_s_ix[0] + ") ";
				return(false);
			}
			// return_b reports whether to_int parsed the trimmed text.
			DO_NOT_USE_old_v1_i = z_n.to_int(z_n.trim_s(s_n.s), '-', 0, 0);
			if (!z_n.return_b) {
				z_n.err_s = "not numeric (" + z_n.trim_s(s_n.s) + ")";
				return(false);
			}
			if (!get_data_b(s_n, dummy_n, DO_NOT_USE_old_s_ix[1])) {
				z_n.err_s = "not found (data name) (" + DO_NOT_USE_old_s_ix[1] + ") ";
				return(false);
			}
			DO_NOT_USE_old_v2_i = z_n.to_int(z_n.trim_s(s_n.s), '-', 0, 0);
			if (!z_n.return_b) {
				z_n.err_s = "not numeric (" + z_n.trim_s(s_n.s) + ")";
				return(false);
			}
			if (DO_NOT_USE_old_v2_i == 0 && (z_n.get_c(s_si, sw_i) == '/' || z_n.get_c(s_si, sw_i) == '%')) {
				z_n.err_s = "zero divide (" + s_si + ")";
				return(false);
			}
			if (z_n.get_c(s_si, sw_i) == '+') {
				DO_NOT_USE_old_v1_i = DO_NOT_USE_old_v1_i + DO_NOT_USE_old_v2_i;
			}
			else if (z_n.get_c(s_si, sw_i) == '-') {
				DO_NOT_USE_old_v1_i = DO_NOT_USE_old_v1_i - DO_NOT_USE_old_v2_i;
			}
			else if (z_n.get_c(s_si, sw_i) == '*') {
				DO_NOT_USE_old_v1_i = DO_NOT_USE_old_v1_i * DO_NOT_USE_old_v2_i;
			}
			else if (z_n.get_c(s_si, sw_i) == '%') {
				DO_NOT_USE_old_v1_i = DO_NOT_USE_old_v1_i % DO_NOT_USE_old_v2_i;
			}
			else {
				DO_NOT_USE_old_v1_i = DO_NOT_USE_old_v1_i / DO_NOT_USE_old_v2_i;
			}
		}
		else {
			if (!get_data_b(s_n, dummy_n, s_si)) {
				z_n.err_s = "not found (data name) (" + s_si + ") ";
				return(false);
			}
			DO_NOT_USE_old_v1_i = z_n.to_int(z_n.trim_s(s_n.s), '-', 0, 0);
			if (!z_n.return_b) {
				z_n.err_s = "not numeric (" + z_n.trim_s(s_n.s) + ")";
				return(false);
			}
		}
		if (0 > DO_NOT_USE_old_v1_i) {
			z_n.err_s = "not plus (" + s_si + "=" + DO_NOT_USE_old_v1_i + ")";
			return(false);
		}
		i_ni.i = DO_NOT_USE_old_v1_i;
		return(true);
	}

	/// <summary>
	/// Runs section_n.section for kind_si with now_a pointed at etc_a and now_cnt set to cnt_ii,
	/// then restores the previous kind, array and count. modori_prog is the resume position passed
	/// in. It is cleared after the call and set again only when sw_program is -2, which also keeps
	/// the kind for the next call.
	/// </summary>
	public int section(String kind_si, int cnt_ii) {
		save_now_kind_s = now_kind_s;
		save_now_a = now_a;
		save_now_cnt = now_cnt;
		now_kind_s = kind_si;
		now_a = etc_a;
		now_cnt = cnt_ii;
		// Traces only when the kind differs from the last traced one, and includes the program
		// stack depth.
		if (!z_n.equal_b(section_nld_kind_s, now_kind_s)) {
			z_mt_n.trace_v(0, "*=" + "(" + z_n.to_string_s(z_n.count(z_mt_n.program_list_n.a)) + "," + now_kind_s + ")" + "=*");
			section_nld_kind_s = now_kind_s;
		}
		// set_s is "S" only while a SET section runs.
		z_n.set_s = !z_n.equal_b(now_kind_s, "SET") ? "" : "S";
		int r = section_n.section(modori_prog);
		modori_prog = 0;
		if (z_n.sw_program == -2) {
			modori_prog = z_n.prog_n.i;
			modori_now_kind_s = kind_si;
		}
		now_kind_s = save_now_kind_s;
		now_a = save_now_a;
		now_cnt = save_now_cnt;
		return(r);
	}

	public void set_line_column_v() {
		line = line_start + line_offset * (line_cnt - 1);
		column = column_offset * (column_cnt - 1);
	}
	/// <summary>
	/// Initialises switches and fix data, then checks stored version numbers in fix_a.
	/// ZZZZZZ_VERSION1 must equal ii_version_l.VERSION1 exactly. Except for the four listed jobs,
	/// ZZZZZZ_VERSION2 must also exist and be no greater than ii_version_l.VERSION2, so older
	/// stored values pass and newer ones fail.
	/// </summary>
	public bool read_etc_b() {
		// find_name_i is reset before find_name_b searches; the item found is read from
		// find_name_data_n.
		find_name_i = 0;
		int old_version1_i = 0;

		if (!z_mt_n.init_sw_b()) {
			return(false);
		}
		if (!z_mt_n.init_fix_b()) {
			return(false);
		}
		if (!find_name_b("ZZZZZZ_VERSION1", z_n.fix_a)) {
			z_n.err_s = "not found (data name) (@ZZZZZZ_VERSION1)";
			return(false);
		}
		old_version1_i = z_n.to_int(find_name_data_n.data_s, '+', 0, 0);
		if (!z_n.return_b) {
			z_n.err_s = "not numeric (@ZZZZZZ_VERSION1)";
			return(false);
		}
		if (old_version1_i != ii_version_l.VERSION1) {
			z_n.err_s = "not equal (@ZZZZZZ_VERSION1" + "(" + old_version1_i + ")" + " != " + ii_version_l.VERSION1 + ")";
			return(false);
		}
		if (!z_n.equal_b(z_n.job_s, "ZZZZ010511", "ZZZZ010531", "ZZZZ010121", "ZZZZ010137")) {
			if (!find_name_b("ZZZZZZ_VERSION2", z_n.fix_a)) {
				z_n.err_s = "not found (data name) (@ZZZZZZ_VERSION2)";
				return(false);
			}
			// old_version1_i is reused here to hold the VERSION2 value.
			old_version1_i = z_n.to_int(find_name_data_n.data_s, '+', 0, 0);
			if (!z_n.return_b) {
				z_n.err_s = "not numeric (@ZZZZZZ_VERSION2)";
				return(false);
			}
			if (old_version1_i > ii_version_l.VERSION2) {
				z_n.err_s = "over (version)" + " (@ZZZZZZ_VERSION2" + "(" + old_version1_i + ")" + " > " + ii_version_l.VERSION2 + ")" + " old version ok" + " (ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531)";
				return(false);
			}
		}
		return(true);
	}
}
/// <summary>
/// Stack of ii_program_l objects whose top is mirrored in z_mt_n.program_n. The constructor pushes
/// the first entry, so the list starts with one program.
/// </summary>
public class ii_program_list_l {
	private ii_z_l z_n;
	private ii_z_mt_l z_mt_n;
	public ArrayList a = new ArrayList();

	public ii_program_list_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni) {
		z_n = z_ni;
		z_mt_n = z_mt_ni;
		add_last_v();
	}
	/// <summary>
	/// Closes the two read, write and serial port slots of z_mt_n.program_n, pops the last entry,
	/// and makes the new last entry current, or null when none is left. The slots closed belong to
	/// program_n, which add_last_v and this method keep equal to the last entry.
	/// </summary>
	public void del_last_v() {
		if (0 < z_n.count(a)) {
			for (int n = 0; 2 > n; ++n) {
				z_mt_n.program_n.read_nx[n].close_v();
				z_mt_n.program_n.write_nx[n].close_v();
				if (z_mt_n.program_n.serialport_nx[n] != null) {
					z_mt_n.program_n.serialport_nx[n].close_v();
				}
				z_mt_n.program_n.serialport_nx[n] = null;
			}
			z_n.remove_v(a, z_n.count(a) - 1);
		}
		z_mt_n.program_n = 0 >= z_n.count(a) ? null : (ii_program_l)z_n.get_n(a, z_n.count(a) - 1);
	}
	/// <summary>
	/// Creates a program whose constructor receives the current last entry (null for the first),
	/// then pushes it and makes it current.
	/// </summary>
	public void add_last_v() {
		z_mt_n.program_n = new ii_program_l(z_n, z_mt_n, 0 >= z_n.count(a) ? null : (ii_program_l)z_n.get_n(a, z_n.count(a) - 1));
		z_n.add_v(a, z_mt_n.program_n);
	}
}
public class ii_read_l {
	private ii_z_l z_n;

	FileStream FileStream_n = null;
	StreamReader StreamReader_n = null;

	public String file_s = "";
	public String data_s = "";
	public ii_read_l(ii_z_l z_ni) {
		z_n = z_ni;
	}
	/// <summary>
	/// Returns 0 with a line in data_s, 1 at end of file with data_s empty, or 5 when not open. An
	/// exception also returns 5 and closes the reader. Lines made only of character 26, the DOS
	/// end-of-file mark, are skipped.
	/// </summary>
	public int read() {
		if (FileStream_n == null) {
			z_n.err_s = "not open read";
			return(5);
		}
		try {
			while (true) {
				if ((data_s = StreamReader_n.ReadLine()) == null) {
					data_s = "";
					return(1);
				}
				if (z_n.length(data_s) == 1 && z_n.get_c(data_s, 0) == 26) {
					continue;
				}
				break;
			}
		}
		catch (Exception ex) {
			z_n.err_s = z_n.message_s(ex);
			close_v();
			return(5);
		}
		return(0);
	}
	/// <summary>
	/// Fails if already open. Encoding "/" looks up the empty name, and a null lookup result fails
	/// before the file is opened. FileShare.ReadWrite lets other processes keep the file open for
	/// writing. An empty encoding, or "/" when os_c is not 'W', uses StreamReader's default UTF-8
	/// reading; otherwise the looked-up encoding is used.
	/// </summary>
	public bool open_b(String file_si, String encoding_si) {
		if (FileStream_n != null) {
			z_n.err_s = "already open read";
			return(false);
		}
		file_s = file_si;
		try {
			System.Text.Encoding encoding_n = z_n.Encoding_n(!z_n.equal_b(encoding_si, "/") ? encoding_si : "");
			if (encoding_n == null) {
				z_n.err_s = "Bad Encoding(" + encoding_si + ")";
				return(false);
			}
			FileStream_n = File.Open(file_s, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			if (z_n.equal_b(encoding_si, "") || z_n.equal_b(encoding_si, "/") && z_n.os_c != 'W') {
				StreamReader_n = new StreamReader(FileStream_n);
			}
			else {
				StreamReader_n = new StreamReader(FileStream_n, encoding_n);
			}
		}
		catch (Exception ex) {
			z_n.err_s = z_n.message_s(ex);
			close_v();
			return(false);
		}
		return(true);
	}
	/// <summary>
	/// Each close is guarded separately so a failure in one still lets the other run. Both fields
	/// are then nulled, so open_b can be called again.
	/// </summary>
	public void close_v() {
		try {
			if (StreamReader_n != null) {
				StreamReader_n.Close();
			}
		}
		catch (Exception) {
		}
		try {
			if (FileStream_n != null) {
				FileStream_n.Close();
			}
		}
		catch (Exception) {
		}
		StreamReader_n = null;
		FileStream_n = null;
	}
}
