/*
 * Runs one SQL text per call against a HiRDB database through ADO.NET interfaces and turns each
 * result value into a string. Values are either appended to the caller's list or written as
 * delimited lines through ii_write_l. The connection opened by the first call stays open across
 * calls. It is reopened only after close_v or when the login user or restore database name
 * changes. BEGIN TRAN, COMMIT and ROLLBACK texts are handled here through transaction. Every exit
 * from sql passes through fin, and failures are reported through fields of the shared ii_z_l
 * object as an SW_ERROR return.
 */
using System;
using System.Collections;
using System.Data;
using Hitachi.HiRDB;

public class ii_sql2h_l
{
		private ii_z_l			z_n;
		private ii_z_mt_l		z_mt_n;

		private int				i;
		private int				column;
		/// <summary>
		/// ON while the current call writes its rows to a file instead of to data_ai.
		/// </summary>
		private int				sw_file;

		/// <summary>
		/// Collects the delimited text of the current row in file mode; it is reset each time a new
		/// row is read.
		/// </summary>
		private String			out_s;

		private IDbConnection	Connection_n;
		private IDbCommand		Command_n;
		private IDbTransaction	Transaction_n;
		private IDataReader		DataReader_n;

		private ii_write_l		write_n;

		/// <summary>
		/// sw_sql is ON while Connection_n is open; sw_transaction is 1 while a transaction begun
		/// by BEGIN TRAN awaits commit or rollback.
		/// </summary>
		private int				sw_sql = 0;
		private int				sw_transaction = 0;

		private int				OFF = 0;
		private int				ON = 1;

		private String			user_id_s = "";
		private String			restore_db_s = "";
		private String			connection1_s = "";
		private String			connection2_s = "";

		/// <summary>
		/// Columns whose provider type name is found in this list are read with GetDateTime and
		/// formatted by date_time_s.
		/// </summary>
		private String []		dbtype_sx = 
		{ 
		  "date", "date_time", "timestamp", "timestamp with time zone", "timestamptz", 
		  "DATE", "DATETIME", "TIMESTAMP", 
		  "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME"
		};

		private int				rc = 0;

		/// <summary>
		/// Names the step being attempted, so the generic catch can say which call failed, e.g.
		/// "Open():" followed by the message.
		/// </summary>
		private String			exception_s = "";

		/// <summary>
		/// Only prepares objects; no connection is opened until the first sql call.
		/// </summary>
		public ii_sql2h_l( ii_z_l z_ni, ii_z_mt_l z_mt_ni )
		{
				z_n = z_ni;
				z_mt_n = z_mt_ni;

				write_n = new ii_write_l( z_n );

				Connection_n = new Hitachi.HiRDB.HiRDBConnection();

				if( OFF != sw_sql ){
					close_v( z_n.COMMIT );
				}

				connection1_s = "Server="+z_n.server_name_s + ";";

				// connection1_s ends as "PDHOST=<server>;" and connection2_s stays empty, so the
				// login string is this prefix, the restore database name and the quoted
				// credentials.
				connection1_s = "PDHOST="+z_n.server_name_s + ";";

				sw_sql = OFF;
		}

