public partial class ii_program_l {
    /* get data */
    private bool get_data_b(ii_zz_l s_ni, ii_zz_l type_c_ni, string s1_si, string s2_si, int sw_ii) {
        // Resolves one data-name expression into a value. The text goes to s_ni.s and a type mark
        // goes to type_c_ni.c: '-' for literal numbers, '+' for computed numbers, and otherwise '
        // ' or the first character of an item's type1_s. On failure it returns false with
        // z_n.err_s set, either here or through set_data_err_b / set_data_err2_b. The expression
        // is s1_si + s2_si, but error reports use s2_si alone. sw_ii matters only for "#" names,
        // where 1 makes a missing common item an error instead of an empty result.
        string full_s;
        string s_s;
        // data_n starts as a new empty object and is replaced by whichever item a lookup finds.
        // The number and string stages set it to null, so the attribute suffixes near the end
        // (@LENGTH0, @MARK1, @OLD and the rest) end in set_data_err2_b for values not tied to an
        // item.
        ii_data_l data_n;
        ii_zz_l first_i;
        ii_zz_l last_i;
        int unicode_start_i;
        int i;
        // name_form_s receives an "@..." suffix split off the name, such as "@TRIM". The form
        // stage applies it to the value after any subscript cut.
        string name_form_s;
        string name_s;
        // find_i is the scan position in full_s that z_n.word_b reads from and advances.
        // find_type_c receives the delimiter word_b stopped at, and find_name_s receives the word
        // it read. find_name_s is reused later as the output holder for _TABLE.
        ii_zz_l find_i;
        ii_zz_l find_type_c;
        ii_zz_l find_name_s;
        string dot_s;
        string foreign_s;
        full_s = s1_si + s2_si;
        s_ni.s = "";
        type_c_ni.c = ' ';
        data_n = new ii_data_l();
        first_i = new ii_zz_l();
        last_i = new ii_zz_l();
        // first_i and last_i hold the computed positions of a "[x;y]" subscript, and -1 means
        // absent. first_i staying -1 is what lets the form stage skip z_n.set_unicode_s.
        first_i.i = -1;
        last_i.i = -1;
        // unicode_start_i is 1 by default and becomes 0 only for the "[x;;y]" spelling. It is
        // passed unchanged as the last argument of z_n.set_unicode_s.
        unicode_start_i = 1;
        s_s = "";
        name_form_s = "";
        find_i = new ii_zz_l();
        find_type_c = new ii_zz_l();
        find_name_s = new ii_zz_l();
        dot_s = ""; /* search value kind ("?":data name) */
        foreign_s = ""; /* search like kind */
        string search2_s = ""; /* search 2nd notation */
        string search3_s = ""; /* search 3rd notation */
        int search_sw = -5; /* search type (-5:DEFAULT,0:N,-9:OFF) */
        /* empty */
        if (z_n.equal_b(full_s, "")) {
            s_ni.s = "";
            return true;
        }
        /* string */
        if (z_n.length(full_s) > 1 && z_n.get_c(full_s, 0) == '\'' && z_n.get_c(full_s, z_n.length(full_s) - 1) == '\'') {
            s_ni.s = z_n.replace_s(z_n.substring_s(full_s, 1, z_n.length(full_s) - 2), "''", "'");
            return true;
        }
        /* register  */
        name_s = z_n.trim_s(z_n.upper_s(full_s));
        // These are stage numbers for loop_i, which only grows. Each stage after the while block
        // runs when its number is >= loop_i. Setting loop_i to a stage therefore skips every
        // earlier stage and runs that one, plus each later one it does not itself push past.
        // Values 0 and 1 mean the name is still unresolved, and the while block runs.
        int name_step_i = 1; /* @name[x;y] */
        int find_step_i = 2; /* find data name */
        int set_step_i = 3; /* found data name */
        int data_step_i = 4; /* found data */
        int number_step_i = 5; /* number value */
        int string_step_i = 6; /* string value */
        int form_step_i = 7; /* position and form */
        // end_step_i lies past every stage. Step-2 constants, whose output is already written to
        // s_ni, therefore skip the subscript and suffix handling.
        int end_step_i = 8; /* constant */
        // loop_i 0 means no subscript was seen. That is the only case in which step 2 tries to
        // read the expression as a number or a hex constant.
        int loop_i = 0;
        /* step 1 @name[x;y] */
        find_i.i = z_n.index(full_s, '[');
        if (0 < find_i.i) {
            // The head name is cut from full_s before the bracket, and everything from '[' on is
            // parsed as positions. "#ABC[2;3]" resolves #ABC, and the form stage later cuts its
            // value.
            name_s = z_n.upper_s(z_n.trim_s(z_n.substring_s(full_s, 0, find_i.i)));
            find_i.i++;
            /* if head name is empty, all is element name */
            if (z_n.equal_b(name_s, "")) {
                // If only blanks precede '[', the whole text, bracket included, becomes the name
                // and the scan position is reset. loop_i stays 0, so the constant checks still
                // run.
                name_s = z_n.trim_s(z_n.upper_s(full_s));
                find_i.i = 0;
            }
            else {
                /* first parameter */
                if (!z_n.word_b(find_name_s, find_i, find_type_c, full_s, ";]", 1)) {
                    return false;
                }
                /* exist second parameter "[x;;y]" then unicode start is 0 */
                if (find_type_c.c == ';') {
                    // Characters below the space code (control characters, not blanks) after the
                    // first ';' are skipped, so an immediately following second ';' is found. For
                    // "[2;;5]" this sets unicode_start_i to 0 and steps past that ';' before the
                    // second position is read.
                    for ( ; ; ) {
                        if (z_n.length(full_s) > find_i.i && ' ' > z_n.get_c(full_s, find_i.i)) {
                            find_i.i++;
                        }
                        else {
                            break;
                        }
                    }
                    if (z_n.length(full_s) > find_i.i && z_n.get_c(full_s, find_i.i) == ';') {
                        unicode_start_i = 0;
                        find_i.i++;
                    }
                }
                /* computing @name[x;.] */
                if (!compute_b(first_i, find_name_s.s)) {
                    return false;
                }
                if (first_i.i == 0) {
                    z_n.err_s = "bad (position) (" + find_name_s.s + ") ";
                    return false;
                }
                /* if second parameter exist then computing @name[x;y] */
                if (find_type_c.c == ';') {
                    // A second position is read only when the first one ended at ';'. It is read
                    // up to ']' and computed into last_i. Otherwise last_i stays -1 and reaches
                    // set_unicode_s as such.
                    if (!z_n.word_b(find_name_s, find_i, find_type_c, full_s, "]", 1)) {
                        return false;
                    }
                    if (!compute_b(last_i, find_name_s.s)) {
                        return false;
                    }
                }
                // loop_i 1 marks that a subscript is present. It skips the constant checks but
                // still enters the name-resolution block.
                loop_i = name_step_i;
            }
        }
        /* step 2 constant */
        if (loop_i == 0) {
            // Constants are tried in the order decimal, double, hex. Parse success is read from
            // z_n.return_b after each call, not from a return value. A number returns the
            // untrimmed full_s with type '-'.
            int hex_i = 0;
            /* (decimal) number */
            z_n.to_decimal_d(full_s, '-', z_n.decimal_d(0), 0);
            if (z_n.return_b) {
                s_ni.s = full_s;
                type_c_ni.c = '-';
                loop_i = end_step_i;
            }
            else {
                /* (double) number */
                z_n.to_double_o(full_s, 0d, 0);
                if (z_n.return_b) {
                    s_ni.s = full_s;
                    type_c_ni.c = '-';
                    loop_i = end_step_i;
                }
                else {
                    /* hex string '0x********' */
                    s_s = z_n.upper_s(full_s);
                    // The hex form needs "0X" plus one to four more characters (total length 3 to
                    // 6). Digits accumulate base 16 until the first non-hex character, and the
                    // result is a one-character string with that code: "0x1F" gives 1*16+15 = 31,
                    // and "0x1G" stops at G and gives 1. Other lengths fall through to name
                    // lookup. The type stays ' '.
                    if (z_n.starts_with_b(s_s, "0X") && 3 <= z_n.length(s_s) && 6 >= z_n.length(s_s)) {
                        for (i = 2; z_n.length(s_s) > i; i++) {
                            /* qit if not hex value */
                            if (z_n.hex(z_n.get_c(s_s, i)) == -1) {
                                break;
                            }
                            hex_i = hex_i * 16 + z_n.hex(z_n.get_c(s_s, i));
                        }
                        s_ni.s = z_n.to_string_s((char)hex_i);
                        loop_i = end_step_i;
                    }
                }
            }
        }
        // This while runs at most once. Every path inside ends in a break out of it or a return,
        // so it works as a block that is left as soon as loop_i moves past name_step_i.
        while (name_step_i >= loop_i) {
            /* extra @name@FORM_LENGTH, @name@LOWER, @name@LENGTH, @name@TRIM ... */
            if (z_n.length(name_s) > 2) {
                i = z_n.index(name_s, '@', 1);
                if (i != -1) {
                    name_form_s = z_n.upper_s(z_n.substring_s(name_s, i));
                    name_s = z_n.upper_s(z_n.substring_s(name_s, 0, i));
                }
            }
            // Reserved names begin with '_'. The switch maps exact names to text held in z_n,
            // z_mt_n, z_mt_n.db_n or this object's fields. Each case sets s_s and picks
            // number_step_i, which gives type '+', or string_step_i, which leaves the type as it
            // is. Unmatched names fall through to the function, search and numbered forms after
            // the switch.
            if (z_n.starts_with_b(name_s, "_")) {
                switch (name_s) {
                case "_": {
                    s_s = " ";
                    loop_i = string_step_i;
                    break;
                }
                case "_A": {
                    s_s = "@";
                    loop_i = string_step_i;
                    break;
                }
                case "_AND_SPACE": {
                    // _AND_SPACE is empty when and_space_s is empty, and otherwise wraps it: "X=1"
                    // gives " AND(X=1)".
                    s_s = z_n.equal_b(and_space_s, "") ? "" : " AND(" + and_space_s + ")";
                    loop_i = string_step_i;
                    break;
                }
                case "_ARG": {
                    s_s = arg_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_C": {
                    // _C returns db_n.c_s. The _CONCAT( builder below places that text between its
                    // arguments, with cl_s (_CL, "_(C", "_C(") before them and cr_s (_CR, "_)C",
                    // "_C)") after them.
                    s_s = z_mt_n.db_n.c_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CGI_INFO": {
                    s_s = z_n.cgi_info_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CGI_INFO_BEGIN": {
                    s_s = z_n.cgi_info_begin_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CGI_INFO_JOB": {
                    s_s = z_n.cgi_info_job_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CGI_INFO_END": {
                    s_s = z_n.cgi_info_end_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK_TYPE": {
                    s_s = z_mt_n.db_n.CHECK_TYPE_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK1_TYPE": {
                    s_s = z_mt_n.db_n.CHECK_TYPE_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE1": {
                    // _CHECK2_TYPE1 joins five type constants with commas in the order CHAR,
                    // NCHAR, DECIMAL, DATETIME, FLOAT.
                    s_s = z_n.CHECK2_TYPE1_CHAR_S + "," + z_n.CHECK2_TYPE1_NCHAR_S + "," + z_n.CHECK2_TYPE1_DECIMAL_S + "," + z_n.CHECK2_TYPE1_DATETIME_S + "," + z_n.CHECK2_TYPE1_FLOAT_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE1_CHAR": {
                    s_s = z_n.CHECK2_TYPE1_CHAR_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE1_NCHAR": {
                    s_s = z_n.CHECK2_TYPE1_NCHAR_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE1_DECIMAL": {
                    s_s = z_n.CHECK2_TYPE1_DECIMAL_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE1_FLOAT": {
                    s_s = z_n.CHECK2_TYPE1_FLOAT_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE1_DATETIME": {
                    s_s = z_n.CHECK2_TYPE1_DATETIME_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE1_INT": {
                    s_s = z_n.CHECK2_TYPE1_INT_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE2_CHAR": {
                    s_s = z_n.CHECK2_TYPE2_CHAR_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE2_NCHAR": {
                    s_s = z_n.CHECK2_TYPE2_NCHAR_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_CHECK2_TYPE2_DECIMAL": {
                    s_s = z_n.CHECK2_TYPE2_DECIMAL_S;
                    loop_i = string_step_i;
                    break;
                }
                case "_(C":
                case "_C(":
                case "_CL": {
                    s_s = z_mt_n.db_n.cl_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CODE": {
                    s_s = code_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CODE39": {
                    s_s = code39_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_COMPUTER": {
                    // _COMPUTER upper-cases the machine name and turns '-' into '_', so "web-01"
                    // becomes "WEB_01". _COMPUTER_NAME keeps the hyphens.
                    s_s = z_n.replace_s(z_n.upper_s(z_n.machine_name_s()), '-', '_');
                    loop_i = string_step_i;
                    break;
                }
                case "_COMPUTER_NAME": {
                    s_s = z_n.upper_s(z_n.machine_name_s());
                    loop_i = string_step_i;
                    break;
                }
                case "_COUNTER": {
                    // _COUNTER reads element 0 of z_n.common_a and also copies the first character
                    // of its type1_s into type_c_ni. Because string_step_i leaves the type alone,
                    // that mark reaches the caller.
                    s_s = ((ii_data_l)z_n.get_n(z_n.common_a, 0)).data_s;
                    type_c_ni.c = z_n.get_c(((ii_data_l)z_n.get_n(z_n.common_a, 0)).type1_s, 0);
                    loop_i = string_step_i;
                    break;
                }
                case "_)C":
                case "_C)":
                case "_CR": {
                    s_s = z_mt_n.db_n.cr_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CURSOR_BEGIN": {
                    s_s = z_mt_n.db_n.cursor_begin9_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CURSOR_CURSOR": {
                    s_s = z_mt_n.db_n.cursor_cursor_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CURSOR_END": {
                    s_s = z_mt_n.db_n.cursor_end0_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CURSOR_FETCH": {
                    s_s = z_mt_n.db_n.cursor_fetch_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CURSOR_LOOP": {
                    s_s = z_mt_n.db_n.cursor_loop_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CURSOR_START": {
                    s_s = z_mt_n.db_n.cursor_start_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_CURSOR_STOP": {
                    s_s = z_mt_n.db_n.cursor_stop_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_DATE": {
                    s_s = date_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_DATE_GOOD": {
                    s_s = date_good_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_DATETIME": {
                    s_s = date_time_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_DATETIME_GOOD": {
                    s_s = date_time_good_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_DIGIT11": {
                    s_s = digit11_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_DB": {
                    // string.Concat with "" turns the char z_n.db_c into a one-character string.
                    // Other cases branch on the same db_c letters to pick dialect syntax.
                    s_s = string.Concat("", z_n.db_c);
                    loop_i = string_step_i;
                    break;
                }
                case "_DB_ERROR": {
                    s_s = z_n.db_error_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_DB_HEADER": {
                    // _DB_HEADER returns only the first letter of real_test_s when db_c is 'D'.
                    // Otherwise it builds "I", a separator, system_s, a separator, and that
                    // letter, using "_" as the separator for db_c 'I' and db_n.user_sep_s for the
                    // others. With db_c 'I', system_s "AB" and real_test_s "TEST" the result is
                    // "I_AB_T". For db_c 'P' the whole result is lower-cased.
                    s_s = (z_n.db_c != 'D' ? "I" + (z_n.db_c != 'I' ? z_mt_n.db_n.user_sep_s : "_") + z_n.system_s + (z_n.db_c != 'I' ? z_mt_n.db_n.user_sep_s : "_") : "") + z_n.substring_s(z_n.real_test_s, 0, 1);
                    if (z_n.db_c == 'P') {
                        s_s = z_n.lower_s(s_s);
                    }
                    loop_i = string_step_i;
                    break;
                }
                case "_DB_I_ERROR": {
                    s_s = z_n.db_i_error_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_DB_SOFT": {
                    s_s = z_n.db_soft_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_DRIVES": {
                    s_s = z_n.drives_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_E": {
                    s_s = z_mt_n.db_n.e_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_EC": {
                    s_s = z_mt_n.db_n.ec_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_EDIT": {
                    s_s = edit_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_EDIT_ERROR": {
                    s_s = edit_error_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_ENVIRONMENT": {
                    s_s = environment_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_ERROR": {
                    s_s = z_n.err_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_EXE_NAME": {
                    s_s = z_n.exe_name_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_EXE_OPTION": {
                    s_s = z_n.exe_option_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_EXE_PARAM": {
                    s_s = z_n.exe_param_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_EXE_PATH": {
                    s_s = z_n.exe_path_s;
                    loop_i = string_step_i;
                    break;
                }
                // The _FIND_* values, _FOR and _FROM go through number_step_i, so the caller
                // always receives them with type '+'.
                case "_FIND_CHAR": {
                    s_s = find_char_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FIND_CHAR_NOT": {
                    s_s = find_char_not_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FIND_CHAR_LAST": {
                    s_s = find_char_last_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FIND_CHAR_LAST_NOT": {
                    s_s = find_char_last_not_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FIND_COUNT": {
                    s_s = find_count_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FIND_REPEAT": {
                    s_s = find_repeat_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FIND_STRING": {
                    s_s = find_string_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FIND_STRING_NOT": {
                    s_s = find_string_not_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FIND_STRING_LAST": {
                    s_s = find_string_last_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FIND_STRING_LAST_NOT": {
                    s_s = find_string_last_not_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FOR": {
                    s_s = z_mt_n.db_n.for_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_FROM": {
                    s_s = z_mt_n.db_n.from_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_PART": {
                    s_s = z_n.part_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PI": {
                    // _PI is a fixed 15-digit text returned with number type.
                    s_s = "3.14159265358979";
                    loop_i = number_step_i;
                    break;
                }
                case "_SETUP": {
                    s_s = z_n.setup_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SPACE": {
                    s_s = space_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SPACE_ERASE": {
                    s_s = space_erase_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL": {
                    s_s = z_n.sql_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL_FILE": {
                    // _SQL_FILE is job_s followed by the hour and minute texts. _HHMM below is the
                    // same without the job.
                    s_s = z_n.job_s + z_n.hh_s + z_n.mm_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL_FILE_COUNT": {
                    s_s = string.Concat("", file_record_cnt);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_FILE_COLUMN": {
                    s_s = string.Concat("", file_column_cnt);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_OLD": {
                    s_s = z_n.sql_old_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_FRAMEWORK": {
                    s_s = string.Concat("", z_n.FRAMEWORK_C);
                    loop_i = string_step_i;
                    break;
                }
                case "_FROM_WORK": {
                    s_s = "";
                    loop_i = number_step_i;
                    break;
                }
                case "_FROM_COUNT": {
                    // _FROM_COUNT is the entry count of join_a, which is also the upper bound
                    // checked for _FROMn further down.
                    s_s = string.Concat("", z_n.count(join_a));
                    loop_i = number_step_i;
                    break;
                }
                case "_FROM_DUAL": {
                    // _FROM_DUAL replaces every "*" in db_n.from_dual_s with system_s followed by
                    // the first letter of real_test_s.
                    s_s = z_n.replace_s(z_mt_n.db_n.from_dual_s, "*", z_n.system_s + z_n.substring_s(z_n.real_test_s, 0, 1));
                    loop_i = string_step_i;
                    break;
                }
                case "_FULL_SIZE": {
                    s_s = full_size_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_FUNC_BEGIN": {
                    s_s = z_mt_n.db_n.func_begin_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_FUNC_END": {
                    s_s = z_mt_n.db_n.func_end_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_FUNC_RETURNS": {
                    s_s = z_mt_n.db_n.func_returns_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_HAVING": {
                    s_s = having_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_HHMM": {
                    s_s = z_n.hh_s + z_n.mm_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_ICHART":
                case "_IPRINT": {
                    // _ICHART and _IPRINT return the fixed text "mono".
                    s_s = "mono";
                    loop_i = string_step_i;
                    break;
                }
                case "_ICHART2":
                case "_IPRINT2": {
                    // The "2" variants build a file path from the bin path, the six letters after
                    // '_' (ICHART or IPRINT), "U", the FRAMEWORK_C character and ".EXE".
                    s_s = string.Concat(z_n.get_bin_path_s(), z_n.substring_s(name_s, 1, 6), "U", z_n.FRAMEWORK_C, ".EXE");
                    loop_i = string_step_i;
                    break;
                }
                case "_INP_OUT": {
                    s_s = z_n.inp_out_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_INSTANCE": {
                    s_s = z_n.instance_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_I": {
                    s_s = z_n.get_bin_path_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_IDB_L": {
                    // _IDB_L lower-cases "I_" + system_s + "_" + real_test_s.
                    s_s = z_n.lower_s("I_" + z_n.system_s + "_" + z_n.real_test_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_IV": {
                    s_s = z_n.iv_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_JAN": {
                    s_s = jan_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_JOB": {
                    s_s = z_n.job_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_JOB_CGI": {
                    s_s = z_n.job_cgi_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_JOB_NAME": {
                    s_s = z_n.job_name_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_JOB_PERMISSION": {
                    s_s = job_permission_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL_PERMISSION": {
                    s_s = sql_permission_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_L": {
                    s_s = "{";
                    loop_i = string_step_i;
                    break;
                }
                case "_LANG": {
                    s_s = z_n.lang_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_LANG_SYSTEM": {
                    s_s = z_n.lang_system_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_LOCK1": {
                    s_s = z_mt_n.db_n.lock1_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_LOCK2": {
                    s_s = z_mt_n.db_n.lock2_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_LOGIN_ID": {
                    s_s = login_id_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_LOGIN_ID_ADMIN": {
                    s_s = z_mt_n.db_n.admin_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_LOWER": {
                    s_s = lower_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_M":
                case "_MM":
                case "_MX": {
                    // The _M and _W families all call _pmx_s with the name itself, a real/test
                    // word, an input/output code and a permission. The bare forms use the current
                    // z_n.real_test_s, and _W also uses z_n.inp_out_s. The REAL/TEST forms cut
                    // four letters after the prefix: "_M_TEST" gives substring(3,4) = "TEST", and
                    // "_MM_TEST" gives substring(4,4) = "TEST".
                    s_s = _pmx_s(name_s, z_n.real_test_s, "", job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_M_REAL":
                case "_M_TEST": {
                    s_s = _pmx_s(name_s, z_n.substring_s(name_s, 3, 4), "", job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_MM_REAL":
                case "_MM_TEST": {
                    s_s = _pmx_s(name_s, z_n.substring_s(name_s, 4, 4), "", job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_MENU_KIND": {
                    s_s = z_n.menu_kind_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_MENU_PERMISSION": {
                    s_s = z_n.menu_permission_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_MENU_SECURITY": {
                    s_s = z_n.menu_security_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_N": {
                    s_s = z_mt_n.db_n.n_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_NEXT": {
                    s_s = next_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_NEW_LINE": {
                    s_s = z_n.new_line_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_NOW_DATE": {
                    s_s = z_mt_n.db_n.now_date_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_NOW0": {
                    s_s = z_mt_n.db_n.now0_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_NOW8": {
                    s_s = z_mt_n.db_n.now8_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_NOW17": {
                    s_s = z_mt_n.db_n.now17_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O": {
                    s_s = o_o_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_INSERT":
                case "_O_INSERT2":
                case "_O_UPDATE_ADD":
                case "_O_UPDATE_ADD2":
                case "_O_UPDATE_CHANGE":
                case "_O_UPD_CHA":
                case "_O_UPDATE_CHANGE2":
                case "_O_UPD_CHA2": {
                    // These exact names, without parentheses, call o_insert_update_s with the
                    // name. The parenthesised forms further down first store their arguments in
                    // o_insert_update_sx and then make the same call.
                    s_s = o_insert_update_s(name_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_O_DATA": {
                    s_s = z_mt_n.db_n.o_data_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_DATA_SQL": {
                    s_s = z_mt_n.db_n.o_data_sql_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_DEFAULT": {
                    s_s = z_mt_n.db_n.o_default_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_ELSE": {
                    // _O_ELSE closes the current block with db_n.o_end_s and then opens "ELSE
                    // BEGIN". _O_IF_END joins o_end_s and o_end_if_s with a space.
                    s_s = z_mt_n.db_n.o_end_s + "  ELSE BEGIN ";
                    loop_i = string_step_i;
                    break;
                }
                case "_O_END": {
                    s_s = z_mt_n.db_n.o_end_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_END_IF": {
                    s_s = z_mt_n.db_n.o_end_if_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_EQUAL": {
                    s_s = z_mt_n.db_n.o_equal_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_FD": {
                    s_s = z_mt_n.db_n.o_fd_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_FROM": {
                    s_s = z_mt_n.db_n.o_from_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_FS": {
                    s_s = z_mt_n.db_n.o_fs_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_IF": {
                    s_s = z_mt_n.db_n.o_if_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_IF_END": {
                    s_s = z_mt_n.db_n.o_end_s + " " + z_mt_n.db_n.o_end_if_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_IN1": {
                    s_s = z_mt_n.db_n.o_in1_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_IN2": {
                    s_s = z_mt_n.db_n.o_in2_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_INTO": {
                    s_s = o_into_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_NEW": {
                    s_s = z_mt_n.db_n.o_new_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_OLD": {
                    s_s = z_mt_n.db_n.o_old_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_DECLARE": {
                    s_s = z_mt_n.db_n.o_declare_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_SET": {
                    s_s = z_mt_n.db_n.o_set_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_SQL": {
                    s_s = o_sql_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_THEN": {
                    s_s = z_mt_n.db_n.o_then_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_WD": {
                    s_s = z_mt_n.db_n.o_wd_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_WHERE": {
                    // _O_WHERE appends the Z_CANCEL=' ' condition to o_where_s, and _O_WHERE2
                    // returns o_where_s alone.
                    s_s = o_where_s + " AND Z_CANCEL=' '";
                    loop_i = string_step_i;
                    break;
                }
                case "_O_WHERE2": {
                    s_s = o_where_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_O_WS": {
                    s_s = z_mt_n.db_n.o_ws_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_OBJECT_AS": {
                    s_s = z_mt_n.db_n.object_as_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_OBJECT_BEGIN": {
                    s_s = z_mt_n.db_n.object_begin_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_OBJECT_END": {
                    s_s = z_mt_n.db_n.object_end_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_OBJECT_MAIN": {
                    s_s = z_mt_n.db_n.object_main_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_ORDER_COUNT": {
                    // _ORDER_COUNT uses order_count when it is nonzero, and otherwise
                    // count(data_a)-1, leaving element 0 out. The numbered names such as _NAMEn
                    // and _ORDERn likewise start at index 1.
                    s_s = string.Concat("", order_count != 0 ? order_count : z_n.count(data_a) - 1);
                    loop_i = number_step_i;
                    break;
                }
                case "_OS": {
                    s_s = string.Concat("", z_n.os_c);
                    loop_i = string_step_i;
                    break;
                }
                case "_OS_DRIVE": {
                    s_s = z_n.os_drive_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_OS_VERSION": {
                    s_s = z_n.os_ver_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_P": {
                    s_s = z_n.dir_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PASS_DAY": {
                    // _PASS_DAY is the two characters at positions 6 and 7 of z_mt_n.pass_date_s,
                    // or "" when that field is empty.
                    s_s = !z_n.equal_b(z_mt_n.pass_date_s, "") ? z_n.substring_s(z_mt_n.pass_date_s, 6, 2) : "";
                    loop_i = string_step_i;
                    break;
                }
                case "_PASSWORD": {
                    s_s = z_n.password_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PASSWORD64_CHECK": {
                    s_s = z_n.password64_check_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PASSWORD_LINK": {
                    s_s = z_n.password_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PAGE_SW": {
                    s_s = z_n.page_sw_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PATH": {
                    s_s = z_n.get_tmp_path_s("");
                    loop_i = string_step_i;
                    break;
                }
                case "_PERMISSION": {
                    // _PERMISSION, _PERSON, _SECURITY, _PERSON_NAME and _PERSON_ADMIN fail with
                    // "not ready" while sw_security_b is false, instead of returning whatever the
                    // person fields hold.
                    if (!sw_security_b) {
                        z_n.err_s = "not ready (" + name_s + ")";
                        return false;
                    }
                    s_s = z_n.person_permission_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PERSON": {
                    if (!sw_security_b) {
                        z_n.err_s = "not ready (" + name_s + ")";
                        return false;
                    }
                    s_s = z_n.person_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SECURITY": {
                    if (!sw_security_b) {
                        z_n.err_s = "not ready (" + name_s + ")";
                        return false;
                    }
                    s_s = z_n.person_security_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PERSON_NAME": {
                    if (!sw_security_b) {
                        z_n.err_s = "not ready (" + name_s + ")";
                        return false;
                    }
                    s_s = z_n.person_name_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PP": {
                    s_s = z_n.menu_permission_s + z_n.part_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PP1": {
                    s_s = z_n.menu_permission_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PP2": {
                    s_s = z_n.part_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PROC": {
                    s_s = z_mt_n.db_n.proc_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PROC_L": {
                    s_s = z_mt_n.db_n.proc_l_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PROC_R": {
                    s_s = z_mt_n.db_n.proc_r_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_PROGRAM_COUNT": {
                    // The count arrays are read by slot. Slot 0 serves _SQL_COUNT, _SQL_COLUMN and
                    // _SQL_VALUE_n; slot 1 serves _SQL1_*; slot 2 _SQL2_*; slot 3 _PROGRAM_COUNT;
                    // slot 4 _SQL_SET_*; slot 5 _SQL_REPEAT_*.
                    s_s = string.Concat("", sql_record_cnt_ix[3]);
                    loop_i = number_step_i;
                    break;
                }
                case "_PROGRAM_NO": {
                    s_s = string.Concat("", z_n.count(z_mt_n.program_list_n.a));
                    loop_i = number_step_i;
                    break;
                }
                case "_Q": {
                    s_s = "?";
                    loop_i = string_step_i;
                    break;
                }
                case "_R": {
                    s_s = "}";
                    loop_i = string_step_i;
                    break;
                }
                case "_RAND()": {
                    // "_RAND()" is matched here as an exact name, so it never reaches the
                    // function-call parsing below. db_n.rand_s is wrapped in the same
                    // cast_oracle1_s/cast_oracle2_s pair that flagged keyword functions use.
                    s_s = z_mt_n.db_n.cast_oracle1_s + z_mt_n.db_n.rand_s + z_mt_n.db_n.cast_oracle2_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_RANDOM": {
                    // _RANDOM passes the random_i field to z_mt_n.random_s and returns the text
                    // with number type.
                    s_s = z_mt_n.random_s(random_i);
                    loop_i = number_step_i;
                    break;
                }
                case "_READ1_DATA": {
                    s_s = read_nx[0].data_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_READ2_DATA": {
                    s_s = read_nx[1].data_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_REAL_TEST": {
                    s_s = z_n.real_test_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_REAL_TEST_L": {
                    s_s = z_n.lower_s(z_n.real_test_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_RECEIVE_LANG": {
                    s_s = z_n.receive_lang_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_RECEIVE_SYSTEM": {
                    s_s = z_n.receive_system_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_RECEIVE_JOB": {
                    s_s = z_n.receive_job_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_RECEIVE_PERSON": {
                    s_s = z_n.receive_person_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_RECEIVE_COMPUTER_NAME": {
                    s_s = z_n.receive_computer_name_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_RECEIVE": {
                    s_s = z_n.receive_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_RECEIVE_SW": {
                    s_s = z_n.receive_sw_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_REGISTRY": {
                    s_s = z_n.registry_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_REPEAT": {
                    s_s = z_mt_n.db_n.repeat_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_S": {
                    s_s = "#";
                    loop_i = string_step_i;
                    break;
                }
                case "_PERSON_ADMIN": {
                    if (!sw_security_b) {
                        z_n.err_s = "not ready (" + name_s + ")";
                        return false;
                    }
                    // _PERSON_ADMIN returns person_security_s in two cases: when it matches PERSON
                    // or ADMIN while menu_permission_s matches "ZZZZ" or person_permission_s, or
                    // when it matches GUEST. Any other combination gives "". The result is typed
                    // '+' either way.
                    if ((z_n.equal_b(z_n.person_security_s, "PERSON", "ADMIN") && z_n.equal_b(z_n.menu_permission_s, "ZZZZ", z_n.person_permission_s)) || z_n.equal_b(z_n.person_security_s, "GUEST")) {
                        s_s = z_n.person_security_s;
                    }
                    else {
                        s_s = "";
                    }
                    loop_i = number_step_i;
                    break;
                }
                case "_SERVER": {
                    // _SERVER swaps '-' for '_' in server_name_s, as _COMPUTER does for the
                    // machine name.
                    s_s = z_n.replace_s(z_n.server_name_s, '-', '_');
                    loop_i = string_step_i;
                    break;
                }
                case "_SERVER_NAME": {
                    s_s = z_n.server_name_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SET": {
                    s_s = z_n.set_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SET1": {
                    s_s = "" + z_mt_n.db_n.set1_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SET2": {
                    s_s = "" + z_mt_n.db_n.set2_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SPLIT_COUNT": {
                    s_s = string.Concat("", z_n.split_count);
                    loop_i = number_step_i;
                    break;
                }
                case "_SPLIT_CHAR_COUNT": {
                    s_s = string.Concat("", split_char_count);
                    loop_i = number_step_i;
                    break;
                }
                case "_SPLIT_FORM_COUNT": {
                    s_s = string.Concat("", split_form_count);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_1_UPDATE": {
                    s_s = string.Concat("", z_n.db_record_cnt);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_CHAR_SET": {
                    s_s = z_mt_n.db_n.sql_char_set_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL_COUNT": {
                    s_s = string.Concat("", sql_record_cnt_ix[0]);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_COUNT_123": {
                    s_s = string.Concat("", z_n.sql_count_123);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_COLUMN": {
                    s_s = string.Concat("", sql_column_cnt_ix[0]);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_DATETIME": {
                    s_s = z_mt_n.db_n.sql_date_time_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL_LENGTH": {
                    s_s = z_mt_n.db_n.sql_length_s;
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_NCHAR": {
                    s_s = z_mt_n.db_n.sql_nchar_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL_NULL": {
                    s_s = z_mt_n.db_n.sql_null_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL_NVARCHAR": {
                    s_s = z_mt_n.db_n.sql_nvarchar_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL_REPEAT_COUNT": {
                    s_s = string.Concat("", sql_record_cnt_ix[5]);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_REPEAT_COLUMN": {
                    s_s = string.Concat("", sql_column_cnt_ix[5]);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_SET_COUNT": {
                    s_s = string.Concat("", sql_record_cnt_ix[4]);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_SET_COLUMN": {
                    s_s = string.Concat("", sql_column_cnt_ix[4]);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL_VARCHAR": {
                    s_s = z_mt_n.db_n.sql_varchar_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SQL1_COUNT": {
                    s_s = string.Concat("", sql_record_cnt_ix[1]);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL1_COLUMN": {
                    s_s = string.Concat("", sql_column_cnt_ix[1]);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL2_COUNT": {
                    s_s = string.Concat("", sql_record_cnt_ix[2]);
                    loop_i = number_step_i;
                    break;
                }
                case "_SQL2_COLUMN": {
                    s_s = string.Concat("", sql_column_cnt_ix[2]);
                    loop_i = number_step_i;
                    break;
                }
                case "_START": {
                    // _START returns data_s of element 0 of data_a, the entry that the numbered
                    // names skip.
                    s_s = ((ii_data_l)z_n.get_n(data_a, 0)).data_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_STRING_0_9": {
                    s_s = "0123456789";
                    loop_i = string_step_i;
                    break;
                }
                case "_STRING_A_Z": {
                    s_s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                    loop_i = string_step_i;
                    break;
                }
                case "_SUBSTR": {
                    s_s = z_mt_n.db_n.substr_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SYSTEM": {
                    s_s = z_n.system_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_SYSTEM_L": {
                    s_s = z_n.lower_s(z_n.system_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_SYSTEM_NAME": {
                    s_s = z_n.system_name_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_T": {
                    s_s = table_alias_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_TILDE": {
                    s_s = "~";
                    loop_i = string_step_i;
                    break;
                }
                case "_TT": {
                    s_s = "~~";
                    loop_i = string_step_i;
                    break;
                }
                case "_TABLE": {
                    // _TABLE fails through set_data_err_b when table_s is empty. Otherwise table_s
                    // is passed through z_mt_n.edit_b, and the edited text left in find_name_s.s
                    // is returned.
                    if (z_n.equal_b(table_s, "")) {
                        return set_data_err_b(s2_si);
                    }
                    z_mt_n.edit_b(find_name_s, table_s);
                    s_s = find_name_s.s;
                    loop_i = string_step_i;
                    break;
                }
                case "_TIMEOUT_CONNECT": {
                    s_s = string.Concat("", z_n.timeout_connect);
                    loop_i = number_step_i;
                    break;
                }
                case "_TIMEOUT_SQL": {
                    s_s = string.Concat("", z_n.timeout_sql);
                    loop_i = number_step_i;
                    break;
                }
                case "_TMP": {
                    s_s = string.Concat("", z_n.get_tmp_path_s(z_n.dir_s));
                    loop_i = string_step_i;
                    break;
                }
                case "_TODAY": {
                    s_s = z_mt_n.sql_n.sql_date_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_TODAY_CLIENT": {
                    // _TODAY_CLIENT and _TODAY_TIME_CLIENT format the local clock through
                    // z_n.date_time_s and keep its first 8 or 17 characters. _TODAY and
                    // _TODAY_TIME take their values from z_mt_n.sql_n instead.
                    s_s = z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(), 0), 0, 8);
                    loop_i = string_step_i;
                    break;
                }
                case "_TODAY_TIME": {
                    s_s = z_mt_n.sql_n.sql_time_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_TODAY_TIME_CLIENT": {
                    s_s = z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(), 0), 0, 17);
                    loop_i = string_step_i;
                    break;
                }
                case "_TRIM": {
                    s_s = z_n.trim_trim_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_UPPER": {
                    s_s = upper_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_URL": {
                    s_s = url_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_USER": {
                    s_s = z_n.user_name_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_USER_DOMAIN": {
                    // _USER_DOMAIN reads System.Environment.UserDomainName, the domain of the
                    // account running the process.
                    s_s = System.Environment.UserDomainName;
                    loop_i = string_step_i;
                    break;
                }
                case "_UTF8_GET": {
                    s_s = z_n.to_string_s(z_mt_n.db_n.utf8_get);
                    loop_i = number_step_i;
                    break;
                }
                case "_UTF8_SET": {
                    s_s = z_n.to_string_s(z_mt_n.db_n.utf8_set);
                    loop_i = number_step_i;
                    break;
                }
                case "_VERSION1": {
                    s_s = string.Concat("", ii_version_l.VERSION1);
                    loop_i = number_step_i;
                    break;
                }
                case "_VERSION2": {
                    s_s = string.Concat("", ii_version_l.VERSION2);
                    loop_i = number_step_i;
                    break;
                }
                case "_W":
                case "_WW":
                case "_WX": {
                    s_s = _pmx_s(name_s, z_n.real_test_s, z_n.inp_out_s, job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_W_I":
                case "_W_INP":
                case "_W_O":
                case "_W_OUT": {
                    s_s = _pmx_s(name_s, z_n.real_test_s, z_n.substring_s(name_s, 3, 1), job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_W_REAL":
                case "_W_TEST": {
                    s_s = _pmx_s(name_s, z_n.substring_s(name_s, 3, 4), z_n.inp_out_s, job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_W_REAL_I":
                case "_W_REAL_INP":
                case "_W_REAL_O":
                case "_W_REAL_OUT":
                case "_W_TEST_I":
                case "_W_TEST_INP":
                case "_W_TEST_O":
                case "_W_TEST_OUT": {
                    s_s = _pmx_s(name_s, z_n.substring_s(name_s, 3, 4), z_n.substring_s(name_s, 8, 1), job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_WW_I":
                case "_WW_INP":
                case "_WW_O":
                case "_WW_OUT": {
                    s_s = _pmx_s(name_s, z_n.real_test_s, z_n.substring_s(name_s, 4, 1), job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_WW_REAL":
                case "_WW_TEST": {
                    s_s = _pmx_s(name_s, z_n.substring_s(name_s, 4, 4), z_n.inp_out_s, job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_WW_REAL_I":
                case "_WW_REAL_INP":
                case "_WW_REAL_O":
                case "_WW_REAL_OUT":
                case "_WW_TEST_I":
                case "_WW_TEST_INP":
                case "_WW_TEST_O":
                case "_WW_TEST_OUT": {
                    s_s = _pmx_s(name_s, z_n.substring_s(name_s, 4, 4), z_n.substring_s(name_s, 9, 1), job_permission_s);
                    loop_i = string_step_i;
                    break;
                }
                case "_WHERE_AND": {
                    s_s = where_and_s;
                    // _WHERE_AND returns the current where_and_s and then sets it to "AND". Right
                    // after _WHERE## or _WHERE1 has set "WHERE", the first use yields "WHERE" and
                    // later uses yield "AND".
                    where_and_s = "AND";
                    loop_i = string_step_i;
                    break;
                }
                case "_WINDOW": {
                    s_s = z_mt_n.window_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_WMI": {
                    s_s = wmi_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_WORK": {
                    s_s = z_mt_n.work_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_WORK_TABLE": {
                    s_s = z_mt_n.work_table_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_X": {
                    s_s = z_n.x_s;
                    loop_i = string_step_i;
                    break;
                }
                case "_YEN": {
                    s_s = "\\";
                    loop_i = string_step_i;
                    break;
                }
                case "_Z_ALL_NAME": {
                    // _Z_ALL_NAME_VALUE passes "'" where _Z_ALL_NAME passes "" to the same
                    // builder. The _Z_UPDATE_* names pass ADD, CANCEL or CHANGE to
                    // z_mt_n.z_update_s.
                    s_s = z_mt_n.z_all_name_s("");
                    loop_i = string_step_i;
                    break;
                }
                case "_Z_ALL_NAME_VALUE": {
                    s_s = z_mt_n.z_all_name_s("'");
                    loop_i = string_step_i;
                    break;
                }
                case "_Z_CREATE": {
                    s_s = z_mt_n.z_create_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_Z_INSERT_NAME": {
                    s_s = z_mt_n.z_insert_name_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_Z_INSERT_VALUE": {
                    s_s = z_mt_n.z_insert_value_s();
                    loop_i = string_step_i;
                    break;
                }
                case "_Z_UPDATE_ADD": {
                    s_s = z_mt_n.z_update_s("ADD", "", "");
                    loop_i = string_step_i;
                    break;
                }
                case "_Z_UPDATE_CANCEL": {
                    s_s = z_mt_n.z_update_s("CANCEL", "", "");
                    loop_i = string_step_i;
                    break;
                }
                case "_Z_UPDATE_CHANGE": {
                    s_s = z_mt_n.z_update_s("CHANGE", "", "");
                    loop_i = string_step_i;
                    break;
                }
                case "_(SUBSTR": {
                    // "_(SUBSTR" and "_)SUBSTR" emit the opening db_n.substr_s + "(" and the
                    // closing ")" as separate names, so other text can be written between them.
                    s_s = z_mt_n.db_n.substr_s + "(";
                    loop_i = string_step_i;
                    break;
                }
                case "_)SUBSTR": {
                    s_s = ")";
                    loop_i = string_step_i;
                    break;
                }
                }
                // Names the switch did not match are tried as dialect keyword functions. j_i is
                // the first '(' at index 2 or later. Without one, the "_(" and "_)" prefixes take
                // the rest of the name as the key (i2_i 2). For "_ABS(X)" the key is
                // substring(1,3) = "ABS", and for "_(ABS" it is "ABS". start2_i is the key's
                // position in db_n.k_a, and that position also indexes s1_a, s2_a, oracle_a and
                // cnt_a.
                if (name_step_i >= loop_i) {
                    string e_s = "";
                    string f_s = "";
                    int start2_i = -1;
                    int i2_i = 1;
                    int j_i = z_n.index(name_s, '(', 2);
                    if (j_i == -1) {
                        if (z_n.starts_with_b(name_s, "_(") || z_n.starts_with_b(name_s, "_)")) {
                            i2_i = 2;
                            j_i = z_n.length(name_s);
                        }
                    }
                    if (j_i != -1) {
                        start2_i = z_n.index(z_mt_n.db_n.k_a, z_n.substring_s(name_s, i2_i, j_i - i2_i));
                    }
                    if (start2_i != -1) {
                        // e_s and f_s are the texts placed before and after the arguments. When
                        // both are empty, the key itself becomes e_s. An empty f_s means a plain
                        // call, so "(" and ")" are added, and a key "ABS" with nothing stored
                        // gives "ABS(" and ")". An oracle_a flag of 1 wraps the pair in
                        // cast_oracle1_s and cast_oracle2_s.
                        e_s = (string)z_n.get_n(z_mt_n.db_n.s1_a, start2_i);
                        f_s = (string)z_n.get_n(z_mt_n.db_n.s2_a, start2_i);
                        if (z_n.equal_b(e_s + f_s, "")) {
                            e_s = (string)z_n.get_n(z_mt_n.db_n.k_a, start2_i);
                        }
                        if (z_n.equal_b(f_s, "")) {
                            e_s += "(";
                            f_s = ")";
                        }
                        if ((int)z_n.get_n(z_mt_n.db_n.oracle_a, start2_i) == 1) {
                            e_s = z_mt_n.db_n.cast_oracle1_s + e_s;
                            f_s = f_s + z_mt_n.db_n.cast_oracle2_s;
                        }
                        // "_(key" returns only the opening text and "_)key" only the closing text,
                        // so a keyword function can enclose text written between two names.
                        if (i2_i == 2) {
                            if (z_n.starts_with_b(name_s, "_(")) {
                                s_s = e_s;
                            }
                            else {
                                s_s = f_s;
                            }
                            loop_i = string_step_i;
                        }
                    }
                    // Names ending in ')' are function calls. The chain below sets start_t_i to
                    // the index just after '(' (the prefix length). cnt1_i is the minimum number
                    // of ';'-separated arguments, or a rewrite mode when negative: -1 _O_IF, -2
                    // _O_SET, -5 _O_SQL. e_i is 1 for the date forms and -1 for _CONTINUE; plus_i
                    // marks insert/update forms; cnt2_i marks unknown names. start_t_i later picks
                    // the builder, so prefixes of equal length share a branch.
                    if (name_step_i >= loop_i && z_n.ends_with_b(name_s, ")")) {
                        int start_t_i = 0;
                        int e_i = 0;
                        int cnt1_i = 1;
                        int cnt2_i = 0;
                        int plus_i = 0;
                        if (start2_i != -1) {
                            start_t_i = j_i + 1;
                            // A keyword function found in k_a takes its argument text from just
                            // after its '(' and its minimum argument count from db_n.cnt_a.
                            cnt1_i = (int)z_n.get_n(z_mt_n.db_n.cnt_a, start2_i);
                        }
                        else if (z_n.starts_with_b(name_s, "_CONCAT(")) {
                            start_t_i = 8;
                            cnt1_i = 2;
                        }
                        else if (z_n.starts_with_b(name_s, "_CONTINUE(")) {
                            start_t_i = 10;
                            e_i = -1;
                        }
                        else if (z_n.starts_with_b(name_s, "_DATE(")) {
                            start_t_i = 6;
                            e_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_DAY_CHAR(")) {
                            start_t_i = 10;
                            cnt1_i = 2;
                        }
                        else if (z_n.starts_with_b(name_s, "_DAY_DATE(")) {
                            start_t_i = 10;
                            cnt1_i = 2;
                            e_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_DIV(")) {
                            start_t_i = 5;
                            cnt1_i = 2;
                        }
                        else if (z_n.starts_with_b(name_s, "_FIND(")) {
                            start_t_i = 6;
                            cnt1_i = 2;
                        }
                        else if (z_n.starts_with_b(name_s, "_FUNC(")) {
                            start_t_i = 6;
                        }
                        else if (z_n.starts_with_b(name_s, "_INPUT(")) {
                            start_t_i = 7;
                            cnt1_i = 3;
                        }
                        else if (z_n.starts_with_b(name_s, "_L(")) {
                            start_t_i = 3;
                        }
                        else if (z_n.starts_with_b(name_s, "_MOD(")) {
                            start_t_i = 5;
                            cnt1_i = 2;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_IF(")) {
                            start_t_i = 6;
                            cnt1_i = -1;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_INSERT(")) {
                            start_t_i = 10;
                            cnt1_i = 1;
                            plus_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_INSERT2(")) {
                            start_t_i = 11;
                            cnt1_i = 1;
                            plus_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_INTO(")) {
                            start_t_i = 8;
                            cnt1_i = 2;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_SET(")) {
                            start_t_i = 7;
                            cnt1_i = -2;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_SQL(")) {
                            start_t_i = 7;
                            cnt1_i = -5;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_UPDATE_ADD(")) {
                            start_t_i = 14;
                            cnt1_i = 1;
                            plus_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_UPDATE_ADD2(")) {
                            start_t_i = 15;
                            cnt1_i = 1;
                            plus_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_UPDATE_CHANGE(")) {
                            start_t_i = 17;
                            cnt1_i = 1;
                            plus_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_UPD_CHA(")) {
                            start_t_i = 11;
                            cnt1_i = 1;
                            plus_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_UPDATE_CHANGE2(")) {
                            start_t_i = 18;
                            cnt1_i = 1;
                            plus_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_O_UPD_CHA2(")) {
                            start_t_i = 12;
                            cnt1_i = 1;
                            plus_i = 1;
                        }
                        else if (z_n.starts_with_b(name_s, "_P(")) {
                            start_t_i = 3;
                        }
                        else if (z_n.starts_with_b(name_s, "_R(")) {
                            start_t_i = 3;
                            cnt1_i = 3;
                        }
                        else if (z_n.starts_with_b(name_s, "_REPEAT(")) {
                            start_t_i = 8;
                            cnt1_i = 2;
                        }
                        else if (z_n.starts_with_b(name_s, "_ROUNDUP(")) {
                            start_t_i = 9;
                            cnt1_i = 2;
                        }
                        else if (z_n.starts_with_b(name_s, "_SUBSTR(")) {
                            start_t_i = 8;
                            cnt1_i = 3;
                        }
                        else if (z_n.starts_with_b(name_s, "_WEEK_CHAR(")) {
                            start_t_i = 11;
                        }
                        else if (z_n.starts_with_b(name_s, "_WEEK_DATE(")) {
                            start_t_i = 11;
                            e_i = 1;
                        }
                        else {
                            // Any other "_NAME(...)" becomes a pass-through call, so "_FOO(A;B)"
                            // yields "FOO(A,B)" after its arguments are resolved.
                            start_t_i = z_n.index(name_s, '(') + 1;
                            cnt2_i = 1;
                        }
                        // function_s is the text between the prefix and the final ')', such as
                        // "A;B" for "_DIV(A;B)". Since name_s was upper-cased, argument text is
                        // already upper-case here.
                        string function_s = z_n.substring_s(name_s, start_t_i, z_n.length(name_s) - start_t_i - 1);
                        /* start_i:notation simple patturn or function, cnt2: count is not start_i function then 1 */
                        if (cnt2_i == 0 && start_t_i == 3) {
                            if (z_n.starts_with_b(name_s, "_L(")) {
                                s_s = z_n.lower_s(function_s);
                                loop_i = string_step_i;
                            }
                            else if (z_n.starts_with_b(name_s, "_P(")) {
                                s_s = z_n.upper_s(z_n.substring_s(function_s, 0, 1)) + z_n.lower_s(z_n.substring_s(function_s, 1));
                                loop_i = string_step_i;
                            }
                        }
                        if (name_step_i >= loop_i) {
                            /* data name */
                            if (z_n.starts_with_b(function_s, "(") && z_n.ends_with_b(function_s, ")") && z_n.index(function_s, ';') == -1 && z_n.index(function_s, ' ') == -1) {
                                ii_zz_l s1_i = new ii_zz_l();
                                ii_zz_l type1_i = new ii_zz_l();
                                bool b = get_data_b(s1_i, type1_i, z_n.substring_s(function_s, 1, z_n.length(function_s) - 2));
                                if (b) {
                                    function_s = s1_i.s;
                                }
                                else {
                                    z_n.err_s = "not found (data name) " + function_s + " (" + name_s + ")";
                                    return false;
                                }
                            }
                            // _CONTINUE( appends its text to continue_s and outputs nothing. The
                            // next call prefixes its own argument text with continue_s and clears
                            // it, so after "_CONTINUE(X;)" the call "_CONCAT(Y)" sees "X;Y", two
                            // arguments. This lets one argument list span several names.
                            if (e_i == -1) {
                                continue_s += function_s;
                                s_s = "";
                                loop_i = string_step_i;
                            }
                            else {
                                /* continue_s */
                                function_s = continue_s + function_s;
                                continue_s = "";
                                // The negative modes copy function_s into result_s while rewriting
                                // one-letter qualifiers: C., F. or W. at the start or after a
                                // character from sep_s. The letter and dot are dropped. F. inserts
                                // o_fs_s in mode -5 and o_fd_s otherwise; W. inserts o_ws_s or
                                // o_wd_s the same way; C. inserts nothing.
                                if (cnt1_i < 0) {
                                    string name1_s = "";
                                    string name2_s = "";
                                    string result_s = "";
                                    string sep_s = " ()+-*/%=<>!,;:";
                                    int k_i = 0;
                                    int q_i = 0;
                                    int dot_i;
                                    // _O_SQL empties o_sql_s before the rewrite, so after the
                                    // final branch it holds " " plus this call's result.
                                    if (cnt1_i == -5) {
                                        o_sql_s = "";
                                    }
                                    if (cnt1_i == -2) {
                                        // _O_SET turns each "(=)" into db_n.o_from_s before
                                        // qualifiers are rewritten.
                                        function_s = z_n.replace_s(function_s, "(=)", z_mt_n.db_n.o_from_s);
                                    }
                                    // Scanning starts at index 1, so the letter before a dot
                                    // always exists. For _O_SET with "W.QTY=F.", the dot at 1
                                    // follows W at the start: it adds o_wd_s and remembers "QTY"
                                    // in name1_s. The dot at 7 follows F after '=': it adds "QTY="
                                    // and o_fd_s and, being last, repeats name1_s. result_s is
                                    // then o_wd_s + "QTY=" + o_fd_s + "QTY".
                                    for (dot_i = 1; dot_i < z_n.length(function_s); dot_i++) {
                                        if (z_n.get_c(function_s, dot_i) == '.') {
                                            k_i = 0;
                                            name2_s = "";
                                            if (z_n.equal_b(z_n.to_upper_c(z_n.get_c(function_s, dot_i - 1)), 'C', 'F', 'W') && (dot_i == 1 || z_n.index(sep_s, z_n.get_c(function_s, dot_i - 2)) != -1)) {
                                                k_i = 1;
                                                if (z_n.to_upper_c(z_n.get_c(function_s, dot_i - 1)) == 'F') {
                                                    name2_s = -5 >= cnt1_i ? z_mt_n.db_n.o_fs_s : z_mt_n.db_n.o_fd_s;
                                                }
                                                else if (z_n.to_upper_c(z_n.get_c(function_s, dot_i - 1)) == 'W') {
                                                    name2_s = -5 >= cnt1_i ? z_mt_n.db_n.o_ws_s : z_mt_n.db_n.o_wd_s;
                                                }
                                                result_s = result_s + z_n.substring_s(function_s, q_i, dot_i - k_i - q_i) + name2_s;
                                                q_i = dot_i + 1;
                                                if (dot_i + 1 == z_n.length(function_s) || z_n.index(sep_s, z_n.get_c(function_s, dot_i + 1)) != -1) {
                                                    result_s += name1_s;
                                                }
                                                else {
                                                    int j2_i = q_i;
                                                    for (; j2_i < z_n.length(function_s); j2_i++) {
                                                        if (z_n.index(sep_s, z_n.get_c(function_s, j2_i)) != -1) {
                                                            break;
                                                        }
                                                    }
                                                    name1_s = z_n.substring_s(function_s, q_i, j2_i - q_i);
                                                }
                                            }
                                        }
                                    }
                                    // The text after the last qualifier is appended unchanged.
                                    // _O_IF then wraps the result as o_if_s, result, o_then_s, "
                                    // BEGIN", and _O_SET wraps it as o_set_s, result, ";".
                                    result_s += z_n.substring_s(function_s, q_i);
                                    if (cnt1_i == -1) {
                                        s_s = z_mt_n.db_n.o_if_s + result_s + z_mt_n.db_n.o_then_s + " BEGIN";
                                    }
                                    else if (cnt1_i == -2) {
                                        s_s = z_mt_n.db_n.o_set_s + result_s + ";";
                                    }
                                    else {
                                        s_s = result_s;
                                        o_sql_s = o_sql_s + " " + result_s;
                                    }
                                    loop_i = string_step_i;
                                }
                                else {
                                    // The positive modes split arguments on ';'. Fewer than cnt1_i
                                    // gives "under (parameter count)". Extra arguments are
                                    // accepted, and _FUNC, _CONCAT, _O_INTO, keyword and
                                    // pass-through calls use them all. Each argument is trimmed.
                                    string[] point_sx = z_n.split_sx(function_s, ';');
                                    int point_cnt_i = z_n.count(point_sx);
                                    if (point_cnt_i < cnt1_i) {
                                        z_n.err_s = "under (parameter count) (" + point_cnt_i + "<" + cnt1_i + ")(" + name_s + ")";
                                        return false;
                                    }
                                    string[] function_sx = new string[point_cnt_i];
                                    int point_i;
                                    for (point_i = 0; point_i < point_cnt_i; point_i++) {
                                        point_sx[point_i] = z_n.trim_s(point_sx[point_i]);
                                        // "(name)" is replaced by that item's value. "\"name\"" is
                                        // replaced by the value quoted as an SQL literal:
                                        // z_mt_n.sql_string_s inside single quotes.
                                        if ((z_n.starts_with_b(point_sx[point_i], "(") && z_n.ends_with_b(point_sx[point_i], ")")) || (z_n.starts_with_b(point_sx[point_i], "\"") && z_n.ends_with_b(point_sx[point_i], "\""))) {
                                            ii_zz_l s1_i = new ii_zz_l();
                                            ii_zz_l type1_i = new ii_zz_l();
                                            bool b = get_data_b(s1_i, type1_i, z_n.substring_s(point_sx[point_i], 1, z_n.length(point_sx[point_i]) - 2));
                                            if (b) {
                                                function_sx[point_i] = s1_i.s;
                                            }
                                            else {
                                                z_n.err_s = "not found (data name) " + point_sx[point_i] + " (" + name_s + ")";
                                                return false;
                                            }
                                            if (z_n.starts_with_b(point_sx[point_i], "\"") && z_n.ends_with_b(point_sx[point_i], "\"")) {
                                                function_sx[point_i] = "'" + z_mt_n.sql_string_s(function_sx[point_i]) + "'";
                                            }
                                        }
                                        else {
                                            function_sx[point_i] = point_sx[point_i];
                                        }
                                        // An argument that starts with '.' after resolution gets
                                        // table_alias_s in front, so ".QTY" with alias "T" becomes
                                        // "T.QTY". _R( is exempt because its arguments are plain
                                        // replace texts.
                                        if (!z_n.starts_with_b(name_s, "_R(") && z_n.starts_with_b(function_sx[point_i], ".")) {
                                            function_sx[point_i] = table_alias_s + function_sx[point_i];
                                        }
                                    }
                                    // The insert/update forms hand the argument array to
                                    // o_insert_update_s through the o_insert_update_sx field,
                                    // passing the name without its '(' (for example "_O_INSERT").
                                    if (plus_i != 0) {
                                        o_insert_update_sx = function_sx;
                                        s_s = o_insert_update_s(z_n.substring_s(name_s, 0, start_t_i - 1));
                                        loop_i = string_step_i;
                                    }
                                    else if (cnt2_i == 1) {
                                        s_s = z_n.substring_s(name_s, 1, start_t_i - 1) + function_sx[0];
                                        for (point_i = 1; point_i < z_n.count(function_sx); point_i++) {
                                            s_s = s_s + "," + function_sx[point_i];
                                        }
                                        s_s += ")";
                                        loop_i = string_step_i;
                                    }
                                    else {
                                        if (start2_i != -1) {
                                            // _ATAN2 swaps its two arguments when db_c is 'I'.
                                            // Other keyword functions emit e_s, the comma-joined
                                            // arguments, and f_s.
                                            if (z_n.starts_with_b(name_s, "_ATAN2")) {
                                                s_s = e_s + function_sx[z_n.db_c != 'I' ? 0 : 1] + "," + function_sx[z_n.db_c != 'I' ? 1 : 0] + f_s;
                                            }
                                            else {
                                                s_s = e_s + function_sx[0];
                                                for (point_i = 1; point_i < z_n.count(function_sx); point_i++) {
                                                    s_s = s_s + "," + function_sx[point_i];
                                                }
                                                s_s += f_s;
                                            }
                                        }
                                        else if (start_t_i == 3) {
                                            // start_t_i 3 can reach this point only as _R(. In the
                                            // first argument, every occurrence of the second is
                                            // replaced by the third.
                                            s_s = z_n.replace_s(function_sx[0], function_sx[1], function_sx[2]);
                                        }
                                        else if (start_t_i == 5) {
                                            if (z_n.starts_with_b(name_s, "_DIV(")) {
                                                // _DIV and _MOD share prefix length 5. They place
                                                // their two arguments between dialect texts: div1_s,
                                                // "/", div2_s, or mod1_s, mod2_s, mod3_s.
                                                s_s = z_mt_n.db_n.div1_s + function_sx[0] + "/" + function_sx[1] + z_mt_n.db_n.div2_s;
                                            }
                                            else {
                                                s_s = z_mt_n.db_n.mod1_s + function_sx[0] + z_mt_n.db_n.mod2_s + function_sx[1] + z_mt_n.db_n.mod3_s;
                                            }
                                        }
                                        else if (start_t_i == 6) {
                                            // Length 6 covers three forms. _FUNC (cnt1_i 1) uses
                                            // its first argument as the function name, so
                                            // "_FUNC(F;A;B)" gives "F(A,B)". _FIND (cnt1_i 2)
                                            // fills find1_s..find3_s with its arguments, swapped
                                            // for db_c D, M or P. _DATE (e_i 1) passes its first
                                            // argument to func_date_s with 0.
                                            if (e_i == 0) {
                                                if (cnt1_i == 1) {
                                                    s_s = function_sx[0] + "(";
                                                    for (point_i = 1; point_i < point_cnt_i; point_i++) {
                                                        s_s = s_s + (point_i != 1 ? "," : "") + function_sx[point_i];
                                                    }
                                                    s_s += ")";
                                                }
                                                else {
                                                    s_s = z_mt_n.db_n.find1_s + (z_n.equal_b(z_n.db_c, 'D', 'M', 'P') ? function_sx[1] : function_sx[0]) + z_mt_n.db_n.find2_s + (!z_n.equal_b(z_n.db_c, 'D', 'M', 'P') ? function_sx[1] : function_sx[0]) + z_mt_n.db_n.find3_s;
                                                }
                                            }
                                            else {
                                                s_s = func_date_s(function_sx[0], 0);
                                            }
                                        }
                                        else if (start_t_i == 7) {
                                            // _INPUT(name;size;label) writes the label followed by
                                            // an HTML text box. The field name is lower-cased, and
                                            // the value is the current "#"+name item, HTML-encoded
                                            // with WebUtility.HtmlEncode. size serves as both size
                                            // and maxlength.
                                            s_s = function_sx[2] + " <input type=\"text\" name=\"" + z_n.lower_s(function_sx[0]) + "\" value=\"" + System.Net.WebUtility.HtmlEncode(get_data_s("#" + function_sx[0])) + "\" size=\"" + function_sx[1] + "\" maxlength=\"" + function_sx[1] + "\">";
                                        }
                                        else if (start_t_i == 8) {
                                            if (z_n.starts_with_b(name_s, "_REPEAT(")) {
                                                // _REPEAT(x;n) writes REPEAT(x,n), REPLICATE(x,n)
                                                // for db_c 'M', or RPAD(x,LENGTH(x)*n,x) for 'O'.
                                                // With x 'A' and n 3 the 'O' form is
                                                // "RPAD('A',LENGTH('A')*3,'A')".
                                                s_s = (z_n.db_c != 'O' ? (z_n.db_c != 'M' ? "REPEAT" : "REPLICATE") + "(" : "RPAD(" + function_sx[0] + ",LENGTH(" + function_sx[0] + ")*" + function_sx[1] + ",") + function_sx[0] + (z_n.db_c != 'O' ? "," + function_sx[1] : "") + ")";
                                            }
                                            else if (cnt1_i == 3) {
                                                // _SUBSTR(x;from;len) puts db_n.from_s and for_s
                                                // between its arguments. _CONCAT below joins any
                                                // number of arguments with c_s between cl_s and
                                                // cr_s.
                                                s_s = z_mt_n.db_n.substr_s + "(" + function_sx[0] + z_mt_n.db_n.from_s + function_sx[1] + z_mt_n.db_n.for_s + function_sx[2] + ")";
                                            }
                                            else if (z_n.starts_with_b(name_s, "_CONCAT(")) {
                                                s_s = z_mt_n.db_n.cl_s + function_sx[0];
                                                for (point_i = 1; point_i < point_cnt_i; point_i++) {
                                                    s_s = s_s + z_mt_n.db_n.c_s + function_sx[point_i];
                                                }
                                                s_s += z_mt_n.db_n.cr_s;
                                            }
                                            else {
                                                // _O_INTO reads its arguments in pairs of target and
                                                // value. A "W." target uses o_ws_s and an "F."
                                                // target uses o_fs_s, with the prefix removed. An
                                                // empty or missing value falls back to the target
                                                // name. For db_c 'M' each item is
                                                // prefix+target+"="+value; otherwise items are
                                                // values only, and the targets collect into an "INTO
                                                // ..." list.
                                                o_into_s = "";
                                                s_s = "";
                                                for (point_i = 0; point_i < point_cnt_i; point_i += 2) {
                                                    string db_s = z_mt_n.db_n.o_ws_s;
                                                    if (z_n.starts_with_b(z_n.upper_s(function_sx[point_i]), "W.")) {
                                                        function_sx[point_i] = z_n.substring_s(function_sx[point_i], 2);
                                                    }
                                                    else if (z_n.starts_with_b(z_n.upper_s(function_sx[point_i]), "F.")) {
                                                        function_sx[point_i] = z_n.substring_s(function_sx[point_i], 2);
                                                        db_s = z_mt_n.db_n.o_fs_s;
                                                    }
                                                    s_s = s_s + (!z_n.equal_b(s_s, "") ? "," : "") + (z_n.db_c != 'M' ? "" : db_s + function_sx[point_i] + "=") + (point_i + 1 < point_cnt_i && !z_n.equal_b(function_sx[point_i + 1], "") ? function_sx[point_i + 1] : function_sx[point_i]);
                                                    if (z_n.db_c != 'M') {
                                                        o_into_s = o_into_s + (!z_n.equal_b(o_into_s, "") ? "," : "INTO ") + db_s + function_sx[point_i];
                                                    }
                                                }
                                                // For db_c other than D and M, the INTO list is
                                                // appended at once and cleared. For D it stays in
                                                // o_into_s, which the _O_INTO name returns. With
                                                // db_c 'O', "_O_INTO(W.A;1;F.B;)" gives "1,B INTO "
                                                // + o_ws_s + "A," + o_fs_s + "B".
                                                if (z_n.db_c != 'D' && z_n.db_c != 'M') {
                                                    s_s = s_s + " " + o_into_s;
                                                    o_into_s = "";
                                                }
                                            }
                                        }
                                        else if (start_t_i == 9) {
                                            // _ROUNDUP(x;d) rounds up using db_n.ceil_s and
                                            // POWER(10,...). For d >= 0 it computes
                                            // ceil(x*10^d)/10^d, so 1.23 with d 1 gives
                                            // ceil(12.3)/10 = 1.3. For d < 0 it computes
                                            // ceil(x/10^-d)*10^-d, so 123.4 with -1 gives
                                            // ceil(12.34)*10 = 130.
                                            s_s = "CASE WHEN " + function_sx[1] + "<0 THEN " + z_mt_n.db_n.ceil_s + "((" + function_sx[0] + ")/POWER(10,0-(" + function_sx[1] + ")))*POWER(10,0-(" + function_sx[1] + ")) ELSE " + z_mt_n.db_n.ceil_s + "((" + function_sx[0] + ")*POWER(10," + function_sx[1] + "))/POWER(10," + function_sx[1] + ") END";
                                        }
                                        else if (start_t_i == 10) {
                                            // _DAY_CHAR and _DAY_DATE place the second argument
                                            // and the first (converted by func_date_s with e_i 0
                                            // or 1) between day1_s, day2_s and day3_s. For db_c D
                                            // or M the second argument comes first.
                                            s_s = z_mt_n.db_n.day1_s + (z_n.equal_b(z_n.db_c, 'D', 'M') ? function_sx[1] : func_date_s(function_sx[0], e_i)) + z_mt_n.db_n.day2_s + (!z_n.equal_b(z_n.db_c, 'D', 'M') ? function_sx[1] : func_date_s(function_sx[0], e_i)) + z_mt_n.db_n.day3_s;
                                        }
                                        else {
                                            // The remaining length, 11, covers _WEEK_CHAR and
                                            // _WEEK_DATE, which put the converted date between
                                            // week1_s and week2_s.
                                            s_s = z_mt_n.db_n.week1_s + func_date_s(function_sx[0], e_i) + z_mt_n.db_n.week2_s;
                                        }
                                        loop_i = string_step_i;
                                    }
                                }
                            }
                        }
                    }
                }
                if (name_step_i < loop_i) {
                    break;
                }
                i = 1;
                /* search condition _&..&name */
                if (0 < z_n.index(name_s, '&')) {
                    search_sw = -5;
                    if (i >= z_n.length(name_s)) {
                        return set_data_err_b(s2_si);
                    }
                    if (z_n.equal_b(z_n.get_c(name_s, i), 'L', 'I', 'E')) {
                        dot_s = "?";
                        search2_s = " LIKE ";
                        foreign_s = "" + z_n.get_c(name_s, i);
                    }
                    else if (z_n.get_c(name_s, i) == 'N') {
                        search_sw = 0;
                    }
                    else if (z_n.get_c(name_s, i) == 'V') {
                        dot_s = "?";
                    }
                    else {
                        return set_data_err_b(s2_si);
                    }
                    if (++i >= z_n.length(name_s)) {
                        return set_data_err_b(s2_si);
                    }
                    if (z_n.get_c(name_s, i) == 'R') {
                        if (search_sw == -5) {
                            search_sw = 0;
                            i++;
                        }
                        else {
                            return set_data_err_b(s2_si);
                        }
                    }
                    if (z_n.get_c(name_s, i) == 'C') {
                        search_sw = -9;
                        i++;
                    }
                    if (i > z_n.length(name_s)) {
                        return set_data_err_b(s2_si);
                    }
                    if (z_n.equal_b(search2_s, "")) {
                        if (z_n.get_c(name_s, i) == 'E') {
                            search2_s = "=";
                            i++;
                        }
                        else if (z_n.get_c(name_s, i) == 'G') {
                            search2_s = ">";
                            if (++i < z_n.length(name_s) && z_n.get_c(name_s, i) == 'E') {
                                search3_s = "=";
                                i++;
                            }
                        }
                        else if (z_n.get_c(name_s, i) == 'L') {
                            search2_s = "<";
                            if (++i < z_n.length(name_s)) {
                                if (z_n.get_c(name_s, i) == 'E') {
                                    search3_s = "=";
                                    i++;
                                }
                                else if (z_n.get_c(name_s, i) == 'G') {
                                    search3_s = ">";
                                    i++;
                                }
                            }
                        }
                    }
                    if (i >= z_n.length(name_s)) {
                        return set_data_err_b(s2_si);
                    }
                    if (z_n.get_c(name_s, i) != '&') {
                        return set_data_err_b(s2_si);
                    }
                    i++;
                    string dot_name_s = z_n.substring_s(name_s, i);
                    string data_name_s = z_n.substring_s(name_s, i);
                    // search_sw 0 becomes the index of the last '.', and column_s takes the text
                    // after it, or the whole name when there is no dot (-1+1 = 0). -5 resolves the
                    // column through set_alias_column_name_s, and -9 leaves it empty.
                    if (search_sw == 0) {
                        search_sw = z_n.last_index(dot_name_s, '.');
                    }
                    int sw_i = 0;
                    // For V and the LIKE kinds the right side is an item: a "$" old value first,
                    // then data_a, set_a and work_a, failing on an unknown name. The found item
                    // supplies type_c_ni and stays in data_n, so suffixes still apply after
                    // form_step_i. For N the right side is another aliased column name.
                    if (z_n.equal_b(dot_s, "?")) {
                        if (z_n.starts_with_b(dot_name_s, "$") && set_old_data_data_b(z_n.substring_s(dot_name_s, 1))) {
                            sw_i = 1;
                        }
                        if (sw_i == 0) {
                            if (set_data_data_b(dot_name_s, data_a)) {
                                sw_i = 1;
                            }
                            else if (set_data_data_b(dot_name_s, set_a)) {
                                sw_i = 1;
                            }
                            else if (set_data_data_b(dot_name_s, work_a)) {
                                sw_i = 1;
                            }
                            else {
                                return set_data_err_b(s2_si);
                            }
                        }
                    }
                    else {
                        data_name_s = z_mt_n.set_alias_column_name_s(data_name_s);
                    }
                    if (sw_i == 1) {
                        data_n = set_data_data_n;
                        type_c_ni.c = set_data_type_c;
                        data_name_s = z_mt_n.sql_data_s(data_n, foreign_s);
                    }
                    if (search_sw == -5) {
                        dot_name_s = z_mt_n.set_alias_column_name_s(dot_name_s);
                    }
                    string column_s = search_sw != -9 ? z_n.substring_s(dot_name_s, -1 > search_sw ? 0 : search_sw + 1) : "";
                    s_s = column_s + search2_s + search3_s + data_name_s;
                    loop_i = form_step_i;
                    break;
                }
                /* @data */
                if (z_n.starts_with_b(name_s, "_A_")) {
                    s_s = "";
                    if (z_n.length(name_s) == 4 && ('A' <= z_n.get_c(name_s, 3) && 'Z' >= z_n.get_c(name_s, 3))) {
                        s_s = z_n.to_string_s(z_n.get_c(name_s, 3) - 65 + 1);
                        loop_i = number_step_i;
                        break;
                    }
                    else {
                        return set_data_err_b(s2_si);
                    }
                }
                if (z_n.starts_with_b(name_s, "_A") && 2 < z_n.length(name_s)) {
                    s_s = "";
                    i = z_n.to_int(z_n.substring_s(name_s, 2), '-', 0, 1);
                    if (z_n.length(name_s) > 2 && z_n.return_b && 0 < i && 27 > i) {
                        s_s = "" + (char)(65 + i - 1);
                        loop_i = string_step_i;
                        break;
                    }
                    else {
                        return set_data_err_b(s2_si);
                    }
                }
                // _NAMEn returns name_s of data_a[n] for 1 <= n < count(data_a), and a non-numeric
                // tail is an error. "##" and "$$" give "". The same pair marks empty or reset
                // forms for _SELECT, _ORDER, _GROUP, _UNION, _FROM, _WHERE and _LEFT.
                if (z_n.starts_with_b(name_s, "_NAME")) {
                    if (z_n.equal_b(name_s, "_NAME##", "_NAME$$")) {
                        s_s = "";
                        loop_i = string_step_i;
                        break;
                    }
                    i = z_n.to_int(z_n.substring_s(name_s, 5), '-', 0, 1);
                    if (z_n.length(name_s) > 5 && z_n.return_b) {
                        if (1 > i || z_n.count(data_a) <= i) {
                            z_n.err_s = "bad number count[" + i + "]";
                            return false;
                        }
                    }
                    else {
                        return set_data_err_b(s2_si);
                    }
                    s_s = ((ii_data_l)z_n.get_n(data_a, i)).name_s;
                    loop_i = string_step_i;
                    break;
                }
                if (z_n.starts_with_b(name_s, "_SELECT")) {
                    if (z_n.equal_b(name_s, "_SELECT##", "_SELECT$$")) {
                        s_s = "SELECT ' '";
                        loop_i = string_step_i;
                        break;
                    }
                    i = z_n.to_int(z_n.substring_s(name_s, 7), '-', 0, 1);
                    if (z_n.length(name_s) > 7 && z_n.return_b) {
                        if (1 > i || z_n.count(data_a) <= i) {
                            z_n.err_s = "bad number count[" + i + "]";
                            return false;
                        }
                    }
                    else {
                        return set_data_err_b(s2_si);
                    }
                    // _SELECT1 opens "SELECT " plus the edited sql_select_s when that is set, then
                    // the column from select_s. Every other number adds "," and its column, so
                    // _SELECT1.._SELECT3 build one list.
                    s_s = (!z_n.equal_b(name_s, "_SELECT1") ? "," : "SELECT " + (!z_n.equal_b(sql_select_s, "") ? z_mt_n.edit_s(sql_select_s) + " " : "")) + select_s((ii_data_l)z_n.get_n(data_a, i));
                    loop_i = string_step_i;
                    break;
                }
                if (z_n.starts_with_b(name_s, "_O_TABLE")) {
                    // _O_TABLEn indexes o_table_sx from 1. Out of range gives the marker "?????"
                    // instead of an error.
                    i = z_n.to_int(z_n.substring_s(name_s, 8), '-', 0, 1) - 1;
                    if (0 > i || z_n.count(o_table_sx) <= i) {
                        s_s = "?????";
                    }
                    else {
                        s_s = o_table_sx[i];
                    }
                    loop_i = string_step_i;
                    break;
                }
                ii_zz_l edit_i = new ii_zz_l();
                if (z_n.starts_with_b(name_s, "_TEXT")) {
                    s_s = "";
                    i = z_n.to_int(z_n.substring_s(name_s, 5), '-', 0, 1);
                    // _TEXTn accepts n from 1 to 6 and returns text_sx[n] after z_mt_n.edit_b.
                    if (z_n.length(name_s) > 5 && z_n.return_b && 0 < i && 7 > i) {
                        z_mt_n.edit_b(edit_i, text_sx[i]);
                        s_s = edit_i.s;
                        loop_i = string_step_i;
                        break;
                    }
                    else {
                        return set_data_err_b(s2_si);
                    }
                }
                if (z_n.starts_with_b(name_s, "_EXE_PARAMETER")) {
                    s_s = "";
                    i = z_n.to_int(z_n.substring_s(name_s, 14), '-', 0, 1);
                    // _EXE_PARAMETERn returns element n-1 of z_n.parameter_sx. It gives "" when
                    // the tail is not numeric, n is out of range or the array is null, and it
                    // never fails.
                    if (z_n.return_b && 0 < i && z_n.parameter_sx != null && i - 1 < z_n.count(z_n.parameter_sx)) {
                        s_s = z_n.parameter_sx[i - 1];
                    }
                    loop_i = string_step_i;
                    break;
                }
                if (z_n.starts_with_b(name_s, "_ORDER_BY")) {
                    // _ORDER_BY1 gives "ORDER BY 1", ##/$$ give a blank, and other tails give ","
                    // plus the tail, so "_ORDER_BY3" gives ",3". It is tested before _ORDER
                    // because of the shared prefix.
                    s_s = (!z_n.equal_b(name_s, "_ORDER_BY1") ? (!z_n.equal_b(name_s, "_ORDER_BY##", "_ORDER_BY$$") ? "," + z_n.substring_s(name_s, 9) : " ") : "ORDER BY 1");
                    loop_i = string_step_i;
                    break;
                }
                if (z_n.starts_with_b(name_s, "_ORDER")) {
                    if (z_n.equal_b(name_s, "_ORDER##", "_ORDER$$")) {
                        s_s = " ";
                        order_by_s = "ORDER BY ";
                        loop_i = string_step_i;
                        break;
                    }
                    i = z_n.to_int(z_n.substring_s(name_s, 6), '-', 0, 1);
                    // _ORDERn shares order_by_s across calls. n 1 resets it to "ORDER BY ", and
                    // each emitted item is order_by_s + n + an optional " DESC", after which
                    // order_by_s becomes ",". An item whose mark3_s is "C" is skipped, and "D"
                    // adds DESC. _ORDER1 and then _ORDER2 with mark "D" give "ORDER BY 1" and ",2
                    // DESC".
                    if (z_n.length(name_s) > 6 && z_n.return_b) {
                        if (z_n.equal_b(cube_rollup_s, "")) {
                            if (i == 1) {
                                order_by_s = "ORDER BY ";
                            }
                            string desc_s = "";
                            if (z_n.count(data_a) > i) {
                                if (z_n.equal_b(((ii_data_l)z_n.get_n(data_a, i)).mark3_s, "C")) {
                                    s_s = "";
                                    loop_i = string_step_i;
                                    break;
                                }
                                else if (z_n.equal_b(((ii_data_l)z_n.get_n(data_a, i)).mark3_s, "D")) {
                                    desc_s = " DESC";
                                }
                            }
                            s_s = order_by_s + z_n.substring_s(name_s, 6) + desc_s;
                            order_by_s = ",";
                        }
                        else {
                            // When _GROUP1 has filled cube_rollup_s, _ORDER1 returns that closing
                            // text and every other _ORDERn returns "".
                            s_s = (i != 1 ? "" : cube_rollup_s);
                        }
                        loop_i = string_step_i;
                        break;
                    }
                }
                if (z_n.starts_with_b(name_s, "_GROUP")) {
                    if (z_n.equal_b(name_s, "_GROUP##", "_GROUP$$")) {
                        s_s = " ";
                        group_by_s = "GROUP BY ";
                        loop_i = string_step_i;
                        break;
                    }
                    i = z_n.to_int(z_n.substring_s(name_s, 6), '-', 0, 1);
                    if (z_n.length(name_s) > 6 && z_n.return_b) {
                        // _GROUP1 resets both group texts. With the C_CUBE or C_ROLLUP control
                        // set, it opens group_by_s with cube1_s or rollup1_s plus "(" and stores
                        // the closing text in cube_rollup_s: cube2_s/rollup2_s plus " ", or ")"
                        // when those are empty.
                        if (i == 1) {
                            cube_rollup_s = "";
                            group_by_s = "GROUP BY ";
                            if (CONTROL_IX[C_CUBE] == 1) {
                                group_by_s += !z_n.equal_b(z_mt_n.db_n.cube1_s, "") ? z_mt_n.db_n.cube1_s + "(" : "";
                                cube_rollup_s = !z_n.equal_b(z_mt_n.db_n.cube2_s, "") ? z_mt_n.db_n.cube2_s + " " : ")";
                            }
                            else if (CONTROL_IX[C_ROLLUP] == 1) {
                                group_by_s += !z_n.equal_b(z_mt_n.db_n.rollup1_s, "") ? z_mt_n.db_n.rollup1_s + "(" : "";
                                cube_rollup_s = !z_n.equal_b(z_mt_n.db_n.rollup2_s, "") ? z_mt_n.db_n.rollup2_s + " " : ")";
                            }
                        }
                        // Items whose mark4_s is not "G" emit "". The others emit group_by_s plus
                        // select_s, after which group_by_s becomes ",".
                        if (z_n.count(data_a) > i && !z_n.equal_b(((ii_data_l)z_n.get_n(data_a, i)).mark4_s, "G")) {
                            s_s = "";
                            loop_i = string_step_i;
                            break;
                        }
                        s_s = group_by_s + select_s((ii_data_l)z_n.get_n(data_a, i));
                        group_by_s = ",";
                        loop_i = string_step_i;
                        break;
                    }
                }
                if (z_n.starts_with_b(name_s, "_SQL_VALUE_")) {
                    // _SQL_VALUE_n returns element n-1 of sql0_a, or "" beyond its end. The modulo
                    // treats sql0_a as rows of sql_column_cnt_ix[0] values and takes the type from
                    // that column's item. With 3 columns, n 5 reads index 4, and the type comes
                    // from column 1 + 4 % 3 = 2. A zero column count leaves the type unchanged.
                    i = z_n.to_int(z_n.substring_s(name_s, 11), '-', 0, 1);
                    if (z_n.length(name_s) > 11 && z_n.return_b) {
                        if (1 > i) {
                            z_n.err_s = "bad _SQL_VALUE_[" + i + "]";
                            return false;
                        }
                    }
                    else {
                        return set_data_err_b(s2_si);
                    }
                    if (z_n.count(sql0_a) < i) {
                        s_s = "";
                    }
                    else {
                        s_s = (string)z_n.get_n(sql0_a, --i);
                    }
                    if (0 != sql_column_cnt_ix[0]) i = 1 + i % sql_column_cnt_ix[0];
                    if (0 != sql_column_cnt_ix[0] && z_n.count(data_a) > i) {
                        type_c_ni.c = z_n.get_c(((ii_data_l)z_n.get_n(data_a, i)).type1_s, 0);
                    }
                    loop_i = string_step_i;
                    break;
                }
                // These prefixes are decoded by total length and '_' positions. Length 8 is
                // "_MP_pppp" (permission only), and length 13 is "_MP_REAL_pppp" (real/test word
                // plus permission); these are the only shapes allowed for the M forms. The W forms
                // also accept 10 "_WP_I_pppp", 12 "_WP_INP_pppp", 15 "_WP_REAL_I_pppp" and 17
                // "_WP_REAL_INP_pppp". Parts not given come from z_n.real_test_s and
                // z_n.inp_out_s.
                if (z_n.starts_with_b(name_s, "_MP_") || z_n.starts_with_b(name_s, "_MX_") || z_n.starts_with_b(name_s, "_WP_") || z_n.starts_with_b(name_s, "_WX_")) {
                    if (z_n.length(name_s) == 8) {
                        s_s = _pmx_s(name_s, z_n.real_test_s, z_n.inp_out_s, z_n.substring_s(name_s, 4, 4));
                        loop_i = string_step_i;
                        break;
                    }
                    if (z_n.length(name_s) == 13 && z_n.get_c(name_s, 8) == '_') {
                        s_s = _pmx_s(name_s, z_n.substring_s(name_s, 4, 4), z_n.inp_out_s, z_n.substring_s(name_s, 9, 4));
                        loop_i = string_step_i;
                        break;
                    }
                    if (z_n.get_c(name_s, 2) == 'M') {
                        return set_data_err_b(s2_si);
                    }
                    if (z_n.length(name_s) == 10 && z_n.get_c(name_s, 5) == '_') {
                        s_s = _pmx_s(name_s, z_n.real_test_s, z_n.substring_s(name_s, 4, 1), z_n.substring_s(name_s, 6, 4));
                        loop_i = string_step_i;
                        break;
                    }
                    if (z_n.length(name_s) == 12 && z_n.get_c(name_s, 7) == '_') {
                        s_s = _pmx_s(name_s, z_n.real_test_s, z_n.substring_s(name_s, 4, 3), z_n.substring_s(name_s, 8, 4));
                        loop_i = string_step_i;
                        break;
                    }
                    if (z_n.length(name_s) == 15 && z_n.get_c(name_s, 8) == '_' && z_n.get_c(name_s, 10) == '_') {
                        s_s = _pmx_s(name_s, z_n.substring_s(name_s, 4, 4), z_n.substring_s(name_s, 9, 1), z_n.substring_s(name_s, 11, 4));
                        loop_i = string_step_i;
                        break;
                    }
                    if (z_n.length(name_s) == 17 && z_n.get_c(name_s, 8) == '_' && z_n.get_c(name_s, 12) == '_') {
                        s_s = _pmx_s(name_s, z_n.substring_s(name_s, 4, 4), z_n.substring_s(name_s, 9, 3), z_n.substring_s(name_s, 13, 4));
                        loop_i = string_step_i;
                        break;
                    }
                    else {
                        return set_data_err_b(s2_si);
                    }
                }
                if (z_n.starts_with_b(name_s, "_MA_")) {
                    // _MA_key reads SYSTEM_ETC for menu_permission_s + part_s and the key after
                    // "_MA_", leaving the status in the rc field. A nonzero status or no rows
                    // fails with a message naming both keys. The first row's characters 0-3 become
                    // the permission for "_MP" in _pmx_s, and characters 4-5 are appended to its
                    // result.
                    rc = z_mt_n.sql_n.sql_dbo_zzzz("SELECT SYSTEM_ETC FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE WHERE SYSTEM_KEY1='ZZZZZZ_PART2:" + z_mt_n.sql_string_s(z_n.menu_permission_s + z_n.part_s) + "' AND SYSTEM_KEY2='" + z_mt_n.sql_string_s(z_n.substring_s(name_s, 4)) + "' AND Z_CANCEL=' '");
                    if (rc != 0 || z_n.count(z_mt_n.sql_n.sql_a) == 0) {
                        z_n.err_s = "(" + name_s + ") not found ZZZZZZ_ETC_TABLE/ZZZZZZ_PART2:" + z_n.menu_permission_s + z_n.part_s + "/" + z_n.substring_s(name_s, 4);
                        return false;
                    }
                    string a_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a, 0);
                    s_s = _pmx_s("_MP", z_n.real_test_s, "", z_n.substring_s(a_s, 0, 4)) + z_n.substring_s(a_s, 4, 2);
                    loop_i = string_step_i;
                    break;
                }
                if (z_n.starts_with_b(name_s, "_UNION_ALL")) {
                    // _UNION_ALL is tested before _UNION because of the shared prefix. The 1, ##
                    // and $$ forms give "", so the first member gets no keyword.
                    if (z_n.equal_b(name_s, "_UNION_ALL1", "_UNION_ALL##", "_UNION_ALL$$")) {
                        s_s = "";
                    }
                    else {
                        s_s = "UNION ALL";
                    }
                    loop_i = string_step_i;
                    break;
                }
                if (z_n.starts_with_b(name_s, "_UNION")) {
                    if (z_n.equal_b(name_s, "_UNION1", "_UNION##", "_UNION$$")) {
                        s_s = "";
                    }
                    else {
                        s_s = "UNION";
                    }
                    loop_i = string_step_i;
                    break;
                }
                if (z_n.starts_with_b(name_s, "_FROM")) {
                    if (z_n.equal_b(name_s, "_FROM##", "_FROM$$")) {
                        s_s = " ";
                        loop_i = string_step_i;
                        break;
                    }
                    // _FROMn indexes join_a from 1 and may equal its count. z_n.x_s is set to the
                    // alias of the matching join_alias_my_a entry before edit_b runs on the join
                    // text, and the _X name in this method returns z_n.x_s.
                    i = z_n.to_int(z_n.substring_s(name_s, 5), '-', 0, 1);
                    if (z_n.length(name_s) > 5 && z_n.return_b) {
                        if (1 > i || z_n.count(join_a) < i) {
                            z_n.err_s = "over (_FROM" + i + " > _FROM_COUNT(" + z_n.count(join_a) + "))";
                            return false;
                        }
                        z_n.x_s = z_mt_n.alias_s((string)z_n.get_n(join_alias_my_a, i - 1));
                        s_s = (string)z_n.get_n(join_a, i - 1);
                        z_mt_n.edit_b(edit_i, s_s);
                        s_s = edit_i.s;
                        loop_i = string_step_i;
                        break;
                    }
                }
                if (z_n.starts_with_b(name_s, "_WHERE")) {
                    if (z_n.equal_b(name_s, "_WHERE##", "_WHERE$$")) {
                        s_s = " ";
                        where_and_s = "WHERE";
                        loop_i = string_step_i;
                        break;
                    }
                    i = z_n.to_int(z_n.substring_s(name_s, 6), '-', 0, 1);
                    // _WHEREn takes the trimmed where_s of set_a[n] for 1 <= n < count(set_a), and
                    // a blank one emits "". With "A=1" and "B=2", _WHERE1 then _WHERE2 give "
                    // WHERE(A=1)" and " AND  (B=2)". _WHERE_AND continues from the same
                    // where_and_s.
                    if (z_n.length(name_s) > 6 && z_n.return_b) {
                        if (1 > i || z_n.count(set_a) <= i) {
                            z_n.err_s = "over (_WHERE" + i + " > _SET_COUNT(" + (z_n.count(set_a) - 1) + "))";
                            return false;
                        }
                        if (i == 1) {
                            where_and_s = "WHERE";
                        }
                        if (z_n.equal_b(z_n.trim_s(((ii_data_l)z_n.get_n(set_a, i)).where_s), "")) {
                            s_s = "";
                        }
                        else {
                            s_s = " " + where_and_s + (!z_n.equal_b(where_and_s, "AND") ? "" : "  ") + "(" + z_n.trim_s(((ii_data_l)z_n.get_n(set_a, i)).where_s) + ")";
                            where_and_s = "AND";
                        }
                        loop_i = string_step_i;
                        break;
                    }
                }
                if (z_n.starts_with_b(name_s, "_LEFT")) {
                    if (z_n.equal_b(name_s, "_LEFT##", "_LEFT$$")) {
                        s_s = " ";
                        loop_i = string_step_i;
                        break;
                    }
                    i = z_n.to_int(z_n.substring_s(name_s, 5), '-', 0, 1);
                    if (z_n.length(name_s) > 5 && z_n.return_b) {
                        if (1 > i || z_n.count(data_a) <= i) {
                            z_n.err_s = "over (_LEFT" + i + " > _DATA_COUNT(" + (z_n.count(data_a) - 1) + "))";
                            return false;
                        }
                        ii_zz_l s_name_s = new ii_zz_l();
                        ii_zz_l alias_mid_i = new ii_zz_l();
                        ii_zz_l s_value_s = new ii_zz_l();
                        ii_zz_l alias_my_i = new ii_zz_l();
                        // _LEFTn builds a join only when alias_s reports alias_my_i nonzero and
                        // the other three out values zero, and dictionary_check_s starts with
                        // SECTION2, SELECT2 or LISTBOX2. Otherwise it gives "". The join text uses
                        // "?_X?" for the joined table's alias and passes through edit_b after
                        // z_n.x_s has been set from alias_s.
                        z_n.x_s = z_mt_n.alias_s(s_name_s, alias_mid_i, s_value_s, alias_my_i, (ii_data_l)z_n.get_n(data_a, i));
                        if (s_value_s.i != 0 || alias_my_i.i == 0 || alias_mid_i.i != 0 || s_name_s.i != 0) {
                            s_s = "";
                            loop_i = string_step_i;
                            break;
                        }
                        if (!z_n.starts_with_b(((ii_data_l)z_n.get_n(data_a, i)).dictionary_check_s, "SECTION2") && !z_n.starts_with_b(((ii_data_l)z_n.get_n(data_a, i)).dictionary_check_s, "SELECT2") && !z_n.starts_with_b(((ii_data_l)z_n.get_n(data_a, i)).dictionary_check_s, "LISTBOX2")) {
                            s_s = "";
                            loop_i = string_step_i;
                            break;
                        }
                        s_s = "LEFT OUTER JOIN " + ((ii_data_l)z_n.get_n(data_a, i)).dictionary_table_s + " ?_X?" + z_n.new_line_s() + " ON  " + z_mt_n.set_alias_s(z_n.trim_s(((ii_data_l)z_n.get_n(data_a, i)).name_s)) + "." + z_n.dot_string_s(((ii_data_l)z_n.get_n(data_a, i)).name_s) + "=?_X?." + ((ii_data_l)z_n.get_n(data_a, i)).dictionary_left_s;
                        z_mt_n.edit_b(edit_i, s_s);
                        s_s = edit_i.s;
                        loop_i = string_step_i;
                        break;
                    }
                }
                // The last numeric form, "_n", returns the aliased column name of data_a[n] for 1
                // <= n < count. Reserved names still unmatched after this leave the block and are
                // looked up as ordinary item names.
                i = z_n.to_int(z_n.substring_s(name_s, 1), '-', 0, 1);
                if (z_n.length(name_s) > 1 && z_n.return_b) {
                    if (1 > i || z_n.count(data_a) <= i) {
                        z_n.err_s = "bad (data count[" + i + "])";
                        return false;
                    }
                    s_s = z_mt_n.set_alias_column_name_s(((ii_data_l)z_n.get_n(data_a, i)).name_s);
                    loop_i = string_step_i;
                    break;
                }
            }
            i = 0;
            // Names shorter than two characters skip the prefix checks and go straight to the item
            // lookup.
            if (z_n.length(name_s) < 2) {
                loop_i = find_step_i;
                break;
            }
            int link_ip_i = 0;
            // "^job" becomes the fixed name "@ZZZZZZ_LINK_" + job + "_" + the first letter of
            // real_test_s + "_" + a permission. The permission is job_permission_s unless a '_' at
            // index 2 or later separates one, so "^AB_CD" gives job "AB" and permission "CD". A
            // link found this way returns "I_" + system_s + "_" + its data_s.
            if (z_n.starts_with_b(name_s, "^")) {
                link_ip_i = 1;
                /* if link job */
                int sep_i = z_n.index(name_s, '_');
                if (2 > sep_i || sep_i + 1 == z_n.length(name_s)) {
                    name_s = "@ZZZZZZ_LINK_" + z_n.substring_s(name_s, 1) + "_" + z_n.substring_s(z_n.real_test_s, 0, 1) + '_' + job_permission_s;
                }
                else {
                    name_s = "@ZZZZZZ_LINK_" + z_n.substring_s(name_s, 1, sep_i - 1) + "_" + z_n.substring_s(z_n.real_test_s, 0, 1) + '_' + z_n.substring_s(name_s, sep_i + 1);
                }
            }
            if (z_n.starts_with_b(name_s, "@")) {
                // '@' fixed names are refused when program_c is 'F'. Otherwise the name without
                // '@' is looked up in z_n.fix_a. find_name_b takes its start index from
                // find_name_i and leaves the match in find_name_data_n. With CONTROL_IX[C_ERROR]
                // nonzero, a missing name gives "" instead of an error.
                if (z_mt_n.program_c == 'F') {
                    z_n.err_s = "bad (data name file-job @..) (" + s2_si + ")";
                    return false;
                }
                else {
                    find_name_i = i;
                    bool b = find_name_b(z_n.substring_s(name_s, 1), z_n.fix_a);
                    i = find_name_i;
                    data_n = find_name_data_n;
                    if (b) {
                        if (link_ip_i == 1) {
                            s_s = "I_" + z_n.system_s + "_" + data_n.data_s;
                            loop_i = string_step_i;
                            break;
                        }
                        else {
                            loop_i = data_step_i;
                            break;
                        }
                    }
                    else if (CONTROL_IX[C_ERROR] != 0) {
                        s_s = "";
                        loop_i = string_step_i;
                        break;
                    }
                    else {
                        return set_data_err_b(s2_si);
                    }
                }
            }
            if (z_n.starts_with_b(name_s, "&")) {
                find_name_i = i;
                // '&' names are searched in table_a with the '&' kept. "&.COL" is first expanded
                // to "&" + table_alias_s + ".COL".
                bool b = find_name_b(!z_n.starts_with_b(name_s, "&.") ? name_s : "&" + table_alias_s + z_n.substring_s(name_s, 1), table_a);
                i = find_name_i;
                data_n = find_name_data_n;
                if (b) {
                    loop_i = data_step_i;
                    break;
                }
                else {
                    return set_data_err_b(s2_si);
                }
            }
            if (z_n.starts_with_b(name_s, "$")) {
                // '$' names read old values and are refused when program_c is 'T'. s_s and the
                // type are copied from the set_data_* fields before the result is tested, so on
                // success they hold the old value.
                if (z_mt_n.program_c == 'T') {
                    z_n.err_s = "bad (data name time-job $..) (" + s2_si + ")";
                    return false;
                }
                bool b = set_old_data_data_b(z_n.substring_s(name_s, 1));
                s_s = set_data_data_s;
                type_c_ni.c = set_data_type_c;
                if (b) {
                    loop_i = string_step_i;
                    break;
                }
                // Unfound $_SQL_COUNT, $_SQL_COLUMN and $_SQL_VALUE_n read an earlier program in
                // z_mt_n.program_list_n.a. The walk goes backward from count-2, leaving out the
                // last entry, skips programs whose program_s is "NOT", and uses the first other
                // one. When none qualifies, the defaults are "0" as a number and "" as a string.
                // Other unknown '$' names are errors.
                if (z_n.equal_b(name_s, "$_SQL_COUNT", "$_SQL_COLUMN") || z_n.starts_with_b(name_s, "$_SQL_VALUE_")) {
                    if (z_n.equal_b(name_s, "$_SQL_COUNT", "$_SQL_COLUMN")) {
                        s_s = "0";
                        loop_i = number_step_i;
                    }
                    else {
                        s_s = "";
                        loop_i = string_step_i;
                    }
                    for (int program_i = z_n.count(z_mt_n.program_list_n.a) - 2; 0 <= program_i; program_i--) {
                        ii_program_l program_n = (ii_program_l)z_n.get_n(z_mt_n.program_list_n.a, program_i);
                        if (z_n.equal_b(program_n.program_s, "NOT")) {
                            continue;
                        }
                        if (z_n.starts_with_b(name_s, "$_SQL_VALUE_")) {
                            i = z_n.to_int(z_n.substring_s(name_s, 12), '-', 0, 1);
                            if (z_n.length(name_s) > 12 && z_n.return_b) {
                                if (1 > i) {
                                    return set_data_err_b(s2_si);
                                }
                            }
                            else {
                                return set_data_err_b(s2_si);
                            }
                            if (z_n.count(program_n.sql0_a) >= i) {
                                s_s = (string)z_n.get_n(program_n.sql0_a, --i);
                            }
                            if (0 != program_n.sql_column_cnt_ix[0]) i = 1 + i % program_n.sql_column_cnt_ix[0];
                            if (0 != program_n.sql_column_cnt_ix[0] && z_n.count(program_n.data_a) > i) {
                                type_c_ni.c = z_n.get_c(((ii_data_l)z_n.get_n(program_n.data_a, i)).type1_s, 0);
                            }
                            break;
                        }
                        if (z_n.equal_b(name_s, "$_SQL_COUNT")) {
                            s_s = string.Concat("", program_n.sql_record_cnt_ix[0]);
                            loop_i = number_step_i;
                            break;
                        }
                        if (z_n.equal_b(name_s, "$_SQL_COLUMN")) {
                            s_s = string.Concat("", program_n.sql_column_cnt_ix[0]);
                            loop_i = number_step_i;
                            break;
                        }
                    }
                    break;
                }
                else {
                    return set_data_err_b(s2_si);
                }
            }
            if (z_n.starts_with_b(name_s, "#")) {
                // '#' common items are refused for program_c 'T' unless z_n.sw_cgi is nonzero.
                // They are searched in z_n.common_a with the '#' kept.
                if (z_mt_n.program_c == 'T' && z_n.sw_cgi == 0) {
                    z_n.err_s = "bad (data name time-job #..) (" + s2_si + ")";
                    return false;
                }
                find_name_i = i;
                bool b = find_name_b(name_s, z_n.common_a);
                i = find_name_i;
                data_n = find_name_data_n;
                if (b) {
                    loop_i = data_step_i;
                    break;
                }
                if (sw_ii == 1) {
                    z_n.err_s = "not found (data name) (#" + s2_si + ")";
                    return false;
                }
                else {
                    s_s = "";
                    loop_i = string_step_i;
                    break;
                }
            }
            if (z_n.starts_with_b(name_s, "!")) {
                // '!' names are accepted only outside 'T' programs and while now_kind_s does not
                // start with STOP. They resolve to an empty string.
                if (z_mt_n.program_c == 'T') {
                    z_n.err_s = "bad (data name time-job !..) (" + s2_si + ")";
                    return false;
                }
                if (z_n.starts_with_b(now_kind_s, "STOP")) {
                    z_n.err_s = "bad (data name STOP.. !..) (" + s2_si + ")";
                    return false;
                }
                loop_i = string_step_i;
                break;
            }
            // Every other name leaves the block with loop_i at 0 or 1 and reaches the item lookup
            // below.
            break;
        }
        if (find_step_i >= loop_i) {
            // Items are looked up in data_a, then set_a, then work_a, and the first match wins.
            // set_data_data_b leaves its result in the set_data_data_n, set_data_data_s and
            // set_data_type_c fields, which the next stage copies.
            if (set_data_data_b(name_s, data_a)) {
                loop_i = set_step_i;
            }
            else if (set_data_data_b(name_s, set_a)) {
                loop_i = set_step_i;
            }
            else if (set_data_data_b(name_s, work_a)) {
                loop_i = set_step_i;
            }
            else {
                return set_data_err_b(s2_si);
            }
        }
        if (set_step_i >= loop_i) {
            data_n = set_data_data_n;
            s_s = set_data_data_s;
            type_c_ni.c = set_data_type_c;
            loop_i = form_step_i;
        }
        // The type comes from the first character of type1_s, or ' ' when it is empty. Jumping to
        // form_step_i skips the number and string stages, so data_n stays set.
        if (data_step_i >= loop_i) {
            s_s = data_n.data_s;
            type_c_ni.c = 1 <= z_n.length(data_n.type1_s) ? z_n.get_c(data_n.type1_s, 0) : ' ';
            loop_i = form_step_i;
        }
        // The number stage forces type '+' and then falls into the string stage, which clears
        // data_n.
        if (number_step_i >= loop_i) {
            type_c_ni.c = '+';
        }
        if (string_step_i >= loop_i) {
            data_n = null;
        }
        // Without a subscript the value passes through unchanged. With one, z_n.set_unicode_s cuts
        // it using first_i, last_i (-1 when there is no second position) and unicode_start_i. The
        // suffix then applies to the cut text, so "#ABC[1;3]@LENGTH" measures the cut.
        if (form_step_i >= loop_i) {
            if (first_i.i == -1) {
                s_ni.s = s_s;
            }
            else {
                s_ni.s = z_n.set_unicode_s(s_s, first_i.i, last_i.i, unicode_start_i);
            }
            // Suffixes up to @TRIM work on any value. The later ones read attributes of data_n, so
            // for number- and string-stage names they end in set_data_err2_b, as does an unknown
            // suffix. Counting suffixes set type '+', and @SPACE leaves the type as it is.
            if (!z_n.equal_b(name_form_s, "")) {
                if (z_n.equal_b(name_form_s, "@COUNT")) {
                    // @COUNT, @FORM_LENGTH and @LENGTH measure the text with three different z_n
                    // functions: unicode_length, form_length and length.
                    s_ni.s = z_n.to_string_s(z_n.unicode_length(s_ni.s));
                    type_c_ni.c = '+';
                }
                else if (z_n.equal_b(name_form_s, "@FORM_LENGTH")) {
                    s_ni.s = z_n.to_string_s(z_n.form_length(s_ni.s));
                    type_c_ni.c = '+';
                }
                else if (z_n.equal_b(name_form_s, "@LENGTH")) {
                    s_ni.s = z_n.to_string_s(z_n.length(s_ni.s));
                    type_c_ni.c = '+';
                }
                else if (z_n.equal_b(name_form_s, "@LOWER")) {
                    s_ni.s = z_n.lower_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@UPPER")) {
                    s_ni.s = z_n.upper_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@ARG")) {
                    s_ni.s = z_n.arg_set_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@CODE")) {
                    // @CODE gives z_n.kind_code of the first character, or "1" for an empty value.
                    s_ni.s = !z_n.equal_b(s_ni.s, "") ? "" + z_n.kind_code(z_n.get_c(s_ni.s, 0)) : "1";
                    type_c_ni.c = '+';
                }
                else if (z_n.equal_b(name_form_s, "@CODE39")) {
                    s_ni.s = z_n.code39_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@DATE_GOOD")) {
                    s_ni.s = z_n.date_good_s(s_ni.s, 0);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@DATETIME")) {
                    s_ni.s = z_n.date_time_edit_s(s_ni.s, 2);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@DATETIME_GOOD")) {
                    s_ni.s = z_n.date_time_good_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@DIGIT11")) {
                    s_ni.s = z_n.digit11_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@EDIT_ERROR")) {
                    z_mt_n.edit_b(s_ni, s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@FULL_SIZE")) {
                    s_ni.s = z_n.full_size_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@JAN")) {
                    s_ni.s = z_n.jan_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@NEXT")) {
                    s_ni.s = z_n.next_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@SPACE")) {
                    // @SPACE replaces each character below the space code with a blank and keeps
                    // the length, so "A\tB" becomes "A B".
                    string source_s = s_ni.s;
                    s_ni.s = "";
                    i = 0;
                    while (i < z_n.length(source_s)) {
                        s_ni.s += ' ' <= z_n.get_c(source_s, i) ? z_n.get_c(source_s, i) : ' ';
                        i++;
                    }
                }
                else if (z_n.equal_b(name_form_s, "@SPACE_ERASE")) {
                    s_ni.s = z_n.replace_s(s_ni.s, " ", "");
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@TRIM")) {
                    s_ni.s = z_n.trim_s(s_ni.s);
                    type_c_ni.c = ' ';
                }
                else if (data_n == null) {
                    return set_data_err2_b(name_form_s);
                }
                else if (z_n.equal_b(name_form_s, "@LENGTH0")) {
                    s_ni.s = z_n.to_string_s(data_n.length0);
                    type_c_ni.c = '+';
                }
                else if (z_n.equal_b(name_form_s, "@LENGTH1")) {
                    s_ni.s = z_n.to_string_s(data_n.length1);
                    type_c_ni.c = '+';
                }
                else if (z_n.equal_b(name_form_s, "@LENGTH2")) {
                    s_ni.s = z_n.to_string_s(data_n.length2);
                    type_c_ni.c = '+';
                }
                else if (z_n.equal_b(name_form_s, "@MARK1")) {
                    s_ni.s = z_n.to_string_s(data_n.mark1_c);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@MARK2")) {
                    s_ni.s = z_n.to_string_s(data_n.mark2_c);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@MARK3")) {
                    s_ni.s = data_n.mark3_s;
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@MARK4")) {
                    s_ni.s = data_n.mark4_s;
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@OLD")) {
                    // @OLD returns data_save_s with the type taken from type1_s, the same way as
                    // the data stage.
                    s_ni.s = data_n.data_save_s;
                    type_c_ni.c = 1 <= z_n.length(data_n.type1_s) ? z_n.get_c(data_n.type1_s, 0) : ' ';
                }
                else if (z_n.equal_b(name_form_s, "@SELECT")) {
                    s_ni.s = data_n.select_s;
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@TITLE")) {
                    s_ni.s = data_n.title_s;
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@TYPE1")) {
                    s_ni.s = data_n.type1_s;
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@TYPE2")) {
                    s_ni.s = z_n.to_string_s(data_n.type2_c);
                    type_c_ni.c = ' ';
                }
                else if (z_n.equal_b(name_form_s, "@WHERE")) {
                    s_ni.s = data_n.where_s;
                    type_c_ni.c = ' ';
                }
                else {
                    return set_data_err2_b(name_form_s);
                }
            }
        }
        // Constants from step 2 also end here with true; their output was written before the
        // stages and is left untouched.
        return true;
    }
}
