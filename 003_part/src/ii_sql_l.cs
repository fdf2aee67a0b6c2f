public class ii_sql_l
    {
        //コンストラクタ
        public ii_sql_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
        {

            // Both helper objects are kept because every backend built later by the sql_* setup
            // methods receives the same pair.
            z_n = z_ni;

            z_mt_n = z_mt_ni;


        }

        /// <summary>
        /// Only the backend matching z_n.db_c is ever constructed; the others stay null.
        /// </summary>
        private ii_sql2m_l sql2m_n;
        private ii_sql2p_l sql2p_n;
        private ii_sql2o_l sql2o_n;
        private ii_sql2i_l sql2i_n;
        private ii_sql2l_l sql2l_n;
        private ii_sql2x_l sql2x_n;
        private ii_sql2f_l sql2f_n;
        private ii_sql2h_l sql2h_n;
        private ii_sql2d_l sql2d_n;
        private ii_z_l z_n;
        private ii_z_mt_l z_mt_n;
        /// <summary>
        /// sql_g and close_g are bound together by one setup method, so the statement call and the
        /// close call always reach the same backend object.
        /// </summary>
        private sql sql_g = null;
        private close_v close_g = null;
        /// <summary>
        /// Zero means no backend is bound yet; sql() sets it to 1 on first use, and sql_close_v can
        /// set it back to 0 so the next call builds a fresh backend.
        /// </summary>
        private int sw_sql = 0;

        /// <summary>
        /// These are offsets inside one 23-entry column record in table_a, as produced by
        /// get_dictionary or get_table(2,…); the value for field F of the record starting at i is
        /// table_a[i+F].
        /// </summary>
        public readonly int DATA_NAME = 0;
        public readonly int DEFAULT_TYPE = 1;
        public readonly int DEFAULT_LENGTH1 = 2;
        public readonly int DEFAULT_LENGTH2 = 3;
        public readonly int DEFAULT = 4;
        public readonly int NULL = 5;
        public readonly int NO = 6;
        public readonly int TYPE1 = 7;
        public readonly int TYPE2 = 8;
        public readonly int LENGTH1 = 9;
        public readonly int LENGTH2 = 10;
        public readonly int TITLE = 11;
        public readonly int MESSAGE = 12;
        public readonly int CHECK_X = 13;
        public readonly int CHECK61 = 14;
        public readonly int CHECK62 = 15;
        public readonly int CHECK63 = 16;
        public readonly int CHECK64 = 17;
        public readonly int CHECK65 = 18;
        public readonly int CHECK66 = 19;
        public readonly int DICTIONARY_TYPE = 20;
        public readonly int DICTIONARY_LENGTH1 = 21;
        public readonly int DICTIONARY_LENGTH2 = 22;

        private string define_table_top_s="";
        private string define_table_top2_s = "";
        private string define_table_top_sys_s = "";
        private string define_table_use_s="";
        private string define_table_real_test_s = "REAL";
        private string define_table_mast_work_s="";
        private string define_table_name_s="";
        private string define_table_user_s="";
        private string define_table_permission_s="";
        private string define_table_name_user_s="";
        private string usr_s = "";
        private string user_s = "";
        private string grant_revoke_s = "";
        private string grant_s = "";
        private string err_s = "";
        private string db_error_s = "";
        private string object_kind_s = "";
        private string login_id_s = "";
        private string real_s = "";
        /// <summary>
        /// Types listed here get a parenthesised length in define_s and a length entry in
        /// get_create_s; DECIMAL additionally gets its scale.
        /// </summary>
        private string[] char_decimal_sx = new string[]{"CHAR","DECIMAL","VARCHAR","VARCHAR2","NCHAR","NVARCHAR","NVARCHAR2","MCHAR","MVARCHAR"};
        /// <summary>
        /// The eight system column names; z_value_sx holds a "0"/"1" flag for each at the same
        /// position, and get_dictionary synthesises records for them instead of querying the
        /// dictionary.
        /// </summary>
        private readonly string[] Z_NAME_SX ={"Z_CANCEL","Z_CANCEL_PERSON","Z_CHANGE","Z_CHANGE_PERSON","Z_ADD","Z_ADD_PERSON","Z_LAST_COMPUTER","Z_LAST_JOB"};
        public string[] z_value_sx = new string[]{"0","0","0","0","0","0","0","0"};
        /// <summary>
        /// Shared result buffer: the get_* methods replace it wholesale, so its shape (7, 23 or 2
        /// entries per row) depends on which method ran last.
        /// </summary>
        public System.Collections.ArrayList table_a = new System.Collections.ArrayList();
        /// <summary>
        /// Filled by get_index with three values per index column: index number, position marker
        /// and column name, sorted by index then position.
        /// </summary>
        public System.Collections.ArrayList index_a = new System.Collections.ArrayList();
        /// <summary>
        /// Default result list for sql_usr, sql_dbo_zzzz and sql_dbo_zzzz_real_test, so every such
        /// call overwrites what an earlier one returned there.
        /// </summary>
        public System.Collections.ArrayList sql_a = new System.Collections.ArrayList();
        public System.Collections.ArrayList types_a = new System.Collections.ArrayList();

/// <summary>
/// Runs a statement as the DBO role of the REAL environment with permission ZZZZ, regardless of the
/// current environment.
/// </summary>
public int sql_dbo_zzzz(string sql_si)
{ 
  return this.sql(sql_a,"SQL" , "REAL" , "DBO" , "ZZZZ" , sql_si , "" , "" ,"");
}

public int sql_dbo_zzzz(System.Collections.ArrayList a_ai,string sql_si)
{ 
  return this.sql(a_ai,"SQL" , "REAL" , "DBO" , "ZZZZ" , sql_si , "" , "" ,"");
}

/// <summary>
/// Like sql_dbo_zzzz, but the environment comes from z_n.test_s rather than being fixed to REAL.
/// </summary>
public int sql_dbo_zzzz_real_test(string sql_si)
{ 
  return this.sql(sql_a,"SQL" , z_n.test_s , "DBO" , "ZZZZ" , sql_si , "" , "" ,"");
}

/// <summary>
/// Uses the current environment z_n.real_test_s and an empty permission, which sql() replaces with
/// z_mt_n.sql_permission_s() for the DBO, INP and OUT roles.
/// </summary>
public int sql_usr(string sql_si,string usr_si)
{ 
  return sql_usr(sql_a,sql_si,usr_si);
}

public int sql_usr(System.Collections.ArrayList a_ai,string sql_si,string usr_si)
{ 
  return this.sql(a_ai,"SQL" , z_n.real_test_s , usr_si , "" , sql_si , "" , "" ,"");
}

public int sql(System.Collections.ArrayList a_ai,string usr_si, string sql_si)
{ 
  return this.sql(a_ai,"SQL" , z_n.real_test_s , usr_si , "" , sql_si , "" , "" ,"");
}

/// <summary>
/// An empty test_si falls back to the current environment, and the permission is taken from the
/// running program rather than from the default.
/// </summary>
public int sql_sel(System.Collections.ArrayList a_ai,string usr_si, string test_si, string sql_si)
{ 
  return this.sql(a_ai,"SQL" , z_n.equal_b(test_si,"") ? z_n.real_test_s : test_si , usr_si , z_mt_n.program_n.sql_permission_s , sql_si , "" , "" ,"");
}

/// <summary>
/// This overload and the three-argument sql differ only in arity, and their string parameters come
/// in a different order: here the statement is second and the role last.
/// </summary>
public int sql(System.Collections.ArrayList a_ai,string sql_si, string real_test_si, string usr_si)
{ 
  return this.sql(a_ai,"SQL" , real_test_si , usr_si , "" , sql_si , "" , "" ,"");
}

//**************
//* SQL        *
//**************
public int sql(System.Collections.ArrayList a_ai,string option_si , string real_si , string usr_si , string permission_si , string sql_si , string file_si , string add_si , string encording_si)
{

  //専用ＩＤＺ取得
  if(z_n.equal_b(usr_si,"DBO","INP","OUT"))
  {
    // For the three role names the login is built from environment, role and permission, for
    // example "I_ABC_R_D_ZZZZ" when the separator is "_", the system ABC, the environment REAL and
    // the role DBO.
    login_id_s = get_login_id_s(real_si,usr_si,z_n.equal_b(permission_si,"") ? z_mt_n.sql_permission_s() : permission_si);
    real_s=real_si;
  }
  else
  {
    // Any other role is used as a login name directly, except LOGIN, which means the program's own
    // login or, when that is empty, the database administrator; real_s stays empty so the program
    // password is used further down.
    login_id_s = z_n.equal_b(usr_si,"LOGIN")? (!z_n.equal_b(z_mt_n.program_n.login_id_s, "") ? z_mt_n.program_n.login_id_s : z_mt_n.db_n.admin_s) : usr_si;
    real_s="";
  }
  
  string option_s = z_n.upper_s(option_si);
  // An empty statement is rejected only when the option starts with SQL; other options may run
  // with empty text and reach the backend.
  if( z_n.equal_b(sql_si,"") && z_n.starts_with_b(option_s,"SQL"))
  {
    z_n.err_s="sql is null";
    return 9;
  }

  // The statement is wrapped in ii_zz_l so z_mt_n.set_password_v can replace its text in place;
  // the possibly changed text is read back before execution.
  ii_zz_l zz_nz=new ii_zz_l();
  zz_nz.s=sql_si;
  z_mt_n.set_password_v(zz_nz);
  sql_si=zz_nz.s;
  
  try
  {
    if( 0 == sw_sql)
    {
      // A blank db_c leaves sw_sql at 0, so although the chain below still binds the fallback
      // backend, the check after the try returns 5 with "not ready".
      if( ' ' != z_n.db_c) sw_sql = 1;

      // Any character not listed, including blank, falls through to the ODBC backend.
      if('M' == z_n.db_c) sql_mssql();
      else if('O' == z_n.db_c) sql_oracle();
      else if('I' == z_n.db_c) sql_ibmdb2();
      else if('P' == z_n.db_c) sql_postgresql();
      else if('L' == z_n.db_c) sql_mysql();
      else if('F' == z_n.db_c) sql_symfoware();
      else if('H' == z_n.db_c) sql_hirdb();
      else if('D' == z_n.db_c) sql_firebird();
      else sql_odbc();
    }
  }
    
  catch (System.Exception e)
  {   
    // A failure while constructing the backend is reported with the product character prefixed,
    // and 5 is returned without running the statement.
    z_n.err_s="rdbms("+z_n.db_c+")"+z_n.message_s(e);
    return 5;
  }

  if( 0 == sw_sql)
  {
    z_n.err_s="not ready (rdbms)";
    return 5;
  }
    
  int sw_local=0;
        
  try
  {
       // The password depends on real_s: empty means the program's login password, otherwise
       // ii_password_l.pwddb_s derives it from the REAL or TEST password and a
       // "_PASSWORD_"+environment label.
       sw_local= sql_g(a_ai,option_si , login_id_s ,z_n.equal_b(real_s,"") ? z_mt_n.program_n.login_password_s : ii_password_l.pwddb_s(z_n.equal_b(real_s,"REAL") ? z_n.password_real_s : z_n.password_test_s , "_PASSWORD_" + real_s, z_n ,"OUT") , sql_si , file_si , add_si , encording_si);
  }
  catch (System.Exception e)
  {   
    // An exception from the backend is turned into z_n.SW_ERROR with the message in z_n.err_s, so
    // callers only ever see a return code.
    z_n.err_s=z_n.message_s(e);
    sw_local=z_n.SW_ERROR;
  }

  return sw_local;



}

/// <summary>
/// Each of these setup methods builds one backend with the shared helpers and binds both delegates
/// to it; sql() calls exactly one of them on first use.
/// </summary>
private void sql_mssql()
{
  sql2m_n=new ii_sql2m_l(z_n,z_mt_n);
  sql_g = new sql(sql2m_n.sql);
  close_g = new close_v(sql2m_n.close_v);
}

private void sql_oracle()
{
  sql2o_n=new ii_sql2o_l(z_n,z_mt_n);
  sql_g = new sql(sql2o_n.sql);
  close_g = new close_v(sql2o_n.close_v);
}

private void sql_ibmdb2()
{
  sql2i_n=new ii_sql2i_l(z_n,z_mt_n);
  sql_g = new sql(sql2i_n.sql);
  close_g = new close_v(sql2i_n.close_v);
}

private void sql_postgresql()
{
  sql2p_n=new ii_sql2p_l(z_n,z_mt_n);
  sql_g = new sql(sql2p_n.sql);
  close_g = new close_v(sql2p_n.close_v);
}

private void sql_mysql()
{
  sql2l_n=new ii_sql2l_l(z_n,z_mt_n);
  sql_g = new sql(sql2l_n.sql);
  close_g = new close_v(sql2l_n.close_v);
}

private void sql_odbc()
{
  sql2x_n=new ii_sql2x_l(z_n,z_mt_n);
  sql_g = new sql(sql2x_n.sql);
  close_g = new close_v(sql2x_n.close_v);
}

private void sql_symfoware()
{
  sql2f_n=new ii_sql2f_l(z_n,z_mt_n);
  sql_g = new sql(sql2f_n.sql);
  close_g = new close_v(sql2f_n.close_v);
}

private void sql_hirdb()
{
  sql2h_n=new ii_sql2h_l(z_n,z_mt_n);
  sql_g = new sql(sql2h_n.sql);
  close_g = new close_v(sql2h_n.close_v);
}

private void sql_firebird()
{
  sql2d_n=new ii_sql2d_l(z_n,z_mt_n);
  sql_g = new sql(sql2d_n.sql);
  close_g = new close_v(sql2d_n.close_v);
}

public string sql_date_s()
{
   // The first eight characters of the database timestamp, or of the local one before any backend
   // exists.
   return z_n.substring_s(sql_time_s(),0,8);
}

public string sql_time_s()
{
// Before the first sql() call no backend is bound, so the local clock is formatted instead of
// asking the database.
if( 0 == sw_sql)
  return  z_n.date_time_s(z_n.date_time_now_s(),0);
else
     {
     // Selects the product's timestamp expression from its single-row source; the "*" in
     // from_dual_s is replaced by the system name plus the first letter of the environment, e.g.
     // "ABC" and REAL give "ABCR".
     if(0 == sql_usr("SELECT " + z_mt_n.db_n.now17_s + " " + z_n.replace_s(z_mt_n.db_n.from_dual_s,"*",z_n.system_s + z_n.substring_s(z_n.real_test_s,0,1)) , z_n.inp_out_s))
	if (0 < z_n.count(sql_a)
		&& 8 <= z_n.length((string)z_n.get_n(sql_a,0))
	   )
		return (string)z_n.get_n(sql_a,0);

     // Returned when the query fails or yields a value shorter than eight characters, so
     // sql_date_s still gets eight characters to cut.
     return "????????????????";
     }

}



/// <summary>
/// Builds a CREATE TABLE from comma-separated key and data definitions, runs it, and then creates a
/// unique index 0 over the key columns; returns 9 when the table name fails define_table_b,
/// otherwise the first non-zero code of any step.
/// </summary>
public int create_table(string table_si, string key_si, string data_si, string public_si , string usr_si, string cmd2_s)
{
int i = 0;
ii_zz_l sql_s_nz = new ii_zz_l();
ii_zz_l key1_s_nz = new ii_zz_l();
ii_zz_l sep_s_nz =new ii_zz_l();

  // This call also sets define_table_name_s and define_table_top2_s, which f_table_dso_dsi and
  // create_index need.
  if (!define_table_b(table_si,usr_si)) return 9;


  sql_s_nz.s = "CREATE TABLE " + table_si + "(";
  // CREATE_TABLE2 omits the standard system columns from z_mt_n.z_create_s(), so the first user
  // column must not be preceded by a comma.
  if( z_n.equal_b(cmd2_s,"CREATE_TABLE2"))
  {
	sep_s_nz.s="";
  }
  else
  {
  	sql_s_nz.s = sql_s_nz.s + z_mt_n.z_create_s();
  	sep_s_nz.s=",";
  }
  // sep_s_nz and key1_s_nz are shared by reference with the helper, so the data columns continue
  // the comma chain and only key columns are collected into key1_s_nz.
  if(!z_n.equal_b(key_si,"")) if(0 != (i = create_table(sql_s_nz, key1_s_nz, z_n.split_sx( key_si ,','),"K", usr_si, sep_s_nz, 0, cmd2_s ))) return i;
  if(!z_n.equal_b(data_si,"")) if(0 != (i = create_table(sql_s_nz, key1_s_nz, z_n.split_sx( data_si ,','),"" , usr_si, sep_s_nz, 0, cmd2_s ))) return i;
  // rd_data_s is appended after the closing parenthesis as the product-specific storage clause.
  sql_s_nz.s = sql_s_nz.s + ") " + z_mt_n.db_n.rd_data_s;
  if(0 != (i = sql_usr(sql_s_nz.s , usr_si))) return i;

//fbは、下記ｓｑｌを実行しないと、複数テーブルが１つのファイルに作成される
if('F' == z_n.db_c) if(0 != (i = f_table_dso_dsi(table_si, usr_si))) return i;

       // インデックスの作成
  if(!z_n.equal_b(key1_s_nz.s,""))
    return create_index(table_si,"0",key1_s_nz.s,"UNIQUE",usr_si);

  // With no key columns no index is created and the result of the last statement (0) is returned.
  return i;
  


}

/// <summary>
/// For the 'F' product each table needs its own storage objects: a sequential DSO named after the
/// table and a DSI allocated in the schema held in define_table_top2_s.
/// </summary>
private int f_table_dso_dsi(string table_si, string usr_si)
{
string cmd_s="";

// The names come from define_table_name_s, so define_table_b must have run for this table first.
cmd_s="CREATE DSO " + define_table_name_s + "DSO FROM " + table_si + " TYPE SEQUENTIAL(PAGESIZE(16),ORDER(1))";

int ii=0;
if(0 != (ii = sql_usr( cmd_s , usr_si))) return ii;

// Stops at the first failing statement and returns its code; the DSI is not attempted if the DSO
// failed.
cmd_s="CREATE DSI " +  define_table_name_s + "DSI DSO " + define_table_name_s + "DSO ALLOCATE DATA ON " + define_table_top2_s + " SIZE 400K,FORMAT";

if(0 != (ii = sql_usr( cmd_s , usr_si))) return ii;

return ii;
}

/// <summary>
/// Consumes a flat list of definitions, each a name followed by a type and, depending on the type,
/// a length and a scale, appending a column clause to sql_s_ni for each and advancing by the
/// entries that definition used.
/// </summary>
public int create_table(ii_zz_l sql_s_ni, ii_zz_l keys_s_ni, string[] s_sxi, string k_si , string usr_si, ii_zz_l sep_s_ni, int sw_ii, string cmd2_si)
{  
  string key_s="";
  // With sw_ii 1 the collected key string is passed to define_s as its declare argument, which
  // switches define_s to its declaration form.
  if(1 == sw_ii) key_s=keys_s_ni.s;

int c;
int count=0;
string type_s="";


  
  // The loop variable is advanced inside the body by the number of entries the current definition
  // used, not by the for statement.
  for(c=0;c<z_n.count(s_sxi);)
    {

      System.Collections.ArrayList a_a=new System.Collections.ArrayList();
      string length_s="";// max
      string scale_s="";// 小数点以下

      // Key names are collected before any validation, so a definition rejected below may already
      // be recorded in keys_s_ni.
      if(0 == sw_ii) if(!z_n.equal_b(k_si,"")) keys_s_ni.s = keys_s_ni.s + (z_n.equal_b(keys_s_ni.s,"") ? "" : ",") + z_n.dot_string_s(s_sxi[c]);

     // Short type codes are expanded here, e.g. "D" becomes DECIMAL and "V" the product's VARCHAR
     // name; a missing type entry yields an empty string.
     type_s=(c+1 < z_n.count(s_sxi)) ? get_type_long_s(z_n.trim_s(s_sxi[c+1])): "";


  string cmd_s = "";

      // データ型はDB依存、Macroには従わないため、事前に処理する。
      if(z_n.equal_b(type_s,"DECIMAL"))
	count=4;
      else if(z_n.equal_b(type_s,"CHAR","VARCHAR","VARCHAR2","NCHAR","NVARCHAR","NVARCHAR2","MCHAR","MVARCHAR"))
	count=3;
      else
      {
	// Types other than DECIMAL and the character types take two entries: name and type only.
	count=2;
	if(z_n.equal_b(type_s,"*"))
	{
	// A "*" type means the type, length and scale come from the dictionary table for this name,
	// language and permission.
	cmd_s="SELECT SYSTEM_DEFAULT_TYPE,SYSTEM_DEFAULT_LENGTH1,SYSTEM_DEFAULT_LENGTH2 FROM " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE WHERE SYSTEM_DATA_NAME=" + z_mt_n.db_n.n_s + "'" + z_n.trim_s(s_sxi[c]) + "' AND SYSTEM_LANG='" + z_n.lang_system_s + "' AND Z_CANCEL=' ' AND SYSTEM_PERMISSION='" + define_table_permission_s + "'";
       // The lookup must return exactly three values; no row, several rows or a failing query all
       // end with "not found dictionary" and 5.
       if(0 != sql( a_a, "SQL" , "REAL" , usr_si , "" , cmd_s, "","","") 
           || 3 != z_n.count(a_a))
       {
	 z_n.err_s="not found dictionary (" + s_sxi[c] + ")";
	 return 5;
        }
        type_s=(string)z_n.get_n(a_a,0);
	length_s=(string)z_n.get_n(a_a,1);
        scale_s=(string)z_n.get_n(a_a,2);

	sql_s_ni.s = sql_s_ni.s  + sep_s_ni.s + define_s(z_n.dot_string_s(s_sxi[c]),type_s,length_s,scale_s,"*","*",key_s);
	
	if(0 == sw_ii) sep_s_ni.s=",";

	// The "*" case skips the reserved-word and length checks below because its values come from
	// the dictionary.
	c=c+count;
	continue;
	}
	// A type entry that parses as an integer is read as a length; "CODE,20" becomes an NCHAR
	// column of length 20 and still uses two entries.
	z_n.to_int(type_s,'0',0,0);
	if(z_n.return_b)
	{
	type_s="NCHAR";
	length_s=(c+1 < z_n.count(s_sxi)) ? z_n.trim_s(s_sxi[c+1]) : "0";
	}
      }

      // Data格納変数指定個数
      if( c+count > z_n.count(s_sxi))
        {
	// A definition that needs more entries than remain, such as "AMT,D,9" with no scale, is
	// rejected.
	z_n.err_s=" define count miss table(" + define_table_name_s + ")";
	return 5;
        } 
       
      // An empty or blank name is rejected with its position in the list.
      if(z_n.equal_b(z_n.trim_s(s_sxi[c]),""))
      {
	z_n.err_s="define_s(" + define_table_name_s + ")["+c+"]data name is null";
	return 5;
      }
      // CREATE_TABLE0 skips the reserved-word lookup; otherwise any row in the ETC table under
      // ZZZZZZ_RESERVED for this name rejects the column.
      if( !z_n.equal_b(cmd2_si,"CREATE_TABLE0") )
      {
      cmd_s="SELECT 0 FROM " + m_real_dbo_zzzzzz_s() + "_ETC_TABLE WHERE SYSTEM_KEY1='ZZZZZZ_RESERVED' AND SYSTEM_KEY2=" + z_mt_n.db_n.n_s + "'" + z_n.trim_s(s_sxi[c]) + "'  AND Z_CANCEL=' '";
       if(0 != sql( a_a, "SQL" , "REAL" , usr_si , "" , cmd_s, "","","") 
           || 0 != z_n.count(a_a))
       {
	 z_n.err_s="SQL reserved word (" + s_sxi[c] + ")";
	 return 5;
       }
       }

      if(2 < count)
	{
	  // The length entry is checked with z_n.to_int; when it fails the error text reads "not digit
	  // or zero".
	  z_n.to_int( z_n.trim_s(s_sxi[c+2]),'0',0,0);
	  if(!z_n.return_b)
	  {
	  z_n.err_s="define_s(" + define_table_name_s + ")["+c+"]not digit or zero(" +z_n.trim_s(s_sxi[c+2]) + ")";
	  return 5;
           }
	  length_s=z_n.trim_s(s_sxi[c+2]);
	} 
      if(3 < count)
	{
        // The scale is checked in another z_n.to_int mode and, on failure, reported as "not
        // digit"; e.g. "AMT,D,9,2" gives length 9 and scale 2.
        z_n.to_int( z_n.trim_s(s_sxi[c+3]),'+',0,0);
	  if(!z_n.return_b)
	  {
	  z_n.err_s="define_s(" + define_table_name_s + ")["+c+"]not digit(" +z_n.trim_s(s_sxi[c+3]) + ")";
	  return 5;
          }
           scale_s=z_n.trim_s(s_sxi[c+3]);
	} 

      // Default and null are passed as "*", so define_s uses the type's default value and NOT
      // NULL.
      sql_s_ni.s = sql_s_ni.s + sep_s_ni.s + define_s(z_n.dot_string_s(s_sxi[c]),type_s,length_s,scale_s,"*","*",key_s);

      // After the first column is written every later column is prefixed with a comma; with sw_ii
      // 1 the separator is left to the caller.
      if(0 == sw_ii) sep_s_ni.s=",";

      c=c+count;

    }


  return 0;
}

/// <summary>
/// Recreates a table from column records already loaded into table_a with seven entries each
/// (get_table with sw_ii 1 gives that shape), then rebuilds its indexes from index_a.
/// </summary>
public int create_table(string table_si, string public_si , string usr_si)
{
int i;
string unique_s="",not_null_s="";
string index_s="";
string check_s="";

  //定義情報の取得、テーブル準備
  if (!define_table_b(table_si,usr_si)) return 9;


  string cmd_s = "";
        

  cmd_s="CREATE TABLE " + table_si + "(";

  z_n.clear_v( types_a);
  // The stride of 7 matches name, type, length, scale, default, null flag and index position.
  for(i=0;i<z_n.count(table_a);i=i+7)
    {
      if( !z_n.equal_b((string)z_n.get_n(table_a,i+NO),""))
      index_s = index_s + (z_n.equal_b(index_s,"") ? "" : ",") + (string)z_n.get_n(table_a,i);
      // The existing default and null flag are passed through, so the new table keeps the column's
      // nullability.
      cmd_s = cmd_s +check_s + define_s((string)z_n.get_n(table_a,i),(string)z_n.get_n(table_a,i+1),(string)z_n.get_n(table_a,i+2),(string)z_n.get_n(table_a,i+3),(string)z_n.get_n(table_a,i+4),(string)z_n.get_n(table_a,i+5),"");
      check_s=",";
    }

  cmd_s=cmd_s+")";

  // For 'F' the storage objects are created right after the table, as in the other create_table.
  if(0 != (i = sql_usr(cmd_s , usr_si))) return i;

  if('F' == z_n.db_c) if(0 != (i = f_table_dso_dsi(table_si, usr_si))) return i;
 

 

  // インデックスの作成
  index_s="";
// Walks index_a three entries at a time, grouping consecutive rows with the same index number and
// creating one index per group when the number changes or the list ends.
for(i=0;;i=i+3)
    {
      // The end of the list is checked first so that reading past the last group never happens; it
      // then falls to the else branch to flush the final group.
      if(i < z_n.count(index_a) && z_n.equal_b(unique_s,(string)z_n.get_n(index_a,i)))
	{
	index_s = index_s + "," + (string)z_n.get_n(index_a,i+2);
	}
      else
	{
	  // Example: rows ("0","0","A"), ("0","1","B"), ("1","2","C") create index 0 on "A,B" as
	  // UNIQUE and index 1 on "C" without it.
	  if(!z_n.equal_b(index_s,"")) if(0 != create_index(table_si,unique_s,index_s,not_null_s,usr_si)) return 5;
         if(i >= z_n.count(index_a)) break;
	  unique_s=(string)z_n.get_n(index_a,i);
          // Despite its name, not_null_s carries the unique flag, taken only from the group's
          // first row, where a second value of "0" means UNIQUE.
          not_null_s=z_n.equal_b((string)z_n.get_n(index_a,i+1),"0") ? "UNIQUE" : "";
          index_s=(string)z_n.get_n(index_a,i+2);
	}
    }

  return 0;

}

/// <summary>
/// Loads the index columns of the table last passed to define_table_b into index_a as (index
/// number, position, column name) triples ordered by index and position.
/// </summary>
private int get_index(string usr_si)
{    
string cmd_s="";

if( !('F' == z_n.db_c))
{
  // Other products read the product-independent index view under the system prefix, filtered by
  // user only when define_table_b set one.
  cmd_s="SELECT SYSTEM_IX,SYSTEM_NO,SYSTEM_DATA_NAME FROM";
  // link_set_b may wrap the statement in OPENQUERY for a linked server; the ORDER BY is appended
  // after it and so sorts the outer result.
  cmd_s=link_set_b(cmd_s,
	('L' == z_n.db_c ? z_n.lower_s(define_table_top_sys_s) : define_table_top_sys_s) + "ZZZZZZ_" + z_n.substring_s(define_table_mast_work_s,0,1) + "_" + define_table_permission_s + "_INDEX_VIEW","XX","WHERE SYSTEM_NAME='" + define_table_name_s + "'") + (!z_n.equal_b(define_table_user_s,"") ? " AND SYSTEM_USER_X='" + define_table_user_s + "'" : "") + " ORDER BY SYSTEM_IX,SYSTEM_NO";
  
  }
else
{

// For 'F' the index number is the last character of the index storage name and the catalog tables
// are joined by f_column_view_s and f_index_view_s.
cmd_s= "SELECT SUBSTRING(REVERSE(TRIM(I.INDEX_DSO_NAME)) FROM 1 FOR 1),U.ORDINAL_POSITION,C.COLUMN_NAME"
 + f_column_view_s() + f_index_view_s()
 + " WHERE T.TABLE_NAME='" + define_table_name_s + "'" + f_where_db_schema_s() + " AND U.ORDINAL_POSITION IS NOT NULL"
 + " ORDER BY 1,2";
}


// On 'O' and 'H', when either the running or the table's environment is not REAL, the query runs
// as the REAL DBO login, otherwise as usr_si in REAL.
if(z_n.equal_b( z_n.db_c, 'O', 'H') && (!z_n.equal_b(z_n.real_test_s,"REAL") || !z_n.equal_b(define_table_real_test_s,"REAL")))
  return sql_dbo_zzzz(index_a,cmd_s);
else
  return sql(index_a,"SQL" , "REAL" , usr_si , "" , cmd_s, "","","");

}

/// <summary>
/// Joins select text, table, alias and condition; only for 'M' with a four-part name is the query
/// pushed to the linked server named in the first part.
/// </summary>
public string link_set_b(string s2_si,string s3_si,string s4_si,string s5_si)
{ 

  string[] table_sx = z_n.split_sx(s3_si, '.');

  // Example: "SRV.DB.DBO.V" with alias XX gives SELECT * FROM OPENQUERY(SRV,'… DB.DBO.V XX …') AS
  // XX; single quotes inside are doubled, and an empty middle part drops its dot.
  if('M' == z_n.db_c && 4 == z_n.count(table_sx))
    {
      return  "SELECT * FROM OPENQUERY(" + table_sx[0] + ",'"
	+ z_n.replace_s(s2_si +  " " + table_sx[1] + (z_n.equal_b(table_sx[1],"") ? "" : ".") + table_sx[2] + (z_n.equal_b(table_sx[2],"") ? "" : ".") + table_sx[3] + " " + s4_si + " " + s5_si,"'","''") + "') " + (z_n.equal_b(s4_si,"") ? "" : "AS ") + s4_si;
    }
  else
    {
      // Without a four-part 'M' name the pieces are simply joined with spaces.
      return s2_si +  " " + s3_si + " " + s4_si + " " + s5_si;
    }
}

/// <summary>
/// Loads column records for table_si into table_a and, for any non-zero sw_ii, its index columns
/// into index_a.
/// </summary>
public int get_table(string table_si,int sw_ii,string usr_si)
{
  int rc_ii=0;

  // The length result of define_table_b is not checked here, so an overlong name is still queried.
  define_table_b(table_si,usr_si);

  if(0 != ( rc_ii=get_table(sw_ii,usr_si))) return rc_ii;

  // With sw_ii 0 index_a keeps whatever an earlier call left in it.
  if(0 != sw_ii)
      rc_ii=get_index(usr_si);

  return rc_ii;

}

/// <summary>
/// Replaces table_a with one 23-entry record for a single data name, in the same field order that
/// set_dictionary2 reads.
/// </summary>
private int get_dictionary(string data_name_si, string usr_si , string permission_si)
{
  int rc_ii;
  System.Collections.ArrayList a_a=new System.Collections.ArrayList();
  
  // The system columns are not in the dictionary, so their record is built locally as CHAR
  // columns.
  if(!(-1 == z_n.index(Z_NAME_SX,data_name_si)))
    {
      z_n.add_v(a_a, data_name_si);
      z_n.add_v(a_a, "CHAR");
      // Z_ADD, Z_CHANGE and Z_CANCEL get length 17, names ending in _PERSON 8, Z_LAST_COMPUTER 15
      // and the remaining name, Z_LAST_JOB, 10.
      z_n.add_v(a_a, z_n.equal_b( data_name_si, "Z_ADD" , "Z_CHANGE" , "Z_CANCEL") ? "17" : z_n.ends_with_b(data_name_si,"_PERSON") ? "8" : z_n.equal_b( data_name_si, "Z_LAST_COMPUTER") ? "15" : "10"); 
      z_n.add_v(a_a,"0");
      z_n.add_v(a_a," ");
      z_n.add_v(a_a,"0");
      z_n.add_v(a_a," ");
      // The three timestamp-like columns get TYPE1 "T", the others a blank.
      z_n.add_v(a_a,z_n.equal_b( data_name_si, "Z_ADD" , "Z_CHANGE" , "Z_CANCEL") ? "T" : " ");
      z_n.add_v(a_a," ");
      z_n.add_v(a_a,"0");
      z_n.add_v(a_a,"0");
      z_n.add_v(a_a,data_name_si); 
      z_n.add_v(a_a," ") ;
      z_n.add_v(a_a," ");
      z_n.add_v(a_a," ");
      z_n.add_v(a_a," ");
      z_n.add_v(a_a," ");
      z_n.add_v(a_a," ");
      z_n.add_v(a_a," ");
      z_n.add_v(a_a," ");
      // The last three entries repeat type and length as the dictionary values, so type_set_b
      // keeps CHAR for these columns.
      z_n.add_v(a_a,"CHAR");
      z_n.add_v(a_a, z_n.equal_b( data_name_si, "Z_ADD" , "Z_CHANGE" , "Z_CANCEL") ? "17" : z_n.ends_with_b(data_name_si,"_PERSON") ? "8" : z_n.equal_b( data_name_si, "Z_LAST_COMPUTER") ? "15" : "10");
      z_n.add_v(a_a,"0");
    }
  else
    {

  string cmd_s="";
  // Builds the default per type: numeric types '(0)', DATETIME/TIMESTAMP the product's current
  // timestamp, DATE the current date and otherwise a quoted blank; title and message come from the
  // user's language row when it differs from the system language.
  cmd_s="SELECT T.SYSTEM_DATA_NAME,T.SYSTEM_DEFAULT_TYPE,T.SYSTEM_DEFAULT_LENGTH1,T.SYSTEM_DEFAULT_LENGTH2,CASE WHEN T.SYSTEM_DEFAULT_TYPE IN('INT','DECIMAL','FLOAT') THEN '(0)' WHEN T.SYSTEM_DEFAULT_TYPE IN('DATETIME','TIMESTAMP') THEN '" + z_mt_n.db_n.now0_s + "' WHEN T.SYSTEM_DEFAULT_TYPE IN('DATE') THEN '" + z_mt_n.db_n.now_date_s + "' ELSE ''' ''' END,'0',' ',T.SYSTEM_TYPE1,T.SYSTEM_TYPE2,T.SYSTEM_LENGTH1,T.SYSTEM_LENGTH2,T" 
+ (!z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "1" : "") + ".SYSTEM_TITLE,T" + (!z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "1" : "") + ".SYSTEM_MESSAGE,T.SYSTEM_CHECK,T.SYSTEM_CHECK61,T.SYSTEM_CHECK62,T.SYSTEM_CHECK63,T.SYSTEM_CHECK64,T.SYSTEM_CHECK65,T.SYSTEM_CHECK66,T.SYSTEM_DEFAULT_TYPE,T.SYSTEM_DEFAULT_LENGTH1,T.SYSTEM_DEFAULT_LENGTH2 FROM  " +  m_real_dbo_zzzzzz_s() +"_I_DICTIONARY_TABLE T"
+ (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.SYSTEM_LANG='" + z_n.lang_s + "' AND T1.SYSTEM_DATA_NAME=T.SYSTEM_DATA_NAME AND T1.SYSTEM_PERMISSION=T.SYSTEM_PERMISSION  AND T1.Z_CANCEL=' '")
+" WHERE T.SYSTEM_LANG='" + z_n.lang_system_s + "' AND T.SYSTEM_DATA_NAME=" + z_mt_n.db_n.n_s + "'" + data_name_si + "' AND T.Z_CANCEL=' '"
+"  AND T.SYSTEM_PERMISSION='" + permission_si +  "'";
  // Only live rows (Z_CANCEL blank) of the given permission and system language are read.
  if(0 !=  (rc_ii=sql(a_a,"SQL" , "REAL" , usr_si , "" , cmd_s, "","","") )) return rc_ii;

      // An empty result sets the not-found text and returns 1, leaving table_a unchanged.
      if(0 == z_n.db_record_cnt)
      {
	z_n.db_error_s=z_mt_n.db_n.not_found_s;
        z_n.err_s="not found dictionary (" + data_name_si + ")";
        return 1;
      }
    }
  // table_a is replaced only on success, so a failed lookup keeps the previous records.
  table_a=a_a;

  return 0;
}

/// <summary>
/// Queries the column view for the current table and replaces table_a; sw_ii 0 gives two entries
/// per column, 1 gives seven, and 2 gives the full 23-entry record used by set_dictionary2 and
/// set_table.
/// </summary>
private int get_table(int sw_ii,string usr_si)
{
    int rc_ii=0;
    string cmd_s="";

System.Collections.ArrayList a_a=new System.Collections.ArrayList();
bool jdbc_bi=false;
string[] ss_sx;
string tables_s = define_table_top_sys_s;
ss_sx=z_n.split_sx(tables_s,'.');
// A four-part 'M' prefix such as "SRV.DB.DBO." splits into four parts, so the query is sent
// through OPENQUERY and the prefix becomes "DB.DBO.".
if('M' == z_n.db_c && 4 == z_n.count(ss_sx))
{
	jdbc_bi=true;
	// Keeps the database and schema for naming the views inside the remote query; the server name
	// goes into OPENQUERY below.
	tables_s=ss_sx[1] + (z_n.equal_b(ss_sx[1],"") ? "" : ".") + ss_sx[2] + ".";
}

if( !('F' == z_n.db_c))
{
  // For 'P' a column length of zero or less falls back to the dictionary's length, which is why
  // the dictionary join is added for 'P' even when sw_ii is 1.
  cmd_s  = "SELECT C.SYSTEM_DATA_NAME,C.SYSTEM_DEFAULT_TYPE"
	+ (0==sw_ii ? "" : ('P' != z_n.db_c ? ",C.SYSTEM_DEFAULT_LENGTH1,C.SYSTEM_DEFAULT_LENGTH2" : ",CASE WHEN C.SYSTEM_DEFAULT_LENGTH1>0 THEN C.SYSTEM_DEFAULT_LENGTH1 ELSE COALESCE(T.SYSTEM_DEFAULT_LENGTH1,0) END,CASE WHEN C.SYSTEM_DEFAULT_LENGTH1>0 THEN C.SYSTEM_DEFAULT_LENGTH2 ELSE COALESCE(T.SYSTEM_DEFAULT_LENGTH2,0) END") + ",C.SYSTEM_DEFAULT,C.SYSTEM_NULL,I.SYSTEM_NO")
	+ (2 == sw_ii ? ",T.SYSTEM_TYPE1,T.SYSTEM_TYPE2,T.SYSTEM_LENGTH1,T.SYSTEM_LENGTH2,T" + (!z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "1" : "") + ".SYSTEM_TITLE,T" + (!z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "1" : "") + ".SYSTEM_MESSAGE,T.SYSTEM_CHECK,T.SYSTEM_CHECK61,T.SYSTEM_CHECK62,T.SYSTEM_CHECK63,T.SYSTEM_CHECK64,T.SYSTEM_CHECK65,T.SYSTEM_CHECK66,T.SYSTEM_DEFAULT_TYPE,T.SYSTEM_DEFAULT_LENGTH1,T.SYSTEM_DEFAULT_LENGTH2":"")
	+ " FROM " + ('L' == z_n.db_c ? z_n.lower_s(tables_s) : tables_s) + "ZZZZZZ_" + z_n.substring_s(define_table_mast_work_s,0,1)
	+ "_" + define_table_permission_s + "_COLUMN_VIEW  C"
	+ (0==sw_ii ? "" : " LEFT JOIN " + ('L' == z_n.db_c ? z_n.lower_s(tables_s) : tables_s) + "ZZZZZZ_" + z_n.substring_s(define_table_mast_work_s,0,1) + "_" + define_table_permission_s
	+ "_INDEX_VIEW I ON C.SYSTEM_NAME=I.SYSTEM_NAME AND C.SYSTEM_USER_X=I.SYSTEM_USER_X AND I.SYSTEM_IX='0' AND C.SYSTEM_DATA_NAME=I.SYSTEM_DATA_NAME")
	+ (2 == sw_ii || 'P'==z_n.db_c ? " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T ON T.SYSTEM_LANG='" + z_n.lang_system_s + "' AND T.SYSTEM_DATA_NAME=C.SYSTEM_DATA_NAME AND T.SYSTEM_PERMISSION='"+define_table_permission_s+"' AND T.Z_CANCEL=' '"
	+ (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.SYSTEM_LANG='" + z_n.lang_s + "' AND T1.SYSTEM_DATA_NAME=C.SYSTEM_DATA_NAME AND T1.SYSTEM_PERMISSION='" + define_table_permission_s + "' AND T1.Z_CANCEL=' '") : "")
	+ " WHERE C.SYSTEM_NAME='" + define_table_name_s +"'" + (!z_n.equal_b(define_table_user_s,"") ? " AND C.SYSTEM_USER_X='" + define_table_user_s + "'" : "")
	+ " ORDER BY C.SYSTEM_SEQ";

  // Quotes are doubled because the whole statement becomes a string literal inside OPENQUERY.
  if(jdbc_bi)
    cmd_s = "SELECT * FROM OPENQUERY(" + ss_sx[0] + ",'" + z_n.replace_s(cmd_s,"'","''") + "')";
}
else
{
// For 'F' the catalog's type codes are mapped to type names, and fixed lengths are used: 8 for
// DATE, 17 for TIMESTAMP and 9 for INT and FLOAT.
cmd_s  = "SELECT C.SYSTEM_COLUMN_NAME,CASE C.SYSTEM_DATA_TYPE WHEN 'CH' THEN 'CHAR' WHEN 'CV' THEN 'VARCHAR' WHEN 'DE' THEN 'DECIMAL' WHEN 'IN' THEN 'INT' WHEN 'FL' THEN 'FLOAT' WHEN 'DT' THEN 'DATE' WHEN 'TM' THEN 'TIMESTAMP' ELSE C.DATA_TYPE END" + (0==sw_ii ? "" : ",CASE C.SYSTEM_DATA_TYPE WHEN 'DE' THEN C.SYSTEM_NUMERIC_PRECISION WHEN 'DT' THEN 8 WHEN 'TM' THEN 17 ELSE CASE WHEN C.DATA_TYPE IN('IN','FL') THEN 9 ELSE C.SYSTEM_CHAR_MAX_LENGTH END END,CASE C.SYSTEM_DATA_TYPE WHEN 'DE' THEN C.SYSTEM_NUMERIC_SCALE ELSE 0 END,C.SYSTEM_DEFAULT_VALUE,CASE C.SYSTEM_NULLABLE WHEN 'YES' THEN '1' ELSE '0' END,U.SYSTEM_ORDINAL_POSITION")
+ (2 == sw_ii ? ",T.SYSTEM_TYPE1,T.SYSTEM_TYPE2,T.SYSTEM_LENGTH1,T.SYSTEM_LENGTH2,T" + (!z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "1" : "") + ".SYSTEM_TITLE,T" + (!z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "1" : "") + ".SYSTEM_MESSAGE,T.SYSTEM_CHECK,T.SYSTEM_CHECK61,T.SYSTEM_CHECK62,T.SYSTEM_CHECK63,T.SYSTEM_CHECK64,T.SYSTEM_CHECK65,T.SYSTEM_CHECK66,T.SYSTEM_DEFAULT_TYPE,T.SYSTEM_DEFAULT_LENGTH1,T.SYSTEM_DEFAULT_LENGTH2":"")
+ f_column_view_s() + (0 == sw_ii ? "" : f_index_view_s())
+(2 == sw_ii || 'P'==z_n.db_c ? " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T ON T.SYSTEM_LANG='" + z_n.lang_system_s + "' AND T.SYSTEM_DATA_NAME=C.SYSTEM_COLUMN_NAME AND T.Z_CANCEL=' ' AND T.SYSTEM_PERMISSION='"+define_table_permission_s+"'" + (z_n.equal_b(z_n.lang_s, z_n.lang_system_s) ? "" : " LEFT JOIN " + m_real_dbo_zzzzzz_s() + "_I_DICTIONARY_TABLE T1 ON T1.SYSTEM_LANG='" + z_n.lang_s + "' AND T1.SYSTEM_DATA_NAME=C.SYSTEM_COLUMN_NAME AND T1.SYSTEM_PERMISSION='" + define_table_permission_s + "' AND T1.Z_CANCEL=' '") : "")
+" WHERE T.SYSTEM_TABLE_NAME='" + define_table_name_s +"'"
+ f_where_db_schema_s()
+(0 == sw_ii ? "" : " AND(SUBSTRING(REVERSE(TRIM(I.INDEX_DSO_NAME)) FROM 1 FOR 1)='0' OR I.INDEX_DSO_NAME IS NULL)")
+" ORDER BY C.ORDINAL_POSITION";
}


// Same login routing as get_index: on 'O' and 'H' outside a REAL/REAL pairing the catalog is read
// as the REAL DBO login.
if(z_n.equal_b( z_n.db_c, 'O', 'H') && (!z_n.equal_b(z_n.real_test_s,"REAL") || !z_n.equal_b(define_table_real_test_s,"REAL")))
{
  if(0 != (rc_ii=sql_dbo_zzzz(a_a,cmd_s)))
    return rc_ii;
}
else if(0 != (rc_ii=sql(a_a,"SQL" , "REAL" , usr_si , "" , cmd_s, "","","")))
  return rc_ii;

  // No columns means the table is not defined; the not-found texts are set and 1 is returned
  // without touching table_a.
  if(0 == z_n.db_record_cnt)
    {
      z_n.db_error_s=z_mt_n.db_n.not_found_s;
      z_n.err_s="not found table (" + define_table_name_s  + ")";
      return 1;
    }


  // Rows arrive ordered by the column sequence, so record k of table_a is the k-th column.
  table_a=a_a;

  return 0;
}

/// <summary>
/// FROM clause over the 'F' catalog tables; the schema filter inside it uses define_table_top2_s,
/// so define_table_b must have run.
/// </summary>
public string f_column_view_s()
{
	return " FROM RDBII_SYSTEM.RDBII_DATABASE D LEFT JOIN RDBII_SYSTEM.RDBII_SCHEMA S ON S.DB_CODE=D.DB_CODE"
		+ f_where_db_schema_s()
		+ " LEFT JOIN RDBII_SYSTEM.RDBII_COLUMN C ON C.DB_CODE=D.DB_CODE AND C.SCHEMA_CODE=S.SCHEMA_CODE LEFT JOIN RDBII_SYSTEM.RDBII_TABLE T ON T.DB_CODE=C.DB_CODE AND T.SCHEMA_CODE=C.SCHEMA_CODE AND T.TABLE_CODE=C.TABLE_CODE";
}
/// <summary>
/// Joined after f_column_view_s because it refers to the C alias defined there.
/// </summary>
public string f_index_view_s()
{
	return " LEFT JOIN RDBII_SYSTEM.RDBII_COLUMN_USAGE U ON U.DB_CODE=C.DB_CODE AND U.SCHEMA_CODE=C.SCHEMA_CODE AND U.TABLE_CODE=C.TABLE_CODE AND U.COLUMN_CODE=C.COLUMN_CODE LEFT JOIN RDBII_SYSTEM.RDBII_INDEX I ON I.DB_CODE=C.DB_CODE AND I.SCHEMA_CODE=C.SCHEMA_CODE AND I.TABLE_CODE=C.TABLE_CODE AND I.INDEX_DSO_CODE=U.OBJECT_CODE";
}
/// <summary>
/// Restricts the catalog to database I_&lt;system&gt; and the schema taken from the table's
/// qualified name.
/// </summary>
public string f_where_db_schema_s()
{
	return " AND D.DB_NAME='I_" + z_n.system_s + "' AND S.SCHEMA_NAME='"+define_table_top2_s+"'";
}


/// <summary>
/// Replaces table_a with (permission, user) pairs for the current table, which grant_all reads two
/// entries at a time.
/// </summary>
private int get_permission(string usr_si)
{
    int rc_ii=0;
    string cmd_s="";

System.Collections.ArrayList a_a=new System.Collections.ArrayList();

// For 'D' the permission column is cast to VARCHAR(4) so it reads back as text like on the other
// products.
cmd_s="SELECT " + ('D' == z_n.db_c ? " CAST(" : "") + "SYSTEM_PERMISSION" + ('D' == z_n.db_c ? " AS VARCHAR(4))" : "") + ",SYSTEM_USER_X FROM " + m_real_dbo_zzzzzz_s() + "_I_PERMISSION_TABLE"
		+ " WHERE SYSTEM_NAME=" + z_mt_n.db_n.n_s + "'" + define_table_name_s
		+ "' AND Z_CANCEL=' ' ORDER BY 1";
  if(0 != (rc_ii=sql(a_a,"SQL" , "REAL" , usr_si , "" , cmd_s, "","","")))
    return rc_ii;

  // Unlike get_table, an empty result is not an error here; table_a simply becomes empty.
  table_a=a_a;

  return 0;
}

/// <summary>
/// Updates the ii_data_l entry with the given name or appends a new one, so repeated calls with the
/// same name leave a single entry holding the last value.
/// </summary>
private void set_table_add_v(System.Collections.ArrayList a_ai,string name_si,string data_si,string type1_si)
{
  int ix=0;

// Linear search, so a large a_ai makes each call proportionally slower.
for(ix=0; z_n.count(a_ai) > ix; ix++)
  if (z_n.equal_b(name_si,((ii_data_l)z_n.get_n(a_ai,ix)).name_s))
    {
      ((ii_data_l)z_n.get_n(a_ai,ix)).data_s=data_si;
      ((ii_data_l)z_n.get_n(a_ai,ix)).type1_s=(z_n.equal_b( type1_si , "") ? " " : type1_si);
      return;
    }

	// On update an empty type1_si is stored as a blank, while a new entry receives type1_si as
	// given.
	z_n.add_v(a_ai,new ii_data_l((string)name_si,(string)data_si,(string)type1_si,z_n)); 

  
}

/// <summary>
/// Normalises one 23-entry column record of table_a starting at offset i and publishes its
/// attributes and the derived check, list and SET strings into a_ai under names of the form
/// prefix+item+"&amp;"+column name; it always returns 0.
/// </summary>
public int set_dictionary2(System.Collections.ArrayList a_ai,int i, string name_si , string usr_s)
{
int rc_ii=0;
int length1_ii=0;
int default_length1_ii=0;
int length2_ii=0;

// Entry k of this array names field k of the record, so the loop below publishes every field under
// its own name, spellings included.
string[] t_sx={"NANE","TABLE_TYPE","TABLE_LENGTH1","TABLE_LENGTH2","DEFAULT","NULL","NO","TYPE1","TYPE2","LENGTH1","LENGTH2","TITLE","MESSAGE","CHECK","CHECK61","CHECK62","CHECK63","CHECK64","CHECK65","CHECK66","DICTIONARY_TYPE","DICTIONARY_LENGTH1","DICTIONARY_LENGTH2"};


string check_s="";      
string key_check_s="";
string check61_s="";
string check62_s="";
string check63_s="";
string check64_s="";

// Plain checks and SECTION keep their text spread over CHECK61 to CHECK66; those fields are simply
// joined.
if(z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X), "CHECK","CHECK1","CHECK2","SECTION"))
{
      check61_s=(string)z_n.get_n(table_a, i+CHECK61) + (string)z_n.get_n(table_a, i+CHECK62)+ (string)z_n.get_n(table_a, i+CHECK63)+ (string)z_n.get_n(table_a, i+CHECK64)+(string)z_n.get_n(table_a, i+CHECK65)+(string)z_n.get_n(table_a, i+CHECK66);
}
else
{
	// Works out the program's own table name, rewriting a "?_MM?" or "?_M?" prefix into the
	// "?_MP_" form with the job permission.
	string table_profix_s =z_n.starts_with_b(z_mt_n.program_n.table_s, "?_MM?") ? "?_MP_" + z_mt_n.program_n.job_permission_s + "?" + z_n.part_s + z_n.substring_s(z_mt_n.program_n.table_s , 5) :
z_n.starts_with_b(z_mt_n.program_n.table_s, "?_M?") ? "?_MP_" + z_mt_n.program_n.job_permission_s + "?" + z_n.substring_s(z_mt_n.program_n.table_s , 4) :
z_mt_n.program_n.table_s;

	check64_s=table_profix_s;

      check62_s=(string)z_n.get_n(table_a, i+CHECK61);
 // A lookup text is built only when the referenced table in CHECK61 is non-empty and either
 // differs from the program's own table or the C_SAME control is set.
 if( (!z_n.equal_b(check62_s , check64_s) || 0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_SAME]) && !z_n.equal_b(check62_s , ""))
      {
      check63_s="";
      // check64_s switches meaning here, from the program's table name to the extra condition
      // built by check_and_s from CHECK63 to CHECK66.
      check64_s=z_mt_n.check_and_s((string)z_n.get_n(table_a, i+CHECK_X),(string)z_n.get_n(table_a, i+CHECK63),(string)z_n.get_n(table_a, i+CHECK64),(string)z_n.get_n(table_a, i+CHECK65),(string)z_n.get_n(table_a, i+CHECK66));
      // Example: CHECK_X "SELECT1D", CHECK61 "ITEM_TABLE", CHECK62 "CODE" gives SELECT DISTINCT
      // ?_X?.CODE FROM ITEM_TABLE ?_X? WHERE ?_X?.Z_CANCEL=' ' plus the condition, then ORDER BY 1
      // DESC.
      if( z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"SELECT") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),  "LISTBOX"))
	{
	  // [SELECT+'D'],[SELECT1],[SELECT1+'D'],[SELECT2],[SELECT2+'D],[LISTBOX+'D'],[LISTBOX1],[LISTBOX1+'D'],[LISTBOX2],[LISTBOX2+'D]
	  check61_s="SELECT DISTINCT ?_X?." + (string)z_n.get_n(table_a, i+CHECK62) 
	    + (z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "SELECT1") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "LISTBOX1") ? "" 
	    : ",?_X?." + (string)z_n.get_n(table_a, i+CHECK63)) + " FROM " + check62_s + " ?_X?" + z_n.new_line_s() + " WHERE ?_X?.Z_CANCEL=' ' " + z_n.new_line_s() + check64_s + " ORDER BY " 
    + (z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "SELECT22") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "LISTBOX22") ? "2" : "1") 
    + (z_n.ends_with_b((string)z_n.get_n(table_a, i+CHECK_X), "D") ? " DESC" : "");
	}

      // SECTION1 and SECTION2 build an IF_ERROR_SQL_SET template that selects by the entered value
      // (?_DATA?); SECTION1 selects a blank literal, SECTION2 the CHECK63 column and also sets it.
      if( z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"SECTION1","SECTION2"))
	{

	  check63_s="IF_ERROR_SQL_SET{"
	    + (z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"SECTION1") ? "" : "?_SET??_X?." + (string)z_n.get_n(table_a, i+CHECK63) )
	    + "}{SELECT DISTINCT "
	    + (z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"SECTION1") ? "' '" : "?_X?." + (string)z_n.get_n(table_a, i+CHECK63)) + " FROM " + check62_s + " ?_X?" + z_n.new_line_s() + " WHERE ?_X?." + (string)z_n.get_n(table_a, i+CHECK62) + "='?_DATA?'" + z_n.new_line_s() + check64_s + " AND ?_X?.Z_CANCEL=' '}ERROR{};";

	}

       // The "2" variants add a SET template that copies the CHECK63 column into
       // _LIST_BOX_COMMENT.
       if( z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"SELECT2") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),  "LISTBOX2"))
	{
	  check63_s="SET{?_SET??_X?." + (string)z_n.get_n(table_a, i+CHECK63) + "=" + "_LIST_BOX_COMMENT};";
	}

      }
}

  // For SECTION the joined check text is what gets published under the SECTION name.
  if( z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"SECTION"))
    check63_s=z_n.trim_s(check61_s);

      // The requested length is limited by the column's real length; e.g. with DEFAULT_LENGTH1 20,
      // a LENGTH1 of 30 or 0 becomes 20, while 12 stays 12.
      length1_ii=z_n.to_int( (string)z_n.get_n(table_a,i+LENGTH1),'+',0,0);
      default_length1_ii = z_n.to_int( (string)z_n.get_n(table_a,i+DEFAULT_LENGTH1),'+',0,0);
      // FLOAT is only defaulted when zero, never clamped.
      if( z_n.equal_b((string)z_n.get_n(table_a,i+DEFAULT_TYPE),"FLOAT"))
      {
	if(0==length1_ii) length1_ii=default_length1_ii;
      }
      // CHAR+NCHAR
      else if( length1_ii > default_length1_ii || 0 == length1_ii)
	length1_ii=default_length1_ii;

      string work1_type_s=(string)z_n.get_n(table_a,i+DEFAULT_TYPE);
      int work1_length_ii=length1_ii;

      // TYPE1 is normalised from the column's real type so later format strings agree with it.
      switch (work1_type_s)
      {
      // Date and time columns always get TYPE1 "E".
      case "DATETIME":
      case "DATE":
      case "TIMESTAMP":
	z_n.set_v(table_a, i+TYPE1,"E");
        break;

      // Integer columns default to signed "-" unless "+" was stored, and never have decimals.
      case "BIGINT":
      case "INT":
      	if( !z_n.equal_b((string)z_n.get_n(table_a,i+TYPE1),"+")) 
      	{
	  z_n.set_v(table_a,i+TYPE1,"-"); 
	}
      	z_n.set_v(table_a,i+LENGTH2,"0");
        break;
      // DECIMAL keeps "+" or becomes "-", and its LENGTH2 is clamped like LENGTH1: a stored 4 with
      // scale 2 becomes 2, as does 0.
      case "DECIMAL":

      	if( !z_n.equal_b((string)z_n.get_n(table_a,i+TYPE1),"+")) 
      	{
	  z_n.set_v(table_a,i+TYPE1,"-"); 
	}

      	length2_ii=z_n.to_int( (string)z_n.get_n(table_a,i+DEFAULT_LENGTH2),'+',0,0);
     
      	work1_length_ii=z_n.to_int( (string)z_n.get_n(table_a,i+LENGTH2),'+',0,0);
      	if(work1_length_ii > length2_ii || 0 == work1_length_ii )
      	  {
	   work1_length_ii=length2_ii;
     z_n.set_v(table_a, i+LENGTH2, "" + work1_length_ii);
      	  }
     break;
      // FLOAT is forced to TYPE1 "F" with no fixed decimals.
      case "FLOAT":
	z_n.set_v(table_a,i+TYPE1,"F");
	z_n.set_v(table_a,i+LENGTH2,"0");
	break;
      // For all other (character) types a numeric TYPE1 becomes "9" and a date TYPE1 "E" becomes
      // "T".
      default:
     switch((string)z_n.get_n(table_a,i+TYPE1))
     {
     case "+":
     case "-":
     case "F":
     	 z_n.set_v(table_a,i+TYPE1,"9"); 
	 break;
     case "E":
      	 z_n.set_v(table_a,i+TYPE1,"T"); 
	 break;
     }
      break;}

      // The clamped length is written back so every entry published below uses it.
      z_n.set_v(table_a, i+LENGTH1, "" + length1_ii);

      // Before publishing, a field holding a single blank becomes empty, so the blanks stored by
      // get_dictionary come out as empty values.
      for(rc_ii=0;23>rc_ii;rc_ii++)
	{
  	  if(z_n.equal_b((string)z_n.get_n(table_a, i+rc_ii),""+" ")) z_n.set_v(table_a, i+rc_ii,"");
	  set_table_add_v(a_ai,name_si + t_sx[rc_ii] + "&" + (string)z_n.get_n(table_a, i),(string)z_n.get_n(table_a, i+rc_ii),"");
	}

      // The first characters of TYPE1 and the real type drive the format choices below; an empty
      // field counts as a blank.
      char type_fd_c = (z_n.length((string)z_n.get_n(table_a,i+TYPE1)) == 0) ? ' ' : z_n.get_c((string)z_n.get_n(table_a,i+TYPE1),0);
      char default_type_fd_c = (z_n.length((string)z_n.get_n(table_a,i+DEFAULT_TYPE)) == 0) ? ' ' : z_n.get_c((string)z_n.get_n(table_a,i+DEFAULT_TYPE),0);

      // type_set_b lets the dictionary's NCHAR or NVARCHAR win over CHAR or VARCHAR, so the create
      // text reflects the national type.
      string create_s= get_create_s(i,type_set_b(i));

      // The leading comma of get_create_s is dropped, e.g. a DECIMAL(9,2) column AMT yields
      // "AMT,D,9,2" for C and "D,9,2" for C2.
      set_table_add_v(a_ai,name_si + "C" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME) ,(string)z_n.get_n(table_a, i+DATA_NAME) + "," + z_n.substring_s(create_s,1),"");
      set_table_add_v(a_ai,name_si + "C2" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME) ,z_n.substring_s(create_s,1),"");
      // C3 is the SQL type text; types starting with C, N, V or D get a length, D types also a
      // scale, e.g. "DECIMAL(9,2)" or "VARCHAR(20)".
      set_table_add_v(a_ai,name_si + "C3" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME) ,(string)z_n.get_n(table_a, i+DEFAULT_TYPE) + (z_n.equal_b (default_type_fd_c,'C','N','V','D') ? "(" + (string)z_n.get_n(table_a, i+DEFAULT_LENGTH1) + ('D' == default_type_fd_c ? "," + (string)z_n.get_n(table_a, i+DEFAULT_LENGTH2)  : "") + ")" : ""),"");

      // check_s and key_check_s start empty, so each keeps a value only for the check kinds named
      // here.
      if(z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"CHECK","CHECK1"))
	check_s=z_n.trim_s(check61_s);
      // SELECT, LISTBOX1 and LISTBOX2 lookups count as key checks, but CHECK2 publishes its value
      // only when CHECK_X is exactly CHECK2.
      if(z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"CHECK2") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "SELECT") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "LISTBOX1") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "LISTBOX2"))
	key_check_s=z_n.trim_s(check61_s);
      set_table_add_v(a_ai,name_si + "CHECK1" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME),check_s,"");
      set_table_add_v(a_ai,name_si + "CHECK2" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME),z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"CHECK2") ? key_check_s : "","");
      set_table_add_v(a_ai,name_si + "SECTION" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME), z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"SECTION") ? check63_s : "","");

      // The definition string is "length,decimals,TYPE1,TYPE2", taken after normalisation.
      string[] usr_sx ={(string)z_n.get_n(table_a,i+LENGTH1) , "," ,  (string)z_n.get_n(table_a,i+LENGTH2) , "," ,(string)z_n.get_n(table_a,i+TYPE1) , "," , (string)z_n.get_n(table_a,i+TYPE2)};
      string check4_s=string.Concat(usr_sx);
      // The LEFT text (referenced table, condition, cancel filter) exists only for the SELECT2,
      // LISTBOX2 and SECTION2 kinds.
      string[] usr_sx2 ={(string)z_n.get_n(table_a, i+CHECK62),z_n.new_line_s(), z_mt_n.check_and_s((string)z_n.get_n(table_a, i+CHECK_X),(string)z_n.get_n(table_a, i+CHECK63),(string)z_n.get_n(table_a, i+CHECK64),(string)z_n.get_n(table_a, i+CHECK65),(string)z_n.get_n(table_a, i+CHECK66)) , z_n.new_line_s(), " AND ?_X?.Z_CANCEL=' '"};
      string check5_s= (z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "SELECT2") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "LISTBOX2") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X), "SECTION2")) ? string.Concat(usr_sx2) : "";

      set_table_add_v(a_ai,name_si + "LEFT" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME), check5_s,"");
      // DATA packs definition, checks, message, check kind, referenced table, LEFT text and
      // section template into brace-delimited slots followed by the title, so slot order must
      // match whatever parses it.
      string[] usr_sx3 ={"{" , check4_s , "}{" , z_n.trim_s(check_s) , "}{" , z_n.trim_s(key_check_s) , "}{" , (string)z_n.get_n(table_a, i+MESSAGE) , "}{" , (string)z_n.get_n(table_a, i+CHECK_X) , "}{" , (!z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X), "SECTION","CHECK","CHECK1","CHECK2") ? (string)z_n.get_n(table_a, i+CHECK61) : "")  , "}{" , check5_s , "}{{" , check63_s , "}}" , (string)z_n.get_n(table_a, i+TITLE)};

      string usr_sss = string.Concat(usr_sx3);
      // DATA2 is the same text without the leading column name.
      set_table_add_v(a_ai,name_si + "DATA" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME),(string)z_n.get_n(table_a, i+DATA_NAME) + usr_sss,"");

      set_table_add_v(a_ai,name_si + "DATA2" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME), usr_sss,"");

      // Builds ",decimals,format,TYPE2}" where decimals appear only for signed numeric TYPE1
      // values.
      string usr_sx4=",";
      string usr_sx5="";
      if(z_n.equal_b(type_fd_c,'+','-'))  usr_sx5=(string)z_n.get_n(table_a,i+LENGTH2);
      usr_sx4=usr_sx4+  usr_sx5;
      usr_sx4=usr_sx4 + ",";
      string usr_sx6 = "";
      // Numeric, date, float and "!" types keep TYPE1 as format; other types become "H" when
      // TYPE1's first character is not in z_n.TYPE1_NCHAR_S and "/" when it is.
      if(z_n.equal_b(type_fd_c,'+','-','E','F','!')) usr_sx6=(string)z_n.get_n(table_a,i+TYPE1);
      else
	usr_sx6=(-1 == z_n.index(z_n.TYPE1_NCHAR_S,type_fd_c)) ? "H" : "/";
	
      usr_sx4=usr_sx4+usr_sx6;

      usr_sx4=usr_sx4 + ",";

      // A TYPE2 of "I" or "X" is left out of the SET text.
      usr_sx4= usr_sx4 + (z_n.equal_b((string)z_n.get_n(table_a,i+TYPE2),""+"I",""+"X") ? "" : (string)z_n.get_n(table_a, i+TYPE2));
      usr_sx4= usr_sx4 + "}";
      usr_sx4= usr_sx4 + (string)z_n.get_n(table_a, i+TITLE);
	

      // A length of 1 is published as 2 in SET; e.g. column CODE, length 10, TYPE1 "-", LENGTH2
      // "0", empty TYPE2, title Code gives "CODE{10,0,-,}Code".
      set_table_add_v(a_ai,name_si + "SET" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME),(string)z_n.get_n(table_a, i+DATA_NAME) + "{" + (z_n.equal_b( (string)z_n.get_n(table_a, i+LENGTH1), "1") ? "2" : (string)z_n.get_n(table_a, i+LENGTH1)) + usr_sx4,"");


      // SET2 is the same without the length, e.g. "CODE{,0,-,}Code".
      set_table_add_v(a_ai,name_si + "SET2" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME),(string)z_n.get_n(table_a, i+DATA_NAME) + "{" + usr_sx4,"");

      set_table_add_v(a_ai,name_si + "DEFINE" + "&" + (string)z_n.get_n(table_a, i+DATA_NAME),check4_s,"");

      return 0;}

