/*
 * Wraps a WinForms scroll bar, horizontal for 'X' and vertical otherwise, anchored to the right or
 * bottom edge. show_v and hide_v add it to and remove it from z_mt_n.sc_n's controls. Scroll
 * events go to the current program_n.
 */
using System;
using System.Windows.Forms;

public class ii_scroll_l
{
    private ii_z_mt_l z_mt_n = null;
    private ii_z_l z_n = null;
    private char xy_c;
    public System.Windows.Forms.ScrollBar scroll_n;
    public ii_scroll_l(char xy_ci, ii_z_mt_l z_mt_ni, ii_z_l z_ni)
    {
        xy_c = xy_ci;
        z_mt_n = z_mt_ni;
        z_n = z_ni;

        if ('X' == xy_c)
        {
            scroll_n = new System.Windows.Forms.HScrollBar();
            scroll_n.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
        }
        else
        {
            scroll_n = new System.Windows.Forms.VScrollBar();
            scroll_n.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
        }
        scroll_n.Scroll += new System.Windows.Forms.ScrollEventHandler(scroll_v);
    }

    public void show_v()
    {
        z_mt_n.sc_n.Controls.Add(scroll_n);
    }

    /// <summary>
    /// After removal, Maximum and LargeChange are reset to 0. Any exception is swallowed.
    /// </summary>
    public void hide_v()
    {
        try
        {
            z_mt_n.sc_n.Controls.Remove(scroll_n);
            scroll_n.LargeChange = 0;
            scroll_n.Maximum = 0;
        }
        catch (System.Exception) {}
    }

    public void set_value_v(int ii)
    {
        scroll_n.Value = ii;
    }

    public void set_max_large_v(int max_ii, int large_ii)
    {
        scroll_n.Maximum = max_ii;
        scroll_n.LargeChange = large_ii;
    }

    public int get_value()
    {
        return scroll_n.Value;
    }

    public int get_large()
    {
        return scroll_n.LargeChange;
    }

    public int get_max()
    {
        return scroll_n.Maximum;
    }

    /// <summary>
    /// The vertical value is passed as value+1 with a second argument of 2. After a vertical
    /// scroll, sc_n.fin_v runs when sw_err equals SW_ABORT.
    /// </summary>
    private void scroll_v(Object o_ni, ScrollEventArgs e_ni)
    {
        if ('X' == xy_c)
            z_mt_n.program_n.scroll_x_v(get_value());
        else
        {
            z_mt_n.program_n.scroll_y_v(get_value() + 1, 2);
            if (z_n.SW_ABORT == z_mt_n.sw_err) z_mt_n.sc_n.fin_v();
        }
    }
}
