/*
 * Runs SQL text against a Symfoware database over one cached connection. Results come back either
 * as a flat list of strings in data_ai or as rows written to a file through ii_write_l. sql()
 * opens the connection on demand, reconnects when the user or restore database changes, and
 * handles BEGIN TRAN, COMMIT and ROLLBACK itself. Any other statement is executed and every result
 * set is read one column value per loop pass. Counts and error codes go to fields of the shared
 * ii_z_l object, and sql() returns 0 or z_n.SW_ERROR. close_v ends any open transaction and drops
 * the connection.
 */
using System;
using Fujitsu.Symfoware.Client;
using System.Data;
using System.Collections;

public class ii_sql2f_l
{
	ii_z_l z_n;
	ii_z_mt_l z_mt_n;

	int i;
	int column;
	int sw_file;
	/// <summary>
	/// sw_sql is ON while the connection and its command are open; sw_transaction is 1 while
	/// Transaction_n is open and attached to the command.
	/// </summary>
	int sw_sql = 0, sw_transaction = 0;
	int OFF = 0, ON = 1;

	string user_id_s = "", out_s, restore_db_s = "";
	string connection1_s = "", connection2_s = "";
	IDbConnection Connection_n;
	IDbCommand Command_n;
	IDbTransaction Transaction_n;
	IDataReader DataReader_n;
	ii_write_l write_n;
	/// <summary>
	/// Type names whose values are read with GetDateTime and formatted by date_time_s rather than
	/// ToString.
	/// </summary>
	string[] dbtype_sx = {
		"date", "date_time", "timestamp", "timestamp with time zone", "timestamptz",
		"DATE", "DATETIME", "TIMESTAMP",
		"DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME"};
	int rc = 0;

	string exception_s = "";

	public ii_sql2f_l (ii_z_l z_ni, ii_z_mt_l z_mt_ni)
	{
		z_n = z_ni;
		z_mt_n = z_mt_ni;

		write_n = new ii_write_l(z_n);

		Connection_n = new Fujitsu.Symfoware.Client.SymfowareConnection();
		if (OFF != sw_sql) close_v(z_n.COMMIT);
		connection1_s = "Server=" + z_n.server_name_s + ";";
		// The database is "I_" plus system_s; sql() appends restore_db_s directly after it, and
		// the timeout and port follow.
		connection1_s = connection1_s + "Database=I_" + z_n.system_s;
		connection2_s = ";connect timeout=" + z_n.timeout_connect + ";Port=26551;";
		sw_sql = OFF;
	}

