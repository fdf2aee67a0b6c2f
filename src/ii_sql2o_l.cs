/*
 * Runs SQL text against an Oracle database over one reused connection and returns the rows either
 * as a flat list of strings or as delimited lines written through ii_write_l. The public sql
 * method opens the connection lazily and reopens it when the user or the restore database changes.
 * It handles BEGIN TRAN, COMMIT and ROLLBACK text itself and otherwise executes the text and walks
 * the result sets. Its exits go through error and fin, which set the return code, close the writer
 * and reader, and reset the row limit. sql_error turns provider errors into short codes and
 * classes in z_n, and close_v ends any transaction before closing the connection.
 */
using System;
using System.Data;
using System.Threading;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using System.Collections;
#pragma warning     disable 108,109

public class ii_sql2o_l  //¸¡¶°•Ã•¤
{   ii_z_l z_n;
    ii_z_mt_l z_mt_n;
    //private
    int i, column, sw_file;
    string out_s;
    OracleConnection Connection_n;
    OracleCommand Command_n;
    OracleTransaction Transaction_n;
    IDataReader DataReader_n;
    ii_write_l write_n;
    /// <summary>
    /// sw_sql is ON while Connection_n is open and a command exists, and sw_transaction is 1 while
    /// Transaction_n is open; sql, transaction and close_v all read and reset these flags.
    /// </summary>
    int sw_sql = 0, sw_transaction = 0, OFF = 0, ON = 1;
    /// <summary>
    /// Remember the user and restore database the open connection was made with, so that sql can
    /// tell when it must reconnect.
    /// </summary>
    string user_id_s = "", restore_db_s = "";
    string connection1_s = "", connection2_s = "";
    /// <summary>
    /// Provider type names that are read with GetDateTime and formatted as dates instead of with
    /// GetValue().ToString().
    /// </summary>
    string[] dbtype_sx = new string[]{"date", "date_time", "timestamp", "timestamp with time zone", "timestamptz", "DATE", "DATETIME", "TIMESTAMP", "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME"};
    /// <summary>
    /// Return code of the current sql call; sql clears it, error sets it to SW_ERROR and fin
    /// returns it.
    /// </summary>
    int rc = 0;
    /// <summary>
    /// Name of the step in progress; the general catch puts it in front of the exception message so
    /// the failing step can be seen.
    /// </summary>
    string exception_s = "";
    //<¸¡¶°•Ã•¤>

    public ii_sql2o_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)//i¥<ÇE|¢O°Á°ü•c•ó•¹•È•¯•¿ 
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;
        write_n = new ii_write_l(z_n);
        // The connection object is created once and reused; sql gives it a new connection string
        // each time it reopens.
        Connection_n = new OracleConnection();
        if (OFF != sw_sql) close_v(z_n.COMMIT);
        //¢É¢ù¢ª¢ÕßÕ°•Ç°¼¼üºÜ
        connection1_s = "Server=" + z_n.server_name_s + ";";
        
        // With server "dbhost", instance "ORCL" and timeout 15 this gives a descriptor with HOST =
        // dbhost, PORT = 1521, SERVICE_NAME = orcl, followed by "Connect Timeout=15;".
        connection1_s = "Data Source=(DESCRIPTION = (ADDRESS_LIST = " +
