/*
 * Runs SQL text against SQL Server over one reusable connection and returns each cell either as a
 * string in an ArrayList or as CSV lines written through ii_write_l. sql() opens the connection
 * when the open switch is OFF, and closes it first when the user id changes or, for some db_c
 * values, when the restore database name changes. It turns BEGIN TRAN, COMMIT and ROLLBACK text
 * into calls on an ADO.NET transaction, and otherwise runs a reader over every result set one cell
 * at a time. Every return from sql() goes through fin(), which closes the writer and reader,
 * clears the row limit and returns rc. sql_error maps SqlException numbers to status words on z_n,
 * and close_v ends any pending transaction before closing the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;

/************************************
 *  ii_sql2m_l                      *
 ************************************/
public class ii_sql2m_l
{
    // -- Define --//
    private ii_z_l        z_n;
    private ii_z_mt_l     z_mt_n;

    // -- Variable --//
    private int           i;
    /// <summary>
    /// Index of the next cell to read in the current row; a field because the read loop handles one
    /// cell per pass.
    /// </summary>
    private int           column;
    /// <summary>
    /// ON when the command starts with FILE, so cells go to a CSV file instead of data_ai.
    /// </summary>
    private int           sw_file;
    /// <summary>
    /// CSV text of the current row, built cell by cell until the last column.
    /// </summary>
    private string        out_s;
    private IDbCommand    Command_n;
    private IDbConnection Connection_n;
    private IDataReader   DataReader_n;
    private IDbTransaction Transaction_n;
    /// <summary>
    /// ON while Connection_n is open; it is checked against the OFF and ON fields, not literals.
    /// </summary>
    private int           sw_sql = 0;
    /// <summary>
    /// 1 while Transaction_n is pending; transaction() sets it back to 0 even when commit or
    /// rollback throws.
    /// </summary>
    private int           sw_transaction = 0;
    private int           OFF = 0;
    private int           ON = 1;
    /// <summary>
    /// The last user and restore database used; if either changes, the next call reconnects.
    /// </summary>
    private string        user_id_s = "";
    private string        restore_db_s = "";
    /// <summary>
    /// The connection string is connection1_s + restore_db_s + connection2_s, then the credentials.
    /// </summary>
    private string        connection1_s = "";
    private string        connection2_s = "";
    private ii_write_l    write_n;
    /// <summary>
    /// Type names read as dates; "timestamp" is excluded again when the cells are read.
    /// </summary>
    private string []     dbtype_sx = { "date", "date_time", "timestamp", "timestamp with time zone", "timestamptz", "DATE", "DATETIME", "TIMESTAMP", "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME" };

    /// <summary>
    /// Returned by fin(); reset to 0 on each sql() call and set to SW_ERROR only by error().
    /// </summary>
    private int           rc = 0;
    /// <summary>
    /// Names the step in progress, so a general exception is reported as, say, "Open():" plus the
    /// message.
    /// </summary>
    private string        exception_s = "";

    // -- Constructor --//
    public ii_sql2m_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
    {
        this.z_n = z_ni;
        this.z_mt_n = z_mt_ni;
        this.write_n = new ii_write_l(this.z_n);
        this.Connection_n = new SqlConnection();
        if (this.OFF != this.sw_sql) { this.close_v(this.z_n.COMMIT); }
        this.connection1_s = "Server=" + this.z_n.server_name_s + ";";
        // Example: server "srv", instance "inst", timeout 15 gives "Data Source=srv\inst;Connect
        // Timeout=15;"; with an empty instance the backslash is left out.
        this.connection1_s = "Data Source=" + this.z_n.server_name_s + (!this.z_n.equal_b(this.z_n.instance_s, "") ? "\\" + this.z_n.instance_s : "") + ";Connect Timeout=" + this.z_n.timeout_connect + ";";
        this.sw_sql = this.OFF;
    }

