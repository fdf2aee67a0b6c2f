/*
 * Runs SQL text against a PostgreSQL database through Npgsql over one reused connection and
 * returns the rows as a flat list of strings or as delimited lines written through ii_write_l. sql
 * connects lazily with a connection string built in the constructor, reconnects when the user or
 * the restore database changes, and handles BEGIN TRAN, COMMIT and ROLLBACK text itself. Other
 * text is executed and its result sets are read row by row with one column counter loop. Every
 * exit goes through fin, with error first setting the failure code. sql_error maps PostgreSQL
 * error codes to short classes.
 */
using System;
using System.Data;
using System.Threading;
using Npgsql;
using Npgsql.Schema;
using System.Collections;
#pragma warning     disable 108,109

public class ii_sql2p_l
{
    ii_z_l z_n;
    ii_z_mt_l z_mt_n;
    //private
    int i, column, sw_file;
    string out_s;
    IDbConnection Connection_n;
    IDbCommand Command_n;
    IDbTransaction Transaction_n;
    IDataReader DataReader_n;
    ii_write_l write_n;
    /// <summary>
    /// sw_sql marks an open connection with a command; sw_transaction is 1 while Transaction_n is
    /// open.
    /// </summary>
    int sw_sql = 0, sw_transaction = 0, OFF = 0, ON = 1;
    /// <summary>
    /// The user and restore database of the open connection, compared on each call to decide on
    /// reconnecting.
    /// </summary>
    string user_id_s = "", restore_db_s = "";
    string connection1_s = "", connection2_s = "";
    /// <summary>
    /// Type names read through GetDateTime and formatted as dates.
    /// </summary>
    string[] dbtype_sx = new string[]{"date", "date_time", "timestamp",
        "timestamp with time zone", "timestamptz", "DATE", "DATETIME", "TIMESTAMP",
        "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME"};
    int rc = 0;
    /// <summary>
    /// Step name put before the message when a non-PostgreSQL exception is caught.
    /// </summary>
    string exception_s = "";

