/*
 * Runs one SQL statement per call against an Oracle database over a connection that stays open
 * between calls. Results come back either as a flat list of column strings or as CSV lines written
 * through ii_write_l. sql() reconnects when the user or the restore database changes, turns BEGIN
 * TRAN, COMMIT and ROLLBACK text into calls on a single OracleTransaction, and otherwise walks
 * every result set column by column in a small state machine. Errors from any step are stored in
 * fields of the shared ii_z_l object, and every exit passes through fin(). close_v() ends any open
 * transaction and drops the connection, so the next sql() call opens a new one.
 */
using System;
using System.Data;
using System.Collections;
using Oracle.DataAccess.Client;

/// <summary>
/// Interactive database call adapters (sql2o_l)
/// </summary>


public class ii_sql2o_l
{
  // include privates

  ii_z_l            z_n;
  ii_z_mt_l         z_mt_n;
  /// <summary>
  /// A field rather than a local: sql() reuses it both to skip spaces after BEGIN and as the
  /// column-name loop index, so its value matters only within one step.
  /// </summary>
  int               i;
  /// <summary>
  /// column, sw_file and out_s are fields because the row loop in sql() handles one column per
  /// iteration and must carry the column position, the output mode and the CSV line under
  /// construction from one iteration to the next.
  /// </summary>
  int               column;
  int               sw_file;
  string            out_s;
  OracleConnection  Connection_n;
  OracleCommand     Command_n;
  OracleTransaction Transaction_n;
  IDataReader       DataReader_n;

  ii_write_l        write_n;
  /// <summary>
  /// ON while Connection_n is open; sql() opens the connection and sets it, and close_v() clears it
  /// so that a later sql() call reconnects.
  /// </summary>
  int               sw_sql      = 0;
  /// <summary>
  /// 1 while Transaction_n is open; a BEGIN TRAN statement sets it, and transaction() clears it
  /// whether the commit or rollback succeeds or fails.
  /// </summary>
  int               sw_transaction     = 0;
  int               OFF         = 0;
  int               ON          = 1;
  /// <summary>
  /// user_id_s and restore_db_s hold the values the open connection was made with, and sql()
  /// compares them on each call to decide whether to reconnect.
  /// </summary>
  string            user_id_s   = "";
  string            restore_db_s= "";
  string            connection1_s = "";
  string            connection2_s = "";
  /// <summary>
  /// Type names, as returned by GetDataTypeName, whose columns sql() reads through GetDateTime and
  /// formats with date_time_s instead of ToString().
  /// </summary>
  string[]          dbtype_sx   = { "date",
                                  "date_time",
                                  "timestamp",
                                  "timestamp with time zone",
                                  "timestamptz",
                                  "DATE",
                                  "DATETIME",
                                  "TIMESTAMP",
                                  "DBTYPE_DATE",
                                  "DBTYPE_DBDATE",
                                  "DBTYPE_DBTIME",
                                  "DBTYPE_DBTIMESTAMP",
                                  "DBTYPE_FILETIME" };
  /// <summary>
  /// The return code shared by sql(), error() and fin(): sql() resets it to 0 and error() sets it
  /// to SW_ERROR, so whichever path ends the call returns it.
  /// </summary>
  int               rc          = 0;
  /// <summary>
  /// Names the step in progress, such as "Open()", so a non-Oracle exception message can say where
  /// it happened.
  /// </summary>
  string            exception_s = "";

  // include constructor.sql2o

  public ii_sql2o_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
  {
    z_n      = z_ni;
    z_mt_n   = z_mt_ni;
    write_n  = new ii_write_l(z_n);
    Connection_n = new OracleConnection();
    if ( OFF != sw_sql )
      close_v(z_n.COMMIT);

    connection1_s = "Server=" + z_n.server_name_s + ";";
    // The service name is the lowercased instance_s and the connect timeout comes from
    // timeout_connect; sql() appends restore_db_s, connection2_s and then the credentials to this
    // string.
    connection1_s = "Data Source=(DESCRIPTION = " +
                                  "(ADDRESS_LIST = " +
                                    "(ADDRESS = (PROTOCOL = TCP)(HOST = "   + z_n.server_name_s + ")(PORT = 1521))" +
                                  ") " +
                                  "(CONNECT_DATA = " +
                                    "(SERVER = DEDICATED) " +
                                    "(SERVICE_NAME = " + z_n.lower_s(z_n.instance_s) +  ")" +
                                  ")" +
                                 ");Connect Timeout=" + z_n.timeout_connect + ";";
    sw_sql = OFF;
  }