	public int sql (
			ArrayList data_ai, string command_si,
			string user_id_si, string passwd_si, string sql_si,
			string file_si, string add_si, string encode_si)
	{
		// Status in z_n is cleared on each call, so no earlier error or Z_CANCEL index remains.
		rc = 0;
		z_n.db_cancel = -1;
		z_n.db_error_s = "";
		z_n.db_i_error_s = "";

		string connection_s;
		string v_s;
		try {
			if (z_n.equal_b(command_si, "SQL")) z_n.clear_v(data_ai);
			// In the 'I'/'D' db_c case an empty pending name also counts as a change, so after a
			// call with a restore name the next call without one reconnects to the base database.
			if (OFF != sw_sql &&
					( ! z_n.equal_b(user_id_si, user_id_s) ||
					( z_n.equal_b(z_n.db_c, 'I', 'D') && ! z_n.equal_b(z_mt_n.restore_db_s, restore_db_s)))) {
				close_v(z_n.COMMIT, "(CHANGE USER)");
			}
			user_id_s = user_id_si;
			// The pending name is always taken, even when empty, and cleared in z_mt_n, so it
			// lasts one call.
			if (z_n.equal_b(z_n.db_c, 'I', 'D')) {
				restore_db_s = z_mt_n.restore_db_s;
				z_mt_n.restore_db_s = "";
			}

			z_mt_n.trace_v(0, ":sql(" + (z_n.equal_b(restore_db_s, "") ? "" : "[RESTORE_DB=" + restore_db_s + "]") + user_id_s + ")" + sql_si);

			connection_s = connection1_s + restore_db_s + connection2_s;
			// Credentials are added only when opening; the connection and command are reused until
			// close_v.
			if (OFF == sw_sql) {
				connection_s =  connection_s +
						"User ID=" + user_id_s + ";Password=" + passwd_si + ";";

				exception_s = "ConnectionString";
				Connection_n.ConnectionString = connection_s;
				exception_s = "Open()";
				Connection_n.Open();
				exception_s = "CreateComand()";
				Command_n = Connection_n.CreateCommand();
				Command_n.CommandTimeout = z_n.timeout_sql;
				sw_sql = ON;
			}
			if (z_n.starts_with_b(command_si, "FILE")) {
				sw_file = ON;
				if ( ! write_n.open_b(
						file_si, add_si, encode_si)) return error(sql_si);
			} else sw_file = OFF;

			v_s = z_n.upper_s(sql_si);

			// BEGIN followed by spaces and a word starting with "TRAN" opens a transaction once;
			// repeats while open are ignored.
			if (z_n.starts_with_b(v_s, "BEGIN ")) {
				i = 6;
				for (; i < z_n.length(sql_si); i++) {
					if (' ' != z_n.get_c(sql_si, i)) break;
				}
				if (z_n.starts_with_b(z_n.substring_s(v_s, i), "TRAN")) {
					if (0 == sw_transaction) {
						z_mt_n.trace_v(0, ":#####(BEGIN TRANSACTION)#####:");
						exception_s = "BeginTransaction()";
						Transaction_n = Connection_n.BeginTransaction();
						Command_n.Transaction = Transaction_n;
						sw_transaction = 1;
					}
					return fin();
				}
			}
			// The trailing space is required, so a bare "COMMIT" is sent to the database as SQL.
			if (z_n.starts_with_b(v_s, "COMMIT ")) {
				if (0 != transaction(z_n.COMMIT, "")) return error(sql_si);
				return fin();
			}
			if (z_n.starts_with_b(v_s, "ROLLBACK ")) {
				if (0 != transaction(z_n.ROLLBACK, "")) return error(sql_si);
				return fin();
			}

		    z_n.sql_old_s = z_n.sql_s;
		    z_n.sql_s = sql_si;
			Command_n.CommandText = sql_si;
			Command_n.Connection = Connection_n;
			exception_s = "ExecuteReader()";
			DataReader_n = Command_n.ExecuteReader();

			z_n.db_affected_cnt = z_n.db_column_cnt = z_n.db_record_cnt = 0;
			z_n.db_error_s = "";
			z_n.db_i_error_s = "";

			// r_status 0 reads result set metadata, ON reads the next row, FIRST converts the next
			// column of the current row.
			int r_status = 0, FIRST = 2;
			z_n.db_column_cnt = 0; int column_cnt_old = 0;

			for (;;) {
				if (r_status < ON) {
					z_n.db_column_cnt = DataReader_n.FieldCount;
					// All result sets must match the first nonzero column count, because their
					// rows share one output.
					if (0 == column_cnt_old) column_cnt_old = z_n.db_column_cnt;
					else if (column_cnt_old != z_n.db_column_cnt) {
						z_n.err_s = "column count error (" + column_cnt_old + "!=" + z_n.db_column_cnt + ")";
						return error(sql_si);
					}
					exception_s = "getGetName(...)";
					z_n.db_cancel = -1;
					for (i = 0; i < z_n.db_column_cnt; i++)
						if (z_n.equal_b(z_n.upper_s(DataReader_n.GetName(i)), "Z_CANCEL")) {
						z_n.db_cancel = i;
						break;
					}
					z_n.db_affected_cnt = z_n.db_affected_cnt + ((0 > DataReader_n.RecordsAffected) ? 0 : DataReader_n.RecordsAffected);
				}
				exception_s = "Read()";
				if (r_status < FIRST) {

					// With sql_limit 3, the check before the fourth Read returns; fin then resets
					// the limit to 0.
					if (z_n.sql_limit != 0 && z_n.sql_limit <= z_n.db_record_cnt) {
						return fin();
					}

					bool w_read;
					w_read = DataReader_n.Read();
					if ( ! w_read) {

						exception_s = "NextResult()";
						if (DataReader_n.NextResult()) {
							r_status = 0;
							continue;
						}
						return fin();
					}
					z_n.db_record_cnt ++;

					column = 0;
					out_s = "";
				}
				if (column >= z_n.db_column_cnt) {
					r_status = ON;
					continue;
				}

				if (DataReader_n.IsDBNull(column)) v_s = "";
				else if (-1 != z_n.index(dbtype_sx, DataReader_n.GetDataTypeName(column))) {
					v_s = z_n.date_time_s(DataReader_n.GetDateTime(column), 0);
					// Only the exact name "DATE" is cut to the first 8 characters.
					if (z_n.equal_b(DataReader_n.GetDataTypeName(column), "DATE")) v_s = z_n.substring_s(v_s, 0, 8);
				}
				else {
					v_s = z_n.trim_end_s(DataReader_n.GetValue(column).ToString());
					// Byte arrays become the decimal values of each byte in three digits,
					// e.g. {1, 23} gives "001023".
					if (z_n.equal_b(v_s, "System.Byte[]")) {
						v_s = "";
						byte[] w_bytes_a = (byte[]) DataReader_n.GetValue(column);
						for (int k = 0;  k < z_n.length(w_bytes_a); k++) {
							v_s += z_n.to_string_s((int) w_bytes_a[k], 3);
						}
					}
				}
				column ++;
				// Each row fills db_column_cnt consecutive entries of data_ai.
				if (OFF == sw_file) {
					z_n.add_v(data_ai, v_s);
					r_status = FIRST;
					continue;
				}

				ii_zz_l work_l = new ii_zz_l();
				out_s += z_n.csv_out_s(work_l, v_s, file_si);
				// The separator from work_l.s goes between columns; the row is written after its
				// last column.
				if (column != z_n.db_column_cnt) out_s += work_l.s;
				else if ( ! write_n.write_b(out_s)) return error(sql_si);
				r_status = FIRST;
			}
		}
		catch (SymfowareException e) {
			sql_error(e);
			return error(sql_si);
		}
		catch (Exception e) {
			// exception_s names the step that threw.
			z_n.err_s = exception_s + ":" + z_n.message_s(e);
			return error(sql_si);
		}
	}

