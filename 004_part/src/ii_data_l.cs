/// <summary>
/// Holds one named field's text value with its layout and type settings, and set_i stores new input
/// into data_s after checking it against the field's type and lengths. type1_s selects the rule: +
/// and - for decimals checked against length1 total digits and length2 decimals, F for floating
/// point, anything else for text limited to length1. compare_save_b compares a value with the saved
/// copy in data_save_s, and errors are reported through z_ni.err_s with a return code.
/// </summary>
public class ii_data_l
{
  public string   data_s = "";
  public string   data_save_s = "";
  public string   name_s = "";
  public string   font_s;
  public string   title_s = "";
  public string   select_s = "";
  public string   section1_s = "";
  public string   section2_s = "";
  public string   check_s = "";
  public string   check2_s = "";
  public string   click_s = "";
  public string   message_s = "";
  public string   type1_s = " ";
  public string   alias_s = "";
  public string   where_s = "";
  public int      line = 0;
  public int      column = 0;
  public int      length0 = 0;
  public int      length1 = 0;
  public int      length2 = 0;
  public int      filler = 1;
  public int      left_cnt = -1;
  public char     mark1_c = ' ';
  public char     mark2_c = ' ';
  public string   mark3_s = "";
  public string   mark4_s = "";
  public int      mark5 = 0;
  public string   dictionary_check_s = "";
  public string   dictionary_table_s = "";
  public string   dictionary_left_s = "";
  public string   input_s = "";
  public char     type2_c = ' ';

  public ii_data_l ()
  {
  }

  // *** ii_data_l ***

  public ii_data_l ( ii_z_l z_ni )
  {
    init_v ( z_ni );
  }

  public ii_data_l ( string s_si, ii_z_l z_ni )
  {
    init_v ( z_ni );
    name_s = z_ni.upper_s ( s_si );
  }

  public ii_data_l ( string s1_si, string s2_si, string s_si, ii_z_l z_ni )
  {
    init_v ( z_ni );
    name_s = z_ni.upper_s ( s1_si );
    data_s = s2_si;
    // An empty type argument leaves the type as a single space, which set_i treats as text.
    type1_s = !z_ni.equal_b ( s_si, "" ) ? s_si : " ";
  }

  public ii_data_l ( string s1_si, string s2_si, string s_si,
                     int line_ii, int column_ii,
                     int length0_ii, int length1_ii, int length2_ii,
                     ii_z_l z_ni )
  {
    init_v ( z_ni );
    name_s = z_ni.upper_s ( s1_si );
    data_s = s2_si;
    type1_s = !z_ni.equal_b ( s_si, "" ) ? s_si : " ";
    line = line_ii;
    column = column_ii;
    length0 = length0_ii;
    length1 = length1_ii;
    length2 = length2_ii;
  }
  
  // *** init_v ***

  void init_v ( ii_z_l z_ni )
  {
  }


  // ***************
  // * org_color_v *
  // ***************

  public void org_color_v ( string s_si, ii_z_l z_ni )
  {
  }

  // ********************
  // * compare_save_b *
  // ********************

  public bool compare_save_b ( string s_si, ii_z_l z_ni )
  {
    ii_zz_l zz_o = new ii_zz_l ();
    
    // True only when z_ni.compare returns 0 for the value against data_save_s, using the first
    // type character.
    if ( 0 == z_ni.compare ( zz_o, s_si, z_ni.get_c ( type1_s, 0 ), 0, 1, 0, data_save_s ) )
      return true;

    return false;
  }

  // **************
  // * under_flow *
  // **************

  private int under_flow ( string s_si, ii_z_l z_ni )
  {
    z_ni.err_s = "under flow (" + name_s + "{," + length2 + "}) \"" + s_si + "\"";
    
    return 5;
  }

  // *******
  // * set *
  // *******

  public int set_i ( string s_si, ii_z_l z_ni )
  {
    // Returns 0 when stored as given, 5 with err_s set for underflow or overflow, and 9 when the
    // text is not a number; the while loop runs once and each break leads to the digit count check
    // below.
    int i = 0;
    int rc = 0;

    while ( true )
    {
      if ( z_ni.equal_b ( type1_s, "+", "-" ) )
      {
        decimal d = z_ni.to_decimal_d ( s_si, z_ni.get_c ( type1_s, 0 ), z_ni.decimal_d ( 0 ), 1 );
        if ( z_ni.return_b == false )
          return 9;

        data_s = z_ni.numeric_revision_s ( z_ni.to_string_s ( d ) );
  
        // i counts the characters before the point, sign included. Extra decimals are cut to
        // length2 and flagged as underflow, but the overflow check still runs: with data_s 12.345,
        // length1 5 and length2 2, data_s becomes 12.34, i becomes 2+2=4, within 5, so 5 is
        // returned for the underflow.
        if ( ( i = z_ni.index ( data_s, '.' ) ) == -1 )
        {
          i = z_ni.length ( data_s );
          break;
        }

        if ( length2 == 0 )
        {
          data_s = z_ni.substring_s ( data_s, 0, i );
          rc = under_flow ( s_si, z_ni );
          break;
        }
        else if ( length2 >= z_ni.length ( data_s ) - ( i + 1 ) )
          break;

        data_s = z_ni.substring_s ( data_s, 0, i + length2 + 1 );
        rc = under_flow ( s_si, z_ni );
        break;
      }

      if ( z_ni.equal_b ( type1_s, "F" ) )
      {
        double d = z_ni.to_double_o ( s_si, 1.0, 0 );
        if ( z_ni.return_b == false )
          return 9;
        data_s = z_ni.to_string_s ( d );
        break;
      }

      // Text and F values skip the digit check; text longer than length1 is reported, and length1
      // 0 means no limit.
      data_s = s_si;

      if ( length1 == 0 )
        return 0;

      data_s = z_ni.set_form_length_s ( s_si, length1 );
      if ( z_ni.equal_b ( s_si, data_s ) == false )
      {
        z_ni.err_s = "over length (" + name_s + "{" + length1 + "}) \"" + s_si + "\"";
        return 5;
      }
      return 0;
    }

    if ( length2 != 0 )
      i += length2;

    // A leading minus was counted in i but takes no digit place.
    if ( z_ni.starts_with_b ( s_si, "-" ) )
      i--;

    if ( length1 != 0 && i > length1 )
    {
      z_ni.err_s = "over flow (" + name_s + "{" + length1 + "}) \"" + s_si + "\"";
      return 5;
    }

    return rc;
  }
}
