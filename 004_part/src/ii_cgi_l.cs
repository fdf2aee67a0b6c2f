/*
 * Drives the program's CGI mode: begin_b parses the request path, writes the HTTP header and the
 * head of an HTML page, reads GET or POST parameters and stores them through common_set_data_n,
 * and later calls write the body, messages, an input form and the closing tags. The shared
 * z_n.sw_cgi counter orders the page output: begin_b moves it from 0 to 1 after writing the head,
 * body_v from 1 to 2 and end_v from 2 to 3, so each part is written once whatever order callers
 * use. Errors found here go to the page through abort_v, which also logs them via z_mt_n.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using FirebirdSql.Data.FirebirdClient;
using Npgsql;

public class ii_cgi_l
{
  ii_z_l        z_n;
  ii_z_mt_l     z_mt_n;
  /// <summary>
  /// Index just past the last '/' of the path given to begin_b; the name fields are read at fixed
  /// offsets from it, and form_v reuses it for the form's action.
  /// </summary>
  int           begin = 0;
  bool          form_b = false;
    
  public ii_cgi_l ( ii_z_l z_ni, ii_z_mt_l z_mt_ni )
  {
    z_n = z_ni;
    z_mt_n = z_mt_ni;
  }


  // *** console_write_v ***

  public void console_write_v ( string si )
  {
    Console.WriteLine ( si );
  }

  // *** begin_b ***

  public bool begin_b ( string s_si )
  {
    z_n.cgi_info_s = s_si;

    // Fixed layout after the last '/': five characters real_ or test_, two language letters, '_',
    // a ten-character job code, then the extension from the last '.'. For
    // /cgi/real_ja_ABCD801234.exe, begin is 5, the job is ABCD801234 and the extension is .exe.
    begin = z_n.last_index ( s_si, '/' );
    begin++;

    int p, k;

    int point = z_n.last_index ( s_si, '.' );
  
    // Only the first call finds sw_cgi at 0; it redirects standard output to an auto-flushing
    // writer so each line is sent at once, then writes the header, the blank line that ends it and
    // the page head.
    if ( z_n.sw_cgi == 0 )
    {
      z_n.sw_cgi = 1;
      z_n.person_s = "CGI";
  
      StreamWriter sw = new StreamWriter ( Console.OpenStandardOutput () );
      sw.AutoFlush = true;
      Console.SetOut ( sw );
  
      console_write_v ( "Content-Type: text/html;" );
      console_write_v ( "" );
  
      // The lang attribute takes the two letters at begin+5, lowercased and HTML-encoded, and
      // falls back to ja when the path is too short to hold them.
      console_write_v ( "<!DOCTYPE html>" + 
                        "<html lang=\"" +
                        ( z_n.length ( s_si ) <= begin + 7 ? "ja" : WebUtility.HtmlEncode ( z_n.lower_s ( z_n.substring_s ( s_si, begin + 5, 2 ) ) ) ) + "\">" +
                        "<head>" +
                        "<meta charset=\"UTF-8\">" );
      console_write_v ( "<style type=\"text/css\"><!--" );
      console_write_v ( ".bold,.BOLD{font-weight:bold}" );
      console_write_v ( ".black,.BLACK{color:white;background:black}" );
      console_write_v ( ".silver,.SILVER{color:black;background:silver}" );
      console_write_v ( ".gray,.GRAY{color:white;background:gray}" );
      console_write_v ( ".white,.WHITE{color:black;background:white}" );
      console_write_v ( ".maroon,.MAROON{color:white;background:maroon}" );
      console_write_v ( ".red,.RED{color:white;background:red}" );
      console_write_v ( ".purple,PURPLE{color:white;background:purple}" );
      console_write_v ( ".fuchsia,.FUCHSIA{color:black;background:fuchsia}" );
      console_write_v ( ".green,.GREEN{color:white;background:green}" );
      console_write_v ( ".lime,.LIME{color:black;background:lime}" );
      console_write_v ( ".olive,.OLIVE{color:white;background:olive}" );
      console_write_v ( ".yellow,.YELLOW{color:black;background:yellow}" );
      console_write_v ( ".navy,.NAVY{color:white;background:navy}" );
      console_write_v ( ".blue,.BLUE{color:white;background:blue}" );
      console_write_v ( ".teal,.TEAL{color:white;background:teal}" );
      console_write_v ( ".aqua,.AQUA{color:black;background:aqua}" );
      console_write_v ( "--></style>" );
    }
    
    string err_s = "???";
    
    z_n.person_s = " (CGI)";

    // Single-pass loop: each failed check breaks out to the abort below with its own err_s, and a
    // valid path returns true from inside; a path with no '.' keeps err_s as ???.
    while ( true )
    {
      if ( point == -1 )
      {
        break;
      }

      // Needs begin+18 <= point for the prefix, language, separator and job before the extension;
      // in the example, 5+18 equals point 23.
      if ( begin + 18 > point )
      {
        err_s = "length(over 18)";
        break;
      }

      z_n.cgi_info_begin_s = z_n.substring_s ( s_si, 0, begin + 8 );
      z_n.cgi_info_job_s = z_n.upper_s ( z_n.substring_s ( s_si, begin + 8, 10 ) );
      z_n.cgi_info_end_s = z_n.substring_s ( s_si, point );
      
      if ( z_n.equal_b ( "real_",z_n.substring_s ( z_n.cgi_info_begin_s, begin, 5 ) ) )
        z_n.test_s = "REAL";
      else if ( z_n.equal_b ( "test_",z_n.substring_s ( z_n.cgi_info_begin_s, begin, 5 ) ) )
        z_n.test_s = "TEST";
      else
      {
        err_s = "real_/test_";
        break;
      }

      if ( z_n.get_c ( z_n.cgi_info_begin_s, begin + 7 ) != '_' )
      {
        err_s = "not(_,8)";
        break;
      }

      z_n.lang_s = z_n.upper_s ( z_n.substring_s ( z_n.cgi_info_begin_s, begin + 5, 2 ) );

      if ( job_b ( z_n.cgi_info_job_s ) == false )
      {
        err_s = "not found job";
        break;
      }

      string cgi_query_string_s = "";
      string request_method_s = z_n.environment_s ( "REQUEST_METHOD" );
      if ( request_method_s == null )
        request_method_s = "";
      // GET parameters come from QUERY_STRING; any other method reads CONTENT_LENGTH characters
      // from standard input, and an exception while reading ends the loop keeping what was read so
      // far.
      if ( z_n.equal_b ( request_method_s, "GET" ) )
      {
        cgi_query_string_s = z_n.environment_s ( "QUERY_STRING" );
        if ( cgi_query_string_s == null )
          cgi_query_string_s = "";
      }
      else
      {
        string content_length_s = z_n.environment_s ( "CONTENT_LENGTH" );
        if ( content_length_s == null )
          content_length_s = "";
        if ( z_n.equal_b ( content_length_s, "" ) == false )
        {
          int content_length_i = z_n.to_int ( content_length_s );
          try
          {
            for ( k = 0; k < content_length_i; k++ )
              cgi_query_string_s += "" + ( char ) Console.Read ();
          }
          catch ( Exception )
          {
          }
        }
      }

      if ( z_n.equal_b ( cgi_query_string_s, "" ) == false )
      {
        // cgi

        string[] name_value_sxi = z_n.split_sx ( cgi_query_string_s, '&' );
      
        ii_zz_l name_zz_o = new ii_zz_l ();
        ii_zz_l value_zz_o = new ii_zz_l ();
      
        for ( k = 0; k < z_n.count ( name_value_sxi ); k++ )
        {
          if ( false == z_mt_n.name_value_b ( name_zz_o, value_zz_o, name_value_sxi[k] ) )
          {
            abort_v ( "NAME=VALUE[" + name_value_sxi[k] + "]" );
            return false;
          }

          if ( false == decode_b ( name_zz_o, name_zz_o.s ) )
          {
            abort_v ( "ENCODE NAME[" + name_value_sxi[k] + "]" );
            return false;
          }
          if ( false == decode_b ( value_zz_o, value_zz_o.s ) )
          {
            abort_v ( "ENCODE VALUE[" + name_value_sxi[k] + "]" );
            return false;
          }
          // A decoded name holding '=' is a packed list: it is split on ',' and each piece split
          // again into a name and value, stored without uppercasing; a plain name is uppercased
          // first.
          if ( z_n.index ( name_zz_o.s, '=' ) == -1 )
          {
            if ( false == common_set_data_n ( z_n.upper_s ( name_zz_o.s ), value_zz_o.s ) )
              return false;
          }
          else
          {
            string[] data_sxi = z_n.split_sx ( name_zz_o.s, ',' );
            for ( p = 0; p < z_n.count ( data_sxi ); p++ )
            {
              z_mt_n.name_value_b ( name_zz_o, value_zz_o, data_sxi[p] );
              if ( false == common_set_data_n ( name_zz_o.s, value_zz_o.s ) )
                return false;
            }
          }
        }
      }

      return true;
    }

    abort_v ( "PATH_INFO(" + err_s + ")" );

    return false;
  }

  // *********************
  // * common_set_data_n *
  // *********************

  private bool common_set_data_n ( string name_si, string value_si )
  {
    // Three reserved names are kept here: the job is uppercased and must pass job_b, else the page
    // aborts and false stops begin_b; person and password are stored as given; every other name
    // goes to z_mt_n.common_set_data_n and counts as success.
    if ( z_n.equal_b ( name_si, "#_JOB" ) )
    {
      value_si = z_n.upper_s ( value_si );
      
      if ( job_b ( value_si ) == false )
      {
        abort_v ( "_JOB[" + value_si + "]" );
        return false;
      }

      z_n.job_cgi_s = z_n.job_s = value_si;
    }
    else if ( z_n.equal_b ( name_si, "#_PERSON" ) )
      z_n.person_cgi_s = value_si;
    else if ( z_n.equal_b ( name_si, "#_PASSWORD" ) )
      z_n.password_cgi_s = value_si;
    else
      z_mt_n.common_set_data_n ( name_si, value_si );
    
    return true;
  }

  // *** job_b ***

  public bool job_b ( string s_si )
  {
    int i = 0;
    
    // Accepts exactly ten characters: four letters A to Z whose first is not W, X or Y, then 80,
    // then four digits, for example ABCD801234; on success the code becomes both job_s and
    // job_cgi_s.
    if ( z_n.length ( s_si ) != 10 )
      return false;
    
    if ( z_n.get_c ( s_si, 0 ) > 'V' && z_n.get_c ( s_si, 0 ) < 'Z' )
      return false;

    for ( i = 0; i < 4; i++ )
    {
      if ( z_n.get_c ( s_si, i ) < 'A' || z_n.get_c ( s_si, i ) > 'Z' )
        return false;
    }

    if ( z_n.get_c ( s_si, 4 ) != '8' || z_n.get_c ( s_si, 5 ) != '0' )
      return false;

    for ( i = 6; i < 10; i++ )
    {
      if ( z_n.get_c ( s_si, i ) < '0' || z_n.get_c ( s_si, i ) > '9' )
        return false;
    }
    
    z_n.job_cgi_s = z_n.job_s = s_si;

    return true;
  }

  // *** decode_b ***

  private bool decode_b ( ii_zz_l zz_ni, string s_si )
  {
    int p = 0;
    int i;

    Encoding en = Encoding.GetEncoding ( "UTF-8" );

    ArrayList code_list = new ArrayList ();

    p = 0;
    while ( p < z_n.length ( s_si ) )
    {
      // Builds bytes: '+' becomes a space, %XX becomes the byte of the two hex digits, any other
      // character is cast to a byte; the bytes are then read as UTF-8 and trimmed. For a%20b+c the
      // bytes are a, 0x20, b, 0x20, c, giving a b c.
      if ( z_n.get_c ( s_si, p ) != '%' )
      {
        z_n.add_v ( code_list, ( byte ) ( z_n.get_c ( s_si, p ) != '+' ? z_n.get_c ( s_si, p ) : 0x20 ) );
        p++;
      }
      else
      {
        // Skips the '%' and both digits first; if that runs past the end, as with ab%4 where p
        // becomes 5 against length 4, the escape is incomplete and the whole decode fails.
        p += 3;
        if ( p <= z_n.length ( s_si ) )
        {
          z_n.add_v ( code_list, ( byte ) z_n.to_int ( z_n.substring_s ( s_si, p - 2, 2 ), 16 ) );
        }
        else
          return false;
      }
    }

    byte[] bytes = new byte[z_n.count ( code_list )];
    for ( i = 0; i < z_n.count ( code_list ); i++ )
    {
      bytes[i] = ( byte ) z_n.get_n ( code_list, i );
    }

    zz_ni.s = z_n.trim_s ( en.GetString ( bytes ) );

    return true;
  }

  // ********
  // * test *
  // ********

  public void test_v ()
  {
    // Any mode other than REAL gets a banner, written when the body opens and again before it
    // closes.
    if ( z_n.equal_b ( z_n.test_s, "REAL" ) == false )
    {
      console_write_v ( "<div class=\"purple\">" );
      console_write_v ( "*(test)*(test)*(test)*<br>" );
      console_write_v ( "*(test)*(test)*(test)*</div>" );
    }
  }

  // ********
  // * body *
  // ********

  public void body_v ()
  {
    // Advances sw_cgi from 1 to 2 only; before begin_b wrote a head or once the body is open,
    // calls do nothing, so message writers can call it freely.
    if ( z_n.sw_cgi == 1 )
    {
      z_n.sw_cgi = 2;
      console_write_v ( "</head><body>" );
      test_v ();
    }
  }

  // *******
  // * end *
  // *******

  public void end_v ()
  {
    body_v ();

    // Opens the body first if needed so the page always closes with one; moving to 3 keeps a
    // second call from writing the closing tags again.
    if ( z_n.sw_cgi == 2 )
    {
      z_n.sw_cgi = 3;
      test_v ();
      console_write_v ( "</body></html>" );
    }
  }

  // ***********
  // * error_v *
  // ***********

  public void error_v ( string s_si )
  {
    body_v ();

    console_write_v ( "<div class=\"red\">" +
                      "*ERROR* " + s_si + "</div>" );
  }

  // ***********
  // * abort_v *
  // ***********

  public void abort_v ( string s_si )
  {
    body_v ();
    
    console_write_v ( "<div class=\"red\">" );
    console_write_v ( "********************************************************************************<br>" );
    console_write_v ( "**********************( program error )********************************************<br>" );
    // Only the message line is HTML-encoded; the same text also goes to the error log.
    console_write_v ( WebUtility.HtmlEncode ( s_si ) + "<br>" );
    console_write_v ( "********************************************************************************<br>" );
    console_write_v ( "********************************************************************************</div>" );
    
    z_mt_n.error_log_v ( s_si );
  }

  // ********
  // * form *
  // ********

  public void form_v ( string s_si )
  {
    if ( form_b )
      return;

    form_b = true;

    body_v ();

    // The form posts back to the path after the last '/', with the job lowercased in a hidden _job
    // field, so the next request reruns the same job.
    console_write_v ( "<form action=\"" + WebUtility.HtmlEncode ( z_n.substring_s ( z_n.cgi_info_s, begin ) ) + "\" method=\"post\">" );
    console_write_v ( "<input type=\"hidden\" name=\"_job\" value=\"" + z_n.lower_s ( z_n.job_cgi_s ) + "\">" );

    console_write_v ( "<br>" + s_si );

    // Security codes J, P and A ask for a person and password, which come back as _person and
    // _password; the person field is prefilled with the last value.
    if ( z_n.equal_b ( z_n.menu_security_s, "J", "P", "A" ) )
    {
      console_write_v ( "<br>PERSON <input type=\"text\" name=\"_person\" size=\"8\" maxlength=\"8\"" );
      console_write_v ( " value=\"" + WebUtility.HtmlEncode ( z_n.person_cgi_s ) + "\">" );
      console_write_v ( "PASSWORD <input type=\"password\" name=\"_password\" size=\"16\" maxlength=\"16\">" );
    }
    else
      console_write_v ( "<br><br>" );

    console_write_v ( "<input type=\"submit\" value=\"EXECUTION\"></form>" );
  }

  // ************
  // * password *
  // ************

  public void password_v ()
  {
    // For the same J, P and A codes, a failed password_b(0) check prints an error and clears
    // cgi_password_b; other codes are not checked.
    if ( z_n.equal_b ( z_n.menu_security_s, "J", "P", "A" ) )
    {
      if ( z_mt_n.program_n.password_b ( 0 ) == false )
      {
        error_v ( "PERSON OR PASSWORD" );
        z_n.cgi_password_b = false;
      }
    }
  }
}
