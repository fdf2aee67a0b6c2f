// Stand-in for Oracle's ODP.NET client (Oracle.DataAccess.Client, Oracle.DataAccess.Types): it
// hands on to this machine's PostgreSQL through Npgsql 4.1.3.1, which the build references (the
// shared classes are in ii_stub_pg.cs). Only what ii_sql2o_l uses.
using System;
using System.Data.Common;
using Npgsql;
using ii_stub_pg;

namespace Oracle.DataAccess.Client
{
	public class OracleConnection : pg_connection_l
	{
		// ORA numbers of the kinds ii_sql2o_l sorts: 955 exists, 942 does not exist, 1 duplicate key
		static readonly int[] number_ix = { 0, 955, 942, 1 };

		public override Exception error_n(NpgsqlException e_ni) { return new OracleException(e_ni, number_ix[kind_i(e_ni)]); }
		public new OracleCommand CreateCommand() { return (OracleCommand)CreateDbCommand(); }
		protected override DbCommand CreateDbCommand() { return new OracleCommand { Connection = this }; }
		public new OracleTransaction BeginTransaction() { return (OracleTransaction)base.BeginTransaction(); }
		protected override pg_transaction_l transaction_n(NpgsqlTransaction t_ni) { return new OracleTransaction(this, t_ni); }
	}

	public class OracleCommand : pg_command_l
	{
		// LONG / LONG RAW bytes fetched with each row; PostgreSQL always sends whole values
		public int InitialLONGFetchSize { get; set; }
	}

	public class OracleTransaction : pg_transaction_l
	{
		public OracleTransaction(OracleConnection c_ni, NpgsqlTransaction t_ni) : base(c_ni, t_ni) { }
	}

	// The message starts with "ORA-nnnnn: " for the kinds above, as ODP.NET's messages do
	public class OracleException : DbException
	{
		public OracleException(NpgsqlException e_ni, int number_i)
			: base((0 != number_i ? "ORA-" + number_i.ToString("00000") + ": " : "") + e_ni.Message, e_ni) { }
	}
}

// Only named by `using` lines
namespace Oracle.DataAccess.Types
{
}
