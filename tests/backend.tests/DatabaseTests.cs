using System.Collections;
using System.IO;
using Xunit;

// Database work through ii_sql_l on the servers that .ci/run starts (README, "Databases").
public class DatabaseTests
{
	const string PW = "ii_db_pass";

	// What option_b sets from the option file, set directly (the file's check stays in force)
	static ii_z_mt_l open_n(string db_soft_si)
	{
		TestDrive.make_s();
		ii_z_l z = new ii_z_l("MENU");
		ii_z_mt_l mt = new ii_z_mt_l(z);
		z.lang_s = z.lang_system_s = "ENU";
		z.server_name_s = "localhost";
		z.system_s = "SYS";
		mt.set_db_soft_v(db_soft_si);
		// Firebird: the folder above I/DATABASE_DAT_D; Oracle (stand-in): the service, its database
		z.instance_s = 'D' == z.db_c ? "/var/lib/firebird/3.0/data" : 'O' == z.db_c ? "I_SYS" : "";
		z.system_name_s = "SYS";
		z.password_real_s = ii_password_l.pwddb_s(PW, "_PASSWORD_REAL", z, "IN");
		z.person_s = "TESTER"; z.job_s = "ZZZZ000100";
		// the menu's permission and part, and what a PROGRAM= line sets from them
		z.menu_permission_s = "ZZZZ"; z.part_s = "ZZ";
		mt.program_n = new ii_program_l(z, mt, null);
		mt.program_n.job_permission_s = mt.program_n.sql_permission_s = z.menu_permission_s;
		mt.program_n.table_alias_s = "X1";
		return mt;
	}

	static string get_s(ArrayList a_ai, string name_si)
	{
		foreach (ii_data_l d in a_ai) if (d.name_s == name_si) return d.data_s;
		return null;
	}

	// Job 1: the TABLE program's table (set_table, as PROGRAM=INPUT,X1,?_MM?_GOODS_TABLE does), then the
	// rows program_i writes: add (INSERT), change, cancel (Z_CANCEL), add again over the cancelled row,
	// in one transaction as the INP login, and a delete as the section command's
	[Theory]
	[InlineData("POSTGRESQL")]
	[InlineData("MYSQL")]
	[InlineData("D")]
	public void table_program_reads_and_writes_rows(string db_soft_si)
	{
		ii_z_mt_l mt = open_n(db_soft_si);
		ii_z_l z = mt.z_n;
		ii_sql_l q = mt.sql_n;
		ArrayList t = new ArrayList();
		string table_s = mt.program_n.table_s = mt.edit_s("?_MM?_GOODS_TABLE");
		Assert.True(0 == q.set_table(t, "&X1", table_s, "INP", 0), z.err_s);
		Assert.Equal("GOODS_CODE", get_s(t, "&X1.KEY"));
		Assert.Equal("GOODS_NAME,GOODS_PRICE,GOODS_COUNT", get_s(t, "&X1.DATA"));
		Assert.Equal("1", get_s(t, "&X1.Z_CANCEL"));
		string key_s = " WHERE GOODS_CODE='T1'";
		string select_s = "SELECT Z_CANCEL,GOODS_NAME,GOODS_PRICE FROM " + table_s + " X1" + key_s;
		q.sql_usr("DELETE FROM " + table_s + key_s, "DBO");
		string[] sql_sx = {
			"BEGIN TRANSACTION",
			"INSERT INTO " + table_s + "(GOODS_CODE,GOODS_NAME,GOODS_PRICE,GOODS_COUNT," + mt.z_insert_name_s() + ")VALUES('T1'," + mt.sql_char_s("Pen's") + ",1.50,3," + mt.z_insert_value_s() + ")",
			"UPDATE " + table_s + " SET GOODS_PRICE=2.25," + mt.z_update_s("CHANGE", "", "") + key_s,
			"UPDATE " + table_s + " SET " + mt.z_update_s("CANCEL", "", "") + key_s };
		foreach (string s in sql_sx)
			Assert.True(0 == q.sql_usr(s, "INP"), z.err_s + " " + s);
		Assert.Equal(0, q.sql_usr(select_s, "INP"));
		Assert.Equal(17, ((string)q.sql_a[0]).Length);
		Assert.Equal(new object[] { "Pen's", "2.25" }, q.sql_a.GetRange(1, 2).ToArray());
		Assert.Equal(0, q.sql_usr("UPDATE " + table_s + " SET GOODS_COUNT=4," + mt.z_update_s("ADD", "", "") + key_s, "INP"));
		Assert.Equal(0, q.sql_usr("COMMIT TRANSACTION", "INP"));
		Assert.Equal(0, q.sql_usr(select_s, "OUT"));
		Assert.Equal("", q.sql_a[0]);
		Assert.Equal(0, q.sql_usr("DELETE FROM " + table_s + key_s, "INP"));
		Assert.Equal(1, z.db_affected_cnt);
		// the script's LENB counts bytes, and a binary value keeps its bytes apart
		string lenb_s = mt.edit_s("SELECT ?_LENB('\u00e9')?,") + ('P' == z.db_c ? "DECODE('0117','hex') " : "X'0117' ") + mt.db_n.from_dual_s;
		Assert.True(0 == q.sql_usr(lenb_s, "OUT"), z.err_s + " " + lenb_s);
		Assert.Equal(new object[] { "2", "001023" }, q.sql_a.ToArray());
		Assert.True(0 == q.sql_usr(mt.edit_s("SELECT ?_STDEVP(1)?,?_VARS(1)? ") + mt.db_n.from_dual_s, "OUT"), z.err_s);
	}

