using System;

public partial class ii_section_l
{
	private int compute(int compute_cut_ii)
	{
		ii_zz_l i = new ii_zz_l();
		ii_zz_l j = new ii_zz_l();
		ii_zz_l k = new ii_zz_l();
		char o;
		decimal p = z_n.decimal_d(0);
		decimal q = z_n.decimal_d(0);
		double r = 0;
		double s = 0;
		char t = ' ';

		if (!edit_word_b(i, "+-*=/%")) return 9;
		if (!w_set_name_b(i.s)) return 9;
		for (;;)
		{
			int n;
			if (z_n.equal_b(w_data_n.type1_s, "+", "-"))
			{
				t = z_n.get_c(w_data_n.type1_s, 0);
				n = w_data_n.length2;
			}
			else
			{
				n = 0;
				compute_cut_ii = -1;
				if (z_n.equal_b(w_data_n.type1_s, "F")) t = z_n.get_c(w_data_n.type1_s, 0);
				else t = '+';
			}
			if ((edit_c) == '=')
			{
				if (!edit_word_b(i, "+*-/%")) return 9;
				if (!get_data_b(i, k, i.s)) return 9;
			}
			else
			{
				i.s = w_data_n.data_s;
				if (!edit_left_b("=")) return 9;
			}

			o = edit_c;
			if (t == 'F')
			{
				r = z_n.to_double_o(i.s, 1, 0);
			}
			else p = z_n.to_decimal_d(i.s, t, z_n.decimal_d(0), 1);
			if (!z_n.return_b) { z_n.err_s = "not numeric (" + i.s + ")"; return 5; }
			if (!edit_word_b(i, ",}")) return 9;
			if (!get_data_b(i, k, i.s)) return 9;

			if (t == 'F')
			{
				s = z_n.to_double_o(i.s, 1, 0);
				if (!z_n.return_b) { z_n.err_s = "not numeric (" + i.s + ")"; return 5; }
				if (o == '+') r += s;
				else if (o == '-') r -= s;
				else if (o == '*') r *= s;
				else if (o == '/') r /= s;
				else if (o == '%') r %= s;
				j.s = z_n.to_string_s(r);
			}
			else
			{
				q = z_n.to_decimal_d(i.s, '-', z_n.decimal_d(0), 1);
				if (!z_n.return_b) { z_n.err_s = "not numeric (" + i.s + ")"; return 5; }
				if (0 == q && (o == '/' || o == '%')) { z_n.err_s = "zero divide (" + i.s + ")"; return 5; }
				if (o == '+') p += q;
				else if (o == '-') p -= q;
				else if (o == '*') p *= q;
				else if (o == '/') p /= q;
				else if (o == '%') p %= q;

				if (compute_cut_ii == 0) p = Math.Round(p, n);

				j.s = z_n.to_string_s(p);
				if (compute_cut_ii == 1)
				{
					int m;
					if ((m = z_n.index(j.s, '.')) != -1)
					{
						if (0 < n) m += n + 1;
						j.s = z_n.substring_s(j.s,0,m);
					}
				}
			}
			if (w_data_set_b(j.s) != 0) return 5;
			if (edit_c == '}') return 0;
			if (!edit_word_b(i, "+*-/%=")) break;
			if (!z_n.equal_b(i.s, "") && !w_set_name_b(i.s)) return 9;

		}
		return 9;
	}
	/*
	return ,0=ok   ,1=eof   else=error_status
	*/
	private int read(ii_read_l read_n)
	{
		int n;

		n = read_n.read();
		if (n != 0) // 0=read
		{
			if (n == 1) return 1;
			return 5;
		}
		return read_set(read_n.data_s, read_n.file_s);
	}
	// The values of data_si (CSV, or tabs as file_si's name asks) into the names of the last brace group
	private int read_set(string data_si, string file_si)
	{
		ii_zz_l i = new ii_zz_l();
		int j = 0;
		System.Collections.ArrayList o = new System.Collections.ArrayList();

		z_n.csv_in_v(o, data_si, file_si);
		for (;;)
		{
			if (!edit_word_b(w_s_n, ",}")) return 9;
			if (!z_n.equal_b(w_s_n.s,""))
			{
				if (!w_set_name_b(w_s_n.s)) return 9;
				if (j < z_n.count(o)) i.s = (string)z_n.get_n(o, j);
				else i.s = "";
				if (w_data_set_b(i.s) != 0) return 5;
			}
			if (edit_c != ',') break;
			j++;
		}
		return 0;
	}
	private int replace_s()
	{
		string[] k;
		string[] l;
		string o;
		string p = "";
		string q = "";
		ii_zz_l i = new ii_zz_l();
		int m = 0;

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
		k = z_n.split_sx(opt3_s,',');
		l = z_n.split_sx(opt4_s,',');
		if (!z_n.equal_b(opt5_s, "")) p = " AND (" + opt5_s + ")";
		if (!z_n.equal_b(opt6_s, "")) q = " AND (" + opt6_s + ")";
		if (!z_n.equal_b(cmd2_s, "REPLACE_PART2",
			"REPLACE_PART_ADD", "REPLACE_PART_ADD2",
			"REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2"))
		{
// cancel 情報の更新 REPLACE_PART,REPLACE_PART_CANCEL
// NOT EXISTS(...)削除取引先は有効データ無しと指定
			o =
				"UPDATE " +
					(z_n.db_c != 'M' ? (opt1_s + " ") : "") +
					(!z_n.equal_b(z_n.db_c, 'P', 'F') ? "O " : "") +
					" SET " +
					z_mt_n.z_update_s("CANCEL","","") +
					(z_n.db_c != 'M' ? "" : " FROM " + opt1_s + " O") +
				" WHERE" +
					(!z_n.equal_b(cmd2_s, "REPLACE_ALL", "REPLACE_ALL2") ? "" : " NOT") +
				" EXISTS(" +
				"SELECT " + z_n.dot_string_s(k[0]) + " FROM " + opt2_s + " I";
			i.s = " WHERE ";
			for (int i_si = 0; i_si < z_n.count(k); i_si++)
			{
				string i_s = k[i_si];
				o = o + i.s + z_mt_n.program_n.o_o_s + z_n.dot_string_s(i_s) + "=I." + z_n.dot_string_s(i_s);
				i.s = " AND ";
			}
			if(z_n.equal_b(cmd2_s, "REPLACE_PART","REPLACE_PART_CANCEL"))
				o = o + " AND I.Z_CANCEL<>' '";
			else if(z_n.equal_b(cmd2_s,"REPLACE_ALL"))
				o = o + " AND I.Z_CANCEL=' '";
			o = o + q + ")" +
				"AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL=' '" + p;

			if ((m = z_mt_n.sql_n.sql_usr(o, usr_s)) != 0) return m;
			if (z_n.equal_b(cmd2_s, "REPLACE_PART_CANCEL")) return m;
		}
// ここからadd
		string r = "";
		string s = "";

		string i__s = " FROM " + (z_n.db_c == 'M' ?  (opt1_s + " O,") : "")+ opt2_s + " I WHERE ";
		for (int j_si = 0; j_si < z_n.count(k); j_si++)
		{
			string j_s = k[j_si];
			r = r + i__s + z_mt_n.program_n.o_o_s+ z_n.dot_string_s(j_s) + "=I." + z_n.dot_string_s(j_s);
			i__s = " AND ";
		}
		s = r + q;

// 有効データを見つける
		if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
		{// ITEM指定してあり
			i__s = " AND(";
			for (int k_si = 0; k_si < z_n.count(l); k_si++)
			{
				string k_s = l[k_si];
				r = r + i__s + z_mt_n.program_n.o_o_s +
				z_n.dot_string_s(k_s) + "<>I." + z_n.dot_string_s(k_s) +
				" OR " + z_mt_n.program_n.o_o_s +
				z_n.dot_string_s(k_s) + " IS NULL AND I." + z_n.dot_string_s(k_s) +
				" IS NOT NULL OR " + z_mt_n.program_n.o_o_s +
				z_n.dot_string_s(k_s) + " IS NOT NULL AND I." + z_n.dot_string_s(k_s) + " IS NULL";
				i__s = " OR ";
			}
			r = r + " OR " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' ')";
		}
		else
		{// ITEMなし
			r = r + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' '";
		}
		if (!z_n.ends_with_b(cmd2_s,"2")) r = r + " AND I.Z_CANCEL=' '";
		r = r + q +
			(!z_n.equal_b(z_n.db_c, 'M', 'P','L','F') ? ")" : "") + p;
		if (z_n.equal_b(cmd2_s, "REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2"))
			r = r + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL=' '";
		else if (z_n.equal_b(cmd2_s, "REPLACE_PART_ADD","REPLACE_PART_ADD2"))
			r = r + " AND " + z_mt_n.program_n.o_o_s + "Z_CANCEL<>' '";
// 取引先の更新
		o =
		"UPDATE " + (z_n.db_c != 'M' ? opt1_s : "") + (!z_n.equal_b(z_n.db_c, 'P', 'F') ? " O" : "") + " SET ";
		if(z_n.equal_b(z_n.db_c,'M','P'))
		{
			o += z_mt_n.z_update_s("ADD_CHANGE", z_mt_n.program_n.o_o_s, "");
			if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
			{// ITEM指定してあり
				for (int l_si = 0; l_si < z_n.count(l); l_si++)
				{
					string l_s = l[l_si];
					o =	o + "," + z_n.dot_string_s(l_s) + "=I." + z_n.dot_string_s(l_s);
				}
			}
		}
		else
		{
		if (z_n.equal_b(z_n.db_c,'O','I'))
		{
			o = o + "(" + z_mt_n.z_update_s("ADD_CHANGE1",z_mt_n.program_n.o_o_s,"");
			if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
			{// ITEM指定してあり
				for (int l_si = 0; l_si < z_n.count(l); l_si++)
				{
					string l_s = l[l_si];
					o =	o + "," + z_n.dot_string_s(l_s);
				}
			}
			o = o + ")=(SELECT " + z_mt_n.z_update_s("ADD_CHANGE2",z_mt_n.program_n.o_o_s,"");
			if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
			{// ITEM指定してあり
				for (int l_si = 0; l_si < z_n.count(l); l_si++)
				{
					string l_s = l[l_si];
					o =	o + ",I." + z_n.dot_string_s(l_s);
				}
			}

			i__s = " FROM " + opt2_s + " I WHERE ";
			for (int m_si = 0; m_si < z_n.count(k); m_si++)
			{
				string m_s = k[m_si];
				o = o + i__s + z_mt_n.program_n.o_o_s + z_n.dot_string_s(m_s) + "=I." + z_n.dot_string_s(m_s);
				i__s = " AND ";
			}
			o = o + q + ")";
		}
		else
		{
		o += z_mt_n.z_update_s("ADD_CHANGE",z_mt_n.program_n.o_o_s,"");
		if (!z_n.equal_b(z_n.trim_s(opt4_s), ""))
		{// ITEM指定してあり
			for (int l_si = 0; l_si < z_n.count(l); l_si++)
			{
				string l_s = l[l_si];
				o =	o + "," + z_n.dot_string_s(l_s) + "=(SELECT I." + z_n.dot_string_s(l_s) + s + ")";
			}
		}
		}

		o = o + " WHERE EXISTS(SELECT 'X' ";
		}
		o = o + r;
		if (z_n.equal_b(z_n.db_c, 'L', 'F'))
		{
			o = o + ")";
		}
		if ((m = z_mt_n.sql_n.sql_usr(o, usr_s)) != 0) return m;
		if (z_n.equal_b(cmd2_s,"REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2","REPLACE_PART_CANCEL")) return m;

// insert add
		o = "INSERT INTO " + opt1_s + "(" + z_mt_n.z_insert_name_s();
		for (int j_si = 0; j_si < z_n.count(k); j_si++)
		{
			o = o + "," + z_n.dot_string_s(k[j_si]);
		}
		if (!z_n.equal_b(opt4_s, ""))
		{// ITEM指定してあり
			for (int k_si = 0; k_si < z_n.count(l); k_si++)
			{
				o = o + "," + z_n.dot_string_s(l[k_si]);
			}
		}
		o = o + ")SELECT " + z_mt_n.z_insert_value_s();
		for (int j_si = 0; j_si < z_n.count(k); j_si++)
		{
			o = o + "," + z_n.dot_string_s(k[j_si]);
		}
		if (!z_n.equal_b(opt4_s, ""))
		{// ITEM指定してあり
			for (int k_si = 0; k_si < z_n.count(l); k_si++)
			{
				o = o + "," + z_n.dot_string_s(l[k_si]);
			}
		}
		o = o + " FROM " + opt2_s + " I WHERE NOT EXISTS(SELECT " + z_n.dot_string_s(k[0]) + " FROM " + opt1_s;
		i__s = (z_n.db_c != 'P' ? " O" : "") + " WHERE ";
		for (int j_si = 0; j_si < z_n.count(k); j_si++)
		{
			string j_s = k[j_si];
			o = o + i__s + z_mt_n.program_n.o_o_s+z_n.dot_string_s(j_s)+"=I."+z_n.dot_string_s(j_s);
			i__s = " AND ";
		}
		o = o + ")";
		if (!z_n.ends_with_b(cmd2_s, "2")) o = o + "AND I.Z_CANCEL=' '";
		o = o +	q;

