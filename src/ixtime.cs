/*
 * Runs a job chosen by code, or by hour and minute, either from the command line or as a CGI page.
 * The settings come from the arguments or from the script path and request data. The job's steps
 * are looked up in the menu table, and each step's program is run in turn. ixtime_l keeps the run
 * state in static fields shared by time_v, job_v and the err/fin methods, and every return path
 * ends in fine_v, which closes the page and the last program. ii_cgi_l writes the HTML to standard
 * output and stores the parsed request on the shared ii_z_l object.
 */
using System;

internal class ixtime_l {

  /// <summary>
  /// z_n holds the run's settings and helpers. z_mt_n is built on z_n in time_v and holds the
  /// program list, SQL and CGI objects, so both must be set before any other method here runs.
  /// </summary>
  static ii_z_l z_n;
  static ii_z_mt_l z_mt_n;

  static string work_s;

  /// <summary>
  /// Rows from the menu-table query, stored flat: each step takes three entries (step code, menu
  /// name, security), which job_v reads in strides of three.
  /// </summary>
  static System.Collections.ArrayList menu_a = new System.Collections.ArrayList();
  /// <summary>
  /// Result of the time-table lookup; only its first entry is used, as the job code.
  /// </summary>
  static System.Collections.ArrayList time_a = new System.Collections.ArrayList();

  /// <summary>
  /// Shared index reused by job_v for a length and for the step loop. rc is only set, to 9, just
  /// before err9_v, and that is what makes err99_v write the error log file.
  /// </summary>
  static int i = 0;
  static int rc = 0;

  /// <summary>
  /// Set when the job code includes a step, so the menu query matches from that step rather than
  /// every step above "00".
  /// </summary>
  static bool sw_menu3_b = false;

  static string jobg_s = "";
  static string step_s = "";
  /// <summary>
  /// Starting values that stay when the job code is too short to supply these parts.
  /// </summary>
  static string menu0_s = "????";
  static string menu1_s = "??";
  static string menu2_s = "??";
  static string menu3_s = "  ";
  /// <summary>
  /// Run option from argument 9. ALL or AT run every matched step, ONE or TRACE run one, and
  /// anything else ends in err_v.
  /// </summary>
  static string opt_s = "ALL";
  /// <summary>
  /// err_v sets both to "ERROR": end_s keeps the error text alive in fin_v, and net_send_s becomes
  /// the first word of the client notice.
  /// </summary>
  static string end_s = " ";
  static string client_s = "";
  static string net_send_s = "End";
  static string time_job_s = "??-??";
  static string w_err_s = "";

  //=== main ============================

  public static void Main(string[] arg_sxi) {
    time_v(arg_sxi, new ii_z_l("TIME"));
  }

  /// <summary>
  /// Doubles single quotes so a value can sit inside a quoted SQL literal: O'K becomes O''K, and
  /// null gives "".
  /// </summary>
  static string sql_s(string s_si) {
    return null == s_si ? "" : s_si.Replace("'", "''");
  }