    /// <summary>
    /// Returns 0 or SW_ERROR. data_ai is cleared only when the command is exactly "SQL"; otherwise
    /// new cells are added after what it holds.
    /// </summary>
    public int sql(System.Collections.ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si)
    {
        this.rc = 0;
        // -1 means no Z_CANCEL column has been found.
        this.z_n.db_cancel = -1;
        this.z_n.db_error_s = "";
        this.z_n.db_i_error_s = "";
        bool b_row;

        try
        {
            if (this.z_n.equal_b(command_si, "SQL")) { this.z_n.clear_v(data_ai); }  // -- Initialize array --//
            // -- SQL Connection --//
            if (this.OFF != this.sw_sql)
            {
                // Closing (with commit) here sets sw_sql OFF, so the block below opens again with
                // the new user or database.
                if (!this.z_n.equal_b(user_id_si, this.user_id_s) || (this.z_n.equal_b(this.z_n.db_c, 'I', 'D') && !this.z_n.equal_b(this.z_mt_n.restore_db_s, this.restore_db_s)))
                {
                    this.close_v(this.z_n.COMMIT, "(CHANGE USER)");
                }
            }
            this.user_id_s = user_id_si;
            if (this.z_n.equal_b(this.z_n.db_c, 'I', 'D'))
            {
                this.restore_db_s = this.z_mt_n.restore_db_s;
                // Cleared after it is taken, so each restore name on z_mt_n is used only once.
                this.z_mt_n.restore_db_s = "";
            }
            this.z_mt_n.trace_v(0, ":sql(" + (!this.z_n.equal_b(this.restore_db_s, "") ? "[RESTORE_DB=" + this.restore_db_s + "]" : "") + this.user_id_s + ")" + sql_si);
            string connection_s = this.connection1_s + this.restore_db_s + this.connection2_s;
            if (this.OFF == this.sw_sql) {
                // Credentials are added only when opening; the password goes through sql_char_s
                // first.
                connection_s += "User ID=" + this.user_id_s + ";Password=" + this.z_mt_n.sql_char_s(passwd_si) + ";";
                this.exception_s = "ConnectionString";
                this.Connection_n.ConnectionString = connection_s;
                this.exception_s = "Open()";
                this.Connection_n.Open();
                this.exception_s = "CreateComand()";
                this.Command_n = this.Connection_n.CreateCommand();
                this.Command_n.CommandTimeout = this.z_n.timeout_sql;
                // Set only after Open() succeeds, so a failed open leaves the switch OFF and the
                // next call opens the connection again.
                this.sw_sql = this.ON;
            }
            // -- File --//
            if (this.z_n.starts_with_b(command_si, "FILE"))
            {
                this.sw_file = this.ON;
                // If the file can't be opened, the call fails before any SQL is sent.
                if (!this.write_n.open_b(file_si, add_si, encode_si))
                {
                    return error(sql_si);
                }
            }
            else { this.sw_file = this.OFF; }
            // -- Transaction --
            string upper_s = this.z_n.upper_s(sql_si);
            if (this.z_n.starts_with_b(upper_s, "BEGIN "))
            {
                // Skips spaces after "BEGIN ", so "BEGIN   TRAN" still matches; i stops at the
                // first non-space or at the end of the text.
                for (this.i = 6; this.z_n.length(sql_si) > this.i; this.i++)
                {
                    if (this.z_n.get_c(sql_si, this.i) != ' ') { break; }
                }
                // -- Start transaction --//
                if (this.z_n.starts_with_b(this.z_n.substring_s(upper_s, this.i), "TRAN"))
                {
                    // A BEGIN TRAN while one is pending does nothing, and no BEGIN text is ever
                    // sent to the server.
                    if (this.sw_transaction == 0)
                    {
                        this.z_mt_n.trace_v(0, ":#####(BEGIN TRANSACTION)#####:");
                        this.exception_s = "BeginTransaction()";
                        this.Transaction_n = this.Connection_n.BeginTransaction();
                        this.Command_n.Transaction = this.Transaction_n;
                        this.sw_transaction = 1;
                    }
                    return this.fin();
                }
            }
            //-- Transaction end --//
            if (this.z_n.starts_with_b(upper_s, "COMMIT "))
            {
                // Only text starting "COMMIT " with a space is caught here. transaction() returns
                // 0 when nothing is pending, so a stray COMMIT still succeeds.
                if (this.transaction(this.z_n.COMMIT, "") != 0) { return this.error(sql_si); }
                return this.fin();
            }
            if (this.z_n.starts_with_b(upper_s, "ROLLBACK "))
            {
                if (this.transaction(this.z_n.ROLLBACK, "") != 0) { return this.error(sql_si); }
                return this.fin();
            }
            /*    SQL     */ this.z_n.sql_old_s = this.z_n.sql_s;
            // The previous SQL is kept in sql_old_s before sql_s is replaced.
            this.z_n.sql_s = sql_si;
            this.Command_n.CommandText = sql_si;
            this.z_mt_n.sql_n.param_v(this.Command_n);
            this.Command_n.Connection = this.Connection_n;
            this.exception_s = "ExecuteReader()";
            this.DataReader_n = this.Command_n.ExecuteReader();
            this.z_n.db_record_cnt = this.z_n.db_column_cnt = this.z_n.db_affected_cnt = 0;
            this.z_n.db_error_s = "";
            this.z_n.db_i_error_s = "";

            // -- Record/Column --//
            int column_count_old = 0;
            // Each pass emits at most one cell: step 0 sets up a new result set, step 1 reads the
            // next row, step 2 goes on to the next column.
            int step = 0;   // 0:result set, 1:record, 2:column
            for (; ; )
            {
                // -- Count of Columns  Check --//
                if (step == 0)
                {
                    this.z_n.db_column_cnt = DataReader_n.FieldCount;
                    // Every result set must have as many columns as the first; for example 3 then
                    // 2 gives "column count error (3!=2)".
                    if (column_count_old == 0) { column_count_old = this.z_n.db_column_cnt; }
                    else if (column_count_old != this.z_n.db_column_cnt)
                    {
                        this.z_n.err_s = "column count error (" + column_count_old + "!=" + this.z_n.db_column_cnt + ")";
                        return this.error(sql_si);
                    }
                    // -- Cansel Column --//
                    this.exception_s = "getGetName(...)";
                    this.z_n.db_cancel = -1;
                    for (this.i = 0; this.z_n.db_column_cnt > this.i; this.i++)
                    {
                        if (this.z_n.equal_b(this.z_n.upper_s(DataReader_n.GetName(this.i)), "Z_CANCEL"))
                        {
                            this.z_n.db_cancel = this.i;
                            break;
                        }
                    }
                    // -- The number of effective lines was acquired. --//
                    this.z_n.db_affected_cnt += 0 <= DataReader_n.RecordsAffected ? DataReader_n.RecordsAffected : 0;
                }
                /* GET record of column */
                this.exception_s = "Read()";
                if (step <= 1)
                {
                    // sql_limit 0 means no limit. db_record_cnt is not reset between result sets,
                    // so a limit of 10 stops after 10 rows in all.
                    if (this.z_n.sql_limit != 0 && this.z_n.sql_limit <= this.z_n.db_record_cnt) { return this.fin(); }
                    b_row = DataReader_n.Read();
                    if (!b_row)
                    {
                        // -- Multi-result set --//
                        this.exception_s = "NextResult()";
                        // Going back to step 0 checks the columns of the next result set.
                        if (DataReader_n.NextResult()) { step = 0; continue; }
                        return this.fin();
                    }
                    this.z_n.db_record_cnt++;
                    this.column = 0; this.out_s = "";
                }
                // After the last column, go back to read the next row.
                if (this.column >= this.z_n.db_column_cnt) { step = 1; continue; }
                if (DataReader_n.IsDBNull(this.column)) { upper_s = ""; }
                else if (this.z_n.index(this.dbtype_sx, DataReader_n.GetDataTypeName(this.column)) != -1 && !this.z_n.equal_b(DataReader_n.GetDataTypeName(this.column), "timestamp"))  // date; timestamp is a row version here
                {
                    upper_s = this.z_n.date_time_s(DataReader_n.GetDateTime(this.column), 0);
                    // For DATE only the first 8 characters of the formatted value are kept.
                    if (this.z_n.equal_b(DataReader_n.GetDataTypeName(this.column), "DATE")) { upper_s = this.z_n.substring_s(upper_s, 0, 8); }
                }
                else
                {
                    // Trailing blanks are trimmed, so fixed-width text is returned without
                    // padding.
                    upper_s = this.z_n.trim_end_s(DataReader_n.GetValue(this.column).ToString());
                    // A binary value's ToString() gives the type name, so that text is used to
                    // detect byte[] and the bytes are joined one by one, three digits each.
                    if (this.z_n.equal_b(upper_s, "System.Byte[]"))  // byte[]
                    {
                        upper_s = "";
                        byte[] Value = (byte[])DataReader_n.GetValue(this.column);
                        for (int i = 0; i < this.z_n.length(Value); i++) { upper_s += this.z_n.to_string_s(Value[i], 3); }
                    }
                }
                this.column++;
                step = 2;
                //* FILE OUT */
                if (this.OFF == sw_file) { this.z_n.add_v(data_ai, upper_s); continue; }
                /* CSV OUT */ ii_zz_l zz_n = new ii_zz_l();
                // Each cell is added in CSV form; zz_n.s is put between cells, and the row is
                // written when the last column is reached.
                this.out_s += this.z_n.csv_out_s(zz_n, upper_s, file_si);
                if (this.column != this.z_n.db_column_cnt) { this.out_s += zz_n.s; }
                else if (!this.write_n.write_b(this.out_s)) { return this.error(sql_si); }
            }
        } catch (System.Data.SqlClient.SqlException e1) {
            // Server errors are read into z_n before the common error path.
            sql_error(e1);// for MSSQL 
            return error(sql_si); 
        }  catch (Exception e)
        { 
            // The step name from exception_s is put before the message.
            this.z_n.err_s = this.exception_s + ":" + this.z_n.message_s(e);
            return error(sql_si); 
        }
    }
    //---------------------------------------------------------------------------------
    private int error_set(string sql_si)
    {
        this.z_n.db_error_s = "" + this.z_n.db_c + "?";
        this.z_n.db_i_error_s = "ERROR";
        return error(sql_si);
    }
    //---------------------------------------------------------------------------------
    private int error(string sql_si)
    {
        // The failing SQL is kept in err3_s only when sw_cgi is 0; otherwise err3_s is cleared.
        this.rc = this.z_n.SW_ERROR;
        if (this.z_n.sw_cgi == 0) { this.z_n.err3_s = sql_si; }
        else { this.z_n.err3_s = ""; }
        return this.fin();
    }
    //---------------------------------------------------------------------------------
    private int fin()
    {
        // Clearing sql_limit makes a row limit apply to one call only.
        this.write_n.close_v();
        this.z_n.sql_limit = 0;
        try
        {
            // Errors are ignored here because the reader may still be null (no query run yet) or
            // already closed.
            this.DataReader_n.Close();
        }
        catch (Exception)
        {
        }
        return this.rc;
    }
    //---------------------------------------------------------------------------------
    private void sql_error(System.Data.SqlClient.SqlException e_ni)
    {
        // err_s gets "(line)message" for each server error, in order.
        this.z_n.err_s = "";
        this.z_n.db_i_error_s = "ERROR";
        for (i = 0; i < e_ni.Errors.Count; i++)
        {
            this.z_n.err_s += "(" + e_ni.Errors[i].LineNumber + ")" + e_ni.Errors[i].Message;
        }
        /* MSSQL */ this.z_n.db_error_s = "" + z_n.db_c + e_ni.Errors[i-1].Number.ToString();
        // db_error_s is db_c plus the number of the last error; e.g. 'M' and 2627 give "M2627",
        // which gives DUPLICATE_KEY below. Numbers in no list leave "ERROR".
        if (this.z_n.equal_b(this.z_n.db_error_s, "M2714", "M1801", "M15023", "M15025", "M15026", "M15061"))
        {
            this.z_n.db_i_error_s = "EXIST";
        }
        else if (this.z_n.equal_b(this.z_n.db_error_s, "M208", "M3701", "M3727") || this.z_n.equal_b(this.z_n.db_error_s, "M15001", "M15007", "M15008", "M15009", "M15010", "M15012", "M15015"))
        {
            this.z_n.db_i_error_s = "NOT_EXIST";
        }
        else if (this.z_n.equal_b(this.z_n.db_error_s, "M2627", "M3621"))
        {
            this.z_n.db_i_error_s = "DUPLICATE_KEY";
        }
    }