		if ((m = z_mt_n.sql_n.sql_usr(o, usr_s)) != 0) return m;
		return m;
	}
	int w_data_set_b(string s_si)
	{
		int i = 0;

		i = w_data_n.set_i(s_si, z_n);
		z_mt_n.trace_v(0, ":" + w_name_top_s + w_data_n.name_s + "=\"" + w_data_n.data_s + "\"");
		// In ixmenu a set item is shown at once, and a keep (!) value is stored.
		if (z_n.equal_b(z_n.main_program_s, "MENU") && i != 9)
		{
			if (!z_n.equal_b(w_kind_s, "WORK", "KEEP")) z_mt_n.program_n.display_v(2, w_data_n, w_kind_s);
			if (z_n.equal_b(w_kind_s, "SET") && !z_n.equal_b(z_mt_n.program_n.now_kind_s, "SET"))
				w_data_n.data_save_s = w_data_n.data_s;
			if (z_n.equal_b(w_kind_s, "KEEP") && !z_mt_n.program_n.set_keep_b(z_n.substring_s(w_data_n.name_s, 1), s_si))
				i = 9;
		}
		return i;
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
		ii_zz_l i = new ii_zz_l();
		ii_zz_l j = new ii_zz_l();
		ii_zz_l k = new ii_zz_l();

		z_mt_n.program_n.output_column_cnt = 0;
		for (;;)
		{
			if (!edit_word_b(i, ",}")) return 9;
			if (!get_data_b(j, k, i.s)) return 9;
			z_n.add_v(z_mt_n.program_n.sql0_a, j.s);
			z_mt_n.program_n.output_column_cnt++;
			if (edit_c == '}') break;
		}
		z_mt_n.program_n.output_record_cnt++;
		return 0;
	}
	int write(ii_write_l write_ni)
	{
		ii_zz_l i = new ii_zz_l();
		ii_zz_l j = new ii_zz_l();
		ii_zz_l k = new ii_zz_l();
		ii_zz_l o = new ii_zz_l();
		ii_zz_l p = new ii_zz_l();
		ii_zz_l q = new ii_zz_l();

		for (;;)
		{
			if (!edit_word_b(i, ",}")) return 9;
			if (!get_data_b(j, p, i.s)) return 9;
			o.s = o.s + k.s + z_n.csv_out_s(q, j.s, write_ni.file_s);
			k.s = q.s;
			if (edit_c == '}') break;
		}

		if (!write_ni.write_b(o.s)) return 5;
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
		int i_si = 0;
		for (; i_si < z_n.count(datas_a); i_si++)
		{
			sql_s = sql_s + "," + z_n.dot_string_s(datas_a[i_si]);
		}
		sql_s = sql_s + ")VALUES(" + z_mt_n.z_insert_value_s();
		i_si = 0;
		for (; i_si < z_n.count(datas_a); i_si++)
		{
			if (!z_mt_n.program_n.find_name_b(z_n.trim_s(datas_a[i_si])))
			{
				z_n.err_s = "data name (" + z_n.trim_s(datas_a[i_si]) + ") not found";
			return 9;
			}
			sql_s = sql_s + "," + z_mt_n.sql_data_s(z_mt_n.program_n.find_name_data_n, "");
		}
		sql_s += ")";
		return z_mt_n.sql_n.sql_usr(sql_s,usr_s);
	}
}
