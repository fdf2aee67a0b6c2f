/*
 * Turns field values into display text and queues it on the paint list, and builds the SQL text of
 * one JOIN clause. The display overloads lead into the data-item overload, which formats numbers
 * and dates, clips the text to the field width and adds it at the item's offset position.
 * join_after_v reads join fields filled elsewhere and appends one clause to join_a. It then clears
 * the per-join fields and key lists so the next join starts empty, while the alias lists are kept.
 */
using System.Drawing;

partial class ii_program_l
{
    /// <summary>
    /// Queues raw text with the shared default font and a brush chosen by color_ci, with no
    /// formatting and no width clipping.
    /// </summary>
    public void display_v(string s_si, int line_ii, int column_ii, int length0_ii, char color_ci)
    {
        paint_list_n.add_v(s_si, line_ii, column_ii, length0_ii, z_n.font_s, z_n.Font_n, z_n.Brush_n(color_ci), z_n, z_mt_n);
    }
    public void display_v(int edit_ii)
    {
        // Draws the current item now_n at the current line and column.
        display_v(edit_ii, now_n, line, column);
    }
    /// <summary>
    /// edit_ii 0 shows the stored text as is. Any other value applies number and date conversion,
    /// and 2 also keeps the item's current brush instead of restoring its original one.
    /// </summary>
    public void display_v(int edit_ii, ii_data_l data_ni, int line_ii, int column_ii)
    {
        if (data_ni == null)
        {
            return;
        }
        int i;
        int j;
        string s;
        s = data_ni.data_s;
        if (data_ni.mark2_c == 'N')//表示しない。
        {
            return;
        }
        if (edit_ii != 0 && !z_n.equal_b(s, ""))
        {//変換する。
            if (z_n.equal_b(data_ni.type1_s, "+", "-"))
            {
                // Unless type2_c is Z or E, a value made only of 0, point and minus characters
                // counts as zero and is shown blank; for example 0.00 becomes an empty string.
                if (!z_n.equal_b(data_ni.type2_c, 'Z', 'E'))
                {
                    for (i = 0; i < z_n.length(s); i++)
                    {
                        if (z_n.equal_b(z_n.get_c(s, i), '0', '.', '-'))
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (i == z_n.length(s))
                    {
                        s = ("");
                    }
                }
                if (!z_n.equal_b(s, ""))
                {
                    i = z_n.last_index(s, '.');
                    // After this block i holds the position of the decimal point, or the length
                    // when there is none, so it counts the integer digits plus any sign. With
                    // length2 = 2, 12.5 becomes 12.50 and 12.345 becomes 12.34, cut off rather
                    // than rounded.
                    if (data_ni.length2 != 0)
                    {
                        if (i == -1)
                        {
                            i = z_n.length(s);
                            s = s + ".";
                        }
                        if ((z_n.length(s) - i - 1) < data_ni.length2)
                        {
                            s = s + z_n.pad_end_s((""), data_ni.length2 - (z_n.length(s) - i - 1), '0');
                        }
                        else if ((z_n.length(s) - i - 1) > data_ni.length2)
                        {
                            s = z_n.substring_s(s, 0, data_ni.length2 + i + 1);
                        }
                    }
                    else//小数点以下の桁数が０の時は「.」以降を除く。
                    {
                        if (i != -1)
                        {
                            s = z_n.substring_s(s, 0, i);
                        }
                        else
                        {
                            i = z_n.length(s);
                        }
                    }
                    if (!z_n.equal_b(data_ni.type2_c, 'C', 'E'))
                    {//3桁ごとにカンマを入れる。
                        // The leading minus is taken out of the count, so j = (i - 1) / 3 is the
                        // number of commas needed. They are inserted only when length0 leaves that
                        // many spare columns.
                        if ((z_n.length(s) > 1) && (z_n.get_c(s, 0) == '-'))
                        {
                            i = i - 1;
                        }
                        j = (i - 1) / 3;
                        if ((j > 0) && (data_ni.length0 - z_n.length(s) >= j))
                        {
                            // j now counts the digits before the first comma. Example: -1234567.50
                            // gives i 7 after the sign and j 1, and the loop builds -1,234,567.50.
                            // A minus does not decrement j, and reaching the last integer digit
                            // sets j to -1, so no comma follows it or goes into the decimals.
                            j = i % 3;
                            if (j == 0)
                            {
                                j = 3;
                            }
                            string f;
                            f = s;
                            s = "";
                            i = 0; while (z_n.length(f) > i)
                            {
                                s = s + z_n.get_c(f, i);
                                if (((i + 1) == z_n.length(f)) || (z_n.get_c(f, i + 1) == '.'))//データのおわり。
                                {
                                    j = -1;//カンマを入れない。
                                }
                                if ((j != -1) && z_n.get_c(f, i) != '-')
                                {
                                    j = j - 1;
                                }
                                if (j == 0)
                                {
                                    s = s + ",";//カンマを入れる。
                                    j = 3;
                                }
                                i = i + 1;
                            }
                        }
                    }
                }
                s = z_n.pad_start_s(s, data_ni.length0);
                // Text still wider than length0 after padding is replaced by a field-width row of
                // question marks.
                if (data_ni.length0 < z_n.length(s))
                {
                    s = z_n.pad_start_s("", data_ni.length0, '?');
                }
                else
                {
                    // For decimal values, trailing zeros are dropped from the right, and the point
                    // too when nothing follows it, so 12.50 is shown as 12.5 and 3.00 as 3.
                    if ((i = z_n.last_index(s, '.')) != -1)
                    {
                        i = z_n.length(s) - 1;
                        while (0 < i)
                        {
                            if (z_n.get_c(s, i) == '0')
                            {
                                s = z_n.substring_s(s, 0, i);
                            }
                            else if (z_n.get_c(s, i) == '.')
                            {
                                s = z_n.substring_s(s, 0, i);
                                break;
                            }
                            else
                            {
                                break;
                            }
                            i = i - 1;
                        }
                    }
                }
            }
            // Only strings of length 8, 12, 14 or 17 are date-edited, and a D item of 17
            // characters keeps its first 8. j becomes 1 only when length0 reaches 10, 16, 19 or 23
            // for those lengths, and it is passed to date_time_edit_s.
            if (z_n.equal_b(data_ni.type1_s, "D", "T", "E") && z_n.equal_b(z_n.length(s), 8, 12, 14, 17))
            {
                j = 0;
                if (z_n.equal_b(data_ni.type1_s, "D") && z_n.length(s) == 17)
                {
                    s = (z_n.substring_s(s, 0, 8));
                }
                if (((z_n.length(s) == 8) && 10 <= data_ni.length0) ||
                    ((z_n.length(s) == 12) && 16 <= data_ni.length0) ||
                    ((z_n.length(s) == 14) && 19 <= data_ni.length0) ||
                    ((z_n.length(s) == 17) && 23 <= data_ni.length0))//表示桁数は足りてるか。
                {
                    j = 1;
                }
                s = (z_n.date_time_edit_s(s, j));
            }
        }
        // The brush is reset from a clone of org_Brush_n, so changes to Brush_n do not carry over,
        // except when edit_ii is 2.
        if (edit_ii != 2)
        {
            data_ni.Brush_n = (Brush)data_ni.org_Brush_n.Clone();
        }
        // Every path is clipped to length0 before painting, and the item's own line and column are
        // added as offsets to the given position.
        if (z_n.length(s) > data_ni.length0)
        {
            s = (z_n.substring_s(s, 0, data_ni.length0));
        }
        paint_list_n.add_v(z_n.set_display_s(data_ni.type2_c, s), line_ii + data_ni.line, column_ii + data_ni.column, data_ni.length0, data_ni.font_s, data_ni.Font_n, data_ni.Brush_n, z_n, z_mt_n);
    }
    void join_after_v()
    {
        string connect_s = " ON  ";
        // Each non-blank entry of the comma list join_key_s replaces the other-side key at the
        // same index in join_key_othor_a; blank entries keep the key already there.
        sx = z_n.split_sx(join_key_s, ',');
        for (i = 0; i < z_n.count(sx); i++)
        {
            if (!z_n.equal_b(z_n.trim_s(sx[i]), ""))
            {
                z_n.remove_v(join_key_othor_a, i);//replaceの仕様が不明の為代わりに使用する。
                z_n.insert_v(join_key_othor_a, i, z_n.trim_s(sx[i]));
            }
        }
        // j and i are fields, not locals. The alias lists are not cleared here, so their last
        // entry belongs to the join being closed.
        this.j = z_n.count(join_alias_my_a) - 1;//最後の「join」。
        string alias;
        alias = (string)z_n.get_n(join_alias_my_a, j);
        // A trailing 2 on join_cmd_s is stripped for the keyword and, below, also leaves out the
        // Z_CANCEL condition. Example: LEFT2 with table T and alias b yields LEFT OUTER JOIN T b,
        // INNER yields INNER JOIN T b, and COMMA yields a comma before the table.
        w_s_n.s = z_n.ends_with_b(join_cmd_s, "2") ? z_n.substring_s(join_cmd_s, 0, z_n.length(join_cmd_s) - 1) : join_cmd_s;
        w_s_n.s =
          (!z_n.equal_b(join_cmd_s, "COMMA") ?//LEFT JOIN hoge2
          w_s_n.s + (z_n.equal_b(w_s_n.s, "INNER") ? "" : " OUTER") + " JOIN " : ",") +//LEFT , hoge2
          join_table_s + " " + alias + z_n.new_line_s();
        if (!z_n.equal_b(join_cmd_s, "COMMA"))
        {
            // Each key pair becomes alias.key=otherAlias.otherKey. The first condition is prefixed
            // with ON, and later ones, including join_on_s, with AND.
            for (i = 0; i < z_n.count(join_key_my_a); i++)
            {
                w_s_n.s = w_s_n.s + connect_s + alias + "." + z_n.get_n(join_key_my_a, i) + "=" + z_n.get_n(join_alias_other_a, j) + "." + z_n.get_n(join_key_othor_a, i) + z_n.new_line_s();
                connect_s = " AND ";
            }
            if (!z_n.equal_b(z_n.trim_s(join_on_s), ""))
            {
                w_s_n.s = w_s_n.s + connect_s + "(" + join_on_s + ")" + z_n.new_line_s();
                connect_s = " AND ";
            }
            if (!z_n.ends_with_b(join_cmd_s, "2"))
            {//削除マークを見る。
                w_s_n.s = w_s_n.s + connect_s + alias + ".Z_CANCEL=' '" + z_n.new_line_s();
            }
        }
        z_n.add_v(join_a, w_s_n.s);// ここでjoinのsqlを追加
        // Clearing these fields and both key lists lets the next join start fresh, while join_a
        // keeps the built clauses in order.
        join_cmd_s = "";
        join_key_s = "";
        join_on_s = "";
        z_n.clear_v(join_key_my_a);
        z_n.clear_v(join_key_othor_a);
    }
}
