/*
 * Resolves a data name from the template text into a value string and a one-character type code,
 * mostly to build SQL and page text. get_data_b handles empty names, quoted literals and number or
 * hex literals first. It then splits off an optional [from;count] slice and an @ suffix, and tries
 * built-in underscore keys, comparison specs, prefixed lookups (^, @, &, $, #, !) and last the
 * program's own data lists. A step value records how far resolution got, so the tail runs only the
 * stages still needed: list lookup, typing, slicing and suffix formatting. Several keys read and
 * change shared fields such as where_and_s, order_by_s, group_by_s, cube_rollup_s, continue_s and
 * o_into_s, so their output depends on the order in which a template uses them.
 */
using System;
public partial class ii_program_l
{
/// <summary>
/// Joins s1_si and s2_si into the name to resolve, and on success sets s_ni.s and type_c_ni.c and
/// returns true. A failure returns false, with z_n.err_s set here or through set_data_err_b(s2_si),
/// so those messages quote only the second part of the name. sw_ii matters only for # names: 1
/// makes a missing common entry an error, while any other value gives empty text. Type codes
/// written here are '-' for number literals, '+' for counts and computed numbers, ' ' for plain
/// text, or the first character of a data item's type1_s.
/// </summary>
private bool get_data_b( ii_zz_l s_ni , ii_zz_l type_c_ni , string s1_si , string s2_si , int sw_ii )
{
  string name_s = s1_si + s2_si;
  // The outputs are cleared first, so an early return, a failed one included, leaves empty text
  // and a blank type code behind.
  s_ni.s = "";
  type_c_ni.c = ' ';
  ii_data_l data_n = new ii_data_l();
  ii_zz_l from_ni = new ii_zz_l();
  // from_ni and count_ni stay at -1 unless a [from;count] slice is parsed. At output a from_ni of
  // -1 means the value goes back unsliced, and a count_ni of -1 means the slice gave no count.
  ii_zz_l count_ni = new ii_zz_l(); from_ni.i = -1; count_ni.i = -1;
  // unicode_sw is passed to set_unicode_s when slicing; a doubled ';;' inside the brackets turns
  // it to 0.
  int unicode_sw = 1;
  string value_s = "" , suffix_s = "" , key_s;
  ii_zz_l pos_ni = new ii_zz_l() , word_ni = new ii_zz_l() , delim_ni = new ii_zz_l();
  // dot_i controls how a comparison spec prints its column: -5 keeps the whole column run through
  // the alias mapper, 0 asks for a cut after the last dot, and -9 leaves the column out of the
  // output.
  data_n = new ii_data_l(); int dot_i = -5;
  // ask_s, like_s and the two operator parts are filled only while an underscore comparison spec
  // such as _VGE&AMOUNT is parsed further down.
  string ask_s = "" , like_s = "" , op1_s = "" , op2_s = "";
  // An empty name resolves to empty text and succeeds, before any slicing or suffix handling.
  if ( z_n.equal_b( name_s , "" ) )
  {
    s_ni.s = "";
  return true; }
  else if ( 1 < z_n.length( name_s ) && '\'' == z_n.get_c( name_s , 0 ) && '\'' == z_n.get_c( name_s , z_n.length( name_s ) - 1 ) )
  {
    // A name wrapped in single quotes is a literal. The outer quotes are stripped and doubled
    // quotes become one, so 'it''s' gives it's. A single quote character alone is too short to
    // count as a literal and goes on as an ordinary name.
    s_ni.s = z_n.replace_s( z_n.substring_s( name_s , 1 , z_n.length( name_s ) - 2 ) , "''" , "'" );
  return true; }
  // From here on key_s is trimmed and upper-cased, so every key match and every argument text
  // below is upper case. _L( and _P( rely on this when they re-case their argument.
  key_s = z_n.trim_s( z_n.upper_s( name_s ) );
  // Resolution stages in rising order. The single-pass while block below sets step to the stage
  // reached and breaks out. Each tail section then runs only while step is at or below its own
  // stage: step_done skips everything, step_output skips lookup and typing, step_number sets type
  // '+', and step_text and step_number both clear data_n so data-only suffixes fail.
  int step_position = 1 , step_search = 2 , step_found = 3 , step_data = 4 , step_number = 5 , step_text = 6 , step_output = 7 , step_done = 8;
  int step = 0 , work_i;
  // A '[' after at least one character starts a slice such as NAME[3;2]. The text before it
  // becomes the key, the first expression the start and the optional second the count. Text after
  // ']' is never read, so an @ suffix has to come before the '['.
  pos_ni.i = work_i = z_n.index( name_s , '[' );
  if ( 0 < work_i )
  {
    while ( true )
    {
      key_s = z_n.upper_s( z_n.trim_s( z_n.substring_s( name_s , 0 , pos_ni.i ) ) );
      pos_ni.i++;
      // If only blanks precede the '[', the name is not treated as sliced: key_s reverts to the
      // whole name, pos_ni to 0, and step stays 0 so the literal checks still run.
      if ( z_n.equal_b( key_s , "" ) )
      {
        key_s = z_n.trim_s( z_n.upper_s( name_s ) );
        pos_ni.i = 0;
      break; }
      // Reads the start expression up to ';' or ']'; delim_ni tells which of the two ended it, and
      // pos_ni is left past that delimiter.
      if ( ! z_n.word_b( word_ni , pos_ni , delim_ni , name_s , ";]" , 1 ) )
      return false;
      if ( ';' == delim_ni.c )
      {
        // Only characters below a space are skipped here, not spaces themselves. A second ';'
        // right after the first, as in NAME[3;;2], sets unicode_sw to 0 and is stepped over.
        while ( true )
            if ( z_n.length( name_s ) > pos_ni.i && ' '  > z_n.get_c( name_s , pos_ni.i ) ) pos_ni.i++; else break;
        if ( z_n.length( name_s ) > pos_ni.i && ';' == z_n.get_c( name_s , pos_ni.i ) )
        {
          unicode_sw = 0;
          pos_ni.i++;
        }
      }
      // compute_b evaluates the start text into from_ni. A start of 0 is rejected with a message
      // quoting the text; a computed -1 would later read as no slice at all.
      if ( ! compute_b( from_ni , word_ni.s ) )
      return false;
      if ( 0 == from_ni.i )
      {
        z_n.err_s = "bad (position) (" + word_ni.s + ") ";
      return false; }
      if ( ';' == delim_ni.c )
      {
        // The count is read up to ']' only when ';' ended the start; NAME[3] leaves count_ni at
        // -1.
        if ( ! z_n.word_b( word_ni , pos_ni , delim_ni , name_s , "]" , 1 ) )
        return false;
        if ( ! compute_b( count_ni , word_ni.s ) )
        return false;
      }
      // step_position marks a parsed slice, which makes the literal checks below skip and sends
      // the key into the main block.
      step = step_position;
    break; }
  }
  // Literal checks run only for names without a slice. Decimal or double text is returned exactly
  // as written with type '-', and step_done then skips slicing, suffixes and the list lookup.
  if ( 0 == step )
  {
    int hex_i = 0;
    while ( true )
    {
      z_n.to_decimal_d( name_s , '-' , z_n.decimal_d( 0 ) , 0 );
      if ( z_n.return_b )
      {
        s_ni.s = name_s;
        type_c_ni.c = '-';
        step = step_done;
      break; }
      z_n.to_double_o( name_s , 0d , 0 );
      if ( z_n.return_b )
      {
        s_ni.s = name_s;
        type_c_ni.c = '-';
        step = step_done;
      break; }
      // When neither number parse succeeds, value_s is left holding the upper-cased full name; the
      // ! branch further down returns that text unchanged.
      value_s = z_n.upper_s( name_s );
      // 0X followed by one to four more characters is a character code. Hex digits add up until
      // the first non-hex one, so 0X1F gives 16*1+15 = 31 and the single character with code 31,
      // while 0XZ stops at once and gives code 0. Longer hex text falls through as an ordinary
      // name.
      if ( z_n.starts_with_b( value_s , "0X" ) && 3 <= z_n.length( value_s ) && 6 >= z_n.length( value_s ) )
      {
        for ( i = 2
        ; z_n.length( value_s ) > i
        ; i++ )
        {
          if ( -1 == z_n.hex( z_n.get_c( value_s , i ) ) )
          break;
          hex_i = 16 * hex_i + z_n.hex( z_n.get_c( value_s , i ) );
        }
        s_ni.s = z_n.to_string_s( (char)hex_i );
        step = step_done;
      break; }
    break; }
  }
  // Runs once. Each match breaks out with step set past step_position; a name that matches nothing
  // breaks out with step still 0 or 1, which sends it to the list lookup after the block.
  while ( step_position >= step )
  {
    bool no_suffix_b;
    // An @ suffix is split off only when key_s is longer than two characters. The search starts at
    // index 1, so a leading '@' for fixed data stays in the key: @ABC@LENGTH gives key @ABC and
    // suffix @LENGTH.
    if ( z_n.length( key_s ) > 2 )
    {
      i = work_i = z_n.index( key_s , '@' , 1 );
      no_suffix_b = -1 == work_i;
    }
    else
    no_suffix_b = true;
    if ( ! no_suffix_b )
    {
      suffix_s = z_n.upper_s( z_n.substring_s( key_s , i ) );
      key_s = z_n.upper_s( z_n.substring_s( key_s , 0 , i ) );
    }
    // Underscore keys: fixed names in the switch, function-style keys in its default, then the
    // numbered and comparison forms after it. An underscore name that matches none of them drops
    // through to the ordinary list lookup rather than failing here.
    if ( z_n.starts_with_b( key_s , "_" ) )
    {
    // Most cases copy a program, environment or dialect string into value_s; step_text returns it
    // as text, and step_number also retypes it as '+'.
    switch ( key_s ){
    case "_":
      value_s = " ";
      step = step_text;
      break;
    case "_A":
      value_s = "@";
      step = step_text;
      break;
    case "_AND_SPACE":
      // _AND_SPACE yields an AND(...) clause around and_space_s only when that field is set;
      // otherwise it gives empty text.
      value_s = z_n.equal_b( and_space_s , "" ) ? "" : " AND(" + and_space_s + ")";
      step = step_text;
      break;
    case "_ARG":
      value_s = arg_s;
      step = step_text;
      break;
    case "_C":
      value_s = z_mt_n.db_n.c_s;
      step = step_text;
      break;
    case "_CGI_INFO":
      value_s = z_n.cgi_info_s;
      step = step_text;
      break;
    case "_CGI_INFO_BEGIN":
      value_s = z_n.cgi_info_begin_s;
      step = step_text;
      break;
    case "_CGI_INFO_JOB":
      value_s = z_n.cgi_info_job_s;
      step = step_text;
      break;
    case "_CGI_INFO_END":
      value_s = z_n.cgi_info_end_s;
      step = step_text;
      break;
    case "_CHECK_TYPE":
      value_s = z_mt_n.db_n.CHECK_TYPE_S;
      step = step_text;
      break;
    case "_CHECK1_TYPE":
      value_s = z_mt_n.db_n.CHECK_TYPE_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE1":
      value_s = z_n.CHECK2_TYPE1_CHAR_S + "," + z_n.CHECK2_TYPE1_NCHAR_S + "," + z_n.CHECK2_TYPE1_DECIMAL_S + "," + z_n.CHECK2_TYPE1_DATETIME_S + "," + z_n.CHECK2_TYPE1_FLOAT_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE1_CHAR":
      value_s = z_n.CHECK2_TYPE1_CHAR_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE1_NCHAR":
      value_s = z_n.CHECK2_TYPE1_NCHAR_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE1_DECIMAL":
      value_s = z_n.CHECK2_TYPE1_DECIMAL_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE1_FLOAT":
      value_s = z_n.CHECK2_TYPE1_FLOAT_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE1_DATETIME":
      value_s = z_n.CHECK2_TYPE1_DATETIME_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE1_INT":
      value_s = z_n.CHECK2_TYPE1_INT_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE2_CHAR":
      value_s = z_n.CHECK2_TYPE2_CHAR_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE2_NCHAR":
      value_s = z_n.CHECK2_TYPE2_NCHAR_S;
      step = step_text;
      break;
    case "_CHECK2_TYPE2_DECIMAL":
      value_s = z_n.CHECK2_TYPE2_DECIMAL_S;
      step = step_text;
      break;
    case "_(C":
    case "_C(":
    case "_CL":
      value_s = z_mt_n.db_n.cl_s;
      step = step_text;
      break;
    case "_CODE":
      value_s = code_s;
      step = step_text;
      break;
    case "_CODE39":
      value_s = code39_s;
      step = step_text;
      break;
    case "_COMPUTER":
      value_s = z_n.replace_s( z_n.upper_s( z_n.machine_name_s() ) , '-' , '_' );
      step = step_text;
      break;
    case "_COMPUTER_NAME":
      value_s = z_n.upper_s( z_n.machine_name_s() );
      step = step_text;
      break;
    case "_COUNTER":
      // _COUNTER reads the first common entry and keeps its type character as well; step_text does
      // not overwrite a type set here.
      value_s = ( ( ii_data_l )z_n.get_n( z_n.common_a , 0 ) ).data_s;
      type_c_ni.c = z_n.get_c( ( ( ii_data_l )z_n.get_n( z_n.common_a , 0 ) ).type1_s , 0 );
      step = step_text;
      break;
    case "_)C":
    case "_C)":
    case "_CR":
      value_s = z_mt_n.db_n.cr_s;
      step = step_text;
      break;
    case "_CURSOR_BEGIN":
      value_s = z_mt_n.db_n.cursor_begin9_s;
      step = step_text;
      break;
    case "_CURSOR_CURSOR":
      value_s = z_mt_n.db_n.cursor_cursor_s;
      step = step_text;
      break;
    case "_CURSOR_END":
      value_s = z_mt_n.db_n.cursor_end0_s;
      step = step_text;
      break;
    case "_CURSOR_FETCH":
      value_s = z_mt_n.db_n.cursor_fetch_s;
      step = step_text;
      break;
    case "_CURSOR_LOOP":
      value_s = z_mt_n.db_n.cursor_loop_s;
      step = step_text;
      break;
    case "_CURSOR_START":
      value_s = z_mt_n.db_n.cursor_start_s;
      step = step_text;
      break;
    case "_CURSOR_STOP":
      value_s = z_mt_n.db_n.cursor_stop_s;
      step = step_text;
      break;
    case "_DATE":
      value_s = date_s;
      step = step_text;
      break;
    case "_DATE_GOOD":
      value_s = date_good_s;
      step = step_text;
      break;
    case "_DATETIME":
      value_s = date_time_s;
      step = step_text;
      break;
    case "_DATETIME_GOOD":
      value_s = date_time_good_s;
      step = step_text;
      break;
    case "_DIGIT11":
      value_s = digit11_s;
      step = step_text;
      break;
    case "_DB":
      value_s = "" + z_n.db_c;
      step = step_text;
      break;
    case "_DB_ERROR":
      value_s = z_n.db_error_s;
      step = step_text;
      break;
    case "_DB_HEADER":
      // _DB_HEADER builds a name prefix from db_c. Kind D gives only the first letter of
      // real_test_s. Other kinds give I, a separator, system_s, a separator and that letter, with
      // '_' as separator for kind I. For kind I, system ABC and real_test_s REAL this is I_ABC_R.
      // Kind P lower-cases the result.
      value_s = ( 'D' == z_n.db_c ? "" : "I" + ( 'I' == z_n.db_c ? "_" : z_mt_n.db_n.user_sep_s ) + z_n.system_s + ( 'I' == z_n.db_c ? "_" : z_mt_n.db_n.user_sep_s ) ) + z_n.substring_s( z_n.real_test_s , 0 , 1 );
      if ( 'P' == z_n.db_c ) value_s = z_n.lower_s( value_s );
      step = step_text;
      break;
    case "_DB_I_ERROR":
      value_s = z_n.db_i_error_s;
      step = step_text;
      break;
    case "_DB_SOFT":
      value_s = z_n.db_soft_s;
      step = step_text;
      break;
    case "_DRIVES":
      value_s = z_n.drives_s();
      step = step_text;
      break;
    case "_E":
      value_s = z_mt_n.db_n.e_s;
      step = step_text;
      break;
    case "_EC":
      value_s = z_mt_n.db_n.ec_s;
      step = step_text;
      break;
    case "_EDIT":
      value_s = edit_s;
      step = step_text;
      break;
    case "_EDIT_ERROR":
      value_s = edit_error_s;
      step = step_text;
      break;
    case "_ENVIRONMENT":
      value_s = environment_s;
      step = step_text;
      break;
    case "_ERROR":
      value_s = z_n.err_s;
      step = step_text;
      break;
    case "_EXE_NAME":
      value_s = z_n.exe_name_s;
      step = step_text;
      break;
    case "_EXE_OPTION":
      value_s = z_n.exe_option_s;
      step = step_text;
      break;
    case "_EXE_PARAM":
      value_s = z_n.exe_param_s;
      step = step_text;
      break;
    case "_EXE_PATH":
      value_s = z_n.exe_path_s;
      step = step_text;
      break;
    case "_FIND_CHAR":
      value_s = find_char_s;
      step = step_number;
      break;
    case "_FIND_CHAR_NOT":
      value_s = find_char_not_s;
      step = step_number;
      break;
    case "_FIND_CHAR_LAST":
      value_s = find_char_last_s;
      step = step_number;
      break;
    case "_FIND_CHAR_LAST_NOT":
      value_s = find_char_last_not_s;
      step = step_number;
      break;
    case "_FIND_COUNT":
      value_s = find_count_s;
      step = step_number;
      break;
    case "_FIND_REPEAT":
      value_s = find_repeat_s;
      step = step_number;
      break;
    case "_FIND_STRING":
      value_s = find_string_s;
      step = step_number;
      break;
    case "_FIND_STRING_NOT":
      value_s = find_string_not_s;
      step = step_number;
      break;
    case "_FIND_STRING_LAST":
      value_s = find_string_last_s;
      step = step_number;
      break;
    case "_FIND_STRING_LAST_NOT":
      value_s = find_string_last_not_s;
      step = step_number;
      break;
    case "_FOR":
      value_s = z_mt_n.db_n.for_s;
      step = step_number;
      break;
    case "_FROM":
      value_s = z_mt_n.db_n.from_s;
      step = step_number;
      break;
    case "_PART":
      value_s = z_n.part_s;
      step = step_text;
      break;
    case "_PI":
      value_s = "3.14159265358979";
      step = step_number;
      break;
    case "_SETUP":
      value_s = z_n.setup_s;
      step = step_text;
      break;
    case "_SPACE":
      value_s = space_s;
      step = step_text;
      break;
    case "_SPACE_ERASE":
      value_s = space_erase_s;
      step = step_text;
      break;
    case "_SQL":
      value_s = z_n.sql_s;
      step = step_text;
      break;
    case "_SQL_FILE":
      value_s = z_n.job_s + z_n.hh_s + z_n.mm_s;
      step = step_text;
      break;
    case "_SQL_FILE_COUNT":
      value_s = "" + file_record_cnt;
      step = step_number;
      break;
    case "_SQL_FILE_COLUMN":
      value_s = "" + file_column_cnt;
      step = step_number;
      break;
    case "_SQL_OLD":
      value_s = z_n.sql_old_s;
      step = step_text;
      break;
    case "_FRAMEWORK":
      value_s = "" + z_n.FRAMEWORK_C;
      step = step_text;
      break;
    case "_FROM_WORK":
      value_s = "";
      step = step_number;
      break;
    case "_FROM_COUNT":
      value_s = "" + z_n.count( join_a );
      step = step_number;
      break;
    case "_FROM_DUAL":
      // _FROM_DUAL puts system_s plus the first letter of real_test_s wherever the dialect's
      // from_dual text has a '*'.
      value_s = z_n.replace_s( z_mt_n.db_n.from_dual_s , "*" , z_n.system_s + z_n.substring_s( z_n.real_test_s , 0 , 1 ) );
      step = step_text;
      break;
    case "_FULL_SIZE":
      value_s = full_size_s;
      step = step_text;
      break;
    case "_FUNC_BEGIN":
      value_s = z_mt_n.db_n.func_begin_s;
      step = step_text;
      break;
    case "_FUNC_END":
      value_s = z_mt_n.db_n.func_end_s;
      step = step_text;
      break;
    case "_FUNC_RETURNS":
      value_s = z_mt_n.db_n.func_returns_s;
      step = step_text;
      break;
    case "_HAVING":
      value_s = having_s;
      step = step_text;
      break;
    case "_HHMM":
      value_s = z_n.hh_s + z_n.mm_s;
      step = step_text;
      break;
    case "_ICHART":
    case "_IPRINT":
      // The key minus its underscore is part of the result, so _IPRINT gives the bin path, IPRINT,
      // os_c, FRAMEWORK_C and .EXE.
      value_s = "" + z_n.get_bin_path_s() + z_n.substring_s( key_s , 1 ) + z_n.os_c + z_n.FRAMEWORK_C + ".EXE";
      step = step_text;
      break;
    case "_ICHART2":
    case "_IPRINT2":
      value_s = "";
      step = step_text;
      break;
    case "_INP_OUT":
      value_s = z_n.inp_out_s;
      step = step_text;
      break;
    case "_INSTANCE":
      value_s = z_n.instance_s;
      step = step_text;
      break;
    case "_I":
      value_s = z_n.get_bin_path_s();
      step = step_text;
      break;
    case "_IDB_L":
      value_s = z_n.lower_s( "I_" + z_n.system_s + "_" + z_n.real_test_s );
      step = step_text;
      break;
    case "_IV":
      value_s = z_n.iv_s;
      step = step_text;
      break;
    case "_JAN":
      value_s = jan_s;
      step = step_text;
      break;
    case "_JOB":
      value_s = z_n.job_s;
      step = step_text;
      break;
    case "_JOB_CGI":
      value_s = z_n.job_cgi_s;
      step = step_text;
      break;
    case "_JOB_NAME":
      value_s = z_n.job_name_s;
      step = step_text;
      break;
    case "_JOB_PERMISSION":
      value_s = job_permission_s;
      step = step_text;
      break;
    case "_SQL_PERMISSION":
      value_s = sql_permission_s;
      step = step_text;
      break;
    case "_L":
      value_s = "{";
      step = step_text;
      break;
    case "_LANG":
      value_s = z_n.lang_s;
      step = step_text;
      break;
    case "_LANG_SYSTEM":
      value_s = z_n.lang_system_s;
      step = step_text;
      break;
    case "_LOCK1":
      value_s = z_mt_n.db_n.lock1_s;
      step = step_text;
      break;
    case "_LOCK2":
      value_s = z_mt_n.db_n.lock2_s;
      step = step_text;
      break;
    case "_LOGIN_ID":
      value_s = login_id_s;
      step = step_text;
      break;
    case "_LOGIN_ID_ADMIN":
      value_s = z_mt_n.db_n.admin_s;
      step = step_text;
      break;
    case "_LOWER":
      value_s = lower_s;
      step = step_text;
      break;
    case "_M":
    case "_MM":
    case "_MX":
      // The _M family hands the key to _pmx_s. _M_REAL and _M_TEST cut REAL or TEST from index 3,
      // and _MM_ forms cut from index 4, in place of the current real_test_s.
      value_s = _pmx_s( key_s , z_n.real_test_s , "" , job_permission_s );
      step = step_text;
      break;
    case "_M_REAL":
    case "_M_TEST":
      value_s = _pmx_s( key_s , z_n.substring_s( key_s , 3 , 4 ) , "" , job_permission_s );
      step = step_text;
      break;
    case "_MM_REAL":
    case "_MM_TEST":
      value_s = _pmx_s( key_s , z_n.substring_s( key_s , 4 , 4 ) , "" , job_permission_s );
      step = step_text;
      break;
    case "_MENU_KIND":
      value_s = z_n.menu_kind_s;
      step = step_text;
      break;
    case "_MENU_PERMISSION":
      value_s = z_n.menu_permission_s;
      step = step_text;
      break;
    case "_MENU_SECURITY":
      value_s = z_n.menu_security_s;
      step = step_text;
      break;
    case "_N":
      value_s = z_mt_n.db_n.n_s;
      step = step_text;
      break;
    case "_NEXT":
      value_s = next_s;
      step = step_text;
      break;
    case "_NEW_LINE":
      value_s = z_n.new_line_s();
      step = step_text;
      break;
    case "_NOW_DATE":
      value_s = z_mt_n.db_n.now_date_s;
      step = step_text;
      break;
    case "_NOW0":
      value_s = z_mt_n.db_n.now0_s;
      step = step_text;
      break;
    case "_NOW8":
      value_s = z_mt_n.db_n.now8_s;
      step = step_text;
      break;
    case "_NOW17":
      value_s = z_mt_n.db_n.now17_s;
      step = step_text;
      break;
    case "_O":
      value_s = o_o_s;
      step = step_text;
      break;
    case "_O_INSERT":
    case "_O_INSERT2":
    case "_O_UPDATE_ADD":
    case "_O_UPDATE_ADD2":
    case "_O_UPDATE_CHANGE":
    case "_O_UPD_CHA":
    case "_O_UPDATE_CHANGE2":
    case "_O_UPD_CHA2":
      // The bare insert and update keys format with whatever o_insert_update_sx still holds from
      // the last function-style insert or update call with arguments.
      value_s = o_insert_update_s( key_s );
      step = step_text;
      break;
    case "_O_DATA":
      value_s = z_mt_n.db_n.o_data_s;
      step = step_text;
      break;
    case "_O_DATA_SQL":
      value_s = z_mt_n.db_n.o_data_sql_s;
      step = step_text;
      break;
    case "_O_DEFAULT":
      value_s = z_mt_n.db_n.o_default_s;
      step = step_text;
      break;
    case "_O_ELSE":
      // _O_ELSE closes the current block with o_end_s and opens an ELSE BEGIN block in one piece
      // of text.
      value_s = z_mt_n.db_n.o_end_s + "  ELSE BEGIN ";
      step = step_text;
      break;
    case "_O_END":
      value_s = z_mt_n.db_n.o_end_s;
      step = step_text;
      break;
    case "_O_END_IF":
      value_s = z_mt_n.db_n.o_end_if_s;
      step = step_text;
      break;
    case "_O_EQUAL":
      value_s = z_mt_n.db_n.o_equal_s;
      step = step_text;
      break;
    case "_O_FD":
      value_s = z_mt_n.db_n.o_fd_s;
      step = step_text;
      break;
    case "_O_FROM":
      value_s = z_mt_n.db_n.o_from_s;
      step = step_text;
      break;
    case "_O_FS":
      value_s = z_mt_n.db_n.o_fs_s;
      step = step_text;
      break;
    case "_O_IF":
      value_s = z_mt_n.db_n.o_if_s;
      step = step_text;
      break;
    case "_O_IF_END":
      value_s = z_mt_n.db_n.o_end_s + " " + z_mt_n.db_n.o_end_if_s;
      step = step_text;
      break;
    case "_O_IN1":
      value_s = z_mt_n.db_n.o_in1_s;
      step = step_text;
      break;
    case "_O_IN2":
      value_s = z_mt_n.db_n.o_in2_s;
      step = step_text;
      break;
    case "_O_INTO":
      value_s = o_into_s;
      step = step_text;
      break;
    case "_O_NEW":
      value_s = z_mt_n.db_n.o_new_s;
      step = step_text;
      break;
    case "_O_OLD":
      value_s = z_mt_n.db_n.o_old_s;
      step = step_text;
      break;
    case "_O_DECLARE":
      value_s = z_mt_n.db_n.o_declare_s;
      step = step_text;
      break;
    case "_O_SET":
      value_s = z_mt_n.db_n.o_set_s;
      step = step_text;
      break;
    case "_O_SQL":
      value_s = o_sql_s;
      step = step_text;
      break;
    case "_O_THEN":
      value_s = z_mt_n.db_n.o_then_s;
      step = step_text;
      break;
    case "_O_WD":
      value_s = z_mt_n.db_n.o_wd_s;
      step = step_text;
      break;
    case "_O_WHERE":
      // _O_WHERE adds the Z_CANCEL=' ' condition to o_where_s; _O_WHERE2 returns o_where_s without
      // it.
      value_s = o_where_s + " AND Z_CANCEL=' '";
      step = step_text;
      break;
    case "_O_WHERE2":
      value_s = o_where_s;
      step = step_text;
      break;
    case "_O_WS":
      value_s = z_mt_n.db_n.o_ws_s;
      step = step_text;
      break;
    case "_OBJECT_AS":
      value_s = z_mt_n.db_n.object_as_s;
      step = step_text;
      break;
    case "_OBJECT_BEGIN":
      value_s = z_mt_n.db_n.object_begin_s;
      step = step_text;
      break;
    case "_OBJECT_END":
      value_s = z_mt_n.db_n.object_end_s;
      step = step_text;
      break;
    case "_OBJECT_MAIN":
      value_s = z_mt_n.db_n.object_main_s;
      step = step_text;
      break;
    case "_ORDER_COUNT":
      // When order_count is 0, _ORDER_COUNT falls back to the number of data items minus one,
      // since entry 0 of data_a is not counted by the 1-based numbered keys.
      value_s = "" + ( 0 == order_count ? z_n.count( data_a ) - 1 : order_count );
      step = step_number;
      break;
    case "_OS":
      value_s = "" + z_n.os_c;
      step = step_text;
      break;
    case "_OS_DRIVE":
      value_s = z_n.os_drive_s;
      step = step_text;
      break;
    case "_OS_VERSION":
      value_s = z_n.os_ver_s;
      step = step_text;
      break;
    case "_P":
      value_s = z_n.dir_s;
      step = step_text;
      break;
    case "_PASS_DAY":
      // _PASS_DAY takes the two characters at index 6 of pass_date_s, or empty text when no pass
      // date is stored.
      value_s = z_n.equal_b( z_mt_n.pass_date_s , "" ) ? "" : z_n.substring_s( z_mt_n.pass_date_s , 6 , 2 );
      step = step_text;
      break;
    case "_PASSWORD":
      value_s = z_n.password_s;
      step = step_text;
      break;
    case "_PASSWORD64_CHECK":
      value_s = z_n.password64_check_s;
      step = step_text;
      break;
    case "_PASSWORD_LINK":
      value_s = z_n.password_s;
      step = step_text;
      break;
    case "_PAGE_SW":
      value_s = z_n.page_sw_s;
      step = step_text;
      break;
    case "_PATH":
      value_s = z_n.get_tmp_path_s( "" );
      step = step_text;
      break;
    case "_PERMISSION":
      // Person-related keys fail with 'not ready' while sw_security_b is false, rather than
      // returning empty text.
      if ( ! sw_security_b )
      {
        z_n.err_s = "not ready (" + key_s + ")";
      return false; }
      value_s = z_n.person_permission_s;
      step = step_text;
      break;
    case "_PERSON":
      if ( ! sw_security_b )
      {
        z_n.err_s = "not ready (" + key_s + ")";
      return false; }
      value_s = z_n.person_s;
      step = step_text;
      break;
    case "_SECURITY":
      if ( ! sw_security_b )
      {
        z_n.err_s = "not ready (" + key_s + ")";
      return false; }
      value_s = z_n.person_security_s;
      step = step_text;
      break;
    case "_PERSON_NAME":
      if ( ! sw_security_b )
      {
        z_n.err_s = "not ready (" + key_s + ")";
      return false; }
      value_s = z_n.person_name_s;
      step = step_text;
      break;
    case "_PP":
      value_s = z_n.menu_permission_s + z_n.part_s;
      step = step_text;
      break;
    case "_PP1":
      value_s = z_n.menu_permission_s;
      step = step_text;
      break;
    case "_PP2":
      value_s = z_n.part_s;
      step = step_text;
      break;
    case "_PROC":
      value_s = z_mt_n.db_n.proc_s;
      step = step_text;
      break;
    case "_PROC_L":
      value_s = z_mt_n.db_n.proc_l_s;
      step = step_text;
      break;
    case "_PROC_R":
      value_s = z_mt_n.db_n.proc_r_s;
      step = step_text;
      break;
    case "_PROGRAM_COUNT":
      value_s = "" + sql_record_cnt_ix[3];
      step = step_number;
      break;
    case "_PROGRAM_NO":
      value_s = "" + z_n.count( z_mt_n.program_list_n.a );
      step = step_number;
      break;
    case "_Q":
      value_s = "?";
      step = step_text;
      break;
    case "_R":
      value_s = "}";
      step = step_text;
      break;
    case "_RAND()":
      value_s = z_mt_n.db_n.cast_oracle1_s + z_mt_n.db_n.rand_s + z_mt_n.db_n.cast_oracle2_s;
      step = step_text;
      break;
    case "_RANDOM":
      value_s = z_mt_n.random_s( random_i );
      step = step_number;
      break;
    case "_READ1_DATA":
      value_s = read_nx[0].data_s;
      step = step_text;
      break;
    case "_READ2_DATA":
      value_s = read_nx[1].data_s;
      step = step_text;
      break;
    case "_REAL_TEST":
      value_s = z_n.real_test_s;
      step = step_text;
      break;
    case "_REAL_TEST_L":
      value_s = z_n.lower_s( z_n.real_test_s );
      step = step_text;
      break;
    case "_RECEIVE_LANG":
      value_s = z_n.receive_lang_s;
      step = step_text;
      break;
    case "_RECEIVE_SYSTEM":
      value_s = z_n.receive_system_s;
      step = step_text;
      break;
    case "_RECEIVE_JOB":
      value_s = z_n.receive_job_s;
      step = step_text;
      break;
    case "_RECEIVE_PERSON":
      value_s = z_n.receive_person_s;
      step = step_text;
      break;
    case "_RECEIVE_COMPUTER_NAME":
      value_s = z_n.receive_computer_name_s;
      step = step_text;
      break;
    case "_RECEIVE":
      value_s = z_n.receive_s;
      step = step_text;
      break;
    case "_RECEIVE_SW":
      value_s = z_n.receive_sw_s;
      step = step_text;
      break;
    case "_REGISTRY":
      value_s = z_n.registry_s;
      step = step_text;
      break;
    case "_REPEAT":
      value_s = z_mt_n.db_n.repeat_s;
      step = step_text;
      break;
    case "_S":
      value_s = "#";
      step = step_text;
      break;
    case "_PERSON_ADMIN":
      if ( ! sw_security_b )
      {
        z_n.err_s = "not ready (" + key_s + ")";
      return false; }
      // && binds tighter than ||: the security text is returned for PERSON or ADMIN when
      // menu_permission_s is ZZZZ or equals person_permission_s, and for GUEST in any case;
      // otherwise the result is empty. step_number types it '+'.
      if ( z_n.equal_b( z_n.person_security_s , "PERSON" , "ADMIN" ) && z_n.equal_b( z_n.menu_permission_s , "ZZZZ" , z_n.person_permission_s ) || z_n.equal_b( z_n.person_security_s , "GUEST" ) )
      value_s = z_n.person_security_s;
      else
      value_s = "";
      step = step_number;
      break;
    case "_SERVER":
      value_s = z_n.replace_s( z_n.server_name_s , '-' , '_' );
      step = step_text;
      break;
    case "_SERVER_NAME":
      value_s = z_n.server_name_s;
      step = step_text;
      break;
    case "_SET":
      value_s = z_n.set_s;
      step = step_text;
      break;
    case "_SET1":
      value_s = z_mt_n.db_n.set1_s == null ? "" : z_mt_n.db_n.set1_s;
      step = step_text;
      break;
    case "_SET2":
      value_s = z_mt_n.db_n.set2_s == null ? "" : z_mt_n.db_n.set2_s;
      step = step_text;
      break;
    case "_SPLIT_COUNT":
      value_s = "" + z_n.split_count;
      step = step_number;
      break;
    case "_SPLIT_CHAR_COUNT":
      value_s = "" + split_char_count;
      step = step_number;
      break;
    case "_SPLIT_FORM_COUNT":
      value_s = "" + split_form_count;
      step = step_number;
      break;
    case "_SQL_1_UPDATE":
      value_s = "" + z_n.db_record_cnt;
      step = step_number;
      break;
    case "_SQL_CHAR_SET":
      value_s = z_mt_n.db_n.sql_char_set_s;
      step = step_text;
      break;
    case "_SQL_COUNT":
      value_s = "" + sql_record_cnt_ix[0];
      step = step_number;
      break;
    case "_SQL_COUNT_123":
      value_s = "" + z_n.sql_count_123;
      step = step_number;
      break;
    case "_SQL_COLUMN":
      value_s = "" + sql_column_cnt_ix[0];
      step = step_number;
      break;
    case "_SQL_DATETIME":
      value_s = z_mt_n.db_n.sql_date_time_s;
      step = step_text;
      break;
    case "_SQL_LENGTH":
      value_s = z_mt_n.db_n.sql_length_s;
      step = step_number;
      break;
    case "_SQL_NCHAR":
      value_s = z_mt_n.db_n.sql_nchar_s;
      step = step_text;
      break;
    case "_SQL_NULL":
      value_s = z_mt_n.db_n.sql_null_s;
      step = step_text;
      break;
    case "_SQL_NVARCHAR":
      value_s = z_mt_n.db_n.sql_nvarchar_s;
      step = step_text;
      break;
    case "_SQL_REPEAT_COUNT":
      value_s = "" + sql_record_cnt_ix[5];
      step = step_number;
      break;
    case "_SQL_REPEAT_COLUMN":
      value_s = "" + sql_column_cnt_ix[5];
      step = step_number;
      break;
    case "_SQL_SET_COUNT":
      value_s = "" + sql_record_cnt_ix[4];
      step = step_number;
      break;
    case "_SQL_SET_COLUMN":
      value_s = "" + sql_column_cnt_ix[4];
      step = step_number;
      break;
    case "_SQL_VARCHAR":
      value_s = z_mt_n.db_n.sql_varchar_s;
      step = step_text;
      break;
    case "_SQL1_COUNT":
      value_s = "" + sql_record_cnt_ix[1];
      step = step_number;
      break;
    case "_SQL1_COLUMN":
      value_s = "" + sql_column_cnt_ix[1];
      step = step_number;
      break;
    case "_SQL2_COUNT":
      value_s = "" + sql_record_cnt_ix[2];
      step = step_number;
      break;
    case "_SQL2_COLUMN":
      value_s = "" + sql_column_cnt_ix[2];
      step = step_number;
      break;
    case "_START":
      value_s = ( ( ii_data_l )z_n.get_n( data_a , 0 ) ).data_s;
      step = step_text;
      break;
    case "_STRING_0_9":
      value_s = "0123456789";
      step = step_text;
      break;
    case "_STRING_A_Z":
      value_s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
      step = step_text;
      break;
    case "_SUBSTR":
      value_s = z_mt_n.db_n.substr_s;
      step = step_text;
      break;
    case "_SYSTEM":
      value_s = z_n.system_s;
      step = step_text;
      break;
    case "_SYSTEM_L":
      value_s = z_n.lower_s( z_n.system_s );
      step = step_text;
      break;
    case "_SYSTEM_NAME":
      value_s = z_n.system_name_s;
      step = step_text;
      break;
    case "_T":
      value_s = table_alias_s;
      step = step_text;
      break;
    case "_TILDE":
      value_s = "~";
      step = step_text;
      break;
    case "_TT":
      value_s = "~~";
      step = step_text;
      break;
    case "_TABLE":
      // _TABLE fails through set_data_err_b when no table is set; otherwise table_s is returned
      // after edit_b.
      if ( z_n.equal_b( table_s , "" ) )
      return set_data_err_b( s2_si );
      z_mt_n.edit_b( word_ni , table_s );
      value_s = word_ni.s;
      step = step_text;
      break;
    case "_TIMEOUT_CONNECT":
      value_s = "" + z_n.timeout_connect;
      step = step_number;
      break;
    case "_TIMEOUT_SQL":
      value_s = "" + z_n.timeout_sql;
      step = step_number;
      break;
    case "_TMP":
      value_s = z_n.get_tmp_path_s( z_n.dir_s ) ?? "";
      step = step_text;
      break;
    case "_TODAY":
      value_s = z_mt_n.sql_n.sql_date_s();
      step = step_text;
      break;
    case "_TODAY_CLIENT":
      value_s = z_n.substring_s( z_n.date_time_s( z_n.date_time_now_s() , 0 ) , 0 , 8 );
      step = step_text;
      break;
    case "_TODAY_TIME":
      value_s = z_mt_n.sql_n.sql_time_s();
      step = step_text;
      break;
    case "_TODAY_TIME_CLIENT":
      value_s = z_n.substring_s( z_n.date_time_s( z_n.date_time_now_s() , 0 ) , 0 , 17 );
      step = step_text;
      break;
    case "_TRIM":
      value_s = z_n.trim_trim_s;
      step = step_text;
      break;
    case "_UPPER":
      value_s = upper_s;
      step = step_text;
      break;
    case "_URL":
      value_s = url_s;
      step = step_text;
      break;
    case "_USER":
      value_s = z_n.user_name_s();
      step = step_text;
      break;
    case "_USER_DOMAIN":
      value_s = System.Environment.UserDomainName;
      step = step_text;
      break;
    case "_UTF8_GET":
      value_s = z_n.to_string_s( z_mt_n.db_n.utf8_get );
      step = step_number;
      break;
    case "_UTF8_SET":
      value_s = z_n.to_string_s( z_mt_n.db_n.utf8_set );
      step = step_number;
      break;
    case "_VERSION1":
      value_s = "" + ii_version_l.VERSION1;
      step = step_number;
      break;
    case "_VERSION2":
      value_s = "" + ii_version_l.VERSION2;
      step = step_number;
      break;
    case "_W":
    case "_WW":
    case "_WX":
      value_s = _pmx_s( key_s , z_n.real_test_s , z_n.inp_out_s , job_permission_s );
      step = step_text;
      break;
    case "_W_I":
    case "_W_INP":
    case "_W_O":
    case "_W_OUT":
      // Like its neighbours, this call passes the key first and real_test_s second. The third
      // argument is the 'I' or 'O' at index 3.
      value_s = _pmx_s( key_s , z_n.real_test_s , z_n.substring_s( key_s , 3 , 1 ) , job_permission_s );
      step = step_text;
      break;
    case "_W_REAL":
    case "_W_TEST":
      value_s = _pmx_s( key_s , z_n.substring_s( key_s , 3 , 4 ) , z_n.inp_out_s , job_permission_s );
      step = step_text;
      break;
    case "_W_REAL_I":
    case "_W_REAL_INP":
    case "_W_REAL_O":
    case "_W_REAL_OUT":
    case "_W_TEST_I":
    case "_W_TEST_INP":
    case "_W_TEST_O":
    case "_W_TEST_OUT":
      value_s = _pmx_s( key_s , z_n.substring_s( key_s , 3 , 4 ) , z_n.substring_s( key_s , 8 , 1 ) , job_permission_s );
      step = step_text;
      break;
    case "_WW_I":
    case "_WW_INP":
    case "_WW_O":
    case "_WW_OUT":
      value_s = _pmx_s( key_s , z_n.real_test_s , z_n.substring_s( key_s , 4 , 1 ) , job_permission_s );
      step = step_text;
      break;
    case "_WW_REAL":
    case "_WW_TEST":
      value_s = _pmx_s( key_s , z_n.substring_s( key_s , 4 , 4 ) , z_n.inp_out_s , job_permission_s );
      step = step_text;
      break;
    case "_WW_REAL_I":
    case "_WW_REAL_INP":
    case "_WW_REAL_O":
    case "_WW_REAL_OUT":
    case "_WW_TEST_I":
    case "_WW_TEST_INP":
    case "_WW_TEST_O":
    case "_WW_TEST_OUT":
      value_s = _pmx_s( key_s , z_n.substring_s( key_s , 4 , 4 ) , z_n.substring_s( key_s , 9 , 1 ) , job_permission_s );
      step = step_text;
      break;
    case "_WHERE_AND":
      value_s = where_and_s;
      // _WHERE_AND returns the current joiner and then switches it to AND. After _WHERE## has set
      // WHERE, the first use yields WHERE and every later one AND.
      where_and_s = "AND";
      step = step_text;
      break;
    case "_WINDOW":
      value_s = z_mt_n.window_s;
      step = step_text;
      break;
    case "_WMI":
      value_s = wmi_s;
      step = step_text;
      break;
    case "_WORK":
      value_s = z_mt_n.work_s();
      step = step_text;
      break;
    case "_WORK_TABLE":
      value_s = z_mt_n.work_table_s();
      step = step_text;
      break;
    case "_X":
      value_s = z_n.x_s;
      step = step_text;
      break;
    case "_YEN":
      value_s = "" + '\\';
      step = step_text;
      break;
    case "_Z_ALL_NAME":
      value_s = z_mt_n.z_all_name_s( "" );
      step = step_text;
      break;
    case "_Z_ALL_NAME_VALUE":
      value_s = z_mt_n.z_all_name_s( "'" );
      step = step_text;
      break;
    case "_Z_CREATE":
      value_s = z_mt_n.z_create_s();
      step = step_text;
      break;
    case "_Z_INSERT_NAME":
      value_s = z_mt_n.z_insert_name_s();
      step = step_text;
      break;
    case "_Z_INSERT_VALUE":
      value_s = z_mt_n.z_insert_value_s();
      step = step_text;
      break;
    case "_Z_UPDATE_ADD":
      value_s = z_mt_n.z_update_s( "ADD" , "" , "" );
      step = step_text;
      break;
    case "_Z_UPDATE_CANCEL":
      value_s = z_mt_n.z_update_s( "CANCEL" , "" , "" );
      step = step_text;
      break;
    case "_Z_UPDATE_CHANGE":
      value_s = z_mt_n.z_update_s( "CHANGE" , "" , "" );
      step = step_text;
      break;
    case "_(SUBSTR":
      value_s = z_mt_n.db_n.substr_s + "(";
      step = step_text;
      break;
    case "_)SUBSTR":
      value_s = ")";
      step = step_text;
      break;
    default:
      // Keys not listed above. The text before a '(' found from index 2 on is looked up in the
      // dialect's function table k_a, so _ABS(X) looks up ABS. A bare _(ABS or _)ABS has no such
      // '(' and looks up ABS from index 2, to return only the function's opening or closing text.
      string func_left_s = "" , func_right_s = ""; int func_ix = -1 , func_start = 1 , paren_ix = z_n.index( key_s , '(' , 2 );
      if ( -1 == paren_ix )
      if ( z_n.starts_with_b( key_s , "_(" ) || z_n.starts_with_b( key_s , "_)" ) )
      {
        func_start = 2;
        paren_ix = z_n.length( key_s );
      }
      if ( -1 != paren_ix )
      func_ix = z_n.index( z_mt_n.db_n.k_a , z_n.substring_s( key_s , func_start , paren_ix - func_start ) );
      if ( -1 != func_ix )
      {
        // A function entry has left and right texts in s1_a and s2_a. If both are empty the
        // function name from k_a is used. An empty right text turns the pair into name( and ). An
        // oracle_a flag of 1 wraps both sides in the dialect's cast texts.
        func_left_s = (string)z_n.get_n( z_mt_n.db_n.s1_a , func_ix );
        func_right_s = (string)z_n.get_n( z_mt_n.db_n.s2_a , func_ix );
        if ( z_n.equal_b( func_left_s + func_right_s , "" ) ) func_left_s = ( string )z_n.get_n( z_mt_n.db_n.k_a , func_ix );
        if ( z_n.equal_b( func_right_s , "" ) )
        {
          func_left_s += "(";
          func_right_s = ")";
        }
        if ( 1 == ( int )z_n.get_n( z_mt_n.db_n.oracle_a , func_ix ) )
        {
          func_left_s = z_mt_n.db_n.cast_oracle1_s + func_left_s;
          func_right_s += z_mt_n.db_n.cast_oracle2_s;
        }
        if ( 2 == func_start )
        {
          if ( z_n.starts_with_b( key_s , "_(" ) )
          {
            value_s = func_left_s;
            step = step_text;
          break; }
          value_s = func_right_s;
          step = step_text;
        break; }
      }
      // Keys that do not end in ')' leave the switch with step unchanged and go on to the numbered
      // and comparison forms after it.
      if ( ! z_n.ends_with_b( key_s , ")" ) )
      break;
      // arg_start is the index just past the key's '(' and later picks the output form.
      // param_count is the minimum number of arguments; -1, -2 and -5 mark the _O_IF, _O_SET and
      // _O_SQL rewriters. date_kind -1 marks _CONTINUE and 1 a date argument.
      int arg_start = 0 , date_kind = 0 , param_count = 1 , generic_sw = 0 , insert_update_sw = 0;
      // A match in the function table wins over every built-in prefix tested below it.
      if ( -1 != func_ix )
      {
        arg_start = paren_ix + 1;
        param_count = ( int )z_n.get_n( z_mt_n.db_n.cnt_a , func_ix );
      }
      else if ( z_n.starts_with_b( key_s , "_CONCAT(" ) )
      {
        arg_start = 8;
        param_count = 2;
      }
      else if ( z_n.starts_with_b( key_s , "_CONTINUE(" ) )
      {
        arg_start = 10;
        date_kind = -1;
      }
      else if ( z_n.starts_with_b( key_s , "_DATE(" ) )
      {
        arg_start = 6;
        date_kind = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_DAY_CHAR(" ) )
      {
        arg_start = 10;
        param_count = 2;
      }
      else if ( z_n.starts_with_b( key_s , "_DAY_DATE(" ) )
      {
        arg_start = 10;
        param_count = 2;
        date_kind = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_DIV(" ) )
      {
        arg_start = 5;
        param_count = 2;
      }
      else if ( z_n.starts_with_b( key_s , "_FIND(" ) )
      {
        arg_start = 6;
        param_count = 2;
      }
      else if ( z_n.starts_with_b( key_s , "_FUNC(" ) )
      {
        arg_start = 6;
      }
      else if ( z_n.starts_with_b( key_s , "_INPUT(" ) )
      {
        arg_start = 7;
        param_count = 3;
      }
      else if ( z_n.starts_with_b( key_s , "_L(" ) )
      {
        arg_start = 3;
      }
      else if ( z_n.starts_with_b( key_s , "_MOD(" ) )
      {
        arg_start = 5;
        param_count = 2;
      }
      else if ( z_n.starts_with_b( key_s , "_O_IF(" ) )
      {
        arg_start = 6;
        param_count = -1;
      }
      else if ( z_n.starts_with_b( key_s , "_O_INSERT(" ) )
      {
        arg_start = 10;
        param_count = 1;
        insert_update_sw = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_O_INSERT2(" ) )
      {
        arg_start = 11;
        param_count = 1;
        insert_update_sw = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_O_INTO(" ) )
      {
        arg_start = 8;
        param_count = 2;
      }
      else if ( z_n.starts_with_b( key_s , "_O_SET(" ) )
      {
        arg_start = 7;
        param_count = -2;
      }
      else if ( z_n.starts_with_b( key_s , "_O_SQL(" ) )
      {
        arg_start = 7;
        param_count = -5;
      }
      else if ( z_n.starts_with_b( key_s , "_O_UPDATE_ADD(" ) )
      {
        arg_start = 14;
        param_count = 1;
        insert_update_sw = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_O_UPDATE_ADD2(" ) )
      {
        arg_start = 15;
        param_count = 1;
        insert_update_sw = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_O_UPDATE_CHANGE(" ) )
      {
        arg_start = 17;
        param_count = 1;
        insert_update_sw = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_O_UPD_CHA(" ) )
      {
        arg_start = 11;
        param_count = 1;
        insert_update_sw = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_O_UPDATE_CHANGE2(" ) )
      {
        arg_start = 18;
        param_count = 1;
        insert_update_sw = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_O_UPD_CHA2(" ) )
      {
        arg_start = 12;
        param_count = 1;
        insert_update_sw = 1;
      }
      else if ( z_n.starts_with_b( key_s , "_P(" ) )
      {
        arg_start = 3;
      }
      else if ( z_n.starts_with_b( key_s , "_R(" ) )
      {
        arg_start = 3;
        param_count = 3;
      }
      else if ( z_n.starts_with_b( key_s , "_REPEAT(" ) )
      {
        arg_start = 8;
        param_count = 2;
      }
      else if ( z_n.starts_with_b( key_s , "_ROUNDUP(" ) )
      {
        arg_start = 9;
        param_count = 2;
      }
      else if ( z_n.starts_with_b( key_s , "_SUBSTR(" ) )
      {
        arg_start = 8;
        param_count = 3;
      }
      else if ( z_n.starts_with_b( key_s , "_WEEK_CHAR(" ) )
      {
        arg_start = 11;
      }
      else if ( z_n.starts_with_b( key_s , "_WEEK_DATE(" ) )
      {
        arg_start = 11;
        date_kind = 1;
      }
      else if ( -1 != ( arg_start = z_n.index( key_s , '(' ) + 1 ) )
      {
        generic_sw = 1;
      }
      else break;
      // param_s is the text between arg_start and the final ')', e.g. A;1;2 for _SUBSTR(A;1;2).
      string param_s = z_n.substring_s( key_s , arg_start , z_n.length( key_s ) - arg_start - 1 );
      // _L( lower-cases its argument, and _P( keeps only the first character upper, so _P(ABC)
      // gives Abc. Other keys with arg_start 3, such as _R(, go on.
      if ( 0 == generic_sw && 3 == arg_start )
      {
        if ( z_n.starts_with_b( key_s , "_L(" ) )
        {
          value_s = z_n.lower_s( param_s );
          step = step_text;
        break; }
        if ( z_n.starts_with_b( key_s , "_P(" ) )
        {
          value_s = z_n.upper_s( z_n.substring_s( param_s , 0 , 1 ) ) + z_n.lower_s( z_n.substring_s( param_s , 1 ) );
          step = step_text;
        break; }
      }
      // A whole argument written as (NAME), with no ';' or space, is first resolved as a data name
      // and its value replaces the argument text; a name that does not resolve is an error quoting
      // both the argument and the key.
      if ( z_n.starts_with_b( param_s , "(" ) && z_n.ends_with_b( param_s , ")" ) && -1 == z_n.index( param_s , ';' ) && -1 == z_n.index( param_s , ' ' ) )
      {
        ii_zz_l sub_value_ni = new ii_zz_l() , sub_type_ni = new ii_zz_l(); if ( get_data_b( sub_value_ni , sub_type_ni , z_n.substring_s( param_s , 1 , z_n.length( param_s ) - 2 ) ) ) param_s = sub_value_ni.s; else
        {
          z_n.err_s = "not found (data name) " + param_s + " (" + key_s + ")";
        return false; }
      }
      // _CONTINUE adds its argument to continue_s and outputs nothing. The next function-style key
      // gets continue_s put before its own argument and clears it, so _CONTINUE(COL) followed by
      // _SUBSTR(;1;2) acts as _SUBSTR(COL;1;2).
      if ( -1 == date_kind )
      {
        continue_s += param_s;
        value_s = "";
        step = step_text;
      break; }
      param_s = continue_s + param_s;
      continue_s = "";
      // Rewriters: each C., F. or W. marker at the start of param_s or after a separator is
      // replaced by a dialect prefix. C. gets none, F. and W. get o_fd_s and o_wd_s for _O_IF and
      // _O_SET, and o_fs_s and o_ws_s for _O_SQL. A marker followed by a separator or the end
      // repeats the last column written after a marker.
      if ( param_count < 0 )
      {
        string last_column_s = "" , sql_s = "" , prefix_s = "" , separator_s = " ()+-*/%=<>!,;:"; int copy_ix = 0 , skip_i = 0;
        // _O_SQL clears o_sql_s first, so after this call it holds a space and this statement
        // only.
        if ( -5 == param_count )
        o_sql_s = "";
        // _O_SET turns each (=) into the dialect's o_from_s before the markers are replaced.
        if ( -2 == param_count )
        param_s = z_n.replace_s( param_s , "(=)" , z_mt_n.db_n.o_from_s );
        for ( int char_ix = 1
        ; z_n.length( param_s ) > char_ix
        ; char_ix++ )
        {
          // Trace for _O_SET(F.A=W.): the F. at index 1 copies nothing, adds o_fd_s and records
          // column A. The W. at index 5 copies A= and adds o_wd_s, and since it ends the text it
          // repeats A, giving o_fd_s A= o_wd_s A. Dots not after a marker letter are skipped.
          if ( '.' == z_n.get_c( param_s , char_ix ) )
          {
            skip_i = 0;
            prefix_s = "";
            if ( z_n.equal_b( z_n.to_upper_c( z_n.get_c( param_s , char_ix - 1 ) ) , 'C' , 'F' , 'W' ) && ( 1 == char_ix || -1 != z_n.index( separator_s , z_n.get_c( param_s , char_ix - 2 ) ) ) )
            {
              skip_i = 1;
              if ( 'F' == z_n.to_upper_c( z_n.get_c( param_s , char_ix - 1 ) ) )
              prefix_s = -5 < param_count ? z_mt_n.db_n.o_fd_s : z_mt_n.db_n.o_fs_s;
              else if ( 'W' == z_n.to_upper_c( z_n.get_c( param_s , char_ix - 1 ) ) )
              prefix_s = -5 < param_count ? z_mt_n.db_n.o_wd_s : z_mt_n.db_n.o_ws_s;
            }
            else
            continue;
            // The marker letter is left out of the copy through skip_i, and copy_ix moves past the
            // dot, so the text between markers is copied once, either here or after the loop.
            sql_s += z_n.substring_s( param_s , copy_ix , char_ix - skip_i - copy_ix ) + prefix_s;
            copy_ix = char_ix + 1;
            if ( char_ix + 1 == z_n.length( param_s ) || -1 != z_n.index( separator_s , z_n.get_c( param_s , char_ix + 1 ) ) )
            sql_s += last_column_s;
            else
            {
              int end_ix;
              for ( end_ix = copy_ix
              ; z_n.length( param_s ) > end_ix
              ; end_ix++ )
              if ( -1 != z_n.index( separator_s , z_n.get_c( param_s , end_ix ) ) )
              break;
              last_column_s = z_n.substring_s( param_s , copy_ix , end_ix - copy_ix );
            }
          }
        }
        sql_s += z_n.substring_s( param_s , copy_ix );
        // _O_IF wraps the result as o_if_s ... o_then_s BEGIN, _O_SET as o_set_s ...;, and _O_SQL
        // returns it and also keeps it in o_sql_s.
        if ( -1 == param_count )
        value_s = z_mt_n.db_n.o_if_s + sql_s + z_mt_n.db_n.o_then_s + " BEGIN";
        else if ( -2 == param_count )
        value_s = z_mt_n.db_n.o_set_s + sql_s + ";";
        else
        {
          value_s = sql_s;
          o_sql_s += " " + sql_s;
        }
        step = step_text;
      break; }
      // Arguments are split on ';'. Fewer than param_count is an error, e.g. _SUBSTR(A;1) gives
      // 'under (parameter count) (2<3)'; extra arguments are accepted.
      string[] params_sx = z_n.split_sx( param_s , ';' ); int params_count = z_n.count( params_sx );
      if ( params_count < param_count )
      {
        z_n.err_s = "under (parameter count) (" + params_count + "<" + param_count + ")(" + key_s + ")";
      return false; }
      string[] values_sx = new string[params_count];
      for ( int param_ix = 0
      ; param_ix < params_count
      ; param_ix++ )
      {
        params_sx[param_ix] = z_n.trim_s( params_sx[param_ix] );
        // Each trimmed argument in parentheses or double quotes is resolved as a data name. For a
        // double-quoted one the value is then passed through sql_string_s and wrapped in single
        // quotes as an SQL string. Other arguments are used as written.
        if ( z_n.starts_with_b( params_sx[param_ix] , "(" ) && z_n.ends_with_b( params_sx[param_ix] , ")" ) || z_n.starts_with_b( params_sx[param_ix] , "\"" ) && z_n.ends_with_b( params_sx[param_ix] , "\"" ) )
        {
          ii_zz_l param_value_ni = new ii_zz_l() , param_type_ni = new ii_zz_l(); if ( get_data_b( param_value_ni , param_type_ni , z_n.substring_s( params_sx[param_ix] , 1 , z_n.length( params_sx[param_ix] ) - 2 ) ) ) values_sx[param_ix] = param_value_ni.s; else
          {
            z_n.err_s = "not found (data name) " + params_sx[param_ix] + " (" + key_s + ")";
          return false; }
          if ( z_n.starts_with_b( params_sx[param_ix] , "\"" ) && z_n.ends_with_b( params_sx[param_ix] , "\"" ) ) values_sx[param_ix] = "'" + z_mt_n.sql_string_s( values_sx[param_ix] ) + "'";
        }
        else
        values_sx[param_ix] = params_sx[param_ix];
        // Except for _R(, an argument starting with '.' gets table_alias_s put in front, so .CODE
        // becomes the aliased column.
        if ( ! z_n.starts_with_b( key_s , "_R(" ) )
        if ( z_n.starts_with_b( values_sx[param_ix] , "." ) ) values_sx[param_ix] = table_alias_s + values_sx[param_ix];
      }
      // Insert and update keys store the values in o_insert_update_sx and format with the key cut
      // before '('. _O_INSERT(A) thus uses _O_INSERT, the same name the bare key passes.
      if ( 0 != insert_update_sw )
      {
        o_insert_update_sx = values_sx;
        value_s = o_insert_update_s( z_n.substring_s( key_s , 0 , arg_start - 1 ) );
      }
      else if ( 1 == generic_sw )
      {
        // Generic calls copy the name together with its '(' and join the values with commas:
        // _ABC(X;Y) gives ABC(X,Y).
        value_s = z_n.substring_s( key_s , 1 , arg_start - 1 ) + values_sx[0];
        for ( int value_ix = 1
        ; value_ix < z_n.count( values_sx )
        ; value_ix++ )
        value_s += "," + values_sx[value_ix];
        value_s += ")";
      }
      else
      {
        // The remaining built-ins are told apart by arg_start. arg_start 7 here is
        // _INPUT(NAME;SIZE;TEXT): TEXT, then an HTML text input named by the lower-cased NAME,
        // filled with the HTML-encoded value of #NAME, with SIZE as both size and maxlength.
        if ( -1 != func_ix )
        {
          // _ATAN2 swaps its two arguments when db_c is 'I'. Other table functions emit the left
          // text, the comma-joined values and the right text.
          if ( z_n.starts_with_b( key_s , "_ATAN2" ) )
          value_s = func_left_s + values_sx['I' == z_n.db_c ? 1 : 0] + "," + values_sx['I' == z_n.db_c ? 0 : 1] + func_right_s;
          else
          {
            value_s = func_left_s + values_sx[0];
            for ( int value_ix = 1
            ; value_ix < z_n.count( values_sx )
            ; value_ix++ )
            value_s += "," + values_sx[value_ix];
            value_s += func_right_s;
          }
        }
        else if ( 3 == arg_start )
        value_s = z_n.replace_s( values_sx[0] , values_sx[1] , values_sx[2] );
        else if ( 5 == arg_start )
        {
          // _DIV puts value 0 / value 1 between div1_s and div2_s; _MOD places both values between
          // the three mod texts.
          if ( z_n.starts_with_b( key_s , "_DIV(" ) )
          value_s = z_mt_n.db_n.div1_s + values_sx[0] + "/" + values_sx[1] + z_mt_n.db_n.div2_s;
          else
          value_s = z_mt_n.db_n.mod1_s + values_sx[0] + z_mt_n.db_n.mod2_s + values_sx[1] + z_mt_n.db_n.mod3_s;
        }
        else if ( 6 == arg_start )
        {
          // arg_start 6 covers _FUNC(, _FIND( and _DATE(. _FUNC(F;A;B) gives F(A,B). _FIND puts
          // its two values between the dialect's find texts, in swapped order for db_c D, M and P.
          // _DATE formats its first value with func_date_s.
          if ( 0 == date_kind )
          {
            if ( 1 == param_count )
            {
              value_s = values_sx[0] + "(";
              for ( int value_ix = 1
              ; value_ix < params_count
              ; value_ix++ )
              value_s += ( 1 == value_ix ? "" : "," ) + values_sx[value_ix];
              value_s += ")";
            }
            else
            value_s = z_mt_n.db_n.find1_s + ( ! z_n.equal_b( z_n.db_c , 'D' , 'M' , 'P' ) ? values_sx[0] : values_sx[1] ) + z_mt_n.db_n.find2_s + ( z_n.equal_b( z_n.db_c , 'D' , 'M' , 'P' ) ? values_sx[0] : values_sx[1] ) + z_mt_n.db_n.find3_s;
          }
          else
          value_s = func_date_s( values_sx[0] , 0 );
        }
        else if ( 7 == arg_start )
        value_s = values_sx[2] + " <input type=\"text\" name=\"" + z_n.lower_s( values_sx[0] ) + "\" value=\"" + System.Net.WebUtility.HtmlEncode( get_data_s( "#" + values_sx[0] ) ) + "\" size=\"" + values_sx[1] + "\" maxlength=\"" + values_sx[1] + "\">";
        else if ( 8 == arg_start )
        {
          // _REPEAT(X;3) gives REPEAT(X,3), REPLICATE(X,3) for db_c 'M', and for 'O' the padding
          // form RPAD(X,LENGTH(X)*3,X).
          if ( z_n.starts_with_b( key_s , "_REPEAT(" ) )
          value_s = ( 'O' != z_n.db_c ? ( 'M' == z_n.db_c ? "REPLICATE" : "REPEAT" ) + "(" : "RPAD(" + values_sx[0] + ",LENGTH(" + values_sx[0] + ")*" + values_sx[1] + "," ) + values_sx[0] + ( 'O' == z_n.db_c ? "" : "," + values_sx[1] ) + ")";
          else if ( 3 == param_count )
          value_s = z_mt_n.db_n.substr_s + "(" + values_sx[0] + z_mt_n.db_n.from_s + values_sx[1] + z_mt_n.db_n.for_s + values_sx[2] + ")";
          else if ( z_n.starts_with_b( key_s , "_CONCAT(" ) )
          {
            // _CONCAT puts c_s between the values inside cl_s and cr_s. _SUBSTR, tested just
            // before, uses the dialect's from and for texts between its three values.
            value_s = z_mt_n.db_n.cl_s + values_sx[0];
            for ( int value_ix = 1
            ; value_ix < params_count
            ; value_ix++ )
            value_s += z_mt_n.db_n.c_s + values_sx[value_ix];
            value_s += z_mt_n.db_n.cr_s;
          }
          else
          {
            // _O_INTO takes column;value pairs. A W. or F. on the column is dropped and picks the
            // o_ws_s or o_fs_s prefix, and a missing or empty value reuses the column. Kind M
            // emits prefix+column=value assignments; other kinds list the values and collect the
            // INTO columns in o_into_s.
            o_into_s = "";
            value_s = "";
            for ( int value_ix = 0
            ; value_ix < params_count
            ; value_ix += 2 )
            {
              string into_prefix_s = z_mt_n.db_n.o_ws_s;
              if ( z_n.starts_with_b( z_n.upper_s( values_sx[value_ix] ) , "W." ) ) values_sx[value_ix] = z_n.substring_s( values_sx[value_ix] , 2 ); else if ( z_n.starts_with_b( z_n.upper_s( values_sx[value_ix] ) , "F." ) )
              {
                values_sx[value_ix] = z_n.substring_s( values_sx[value_ix] , 2 );
                into_prefix_s = z_mt_n.db_n.o_fs_s;
              }
              value_s += ( z_n.equal_b( value_s , "" ) ? "" : "," ) + ( 'M' == z_n.db_c ? into_prefix_s + values_sx[value_ix] + "=" : "" ) + ( ! ( value_ix + 1 < params_count && !z_n.equal_b( values_sx[value_ix + 1] , "" ) ) ? values_sx[value_ix] : values_sx[value_ix + 1] );
              if ( 'M' != z_n.db_c )
              o_into_s += ( z_n.equal_b( o_into_s , "" ) ? "INTO " : "," ) + into_prefix_s + values_sx[value_ix];
            }
            // Except for kinds D and M, the INTO list is appended right away and cleared. For kind
            // D it stays in o_into_s for the bare _O_INTO key to emit later. Non-M example
            // _O_INTO(A;B): B INTO o_ws_s A.
            if ( 'D' != z_n.db_c && 'M' != z_n.db_c )
            {
              value_s += " " + o_into_s;
              o_into_s = "";
            }
          }
        }
        else if ( 9 == arg_start )
        {
          // _ROUNDUP(X;N) rounds up with the dialect's ceil: for N of 0 or more it is
          // ceil(X*10^N)/10^N, for negative N ceil(X/10^-N)*10^-N, so N=-2 rounds up to hundreds.
          value_s = "CASE WHEN " + values_sx[1] + "<0 THEN " + z_mt_n.db_n.ceil_s + "((" + values_sx[0] + ")/POWER(10,0-(" + values_sx[1] + ")))*POWER(10,0-(" + values_sx[1] + ")) ELSE " + z_mt_n.db_n.ceil_s + "((" + values_sx[0] + ")*POWER(10," + values_sx[1] + "))/POWER(10," + values_sx[1] + ") END";
        }
        else if ( 10 == arg_start )
        value_s = z_mt_n.db_n.day1_s + ( ! z_n.equal_b( z_n.db_c , 'D' , 'M' ) ? func_date_s( values_sx[0] , date_kind ) : values_sx[1] ) + z_mt_n.db_n.day2_s + ( z_n.equal_b( z_n.db_c , 'D' , 'M' ) ? func_date_s( values_sx[0] , date_kind ) : values_sx[1] ) + z_mt_n.db_n.day3_s;
        else
        value_s = z_mt_n.db_n.week1_s + func_date_s( values_sx[0] , date_kind ) + z_mt_n.db_n.week2_s;
      }
      // _DAY_CHAR and _DAY_DATE (arg_start 10) place the date and the second value between the day
      // texts, swapped for kinds D and M. The _WEEK_ keys wrap the date in the week texts. Every
      // function-style result is returned as text.
      step = step_text;
      break;
    }
    // Anything the switch resolved leaves here. Otherwise the forms below are tried in order, and
    // the order matters because some share prefixes: _A_ before _A, _ORDER_BY before _ORDER,
    // _UNION_ALL before _UNION.
    if ( step_position < step )
    break;
    i = 1;
    if ( 0 < z_n.index( key_s , '&' ) )
    {
      dot_i = -5;
      if ( ! ( i < z_n.length( key_s ) ) )
      return set_data_err_b( s2_si );
      if ( z_n.equal_b( z_n.get_c( key_s , i ) , 'L' , 'I' , 'E' ) )
      {
        ask_s = "?";
        op1_s = " LIKE ";
        like_s = "" + z_n.get_c( key_s , i );
      }
      else if ( 'N' == z_n.get_c( key_s , i ) )
      dot_i = 0;
      else if ( 'V' == z_n.get_c( key_s , i ) )
      ask_s = "?";
      else
      return set_data_err_b( s2_si );
      if ( ! ( ++i < z_n.length( key_s ) ) )
      return set_data_err_b( s2_si );
      // R asks for a cut at the last dot and cannot follow N, which already asks for it; C sets
      // dot_i to -9 so only the operator and compare text are output.
      if ( 'R' == z_n.get_c( key_s , i ) )
      {
        if ( -5 == dot_i )
        {
          dot_i = 0;
          i++;
        }
        else
        return set_data_err_b( s2_si );
      }
      if ( 'C' == z_n.get_c( key_s , i ) )
      {
        dot_i = -9;
        i++;
      }
      if ( i > z_n.length( key_s ) )
      return set_data_err_b( s2_si );
      if ( z_n.equal_b( op1_s , "" ) )
      {
        if ( 'E' == z_n.get_c( key_s , i ) )
        {
          op1_s = "=";
          i++;
        }
        else if ( 'G' == z_n.get_c( key_s , i ) )
        {
          op1_s = ">";
          if ( ++i < z_n.length( key_s ) )
          if ( 'E' == z_n.get_c( key_s , i ) )
          {
            op2_s = "=";
            i++;
          }
        }
        else if ( 'L' == z_n.get_c( key_s , i ) )
        {
          op1_s = "<";
          if ( ++i < z_n.length( key_s ) )
          {
            if ( 'E' == z_n.get_c( key_s , i ) )
            {
              op2_s = "=";
              i++;
            }
            else if ( 'G' == z_n.get_c( key_s , i ) )
            {
              op2_s = ">";
              i++;
            }
          }
        }
      }
      // With a LIKE option no operator letters are read, so '&' must follow the option and any R
      // or C directly: _L&NAME works, _LE&NAME fails.
      if ( ! ( i < z_n.length( key_s ) ) )
      return set_data_err_b( s2_si );
      if ( ! ( '&' == z_n.get_c( key_s , i ) ) )
      return set_data_err_b( s2_si );
      i++;
      string column_s = z_n.substring_s( key_s , i ); string compare_s = z_n.substring_s( key_s , i );
      if ( 0 == dot_i )
      dot_i = z_n.last_index( column_s , '.' );
      int found_sw = 0;
      // For L, I, E and V the compare text comes from the named data value. A $ name is tried in
      // old data first, then data_a, set_a and work_a in that order; a miss is an error. For N the
      // compare text is the aliased column name itself.
      if ( z_n.equal_b( ask_s , "?" ) )
      {
        if ( z_n.starts_with_b( column_s , "$" ) )
        if ( set_old_data_data_b( z_n.substring_s( column_s , 1 ) ) ) found_sw = 1;
        if ( 0 == found_sw )
        if ( set_data_data_b( column_s , data_a ) ) found_sw = 1; else if ( set_data_data_b( column_s , set_a ) ) found_sw = 1; else if ( set_data_data_b( column_s , work_a ) ) found_sw = 1; else
        return set_data_err_b( s2_si );
      }
      else
      compare_s = z_mt_n.set_alias_column_name_s( compare_s );
      if ( 1 == found_sw )
      {
        data_n = set_data_data_n;
        compare_s = set_data_data_s;
        type_c_ni.c = set_data_type_c;
        compare_s = z_mt_n.sql_data_s( data_n , like_s );
      }
      if ( -5 == dot_i )
      column_s = z_mt_n.set_alias_column_name_s( column_s );
      // dot_i -9 omits the column, -5 keeps the whole aliased column, and a dot index n keeps the
      // text after position n; with no dot last_index gives -1 and the whole column is kept.
      value_s = ( -9 != dot_i ? z_n.substring_s( column_s , -1 <= dot_i ? ++dot_i : 0 ) : "" ) + op1_s + op2_s + compare_s;
      // step_output skips the list lookup and typing, so only slicing and the suffix still apply.
      step = step_output;
    break; }
    if ( z_n.starts_with_b( key_s , "_A_" ) )
    {
      value_s = "";
      // _A_X gives the alphabet position of a capital X as a number, e.g. _A_C gives 3; any other
      // shape is an error.
      if ( 4 == z_n.length( key_s ) )
      if ( 'A' <= z_n.get_c( key_s , 3 ) && 'Z' >= z_n.get_c( key_s , 3 ) )
      {
        value_s = z_n.to_string_s( z_n.get_c( key_s , 3 ) - 65 + 1 );
        step = step_number;
      break; }
      return set_data_err_b( s2_si );
    }
    if ( z_n.starts_with_b( key_s , "_A" ) && 2 < z_n.length( key_s ) )
    {
      value_s = "";
      // _An gives the nth capital letter for n from 1 to 26, e.g. _A3 gives C; other numbers fail.
      i = z_n.to_int( z_n.substring_s( key_s , 2 ) , '-' , 0 , 1 );
      if ( 2 < z_n.length( key_s ) && z_n.return_b )
      if ( 0 < i && 27 > i )
      {
        value_s = "" + ( char )( 65 + i - 1 );
        step = step_text;
      break; }
      return set_data_err_b( s2_si );
    }
    if ( z_n.starts_with_b( key_s , "_NAME" ) )
    {
      // The ## and $$ forms close a series and give empty or fixed text. Numbered forms index
      // data_a from 1 to its count minus one, and a number outside that fails.
      if ( z_n.equal_b( key_s , "_NAME##" , "_NAME$$" ) )
      {
        value_s = "";
        step = step_text;
      break; }
      i = z_n.to_int( z_n.substring_s( key_s , 5 ) , '-' , 0 , 1 );
      if ( 5 < z_n.length( key_s ) && z_n.return_b )
      {
        if ( 1 > i || z_n.count( data_a ) <= i )
        {
          z_n.err_s = "bad number count[" + i + "]";
        return false; }
      }
      else
      return set_data_err_b( s2_si );
      // _NAMEn returns the raw name_s of data item n, with no alias mapping.
      value_s = ( ( ii_data_l )z_n.get_n( data_a , i ) ).name_s;
      step = step_text;
    break; }
    if ( z_n.starts_with_b( key_s , "_SELECT" ) )
    {
      if ( z_n.equal_b( key_s , "_SELECT##" , "_SELECT$$" ) )
      {
        value_s = "SELECT ' '";
        step = step_text;
      break; }
      i = z_n.to_int( z_n.substring_s( key_s , 7 ) , '-' , 0 , 1 );
      if ( 7 < z_n.length( key_s ) && z_n.return_b )
      {
        if ( 1 > i || z_n.count( data_a ) <= i )
        {
          z_n.err_s = "bad number count[" + i + "]";
        return false; }
      }
      else
      return set_data_err_b( s2_si );
      // _SELECT1 starts the list with SELECT and any edited sql_select_s; later numbers add a
      // comma first. _SELECT1 and _SELECT2 thus build SELECT a,b from select_s of each item.
      value_s = ( z_n.equal_b( key_s , "_SELECT1" ) ? "SELECT " + ( z_n.equal_b( sql_select_s , "" ) ? "" : z_mt_n.edit_s( sql_select_s ) + " " ) : "," ) + select_s( ( ii_data_l )z_n.get_n( data_a , i ) );
      step = step_text;
    break; }
    if ( z_n.starts_with_b( key_s , "_O_TABLE" ) )
    {
      // _O_TABLEn is 1-based into o_table_sx; a number out of range returns ????? in place of an
      // error.
      i = z_n.to_int( z_n.substring_s( key_s , 8 ) , '-' , 0 , 1 ) - 1;
      if ( 0 > i || z_n.count( o_table_sx ) <= i )
      value_s = "?????";
      else
      value_s = o_table_sx[i];
      step = step_text;
    break; }
    ii_zz_l edit_ni = new ii_zz_l(); if ( z_n.starts_with_b( key_s , "_TEXT" ) )
    {
      value_s = "";
      // _TEXTn accepts n from 1 to 6 and returns text_sx[n] after edit_b.
      i = z_n.to_int( z_n.substring_s( key_s , 5 ) , '-' , 0 , 1 );
      if ( 5 < z_n.length( key_s ) && z_n.return_b )
      if ( 0 < i && 7 > i )
      {
        z_mt_n.edit_b( edit_ni , text_sx[i] );
        value_s = edit_ni.s;
        step = step_text;
      break; }
      return set_data_err_b( s2_si );
    }
    if ( z_n.starts_with_b( key_s , "_EXE_PARAMETER" ) )
    {
      value_s = "";
      // _EXE_PARAMETERn is 1-based into z_n.parameter_sx; a missing list, a bad number or one out
      // of range gives empty text.
      i = z_n.to_int( z_n.substring_s( key_s , 14 ) , '-' , 0 , 1 );
      if ( z_n.return_b )
      if ( 0 < i && null != z_n.parameter_sx && i - 1 < z_n.count( z_n.parameter_sx ) )
      value_s = z_n.parameter_sx[i - 1];
      step = step_text;
    break; }
    if ( z_n.starts_with_b( key_s , "_ORDER_BY" ) )
    {
      // _ORDER_BY1 gives ORDER BY 1, the ## and $$ forms a space, and others a comma plus the rest
      // of the key, so _ORDER_BY2 gives ,2.
      value_s = z_n.equal_b( key_s , "_ORDER_BY1" ) ? "ORDER BY 1" : z_n.equal_b( key_s , "_ORDER_BY##" , "_ORDER_BY$$" ) ? " " : "," + z_n.substring_s( key_s , 9 );
      step = step_text;
    break; }
    // _ORDERn reads cube_rollup_s, which _GROUP1 sets, so _GROUP keys must come before _ORDER keys
    // in a template for cube or rollup to show.
    if ( z_n.starts_with_b( key_s , "_ORDER" ) )
    {
      if ( z_n.equal_b( key_s , "_ORDER##" , "_ORDER$$" ) )
      {
        value_s = " ";
        order_by_s = "ORDER BY ";
        step = step_text;
      break; }
      i = z_n.to_int( z_n.substring_s( key_s , 6 ) , '-' , 0 , 1 );
      if ( 6 < z_n.length( key_s ) && z_n.return_b )
      {
        // Without cube or rollup, _ORDER1 restarts the clause; an item marked C in mark3_s gives
        // nothing and one marked D adds DESC. _ORDER1 then _ORDER2 with item 2 marked D give ORDER
        // BY 1 and ,2 DESC. If item 1 is skipped, order_by_s still holds ORDER BY for the next
        // item.
        if ( z_n.equal_b( cube_rollup_s , "" ) )
        {
          if ( 1 == i )
          order_by_s = "ORDER BY ";
          string desc_s = "";
          if ( z_n.count( data_a ) > i )
          {
            if ( z_n.equal_b( ( ( ii_data_l )z_n.get_n( data_a , i ) ).mark3_s , "C" ) )
            {
              value_s = "";
              step = step_text;
            break; }
            if ( z_n.equal_b( ( ( ii_data_l )z_n.get_n( data_a , i ) ).mark3_s , "D" ) )
            desc_s = " DESC";
          }
          value_s = order_by_s + z_n.substring_s( key_s , 6 ) + desc_s;
          order_by_s = ",";
        }
        else
        value_s = 1 == i ? cube_rollup_s : "";
        step = step_text;
      break; }
    }
    if ( z_n.starts_with_b( key_s , "_GROUP" ) )
    {
      if ( z_n.equal_b( key_s , "_GROUP##" , "_GROUP$$" ) )
      {
        value_s = " ";
        group_by_s = "GROUP BY ";
        step = step_text;
      break; }
      i = z_n.to_int( z_n.substring_s( key_s , 6 ) , '-' , 0 , 1 );
      if ( 6 < z_n.length( key_s ) && z_n.return_b )
      {
        // _GROUP1 restarts the clause. With the cube or rollup control set it opens cube1_s( or
        // rollup1_s( and keeps the closing text in cube_rollup_s, a plain ) when the dialect has
        // no second text.
        if ( 1 == i )
        {
          cube_rollup_s = "";
          group_by_s = "GROUP BY ";
          if ( 1 == CONTROL_IX[C_CUBE] )
          {
            group_by_s += z_n.equal_b( z_mt_n.db_n.cube1_s , "" ) ? "" : z_mt_n.db_n.cube1_s + "(";
            cube_rollup_s = z_n.equal_b( z_mt_n.db_n.cube2_s , "" ) ? ")" : z_mt_n.db_n.cube2_s + " ";
          }
          else if ( 1 == CONTROL_IX[C_ROLLUP] )
          {
            group_by_s += z_n.equal_b( z_mt_n.db_n.rollup1_s , "" ) ? "" : z_mt_n.db_n.rollup1_s + "(";
            cube_rollup_s = z_n.equal_b( z_mt_n.db_n.rollup2_s , "" ) ? ")" : z_mt_n.db_n.rollup2_s + " ";
          }
        }
        // Items not marked G in mark4_s give empty text and leave group_by_s alone, so the next
        // grouped item still starts or continues the clause.
        if ( z_n.count( data_a ) > i )
        if ( !z_n.equal_b( ( ( ii_data_l )z_n.get_n( data_a , i ) ).mark4_s , "G" ) )
        {
          value_s = "";
          step = step_text;
        break; }
        value_s = group_by_s + select_s( ( ii_data_l )z_n.get_n( data_a , i ) );
        group_by_s = ",";
        step = step_text;
      break; }
    }
    if ( z_n.starts_with_b( key_s , "_SQL_VALUE_" ) )
    {
      i = z_n.to_int( z_n.substring_s( key_s , 11 ) , '-' , 0 , 1 );
      if ( 11 < z_n.length( key_s ) && z_n.return_b )
      {
        if ( 1 > i )
        {
          z_n.err_s = "bad _SQL_VALUE_[" + i + "]";
        return false; }
      }
      else
      return set_data_err_b( s2_si );
      // _SQL_VALUE_n is 1-based into sql0_a; a number past its end gives empty text.
      if ( z_n.count( sql0_a ) < i )
      value_s = "";
      else
      value_s = ( string )z_n.get_n( sql0_a , --i );
      // The type comes from the value's column, taking rows as runs of sql_column_cnt_ix[0]
      // values: with 3 columns _SQL_VALUE_5 uses index 4 and column 1+4%3 = 2. With no column
      // count the type stays as it was.
      if ( 0 != sql_column_cnt_ix[0] ) i = 1 + i % sql_column_cnt_ix[0];
      if ( 0 != sql_column_cnt_ix[0] && z_n.count( data_a ) > i )
      type_c_ni.c = z_n.get_c( ( ( ii_data_l )z_n.get_n( data_a , i ) ).type1_s , 0 );
      step = step_text;
    break; }
    if ( z_n.starts_with_b( key_s , "_MP_" ) || z_n.starts_with_b( key_s , "_MX_" ) || z_n.starts_with_b( key_s , "_WP_" ) || z_n.starts_with_b( key_s , "_WX_" ) )
    {
      // _MP_, _MX_, _WP_ and _WX_ keys are told apart by length. _MP_XXXX (8) takes the permission
      // from index 4; _MP_REAL_XXXX (13) also takes REAL or TEST from index 4 and the permission
      // from index 9.
      if ( 8 == z_n.length( key_s ) )
      {
        value_s = _pmx_s( key_s , z_n.real_test_s , z_n.inp_out_s , z_n.substring_s( key_s , 4 , 4 ) );
        step = step_text;
      break; }
      if ( 13 == z_n.length( key_s ) && '_' == z_n.get_c( key_s , 8 ) )
      {
        value_s = _pmx_s( key_s , z_n.substring_s( key_s , 4 , 4 ) , z_n.inp_out_s , z_n.substring_s( key_s , 9 , 4 ) );
        step = step_text;
      break; }
      // _MP_ and _MX_ allow only the two forms above. The W forms add an I/O part: _WP_I_XXXX,
      // _WP_INP_XXXX, _WP_REAL_I_XXXX and _WP_REAL_INP_XXXX, with the permission in the last four
      // characters of each.
      if ( 'M' == z_n.get_c( key_s , 2 ) )
      return set_data_err_b( s2_si );
      if ( 10 == z_n.length( key_s ) && '_' == z_n.get_c( key_s , 5 ) )
      {
        value_s = _pmx_s( key_s , z_n.real_test_s , z_n.substring_s( key_s , 4 , 1 ) , z_n.substring_s( key_s , 6 , 4 ) );
        step = step_text;
      break; }
      if ( 12 == z_n.length( key_s ) && '_' == z_n.get_c( key_s , 7 ) )
      {
        value_s = _pmx_s( key_s , z_n.real_test_s , z_n.substring_s( key_s , 4 , 3 ) , z_n.substring_s( key_s , 8 , 4 ) );
        step = step_text;
      break; }
      if ( 15 == z_n.length( key_s ) && '_' == z_n.get_c( key_s , 8 ) && '_' == z_n.get_c( key_s , 10 ) )
      {
        value_s = _pmx_s( key_s , z_n.substring_s( key_s , 4 , 4 ) , z_n.substring_s( key_s , 9 , 1 ) , z_n.substring_s( key_s , 11 , 4 ) );
        step = step_text;
      break; }
      if ( 17 == z_n.length( key_s ) && '_' == z_n.get_c( key_s , 8 ) && '_' == z_n.get_c( key_s , 12 ) )
      {
        value_s = _pmx_s( key_s , z_n.substring_s( key_s , 4 , 4 ) , z_n.substring_s( key_s , 9 , 3 ) , z_n.substring_s( key_s , 13 , 4 ) );
        step = step_text;
      break; }
      return set_data_err_b( s2_si );
    }
    if ( z_n.starts_with_b( key_s , "_MA_" ) )
    {
      // Reads SYSTEM_ETC from the ETC table for the row keyed by menu permission plus part and by
      // the rest of the key, passed through sql_string_s, skipping cancelled rows. A nonzero rc or
      // no rows is an error.
      rc = z_mt_n.sql_n.sql_dbo_zzzz( "SELECT SYSTEM_ETC FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_ETC_TABLE WHERE SYSTEM_KEY1='ZZZZZZ_PART2:" + z_n.menu_permission_s + z_n.part_s + "' AND SYSTEM_KEY2='" + z_mt_n.sql_string_s( z_n.substring_s( key_s , 4 ) ) + "' AND Z_CANCEL=' '" );
      if ( 0 != rc || 0 == z_n.count( z_mt_n.sql_n.sql_a ) )
      {
        z_n.err_s = "(" + key_s + ") not found ZZZZZZ_ETC_TABLE/ZZZZZZ_PART2:" + z_n.menu_permission_s + z_n.part_s + "/" + z_n.substring_s( key_s , 4 );
      return false; }
      string etc_s = ( string )z_n.get_n( z_mt_n.sql_n.sql_a , 0 );
      // The first four characters of the stored text serve as the permission for an _MP lookup,
      // and the next two are appended to its result.
      value_s = _pmx_s( "_MP" , z_n.real_test_s , "" , z_n.substring_s( etc_s , 0 , 4 ) ) + z_n.substring_s( etc_s , 4 , 2 );
      step = step_text;
    break; }
    if ( z_n.starts_with_b( key_s , "_UNION_ALL" ) )
    {
      // The first member of a union series (1, ## or $$) gives nothing and later ones give the
      // UNION ALL or UNION separator.
      if ( z_n.equal_b( key_s , "_UNION_ALL1" , "_UNION_ALL##" , "_UNION_ALL$$" ) )
      value_s = "";
      else
      value_s = "UNION ALL";
      step = step_text;
    break; }
    if ( z_n.starts_with_b( key_s , "_UNION" ) )
    {
      if ( z_n.equal_b( key_s , "_UNION1" , "_UNION##" , "_UNION$$" ) )
      value_s = "";
      else
      value_s = "UNION";
      step = step_text;
    break; }
    if ( z_n.starts_with_b( key_s , "_FROM" ) )
    {
      if ( z_n.equal_b( key_s , "_FROM##" , "_FROM$$" ) )
      {
        value_s = " ";
        step = step_text;
      break; }
      i = z_n.to_int( z_n.substring_s( key_s , 5 ) , '-' , 0 , 1 );
      if ( 5 < z_n.length( key_s ) && z_n.return_b )
      {
        // _FROMn is 1-based up to the join count. It also leaves z_n.x_s set to the alias of that
        // join, which the _X key returns, before the join text goes through edit_b.
        if ( 1 > i || z_n.count( join_a ) < i )
        {
          z_n.err_s = "over (_FROM" + i + " > _FROM_COUNT(" + z_n.count( join_a ) + "))";
        return false; }
        z_n.x_s = z_mt_n.alias_s( ( string )z_n.get_n( join_alias_my_a , i - 1 ) );
        value_s = ( string )z_n.get_n( join_a , i - 1 );
        z_mt_n.edit_b( edit_ni , value_s );
        value_s = edit_ni.s;
        step = step_text;
      break; }
    }
    if ( z_n.starts_with_b( key_s , "_WHERE" ) )
    {
      if ( z_n.equal_b( key_s , "_WHERE##" , "_WHERE$$" ) )
      {
        value_s = " ";
        where_and_s = "WHERE";
        step = step_text;
      break; }
      i = z_n.to_int( z_n.substring_s( key_s , 6 ) , '-' , 0 , 1 );
      if ( 6 < z_n.length( key_s ) && z_n.return_b )
      {
        // _WHEREn uses set_a entries 1 to count minus one. _WHERE1 restarts with WHERE. A blank
        // condition gives nothing and keeps the joiner, so the next non-blank one still starts
        // with WHERE.
        if ( 1 > i || z_n.count( set_a ) <= i )
        {
          z_n.err_s = "over (_WHERE" + i + " > _SET_COUNT(" + ( z_n.count( set_a ) - 1 ) + "))";
        return false; }
        if ( 1 == i )
        where_and_s = "WHERE";
        if ( z_n.equal_b( z_n.trim_s( ( ( ii_data_l )z_n.get_n( set_a , i ) ).where_s ) , "" ) )
        value_s = "";
        else
        {
          // The first condition gives ' WHERE(cond)' and later ones ' AND  (cond)', since
          // where_and_s becomes AND after any non-blank condition.
          value_s = " " + where_and_s + ( z_n.equal_b( where_and_s , "AND" ) ? "  " : "" ) + "(" + z_n.trim_s( ( ( ii_data_l )z_n.get_n( set_a , i ) ).where_s ) + ")";
          where_and_s = "AND";
        }
        step = step_text;
      break; }
    }
    if ( z_n.starts_with_b( key_s , "_LEFT" ) )
    {
      if ( z_n.equal_b( key_s , "_LEFT##" , "_LEFT$$" ) )
      {
        value_s = " ";
        step = step_text;
      break; }
      i = z_n.to_int( z_n.substring_s( key_s , 5 ) , '-' , 0 , 1 );
      if ( 5 < z_n.length( key_s ) && z_n.return_b )
      {
        if ( 1 > i || z_n.count( data_a ) <= i )
        {
          z_n.err_s = "over (_LEFT" + i + " > _DATA_COUNT(" + ( z_n.count( data_a ) - 1 ) + "))";
        return false; }
        ii_zz_l alias_a_ni = new ii_zz_l() , alias_b_ni = new ii_zz_l() , alias_c_ni = new ii_zz_l() , alias_d_ni = new ii_zz_l();
        z_n.x_s = z_mt_n.alias_s( alias_a_ni , alias_b_ni , alias_c_ni , alias_d_ni , ( ii_data_l )z_n.get_n( data_a , i ) );
        // _LEFTn gives a join only when alias_s reports flags a, b and c as 0 and d as nonzero,
        // and the item's dictionary_check_s starts with SECTION2, SELECT2 or LISTBOX2; otherwise
        // empty text.
        if ( 0 != alias_c_ni.i || 0 == alias_d_ni.i || 0 != alias_b_ni.i || 0 != alias_a_ni.i )
        {
          value_s = "";
          step = step_text;
        break; }
        if ( ! z_n.starts_with_b( ( ( ii_data_l )z_n.get_n( data_a , i ) ).dictionary_check_s , "SECTION2" ) && ! z_n.starts_with_b( ( ( ii_data_l )z_n.get_n( data_a , i ) ).dictionary_check_s , "SELECT2" ) && ! z_n.starts_with_b( ( ( ii_data_l )z_n.get_n( data_a , i ) ).dictionary_check_s , "LISTBOX2" ) )
        {
          value_s = "";
          step = step_text;
        break; }
        // Builds a LEFT OUTER JOIN to the dictionary table with ?_X? markers for its alias and
        // passes the text through edit_b, right after z_n.x_s was set by alias_s.
        value_s = "LEFT OUTER JOIN " + ( ( ii_data_l )z_n.get_n( data_a , i ) ).dictionary_table_s + " ?_X?" + z_n.new_line_s() + " ON  " + z_mt_n.set_alias_s( z_n.trim_s( ( ( ii_data_l )z_n.get_n( data_a , i ) ).name_s ) ) + "." + z_n.dot_string_s( ( ( ii_data_l )z_n.get_n( data_a , i ) ).name_s ) + "=?_X?." + ( ( ii_data_l )z_n.get_n( data_a , i ) ).dictionary_left_s;
        z_mt_n.edit_b( edit_ni , value_s );
        value_s = edit_ni.s;
        step = step_text;
      break; }
    }
    // A key of _ plus a number n gives the aliased column name of data item n, from 1 to the data
    // count minus one.
    i = z_n.to_int( z_n.substring_s( key_s , 1 ) , '-' , 0 , 1 );
    if ( 1 < z_n.length( key_s ) && z_n.return_b )
    {
      if ( 1 > i || z_n.count( data_a ) <= i )
      {
        z_n.err_s = "bad (data count[" + i + "])";
      return false; }
      value_s = z_mt_n.set_alias_column_name_s( ( ( ii_data_l )z_n.get_n( data_a , i ) ).name_s );
      step = step_text;
    break; }
    }
  // Prefix lookups follow. i is handed to find_name_b through find_name_i and read back
  // afterwards. A one-character key skips the prefixes and goes straight to the list lookup.
  i = 0;
  if ( z_n.length( key_s ) < 2 )
  {
    step = step_search;
  break; }
  int link_sw = 0;
  // ^ names become fixed link names: ^ABC gives @ZZZZZZ_LINK_ABC_R_ plus job_permission_s when
  // real_test_s starts with R, and ^ABC_XYZ gives @ZZZZZZ_LINK_ABC_R_XYZ. An underscore at index 1
  // or at the end is kept as part of the name.
  if ( z_n.starts_with_b( key_s , "^" ) )
  {
    link_sw = 1;
    int under_ix = z_n.index( key_s , '_' );
    if ( 2 > under_ix || under_ix + 1 == z_n.length( key_s ) )
    key_s = "@ZZZZZZ_LINK_" + z_n.substring_s( key_s , 1 ) + "_" + z_n.substring_s( z_n.real_test_s , 0 , 1 ) + '_' + job_permission_s;
    else
    key_s = "@ZZZZZZ_LINK_" + z_n.substring_s( key_s , 1 , under_ix - 1 ) + "_" + z_n.substring_s( z_n.real_test_s , 0 , 1 ) + '_' + z_n.substring_s( key_s , under_ix + 1 );
  }
  bool found_b;
  // @ names are looked up without the @ in z_n.fix_a and are refused when program_c is 'F'. A
  // found link name returns I_, system_s, _ and the entry's data as text; other found names go to
  // step_data.
  if ( z_n.starts_with_b( key_s , "@" ) )
  {
    if ( 'F' == z_mt_n.program_c )
    {
      z_n.err_s = "bad (data name file-job @..) (" + s2_si + ")";
    return false; }
    find_name_i = i;
    found_b = find_name_b( z_n.substring_s( key_s , 1 ) , z_n.fix_a );
    i = find_name_i;
    data_n = find_name_data_n;
    if ( found_b )
    {
      if ( 1 == link_sw )
      {
        value_s = "I_" + z_n.system_s + "_" + data_n.data_s;
        step = step_text;
      break; }
      step = step_data;
    break; }
    // A missing @ name gives empty text when the error control is set, and fails otherwise.
    if ( 0 != CONTROL_IX[C_ERROR] )
    {
      value_s = "";
      step = step_text;
    break; }
    return set_data_err_b( s2_si );
  }
  if ( z_n.starts_with_b( key_s , "&" ) )
  {
    // & names are looked up in table_a; &. is widened with table_alias_s, so &.COL searches for &
    // plus the alias plus .COL.
    find_name_i = i; found_b = find_name_b( z_n.starts_with_b( key_s , "&." ) ? "&" + table_alias_s + z_n.substring_s( key_s , 1 ) : key_s , table_a ); i = find_name_i;
    data_n = find_name_data_n;
    if ( found_b )
    {
      step = step_data;
    break; }
    return set_data_err_b( s2_si );
  }
  if ( z_n.starts_with_b( key_s , "$" ) )
  {
    // $ names read old data without the $ and are refused when program_c is 'T'. value_s and the
    // type are copied before the found check and are overwritten on every other path.
    if ( 'T' == z_mt_n.program_c )
    {
      z_n.err_s = "bad (data name time-job $..) (" + s2_si + ")";
    return false; }
    found_b = set_old_data_data_b( z_n.substring_s( key_s , 1 ) );
    value_s = set_data_data_s; type_c_ni.c = set_data_type_c;
    if ( found_b )
    {
      step = step_text;
    break; }
    // $_SQL_COUNT, $_SQL_COLUMN and $_SQL_VALUE_n read an earlier program's results, with 0 or
    // empty text as defaults when none fits.
    if ( z_n.equal_b( key_s , "$_SQL_COUNT" , "$_SQL_COLUMN" ) || z_n.starts_with_b( key_s , "$_SQL_VALUE_" ) )
    {
      if ( z_n.equal_b( key_s , "$_SQL_COUNT" , "$_SQL_COLUMN" ) )
      {
        value_s = "0";
        step = step_number;
      }
      else
      {
        value_s = "";
        step = step_text;
      }
      // Walks back from the second-to-last entry of program_list_n, skips programs named NOT and
      // uses the first one left. $_SQL_VALUE_n indexes and types just as _SQL_VALUE_n does.
      for ( int program_ix = z_n.count( z_mt_n.program_list_n.a ) - 2
      ; 0 <= program_ix
      ; program_ix-- )
      {
        if ( z_n.equal_b( ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).program_s , "NOT" ) )
        continue;
        if ( z_n.starts_with_b( key_s , "$_SQL_VALUE_" ) )
        {
          i = z_n.to_int( z_n.substring_s( key_s , 12 ) , '-' , 0 , 1 );
          if ( 12 < z_n.length( key_s ) && z_n.return_b )
          {
            if ( 1 > i ) return
            set_data_err_b( s2_si );
          }
          else return
          set_data_err_b( s2_si );
          if ( ! ( z_n.count( ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).sql0_a ) < i ) )
          value_s = ( string )z_n.get_n( ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).sql0_a , --i );
          if ( 0 != ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).sql_column_cnt_ix[0] ) i = 1 + i % ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).sql_column_cnt_ix[0];
          if ( 0 != ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).sql_column_cnt_ix[0] && z_n.count( ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).data_a ) > i )
          type_c_ni.c = z_n.get_c( ( ( ii_data_l )z_n.get_n( ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).data_a , i ) ).type1_s , 0 );
        break; }
        if ( z_n.equal_b( key_s , "$_SQL_COUNT" ) )
        {
          value_s = "" + ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).sql_record_cnt_ix[0];
          step = step_number;
        break; }
        if ( z_n.equal_b( key_s , "$_SQL_COLUMN" ) )
        {
          value_s = "" + ( ( ii_program_l )z_n.get_n( z_mt_n.program_list_n.a , program_ix ) ).sql_column_cnt_ix[0];
          step = step_number;
        break; }
      }
    break; }
    return set_data_err_b( s2_si );
  }
  if ( z_n.starts_with_b( key_s , "#" ) )
  {
    // # names are searched with the # in z_n.common_a; they are refused when program_c is 'T'
    // unless sw_cgi is set.
    if ( 'T' == z_mt_n.program_c && 0 == z_n.sw_cgi )
    {
      z_n.err_s = "bad (data name time-job #..) (" + s2_si + ")";
    return false; }
    find_name_i = i;
    found_b = find_name_b( key_s , z_n.common_a ); i = find_name_i;
    data_n = find_name_data_n;
    if ( found_b )
    {
      step = step_data;
    break; }
    // sw_ii 1 makes a missing # name an error; any other value resolves it to empty text.
    if ( 1 == sw_ii )
    {
      z_n.err_s = "not found (data name) (#" + s2_si + ")";
    return false; }
    value_s = "";
    step = step_text;
  break; }
  if ( z_n.starts_with_b( key_s , "!" ) )
  {
    // ! names are refused when program_c is 'T' or now_kind_s starts with STOP. value_s is not set
    // here: it still holds the upper-cased full name from the literal check, or empty text for a
    // sliced name.
    if ( 'T' == z_mt_n.program_c )
    {
      z_n.err_s = "bad (data name time-job !..) (" + s2_si + ")";
    return false; }
    if ( z_n.starts_with_b( now_kind_s , "STOP" ) )
    {
      z_n.err_s = "bad (data name STOP.. !..) (" + s2_si + ")";
    return false; }
    step = step_text;
  break; }
break; }
  // Names still at step 0, 1 or 2 are looked up in data_a, set_a and work_a in that order, and the
  // first hit wins; a miss in all three is an error.
  if ( step_search >= step )
  {
    if ( set_data_data_b( key_s , data_a ) ) step = step_found; else if ( set_data_data_b( key_s , set_a ) ) step = step_found; else if ( set_data_data_b( key_s , work_a ) ) step = step_found; else
    return set_data_err_b( s2_si );
  }
  if ( step_found >= step )
  {
    // A list hit takes item, value and type from the set_data_data fields filled by the successful
    // set_data_data_b call.
    data_n = set_data_data_n;
    value_s = set_data_data_s;
    type_c_ni.c = set_data_type_c;
    step = step_output;
  }
  if ( step_data >= step )
  {
    value_s = data_n.data_s;
    // Items from @, & and # lookups return their data_s, typed by the first character of type1_s,
    // or blank when type1_s is empty.
    type_c_ni.c = 1 > z_n.length( data_n.type1_s ) ? ' ' : z_n.get_c( data_n.type1_s , 0 );
    step = step_output;
  }
  // Number results are typed '+'; since step_number is also below step_text, their data_n is
  // cleared by the next check too.
  if ( step_number >= step )
  type_c_ni.c = '+';
  // Clearing data_n for text and number results makes the item-field suffixes below fail for them.
  if ( step_text >= step )
  data_n = null;
  if ( step_output >= step )
  {
    // An unsliced value is returned as is; a slice passes start, count (or -1) and unicode_sw to
    // set_unicode_s.
    if ( -1 == from_ni.i )
    {
      s_ni.s = value_s;
    }
    else
    {
      s_ni.s = z_n.set_unicode_s( value_s , from_ni.i , count_ni.i , unicode_sw );
    }
    // The suffix works on the sliced value. Counting suffixes return a number typed '+', and
    // formatting suffixes return text typed blank.
    if ( !z_n.equal_b( suffix_s , "" ) )
    {
      if ( z_n.equal_b( suffix_s , "@COUNT" ) )
      {
        s_ni.s = z_n.to_string_s( z_n.unicode_length( s_ni.s ) );
        type_c_ni.c = '+';
      }
      else if ( z_n.equal_b( suffix_s , "@FORM_LENGTH" ) )
      {
        s_ni.s = z_n.to_string_s( z_n.form_length( s_ni.s ) );
        type_c_ni.c = '+';
      }
      else if ( z_n.equal_b( suffix_s , "@LENGTH" ) )
      {
        s_ni.s = z_n.to_string_s( z_n.length( s_ni.s ) );
        type_c_ni.c = '+';
      }
      else if ( z_n.equal_b( suffix_s , "@LOWER" ) )
      {
        s_ni.s = z_n.lower_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@UPPER" ) )
      {
        s_ni.s = z_n.upper_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@ARG" ) )
      {
        s_ni.s = z_n.arg_set_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@CODE" ) )
      {
        // @CODE returns 1 for empty text, otherwise kind_code of the first character.
        s_ni.s = z_n.equal_b( s_ni.s , "" ) ? "1" : "" + z_n.kind_code( z_n.get_c( s_ni.s , 0 ) );
        type_c_ni.c = '+';
      }
      else if ( z_n.equal_b( suffix_s , "@CODE39" ) )
      {
        s_ni.s = z_n.code39_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@DATE_GOOD" ) )
      {
        s_ni.s = z_n.date_good_s( s_ni.s , 0 );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@DATETIME" ) )
      {
        s_ni.s = z_n.date_time_edit_s( s_ni.s , 2 );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@DATETIME_GOOD" ) )
      {
        s_ni.s = z_n.date_time_good_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@DIGIT11" ) )
      {
        s_ni.s = z_n.digit11_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@EDIT_ERROR" ) )
      {
        z_mt_n.edit_b( s_ni , s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@FULL_SIZE" ) )
      {
        s_ni.s = z_n.full_size_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@JAN" ) )
      {
        s_ni.s = z_n.jan_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@NEXT" ) )
      {
        s_ni.s = z_n.next_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@SPACE" ) )
      {
        // @SPACE turns each character below a space into a space and, unlike its neighbours, keeps
        // the existing type.
        string source_s = s_ni.s;
        s_ni.s = "";
        for ( i = 0
        ; i < z_n.length( source_s )
        ; i++ )
        s_ni.s += "" + ( ' ' > z_n.get_c( source_s , i ) ? ' ' : z_n.get_c( source_s , i ) );
      }
      else if ( z_n.equal_b( suffix_s , "@SPACE_ERASE" ) )
      {
        s_ni.s = z_n.replace_s( s_ni.s , " " , "" );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@TRIM" ) )
      {
        s_ni.s = z_n.trim_s( s_ni.s );
        type_c_ni.c = ' ';
      }
      else if ( null == data_n )
      {
        // The suffixes after this point read fields of a data item, so on a text or number result,
        // whose data_n was cleared, they fail through set_data_err2_b.
        return set_data_err2_b( suffix_s );
      }
      else if ( z_n.equal_b( suffix_s , "@LENGTH0" ) )
      {
        s_ni.s = z_n.to_string_s( data_n.length0 );
        type_c_ni.c = '+';
      }
      else if ( z_n.equal_b( suffix_s , "@LENGTH1" ) )
      {
        s_ni.s = z_n.to_string_s( data_n.length1 );
        type_c_ni.c = '+';
      }
      else if ( z_n.equal_b( suffix_s , "@LENGTH2" ) )
      {
        s_ni.s = z_n.to_string_s( data_n.length2 );
        type_c_ni.c = '+';
      }
      else if ( z_n.equal_b( suffix_s , "@MARK1" ) )
      {
        s_ni.s = z_n.to_string_s( data_n.mark1_c );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@MARK2" ) )
      {
        s_ni.s = z_n.to_string_s( data_n.mark2_c );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@MARK3" ) )
      {
        s_ni.s = data_n.mark3_s;
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@MARK4" ) )
      {
        s_ni.s = data_n.mark4_s;
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@OLD" ) )
      {
        // @OLD returns the saved value with the item's own type, blank when type1_s is empty.
        s_ni.s = data_n.data_save_s;
        type_c_ni.c = 1 > z_n.length( data_n.type1_s ) ? ' ' : z_n.get_c( data_n.type1_s , 0 );
      }
      else if ( z_n.equal_b( suffix_s , "@SELECT" ) )
      {
        s_ni.s = data_n.select_s;
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@TITLE" ) )
      {
        s_ni.s = data_n.title_s;
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@TYPE1" ) )
      {
        s_ni.s = data_n.type1_s;
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@TYPE2" ) )
      {
        s_ni.s = z_n.to_string_s( data_n.type2_c );
        type_c_ni.c = ' ';
      }
      else if ( z_n.equal_b( suffix_s , "@WHERE" ) )
      {
        s_ni.s = data_n.where_s;
        type_c_ni.c = ' ';
      }
      else
      return set_data_err2_b( suffix_s );
    }
  }
  // Also reached at step_done, where s_ni.s and type_c_ni.c were already set by the literal
  // checks.
  return true;
}
}