  // include function.sql2o

  /// <summary>
  /// whole function
  /// </summary>
  /// <param name="data_ai">
  /// [SQL,NONSELECT] -output buffer
  /// </param>
  /// <param name="command_si">
  /// "SQL"
  /// "FILE"
  /// </param>
  /// <param name="user_id_si">
  /// userid
  /// </param>
  /// <param name="passwd_si">
  /// password
  /// </param>
  /// <param name="sql_si">
  /// SQL-string
  /// </param>
  /// <param name="file_si">
  /// [FILE] -csv file name out
  /// </param>
  /// <param name="add_si">
  /// [FILE] -ZERO: delete existing file, ONE: add at present file
  /// </param>
  /// <param name="encode_si">
  /// [FILE] -text encode(UTF-8/Shift_JIS/...)
  /// </param>
  /// <returns>
  /// return code (0:normal,other:abnormal)
  /// </returns>

  public int sql(ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si)
  {
    // local var

    string  c_s;
    string  s_s;
    int     state_i;
    int     state_next_i;
    int     state_loop_i;
    int     state_eof_i;
    int     d;
    byte[]  byte_ptr_t;
    int     byte_ptr_i_c;

    ii_zz_l csv_l;
    bool    read_b;


    // initial

    rc = 0;
    // A db_cancel of -1 means no Z_CANCEL column. It is reset here so that a failure before the
    // column scan does not leave an index from an earlier result.
    z_n.db_cancel     = -1;
    z_n.db_error_s    = "";
    z_n.db_i_error_s  = "";

    // main start

    try
    {

      // use output buffer?

      if ( z_n.equal_b(command_si, "SQL") )
        z_n.clear_v(data_ai);

      // need disconnect?

      if ( OFF != sw_sql )
        if ( ! z_n.equal_b(user_id_si, user_id_s) ||  z_n.equal_b(z_n.db_c, 'I', 'D') && ! z_n.equal_b(z_mt_n.restore_db_s, restore_db_s) )
        {
          // Because && binds tighter than ||, this runs when the user differs, or when db_c is 'I'
          // or 'D' and the requested restore database differs from the one in use. Committing
          // first ends any open transaction before the connection is dropped.
          close_v(z_n.COMMIT, "(CHANGE USER)");
        }

      // connect DBMS

      user_id_s   = user_id_si;

      // on the fly backup dbms
      if ( z_n.equal_b(z_n.db_c, 'I', 'D') )
      {
        // The request is taken and cleared in z_mt_n, so it lasts one call. If restore_db_s is set
        // to "X", call 1 connects with X. On call 2, with no new request, "" differs from "X", so
        // sql() reconnects without it.
        restore_db_s = z_mt_n.restore_db_s;
        z_mt_n.restore_db_s = "";
      }


      // trace

      z_mt_n.trace_v(0, ":sql(" + ( z_n.equal_b(restore_db_s, "") ? "" : "[RESTORE_DB=" + restore_db_s + "]"
                                ) + user_id_s + ")" + sql_si);

      // connect default

      c_s = connection1_s + restore_db_s + connection2_s;

      // Credentials are added only when a connection is opened; the password is never kept in a
      // field.
      if ( OFF == sw_sql )
      {
        c_s = c_s + "User ID=" + user_id_s + ";Password=" + passwd_si + ";";
        exception_s = "ConnectionString";
        Connection_n.ConnectionString = c_s;
        exception_s = "Open()";
        Connection_n.Open();
        exception_s = "CreateComand()";
        Command_n = Connection_n.CreateCommand();
          Command_n.CommandTimeout    =  z_n.timeout_sql;
        Command_n.InitialLONGFetchSize=  4000;
        sw_sql = ON;
      }

      // output files

      if ( z_n.starts_with_b(command_si, "FILE") )
      {
        // In FILE mode, a failing open_b returns through error() before any statement runs.
        sw_file     = ON;
        if ( ! write_n.open_b(file_si, add_si, encode_si) )
          return error(sql_si);
      }
      else
      {
        sw_file  = OFF;
      }


      // begin transaction

      s_s = z_n.upper_s(sql_si);
      // Matches "BEGIN" followed by at least one space. The loop then skips further spaces from
      // index 6, so "begin   tran" leaves i at 8 and the uppercased remainder "TRAN" matches. A
      // BEGIN not followed by TRAN falls through and is executed as SQL.
      if ( z_n.starts_with_b(s_s, "BEGIN ") )
      {
        i = 6;  while ( z_n.length(sql_si) > i ) { if ( ' ' != z_n.get_c(sql_si,i) ) break;  i = i + 1;  }
        if ( z_n.starts_with_b(z_n.substring_s(s_s,i), "TRAN") )
        {
          // A BEGIN TRAN while a transaction is already open is ignored rather than nested, and
          // the call still finishes through fin() with rc 0.
          if ( 0 == sw_transaction )
          {
            z_mt_n.trace_v(0, ":#####(BEGIN TRANSACTION)#####:");
            exception_s = "BeginTransaction()";
            Transaction_n = Connection_n.BeginTransaction();
            // Attaching the transaction to the shared command makes every later statement run
            // inside it until transaction() ends it.
            Command_n.Transaction = Transaction_n;

            sw_transaction     = 1;
          }
          return fin();
        }
      }


      // commit transaction

      if ( z_n.starts_with_b(s_s, "COMMIT ") )
      {
        // As with BEGIN, only the keyword followed by a space is handled here. With no open
        // transaction, transaction() returns 0, so the call succeeds without doing anything.
        if ( 0 != transaction(z_n.COMMIT, "") )
          return error(sql_si);
        return fin();
      }
      else if ( z_n.starts_with_b(s_s, "ROLLBACK ") )
      {
        if ( 0 != transaction(z_n.ROLLBACK, "") )
          return error(sql_si);
        return fin();
      }


      // try sql

      z_n.sql_old_s = z_n.sql_s;
      // The previous statement moves to sql_old_s before sql_s takes the new one.
      z_n.sql_s     = sql_si;

      Command_n.CommandText = sql_si;
      Command_n.Connection = Connection_n;
      exception_s = "ExecuteReader()";
      // Every statement, query or not, goes through ExecuteReader, so rows and affected counts
      // come from the same reader.
      DataReader_n = Command_n.ExecuteReader();


      z_n.db_affected_cnt =
      z_n.db_column_cnt   =
      z_n.db_record_cnt   = 0;
      z_n.db_error_s    = "";
      z_n.db_i_error_s  = "";

      // state_i drives one pass per column. At 0 (state_next_i) it reads new result-set metadata
      // and then a row; at 1 (state_loop_i) it reads the next row; at 2 (state_eof_i) it only
      // converts the next column. For two columns and one row: state 0 reads metadata and the row
      // and converts column 0; state 2 converts column 1; state 2 then sees column == 2 and
      // switches to 1; state 1 gets Read() false and ends.
      for ( state_i=0, state_next_i=0, state_loop_i=1, state_eof_i=2, z_n.db_column_cnt=0, d=0 ; ;  )
      {
        if ( state_i <= state_next_i )
        {
          z_n.db_column_cnt = DataReader_n.FieldCount;
          // d keeps the first result set's column count, and each later result set must match it;
          // results of 3 and then 4 columns stop with "column count error (3!=4)".
          if ( 0 == d )
            d = z_n.db_column_cnt;
          else if ( d != z_n.db_column_cnt )
          {
            z_n.err_s = "column count error (" + d + "!=" + z_n.db_column_cnt + ")";
            return error(sql_si);
          }
          exception_s  = "getGetName(...)";

          /* -list columns */

          z_n.db_cancel = -1;
          for ( i=0 ; z_n.db_column_cnt > i ; i++ )
            if ( z_n.equal_b(z_n.upper_s(DataReader_n.GetName(i)), "Z_CANCEL") )
            {
              // db_cancel becomes the index of the first column named Z_CANCEL in any letter case,
              // or stays -1.
              z_n.db_cancel = i;
              break;
            }

          // A negative RecordsAffected leaves the total unchanged, while non-negative counts from
          // several result sets add up.
          if ( 0 > DataReader_n.RecordsAffected )
            z_n.db_affected_cnt= z_n.db_affected_cnt;
          else
            z_n.db_affected_cnt+= DataReader_n.RecordsAffected;
        }

        exception_s  = "Read()";

        // A nonzero sql_limit stops reading once that many rows have been taken, counted over all
        // result sets. With a limit of 2, the third Read() never happens. fin() resets sql_limit
        // to 0, so a limit covers a single call.
        if ( state_i <= state_loop_i )
        {
          // sql limit check

          if ( 0 != z_n.sql_limit )
            if ( z_n.sql_limit <= z_n.db_record_cnt )
              return fin();

          read_b = DataReader_n.Read();

          // EOF & NextResult

          if ( ! read_b )
          {
            exception_s  = "NextResult()";
            // Another result set sends the loop back to state 0 to re-read its metadata; with none
            // left, the call ends normally.
            if ( DataReader_n.NextResult() )
            {
              state_i           = state_next_i;
              continue;
            }
            return fin();
          }

          // Counts rows over all result sets of the statement.
          z_n.db_record_cnt++;

          column  = 0;
          out_s   = "";
        }

        if ( z_n.db_column_cnt <= column )
        {
          state_i = state_loop_i;
        }
        else
        {
          // NULL gives an empty string, the same output as an empty text value.
          if ( DataReader_n.IsDBNull(column) )
            s_s = "";
          else if ( -1 != z_n.index(dbtype_sx, DataReader_n.GetDataTypeName(column)) )
          {
            s_s = z_n.date_time_s(DataReader_n.GetDateTime(column), 0);
            // For a column whose type name is exactly "DATE", only the first 8 characters of the
            // formatted value are kept.
            if ( z_n.equal_b(DataReader_n.GetDataTypeName(column), "DATE") )  s_s = z_n.substring_s(s_s, 0, 8);
          }
          else
          {
            s_s = z_n.trim_end_s(DataReader_n.GetValue(column).ToString());

            // A byte array shows only its type name through ToString(), so each byte is written as
            // its decimal value in three digits; bytes {1, 23} give "001023".
            if ( z_n.equal_b(s_s, "System.Byte[]") )
            {
              s_s = "";
              byte_ptr_t = (byte[])DataReader_n.GetValue(column);
              for ( byte_ptr_i_c = 0 ; byte_ptr_i_c < z_n.length(byte_ptr_t) ; byte_ptr_i_c++ )
              {
                s_s += z_n.to_string_s((int)byte_ptr_t[byte_ptr_i_c], 3);
              }
            }
          }

          // The column index advances before output, so the CSV branch can compare it with
          // db_column_cnt to spot the last field.
          column++;

          if ( OFF == sw_file )
          {
            // Values are appended in row order with no marker between rows, so each row is
            // db_column_cnt consecutive entries of data_ai.
            z_n.add_v(data_ai, s_s);
            state_i = state_eof_i;
            continue;
          }

          csv_l = new ii_zz_l();
          // csv_out_s gives the field text, and csv_l.s goes between fields. The line is written
          // only after the last column, and a write failure ends the call.
          out_s = out_s + z_n.csv_out_s(csv_l, s_s, file_si);
          if ( column != z_n.db_column_cnt )
            out_s = out_s + csv_l.s;
          else
            if ( ! write_n.write_b(out_s) )
              return error(sql_si);
          state_i             = state_eof_i;
        }
      }
    }

    // SQL Exception

    catch ( OracleException e_l )
    {
      // The Oracle error is decoded into err_s, db_error_s and db_i_error_s before error() marks
      // the call failed; both catch paths end by returning rc.
      sql_error(e_l);
      if ( 0 != error(sql_si) ) return rc;
    }

    // others exceptions

    catch ( Exception e_l )
    {
      // A failure to open the connection, for example, yields an err_s starting with "Open():".
      z_n.err_s = exception_s + ":" + z_n.message_s(e_l);
      if ( 0 != error(sql_si) ) return rc;
    }
    return rc;
  }