/// <summary>
/// Publishes dictionary attributes for each comma-separated data name under the plain "&amp;"
/// prefix, stopping at the first name that is not found.
/// </summary>
public int set_dictionary(System.Collections.ArrayList a_ai, string data_names_si, string usr_si , string permission_si)
{
int rc_ii=0;
int c=0;
string[] names_sx=z_n.split_sx(data_names_si, ',');

  for( c=0; c < z_n.count(names_sx);c++) 
    {
      // Each lookup replaces table_a with a single record, so the record is always at offset 0.
      if( 0 != (rc_ii=get_dictionary(names_sx[c], usr_si , permission_si))) return rc_ii;

      set_dictionary2(a_ai,0,"&", usr_s);
    }

  return 0;

}


/// <summary>
/// Loads the table's column records and index columns, then publishes per-column and whole-table
/// entries into a_ai under the given name prefix; sw_ii 0 publishes everything, other values only
/// the C entry per column.
/// </summary>
public int set_table(System.Collections.ArrayList a_ai, string name_si ,  string table_si , string usr_si , int sw_ii)
{

int rc_ii=0 ,c=0;
int key_count=0 ,count=0 ,data_count=0 ,a=0 ,ii=0 ,ix_ii=0;

string type_s="", type_fd_s="";
string index_s="" ,ix_s="" ,key_k_s="";
string all_s="", key_s="", data_s="";
string key_create_s="", data_create_s="", create_s="";
string work_s="", work_all_s="", work_data_s="", work_key_s="";
string check_s="", unique_s="";

      // The prefix becomes "&" when empty and otherwise "&name.", e.g. "T" or "&T" become "&T.".
      if(z_n.equal_b(name_si,"")) name_si="&";
      else
	{
	  if(!z_n.starts_with_b(name_si,"&")) name_si="&" + name_si;
	  name_si = name_si + ".";
	}

  //定義情報の取得、テーブル準備
  define_table_b(table_si,usr_si);

  // The 23-entry record shape from get_table(2,…) is required because set_dictionary2 and the
  // offsets below read up to DICTIONARY_LENGTH2.
  if(0 != (rc_ii = get_table(2,usr_si))) return rc_ii;
  if(0 != (rc_ii = get_index(usr_si))) return rc_ii;

  if(0 == sw_ii) set_table_add_v(a_ai,name_si + "TABLE",table_si,"");

  // The system-column flags are shared fields, so they are reset before each table.
  for(c=0;c < z_n.count(z_value_sx);c++) z_value_sx[c]="0";


  // Steps through table_a one 23-entry record at a time; the step is at the bottom of the loop.
  for(a=0;z_n.count(table_a) > a;)
    {
      // Columns starting with Z_ are not published; a known system column only sets its flag, and
      // any other Z_ column is skipped entirely.
      if(z_n.starts_with_b((string)z_n.get_n(table_a,a),"Z_"))
	{
	  if(!(-1 == (c=z_n.index(Z_NAME_SX,(string)z_n.get_n(table_a,a)))))
	  {
	  z_value_sx[c]="1";
	  }
	}
      else
	{

      // count numbers only user columns, so ALL_1, WORK_1 and the like start at the first
      // non-system column.
      count++;
      all_s= all_s + (z_n.equal_b(all_s,"") ? "" : ",") + ( (string)z_n.get_n(table_a,a));

      // データ環境にあったデフォルトの型
      type_s=type_set_b(a);
      type_fd_s=get_type_short_s(type_s);
      // Work column names encode the type: DECIMAL scale 2 gives "W2.AMT", INT "W0.QTY", VARCHAR
      // "WC.NAME", NVARCHAR "WN.NAME", and DATE, whose short form is "DATE", gives "WD.DAY".
      work_s = "W"+ (z_n.equal_b( type_fd_s, "D") ? (string)z_n.get_n(table_a,a + DEFAULT_LENGTH2) : z_n.equal_b(type_fd_s , "I") ? "0" : z_n.equal_b(type_fd_s , "V") ? "C" : z_n.substring_s(type_fd_s ,0,1) ) + "." + (string)z_n.get_n(table_a,a);
      work_all_s = work_all_s + (z_n.equal_b(work_all_s,"") ? "" : ",") + work_s;

      create_s = get_create_s(a,type_s);

      // An empty index position means the column is not in index 0, so it counts as data;
      // otherwise it is a key column.
      if(z_n.equal_b((string)z_n.get_n(table_a,a + NO),"")) 
	{
	  ix_ii = ++data_count;
	  key_k_s = "";
	  ix_s = "DATA_";
	  data_s = data_s + (z_n.equal_b(data_s,"") ? "" : ",") + ( (string)z_n.get_n(table_a,a));
	  data_create_s = data_create_s + (z_n.equal_b(data_create_s,"") ? "" : ",") + ( (string)z_n.get_n(table_a,a)) + create_s;
	  work_data_s = work_data_s + (z_n.equal_b(work_data_s,"") ? "" : ",") + work_s;
	}
      else 
	{
	  // Keys and data are numbered separately, giving KEY_1, KEY_2… and DATA_1, DATA_2… entries.
	  ix_ii = ++key_count;
	  key_k_s = "K";
	  ix_s = "KEY_";
	  key_s = key_s + (z_n.equal_b(key_s,"") ? "" : ",") + ( (string)z_n.get_n(table_a,a));
	  key_create_s = key_create_s + (z_n.equal_b(key_create_s,"") ? "" : ",") + ( (string)z_n.get_n(table_a,a)) + create_s;
	  work_key_s = work_key_s + (z_n.equal_b(work_key_s,"") ? "" : ",") + work_s;
	}

      // Per-column dictionary entries, key flag and numbered names are written only in full mode.
      if(0 == sw_ii)
      {

	
      set_dictionary2(a_ai,a,name_si,usr_s);

      set_table_add_v(a_ai,name_si + "KEY" + "&" + (string)z_n.get_n(table_a,a), key_k_s , "");
      set_table_add_v(a_ai,name_si + "ALL_" + count, (string)z_n.get_n(table_a, a),"");

      set_table_add_v(a_ai,name_si + "WORK_" + count, work_s,"");

      set_table_add_v(a_ai,name_si + ix_s + ix_ii,(string)z_n.get_n(table_a, a),"");

      set_table_add_v(a_ai, name_si + ix_s + "KEY_" + ix_ii, key_k_s,"");

      set_table_add_v(a_ai, name_si + ix_s + "CREATE_" + ix_ii, (string)z_n.get_n(table_a,a) + create_s, "");

      }

      // C is written in both modes, so a lighter call with non-zero sw_ii still refreshes the
      // create text of each column.
      set_table_add_v(a_ai,name_si + "C" + "&" + (string)z_n.get_n(table_a, a), (string)z_n.get_n(table_a, a) + "," + z_n.substring_s(create_s,1),"");


      // C2 and C3 repeat set_dictionary2's entries but use the type chosen by type_set_b.
      if(0 == sw_ii)
	{
	  set_table_add_v(a_ai,name_si + "C2" + "&" + (string)z_n.get_n(table_a, a), z_n.substring_s(create_s,1) , "");
      	  set_table_add_v(a_ai,name_si + "C3" + "&" + (string)z_n.get_n(table_a, a), type_s + (z_n.equal_b(z_n.get_c(type_s,0),'C','N','V','D') ? "(" + (string)z_n.get_n(table_a, a + DEFAULT_LENGTH1)  + ('D' == z_n.get_c(type_s,0) ? "," + (string)z_n.get_n(table_a, a + DEFAULT_LENGTH2) : "") + ")" : ""), "");
	}


	}
  // The step sits outside the else block, so it runs for system columns too.
  a=a+ 23;
  }

  // Whole-table lists and counters are published only in full mode.
  if(0 == sw_ii)
    {

      set_table_add_v(a_ai,name_si + "ALL", all_s,"");

      set_table_add_v(a_ai,name_si + "WORK", work_all_s,"");
      set_table_add_v(a_ai,name_si + "WORK_DATA", work_data_s,"");
      set_table_add_v(a_ai,name_si + "WORK_KEY", work_key_s,"");

      set_table_add_v(a_ai,name_si + "KEY", key_s,"");
      set_table_add_v(a_ai,name_si + "DATA", data_s,"");

      set_table_add_v(a_ai,name_si + "KEY_CREATE", key_create_s,"");
      set_table_add_v(a_ai,name_si + "DATA_CREATE", data_create_s,"");

      check_s="";index_s="";unique_s="";
      a=0;

// ii tracks the highest index number written so far; it starts at -1 so INDEX_COUNT is -1 when
// index_a is empty.
for(ii=-1;;)
    {
      // A group ends when the list runs out or the index number changes; its columns are then
      // written under INDEX_<number>.
      if(z_n.count(index_a) <= a || !z_n.equal_b(index_s,(string)z_n.get_n(index_a,a)))
	  {

	    if(!z_n.equal_b(index_s,""))
	      {
		// Index numbers may have gaps; every skipped number gets empty INDEX_ and INDEX_UNIQUE_
		// entries, e.g. indexes 0 and 2 also produce empty INDEX_1 entries.
		c=z_n.to_int(index_s);
		for(ii++;c>ii;ii++)
		  {
		  set_table_add_v(a_ai,name_si +"INDEX_" + ii,"","");
		  set_table_add_v(a_ai,name_si +"INDEX_UNIQUE_" + ii,"","");
		  }
                set_table_add_v(a_ai,name_si +"INDEX_" + ii,check_s,"");
		set_table_add_v(a_ai,name_si +"INDEX_UNIQUE_" + ii,unique_s,"");
              

	      }
            if(z_n.count(index_a) <= a) break;
	    index_s=(string)z_n.get_n(index_a,a);
	    check_s="";
	    unique_s="";
	  }
	// Here any row of the group with position marker "0" marks the group UNIQUE, while
	// create_table looks only at the group's first row.
	if(z_n.equal_b((string)z_n.get_n(index_a,a+1),"0")) unique_s="UNIQUE";
	check_s= check_s + (z_n.equal_b(check_s,"") ? "" : ",") + (string)z_n.get_n(index_a,a+2);

  a= a+ 3;
    }

  // The remaining slots up to INDEX_9 are cleared so stale values from a wider table are not left
  // behind.
  for(a=ii+1;10 > a;a++)
    {
  set_table_add_v(a_ai,name_si +"INDEX_" + a,"","");
  set_table_add_v(a_ai,name_si +"INDEX_UNIQUE_" + a,"","");
    }

      set_table_add_v(a_ai,name_si + "ALL_COUNT" , "" + count , "+");

      set_table_add_v(a_ai,name_si + "KEY_COUNT" , "" + key_count , "+");

      set_table_add_v(a_ai,name_si + "DATA_COUNT" , "" + data_count , "+");

      // This is the highest index number, not the number of indexes.
      set_table_add_v(a_ai,name_si + "INDEX_COUNT" , "" + ii , "+");

      // The system-column flags are published with type "+", one entry per name in Z_NAME_SX.
      for(c=0;c < z_n.count(z_value_sx);c++) set_table_add_v(a_ai,name_si + Z_NAME_SX[c] , z_value_sx[c] + "","+");

    }

  return 0;
}


