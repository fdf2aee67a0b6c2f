// Shared base of the stand-ins for the vendor database clients (Oracle.DataAccess, IBM.Data.DB2,
// Fujitsu.Symfoware.Client, Hitachi.HiRDB): connection, command, transaction and reader that hand
// on to this machine's PostgreSQL through Npgsql 4.1.3.1, which the build references. Each vendor
// file only derives its classes from these and turns Npgsql's errors into its own exception.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace ii_stub_pg
{
	//---------------------------------------------------------------------*
	//	Connection: the vendor's connection string is mapped to Npgsql's
	//---------------------------------------------------------------------*
	public class pg_connection_l : DbConnection
	{
		public readonly NpgsqlConnection pg_n = new NpgsqlConnection();
		string connection_s = "";

		// Vendor exception for an Npgsql error (the vendor connection overrides this)
		public virtual Exception error_n(NpgsqlException e_ni) { return e_ni; }

		public T run<T>(Func<T> f_ni)
		{
			try { return f_ni(); }
			catch (NpgsqlException e_n) { throw error_n(e_n); }
		}
		public void run(Action f_ni) { run(() => { f_ni(); return 0; }); }

		// The three error kinds the callers sort by, from PostgreSQL's SQLSTATE (same codes as
		// ii_sql2p_l): 1 already exists, 2 does not exist, 3 duplicate key, 0 anything else.
		public static int kind_i(NpgsqlException e_ni)
		{
			string s = (e_ni as PostgresException)?.SqlState ?? "";
			// Only these SQLSTATEs get a kind, and every other error is kind 0. The vendor
			// exception then carries one catch-all number, unlike the vendor clients, which report
			// a specific code for each error.
			return Array.IndexOf(new[] { "42710", "42P06", "42P07" }, s) >= 0 ? 1
				: Array.IndexOf(new[] { "3F000", "42704", "42883", "42P01" }, s) >= 0 ? 2
				: s == "23505" ? 3 : 0;
		}

		// Host and port come from II_STUB_PG_HOST / II_STUB_PG_PORT; user, password and timeout
		// from the vendor's keys; the database from Database, or from Data Source (an Oracle
		// descriptor gives its SERVICE_NAME), lower-cased like ii_sql2p_l's "i_" names. Without
		// one, Npgsql uses the user name.
		static string pg_s(string s_si)
		{
			DbConnectionStringBuilder v_n = new DbConnectionStringBuilder { ConnectionString = s_si };
			string get_s(params string[] k_sx)
			{
				foreach (string k_s in k_sx)
					if (v_n.TryGetValue(k_s, out object o_n))
						return o_n.ToString();
				return "";
			}
			NpgsqlConnectionStringBuilder p_n = new NpgsqlConnectionStringBuilder();
			p_n.Host = Environment.GetEnvironmentVariable("II_STUB_PG_HOST") ?? "localhost";
			// Host and port come from the environment, defaulting to localhost:5432. The vendor's
			// Data Source, or the SERVICE_NAME in it, is read only as a database name, unlike the
			// vendor clients, which connect to the server that Data Source names.
			p_n.Port = int.Parse(Environment.GetEnvironmentVariable("II_STUB_PG_PORT") ?? "5432");
			p_n.Username = get_s("User ID", "userid");
			p_n.Password = get_s("Password");
			string db_s = get_s("Database", "Data Source");
			Match m_n = Regex.Match(db_s, @"SERVICE_NAME\s*=\s*([^)\s]+)", RegexOptions.IgnoreCase);
			db_s = m_n.Success ? m_n.Groups[1].Value : db_s;
			if (db_s != "")
				p_n.Database = db_s.ToLowerInvariant();
			if (get_s("Connect Timeout") != "")
				p_n.Timeout = Math.Min(1024, int.Parse(get_s("Connect Timeout")));
			return p_n.ConnectionString;
		}

		public override string ConnectionString
		{
			get { return connection_s; }
			set { connection_s = value ?? ""; pg_n.ConnectionString = pg_s(connection_s); }
		}
		public override string Database => pg_n.Database;
		public override string DataSource => pg_n.DataSource;
		public override string ServerVersion => pg_n.ServerVersion;
		public override ConnectionState State => pg_n.State;
		public override void ChangeDatabase(string s_si) { run(() => pg_n.ChangeDatabase(s_si)); }
		public override void Open() { run(() => pg_n.Open()); }
		public override void Close() { pg_n.Close(); }
		protected override DbTransaction BeginDbTransaction(IsolationLevel l_ni)
		{
			return transaction_n(run(() => pg_n.BeginTransaction(l_ni)));
		}
		// The vendor connection makes its own command and transaction types
		protected virtual pg_transaction_l transaction_n(NpgsqlTransaction t_ni) { return new pg_transaction_l(this, t_ni); }
		protected override DbCommand CreateDbCommand() { return new pg_command_l { Connection = this }; }
	}

	//---------------------------------------------------------------------*
	//	Command
	//---------------------------------------------------------------------*
	public class pg_command_l : DbCommand
	{
		readonly NpgsqlCommand pg_n = new NpgsqlCommand();
		pg_connection_l connection_n;
		pg_transaction_l transaction_n;

		public override string CommandText { get { return pg_n.CommandText; } set { pg_n.CommandText = value; } }
		public override int CommandTimeout { get { return pg_n.CommandTimeout; } set { pg_n.CommandTimeout = value; } }
		public override CommandType CommandType { get { return pg_n.CommandType; } set { pg_n.CommandType = value; } }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get { return pg_n.UpdatedRowSource; } set { pg_n.UpdatedRowSource = value; } }
		protected override DbParameterCollection DbParameterCollection => pg_n.Parameters;
		protected override DbConnection DbConnection
		{
			get { return connection_n; }
			set { connection_n = (pg_connection_l)value; pg_n.Connection = connection_n?.pg_n; }
		}
		protected override DbTransaction DbTransaction
		{
			get { return transaction_n; }
			set { transaction_n = (pg_transaction_l)value; pg_n.Transaction = transaction_n?.pg_n; }
		}
		public override void Cancel() { pg_n.Cancel(); }
		protected override DbParameter CreateDbParameter() { return pg_n.CreateParameter(); }
		public override int ExecuteNonQuery() { return connection_n.run(() => pg_n.ExecuteNonQuery()); }
		public override object ExecuteScalar() { return connection_n.run(() => pg_n.ExecuteScalar()); }
		public override void Prepare() { connection_n.run(() => pg_n.Prepare()); }
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior b_ni)
		{
			return new pg_reader_l(connection_n, connection_n.run(() => pg_n.ExecuteReader(b_ni)));
		}
	}

	//---------------------------------------------------------------------*
	//	Transaction
	//---------------------------------------------------------------------*
	public class pg_transaction_l : DbTransaction
	{
		public readonly NpgsqlTransaction pg_n;
		readonly pg_connection_l connection_n;

		public pg_transaction_l(pg_connection_l c_ni, NpgsqlTransaction t_ni) { connection_n = c_ni; pg_n = t_ni; }
		protected override DbConnection DbConnection => connection_n;
		public override IsolationLevel IsolationLevel => pg_n.IsolationLevel;
		public override void Commit() { connection_n.run(() => pg_n.Commit()); }
		public override void Rollback() { connection_n.run(() => pg_n.Rollback()); }
	}

	//---------------------------------------------------------------------*
	//	Reader: Npgsql's reader, with Read/NextResult errors turned into
	//	the vendor's exception
	//---------------------------------------------------------------------*
	public class pg_reader_l : DbDataReader
	{
		readonly NpgsqlDataReader pg_n;
		readonly pg_connection_l connection_n;

		public pg_reader_l(pg_connection_l c_ni, NpgsqlDataReader r_ni) { connection_n = c_ni; pg_n = r_ni; }
		public override bool Read() { return connection_n.run(() => pg_n.Read()); }
		public override bool NextResult() { return connection_n.run(() => pg_n.NextResult()); }
		public override void Close() { pg_n.Close(); }
		public override DataTable GetSchemaTable() { return pg_n.GetSchemaTable(); }
		public override int Depth => pg_n.Depth;
		public override int FieldCount => pg_n.FieldCount;
		public override bool HasRows => pg_n.HasRows;
		public override bool IsClosed => pg_n.IsClosed;
		public override int RecordsAffected => pg_n.RecordsAffected;
		public override object this[int i] => pg_n[i];
		public override object this[string s] => pg_n[s];
		public override bool GetBoolean(int i) { return pg_n.GetBoolean(i); }
		public override byte GetByte(int i) { return pg_n.GetByte(i); }
		public override long GetBytes(int i, long o, byte[] b, int bo, int l) { return pg_n.GetBytes(i, o, b, bo, l); }
		public override char GetChar(int i) { return pg_n.GetChar(i); }
		public override long GetChars(int i, long o, char[] b, int bo, int l) { return pg_n.GetChars(i, o, b, bo, l); }
		public override string GetDataTypeName(int i) { return pg_n.GetDataTypeName(i); }
		public override DateTime GetDateTime(int i) { return pg_n.GetDateTime(i); }
		public override decimal GetDecimal(int i) { return pg_n.GetDecimal(i); }
		public override double GetDouble(int i) { return pg_n.GetDouble(i); }
		public override IEnumerator GetEnumerator() { return pg_n.GetEnumerator(); }
		public override Type GetFieldType(int i) { return pg_n.GetFieldType(i); }
		public override float GetFloat(int i) { return pg_n.GetFloat(i); }
		public override Guid GetGuid(int i) { return pg_n.GetGuid(i); }
		public override short GetInt16(int i) { return pg_n.GetInt16(i); }
		public override int GetInt32(int i) { return pg_n.GetInt32(i); }
		public override long GetInt64(int i) { return pg_n.GetInt64(i); }
		public override string GetName(int i) { return pg_n.GetName(i); }
		public override int GetOrdinal(string s) { return pg_n.GetOrdinal(s); }
		public override string GetString(int i) { return pg_n.GetString(i); }
		public override object GetValue(int i) { return pg_n.GetValue(i); }
		public override int GetValues(object[] o) { return pg_n.GetValues(o); }
		public override bool IsDBNull(int i) { return pg_n.IsDBNull(i); }
	}
}
