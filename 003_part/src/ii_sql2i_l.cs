/*
 * Runs SQL text over a DB2 connection that stays open across calls, and collects the result rows
 * as strings in an ArrayList or as delimited lines written through ii_write_l. The sql method
 * connects on first use and reconnects after a change of user id or restore database. It handles
 * BEGIN TRAN, COMMIT and ROLLBACK with the provider's transaction object and runs all other
 * statements through a reader that walks every result set one column per loop pass. Each return
 * passes through fin, after error where a failure occurred, which closes the writer and reader and
 * resets sql_limit. transaction and close_v end the transaction and the connection.
 */
using System;
using System.Data;
using System.Collections;

public class ii_sql2i_l {

	private ii_z_l z_n;
	private ii_z_mt_l z_mt_n;

	/// <summary>
	/// sw_sql tracks whether Connection_n is open and sw_transaction whether Transaction_n is
	/// active; code elsewhere compares them to OFF/ON or 0/1.
	/// </summary>
	private int sw_sql = 0, sw_transaction = 0;
	private int i, OFF = 0, ON = 1;
	/// <summary>
	/// column and out_s carry the current column and the pending output line from one loop pass of
	/// sql to the next.
	/// </summary>
	private int column, sw_file;
	private string out_s;

	// ConnectionString settings
	private string user_id_s = "";

	// 20090511
	// SPECIAL
	private string restore_db_s = "";

	/// <summary>
	/// The base connection string is connection1_s, then restore_db_s, then connection2_s; the user
	/// id and password are added when connecting.
	/// </summary>
	private string connection1_s = "", connection2_s = "";
	
	//####################################
	// DB2 .NET Data provider
	//####################################
	// DB2 for .NET connection
	private System.Data.IDbConnection Connection_n;
	private System.Data.IDbCommand Command_n;
	private System.Data.IDbTransaction Transaction_n;
	/// <summary>
	/// DataReader_n is replaced by each ExecuteReader and closed in fin; before the first query it
	/// is null.
	/// </summary>
	private System.Data.IDataReader DataReader_n;

	// for write
	private ii_write_l write_n;

	/// <summary>
	/// Type names from GetDataTypeName that are read with GetDateTime and formatted by date_time_s.
	/// </summary>
	private string[] dbtype_sx = {
		"date",
		"date_time",
		"timestamp",
		"timestamp with time zone", // PostgreSQL
		"timestamptz",
		"DATE",
		"DATETIME",
		"TIMESTAMP",
		"DBTYPE_DATE",
		"DBTYPE_DBDATE",
		"DBTYPE_DBTIME",
		"DBTYPE_DBTIMESTAMP",
		"DBTYPE_FILETIME"
	};