  /// <summary>
  /// With fewer than three arguments it tries CGI, where argument 0 is the system name and argument
  /// 1 a fallback path. The batch layout is: 0 language, 1 connect timeout, 2 SQL timeout, 3 REAL
  /// or TEST, 4 system, 6 and 7 hour and minute, 8 job code or "/", 9 option, 10 client.
  /// </summary>
  public static void time_v(string[] arg_sxi, ii_z_l z_ni) {

    z_n = z_ni;
    z_mt_n = new ii_z_mt_l(z_n);

    // Taken first, so that the END and ERROR notices report when the whole run began.
    z_mt_n.jobg_begin_time_s = z_n.date_time_s(z_n.date_time_now_s(), 0);

    // A version request ends the run here, before any mode or option file is set up.
    if (ii_version_l.version_b(arg_sxi, z_n)) { fine_v(); return; }

    z_n.person_s = " (TIME)";

    z_mt_n.common_counter_v();

    System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetEntryAssembly();
    string dir_pic_s = myAssembly.Location;

    if (3 > z_n.count(arg_sxi)) {

      z_n.job_s = "CGI";

      int pos_i = -1;
      // The system name can come from the running program's folder: the text after the separator
      // and "I." up to the next separator. The length test skips very short paths.
      if (7 < z_n.length(dir_pic_s) && -1 != (pos_i = z_n.index(dir_pic_s, z_n.dir_s + "I."))) {

         string[] work_sa = z_n.split_sx(z_n.substring_s(dir_pic_s, pos_i + 3), z_n.get_c(z_n.dir_s, 0));
          if (!z_n.equal_b(work_sa[0], "")) z_n.system_s = work_sa[0];

      }

      // An argument still overrides the name taken from the folder.
      if (0 < z_n.count(arg_sxi)) z_n.system_s = arg_sxi[0];

      // The option file SERVER_SYSTEM.I must load before the request is read; otherwise the run
      // ends with rc 9, which writes the error log.
      if (!z_mt_n.option_b(z_n.server_name_s + "_" + z_n.system_s + ".I")) { rc = 9; err9_v(); return; }

        string path_info_s = z_n.environment_s("PATH_INFO");

        if (null == path_info_s) path_info_s = "";
        // PATH_INFO, then FILEPATH_INFO, then argument 1 are tried in that order.
        if (z_n.equal_b(path_info_s, "")) path_info_s = z_n.environment_s("FILEPATH_INFO");
        if (null == path_info_s) path_info_s = "";
        if (z_n.equal_b(path_info_s, "")) if (1 < z_n.count(arg_sxi)) path_info_s = arg_sxi[1];

        if (!z_n.equal_b(path_info_s, "")) {

          z_mt_n.cgi_n = new ii_cgi_l(z_n, z_mt_n);
          // Only a non-empty path makes this a CGI run. begin_b writes the page head and sets
          // sw_cgi to 1, and a bad path ends the run after its error block.
          if (!z_mt_n.cgi_n.begin_b(path_info_s)) { fin_v(); return; }

        }

    }

    z_mt_n.program_list_n = new ii_program_list_l(z_n, z_mt_n);

    z_mt_n.program_c = 'T';

    // In CGI mode the language came from the script name, so argument 0 is not read as one.
    if (0 == z_n.sw_cgi) if (0 < z_n.count(arg_sxi)) z_n.lang_s = z_n.lang_system_s = z_n.upper_s(arg_sxi[0]);

    if (1 < z_n.count(arg_sxi)) z_n.timeout_connect = z_n.to_int(arg_sxi[1], '+', 30, 0);
    if (2 < z_n.count(arg_sxi)) z_n.timeout_sql = z_n.to_int(arg_sxi[2], '+', 600, 0);

    if (3 < z_n.count(arg_sxi)) z_n.test_s = z_n.upper_s(arg_sxi[3]);
    // Anything but REAL, including a missing argument, means TEST.
    if (!z_n.equal_b(z_n.test_s, "REAL")) z_n.test_s = "TEST";

    if (4 < z_n.count(arg_sxi)) z_n.system_s = z_n.upper_s(arg_sxi[4]);

    string file_s = z_n.server_name_s + "_" + z_n.system_s + ".I";

    // CGI runs checked their option file above; batch runs check here, after argument 4 may have
    // changed the system name.
    if (0 == z_n.sw_cgi) if (!z_mt_n.option_b(file_s)) { rc = 9; err9_v(); return; }

    job_v(arg_sxi);

  }
  // The run behind the option file: the job by time or code, its steps, the notices and the page.
  static void job_v(string[] arg_sxi) {

    // Lets the BEGIN notice go out on the first step only.
    bool begin_job_b = true;

    if (6 < z_n.count(arg_sxi)) z_n.hh_s = z_n.upper_s(arg_sxi[6]);
    if (7 < z_n.count(arg_sxi)) z_n.mm_s = z_n.upper_s(arg_sxi[7]);

    if (8 < z_n.count(arg_sxi)) {

      // "/" takes the job code from the time-table row for the given hour and minute. In TEST
      // mode, rows marked TEST match as well.
      if (z_n.equal_b(arg_sxi[8], "/")) {

          work_s = "SELECT " + z_mt_n.db_n.cl_s + "SYSTEM_MENU0" + z_mt_n.db_n.c_s + "SYSTEM_MENU1" + z_mt_n.db_n.c_s + "SYSTEM_MENU2" + z_mt_n.db_n.cr_s + " FROM " +
            z_mt_n.sql_n.m_real_dbo_zzzzzz_s() +
              "_I_TIME_TABLE WHERE SYSTEM_HH='" + sql_s(z_n.hh_s) + "' AND  SYSTEM_MIN='" + sql_s(z_n.mm_s) + "' AND SYSTEM_TEST IN(' '" + (z_n.equal_b(z_n.test_s, "TEST") ? ",'TEST')" : ")") +
            " AND Z_CANCEL=' '";

          if (0 != z_mt_n.sql_n.sql_dbo_zzzz(time_a, work_s)) { z_n.job_s = "????????"; err_v(); return; }

          // Zero matches and several matches are both errors, so a time slot must name exactly one
          // job.
          if (1 != z_n.db_record_cnt) { z_n.job_s = "????????"; z_n.err_s = "TIME (" + z_n.hh_s + ":" + z_n.mm_s + ") Error"; err_v(); return; }

          // The looked-up code replaces the argument and is parsed below like a typed one.
          arg_sxi[8] = (string)z_n.get_n(time_a, 0);

      }

      i = z_n.length(arg_sxi[8]);

      // The code is cut into four characters, then two, two and two. A short first group is padded
      // with Z on the left, so "AB" gives "ZZAB". "ABCD500102" gives ABCD, 50, 01 and step 02,
      // while eight characters leave the step open.
      if (3 < i) menu0_s = z_n.upper_s(z_n.substring_s(arg_sxi[8], 0, 4));
      else if (3 == i) menu0_s = "Z" + z_n.upper_s(arg_sxi[8]);
      else if (2 == i) menu0_s = "ZZ" + z_n.upper_s(arg_sxi[8]);
      else if (1 == i) menu0_s = "ZZZ" + z_n.upper_s(arg_sxi[8]);

      if (5 < i) menu1_s = z_n.upper_s(z_n.substring_s(arg_sxi[8], 4, 2));
      if (7 < i) menu2_s = z_n.upper_s(z_n.substring_s(arg_sxi[8], 6, 2));
      if (9 < i) { menu3_s = z_n.upper_s(z_n.substring_s(arg_sxi[8], 8, 2)); sw_menu3_b = true; }

      z_mt_n.jobg_job_s = arg_sxi[8];

    }

    if (9 < z_n.count(arg_sxi)) opt_s = z_n.upper_s(arg_sxi[9]);

    // "-" or "--" mean no client. Otherwise the first character is dropped, and the rest names the
    // machine fin_v notifies and the trace file.
    if (10 < z_n.count(arg_sxi) && !z_n.equal_b(arg_sxi[10], "-", "--")) {

      client_s = z_n.upper_s(z_n.substring_s(arg_sxi[10], 1));
      z_n.trace_file_s = "_TRACE_" + client_s + ".TXT";

    }

    //=== begin menu ============================

    if (0 == z_n.sw_cgi) {

      // jobg_s keeps the code as given, because job_s is overwritten for each step and is restored
      // from jobg_s at the end.
      jobg_s = z_n.job_s = menu0_s + menu1_s + menu2_s + menu3_s;
      time_job_s = z_n.hh_s + "-" + z_n.mm_s;

    } else {

      // In CGI mode job_b has already checked job_s as ten characters, so it always splits into
      // four parts, including a step.
      menu0_s = z_n.substring_s(z_n.job_s, 0, 4);
      menu1_s = z_n.substring_s(z_n.job_s, 4, 2);
      menu2_s = z_n.substring_s(z_n.job_s, 6, 2);
      menu3_s = z_n.substring_s(z_n.job_s, 8, 2);

      sw_menu3_b = true;
      // A test page traces its step; a real page just runs it.
      opt_s = z_n.equal_b(z_n.test_s, "TEST") ? "TRACE" : "ONE";

    }

    //===== READ ETC ================

    if (!z_mt_n.program_n.read_etc_b()) { rc = 9; err9_v(); return; }

    //===== TRACE ================

    if (z_n.equal_b(opt_s, "TRACE") || z_n.equal_b(z_n.test_s, "TEST")) {

      z_n.sw_trace_s = "1";
      z_mt_n.trace_v(0, "TIME_TRACE(" + z_n.job_s + ")");

    }

    //===== JOB and NEXT =========================

    if (z_n.equal_b(opt_s, "ALL", "AT")) step_s = ">";
    else if (z_n.equal_b(opt_s, "ONE", "TRACE")) step_s = "";
    else {

      // TIME and RUN, START_TIME, and any unknown option all end the run through err_v, each with
      // its own message.
      if (z_n.equal_b(opt_s, "TIME", "RUN")) {
        z_n.err_s = "STATUS(" + opt_s + ") Error"; step_s = "*";

      }

      else if (z_n.equal_b(opt_s, "START_TIME")) z_n.err_s = "[START TIME < NOW+2]"; else z_n.err_s = "OPTION(" + opt_s + ") Error";

       err_v(); return;

    }

    // Compares characters: menu1 must start with '5' or higher, so "49" is refused and "50"
    // passes.
    if (z_n.get_c(menu1_s, 0) < '5') { z_n.err_s = "menu1<'50'"; err_v(); return; }
    
    work_s = "SELECT SYSTEM_MENU3,SYSTEM_MENU,SYSTEM_SECURITY FROM ";

    // step_s shapes the step match. With step 02 given, ALL/AT build SYSTEM_MENU3>='02' (that step
    // onward) and ONE/TRACE build SYSTEM_MENU3='02'. With no step, every step above '00' is taken.
    work_s = work_s + 
      z_mt_n.sql_n.m_real_dbo_zzzzzz_s() +
      "_I_MENU_TABLE WHERE SYSTEM_LANG='" + sql_s(z_n.lang_s) +
      "' AND SYSTEM_MENU0='" + sql_s(menu0_s) + "' AND  SYSTEM_MENU1='" + sql_s(menu1_s) + "' AND SYSTEM_MENU2='" + sql_s(menu2_s) +
      "' AND SYSTEM_MENU3" + (sw_menu3_b ? step_s + "='" + sql_s(menu3_s) + "' " : ">'00'");

    // TRACE ignores the test mark. Otherwise TEST runs also take rows marked TEST or REAL, and
    // REAL runs take only unmarked rows.
    work_s = work_s +
      (z_n.equal_b(opt_s, "TRACE") ? "" : " AND SYSTEM_TEST IN(' '" + (z_n.equal_b(z_n.test_s, "TEST") ? ",'TEST','REAL')" : ")")) +
      " AND Z_CANCEL=' ' ORDER BY 1";	// the steps in SYSTEM_MENU3's order, on every engine

    //===== EXECUTE ============================

    if (0 != z_mt_n.sql_n.sql_dbo_zzzz(menu_a, work_s)) { err_v(); return; }

    // A job with no matching step is an error.
    if (0 == z_n.db_record_cnt) { z_n.err_s = "JOB NOT FOUND(" + z_n.job_s + ")"; err_v(); return; }

    for (i = 0; z_n.count(menu_a) > i; i += 3) {

      z_mt_n.begin_time_s = z_n.date_time_s(z_n.date_time_now_s(), 0);

      // Removing the last list entry before adding a new one ends the previous step's program
      // before this step starts.
      z_mt_n.program_list_n.del_last_v();
      z_mt_n.program_list_n.add_last_v();

      z_n.real_test_s = z_n.test_s;
      z_n.job_s = menu0_s + menu1_s + menu2_s + (string)z_n.get_n(menu_a, i);
      z_n.job_name_s = (string)z_n.get_n(menu_a, i + 1);

      // In CGI mode, the step's security mark decides whether person and password are checked. A
      // failed check stops the loop, but the form is still written afterwards.
      if (1 == z_n.sw_cgi) { z_n.menu_security_s = (string)z_n.get_n(menu_a, i + 2); z_mt_n.cgi_n.password_v(); if (!z_n.cgi_password_b) break; }

      else {

        // Only the run's first step is recorded as its first job.
        if (z_n.equal_b(z_mt_n.jobg_begin_job_s, "")) { z_mt_n.jobg_begin_job_s = z_n.job_s; z_mt_n.jobg_begin_menu_s = z_n.job_name_s; }

        z_mt_n.update_time("RUN", "");

        if (begin_job_b) { begin_job_b = false; z_mt_n.time_send_v("", z_mt_n.jobg_job_s, "BEGIN", opt_s); }

        z_mt_n.insert_time_log("", z_n.job_s, "START", z_n.job_name_s);

      }

      // Reads, fetches and runs the BEGIN section of the step's program. Any failure goes through
      // err_v, which marks the time record and sends the ERROR notice.
      if (!z_mt_n.read_program_b()) { err_v(); return; }

      if (!z_mt_n.program_n.fetch_b()) { err_v(); return; }

      if (0 != z_mt_n.program_n.section("BEGIN", z_mt_n.program_n.BEGIN)) { err_v(); return; }

      z_mt_n.use_job(1);

      if (0 == z_n.sw_cgi) {

        z_mt_n.insert_time_log(z_mt_n.begin_time_s, z_n.job_s, "STOP", z_n.job_name_s);

        // ONE and TRACE stop after the first matched step, even if the query returned more.
        if (!z_n.equal_b(opt_s, "ALL", "AT")) break;

      }

    }

    // Batch runs put the run's code back, so that the END notice and the time record name the
    // whole job rather than its last step.
    if (0 == z_n.sw_cgi) {

      z_n.job_s = jobg_s;
      z_mt_n.update_time("", "");
      z_mt_n.time_send_v(z_mt_n.jobg_begin_time_s, z_n.job_s, "END", opt_s);
      z_n.err_s = "";

    } else if (z_n.equal_b(z_n.menu_security_s, "J", "P", "A")) z_mt_n.cgi_n.form_v("");

    fin_v();

    return;

  }
  /// <summary>
  /// The three error texts become one line, fitted to 200 by set_form_length_s. That line is stored
  /// with ERROR status, traced, and sent with the ERROR notice before fin_v.
  /// </summary>
  static void err_v() {

    z_mt_n.end_time_s = z_n.date_time_s(z_n.date_time_now_s(), 0);

    w_err_s = z_n.set_form_length_s(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200);

    z_mt_n.update_time("ERROR", w_err_s);

    end_s = "ERROR";
    net_send_s = "ERROR";

    z_mt_n.trace_v(1,"*?(ERROR)?*" + w_err_s);

    z_mt_n.time_send_v(z_mt_n.jobg_begin_time_s, z_n.job_s, "ERROR", w_err_s);

    fin_v(); return;

  }
  static void fin_v() {

    if (!z_n.equal_b(client_s, "")) {

      // On success the error texts are cleared, so only a failed run carries them in the notice.
      if(!z_n.equal_b(end_s,"ERROR")) z_n.err_s = z_n.err2_s = z_n.err3_s = "";

      work_s = "MSG * /SERVER:" + client_s + " /TIME:0 (I) " + net_send_s + " " + z_n.server_name_s + "/" + z_n.system_s + " " + time_job_s + "/" + z_n.job_s + " " + w_err_s;

      // The notice is a Windows MSG command line. The characters >, <, | and & become '?', so
      // values cannot add redirects or extra commands, and the line is cut to 120 characters.
      work_s = z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.replace_s(work_s, '>', '?'), '<', '?'), '|', '?'), '&', '?');

      if (120 < z_n.length(work_s)) work_s = z_n.substring_s(work_s, 0, 120);

      // The command runs only when os_c is 'W'.
      if ('W' == z_n.os_c) z_n.command(work_s);

    }

    err99_v(); return;

  }
  /// <summary>
  /// Unlike err_v, this does no status update, trace or notice; it only builds the error text for
  /// the log.
  /// </summary>
  static void err9_v() {

    w_err_s = z_n.set_form_length_s(z_n.err_s + " " + z_n.err2_s + " " + z_n.err3_s, 200);

    err99_v(); return;

  }
  static void err99_v() {

    // Only err9_v paths have a nonzero rc, so only they write ERROR_<job>.TXT.
    if (0 != rc) z_n.log_file_v(0, "ERROR(" + z_n.job_s + ")" + w_err_s, "ERROR_" + z_n.job_s + ".TXT");

    fine_v();
    return;

  }
  /// <summary>
  /// Last stop of every path: it closes the page if a CGI object exists and ends the last step's
  /// program.
  /// </summary>
  static void fine_v() {

    if (null != z_mt_n.cgi_n) z_mt_n.cgi_n.end_v();
    // The last step's program is ended as the next step's start ends the one before it, so its
    // files are written out.
    if (null != z_mt_n.program_list_n) z_mt_n.program_list_n.del_last_v();

    return;

  }
}