    //---------------------------------------------------------------------------------
    public int transaction(int commit_ii, string s_i)
    {
        int rc = 0;
        // NOT_TRANSACTION and "nothing pending" both return 0 without touching the connection.
        if (this.z_n.NOT_TRANSACTION == commit_ii) { return 0; }
        if (sw_transaction == 1) {
            try {
            /* MSSQL */ 
            if (this.z_n.COMMIT == commit_ii)
            {
                this.z_mt_n.trace_v(0, ":#####(COMMIT TRANSACTION)" + s_i + "#####:");
                this.Transaction_n.Commit();
            }
            else
            {
                this.z_mt_n.trace_v(0, ":#####(ROLLBACK TRANSACTION)" + s_i + "#####:");
                this.Transaction_n.Rollback();
            }
            } catch (Exception e) { this.z_n.err_s = this.z_n.message_s(e); rc = this.z_n.SW_ERROR; }
            // Cleared even after a failure, so the next BEGIN TRAN can start a new transaction.
            sw_transaction = 0;
        }
        return rc;
    }
    //---------------------------------------------------------------------------------
    public void close_v(int commit_ii) { this.close_v(commit_ii, ""); }
    /// <summary>
    /// Ends any pending transaction (commit or rollback by commit_ii) first, then closes. Errors on
    /// close are ignored, and sw_sql is always set OFF so the next sql() call opens again.
    /// </summary>
    public void close_v(int commit_ii, string s_i)
    {
        transaction(commit_ii, s_i);
        if (this.OFF != this.sw_sql) {
            try {
                this.Connection_n.Close();
            } catch (System.Exception) { ; }
        }
        this.sw_sql = this.OFF;
    }
}