		/// <summary>
		/// Returns 0 or SW_ERROR. In list mode each row adds one string per column, so 3 columns
		/// and 2 rows add 6 entries; data_ai is cleared only for the SQL command, so other non-FILE
		/// commands append.
		/// </summary>
		public int sql( ArrayList data_ai, String command_si, String user_id_si, String passwd_si, String sql_si, String file_si, String add_si, String encode_si )
		{
				rc = 0;

				String			s1;

				z_n.db_cancel = -1;
				z_n.db_error_s = "";
				z_n.db_i_error_s = "";

				try
				{
						//コマンドが "SQL" なら data_ai をクリア
						if( z_n.equal_b( command_si, "SQL" ) ){
							z_n.clear_v( data_ai );
						}

						//接続済みかつログインユーザーが変わった場合再接続
						if( OFF != sw_sql ){
							// A different user, or a changed restore database when db_c matches
							// 'I' or 'D', commits and closes so the block below reopens with the
							// new settings.
							if( !z_n.equal_b( user_id_si, user_id_s ) 
								||
								  ( z_n.equal_b( z_n.db_c, 'I', 'D' ) 
									&&
								    !z_n.equal_b( z_mt_n.restore_db_s, restore_db_s ) ) ){
									close_v( z_n.COMMIT, "(CHANGE USER)" );
							}
						}
						user_id_s = user_id_si;

						//restore_dbが変わったら再接続
						if( z_n.equal_b( z_n.db_c, 'I', 'D' ) ){
							// The shared value is consumed and cleared, so a later call that does
							// not set it again compares "" with the stored name and reconnects if
							// that name was non-empty.
							restore_db_s = z_mt_n.restore_db_s;
							z_mt_n.restore_db_s = "";
						}

						z_mt_n.trace_v( 0, ":sql(" + ( !z_n.equal_b( restore_db_s, "" ) ?
							"[RESTORE_DB=" + restore_db_s + "]" : "" )
							+ user_id_s + ")" + sql_si );

						
						String conn_s;
						conn_s = connection1_s + restore_db_s + connection2_s;

						if( OFF == sw_sql ){

							// Credentials are only added when opening, since an open connection
							// keeps its login.
							conn_s = conn_s + "userid=" + quote_s( user_id_s ) + ";password=" + quote_s( passwd_si ) + ";";

								exception_s = "ConnectionString";

							    Connection_n.ConnectionString = conn_s;

								exception_s = "Open()";

								Connection_n.Open();

								exception_s = "CreateComand()";

								Command_n = Connection_n.CreateCommand();
								Command_n.CommandTimeout = z_n.timeout_sql;

								sw_sql = ON;
						}

						if( z_n.starts_with_b( command_si, "FILE" ) ){
							sw_file =  ON;
							if( !write_n.open_b( file_si, add_si, encode_si ) ){
								return error( sql_si );
							}
						} else {
							sw_file = OFF;
						}

						String sql_s = z_n.upper_s( sql_si );

						// Spaces after "BEGIN " are skipped before looking for TRAN; "begin
						// tran" leaves i at 8. A BEGIN not followed by TRAN is sent to the server
						// as ordinary SQL.
						if( z_n.starts_with_b( sql_s, "BEGIN " ) ){
							for( i = 6; z_n.length( sql_si ) > i; i++ ){
								if( z_n.get_c( sql_si, i ) != ' ' ){
									break;
								}
							}
							if( z_n.starts_with_b( z_n.substring_s( sql_s, i ), "TRAN" ) ){
								// A BEGIN TRAN while a transaction is already open changes nothing
								// and still returns success.
								if( sw_transaction == 0 ){
									z_mt_n.trace_v( 0, ":#####(BEGIN TRANSACTION)#####:" );

									exception_s = "BeginTransaction()";

									Transaction_n = Connection_n.BeginTransaction();

									Command_n.Transaction = Transaction_n;
									sw_transaction = 1;
								}
								return fin();
							}
						}
						// Only texts with a space after COMMIT or ROLLBACK are handled here; the
						// others go to the server.
						if( z_n.starts_with_b( sql_s, "COMMIT " ) ){
							if( 0 != transaction( z_n.COMMIT, "" ) ){
								return error( sql_si );
							}
							return fin();
						}
						if( z_n.starts_with_b( sql_s, "ROLLBACK " ) ){
							if( 0 != transaction( z_n.ROLLBACK, "" ) ){
								return error( sql_si );
							}
							return fin();
						}

						///////////
						// SQL実行
						///////////

						z_n.sql_old_s = z_n.sql_s;
						z_n.sql_s = sql_si;

						// The text is set before param_v so the shared parameter step sees the
						// statement it binds to.
						Command_n.CommandText = sql_si;
						z_mt_n.sql_n.param_v(Command_n);
						Command_n.Connection = Connection_n;

						exception_s = "ExecuteReader()";
						DataReader_n = Command_n.ExecuteReader();

						z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
						z_n.db_error_s = "";
						z_n.db_i_error_s = "";

						// p selects the next step: 0 reads the result set's columns and a row, 1
						// reads a row, 2 converts the next column. For 2 columns and 1 row, the
						// passes are schema, row and column 0, then column 1, then p = 1, then
						// Read fails and fin ends the call.
						for( int j = 0, k = 1, m = 2, n = 0, p = 0; true; ){
						if( j >= p ){
								//result 読み込み（列数毎）

							z_n.db_column_cnt = 0;

							z_n.db_column_cnt = DataReader_n.FieldCount;

							// The first result set fixes the column count and later sets must
							// match it. A set with zero columns leaves n at 0, so the next set's
							// count is adopted instead.
							if( 0 == n ){
								n = z_n.db_column_cnt;
							} else {
								if( n != z_n.db_column_cnt ){
									z_n.err_s = "column count error (" + n + "!=" + z_n.db_column_cnt + ")";
									return error( sql_si );
								}
							}

							exception_s = "getGetName(...)";

							z_n.db_cancel = -1;
							// db_cancel becomes the index of the first column named Z_CANCEL in
							// any case, or -1, and is found again for each result set.
							for( i = 0; z_n.db_column_cnt > i; i++ ){
								if( z_n.equal_b( z_n.upper_s( DataReader_n.GetName(i) ), "Z_CANCEL" ) ){
										z_n.db_cancel = i;
										break;
								}
							}

							// Negative RecordsAffected values count as zero; the sum covers all
							// result sets.
							z_n.db_affected_cnt += ( 0 <= DataReader_n.RecordsAffected ? DataReader_n.RecordsAffected : 0 );
						}

						exception_s = "Read()";

						if( k >= p ){
							//record 読み込み（行数毎）

							if( 0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt ){
								return fin();
							}

							// When the current set has no more rows, p = 0 makes the next pass
							// read the next set's schema.
							if( !DataReader_n.Read() ){
								exception_s = "NextResult()";
								if( DataReader_n.NextResult() ){
									p = j;
									continue;
								}

								return fin();
							}

							z_n.db_record_cnt++;
							column = 0;
							out_s = "";
						}

						// All columns of the row are done, so p = 1 makes the next pass read
						// another row.
						if( column >= z_n.db_column_cnt ){
								p = k;
								continue;
						}

						if( DataReader_n.IsDBNull( column ) ){
							s1 = "";
						} else if( -1 !=  z_n.index( dbtype_sx, DataReader_n.GetDataTypeName(column) ) ){
							s1 = z_n.date_time_s( DataReader_n.GetDateTime(column), 0 );
							// Only the exact type name DATE keeps just the first eight characters
							// of the formatted value.
							if( z_n.equal_b( DataReader_n.GetDataTypeName(column), "DATE" ) ){
								s1 = z_n.substring_s( s1, 0, 8 );
							}
						} else {

							//byte 処理（バイナリデータ）

						s1 = z_n.trim_end_s( (DataReader_n.GetValue(column)) + "" );
						// A byte array only turns into this type name when converted to a string,
						// so the bytes are written out one by one as decimal numbers, three
						// digits each. For example, bytes 1, 2 and 255 give "001002255".
						if( z_n.equal_b( s1, "System.Byte[]" ) ){
							s1 = "";
							byte [] b = (Byte[])DataReader_n.GetValue(column);
							for( int l = 0; z_n.length(b) > l; l++ ){
								s1 = s1 + z_n.to_string_s( (int)b[l], 3 );
							}
						}
						}

						column += 1;

						if( OFF == sw_file ){
							    //配列に格納
							    z_n.add_v( data_ai, s1 );
						} else {
								// csv_out_s returns the field text and leaves in tss.s the text
								// placed between fields; the line is written once the last column
								// is added.
								ii_zz_l		tss = new ii_zz_l();

									out_s = out_s + z_n.csv_out_s( tss, s1, file_si );
									if( column != z_n.db_column_cnt ){
										out_s = out_s + tss.s;
									} else {
										if( !write_n.write_b( out_s ) ){
											return error( sql_si );
										}
									}
						}
						p = m;
						}

			}
			catch (HiRDBException e)
			{
					// Provider errors fill the error code fields before the common error path.
					sql_error( e );
					rc = error( sql_si );
			}
			catch (Exception e)
			{
					z_n.err_s = exception_s + ":" + z_n.message_s( e );
					rc = error( sql_si );
			}

			return rc;
		}

