/*
 * Keeps the screen's text runs in an ArrayList ordered by row, then column, and redraws them.
 * add_v replaces the run at the same cell or inserts a new one in order, and remove_v drops a
 * whole row. on_paint_v draws every run in order with shared gap holders so the background between
 * runs is filled; on screen it then clears the remaining rows up to form_y_max and updates the
 * caret.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public class ii_paint_list_l
{
    public ArrayList paint_a = new ArrayList();

    public ii_paint_list_l() { }

    public void on_paint_v(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        // The Graphics is created from sc_n and kept in z_ni.Graphics_n, which the short
        // ii_paint_l.on_paint_v also draws with.
        z_ni.Graphics_n = z_mt_ni.sc_n.CreateGraphics();
        on_paint_v(z_ni, z_mt_ni, z_ni.Graphics_n, 0, (float)z_ni.X_WIDTH, (float)z_ni.Y_HIGH, null, 0f, 0f, 0f);
    }

    public void on_paint_v(ii_z_l z_ni, ii_z_mt_l z_mt_ni, Graphics Graphics_ni, int printer_ii, float xx_fi, float yy_fi, Font Font_ni, float left_fi, float top_fi, float right_fi)
    {
        ii_zz_l a = new ii_zz_l();
        ii_zz_l c = new ii_zz_l();
        ii_zz_l d = new ii_zz_l();
        // Right pixel edge for background fills: form_x_max*(X_WIDTH+1).
        float f = z_mt_ni.program_n.form_x_max * (xx_fi + 1f);
        for (int i = 0; z_ni.count(paint_a) > i; i++)
        {
            ((ii_paint_l)z_ni.get_n(paint_a, i)).on_paint_v(z_ni, z_mt_ni, a, c, d, f, Graphics_ni, printer_ii, xx_fi, yy_fi, Font_ni, left_fi, top_fi, right_fi);
        }
        // After the last run, the rest of its row and every later row up to form_y_max are
        // cleared; printing skips this step.
        while (printer_ii == 0 && c.f <= z_mt_ni.program_n.form_y_max)
        {
            z_mt_ni.fill_rect_geta_v(Graphics_ni, z_ni.Brush_nx[z_ni.BACKCOLOR], d.f + left_fi, yy_fi * (c.f - 1f) - 1f + top_fi, f - d.f, yy_fi);
            d.f = 0f;
            c.f++;
        }
        z_mt_ni.program_n.keyboard_n.caret_v();
    }

    public void remove_v(int y_ii, ii_z_l z_ni)
    {
        for (int a = 0; z_ni.count(paint_a) > a; a++)
        {
            if (y_ii == ((ii_paint_l)z_ni.get_n(paint_a, a)).y)
            {
                z_ni.remove_v(paint_a, a);
                // Steps back so that the entry shifted into this slot is also checked.
                a--;
            }
        }
    }

    public void add_v(string data_si, int y_ii, int x_ii, int length_ii, string font_si, Font Font_ni, Brush Brush_ni, ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        // Tabs become '?', and replace_rn_s is applied with '?' as well.
        data_si = z_ni.replace_rn_s(z_ni.replace_s(data_si, '\t', '?'), '?');
        for (int a = 0; z_ni.count(paint_a) > a; a++)
        {
            ii_paint_l c = (ii_paint_l)z_ni.get_n(paint_a, a);
            // Runs before the new cell are passed over. The first run at or after the cell is
            // replaced if it is on the same cell; otherwise the new run goes in front of it.
            // Example: with runs at (1,1) and (1,10), adding (1,5) inserts at index 1.
            if (y_ii > c.y || (y_ii == c.y && x_ii > c.x))
            {
                continue;
            }
            if (y_ii == c.y && x_ii == c.x)
            {
                c.set_b(y_ii, x_ii, length_ii, data_si, font_si, Font_ni, Brush_ni, z_ni, z_mt_ni);
            }
            else
            {
                z_ni.insert_v(paint_a, a, new ii_paint_l(y_ii, x_ii, length_ii, data_si, font_si, Font_ni, Brush_ni, z_ni, z_mt_ni));
            }
            return;
        }
        // No later run exists, so the new run is appended.
        z_ni.add_v(paint_a, new ii_paint_l(y_ii, x_ii, length_ii, data_si, font_si, Font_ni, Brush_ni, z_ni, z_mt_ni));
    }

    public void clear_v(ii_z_l z_ni)
    {
        z_ni.clear_v(paint_a);
    }
}
