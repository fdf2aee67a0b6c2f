/*
 * Holds one named data item: its text, its layout position and lengths, its type code and the font
 * and brushes it is drawn with. Every constructor except the empty one runs init_v first, so the
 * item gets its own font and white brushes before name, data and type are filled in. Colors come
 * from set_color_Brush_n, which parses an "R..G..B.." string or falls back to a brush picked by
 * the string's first letter. set_i checks input against type1_s and the lengths, stores it in
 * data_s and returns 0 on success, 5 on a length problem or 9 when numeric conversion fails.
 */
using Fujitsu.Symfoware;
using MySql.Data.MySqlClient;
using Npgsql;
using NpgsqlTypes;
using System.Drawing;
using System.IO.Ports;

using System.Drawing.Imaging;

public class ii_data_l
{
    public Font Font_n;
    public Brush Brush_n;
    public Brush org_Brush_n;
    public Brush save_Brush_n;
    public string data_s = "";
    public string data_save_s = "";
    public string name_s = "";
    public string title_s = "";
    public string select_s = "";
    public string section1_s = "";
    public string section2_s = "";
    public string check_s = "";
    public string check2_s = "";
    public string click_s = "";
    public string message_s = "";
    public string font_s;
    /// <summary>
    /// Kept at least one character long, since compare_save_b and set_i read its first character;
    /// the constructors turn an empty type into a single space.
    /// </summary>
    public string type1_s = " ";
    public string alias_s = "";
    public string where_s = "";
    public int line = 0;
    public int column = 0;
    public int length0 = 0;
    public int length1 = 0;
    public int length2 = 0;
    public int filler = 1;
    public int left_cnt = -1;
    public char mark1_c = ' ';
    public char mark2_c = ' ';
    public string mark3_s = "";
    public string mark4_s = "";
    public int mark5 = 0;
    public string dictionary_check_s = "";
    public string dictionary_table_s = "";
    public string dictionary_left_s = "";
    public string input_s = "";
    public char type2_c = ' ';
    public ii_data_l()
    {
}
    public ii_data_l(ii_z_l z_ni)
    {
        init_v(z_ni);
    }
    public ii_data_l(string s_si, ii_z_l z_ni)
    {
        init_v(z_ni);
        name_s = z_ni.upper_s(s_si);
    }
    public ii_data_l(string s1_si, string s2_si, string s_si, ii_z_l z_ni)
    {
        init_v(z_ni);
        name_s = z_ni.upper_s(s1_si);
        data_s = s2_si;
        type1_s = !z_ni.equal_b(s_si, "") ? s_si : " ";
    }
    public ii_data_l(string s1_si, string s2_si, string s_si, int line_ii, int column_ii, int length0_ii, int length1_ii, int length2_ii, ii_z_l z_ni)
    {
        init_v(z_ni);
        name_s = z_ni.upper_s(s1_si);
        data_s = s2_si;
        type1_s = !z_ni.equal_b(s_si, "") ? s_si : " ";
        line = line_ii;
        column = column_ii;
        length0 = length0_ii;
        length1 = length1_ii;
        length2 = length2_ii;
    }
    /// <summary>
    /// Clones the shared brush twice, so changing Brush_n never alters org_Brush_n or the brush it
    /// came from.
    /// </summary>
    private void init_v(ii_z_l z_ni)
    {
        font_s = z_ni.font_s;
        Font_n = new Font(z_ni.Font_n, FontStyle.Regular);
        Brush_n = (Brush)z_ni.Brush_n('W').Clone();
        org_Brush_n = (Brush)z_ni.Brush_n('W').Clone();
    }
    /// <summary>
    /// Parses letters case-insensitively and needs more than five characters, so "R0G0B0" is the
    /// shortest form. For "R10G20B30", 'G' takes "10" as red, 'B' takes "20" as green and the end
    /// of the string takes "30" as blue, giving Color.FromArgb(10,20,30). Each part is capped at
    /// 255.
    /// </summary>
    public Brush set_color_Brush_n(string s_si, ii_z_l z_ni)
    {
        int i0;
        int i1 = 0;
        int i2 = 0;
        int i3 = 255;
        int i4 = 255;
        int i5 = 255;
        if (z_ni.length(s_si) > 5)
        {
            for (i0 = 0; ; i0++)
            {
                if (i0 == z_ni.length(s_si))
                {
                    if (i1 == 3)
                    {
                        i5 = z_ni.to_int(z_ni.substring_s(s_si, i2, i0 - i2));
                        if (i5 > 255) i5 = 255;
                        return new SolidBrush(Color.FromArgb(i3, i4, i5));
                    }
                    break;
                }
                if (z_ni.get_c(z_ni.upper_s(s_si), i0) == 'R')
                {
                    if (i1 != 0)
                    {
                        break;
                    }
                    i1++;
                    i2 = i0 + 1;
                }
                else if (z_ni.get_c(z_ni.upper_s(s_si), i0) == 'G')
                {
                    if (i1 != 1)
                    {
                        break;
                    }
                    i3 = z_ni.to_int(z_ni.substring_s(s_si, i2, i0 - i2));
                    if (i3 > 255) i3 = 255;
                    i1++;
                    i2 = i0 + 1;
                }
                else if (z_ni.get_c(z_ni.upper_s(s_si), i0) == 'B')
                {
                    if (i1 != 2)
                    {
                        break;
                    }
                    i4 = z_ni.to_int(z_ni.substring_s(s_si, i2, i0 - i2));
                    if (i4 > 255) i4 = 255;
                    i1++;
                    i2 = i0 + 1;
                }
                else
                {
                    // Any character other than R, G, B or a digit ends parsing, and the fallback
                    // brush is used.
                    if (z_ni.get_c(s_si, i0) < '0' || z_ni.get_c(s_si, i0) > '9')
                    {
                        break;
                    }
                }
            }
        }
        return (Brush)z_ni.Brush_n(!z_ni.equal_b(s_si, "") ? z_ni.get_c(s_si, 0) : ' ').Clone();
    }
    public void color_v(string s_si, ii_z_l z_ni)
    {
        Brush_n = set_color_Brush_n(s_si, z_ni);
    }
    /// <summary>
    /// Sets the original and the current color together, while color_v changes only the current
    /// one.
    /// </summary>
    public void org_color_v(string s_si, ii_z_l z_ni)
    {
        org_Brush_n = set_color_Brush_n(s_si, z_ni);
        color_v(s_si, z_ni);
    }
    public bool compare_save_b(string s_si, ii_z_l z_ni)
    {
        ii_zz_l z_nj = new ii_zz_l();
        if (z_ni.compare(z_nj, s_si, z_ni.get_c(type1_s, 0), 0, 1, 0, data_save_s) == 0)
        {
            return true;
        };
        return false;
    }
    /// <summary>
    /// Returns the same code 5 as the over length and over flow errors, so only err_s tells them
    /// apart.
    /// </summary>
    private int under_flow(string s_si, ii_z_l z_ni)
    {
        z_ni.err_s = "under flow (" + name_s + "{," + length2 + "}) " + "\"" + s_si + "\"";
        return 5;
    }
    /// <summary>
    /// The for(;;) is a block left by break, so the numeric and "F" paths end up at the length
    /// checks at the bottom.
    /// </summary>
    public int set_i(string s_si, ii_z_l z_ni)
    {
        int i1 = 0;
        int i2;
        i2 = 0;
        for (; ; )
        {
            if (z_ni.equal_b(type1_s, "+", "-"))
            {
                decimal ii_d;
                ii_d = z_ni.to_decimal_d(s_si, z_ni.get_c(type1_s, 0), z_ni.decimal_d(0), 1);
                if (!z_ni.return_b)
                {
                    return 9;
                }
                data_s = z_ni.numeric_revision_s(z_ni.to_string_s(ii_d));
                i1 = z_ni.index(data_s, '.');
                if (i1 == -1)
                {
                    i1 = z_ni.length(data_s);
                    break;
                }
                // With no decimal places allowed, the fraction is cut off and code 5 is kept, but
                // the overflow check below still runs.
                if (length2 == 0)
                {
                    data_s = z_ni.substring_s(data_s, 0, i1);
                    i2 = under_flow(s_si, z_ni);
                    break;
                }
                // If the text is 123.456 with length2 = 2, it becomes 123.45 and code 5 is kept.
                if (length2 < z_ni.length(data_s) - (i1 + 1))
                {
                    data_s = z_ni.substring_s(data_s, 0, i1 + length2 + 1);
                    i2 = under_flow(s_si, z_ni);
                    break;
                }
                break;
            }
            else if (z_ni.equal_b(type1_s, "F"))
            {
                double ii_d;
                ii_d = z_ni.to_double_o(s_si, 1d, 0);
                if (!z_ni.return_b)
                {
                    return 9;
                }
                data_s = z_ni.to_string_s(ii_d);
                break;
            }
            // Non-numeric types store the raw input and report over length when fitting it to
            // length1 changes it.
            data_s = s_si;
            if (length1 == 0)
            {
                return 0;
            }
            data_s = z_ni.set_form_length_s(s_si, length1);
            if (!z_ni.equal_b(s_si, data_s))
            {
                z_ni.err_s = "over length (" + name_s + "{" + length1 + "}) " + "\"" + s_si + "\"";
                return 5;
            }
            return 0;
        }
        // i1 holds the digits before the point, so adding length2 gives the full width. For 123.45
        // with length2 = 2, the width is 3 + 2 = 5, which overflows only if length1 is below 5.
        if (length2 != 0) { i1 = i1 + length2; };
        // A leading minus sign in the input is taken off the count, so the sign does not count
        // toward length1.
        if (z_ni.starts_with_b(s_si, "-")) { i1 = i1 - 1; };
        if (length1 != 0 && i1 > length1)
        {
            z_ni.err_s = "over flow (" + name_s + "{" + length1 + "}) " + "\"" + s_si + "\"";
            return 5;
        }
        return i2;
    }
}