		/// <summary>
		/// Wraps a value in double quotes and doubles embedded ones, so ab"c becomes "ab""c"; null
		/// gives "".
		/// </summary>
		private static String quote_s( String s_i )
		{
				return "\"" + ( null == s_i ? "" : s_i.Replace( "\"", "\"\"" ) ) + "\"";
		}

		private int error_set( String sql_si )
		{
				z_n.db_error_s = "" + z_n.db_c + "?";
				z_n.db_i_error_s = "ERROR";

				return error( sql_si );
		}

		private int error( String sql_si )
		{
				// The SQL text is kept in err3_s only when sw_cgi is 0.
				rc = z_n.SW_ERROR;
				if( 0 == z_n.sw_cgi ){
					z_n.err3_s = sql_si;
				} else {
					z_n.err3_s = "";
				}

				return fin();
		}

		//処理の最後によばれる 2004.07.03

		private int fin()
		{
				// Exceptions from Close are ignored, which covers a reader that was never created
				// or was already closed by an earlier call.
				write_n.close_v();
																		
				z_n.sql_limit = 0;
				try
				{
					  DataReader_n.Close();
				}
				catch (Exception e)
				{
				}

				return rc;
		}


		private void sql_error( HiRDBException e_ni )
		{
				z_n.err_s = "";
				z_n.db_i_error_s = "ERROR";

				z_n.err_s = e_ni.Message;
				// The code is prefixed with db_c. It is then matched against fixed lists to pick
				// EXIST, NOT_EXIST or DUPLICATE_KEY, and a code in none of them keeps ERROR.
				z_n.db_error_s = "" + z_n.db_c + e_ni.ErrorCode;

				if( z_n.equal_b( z_n.db_error_s, "H-601", "H-664" ) ){
						z_n.db_i_error_s = "EXIST";
				} else if( z_n.equal_b( z_n.db_error_s, "H-204", "H-529", "H-656" ) ){
						z_n.db_i_error_s = "NOT_EXIST";
				} else if( z_n.equal_b( z_n.db_error_s, "H-803" ) ){
						z_n.db_i_error_s = "DUPLICATE_KEY";
				}
		}