/// <summary>
/// Expands short type codes; "" and "C" mean CHAR, "V", "T" and "E" take the product's own type
/// names, and anything else is returned upper-cased.
/// </summary>
private string get_type_long_s(string type_si)
{
  string rc_s=type_si;
  rc_s=z_n.upper_s(rc_s);

  if(z_n.equal_b(rc_s,"","C")) rc_s="CHAR";
  else if(z_n.equal_b(rc_s,"D")) rc_s="DECIMAL";
  else if(z_n.equal_b(rc_s,"I")) rc_s="INT";
  else if(z_n.equal_b(rc_s,"V")) rc_s= z_mt_n.db_n.sql_varchar_s;
  else if(z_n.equal_b(rc_s,"N")) rc_s="NCHAR";
  else if(z_n.equal_b(rc_s,"NV")) rc_s="NVARCHAR";
  else if(z_n.equal_b(rc_s,"F")) rc_s="FLOAT";
  else if(z_n.equal_b(rc_s,"T")) rc_s= z_mt_n.db_n.sql_date_time_s;
  else if(z_n.equal_b(rc_s,"E")) rc_s= z_mt_n.db_n.sql_date_time_s;

  return rc_s;
}

/// <summary>
/// Reverse mapping used in create texts; types not listed, such as BIGINT, fall to "N", and DATE
/// maps to "DATE" rather than one letter.
/// </summary>
private string get_type_short_s(string type_long_si)
{
    switch(type_long_si)
    {case "CHAR":return "C";
    case "MCHAR" : case "NCHAR": return "N";
    case "DECIMAL": return "D";
    case "INT": return "I";
    
     case "FLOAT": return "F";
      
     case "VARCHAR": case "VARCHAR2": return "V";
      
     case "MVARCHAR": case "NVARCHAR2": case "NVARCHAR": return "NV";
      
      case "DATE": return "DATE";

      case "TIMESTAMP": case"DATETIME": return "E";

     
      default: return "N";
  }
}

