/*
 * Holds one text run placed at column x and row y, length characters wide, and draws it to the
 * screen or to a printer Graphics. set_b stores the values and draws at once. The long on_paint_v
 * also fills the background gaps left since the previous run, using ii_zz_l float holders shared
 * by the caller across runs: old_yy_f_ni for the last row and old_x_f_ni for the last right edge,
 * with old_xx_f_ni at -1 switching gap filling off.
 */
using System.Drawing;
using System.Windows.Forms;

public class ii_paint_l
{
    private Brush Brush_n;
    public Font Font_n;
    public string font_s;
    public int x = 0;
    public int y = 0;
    public int length = 0;
    public string data_s = "";

    public ii_paint_l(int y_ii, int x_ii, int length_ii, string data_si, string font_si, Font Font_ni, Brush Brush_ni, ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        set_b(y_ii, x_ii, length_ii, data_si, font_si, Font_ni, Brush_ni, z_ni, z_mt_ni);
    }

    public void on_paint_v(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        ii_zz_l a = new ii_zz_l();
        ii_zz_l c = new ii_zz_l();
        ii_zz_l d = new ii_zz_l();
        // -1 in all holders turns gap filling off, so a lone redraw paints only its own text.
        a.f = c.f = d.f = -1f;
        on_paint_v(z_ni, z_mt_ni, a, c, d, -1f, z_ni.Graphics_n, 0, (float)z_ni.X_WIDTH, (float)z_ni.Y_HIGH, Font_n, 0f, 0f, 0f);
    }

    public void on_paint_v(ii_z_l z_ni, ii_z_mt_l z_mt_ni, ii_zz_l old_xx_f_ni, ii_zz_l old_yy_f_ni, ii_zz_l old_x_f_ni, float end_x, Graphics Graphics_ni, int printer_ii, float xx_fi, float yy_fi, Font Font_ni, float left_fi, float top_fi, float right_fi)
    {
        if (Font_ni == null)
        {
            Font_ni = Font_n;
        }
        ii_zz_l a = new ii_zz_l();
        ii_zz_l c = new ii_zz_l();
        a.i = x;
        c.i = y;
        // With scrolling on, scroll_set_b maps the position into view; runs past form_x_max or
        // form_y_max are skipped, except rows past form_y_max when printing with program_s "NOT".
        if (z_ni.equal_b(1, z_mt_ni.program_n.sw_y_scroll, z_mt_ni.program_n.sw_x_scroll))
        {
            if (!z_mt_ni.program_n.scroll_set_b(a, c))
            {
                return;
            }
            if (c.i > z_mt_ni.program_n.form_y_max)
            {
                if (printer_ii == 0 || !z_ni.equal_b(z_mt_ni.program_n.program_s, "NOT"))
                {
                    return;
                }
            }
            if (a.i > z_mt_ni.program_n.form_x_max)
            {
                return;
            }
        }
        float d, f;
        if (old_xx_f_ni.f != -1f)
        {
            // Each row before this run's row is filled with background from the last right edge to
            // end_x on screen; on a printer only the width is clipped to right_fi.
            while (old_yy_f_ni.f < c.i)
            {
                d = old_x_f_ni.f + left_fi;
                f = end_x - old_x_f_ni.f;
                if (printer_ii == 1)
                {
                    if (f + d > right_fi)
                    {
                        f = right_fi - d;
                    }
                }
                else
                {
                    z_mt_ni.fill_rect_geta_v(Graphics_ni, z_ni.Brush_nx[z_ni.BACKCOLOR], d, yy_fi * (old_yy_f_ni.f - 1f) - 1f + top_fi, f, yy_fi);
                }
                old_x_f_ni.f = 0f;
                old_yy_f_ni.f++;
            }
            // The gap on this row from the last right edge to this run's left pixel is filled when
            // it is at least one pixel wide. Example: X_WIDTH 8, column 5 and last edge 10 give a
            // gap of 8*4-1-10 = 21.
            if (1f <= (f = xx_fi * (a.i - 1) - 1f - old_x_f_ni.f))
            {
                d = old_x_f_ni.f + left_fi;
                if (printer_ii == 1)
                {
                    if (f + d > right_fi)
                    {
                        f = right_fi - d;
                    }
                }
                else
                {
                    z_mt_ni.fill_rect_geta_v(Graphics_ni, z_ni.Brush_nx[z_ni.BACKCOLOR], d, yy_fi * (old_yy_f_ni.f - 1f) - 1f + top_fi, f, yy_fi);
                }
            }
        }
        // Pixel box with X_WIDTH 8: left edge 8*(x-1)-1 and width 8*(length+1)-1; on a printer the
        // width is cut at right_fi.
        d = xx_fi * (a.i - 1) - 1f + left_fi;
        f = xx_fi * (length + 1) - 1f;
        if (printer_ii == 1 && f + d > right_fi)
        {
            f = right_fi - d;
        }
        // Stored as the right edge used for the next run's gap fill.
        old_x_f_ni.f = xx_fi * (a.i - 1) - 1f + xx_fi * (length + 1) - 1f;
        z_mt_ni.text_renderer_b(printer_ii, Graphics_ni, data_s, a.i, c.i, Font_ni, Color.Black, Brush_n, left_fi, top_fi, length, (int)xx_fi, (int)yy_fi);
    }

    public void set_b(int y_ii, int x_ii, int length_ii, string data_si, string font_si, Font Font_ni, Brush Brush_ni, ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        x = x_ii;
        y = y_ii;
        length = length_ii;
        data_s = data_si;
        font_s = font_si;
        // Clones keep the run independent of later changes to the caller's brush and font.
        Brush_n = (Brush)Brush_ni.Clone();
        Font_n = (Font)Font_ni.Clone();
        on_paint_v(z_ni, z_mt_ni);
    }
}
