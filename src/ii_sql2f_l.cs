/*
 * Runs SQL text against a Symfoware database through the ADO.NET interfaces, with the same
 * connection reuse, transaction handling and row output as the Firebird class. Rows come back as
 * strings in a caller's list or as CSV lines through ii_write_l. The connection stays open until
 * close_v, a user change, or, when the db_c check passes, a restore name change. Server errors are
 * classified from the number of the last entry in the exception's Errors collection. Every return
 * from sql after the setup goes through error or fin, which close the writer and the reader.
 */
using System;
using System.Collections;
using System.Data;
using Fujitsu.Symfoware.Client;

public class ii_sql2f_l
{
    private ii_z_l z_n;
    private ii_z_mt_l z_mt_n;

    /// <summary>
    /// OFF means no open connection. It turns ON only after Open and CreateCommand succeed, and
    /// close_v sets it back to OFF.
    /// </summary>
    private int sw_sql = 0;
    /// <summary>
    /// 1 while a BEGIN TRAN transaction is pending. transaction clears it after a commit or
    /// rollback, even one that throws.
    /// </summary>
    private int sw_transaction = 0;
    private int OFF = 0;
    private int ON = 1;

    private string user_id_s = "";
    /// <summary>
    /// Appended to the database name, so system_s "ABC" and restore_db_s "_R" give
    /// "Database=I_ABC_R".
    /// </summary>
    private string restore_db_s = "";

    private string connection1_s = "";
    private string connection2_s = "";

    /// <summary>
    /// Fields reused across loop passes. i is also used by sql_error to find the last error.
    /// </summary>
    int i;
    int column;
    string out_s;
    int sw_file;

    private IDbConnection Connection_n;
    private IDbCommand Command_n;
    private IDbTransaction Transaction_n;
    private IDataReader DataReader_n;

    private ii_write_l write_n;

    /// <summary>
    /// Listed type names are read with GetDateTime and formatted by date_time_s.
    /// </summary>
    string[] dbtype_sx = {"date","date_time","timestamp","timestamp with time zone","timestamptz","DATE","DATETIME","TIMESTAMP","DBTYPE_DATE","DBTYPE_DBDATE","DBTYPE_DBTIME","DBTYPE_DBTIMESTAMP","DBTYPE_FILETIME"};

    public ii_sql2f_l(ii_z_l z_ni,ii_z_mt_l z_mt_ni)
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;

        write_n = new ii_write_l(z_n);

        Connection_n = new SymfowareConnection();

        if( OFF != sw_sql ){ close_v(z_n.COMMIT);}

        connection1_s = "Server=" + z_n.server_name_s + ";";
        // The database name is I_ + system_s with no path; restore_db_s follows it.
        connection1_s += "Database=I_" + z_n.system_s;

        // The leading ";" ends the Database value after restore_db_s.
        connection2_s = ";connect timeout=" + z_n.timeout_connect + ";Port=26551;";