	int error_set (string sql_si)
	{
		z_n.db_error_s = z_n.db_c + "?";
		z_n.db_i_error_s = "ERROR";
		return error(sql_si);
	}

	int error (string sql_si)
	{
		rc = z_n.SW_ERROR;
		// err3_s gets the SQL text only when sw_cgi is 0.
		if (0 == z_n.sw_cgi) z_n.err3_s = sql_si;
		else z_n.err3_s = "";
		return fin();
	}
	/// <summary>
	/// Shared exit: closes the output file, resets sql_limit, closes the reader ignoring any
	/// failure, and returns rc.
	/// </summary>
	int fin ()
	{
		write_n.close_v();
		z_n.sql_limit = 0;
		try {
			DataReader_n.Close();
		}
		catch (Exception) {}
		return rc;
	}
	/// <summary>
	/// Joins the messages of all errors in order; the code comes from the last error with db_c in
	/// front, and the comparisons below expect names like "F-3003".
	/// </summary>
	void sql_error (SymfowareException e_ni)
	{
		z_n.err_s = "";
		z_n.db_i_error_s = "ERROR";
		for (i = 0; i < e_ni.Errors.Count; i++) z_n.err_s = z_n.err_s + e_ni.Errors[i].Message;
		z_n.db_error_s = z_n.db_c + e_ni.Errors[i - 1].Number.ToString();

		if (z_n.equal_b(z_n.db_error_s, "F-3003", "F-3100", "F-3505", "F-4061", "F-4675")) z_n.db_i_error_s = "EXIST";
		else if (z_n.equal_b(z_n.db_error_s, "F-3101", "F-3600")) z_n.db_i_error_s = "NOT_EXIST";
		else if (z_n.equal_b(z_n.db_error_s, "F-???")) z_n.db_i_error_s = "DUPLICATE_KEY";
	}

	/// <summary>
	/// COMMIT commits, and any other value except NOT_TRANSACTION rolls back; with no open
	/// transaction it returns 0 at once.
	/// </summary>
	public int transaction (int commit_ii, string s_i)
	{
		int rc = 0;
		if (z_n.NOT_TRANSACTION == commit_ii) return 0;

		if (1 == sw_transaction) {
			try {
				if (z_n.COMMIT == commit_ii) {
					z_mt_n.trace_v(0, ":#####(COMMIT TRANSACTION)" + s_i + "#####:");
					Transaction_n.Commit();
				}
				else {
					z_mt_n.trace_v(0, ":#####(ROLLBACK TRANSACTION)" + s_i + "#####:");
					Transaction_n.Rollback();
				}
			}
			catch (Exception e) {
				z_n.err_s = "Commit()/Rollback():" + z_n.message_s(e);
				rc = z_n.SW_ERROR;
			}
			// The flag is cleared even on failure, so the next BEGIN TRAN starts fresh.
			sw_transaction = 0;
		}
		return rc;
	}

	public void close_v (int commit_ii)
	{
		close_v(commit_ii, "");
	}

	/// <summary>
	/// Ends the transaction as commit_ii says, then closes the connection, ignoring close errors;
	/// the next sql() reconnects.
	/// </summary>
	public void close_v (int commit_ii, string s_i)
	{
		transaction(commit_ii, s_i);
		if (OFF != sw_sql) {
			try {
				Connection_n.Close();
			}
			catch (Exception) {}
		}
		sw_sql = OFF;
	}
}
