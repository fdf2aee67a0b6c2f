/*
 * Holds one output data item: its font, its current and original brushes, its text value and the
 * layout numbers line, column and length0 to length2. Every constructor except the empty one runs
 * init_v first, so the item gets its own font and brushes taken from the shared ii_z_l helper
 * before its name, data and type are set. set_color_Brush_n turns a color text into a brush, and
 * color_v and org_color_v store it. set_i checks an incoming value against type1_s and the
 * lengths, stores it in data_s and returns 0, 5 or 9.
 */
using System.Drawing;

/* ---------------------------------------------------------------------- */
/*            Extension of I22MENUW4V85-output data items                 */
/* ---------------------------------------------------------------------- */
public class ii_data_l
{
  /* ---- data items -------------------------------------------------- */
  public Font  Font_n               ;
  public Brush Brush_n              ;
  public Brush org_Brush_n          ;
  public Brush save_Brush_n          ;
  /// <summary>
  /// Copied from the helper in init_v.
  /// </summary>
  public string  font_s             ;
  public string  data_s      =    "";
  public string  data_save_s =    "";
  public string  name_s      =    "";
  public string  title_s     =    "";
  public string  select_s    =    "";
  public string  section1_s  =    "";
  public string  section2_s  =    "";
  public string  check_s     =    "";
  public string  check2_s    =    "";
  public string  click_s     =    "";
  public string  message_s   =    "";
  /// <summary>
  /// Defaults to one space rather than an empty string, so reading its first character always finds
  /// one.
  /// </summary>
  public string  type1_s     =    " ";
  public string  alias_s     =    "";
  public string  where_s     =    "";
  public int    line         =     0; /* from I22MENUW4V85 */
  public int    column       =     0; /* from I22MENUW4V85 */
  public int    length0      =     0; /* from I22MENUW4V85 */
  public int    length1      =     0; /* from I22MENUW4V85 */
  public int    length2      =     0; /* from I22MENUW4V85 */
  public int    filler       =     1; /* from I22MENUW4V85 */
  /// <summary>
  /// Starts at -1.
  /// </summary>
  public int    left_cnt     =    -1;
  public char   mark1_c      =   ' '; /* for dictionary "DROP**" */
  public char   mark2_c      =   ' '; /* for dictionary "DROP**" */
  public string mark3_s      =  ""  ; /* for dictionary "SQL" */
  public string mark4_s      =  ""  ; /* for dictionary "PRIMARY" */
  public int    mark5        =     0; /* for dictionary "PRIMARY" */
  public string dictionary_check_s  = ""    ;
  public string dictionary_table_s  = ""    ;
  public string dictionary_left_s   = ""    ;
  public string input_s             = ""    ;
  public char   type2_c      =   ' '; /* for dictionary "DROP" 4GL */

