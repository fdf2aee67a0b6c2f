/*
 * Interprets brace-delimited statement bodies for a script-driven data program. Each method reads
 * words from a shared edit cursor with edit_word_b, which leaves the delimiter it stopped on in
 * edit_c. Operands are resolved through get_data_b, and variables are assigned through
 * w_set_name_b followed by w_data_set_b. compute runs chained arithmetic assignments, read and
 * write map CSV records to and from named variables, and output buffers values into the program's
 * sql0_a list. replace_s and insert build SQL for the dialect in z_n.db_c and run it through
 * sql_usr. The parsing methods return 9 for a syntax failure and 5 for a conversion, store or I/O
 * failure.
 */
using System.Collections;
public partial class ii_section_l
{
	/// <summary>
	/// Runs comma-separated assignments until '}' and stores each result in its target variable.
	/// compute_cut_ii chooses rounding (0) or text truncation (1) of decimal results.
	/// </summary>
	private int compute(int compute_cut_ii)
	{
		ii_zz_l w_data_ln = new ii_zz_l();
		ii_zz_l w_data1_ln = new ii_zz_l();
		ii_zz_l w_comp_ln = new ii_zz_l();
		decimal w_data_decimal_ln = z_n.decimal_d (0);
		decimal w_data1_decimal_ln= z_n.decimal_d (0);
		double w_data_double_ln = 0E0;
		double w_data1_double_ln = 0E0;
		char w_type_c = ' ';
		char w_op_c;
		int li;
		int jj;
		// The first word is the target name, ended either by '=' or by an operator.
		if (!edit_word_b (w_data_ln, "+-*=/%"))  return 9;
		if (!w_set_name_b (w_data_ln.s)) return 9;
		for (;;)
		{
			// The target's type1_s picks the arithmetic. "+" or "-" means decimal with length2
			// fraction digits, "F" means double, and anything else means decimal with no rounding
			// or cut.
			if (z_n.equal_b (w_data_n.type1_s, "+", "-"))
			{
				w_type_c = z_n.get_c (w_data_n.type1_s, 0);
				jj = w_data_n.length2;
			}
			else
			{
				jj = 0;
				// Setting -1 turns off both rounding and truncation below. Because it is the
				// parameter, it stays -1 for the later targets in the same call.
				compute_cut_ii = -1;
				if (z_n.equal_b (w_data_n.type1_s, "F"))
					w_type_c = z_n.get_c (w_data_n.type1_s, 0);
				else w_type_c = '+';
			}
			// After '=', the left operand is read up to an operator. Otherwise the target's
			// current value is the left operand and edit_left_b must accept '='.
			if (edit_c =='=')
			{
				if (!edit_word_b (w_data_ln, "+*-/%")) return 9;
				if (!get_data_b(w_data_ln, w_data1_ln, w_data_ln.s)) return 9;
			}
			else
			{
				w_data_ln.s = w_data_n.data_s;
				if (!edit_left_b ("=")) return 9;
			}
			// The operator is whatever delimiter edit_c holds at this point.
			w_op_c = edit_c;
			if (w_type_c =='F')
			{
				w_data_double_ln = z_n.to_double_o (w_data_ln.s, 1E0, 0);
				if (!z_n.return_b) return 5;
			}
			else
			{
				w_data_decimal_ln = z_n.to_decimal_d (w_data_ln.s, w_type_c, z_n.decimal_d (0), 1);
				if (!z_n.return_b) return 5;
			}
			if (!edit_word_b (w_data_ln, ",}")) return 9;
			if (!get_data_b(w_data_ln, w_data1_ln, w_data_ln.s)) return 9;
			if (w_type_c == 'F')
			{
				w_data1_double_ln = z_n.to_double_o (w_data_ln.s, 1E0, 0);
				if (!z_n.return_b) return 5;
				// Double division by zero yields infinity or NaN instead of failing. An operator
				// that matches no branch stores the left operand unchanged.
				if (w_op_c == '+') w_data_double_ln = w_data_double_ln + w_data1_double_ln;
				else if (w_op_c == '-') w_data_double_ln = w_data_double_ln - w_data1_double_ln;
				else if (w_op_c == '*') w_data_double_ln = w_data_double_ln * w_data1_double_ln;
				else if (w_op_c == '/') w_data_double_ln = w_data_double_ln / w_data1_double_ln;
				else if (w_op_c == '%') w_data_double_ln = w_data_double_ln % w_data1_double_ln;
				w_comp_ln.s = z_n.to_string_s (w_data_double_ln);
			}
			else
			{
				w_data1_decimal_ln = z_n.to_decimal_d (w_data_ln.s, '-', z_n.decimal_d (0), 1);
				if (!z_n.return_b) return 5;
				// Decimal '/' or '%' by zero throws DivideByZeroException, which this method does
				// not catch.
				if (w_op_c == '+')
					w_data_decimal_ln = w_data_decimal_ln + w_data1_decimal_ln;
				else if (w_op_c == '-') w_data_decimal_ln = w_data_decimal_ln - w_data1_decimal_ln;
				else if (w_op_c == '*') w_data_decimal_ln = w_data_decimal_ln * w_data1_decimal_ln;
				else if (w_op_c == '/') w_data_decimal_ln = w_data_decimal_ln / w_data1_decimal_ln;
				else if (w_op_c == '%') w_data_decimal_ln = w_data_decimal_ln % w_data1_decimal_ln;
				// decimal.Round uses banker's rounding here, so 2.345 with jj 2 becomes 2.34.
				if (compute_cut_ii == 0)
					w_data_decimal_ln = decimal.Round (w_data_decimal_ln, jj);
				w_comp_ln.s = z_n.to_string_s (w_data_decimal_ln);
				// Truncates the text instead. For "12.3456" with jj 2, '.' is at index 2, li
				// becomes 5, and the result is "12.34". With jj 0 only "12" is kept.
				if (compute_cut_ii == 1)
				{
					li = z_n.index (w_comp_ln.s, '.');
					if (li !=- 1)
					{
						if (0 < jj) li = li + jj + 1;
						w_comp_ln.s = z_n.substring_s (w_comp_ln.s, 0, li);
					}
				}
			}
			if (w_data_set_b (w_comp_ln.s)!=0) return 5;
			// '}' ends the body successfully. Any other delimiter means another assignment
			// follows.
			if (edit_c =='}') return 0;
			if (!edit_word_b (w_data_ln, "+*-/%=")) break;
			// An empty name keeps the previous target, so its type and current value are reused.
			if (!z_n.equal_b (w_data_ln.s, "")) if (!w_set_name_b (w_data_ln.s)) return 9;
		}
		// Reached only when edit_word_b fails after a separator.
		return 9;
	}
	/// <summary>
	/// Reads one record and assigns its CSV fields, in order, to the names listed up to '}'.
	/// </summary>
	private int read(ii_read_l read_ni)
	{
		ii_zz_l w_s_ln = new ii_zz_l();
		int li;
		int w_cnt1_i = 0;
		ArrayList w_datas_a = new ArrayList();
		// A read result of 1 is passed through unchanged. Any other nonzero result becomes 5.
		if ((li=read_ni.read()) !=0)
		{
			if (li == 1) return 1;
			return 5;
		}
		z_n.csv_in_v (w_datas_a, read_ni.data_s, read_ni.file_s);
		for (;;)
		{
			if (!edit_word_b (w_s_n, ",}")) return 9;
			// An empty name still uses up a field position without assigning anything.
			if (!z_n.equal_b (w_s_n.s, ""))
			{
				if (!w_set_name_b (w_s_n.s)) return 9;
				// Names beyond the last field receive an empty string.
				if (w_cnt1_i < z_n.count (w_datas_a))
					w_s_ln.s = (string)z_n.get_n (w_datas_a, w_cnt1_i);
				else w_s_ln.s = "";
				if (w_data_set_b (w_s_ln.s)!=0) return 5;
			}
			if (edit_c !=',') break;
			w_cnt1_i = w_cnt1_i + 1;
		}
		return 0;
	}
	/// <summary>
	/// Synchronises output table opt1_s from input table opt2_s, matching rows on the opt3_s keys
	/// and copying the opt4_s columns. It runs up to three statements: cancel, update, then insert.
	/// cmd2_s decides which of them run and how Z_CANCEL flags are filtered.
	/// </summary>
	private int replace_s()
	{
		string w_s_s;
		string w_s1_s;
		string w_ln_s;
		string w_s2_s = "";
		string w_s3_s = "";
		ii_zz_l w_s_ln = new ii_zz_l();
		string[] w_keys_sa;
		string[] w_updates_sa;
		int jj;
		if (z_n.equal_b (opt1_s, ""))
		{
			z_n.err_s = "output table name is null";
			return 1;
		}
		if (z_n.equal_b (opt2_s, ""))
		{
			z_n.err_s = "input table name is null";
			return 1;
		}
		if (z_n.equal_b (opt3_s, ""))
		{
			z_n.err_s = "keys name is null";
			return 1;
		}
		// Key names are indexed from 0 in the statements below, so at least one key must result
		// from the split.
		w_keys_sa = z_n.split_sx (opt3_s, ',');
		w_updates_sa = z_n.split_sx (opt4_s, ',');
		// w_s2_s filters the output side of each statement, and w_s3_s is appended inside the
		// input-side conditions.
		if (!z_n.equal_b (opt5_s, "")) w_s2_s = " AND (" + opt5_s + ")";
		if (!z_n.equal_b (opt6_s, "")) w_s3_s = " AND (" + opt6_s + ")";
		// The cancel step sets the CANCEL update on active output rows. REPLACE_ALL variants
		// target rows with no matching input row; the other commands target rows that do have one.
		if (!z_n.equal_b (cmd2_s, "REPLACE_PART2", "REPLACE_PART_ADD", "REPLACE_PART_ADD2", "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2"))
		{
			w_s_s = "UPDATE " + (z_n.db_c != 'M'?opt1_s + " ":"") + (!z_n.equal_b (z_n.db_c, 'P', 'F')?"O ":"") + " SET " + z_mt_n.z_update_s ("CANCEL", "", "") + (z_n.db_c != 'M'?"":" FROM " + opt1_s + " O") + " WHERE" + (!z_n.equal_b (cmd2_s, "REPLACE_ALL", "REPLACE_ALL2")?"":" NOT") + " EXISTS(SELECT " + z_n.dot_string_s (w_keys_sa[0]) + " FROM " + opt2_s + " I";
			w_s_ln.s = " WHERE ";
			for (jj=0; jj < z_n.count (w_keys_sa); jj++)
			{
				string key_s;
				key_s = w_keys_sa[jj];
				// For keys A,B this produces " WHERE " + o_o_s + "A=I.A AND " + o_o_s + "B=I.B",
				// with each name passed through dot_string_s.
				w_s_s = w_s_s + w_s_ln.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s (key_s) + "=I." + z_n.dot_string_s(key_s);
				w_s_ln.s = " AND ";
			}
			// REPLACE_PART cancels only where the matching input row is itself cancelled.
			// REPLACE_ALL compares only against active input rows.
			if (z_n.equal_b (cmd2_s, "REPLACE_PART", "REPLACE_PART_CANCEL"))
				w_s_s = w_s_s + " AND I.Z_CANCEL<>' '";
			else if (z_n.equal_b (cmd2_s, "REPLACE_ALL"))
				w_s_s = w_s_s + " AND I.Z_CANCEL=' '";
			w_s_s = w_s_s + w_s3_s + ")AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL=' '" + w_s2_s;
			if ((jj =z_mt_n.sql_n.sql_usr (w_s_s, usr_s))!=0) return jj;
			// REPLACE_PART_CANCEL stops after the cancel step.
			if (z_n.equal_b (cmd2_s, "REPLACE_PART_CANCEL")) return jj;
		}
		w_s_s = "";
		w_ln_s = "";
		// 'M' joins both tables in this FROM. The other dialects name only the input table.
		w_s_ln.s = " FROM " + (z_n.db_c =='M'?opt1_s + " O,":"") + opt2_s + " I WHERE ";
		for (jj=0; jj < z_n.count (w_keys_sa); jj++)
		{
			string key_s;
			key_s = w_keys_sa[jj];
			w_s_s = w_s_s + w_s_ln.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s (key_s) + "=I." + z_n.dot_string_s (key_s);
			w_s_ln.s = " AND ";
		}
		w_ln_s = w_s_s + w_s3_s;
		if (!z_n.equal_b (z_n.trim_s (opt4_s), ""))
		{
			w_s_ln.s = " AND(";
			for (jj=0; jj < z_n.count (w_updates_sa); jj++)
			{
				string update_s;
				update_s = w_updates_sa[jj];
				// Null-aware inequality: a column counts as changed if the values differ or
				// exactly one of them is NULL.
				w_s_s = w_s_s + w_s_ln.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s (update_s) + "<>I." + z_n.dot_string_s (update_s) + " OR " + z_mt_n.program_n.o_o_s + z_n.dot_string_s (update_s) + " IS NULL AND I." + z_n.dot_string_s (update_s) + " IS NOT NULL OR " + z_mt_n.program_n.o_o_s + z_n.dot_string_s (update_s) + " IS NOT NULL AND I." + z_n.dot_string_s (update_s) + " IS NULL";
				w_s_ln.s = " OR ";
			}
			// Output rows that are cancelled also qualify, so they are reactivated and refreshed.
			// With no update columns, only these cancelled rows are selected.
			w_s_s = w_s_s + " OR " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' ')";
		}
		else
		{
			w_s_s = w_s_s + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' '";
		}
		// Commands ending in "2" also take input rows that are cancelled.
		if (!z_n.ends_with_b (cmd2_s, "2"))
		{
			w_s_s = w_s_s + " AND I.Z_CANCEL=' '";
		}
		w_s_s = w_s_s + w_s3_s + ((!z_n.equal_b (z_n.db_c, 'M', 'P','L','F'))?")":"") + w_s2_s;
		// CHANGE variants update only active output rows, and ADD variants update only cancelled
		// ones.
		if (z_n.equal_b (cmd2_s, "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2"))
		{
			w_s_s = w_s_s + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL=' '";
		}
		else if (z_n.equal_b (cmd2_s, "REPLACE_PART_ADD", "REPLACE_PART_ADD2"))
		{
			w_s_s = w_s_s + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' '";
		}
		w_s1_s = "UPDATE " + ((z_n.db_c != 'M')?(opt1_s):"") + ((!z_n.equal_b (z_n.db_c, 'P', 'F'))?(" O"):"") + " SET ";
		// M and P use the UPDATE ... FROM join form.
		if (z_n.equal_b (z_n.db_c, 'M', 'P'))
		{
			w_s1_s = w_s1_s + z_mt_n.z_update_s ("ADD_CHANGE", z_mt_n.program_n.o_o_s, "");
			if (!z_n.equal_b (z_n.trim_s (opt4_s), ""))
			{
				for (jj=0; jj < z_n.count (w_updates_sa); jj++)
				{
					string update_s;
					update_s =  w_updates_sa[jj] ;
					w_s1_s = w_s1_s + "," + z_n.dot_string_s(update_s) + "=I." + z_n.dot_string_s(update_s);
				}
			}
		}
		else
		{
			if (z_n.equal_b (z_n.db_c, 'O', 'I'))
			{
				w_s1_s = w_s1_s + "(" + z_mt_n.z_update_s ("ADD_CHANGE1", z_mt_n.program_n.o_o_s, "");
				if (!z_n.equal_b (z_n.trim_s (opt4_s), ""))
				{
					for (jj=0; jj < z_n.count (w_updates_sa); jj++)
					{
						string update_s;
						update_s = w_updates_sa[jj];
						w_s1_s = w_s1_s + "," + z_n.dot_string_s (update_s);
					}
				}
				w_s1_s = w_s1_s + ")=(SELECT " + z_mt_n.z_update_s ("ADD_CHANGE2", z_mt_n.program_n.o_o_s, "");
				if (!z_n.equal_b (z_n.trim_s (opt4_s),""))
				{
					for (jj=0; jj < z_n.count(w_updates_sa); jj++)
					{
						string update_s;
						update_s = w_updates_sa[jj];
						w_s1_s = w_s1_s + ",I." + z_n.dot_string_s(update_s);
					}
				}
				w_s_ln.s = " FROM " + opt2_s + " I WHERE ";
				for (jj=0; jj < z_n.count (w_keys_sa); jj++)
				{
					string key_s;
					key_s = w_keys_sa[jj];
					w_s1_s = w_s1_s + w_s_ln.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s (key_s) + "=I." + z_n.dot_string_s (key_s);
					w_s_ln.s = " AND ";
				}
				w_s1_s = w_s1_s + w_s3_s + ")";
			}
			else
			{
				// Other dialects set each update column from its own scalar subquery.
				w_s1_s = w_s1_s + z_mt_n.z_update_s ("ADD_CHANGE", z_mt_n.program_n.o_o_s, "");
				if (!z_n.equal_b (z_n.trim_s (opt4_s), ""))
				{
					for (jj=0; jj < z_n.count (w_updates_sa); jj++)
					{
						string update_s;
						update_s = w_updates_sa[jj];
						w_s1_s = w_s1_s + "," + z_n.dot_string_s (update_s) + "=(SELECT I." + z_n.dot_string_s (update_s) + w_ln_s + ")";
					}
				}
			}
			w_s1_s = w_s1_s + " WHERE EXISTS(SELECT 'X' ";
		}
		w_s1_s = w_s1_s + w_s_s;
		if (z_n.equal_b (z_n.db_c, 'L', 'F')) w_s1_s = w_s1_s + ")";
		if ((jj=z_mt_n.sql_n.sql_usr (w_s1_s, usr_s)) !=0) return jj;
		// CHANGE variants update only and never insert.
		if (z_n.equal_b (cmd2_s, "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2", "REPLACE_PART_CANCEL")) return jj;
		// Inserts input rows that have no key match in the output table. The columns are the
		// standard insert columns plus the keys and the update columns.
		w_s1_s = "INSERT INTO " + opt1_s + "(" + z_mt_n.z_insert_name_s ();
		for (jj=0; jj < z_n.count (w_keys_sa); jj++)
		{
			w_s1_s = w_s1_s + "," + z_n.dot_string_s (w_keys_sa[jj]);
		}
		if (!z_n.equal_b (opt4_s, ""))
		{
			for (jj=0; jj < z_n.count (w_updates_sa); jj++)
			{
				w_s1_s = w_s1_s + "," + z_n.dot_string_s (w_updates_sa[jj]);
			}
		}
		w_s1_s = w_s1_s + ")SELECT " + z_mt_n.z_insert_value_s ();
		for (jj=0; jj < z_n.count (w_keys_sa); jj++)
		{
			w_s1_s = w_s1_s + "," + z_n.dot_string_s (w_keys_sa[jj]);
		}
		if (!z_n.equal_b (opt4_s, ""))
		{
			for (jj=0; jj < z_n.count (w_updates_sa); jj++)
			{
				w_s1_s = w_s1_s + "," + z_n.dot_string_s (w_updates_sa[jj]);
			}
		}
		w_s1_s = w_s1_s + " FROM " + opt2_s + " I WHERE NOT EXISTS(SELECT " + z_n.dot_string_s (w_keys_sa[0]) + " FROM " + opt1_s;
		w_s_ln.s = ((z_n.db_c != 'P')?(" O"):"") + " WHERE ";
		for (jj=0; jj < z_n.count (w_keys_sa); jj++)
		{
			string key_s;
			key_s = w_keys_sa[jj];
			w_s1_s = w_s1_s + w_s_ln.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s (key_s) + "=I." + z_n.dot_string_s (key_s);
			w_s_ln.s = " AND ";
		}
		w_s1_s = w_s1_s + ")";
		if (!z_n.ends_with_b (cmd2_s, "2"))
		{
			w_s1_s = w_s1_s + "AND I.Z_CANCEL=' '";
		}
		w_s1_s = w_s1_s + w_s3_s;
		if ((jj=z_mt_n.sql_n.sql_usr (w_s1_s, usr_s))!=0) return jj;
		return jj;
	}
	/// <summary>
	/// Stores s_si into the current target and traces it. In MENU mode, a successful store also
	/// refreshes the display, saves SET values, and persists KEEP values. It returns set_i's code,
	/// or 9 when keeping fails.
	/// </summary>
	private int w_data_set_b(string s_si)
	{
		int li = 0;
		li = w_data_n.set_i (s_si, z_n);
		z_mt_n.trace_v (0, ":" + w_name_top_s + w_data_n.name_s + "=\"" + w_data_n.data_s + "\"");
		if ((z_n.equal_b (z_n.main_program_s, "MENU")) && (li !=9))
		{
			if (!z_n.equal_b (w_kind_s, "WORK", "KEEP"))
				z_mt_n.program_n.display_v (2, w_data_n, w_kind_s);
			if (z_n.equal_b (w_kind_s, "SET") && !z_n.equal_b (z_mt_n.program_n.now_kind_s, "SET"))
				w_data_n.data_save_s = w_data_n.data_s;
			// The keep name drops the first character of the variable name.
			if (z_n.equal_b (w_kind_s, "KEEP") && !z_mt_n.program_n.set_keep_b (z_n.substring_s (w_data_n.name_s, 1), s_si))
				li = 9;
		}
		return li;
	}
	/// <summary>
	/// Must be called before the first output so that the counts and the sql0_a buffer start empty.
	/// </summary>
	private int output_clear_v()
	{
		z_mt_n.program_n.output_record_cnt = 0;
		z_mt_n.program_n.output_column_cnt = 0;
		z_n.clear_v (z_mt_n.program_n.sql0_a);
		return 0;
	}
	/// <summary>
	/// Appends one record's resolved values to sql0_a and counts its columns. If the method fails
	/// partway, the values already added stay in the buffer and the record is not counted.
	/// </summary>
	private int output()
	{
		ii_zz_l name_s_ln = new ii_zz_l();
		ii_zz_l w_data_s_ln = new ii_zz_l();
		ii_zz_l w_kind_ln = new ii_zz_l();
		z_mt_n.program_n.output_column_cnt = 0;
		for (;;)
		{
			if (!edit_word_b (name_s_ln, ",}")) return 9;
			if (!get_data_b(w_data_s_ln, w_kind_ln, name_s_ln.s)) return 9;
			z_n.add_v (z_mt_n.program_n.sql0_a, w_data_s_ln.s);
			z_mt_n.program_n.output_column_cnt = z_mt_n.program_n.output_column_cnt + 1;
			if (edit_c =='}') break;
		}
		z_mt_n.program_n.output_record_cnt = z_mt_n.program_n.output_record_cnt + 1;
		return 0;
	}
	/// <summary>
	/// Joins the resolved values into one CSV line and writes it. Returns 5 if the write fails.
	/// </summary>
	private int write(ii_write_l write_ni)
	{
		ii_zz_l data_s_ln = new ii_zz_l();
		ii_zz_l csv_out_n = new ii_zz_l();
		ii_zz_l comma_s_ln = new ii_zz_l();
		ii_zz_l csv_s_ln = new ii_zz_l();
		ii_zz_l csv_s1_ln = new ii_zz_l();
		ii_zz_l name_s_ln = new ii_zz_l();
		for (;;)
		{
			if (!edit_word_b (name_s_ln, ",}")) return 9;
			if (!get_data_b(data_s_ln, csv_s1_ln, name_s_ln.s)) return 9;
			// csv_out_s sets csv_out_n.s to the separator that goes before the next field, so the
			// first field has no leading separator.
			csv_s_ln.s = csv_s_ln.s + comma_s_ln.s + z_n.csv_out_s (csv_out_n, data_s_ln.s, write_ni.file_s);
			comma_s_ln.s = csv_out_n.s;
			if (edit_c =='}') break;
		}
		if (!write_ni.write_b (csv_s_ln.s)) return 5;
		return 0;
	}
	/// <summary>
	/// Records a table-found error message and takes the database's found code as db_error_s.
	/// </summary>
	private void table_found_v(string s_si)
	{
		z_n.err_s = "table (" + s_si + ") found";
		z_n.db_error_s = z_mt_n.db_n.found_s;
	}
	/// <summary>
	/// Inserts one row into table_si using the current values of the comma-separated data names as
	/// column values.
	/// </summary>
	public int insert(string table_si, string datas_si)
	{
		string[] input_sa;
		string w_inserts_s = "";
		w_inserts_s = "INSERT INTO " + table_si + "(" + z_mt_n.z_insert_name_s ();
		input_sa = z_n.split_sx (datas_si, ',');
		int li = 0;
		for(;li  < z_n.count(input_sa );li ++ ) {
			w_inserts_s = w_inserts_s + "," + z_n.dot_string_s (input_sa[li]);
		}
		w_inserts_s = w_inserts_s + ")" + "VALUES(" + z_mt_n.z_insert_value_s ();
		li = 0;
		for(;li  < z_n.count(input_sa );li ++ ) {
			// Names are trimmed only for this lookup. An unknown name returns 9 before any SQL
			// runs.
			if (!z_mt_n.program_n.find_name_b (z_n.trim_s (input_sa[li])))
			{
				z_n.err_s = "data name (" + z_n.trim_s (input_sa[li]) + ") not found";
				return 9;
			}
			w_inserts_s = w_inserts_s + "," + z_mt_n.sql_data_s (z_mt_n.program_n.find_name_data_n, "");
		}
		w_inserts_s = w_inserts_s + ")";
		return z_mt_n.sql_n.sql_usr (w_inserts_s, usr_s);
	}
}
