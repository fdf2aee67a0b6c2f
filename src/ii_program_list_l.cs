/*
 * Keeps a stack of ii_program_l objects in a. Each add or remove leaves z_mt_n.program_n pointing
 * at the last entry, or null once the list is empty. The constructor pushes the first entry. Both
 * add_last_v and del_last_v also clear mouse_paint_n and cancel the socket receive.
 */
using System.IO.Compression;

public class ii_program_list_l
{
    private ii_z_l z_n = null;
    private ii_z_mt_l z_mt_n = null;
    public System.Collections.ArrayList a = new System.Collections.ArrayList();
    public ii_program_list_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;
        add_last_v();
    }

    public void del_last_v()
    {
        if (0 < z_n.count(a))
        {
            // Closes both read/write slots (0 and 1) and any serial ports of z_mt_n.program_n
            // before popping the last entry.
            for (int read_i = 0; 2 > read_i; read_i++)
            {
                z_mt_n.program_n.read_nx[read_i].close_v();
                z_mt_n.program_n.write_nx[read_i].close_v();
                if (null != z_mt_n.program_n.serialport_nx[read_i])
                    z_mt_n.program_n.serialport_nx[read_i].close_v();
                z_mt_n.program_n.serialport_nx[read_i] = null;
            }

            z_n.remove_v(a, z_n.count(a) - 1);
            z_mt_n.mouse_paint_n = null;
            z_mt_n.socket_n.receive_cancel();
        }

        z_mt_n.program_n = (0 < z_n.count(a) ? (ii_program_l)z_n.get_n(a, z_n.count(a) - 1) : null);
    }
    public void add_last_v()
    {
        // The new program receives the previous top, or null when the list is empty.
        z_mt_n.program_n = new ii_program_l(z_n, z_mt_n, (0 < z_n.count(a) ? (ii_program_l)z_n.get_n(a, z_n.count(a) - 1) : null));
        z_n.add_v(a, z_mt_n.program_n);
        z_mt_n.mouse_paint_n = null;
        z_mt_n.socket_n.receive_cancel();
    }
}
