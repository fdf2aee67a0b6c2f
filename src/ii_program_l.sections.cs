/*
 * Runs sections of the current program and supports them: a COLOR section, a section of any given
 * kind, and arithmetic over named data values. Each section runner saves the shared "now" state
 * before it starts and restores it afterward, so the caller's context survives. Other methods
 * shift click coordinates by the scroll offsets and read or write a value for this computer and a
 * name in a _KEEP_TABLE through SQL. The rest compute line and column positions from 1-based
 * counts and check the fix data's version numbers before a run continues.
 */
using System;
using System.IO.Compression;

public partial class ii_program_l
{
    public int section_color()
    {
        // Does nothing and returns 0 unless the current kind is DATA, SQL or START.
        if (!z_n.equal_b(now_kind_s, "DATA", "SQL", "START")) return 0;
        else
        {
            // real_test_s is not set here but is saved and restored all the same, so any change
            // the COLOR section makes to it does not reach the caller.
            String save_now_kind_s = now_kind_s;
            String save_real_test_s = z_n.real_test_s;
            String save_sw_trace_s = z_n.sw_trace_s;

            now_kind_s = "COLOR";
            // The trace switch stays "0" only while the COLOR section runs, then goes back to the
            // saved value.
            z_n.sw_trace_s = "0";
            int return_i = section_n.section("COLOR", (ii_data_l)z_n.get_n(etc_a, COLOR), 0);

            now_kind_s = save_now_kind_s;
            z_n.real_test_s = save_real_test_s;
            z_n.sw_trace_s = save_sw_trace_s;
            return return_i;
        }
    }
    /// <summary>
    /// Turns a point into scrolled coordinates in place. It returns false when the point falls
    /// outside the scrolled area. Example: with Y scrolling on, a top line of 40 and an offset of
    /// 100, y=30 stays as it is and returns true, while y=120 becomes 20 and returns false.
    /// </summary>
    public bool scroll_set_b(ii_zz_l x_ni, ii_zz_l y_ni)
    {
        if (1 == sw_y_scroll)
        {
            if (y_ni.i < scroll_y_line_top) return(true);

            y_ni.i -= scroll_y_offset;
            if (y_ni.i < scroll_y_line_top) return(false);
        }

        // The X adjustment is skipped when there is no horizontal scrolling or the point is at or
        // above click_set_bottom.
        if (0 == sw_x_scroll || y_ni.i <= click_set_bottom) return(true);

        x_ni.i -= scroll_x_offset;
        if (x_ni.i > form_x_max) return(false);

        return(true);
    }
    /// <summary>
    /// Returns the SQL call's status. set_keep_b reads the fetched SYSTEM_KEEP and Z_CANCEL from
    /// sql_n.sql_a afterward.
    /// </summary>
    public int get_keep(string name_si)
    {
        return(z_mt_n.sql_n.sql_dbo_zzzz_real_test("SELECT SYSTEM_KEEP,Z_CANCEL FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_KEEP_TABLE WHERE SYSTEM_COMPUTER=" + z_mt_n.sql_char_s(z_n.computer_s) + " AND SYSTEM_NAME=" + z_mt_n.sql_nchar_s(name_si)));
    }
    public bool set_keep_b(string name_si, string data_si)
    {
        // Names over 30 and values over 80, measured by form_length, are refused before any SQL
        // runs.
        if (z_n.form_length(name_si) > 30)
        {
            z_n.err_s = "over (from length(NAME)>30) (!" + name_si + ")";
            return false;
        }
        if (z_n.form_length(data_si) > 80)
        {
            z_n.err_s = "over (from length(VALUE)>80) (!" + name_si + ")";
            return false;
        }

        // This lookup fills sql_a, which decides below between INSERT and UPDATE.
        get_keep(name_si);

        // Unless exactly two columns came back, the row is treated as absent and inserted.
        if (2 != z_n.count(z_mt_n.sql_n.sql_a))
        {
            if (0 != z_mt_n.sql_n.sql_dbo_zzzz_real_test("INSERT INTO " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_KEEP_TABLE(" + z_mt_n.z_insert_name_s() + ",SYSTEM_COMPUTER,SYSTEM_NAME,SYSTEM_KEEP)VALUES(" + z_mt_n.z_insert_value_s() + "," + z_mt_n.sql_char_s(z_n.computer_s) + "," + z_mt_n.sql_nchar_s(name_si) + "," + z_mt_n.sql_nchar_s(data_si) + ")")) return(false);
        }
        else
        {
            // An empty second column (Z_CANCEL) selects "CHANGE" for z_update_s, and anything else
            // selects "ADD".
            if (0 != z_mt_n.sql_n.sql_dbo_zzzz_real_test("UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_KEEP_TABLE SET " + z_mt_n.z_update_s((z_n.equal_b((String)z_n.get_n(z_mt_n.sql_n.sql_a,1), "") ? "CHANGE" : "ADD"), "", "") + ",SYSTEM_KEEP=" + z_mt_n.sql_nchar_s(data_si) + " WHERE SYSTEM_COMPUTER=" + z_mt_n.sql_char_s(z_n.computer_s) + " AND SYSTEM_NAME=" + z_mt_n.sql_nchar_s(name_si))) return(false);
        }

        return(true);
    }
    /// <summary>
    /// Accepts either one data name or "NAME op NAME" with exactly one of + - * / %. The integer
    /// result must be zero or more and is stored in i_ni.i. On failure it returns false with err_s
    /// set.
    /// </summary>
    public bool compute_b(ii_zz_l i_ni, String s_si)
    {
        char[] compute_char_ca = {'+', '-', '*', '/', '%'};
        int find_minus_i = 0;
        int left_data_i = 0;
        int right_data_i = 0;
        String[] dataname_sa = {"", ""};
        ii_zz_l s_n = new ii_zz_l();
        ii_zz_l x_n = new ii_zz_l();

        if (-1 != (find_minus_i = z_n.index_any(s_si, compute_char_ca)))
        {
            // Any second operator after the first rejects the expression, so "A+B-C" fails.
            if (-1 != z_n.index_any(z_n.substring_s(s_si, find_minus_i + 1), compute_char_ca))
            {
                z_n.err_s = "only one (+-*/%)";
                return(false);
            }

            dataname_sa = z_n.split_sx(s_si, z_n.get_c(s_si, find_minus_i));

            if (!get_data_b(s_n, x_n, dataname_sa[0]))
            {
                z_n.err_s = "not found (data name) (" + dataname_sa[0] + ") ";
                return(false);
            }
            left_data_i = z_n.to_int(z_n.trim_s(s_n.s), '-', 0, 0);
            // return_b reports whether to_int managed to convert the text.
            if (!z_n.return_b)
            {
                z_n.err_s = "not numeric (" + z_n.trim_s(s_n.s) + ")";
                return(false);
            }

            if (!get_data_b(s_n, x_n, dataname_sa[1]))
            {
                z_n.err_s = "not found (data name) (" + dataname_sa[1] + ") ";
                return(false);
            }
            right_data_i = z_n.to_int(z_n.trim_s(s_n.s), '-', 0, 0);
            if (!z_n.return_b)
            {
                z_n.err_s = "not numeric (" + z_n.trim_s(s_n.s) + ")";
                return(false);
            }

            // The zero test comes after + - and *, so it applies only to / and %. Example with A=7
            // and B=2: "A/B" gives 3 and "A%B" gives 1. With B=0, "A/B" fails as zero divide.
            if ('+' == z_n.get_c(s_si, find_minus_i)) left_data_i = left_data_i + right_data_i;
            else if ('-' == z_n.get_c(s_si, find_minus_i)) left_data_i = left_data_i - right_data_i;
            else if ('*' == z_n.get_c(s_si, find_minus_i)) left_data_i = left_data_i * right_data_i;
            else if (0 == right_data_i)
            {
                z_n.err_s = "zero divide (" + s_si + ")";
                return(false);
            }
            else if ('/' == z_n.get_c(s_si, find_minus_i)) left_data_i = left_data_i / right_data_i;
            else left_data_i = left_data_i % right_data_i;
        }
        else
        {
            if (!get_data_b(s_n, x_n, s_si))
            {
                z_n.err_s = "not found (data name) (" + s_si + ") ";
                return(false);
            }
            left_data_i = z_n.to_int(z_n.trim_s(s_n.s), '-', 0, 0);
            if (!z_n.return_b)
            {
                z_n.err_s = "not numeric (" + z_n.trim_s(s_n.s) + ")";
                return(false);
            }
        }

        // A negative result is refused, even from a single name. Example: A=2, B=9 makes "A-B"
        // equal -2, which fails.
        if (0 > left_data_i)
        {
            z_n.err_s = "not plus (" + s_si + "=" + left_data_i + ")";
            return(false);
        }

        i_ni.i = left_data_i;

        return(true);
    }
    /// <summary>
    /// Points now_a at etc_a and sets the kind and count for one section run, then restores all
    /// three. The return value is section_n's.
    /// </summary>
    public int section(String kind_si, int cnt_ii)
    {
        int return_i = 0;

        var save_now_kind_s = now_kind_s;
        var save_now_a = now_a;
        var save_now_cnt = now_cnt;
        now_kind_s = kind_si;
        now_a = etc_a;
        now_cnt = cnt_ii;

        // The trace line "*=(program count,kind)=*" is written only when the kind changes from the
        // last one traced.
        if (!z_n.equal_b(section_nld_kind_s, now_kind_s))
        {
            z_mt_n.trace_v(0, "*=(" + z_n.to_string_s(z_n.count(z_mt_n.program_list_n.a)) + "," + now_kind_s + ")=*");
            section_nld_kind_s = now_kind_s;
        }

        z_n.set_s = (z_n.equal_b(now_kind_s, "SET") ? "S" : "");
        // modori_prog is passed in once and then cleared. It is set again only when sw_program
        // ends as -2, and then holds the program position and kind for the next call.
        return_i = section_n.section(modori_prog);

        modori_prog = 0;
        if (-2 == z_n.sw_program)
        {
            modori_prog = z_n.prog_n.i;
            modori_now_kind_s = kind_si;
        }

        now_kind_s = save_now_kind_s;
        now_a = save_now_a;
        now_cnt = save_now_cnt;

        return(return_i);
    }
    public void set_line_column_v()
    {
        line = line_start + line_offset * (line_cnt - 1);
        column = column_offset * (column_cnt - 1);
    }
    public bool read_etc_b()
    {
        int version_i = 0;

        find_name_i = 0;

        // The switch and fix data must be initialized first, since the version lookups below
        // search z_n.fix_a.
        if (!z_mt_n.init_sw_b()) return(false);

        if (!z_mt_n.init_fix_b()) return(false);

        if (!find_name_b("ZZZZZZ_VERSION1", z_n.fix_a))
        {
            z_n.err_s = "not found (data name) (@ZZZZZZ_VERSION1)";
            return(false);
        }

        // find_name_b leaves the matched value in find_name_data_n.
        version_i = z_n.to_int(find_name_data_n.data_s, '+', 0, 0);
        if (!z_n.return_b)
        {
            z_n.err_s = "not numeric (@ZZZZZZ_VERSION1)";
            return(false);
        }

        // VERSION1 must match exactly.
        if (version_i != ii_version_l.VERSION1)
        {
            z_n.err_s = "not equal (@ZZZZZZ_VERSION1(" + version_i + ") != " + ii_version_l.VERSION1 + ")";
            return(false);
        }

        // The four listed jobs skip the VERSION2 check.
        if (!z_n.equal_b(z_n.job_s, "ZZZZ010511", "ZZZZ010531", "ZZZZ010121", "ZZZZ010137") )
        {
            if (!find_name_b("ZZZZZZ_VERSION2", z_n.fix_a))
            {
                z_n.err_s = "not found (data name) (@ZZZZZZ_VERSION2)";
                return(false);
            }

            version_i = z_n.to_int(find_name_data_n.data_s, '+', 0, 0);
            if (!z_n.return_b)
            {
                z_n.err_s = "not numeric (@ZZZZZZ_VERSION2)";
                return(false);
            }

            // VERSION2 may equal or be below the built-in value, but not above it.
            if (version_i > ii_version_l.VERSION2)
            {
                z_n.err_s = "over (version) (@ZZZZZZ_VERSION2(" + version_i + ") > " + ii_version_l.VERSION2 + ") old version ok (ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531)";
                return(false);
            }
        }

        return(true);
    }
}
