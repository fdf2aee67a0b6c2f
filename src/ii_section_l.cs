/*
 * Part of a section interpreter that turns parsed command text into work on data items and SQL
 * statements. The edit helpers scan the text in edit_s from the shared offset edit, and
 * prog_edit1_b and prog_edit2_b reset that offset after loading the next block closed by "}".
 * program() builds a SELECT on the table in opt1_s, with key names in key_sx and values in key_a.
 * Then, depending on the first character of opt4_s and the sw_*_program_b flags, it either copies
 * fetched columns into data items through w_set_name_b or issues an INSERT, UPDATE or DELETE. Name
 * and value lists are kept index-parallel, and failures set z_n.err_s and return false or a
 * nonzero code.
 */
using System.Collections;
using System.Collections.Generic; // Dictionary
public partial class ii_section_l
{
	private ii_zz_l //local
					cmd_s_n = new ii_zz_l(),
					w_s_n = new ii_zz_l();
	private ii_z_l //class
					z_n = null;
	private ii_z_mt_l //class
					z_mt_n = null;
	private ii_data_l //class
					w_data_n = null;
	private ii_read_l //class
					read_n = null;
	private readonly int //CONST
					CONTINUE_IF = -1,
					CONTINUE_NORMAL = 0,
					SKIP_NORMAL = 1,
					SKIP_IF = 2,
					IF_ERROR = 3;
	private readonly string[] //CONST
					RESERV_SX = {
"_PART","_JOB_PERMISSION","_SQL_PERMISSION",
"_WMI","_CLICK","_CODE","_CODE39","_DATE","_DATE_GOOD",
"_DIGIT11","_EDIT","_DATETIME","_DATETIME_GOOD","_EDIT_ERROR",
"_ENVIRONMENT","_SPACE","_SPACE_ERASE",
"_ESC","_RETURN_SQL","_FULL_SIZE","_JAN","_NEXT","_RANDOM",
"_REAL_TEST","_RESTORE_DB",
"_TRACE","_JOB","_JOB_CGI","_HEAD","_TITLE","_PASSWORD","_SQL_LIMIT",
"_PAGE_SW",
"_LOGIN_PASSWORD","_LOGIN_ID","_UPPER","_LOWER",
"_X",
"_SET","_DATA","_TRIM","_HAVING","_ARG",
"_FIND_CHAR","_FIND_CHAR_NOT","_FIND_CHAR_LAST","_FIND_CHAR_LAST_NOT",
"_FIND_COUNT",
"_FIND_STRING","_FIND_STRING_NOT","_FIND_STRING_LAST","_FIND_STRING_LAST_NOT",
"_AND_SPACE"};
	private readonly string[] //CONST
					RESERV2_SX = {
"_SETUP","_DB_SOFT","_INSTANCE",
"_SYSTEM","_SYSTEM_NAME","_SERVER_NAME",
"_PASSWORD_LINK","_PASSWORD_REAL","_PASSWORD_TEST","_PASSWORD64_CHECK",
"_REGISTRY","_REGISTRY_WRITE",
"_LANG_SYSTEM","_PERSON"};
	private readonly char[] //CONST
					FILE_CX = {':', '/', '\\'};
	private bool
					sw_e_program_b = false,
					sw_p_program_b = false;
	private bool
					sw_n_program_b = false;
	private bool
					sw_counter_b = true,
					sw_data_b = false;
	private char
					edit_c = '\0';
	private string
					w_name_top_s = "",
					edit_s,
					w_kind_s,
					cmd2_s,
					opt1_s = "",
					opt2_s = "",
					opt3_s = "",
					opt4_s = "",
					opt5_s = "",
					opt6_s = "",
					opt7_s = "",
					usr_s;
	/// <summary>
	/// Each starts as a one-element array; program() treats a data_sx holding a single blank entry
	/// as having no data columns.
	/// </summary>
	private string[]
					key_sx = new string[1],
					data_sx = new string[1];
	/// <summary>
	/// key_a and data_a hold SQL value text at the same index as the matching name in key_sx and
	/// data_sx, and sql_data_s and sql_insert_s pair them by that index.
	/// </summary>
	private System.Collections.ArrayList
					key_a = new System.Collections.ArrayList(),
					data_a = new System.Collections.ArrayList(),
					o_cursor_table_a = new System.Collections.ArrayList();
	private string
					o_select_s = "",
					o_order1_s = "",
					o_order2_s = "",
					o_declare_s = "",
					o_into_s = "",
					o_sql_key1_s = "",
					o_sql_key2_s = "";
	/// <summary>
	/// edit is the scan offset into edit_s; edit_equal_left_b advances it on a match and
	/// edit_word_b replaces it with the position word_b reports.
	/// </summary>
	private int
					counter = 1,
					counter_len_0 = 1,
					counter_len_m = 1,
					counter_len_p = 1,
					counter_len_old_0 = 1,
					counter_len_old_m = 1,
					counter_len_old_p = 1,
					edit = 0,
					prog_cmd = 0,
					sw_continue = 0,
					sw_if_error = 0,
					sw_jump_null = 0,
					cnt_back_null = 0;
	private ii_zz_l //local
					prog_edit_s_n = new ii_zz_l(),
					prog_edit_org_s_n = new ii_zz_l();
	private bool
					split_data_b = false;
	private static Dictionary<string, int>
					n;
	private static Dictionary<string, int>
					p;
	private static Dictionary<string, int>
					q;
	private static Dictionary<string, int>
					r;
	private static Dictionary<string, int>
					t;
	private static Dictionary<string, int>
					u;
	private static Dictionary<string, int>
					v;
	private static Dictionary<string, int>
					w;
    public ii_section_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        // Filling the single slots with empty strings gives key_sx and data_sx a count of one
        // blank entry instead of a null element.
        key_sx[0] = "";
		data_sx[0] = "";
		z_n = z_ni;
		z_mt_n = z_mt_ni;
		read_n = new ii_read_l(z_n);
	}
	/// <summary>
	/// Skips characters at or below space from the current offset, then compares the rest of s2_si
	/// with s1_si after passing both through upper_s. For example, with edit=0, s2 "  set x" and s1
	/// "SET", edit_i stops at 2, the prefix matches and edit becomes 5.
	/// </summary>
	public bool edit_equal_left_b(string s1_si, string s2_si)
	{
		int edit_i = this.edit;

		while (true)
		{
			// Running out of text before a visible character counts as no match.
			if (z_n.length(s2_si) <= edit_i)
			{
				return false;
			}
			if (z_n.get_c(s2_si, edit_i) > ' ')
			{
				break;
			}
			edit_i = edit_i + 1;
		}
		string edit2_s = z_n.upper_s(z_n.substring_s(s2_si, edit_i));

		if (z_n.starts_with_b(edit2_s, z_n.upper_s(s1_si)) == false)
		{
			return false;
		}
		// edit moves only on success; every false return leaves it unchanged.
		this.edit = edit_i + z_n.length(s1_si);
		return true;
	}
	/// <summary>
	/// Builds "(names)VALUES(values)" for an INSERT, with the program2 name/value pair from z_mt_n
	/// first when requested, then key columns, then data columns only when sw_data_b is set.
	/// </summary>
	public string sql_insert_s(bool sw_program2_bi)
	{
		int key_i;
		string ss_s = "";
		string insert_s = "(";

		if (sw_program2_bi)
		{
			insert_s = insert_s + z_mt_n.z_insert_name_s();
			ss_s = ",";
		}
		key_i = 0;
		while (key_i < z_n.count(key_sx))
		{
			insert_s = insert_s + ss_s + z_n.dot_string_s(key_sx[key_i]);
			ss_s = ",";
			key_i++;
		}
		if (sw_data_b)
		{
			key_i = 0;
			while (key_i < z_n.count(data_sx))
			{
				insert_s = insert_s + ss_s + z_n.dot_string_s(data_sx[key_i]);
				ss_s = ",";
				key_i++;
			}
		}
		// Values follow the same order as the names, so key_a must be as long as key_sx and data_a
		// as long as data_sx.
		ss_s = "";
		insert_s = insert_s + ")VALUES(";

		if (sw_program2_bi)
		{
			insert_s = insert_s + z_mt_n.z_insert_value_s();
			ss_s = ",";
		}
		key_i = 0;
		while (key_i < z_n.count(key_a))
		{
			insert_s = insert_s + ss_s + (string)z_n.get_n(key_a, key_i);
			ss_s = ",";
			key_i++;
		}
		if (sw_data_b)
		{
			key_i = 0;
			while (key_i < z_n.count(data_a))
			{
				insert_s = insert_s + "," + (string)z_n.get_n(data_a, key_i);
				key_i++;
			}
		}
		return insert_s + ")";
	}
    /// <summary>
    /// Returns 0 when nothing more is needed or the final SQL succeeded, 1 on a failed SELECT or a
    /// row-count error, 9 when a data name cannot be set, otherwise the result of the last sql_usr
    /// call.
    /// </summary>
    public int program()
	{
		string sql_s;
		string ss_s = "";
		int program_i = 3;
		bool sw_program2_b = true;

		// The flag is cleared for PROGRAM2, which drops the Z_CANCEL column and conditions and the
		// extra insert/update parts from every statement below.
		if (z_n.equal_b(cmd2_s, "PROGRAM2"))
		{
			sw_program2_b = false;
		}
		z_mt_n.program_n.sql_cnt_ix[program_i] = 0;
		// && binds tighter than ||, so this branch is taken when the mode is not '0', or when
		// data_sx is a single blank entry.
		if ((z_n.get_c(opt4_s, 0) != '0') ||
            (z_n.equal_b(z_n.trim_s(data_sx[0]), ""))
			&& (z_n.count(data_sx) == 1))
		{
			// Fetches only Z_CANCEL, or a literal ' ' without it, to test whether the keyed row
			// exists; inactive rows are filtered out here only in mode '0' or when sw_p_program_b
			// is set.
			sql_s = "SELECT " +
						(sw_program2_b ? "Z_CANCEL" : "' '") +
						" FROM " + opt1_s + z_mt_n.db_n.lock1_s +
						sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) +
						(((z_n.get_c(opt4_s, 0) == '0') || (sw_p_program_b)) &&
							(sw_program2_b) ?
							" AND Z_CANCEL=' '" : "") +
						z_mt_n.db_n.lock2_s;
		}
		else
		{
			// Mode '0' with named data columns fetches those columns so they can be copied into
			// data items below.
			sql_s = "SELECT " +
						sql_data_s("", ",", data_sx) +
						" FROM " + opt1_s + z_mt_n.db_n.lock1_s +
						sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) +
						(((z_n.get_c(opt4_s, 0) == '0') || (sw_p_program_b)) &&
							(sw_program2_b) ?
							" AND Z_CANCEL=' '" : "") +
						z_mt_n.db_n.lock2_s;
		}
		if (z_mt_n.sql_n.sql_usr(sql_s, usr_s) != 0)
		{
			return 1;
		}
		// The row count is recorded before any further statement runs.
		z_mt_n.program_n.sql_record_cnt_ix[program_i] = z_n.db_record_cnt;
		// Mode '0' is read-only: each fetched column i is stored into the data item named by
		// data_sx[i], or "" when no row came back.
		if (z_n.get_c(opt4_s, 0) == '0')
		{
            if ((z_n.equal_b(z_n.trim_s(data_sx[0]), "")) &&
                (z_n.count(data_sx) == 1))
                return 0;
			for (int i = 0; i < z_n.count(data_sx); i++)
			{
				if (!w_set_name_b(z_n.trim_s(data_sx[i])))
				{
					return 9;
				}
				if (w_data_set_b(
                            (z_n.db_record_cnt == 0) ? "" :
							((string)z_n.get_n(z_mt_n.sql_n.sql_a,i))) != 0)
				{
					return 9;
				}
			}
			return 0;
		}
		// Here a row counts as active when one exists and its first fetched column is empty; modes
		// '1' and '3' stop when there is no active row, and mode '2' stops when there is one.
		if (sw_n_program_b)
		{
			if ((z_n.db_record_cnt == 0) ||
                (!z_n.equal_b(
					(string)z_n.get_n(z_mt_n.sql_n.sql_a,0),"")))
			{
				if (z_n.equal_b(z_n.get_c(opt4_s, 0), '1', '3'))
				{
					return 0;
				}
			}
			else if (z_n.get_c(opt4_s, 0) == '2')
			{
				return 0;
			}
		}
		// Without sw_p_program_b, more than one row is an error, and so is an existing active row
		// in mode '2' unless sw_e_program_b is set.
		if (!sw_p_program_b)
		{
			if ((1 < z_n.db_record_cnt) ||
                ((0 < z_n.db_record_cnt) &&
					(z_n.get_c(opt4_s, 0) == '2') && (!sw_e_program_b) &&
                        (z_n.equal_b(
						(string)z_n.get_n(z_mt_n.sql_n.sql_a,0),""))))
			{
				z_n.err_s = "over (data count) 1<\"" + z_n.db_record_cnt + "\"";
				return 1;
			}
		}
		// Modes '1' and '3' need an active row unless sw_e_program_b is set; with it, mode '1' and
		// mode '3' under sw_p_program_b end quietly.
		if ((z_n.db_record_cnt == 0) ||
            (!z_n.equal_b(
				(string)z_n.get_n(z_mt_n.sql_n.sql_a,0),"")))
		{
			if (z_n.equal_b(z_n.get_c(opt4_s, 0), '1', '3'))
			{
				if (!sw_e_program_b)
				{
					z_n.err_s = "bad (data count is zero) \"0\"";
					return 1;
				}
				if ((z_n.get_c(opt4_s, 0) == '1') ||
					((z_n.get_c(opt4_s, 0) == '3') && (sw_p_program_b) && (sw_e_program_b)))
				{
					return 0;
				}
			}
		}
		// Mode '1' removes the keyed row: a CANCEL update restricted to active rows, or a plain
		// DELETE under PROGRAM2.
		if (z_n.get_c(opt4_s, 0) == '1')
		{
			if (sw_program2_b)
			{
				sql_s = "UPDATE " + opt1_s + " SET " +
							z_mt_n.z_update_s("CANCEL", "", "") +
							sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) +
							" AND Z_CANCEL=' '";
			}
			else
			{
				sql_s = "DELETE FROM " + opt1_s +
							sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a);
			}
		}
		else
		{
			// An insert happens only when no row exists, in mode '2' or in mode '3' with
			// sw_e_program_b.
			if ((z_n.db_record_cnt == 0) &&
				((z_n.get_c(opt4_s, 0) == '2') ||
					((z_n.get_c(opt4_s, 0) == '3') && (sw_e_program_b))))
			{
				sql_s = "INSERT INTO " + opt1_s + sql_insert_s(sw_program2_b);
			}
			else
			{
				// The trailing AND( ... <> ... ) limits the update to rows where some data column
				// differs, or Z_CANCEL is not blank. For example, key ID='1' and data NAME='A'
				// under PROGRAM2 give "UPDATE T SET NAME='A' WHERE ID='1' AND(NAME<>'A')", with
				// names passed through dot_string_s.
				if ((sw_data_b) ||
					((0 < z_n.db_record_cnt) &&
                    (!z_n.equal_b( 
							(string)z_n.get_n(z_mt_n.sql_n.sql_a,0)
							,""))))
				{
					sql_s = "UPDATE " + opt1_s + " SET ";
					if (sw_program2_b)
					{
						sql_s = sql_s +
							z_mt_n.z_update_s("ADD_CHANGE_PROGRAM", "", "");
						ss_s = ",";
					}
					sql_s = sql_s +
							((sw_data_b) ?
							sql_data_s(ss_s, ",", data_sx, "=", data_a) : "") +
							sql_data_s(" WHERE ", " AND ", key_sx, "=", key_a) +
							((z_n.get_c(opt4_s, 0) == '3') &&
							(sw_p_program_b) && (sw_program2_b) ?
							" AND Z_CANCEL=' '" : "") +
							((sw_data_b) ?
							sql_data_s(" AND(", " OR ", data_sx, "<>", data_a) +
							((sw_program2_b) ?
							" OR Z_CANCEL<>' '" : "")
							+ ")" : "");
				}
			}
		}
		return z_mt_n.sql_n.sql_usr(sql_s, usr_s);
	}
	/// <summary>
	/// Loads the words up to "}" and runs them through z_mt_n.edit_b, lowercasing the raw text
	/// first when b_bi is true. edit_s is assigned even on failure, and edit restarts at 0.
	/// </summary>
	private bool prog_edit1_b(bool b_bi)
	{
		bool result_b = true;

		edit = 0;
		prog_edit_s_n.s = "";
		if ((result_b = z_n.prog_word_b(prog_edit_org_s_n, "}")) == true)
		{
			result_b = z_mt_n.edit_b(prog_edit_s_n,
						((!b_bi) ? prog_edit_org_s_n.s
						: z_n.lower_s(prog_edit_org_s_n.s)));
		}
		this.edit_s = prog_edit_s_n.s;
		return result_b;
	}
	/// <summary>
	/// Same as prog_edit1_b, but first requires "{" through prog_left_b and sets an error naming
	/// the current command when it is absent.
	/// </summary>
	private bool prog_edit2_b()
	{
		bool result_b = true;

		edit = 0;
		prog_edit_s_n.s = "";
		if ((result_b = z_n.prog_left_b("{")) == false)
		{
			z_n.err_s = "not found \"{\" or bad command \"" + cmd_s_n.s + "\"";
		}
		else if ((result_b = z_n.prog_word_b(prog_edit_org_s_n, "}")) == true)
		{
			result_b = z_mt_n.edit_b(prog_edit_s_n,
													prog_edit_org_s_n.s);
		}
		this.edit_s = prog_edit_s_n.s;
		return result_b;
	}
	/// <summary>
	/// Splits a comma list, with newlines removed, into names, looks each one up, and appends its
	/// SQL value text to data_ai. On the first unknown name it stops with split_data_b false and
	/// data_ai only partly filled. The returned names are untrimmed.
	/// </summary>
	private string[] split_data_sx(System.Collections.ArrayList data_ai, string s_si)
	{
		string[] data_x = z_n.split_sx(z_n.replace_s(s_si, z_n.new_line_s(), ""), ',');
		int i;
		z_n.clear_v(data_ai);
		for (i = 0; i < z_n.count(data_x); i++)
		{
			if (z_mt_n.program_n.find_name_b(z_n.trim_s(data_x[i])) == false)
			{
				z_n.err_s = "not found (name) \"" + z_n.trim_s(data_x[i]) + "\"";
				split_data_b = false;
				return data_x;
			}
			z_n.add_v(data_ai, z_mt_n.sql_data_s(
					z_mt_n.program_n.find_name_data_n,""));
		}
		split_data_b = true;
		return data_x;
	}
	/// <summary>
	/// Joins "name pat value" pairs, using sep1 before the first and sep2 before the rest. For
	/// example " WHERE ", " AND ", {A,B}, "=", {x,y} gives " WHERE A=x AND B=y".
	/// </summary>
	private string sql_data_s(string sep1_si,string sep2_si,string[] name_sxi,
								string pat_si, System.Collections.ArrayList data_ai)
	{
		string sql_s = "";
		for (int i = 0; i < z_n.count(name_sxi); i++)
		{
			sql_s = sql_s + ((i == 0) ? sep1_si : sep2_si) +
				z_n.dot_string_s(name_sxi[i]) + pat_si + z_n.get_n(data_ai,i);
		}
		return sql_s;
	}
	/// <summary>
	/// Name-only form of the join above, used for SELECT column lists.
	/// </summary>
	private string sql_data_s(string sep1_si,string sep2_si,string[] name_sxi)
	{
		string sql_s = "";
		for (int i = 0; i < z_n.count(name_sxi); i++)
		{
			sql_s = sql_s + ((i == 0) ? sep1_si : sep2_si) + z_n.dot_string_s(name_sxi[i]);
		}
		return sql_s;
	}
	public bool edit_left_b(string s_si)
	{
		return edit_equal_left_b(s_si,this.edit_s);
	}
	private bool edit_word_b(ii_zz_l s_ni, string s_si)
	{
		ii_zz_l start_n = new ii_zz_l();
		ii_zz_l end_n = new ii_zz_l();
		start_n.i = edit;
		// A "}" is appended to edit_s before the search, and both the new offset and the end
		// character are stored on the instance.
		bool b = z_n.word_b(s_ni, start_n, end_n, this.edit_s + "}", s_si, 1);
		edit = start_n.i;
		this.edit_c = end_n.c;
		return b;
	}

	private bool get_data_b(ii_zz_l s_ni, ii_zz_l c_ni, string s_si)
	{
		bool result_b = z_mt_n.program_n.get_data_b(s_ni, c_ni, s_si);
		return result_b;
	}
	/// <summary>
	/// Resolves a data name into w_data_n and w_kind_s, checking in order: "_COUNTER", names known
	/// to the program, W work names, then the #, %, ! and @ prefixes. Empty, unknown, or
	/// one-character names other than W fail.
	/// </summary>
	private bool w_set_name_b(string s_si)
	{
		this.w_name_top_s = "";
		if (!z_n.equal_b(s_si, ""))
		{
			if (z_n.equal_b(s_si, "_COUNTER"))
			{
				this.sw_counter_b = true;
				this.w_data_n = (ii_data_l)z_n.get_n(z_n.common_a,0);;
				this.w_kind_s = "WORK";
				return true;
			}
			if (z_mt_n.program_n.find_name_b(s_si))
			{
				this.w_data_n = z_mt_n.program_n.find_name_data_n;
				this.w_kind_s = z_mt_n.program_n.find_name_kind_s;
				return true;
			}
			// Each W name not already found adds a new work item to work_a, and w_data_n refers to
			// that last entry.
			if (z_n.to_upper_c(z_n.get_c(s_si, 0)) == 'W')
			{
				z_n.add_v(z_mt_n.program_n.work_a, new ii_data_l(s_si, z_n));
				this.w_data_n = (ii_data_l)z_n.get_n(z_mt_n.program_n.work_a,z_n.count(z_mt_n.program_n.work_a) - 1);
				if (z_n.length(s_si) > 1)
				{
					if ('0' <= z_n.get_c(s_si, 1) && z_n.get_c(s_si, 1) <= '9')
					{
						int s_i = 2;

						while (z_n.length(s_si) > s_i && ('0' <= z_n.get_c(s_si, s_i) && z_n.get_c(s_si, s_i) <= '9'))
						{
							s_i++;
						}
						// Digits after W set length2, so "W12X" scans to index 3 and reads "12". A
						// second character E or F becomes the type, C leaves the type unchanged,
						// and any other character sets "!".
						this.w_data_n.length2 = z_n.to_int(z_n.substring_s(s_si, 1, s_i - 1));
						this.w_data_n.type1_s = "-";
					}
					else if (z_n.equal_b(z_n.get_c(s_si, 1), 'E', 'F'))
					{
						this.w_data_n.type1_s = "" + z_n.get_c(s_si, 1);
					}
					else if (z_n.get_c(s_si, 1) != 'C')
					{
						this.w_data_n.type1_s = "!";
					}
				}
				this.w_kind_s = "WORK";
				return true;
			}
			if (z_n.length(s_si) >= 2)
			{
				if (z_n.starts_with_b(s_si, "#"))
				{
					if ((z_mt_n.program_c == 'T') && (z_n.sw_cgi == 0))
					{
						z_n.err_s = "not use (data name time-job #..) \"" + s_si + "\"";
						return false;
					}
					this.w_data_n =
							z_mt_n.common_set_data_n(s_si, "");
					this.w_kind_s = "COMMON";
					this.w_name_top_s = "#";
					return true;
				}
				if (z_n.starts_with_b(s_si, "%"))
				{
					z_mt_n.get_name_add_b(z_n.sw_a, z_n.substring_s(s_si, 1));
					this.w_data_n = z_mt_n.get_name_data_n;
					this.w_kind_s = "SW";
					this.w_name_top_s = "%";
					return true;
				}
				if (z_n.starts_with_b(s_si, "!"))
				{
					if (z_mt_n.program_c == 'T')
					{
						z_n.err_s = "not use (data name time-job !..)  \"" + s_si + "\"";
						return false;
					}
					if (z_n.starts_with_b(z_mt_n.program_n.now_kind_s, "STOP"))
					{
						z_n.err_s = "not use (data name STOP.. !..) \"" + s_si + "\"";
						return false;
					}
					// All "!" names reuse the single common_a[1] item and overwrite its name, so
					// only the most recent one is kept.
					this.w_data_n = (ii_data_l)z_n.get_n(z_n.common_a,1);
					this.w_data_n.name_s = s_si;
					this.w_kind_s = "KEEP";
					return true;
				}
				if (z_n.starts_with_b(s_si, "@"))
				{
					z_n.err_s = "not set (data name @..) \"" + s_si + "\"";
					return false;
				}
			}
		}
		z_n.err_s = "not found (data name) \"" + s_si + "\"";
			return false;
	}

	/// <summary>
	/// Runs the other section overload with "?" on the program's current entry, now_a[now_cnt].
	/// </summary>
	public int section(int prog_i)
	{
		return 
			section("?", (ii_data_l)z_n.get_n(z_mt_n.program_n.now_a,z_mt_n.program_n.now_cnt),prog_i);
	}
}