// SQLに送る項目を生成
private string define_s(string name_si,string type_si, string eng_length_si, string scale_si, string default_si, string null_si, string declare_si)
{
  // Builds one column clause; with an empty declare_si it is a column definition for CREATE TABLE,
  // otherwise a declaration in the product's declare syntax ending with ";".
  string rc_s="";

// Common current-time spellings are replaced by the product's own timestamp expression before the
// type is examined.
if(z_n.equal_b(z_n.upper_s(default_si),"GETDATE()","NOW()","CURRENT TIMESTAMP","SYSDATE"))
default_si=z_mt_n.db_n.now0_s;
  type_si=get_type_long_s(type_si);
  string type_fd_s=z_n.type_s(type_si);


  // z_n.type_s gives a class: "E" date and time, "/" national character, and blank plain
  // character, each handled below.
  if(z_n.equal_b(type_fd_s,"E"))
  {
      if( z_n.equal_b(type_si,"DATE"))
	{
	  // A current-date default becomes "*", meaning the product's date expression is inserted
	  // later; on 'L' a fixed minimum date replaces any default.
	  if(z_n.equal_b(z_n.upper_s(default_si),"GETDATE()","CURRENT_DATE","CURRENT DATE","SYSDATE","'0001-01-01'") )
            default_si= "*";
          // 'L' always gets the fixed minimum date as default for DATE columns.
          if('L' == z_n.db_c) default_si="'0001-01-01'";
	}
      else
	  {
            type_si=z_mt_n.db_n.sql_date_time_s;
            if(z_n.equal_b(z_n.upper_s(default_si),"GETDATE()","NOW()","CURRENT TIMESTAMP","SYSDATE","'0001-01-01 00:00:00'") )
              default_si="*";
            if('L' == z_n.db_c) default_si="'0001-01-01 00:00:00'";
	  }
	}
  else if(z_n.equal_b(type_fd_s,"/"))
    {
      // National character types are mapped to the product's NCHAR or NVARCHAR name, so the same
      // definition works on each product.
      if( z_n.equal_b(type_si,"NCHAR","MCHAR"))
	  type_si=z_mt_n.db_n.sql_nchar_s;
      else
	type_si=z_mt_n.db_n.sql_nvarchar_s;

      // For 'D' a character set clause is placed after the type via rc_s, which is reused below.
      if('D' == z_n.db_c)  rc_s=" " + z_mt_n.db_n.sql_char_set_s + " ";
      // For 'I' the length is multiplied by db_n.utf8_set; e.g. a length of 10 becomes 30 if that
      // factor is 3.
      if('I' == z_n.db_c)  eng_length_si=z_n.to_string_s(z_n.to_int(eng_length_si) * z_mt_n.db_n.utf8_set);
    }
  else if(z_n.equal_b(type_fd_s," "))
    //set_charなら、文字タイプデフォルトなら、ハードコードしなくてもよい
    if(!z_n.equal_b(type_si,"CHAR"))
        type_si=z_mt_n.db_n.sql_varchar_s;
   

  // A default of blank or empty adds no DEFAULT clause; "*" picks a blank string for character
  // types, the current date or timestamp for date types and 0 otherwise.
  if(z_n.equal_b(declare_si,""))
    {
      // Example: AMT with DECIMAL, length 9, scale 2, default 0 and null flag 0 gives "AMT
      // DECIMAL(9,2) DEFAULT 0 NOT NULL" when z_n.type_s puts DECIMAL in none of the special
      // classes; only a null flag of "1" allows NULL.
      rc_s= name_si + " " + type_si + (-1 == z_n.index(char_decimal_sx, type_si) ? "" : "(" + eng_length_si + (z_n.equal_b(type_si,"DECIMAL") ? "," + scale_si : "") + ")") + rc_s + (z_n.equal_b(default_si," ","") ? "" : " DEFAULT " + (!z_n.equal_b(default_si,"*") ? default_si : z_n.equal_b(type_fd_s," ","/") ? "' '" : z_n.equal_b(type_fd_s,"E") ? (z_n.equal_b(type_si,"DATE") ? z_mt_n.db_n.now_date_s : z_mt_n.db_n.now0_s) : "0")) + " "+  ( z_n.equal_b(null_si,""+"1") ? z_mt_n.db_n.sql_null_s: "NOT NULL");
    }
  else
    {
      // In declaration form the default is omitted when declare_si equals db_n.o_fd_s, and no NULL
      // clause is written.
      rc_s= z_mt_n.db_n.o_declare_s + declare_si + name_si + " " + type_si + (-1 == z_n.index(char_decimal_sx, type_si) ? "" : "(" + eng_length_si + (z_n.equal_b(type_si,"DECIMAL") ? "," + scale_si : "") + ")") + rc_s + (z_n.equal_b(z_mt_n.db_n.o_fd_s,declare_si) ? "" : z_mt_n.db_n.o_default_s + (!z_n.equal_b(default_si,"*") ? default_si : z_n.equal_b(type_fd_s," ","/") ? "' '" : z_n.equal_b(type_fd_s,"E") ? (z_n.equal_b(type_si,"DATE") ? z_mt_n.db_n.now_date_s : z_mt_n.db_n.now0_s) : "0")) + ";";
    }

  return rc_s;
}