        sw_sql = OFF;
    }

    int rc = 0;

    /// <summary>
    /// Returns 0 or z_n.SW_ERROR. "SQL" clears data_ai first, and a command starting with "FILE"
    /// writes CSV to file_si.
    /// </summary>
    public int sql(ArrayList data_ai,string command_si,string user_id_si,string passwd_si,string sql_si,
                   string file_si,string add_si,string encode_si)
    {
        rc = 0;
        z_n.db_cancel = -1;
        z_n.db_error_s = "";
        z_n.db_i_error_s = "";

        try
        {
            if( z_n.equal_b(command_si,"SQL") ){ z_n.clear_v(data_ai); }

            if( OFF != sw_sql )
            {
                // Reconnects when the user changes or, under the db_c check, when
                // z_mt_n.restore_db_s differs from the name in use.
                if( !z_n.equal_b(user_id_si,user_id_s)
                 || ( z_n.equal_b(z_n.db_c,'I','D') && !z_n.equal_b(z_mt_n.restore_db_s,restore_db_s) ) )
                {
                    close_v(z_n.COMMIT,"(CHANGE USER)");
                }
            }
            user_id_s = user_id_si;
            if(
                z_n.equal_b(z_n.db_c,'I','D') ){
                // The shared name is cleared once it is taken, so the next call sees "" and, if a
                // name was in use, reconnects to the base database.
                restore_db_s = z_mt_n.restore_db_s;
                z_mt_n.restore_db_s = "";
            }


            z_mt_n.trace_v(0,":sql(" + ( z_n.equal_b(restore_db_s,"") ? "" : "[RESTORE_DB=" + restore_db_s + "]" ) + user_id_s + ")" + sql_si);

            string connection_s = connection1_s + restore_db_s + connection2_s;

            if( OFF == sw_sql )
            {
                // Credentials are added only when opening. While a connection is open, passwd_si
                // is ignored.
                connection_s += "User ID=" + user_id_s + ";Password=" + passwd_si + ";";

                exception_s = "ConnectionString";
                Connection_n.ConnectionString = connection_s;
                
                exception_s = "Open()";
                Connection_n.Open();

                exception_s = "CreateComand()";
                Command_n = Connection_n.CreateCommand();
                Command_n.CommandTimeout = z_n.timeout_sql;
                // Not reached if Open or CreateCommand throws, so the next call retries.
                sw_sql = ON;
            }

            if( z_n.starts_with_b(command_si,"FILE") )
            {
                sw_file = ON;
                if( !write_n.open_b(file_si,add_si,encode_si) ){ return error(sql_si); }
            }
            else{ sw_file = OFF; }

            // Used for keyword tests, then reused for each column value.
            string sqlx = z_n.upper_s(sql_si);

            if( z_n.starts_with_b(sqlx,"BEGIN ") )
            {
                // Skips spaces after "BEGIN ". "BEGIN  TRAN" leaves i at 7.
                i = 6;
                while( z_n.length(sql_si) > i )
                {
                    if( z_n.get_c(sql_si,i) != ' '){ break; }
                    i++;
                }
                if( z_n.starts_with_b(z_n.substring_s(sqlx,i),"TRAN") )
                { 
                    // A second BEGIN TRAN while one is pending is a no-op that succeeds.
                    if( sw_transaction == 0 )
                    {
                        z_mt_n.trace_v(0,":#####(BEGIN TRANSACTION)#####:");

                        exception_s = "BeginTransaction()";
                        Transaction_n = Connection_n.BeginTransaction();
                        Command_n.Transaction = Transaction_n;
                        sw_transaction = 1;
                    }
                    return fin();
                }
            }

            // "COMMIT " and "ROLLBACK " need the trailing space. They succeed with no pending
            // transaction.
            if( z_n.starts_with_b(sqlx,"COMMIT ") )
            {
                if( transaction(z_n.COMMIT,"") != 0 ){ return error(sql_si); }
                return fin();
            }

            if( z_n.starts_with_b(sqlx,"ROLLBACK ") )
            {
                if( transaction(z_n.ROLLBACK,"") != 0 ){ return error(sql_si); }
                return fin();
            }

            z_n.sql_old_s = z_n.sql_s;
            z_n.sql_s = sql_si;

            Command_n.CommandText = sql_si;
            z_mt_n.sql_n.param_v(Command_n);
            Command_n.Connection = Connection_n;

            exception_s = "ExecuteReader()";
            // Every statement goes through ExecuteReader; affected rows are summed in step 0.
            DataReader_n = Command_n.ExecuteReader();


            z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
            z_n.db_error_s = "";
            z_n.db_i_error_s = "";

            // step: 0 = new result set, 1 = next row, 2 = next column
            int step = 0;
            // Later result sets must have the first set's column count, unless that count was 0.
            int target = 0;
            z_n.db_column_cnt = 0;

            while( true )
            {
                if( step == 0 )
                {
                    z_n.db_column_cnt = DataReader_n.FieldCount;

                    if( target == 0){ target = z_n.db_column_cnt; }
                    else if( target != z_n.db_column_cnt )
                    {
                        z_n.err_s = "column count error (" + target + "!=" + z_n.db_column_cnt + ")";
                        return error(sql_si);
                    }

                    exception_s = "getGetName(...)";
                    // Index of the first column named Z_CANCEL in any case, else -1.
                    z_n.db_cancel = -1;
                    for( i = 0; z_n.db_column_cnt > i; i++ )
                    {
                        if( z_n.equal_b(z_n.upper_s(DataReader_n.GetName(i)),"Z_CANCEL") )
                        {
                            z_n.db_cancel = i;
                            break;
                        }
                    }

                    z_n.db_affected_cnt += ( 0 <= DataReader_n.RecordsAffected ? DataReader_n.RecordsAffected : 0 );
                }

                exception_s = "Read()";
                if( step <= 1 )
                {
                    // sql_limit 0 means unlimited. It is checked only before each Read.
                    if( z_n.sql_limit != 0 && z_n.sql_limit <= z_n.db_record_cnt ){ return fin(); }

                    if( !DataReader_n.Read() )
                    {
                        exception_s = "NextResult()";
                        if( DataReader_n.NextResult() )
                        {
                            step = 0;
                            continue;
                        }
                        return fin();
                    }

                    z_n.db_record_cnt++;
                    column = 0;
                    out_s = "";
                }

                // All columns done; read the next row.
                if( column >= z_n.db_column_cnt ){ step = 1;continue; }


                if( DataReader_n.IsDBNull(column) ){ sqlx = ""; }
                else if( z_n.index(dbtype_sx,DataReader_n.GetDataTypeName(column) ) != -1 )
                {
                    sqlx = z_n.date_time_s(DataReader_n.GetDateTime(column),0);
                    // Only type name "DATE" is cut to 8 characters.
                    if( z_n.equal_b(DataReader_n.GetDataTypeName(column),"DATE") )
                    {
                        sqlx = z_n.substring_s(sqlx,0,8);
                    }
                }
                else
                {
                    sqlx = z_n.trim_end_s(DataReader_n.GetValue(column).ToString());
                    // The type name from ToString marks a byte[] value. Its bytes are joined as
                    // three digits each.
                    if( z_n.equal_b(sqlx,"System.Byte[]") )
                    {
                        sqlx = "";
                        byte[] binary = (byte[])DataReader_n.GetValue(column);
                        for( int i= 0;i<z_n.length(binary);i++ )
                        {
                            sqlx += z_n.to_string_s(binary[i], 3);
                        }
                    }
                }
                column++;

                // List mode: values follow row after row, db_column_cnt per row.
                if( OFF == sw_file ){ z_n.add_v(data_ai,sqlx); step = 2;continue; }

                ii_zz_l tmp = new ii_zz_l();
                out_s += z_n.csv_out_s(tmp,sqlx,file_si);
                // Separator tmp.s goes between fields. The finished line is written after the last
                // field.
                if( column != z_n.db_column_cnt ){ out_s += tmp.s; }
                else
                {
                    if( !write_n.write_b(out_s) ){ return error(sql_si); }
                }
                step = 2;
            }
        }
        catch(SymfowareException e)
        {
            sql_error(e);
            return error(sql_si);
        }
        catch(Exception e)
        {
            // Prefixes the failed step, for example "ExecuteReader():".
            z_n.err_s = exception_s + ":" + z_n.message_s(e);
            return error(sql_si);
        }
    }

    /// <summary>
    /// Sets codes to db_c + "?" and ERROR, then ends like error.
    /// </summary>
    private int error_set(string sql_si)
    {
        z_n.db_error_s = "" 
            + z_n.db_c + "?"
            ;

        z_n.db_i_error_s = "ERROR";

        return error(sql_si);
    }

    private int error(string sql_si)
    {
        rc = z_n.SW_ERROR;
        // err3_s gets the statement only when sw_cgi is 0.
        if( z_n.sw_cgi == 0 ){ z_n.err3_s = sql_si; }
        else{ z_n.err3_s = ""; }
        return fin();
    }

    /// <summary>
    /// Resets sql_limit so that it covers one call. Reader close errors, including no reader yet,
    /// are ignored.
    /// </summary>
    private int fin()
    {
        write_n.close_v();
        z_n.sql_limit = 0;
        try{ DataReader_n.Close(); }catch(Exception) {}
        return rc;
    }

    private string exception_s = "";

    /// <summary>
    /// Joins the messages of all errors with no separator into err_s.
    /// </summary>
    private void sql_error(SymfowareException e_ni)
    {
        z_n.err_s = "";

        z_n.db_i_error_s = "ERROR";

        // The loop leaves i at Errors.Count, so Errors[i-1] is the last error. With 2 errors it
        // reads Errors[1].
        for( i = 0;i < e_ni.Errors.Count;i++ ){ z_n.err_s += e_ni.Errors[i].Message; }
        z_n.db_error_s = "" 
             + z_n.db_c + e_ni.Errors[i-1].Number.ToString();

        // db_error_s is compared with these strings. No match leaves db_i_error_s as ERROR.
        if( z_n.equal_b(z_n.db_error_s,"F-3003","F-3100","F-3505","F-4061","F-4675") ){ z_n.db_i_error_s = "EXIST"; }
        else if( z_n.equal_b(z_n.db_error_s,"F-3101","F-3600") ){ z_n.db_i_error_s = "NOT_EXIST"; }
        else if( z_n.equal_b(z_n.db_error_s,"F-???") ){ z_n.db_i_error_s = "DUPLICATE_KEY"; }
    }

    /// <summary>
    /// Any commit_ii other than COMMIT rolls back. Errors return z_n.SW_ERROR and the flag is cleared.
    /// </summary>
    public int transaction(int commit_ii,string s_i)
    {
        // This local rc hides the field, so a commit from close_v does not change sql's result.
        int rc = 0;
        // NOT_TRANSACTION leaves any pending transaction and the flag untouched.
        if( z_n.NOT_TRANSACTION == commit_ii ){ return 0; }
        if( sw_transaction == 1 )
        {
            try
            {
                if( z_n.COMMIT == commit_ii )
                {
                    z_mt_n.trace_v(0,":#####(COMMIT TRANSACTION)" + s_i + "#####:");
                    Transaction_n.Commit();
                }
                else
                {
                    z_mt_n.trace_v(0,":#####(ROLLBACK TRANSACTION)" + s_i + "#####:");
                    Transaction_n.Rollback();
                }
            }
            catch(Exception e)
            {
                z_n.err_s = z_n.message_s(e);
                rc = z_n.SW_ERROR;
            }
            sw_transaction = 0;
        }
        return rc;
    }

    public void close_v(int commit_ii){ close_v(commit_ii,""); }
    public void close_v(int commit_ii,string s_i)
    {
        // Ends any pending transaction as commit_ii says before closing. Close errors are ignored,
        // and sw_sql OFF makes the next call reconnect.
        transaction(commit_ii,s_i);
        if( OFF != sw_sql ){ try{ Connection_n.Close(); } catch( Exception ) {} }
        sw_sql = OFF;
    }
}
