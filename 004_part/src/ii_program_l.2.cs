/*
 * Registers TABLE statements, normalizes SET statement text, finds named DATA/SET/WORK/TABLE
 * entries by linear scan, resolves exit targets, reports scroll offsets and builds date
 * expressions. The lookups pass results through shared fields instead of return values.
 * find_name_b leaves the match index in find_name_i and the entry in find_name_data_n.
 * set_data_data_b fills the set_data_data_* fields. Callers read these fields after a true result,
 * and the two-argument find_name_b reads find_name_i as its starting index, so it must be set
 * first.
 */
using System.Collections;
using System.Windows.Forms;

/// <summary>
/// プログラム制御
/// </summary>
public partial class ii_program_l
{
    /// <summary>
    /// TABLE文のセット
    /// </summary>
    /// <returns>成功/失敗</returns>
    private bool set_table_b()
    //-----------------------------------------------------
    {
        // An alias beginning with "S" is rejected, and the reason is left in z_n.err_s.
        if (z_n.starts_with_b(table_alias_s, "S"))
        {
            z_n.err_s = "bad (alias name S..) (" + table_alias_s + ")";
            return false;
        }
        if (z_n.equal_b(table_alias_s, ""))
        {
            // An empty alias defaults to "X1".
            table_alias_s = "X1";
        }
        // These five lists are appended together, so one index describes the same table in each.
        // For the base table the other-alias slot stays blank. Table "T" with alias "X1" adds the
        // clause "FROM T X1".
        z_n.add_v(join_alias_my_a, table_alias_s);
        z_n.add_v(join_alias_other_a, "");
        z_n.add_v(join_a, "FROM " + table_s + " " + table_alias_s);
        z_n.add_v(keep_alias_a, table_alias_s);
        z_n.add_v(keep_table_a, table_s);
        // A nonzero result from set_table counts as failure, and nothing after it runs.
        if (z_mt_n.sql_n.set_table(table_a, "&" + table_alias_s, z_mt_n.edit_s(table_s), z_n.inp_out_s, 0) != 0)
        {
            return false;
        }
        // When the first value reported back is "0", Z_CANCEL_WHERE is set to "-" in sw_a.
        if (z_n.equal_b(z_mt_n.sql_n.z_value_sx[0], "0"))
        {
            z_mt_n.set_name_data_b(z_n.sw_a, "Z_CANCEL_WHERE", "-");
        }
        return true;
    }

    /// <summary>
    /// SET文実行
    /// </summary>
    /// <param name="s_ni">SET文の１命令</param>
    /// <returns>成功/失敗</returns>
    private bool data_set_b(ii_zz_l s_ni)
    //-----------------------------------------------------
    {
        // Mode 0 edits the text without any trimming.
        return data_set_b(s_ni, 0);
    }

    /// <summary>
    /// SET文実行
    /// </summary>
    /// <param name="s_ni">SET文の１命令</param>
    /// <param name="sw_ii">0＝編集のみ/１＝編集＋余白カット/２＝編集＋前後の半角・全角の削除＋余白カット</param>
    /// <returns>成功/失敗</returns>
    private bool data_set_b(ii_zz_l s_ni, int sw_ii)
    //-----------------------------------------------------
    {
        ii_zz_l work = new ii_zz_l();
        // edit_b runs twice. The first pass's result is not checked, the trimming modes apply
        // between the passes, and only the second pass decides failure.
        z_n.prog_word_b(s_ni, "\t");
        z_mt_n.edit_b(s_ni, s_ni.s);
        if (sw_ii != 0)
        {
            if (sw_ii == 2)
            {
                s_ni.s = z_n.trim_s(s_ni.s);
            }
            z_mt_n.space_cut_v(s_ni);
        }
        // Text that ends up empty counts as success and skips the remaining steps.
        if (z_n.equal_b(s_ni.s, ""))
        {
            return true;
        }
        if (!z_mt_n.edit_b(s_ni, s_ni.s))
        {
            return false;
        }
        if (z_n.equal_b(s_ni.s, ""))
        {
            return true;
        }
        // Because of short-circuit evaluation, get_data_b runs only for text starting with '$'. It
        // writes the resolved value back into s_ni.
        if ((z_n.get_c(s_ni.s, 0) == '$') && (!get_data_b(s_ni, work, s_ni.s)))
        {
            return false;
        }
        // The final text is uppercased whether or not it was resolved.
        s_ni.s = z_n.upper_s(s_ni.s);
        return true;
    }
    /// <summary>
    /// BASIC命令の実行終了
    /// </summary>
    /// <param name="s_si">対応</param>
    /// <param name="cmd_si">ブロック命令</param>
    /// <returns>成功/失敗</returns>
    public bool exit_b(string s_si, string cmd_si)
    //-----------------------------------------------------
    {
        // Exits are allowed only while the current kind is SET, DATA or START. The search in now_a
        // starts at now_cnt. A match at a later index always succeeds, while a match at now_cnt
        // itself succeeds only for EXIT. exit_cnt receives the matched index.
        if (z_n.equal_b(now_kind_s, "SET", "DATA", "START"))
        {
            find_name_i = now_cnt;
            if (find_name_b(s_si, now_a))
            {
                if (find_name_i != now_cnt || z_n.equal_b(cmd_si, "EXIT"))
                {
                    exit_cnt = find_name_i;
                    return true;
                }
            }
        }
        z_n.err_s = "not found (data name) " + cmd_si + "[" + s_si + "]";
        return false;
    }

