/*
 * Runs one SQL text per call against a DB2 database through the IBM provider and ADO.NET
 * interfaces. Each result value is converted to a string, then either appended to the caller's
 * list or written as delimited lines through ii_write_l. The connection opened by the first call
 * stays open until close_v, a user change or a restore database change. Transaction control texts
 * go through transaction rather than to the server. Every exit from sql runs fin, and errors reach
 * the caller only through the shared ii_z_l fields and an SW_ERROR return.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text;
using IBM.Data.DB2;

public class ii_sql2i_l
{
		private ii_z_l			z_n;
		private ii_z_mt_l		z_mt_n;

		private int				i;
		private int				column;
		/// <summary>
		/// ON when this call writes rows to a file rather than into data_ai.
		/// </summary>
		private int				sw_file;

		/// <summary>
		/// Holds the current row's text while file mode builds it field by field.
		/// </summary>
		private String			out_s;

		private IDbConnection	Connection_n;
		private IDbCommand		Command_n;
		private IDbTransaction	Transaction_n;
		private IDataReader		DataReader_n;

		private ii_write_l		write_n;

		/// <summary>
		/// sw_sql marks an open connection; sw_transaction marks a pending transaction started by
		/// BEGIN TRAN.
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
		/// Type names found here are treated as date or time values and formatted with date_time_s.
		/// </summary>
		private String []		dbtype_sx = 
		{ 
		  "date", "date_time", "timestamp", "timestamp with time zone", "timestamptz", 
		  "DATE", "DATETIME", "TIMESTAMP", 
		  "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME"
		};

		private int				rc = 0;

		/// <summary>
		/// Records which call is being attempted, so a generic exception message starts with that
		/// step, e.g. "ExecuteReader():".
		/// </summary>
		private String			exception_s = "";

		/// <summary>
		/// Builds the connection string pieces only; the first sql call opens the connection.
		/// </summary>
		public ii_sql2i_l( ii_z_l z_ni, ii_z_mt_l z_mt_ni )
		{
				z_n = z_ni;
				z_mt_n = z_mt_ni;

				write_n = new ii_write_l( z_n );

				Connection_n = new DB2Connection();

				if( OFF != sw_sql ){
					close_v( z_n.COMMIT );
				}

				connection1_s = "Server=" + z_n.server_name_s + ";";

				//instance_s が空の場合は50000を使う
				connection1_s = "Server=" + z_n.server_name_s + ":" + ( !z_n.equal_b( z_n.instance_s, "" ) ?
							z_n.instance_s : "50000" )
							+ ";Database=I_" + z_n.system_s;

				// connection2_s follows the restore name and sets the connect timeout from
				// timeout_connect.
				connection2_s = ";Connect Timeout=" + z_n.timeout_connect + ";";

				sw_sql = OFF;
		}

		/// <summary>
		/// Returns 0 or SW_ERROR. In list mode values are appended row after row, one per column,
		/// and data_ai is cleared only when the command is SQL.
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
							// Changing the user, or changing the restore database while db_c
							// matches 'I' or 'D', commits and closes so the open step below
							// reconnects.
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
							// The shared restore name is taken and cleared, so a call that does
							// not set it again compares "" with the stored name and reconnects
							// when that name was not empty.
							restore_db_s = z_mt_n.restore_db_s;
							z_mt_n.restore_db_s = "";
						}

						z_mt_n.trace_v( 0, ":sql(" + ( !z_n.equal_b( restore_db_s, "" ) ?
							"[RESTORE_DB=" + restore_db_s + "]" : "" )
							+ user_id_s + ")" + sql_si );

						
						String conn_s;
						conn_s = connection1_s + restore_db_s + connection2_s;

						if( OFF == sw_sql ){
							StringBuilder conn_sb = new StringBuilder( conn_s );
							// AppendKeyValuePair quotes the user and password values as the
							// connection string format needs; this only runs when a new connection
							// is opened.
							DbConnectionStringBuilder.AppendKeyValuePair( conn_sb, "User ID", user_id_s );
							DbConnectionStringBuilder.AppendKeyValuePair( conn_sb, "Password", z_mt_n.sql_char_s(passwd_si) );
							conn_sb.Append( ";" );
							conn_s = conn_sb.ToString();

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

						// After "BEGIN " any spaces are skipped, then TRAN is looked for. "BEGIN
						// TRAN" gives i = 7; other BEGIN texts run as SQL.
						if( z_n.starts_with_b( sql_s, "BEGIN " ) ){
							for( i = 6; z_n.length( sql_si ) > i; i++ ){
								if( z_n.get_c( sql_si, i ) != ' ' ){
									break;
								}
							}
							if( z_n.starts_with_b( z_n.substring_s( sql_s, i ), "TRAN" ) ){
								// A second BEGIN TRAN while one is open is ignored and still
								// reports success.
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
						// The keyword must be followed by a space to be handled locally; otherwise
						// the text is executed on the server.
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

						// Text is assigned before param_v so parameters are prepared for this
						// statement.
						Command_n.CommandText = sql_si;
						z_mt_n.sql_n.param_v(Command_n);
						Command_n.Connection = Connection_n;

						exception_s = "ExecuteReader()";
						DataReader_n = Command_n.ExecuteReader();

						z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
						z_n.db_error_s = "";
						z_n.db_i_error_s = "";

						// p chooses the work of each pass: 0 reads a result set's schema and then
						// a row, 1 reads a row, 2 converts one column. With 3 columns and 2 rows,
						// the passes go schema and row 1, two more columns, p = 1, row 2, and so
						// on until Read and NextResult both fail.
						for( int j = 0, k = 1, m = 2, n = 0, p = 0; true; ){
						if( j >= p ){
								//result 読み込み（列数毎）

							z_n.db_column_cnt = 0;

							z_n.db_column_cnt = DataReader_n.FieldCount;

							// The first result set's column count is kept in n, and any later set
							// with a different count ends the call with an error. A first set with
							// zero columns leaves n at 0, so the next set defines it.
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
							// db_cancel is set to the first column named Z_CANCEL, ignoring case,
							// or -1.
							for( i = 0; z_n.db_column_cnt > i; i++ ){
								if( z_n.equal_b( z_n.upper_s( DataReader_n.GetName(i) ), "Z_CANCEL" ) ){
										z_n.db_cancel = i;
										break;
								}
							}

							// RecordsAffected below zero adds nothing; the total spans every
							// result set.
							z_n.db_affected_cnt += ( 0 <= DataReader_n.RecordsAffected ? DataReader_n.RecordsAffected : 0 );
						}

						exception_s = "Read()";

						if( k >= p ){
							//record 読み込み（行数毎）

							if( 0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt ){
								return fin();
							}

							// No more rows in this set: if another set follows, p = 0 re-reads
							// columns for it.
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

						// Past the last column, p = 1 so the next pass fetches another row.
						if( column >= z_n.db_column_cnt ){
								p = k;
								continue;
						}

						if( DataReader_n.IsDBNull( column ) ){
							s1 = "";
						} else if( -1 !=  z_n.index( dbtype_sx, DataReader_n.GetDataTypeName(column) ) ){
							s1 = z_n.date_time_s( DataReader_n.GetDateTime(column), 0 );
							// Only the type name DATE is cut to the first eight characters.
							if( z_n.equal_b( DataReader_n.GetDataTypeName(column), "DATE" ) ){
								s1 = z_n.substring_s( s1, 0, 8 );
							}
						} else {

							//byte 処理（バイナリデータ）

						s1 = z_n.trim_end_s( (DataReader_n.GetValue(column)) + "" );
						// A binary column is written as the decimal numbers of its bytes, three
						// digits each.
						if( z_n.equal_b( s1, "System.Byte[]" ) ){
							s1 = "";
							// The value is fetched again and cast, because only the string form
							// was tested.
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
								// tss.s receives the separator from csv_out_s; it is added between
								// fields, and the full line is written after the final column.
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
			catch (DB2Exception e)
			{
					// DB2 errors set the code fields before the common error path.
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

		private int error_set( String sql_si )
		{
				z_n.db_error_s = "" + z_n.db_c + "?";
				z_n.db_i_error_s = "ERROR";

				return error( sql_si );
		}

		private int error( String sql_si )
		{
				// err3_s keeps the SQL text only when sw_cgi is 0.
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
				// Close errors on the reader are swallowed, including when no reader exists yet.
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


		private void sql_error( DB2Exception e_ni )
		{
				z_n.err_s = "";
				z_n.db_i_error_s = "ERROR";

				z_n.err_s = e_ni.Message;
				// The code comes from the first entry of Errors, prefixed with db_c. With no
				// entries db_error_s stays "", so the result is ERROR.
				if( 0 < e_ni.Errors.Count ){
					z_n.db_error_s = "" + z_n.db_c + e_ni.Errors[0].NativeError;
				}

				if( z_n.equal_b( z_n.db_error_s, "I-454", "I-601" ) ){
						z_n.db_i_error_s = "EXIST";
				} else if( z_n.equal_b( z_n.db_error_s, "I-204" ) ){
						z_n.db_i_error_s = "NOT_EXIST";
				} else if( z_n.equal_b( z_n.db_error_s, "I-803" ) ){
						z_n.db_i_error_s = "DUPLICATE_KEY";
				}
		}


		/// <summary>
		/// Returns 0 on success, or SW_ERROR when the commit or rollback throws, and the open flag
		/// is always cleared.
		/// </summary>
		public int transaction( int commit_ii, String s_i )
		{
				int rc = 0;

				// Returns 0 with no work for NOT_TRANSACTION or when no transaction is open.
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
							z_n.err_s = ( z_n.COMMIT == commit_ii ? "Commit()" : "Rollback()" ) + ":" + z_n.message_s( e );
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
		/// Finishes any transaction first, then closes the connection, ignoring errors. Resetting
		/// sw_sql makes the next sql call rebuild the login string and reopen.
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