		/// <summary>
		/// Returns 0 on success. A failed commit or rollback sets err_s and returns SW_ERROR, and the
		/// transaction flag is still cleared, so a later BEGIN TRAN starts a new one.
		/// </summary>
		public int transaction( int commit_ii, String s_i )
		{
				int rc = 0;

				// NOT_TRANSACTION, or no open transaction, returns 0 without touching the server.
				if( z_n.NOT_TRANSACTION == commit_ii ){
					return 0;
				}

				if( sw_transaction == 1 ){
						try
						{
							if( z_n.COMMIT == commit_ii ){
							  z_mt_n.trace_v( 0, ":#####(COMMIT TRANSACTION)" + s_i + "#####:" );
							  Transaction_n.Commit();
							} else {
							  z_mt_n.trace_v( 0, ":#####(ROLLBACK TRANSACTION)" + s_i + "#####:" );
							  Transaction_n.Rollback();
							}
						}
						catch (Exception e)
						{
							z_n.err_s = "Transaction:" + z_n.message_s( e );
							rc = z_n.SW_ERROR;
						}

						sw_transaction = 0;
				}

				return rc;
		}

		public void close_v( int commit_ii )
		{
				close_v( commit_ii, "" );
		}
		/// <summary>
		/// Ends any transaction first, then closes the connection, ignoring close errors; clearing
		/// sw_sql makes the next sql call build a new connection string and reopen.
		/// </summary>
		public void close_v( int commit_ii, String s_i )
		{
				transaction( commit_ii, s_i );

				if( OFF != sw_sql ){
						try
						{
						  	Connection_n.Close();
						}
						catch (Exception e)
						{
						}
				}

				sw_sql = OFF;
		}
}