  /// <summary>
  /// error set function
  /// </summary>

  int error_set(string sql_si)
  {
    // Records a failure that has no database code: db_error_s becomes db_c followed by "?", and
    // error() then finishes the call.
    z_n.db_error_s    = z_n.db_c + "?";
    z_n.db_i_error_s  = "ERROR";
    return error(sql_si);
  }



  // include sub.sql2o


  int error(string sql_si)
  {
    rc  = z_n.SW_ERROR;
    // err3_s keeps the failing SQL text only when sw_cgi is 0; otherwise it is cleared.
    if ( 0 == z_n.sw_cgi )  z_n.err3_s = sql_si;
    else                    z_n.err3_s = "";
    return fin();
  }

  int fin()
  {
    // Every exit of sql() passes through here. The output file is closed, the row limit is reset
    // to 0, and the reader is closed, with any exception from Close ignored, including when no
    // reader has been created yet.
    write_n.close_v();
    z_n.sql_limit       = 0;
    try
    {
      DataReader_n.Close();
    }

    // others exceptions

    catch ( Exception ) { }
    return rc;
  }

  void sql_error(OracleException e_ni)
  {
    // local var

    int     i;
    int     j;

    // initial

    z_n.err_s     = "";
    z_n.db_i_error_s  = "ERROR";

    z_n.err_s     = e_ni.Message;
    // This default, db_c followed by "0", stays when the message is not of the "ORA-" form.
    z_n.db_error_s= z_n.db_c + "0";

    if ( ! z_n.starts_with_b(e_ni.Message,"ORA-") ) return;
    // Leading zeros after "ORA-" are skipped and the following digits taken. "ORA-00942: ..."
    // gives i = 6 and j = 9, so the code is "942"; with db_c 'O', db_error_s becomes "O942", which
    // maps to NOT_EXIST. A message that is all zeros, or that ends inside the digits, keeps the
    // default.
    for ( i=4 ; e_ni.Message.Length > i ; i++ )
      if ( '0' != e_ni.Message[i] ) break;
    if ( e_ni.Message.Length <= i ) return;
    for ( j=i ; e_ni.Message.Length > j ; j++ )
      if ( '0' > e_ni.Message[j] || '9' < e_ni.Message[j] ) break;
    if ( e_ni.Message.Length <= j ) return;
    z_n.db_error_s= z_n.db_c + z_n.substring_s(e_ni.Message, i, j-i);

    // Listed codes map to EXIST, NOT_EXIST or DUPLICATE_KEY; any other code leaves db_i_error_s as
    // "ERROR".
    if ( z_n.equal_b(z_n.db_error_s, "O955", "O1543", "O1920") )
      z_n.db_i_error_s= "EXIST";
    else if ( z_n.equal_b(z_n.db_error_s, "O942", "O959", "O1418", "O1918", "O2443", "O4043", "O4080") )
      z_n.db_i_error_s= "NOT_EXIST";
    else if ( z_n.equal_b(z_n.db_error_s, "O1") )
      z_n.db_i_error_s= "DUPLICATE_KEY";
  }

