/*
 * Runs one SQL statement per call against a PostgreSQL database through Npgsql, keeping the
 * connection open between calls. Results come back either as a flat list of column strings or as
 * CSV lines written through ii_write_l. The flow matches ii_sql2o_l: sql() reconnects when the
 * user or the restore database changes, turns BEGIN TRAN, COMMIT and ROLLBACK text into calls on a
 * single IDbTransaction, and otherwise walks every result set column by column in a small state
 * machine. Errors are stored in fields of the shared ii_z_l object, every exit passes through
 * fin(), and close_v() ends any transaction and drops the connection.
 */
using System;
using System.Data;
using System.Collections;
using Npgsql;

/// <summary>
/// Interactive database call adapters (sql2p_l)
/// </summary>


public class ii_sql2p_l
{
  // include privates

  ii_z_l      z_n;
  ii_z_mt_l   z_mt_n;
  /// <summary>
  /// A field reused by sql() both to skip spaces after BEGIN and as the column-name loop index.
  /// </summary>
  int         i;
  /// <summary>
  /// column, sw_file and out_s must survive across iterations of the row loop, which converts one
  /// column per pass.
  /// </summary>
  int         column;
  int         sw_file;
  string      out_s;
  /// <summary>
  /// Held through the IDb interfaces; only construction, the connection string builder and error
  /// handling use Npgsql types directly.
  /// </summary>
  IDbConnection   Connection_n;
  IDbCommand      Command_n;
  IDbTransaction  Transaction_n;
  IDataReader     DataReader_n;

  ii_write_l  write_n;
  /// <summary>
  /// ON while Connection_n is open, and cleared by close_v() so the next sql() call reconnects.
  /// </summary>
  int         sw_sql      = 0;
  /// <summary>
  /// 1 while Transaction_n is open; BEGIN TRAN sets it and transaction() clears it.
  /// </summary>
  int         sw_transaction     = 0;
  int         OFF         = 0;
  int         ON          = 1;
  string      user_id_s   = "";
  /// <summary>
  /// user_id_s and restore_db_s record what the open connection was made with, so sql() can tell
  /// when to reconnect.
  /// </summary>
  string      restore_db_s= "";
	string      connection1_s = "";
	string      connection2_s = "";
  /// <summary>
  /// Type names whose columns are read through GetDateTime and formatted with date_time_s.
  /// </summary>
  string[]    dbtype_sx   = { "date",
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
  /// rc is reset to 0 by sql() and set to SW_ERROR by error(), and fin() returns it on every exit.
  /// </summary>
  int         rc          = 0;
  /// <summary>
  /// Names the step in progress so that non-Npgsql exception messages can say where they happened.
  /// </summary>
  string      exception_s = "";


  /// <summary>
  /// constructor
  /// </summary>
  /// <param name="z_ni">
  /// 1st class
  /// </param>
  /// <param name="z_mt_ni">
  /// 1st mt class
  /// </param>

  public ii_sql2p_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
  {
    z_n         = z_ni;
    z_mt_n      = z_mt_ni;
    write_n     = new ii_write_l(z_n);
    Connection_n = new NpgsqlConnection();
    if ( OFF != sw_sql )
      close_v(z_n.COMMIT);

    connection1_s = "Server=" + z_n.server_name_s + ";";
    // The database name is "i_" plus the lowercased system_s. connection2_s starts with ';', so
    // sql() can put restore_db_s straight after the name: system_s "ABC" and restore_db_s "_r"
    // give "Database=i_abc_r;Timeout=...".
    connection1_s = "Server=" + z_n.server_name_s + ";Database=i_" + z_n.lower_s(z_n.system_s);
    connection2_s = ";Timeout=" + z_n.timeout_connect + ";";
    sw_sql=OFF;
  }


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
    ii_zz_l csv_l;

    byte[]  byte_ptr_t;
    int     byte_ptr_i_c;

    // initial

    rc = 0;
    // A db_cancel of -1 means no Z_CANCEL column. It is reset so that a failure before the column
    // scan leaves no stale index.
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
          // Because && binds tighter than ||, this runs on a user change, or when db_c is 'I' or
          // 'D' and the requested restore database differs from the one in use.
          close_v(z_n.COMMIT, "(CHANGE USER)");
        }

      // connect DBMS

      user_id_s   = user_id_si;

      // on the fly backup dbms
      if ( z_n.equal_b(z_n.db_c, 'I', 'D') )
      {
        // The request is cleared in z_mt_n, so it lasts one call. On the following call, ""
        // differs from the old value, and sql() reconnects to the plain database.
        restore_db_s = z_mt_n.restore_db_s;
        z_mt_n.restore_db_s = "";
      }


      // trace

      z_mt_n.trace_v(0, ":sql(" + ( z_n.equal_b(restore_db_s, "") ? "" : "[RESTORE_DB=" + restore_db_s + "]"
                                ) + user_id_s + ")" + sql_si);

