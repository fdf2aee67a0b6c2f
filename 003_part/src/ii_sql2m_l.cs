/*
 * Runs SQL text on a SQL Server instance through one connection and one command kept open across
 * calls. Each result value is returned in a flat list or written as a CSV line through ii_write_l.
 * sql() logs in on first use or after close_v(). It handles BEGIN TRAN, COMMIT and ROLLBACK text
 * itself, and otherwise executes the text and walks every result set. Every return goes through
 * fin(), directly or via error(); fin() closes the output file and the reader and returns rc. Row
 * and column counts, the Z_CANCEL column index and error codes are left in fields of the shared
 * z_n object.
 */
using System;
using System.Data;
using System.Data.SqlClient;

public class ii_sql2m_l {
    private ii_z_l    z_n;
    private ii_z_mt_l z_mt_n;
    private int i, column;

    /// <summary>
    /// ON while a connection is open; cleared by close_v(), after which sql() logs in again.
    /// </summary>
    private int sw_sql           = 0;
    /// <summary>
    /// Set to 1 by BEGIN TRAN text; transaction() clears it whether the commit or rollback worked
    /// or not.
    /// </summary>
    private int sw_transaction   = 0;             // トランザクション：0-OFF 1-ON
    private int OFF              = 0;             // OFF,ON
    private int ON               = 1;             // OFF,ON

    /// <summary>
    /// Set on every call from the command: ON sends values to the CSV file, OFF to the list.
    /// </summary>
    private int sw_file;                          // FILE 0-未 1-済

    /// <summary>
    /// User of the current login; a call naming another user forces a reconnect.
    /// </summary>
    private string user_id_s     = "";
    /// <summary>
    /// Database taken from z_mt_n for 'I' or 'D' work and given as Initial Catalog at login.
    /// </summary>
    private string restore_db_s  = "";            // データベース名(I D 時)
    private string connection1_s = "";            // 接続文字列
    private string connection2_s = "";            // 接続文字列

    /// <summary>
    /// CSV line being assembled for the current row.
    /// </summary>
    private string out_s;                         // 出力

    // 全てのタイプ(配列範囲調整用)
    private string[] dbtype_sx =
      { "date", "date_time", "timestamp", "timestamp with time zone", "timestamptz",
        "DATE", "DATETIME", "TIMESTAMP",
        "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME"
      };

    private IDbConnection  Connection_n;
    private IDbCommand     Command_n;
    private IDbTransaction Transaction_n;
    /// <summary>
    /// Reader of the last executed statement, closed in fin().
    /// </summary>
    private IDataReader    DataReader_n;

    private ii_write_l     write_n;               // CSV出力

