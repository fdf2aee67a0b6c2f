/*
 * Runs SQL over one ODBC connection that stays open between calls to sql(). The connection is
 * closed and reopened when the user changes or, for some db_c values, when the restore database
 * changes. Each call either appends every column of every row to data_ai as strings or, for FILE
 * commands, writes each row as a CSV record through ii_write_l. BEGIN TRAN, COMMIT and ROLLBACK
 * texts drive an IDbTransaction instead of going to the driver. Every exit of sql() passes through
 * fin(), which closes the file and the reader and returns rc.
 */
using System;
using System.Data;
using System.Collections;

public class ii_sql2x_l {
	const int OFF = 0, ON = 1;

	/// <summary>
	/// sw_sql is ON while Connection_n is open, and sw_transaction is 1 while Transaction_n is
	/// pending.
	/// </summary>
	int sw_sql = 0, sw_transaction = 0;
	ii_z_l z_n;
	ii_z_mt_l z_mt_n;

	string user_id_s = "";
	string restore_db_s = "";
	string connection1_s = "", connection2_s = "";
	int rc = 0;
	int i, column;
	int sw_file;
	string out_s;
	/// <summary>
	/// Columns whose GetDataTypeName is in this list are read with GetDateTime and formatted by
	/// date_time_s.
	/// </summary>
	string[] dbtype_sx =
		{"date", "date_time", "timestamp", "timestamp with time zone", "timestamptz",
		"DATE", "DATETIME", "TIMESTAMP",
		 "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME", "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME"};

	/// <summary>
	/// Names the step in progress; it is prefixed to the message of any non-ODBC exception.
	/// </summary>
	string exception_s = "";

