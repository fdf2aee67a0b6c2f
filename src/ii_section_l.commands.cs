using System;

public partial class ii_section_l
{
	private int compute(int compute_cut_ii)
	{
		ii_zz_l word_n = new ii_zz_l();
		ii_zz_l result_n = new ii_zz_l();
		ii_zz_l type_n = new ii_zz_l();
		char op_c;
		decimal left_d = z_n.decimal_d(0);
		decimal right_d = z_n.decimal_d(0);
		double left_o = 0;
		double right_o = 0;
		char type_c = ' ';

		if (!edit_word_b(word_n, "+-*=/%")) return 9;
		if (!w_set_name_b(word_n.s)) return 9;
		for (;;)
		{
			int decimals_i;
			if (z_n.equal_b(w_data_n.type1_s, "+", "-"))
			{
				type_c = z_n.get_c(w_data_n.type1_s, 0);
				decimals_i = w_data_n.length2;
			}
			else
			{
				decimals_i = 0;
				compute_cut_ii = -1;
				if (z_n.equal_b(w_data_n.type1_s, "F")) type_c = z_n.get_c(w_data_n.type1_s, 0);
				else type_c = '+';
			}
			if ((edit_c) == '=')
			{
				if (!edit_word_b(word_n, "+*-/%")) return 9;
				if (!get_data_b(word_n, type_n, word_n.s)) return 9;
			}
			else
			{
				word_n.s = w_data_n.data_s;
				if (!edit_left_b("=")) return 9;
			}

			op_c = edit_c;
			if (type_c == 'F')
			{
				left_o = z_n.to_double_o(word_n.s, 1, 0);
			}
			else left_d = z_n.to_decimal_d(word_n.s, type_c, z_n.decimal_d(0), 1);
			if (!z_n.return_b) { z_n.err_s = "not numeric (" + word_n.s + ")"; return 5; }
			if (!edit_word_b(word_n, ",}")) return 9;
			if (!get_data_b(word_n, type_n, word_n.s)) return 9;

			if (type_c == 'F')
			{
				right_o = z_n.to_double_o(word_n.s, 1, 0);
				if (!z_n.return_b) { z_n.err_s = "not numeric (" + word_n.s + ")"; return 5; }
				if (op_c == '+') left_o += right_o;
				else if (op_c == '-') left_o -= right_o;
				else if (op_c == '*') left_o *= right_o;
				else if (op_c == '/') left_o /= right_o;
				else if (op_c == '%') left_o %= right_o;
				result_n.s = z_n.to_string_s(left_o);
			}
			else
			{
				right_d = z_n.to_decimal_d(word_n.s, '-', z_n.decimal_d(0), 1);
				if (!z_n.return_b) { z_n.err_s = "not numeric (" + word_n.s + ")"; return 5; }
				if (0 == right_d && (op_c == '/' || op_c == '%')) { z_n.err_s = "zero divide (" + word_n.s + ")"; return 5; }
				if (op_c == '+') left_d += right_d;
				else if (op_c == '-') left_d -= right_d;
				else if (op_c == '*') left_d *= right_d;
				else if (op_c == '/') left_d /= right_d;
				else if (op_c == '%') left_d %= right_d;

				if (compute_cut_ii == 0) left_d = Math.Round(left_d, decimals_i);

				result_n.s = z_n.to_string_s(left_d);
				if (compute_cut_ii == 1)
				{
					int dot_i;
					if ((dot_i = z_n.index(result_n.s, '.')) != -1)
					{
						if (0 < decimals_i) dot_i += decimals_i + 1;
						result_n.s = z_n.substring_s(result_n.s,0,dot_i);
					}
				}
			}
			if (w_data_set_b(result_n.s) != 0) return 5;
			if (edit_c == '}') return 0;
			if (!edit_word_b(word_n, "+*-/%=")) break;
			if (!z_n.equal_b(word_n.s, "") && !w_set_name_b(word_n.s)) return 9;

		}
		return 9;
	}
	/*
	return ,0=ok   ,1=eof   else=error_status
	*/
	private int read(ii_read_l read_n)
	{
		int rc_i;

		rc_i = read_n.read();
		if (rc_i != 0) // 0=read
		{
			if (rc_i == 1) return 1;
			return 5;
		}
		return read_set(read_n.data_s, read_n.file_s);
	}
	// The values of data_si (CSV, or tabs as file_si's name asks) into the names of the last brace group
	private int read_set(string data_si, string file_si)
	{
		ii_zz_l value_n = new ii_zz_l();
		int column_i = 0;
		System.Collections.ArrayList values_a = new System.Collections.ArrayList();

		z_n.csv_in_v(values_a, data_si, file_si);
		for (;;)
		{
			if (!edit_word_b(w_s_n, ",}")) return 9;
			if (!z_n.equal_b(w_s_n.s,""))
			{
				if (!w_set_name_b(w_s_n.s)) return 9;
				if (column_i < z_n.count(values_a)) value_n.s = (string)z_n.get_n(values_a, column_i);
				else value_n.s = "";
				if (w_data_set_b(value_n.s) != 0) return 5;
			}
			if (edit_c != ',') break;
			column_i++;
		}
		return 0;
	}
	private int replace_s()
	{
		string[] keys_sx;
		string[] items_sx;
		string sql_s;
		string out_and_s = "";
		string in_and_s = "";
		ii_zz_l sep_n = new ii_zz_l();
		int rc_i = 0;

		if (z_n.equal_b(opt1_s,""))
		{
			z_n.err_s = "output table name is null";
			return 1;
		}
		if (z_n.equal_b(opt2_s, ""))
		{
			z_n.err_s = "input table name is null";
			return 1;
		}
		if (z_n.equal_b(opt3_s, ""))
		{
			z_n.err_s = "keys name is null";
			return 1;
		}
		keys_sx = z_n.split_sx(opt3_s,',');
		items_sx = z_n.split_sx(opt4_s,',');
		if (!z_n.equal_b(opt5_s, "")) out_and_s = " AND (" + opt5_s + ")";
		if (!z_n.equal_b(opt6_s, "")) in_and_s = " AND (" + opt6_s + ")";
		if (!z_n.equal_b(cmd2_s, "REPLACE_PART2",
			"REPLACE_PART_ADD", "REPLACE_PART_ADD2",
			"REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2"))
		{
// cancel 情報の更新 REPLACE_PART,REPLACE_PART_CANCEL
// NOT EXISTS(...)削除取引先は有効データ無しと指定
			sql_s =
				"UPDATE " +
					(z_n.db_c != 'M' ? (opt1_s + " ") : "") +
					(!z_n.equal_b(z_n.db_c, 'P', 'F') ? "O " : "") +
					" SET " +
					z_mt_n.z_update_s("CANCEL","","") +
					(z_n.db_c != 'M' ? "" : " FROM " + opt1_s + " O") +
				" WHERE" +
					(!z_n.equal_b(cmd2_s, "REPLACE_ALL", "REPLACE_ALL2") ? "" : " NOT") +
				" EXISTS(" +
				"SELECT " + z_n.dot_string_s(keys_sx[0]) + " FROM " + opt2_s + " I";
			sep_n.s = " WHERE ";
			for (int key_i = 0; key_i < z_n.count(keys_sx); key_i++)
			{
				string key_s = keys_sx[key_i];
				sql_s = sql_s + sep_n.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s(key_s) + "=I." + z_n.dot_string_s(key_s);
				sep_n.s = " AND ";
			}
			if(z_n.equal_b(cmd2_s, "REPLACE_PART","REPLACE_PART_CANCEL"))
				sql_s = sql_s + " AND I.Z_CANCEL<>' '";
			else if(z_n.equal_b(cmd2_s,"REPLACE_ALL"))
				sql_s = sql_s + " AND I.Z_CANCEL=' '";
			sql_s = sql_s + in_and_s + ")" +
				"AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL=' '" + out_and_s;

			if ((rc_i = z_mt_n.sql_n.sql_usr(sql_s, usr_s)) != 0) return rc_i;
			if (z_n.equal_b(cmd2_s, "REPLACE_PART_CANCEL")) return rc_i;
		}
// ここからadd
		string where_s = "";
		string key_where_s = "";

		string sep_s = " FROM " + (z_n.db_c == 'M' ?  (opt1_s + " O,") : "")+ opt2_s + " I WHERE ";
		for (int key_i = 0; key_i < z_n.count(keys_sx); key_i++)
		{
			string key_s = keys_sx[key_i];
			where_s = where_s + sep_s + z_mt_n.program_n.o_o_s+ z_n.dot_string_s(key_s) + "=I." + z_n.dot_string_s(key_s);
			sep_s = " AND ";
		}
		key_where_s = where_s + in_and_s;

// 有効データを見つける
		if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
		{// ITEM指定してあり
			sep_s = " AND(";
			for (int item_i = 0; item_i < z_n.count(items_sx); item_i++)
			{
				string item_s = items_sx[item_i];
				where_s = where_s + sep_s + z_mt_n.program_n.o_o_s +
				z_n.dot_string_s(item_s) + "<>I." + z_n.dot_string_s(item_s) +
				" OR " + z_mt_n.program_n.o_o_s +
				z_n.dot_string_s(item_s) + " IS NULL AND I." + z_n.dot_string_s(item_s) +
				" IS NOT NULL OR " + z_mt_n.program_n.o_o_s +
				z_n.dot_string_s(item_s) + " IS NOT NULL AND I." + z_n.dot_string_s(item_s) + " IS NULL";
				sep_s = " OR ";
			}
			where_s = where_s + " OR " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' ')";
		}
		else
		{// ITEMなし
			where_s = where_s + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' '";
		}
		if (!z_n.ends_with_b(cmd2_s,"2")) where_s = where_s + " AND I.Z_CANCEL=' '";
		where_s = where_s + in_and_s +
			(!z_n.equal_b(z_n.db_c, 'M', 'P','L','F') ? ")" : "") + out_and_s;
		if (z_n.equal_b(cmd2_s, "REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2"))
			where_s = where_s + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL=' '";
		else if (z_n.equal_b(cmd2_s, "REPLACE_PART_ADD","REPLACE_PART_ADD2"))
			where_s = where_s + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' '";
// 取引先の更新
		sql_s =
		"UPDATE " + (z_n.db_c != 'M' ? opt1_s : "") + (!z_n.equal_b(z_n.db_c, 'P', 'F') ? " O" : "") + " SET ";
		if(z_n.equal_b(z_n.db_c,'M','P'))
		{
			sql_s += z_mt_n.z_update_s("ADD_CHANGE", z_mt_n.program_n.o_o_s, "");
			if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
			{// ITEM指定してあり
				for (int item_i = 0; item_i < z_n.count(items_sx); item_i++)
				{
					string item_s = items_sx[item_i];
					sql_s =	sql_s + "," + z_n.dot_string_s(item_s) + "=I." + z_n.dot_string_s(item_s);
				}
			}
		}
		else
		{
		if (z_n.equal_b(z_n.db_c,'O','I'))
		{
			sql_s = sql_s + "(" + z_mt_n.z_update_s("ADD_CHANGE1",z_mt_n.program_n.o_o_s,"");
			if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
			{// ITEM指定してあり
				for (int item_i = 0; item_i < z_n.count(items_sx); item_i++)
				{
					string item_s = items_sx[item_i];
					sql_s =	sql_s + "," + z_n.dot_string_s(item_s);
				}
			}
			sql_s = sql_s + ")=(SELECT " + z_mt_n.z_update_s("ADD_CHANGE2",z_mt_n.program_n.o_o_s,"");
			if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
			{// ITEM指定してあり
				for (int item_i = 0; item_i < z_n.count(items_sx); item_i++)
				{
					string item_s = items_sx[item_i];
					sql_s =	sql_s + ",I." + z_n.dot_string_s(item_s);
				}
			}

			sep_s = " FROM " + opt2_s + " I WHERE ";
			for (int key_i = 0; key_i < z_n.count(keys_sx); key_i++)
			{
				string key_s = keys_sx[key_i];
				sql_s = sql_s + sep_s + z_mt_n.program_n.o_o_s + z_n.dot_string_s(key_s) + "=I." + z_n.dot_string_s(key_s);
				sep_s = " AND ";
			}
			sql_s = sql_s + in_and_s + ")";
		}
		else
		{
		sql_s += z_mt_n.z_update_s("ADD_CHANGE",z_mt_n.program_n.o_o_s,"");
		if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
		{// ITEM指定してあり
			for (int item_i = 0; item_i < z_n.count(items_sx); item_i++)
			{
				string item_s = items_sx[item_i];
				sql_s =	sql_s + "," + z_n.dot_string_s(item_s) + "=(SELECT I." + z_n.dot_string_s(item_s) + key_where_s + ")";
			}
		}
		}

		sql_s = sql_s + " WHERE EXISTS(SELECT 'X' ";
		}
		sql_s = sql_s + where_s;
		if (z_n.equal_b(z_n.db_c, 'L', 'F'))
		{
			sql_s = sql_s + ")";
		}
		if ((rc_i = z_mt_n.sql_n.sql_usr(sql_s, usr_s)) != 0) return rc_i;
		if (z_n.equal_b(cmd2_s,"REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2","REPLACE_PART_CANCEL")) return rc_i;

// insert add
		sql_s = "INSERT INTO " + opt1_s + "(" + z_mt_n.z_insert_name_s();
		for (int key_i = 0; key_i < z_n.count(keys_sx); key_i++)
		{
			sql_s = sql_s + "," + z_n.dot_string_s(keys_sx[key_i]);
		}
		if (!z_n.equal_b(opt4_s, ""))
		{// ITEM指定してあり
			for (int item_i = 0; item_i < z_n.count(items_sx); item_i++)
			{
				sql_s = sql_s + "," + z_n.dot_string_s(items_sx[item_i]);
			}
		}
		sql_s = sql_s + ")SELECT " + z_mt_n.z_insert_value_s();
		for (int key_i = 0; key_i < z_n.count(keys_sx); key_i++)
		{
			sql_s = sql_s + "," + z_n.dot_string_s(keys_sx[key_i]);
		}
		if (!z_n.equal_b(opt4_s, ""))
		{// ITEM指定してあり
			for (int item_i = 0; item_i < z_n.count(items_sx); item_i++)
			{
				sql_s = sql_s + "," + z_n.dot_string_s(items_sx[item_i]);
			}
		}
		sql_s = sql_s + " FROM " + opt2_s + " I WHERE NOT EXISTS(SELECT " + z_n.dot_string_s(keys_sx[0]) + " FROM " + opt1_s;
		sep_s = (z_n.db_c != 'P' ? " O" : "") + " WHERE ";
		for (int key_i = 0; key_i < z_n.count(keys_sx); key_i++)
		{
			string key_s = keys_sx[key_i];
			sql_s = sql_s + sep_s + z_mt_n.program_n.o_o_s+z_n.dot_string_s(key_s)+"=I."+z_n.dot_string_s(key_s);
			sep_s = " AND ";
		}
		sql_s = sql_s + ")";
		if (!z_n.ends_with_b(cmd2_s, "2")) sql_s = sql_s + "AND I.Z_CANCEL=' '";
		sql_s = sql_s +	in_and_s;

