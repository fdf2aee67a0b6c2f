/*
 * Shows a borderless popup list of allowed values for the current input field and moves the chosen
 * value into the keyboard buffer. listbox() fills data_a from the field's check2_s (a comma list
 * or SELECT query) or from check_s (a comma list, or a parenthesised range spec kept in check_s
 * for check_b), then sizes, places and shows the owned window. The mouse and key handlers and
 * key_down_b use set_b to copy a row's value to the keyboard and, for Return or Tab, pass that key
 * on to sc_n.main_v; position_b only moves the highlight to match typed text. data_a, offset,
 * now_cnt and sw are shared by all of them, so listbox() must run first.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public class ii_listbox_l : Form
{
    private ii_z_l z_n;
    private ii_z_mt_l z_mt_n;
    private int x, xl, y, yl, length_max, check_cnt;
    private char check_c;
    private Point point;
    private int col = 0;
    /// <summary>
    /// Widest form_length seen in the value column [0] and in the comment column [1]; index 1 stays
    /// 0 when offset is 1.
    /// </summary>
    private int[] length_max_ix = new int[2];
    /// <summary>
    /// Flat list of rows with offset entries per row: the value first, then its comment when offset
    /// is 2; a "\0" entry marks a query that returned no rows.
    /// </summary>
    public ArrayList data_a = new ArrayList();
    /// <summary>
    /// -1 before a list is built, 0 in range-check mode, otherwise 1 or 2 entries per row (a
    /// query's column count).
    /// </summary>
    public int offset = -1;
    /// <summary>
    /// Row of the current highlight, -1 when none; row n starts at data_a index n*offset.
    /// </summary>
    public int now_cnt = -1;
    /// <summary>
    /// 0 when cleared, 1 when a range check is pending in check_s, 2 once the list window has been
    /// built.
    /// </summary>
    public int sw = 0;
    public string comment_s = "";
    /// <summary>
    /// Range spec with a closing '}' appended, parsed by check_b through check_word_b.
    /// </summary>
    public string check_s = "";
    private ii_listbox2_l listbox2_n;

    public ii_listbox_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;
        listbox2_n = new ii_listbox2_l(z_ni, z_mt_ni);
        ShowInTaskbar = false;
        listbox2_n.BorderStyle = BorderStyle.None;
        listbox2_n.Location = new Point(0, 1);
        listbox2_n.ItemHeight = z_n.Y_HIGH - z_mt_n.geta_font_high;
        listbox2_n.Name = "LISTBOX";
        listbox2_n.TabIndex = 0;
        ControlBox = false;
        ShowIcon = false;
        MaximizeBox = false;
        MinimizeBox = false;
        Controls.Add(listbox2_n);
        ResumeLayout();
        // Owned by the main form, so it stays in front of that form and is closed with it.
        z_mt_n.form_n.AddOwnedForm(this);
        listbox2_n.MouseDown += new MouseEventHandler(listbox_mouse_down_v);
        listbox2_n.KeyUp += new KeyEventHandler(listbox_key_up_v);
    }

    /// <summary>
    /// A click submits the clicked row: with Return while now_kind_s is START or JUDGE, with Tab
    /// otherwise; caret failures are ignored.
    /// </summary>
    private void listbox_mouse_down_v(object o_ni, MouseEventArgs e_ni)
    {
        set_b(!z_n.equal_b(z_mt_n.program_n.now_kind_s, "START", "JUDGE") ? Keys.Tab : Keys.Return);
        try
        {
            z_mt_n.program_n.keyboard_n.caret_set_v();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Escape hands focus back to the main form; Return submits the highlighted row, and any other
    /// released key only copies it into the keyboard through set_b(Keys.None).
    /// </summary>
    private void listbox_key_up_v(object o_ni, KeyEventArgs e_ni)
    {
        Keys a = Keys.None;
        a = e_ni.KeyCode;
        if (a == Keys.Escape)
        {
            z_mt_n.form_n.set_focus_v();
            z_mt_n.sw_focus = z_n.FOCUS_ON_TO_ON;
        }
        else
        {
            set_b(a == Keys.Return ? Keys.Return : Keys.None);
        }
    }

    /// <summary>
    /// Handles a key while the list is active. Escape goes to sc_n.main_v and returns true; with no
    /// list (offset below 0) it returns false; in range mode (offset 0) it returns check_b(). Page
    /// Down and Page Up move one row with wrap-around; Return, Tab and Down submit through set_b;
    /// any other key highlights row 0 and copies it without submitting.
    /// </summary>
    public bool key_down_b(Keys Keys_ni)
    {
        if (Keys_ni == Keys.Escape)
        {
            z_mt_n.sc_n.main_v(Keys_ni, false, 1);
            return true;
        }
        if (0 > offset)
        {
            return false;
        }
        if (0 == offset)
        {
            return check_b();
        }
        int entry_i;
        if (Keys_ni == Keys.Next)
        {
            // Page Down steps one row; past the end it wraps to row 0. With offset 2 and 10
            // entries, row 4 gives entry_i=8, row 5 gives entry_i=10 and wraps.
            entry_i = (now_cnt = now_cnt + 1) * offset;
            if (z_n.count(data_a) <= entry_i)
            {
                entry_i = now_cnt = 0;
            }
        }
        else if (Keys_ni == Keys.Prior)
        {
            entry_i = (now_cnt = now_cnt - 1) * offset;
            if (0 > entry_i)
            {
                // Page Up before row 0 wraps to the last row: 10 entries, offset 2 gives entry_i=8,
                // now_cnt=4.
                entry_i = z_n.count(data_a) - offset;
                now_cnt = entry_i / offset;
            }
        }
        else
        {
            if (Keys_ni == Keys.Return || Keys_ni == Keys.Tab || Keys_ni == Keys.Down)
            {
                return set_b(Keys_ni);
            }
            set_index_v(0);
            return set_b(Keys.None);
        }
        if (!z_n.equal_b((string)z_n.get_n(data_a, now_cnt), "\0"))
        {
            set_index_v(now_cnt);
        }
        else
        {
            return true;
        }
        return set_b(Keys.None);
    }

    /// <summary>
    /// Moves the highlight to the row whose value equals the typed text and loads that row's
    /// comment into comment_s; in range mode (sw 1) it validates with check_b instead. Example:
    /// offset 2 and data_a [A, Apple, B, Banana] with B typed matches entry 2, so row 1 is
    /// highlighted and comment_s becomes Banana. With no match, row 0 is deselected, comment_s
    /// stays empty and false is returned.
    /// </summary>
    public bool position_b()
    {
        int entry_i;
        string typed_s = z_mt_n.program_n.keyboard_n.key_s();
        comment_s = "";
        if (sw == 1)
        {
            return check_b();
        }
        entry_i = 0;
        while (z_n.count(data_a) > entry_i)
        {
            if (z_n.equal_b((string)z_n.get_n(data_a, entry_i), typed_s))
            {
                // Only values are compared; entry_i is stepped by offset so comment entries are skipped.
                set_index_v(now_cnt = entry_i / offset);
                if (offset == 2 && z_n.count(data_a) > entry_i + 1)
                {
                    comment_s = (string)z_n.get_n(data_a, entry_i + 1);
                }
                return true;
            }
            entry_i += offset;
        }
        try
        {
            listbox2_n.SetSelected(0, false);
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Copies one row's value into the keyboard buffer and, for Return or Tab, passes that key to
    /// sc_n.main_v. The entry is the highlighted row times offset, so row 3 with offset 2 is
    /// data_a[6]. With no highlight, SelectedIndex is -1, the index goes negative, and the value
    /// equal to the typed text is searched for instead.
    /// </summary>
    public bool set_b(Keys Keys_ni)
    {
        int entry_i = get_index() * offset;
        if (0 > entry_i)
        {
            string typed_s = z_mt_n.program_n.keyboard_n.key_s();
            entry_i = 0;
            while (z_n.count(data_a) > entry_i)
            {
                if (z_n.equal_b(typed_s, (string)z_n.get_n(data_a, entry_i)))
                {
                    break;
                }
                entry_i += offset;
            }
        }
        // Reached when the index lies outside data_a, including when the search for typed text ran
        // past the end without a match.
        if (0 > entry_i || z_n.count(data_a) <= entry_i)
        {
            return false;
        }
        if (offset == 2 && z_n.count(data_a) > entry_i + 1)
        {
            comment_s = (string)z_n.get_n(data_a, entry_i + 1);
        }
        else
        {
            comment_s = "";
        }
        // A value longer than the field's length0 is refused; one shorter than a positive length2
        // is refused unless type1_s is +, - or F.
        if (z_mt_n.program_n.now_n.length0 < z_n.length((string)z_n.get_n(data_a, entry_i)))
        {
            return false;
        }
        if (z_mt_n.program_n.now_n.length2 > 0 &&
            z_n.length((string)z_n.get_n(data_a, entry_i)) < z_mt_n.program_n.now_n.length2 &&
            !z_n.equal_b(z_mt_n.program_n.now_n.type1_s, "+", "-", "F"))
        {
            return false;
        }
        z_mt_n.program_n.keyboard_n.auto_v(1, (string)z_n.get_n(data_a, entry_i));
        if (Keys_ni != Keys.Return)
        {
            z_mt_n.sw_on_keyboard = 1;
        }
        // If the keyboard text does not equal the value after auto_v, nothing is submitted and
        // false is returned.
        if (!z_n.equal_b((string)z_n.get_n(data_a, entry_i), z_mt_n.program_n.keyboard_n.key_s()))
        {
            return false;
        }
        // None and Down only fill in the value and return true; any other key is passed to
        // sc_n.main_v and false is returned.
        switch (Keys_ni)
        {
            case Keys.None:
            case Keys.Down:
                return true;
        }
        z_mt_n.sc_n.main_v(Keys_ni, false, 1);
        return false;
    }

    /// <summary>
    /// Hides the window only if it was built (sw 2), and resets the listbox focus counter so the
    /// next list starts with a fresh focus allowance.
    /// </summary>
    public void clear_v()
    {
        if (sw == 2)
        {
            hide_v();
            z_n.sw_mouse = 2;
        }
        sw = 0;
        listbox2_n.sw_listbox_focus = 0;
    }

    /// <summary>
    /// Builds the list for the current field at the given line and column. Returns 9 on error, 1
    /// when no window is needed (an empty check, or a range spec stored for check_b), and 0 when
    /// the list was built; with Keys.Down the list is built and placed but not shown.
    /// </summary>
    public int listbox(int line, int column, Keys Keys_ni)
    {
        int a, column_i;
        ii_zz_l list_n = new ii_zz_l();
        bool select_b = false;
        clear_v();
        z_n.clear_v(data_a);
        comment_s = "";
        check_s = "";
        now_cnt = offset = -1;
        length_max_ix[0] = length_max_ix[1] = 0;
        // Field name and spec are stored up front so that an error raised later can be reported
        // with them.
        z_n.err2_s = "[" + z_mt_n.program_n.now_n.name_s + "]";
        z_n.err21_s = "CHECK2=" + z_mt_n.program_n.now_n.check2_s;
        try
        {
            // edit_b turns check2_s into list_n.s; a false result and an exception both count as
            // failure.
            if (!z_mt_n.edit_b(list_n, z_mt_n.program_n.now_n.check2_s))
            {
                return 9;
            }
        }
        catch (Exception)
        {
            return 9;
        }
        // A non-empty check2 list, or the START state, uses value/comment pairs (offset 2).
        if (!z_n.equal_b(list_n.s, "") || z_n.equal_b(z_mt_n.program_n.now_kind_s, "START"))
        {
            offset = 2;
            // Text starting with SELECT runs as a query whose rows are added to data_a.
            if (z_n.equal_left_b("SELECT ", list_n.s))
            {
                if (z_mt_n.sql_n.sql_usr(data_a, list_n.s, z_n.inp_out_s) != 0)
                {
                    return 9;
                }
                // An empty result still gets a placeholder row with one "\0" per column, so data_a
                // holds exactly one row.
                if (z_n.db_record_cnt == 0)
                {
                    z_n.add_v(data_a, "\0");
                    if (z_n.db_column_cnt == 2)
                    {
                        z_n.add_v(data_a, "\0");
                    }
                }
                // Only one or two columns are accepted, and that count becomes offset.
                if (1 > z_n.db_column_cnt || 2 < z_n.db_column_cnt)
                {
                    z_n.err_s = "select column count(1 or 2)";
                    return 9;
                }
                offset = z_n.db_column_cnt;
                select_b = true;
            }
        }
        else
        {
            // Without check2, check_s is used: empty means no list (1), a '(' means a range spec,
            // and anything else is a plain value list.
            z_n.err21_s = "CHECK=" + z_mt_n.program_n.now_n.check_s;
            if (!z_mt_n.edit_b(list_n, z_mt_n.program_n.now_n.check_s))
            {
                return 9;
            }
            if (z_n.equal_b(list_n.s, ""))
            {
                return 1;
            }
            if (z_n.index(list_n.s, '(') != -1)
            {
                // The appended '}' ends the last item for check_word_b; no window is built, and
                // offset 0 and sw 1 route key_down_b and position_b to check_b.
                check_s = list_n.s + "}";
                sw = 1;
                offset = 0;
                return 1;
            }
            offset = 1;
        }
        if (!select_b)
        {
            // Non-query text is split on commas and trimmed; with offset 2 the entries alternate
            // value and comment, so "A,Apple,B,Banana" gives two rows.
            string[] entries_sx = z_n.split_sx(list_n.s, ',');
            for (a = 0; z_n.count(entries_sx) > a; a++)
            {
                z_n.add_v(data_a, z_n.trim_s(entries_sx[a]));
            }
        }
        column_i = 0;
        // column_i cycles through 0..offset-1 so that each entry's width lands in its own column's
        // maximum.
        for (a = 0; z_n.count(data_a) > a; a++)
        {
            string value_s = (string)z_n.get_n(data_a, a);
            length_max = z_n.form_length(value_s);
            // column_i == 0 marks a value column; the row holding the field's current data becomes the
            // initial selection.
            if (column_i == 0 && value_s == z_mt_n.program_n.now_n.data_s)
            {
                now_cnt = a / offset;
            }
            if (length_max_ix[column_i] < length_max)
            {
                length_max_ix[column_i] = length_max;
            }
            column_i++;
            if (column_i >= offset)
            {
                column_i = 0;
            }
        }
        // Width in characters: both columns plus one for the '=' separator, at least 12 and then
        // at most X_MAX; xl adds one more character and converts to pixels. Example: widths 5 and
        // 10 give 16, so xl is 17*X_WIDTH.
        length_max = length_max_ix[0] + length_max_ix[1] + 1;
        if (length_max < 12)
        {
            length_max = 12;
        }
        if (z_n.X_MAX < length_max)
        {
            length_max = z_n.X_MAX;
        }
        xl = z_n.X_WIDTH * (length_max + 1);
        // Row count, with a lone placeholder row counted as 0. More than 21 rows shows 22 rows and
        // widens the window by two characters; fewer than 3 still shows 3. Example: 30 rows give
        // col 22, and 1 row gives col 3.
        a = z_n.count(data_a) / offset;
        if (a > 0 && z_n.equal_b((string)z_n.get_n(data_a, 0), "\0"))
        {
            a = 0;
        }
        if (21 < a)
        {
            col = 22;
            xl += z_n.X_WIDTH * 2;
        }
        else if (a < 3)
        {
            col = 3;
        }
        else
        {
            col = a;
        }
        // The window sits one text row below the reference point and is col rows tall plus one
        // pixel.
        y = z_n.Y_HIGH;
        yl = z_n.Y_HIGH * col + 1;
        // Right-aligned at the X_MAX edge when the room left of the list exceeds the field's
        // scrolled column, or when the line lies below col+3; otherwise it is placed at the left
        // edge. Example: X_MAX 80, width 20, column 10 and scroll 0 give 60 > 10, so it is
        // right-aligned.
        if (z_n.X_MAX - length_max > column - z_mt_n.program_n.scroll_y_offset || col + 3 < line)
        {
            x = z_n.X_WIDTH * z_n.X_MAX - xl;
        }
        else
        {
            x = 0;
        }
        // Each non-placeholder row shows its value padded to the widest value, followed by
        // "=comment" when the comment is not empty.
        listbox2_n.Items.Clear();
        a = 0;
        while (z_n.count(data_a) > a)
        {
            string value_s = (string)z_n.get_n(data_a, a);
            if (!z_n.equal_b(value_s, "\0"))
            {
                string note_s = "";
                if (offset != 1 && z_n.count(data_a) > a + 1)
                {
                    string comment2_s = (string)z_n.get_n(data_a, a + 1);
                    note_s = (z_n.equal_b(comment2_s, "") ? "" : "=") + comment2_s;
                }
                listbox2_n.Items.Add(value_s + z_n.pad_end_s("", length_max_ix[0] - z_n.form_length(value_s)) + note_s);
            }
            a += offset;
        }
        listbox2_n.Font = z_n.Font_n;
        Text = z_mt_n.program_n.now_n.title_s;
        window_size_v(xl, yl);
        point = z_mt_n.window_point_n();
        // sw_on_listbox_b is true only while the window is being shown and placed.
        z_mt_n.sw_on_listbox_b = true;
        SetDesktopLocation(point.X + x, point.Y + y);
        sw = 2;
        // Unless the key is Keys.Down, the window is shown, the field's current row is
        // highlighted, and size and location are applied again after Show.
        if (Keys_ni != Keys.Down)
        {
            show_v();
            if (0 <= now_cnt)
            {
                set_index_v(now_cnt);
            }
            window_size_v(xl, yl);
            point = z_mt_n.window_point_n();
            SetDesktopLocation(point.X + x, point.Y + y);
        }
        z_mt_n.sw_on_listbox_b = false;
        return 0;
    }

    private void show_v()
    {
        base.Show();
    }

    private void hide_v()
    {
        Hide();
    }

    /// <summary>
    /// SelectedIndex is -1 with no highlight, which set_b relies on; an exception gives row 0.
    /// </summary>
    private int get_index()
    {
        try
        {
            return listbox2_n.SelectedIndex;
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// An index outside the items throws and is ignored, leaving the highlight as it was.
    /// </summary>
    private void set_index_v(int ii)
    {
        try
        {
            listbox2_n.SetSelected(ii, true);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Re-places the popup at its stored x, y offset from z_mt_n.window_point_n(); does nothing
    /// when no list exists (sw 0).
    /// </summary>
    public void move_v()
    {
        if (sw == 0)
        {
            return;
        }
        point = z_mt_n.window_point_n();
        SetDesktopLocation(point.X + x, point.Y + y);
    }

    /// <summary>
    /// Reads the next token of check_s starting at check_cnt: it finds the first of the delimiter
    /// characters in s_si, stores it in check_c, puts the text before it in s_ni.s and moves
    /// check_cnt past it. Example: check_s "(1,9)}" from 0 with "(,}" gives '(' and an empty word,
    /// then with ",)" gives "1" and ','. Returns false when no delimiter remains.
    /// </summary>
    private bool check_word_b(ii_zz_l s_ni, string s_si)
    {
        int start_i = check_cnt;
        check_cnt = z_n.index_any(check_s, z_n.to_char_array(s_si), start_i);
        if (check_cnt == -1)
        {
            return false;
        }
        check_c = z_n.get_c(check_s, check_cnt);
        s_ni.s = z_n.substring_s(check_s, start_i, check_cnt - start_i);
        check_cnt++;
        return true;
    }

    /// <summary>
    /// Checks the typed text against check_s, a comma-separated list ended by '}' whose items are
    /// single values or ranges "(low,high)", where either bound may be empty. Any z_n.compare
    /// result of 9 rejects at once. Text before '(' is an error recorded in err_s, and running out
    /// of delimiters rejects.
    /// </summary>
    private bool check_b()
    {
        ii_zz_l word_n = new ii_zz_l();
        ii_zz_l compare_n = new ii_zz_l();
        int compare_i;
        int range_i = 2;
        check_c = ' ';
        check_cnt = 0;
        if (z_n.equal_b(check_s, ""))
        {
            return true;
        }
        while (true)
        {
            while (true)
            {
                if (!check_word_b(word_n, "(,}"))
                {
                    return false;
                }
                // Plain value: a compare result of 0 accepts; 9, or no ',' after the value,
                // rejects; otherwise the next item is tried.
                if (check_c != '(')
                {
                    compare_i = z_n.compare(compare_n, z_mt_n.program_n.keyboard_n.key_s(), z_n.get_c(z_mt_n.program_n.now_n.type1_s, 0), 0, 1, 0, word_n.s);
                    if (compare_i == 0)
                    {
                        return true;
                    }
                    if (compare_i == 9 || check_c != ',')
                    {
                        return false;
                    }
                    range_i = 0;
                    break;
                }
                if (!z_n.equal_b(word_n.s, ""))
                {
                    z_n.err_s = "not space (" + word_n.s + ")";
                    return false;
                }
                if (!check_word_b(word_n, ",)"))
                {
                    return false;
                }
                // Lower bound: a result of 0 skips the rest of this range up to ')' and the next
                // item is tried; 9 rejects.
                if (!z_n.equal_b(word_n.s, ""))
                {
                    compare_i = z_n.compare(compare_n, z_mt_n.program_n.keyboard_n.key_s(), z_n.get_c(z_mt_n.program_n.now_n.type1_s, 0), 0, 0, 1, word_n.s);
                    if (compare_i == 0)
                    {
                        if (!check_word_b(word_n, ")"))
                        {
                            return false;
                        }
                        break;
                    }
                    if (compare_i == 9)
                    {
                        return false;
                    }
                }
                // A range closed by ')' right after its lower bound accepts here.
                if (check_c != ',')
                {
                    return true;
                }
                if (!check_word_b(word_n, ")"))
                {
                    return false;
                }
                // Upper bound: a result of 0 moves on to the next item, 9 rejects, and anything
                // else accepts.
                if (!z_n.equal_b(word_n.s, ""))
                {
                    compare_i = z_n.compare(compare_n, z_mt_n.program_n.keyboard_n.key_s(), z_n.get_c(z_mt_n.program_n.now_n.type1_s, 0), 1, 0, 0, word_n.s);
                    if (compare_i == 0)
                    {
                        break;
                    }
                    if (compare_i == 9)
                    {
                        return false;
                    }
                }
                return true;
            }
            // While range_i is still 2, the text after the range's ')' must be empty up to the
            // next ',' or '}'.
            if (range_i == 2)
            {
                if (!check_word_b(word_n, ",}"))
                {
                    return false;
                }
                if (!z_n.equal_b(word_n.s, ""))
                {
                    z_n.err_s = "not space(" + word_n.s + ")";
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Gives the form and the inner list the same client size; the parameters hide the x and y
    /// fields.
    /// </summary>
    public void window_size_v(int x, int y)
    {
        ClientSize = new Size(x, y);
        listbox2_n.ClientSize = new Size(x, y);
    }
}