/// <summary>
/// sw_cgi tracks the page: 1 after the head, 2 once the body is open, 3 after it is closed. This
/// lets body_v and end_v each write their part at most once.
/// </summary>
public class ii_cgi_l {

  ii_z_l z_n;
  ii_z_mt_l z_mt_n;

  int begin = 0;
  bool form_b = false;

  public void console_write_v(string si){

    System.Console.WriteLine(si);

  }
  public ii_cgi_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni) {

    z_n = z_ni;
    z_mt_n = z_mt_ni;

  }
  /// <summary>
  /// The script name after the last '/' must read real_ or test_, then two language letters, '_', a
  /// ten-character job code and a '.', as in "/x/real_ja_ABCD800123.cgi". After setting test mode,
  /// language and job, it reads name=value pairs from the query string for GET, or from standard
  /// input otherwise. Any error writes an abort block and returns false.
  /// </summary>
  public bool begin_b(string s_si){

    z_n.cgi_info_s = s_si;

    // begin is the index just past the last '/', where the script name starts.
    begin = z_n.last_index(s_si, '/');
    begin++;

    int i, n;

    int end = z_n.last_index(s_si, '.');

    // The head is written only on the first call. AutoFlush sends each line straight to the
    // server.
    if (0 == z_n.sw_cgi) {
      z_n.sw_cgi = 1;
      z_n.person_s = "CGI";
      System.IO.StreamWriter sw = new System.IO.StreamWriter(System.Console.OpenStandardOutput());
      sw.AutoFlush = true;
      System.Console.SetOut(sw);

      console_write_v("Content-Type: text/html;");     /* this information is send to http server. */
      console_write_v("");                             /* empty line must be send after this information. */
 
      // The page language is the two letters after real_ or test_ when the name is long enough;
      // otherwise it is "ja".
      console_write_v("<!DOCTYPE html><html lang=\"" + html_s(z_n.length(s_si) > (begin + 7) ? z_n.lower_s(z_n.substring_s(s_si, begin + 5, 2)) : "ja") + "\"><head><meta charset=\"UTF-8\">");

      console_write_v("<style type=\"text/css\"><!--");
      console_write_v(".bold,.BOLD{font-weight:bold}");          /* BOLD */
      console_write_v(".black,.BLACK{color:white;background:black}");
      console_write_v(".silver,.SILVER{color:black;background:silver}");
      console_write_v(".gray,.GRAY{color:white;background:gray}");
      console_write_v(".white,.WHITE{color:black;background:white}");
      console_write_v(".maroon,.MAROON{color:white;background:maroon}");
      console_write_v(".red,.RED{color:white;background:red}");
      console_write_v(".purple,.PURPLE{color:white;background:purple}");
      console_write_v(".fuchsia,.FUCHSIA{color:black;background:fuchsia}");
      console_write_v(".green,.GREEN{color:white;background:green}");
      console_write_v(".lime,.LIME{color:black;background:lime}");
      console_write_v(".olive,.OLIVE{color:white;background:olive}");
      console_write_v(".yellow,.YELLOW{color:black;background:yellow}");
      console_write_v(".navy,.NAVY{color:white;background:navy}");
      console_write_v(".blue,.BLUE{color:white;background:blue}");
      console_write_v(".teal,.TEAL{color:white;background:teal}");
      console_write_v(".aqua,.AQUA{color:black;background:aqua}");          /* aqua,cyan are same */
      console_write_v("--></style>");

    }

    string err = "???";
    z_n.person_s = " (CGI)";

    // Runs once. Each break carries its error text to the abort below, and only full success
    // returns true.
    while (true) {

        // Without a '.', the message stays "???".
        if (-1 == end) {
            break;
        }

        // The name up to the '.' must hold at least the 18 characters of real_ja_ABCD800123.
        // Characters past the eighteenth are not read.
        if (begin + 18 > end) {
            err = "length(over 18)";
            break;
        }

        // cgi_info_begin_s keeps the path through the '_' after the language, and cgi_info_end_s
        // keeps the part from the '.'.
        z_n.cgi_info_begin_s = z_n.substring_s(s_si, 0, begin + 8);
        z_n.cgi_info_job_s = z_n.upper_s(z_n.substring_s(s_si, begin + 8, 10));
        z_n.cgi_info_end_s = z_n.substring_s(s_si, end);

        if (z_n.equal_b("real_", z_n.substring_s(z_n.cgi_info_begin_s, begin, 5))) z_n.test_s = "REAL";
        else if (z_n.equal_b("test_", z_n.substring_s(z_n.cgi_info_begin_s, begin, 5))) z_n.test_s = "TEST";
        else {
          err = "real_/test_";
          break;
        }

        if (!('_' == z_n.get_c(z_n.cgi_info_begin_s, begin + 7))) {
          err = "not(_,8)";
          break;
        }

        z_n.lang_s = z_n.upper_s(z_n.substring_s(z_n.cgi_info_begin_s, begin + 5, 2));

        if (!job_b(z_n.cgi_info_job_s)) {
          err = "not found job";
          break;
        }

        string query_s = "";
        string request_method_s = z_n.environment_s("REQUEST_METHOD");

        if (null == request_method_s) request_method_s = "";

        if (z_n.equal_b(request_method_s, "GET")) {

          query_s = z_n.environment_s("QUERY_STRING");

          if (null == query_s) query_s = "";

        } else {

          // Other methods read CONTENT_LENGTH characters from standard input; if a read throws,
          // what was read so far is kept.
          string query_work_s = z_n.environment_s("CONTENT_LENGTH");

          if (null == query_work_s) query_work_s = "";

          if (!z_n.equal_b(query_work_s, "")) {

            int cnt;

            int len = z_n.to_int(query_work_s);

            try {

              for (cnt = 0; cnt < len; cnt++) query_s = query_s + (char)System.Console.Read();

            } catch (System.Exception ) {}

          }

        }

        if (!z_n.equal_b(query_s, "")) {

          string[] cgi_sa = z_n.split_sx(query_s, '&');

          ii_zz_l name_zz = new ii_zz_l();
          ii_zz_l value_zz = new ii_zz_l();

          for (i = 0; i < z_n.count(cgi_sa); i++) {

            if (!z_mt_n.name_value_b(name_zz, value_zz, cgi_sa[i])) {

              abort_v("NAME=VALUE[" + cgi_sa[i] + "]");
              return false;

            }

            if (!decode_b(name_zz, name_zz.s)) {

              abort_v("ENCODE NAME[" + cgi_sa[i] + "]");
              return false;

            }

            if (!decode_b(value_zz, value_zz.s)) {

              abort_v("ENCODE VALUE[" + cgi_sa[i] + "]");
              return false;

            }

            // A decoded name that holds '=' is taken as a comma list of pairs. A name "a=1,b=2"
            // gives the pieces "a=1" and "b=2", each split by name_value_b, and these names are
            // not uppercased.
            if (-1 == z_n.index(name_zz.s, '=')) {

              if (!common_set_data_n(z_n.upper_s(name_zz.s), value_zz.s)) return false;

            } else {

              string[] name_sa = z_n.split_sx(name_zz.s, ',');

              for (n = 0; n < z_n.count(name_sa); n++) {

                z_mt_n.name_value_b(name_zz, value_zz, name_sa[n]);

                if (!common_set_data_n(name_zz.s, value_zz.s)) return false;

              }

            }

          }

        }

        return true;

    }

    abort_v("PATH_INFO(" + err + ")");

    return false;
  }
  /// <summary>
  /// "#_JOB" replaces the job only if job_b accepts it. "#_PERSON" and "#_PASSWORD" are kept for
  /// the password check, and every other name goes to z_mt_n.common_set_data_n.
  /// </summary>
  bool common_set_data_n(string name_si,string value_si){

    if (z_n.equal_b(name_si, "#_JOB")) {

      value_si = z_n.upper_s(value_si);

      if (!job_b(value_si)) { abort_v("_JOB[" + value_si + "]"); return false; }

      z_n.job_cgi_s = z_n.job_s = value_si;

    } else if (z_n.equal_b(name_si, "#_PERSON")) z_n.person_cgi_s = value_si;
      else if (z_n.equal_b(name_si, "#_PASSWORD")) z_n.password_cgi_s = value_si;
      else z_mt_n.common_set_data_n(name_si, value_si);

    return true;

  }
  /// <summary>
  /// Accepts ten characters: four letters A–Z not starting with W, X or Y, then "80", then four
  /// digits, as in "ABCD800123". On success the code becomes both job_s and job_cgi_s; on failure
  /// nothing changes.
  /// </summary>
  public bool job_b(string s_si) {

    int i = 0;

    if (10 != z_n.length(s_si)) return false;
    else if ('V' < z_n.get_c(s_si, 0) && 'Z' > z_n.get_c(s_si, 0)) return false;
    else {

      for (i = 0; i < 4; i++) if ('A' > z_n.get_c(s_si, i) || 'Z' < z_n.get_c(s_si, i)) return false;

      if ('8' != z_n.get_c(s_si, 4) || '0' != z_n.get_c(s_si, 5)) return false;
      else {

        for (i = 6; i < 10; i++) if ('0' > z_n.get_c(s_si, i) || '9' < z_n.get_c(s_si, i)) return false;

        z_n.job_cgi_s = z_n.job_s = s_si;

        return true;

      }

    }

  }
  bool decode_b(ii_zz_l zz_ni, string s_si) {

    int i = 0;
    int cnt;

    System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("UTF-8");

    System.Collections.ArrayList byte_a = new System.Collections.ArrayList();

    for (i = 0; i < z_n.length(s_si); ) {

      if ('%' != z_n.get_c(s_si, i)) {

        // Other characters are cast straight to bytes, and '+' becomes a space, so "a+b%21" gives
        // "a b!".
        z_n.add_v(byte_a, (byte)(('+' == z_n.get_c(s_si, i)) ? (int)' ' : z_n.get_c(s_si, i)));
        i++;

      } else {

        // A '%' needs two more characters: "ab%4" runs past the end and fails. The two characters
        // are read as hex.
        i += 3;

        if (i <= z_n.length(s_si)) z_n.add_v(byte_a, (byte)z_n.to_int(z_n.substring_s(s_si, i - 2, 2), 16));
        else return false;

      }

    }

    byte[] bytes = new byte[z_n.count(byte_a)];

    for (cnt = 0; cnt < z_n.count(byte_a); cnt++) bytes[cnt] = (byte)z_n.get_n(byte_a, cnt);

    // The bytes are read as UTF-8, so a character sent as several %XX escapes comes back whole;
    // the result is trimmed.
    zz_ni.s = z_n.trim_s(encoding.GetString(bytes));

    return true;

  }
  public void test_v() {

    if (!z_n.equal_b(z_n.test_s, "REAL")) {

      console_write_v("<div class=\"purple\">");
      console_write_v("*(test)*(test)*(test)*<br>");
      console_write_v("*(test)*(test)*(test)*</div>");

    }

  }
  /// <summary>
  /// Opens the body once, moving sw_cgi from 1 to 2. In batch mode (0) or after the end (3) it does
  /// nothing.
  /// </summary>
  public void body_v() {
    if (1 == z_n.sw_cgi) {
      z_n.sw_cgi = 2;
      console_write_v("</head><body>");
      test_v();
    }
  }
  /// <summary>
  /// Opens the body if needed, then closes it once, so a test page shows its banner at both top and
  /// bottom.
  /// </summary>
  public void end_v() {
    body_v();
    if (2 == z_n.sw_cgi) {
      z_n.sw_cgi = 3;
      test_v();
      console_write_v("</body></html>");
    }
  }
  public void error_v(string s_si) {
    body_v();
    console_write_v("<div class=\"red\">*ERROR* " + s_si + "</div>");
  }
  /// <summary>
  /// Writes an HTML-encoded error block into the body and passes the message to error_log_v.
  /// </summary>
  public void abort_v(string s_si) {

    body_v();

    console_write_v("<div class=\"red\">");
    console_write_v("********************************************************************************<br>");
    console_write_v("**********************( program error )********************************************<br>");
    console_write_v(html_s(s_si) + "<br>");
    console_write_v("********************************************************************************<br>");
    console_write_v("********************************************************************************</div>");

    z_mt_n.error_log_v(s_si);

  }
  /// <summary>
  /// Written at most once per run. The form posts back to the script name after the last '/' and
  /// carries the job code in lower case. It asks for person and password when the security mark is
  /// J, P or A.
  /// </summary>
  public void form_v(string s_si) {

    if (form_b) return;

    form_b = true;

    body_v();

    console_write_v("<form action=\"" + html_s(z_n.substring_s(z_n.cgi_info_s, begin)) + "\" method=\"post\">");
    console_write_v("<input type=\"hidden\" name=\"_job\" value=\"" + html_s(z_n.lower_s(z_n.job_cgi_s)) + "\">");

    console_write_v("<br>" + s_si);

    if (z_n.equal_b(z_n.menu_security_s, "J", "P", "A")) {

      console_write_v("<br>PERSON <input type=\"text\" name=\"_person\" size=\"8\" maxlength=\"8\"");
      console_write_v(" value=\"" + html_s(z_n.person_cgi_s) + "\">");
      console_write_v("PASSWORD <input type=\"password\" name=\"_password\" size=\"16\" maxlength=\"16\">");

    } else console_write_v("<br><br>");

    console_write_v("<input type=\"submit\" value=\"EXECUTION\"></form>");
 

  }
  /// <summary>
  /// Only marks J, P or A are checked. A failure writes an error and clears cgi_password_b, which
  /// stops job_v's step loop; this method never sets the flag to true.
  /// </summary>
  public void password_v() {

    if (z_n.equal_b(z_n.menu_security_s, "J", "P", "A")) if (!z_mt_n.program_n.password_b(0)) { error_v("PERSON OR PASSWORD"); z_n.cgi_password_b = false; }

  }
  /// <summary>
  /// Escapes text for HTML with WebUtility.HtmlEncode; null becomes "".
  /// </summary>
  static string html_s(string s_si) {

    return null == s_si ? "" : System.Net.WebUtility.HtmlEncode(s_si);

  }

}