"(ADDRESS = (PROTOCOL = TCP)(HOST = " + z_n.server_name_s + ")(PORT = 1521))) (CONNECT_DATA = " +
"(SERVER = DEDICATED) (SERVICE_NAME = " + z_n.lower_s(z_n.instance_s) + ")));" +
"Connect Timeout=" + z_n.timeout_connect + ";";
        
        sw_sql = OFF;
    }
    //¸¡¶°•á•½•Ã•É  ¥¥¥Á¥§°Á

    public int sql
    (System.Collections.ArrayList data_ai, String command_si, String user_id_si,
    String passwd_si, String sql_si, String file_si, String add_si, string encode_si)
    {
        // Results and error markers in z_n are reset on every call, so they describe only this
        // call.
        rc = 0;
        z_n.db_cancel = -1;
        z_n.db_error_s = "";
        z_n.db_i_error_s = "";
        try
        {
            if (z_n.equal_b(command_si, "SQL")) z_n.clear_v(data_ai);
            if (OFF != sw_sql)
            {
                // An open connection is closed with a commit when a different user is asked for,
                // or, for db_c 'I' or 'D', when the pending restore database differs from the one
                // in use; the block below then reopens it.
                if (!(z_n.equal_b(user_id_si, user_id_s))
                     || ((z_n.equal_b(z_n.db_c, 'I', 'D')) && !(z_n.equal_b(z_mt_n.restore_db_s, restore_db_s))))
                {
                    close_v(z_n.COMMIT, "(CHANGE USER)");
                }
            }
            user_id_s = user_id_si;
            if (z_n.equal_b(z_n.db_c, 'I', 'D'))
            {
                // The restore database is taken from z_mt_n and cleared there, so a value set once
                // applies to this call and then stays as the current one.
                restore_db_s = z_mt_n.restore_db_s;
                z_mt_n.restore_db_s = "";
            }

            z_mt_n.trace_v(0, ":sql(" + (z_n.equal_b(restore_db_s, "") ? "" : "[RESTORE_DB=" + restore_db_s + "]") + user_id_s + ")" + sql_si);
            String connection_s = connection1_s + restore_db_s + connection2_s;
            //¢Ã °Â–æô¼¼–½•Ã•×°ú–â
            if (OFF == sw_sql)
            {
                // Credentials are added only when opening, so they are never kept in connection1_s
                // or connection2_s.
                connection_s = connection_s + "User ID=" + user_id_s + ";Password=" + passwd_si + ";";
                exception_s = "ConnectionString";
                Connection_n.ConnectionString = connection_s;
                exception_s = "Open()";
                Connection_n.Open();
                // sw_sql is set right after Open so that a failure in CreateCommand still leaves
                // close_v able to close the connection.
                sw_sql = ON;
                exception_s = "CreateComand()";
                Command_n = Connection_n.CreateCommand();
                Command_n.CommandTimeout = z_n.timeout_sql;
                Command_n.InitialLONGFetchSize = 4000; //LONGRAW·¿ÂÀ¤Î¥ì¥³¡¼¥ÉÂçÀ­¤¹¤é¼èÆÀ¤ËÉ¬Í×¤Ê¥Ç¡¼¥¿¥µ¥¤¥º)
            }
            //¢Ã ½ĞÎÏ¥á¥Ç¥£¥¢¤Î•»•Ã•È
            if (z_n.starts_with_b(command_si, "FILE"))
            {
                // In file mode the writer is opened before any SQL runs; if it cannot be opened
                // the call fails without touching the database.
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
                // Skips spaces after "BEGIN "; for "begin   tran" i stops at 8, and the
                // upper-cased rest "TRAN" matches.
                i = 6; while (z_n.length(sql_si) > i) { if (z_n.get_c(sql_si, i) != ' ') break; i++; }
                if (z_n.starts_with_b(z_n.substring_s(command2_s, i), "TRAN"))
                {
                    // A second BEGIN TRAN while a transaction is open is ignored and still returns
                    // success.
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
            // The match needs a trailing space, so "COMMIT WORK" is handled here while a bare
            // "COMMIT" goes on to ExecuteReader as ordinary SQL.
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
            // The command is handed to z_mt_n.sql_n.param_v after its text is set and before it
            // runs.
            z_mt_n.sql_n.param_v(Command_n);
            Command_n.Connection = Connection_n;
            exception_s = "ExecuteReader()";
            DataReader_n = Command_n.ExecuteReader();
            // Record, column and affected counts start at zero for the whole call and add up
            // across result sets.
            z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0; z_n.db_error_s = ""; z_n.db_i_error_s = "";
            int column_cnt = 0;
            while (true)
            {
                z_n.db_column_cnt = 0;
                // column_n drives the loop: 0 starts a result set, 1 reads the next row, and 2 or
                // more reads further columns of the current row; the loop only ends by return.
                for (int column_n = 0; true; column_n++)
                {
                    //¢ÃÎóÁí¥Á¥§¥Ã¥¯ÌÜ·ÈÂ¦
                    if (0 == column_n)
                    {
                        z_n.db_column_cnt=DataReader_n.FieldCount;
                        // The first result set fixes the column count; a later set with a
                        // different count ends the call with a "column count error".
                        if (0 == column_cnt) column_cnt = z_n.db_column_cnt;
                        else { if (column_cnt != z_n.db_column_cnt) { z_n.err_s = "column count error (" + column_cnt + "!=" + z_n.db_column_cnt + ")"; return error(sql_si); } }
                        exception_s = "getGetName(...)";
                        z_n.db_cancel = -1;
                        // db_cancel gets the index of the first column named Z_CANCEL in any
                        // letter case, or stays -1.
                        for (i = 0; z_n.db_column_cnt > i; i++) { if (z_n.equal_b(z_n.upper_s(DataReader_n.GetName(i)), "Z_CANCEL")) { z_n.db_cancel = (int)i; break; } }
                        // Negative RecordsAffected values are counted as zero.
                        z_n.db_affected_cnt += (0 <= DataReader_n.RecordsAffected) ? DataReader_n.RecordsAffected : 0; //update delete insert create drop alter
                    }
                    //¢Ã¹Ô¥Á¥§¥Ã¥¯
                    exception_s = "Read()";

                    if (1 >= column_n)
                    {
                        // A nonzero sql_limit stops reading once that many rows were taken; with a
                        // limit of 2 the third pass returns before Read.
                        if (0 != z_n.sql_limit && (z_n.sql_limit <= z_n.db_record_cnt)) return fin();
                        Boolean result_b = DataReader_n.Read();
                        if (false == result_b)
                        {
                            exception_s = "NextResult()";
                            // Setting column_n to -1 makes the loop increment give 0, so the next
                            // result set has its header checked again.
                            if (DataReader_n.NextResult()) { column_n = -1; continue; }
                            return fin();
                        }

                        
                        // A new row starts at column 0 with an empty output line; after its last
                        // column the check below sets column_n to 0 so the increment gives 1 and
                        // the next row is read.
                        z_n.db_record_cnt++;
                        column = 0; out_s = "";
                    }
                    //¢Ã¹ÔÆÉ¹þ
                    if (column >= z_n.db_column_cnt) { column_n = 0; continue; }
                    // NULL values become empty strings in both output modes.
                    if (DataReader_n.IsDBNull(column)) command2_s = "";
                    else if (z_n.index(dbtype_sx, DataReader_n.GetDataTypeName((int)column)) != -1)
                    {
                        // Values whose type name is exactly "DATE" are cut to the first 8
                        // characters of the formatted date-time.
                        command2_s = z_n.date_time_s(DataReader_n.GetDateTime((int)column), 0);
                        if (z_n.equal_b(DataReader_n.GetDataTypeName((int)column), "DATE"))
                            command2_s = z_n.substring_s(command2_s, 0, 8);
                    }

                    else
                    {
                        // Trailing whitespace is trimmed from every other value's text.
                        command2_s = z_n.trim_end_s(DataReader_n.GetValue((int)column).ToString());

                        // Binary columns are detected by their ToString() text. Each byte is
                        // converted separately and the results are concatenated, three digits each.
                        if (z_n.equal_b(command2_s, "System.Byte[]"))
                        {
                            command2_s = "";
                            byte[] abcd = (byte[])DataReader_n.GetValue((int)column);
                            for (int i3 = 0; i3 < z_n.length(abcd) ; i3++)
                            { command2_s += z_n.to_string_s(abcd[i3], 3); }
                        
                        }
                    }
                    column += 1;
                    // column_n is set to 1 so the increment makes it 2, which keeps reading the
                    // current row (in list and file mode).
                    column_n = 1;
                    // In list mode every value is added to data_ai in row order, so a row of 3
                    // columns takes 3 entries and rows are found by db_column_cnt.
                    if (OFF == sw_file) { z_n.add_v(data_ai, command2_s); continue; }
                    // A fresh ii_zz_l is passed to csv_out_s for each value, and its s field is
                    // read back afterwards.
                    ii_zz_l file_n = new ii_zz_l();
                    out_s += z_n.csv_out_s(file_n, command2_s, file_si);
                    // file_n.s is appended after every column but the last; on the last column the
                    // whole line goes to write_b, and a write failure ends the call.
                    if (column != z_n.db_column_cnt) out_s += file_n.s;
                    else if (!write_n.write_b(out_s)) return error(sql_si);
                }
                break;
            }
        }
        catch (OracleException oex_i)
        {
            // Oracle errors are decoded into db_error_s and db_i_error_s before the common error
            // exit.
            sql_error(oex_i);
            return error(sql_si);
        }
        //¢ÙSQLERROR0000
        catch (System.Exception ex_i)
        {
            // A failure in Open, for example, is reported as "Open():" followed by the exception
            // message.
            z_n.err_s = exception_s + ":" + z_n.message_s(ex_i);
            return error(sql_si);
        }
        return fin();
    }

    //¸¡¶°•á•½•Ã•É¡ÈERROR¤ÎÀßÄê¡É
    private int error_set(string sql_si)
    {
        z_n.db_error_s = "" + z_n.db_c + "?";
        z_n.db_i_error_s = "ERROR";
        return (error(sql_si));
    }
    //¸¡¶°•á•½•Ã•É  ¥¨¥é¡¼¡É
    private int error(string sql_si)
    {   rc = z_n.SW_ERROR;
        // The failing SQL is kept in err3_s only when sw_cgi is 0.
        if (0 == z_n.sw_cgi) z_n.err3_s = sql_si;
        else z_n.err3_s = "";
        return fin();
    }
    //¸¡¶°•á•½•Ã•É  ½ªÎ»¡É
    private int fin()
    {   write_n.close_v();z_n.sql_limit = 0;
        // Close errors are ignored because the reader may not have been created in this call.
        try { DataReader_n.Close(); }catch(System.Exception){}
        return rc;
    }
    //¸¡¶°•á•½•Ã•É  SQL¥¨¥é¡¼ÀßÄê
    private void sql_error(OracleException e_ni)
    {   z_n.err_s = "";z_n.db_i_error_s = "ERROR";z_n.err_s = e_ni.Message;z_n.db_error_s = ""+z_n.db_c+"0";
        //ORA¤Ï¸ÇÄê
        int i_n=0; if(z_n.starts_with_b(e_ni.Message,"ORA-")) i_n=4; else return;
        //0¤Î¤¢¤ë¤É¤³¤í
        for(;;){if(e_ni.Message.Length<=i_n) return;if(e_ni.Message[i_n]!='0') break;i_n++;}
        //¿ô»ú  
        int i2_n=i_n;for(;;){if(e_ni.Message.Length<=i2_n) return;if('0'>e_ni.Message[i2_n]||'9'<e_ni.Message[i2_n]) break;i2_n++;}
        // For "ORA-00942: ..." leading zeros are skipped, the digits "942" are taken and
        // db_error_s becomes db_c plus "942"; a message without "ORA-", or one that ends while
        // still reading zeros or digits, keeps db_c plus "0".
        z_n.db_error_s=""+z_n.db_c+z_n.substring_s(e_ni.Message,i_n,i2_n-i_n);
        // The codes are compared with an "O" prefix, so these classes are found only when db_c is
        // 'O'; "O1", from ORA-00001, is a duplicate key.
        if     (z_n.equal_b(z_n.db_error_s,"O955","O1543","O1920"))                           z_n.db_i_error_s = "EXIST";
        else if(z_n.equal_b(z_n.db_error_s,"O942","O959","O1418","O1918","O2443","O4043","O4080")) z_n.db_i_error_s = "NOT_EXIST";
        else if(z_n.equal_b(z_n.db_error_s,"O1"))                                             z_n.db_i_error_s = "DUPLICATE_KEY";
    }
    
    //¸¡¶°•á•½•Ã•É  ¥È¥é¥ó¥¶¥¯¥·¥ç¥óÈ¯¹Ô
    public int transaction(int commit_ii, String s_i)
    {   int rc = 0;
        // NOT_TRANSACTION leaves any open transaction untouched.
        if (z_n.NOT_TRANSACTION == commit_ii) return 0;//¢ÃGetStringÈ¯¹TÀæ¤¹
        // With no open transaction nothing is done and 0 is returned.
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
            catch (System.Exception ex_i) { z_n.err_s = z_n.message_s(ex_i); rc = z_n.SW_ERROR; }
            // The flag is cleared even when Commit or Rollback throws, so the failed transaction
            // is not used again.
            sw_transaction = 0;
        }
        return rc;
    }
    //¸¡¶°•á•½•Ã•É  ¥¯¥í¡¼¥º
    public void close_v(int commit_ii) { close_v(commit_ii, "");}
    public void close_v(int commit_ii, String s_i)
    {   transaction(commit_ii, s_i);
        // Close errors are ignored, and sw_sql is set OFF so the next sql call opens the
        // connection again.
        if (OFF != sw_sql) { try { Connection_n.Close(); } catch (System.Exception) { } }
        sw_sql = OFF;
    }
}
