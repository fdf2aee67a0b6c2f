/*
 * Runs SQL text against a Firebird database through the ADO.NET interfaces. Each column value of
 * each row comes back as a string, either added to a caller's list or written as a CSV line
 * through ii_write_l. One connection stays open across calls to sql and is reopened only after
 * close_v, a change of user, or, when the db_c check passes, a change of restore database name.
 * BEGIN TRAN, COMMIT and ROLLBACK texts are handled by transaction and are not sent to the server.
 * Every return from sql after the setup goes through error or fin, and results and error codes are
 * left in fields of z_n.
 */
using System;
using System.Collections;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

public class ii_sql2d_l
{
    private ii_z_l z_n;
    private ii_z_mt_l z_mt_n;

    /// <summary>
    /// OFF means no open connection. It is set ON once Open() and CreateCommand() succeed, and only
    /// close_v sets it back to OFF.
    /// </summary>
    private int sw_sql = 0;
    /// <summary>
    /// 1 while a transaction opened by BEGIN TRAN is pending. Only transaction clears it, after a
    /// commit or rollback, including one that throws.
    /// </summary>
    private int sw_transaction = 0;
    private int OFF = 0;
    private int ON = 1;

    /// <summary>
    /// User of the open connection. A call with a different user first closes the connection with a
    /// commit.
    /// </summary>
    private string user_id_s = "";
    /// <summary>
    /// Text placed between "I_" + system_s and ".FDB" in the file name. For example, system_s "ABC"
    /// and restore_db_s "_R" give I_ABC_R.FDB; an empty value gives I_ABC.FDB.
    /// </summary>
    private string restore_db_s = "";

    private string connection1_s = "";
    private string connection2_s = "";

    /// <summary>
    /// i, column and out_s are fields, so their values persist between passes of the row loop in
    /// sql. i is also reused by sql_error.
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
    /// Non-null columns whose GetDataTypeName is in this list are read with GetDateTime and
    /// formatted by date_time_s, not by ToString.
    /// </summary>
    string[] dbtype_sx = {"date","date_time","timestamp","timestamp with time zone","timestamptz","DATE","DATETIME","TIMESTAMP","DBTYPE_DATE","DBTYPE_DBDATE","DBTYPE_DBTIME","DBTYPE_DBTIMESTAMP","DBTYPE_FILETIME"};

    public ii_sql2d_l(ii_z_l z_ni,ii_z_mt_l z_mt_ni)
    {
        z_n = z_ni;
        z_mt_n = z_mt_ni;

        write_n = new ii_write_l(z_n);

        // Created once; each reopen only replaces its ConnectionString.
        Connection_n = new FbConnection();

        if( OFF != sw_sql ){ close_v(z_n.COMMIT);}

        connection1_s = "Server=" + z_n.server_name_s + ";";
        // Path separator is a backslash unless instance_s starts with "/". For example, "/data"
        // gives "/data/I/DATABASE_DAT_D/I_" + system_s.
        string en = @"\";
        if( z_n.equal_b(z_n.substring_s(z_n.instance_s,0,1),"/") ){ en ="/"; }
        connection1_s += "Database=" + z_n.instance_s + en 
            + "I" + en + "DATABASE_DAT_D" + en + "I_" + z_n.system_s;

        // Starts with ".FDB" so that it closes the file name after restore_db_s.
        connection2_s = ".FDB;connect timeout=" + z_n.timeout_connect + ";Charset=UTF8;";

        sw_sql = OFF;
    }

    int rc = 0;