	// Job 2: a table from the dictionary's types, a second index, the grants, a revoke, drop. The
	// revoke stops INP's next update, but on Firebird only for a new attachment: the pooled one that
	// INP reuses keeps the privileges it had.
	[Theory]
	[InlineData("POSTGRESQL", 5)]
	[InlineData("MYSQL", 5)]
	[InlineData("D", 0)]
	public void table_is_created_granted_and_dropped(string db_soft_si, int revoked_i)
	{
		ii_z_mt_l mt = open_n(db_soft_si);
		ii_z_l z = mt.z_n;
		ii_sql_l q = mt.sql_n;
		string table_s = mt.edit_s("?_MM?_ITEM_TABLE");
		q.drop_object(table_s, "TABLE", "DBO");
		Assert.True(0 == q.create_table(table_s, "ITEM_CODE,*", "ITEM_NAME,*", "", "DBO", "CREATE_TABLE"), z.err_s + z.err3_s);
		Assert.True(0 == q.create_index(table_s, "1", "ITEM_NAME", "", "DBO"), z.err_s + z.err3_s);
		Assert.True(0 == q.grant_all(table_s, "TABLE", "", "DBO", 1), z.err_s + z.err3_s);
		Assert.Equal(0, q.get_table(table_s, 1, "OUT"));
		Assert.Equal(new object[] { "0", "1", "ITEM_CODE", "1", "1", "ITEM_NAME" }, q.index_a.ToArray());
		Assert.Equal("VARCHAR", q.table_a[q.table_a.IndexOf("ITEM_NAME") + 1]);
		Assert.Equal(0, q.sql_usr("INSERT INTO " + table_s + "(ITEM_CODE,ITEM_NAME) VALUES('A1','X')", "INP"));
		Assert.True(0 == q.grant_permission("REVOKE", table_s, "TABLE", "ZZZZ", "", "DBO"), z.err_s + z.err3_s);
		Assert.Equal(revoked_i, q.sql_usr("UPDATE " + table_s + " SET ITEM_NAME='Y'", "INP"));
		Assert.Equal(0, q.drop_index(table_s, 1, 1, "DBO"));
		Assert.Equal(0, q.drop_object(table_s, "TABLE", "DBO"));
	}

	// Job 3: a select written to a file (the FILE command of sql2*_l.sql): a CSV line a row
	[Theory]
	[InlineData("POSTGRESQL")]
	[InlineData("MYSQL")]
	[InlineData("D")]
	public void select_is_written_to_a_file(string db_soft_si)
	{
		ii_z_mt_l mt = open_n(db_soft_si);
		ii_sql_l q = mt.sql_n;
		string file_s = Path.Combine(mt.z_n.get_tmp_path_s(mt.z_n.dir_s), "DICTIONARY.CSV");
		string sql_s = "SELECT SYSTEM_DATA_NAME,SYSTEM_TITLE FROM " + q.m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE WHERE SYSTEM_DATA_NAME LIKE 'ITEM%' ORDER BY 1";
		Assert.Equal(0, q.sql(new ArrayList(), "FILE", "REAL", "OUT", "", sql_s, file_s, "OT", "UTF-8,U"));
		Assert.Equal("ITEM_CODE,Item\nITEM_NAME,Item name\n", File.ReadAllText(file_s));
	}