  public int transaction(int commit_ii, string s_i)
  {
    int   ret_i;

    ret_i               = 0;
    // Does nothing when no transaction is open. Failures from Commit or Rollback set err_s and
    // return nonzero, and the flag is cleared either way.
    if ( z_n.NOT_TRANSACTION != commit_ii )
    {
      if ( 1 == sw_transaction )
      {
        try
        {
          if ( z_n.COMMIT == commit_ii)
          {
            z_mt_n.trace_v(0, ":#####(COMMIT TRANSACTION)" + s_i + "#####:");
            Transaction_n.Commit();
          }
          else
          {
            z_mt_n.trace_v(0, ":#####(ROLLBACK TRANSACTION)" + s_i + "#####:");
            Transaction_n.Rollback();
          }
        }

        // others exceptions

        catch ( Exception e_l )
        {
          z_n.err_s = "Commit/Rollback:" + z_n.message_s(e_l);
          ret_i     = z_n.SW_ERROR;
        }

        sw_transaction     = 0;
      }
    }
    return ret_i;
  }


  /// <summary>
  /// disconnect DBMS
  /// </summary>
  /// <param name="commit_ii">
  /// COMMIT=commit, other=rollback
  /// </param>

  public void close_v(int commit_ii) { close_v(commit_ii, "");  }


  /// <summary>
  /// disconnect DBMS
  /// </summary>
  /// <param name="commit_ii">
  /// COMMIT=commit, other=rollback
  /// </param>

  public void close_v(int commit_ii, string s_i)
  {
    // The transaction is ended first, with a commit when commit_ii is COMMIT and a rollback
    // otherwise; NOT_TRANSACTION skips this step, and the return code is not checked here.
    transaction(commit_ii, s_i);

    if ( OFF != sw_sql )
    {
      try
      {
        // Close errors are ignored and sw_sql is cleared regardless, so the next sql() call opens
        // a new connection.
        Connection_n.Close();
      }

      // others exceptions

      catch ( Exception) {}
    }
    sw_sql  =  OFF;
  }
}
