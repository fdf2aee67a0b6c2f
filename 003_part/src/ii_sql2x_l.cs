/*
 * Runs SQL text over one ODBC connection that stays open between calls, and returns the rows
 * either as a flat list of field strings or as delimited lines written through ii_write_l. sql()
 * opens the connection on first use and reopens it when the user or restore database changes. It
 * handles BEGIN, COMMIT and ROLLBACK text itself through transaction(), and sends other text to
 * ExecuteReader. Every exit from sql() passes through fin(), either directly or via error(); fin()
 * closes the output file and reader and clears the row limit. Error details are left in fields of
 * z_n, and close_v() ends any transaction before closing the connection.
 */
using System;
using System.Collections;
using System.Data.Odbc;
using System.Data;
public class ii_sql2x_l {
   private ii_z_l z_n;
   private ii_z_mt_l z_mt_n;
   private int i;
   private int column;          // 逆方向参照する時の配列カウンタ 
   private int sw_sql=0;        // SW OFF/ON
   private int sw_file;         // FILE_OUTのSW
   private string out_s;        // FILE_OUTのﾃﾞｰﾀ
   private int sw_transaction=0;// SW OFF/ON
   private int OFF=0,ON=1;      // SW_SQL
   private string user_id_s="";
   private string restore_db_s="";
   private string connection1_s = "";
   private string connection2_s = "";
   private IDbConnection Connection_n;
   private IDbCommand Command_n;
   private IDbTransaction Transaction_n;
   private IDataReader DataReader_n;
   private ii_write_l write_n;
   /// <summary>
   /// Data type names for which a column is read with GetDateTime and formatted by z_n.date_time_s
   /// instead of ToString.
   /// </summary>
   private string[] dbtype_sx = {"date","date_time","timestamp","timestamp with time zone","timestamptz","DATE","DATETIME","TIMESTAMP","DBTYPE_DATE","DBTYPE_DBDATE","DBTYPE_DBTIME","DBTYPE_DBTIMESTAMP","DBTYPE_FILETIME"};
   /// <summary>
   /// Result of the current sql() call: 0, or z_n.SW_ERROR once error() has run; fin() returns it.
   /// </summary>
   private int rc=0;
   /// <summary>
   /// Label of the step in progress. It is put in front of the message when a non-ODBC exception is
   /// caught, so the error names the failing step.
   /// </summary>
   private string exception_s="";
public ii_sql2x_l( ii_z_l z_ni,ii_z_mt_l z_mt_ni){
   z_n=z_ni;
   z_mt_n=z_mt_ni;
   write_n = new ii_write_l(z_n);
   Connection_n = new OdbcConnection();
   if ( OFF!=sw_sql ) close_v(z_n.COMMIT );
   connection1_s = "Server="+z_n.server_name_s+";";
   connection1_s = connection1_s+"Database="+z_n.system_s;
   // connection2_s starts empty, so it becomes ";" and closes the Database value that restore_db_s
   // is appended to.
   connection2_s += ";";
   sw_sql = OFF;
}//ii_sql2x_lc();
/// <summary>
/// Returns 0 or z_n.SW_ERROR. data_ai receives every field of every row in order, so a caller
/// splits it into rows with z_n.db_column_cnt; it is cleared only when command_si is "SQL".
/// </summary>
public int sql( ArrayList data_ai,string command_si,string user_id_si,string passwd_si,string sql_si,string file_si,string add_si,string encode_si)
{
   rc=0;
   z_n.db_cancel = -1;
   z_n.db_error_s = "";
   z_n.db_i_error_s = "";
   try{
      if( z_n.equal_b( command_si,"SQL") )
         z_n.clear_v( data_ai); // 初期化

      // A connection is tied to its user and restore database. A change of user, or a new restore
      // database while z_n.equal_b(z_n.db_c,'I','D') holds, commits and closes it, and the code
      // below reopens it.
      if(    OFF!=sw_sql
         &&( false==z_n.equal_b( user_id_si,user_id_s)
            || z_n.equal_b( z_n.db_c,'I','D')
               && false==z_n.equal_b(z_mt_n.restore_db_s,restore_db_s) )
      )
      {
         close_v( z_n.COMMIT,"(CHANGE USER)");
      }
      user_id_s = user_id_si;
      if( z_n.equal_b( z_n.db_c,'I','D') )
      {
         restore_db_s = z_mt_n.restore_db_s;
         // The restore database name is taken once from z_mt_n and cleared there, so the copy here
         // is kept until another one is handed over.
         z_mt_n.restore_db_s = "";
      }
      z_mt_n.trace_v( 0,":sql("+(z_n.equal_b(restore_db_s,"")?"":"[RESTORE_DB="+restore_db_s+"]")+user_id_s+")"+sql_si);
      // The restore name is appended straight after the Database value; for example, system "A"
      // and restore "B" give Database=AB;.
      string connection_si = connection1_s+restore_db_s+connection2_s;
      // Credentials are added only while opening; an open connection and its command are reused by
      // later calls.
      if( OFF==sw_sql )
      {
         connection_si = connection_si+"User ID="+user_id_s+";Password="+z_mt_n.sql_char_s( passwd_si)+";";
         exception_s = "ConnectionString";
         Connection_n.ConnectionString = connection_si;
         exception_s = "Open()";
         Connection_n.Open();
         exception_s = "CreateComand()";
         Command_n = Connection_n.CreateCommand();
         Command_n.CommandTimeout = z_n.timeout_sql;
         sw_sql = ON;
      }
      if( z_n.starts_with_b( command_si,"FILE") )
      {
         sw_file = ON;
         if( false==write_n.open_b( file_si,add_si,encode_si) ){ // ﾌｧｲﾙｵｰﾌﾟﾝｴﾗｰ
            return error( sql_si);
         }
      }
      else
      {
         sw_file = OFF;
      }

      string upper_s = z_n.upper_s( sql_si);
      // BEGIN TRANSACTION
      if( z_n.starts_with_b( upper_s,"BEGIN ") )
      {
         // Spaces after BEGIN are skipped before looking for TRAN, so "BEGIN   TRAN" matches; a
         // BEGIN not followed by TRAN falls through and is executed as ordinary SQL.
         i = "BEGIN ".Length;
         for( ; z_n.length( sql_si)>i ;i++)
            if( ' '!=z_n.get_c( sql_si,i) ) break;
         if( z_n.starts_with_b(z_n.substring_s(upper_s,i),"TRAN") ) // TRANSACTION|TRAN
         {
            // A BEGIN while a transaction is already open does nothing, so transactions do not
            // nest.
            if( 0==sw_transaction )
            {
               z_mt_n.trace_v( 0,":#####(BEGIN TRANSACTION)#####:");
               exception_s = "BeginTransaction()";
               Transaction_n = Connection_n.BeginTransaction(); // BEGIN TRANSACTION START
               Command_n.Transaction = Transaction_n;
               sw_transaction = 1;
            }
            return fin();
         }
      }
      // COMMIT TRANSACTION
      if( z_n.starts_with_b( upper_s,"COMMIT ") )
      {
         // Only text starting with "COMMIT " followed by a space is handled here; a bare COMMIT
         // reaches the driver. With no open transaction, transaction() returns 0.
         if(    0 != transaction(z_n.COMMIT,"") ){
            return error( sql_si);
         }
         else
         {
            return fin();
         }
      }
      // ROLLBACK TRANSACTION
      if( z_n.starts_with_b( upper_s,"ROLLBACK ") )
      {
         if(    0 != transaction(z_n.ROLLBACK,"") ){
            return error( sql_si);
         }
         else
         {
            return fin();
         }
      }
      z_n.sql_old_s = z_n.sql_s;
      z_n.sql_s = sql_si;
      Command_n.CommandText = sql_si;
      Command_n.Connection = Connection_n;
      exception_s = "ExecuteReader()";
      DataReader_n = Command_n.ExecuteReader();
      z_n.db_affected_cnt=z_n.db_column_cnt=z_n.db_record_cnt=0;
      z_n.db_error_s = "";
      z_n.db_i_error_s = "";
      // sw_first drives the loop: i_R_next reads the metadata of a new result set, i_R_Read
      // fetches the next row, and i_F_Read emits the next field of the current row. Each pass
      // emits at most one field.
      int sw_first=0,i_R_next=0,i_R_Read=1,i_F_Read=2;
      z_n.db_column_cnt = 0; // ALTER TABLEでﾃﾞｰﾀなしでCOLUMN数が0になるので別ﾁｪｯｸ
      int col_cnt = 0;
      while( true) // R|FのLOOP
      {
         if( i_R_next == sw_first )
         {
            // ｶﾗﾑ数ｾｯﾄ
            z_n.db_column_cnt = DataReader_n.FieldCount;
            // The first nonzero field count is remembered. Once it is set, a later result set with
            // a different count, zero included, ends the call with an error.
            if( 0 == col_cnt ) col_cnt = z_n.db_column_cnt;
            else if( col_cnt != z_n.db_column_cnt ) {
               z_n.err_s = "column count error ("+col_cnt+"!="+z_n.db_column_cnt+")";
               return error( sql_si);
            }
            // Z_CANCELｶﾗﾑ存在ﾁｪｯｸ
            exception_s = "getGetName(...)";
            // db_cancel ends as the index of the first column named Z_CANCEL in any letter case,
            // or -1 if there is none.
            z_n.db_cancel = -1;
            for( i=0; z_n.db_column_cnt>i ;i++)
            {
               if( z_n.equal_b(z_n.upper_s( DataReader_n.GetName(i)),"Z_CANCEL") )
               {
                  z_n.db_cancel = i;
                  break;
               }
            }
            // 影響ｶｳﾝﾄ
            z_n.db_affected_cnt += 0>DataReader_n.RecordsAffected ? 0 : DataReader_n.RecordsAffected;
         }
         // 該当行があるかﾁｪｯｸ
         exception_s = "Read()";
         if( i_R_Read >= sw_first )
         {
            // 読込みﾚｺｰﾄﾞ件数のﾁｪｯｸ
            if( 0!=z_n.sql_limit && z_n.sql_limit<=z_n.db_record_cnt ){ // 件数抑止
               return fin();
            }

            if( false==DataReader_n.Read() ) // 処理終了
            {
               // FETCH END
               exception_s = "NextResult()";
               // Further result sets are read in the same loop, after their metadata is taken
               // again.
               if( DataReader_n.NextResult() ) // sp_help等
               {
                  sw_first = i_R_next; // 次のRのSETへ
                  continue;
               }
               else
               {
                  return fin();
               }
            }
            else
            {
               z_n.db_record_cnt++;
               column = 0;
               out_s = "";
            }
         }
         // ﾃﾞｰﾀ便宜
         if( column >= z_n.db_column_cnt ) // 該当ｶﾗﾑなしの終了
         {
            // All fields of the row are done, so the next pass fetches another row.
            sw_first = i_R_Read;
         }
         else // ﾃﾞｰﾀ作成
         {
            string data_s;
            // NULL becomes an empty string, the same as an empty value.
            if( DataReader_n.IsDBNull( column) ){
               data_s="";
            }
            else if( -1 != z_n.index( dbtype_sx, DataReader_n.GetDataTypeName( column)) )
            {
               data_s = z_n.date_time_s( DataReader_n.GetDateTime( column),0);
               // Values whose type name is DATE keep only the first eight characters of the
               // formatted string.
               if( z_n.equal_b( DataReader_n.GetDataTypeName( column),"DATE") )
                  data_s = z_n.substring_s( data_s,0,8);
            }
            else
            {
               data_s = z_n.trim_end_s( DataReader_n.GetValue( column).ToString());
               // Binary columns are detected by the type name that byte[].ToString() returns.
               if( z_n.equal_b( data_s,"System.Byte[]" ) ) // image
               {
                  data_s = "";
                  byte[] tmp_sx = (byte[])DataReader_n.GetValue( column);
                  // Each byte is written as its decimal value in three digits, e.g. {1,23} gives
                  // "001023".
                  for( int j=0; z_n.length( tmp_sx) > j; j++) {
                     data_s = data_s+z_n.to_string_s( (int)tmp_sx[j], 3);
                  }
               }
            }

            column++;
            // SELECT実行
            if( OFF == sw_file){
               // In list mode, each field becomes its own entry.
               z_n.add_v( data_ai,data_s);
               sw_first = i_F_Read;
            }
            else // file出力
            {
               ii_zz_l wk_n = new ii_zz_l();
               // out_s gathers the text from csv_out_s for each field, with wk_n.s between fields.
               // The line is written only after the last column, giving one record per row.
               out_s += z_n.csv_out_s( wk_n,data_s,file_si);
               if( column!=z_n.db_column_cnt ) out_s += wk_n.s;
               else {
                  if( false==write_n.write_b( out_s) ){
                     return error( sql_si);
                  }
               }
               sw_first = i_F_Read;
            }
         }
      }// while
   } catch( OdbcException odbcException ){
      // ODBC errors fill the db error fields through sql_error(); other exceptions report
      // exception_s together with the message.
      sql_error( odbcException);
      return error( sql_si);
   } catch( Exception e){
      z_n.err_s = exception_s+":"+z_n.message_s(e);
      return error( sql_si);
   }
}//sql();
private int error_set( string sql_si)
{
   z_n.db_error_s = z_n.db_c+"?"; // ERRのERRはこのｶﾗﾑで判別する
   z_n.db_i_error_s = "ERROR";
   return error(sql_si);
}//error_set()
private int error( string sql_si)
{
   // The SQL text is kept in err3_s only when z_n.sw_cgi is 0.
   rc=z_n.SW_ERROR;
   if( 0==z_n.sw_cgi) z_n.err3_s = sql_si;
   else z_n.err3_s="";

   return fin();
}//error()
private int fin()
{
   // Runs on every exit from sql(), so no output file stays open across calls.
   write_n.close_v();
   z_n.sql_limit = 0;
   try{
      // Close errors are ignored, including when no reader has been created yet.
      DataReader_n.Close();
   }
   catch( Exception er)
   {
   }
   return rc;
}//fin()
private void sql_error( OdbcException e_ni)
{
   z_n.err_s = "";
   z_n.db_i_error_s = "ERROR";
   z_n.err_s = e_ni.Message;
   // db_error_s becomes db_c followed by the native code of the first error; with no errors it
   // stays empty.
   if(    0<e_ni.Errors.Count )
      z_n.db_error_s = z_n.db_c+e_ni.Errors[0].NativeError.ToString();
   // A native code of 0 is replaced by the number in a message starting with "ORA-". For
   // "ORA-00942: ...", leading zeros are skipped from index 4 to 6, the colon is at 9, and
   // db_error_s becomes db_c+"942".
   if(    false==z_n.equal_b(z_n.db_c+"0",z_n.db_error_s)
       || false==z_n.starts_with_b(e_ni.Message,"ORA-"))
      return;
   int index=4;
   for( ;e_ni.Message.Length>index;index++) // ORA-0000 契約ORAｺｰﾄﾞ 000
   {
      if(    '0'!=e_ni.Message[index] ) break;
   }
   // A code made only of zeros, or one with no colon after it, leaves db_c+"0".
   if(    e_ni.Message.Length<=index )
      return;
   int colon=-1;
   if(    -1==( colon=z_n.index(e_ni.Message,':',index)))
      return;
   z_n.db_error_s = z_n.db_c+z_n.substring_s(e_ni.Message,index,colon-index);
}//void sql_error()
/********************************************************************************
 * ﾄﾗﾝｻﾞｸｼｮﾝ
 *                 commit_ii ｺﾐｯﾄ、ﾛｰﾙﾊﾞｯｸ
 ********************************************************************************/
public int transaction( int commit_ii,string s_i ){
   // Returns 0, or z_n.SW_ERROR when Commit or Rollback fails; the transaction is still marked
   // as ended.
   int rc=0;
   // NOT_TRANSACTION leaves any open transaction untouched.
   if( z_n.NOT_TRANSACTION==commit_ii )
   {
      return 0;
   }
   if( 1 == sw_transaction )
   {
      try {
         if( z_n.COMMIT == commit_ii ) {
            z_mt_n.trace_v( 0,":#####(COMMIT TRANSACTION)"+s_i+"#####:");
            Transaction_n.Commit(); // commit
         }
         else {
            z_mt_n.trace_v( 0,":#####(ROLLBACK TRANSACTION)"+s_i+"#####:");
            Transaction_n.Rollback(); // rollback
         }
      } catch ( Exception e){
         z_n.err_s = z_n.message_s(e);
         rc = z_n.SW_ERROR;
      }
      sw_transaction = 0;
   }
   return rc;
}//void transaction();
/********************************************************************************
 * DB切断
 *                 commit_ii ｺﾐｯﾄ、ﾛｰﾙﾊﾞｯｸ
 ********************************************************************************/
public void close_v( int commit_ii){
   close_v(commit_ii,"");
}
public void close_v( int commit_ii,string s_i){
   // The open transaction, if any, is committed or rolled back before the connection closes.
   transaction(commit_ii,s_i);
   if(    OFF!=sw_sql ){ // OPEN時
      try {
         Connection_n.Close(); // close
      } catch ( Exception e){
         ;
      }
   }
   // Clearing sw_sql makes the next sql() build a new connection string and open again.
   sw_sql = OFF;
}//void close();
}//class ii_sql2x_l
