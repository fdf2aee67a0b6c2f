// Stand-in for Hitachi's HiRDB .NET client (Hitachi.HiRDB): it hands on to this machine's
// PostgreSQL through Npgsql 4.1.3.1, which the build references (the shared classes are in
// ii_stub_pg.cs). Only what ii_sql2h_l uses. Its connection string names no database, so Npgsql
// uses the one named like the user.
using System;
using System.Data.Common;
using Npgsql;
using ii_stub_pg;

namespace Hitachi.HiRDB
{
	public class HiRDBConnection : pg_connection_l
	{
		// Codes of the kinds ii_sql2h_l sorts: -601 exists, -204 does not exist, -803 duplicate
		// key; -1 for any other error
		static readonly int[] code_ix = { -1, -601, -204, -803 };

		public override Exception error_n(NpgsqlException e_ni) { return new HiRDBException(e_ni, code_ix[kind_i(e_ni)]); }
	}

	public class HiRDBException : DbException
	{
		readonly int code_i;
		public HiRDBException(NpgsqlException e_ni, int code_ii) : base(e_ni.Message, e_ni) { code_i = code_ii; }
		public override int ErrorCode => code_i;
	}
}