    /// <summary>
    /// Result of the current sql() call: 0 unless error() sets SW_ERROR.
    /// </summary>
    private int rc = 0;                           // 結果表示
    /// <summary>
    /// Label of the current step, used as the prefix of non-SqlException messages, such as
    /// "ExecuteReader():" followed by the message.
    /// </summary>
    private string exception_s = "";              // エラー処理
    /********/
    /* 生成 */
    /********/
    public ii_sql2m_l( ii_z_l z_ni, ii_z_mt_l z_mt_ni ) {
        this.z_n        = z_ni;
        this.z_mt_n     = z_mt_ni;

        // One writer for the object's life; opened per FILE call and closed by fin().
        write_n         = new ii_write_l( z_n );

        // Created once. connection1_s gets the server, plus "\instance" when instance_s is set,
        // and the connect timeout; no user or database goes in until login.
        Connection_n      = new System.Data.SqlClient.SqlConnection();

        if( OFF != sw_sql ) close_v( z_n.COMMIT );

        // 接続文字列１
        connection1_s = "Server=" + z_n.server_name_s + ";"; 

        // 接続文字列
        connection1_s = "Data Source=" + z_n.server_name_s + (z_n.equal_b( z_n.instance_s, "" ) ? "" : 
                        "\\"        + z_n.  instance_s ) + ";Connect Timeout=" + z_n.timeout_connect + ";";

        sw_sql = OFF;
    }
    /************************/
    /* SQLの実行処理(外部) */
    /***********************/
    public int sql(
          System.Collections.ArrayList data_ai,
          string  command_si,     // SQL|FILE
          string  user_id_si,     // ユーザID
          string  passwd_si,      // ログインパスワード
          string  sql_si,         // SQL
          string  file_si,        // ファイル名
          string  add_si,         // 追加
          string  encode_si) {    // エンコード(SJIS|EUC|UTF8)

        rc = 0;

        // Stays -1 unless a result set has a Z_CANCEL column.
        z_n.db_cancel        = -1;
        
        bool boolean;
        int f, j, o, s;          // while のループ
        string sql_s;            // 外部からの SQL

        byte[] b4s;              // バイナリ

        // CSV出力 
        ii_zz_l zz_csv;

        int xx;

        z_n.db_error_s       = "";
        z_n.db_i_error_s     = "";

        try {

            // 外部からのsqlはクリア
            if( z_n.equal_b( command_si, "SQL" ) ) z_n.clear_v( data_ai );

            // ログインユーザが変わった場合は、ログアウトする
            if(  OFF != sw_sql &&
                (!z_n.equal_b( user_id_si, user_id_s   ) ||
                  (z_n.equal_b( z_n.db_c, 'I', 'D' ) &&
                  !z_n.equal_b( z_mt_n.restore_db_s, restore_db_s ) 
                 ))) {
                close_v( z_n.COMMIT, "(CHANGE USER)" );
            }

            user_id_s = user_id_si;

            // データベース&テーブルID
            if( z_n.equal_b( z_n.db_c, 'I', 'D' ) ) {
                // The shared field is emptied once its value is kept here, so each value applies
                // to one login.
                restore_db_s        = z_mt_n.restore_db_s;
                z_mt_n.restore_db_s = "";
            }

            // SQLの実行
            z_mt_n.trace_v(
                 0,  ":sql(" +
                    (z_n.equal_b( restore_db_s, "" ) ? "" :
                     "[RESTORE_DB=" + restore_db_s + "]") +
                     user_id_s + ")" + sql_si); 

            // The restore database name is added right after connection1_s, which ends with
            // "Connect Timeout=n;". It is given as the Initial Catalog setting.
            string connection_s = connection1_s +
                                  (z_n.equal_b( restore_db_s, "" ) ? "" :
                                   "Initial Catalog=" + restore_db_s + ";") +
                                  connection2_s;

            // ログイン
            if( OFF == sw_sql ) {
                  // The flag is set only after Open() and CreateCommand() succeed, so a failed
                  // login is tried again on the next call.
                  System.Data.SqlClient.SqlConnectionStringBuilder builder_n =
                      new System.Data.SqlClient.SqlConnectionStringBuilder( connection_s );
                  // SqlConnectionStringBuilder puts the user and password keys into the string,
                  // quoting their values as the format needs.
                  builder_n.UserID   = user_id_s;
                  builder_n.Password = passwd_si;
                  connection_s = builder_n.ConnectionString;
 
                exception_s = "ConnectionString";
                Connection_n.ConnectionString = connection_s;
                // 接続
                exception_s = "Open()";
                // A failed Open() leaves sw_sql OFF, and the catch below reports "Open():" with
                // the message.
                Connection_n.Open( );

                exception_s = "CreateComand()";
                // Made once per login and reused by later calls; only its text changes.
                Command_n = Connection_n.CreateCommand();

                // ログイン無限期待の対策
                Command_n.CommandTimeout = z_n.timeout_sql;

                sw_sql = ON;
            }
            // ファイルが指定された
            if( z_n.starts_with_b( command_si, "FILE" ) ){
                sw_file = ON;
                // If the file cannot be opened, the call ends as an error before any SQL runs.
                if( !write_n.open_b( file_si, add_si, encode_si ) )
                    return error( sql_si );
            }
            else                                                   sw_file = OFF;


            // Used only to spot the transaction keywords; the text sent to the server is the
            // original sql_si.
            string sql_upper_s = z_n.upper_s( sql_si );
            // トランザクション開始
            if( z_n.starts_with_b( sql_upper_s, "BEGIN " ) ) {
                // Skips spaces after "BEGIN ", so any number of them may come before TRAN or
                // TRANSACTION; other words after BEGIN fall through to execution.
                for( i = 6; z_n.length( sql_si ) > i; i++ )
                     if( ' ' != z_n.get_c( sql_si, i ) ) break;
                if( z_n.starts_with_b( z_n.substring_s( sql_upper_s, i ), "TRAN" ) ) {
                    // While a transaction is open, another BEGIN TRAN does nothing and still
                    // succeeds.
                    if( 0 == sw_transaction ) {

                        z_mt_n.trace_v( 0, ":#####(BEGIN TRANSACTION)#####:" );

                        exception_s = "BeginTransaction()";
                        Transaction_n = Connection_n.BeginTransaction( );
                        // The shared command carries the transaction so later statements run
                        // inside it.
                        Command_n.Transaction = Transaction_n;

                        sw_transaction = 1;
                    }
                    return fin( );
                }
            }
            // コミット
            if( z_n.starts_with_b( sql_upper_s, "COMMIT "    ) ) {
                // Only text starting with "COMMIT" followed by a space is handled here; other
                // text, the bare word included, is sent to the server below. With no open
                // transaction, transaction() returns 0 and nothing is sent.
                if( 0 != transaction( z_n.COMMIT, "" ) ) {
                    return error( sql_si );
                }
                return fin();
            }
            // ロールバック
            if( z_n.starts_with_b( sql_upper_s, "ROLLBACK " ) ) {
                // Same rule as for COMMIT: only "ROLLBACK" followed by a space is handled here.
                if(0 != transaction( z_n.ROLLBACK, "" ) ) {
                    return error( sql_si );
                }
                return fin();
            }

            // Previous and current SQL text are kept only for statements that reach the server.
            z_n.sql_old_s = z_n.sql_s;
            z_n.sql_s     = sql_si;

            // ＳＱＬの追加
            Command_n.CommandText = sql_si;

            // 接続をセット
            Command_n.Connection = Connection_n;  

            exception_s = "ExecuteReader()";
            // A SqlException here goes to sql_error() through the first catch.
            DataReader_n = Command_n.ExecuteReader( );

            // ＳＱＬ情報
            z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0;

            z_n.db_error_s      = "";
            z_n.db_i_error_s    = "";


            // f selects the work of each pass: 0 (j) reads metadata and then a row, 1 (o) reads
            // the next row, 2 (s) handles the next column. With three columns the passes run:
            // metadata, row 1 and column 0; column 1; column 2; then column==3 sets f=1; then row
            // 2 is read.
            f = 0;
            j = 0;
            o = 1;
            s = 2;

            z_n.db_column_cnt = 0;
            // First non-zero column count seen; every later result set must have the same count or
            // the call fails.
            xx = 0;

            while( true ) {
                // 列数取得
                if( j >= f ) {
                    z_n.db_column_cnt = DataReader_n.FieldCount;

                    if( 0 == xx ) xx = z_n.db_column_cnt;
                    else 
                    if( xx != z_n.db_column_cnt) {
                        // Example: 4 columns followed by 1 gives "column count error (4!=1)".
                        z_n.err_s = "column count error (" + xx
                                  + "!="     + z_n.db_column_cnt + ")";
                        return error( sql_si );
                    }

                    exception_s = "getGetName(...)";
                    // 取消可能判定
                    z_n.db_cancel = -1;
                    // The first column named Z_CANCEL, in any letter case, gives db_cancel; the
                    // search is repeated for each result set.
                    for( i = 0; z_n.db_column_cnt > i; i++ ) 
                         if( z_n.equal_b(
                            z_n.upper_s( DataReader_n.GetName( i ) ),
                            "Z_CANCEL" ) ) {
                                z_n.db_cancel = i;

                                break;
                         }

                    // Adds the affected rows of each result set; negative values, as reported for
                    // SELECT, count as 0.
                    z_n.db_affected_cnt += DataReader_n.RecordsAffected >= 0 ? DataReader_n.RecordsAffected : 0 ;
                }


                exception_s= "Read()";
                // The limit check comes before each Read(): with sql_limit 5 the call stops after
                // the fifth row is handled. fin() resets sql_limit, so the limit lasts one call.
                if( o >= f ) {
                    // limit
                    if( 0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt )
                        return fin();

                    boolean = DataReader_n.Read();
                    if( !boolean ) {
                        exception_s = "NextResult()";
                        if( DataReader_n.  NextResult() ) { 
                           // f=0 on the next result set, so its metadata is read and its column
                           // count compared with xx.
                           f = j;
                           continue;
                        }

                        // No more rows and no more result sets: normal finish.
                        return fin();
                    }

                    z_n.db_record_cnt ++;

                    column = 0;

                    out_s = "";           // CSV出力行
                }

                // The row is complete; f=1 makes the next pass read a new row.
                if( column >= z_n.db_column_cnt ) f = o;
                else {
                    // NULL becomes an empty string, the same as empty text.
                    if( DataReader_n.IsDBNull( column  )   ) { sql_s = ""; }
                    else {
                        if( -1 != z_n.index( dbtype_sx,
                                DataReader_n.GetDataTypeName( column  ) ) &&
                            !string.Equals( DataReader_n.GetDataTypeName( column ), "timestamp",
                                            StringComparison.OrdinalIgnoreCase ) ) {
                            // Listed date types are read with GetDateTime and formatted by
                            // date_time_s; "DATE" keeps only its first eight characters. SQL
                            // Server's timestamp type is a row version, not a date, so it is
                            // excluded above and read by GetValue below, where its bytes become
                            // digits.
                            sql_s = z_n.date_time_s(
                                      DataReader_n.GetDateTime( column  ), 0 );
                            if( z_n.equal_b(
                                    DataReader_n.GetDataTypeName( column ),
                                    "DATE" ) )  sql_s = z_n.substring_s(
                                                    sql_s, 0, 8 );
                        }
                        else {
                            // Everything else uses its string form with trailing whitespace
                            // removed.
                            sql_s = z_n.trim_end_s(
                                DataReader_n.GetValue( column ).ToString() );

                            // バイナリはバイトで戻ってくる
                            if( z_n.equal_b( sql_s, "System.Byte[]" ) ) {
                                sql_s = "";

                                // The string form of a byte array is its type name, which marks
                                // binary columns; the bytes are then read again.
                                b4s = (byte[])DataReader_n.GetValue( column  );

                                for( i = 0; i < z_n.length( b4s ); i++ ) {
                                    // Each byte becomes its decimal number in three digits.
                                    // Example: bytes {255,0} become "255000".
                                    sql_s += z_n.to_string_s( (int)b4s[ i ], 3 );
                                }
                            }
                        }
                    }

                    column++;

                    // CSVファイルへ追加
                    if( OFF == sw_file ) {
                        // Values of all rows go into one flat list; the caller splits it by
                        // db_column_cnt. Only the SQL command clears the list first.
                        z_n.add_v( data_ai, sql_s  );

                        f = s;
                    }
                    else {
                        zz_csv = new ii_zz_l();

                        out_s =
                            out_s +
                            z_n.csv_out_s( zz_csv, sql_s, file_si );

                        // After csv_out_s runs, zz_csv.s is added after each value except the last
                        // of the row.
                        if( column != z_n.db_column_cnt ) out_s += zz_csv.s;
                        else {
                            // The row is written when its last value is added; a write failure
                            // ends the call as an error.
                            if( !write_n.write_b( out_s ) ) {
                                return error( sql_si );
                            }
                        }

                        f = s;
                    }
                }
            }
        }
        catch( SqlException e_i ) {
            // sql_error() fills err_s, db_error_s and db_i_error_s from the server errors.
            sql_error( e_i );

            return error( sql_si );
        }
        catch( Exception e_i ) {
            // Non-server failures give only a message prefixed by the step label; db_error_s stays
            // as cleared at the start.
            z_n.err_s = exception_s + ":" + z_n.message_s( e_i );

            return error( sql_si );
        }
    }
    /**********************************************/
    /* SQLソースの表示(エラー発生時の詳細情報付き */
    /**********************************************/
    private int error_set( string sql_si ) {
        // Records a failure with no server number as db_c plus "?", then does the common error
        // handling.
        z_n.db_error_s    = ( "" + z_n.db_c ) + "?";
        z_n.db_i_error_s  = "ERROR";

        return error( sql_si );
    }
    /****************************************/
    /* SQLの実行処理(exception専用)        */
    /****************************************/
    private int error( string sql_si ) {
        // Every error path returns SW_ERROR through this method.
        rc = z_n.SW_ERROR;

        // CGIではリクエストのダンプをしない
        if( 0 == z_n.sw_cgi ) z_n.err3_s = sql_si;
        else                  z_n.err3_s = "";

        return fin();
    }
    /****************************************/
    /* SQLの実行処理(終了処理)              */
    /****************************************/
    private int fin() {
        // Common exit for success and error alike: output file closed, row limit cleared, reader
        // closed.
        write_n.close_v();

        z_n.sql_limit = 0;

        try {
            // Exceptions from closing are ignored, including when no reader has been created yet.
            DataReader_n.Close();
        }
        catch( Exception ) {
        }

        return rc;
    }
    /***************/
    /* エラー処理  */
    /***************/
    private void sql_error( SqlException e_ni ) {
        z_n.err_s = "";

        z_n.db_i_error_s = "ERROR";

        // Each error in the collection adds "(line)message" to err_s; the loop leaves i equal to
        // the count.
        for( i = 0; i < e_ni.Errors.Count; i++ ){
            z_n.err_s   += "(" + e_ni.Errors[ i ].LineNumber + ")"
                               + e_ni.Errors[ i ].Message    ;
        }

        // Uses the number of the last error in the collection; with db_c 'M' and error 2627 the
        // code reads "M2627", which maps to DUPLICATE_KEY below.
        z_n.db_error_s    = ( "" + z_n.db_c ) +
                            e_ni.Errors[ i-1 ].Number.ToString();

        // The listed numbers map to EXIST, NOT_EXIST or DUPLICATE_KEY; any other number leaves
        // db_i_error_s as ERROR.
        if( z_n.equal_b( z_n.db_error_s,
            "M2714", 
            "M1801",
            "M15023", "M15025", "M15026", "M15061"
         ) ) z_n.db_i_error_s = "EXIST";
        else
        if( z_n.equal_b( z_n.db_error_s, // EIRR_TABLE_NOT_EXIST
            "M208", "M3701", "M3727"
       ) || z_n.equal_b( z_n.db_error_s,
            "M15001", "M15007", "M15008", "M15009", "M15010", "M15012", "M15015"
       ) )  z_n.db_i_error_s = "NOT_EXIST";
        else
        if( z_n.equal_b( z_n.db_error_s,    // 重複キーエラー
            "M2627",
            "M3621"
        ) ) z_n.db_i_error_s = "DUPLICATE_KEY";
    }
    /**********************************************/
    /* TRANSACTIONのコミットまたはロールバック    */
    /**********************************************/
    public int transaction( int commit_ii, string s_i ) {
        // Commits for COMMIT and rolls back for any other value except NOT_TRANSACTION, which does
        // nothing. Returns 0, or SW_ERROR with the message in err_s when the server call throws.
        int rc_ii = 0;

        if( z_n.NOT_TRANSACTION == commit_ii ) return 0;

        // No open transaction means nothing is sent and 0 is returned.
        if( 1 == sw_transaction ) {
            try {
                if( z_n.COMMIT == commit_ii ) {
                    z_mt_n.trace_v( 0, ":#####(COMMIT TRANSACTION)" + s_i + "#####:" );
                    Transaction_n.Commit();
                }
                else {
                    z_mt_n.trace_v( 0, ":#####(ROLLBACK TRANSACTION)" + s_i + "#####:" );
                    Transaction_n.Rollback();
                }
            }
            catch( Exception e_i ) {
                z_n.err_s = z_n.message_s( e_i );
                rc_ii     = z_n.SW_ERROR;
            }

            // Cleared even after a failure, so the next BEGIN TRAN opens a new transaction.
            sw_transaction = 0;
        }
        return rc_ii;
    }
    /**************/
    /* クローズ */
    /**************/
    public void close_v( int commit_ii ) {
        close_v( commit_ii, "" );
    }
    public void close_v( int commit_ii, string s_i ) {

        // Any open transaction ends before the connection closes, committed or rolled back
        // according to commit_ii.
        transaction( commit_ii, s_i );   // トランザクションのクローズ

        if( OFF != sw_sql ) {
            try {
                Connection_n.Close();
            }
            catch( Exception ) {} 
        }
        // Cleared even if Close() threw, so the next sql() call logs in again.
        sw_sql = OFF;
    }
}