    public ii_sql2p_l(
ii_z_l z_ni,
ii_z_mt_l z_mt_ni
)//iåÏÉÕ³«»Ï½é´üÀßÄê 
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;
        write_n = new ii_write_l(z_n);
        // One NpgsqlConnection is kept for the object's life and given a new connection string on
        // each reopen.
        Connection_n = new NpgsqlConnection();
        if (OFF != sw_sql) close_v(z_n.COMMIT);
        //¢É¥µ¡¼¥Ğ¡¼ÌõÃªÌß
        connection1_s = "Server=" + z_n.server_name_s + ";";
        // The database name is "i_" plus the lowercased system name, and sql appends restore_db_s
        // straight after it; for server "db1", system "Sales", no restore database and timeout 30
        // the result is "Server=db1;Database=i_sales;Timeout=30;".
        connection1_s = "Server=" + z_n.server_name_s + ";Database=i_" + z_n.lower_s(z_n.system_s);
        connection2_s = ";Timeout=" + z_n.timeout_connect + ";";
        sw_sql = OFF;
    }
    public int sql(System.Collections.ArrayList
data_ai, String command_si, String user_id_si,
    String passwd_si, String sql_si, String file_si, String add_si, string encode_si
    )//¡¦SQLÈ¯¹Ô
    {
        rc = 0;
        z_n.db_cancel = -1;
        z_n.db_error_s = "";
        z_n.db_i_error_s = "";
        try
        {
            // Only the "SQL" command clears the caller's list; other commands keep its contents.
            if (z_n.equal_b(command_si, "SQL"))
                z_n.clear_v(data_ai);

            if (OFF != sw_sql)
            {
                // A changed user, or for db_c 'I' or 'D' a changed restore database, commits and
                // closes the open connection so it is reopened below.
                if (!(z_n.equal_b(user_id_si, user_id_s))
                     || ((z_n.equal_b(z_n.db_c, 'I', 'D')) && !(z_n.equal_b(z_mt_n.restore_db_s, restore_db_s))))
                {
                    close_v(z_n.COMMIT, "(CHANGE USER)");
                }
            }
            user_id_s = user_id_si;
            if (z_n.equal_b(z_n.db_c, 'I', 'D'))
            {
                // The pending restore database is moved out of z_mt_n, so it is used once and then
                // remembered here.
                restore_db_s = z_mt_n.restore_db_s;
                z_mt_n.restore_db_s = "";
            }

            z_mt_n.trace_v(0, ":sql(" + (z_n.equal_b(restore_db_s, "") ? "" : "[RESTORE_DB=" + restore_db_s + "]") + user_id_s + ")" + sql_si);
            string connection_s = connection1_s + restore_db_s + connection2_s;
            //¢Ã °Â–æô¼¼–½•Ã•×°ú–â
            if (OFF == sw_sql)
            {
                // The builder parses the built string and adds the user name and password as
                // separate keys.
                NpgsqlConnectionStringBuilder builder_n = new NpgsqlConnectionStringBuilder(connection_s);
                builder_n.Username = user_id_s;
                builder_n.Password = passwd_si;
                connection_s = builder_n.ConnectionString;
                exception_s = "ConnectionString";
                Connection_n.ConnectionString = connection_s;
                exception_s = "Open()";
                Connection_n.Open();
                exception_s = "CreateComand()";
                Command_n = Connection_n.CreateCommand();
                Command_n.CommandTimeout = z_n.timeout_sql;
                // sw_sql is set only after the command exists.
                sw_sql = ON;
            }
            //¢Ã ½ĞÎÏ¥á¥Ç¥£¥¢¤Î¥»¥Ã¥È
            if (z_n.starts_with_b(command_si, "FILE"))
            {
                // File output is opened before any SQL runs; failure returns the error code at
                // once.
                sw_file = ON;
                if (!write_n.open_b(file_si, add_si, encode_si))
                {
                    return error(sql_si);
                }
            }
            else sw_file = OFF;
            //¢Ã ¥È¥é¥ó¥¶¥¯¥·¥ç¥óÈ¯¹Ô
            string command2_s = z_n.upper_s(sql_si);
            if (z_n.starts_with_b(command2_s, "BEGIN "))
            {
                // Spaces after "BEGIN " are skipped so "BEGIN  TRANSACTION" is also seen as a
                // transaction start.
                i = 6; while (z_n.length(sql_si) > i) { if (z_n.get_c(sql_si, i) != ' ') break; i++; }
                if (z_n.starts_with_b(z_n.substring_s(command2_s, i), "TRAN"))
                {
                    if (0 == sw_transaction)
                    {
                        z_mt_n.trace_v(0, ":#####(BEGIN TRANSACTION)#####:");
                        exception_s = "BeginTransaction()";
                        Transaction_n = Connection_n.BeginTransaction();
                        Command_n.Transaction = Transaction_n;
                        sw_transaction = 1;
                    }
                    return fin();
                }
            }
            // Only "COMMIT " with a trailing space is taken here; a bare "COMMIT" is sent to the
            // server as SQL.
            if (z_n.starts_with_b(command2_s, "COMMIT "))
            {
                if (0 != transaction(z_n.COMMIT, ""))
                {
                    return error(sql_si);
                }
                return fin();
            }
            if (z_n.starts_with_b(command2_s, "ROLLBACK "))
            {
                if (0 != transaction(z_n.ROLLBACK, ""))
                {
                    return error(sql_si);
                }
                return fin();
            }
            //¢Ã SQLÈ¯¹Ô
            z_n.sql_old_s = z_n.sql_s; z_n.sql_s = sql_si;
            Command_n.CommandText = sql_si;
            // z_mt_n.sql_n.param_v receives the command after its text is set.
            z_mt_n.sql_n.param_v(Command_n);
            Command_n.Connection = Connection_n;
            exception_s = "ExecuteReader()";
            DataReader_n = Command_n.ExecuteReader();
            z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0; z_n.db_error_s = ""; z_n.db_i_error_s = "";
            int column_cnt = 0;
            while (true)
            {
                z_n.db_column_cnt = 0;
                // column_n is 0 at a result set start, 1 to read a row, 2 or more for further
                // columns; returns are the only way out.
                for (int column_n = 0; true; column_n++)
                {
                    //¢ÃÎóÁí¥Á¥§¥Ã¥¯ÌÜ·ÈÂ¦
                    if (0 == column_n)
                    {
                        z_n.db_column_cnt = DataReader_n.FieldCount;
                        // Every result set must have as many columns as the first one.
                        if (0 == column_cnt) column_cnt = z_n.db_column_cnt;
                        else { if (column_cnt != z_n.db_column_cnt) { z_n.err_s = "column count error (" + column_cnt + "!=" + z_n.db_column_cnt + ")"; return error(sql_si); } }
                        exception_s = "getGetName(...)";
                        z_n.db_cancel = -1;
                        // db_cancel is set to the index of a column named Z_CANCEL, ignoring case,
                        // or -1.
                        for (i = 0; z_n.db_column_cnt > i; i++) { if (z_n.equal_b(z_n.upper_s(DataReader_n.GetName(i)), "Z_CANCEL")) { z_n.db_cancel = (int)i; break; } }
                        // Affected counts add up across result sets, and negative values add
                        // nothing.
                        z_n.db_affected_cnt += (0 <= DataReader_n.RecordsAffected) ? DataReader_n.RecordsAffected : 0; //update delete insert create drop alter

                    }

                    //¢Ã¹Ô¥Á¥§¥Ã¥¯

                    exception_s = "Read()";
                    if (1 >= column_n)
                    {
                        // Once db_record_cnt reaches a nonzero sql_limit, reading stops and the
                        // call succeeds.
                        if ((0 != z_n.sql_limit) && (z_n.sql_limit <= z_n.db_record_cnt)) return fin();
                        Boolean result_b = DataReader_n.Read();
                        if (false == result_b)
                        {
                            exception_s = "NextResult()";
                            // When another result set exists, column_n becomes -1 so the increment
                            // gives 0 and the header checks run for it.
                            if (DataReader_n.NextResult()) { column_n = -1; continue; }
                            return fin();
                        }
                        // Counts the row and starts a new output line at column 0.
                        z_n.db_record_cnt++;
                        column = 0; out_s = "";
                    }
                    //¢Ã¹ÔÆÉ¹þ
                    if (column >= z_n.db_column_cnt) { column_n = 0; continue; }
                    // NULL values become empty strings.
                    if (DataReader_n.IsDBNull(column)) command2_s = "";
                    else if (z_n.index(dbtype_sx, DataReader_n.GetDataTypeName((int)column)) != -1)
                    {
                        // A "DATE" type keeps only the first 8 characters of the formatted value.
                        command2_s = z_n.date_time_s(DataReader_n.GetDateTime((int)column), 0);
                        if (z_n.equal_b(DataReader_n.GetDataTypeName((int)column), "DATE"))
                            command2_s = z_n.substring_s(command2_s, 0, 8);
                    }

                    else
                    {
                        // Other values are converted with ToString and trimmed at the end.
                        command2_s = z_n.trim_end_s(DataReader_n.GetValue((int)column).ToString());
                        // Byte array values are detected by their ToString() text and rebuilt by
                        // converting each byte to three digits and concatenating the results.
                        if (z_n.equal_b(command2_s, "System.Byte[]"))
                        {
                            command2_s = "";
                            byte[] abcd = (byte[])DataReader_n.GetValue((int)column);
                            for (int i3 = 0; i3 < z_n.length(abcd); i3++)
                            { command2_s += z_n.to_string_s(abcd[i3], 3); }

                        }
                    }
                    column += 1;
                    // After the increment column_n is 2, so the next pass skips Read and takes the
                    // next column of the same row.
                    column_n = 1;
                    // List mode appends each value to data_ai, so one row takes db_column_cnt
                    // entries.
                    if (OFF == sw_file) { z_n.add_v(data_ai, command2_s); continue; }
                    ii_zz_l file_n = new ii_zz_l();
                    out_s += z_n.csv_out_s(file_n, command2_s, file_si);
                    // Between columns file_n.s is appended; the last column sends the finished
                    // line to write_b.
                    if (column != z_n.db_column_cnt) out_s += file_n.s;
                    else if (!write_n.write_b(out_s)) return error(sql_si);
                }
                break;
            }
        }
        catch (PostgresException oex_i)
        {
            // PostgreSQL errors are decoded before the common error exit.
            sql_error(oex_i);
            return error(sql_si);
        }
        //¢ÙSQLERROR0000
        catch (System.Exception ex_i)
        {
            // For example a failed Open is reported as "Open():" and the message.
            z_n.err_s = exception_s + ":" + z_n.message_s(ex_i);
            return error(sql_si);
        }
        return fin();
    }
    private int error_set(
string sql_si//¡¦SQL¥Ê¦å
    )//¥¨¥é¡¼ÀßÄê
    {   z_n.db_error_s = "" + z_n.db_c + "?";z_n.db_i_error_s = "ERROR";return(error(sql_si));
    }
    private int error(
String sql_si//¡¦SQL
    )//¸¡¶°•á•½•Ã•É  ¥¨¥é¡¼¡É
    {   rc = z_n.SW_ERROR;
        // err3_s keeps the failing SQL only when sw_cgi is 0.
        if (0 == z_n.sw_cgi) z_n.err3_s = sql_si;
        else z_n.err3_s = "";
        return fin();
    }
    private int fin()//½ªÎ»
    {   write_n.close_v();z_n.sql_limit = 0;
        // Ignores close failures, since the reader may not exist in this call.
        try { DataReader_n.Close(); }catch(System.Exception){}
        return rc;
    }
    private void sql_error(
PostgresException e_ni//¡¦POstgreSQLÃêÂĞ¤¹¤ë¥¨¥é¡¼ £±¹Ô
    )//¸¡¶°•á•½•Ã•É  SQL¥¨¥é¡¼ÀßÄê
    {   z_n.err_s = ""; z_n.db_i_error_s = "ERROR";z_n.err_s = "(" + e_ni.Position.ToString() + ")" + e_ni.Message;z_n.db_error_s = "" + z_n.db_c + e_ni.Code;
        // err_s gets "(Position)" before the message and db_error_s is db_c plus the SQLSTATE
        // code, so with db_c 'P' a unique violation 23505 gives "P23505" and DUPLICATE_KEY; other
        // codes stay in the "ERROR" class.
        if(z_n.equal_b(z_n.db_error_s,"P42710","P42P06","P42P07"))                  z_n.db_i_error_s="EXIST";
        else if(z_n.equal_b(z_n.db_error_s,"P3F000","P42704","P42883","P42P01"))    z_n.db_i_error_s="NOT_EXIST";
        else if(z_n.equal_b(z_n.db_error_s,"P23505"))                               z_n.db_i_error_s="DUPLICATE_KEY";
    }
    public int transaction(
int commit_ii,
String s_i//¡¦¥Ç¥Ğ¥°ÍÑ¤ÎÉÕ²ÃÎó
    )//¥È¥é¥ó¥¶¥¯¥·¥ç¥óÈ¯¹Ô
    {   int rc = 0;
        // NOT_TRANSACTION does nothing and returns 0.
        if (z_n.NOT_TRANSACTION == commit_ii) return 0;//¢ÃGetStringÈ¯¹TÀæ¤¹
        // Without an open transaction the call is a no-op returning 0.
        if (sw_transaction == 1)
        {
            try
            {
                // Any value other than COMMIT rolls back.
                if (z_n.COMMIT == commit_ii)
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
            catch (System.Exception e_i) { z_n.err_s = z_n.message_s(e_i); rc = z_n.SW_ERROR; }
            // Cleared even after a failed Commit or Rollback, and then SW_ERROR is returned with
            // the message in err_s.
            sw_transaction = 0;
        }
        return rc;
    }
    /// <summary>
    /// Ends any transaction with commit_ii and closes the connection.
    /// </summary>
    public void close_v(
int commit_ii//¡¦COMMIT//¡¦COMMIT¤Ê¤é¥³¡¼¥ß¥Ã¥È¡¢¤½¤Î¤Û¤«¤Ê¤é¥í¡¼¥ë¥Ğ¥Ã¥¯RÆùÌÌ¥À¥¤¥¢¥í¥°
    ) { close_v(commit_ii, ""); }
    public void close_v(
int commit_ii,//@COMMIT//COMMIT¤Ê¤é¥³¡¼¥ß¥Ã¥È¡¢¤½¤Î¤Û¤«¤Ê¤é¥í¡¼¥ë¥Ğ¥Ã¥¯
String s_i//RÆùÌÌ¥À¥¤¥¢¥í¥°¡¢Í­
    )//¸¡¶°•á•½•Ã•É  ¥¯¥í¡¼¥º
    {
        transaction(commit_ii, s_i);
        // Close failures are ignored; sw_sql OFF makes the next sql call reconnect.
        if (OFF != sw_sql) { try { Connection_n.Close(); } catch (System.Exception) { } }
        sw_sql = OFF;
    }
}
