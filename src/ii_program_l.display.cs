/*
 * Formats field values and queues them on paint_list_n with a position, width, font and brush, and
 * also builds SQL join clauses. display_page_v composes a status line from paging counters and the
 * current field's attributes, then sends it down the same path. Every display_v overload ends in
 * the four-argument version. That version applies numeric editing (blanking zero, fixing decimals,
 * thousands separators, '?' on overflow, trimming trailing zeros) and date editing, then truncates
 * the result to length0. join_after_v turns the pending join state into one clause, appends it to
 * join_a and clears that state for the next join.
 */
using System.Drawing;
using System.Windows.Forms;

public partial class ii_program_l
{
	public void display_page_v()
	{
		msg_data_n.org_Brush_n = z_n.Brush_n('N');
		ii_data_l data_n = msg_data_n;
		string page_text = "";
		if (!z_n.equal_b(page_s, ""))
		{
			page_text = string.Concat(new object[]
			{
				page_s, " ", page_now, "(", line_now, ")/", page_max, " ", record_cnt, "/", record_max
			});
		}
		data_n.data_s = string.Concat(new object[]
		{
			"{",
			page_text,
			"}{",
			now_n.length1,
			",",
			(now_n.length2 == 0) ? "" : z_n.to_string_s(now_n.length2),
			",",
			now_n.type1_s,
			(' ' == now_n.type2_c) ? "" : ("," + z_n.to_string_s(now_n.type2_c)),
			"}{",
			z_mt_n.edit_s(now_n.check_s),
			"}",
			now_n.title_s
		});
		display_v(0, msg_data_n, 3, 1);
	}

	public void display_v(int edit_ii, ii_data_l data_ni, string kind_si)
	{
		// Only the kinds DATA and START are placed relative to the current line and column. Any
		// other kind uses absolute offset 0.
		display_v(edit_ii, data_ni, z_n.equal_b(kind_si, "DATA", "START") ? line : 0, z_n.equal_b(kind_si, "DATA", "START") ? column : 0);
	}

	public void display_v(string s_si, int line_ii, int column_ii, int length0_ii, char color_ci)
	{
		paint_list_n.add_v(s_si, line_ii, column_ii, length0_ii, z_n.font_s, z_n.Font_n, z_n.Brush_n(color_ci), z_n, z_mt_n);
	}

	public void display_v(int edit_ii)
	{
		display_v(edit_ii, now_n, line, column);
	}

	public void display_v(int edit_ii, ii_data_l data_ni, int line_ii, int column_ii)
	{
		if (null == data_ni)
		{
			return;
		}
		string value = data_ni.data_s;
		// A mark2_c of 'N' suppresses drawing entirely.
		if ('N' == data_ni.mark2_c)
		{
			return;
		}
		if (edit_ii != 0 && !z_n.equal_b(value, ""))
		{
			if (z_n.equal_b(data_ni.type1_s, new string[]
			{
				"+",
				"-"
			}))
			{
				// Unless type2_c is 'Z' or 'E', a value made only of '0', '.' and '-' is shown
				// blank.
				if (!z_n.equal_b(data_ni.type2_c, new char[]
				{
					'Z',
					'E'
				}))
				{
					int num;
					for (num = 0; num < z_n.length(value); num++)
					{
						if (!z_n.equal_b(z_n.get_c(value, num), new char[]
						{
							'0',
							'.',
							'-'
						}))
						{
							break;
						}
					}
					if (num == z_n.length(value))
					{
						value = "";
					}
				}
				if (!z_n.equal_b(value, ""))
				{
					// Forces exactly length2 fraction digits, or drops the fraction when length2
					// is 0. Example: "1234567.5" with length2 2 gives "1234567.50".
					int num2 = z_n.last_index(value, '.');
					if (0 != data_ni.length2)
					{
						if (-1 == num2)
						{
							num2 = z_n.length(value);
							value += ".";
						}
						if (z_n.length(value) - num2 - 1 < data_ni.length2)
						{
							value += z_n.pad_end_s("", data_ni.length2 - (z_n.length(value) - num2 - 1), '0');
						}
						else if (z_n.length(value) - num2 - 1 > data_ni.length2)
						{
							value = z_n.substring_s(value, 0, data_ni.length2 + num2 + 1);
						}
					}
					else if (-1 != num2)
					{
						value = z_n.substring_s(value, 0, num2);
					}
					else
					{
						num2 = z_n.length(value);
					}
					if (!z_n.equal_b(data_ni.type2_c, new char[]
					{
						'C',
						'E'
					}))
					{
						// A leading minus sign is not counted as an integer digit when grouping.
						if (z_n.length(value) > 1 && '-' == z_n.get_c(value, 0))
						{
							num2--;
						}
						int num3 = (num2 - 1) / 3;
						// Commas are inserted only when length0 leaves room for all of them. For
						// "1234567.50", num2 is 7, so 2 commas are needed. The first comma goes
						// after 7%3=1 digit, giving "1,234,567.50".
						if (num3 > 0 && data_ni.length0 - z_n.length(value) >= num3)
						{
							num3 = num2 % 3;
							if (0 == num3)
							{
								num3 = 3;
							}
							string text = value;
							value = "";
							num2 = 0;
							while (z_n.length(text) > num2)
							{
								value += z_n.get_c(text, num2);
								if (num2 + 1 == z_n.length(text) || '.' == z_n.get_c(text, num2 + 1))
								{
									num3 = -1;
								}
								if (-1 != num3 && '-' != z_n.get_c(text, num2))
								{
									num3--;
								}
								if (0 == num3)
								{
									value += ",";
									num3 = 3;
								}
								num2++;
							}
						}
					}
				}
				value = z_n.pad_start_s(value, data_ni.length0);
				// pad_start_s does not shorten the value, so a longer result means overflow, and
				// the whole field is filled with '?'.
				if (data_ni.length0 < z_n.length(value))
				{
					value = z_n.pad_start_s("", data_ni.length0, '?');
				}
				else
				{
					// After padding, trailing zeros after the point are removed, and a bare '.' is
					// removed too. So "1,234,567.50" becomes "1,234,567.5".
					int num2 = z_n.last_index(value, '.');
					if (-1 != num2)
					{
						for (num2 = z_n.length(value) - 1; 0 < num2; num2--)
						{
							if ('0' == z_n.get_c(value, num2))
							{
								value = z_n.substring_s(value, 0, num2);
							}
							else
							{
								if ('.' == z_n.get_c(value, num2))
								{
									value = z_n.substring_s(value, 0, num2);
									break;
								}
								break;
							}
						}
					}
				}
			}
			if (z_n.equal_b(data_ni.type1_s, new string[]
			{
				"D",
				"T",
				"E"
			}) && z_n.equal_b(z_n.length(value), new int[]
			{
				8,
				12,
				14,
				17
			}))
			{
				// For date type "D", a 17-character value is cut to its first 8 characters.
				// edit2_ii becomes 1 only when length0 reaches the width paired with the value's
				// length: 10 for 8, 16 for 12, 19 for 14, 23 for 17.
				int edit2_ii = 0;
				if (z_n.equal_b(data_ni.type1_s, "D") && 17 == z_n.length(value))
				{
					value = z_n.substring_s(value, 0, 8);
				}
				bool flag = (8 != z_n.length(value) || 10 > data_ni.length0)
					&& (12 != z_n.length(value) || 16 > data_ni.length0)
					&& (14 != z_n.length(value) || 19 > data_ni.length0)
					&& (17 != z_n.length(value) || 23 > data_ni.length0);
				if (!flag)
				{
					edit2_ii = 1;
				}
				value = z_n.date_time_edit_s(value, edit2_ii);
			}
		}
		// Edit mode 2 keeps the current Brush_n. Other modes reset it to a fresh clone of
		// org_Brush_n.
		if (2 != edit_ii)
		{
			data_ni.Brush_n = (Brush)data_ni.org_Brush_n.Clone();
		}
		if (z_n.length(value) > data_ni.length0)
		{
			value = z_n.substring_s(value, 0, data_ni.length0);
		}
		paint_list_n.add_v(z_n.set_display_s(data_ni.type2_c, value), line_ii + data_ni.line, column_ii + data_ni.column, data_ni.length0, data_ni.font_s, data_ni.Font_n, data_ni.Brush_n, z_n, z_mt_n);
	}