/// <summary>
/// Returns ",type,length[,scale]" for a record in table_a; NCHAR and MCHAR omit the type part, e.g.
/// DECIMAL 9,2 gives ",D,9,2", NCHAR 10 gives ",10", INT gives ",I".
/// </summary>
private string get_create_s(int i_si, string type_s)
{
      string rc_s="";
      // The leading comma is kept; callers remove it with substring_s(…,1).
      rc_s =rc_s + (z_n.equal_b(type_s,"NCHAR","MCHAR") ? "" : "," + get_type_short_s(type_s));

      rc_s=rc_s + (-1 == z_n.index(char_decimal_sx, type_s) ? "" : "," +(string)z_n.get_n(table_a, i_si + DEFAULT_LENGTH1));

      rc_s=rc_s+(z_n.equal_b( type_s , "DECIMAL") ? "," + (string)z_n.get_n(table_a, i_si+DEFAULT_LENGTH2) : "");

      return rc_s;
}

/// <summary>
/// Chooses the type to publish: the dictionary's type when equal, or when it is NCHAR over
/// CHAR/MCHAR or NVARCHAR over VARCHAR/MVARCHAR; otherwise the real column type.
/// </summary>
private string type_set_b(int i_ii)
{
	string type_s=(string)z_n.get_n(table_a,i_ii+DEFAULT_TYPE);
	string set_type_s=(string)z_n.get_n(table_a,i_ii+DICTIONARY_TYPE);
	
      // Example: column CHAR with dictionary NCHAR gives NCHAR, while column VARCHAR with
      // dictionary NCHAR keeps VARCHAR.
      return (z_n.equal_b(set_type_s,type_s) || ( z_n.equal_b(set_type_s,"NCHAR") && (z_n.equal_b(type_s,"CHAR","MCHAR"))) || ( z_n.equal_b(set_type_s,"NVARCHAR") && (z_n.equal_b(type_s,"VARCHAR","MVARCHAR"))) ? set_type_s : type_s);

}

