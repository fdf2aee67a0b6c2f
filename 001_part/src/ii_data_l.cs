public class ii_data_l {

 public string font_s;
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

 public ii_data_l() {

 }
 public ii_data_l(ii_z_l z_ni) {

    init_v(z_ni);

 }
 public ii_data_l(string s_si,ii_z_l z_ni) {

    init_v(z_ni);

    name_s = z_ni.upper_s(s_si);

 }
 public ii_data_l(string s1_si,string s2_si,string s_si,ii_z_l z_ni){

    init_v(z_ni);

    name_s = z_ni.upper_s(s1_si);

    data_s = s2_si;

    type1_s = z_ni.equal_b(s_si,"") ? " " : s_si;

 }
 public ii_data_l(string s1_si,string s2_si,string s_si, int line_ii, int column_ii, int length0_ii, int length1_ii, int length2_ii,ii_z_l z_ni) {

    init_v(z_ni);

    name_s = z_ni.upper_s(s1_si);

    data_s = s2_si;

    type1_s = z_ni.equal_b(s_si,"") ? " " : s_si;

    line = line_ii;
    column = column_ii;
    length0 = length0_ii;
    length1 = length1_ii;
    length2 = length2_ii;

 }
 void init_v(ii_z_l z_ni){

 }
 public void org_color_v(string s_si, ii_z_l z_ni) {

 }
 public bool compare_save_b(string s_si,ii_z_l z_ni) {

    ii_zz_l return_zz = new ii_zz_l();

    if (0 == z_ni.compare(return_zz, s_si, z_ni.get_c(type1_s, 0), 0, 1, 0, data_save_s)) return true; else return false;

 }
 int under_flow(string s_si,ii_z_l z_ni){

    z_ni.err_s = "under flow (" + name_s + "{," +
      length2 + "}) \"" + s_si + "\"";

  return 5;

 }
 /// <summary>
 /// Returns 0 on success, 5 on overflow, underflow or over-length, and 9 on a value that cannot be
 /// parsed. For '+'/'-' types, pos becomes the count of integer digits plus length2, and a leading
 /// '-' is not counted.
 /// </summary>
 public int set_i(string s_si, ii_z_l z_ni) {

   int pos = 0, ret;

   decimal d;
   double d2;

   ret = 0;

   while (true) {

     if (z_ni.equal_b(type1_s, "+", "-")) {

       d = z_ni.to_decimal_d(s_si, z_ni.get_c(type1_s, 0), z_ni.decimal_d(0), 1);

       if (!z_ni.return_b) return 9;

       data_s = z_ni.numeric_revision_s(z_ni.to_string_s(d));

       if (-1 == (pos = z_ni.index(data_s, '.'))) {

         pos = z_ni.length(data_s);

         break;

       }

       if ( 0 == length2 ) {

         data_s = z_ni.substring_s(data_s, 0, pos);

         ret = under_flow(s_si, z_ni);

         break;

       }

       // Extra decimals are cut to length2 and reported as underflow. Example: with length2 2,
       // "1.234" becomes "1.23" and the method returns 5.
       if (length2 < z_ni.length(data_s) - (pos + 1)) {

         data_s = z_ni.substring_s(data_s, 0, pos + length2 + 1);

         ret = under_flow(s_si, z_ni);

         break;

       }

       break;

     }

     if (z_ni.equal_b(type1_s, "F")) {

       d2 = z_ni.to_double_o(s_si, 1.0, 0);

       if (!z_ni.return_b) return 9;

       data_s = z_ni.to_string_s(d2);

       break;
     }

     data_s = s_si;

     if (0 == length1) return 0;

     data_s = z_ni.set_form_length_s(s_si, length1);

     // The value set_form_length_s returns for s_si and length1 is compared with s_si. If they
     // differ, s_si did not fit and is reported as over length.
     if (!z_ni.equal_b(s_si, data_s)) {

       z_ni.err_s = "over length (" + name_s + "{" + length1 + "}) \"" + s_si + "\"";

       return 5;

     }

     return 0;

   }

   if (0 != length2) pos += length2;
   if (z_ni.starts_with_b(s_si, "-")) pos--;

   if (0 != length1 && pos > length1) {

     z_ni.err_s = "over flow (" + name_s + "{" + length1 + "}) \"" + s_si + "\"";

     ret = 5;

   }

   return ret;

 }

}