	/// <summary>
	/// rc is the value sql returns, reset per call and set to SW_ERROR by error. exception_s labels
	/// the current provider step for messages from non-provider exceptions.
	/// </summary>
	private int rc = 0;
	private string exception_s = "";
	public ii_sql2i_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni) {

		z_n = z_ni; z_mt_n = z_mt_ni;

		//####################################
		// DB2 DotNet Provider
		//####################################
		write_n = new ii_write_l(z_n);

		//####################################
		// DB2 DotNet Provider
		//####################################
		Connection_n = new IBM.Data.DB2.DB2Connection();

		// disconnect
		if (OFF != sw_sql) close_v(z_n.COMMIT);

		connection1_s = "Server=" + z_n.server_name_s + ";";

		// This replaces the Server form assigned just above. The host is followed by a colon and
		// instance_s, or by 50000 when instance_s is empty, and the database name is I_ followed
		// by system_s. restore_db_s is appended directly after the name, so system_s ABC with
		// restore_db_s X gives Database=I_ABCX.
		connection1_s = "Server=" + z_n.server_name_s + ":" + (z_n.equal_b(z_n.instance_s,"") ? "50000" : z_n.instance_s) + ";Database=I_" + z_n.system_s;

		// The leading semicolon ends the Database value, and the connect timeout comes from
		// timeout_connect.
		connection2_s =
			";Connect Timeout=" + z_n.timeout_connect + ";"
		;

		sw_sql = OFF;
	}

	public int sql(System.Collections.ArrayList data_ai, string command_si, string user_id_si, string passwd_si, string sql_si, string file_si, string add_si, string encode_si) {

		// Per-call reset. db_cancel -1 means no Z_CANCEL column is known yet, and the error texts
		// from an earlier call are cleared.
		rc = 0;
		z_n.db_cancel = -1;
		z_n.db_error_s = "";
		z_n.db_i_error_s = "";

		try {

			//#######################
			// command
			//#######################

			if (z_n.equal_b(command_si, "SQL")) z_n.clear_v(data_ai);

			// close for change user_id_s
			if (OFF != sw_sql && (!z_n.equal_b(user_id_si, user_id_s) || z_n.equal_b(z_n.db_c, 'I', 'D') && !z_n.equal_b(z_mt_n.restore_db_s, restore_db_s))) {
				close_v(z_n.COMMIT, "(CHANGE USER)");
			}
			user_id_s = user_id_si;

			// special for restore_db
			if (z_n.equal_b(z_n.db_c, 'I', 'D')) {

				// The restore database is moved out of z_mt_n and cleared there, so it affects
				// only the connection made from this call.
				restore_db_s = z_mt_n.restore_db_s;
				z_mt_n.restore_db_s = "";
			}

			z_mt_n.trace_v(0, ":sql(" + (z_n.equal_b(restore_db_s,"") ? "" : "[RESTORE_DB=" + restore_db_s + "]") + user_id_s + ")" + sql_si);

			// ConnectionString
			string sConnectionString = connection1_s + restore_db_s + connection2_s;

			//#######################
			// connect
			//#######################

			if (OFF == sw_sql) {

				// CONNECTION STRING
				string c = sConnectionString;
				c += "User ID=" + user_id_s + ";";
				// The password passes through z_mt_n.sql_char_s, while the user id is added
				// unchanged. Both are used only when sw_sql is OFF.
				c += "Password=" + z_mt_n.sql_char_s(passwd_si) + ";";

				//####################################
				// DB2 DotNet Provider
				//####################################
				exception_s = "ConnectionString";
				Connection_n.ConnectionString = c;

				// connect
				exception_s = "Open()";
				Connection_n.Open();
				exception_s = "CreateComand()";
				// The command is created once per connection and reused, keeping its timeout and
				// Transaction across calls.
				Command_n = Connection_n.CreateCommand();

				// timeout
				Command_n.CommandTimeout = z_n.timeout_sql;
				sw_sql = ON;

			}

			//#######################
			// command
			//#######################

			// file
			if (z_n.starts_with_b(command_si, "FILE")) {
				 sw_file = ON;
				// In FILE mode, an output file that fails to open ends the call with an error
				// before the SQL runs.
				if (!write_n.open_b(
					file_si
					, add_si
					, encode_si
				)) return error(sql_si);
			}
			else sw_file = OFF;

			// upper
			string upper_sql_s = z_n.upper_s(sql_si);

 			if (z_n.starts_with_b(upper_sql_s, "BEGIN ")) {

				// Scanning starts just past "BEGIN ", skipping spaces. For example, BEGIN TRAN
				// gives i = 6 and the text TRAN, so a transaction starts. BEGIN with any other
				// word is executed as SQL.
				i = 6;
				for (; z_n.length(sql_si) > i; i ++) if (' ' != z_n.get_c(sql_si, i)) break;

				if (z_n.starts_with_b(z_n.substring_s(upper_sql_s, i), "TRAN")) { // TRAN OR TRANSACTION

					// A second BEGIN while a transaction is active changes nothing and still
					// returns rc.
					if (0 == sw_transaction) {

						z_mt_n.trace_v(0, ":#####" + "(BEGIN TRANSACTION)" + "#####:");

						//#############################################################
						// DB2 DotNet Provider
						//#############################################################
						exception_s = "BeginTransaction()";
						Transaction_n = Connection_n.BeginTransaction();
						Command_n.Transaction = Transaction_n;

						sw_transaction = ON;
					}

					return fin();
				}
			}

			// The trailing space is part of the match, so only COMMIT or ROLLBACK followed by more
			// text is handled here. With no open transaction, the call succeeds without doing
			// anything.
			if (z_n.starts_with_b(upper_sql_s, "COMMIT ")) {
				if (0 != transaction(z_n.COMMIT, "")) return error(sql_si);
				return fin();
			}

			if (z_n.starts_with_b(upper_sql_s, "ROLLBACK ")) {
				if (0 != transaction(z_n.ROLLBACK, "")) return error(sql_si);
				return fin();
			}

			// command
			z_n.sql_old_s = z_n.sql_s;
			// sql_old_s keeps the previous statement before sql_s and the command text are
			// replaced.
			z_n.sql_s = sql_si;
			Command_n.CommandText = sql_si;
			Command_n.Connection = Connection_n;

			// SELECT CALL
			exception_s = "ExecuteReader()";
			// All other statements run through ExecuteReader, including those returning no rows,
			// whose effect shows only in RecordsAffected.
			DataReader_n = Command_n.ExecuteReader();

			z_n.db_error_s = "";
			z_n.db_i_error_s = "";

			// sw selects the work of each pass: OUT_NEW takes a new result set's metadata, DATA
			// reads a new row, and DATA_NEW emits the next column of the current row.
			int
				OUT_NEW = 0,
				DATA = 1,
				DATA_NEW = 2,
				sw = OUT_NEW;

			z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0;
			z_n.db_column_cnt = 0;
			int column_cnt = 0;
			string s_d;
			while (true) {

				//#######################
				// SQL START
				//#######################
				if (OUT_NEW == sw) {

					z_n.db_column_cnt = DataReader_n.FieldCount;

					// Later result sets must match the first set's column count. For example, 2
					// columns then 3 gives "column count error (2!=3)" and ends the call with an
					// error.
					if (0 == column_cnt) column_cnt = z_n.db_column_cnt;
					else if (column_cnt != z_n.db_column_cnt) {
						z_n.err_s = "column count error (" + column_cnt + "!=" + z_n.db_column_cnt + ")";
						return error(sql_si);
					}

					//####################################
					// DB2 DotNet Provider
					//####################################
					exception_s = "getGetName(...)";

					z_n.db_cancel = -1;
					// db_cancel is set per result set to the first column whose name, upper-cased,
					// is Z_CANCEL, or stays -1.
					for (i = 0; z_n.db_column_cnt > i; i ++) if (z_n.equal_b(z_n.upper_s(DataReader_n.GetName(i)), "Z_CANCEL")) {
						z_n.db_cancel = i;
						break;
					}

					// Negative RecordsAffected values add nothing; for example, 4 then -1 gives a
					// total of 4.
					z_n.db_affected_cnt += 0 > DataReader_n.RecordsAffected ? 0 : DataReader_n.RecordsAffected;
				}

				//####################################
				// .NET Framework
				//####################################
				exception_s = "Read()";

				//#######################
				// READ DATA
				//#######################
				if (DATA_NEW != sw) {

					//#######################
					// LIMIT
					//#######################
					if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt) return fin();

					//#####################################
					// DB2 DotNet Provider
					// NextResult = false -> false
					//#####################################
					bool read_b = DataReader_n.Read();

					//#####################################
					// DB2 DotNet Provider
					// NextResult
					// (table1, table2 => table1 => table2)
					// (table2, table1 => table2 => table1)
					//#####################################
					if (!read_b) {
						exception_s = "NextResult()";
						// An exhausted result set moves the reader to the next set, and metadata
						// is read again. With no set left, the call returns rc.
						if (DataReader_n.NextResult()) {
							sw = OUT_NEW;
							continue;
						}
						return fin();
					}

					// Rows are counted over all result sets, and the limit is checked before each
					// Read, so a sql_limit of 5 returns after 5 rows. fin clears sql_limit
					// afterwards.
					z_n.db_record_cnt ++;
					column = 0;
					out_s = "";
				}

				//#######################
				// MOST SLOW NODE
				//#######################
				if (!(column < z_n.db_column_cnt)) {
					// Once every column of the row is emitted, the next pass reads a new row.
					sw = DATA;
					continue;
				}

				// A NULL column is returned as an empty string.
				if (DataReader_n.IsDBNull(column)) {

					// NULL
					s_d = "";

				}
				else if (-1 != z_n.index(dbtype_sx, DataReader_n.GetDataTypeName(column))) {

					// DATETIME
					s_d = z_n.date_time_s(DataReader_n.GetDateTime(column), 0);

					// An exact DATE type name keeps only the first 8 characters of the formatted
					// text.
					if (z_n.equal_b(DataReader_n.GetDataTypeName(column), "DATE")) s_d = z_n.substring_s(s_d, 0, 8);

				}
				else {

					// BYTE[]
					s_d = z_n.trim_end_s(DataReader_n.GetValue(column).ToString());

					//####################
					// IBM MISTAKE
					// CHAR VARYING -> Byte[]
					//####################
					if (z_n.equal_b(s_d, "System.Byte[]")) {

						// ToString of a byte array yields its type name, so the value is rebuilt
						// byte by byte, three digits each.
						s_d = "";
						byte[] byte_bx = (byte[])DataReader_n.GetValue(column);
						int j;

						for (j = 0; j < z_n.length(byte_bx); j ++) {
							s_d += z_n.to_string_s(byte_bx[j], 3);
						}
					}

				}

				column ++;

				//#######################
				// ARRAY LIST
				//#######################
				if (OFF == sw_file) {
					// In list mode, each column value is a separate entry, with no marker between
					// rows.
					z_n.add_v(data_ai, s_d);
					sw = DATA_NEW;
				}

				//#######################
				// FILE
				//#######################
				else {

					// zz_j.s, set by csv_out_s, is appended after every column except the last.
					// The finished line is written once column equals db_column_cnt, and a write
					// failure returns an error.
					ii_zz_l zz_j = new ii_zz_l();
					out_s += z_n.csv_out_s(zz_j, s_d, file_si);
					if (column != z_n.db_column_cnt) out_s += zz_j.s;
					else if (!write_n.write_b(out_s)) return error(sql_si);

					sw = DATA_NEW;
				}
			}
		} catch (IBM.Data.DB2.DB2Exception e) { // ERROR CODE

			// DB2 exceptions are classified by sql_error. Any other exception stores exception_s
			// and the message, for example ExecuteReader():message.
			sql_error(e);

			return error(sql_si);

		} catch (System.Exception e) {

			// DataException
			z_n.err_s = exception_s + ":" + z_n.message_s(e);

			return error(sql_si);
		}
	}

	private int error_set(string sql_si) {
		// Records an unclassified error, db_c followed by ?, then takes the common error path.
		z_n.db_error_s = z_n.db_c + "?";
		z_n.db_i_error_s = "ERROR";
		return error(sql_si);
	}

	private int error(string sql_si) {

		// The failing SQL is kept in err3_s only when sw_cgi is 0.
		rc = z_n.SW_ERROR;
		if (0 == z_n.sw_cgi) z_n.err3_s = sql_si;
		else z_n.err3_s = "";

		return fin();
	}

	private int fin() {

		// Every return of sql ends here. Exceptions from closing the reader are swallowed, which
		// covers a reader that is still null or already closed.
		write_n.close_v();

		//#################################
		// RESET
		//#################################
		z_n.sql_limit = 0;

		try {
			DataReader_n.Close();
		} catch (System.Exception) {
		}

		return rc;
	}

	private void sql_error(IBM.Data.DB2.DB2Exception e_ni) {

		z_n.err_s = "";

		z_n.db_i_error_s = "ERROR";

		// LOG
		z_n.err_s = e_ni.Message;
		if (0 < e_ni.Errors.Count) z_n.db_error_s = z_n.db_c + e_ni.Errors[0].NativeError.ToString();

		if (z_n.equal_b(z_n.db_error_s, "I-454", "I-601")) z_n.db_i_error_s =	 "EXIST";
		else if (z_n.equal_b(z_n.db_error_s, "I-204")) z_n.db_i_error_s ="NOT_EXIST";
		else if (z_n.equal_b(z_n.db_error_s, "I-803")) z_n.db_i_error_s =	 "DUPLICATE_KEY";
	}

	public int transaction(int commit_ii, string s_i) {

		int rc_i = 0;

		// NOT_TRANSACTION returns 0 at once, leaving any open transaction in place.
		if (z_n.NOT_TRANSACTION == commit_ii) return 0;

		//#############################################
		if (1 == sw_transaction) {

			try { // ERROR ACCEPT

				// COMMIT
				if (z_n.COMMIT == commit_ii) {

					z_mt_n.trace_v(0, ":#####" + "(COMMIT TRANSACTION)" + s_i + "#####:");

					//####################################
					// DB2 DotNet Provider
					//####################################
					Transaction_n.Commit();

				}
				// ROLLBACK
				else {

					// Every commit_ii value except COMMIT and NOT_TRANSACTION leads here and rolls
					// back.
					z_mt_n.trace_v(0, ":#####" + "(ROLLBACK TRANSACTION)" + s_i + "#####:");

					//####################################
					// DB2 DotNet Provider
					//####################################
					Transaction_n.Rollback();
				}
			} catch (System.Exception e_i) {
				z_n.err_s = z_n.message_s(e_i);
				rc_i = z_n.SW_ERROR;
			}
			// The transaction flag is cleared whether or not Commit or Rollback succeeded; a
			// failure returns SW_ERROR with the message in err_s.
			sw_transaction = 0;
		}
		return rc_i;
	}

	public void close_v(int commit_ii) {

		close_v(commit_ii, "");
	}

	public void close_v(int commit_ii, string s_i) {

		// transaction
		transaction(commit_ii, s_i);

		// connect
		if (OFF != sw_sql) {
			// Close failures are ignored, and sw_sql is reset in all cases so the next sql call
			// opens a fresh connection.
			try {

				//####################################
				// DB2 DotNet Provider
				//####################################
				Connection_n.Close();

			} catch (System.Exception ) { // ERROR ACCEPT
			}
		}
		sw_sql = OFF;
	}

}