      // connect default

      c_s = connection1_s + restore_db_s + connection2_s;

      if ( OFF == sw_sql )
      {
        exception_s = "ConnectionString";
        // The builder parses the base string and adds the credentials as keys; the password is
        // used only here and not kept in a field.
        NpgsqlConnectionStringBuilder csb_l = new NpgsqlConnectionStringBuilder(c_s);
        csb_l["User ID"] = user_id_s;
        csb_l["Password"] = passwd_si;
        c_s = csb_l.ConnectionString;
        Connection_n.ConnectionString = c_s;
        exception_s = "Open()";
        Connection_n.Open();
        // sw_sql is set right after Open() and before the command is created, so close_v() still
        // closes the connection if CreateCommand fails.
        sw_sql = ON;
        exception_s = "CreateComand()";
        Command_n = Connection_n.CreateCommand();
        Command_n.CommandTimeout  =  z_n.timeout_sql;
      }

      // output files

      if ( z_n.starts_with_b(command_si, "FILE") )
      {
        // In FILE mode, a failing open_b ends the call through error() before any statement runs.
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
      if ( z_n.starts_with_b(s_s, "BEGIN ") )
      {
        // After "BEGIN ", further spaces are skipped from index 6, so "begin   tran" leaves i at 8
        // and matches "TRAN". Other BEGIN statements fall through and are executed.
        i = 6;  while ( z_n.length(sql_si) > i ) { if ( ' ' != z_n.get_c(sql_si,i) ) break;  i = i + 1;  }
        if ( z_n.starts_with_b(z_n.substring_s(s_s,i), "TRAN") )
        {
          // A BEGIN TRAN while a transaction is open is ignored, not nested, and the call still
          // returns through fin().
          if ( 0 == sw_transaction )
          {
            z_mt_n.trace_v(0, ":#####(BEGIN TRANSACTION)#####:");
            exception_s = "BeginTransaction()";
            Transaction_n = Connection_n.BeginTransaction();
            // Every later statement on the shared command runs inside this transaction until
            // transaction() ends it.
            Command_n.Transaction = Transaction_n;
            sw_transaction= 1;
          }
          return fin();
        }
      }


      // commit transaction

      if ( z_n.starts_with_b(s_s, "COMMIT ") )
      {
        // Only the keyword followed by a space is handled here. With no open transaction,
        // transaction() returns 0 and nothing happens.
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
      // Queries and other statements alike go through ExecuteReader, so rows and affected counts
      // come from one reader.
      DataReader_n = Command_n.ExecuteReader();


      z_n.db_affected_cnt =
      z_n.db_column_cnt   =
      z_n.db_record_cnt   = 0;
      z_n.db_error_s    = "";
      z_n.db_i_error_s  = "";

      int x;
		  // At 0 the loop reads result-set metadata and then a row; at 1 it reads the next row; at
		  // 2 it only converts the next column. A finished row switches to 1, and NextResult
		  // switches back to 0.
		  int state_i = 0;
	    int state_next_i = 0;
	    int state_loop_i = 1;
	    int state_eof_i = 2;
	    for ( z_n.db_column_cnt=0, x=0 ; ;  ) 
	    {
        if ( state_i <= state_next_i )
        {
          z_n.db_column_cnt = DataReader_n.FieldCount;

          // x keeps the first result set's column count; a later result set with a different count
          // stops the call, for example "column count error (3!=4)".
          if ( 0 == x )
            x     = z_n.db_column_cnt;
          else if ( x != z_n.db_column_cnt )
          {
            z_n.err_s = "column count error (" + x + "!=" + z_n.db_column_cnt + ")";
            return error(sql_si);
          }
          exception_s  = "getGetName(...)";

          /* -list columns */

          z_n.db_cancel = -1;
          for ( i=0 ; z_n.db_column_cnt > i ; i++ )
            if ( z_n.equal_b(z_n.upper_s(DataReader_n.GetName(i)), "Z_CANCEL") )
            {
              // db_cancel becomes the index of the first column named Z_CANCEL in any letter case.
              z_n.db_cancel = i;
              break;
            }

          // A negative RecordsAffected leaves the total unchanged; counts from several result sets
          // add up.
          if ( 0 > DataReader_n.RecordsAffected )
            z_n.db_affected_cnt= z_n.db_affected_cnt;
          else
            z_n.db_affected_cnt+= DataReader_n.RecordsAffected;
		    }

        exception_s  = "Read()";

        // A nonzero sql_limit stops reading after that many rows over all result sets. fin()
        // resets it to 0, so the limit lasts one call.
        if ( state_i <= state_loop_i )
        {
          // sql limit check

          if ( 0 != z_n.sql_limit )
            if ( z_n.sql_limit <= z_n.db_record_cnt )
              return fin();

          bool read_b = DataReader_n.Read();

          // EOF & NextResult

          if ( ! read_b )
          {
            exception_s  = "NextResult()";
            // Another result set restarts at state 0 to re-read its metadata; otherwise the call
            // ends normally.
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
        	// Only the date branch clears is_getvalue, so NULL values also reach GetValue, where
        	// DBNull's ToString() yields an empty string and they still come out as "".
        	bool is_getvalue = true;
					if ( DataReader_n.IsDBNull(column) )
					  s_s = "";
					else if ( -1 != z_n.index(dbtype_sx, DataReader_n.GetDataTypeName(column)) )
					{
					  s_s = z_n.date_time_s(DataReader_n.GetDateTime(column), 0);
					  // A column typed exactly "DATE" keeps only the first 8 characters of the
					  // formatted value.
					  if ( z_n.equal_b(DataReader_n.GetDataTypeName(column), "DATE") )  s_s = z_n.substring_s(s_s, 0, 8);
					  is_getvalue = false;
					}
					
					if (is_getvalue)
					{
					  s_s = z_n.trim_end_s(DataReader_n.GetValue(column).ToString());
					
					  // A byte array becomes the decimal value of each byte in three
					  // digits, so {1, 23} gives "001023".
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

          // The column index advances before output, so the CSV branch can detect the last field
          // by comparing it with db_column_cnt.
          column++;

          // to data_ai

          if ( OFF == sw_file )
          {
            // Values are appended in row order with no marker between rows, so each row is
            // db_column_cnt consecutive entries.
            z_n.add_v(data_ai, s_s);
            state_i = state_eof_i;
            continue;
          }

          // to file

          csv_l = new ii_zz_l();
          // csv_out_s gives the field text and csv_l.s goes between fields; the line is written
          // after the last column, and a write failure ends the call.
          out_s = out_s + z_n.csv_out_s(csv_l, s_s, file_si);

          // write file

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

    catch ( NpgsqlException e_l )
    {
      // The Npgsql error is decoded into the shared error fields before error() marks the call
      // failed.
      sql_error(e_l);
      if ( 0 != error(sql_si) ) return rc;
    }

    // others exceptions

    catch ( Exception e_l )
    {
      // The failing step leads the message, for example "ExecuteReader():" when the statement
      // fails outside an NpgsqlException.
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
    // Records a failure with no database code, using db_c followed by "?".
    z_n.db_error_s    = z_n.db_c + "?";
    z_n.db_i_error_s  = "ERROR";
    return error(sql_si);
  }



  // include sub.sql2p


  int error(string sql_si)
  {
    rc  = z_n.SW_ERROR;
    // err3_s keeps the SQL text only when sw_cgi is 0.
    if ( 0 == z_n.sw_cgi )  z_n.err3_s = sql_si;
    else                    z_n.err3_s = "";
    return fin();
  }

  int fin()
  {
    // Every exit of sql() ends here: the file is closed, sql_limit is reset to 0, and the reader
    // is closed, with any exception ignored, including when no reader exists yet.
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

  void sql_error(NpgsqlException e_ni)
  {
    // initial

    z_n.err_s     = "";
    z_n.db_i_error_s  = "ERROR";

    // err_s carries the error position in parentheses before the message. db_error_s is db_c
    // followed by the error code, for example "P42P01" when db_c is 'P', which maps to NOT_EXIST.
    z_n.err_s     = "(" + e_ni.Position + ")" + e_ni.Message;
    z_n.db_error_s= z_n.db_c + e_ni.Code;

    // Listed codes map to EXIST, NOT_EXIST or DUPLICATE_KEY; any other code leaves db_i_error_s as
    // "ERROR".
    if ( z_n.equal_b(z_n.db_error_s, "P42710", "P42P06", "P42P07") )
      z_n.db_i_error_s= "EXIST";
    else if ( z_n.equal_b(z_n.db_error_s, "P3F000", "P42704", "P42883", "P42P01") )
      z_n.db_i_error_s= "NOT_EXIST";
    else if ( z_n.equal_b(z_n.db_error_s, "P23505") )
      z_n.db_i_error_s= "DUPLICATE_KEY";
  }

  public int transaction(int commit_ii, string s_i)
  {
    int   ret_i;

    ret_i               = 0;
    // No-op when no transaction is open; a commit error is returned, rollback errors are swallowed,
    // and the flag is still cleared.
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

        catch ( Exception e_l)
        {
          if ( z_n.COMMIT == commit_ii )
          {
            z_n.err_s = "Commit():" + z_n.message_s(e_l);
            ret_i     = z_n.SW_ERROR;
          }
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
    // The transaction is committed when commit_ii is COMMIT and rolled back otherwise, and
    // NOT_TRANSACTION skips this step; the return code is ignored here.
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