/// <summary>
/// Creates index number index_si (0 to 9) over keys_si; number 0 becomes the primary key except on
/// 'H' and 'F'; returns 5 on any failure.
/// </summary>
public int create_index(string table_si, string index_si, string keys_si, string unique_si , string usr_si)
{
  int i=0;
  string index_name_s = "" , cmd_s = "";
  int key_s=0;

 // The key list is passed through z_mt_n.set_column_names_s before use.
 keys_si=z_mt_n.set_column_names_s(keys_si);

  if(z_n.equal_b(index_si,""))
    {
      z_n.err_s="index(" + index_si + ") is null";
      return 5;
    }

  // The number must parse and be at most 9, which keeps index names and the drop loop in
  // drop_index within 0 to 9.
  key_s = z_n.to_int(index_si,'+',0,1);

  if(!z_n.return_b) return 5;

  if(9 < key_s)
    {
      z_n.err_s="over (9) index(" + index_si + ")";
      return 5;
    }

  // インデックス名の設定
  index_name_s = ('D' == z_n.db_c ? table_si : define_table_name_s) + key_s ;


  // Only blank, "UNIQUE" or "U" are accepted, in any case; any non-empty accepted value becomes
  // "UNIQUE".
  if(!z_n.equal_b(z_n.upper_s(unique_si),"","UNIQUE" ,"U"))
    {
      z_n.err_s="not (space or 'UNIQUE')(" + unique_si + ")";
      return 5;
    }
  if(!z_n.equal_b(unique_si,"")) unique_si="UNIQUE";

int cn=0;
int cnt=1;


// 'I' needs names unique across the catalog, so candidate names "X"+number+fixed-width table
// name+counter are tried until the catalog has none of that name.
if('I' == z_n.db_c)
{

  //DB2にはインデックス名の一意制約のため、リネームさせる
		
    for(i=0;9999>i;i++)
    {
      // The table name is first brought to a width of 11 by z_n.set_form_length_s, so names from
      // different tables differ only in that part and the counter.
      index_name_s = "X" + key_s + z_n.set_form_length_s(define_table_name_s,11) + i;
      if(0 != sql_usr("SELECT TBNAME FROM SYSIBM.SYSINDEXES WHERE NAME='" + index_name_s + "'" , usr_si)) return 5;

	            
      // The first free candidate is used; cn records that one was found.
      if(0==z_n.count(sql_a))
        {
	  cn=cnt;
	  break;
	}
    } // for

   // If all 9999 candidates are taken the call fails without creating anything.
   if(!(cnt == cn))
     {
      z_n.err_s="over index name(" + define_table_name_s + ")";
      return 5;
     }
}
    // The key list is checked only after any catalog lookups for 'I'.
    if(z_n.equal_b(keys_si,""))
    {
      z_n.err_s="index keys is null";
      return 5;
    }

      // The uniqueness flag is not used on the primary key path.
      if( !('F' == z_n.db_c))
      {
	if(0 == key_s && !z_n.equal_b(z_n.db_c, 'H', 'F'))
	  cmd_s="ALTER TABLE " + table_si + " ADD CONSTRAINT " + index_name_s + " PRIMARY KEY";
	else
	  cmd_s="CREATE " + unique_si +  (z_n.equal_b(unique_si,"") ? "" : " ") + "INDEX " + index_name_s + " ON " + table_si;
	
	// rd_index_s adds the product's storage clause after the column list.
	cmd_s=cmd_s + "(" + keys_si + ")" + z_mt_n.db_n.rd_index_s;
	
	// Error o1408 from the product is tolerated, so that failure still returns 0.
	if(0 != sql_usr(cmd_s , usr_si))
	  if(!z_n.equal_b(z_n.db_error_s,"o1408")) return 5;
      }
      else

	if(0 != f_index_dso_dsi(key_s,keys_si, table_si , usr_si)) return 5;

  return 0;

}


/// <summary>
/// For 'F' an index is a B-tree DSO named table name plus number and a DSI named that plus "DSI",
/// both allocated in the table's schema.
/// </summary>
private int f_index_dso_dsi(int ix_si, string keys_si, string table_si,string usr_si)
{
  string cmd_s="";
// define_table_name_s must already hold the table name, as set by define_table_b.
cmd_s="CREATE DSO " + define_table_name_s + ix_si + " INDEX ON " + table_si + "(" + keys_si + ") TYPE BTREE(PAGESIZE1(16),PAGESIZE2(8),REALIGNMENT)";

if(0 != sql_usr(cmd_s, usr_si)) return 5;

// The second statement runs only if the DSO was created.
cmd_s="CREATE DSI " + define_table_name_s + ix_si + "DSI INDEX DSO " + define_table_name_s + ix_si + " ALLOCATE BASE ON " + define_table_top2_s + " SIZE 400K,INDEX ON " + define_table_top2_s + " SIZE 200K";

if(0 != sql_usr(cmd_s, usr_si)) return 5;

  return 0;
}


// object create

public int create_object(string object_si , string kind_si , string param_si, string public_si,string usr_si)
{ 

// Creates a function, procedure, trigger or other object from param_si; for triggers the header is
// assembled from product templates in db_n, and on 'M' the object is created inside the database
// named by define_table_use_s.
int rc_ii=0;
string cmd2_s="";

  //定義情報の取得、テーブル準備
  define_table_b(object_si,usr_si);

  // Abbreviations FUNC, PROC and TRIG are expanded, and procedures become functions on 'P'.
  object_kind_s=kind_s(kind_si);

  // On 'M' the USE statement must succeed first, since the CREATE runs in that database.
  if('M' == z_n.db_c) if(0 != (rc_ii = use_on(usr_si))) return rc_ii;


  string at_s="";
  
  if(z_n.equal_b(object_kind_s,"TRIGGER"))
    {
	// The trigger header is template + target table (from the trigger name via trig_table_s) +
	// template, with the object name inserted only when the third template is non-empty.
	at_s= z_mt_n.db_n.o_trig1_s + z_mt_n.sql_n.trig_table_s(object_si) + z_mt_n.db_n.o_trig2_s + (z_n.equal_b(z_mt_n.db_n.o_trig3_s,"") ? "" : object_si) + z_mt_n.db_n.o_trig3_s;

	if(z_n.ends_with_b( object_si, "U"))
	  if('M' == z_n.db_c)
      	    at_s=z_n.replace_s(at_s,"UPDATE,INSERT,DELETE","UPDATE");
	  else
     	    at_s=z_n.replace_s(at_s,"UPDATE OR INSERT OR DELETE","UPDATE");

	if(z_n.ends_with_b( object_si, "I"))
	  {

	  if('M' == z_n.db_c)
   	   at_s=z_n.replace_s(at_s,"UPDATE,INSERT,DELETE","INSERT");
	  else
   	   at_s=z_n.replace_s(at_s,"UPDATE OR INSERT OR DELETE","INSERT");


          // Insert triggers have no old row, so the old-row alias is removed.
          at_s=z_n.replace_s(at_s," OLD ROW AS XOLD","");
	 }

	if(z_n.ends_with_b( object_si,"D"))
	  {

	   if('M' == z_n.db_c)
	   at_s=z_n.replace_s(at_s,"UPDATE,INSERT,DELETE","DELETE");
	   else
	   at_s=z_n.replace_s(at_s,"UPDATE OR INSERT OR DELETE","DELETE");
	   // Delete triggers have no new row, so the new-row alias is removed.
	   at_s=z_n.replace_s(at_s," NEW ROW AS XNEW","");
         }

    }
  // On 'P' a trigger is made of two objects: a function named after the object returning TRIGGER,
  // then the trigger bound to it.
  if(z_n.equal_b(object_kind_s,"TRIGGER") && 'P' == z_n.db_c)
  {
							 
    // pgは（PostgreSQL9.1.1）では 引数ありで定義したときDROPTRIGGERに同様の引数を要求される
    // Post.9.4は、throw42P16（VIEW更新権限無しでもAFTER TRIGGER 実行できる）。なので、引数はとらない
    // Pre.9.4は、throw42501（VIEW更新権限がないとTRIGGER実行できない。執行者にもよる）。
    //    H20.5.1 VIEWへのTRIGGER定義はやめて元に戻す。
    // Pre.9.4でAFTER TRIGGERの中でVIEWを更新するのはやめた。H25.04.22

    cmd2_s="CREATE FUNCTION " + object_si + "() RETURNS TRIGGER " + param_si;
  }
  else
  {
       // 'M' creates the object under the bare name from define_table_b, other products under the
       // full name given.
       cmd2_s= "CREATE " + object_kind_s + " " + ('M' == z_n.db_c ? define_table_name_s : object_si) + " " + at_s + " " + param_si;

  }

  // Any failure returns at once, so use_off is not run on that path.
  if(0 != (rc_ii=sql_usr(cmd2_s , usr_si))) return rc_ii; 
  // The trigger itself can only be created after its function exists.
  if(z_n.equal_b(object_kind_s,"TRIGGER") && 'P' == z_n.db_c)
  {
       cmd2_s= "CREATE TRIGGER " + define_table_name_s + " " + at_s;							       					      
       if(0 != ( rc_ii=sql_usr(cmd2_s , usr_si))) return rc_ii; 
  }


  // use_off does nothing except on 'M', where it switches back to the program's master database.
  if(0 != (rc_ii=use_off(usr_si))) return rc_ii;
  
  return rc_ii;

}

/* Object Drop*/
public int drop_object(string object_si, string kind_si, string usr_si)
{
// Drops a function, procedure, trigger or other object, supplying argument lists on 'P' and 'H'
// and dropping a 'P' trigger together with its function.
int rc_ii=0;
string cmd_s="";

  //定義情報の取得、テーブル準備
  define_table_b(object_si,usr_si);

  // The same kind mapping as create_object, so names created there can be dropped here.
  object_kind_s=kind_s(kind_si);

  if('M' == z_n.db_c) if(0 != (rc_ii=use_on(usr_si))) return rc_ii;

string arg_s="";
bool trigger_b=false;

// On 'P' and 'H' a function is identified by its argument types, so a name without ")" needs its
// signature looked up.
if( z_n.equal_b( z_n.db_c, 'P', 'H'))
{

	if(z_n.equal_b(object_kind_s,"FUNCTION") && !z_n.ends_with_b(object_si,")"))
	{
		// SYSTEM_TYPES from the object view is taken as the argument list text appended to the
		// name.
		cmd_s="SELECT SYSTEM_TYPES FROM " + define_table_top_sys_s + "ZZZZZZ_" + z_n.substring_s(define_table_mast_work_s,0,1) + "_"
				+ define_table_permission_s + "_OBJECT_VIEW WHERE SYSTEM_NAME='" + define_table_name_s + "'";
	
		// This local list holds only the signature; the field of the same name is left untouched.
		System.Collections.ArrayList types_a = new System.Collections.ArrayList();

        // If the lookup fails or finds nothing, an empty argument list "()" is assumed.
        if(sql_usr(types_a,cmd_s , usr_si) == 0 && z_n.count(types_a) > 0)
			arg_s=(string)z_n.get_n(types_a,0);
		else
			arg_s="()";

	}
	else if('P' == z_n.db_c && z_n.equal_b(object_kind_s,"TRIGGER"))
	{
    // The trigger is dropped first from its table, found from the trigger name, e.g. "ITEM_TRIG"
    // gives "ITEM_TABLE".
    cmd_s = "DROP " + object_kind_s + " " + define_table_name_s + " ON " + trig_table_s(object_si);
	rc_ii=sql_usr(cmd_s , usr_si);
	// A trigger that does not exist is not an error, so the function can still be dropped.
	if(z_n.equal_b(z_n.db_i_error_s,"NOT_EXIST")) rc_ii=0;
	if(0 != rc_ii) return rc_ii; 

    // The function created for the trigger by create_object is dropped by the common statement
    // below.
    cmd_s = "DROP FUNCTION " + object_si + "()";

		trigger_b=true;
	}
}
// 'M' drops by bare name, and 'F' adds CASCADE.
if(!trigger_b)
    cmd_s = "DROP " + object_kind_s + " " + ('M' == z_n.db_c ? define_table_name_s :  object_si + arg_s) + ('F' == z_n.db_c ? " CASCADE" : "");

  if(0 != (rc_ii=sql_usr(cmd_s , usr_si))) return rc_ii; 

  if(0 != (rc_ii=use_off(usr_si))) return rc_ii;
  return rc_ii;
}

// index Drop
public int drop_index(string table_si, int sw_ii,string usr_si)
{

  // Drops indexes 0 to 9 of the table; a failure on one sets z_n.SW_ERROR but the remaining
  // numbers are still attempted.
  if(1 == sw_ii)  define_table_b(table_si,usr_si);


  int rc_ii=0;
  int index_ii=0;

  // Indexes that do not exist simply fail; the loop does not check which exist first.
  for(index_ii=0 ; 10 > index_ii ; index_ii++)
    if( 0 != drop_index(table_si, index_ii,0, usr_si))
      rc_ii=z_n.SW_ERROR;

  return rc_ii;
}

/// <summary>
/// Drops one numbered index; number 0 is dropped as the table's primary key constraint, except on
/// 'H' where it is an ordinary index.
/// </summary>
public int drop_index(string table_si, int index_ii, int sw_ii, string usr_si)
{
  string cmd_s="";
  string ii_usr_sys_s="";

  int rc_ii=0;
  int jj=0;

  // 'M' always re-reads the name because the statement is built from define_table_name_s.
  if(1 == sw_ii || 'M' == z_n.db_c) define_table_b(table_si,usr_si);


  // On 'I' the real index name is looked up in SYSIBM.SYSINDEXES, because create_index gave it a
  // generated name starting with "X" and the number.
  if('I' == z_n.db_c)
    {

      //mdbから削除
      jj=z_n.index(table_si,'.');
      // The owner is the part before the dot of table_si, or else built from the system,
      // environment, master/work kind and usr_si.
      if(0 < jj)  ii_usr_sys_s=z_n.substring_s(table_si,0,jj);
      else
    ii_usr_sys_s="I_" + z_n.system_s + "_" +  z_n.substring_s(define_table_real_test_s,0,1) + (z_n.equal_b(define_table_mast_work_s,"MAST") ? "_D_" : "_I_") + usr_si ;

      // The LIKE pattern 'X1%' also matches numbers such as 10, and the first row returned is the
      // one dropped.
      if(0 != sql_usr("SELECT NAME FROM SYSIBM.SYSINDEXES WHERE TBNAME='" + define_table_name_s + "' AND NAME LIKE 'X" + index_ii + "%' AND TBCREATOR='" + ii_usr_sys_s + "'" , usr_si)) return 5;

      // repair.p create の index modify の時
      if(0 == z_n.count(sql_a)) return 0;

    }

  // Each product names indexes differently: 'M' uses table.name+number, 'I' the looked-up name,
  // 'L' name+number ON table, others table+number.
  if( 0 != index_ii || 'H' == z_n.db_c)
    cmd_s="DROP INDEX " + ('M' == z_n.db_c ? define_table_name_s + "." + define_table_name_s + index_ii : 'I' == z_n.db_c ? (string)z_n.get_n(sql_a,0) : 'L' == z_n.db_c ? define_table_name_s + index_ii + " on " + table_si : table_si + index_ii);
  else
    {
      // For index 0, 'L' drops the primary key directly and the others drop the constraint, named
      // table+"0" on 'D'.
      cmd_s= "ALTER TABLE " + ('M' == z_n.db_c ? define_table_name_s : table_si) + ('L' == z_n.db_c ? " DROP PRIMARY KEY" : " DROP CONSTRAINT " + ('I' == z_n.db_c ? (string)z_n.get_n(sql_a,0) : (('D' == z_n.db_c) ? table_si : define_table_name_s) + "0"));
    }

  // The DROP runs between use_on and use_off, so on 'M' it targets the table's own database.
  if(0 != (rc_ii=use_on(usr_si))) return rc_ii;


  if(0 != (rc_ii=sql_usr(cmd_s,usr_si))) return rc_ii;



  if(0 != (rc_ii=use_off(usr_si))) return rc_ii;
  

  return rc_ii;

}