    /// <summary>
    /// Returns 0 or z_n.SW_ERROR. command_si "SQL" empties data_ai first, and a command_si starting
    /// with "FILE" writes the rows to file_si instead of data_ai.
    /// </summary>
    public int sql(ArrayList data_ai,string command_si,string user_id_si,string passwd_si,string sql_si,
                   string file_si,string add_si,string encode_si)
    {
        rc = 0;
        // -1 means no Z_CANCEL column; the result-set step sets it to a column index.
        z_n.db_cancel = -1;
        z_n.db_error_s = "";
        z_n.db_i_error_s = "";

        try
        {
            if( z_n.equal_b(command_si,"SQL") ){ z_n.clear_v(data_ai); }

            if( OFF != sw_sql )
            {
                // For example: a call sets z_mt_n.restore_db_s to "X" and connects to the X file.
                // The next call finds z_mt_n.restore_db_s "" against "X", closes, and reconnects
                // to the base file. So a restore name lasts one call unless it is set again.
                if( !z_n.equal_b(user_id_si,user_id_s)
                 || ( z_n.equal_b(z_n.db_c,'I','D') && !z_n.equal_b(z_mt_n.restore_db_s,restore_db_s) ) )
                {
                    close_v(z_n.COMMIT,"(CHANGE USER)");
                }
            }
            user_id_s = user_id_si;
            if(
                z_n.equal_b(z_n.db_c,'I','D') ){
                restore_db_s = z_mt_n.restore_db_s;
                z_mt_n.restore_db_s = "";
            }


            z_mt_n.trace_v(0,":sql(" + ( z_n.equal_b(restore_db_s,"") ? "" : "[RESTORE_DB=" + restore_db_s + "]" ) + user_id_s + ")" + sql_si);

            // Built on every call but used only when no connection is open. Otherwise passwd_si is
            // ignored.
            string connection_s = connection1_s + restore_db_s + connection2_s;

            if( OFF == sw_sql )
            {
                connection_s += "User ID=" + user_id_s + ";Password=" + passwd_si + ";";

                // exception_s names the current step, so that the generic catch can prefix the
                // message with it.
                exception_s = "ConnectionString";
                Connection_n.ConnectionString = connection_s;
                
                exception_s = "Open()";
                Connection_n.Open();

                exception_s = "CreateComand()";
                Command_n = Connection_n.CreateCommand();
                Command_n.CommandTimeout = z_n.timeout_sql;

                // Set only after Open and CreateCommand both succeed. If either throws, sw_sql
                // stays OFF and the next call tries again.
                sw_sql = ON;
            }

            if( z_n.starts_with_b(command_si,"FILE") )
            {
                sw_file = ON;
                if( !write_n.open_b(file_si,add_si,encode_si) ){ return error(sql_si); }
            }
            else{ sw_file = OFF; }

            // Upper-case copy used only for keyword tests. After execution the same variable holds
            // each column value.
            string sqlx = z_n.upper_s(sql_si);

            // The trailing space is required, so "BEGIN" alone is sent to the server. A BEGIN not
            // followed by TRAN also falls through to the server.
            if( z_n.starts_with_b(sqlx,"BEGIN ") )
            {
                // Skips the spaces after "BEGIN ". For "BEGIN   TRAN", i stops at 8 and the rest
                // starts with "TRAN".
                i = 6;
                while( z_n.length(sql_si) > i )
                {
                    if( z_n.get_c(sql_si,i) != ' '){ break; }
                    i++;
                }
                if( z_n.starts_with_b(z_n.substring_s(sqlx,i),"TRAN") )
                { 
                    // A second BEGIN TRAN while one is pending does nothing and still returns
                    // success.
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

            // transaction returns 0 when no transaction is pending, so a COMMIT with nothing open
            // succeeds.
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
            // Every statement runs through ExecuteReader. Row counts for non-queries come from
            // RecordsAffected in the result-set step.
            DataReader_n = Command_n.ExecuteReader();


            z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
            z_n.db_error_s = "";
            z_n.db_i_error_s = "";

            // step: 0 = new result set, 1 = next row, 2 = next column
            int step = 0;
            // Column count of the first result set. Every later set must match, or the call fails
            // with, for example, "column count error (3!=2)". A first set with 0 columns leaves
            // target at 0, so the next set becomes the reference.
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
                    z_n.db_cancel = -1;
                    // Takes the index of the first column named Z_CANCEL in any letter case.
                    for( i = 0; z_n.db_column_cnt > i; i++ )
                    {
                        if( z_n.equal_b(z_n.upper_s(DataReader_n.GetName(i)),"Z_CANCEL") )
                        {
                            z_n.db_cancel = i;
                            break;
                        }
                    }

                    // Negative RecordsAffected values add 0. The sum covers all result sets.
                    z_n.db_affected_cnt += ( 0 <= DataReader_n.RecordsAffected ? DataReader_n.RecordsAffected : 0 );
                }

                exception_s = "Read()";
                if( step <= 1 )
                {
                    // 0 means no limit. With a limit of 10, the check stops the call before the
                    // 11th Read, with db_record_cnt at 10.
                    if( z_n.sql_limit != 0 && z_n.sql_limit <= z_n.db_record_cnt ){ return fin(); }

                    // When a set runs out of rows, the next result set, if any, restarts at step 0
                    // and its column count is checked.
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

                // After the last column, goes back to read the next row.
                if( column >= z_n.db_column_cnt ){ step = 1;continue; }


                // NULL and empty text both give "".
                if( DataReader_n.IsDBNull(column) ){ sqlx = ""; }
                else if( z_n.index(dbtype_sx,DataReader_n.GetDataTypeName(column) ) != -1 )
                {
                    sqlx = z_n.date_time_s(DataReader_n.GetDateTime(column),0);
                    // Only the type name "DATE" is cut to the first 8 characters of the
                    // date_time_s text.
                    if( z_n.equal_b(DataReader_n.GetDataTypeName(column),"DATE") )
                    {
                        sqlx = z_n.substring_s(sqlx,0,8);
                    }
                }
                else
                {
                    sqlx = z_n.trim_end_s(DataReader_n.GetValue(column).ToString());
                    // For a byte[] value, ToString returns the type name, which is how binary
                    // columns are detected. Each byte's to_string_s form is then joined as three
                    // digits.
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

                // List mode adds values flat, row after row. 2 rows of 3 columns give 6 entries,
                // to be split using db_column_cnt.
                if( OFF == sw_file ){ z_n.add_v(data_ai,sqlx); step = 2;continue; }

                // csv_out_s formats one field. tmp.s, which it fills, goes between fields but not
                // after the last, and then write_b writes the whole line.
                ii_zz_l tmp = new ii_zz_l();
                out_s += z_n.csv_out_s(tmp,sqlx,file_si);
                if( column != z_n.db_column_cnt ){ out_s += tmp.s; }
                else
                {
                    if( !write_n.write_b(out_s) ){ return error(sql_si); }
                }
                step = 2;
            }
        }
        catch(FbException e)
        {
            // Server errors are classified into db_error_s and db_i_error_s by sql_error.
            sql_error(e);
            return error(sql_si);
        }
        catch(Exception e)
        {
            // For example, a failed Open gives "Open():" followed by the message.
            z_n.err_s = exception_s + ":" + z_n.message_s(e);
            return error(sql_si);
        }
    }

    /// <summary>
    /// Sets the codes to db_c + "?" and ERROR, then ends like error.
    /// </summary>
    private int error_set(string sql_si)
    {
        z_n.db_error_s = "" 
            + z_n.db_c + "?"
            ;

        z_n.db_i_error_s = "ERROR";

        return error(sql_si);
    }

    /// <summary>
    /// Statement text goes to err3_s only when sw_cgi is 0; otherwise err3_s is emptied.
    /// </summary>
    private int error(string sql_si)
    {
        rc = z_n.SW_ERROR;
        if( z_n.sw_cgi == 0 ){ z_n.err3_s = sql_si; }
        else{ z_n.err3_s = ""; }
        return fin();
    }

    /// <summary>
    /// Common exit for sql. It resets sql_limit so that a limit applies to one call only.
    /// Exceptions from closing the reader are ignored, including the case of no reader yet.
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
    /// Flattens the message to one line and drops everything up to and including "Dynamic SQL Error
    /// " (18 characters). If the text then starts with "SQL error code = -204", the fifth
    /// space-separated word "-204" gives db_error_s "D-204".
    /// </summary>
    private void sql_error(FbException e_ni)
    {
        z_n.err_s = "";

        z_n.db_i_error_s = "ERROR";
        z_n.db_error_s = "D-?";

        z_n.err_s = e_ni.Message;
        z_n.err_s = z_n.replace_s(z_n.replace_s(z_n.err_s,"\r\n"," "),"\n"," ");

        if( (i = z_n.index(z_n.err_s,"Dynamic SQL Error ")) != -1 )
        {
            z_n.err_s = z_n.substring_s(z_n.err_s,(i+18));
        }

        if( z_n.index(z_n.err_s,"SQL error code = ") != -1 )
        {
            string[] err_sx = z_n.split_sx(z_n.err_s,' ');
            z_n.db_error_s = "D" + err_sx[4];
        }

        // Text matches set db_i_error_s; otherwise it stays ERROR.
        if( z_n.index(z_n.err_s," already exists") != -1 ){ z_n.db_i_error_s = "EXIST"; }
        else if( z_n.index(z_n.err_s," does not exist") != -1 
              || z_n.index(z_n.err_s," not found") != -1        ){ z_n.db_i_error_s = "NOT_EXIST"; }
        else if( z_n.index(z_n.err_s,"violation of PRIMARY or UNIQUE KEY constrain") != -1 )
        {
            z_n.db_i_error_s = "DUPLICATE_KEY";
        }
        // These two codes override any text match.
        if( z_n.equal_b(z_n.db_error_s,"D-204","D-607")){ z_n.db_i_error_s = "NOT_EXIST"; }
    }

    /// <summary>
    /// commit_ii is z_n.COMMIT, z_n.ROLLBACK or z_n.NOT_TRANSACTION. Any value other than COMMIT
    /// rolls back. If Commit or Rollback throws, the message goes to z_n.err_s and z_n.SW_ERROR is
    /// returned.
    /// </summary>
    public int transaction(int commit_ii,string s_i)
    {
        // This local rc hides the field, so a commit from close_v does not change the result sql
        // returns.
        int rc = 0;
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
            // Cleared even after a failed commit or rollback, so the next BEGIN TRAN starts a new
            // transaction.
            sw_transaction = 0;
        }
        return rc;
    }

    public void close_v(int commit_ii){ close_v(commit_ii,""); }
    /// <summary>
    /// Ends a pending transaction as commit_ii says, then closes the connection while ignoring
    /// errors. sw_sql OFF makes the next sql call reconnect with a new connection string.
    /// </summary>
    public void close_v(int commit_ii,string s_i)
    {
        transaction(commit_ii,s_i);
        if( OFF != sw_sql ){ try{ Connection_n.Close(); } catch( Exception ) {} }
        sw_sql = OFF;
    }
}
