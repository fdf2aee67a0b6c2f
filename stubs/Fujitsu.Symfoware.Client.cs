// Stand-in for Fujitsu's Symfoware .NET client (Fujitsu.Symfoware.Client): it hands on to this
// machine's PostgreSQL through Npgsql 4.1.3.1, which the build references (the shared classes are
// in ii_stub_pg.cs). Only what ii_sql2f_l uses; it also gives the Fujitsu.Symfoware namespace
// that ii_data_l names.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Npgsql;
using ii_stub_pg;

namespace Fujitsu.Symfoware.Client
{
	public class SymfowareConnection : pg_connection_l
	{
		// Numbers of the kinds ii_sql2f_l sorts: -3003 exists, -3101 does not exist; -1 for any
		// other error (its duplicate-key code is still "F-???")
		static readonly int[] number_ix = { -1, -3003, -3101, -1 };

		public override Exception error_n(NpgsqlException e_ni) { return new SymfowareException(e_ni, number_ix[kind_i(e_ni)]); }
	}

	public class SymfowareError
	{
		public string Message { get; }
		public int Number { get; }
		public SymfowareError(string message_si, int number_i) { Message = message_si; Number = number_i; }
	}

	// One error in Errors, as the caller reads the last one
	public class SymfowareException : DbException
	{
		public List<SymfowareError> Errors { get; } = new List<SymfowareError>();
		public SymfowareException(NpgsqlException e_ni, int number_i) : base(e_ni.Message, e_ni) { Errors.Add(new SymfowareError(e_ni.Message, number_i)); }
	}
}
