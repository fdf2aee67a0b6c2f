/*
 * A ListBox that, on gaining focus, hands focus back to the main form until its focus counter
 * reaches focus_count; the owning list resets that counter.
 */
using System;
using System.Windows.Forms;

internal class ii_listbox2_l : ListBox
{
    private ii_z_l z_n;
    private ii_z_mt_l z_mt_n;
    private int focus_count = 1;
    public int sw_listbox_focus = 0;

    public ii_listbox2_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;
        // An os_c other than 'W' allows three focus handbacks instead of one.
        focus_count = (z_n.os_c != 'W') ? 3 : 1;
    }

    protected override void OnGotFocus(EventArgs e_ni)
    {
        // Each focus gain below the limit increments the counter and redirects focus to the main
        // form; after that, focus stays in the list.
        if (focus_count > sw_listbox_focus)
        {
            sw_listbox_focus++;
            z_mt_n.form_n.set_focus_v();
            z_mt_n.sw_focus = z_n.FOCUS_ON_TO_ON;
            z_n.sw_mouse = 2;
        }
    }
}
