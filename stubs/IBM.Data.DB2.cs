// Stand-in for IBM's DB2 .NET client (IBM.Data.DB2): it hands on to this machine's PostgreSQL
// through Npgsql 4.1.3.1, which the build references (the shared classes are in ii_stub_pg.cs).
// Only what ii_sql2i_l uses.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Npgsql;
using ii_stub_pg;

namespace IBM.Data.DB2
{
	public class DB2Connection : pg_connection_l
	{
		// SQLCODEs of the kinds ii_sql2i_l sorts: -601 exists, -204 does not exist, -803 duplicate
		// key; -1 for any other error
		static readonly int[] code_ix = { -1, -601, -204, -803 };

		public override Exception error_n(NpgsqlException e_ni) { return new DB2Exception(e_ni, code_ix[kind_i(e_ni)]); }
	}

	public class DB2Error
	{
		public int NativeError { get; }
		public DB2Error(int native_error_i) { NativeError = native_error_i; }
	}

	public class DB2Exception : DbException
	{
		public List<DB2Error> Errors { get; } = new List<DB2Error>();
		public DB2Exception(NpgsqlException e_ni, int native_error_i) : base(e_ni.Message, e_ni) { Errors.Add(new DB2Error(native_error_i)); }
	}
}