  /* ---- constructor ------------------------------------------------- */
  public ii_data_l() {}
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
    // An empty type becomes " ", keeping the same non-empty rule as the field default.
    type1_s = z_ni.equal_b(s_si, "") ? " " : s_si;
  }
  public ii_data_l(string s1_si, string s2_si, string s_si, int line_ii, int column_ii,
                   int length0_ii, int length1_ii, int length2_ii, ii_z_l z_ni)
  {
    init_v(z_ni);
    name_s = z_ni.upper_s(s1_si);
    data_s = s2_si;
    type1_s = z_ni.equal_b(s_si, "") ? " " : s_si;
    line    = line_ii;
    column  = column_ii;
    length0 = length0_ii;
    length1 = length1_ii;
    length2 = length2_ii;
  }
  private void init_v(ii_z_l z_ni)
  {
    font_s = z_ni.font_s;
    Font_n = new System.Drawing.Font(z_ni.Font_n, FontStyle.Regular);
    // Clone gives each item its own brush object instead of sharing the one the helper returns for
    // 'W'.
    Brush_n = (Brush)z_ni.Brush_n('W').Clone();
    // The original brush starts as a separate copy, so changing Brush_n later leaves org_Brush_n
    // as it was.
    org_Brush_n = (Brush)z_ni.Brush_n('W').Clone();
  }

  /* ---- set color Brush --------------------------------------------- */
  public Brush set_color_Brush_n(string s_si, ii_z_l z_ni)
  {
    int r1 = 0;
    int d1 = 0;
    int r2 = 255;
    int g2 = 255;
    int b2 = 255;
    // A color text must be longer than five characters to be read as R, G and B parts; "R0G0B0" is
    // the shortest that fits.
    if (5 < z_ni.length(s_si))
    {
      for (int ii = 0; ii != z_ni.length(s_si); ii++)
      {
        if ('R' == z_ni.get_c(z_ni.upper_s(s_si), ii))
        {
          // The letters must come in the order R, G, B and only once each; r1 counts how many have
          // been seen, and a letter out of turn ends the scan.
          if (0 != r1) { break; }
          r1++;
          d1 = ii + 1;
        }
        else if ('G' == z_ni.get_c(z_ni.upper_s(s_si), ii))
        {
          if (1 != r1) { break; }
          // The digits between the previous letter and this one are the previous channel; values
          // above 255 are clamped.
          r2 = z_ni.to_int(z_ni.substring_s(s_si, d1, ii - d1));
          if (255 < r2) { r2 = 255; }
          r1++;
          d1 = ii + 1;
        }
        else if ('B' == z_ni.get_c(z_ni.upper_s(s_si), ii))
        {
          if (2 != r1) { break; }
          g2 = z_ni.to_int(z_ni.substring_s(s_si, d1, ii - d1));
          if (255 < g2) { g2 = 255; }
          r1++;
          d1 = ii + 1;
        }
        else if ('0' > z_ni.get_c(s_si, ii)
              || '9' < z_ni.get_c(s_si, ii)) { break; }
        // Only when the scan reaches the last character after seeing B is a brush built;
        // "R300G128B0" gives red 300 clamped to 255, green 128 and blue 0.
        if (ii == z_ni.length(s_si) - 1 && 3 == r1)
        {
          b2 = z_ni.to_int(z_ni.substring_s(s_si, d1, ii + 1 - d1));
          if (255 < b2) { b2 = 255; }
          return new SolidBrush(Color.FromArgb(r2, g2, b2));
        }
      }
    }
    // Short or unreadable texts fall back to the helper's brush for their first character, or for
    // ' ' when the text is empty.
    return (Brush)z_ni.Brush_n(z_ni.equal_b(s_si, "") ? ' ' : z_ni.get_c(s_si, 0)).Clone();
  }

  /* ---- color ------------------------------------------------------- */
  public void color_v(string s_si, ii_z_l z_ni)
  {
    Brush_n = set_color_Brush_n(s_si, z_ni);
  }

  /* ---- original color ---------------------------------------------- */
  public void org_color_v(string s_si, ii_z_l z_ni)
  {
    // Sets both the original and the current brush to the same color.
    org_Brush_n = set_color_Brush_n(s_si, z_ni);
      color_v(s_si, z_ni);
  }

  /* ---- save compare ------------------------------------------------ */
  public bool compare_save_b(string s_si, ii_z_l z_ni)
  {
    ii_zz_l zz_i = new ii_zz_l();
    // True only when compare returns 0, with type1_s's first character and data_save_s as the
    // saved value to compare against.
    if (0 == z_ni.compare(zz_i, s_si, z_ni.get_c(type1_s, 0),
                              0, 1, 0, data_save_s)) { return true; }
    return false;
  }

  /* ---- under flow -------------------------------------------------- */
  private int under_flow(string s_si, ii_z_l z_ni)
  {
    // Builds the message in the shared helper's err_s and returns 5, the same code as the length
    // errors.
    z_ni.err_s = "under flow (" + name_s + "{," + length2 + "}) " + "\"" + s_si + "\"";
    return 5;
  }

  /* ---- set item number --------------------------------------------- */
  public int set_i(string s_si, ii_z_l z_ni)
  {
    int  i  = 0;
    int  r1 = 0;
    if (z_ni.equal_b(type1_s, "+", "-"))
    {
      // For "+" and "-" types a failed conversion returns 9 and leaves data_s unchanged.
      decimal d_i = z_ni.to_decimal_d(s_si, z_ni.get_c(type1_s, 0), z_ni.decimal_d(0), 1);
      if (!z_ni.return_b) { return 9; }
      data_s = z_ni.numeric_revision_s(z_ni.to_string_s(d_i));
      // i becomes the number of characters before the decimal point, or the whole length when
      // there is none.
      if (-1 == (i = z_ni.index(data_s, '.'))) { i = z_ni.length(data_s); }
      else if (0 == length2)
           {
             data_s = z_ni.substring_s(data_s, 0, i);
             r1 = under_flow(s_si, z_ni);
           }
           else if (length2 < z_ni.length(data_s) - (i+1))
             {
               // Extra decimals are cut, not rounded; with length2 2, "12.345" becomes "12.34" and
               // reports under flow.
               data_s = z_ni.substring_s(data_s, 0, i + length2 + 1);
               r1 = under_flow(s_si, z_ni);
             }
    }
    else if (z_ni.equal_b(type1_s, "F"))
    {
      double f_i = z_ni.to_double_o(s_si, 1.0, 0);
      if (!z_ni.return_b) { return 9; }
      data_s = z_ni.to_string_s(f_i);
    }
    else
    {
      data_s = s_si;
      if (0 == length1) { return 0; }
      // Text types may differ from set_form_length_s's result only if the input does not fit
      // length1, which gives 5.
      data_s = z_ni.set_form_length_s(s_si, length1);
      if (!z_ni.equal_b(s_si, data_s))
      {
        z_ni.err_s = "over length (" + name_s + "{" + length1 + "}) " + "\"" + s_si + "\"";
        return 5;
      }
      else return 0;
    }
    if (0 != length2) { i += length2; }
    // A leading minus was counted in i, so it is taken off before the total is compared with
    // length1.
    if (z_ni.starts_with_b(s_si, "-")) { i--; }
    if (0 != length1 && i > length1)
    {
      z_ni.err_s = "over flow (" + name_s + "{" + length1 + "}) " + "\"" + s_si + "\"";
      return 5;
    }
    // After an under flow, data_s still holds the cut value while the call returns 5.
    return r1;
  }

}