    /// <summary>
    /// BASIC命令の探索処理
    /// </summary>
    /// <param name="s_si">SET文＋DATA文＋WORK文＋TABLE文のどれか</param>
    /// <returns>成功/失敗</returns>
    public bool find_name_b(string s_si)
    //-----------------------------------------------------
    {
        // The DATA search starts at index 1, so entry 0 of data_a is never matched.
        // find_name_kind_s names the list that matched. On total failure it is left as "TABLE" and
        // find_name_i is -1.
        find_name_i = 1;
        find_name_kind_s = "DATA";
        if (find_name_b(s_si, data_a))
        {
            return true;
        }
        find_name_i = 0;
        find_name_kind_s = "SET";
        if (find_name_b(s_si, set_a))
        {
            return true;
        }
        find_name_i = 0;
        find_name_kind_s = "WORK";
        if (find_name_b(s_si, work_a))
        {
            return true;
        }
        find_name_i = 0;
        find_name_kind_s = "TABLE";
        if (find_name_b(s_si, table_a))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// BASIC命令の探索処理
    /// </summary>
    /// <param name="s_si">SET文のBASIC命令か、SET文+DATA文+WORK文+TABLE文のBASIC命令</param>
    /// <param name="a_ai">SET文のBASIC命令か、SET文+DATA文+WORK文+TABLE文のBASIC命令</param>
    /// <returns>成功/失敗</returns>
    public bool find_name_b(string s_si, ArrayList a_ai)
    //-----------------------------------------------------
    {
        // Only the key is uppercased, so stored names match only if they are already uppercase.
        s_si = z_n.upper_s(s_si);
        while (z_n.count(a_ai) > find_name_i)
        {
            if (z_n.equal_b(((ii_data_l)z_n.get_n(a_ai, find_name_i)).name_s, s_si))
            {
                find_name_data_n = (ii_data_l)z_n.get_n(a_ai, find_name_i);
                return true;
            }
            find_name_i++;
        }
        // On a miss, the index becomes -1 and the entry becomes null, so stale results are not
        // read.
        find_name_i = -1;
        find_name_data_n = null;
        return false;
    }
    /// <summary>
    /// 横スクロールの値のセット
    /// </summary>
    /// <param name="line_ii">改行の値</param>
    /// <returns>スクロールの値</returns>
    public int offset_x_i(int line_ii)
    //-----------------------------------------------------
    {
        // The horizontal offset applies only when horizontal scrolling is on and the line is below
        // click_set_bottom. Otherwise the offset is 0.
        if (sw_x_scroll == 1 && line_ii > click_set_bottom)
        {
            return scroll_x_offset;
        }
        return 0;
    }

    /// <summary>
    /// 縦スクロールの値のセット
    /// </summary>
    /// <param name="line_ii">呼出行</param>
    /// <param name="column_ii">記録列</param>
    /// <returns>スクロールの値</returns>
    public int offset_y_i(int line_ii, int column_ii)
    //-----------------------------------------------------
    {
        // The vertical offset applies from scroll_y_line_top onward, inclusive.
        if (sw_y_scroll == 1 && line_ii >= scroll_y_line_top)
        {
            return scroll_y_offset;
        }
        return 0;
    }

    /// <summary>
    /// 指定したSET文の取得
    /// </summary>
    /// <param name="name_si">対象のキー</param>
    /// <param name="a_ai">SET文＋DATA文＋WORK文＋TABLE文のどれか</param>
    /// <returns>値</returns>
    public bool set_data_data_b(string name_si, ArrayList a_ai)
    //-----------------------------------------------------
    {
        // The first match wins. Unlike find_name_b, this scan starts at 0 and does not uppercase
        // the name.
        for (int a = 0; z_n.count(a_ai) > a; a++)
        {
            if (z_n.equal_b(((ii_data_l)z_n.get_n(a_ai, a)).name_s, name_si))
            {
                set_data_data_n = (ii_data_l)z_n.get_n(a_ai, a);
                set_data_data_s = set_data_data_n.data_s;
                // The type is the first character of type1_s, or a space when type1_s is empty.
                set_data_type_c = 1 <= z_n.length(set_data_data_n.type1_s) ? z_n.get_c(set_data_data_n.type1_s, 0) : ' ';
                return true;
            }
        }
        set_data_data_n = null;
        set_data_data_s = "";
        set_data_type_c = ' ';
        return false;
    }
    /// <summary>
    /// 時間系を日付形式に変換
    /// </summary>
    /// <param name="si">日付の値</param>
    /// <param name="sw_date">時間の場合は１</param>
    /// <returns>日付</returns>
    public string func_date_s(string si, int sw_date)
    //-----------------------------------------------------
    {
        // Mode 1 returns the value unchanged.
        if (sw_date == 1)
        {
            return si;
        }
        // Empty date2_s or date3_s segments are skipped with their copy of si. For example, with
        // date1_s "P", date2_s and date3_s empty and date4_s "Q", the value "x" becomes "PxQ".
        return z_mt_n.db_n.date1_s + si + (!z_n.equal_b(z_mt_n.db_n.date2_s, "") ? z_mt_n.db_n.date2_s + si : "") +
            (!z_n.equal_b(z_mt_n.db_n.date3_s, "") ? z_mt_n.db_n.date3_s + si : "") + z_mt_n.db_n.date4_s;
    }

    /// <summary>
    /// 命令内での取得処理
    /// </summary>
    /// <param name="s_si">SET文の名称</param>
    /// <returns>値</returns>
    public string get_data_s(string s_si)
    //-----------------------------------------------------
    {
        ii_zz_l work = new ii_zz_l();
        ii_zz_l work2 = new ii_zz_l();
        // A failed lookup yields an empty string.
        return get_data_b(work, work2, s_si, 0) ? work.s : "";
    }

    /// <summary>
    /// 命令内での取得処理
    /// </summary>
    /// <param name="s_ni">値をセットさせる用</param>
    /// <param name="s_si">SET文の名称</param>
    /// <returns>成功/失敗</returns>
    public bool get_data_b(ii_zz_l s_ni, ii_zz_l type_c_ni, string s_si)
    //-----------------------------------------------------
    {
        return get_data_b(s_ni, type_c_ni, s_si, 0);
    }

    /// <summary>
    /// 命令内での取得処理
    /// </summary>
    /// <param name="s_ni">値をセットさせる用</param>
    /// <param name="s_si">SET文の名称</param>
    /// <param name="sw_ii">0か1</param>
    /// <returns>成功/失敗</returns>
    public bool get_data_b(ii_zz_l s_ni, ii_zz_l type_c_ni, string s_si, int sw_ii)
    //-----------------------------------------------------
    {
        // The first attempt uses an empty prefix.
        if (get_data_b(s_ni, type_c_ni, "", s_si, sw_ii))
        {
            return true;
        }
        // The fallback retries with prefix "$" only when program_c is not 'T', the name does not
        // start with one of the listed marker characters or a space, and the program list holds
        // more than one entry.
        return z_mt_n.program_c != 'T' && !z_n.equal_b(z_n.get_c(s_si, 0), '$', '%', '_', '#', '!', '@', '^', ' ') &&
            z_n.count(z_mt_n.program_list_n.a) > 1 && get_data_b(s_ni, type_c_ni, "$", s_si, sw_ii);
    }
}