	// Job 4: a duplicate key, a table that does not exist and a connection that the server ends (from
	// a second program on the same login) in the program's own error codes: db_error_s (the engine's
	// letter and code), db_i_error_s (EXIST, NOT_EXIST, DUPLICATE_KEY, ERROR), or none where the
	// driver's error is not its own exception (err_s then names the step). Oracle, DB2, Symfoware
	// and HiRDB are the stand-ins on PostgreSQL.
	const string PG_KILL = "SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE usename=CURRENT_USER AND pid<>pg_backend_pid()";
	[Theory]
	[InlineData("POSTGRESQL", "P23505/DUPLICATE_KEY", "P42P01/NOT_EXIST", PG_KILL, "P57P01/ERROR")]
	[InlineData("MYSQL", "L1062/DUPLICATE_KEY", "L1146/NOT_EXIST", "KILL USER 'I_SYS_R_D_ZZZZ'", "L0/ERROR")]
	[InlineData("D", "D-?/DUPLICATE_KEY", "D-204/NOT_EXIST", "DELETE FROM MON$ATTACHMENTS WHERE MON$ATTACHMENT_ID<>CURRENT_CONNECTION AND MON$USER=CURRENT_USER", "D-?/ERROR")]
	[InlineData("X", "X1062/ERROR", "X1146/ERROR", "KILL USER 'I_SYS_R_D_ZZZZ'", "/")]
	[InlineData("ORACLE", "O1/DUPLICATE_KEY", "O942/NOT_EXIST", PG_KILL, "O0/ERROR")]
	[InlineData("IBMDB2", "I-803/DUPLICATE_KEY", "I-204/NOT_EXIST", PG_KILL, "I-1/ERROR")]
	[InlineData("SYMFOWARE", "F-1/ERROR", "F-3101/NOT_EXIST", PG_KILL, "F-1/ERROR")]
	[InlineData("HIRDB", "H-803/DUPLICATE_KEY", "H-204/NOT_EXIST", PG_KILL, "H-1/ERROR")]
	public void errors_map_to_the_programs_codes(string db_soft_si, string duplicate_si, string missing_si, string kill_si, string lost_si)
	{
		ii_z_mt_l mt = open_n(db_soft_si);
		ii_z_l z = mt.z_n;
		ii_sql_l q = mt.sql_n;
		string table_s = q.m_real_dbo_zzzzzz_s() + "_KEY" + z.db_c + "_TABLE";
		q.sql_usr("DROP TABLE " + table_s, "DBO");
		Assert.True(0 == q.sql_usr("CREATE TABLE " + table_s + "(K CHAR(2) NOT NULL PRIMARY KEY)", "DBO"), z.err_s);
		Assert.True(0 == q.sql_usr("INSERT INTO " + table_s + " VALUES('A')", "DBO"), z.err_s);
		Assert.Equal(z.SW_ERROR, q.sql_usr("INSERT INTO " + table_s + " VALUES('A')", "DBO"));
		Assert.Equal(duplicate_si, z.db_error_s + "/" + z.db_i_error_s);
		Assert.Equal(z.SW_ERROR, q.sql_usr("SELECT K FROM " + table_s + "_NONE", "DBO"));
		Assert.Equal(missing_si, z.db_error_s + "/" + z.db_i_error_s);
		// a login that fails is tried again on the next call
		ii_z_mt_l w = open_n(db_soft_si);
		string pass_s = w.z_n.password_real_s;
		w.z_n.password_real_s = ii_password_l.pwddb_s("wrong", "_PASSWORD_REAL", w.z_n, "IN");
		Assert.Equal(z.SW_ERROR, w.sql_n.sql_usr("SELECT K FROM " + table_s, "DBO"));
		w.z_n.password_real_s = pass_s;
		Assert.True(0 == w.sql_n.sql_usr("SELECT K FROM " + table_s, "DBO"), w.z_n.err_s);
		open_n(db_soft_si).sql_n.sql_usr(kill_si, "DBO");
		Assert.Equal(z.SW_ERROR, q.sql_usr("SELECT K FROM " + table_s, "DBO"));
		Assert.Equal(lost_si, z.db_error_s + "/" + z.db_i_error_s);
	}

	// SQL Server: no server here; its connection error comes back as the program's error
	[Fact]
	public void sql_server_connection_error_is_the_programs_error()
	{
		ii_z_mt_l mt = open_n("M2019");
		mt.z_n.timeout_connect = 2;
		Assert.Equal(mt.z_n.SW_ERROR, mt.sql_n.sql_dbo_zzzz("SELECT 1"));
		Assert.Equal("M0/ERROR", mt.z_n.db_error_s + "/" + mt.z_n.db_i_error_s);
		Assert.StartsWith("(0)Snix_Connect", mt.z_n.err_s);
	}
}