/// <summary>
/// Only 'M' with a database part in the table name switches databases; otherwise it succeeds
/// without doing anything.
/// </summary>
private int use_on(string usr_si)
{
  if('M' != z_n.db_c || z_n.equal_b(define_table_use_s,"")) return 0;

  return sql_usr("USE " + define_table_use_s ,  usr_si);
}

/// <summary>
/// Switches back to the program's master database named from system, environment letter and job
/// permission.
/// </summary>
private int use_off(string usr_si)
{
  if('M' != z_n.db_c || z_n.equal_b(define_table_use_s,"")) return 0;

  return sql_usr(" USE I_" + z_n.system_s + "_" + z_n.substring_s(z_n.real_test_s,0,1) + "_M_" + z_mt_n.program_n.job_permission_s, usr_si);
}

/// <summary>
/// Builds the login name of a role; the "I"+separator prefix is left out on 'I' and the result is
/// lower-cased on 'P' and 'I'.
/// </summary>
private string get_login_id_s(string real_test_si, string usr_si, string permission_si)
{
	
      string sql_s="";
      // Only first letters of environment and role are used, e.g. TEST and INP give "T" and "I".
      sql_s= ('I' == z_n.db_c ? "" : "I" + z_mt_n.db_n.user_sep_s)  + z_n.system_s + z_mt_n.db_n.user_sep_s + (0 < z_n.length(real_test_si) ? z_n.substring_s(real_test_si,0,1) : "")
		+ z_mt_n.db_n.user_sep_s + (0 < z_n.length(usr_si) ? z_n.substring_s(usr_si,0,1) : "") + z_mt_n.db_n.user_sep_s + permission_si ;

      return z_n.equal_b( z_n.db_c , 'P' , 'I') ? z_n.lower_s(sql_s) : sql_s;
}

/// <summary>
/// Returns the input unchanged for kinds not listed, such as TABLE or VIEW.
/// </summary>
public string kind_s(string kind_si)
{
switch(kind_si)
{
  case "FUNC":
      return "FUNCTION";
  case "PROCEDURE": case "PROC":
  	if('P' == z_n.db_c) return "FUNCTION";
	return "PROCEDURE";
  case "TRIG":
      return "TRIGGER";
}
  return kind_si;
}


/// <summary>
/// Grants SELECT (or the table-kind equivalent) to, or revokes all privileges from, the role logins
/// of one permission; user_si empty means DBO, INP and OUT, otherwise the LNK login.
/// </summary>
public int grant_permission(string grant_revoke_si,string table_si, string kind_si, string permission_si , string user_si, string usr_si)
{
  ii_zz_l rc_iz=new ii_zz_l();

  grant_s="";

  object_kind_s=kind_s(kind_si);


  // Only the first character is checked, so any value starting with G grants and anything else
  // revokes.
  if('G'==z_n.get_c(grant_revoke_si,0))
  {
    grant_revoke_s="GRANT";
    grant_s=get_grant_s(kind_si,"SELECT");
  }
  else
    {
  
      grant_revoke_s="REVOKE";
      // A revoke always removes all privileges, whatever the object kind.
      grant_s="ALL PRIVILEGES";
    }

   user_s="";
   // user_s is reset first because add_user_v appends to it.
   add_user2_permission_v(user_si ,permission_si, usr_si);

   grant_sql_v(rc_iz,table_si,usr_si);

  // grant_sql_v kept its error in the private fields and cleared z_n's, so they are copied back
  // here for the caller.
  if(0 != rc_iz.i)
    {
      z_n.err_s=err_s;
      z_n.db_error_s=db_error_s;
    }


  return rc_iz.i;

}

/// <summary>
/// Table kinds get the requested privileges, select/view kinds only SELECT, and every other kind,
/// including raw FUNC or PROC, EXECUTE.
/// </summary>
private string get_grant_s(string kind_si, string grant_si)
{
return  z_n.equal_b(kind_si,"","TABLE") ? z_mt_n.db_n.grant_add_s + grant_si : z_n.equal_b(kind_si,"SELECT","VIEW") ? z_mt_n.db_n.grant_add_s +"SELECT" : "EXECUTE";

}

/// <summary>
/// Resets and reapplies the standard grants for an object: optional revokes from PUBLIC and LNK
/// logins, then per-role grants for DBO, INP and OUT, then PUBLIC, LINK or per-permission grants;
/// returns the last failing code or 0.
/// </summary>
public int grant_all(string table_si, string kind_si , string public_si , string usr_si,int sw_ii_revoke)
{
  grant_s="";

  int rc_ii=0;

  ii_zz_l rc_iz=new ii_zz_l();

  err_s="";
  db_error_s="";

  object_kind_s=kind_s(kind_si);


  // Triggers carry no privileges, so nothing is done for them.
  if( z_n.equal_b( object_kind_s, "TRIGGER")) return 0;
  grant_s="ALL PRIVILEGES";
// Functions and procedures on 'I' skip the revoke phase and, below, the per-role grants.
if(('I' !=  z_n.db_c || !z_n.equal_b(object_kind_s,"FUNCTION","PROCEDURE")))
{

  // パブリック、リンクを初期化

  if(1 == sw_ii_revoke)
  {
  // PUBLIC and LNK logins are revoked only when the object is not meant to keep that access.
  grant_revoke_s="REVOKE";

  if(!z_n.equal_b( public_si,"PUBLIC"))
    {
        user_s="PUBLIC" + ('L' == z_n.db_c ? "@'%'":"");
        grant_sql_v(rc_iz,table_si,usr_si);
    }

  if(!z_n.equal_b( public_si,"LINK"))
    {
        user_s="";
	add_user4_v("LNK", usr_si);
        grant_sql_v(rc_iz,table_si,usr_si);
    }
  }

}

  // From here on every statement is a GRANT.
  grant_revoke_s="GRANT";

  user_s="";
      grant_s=get_grant_s(kind_si,"ALL PRIVILEGES");
  // バーミッション別

if(!('I' == z_n.db_c && z_n.equal_b(object_kind_s,"FUNCTION","PROCEDURE")))
{
      // DBO logins of both the ZZZZ and the table's permission get all privileges, INP
      // select/insert/update and OUT select only.
      add_user4_v("DBO", usr_si);
      grant_sql_v(rc_iz,table_si,usr_si);

      grant_s=get_grant_s(kind_si,"SELECT,INSERT,UPDATE");
      user_s="";
      add_user4_v("INP", usr_si);
      grant_sql_v(rc_iz,table_si,usr_si);

      grant_s=get_grant_s(kind_si,"SELECT");
      user_s="";
      add_user4_v("OUT", usr_si);
      grant_sql_v(rc_iz,table_si,usr_si);
}

// PUBLIC receives whatever privilege text was set last, the OUT privileges or, on 'I' for
// functions and procedures, EXECUTE.
if(z_n.equal_b(public_si,"PUBLIC")  || ('I' == z_n.db_c && z_n.equal_b(object_kind_s,"FUNCTION","PROCEDURE")))
    {
      user_s="PUBLIC";
      grant_sql_v(rc_iz,table_si,usr_si);
    }
// The single-pass loop below is left with break to skip the rest; for_cnt records which exit was
// taken.
int for_cnt=0, goto1=1, goto2=2;

for(;;)
{
if(('I' != z_n.db_c || !z_n.equal_b(object_kind_s,"FUNCTION","PROCEDURE")))
{
  if(z_n.equal_b(public_si,"LINK"))
    {
        user_s="";
	add_user4_v("LNK", usr_si);
        grant_sql_v(rc_iz,table_si,usr_si);
    }

	// Public objects, WORK tables and objects that already failed stop here without per-permission
	// grants.
	if(z_n.equal_b(public_si,"PUBLIC")  || z_n.equal_b(define_table_mast_work_s,"WORK") || 0 != rc_iz.i )
	{
	  for_cnt = goto1;
	  break;
	}


      // If the permission list cannot be read, its error stays in z_n and is not overwritten
      // below.
      if(0 != (rc_iz.i=get_permission(usr_si))) 
	{
	  for_cnt = goto2;
	  break;
	}

      user_s="";
      // Each (permission, user) row adds its logins; an empty user column adds DBO, INP and OUT,
      // otherwise the LNK login.
      for(rc_ii=0; rc_ii < z_n.count(table_a); rc_ii=rc_ii+2) 
	add_user2_permission_v((string)z_n.get_n(table_a,rc_ii+1), (string)z_n.get_n(table_a,rc_ii), usr_si);

      grant_sql_v(rc_iz,table_si,usr_si);
}
break;
}
      // Saved errors are copied back only when the loop did not end at the permission lookup.
      if(!(goto1 < for_cnt))
 	if(0 != rc_iz.i)
	{
      z_n.err_s=err_s;
      z_n.db_error_s=db_error_s;
 	}

      return rc_iz.i;
}



/// <summary>
/// Sends one GRANT or REVOKE for the current grant_revoke_s, grant_s, object_kind_s and user_s; a
/// failure is stored in rc_ii and the private error fields and cleared from z_n, so later calls
/// still run.
/// </summary>
private void grant_sql_v(ii_zz_l rc_ii,string table_si,string usr_si)
{
  // An empty user list means nothing to grant, e.g. when add_user_v skipped the caller's own
  // login.
  if(z_n.equal_b(user_s,"")) return;

  // Privileges on functions and procedures are not granted on 'H' and 'P'.
  if(z_n.equal_b(z_n.db_c, 'H', 'P') && z_n.equal_b(object_kind_s,"PROCEDURE","FUNCTION")) return;

int c=0;
int result_ii=0;
  // On 'L' PUBLIC is expanded into the system's own users read from mysql.user, each at '%',
  // 'LOCALHOST' and this server.
  if('L' == z_n.db_c && z_n.equal_b(user_s,"PUBLIC"))
  {
    // The prefix length is the system name plus four, e.g. "ABC" gives 7 for "I_ABC_R".
    int i4_ii=z_n.length(z_n.system_s) + 4;
    sql_usr("SELECT DISTINCT user FROM mysql.user WHERE LEFT(user," + i4_ii + ") IN('I_" + z_n.system_s + "_R'"
      +(z_n.equal_b(define_table_real_test_s,"REAL") && !z_n.equal_b(table_si,"i_"+z_n.lower_s(z_n.system_s)+"_r_m_zzzz.ZZZZZZ_I_DICTIONARY_TABLE") ? "" : ",'I_" + z_n.system_s + "_T'") + ")", usr_si);
      // The TEST users are added only when the table's environment is not REAL or the table is the
      // dictionary table.
      user_s="PUBLIC@'%'";
      for(c=0;c<z_n.count(sql_a);c++)
	user_s=user_s + ","+ (string)z_n.get_n(sql_a,c)+"@'%',"+ (string)z_n.get_n(sql_a,c)+"@'LOCALHOST',"+(string)z_n.get_n(sql_a,c)+"@'" + z_n.server_name_s +"'";
  }

  // The statement runs only after the database switch succeeds; on other products use_on returns 0
  // at once.
  if(0 == (result_ii=use_on(usr_si)))
    {
      string grant_s1="";

      // On 'I' revoking all privileges from a procedure is expressed as revoking EXECUTE.
      if(!('I' != z_n.db_c || !z_n.equal_b(object_kind_s,"PROCEDURE") || !z_n.equal_b(grant_revoke_s,"REVOKE") || !z_n.equal_b(grant_s,"ALL PRIVILEGES")))
	grant_s1="EXECUTE";
      else
	grant_s1=grant_s;

      // The object kind is written before the name for functions and procedures on 'I' and 'L',
      // and on 'D' only when granting; 'M' uses the owner-qualified name from define_table_b.
      string cmd_s= grant_revoke_s + " " + grant_s1 + " ON "
	+ ( !(!z_n.equal_b(z_n.db_c, 'I', 'L') && ('D' != z_n.db_c || !z_n.equal_b(grant_revoke_s,"GRANT")) || !z_n.equal_b(object_kind_s,"FUNCTION","PROCEDURE")) ? object_kind_s + " " : "")
	+ (('M' == z_n.db_c) ? define_table_name_user_s : table_si) + " " + (z_n.equal_b(grant_revoke_s,"GRANT") ? "TO" : "FROM") 
	+ (!('I'!=z_n.db_c || z_n.equal_b(user_s,"PUBLIC")) ? " USER" : "") 
	+ (!('D'!=z_n.db_c || !z_n.equal_b(object_kind_s,"TRIGGER","PROCEDURE")) ? " " + object_kind_s + " " : " ") +  user_s 
	+ (!('I'!=z_n.db_c || !z_n.equal_b(object_kind_s,"PROCEDURE") || !z_n.equal_b(grant_revoke_s,"REVOKE") || !z_n.equal_b(grant_s,"ALL PRIVILEGES") ) ? " RESTRICT" : "");


      // use_off runs only after a successful statement.
      if(0 == (result_ii = sql_usr(cmd_s,usr_si))) use_off(usr_si);

    }
  // These product error codes count as success and their messages are cleared.
  if(0 != result_ii) if(z_n.equal_b(z_n.db_error_s,"F-3505","F-3512","I-556","L1144","L1147"

,"L1403"))
{   
  result_ii=0;
  z_n.err_s="";
  z_n.db_error_s="";
}
  // Each failure overwrites the stored code and texts, so the last failure is the one reported.
  if(0 != result_ii)
    {
      rc_ii.i=result_ii;
      err_s=z_n.err_s;
      db_error_s=z_n.db_error_s;
      z_n.err_s="";
      z_n.db_error_s="";
    }

  return;
}

/// <summary>
/// Adds logins for both the ZZZZ permission and the table's own one, without adding ZZZZ twice.
/// </summary>
private  void add_user4_v(string dbo_inp_out_lnk_si,string usr_si)
{
      if(!z_n.equal_b(define_table_permission_s,"ZZZZ")) add_user2_v( dbo_inp_out_lnk_si,"ZZZZ",usr_si);
      add_user2_v( dbo_inp_out_lnk_si,define_table_permission_s,usr_si);
}

/// <summary>
/// An empty link value stands for the three ordinary roles; anything else adds only the LNK login.
/// </summary>
private  void add_user2_permission_v(string lnk_si, string permission_si, string usr_si)
{
  if(z_n.equal_b(lnk_si,""))
    {
      add_user2_v("DBO",permission_si,usr_si);
      add_user2_v("INP",permission_si,usr_si);
      add_user2_v("OUT",permission_si,usr_si);
    }
  else
    add_user2_v( "LNK", permission_si , usr_si);
}



private void add_user2_v(string dbo_inp_out_lnk_si,string usr_si)
{
  add_user2_v(define_table_real_test_s,dbo_inp_out_lnk_si,define_table_permission_s,usr_si);
}

private void add_user2_v(string dbo_inp_out_lnk_si,string permission_si, string usr_si)
{
  add_user2_v(define_table_real_test_s,dbo_inp_out_lnk_si,permission_si,usr_si);
}


/// <summary>
/// Objects outside REAL also get the REAL login of the same role and permission, before the
/// environment's own login.
/// </summary>
private void add_user2_v(string real_test_si,string dbo_inp_out_lnk_si,string permission_si, string usr_si)
{
  // old環境のみにオブジェクト
  if(!z_n.equal_b(real_test_si,"REAL")) add_user_v( "REAL" , dbo_inp_out_lnk_si, permission_si , usr_si);
  // 指定環境のオブジェクト
  add_user_v( real_test_si , dbo_inp_out_lnk_si , permission_si , usr_si);
}

/// <summary>
/// Appends one login to user_s, skipping the login the current session itself uses, judged by
/// environment, first letter of role and permission.
/// </summary>
private void add_user_v(string real_test_si, string dbo_inp_out_lnk_si , string permission_si , string usr_si)
{

//z_n.real_test_sは、OLD環境で動いているかNEW環境で動いているかを判断する
//real_test_siは、権限付与ＳＱＬを呼んだOLD環境かNEW環境かを判断する

if( (z_n.equal_b( z_n.real_test_s , real_test_si))
	&& z_n.substring_s(usr_si,0,1) == (0 < z_n.length(dbo_inp_out_lnk_si) ? z_n.substring_s(dbo_inp_out_lnk_si,0,1) : "*")
	&& z_mt_n.sql_permission_s() == permission_si)
 return;

  // This local name shadows the field of the same name, so the session login used by sql() is not
  // changed.
  string login_id_s=get_login_id_s(real_test_si,dbo_inp_out_lnk_si,permission_si);

  user_s=user_s + (z_n.equal_b(user_s,"") ? "" : ",") +login_id_s;

  // 'L' logins are written for three hosts: '%', this server and 'LOCALHOST'.
  if('L' == z_n.db_c)
    {
      user_s=user_s + "@'%'," + login_id_s + "@'" + z_n.server_name_s + "'," + login_id_s + "@'LOCALHOST'";
    }

return;
}

