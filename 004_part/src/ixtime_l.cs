/*
 * Runs jobs from a menu table, either from the command line or as a CGI program. time_v reads
 * arguments, or in CGI mode the request path through ii_cgi_l, loads the system option file,
 * builds the job code, queries the menu table for matching steps and runs each step's program
 * through z_mt_n, logging start and stop times and sending BEGIN and END notices. All state is
 * static and shared; each exit path ends in fine_v, which closes any CGI page.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Reflection;
using Oracle.DataAccess.Types;
using System.Runtime.InteropServices;
using FirebirdSql.Data.FirebirdClient;
using Fujitsu.Symfoware.ADO;
using piOracleOci;
using piOracleOdp;
using piODBC8;
using IBM.Data.DB2;
using MySql.Data.MySqlClient;
using Npgsql;

class ixtime_l
{
  static ii_z_l       z_n;
  static ii_z_mt_l    z_mt_n;
  /// <summary>
  /// Flat list of menu rows, three values per row: step code, job name and security code.
  /// </summary>
  static ArrayList    menu_a = new ArrayList();
  /// <summary>
  /// Receives the job code looked up by time when argument 8 is /.
  /// </summary>
  static ArrayList    time_a = new ArrayList();
  static int          i = 0;
  static int          rc = 0;
  /// <summary>
  /// True when the job code includes a step, so the menu query matches from that step instead of
  /// every step above 00.
  /// </summary>
  static bool         sw_menu3_b = false;
  static string       work_s;
  static string       jobg_s = "";
  static string       step_s = "";
  static string       menu0_s = "????";
  static string       menu1_s = "??";
  static string       menu2_s = "??";
  static string       menu3_s = "  ";
  /// <summary>
  /// Run option; it picks how steps are matched and whether the loop goes on after the first step.
  /// </summary>
  static string       opt_s = "ALL";
  static string       end_s = " ";
  static string       client_s = "";
  static string       net_send_s = "End";
  static string       time_job_s = "??-??";
  static string       w_err_s = "";

  // *** main ***

  public static void Main ( string[] arg_sxi )
  {
    time_v ( arg_sxi, new ii_z_l ( "TIME" ) );
  }


  // *** time ***

  public static void time_v ( string[] arg_sxi, ii_z_l z_ni )
  {
    z_n = z_ni;
    z_mt_n = new ii_z_mt_l ( z_n );
    
    bool sw_first_b = true;

    z_mt_n.jobg_begin_time_s = z_n.date_time_s ( z_n.date_time_now_s (), 0 );

    // *** version ***

    if ( ii_version_l.version_b ( arg_sxi, z_n ) )
    {
      fine_v (); // version
      return;
    }

    z_n.person_s = " (TIME)";

    z_mt_n.common_counter_v ();

    Assembly my_assembly = Assembly.GetEntryAssembly ();
    string my_location = my_assembly.Location;

    // Fewer than three arguments selects CGI handling; the system name is the text after a
    // separator and I. in the executable's path, up to the next separator, unless an argument
    // gives it.
    if ( 3 > z_n.count ( arg_sxi ) )
    {
      // *** CGI ***   

      z_n.job_s = "CGI";

      int p;

      if ( z_n.length ( my_location ) > 7 )
      {
        if ( ( p = z_n.index ( my_location, z_n.dir_s + "I." ) ) != -1 )
        {
          string[] system_third_sxi = z_n.split_sx ( z_n.substring_s ( my_location, p + 3 ), z_n.get_c ( z_n.dir_s, 0 ) );
          if ( z_n.equal_b ( system_third_sxi[0], "" ) == false )
            z_n.system_s = system_third_sxi[0];
        }
      }

      if ( 0 < z_n.count ( arg_sxi ) )
        z_n.system_s = arg_sxi[0];

      if ( z_mt_n.option_b ( z_n.server_name_s + "_" + z_n.system_s + ".I" ) == false )
      {
        rc = 9;
        err9_v ();
        return;
      }

      // *** PATH_INFO ***

      string path_info_s = z_n.environment_s ( "PATH_INFO" );
      if ( path_info_s == null )
        path_info_s = "";
      if ( z_n.equal_b ( path_info_s, "" ) )
      {
        path_info_s = z_n.environment_s ( "FILEPATH_INFO" );
        if ( path_info_s == null )
          path_info_s = "";
      }
      if ( z_n.equal_b ( path_info_s, "" ) )
      {
        if ( 1 < z_n.count ( arg_sxi ) )
          path_info_s = arg_sxi[1];
      }

      if ( z_n.equal_b ( path_info_s, "" ) == false )
      {
        z_mt_n.cgi_n = new ii_cgi_l ( z_n, z_mt_n );
        // On failure begin_b has already written the abort to the page, so only the finishing
        // steps run.
        if ( false == z_mt_n.cgi_n.begin_b ( path_info_s ) )
        {
          fin_v ();
          return;
        }
      }
    }

    // *** option ***

    z_mt_n.program_list_n = new ii_program_list_l ( z_n, z_mt_n );

    z_mt_n.program_c = 'T';

    if ( z_n.sw_cgi == 0 )
    {
      if ( 0 < z_n.count ( arg_sxi ) )
        z_n.lang_s = z_n.lang_system_s = z_n.upper_s ( arg_sxi[0] );
    }

    // Arguments by position: 0 language, 1 connect timeout and 2 SQL timeout passed to to_int with
    // 30 and 600, 3 REAL or TEST, 4 system, 6 hour, 7 minute, 8 job code, 9 option, 10 client. Any
    // test value but REAL becomes TEST.
    if ( 1 < z_n.count ( arg_sxi ) )
      z_n.timeout_connect = z_n.to_int ( arg_sxi[1], '+', 30, 0 );

    if ( 2 < z_n.count ( arg_sxi ) )
      z_n.timeout_sql = z_n.to_int ( arg_sxi[2], '+', 600, 0 );

    // *** test ***

    if ( 3 < z_n.count ( arg_sxi ) )
      z_n.test_s = z_n.upper_s ( arg_sxi[3] );
    if ( z_n.equal_b ( z_n.test_s, "REAL" ) == false )
      z_n.test_s = "TEST";

    if ( 4 < z_n.count ( arg_sxi ) )
      z_n.system_s = z_n.upper_s ( arg_sxi[4] );

    string system_file_info_s = z_n.server_name_s + "_" + z_n.system_s + ".I";
    // CGI mode already loaded the option file before parsing the path.
    if ( z_n.sw_cgi == 0 && z_mt_n.option_b ( system_file_info_s ) == false )
    {
      rc = 9;
      err9_v ();
      return;
    }

    if ( 6 < z_n.count ( arg_sxi ) )
      z_n.hh_s = z_n.upper_s ( arg_sxi[6] );

    if ( 7 < z_n.count ( arg_sxi ) )
      z_n.mm_s = z_n.upper_s ( arg_sxi[7] );

    if ( 8 < z_n.count ( arg_sxi ) )
    {
      // A / job code is read from the time table by hour and minute, and exactly one matching row
      // is required.
      if ( z_n.equal_b ( arg_sxi[8], "/" ) )
      {
        work_s = "SELECT " + z_mt_n.db_n.cl_s +
                             "SYSTEM_MENU0" + z_mt_n.db_n.c_s +
                             "SYSTEM_MENU1" + z_mt_n.db_n.c_s +
                             "SYSTEM_MENU2" + z_mt_n.db_n.cr_s +
                             " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s () + "_I_TIME_TABLE" +
                             " WHERE SYSTEM_HH='" + sql_s ( z_n.hh_s ) + "'" +
                             " AND  SYSTEM_MIN='" + sql_s ( z_n.mm_s ) + "'" +
                             " AND SYSTEM_TEST IN(' '" +
                             ( z_n.equal_b ( z_n.test_s, "TEST" ) ? ",'TEST')" : ")" ) +
                             " AND Z_CANCEL=' '";

        if ( 0 != z_mt_n.sql_n.sql_dbo_zzzz ( time_a, work_s ) )
        {
          z_n.job_s = "????????";
          err_v (); // SELECT ERROR
          return;
        }
  
        if ( 1 != z_n.db_record_cnt )
        {
          z_n.job_s = "????????";
          z_n.err_s = "TIME (" + z_n.hh_s + ":" + z_n.mm_s + ") Error"; 
          err_v (); // RECORD ERROR
          return;
        }

        arg_sxi[8] = ( string ) z_n.get_n ( time_a, 0 );
      }

      i = z_n.length ( arg_sxi[8] );

      // Short codes are padded on the left with Z to four characters, so ABC becomes ZABC;
      // characters 4-5, 6-7 and 8-9 then give menu1, menu2 and menu3 when the code is long enough.
      if ( 3 < i )
        menu0_s = z_n.upper_s ( z_n.substring_s ( arg_sxi[8], 0, 4 ) );
      else if ( 3 == i )
        menu0_s = "Z" + z_n.upper_s ( arg_sxi[8] );
      else if ( 2 == i )
        menu0_s = "ZZ" + z_n.upper_s ( arg_sxi[8] );
      else if ( 1 == i )
        menu0_s = "ZZZ" + z_n.upper_s ( arg_sxi[8] );

      if ( 5 < i )
        menu1_s = z_n.upper_s ( z_n.substring_s ( arg_sxi[8], 4, 2 ) );
      if ( 7 < i )
        menu2_s = z_n.upper_s ( z_n.substring_s ( arg_sxi[8], 6, 2 ) );
      if ( 9 < i )
      {
        menu3_s = z_n.upper_s ( z_n.substring_s ( arg_sxi[8], 8, 2 ) );
        sw_menu3_b = true;
      }
      z_mt_n.jobg_job_s = arg_sxi[8];
    }

    if ( 9 < z_n.count ( arg_sxi ) )
      opt_s = z_n.upper_s ( arg_sxi[9] );

    if ( 10 < z_n.count ( arg_sxi ) && z_n.equal_b ( arg_sxi[10], "-", "--" ) == false )
    {
      client_s = z_n.upper_s ( z_n.substring_s ( arg_sxi[10], 1 ) );
      z_n.trace_file_s = "_TRACE_" + client_s + ".TXT";
    }

    // *** NET ***

    if ( z_n.sw_cgi == 0 )
    {
      jobg_s = z_n.job_s = menu0_s + menu1_s + menu2_s + menu3_s;
      time_job_s = z_n.hh_s + "-" + z_n.mm_s;
    }
    else
    {
      // In CGI mode the ten-character job from the path or the _job field fixes all four menu
      // parts; TEST runs with trace, REAL runs the single step.
      menu0_s = z_n.substring_s ( z_n.job_s, 0, 4 );
      menu1_s = z_n.substring_s ( z_n.job_s, 4, 2 );
      menu2_s = z_n.substring_s ( z_n.job_s, 6, 2 );
      menu3_s = z_n.substring_s ( z_n.job_s, 8, 2 );
      sw_menu3_b = true;
      opt_s = !z_n.equal_b ( z_n.test_s, "TEST" ) ? "ONE" : "TRACE";
    }

    if ( z_mt_n.program_n.read_etc_b () == false )
    {
      rc = 9;
      err9_v ();
      return;
    }

    // trace

    if ( z_n.equal_b ( opt_s, "TRACE" )
    ||   z_n.equal_b ( z_n.test_s, "TEST" ) )
    {
      z_n.sw_trace_s = "1";
      z_mt_n.trace_v ( 0, "TIME_TRACE(" + z_n.job_s + ")" );
    }

    // ALL and AT match the given step and every higher one, since step_s turns the menu3 condition
    // into >=; ONE and TRACE match it with =. TIME, RUN and any other value stop with an error.
    if ( z_n.equal_b ( opt_s, "ALL", "AT" ) )
      step_s = ">";
    else if ( z_n.equal_b ( opt_s, "ONE", "TRACE" ) )
      step_s = "";
    else
    {
      if ( z_n.equal_b ( opt_s, "TIME", "RUN" ) )
      {
        z_n.err_s = "STATUS(" + opt_s + ") Error";
        step_s = "*";
      }
      else if ( z_n.equal_b ( opt_s, "START_TIME" ) )
        z_n.err_s = "[START TIME < NOW+2]";
      else
        z_n.err_s = "OPTION(" + opt_s + ") Error";
      err_v (); // OPTION ERROR
      return;
    }

    // Jobs whose menu1 starts below 5 are refused.
    if ( z_n.get_c ( menu1_s, 0 ) < '5' )
    {
      z_n.err_s = "menu1<'50'";
      err_v (); // menu1<'50'
      return;
    }

    // The TRACE option drops the SYSTEM_TEST filter; otherwise TEST runs also see TEST and REAL
    // rows.
    work_s = "SELECT SYSTEM_MENU3,SYSTEM_MENU,SYSTEM_SECURITY" +
             " FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s () + "_I_MENU_TABLE" +
             " WHERE SYSTEM_LANG='" + sql_s ( z_n.lang_s ) + "'" +
             " AND SYSTEM_MENU0='" + sql_s ( menu0_s ) + "'" +
             " AND  SYSTEM_MENU1='" + sql_s ( menu1_s ) + "'" +
             " AND SYSTEM_MENU2='" + sql_s ( menu2_s ) + "'" +
             " AND SYSTEM_MENU3" + ( sw_menu3_b == false ? ">'00'" : step_s + "='" + sql_s ( menu3_s ) + "' " ) +
             ( z_n.equal_b ( opt_s, "TRACE" ) == false ? " AND SYSTEM_TEST IN(' '" +
             ( z_n.equal_b ( z_n.test_s, "TEST" ) == false ? ")" : ",'TEST','REAL')" ) : "" ) +
             " AND Z_CANCEL=' '";

    if ( 0 != z_mt_n.sql_n.sql_dbo_zzzz ( menu_a, work_s ) )
    {
      err_v (); // SELECT ERROR
      return;
    }

    if ( 0 == z_n.db_record_cnt )
    {
      z_n.err_s = "JOB NOT FOUND(" + z_n.job_s + ")";
      err_v (); // RECORD ERROR
      return;
    }

    // Each pass runs one menu row; outside CGI, options other than ALL and AT stop after the first
    // step.
    for ( i = 0; z_n.count ( menu_a ) > i; i += 3 )
    {
      z_mt_n.begin_time_s = z_n.date_time_s ( z_n.date_time_now_s (), 0 );

      // *** program_list ***

      z_mt_n.program_list_n.del_last_v ();
      z_mt_n.program_list_n.add_last_v ();

      // trace

      z_n.real_test_s = z_n.test_s;
      z_n.job_s = menu0_s + menu1_s + menu2_s + ( string ) z_n.get_n ( menu_a, i );
      z_n.job_name_s = ( string ) z_n.get_n ( menu_a, i + 1 );

      // While sw_cgi is 1, the step's security code drives the password check; otherwise the first
      // step is kept as the group's start, BEGIN is sent once and a START log row is written.
      if ( z_n.sw_cgi == 1 )
      {
        z_n.menu_security_s = ( string ) z_n.get_n ( menu_a, i + 2 );
        z_mt_n.cgi_n.password_v ();
      }
      else
      {
        if ( z_n.equal_b ( z_mt_n.jobg_begin_job_s, "" ) )
        {
          z_mt_n.jobg_begin_job_s = z_n.job_s;
          z_mt_n.jobg_begin_menu_s = z_n.job_name_s;
        }

        z_mt_n.update_time ( "RUN", "" );

        if ( sw_first_b == true )
        {
          sw_first_b = false;
          z_mt_n.time_send_v ( "", z_mt_n.jobg_job_s, "BEGIN", opt_s );
        }

        z_mt_n.insert_time_log ( "", z_n.job_s, "START", z_n.job_name_s );
      }

      // *** read program ***
  
      if ( z_mt_n.read_program_b () == false )
      {
        err_v (); // READ PROGRAM ERROR
        return;
      }

      if ( z_mt_n.program_n.fetch_b () == false )
      {
        err_v (); // FETCH ERROR
        return;
      }

      // *** BEGIN ***
  
      if ( z_mt_n.program_n.section ( "BEGIN", z_mt_n.program_n.BEGIN ) != 0 )
      {
        err_v (); // BEGIN ERROR
        return;
      }

      z_mt_n.use_job ( 1 );

      if ( z_n.sw_cgi == 0 )
      {
        z_mt_n.insert_time_log ( z_mt_n.begin_time_s, z_n.job_s, "STOP", z_n.job_name_s );
    
        if ( z_n.equal_b ( opt_s, "ALL", "AT" ) == false )
          break;
      }
    }

    // Outside CGI the group code is restored before the final time update and the END notice; in
    // CGI mode a secured job shows the login form for the next request.
    if ( z_n.sw_cgi == 0 )
    {
      z_n.job_s = jobg_s;
      z_mt_n.update_time ( "", "" );
      z_mt_n.time_send_v ( z_mt_n.jobg_begin_time_s, z_n.job_s, "END", opt_s );
      z_n.err_s = "";
    }
    else if ( z_n.equal_b ( z_n.menu_security_s, "J", "P", "A" ) )
    {
      z_mt_n.cgi_n.form_v ( "" );
    }

    fin_v (); // OK
  }

  // *** sql_s ***

  static string sql_s ( string s_si )
  {
    // Quotes values for the SQL text by doubling single quotes, so it's becomes it''s; null gives
    // an empty string.
    if ( s_si == null )
      return "";

    return s_si.Replace ( "'", "''" );
  }

  // *** err_v

  static void err_v ()
  {
    z_mt_n.end_time_s = z_n.date_time_s ( z_n.date_time_now_s (), 0 );

    // err_s, err2_s and err3_s are joined and fitted to 200 characters before going to the time
    // record, the trace and the ERROR notice.
    w_err_s = z_n.set_form_length_s ( z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200 );

    z_mt_n.update_time ( "ERROR", w_err_s ); // UPDATE $_TIME_INFO set *ERROR*

    end_s = "ERROR";
    net_send_s = "ERROR";

    z_mt_n.trace_v ( 1, "*?(ERROR)?*" + w_err_s );

    z_mt_n.time_send_v ( z_mt_n.jobg_begin_time_s, z_n.job_s, "ERROR", w_err_s ); // END

    fin_v (); // ERROR
  }

  // *** fin_v ***

  static void fin_v ()
  {
    // A client from argument 10 gets a short notice command: >, <, | and & become ?, the text is
    // cut to 120 characters, and it runs only when os_c is W.
    if ( z_n.equal_b ( client_s, "" ) == false )
    {
      if ( z_n.equal_b ( end_s, "ERROR" ) == false )
      {
        z_n.err_s = z_n.err2_s = z_n.err3_s = "";
      }

      work_s = "MSG * /SERVER:" + client_s + " /TIME:0 " +
               "(I) " + net_send_s + " " +
               z_n.server_name_s + "/" + z_n.system_s + " " +
               time_job_s + "/" + z_n.job_s + " " + w_err_s;
   
      work_s = z_n.replace_s ( z_n.replace_s ( z_n.replace_s ( z_n.replace_s (
               work_s,'>','?' ), '<', '?' ), '|', '?' ), '&', '?' );

      if ( 120 < z_n.length ( work_s ) )
        work_s = z_n.substring_s ( work_s, 0, 120 );
      
      if ( z_n.os_c == 'W' )
      {
        z_n.command ( work_s );
      }
    }

    err99_v (); // OK
  }

  // *** err9_v ***

  static void err9_v ()
  {
    w_err_s = z_n.set_form_length_s ( z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200 );

    err99_v ();
  }

  // *** err99_v ***

  static void err99_v ()
  {
    // Only runs that set rc, the option and read_etc failures, write an ERROR_ file named after
    // the job.
    if ( rc != 0 )
    {
      z_n.log_file_v ( 0, "ERROR(" + z_n.job_s + ")" + w_err_s, "ERROR_" + z_n.job_s + ".TXT" );
    }

    fine_v ();
  }

  // *** fine_v ***

  static void fine_v ()
  {
    // cgi_n exists only when a request path was handled; end_v then closes the page.
    if ( z_mt_n.cgi_n != null )
      z_mt_n.cgi_n.end_v (); // CGI

    // *** END OF PROGRAM ***
  }
}