	private void join_after_v()
	{
		string text = " ON  ";
		// A non-blank key in join_key_s replaces join_key_othor_a at the same index. A blank key
		// keeps the existing entry.
		sx = z_n.split_sx(join_key_s, ',');
		i = 0;
		while (i < z_n.count(sx))
		{
			if (!z_n.equal_b(z_n.trim_s(sx[i]), ""))
			{
				z_n.remove_v(join_key_othor_a, i);
				z_n.insert_v(join_key_othor_a, i, z_n.trim_s(sx[i]));
			}
			i++;
		}
		// j is the last alias index, so the clause refers to the most recently added alias pair.
		j = z_n.count(join_alias_my_a) - 1;
		string value = (string)z_n.get_n(join_alias_my_a, j);
		// A trailing "2" is stripped from the command, so "LEFT2" becomes "LEFT OUTER JOIN". COMMA
		// becomes a plain ",", and INNER stays "INNER JOIN".
		w_s_n.s = (z_n.ends_with_b(join_cmd_s, "2") ? z_n.substring_s(join_cmd_s, 0, z_n.length(join_cmd_s) - 1) : join_cmd_s);
		w_s_n.s = (z_n.equal_b(join_cmd_s, "COMMA") ? "," : (w_s_n.s + (z_n.equal_b(w_s_n.s, "INNER") ? "" : " OUTER") + " JOIN "))
			+ join_table_s + " " + value + z_n.new_line_s();
		if (!z_n.equal_b(join_cmd_s, "COMMA"))
		{
			i = 0;
			while (i < z_n.count(join_key_my_a))
			{
				w_s_n.s += text
					+ (string)z_n.get_n(join_alias_my_a, j) + "."
					+ (string)z_n.get_n(join_key_my_a, i) + "="
					+ (string)z_n.get_n(join_alias_other_a, j) + "."
					+ (string)z_n.get_n(join_key_othor_a, i)
					+ z_n.new_line_s();
				text = " AND ";
				i++;
			}
			if (!z_n.equal_b(z_n.trim_s(join_on_s), ""))
			{
				w_s_n.s += text + "(" + join_on_s + ")" + z_n.new_line_s();
				text = " AND ";
			}
			// Commands without the "2" suffix also add a Z_CANCEL=' ' condition on the joined
			// alias.
			if (!z_n.ends_with_b(join_cmd_s, "2"))
			{
				w_s_n.s += text + (string)z_n.get_n(join_alias_my_a, j) + ".Z_CANCEL=' '" + z_n.new_line_s();
			}
		}
		z_n.add_v(join_a, w_s_n.s);
		join_cmd_s = "";
		join_key_s = "";
		join_on_s = "";
		z_n.clear_v(join_key_my_a);
		z_n.clear_v(join_key_othor_a);
	}
}