/////////////////////////////////////////

public bool define_table_b(string table_si,string usr_si)
{
      // 0なら_見つからない
     int i = -1;
     // a finds a second dot before the last one, so "DB.SCH.TAB" yields the database part "DB" for
     // USE and "SCH.TAB" as the qualified name.
     int a = -1;
     // False is returned only for an overlong name; every field is still set, so callers that
     // ignore the result continue with it.
     bool rc_bi=true;

      // All fields are reset first so nothing from the previous table survives.
      define_table_top_s="";
      define_table_top2_s="";
      define_table_top_sys_s="";
      define_table_use_s="";
      define_table_name_s=table_si;
      define_table_name_user_s=table_si;
      define_table_real_test_s=z_n.real_test_s;
      define_table_user_s="";
      define_table_mast_work_s="MAST";

	// The part before the last dot is the schema prefix, kept with and without its trailing dot
	// and upper-cased.
	if(!z_n.equal_b(table_si,"") && -1 != (i = z_n.last_index( table_si, '.')))
	{
       // トップセグメント名
       define_table_top_s=z_n.upper_s(z_n.substring_s(table_si,0,i+1));
       define_table_top2_s=z_n.upper_s(z_n.substring_s(table_si,0,i));

       // 物理名の設定
       define_table_name_s = z_n.upper_s(z_n.substring_s(table_si,i+1));
	// Names ending in _TABLE or the other suffix written here are limited to 28 by
	// z_n.form_length, all others to 30.
	if((z_n.ends_with_b(z_n.upper_s(define_table_name_s),"_TABLE") 
		|| z_n.ends_with_b(define_table_name_s,"実" + 34920))
		&& z_n.form_length(define_table_name_s) > 28)
	{
       	 z_n.err_s="length(form) > 28 (" + define_table_name_s + ")";
         rc_bi=false;
	}
	 else  if(z_n.form_length(define_table_name_s) > 30)
	 {
         z_n.err_s="length(form) > 30 (" + define_table_name_s + ")";
         rc_bi=false;
	 }

	 define_table_top_sys_s=define_table_top_s;
	}
      
	// The default permission is the first four characters of the table name, or ZZZZ for names of
	// three characters or fewer.
	define_table_permission_s = 3 < z_n.length(define_table_name_s) ? z_n.substring_s(define_table_name_s,0,4) : "ZZZZ";

	if(-1 != i) if( -1 != (a=z_n.last_index(table_si,'.',i-1))) define_table_name_user_s=z_n.upper_s(z_n.substring_s(table_si,a+1));
      //専用
      string db_file_s="M";

      // A prefix ending in ".DBO." is decoded from the right; e.g. "X.I_ABC_R_M_ABCD.DBO." gives
      // permission ABCD, MAST, REAL and system prefix "X.I_ABC_R_M_ZZZZ.DBO.".
      if( z_n.ends_with_b(define_table_top_s ,".DBO."))
      {
        // Shorter DBO prefixes keep the defaults because the fixed offsets below would not fit.
        if(z_n.length(define_table_top_s) > 13)
	    {
            define_table_permission_s=z_n.substring_s(define_table_top_s,z_n.length(define_table_top_s)-9,4);

	    define_table_mast_work_s = 'M' == z_n.get_c(define_table_top_s, z_n.length(define_table_top_s)-11) ? "MAST": "WORK";

            define_table_real_test_s = 'R' == z_n.get_c(define_table_top_s, z_n.length(define_table_top_s)-13) ? "REAL" : "TEST" ;

            // The system prefix replaces kind and permission with M_ZZZZ, pointing at the shared
            // catalog views.
            define_table_top_sys_s=z_n.substring_s(define_table_top_s,0,z_n.length(define_table_top_s)-11) + "M_ZZZZ" + z_n.substring_s(define_table_top_s, z_n.length(define_table_top_s)-5);  
	    }
        }
      // 汎用
      else if(z_n.length(define_table_top_s) > 9)
      {
        // Example: "I_ABC_R_M_ABCD." has M seven from the end, giving permission ABCD, MAST, REAL
        // and system prefix "I_ABC_R_M_ZZZZ.".
        if(z_n.equal_b(z_n.get_c(define_table_top_s, z_n.length(define_table_top_s)-7 ),'M','W'))
	  {
            define_table_permission_s=z_n.substring_s(define_table_top_s,z_n.length(define_table_top_s)-5,4);
	    define_table_mast_work_s='M' == z_n.get_c(define_table_top_s,z_n.length(define_table_top_s)-7) ? "MAST" : "WORK";
	  }
	    else
	  {
	    // Otherwise the character at that spot is a user letter and the catalog is the D one.
	    db_file_s="D";
	    define_table_user_s=z_n.substring_s(define_table_top_s,z_n.length(define_table_top_s)-7,1);

	    // User D takes its permission from the table name and counts as master data; other users
	    // are WORK with the permission from the prefix.
	    if(z_n.equal_b(define_table_user_s,"D"))
	    {
	    if(3 < z_n.length(define_table_name_s)) define_table_permission_s=z_n.substring_s(define_table_name_s,0,4);
            else
            define_table_permission_s="ZZZZ";
	    define_table_mast_work_s="MAST";
	    }
	    else
	    {
            define_table_permission_s=z_n.substring_s(define_table_top_s,z_n.length(define_table_top_s)-5,4);
            define_table_mast_work_s="WORK";
	    }


	  }
	
            // The environment letter sits nine characters from the end; anything but R means TEST.
            define_table_real_test_s =  'R' == z_n.get_c(define_table_top_s,z_n.length(define_table_top_s)-9) ? "REAL" : "TEST" ;
          // The system prefix keeps the head of the prefix and its last character around the
          // catalog letter and _ZZZZ.
          define_table_top_sys_s=z_n.substring_s(define_table_top_s,0,z_n.length(define_table_top_s)-7) + db_file_s + "_ZZZZ" + z_n.substring_s(define_table_top_s,z_n.length(define_table_top_s)-1);

      }
	  else if( z_n.equal_b(z_mt_n.db_n.user_sep_s,"") && 9 == z_n.length(define_table_top_s))
	{
	    // With no user separator a nine-character prefix is decoded the same way, with offsets
	    // shifted by one.
	    db_file_s = "D";
	    define_table_user_s=z_n.substring_s(define_table_top_s,z_n.length(define_table_top_s)-6,1);

	    if(z_n.equal_b(define_table_user_s,"D"))
	    {
	    if(3 < z_n.length(define_table_name_s)) define_table_permission_s = z_n.substring_s(define_table_name_s,0,4);
            else
            define_table_permission_s="ZZZZ";

	    define_table_mast_work_s="MAST";
	    }
	    else
	    {
            define_table_permission_s=z_n.substring_s(define_table_top_s,z_n.length(define_table_top_s)-5,4);
            define_table_mast_work_s="WORK";
	    }

            define_table_real_test_s =  'R' == z_n.get_c(define_table_top_s,z_n.length(define_table_top_s)-7) ? "REAL" : "TEST" ;
          define_table_top_sys_s=z_n.substring_s(define_table_top_s,0,z_n.length(define_table_top_s)-6)  + db_file_s + "ZZZZ" + z_n.substring_s(define_table_top_s,z_n.length(define_table_top_s)-1);
	}

	  // Prefixes without an environment letter keep the running environment.
	  if(z_n.equal_b(define_table_real_test_s,"")) define_table_real_test_s=z_n.real_test_s;

			       
	// The database part before the second-last dot is what use_on switches to on 'M'.
	if(0 < a) define_table_use_s=z_n.substring_s(table_si,0,a);

	// On 'D' the table name itself carries the codes; e.g. "RDABCDITEM" gives REAL, MAST,
	// permission ABCD, prefix "RD", system prefix "RD" and name "ABCDITEM".
	if('D' == z_n.db_c && 1 < z_n.length(table_si))
	{
          define_table_top_s=define_table_top2_s= z_n.substring_s(table_si,0,2);
 	  if(5 < z_n.length(table_si)) define_table_permission_s=z_n.substring_s(table_si,2,4);

	  define_table_real_test_s = 'R' == z_n.get_c(table_si,0) ? "REAL" : "TEST" ;
          define_table_mast_work_s='D' == z_n.get_c(table_si,1) ? "MAST" : "WORK";
          define_table_top_sys_s= z_n.substring_s(define_table_top_s,0,1) + "D";
          define_table_name_s=z_n.substring_s(table_si,2);
	}

    // 'H' and 'O' default to user D, which adds a SYSTEM_USER_X filter to the catalog queries.
    if( z_n.equal_b(z_n.db_c, 'H' , 'O') && z_n.equal_b(define_table_user_s,""))
	define_table_user_s="D";

  // Callers that need the length check look at this result; others ignore it.
  return rc_bi;

}

/// <summary>
/// Reads the ETC table entries under ZZZZZZ_ plus head_si into a_ai as (key, value) pairs and, for
/// head "@", also sets the date order and separator for the current language.
/// </summary>
public int select_etc(System.Collections.ArrayList a_ai, string head_si)
{
z_n.clear_v( a_ai); // データ領域の初期化
  int rc_ii = 0;
  int c;
  // The REAL or TEST catalog is chosen by z_n.test_s, matching the environment
  // sql_dbo_zzzz_real_test logs in to.
  string cmd_s= "SELECT SYSTEM_KEY2,SYSTEM_ETC FROM " + (z_n.equal_b(z_n.test_s,"REAL") ? m_real_dbo_zzzzzz_s() : m_test_dbo_zzzzzz_s()) + "_ETC_TABLE WHERE SYSTEM_KEY1='ZZZZZZ_" + head_si + "' AND Z_CANCEL=' ' ORDER BY 1";
  // A failed query returns 1 with a_ai already cleared.
  if(0 != sql_dbo_zzzz_real_test(cmd_s)) return 1;

  // 件数分データ取得
  for(c=0;z_n.count(sql_a) > c;c=c+2)
    {
      // Rows come as key/value pairs in sql_a, so the loop steps by two.
      z_n.add_v(a_ai, new ii_data_l((string)z_n.get_n(sql_a,c),(string)z_n.get_n(sql_a,c+1),"",z_n));
      // The language's date format entry is compared with ==, which compares string contents in
      // C#.
      if(z_n.equal_b(head_si,"@")) if(("DATE_" + z_n.lang_s) == (string)z_n.get_n(sql_a,c))
	  {
	      cmd_s=z_n.upper_s((string)z_n.get_n(sql_a,c+1));
	      // Only M and D are accepted as leading parts; anything else, or an empty value, means Y,
	      // e.g. "D/" gives D and "/", "X" gives Y and "-".
	      z_n.date_ymd_s= z_n.length(cmd_s) > 0 ? z_n.substring_s(cmd_s,0,1) : "Y";
	      if(!z_n.equal_b(z_n.date_ymd_s,"M","D")) z_n.date_ymd_s="Y";
	      // The second character is the separator, "-" when missing.
	      z_n.date_sep_s=z_n.length(cmd_s) > 1 ? z_n.substring_s(cmd_s,1,1) : "-" ;
	  }
    }

  return rc_ii;
}


/// <summary>
/// Checks that no other master table with all the given columns has a live row matching the
/// program's current key values; returns 0 when none does and otherwise an error code also stored
/// in z_mt_n.sw_err.
/// </summary>
public int table_1(string program_name_key_si , string table_si)
    {
      ii_zz_l cmd_s_nz=new ii_zz_l();

      int c=0;
      int rc_ii=0;
      
      // Without column names there is nothing to compare against.
      if(z_n.equal_b(program_name_key_si,"")) return 0;

      string[] name_sx= z_n.split_sx(program_name_key_si, ',');

      // The table name is first passed through z_mt_n.edit_b and the result is decoded by
      // define_table_b.
      z_mt_n.edit_b(cmd_s_nz,table_si);

      // Runs as the z_n.inp_out_s role.
      define_table_b(cmd_s_nz.s,z_n.inp_out_s);

      // 現場用プログラムは、このﾁｪｯｸ無し。
      if(!z_n.equal_b(define_table_mast_work_s,"MAST")) return 0;

      // Selects every other table of this permission from the object view; each EXISTS clause
      // added below requires one more column name.
      cmd_s_nz.s="SELECT SYSTEM_NAME FROM " + ('L' == z_n.db_c ? z_n.lower_s(define_table_top_sys_s) : define_table_top_sys_s) + "ZZZZZZ_M_" + define_table_permission_s + "_OBJECT_VIEW O WHERE SYSTEM_KIND='TABLE' AND SYSTEM_NAME<>" + z_mt_n.db_n.n_s + "'" + define_table_name_s + "'";
      // One EXISTS per name means a table must contain every listed column to qualify.
      for( c=0 ; z_n.count(name_sx) > c ; c++ )
	//postgreのlikeは、扱える文字列が1600バイトと狭いので、＝。
	cmd_s_nz.s=cmd_s_nz.s + " AND EXISTS(SELECT SYSTEM_NAME FROM " + ('L' == z_n.db_c ? z_n.lower_s(define_table_top_sys_s) : define_table_top_sys_s) + "ZZZZZZ_M_" + define_table_permission_s + "_COLUMN_VIEW C WHERE C.SYSTEM_DATA_NAME=" + z_mt_n.db_n.n_s + "'" + name_sx[c] + "' AND C.SYSTEM_NAME=O.SYSTEM_NAME)";

      System.Collections.ArrayList tables_a=new System.Collections.ArrayList();

      // z_n.SW_OFF is taken as success here, so any other code stops the check.
      if(z_n.SW_OFF != (rc_ii=sql_usr(tables_a,cmd_s_nz.s , z_n.inp_out_s)))
      {
        z_mt_n.sw_err=rc_ii;
        return rc_ii;
      }

      for( c=0 ; z_n.count(tables_a) > c ; c++ )
      {
            // Counts live rows whose key columns equal the program's current values, built by
            // sql_data_all_s; the table name is prefixed with define_table_top_s.
            cmd_s_nz.s="SELECT COUNT(*) FROM " + define_table_top_s + z_n.get_n(tables_a,c) + " WHERE Z_CANCEL=' ' AND " + z_mt_n.program_n.sql_data_all_s(" AND ",'K',1,"");


            if(z_n.SW_OFF != (rc_ii=sql_usr(cmd_s_nz.s,z_n.inp_out_s)))
            { 
              z_mt_n.sw_err=rc_ii;
              return rc_ii;
            }

	    // Any count other than "0" means the key is in use elsewhere, and the first such table is
	    // named in the error.
	    if(!z_n.equal_b( (string)z_n.get_n(sql_a,0), "0"))
 	  {
        z_n.err_s="1_TABLE(" + z_n.get_n(tables_a,c) + ") coun(" + z_n.get_n(sql_a,0) + ")";
            z_mt_n.sw_err=z_n.SW_ERROR;
            return z_mt_n.sw_err;
	  }
     }

    return 0;
    
 }      

 
 /// <summary>
 /// Closes the bound backend with the given commit flag and then sets sw_sql to sw_ii, so 0 makes
 /// the next sql() call build a fresh backend.
 /// </summary>
 public void sql_close_v(int commit_ii, int sw_ii)
 {
 
   if( 0 != sw_sql)
   {
     // Exceptions from closing are discarded, so the state change below always happens.
     try{close_g(commit_ii);}
     catch (System.Exception){};
     // When no backend was bound the call does nothing and sw_sql stays 0.
     sw_sql=sw_ii;
   }
   return;
 }
 
 /// <summary>
 /// Name prefix of the REAL master catalog, as produced by db_n.db_s; the dictionary, ETC and
 /// permission tables are named by appending to it.
 /// </summary>
 public string m_real_dbo_zzzzzz_s()
 {
return z_mt_n.db_n.db_s("_MM" , "REAL" ,"DBO" ,"ZZZZ" ,"ZZ" , z_n.db_c, z_n);
 }

 /// <summary>
 /// The same prefix for the TEST environment, used by select_etc when z_n.test_s is not REAL.
 /// </summary>
 public string m_test_dbo_zzzzzz_s()
 {
return z_mt_n.db_n.db_s("_MM" , "TEST" , "DBO", "ZZZZ", "ZZ" , z_n.db_c, z_n);
 }

public string trig_table_s(string i_s)
 {
return 
(z_n.ends_with_b(i_s,"_TRIG") ? z_n.substring_s(i_s,0,z_n.length(i_s)-4) + "TABLE" :
(z_n.ends_with_b(i_s,"_TRIGU") || z_n.ends_with_b(i_s,"_TRIGI") || z_n.ends_with_b(i_s,"_TRIGD")) ? z_n.substring_s(i_s,0,z_n.length(i_s)-5) + "TABLE" :
(z_n.ends_with_b(i_s,"引金")) ? z_n.substring_s(i_s,0,z_n.length(i_s)-2) + "実" + 34920 :
(z_n.ends_with_b(i_s,"引金U") || z_n.ends_with_b(i_s,"引金I") || z_n.ends_with_b(i_s,"引金D")) ? z_n.substring_s(i_s,0,z_n.length(i_s)-3) + "実" + 34920 :
 i_s + "_TABLE");
 }


}