		if ((rc_i = z_mt_n.sql_n.sql_usr(sql_s, usr_s)) != 0) return rc_i;
		return rc_i;
	}
	int w_data_set_b(string s_si)
	{
		int rc_i = 0;

		rc_i = w_data_n.set_i(s_si, z_n);
		z_mt_n.trace_v(0, ":" + w_name_top_s + w_data_n.name_s + "=\"" + w_data_n.data_s + "\"");
		// In ixmenu a set item is shown at once, and a keep (!) value is stored.
		if (z_n.equal_b(z_n.main_program_s, "MENU") && rc_i != 9)
		{
			if (!z_n.equal_b(w_kind_s, "WORK", "KEEP")) z_mt_n.program_n.display_v(2, w_data_n, w_kind_s);
			if (z_n.equal_b(w_kind_s, "SET") && !z_n.equal_b(z_mt_n.program_n.now_kind_s, "SET"))
				w_data_n.data_save_s = w_data_n.data_s;
			if (z_n.equal_b(w_kind_s, "KEEP") && !z_mt_n.program_n.set_keep_b(z_n.substring_s(w_data_n.name_s, 1), s_si))
				rc_i = 9;
		}
		return rc_i;
	}

	int output_clear_v()
	{
		z_mt_n.program_n.output_record_cnt = 0;
		z_mt_n.program_n.output_column_cnt = 0;
		z_n.clear_v(z_mt_n.program_n.sql0_a);
		return 0;
	}
	int output()
	{
		ii_zz_l name_n = new ii_zz_l();
		ii_zz_l value_n = new ii_zz_l();
		ii_zz_l type_n = new ii_zz_l();

		z_mt_n.program_n.output_column_cnt = 0;
		for (;;)
		{
			if (!edit_word_b(name_n, ",}")) return 9;
			if (!get_data_b(value_n, type_n, name_n.s)) return 9;
			z_n.add_v(z_mt_n.program_n.sql0_a, value_n.s);
			z_mt_n.program_n.output_column_cnt++;
			if (edit_c == '}') break;
		}
		z_mt_n.program_n.output_record_cnt++;
		return 0;
	}
	int write(ii_write_l write_ni)
	{
		ii_zz_l name_n = new ii_zz_l();
		ii_zz_l value_n = new ii_zz_l();
		ii_zz_l sep_n = new ii_zz_l();
		ii_zz_l line_n = new ii_zz_l();
		ii_zz_l type_n = new ii_zz_l();
		ii_zz_l next_sep_n = new ii_zz_l();

		for (;;)
		{
			if (!edit_word_b(name_n, ",}")) return 9;
			if (!get_data_b(value_n, type_n, name_n.s)) return 9;
			line_n.s = line_n.s + sep_n.s + z_n.csv_out_s(next_sep_n, value_n.s, write_ni.file_s);
			sep_n.s = next_sep_n.s;
			if (edit_c == '}') break;
		}

		if (!write_ni.write_b(line_n.s)) return 5;
		return 0;
	}

	void table_found_v(string s_si)
	{
		z_n.err_s = "table (" + s_si + ") found";
		z_n.db_error_s = z_mt_n.db_n.found_s;
	}

	public int insert(string table_si,string datas_si)
	{
		string[] datas_a;
		string sql_s = "";

		sql_s = "INSERT INTO " + table_si + "(" + z_mt_n.z_insert_name_s();
		datas_a = z_n.split_sx(datas_si,',');
		int data_i = 0;
		for (; data_i < z_n.count(datas_a); data_i++)
		{
			sql_s = sql_s + "," + z_n.dot_string_s(datas_a[data_i]);
		}
		sql_s = sql_s + ")VALUES(" + z_mt_n.z_insert_value_s();
		data_i = 0;
		for (; data_i < z_n.count(datas_a); data_i++)
		{
			if (!z_mt_n.program_n.find_name_b(z_n.trim_s(datas_a[data_i])))
			{
				z_n.err_s = "data name (" + z_n.trim_s(datas_a[data_i]) + ") not found";
			return 9;
			}
			sql_s = sql_s + "," + z_mt_n.sql_data_s(z_mt_n.program_n.find_name_data_n, "");
		}
		sql_s += ")";
		return z_mt_n.sql_n.sql_usr(sql_s,usr_s);
	}
}