	IDbConnection Connection_n;
	IDbCommand Command_n;
	IDbTransaction Transaction_n;
	IDataReader DataReader_n;
	ii_write_l write_n;
	//
	public ii_sql2x_l(
		ii_z_l z_ni, ii_z_mt_l z_mt_ni)
	{
		z_n = z_ni;
		z_mt_n = z_mt_ni;
		//
		write_n = new ii_write_l(z_n);
		Connection_n = new System.Data.Odbc.OdbcConnection();
		//
		if (OFF != sw_sql) { close_v(z_n.COMMIT); }
		//
		// No driver is named, so the DEFAULT data source gives it (unixODBC does not fall back to it by itself)
		connection1_s = "DSN=DEFAULT;Server=" + z_n.server_name_s + ";";
		// With restore_db_s and connection2_s appended in sql(), server "S", system "X" and no
		// restore database give "DSN=DEFAULT;Server=S;Database=X;" before the login part.
		connection1_s = connection1_s + "Database=" + z_n.system_s;
		connection2_s = connection2_s + ";";
		//
		sw_sql = OFF;
	}
	//
	public int sql
		(ArrayList data_ai,
		string command_si, string user_id_si, string passwd_si, string sql_si,
		string file_si, string add_si, string encode_si)
	{
		rc = 0;
		z_n.db_cancel = -1;
		//
		z_n.db_error_s = "";
		z_n.db_i_error_s = "";
		//
		bool read;
		string ss;
		//
		try
		{
			// Only the "SQL" command clears data_ai, so other non-FILE commands append to what it
			// already holds.
			if (z_n.equal_b(command_si, "SQL")) { z_n.clear_v(data_ai); }
			//
			if (OFF != sw_sql &&
				(!z_n.equal_b(user_id_si, user_id_s) ||
				z_n.equal_b(z_n.db_c, 'I', 'D') && !z_n.equal_b(z_mt_n.restore_db_s, restore_db_s)))
			{
				close_v(z_n.COMMIT, "(CHANGE USER)");
			}
			//
			user_id_s = user_id_si;
			if (z_n.equal_b(z_n.db_c, 'I', 'D'))
			{
				restore_db_s = z_mt_n.restore_db_s;
				// The restore name is consumed here. On the next call it no longer matches
				// restore_db_s, so the connection is reopened without it, and a restore database
				// lasts for one call.
				z_mt_n.restore_db_s = "";
			}
			//
			z_mt_n.trace_v(0, ":sql(" +
				(!z_n.equal_b(restore_db_s, "") ? "[RESTORE_DB=" + restore_db_s + "]" : "") +
				user_id_s + ")" + sql_si);
			//
			string s = connection1_s + restore_db_s + connection2_s;
			//
			if (OFF == sw_sql)
			{
				//
				s = s + "UID=" + user_id_s + ";" +
					"PWD={" + passwd_si + "};";
				//
				exception_s = "ConnectionString";
				// ODBC's keywords for the login; the password is quoted in ODBC's braces.
				Connection_n.ConnectionString = s;
				//
				exception_s = "Open()";
				Connection_n.Open();
				//
				exception_s = "CreateComand()";
				Command_n = Connection_n.CreateCommand();
				Command_n.CommandTimeout = z_n.timeout_sql;
				sw_sql = ON;
			}
			//
			if (z_n.starts_with_b(command_si, "FILE"))
			{
				sw_file = ON;
				//
				if (!write_n.open_b(file_si, add_si, encode_si))
				{
					return error(sql_si);
				}
			}
			else
			{
				sw_file = OFF;
			}
			//
			string upper_s = z_n.upper_s(sql_si);
			//
			if (z_n.starts_with_b(upper_s, "BEGIN "))
			{
				// Spaces after "BEGIN " are skipped, so "BEGIN   TRAN" also matches. A BEGIN not
				// followed by TRAN falls through and runs as SQL.
				for (i = 6; z_n.length(sql_si) > i && ' ' == z_n.get_c(sql_si, i); ++i) { }
				//
				if (z_n.starts_with_b(z_n.substring_s(upper_s, i), "TRAN"))
				{
					// A BEGIN TRAN while one is already pending is ignored, not nested.
					if (0 == sw_transaction)
					{
						z_mt_n.trace_v(0, ":#####(BEGIN TRANSACTION)#####:");
						exception_s = "BeginTransaction()";
						Transaction_n = Connection_n.BeginTransaction();
						Command_n.Transaction = Transaction_n;
						//
						sw_transaction = 1;
					}
					//
					return fin();
				}
			}
			else if (z_n.starts_with_b(upper_s, "COMMIT "))
			{
				// The prefix includes the space, so a bare "COMMIT" is not caught here and goes to
				// the driver as SQL.
				if (0 != transaction(z_n.COMMIT, "")) { return error(sql_si); }
				//
				return fin();
			}
			else if (z_n.starts_with_b(upper_s, "ROLLBACK "))
			{
				if (0 != transaction(z_n.ROLLBACK, "")) { return error(sql_si); }
				//
				return fin();
			}
			//
			z_n.sql_old_s = z_n.sql_s;
			z_n.sql_s = sql_si;
			//
			Command_n.CommandText = sql_si;
			z_mt_n.sql_n.param_v(Command_n);
			Command_n.Connection = Connection_n;
			//
			exception_s = "ExecuteReader()";
			DataReader_n = Command_n.ExecuteReader();
			//
			//
			z_n.db_record_cnt = z_n.db_column_cnt = z_n.db_affected_cnt = 0;
			z_n.db_error_s = "";
			z_n.db_i_error_s = "";
			//
			// step: 0 = new result set, 1 = next row, 2 = next column
			int step = 0;
			z_n.db_column_cnt = 0;
			for (int column_cnt = 0; ; )
			{
				if (0 == step)
				{
					z_n.db_column_cnt = DataReader_n.FieldCount;
					// The first result set with columns fixes the count, and a later set with a
					// different count fails. For example, 3 then 2 gives "column count error
					// (3!=2)".
					if (0 == column_cnt) { column_cnt = z_n.db_column_cnt; }
					else if (column_cnt != z_n.db_column_cnt)
					{
						z_n.err_s = "column count error (" + column_cnt + "!=" + z_n.db_column_cnt + ")";
						return error(sql_si);
					}
					//
					exception_s = "getGetName(...)";
					//
					z_n.db_cancel = -1;
					// db_cancel gets the index of the first column named Z_CANCEL in any letter
					// case, or stays -1.
					for (i = 0; z_n.db_column_cnt > i; ++i)
					{
						if (z_n.equal_b(z_n.upper_s(DataReader_n.GetName(i)), "Z_CANCEL"))
						{
							z_n.db_cancel = i;
							break;
						}
					}
					z_n.db_affected_cnt += 0 <= DataReader_n.RecordsAffected ? DataReader_n.RecordsAffected : 0;
				}
				//
				exception_s = "Read()";
				//
				if (1 >= step)
				{
					// A sql_limit of 0 means no limit. Otherwise reading stops once that many rows
					// have been counted across all result sets, and fin() resets the limit to 0.
					if (0 != z_n.sql_limit && z_n.sql_limit <= z_n.db_record_cnt)
					{
						return fin();
					}
					//
					read = DataReader_n.Read();
					if (!read)
					{
						exception_s = "NextResult()";
						if (DataReader_n.NextResult()) { step = 0; continue; }
						//
						return fin();
					}
					//
					++z_n.db_record_cnt;
					column = 0;
					out_s = "";
				}
				//
				if (column >= z_n.db_column_cnt) { step = 1; continue; }
				//
				if (DataReader_n.IsDBNull(column)) { ss = ""; }
				else if (-1 != z_n.index(dbtype_sx, DataReader_n.GetDataTypeName(column)))
				{
					ss = z_n.date_time_s(DataReader_n.GetDateTime(column), 0);
					if (z_n.equal_b(DataReader_n.GetDataTypeName(column), "DATE"))
					{
						ss = z_n.substring_s(ss, 0, 8);
					}
				}
				else
				{
					ss = z_n.trim_end_s(DataReader_n.GetValue(column).ToString());
					// Binary columns stringify as "System.Byte[]". Their bytes are written as
					// three-digit decimal numbers run together, so {1,23} gives "001023".
					if (z_n.equal_b(ss, "System.Byte[]"))
					{
						ss = "";
						byte[] ax = (byte[])DataReader_n.GetValue(column);
						for (int j = 0; j < z_n.length(ax); j++) { ss = ss + z_n.to_string_s((int)ax[j], 3); }
					}
				}
				++column;
				//
				if (OFF == sw_file)
				{
					// Values go into data_ai flat, row after row, so a caller splits them by
					// db_column_cnt.
					z_n.add_v(data_ai, ss);
					step = 2;
					continue;
				}
				//
				{
					ii_zz_l zz_n = new ii_zz_l();
					// The text that csv_out_s leaves in zz_n.s is added after every column but the
					// last. The finished row is then written as one record.
					out_s = out_s + z_n.csv_out_s(zz_n, ss, file_si);
					if (column != z_n.db_column_cnt)
					{
						out_s = out_s + zz_n.s;
					}
					else if (!write_n.write_b(out_s)) { return error(sql_si); }
				}
				step = 2;
			}
		}
		catch (System.Data.Odbc.OdbcException e_i)
		{
			sql_error(e_i);
			return error(sql_si);
		}
		catch (Exception e_i)
		{
			z_n.err_s = exception_s + ":" + z_n.message_s(e_i);
			return error(sql_si);
		}
	}
	int error_set(string sql_si)
	{
		// db_error_s becomes db_c followed by "?".
		z_n.db_error_s = "" + z_n.db_c + "?";
		z_n.db_i_error_s = "ERROR";
		//
		return error(sql_si);
	}
	int error(string sql_si)
	{
		// The failing SQL text is kept in err3_s only when sw_cgi is 0.
		rc = z_n.SW_ERROR;
		//
		if (0 == z_n.sw_cgi) { z_n.err3_s = sql_si; }
		else { z_n.err3_s = ""; }
		//
		return fin();
	}
	int fin()
	{
		// Closing the writer does nothing when no file is open. Errors from closing the reader are
		// dropped.
		write_n.close_v();
		//
		z_n.sql_limit = 0;
		//
		try { DataReader_n.Close(); } catch (Exception e_i) { }
		//
		return rc;
	}
	//
	void sql_error(System.Data.Odbc.OdbcException e_ni)
	{
		z_n.err_s = "";
		//
		z_n.db_i_error_s = "ERROR";
		//
		z_n.err_s = e_ni.Message;
		if (0 < e_ni.Errors.Count)
		{
			// db_error_s becomes db_c followed by the native error number of the first ODBC error.
			z_n.db_error_s = "" + z_n.db_c + e_ni.Errors[0].NativeError;
		}
		//
		if (z_n.equal_b("" + z_n.db_c + "0", z_n.db_error_s) &&
			z_n.starts_with_b(e_ni.Message, "ORA-"))
		{
			int li;
			// When that number is 0 and the message starts "ORA-", the code is taken from the text
			// instead. "ORA-00942: ..." skips the zeros to index 6, finds ':' at 9 and gives db_c
			// + "942". If only zeros or no colon follow, db_c + "0" stays.
			for (li = 4; e_ni.Message.Length > li; ++li)
			{
				if ('0' != e_ni.Message[li]) { break; }
			}
			if (e_ni.Message.Length <= li) { return; }
			int incoloni = z_n.index(e_ni.Message, ':', li);
			if (-1 == incoloni) { return; }
			z_n.db_error_s = "" + z_n.db_c + z_n.substring_s(e_ni.Message, li, incoloni - li);
		}
	}
	public int transaction(int commit_ii, string s_i)
	{
		int rc = 0;
		// NOT_TRANSACTION leaves any pending transaction untouched and returns 0.
		if (z_n.NOT_TRANSACTION == commit_ii) { return 0; }
		//
		if (1 == sw_transaction)
		{
			try
			{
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
			catch (Exception e_i) { z_n.err_s = z_n.message_s(e_i); rc = z_n.SW_ERROR; }
			// The transaction counts as finished even if Commit or Rollback throws.
			sw_transaction = 0;
		}
		return rc;
	}
	public void close_v(int commit_ii)
	{
		close_v(commit_ii, "");
	}
	public void close_v(int commit_ii, string s_i)
	{
		// The pending transaction is finished with commit_ii before the connection closes. sw_sql
		// then goes OFF, so the next sql() opens a new connection with the login it is given.
		transaction(commit_ii, s_i);
		if (OFF != sw_sql)
		{
			try { Connection_n.Close(); } catch (Exception e_i) { }
		}
		sw_sql = OFF;
	}
}
