using System;
using System.Collections;

delegate void close_v(int i);

delegate int sql(ArrayList a_ai, string c_si, string d_si, string e_si, string s_si, string f_si, string g_si, string h_si);

public class ii_sql_l {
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

  private sql sql_g = null;
  private close_v close_g = null;
  private int sw_sql = 0;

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

  private string define_table_top_s = "";
  private string define_table_top2_s = "";
  private string define_table_top_sys_s = "";
  private string define_table_use_s = "";
  private string define_table_real_test_s = "REAL";
  private string define_table_mast_work_s = "";
  private string define_table_name_s = "";
  private string define_table_user_s = "";
  private string define_table_permission_s = "";
  private string define_table_name_user_s = "";

  private string usr_s = "";

  private string user_s = "";
  private string grant_revoke_s = "";
  private string grant_s = "";
  private string err_s = "";
  private string db_error_s = "";
  private string object_kind_s = "";

  private string login_id_s = "";
  private string real_s = "";

  private string[] char_decimal_sx = { "CHAR", "DECIMAL", "VARCHAR", "VARCHAR2", "NCHAR", "NVARCHAR", "NVARCHAR2", "MCHAR", "MVARCHAR" };
  private readonly string[] Z_NAME_SX = { "Z_CANCEL", "Z_CANCEL_PERSON", "Z_CHANGE", "Z_CHANGE_PERSON", "Z_ADD", "Z_ADD_PERSON", "Z_LAST_COMPUTER", "Z_LAST_JOB" };

  public string[] z_value_sx = { "0", "0", "0", "0", "0", "0", "0", "0" };

  public ArrayList table_a = new ArrayList();
  public ArrayList index_a = new ArrayList();
  public ArrayList sql_a = new ArrayList();
  public ArrayList types_a = new ArrayList();

  public ii_sql_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni) {
    z_n = z_ni; z_mt_n = z_mt_ni;
  }

#region sql
  // Values of the next SQL: param_s keeps one and gives its placeholder (@p0.. for Npgsql, MySql,
  // Firebird, SqlClient and DB2; :p0.. for Oracle and Symfoware; ? for HiRDB and ODBC), the driver
  // hands them to its command (param_v), and sql() clears them after the call
  private ArrayList param_a = new ArrayList();

  public string param_s(string s_si) {
    param_a.Add(!z_n.equal_b(s_si,"") ? s_si : " ");
    return z_n.index("OF",z_n.db_c) != -1 ? ":p"+(param_a.Count-1) : z_n.index("MIPLD",z_n.db_c) != -1 ? "@p"+(param_a.Count-1) : "?";
  }

  public void param_v(System.Data.IDbCommand command_ni) {
    command_ni.Parameters.Clear();
    for( int i = 0; i < param_a.Count; i++ ) {
      System.Data.IDbDataParameter p_n = command_ni.CreateParameter();
      p_n.ParameterName = "p"+i;
      p_n.Value = param_a[i];
      command_ni.Parameters.Add(p_n);
    }
  }

  public int sql_dbo_zzzz(string sql_si) {
    return sql(sql_a,"SQL","REAL","DBO","ZZZZ",sql_si,"","","");
  }

  public int sql_dbo_zzzz(ArrayList a_ai, string sql_si) {
    return sql(a_ai,"SQL","REAL","DBO","ZZZZ",sql_si,"","","");
  }

  public int sql_dbo_zzzz_real_test(string sql_si) {
    return sql(sql_a,"SQL",z_n.test_s,"DBO","ZZZZ",sql_si,"","","");
  }

  public int sql_usr(string sql_si,string usr_si) {
    return sql_usr(sql_a,sql_si,usr_si);
  }

  public int sql_usr(ArrayList a_ai, string sql_si,string usr_si) {
    return sql(a_ai,"SQL",z_n.real_test_s,usr_si,"",sql_si,"","","");
  }

  public int sql(ArrayList a_ai, string usr_si,string sql_si) {
    return sql(a_ai,"SQL",z_n.real_test_s,usr_si,"",sql_si,"","","");
  }

  public int sql_sel(ArrayList a_ai, string usr_si, string test_si, string sql_si) {
    return sql(a_ai,"SQL",!z_n.equal_b(test_si,"") ? test_si :z_n.real_test_s,usr_si,z_mt_n.program_n.sql_permission_s,sql_si,"","","");
  }

  public int sql(ArrayList a_ai, string sql_si, string real_test_si, string usr_si) {
    return sql(a_ai,"SQL",real_test_si,usr_si,"",sql_si,"","","");
  }

  public int sql(ArrayList a_ai,string option_si, string real_si,string usr_si,string permission_si,string sql_si,string file_si,string add_si,string encording_si) {
    if( z_n.equal_b(usr_si,"DBO","INP","OUT") ) {
      login_id_s = get_login_id_s(real_si, usr_si, !z_n.equal_b(permission_si,"") ? permission_si : z_mt_n.sql_permission_s());
      real_s = real_si;
    } else {
      login_id_s = !z_n.equal_b(usr_si,"LOGIN") ? usr_si : z_n.equal_b(z_mt_n.program_n.login_id_s,"") ? z_mt_n.db_n.admin_s : z_mt_n.program_n.login_id_s;
      real_s = "";
    }

    string c_s = z_n.upper_s(option_si);
    if( z_n.equal_b(sql_si,"") && z_n.starts_with_b(c_s,"SQL") ) {
      z_n.err_s = "sql is null"; return 9;
    }

    ii_zz_l sql_s_n = new ii_zz_l();
    sql_s_n.s = sql_si;
    z_mt_n.set_password_v(sql_s_n);
    sql_si = sql_s_n.s;

    try {
      if( sw_sql == 0 ) {
        if( z_n.db_c != ' ' ) sw_sql = 1;
        if( z_n.db_c == 'M' ) {
          sql_mssql();
        } else if( z_n.db_c == 'O' ) {
          sql_oracle();
        } else if( z_n.db_c == 'I' ) {
          sql_ibmdb2();
        } else if( z_n.db_c == 'P' ) {
          sql_postgresql();
        } else if( z_n.db_c == 'L' ) {
          sql_mysql();
        } else if( z_n.db_c == 'F' ) {
          sql_symfoware();
        } else if( z_n.db_c == 'H' ) {
          sql_hirdb();
        } else if( z_n.db_c == 'D' ) {
          sql_firebird();
        } else {
          sql_odbc();
        }
      }
    } catch( Exception ee ) {
      z_n.err_s = "rdbms("+z_n.db_c+")"+z_n.message_s(ee);
      param_a.Clear();
      return 5;
    }
    if( sw_sql == 0 ) {
      z_n.err_s = "not ready (rdbms)";
      param_a.Clear();
      return 5;
    }

    int sw_i = 0;
    try {
      sw_i = sql_g(a_ai,option_si,login_id_s,
      !z_n.equal_b(real_s,"") ? ii_password_l.pwddb_s(!z_n.equal_b(real_s,"REAL") ? z_n.password_test_s : z_n.password_real_s,"_PASSWORD_"+real_s,z_n,"OUT") : z_mt_n.program_n.login_password_s,
      sql_si,file_si,add_si,encording_si);
    } catch( Exception ee ) {
      z_n.err_s = z_n.message_s(ee);
      sw_i = z_n.SW_ERROR;
    }
    param_a.Clear();
    return sw_i;
  }

  private void sql_mssql() {
    sql2m_n = new ii_sql2m_l(z_n, z_mt_n);
    sql_g = sql2m_n.sql;
    close_g = sql2m_n.close_v;
  }

  private void sql_oracle() {
    sql2o_n = new ii_sql2o_l(z_n, z_mt_n);
    sql_g = sql2o_n.sql;
    close_g = sql2o_n.close_v;
  }

  private void sql_ibmdb2() {
    sql2i_n = new ii_sql2i_l(z_n, z_mt_n);
    sql_g = sql2i_n.sql;
    close_g = sql2i_n.close_v;
  }

  private void sql_postgresql() {
    sql2p_n = new ii_sql2p_l(z_n, z_mt_n);
    sql_g = sql2p_n.sql;
    close_g = sql2p_n.close_v;
  }

  private void sql_mysql() {
    sql2l_n = new ii_sql2l_l(z_n, z_mt_n);
    sql_g = sql2l_n.sql;
    close_g = sql2l_n.close_v;
  }

  private void sql_odbc() {
    sql2x_n = new ii_sql2x_l(z_n, z_mt_n);
    sql_g = sql2x_n.sql;
    close_g = sql2x_n.close_v;
  }

  private void sql_symfoware() {
    sql2f_n = new ii_sql2f_l(z_n, z_mt_n);
    sql_g = sql2f_n.sql;
    close_g = sql2f_n.close_v;
  }

  private void sql_hirdb() {
    sql2h_n = new ii_sql2h_l(z_n, z_mt_n);
    sql_g = sql2h_n.sql;
    close_g = sql2h_n.close_v;
  }

  private void sql_firebird() {
    sql2d_n = new ii_sql2d_l(z_n, z_mt_n);
    sql_g = sql2d_n.sql;
    close_g = sql2d_n.close_v;
  }

  public string sql_date_s() {
    return z_n.substring_s(sql_time_s(), 0, 8);
  }

  public string sql_time_s() {
    if( sw_sql == 0 ) {
      return z_n.date_time_s(z_n.date_time_now_s(), 0);
    }
    if( sql_usr("SELECT "+z_mt_n.db_n.now17_s+" "+
      z_n.replace_s(z_mt_n.db_n.from_dual_s,"*",z_n.system_s+z_n.substring_s(z_n.real_test_s,0,1)),z_n.inp_out_s) == 0 &&
      0 < z_n.count(sql_a) && 8 <= z_n.length((string)z_n.get_n(sql_a, 0) ) ) {
      return (string)z_n.get_n( sql_a, 0 );
    }
    return "????????????????";
  }
#endregion

#region create_table
  public int create_table(string table_si, string key_si, string data_si, string public_si, string usr_si, string cmd2_s) {
    int i=0;
    ii_zz_l sql_n1 = new ii_zz_l();
    ii_zz_l sql_n2 = new ii_zz_l();
    ii_zz_l sql_n3 = new ii_zz_l();

    if( !define_table_b(table_si, usr_si) ) return 9;

    sql_n2.s = "CREATE TABLE "+table_si+"(";
    if( z_n.equal_b(cmd2_s,"CREATE_TABLE2") ) {
      sql_n3.s = "";
    } else {
      sql_n2.s += z_mt_n.z_create_s();
      sql_n3.s = ",";
    }

    if( !z_n.equal_b(key_si,"") ) {
      if( (i = create_table(sql_n2,sql_n1,z_n.split_sx(key_si,','),"K",usr_si,sql_n3,0,cmd2_s)) != 0 ) return i;
    }
    if( !z_n.equal_b(data_si,"") ) {
      if( (i = create_table(sql_n2,sql_n1,z_n.split_sx(data_si,','),"",usr_si,sql_n3,0,cmd2_s)) != 0 ) return i;
    }

    sql_n2.s += ") "+z_mt_n.db_n.rd_data_s;
    if( (i = sql_usr(sql_n2.s, usr_si)) != 0 ) return i;

    if( z_n.db_c == 'F' ) {
      if( (i = f_table_dso_dsi(table_si,usr_si)) != 0 ) return i;
    }

    return z_n.equal_b(sql_n1.s,"") ? i : create_index(table_si,"0",sql_n1.s,"UNIQUE",usr_si);
  }

  private int f_table_dso_dsi(string table_si,string usr_si) {
    string sql_s = "";
    int i = 0;

    sql_s = "CREATE DSO "+define_table_name_s+"DSO FROM "+table_si+" TYPE SEQUENTIAL(PAGESIZE(16),ORDER(1))";
    if( (i = sql_usr(sql_s, usr_si)) != 0 ) return i;

    sql_s = "CREATE DSI "+define_table_name_s+"DSI DSO "+define_table_name_s+"DSO ALLOCATE DATA ON "+define_table_top2_s+" SIZE 400K,FORMAT";
    if( (i = sql_usr(sql_s, usr_si)) != 0 ) return i;

    return 0;
  }

  public int create_table(ii_zz_l sql_s_ni,ii_zz_l keys_s_ni,string[] s_sxi,string k_si,string usr_si,ii_zz_l sep_s_ni,int sw_ii,string cmd2_si) {
    string sql_s = "";
    if( sw_ii == 1 ) sql_s = keys_s_ni.s;
    int i = 0;
    int n = 0;
    int o = 0;
    string type_s = "";
    for( i = 0; i < z_n.count(s_sxi); i+=n ) {
      ArrayList a_al = new ArrayList();
      string default_length1_s = "", default_length2_s = "";

      if( sw_ii == 0 && !z_n.equal_b(k_si,"") ) {
        keys_s_ni.s += (!z_n.equal_b(keys_s_ni.s,"") ? ",":"")+z_n.dot_string_s(s_sxi[i]);
      }

      type_s = i+1 >= z_n.count(s_sxi) ? "" : get_type_long_s(z_n.trim_s(s_sxi[i+1]));
      if( z_n.equal_b(type_s,"DECIMAL") ) {
        n = 4;
      } else if( z_n.equal_b(type_s,"CHAR","VARCHAR","VARCHAR2","NCHAR","NVARCHAR","NVARCHAR2","MCHAR","MVARCHAR") ) {
        n = 3;
      } else {
        n = 2;
        if( z_n.equal_b(type_s,"*") ) {
          string sql2_s = "SELECT SYSTEM_DEFAULT_TYPE,SYSTEM_DEFAULT_LENGTH1,SYSTEM_DEFAULT_LENGTH2 "+
          "FROM "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE WHERE SYSTEM_DATA_NAME="+z_mt_n.db_n.n_s+"'"+z_n.trim_s( s_sxi[i] )+
          "' AND SYSTEM_LANG='"+z_n.lang_system_s+"' AND Z_CANCEL=' ' AND SYSTEM_PERMISSION='"+define_table_permission_s+"'";
          o = sql(a_al,"SQL","REAL",usr_si,"",sql2_s,"","","");
          if( o != 0 || z_n.count(a_al) != 3 ) {
            z_n.err_s = "not found dictionary ("+s_sxi[i]+")";
            return 5;
          }
          type_s = (string)z_n.get_n(a_al, 0);
          default_length1_s = (string)z_n.get_n(a_al, 1);
          default_length2_s = (string)z_n.get_n(a_al, 2);
          sql_s_ni.s += sep_s_ni.s+(define_s(z_n.dot_string_s(s_sxi[i]),type_s,default_length1_s,default_length2_s,"*","*",sql_s));
          if( sw_ii == 0 ) sep_s_ni.s = ",";
          continue;
        }
        z_n.to_int(type_s,'0',0,0);
        if( z_n.return_b ) {
          type_s = "NCHAR";
          default_length1_s = i+1 >= z_n.count(s_sxi) ? "0" : z_n.trim_s( s_sxi[i+1] );
        }
      }

      if( i+n > z_n.count(s_sxi) ) {
        z_n.err_s = " define count miss table("+define_table_name_s+")";
        return 5;
      }

      if( z_n.equal_b(z_n.trim_s(s_sxi[i]),"") ) {
        z_n.err_s = "define_s("+define_table_name_s+")["+i+"]data name is null";
        return 5;
      }

      if( !z_n.equal_b(cmd2_si,"CREATE_TABLE0") ) {
        string sql2_s = "SELECT 0 FROM "+m_real_dbo_zzzzzz_s()+"_ETC_TABLE "+
        "WHERE SYSTEM_KEY1='ZZZZZZ_RESERVED' AND SYSTEM_KEY2="+z_mt_n.db_n.n_s+"'"+z_n.trim_s( s_sxi[i] )+"'  AND Z_CANCEL=' '";
        o = sql(a_al,"SQL","REAL",usr_si,"",sql2_s,"","","");
        if( o != 0 || z_n.count(a_al) != 0 ) {
          z_n.err_s = "SQL reserved word ("+s_sxi[i]+")";
          return 5;
        }
      }

      if( 2 < n ) {
        z_n.to_int(z_n.trim_s(s_sxi[i+2]),'0',0,0);
        if( !z_n.return_b ) {
          z_n.err_s = "define_s("+define_table_name_s+")["+i+"]not digit or zero("+z_n.trim_s( s_sxi[i+2] )+")";
          return 5;
        }
        default_length1_s = z_n.trim_s( s_sxi[i+2] );
      }

      if( 3 < n ) {
        z_n.to_int(z_n.trim_s(s_sxi[i+3]),'+',0,0);
        if( !z_n.return_b ) {
          z_n.err_s = "define_s("+define_table_name_s+")["+i+"]not digit("+z_n.trim_s( s_sxi[i+3] )+")";
          return 5;
        }
        default_length2_s = z_n.trim_s( s_sxi[i+3] );
      }

      sql_s_ni.s += sep_s_ni.s+(define_s(z_n.dot_string_s(s_sxi[i]),type_s,default_length1_s,default_length2_s,"*","*",sql_s));
      if( sw_ii == 0 ) sep_s_ni.s = ",";
    }
    return 0;
  }
#endregion

#region create_table
  public int create_table(string table_si,string public_si,string usr_si) {
    int n = 0;
    string index_s1 = "", index_s3 = "", data_s = "";

    if( !define_table_b(table_si, usr_si) ) return 9;

    string sep_s = "";
    string sql_s = "CREATE TABLE "+table_si+"(";

    z_n.clear_v(types_a);
    for( n = 0; n < z_n.count(table_a); n+=7 ) {
      if( !z_n.equal_b((string)z_n.get_n(table_a, n+6),"") ) {
        data_s += (!z_n.equal_b(data_s,"") ? "," : "") + (string)z_n.get_n(table_a, n);
      }
      sql_s += sep_s+(define_s((string)z_n.get_n(table_a, n),(string)z_n.get_n(table_a, n+1),(string)z_n.get_n(table_a,n+2),
      (string)z_n.get_n(table_a, n+3),(string)z_n.get_n(table_a, n+4),(string)z_n.get_n(table_a, n+5),""));
      sep_s = ",";
    }

    sql_s += ")";
    if( (n = sql_usr(sql_s, usr_si)) != 0 ) return n;

    if( z_n.db_c == 'F' ) {
      if( (n = f_table_dso_dsi(table_si,usr_si)) != 0 ) return n;
    }

    data_s = "";
    for( n = 0; ; n+=3 ) {
      if( n >= z_n.count(index_a) || ( n < z_n.count(index_a) && !z_n.equal_b(index_s1,(string)z_n.get_n(index_a, n)) ) ) {
        if( !z_n.equal_b(data_s,"") ) {
          if( create_index(table_si, index_s1, data_s, index_s3, usr_si) != 0 ) return 5;
        }
        if( n >= z_n.count(index_a) ) break;

        index_s1 = (string)z_n.get_n(index_a,n);
        index_s3 = !z_n.equal_b((string)z_n.get_n(index_a, n+1),"0") ? "" : "UNIQUE";
        data_s = (string)z_n.get_n(index_a, n+2);
      } else {
        data_s += "," + (string)z_n.get_n(index_a, n+2);
      }
    }
    return 0;
  }

  private int get_index(string usr_si) {
    string sql_s;

    if( z_n.db_c != 'F' ) {
      sql_s = link_set_b("SELECT SYSTEM_IX,SYSTEM_NO,SYSTEM_DATA_NAME FROM",(z_n.db_c != 'L' ? define_table_top_sys_s : z_n.lower_s(define_table_top_sys_s))+
      "ZZZZZZ_"+z_n.substring_s(define_table_mast_work_s,0,1)+"_"+define_table_permission_s+"_INDEX_VIEW","XX","WHERE SYSTEM_NAME='"+define_table_name_s+"'")+
      (z_n.equal_b(define_table_user_s,"")? "":" AND SYSTEM_USER_X='"+define_table_user_s+"'")+
      " ORDER BY SYSTEM_IX,SYSTEM_NO";
    }else {
      sql_s = "SELECT SUBSTRING(REVERSE(TRIM(I.INDEX_DSO_NAME)) FROM 1 FOR 1),U.ORDINAL_POSITION,C.COLUMN_NAME"+
      f_column_view_s()+
      f_index_view_s()+
      " WHERE T.TABLE_NAME='"+define_table_name_s+"'"+f_where_db_schema_s()+
      " AND U.ORDINAL_POSITION IS NOT NULL ORDER BY 1,2";
    }

    if( z_n.equal_b(z_n.db_c,'O','H') ) {
      if( !z_n.equal_b(z_n.real_test_s,"REAL") || !z_n.equal_b(define_table_real_test_s,"REAL") ) {
        return sql_dbo_zzzz(index_a,sql_s);
      }
    }
    return sql(index_a,"SQL","REAL",usr_si,"",sql_s,"","","");
  }

  public string link_set_b(string s2_si,string s3_si,string s4_si,string s5_si) {
    string[] table_sx = z_n.split_sx( s3_si, '.' );
    if( z_n.db_c == 'M' && z_n.count(table_sx) == 4 ) {
      return "SELECT * FROM OPENQUERY("+table_sx[0]+",'"+
      z_n.replace_s(s2_si + " " + table_sx[1]+(!z_n.equal_b( table_sx[1],"" )? ".":"")+table_sx[2]+(!z_n.equal_b( table_sx[2],"" )? ".":"")+table_sx[3]+" "+s4_si+" "+s5_si,"'","''")+"') "+
      (!z_n.equal_b(s4_si,"") ? "AS "+s4_si : "");
    }
    return s2_si + " " + s3_si+" "+s4_si+" "+s5_si;
  }
#endregion

#region get_table
  public int get_table(string table_si, int sw_ii, string usr_si) {
    int i;

    define_table_b(table_si,usr_si);
    if( (i = get_table(sw_ii,usr_si)) != 0 ) return i;
    if( sw_ii != 0 ) {
      if( (i = get_index(usr_si)) != 0 ) return i;
    }
    return 0;
  }

  private int get_dictionary(string data_name_si, string usr_si, string permission_si) {
    int i;
    ArrayList a_al = new ArrayList();

    if( z_n.index(Z_NAME_SX,data_name_si) != -1 ) {
      z_n.add_v( a_al,data_name_si );
      z_n.add_v( a_al,"CHAR" );
      z_n.add_v( a_al,(!z_n.equal_b(data_name_si,"Z_ADD","Z_CHANGE","Z_CANCEL") ? (!z_n.ends_with_b(data_name_si,"_PERSON") ? (!z_n.equal_b(data_name_si,"Z_LAST_COMPUTER") ? "10" : "15"):"8"):"17") );
      z_n.add_v( a_al,"0" );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al,"0" );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al,(!z_n.equal_b(data_name_si,"Z_ADD","Z_CHANGE","Z_CANCEL") ? " " : "T") );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al,"0" );
      z_n.add_v( a_al,"0" );
      z_n.add_v( a_al,data_name_si );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al," " );
      z_n.add_v( a_al,"CHAR" );
      z_n.add_v( a_al,(!z_n.equal_b(data_name_si,"Z_ADD","Z_CHANGE","Z_CANCEL") ? (!z_n.ends_with_b(data_name_si,"_PERSON") ? (!z_n.equal_b(data_name_si,"Z_LAST_COMPUTER") ? "10" : "15"):"8"):"17") );
      z_n.add_v( a_al,"0" );
    } else {
      string sql_s = "SELECT T.SYSTEM_DATA_NAME,T.SYSTEM_DEFAULT_TYPE,T.SYSTEM_DEFAULT_LENGTH1,T.SYSTEM_DEFAULT_LENGTH2,"+
      "CASE WHEN T.SYSTEM_DEFAULT_TYPE IN('INT','DECIMAL','FLOAT') THEN '(0)' WHEN T.SYSTEM_DEFAULT_TYPE IN('DATETIME','TIMESTAMP') THEN '"+z_mt_n.db_n.now0_s+"' WHEN T.SYSTEM_DEFAULT_TYPE IN('DATE') THEN '"+z_mt_n.db_n.now_date_s+"' ELSE ''' ''' END,"+
      "'0',"+
      "' ',"+
      "T.SYSTEM_TYPE1,T.SYSTEM_TYPE2,T.SYSTEM_LENGTH1,T.SYSTEM_LENGTH2,T"+(z_n.equal_b(z_n.lang_s,z_n.lang_system_s) ? "" : "1")+".SYSTEM_TITLE,T"+(z_n.equal_b(z_n.lang_s,z_n.lang_system_s) ? "" : "1")+".SYSTEM_MESSAGE,"+
      "T.SYSTEM_CHECK,T.SYSTEM_CHECK61,T.SYSTEM_CHECK62,T.SYSTEM_CHECK63,T.SYSTEM_CHECK64,T.SYSTEM_CHECK65,T.SYSTEM_CHECK66,T.SYSTEM_DEFAULT_TYPE,T.SYSTEM_DEFAULT_LENGTH1,T.SYSTEM_DEFAULT_LENGTH2 "+
      "FROM  "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T"+(z_n.equal_b(z_n.lang_s,z_n.lang_system_s) ? "" : " LEFT JOIN "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T1 ON T1.SYSTEM_LANG='"+z_n.lang_s+"' AND T1.SYSTEM_DATA_NAME=T.SYSTEM_DATA_NAME AND T1.SYSTEM_PERMISSION=T.SYSTEM_PERMISSION  AND T1.Z_CANCEL=' '")+" "+
      "WHERE T.SYSTEM_LANG='"+z_n.lang_system_s+"' AND T.SYSTEM_DATA_NAME="+z_mt_n.db_n.n_s+"'"+data_name_si+"' AND T.Z_CANCEL=' '  AND T.SYSTEM_PERMISSION='"+permission_si+"'";

      if( (i = sql(a_al,"SQL","REAL",usr_si,"",sql_s,"","","")) != 0 ) {
        return i;
      } else if( z_n.db_record_cnt == 0 ) {
        z_n.db_error_s = z_mt_n.db_n.not_found_s;
        z_n.err_s = "not found dictionary ("+data_name_si+")";
        return 1;
      }
    }
    table_a = a_al;
    return 0;
  }

  private int get_table(int sw_ii, string usr_si) {
    int i;
    string sql_s;
    ArrayList a_al = new ArrayList();

    bool sw_real_b = false;
    string real_db_s = define_table_top_sys_s;
    string[] table_sx = z_n.split_sx( real_db_s, '.' );
    if( z_n.db_c == 'M' && z_n.count(table_sx) == 4 ) {
      sw_real_b = true;
      real_db_s = table_sx[1]+(!z_n.equal_b( table_sx[1],"" )? "." : "")+table_sx[2]+".";
    }

    if( z_n.db_c != 'F' ) {
      sql_s = "SELECT C.SYSTEM_DATA_NAME,C.SYSTEM_DEFAULT_TYPE"+(sw_ii != 0 ? (z_n.db_c == 'P' ?
      ",CASE WHEN C.SYSTEM_DEFAULT_LENGTH1>0 THEN C.SYSTEM_DEFAULT_LENGTH1 ELSE COALESCE(T.SYSTEM_DEFAULT_LENGTH1,0) END,"+
      "CASE WHEN C.SYSTEM_DEFAULT_LENGTH1>0 THEN C.SYSTEM_DEFAULT_LENGTH2 ELSE COALESCE(T.SYSTEM_DEFAULT_LENGTH2,0) END" :
      ",C.SYSTEM_DEFAULT_LENGTH1,C.SYSTEM_DEFAULT_LENGTH2")+
      ",C.SYSTEM_DEFAULT,C.SYSTEM_NULL,I.SYSTEM_NO":"")+
      (sw_ii == 2 ? ",T.SYSTEM_TYPE1,T.SYSTEM_TYPE2,T.SYSTEM_LENGTH1,T.SYSTEM_LENGTH2,T"+(z_n.equal_b(z_n.lang_s,z_n.lang_system_s) ? "" : "1")+".SYSTEM_TITLE,T"+(z_n.equal_b(z_n.lang_s,z_n.lang_system_s) ? "" : "1")+".SYSTEM_MESSAGE,T.SYSTEM_CHECK,T.SYSTEM_CHECK61,T.SYSTEM_CHECK62,T.SYSTEM_CHECK63,T.SYSTEM_CHECK64,T.SYSTEM_CHECK65,T.SYSTEM_CHECK66,T.SYSTEM_DEFAULT_TYPE,T.SYSTEM_DEFAULT_LENGTH1,T.SYSTEM_DEFAULT_LENGTH2":"")+
      " FROM "+(z_n.db_c != 'L' ? real_db_s : z_n.lower_s(real_db_s))+"ZZZZZZ_"+z_n.substring_s(define_table_mast_work_s,0,1)+"_"+define_table_permission_s+"_COLUMN_VIEW  C"+
      (sw_ii != 0 ? " LEFT JOIN "+(z_n.db_c != 'L' ? real_db_s : z_n.lower_s(real_db_s))+"ZZZZZZ_"+z_n.substring_s(define_table_mast_work_s,0,1)+"_"+define_table_permission_s+
      "_INDEX_VIEW I ON C.SYSTEM_NAME=I.SYSTEM_NAME AND C.SYSTEM_USER_X=I.SYSTEM_USER_X AND I.SYSTEM_IX='0' AND C.SYSTEM_DATA_NAME=I.SYSTEM_DATA_NAME" : "")+
      (sw_ii == 2 || z_n.db_c=='P' ? " LEFT JOIN "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T ON T.SYSTEM_LANG='"+z_n.lang_system_s+"' AND T.SYSTEM_DATA_NAME=C.SYSTEM_DATA_NAME AND T.SYSTEM_PERMISSION='"+define_table_permission_s+"' AND T.Z_CANCEL=' '"+(z_n.equal_b(z_n.lang_s,z_n.lang_system_s) ? "" : " LEFT JOIN "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T1 ON T1.SYSTEM_LANG='"+z_n.lang_s+"' AND T1.SYSTEM_DATA_NAME=C.SYSTEM_DATA_NAME AND T1.SYSTEM_PERMISSION='"+define_table_permission_s+"' AND T1.Z_CANCEL=' '") : "")+
      " WHERE C.SYSTEM_NAME='"+define_table_name_s+"'"+
      (z_n.equal_b(define_table_user_s, "" ) ? "": " AND C.SYSTEM_USER_X='"+define_table_user_s+"'")+
      " ORDER BY C.SYSTEM_SEQ";
      if( sw_real_b ) sql_s = "SELECT * FROM OPENQUERY("+table_sx[0]+",'"+z_n.replace_s(sql_s, "'", "''")+"')";
    } else {
      sql_s = "SELECT C.SYSTEM_COLUMN_NAME,"+
      "CASE C.SYSTEM_DATA_TYPE WHEN 'CH' THEN 'CHAR' WHEN 'CV' THEN 'VARCHAR' WHEN 'DE' THEN 'DECIMAL' WHEN 'IN' THEN 'INT' WHEN 'FL' THEN 'FLOAT' WHEN 'DT' THEN 'DATE' WHEN 'TM' THEN 'TIMESTAMP' ELSE C.DATA_TYPE END"+
      (sw_ii != 0 ?
      ",CASE C.SYSTEM_DATA_TYPE WHEN 'DE' THEN C.SYSTEM_NUMERIC_PRECISION WHEN 'DT' THEN 8 WHEN 'TM' THEN 17 ELSE CASE WHEN C.DATA_TYPE IN('IN','FL') THEN 9 ELSE C.SYSTEM_CHAR_MAX_LENGTH END END,"+
      "CASE C.SYSTEM_DATA_TYPE WHEN 'DE' THEN C.SYSTEM_NUMERIC_SCALE ELSE 0 END,"+
      "C.SYSTEM_DEFAULT_VALUE,"+
      "CASE C.SYSTEM_NULLABLE WHEN 'YES' THEN '1' ELSE '0' END,"+
      "U.SYSTEM_ORDINAL_POSITION" : "")+
      (sw_ii == 2 ? ",T.SYSTEM_TYPE1,T.SYSTEM_TYPE2,T.SYSTEM_LENGTH1,T.SYSTEM_LENGTH2,T"+(z_n.equal_b(z_n.lang_s,z_n.lang_system_s) ? "" : "1")+".SYSTEM_TITLE,T"+(z_n.equal_b(z_n.lang_s,z_n.lang_system_s) ? "" : "1")+".SYSTEM_MESSAGE,T.SYSTEM_CHECK,T.SYSTEM_CHECK61,T.SYSTEM_CHECK62,T.SYSTEM_CHECK63,T.SYSTEM_CHECK64,T.SYSTEM_CHECK65,T.SYSTEM_CHECK66,T.SYSTEM_DEFAULT_TYPE,T.SYSTEM_DEFAULT_LENGTH1,T.SYSTEM_DEFAULT_LENGTH2" : "")+
      f_column_view_s()+
      (sw_ii != 0 ? f_index_view_s() : "")+
      (sw_ii == 2 || z_n.db_c=='P' ? " LEFT JOIN "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T ON T.SYSTEM_LANG='"+z_n.lang_system_s+"' AND T.SYSTEM_DATA_NAME=C.SYSTEM_COLUMN_NAME AND T.Z_CANCEL=' ' AND T.SYSTEM_PERMISSION='"+define_table_permission_s+"'"+(z_n.equal_b(z_n.lang_s,z_n.lang_system_s) ? "" : " LEFT JOIN "+m_real_dbo_zzzzzz_s()+"_I_DICTIONARY_TABLE T1 ON T1.SYSTEM_LANG='"+z_n.lang_s+"' AND T1.SYSTEM_DATA_NAME=C.SYSTEM_COLUMN_NAME AND T1.SYSTEM_PERMISSION='"+define_table_permission_s+"' AND T1.Z_CANCEL=' '") : "")+
      " WHERE T.SYSTEM_TABLE_NAME='"+define_table_name_s+"'"+f_where_db_schema_s()+
      (sw_ii != 0 ? " AND(SUBSTRING(REVERSE(TRIM(I.INDEX_DSO_NAME)) FROM 1 FOR 1)='0' OR I.INDEX_DSO_NAME IS NULL)" : "")+
      " ORDER BY C.ORDINAL_POSITION";
    }

    if( z_n.equal_b(z_n.db_c,'O','H') ) {
      if( !z_n.equal_b(z_n.real_test_s,"REAL") || !z_n.equal_b(define_table_real_test_s,"REAL") ) {
        if( (i = sql_dbo_zzzz(a_al,sql_s)) != 0 ) {
          return i;
        }
      } else {
        if( (i = sql(a_al,"SQL","REAL",usr_si,"",sql_s,"","","")) != 0 ) {
          return i;
        }
      }
    } else {
      if( (i = sql(a_al,"SQL","REAL",usr_si,"",sql_s,"","","")) != 0 ) {
        return i;
      }
    }

    if( z_n.db_record_cnt == 0 ) {
      z_n.db_error_s = z_mt_n.db_n.not_found_s;
      z_n.err_s = "not found table ("+define_table_name_s+")";
      return 1;
    }

    table_a = a_al;
    return 0;
  }

  public string f_column_view_s() {
    return " FROM RDBII_SYSTEM.RDBII_DATABASE D LEFT JOIN RDBII_SYSTEM.RDBII_SCHEMA S ON S.DB_CODE=D.DB_CODE"+f_where_db_schema_s()+
    " LEFT JOIN RDBII_SYSTEM.RDBII_COLUMN C ON C.DB_CODE=D.DB_CODE AND C.SCHEMA_CODE=S.SCHEMA_CODE "+
    "LEFT JOIN RDBII_SYSTEM.RDBII_TABLE T ON T.DB_CODE=C.DB_CODE AND T.SCHEMA_CODE=C.SCHEMA_CODE AND T.TABLE_CODE=C.TABLE_CODE";
  }

  public string f_index_view_s() {
    return " LEFT JOIN RDBII_SYSTEM.RDBII_COLUMN_USAGE U ON U.DB_CODE=C.DB_CODE AND U.SCHEMA_CODE=C.SCHEMA_CODE AND U.TABLE_CODE=C.TABLE_CODE AND U.COLUMN_CODE=C.COLUMN_CODE "+
    "LEFT JOIN RDBII_SYSTEM.RDBII_INDEX I ON I.DB_CODE=C.DB_CODE AND I.SCHEMA_CODE=C.SCHEMA_CODE AND I.TABLE_CODE=C.TABLE_CODE AND I.INDEX_DSO_CODE=U.OBJECT_CODE";
  }

  public string f_where_db_schema_s() {
    return " AND D.DB_NAME='I_"+z_n.system_s+"' AND S.SCHEMA_NAME='"+define_table_top2_s+"'";
  }

  private int get_permission(string usr_si) {
    int i;
    ArrayList a_al = new ArrayList();

    string sql_s = "SELECT "+(z_n.db_c != 'D' ? "" : " CAST(")+"SYSTEM_PERMISSION"+(z_n.db_c != 'D' ? "" : " AS VARCHAR(4))")+
    ",SYSTEM_USER_X FROM "+m_real_dbo_zzzzzz_s()+"_I_PERMISSION_TABLE"+
    " WHERE SYSTEM_NAME="+z_mt_n.db_n.n_s+"'"+define_table_name_s+"' AND Z_CANCEL=' ' ORDER BY 1";

    if( (i = sql(a_al,"SQL","REAL",usr_si,"",sql_s,"","","")) != 0 ) {
      return i;
    }
    table_a = a_al;
    return 0;
  }
#endregion

#region set_table
  private void set_table_add_v(ArrayList a_ai, string name_si, string data_si, string type1_si) {
    int n = 0;

    for( n = 0; z_n.count(a_ai) > n; n++ ) {
      if( z_n.equal_b(name_si, ((ii_data_l)z_n.get_n(a_ai, n)).name_s ) ) {
        ((ii_data_l)z_n.get_n(a_ai, n)).data_s = data_si;
        ((ii_data_l)z_n.get_n(a_ai, n)).type1_s = !z_n.equal_b(type1_si,"") ? type1_si : " ";
        return;
      }
    }
    z_n.add_v( a_ai, new ii_data_l(name_si,data_si,type1_si,z_n) );
  }

  public int set_dictionary2(ArrayList a_ai,int i,string name_si,string usr_s) {
    int n;
    int i1 = 0, i2 = 0;
    int j = 0;
    string[] head_sx = { "NANE","TABLE_TYPE","TABLE_LENGTH1","TABLE_LENGTH2","DEFAULT","NULL","NO","TYPE1","TYPE2","LENGTH1","LENGTH2","TITLE","MESSAGE","CHECK",
    "CHECK61","CHECK62","CHECK63","CHECK64","CHECK65","CHECK66","DICTIONARY_TYPE","DICTIONARY_LENGTH1","DICTIONARY_LENGTH2" };

    string data1_s;

    string check_s = "" , checks_s = "" , check2_s = "" , fixs_s = "" , lefts_s = "", list_s = "";

    if( z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"CHECK","CHECK1","CHECK2","SECTION") ) {
      check_s = (string)z_n.get_n(table_a, i+CHECK61) + (string)z_n.get_n(table_a, i+CHECK62) +(string)z_n.get_n(table_a, i+CHECK63) + (string)z_n.get_n(table_a, i+CHECK64) + (string)z_n.get_n(table_a, i+CHECK65) + (string)z_n.get_n(table_a, i+CHECK66);
    } else {
      lefts_s = !z_n.starts_with_b(z_mt_n.program_n.table_s,"?_MM?") ? (!z_n.starts_with_b(z_mt_n.program_n.table_s,"?_M?") ? z_mt_n.program_n.table_s : "?_MP_"+z_mt_n.program_n.job_permission_s+"?" + z_n.substring_s(z_mt_n.program_n.table_s, 4)) : "?_MP_"+z_mt_n.program_n.job_permission_s+"?" +z_n.part_s + z_n.substring_s(z_mt_n.program_n.table_s, 5) ;
      if( z_n.equal_b( (string)z_n.get_n(table_a, i+CHECK61),lefts_s ) && z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_SAME] == 0 ) {
      } else {
        if( !z_n.equal_b( (string)z_n.get_n(table_a, i+CHECK61),"" ) ) {
          list_s = "";
          fixs_s = z_mt_n.check_and_s((string)z_n.get_n(table_a, i+CHECK_X),(string)z_n.get_n(table_a, i+CHECK63),(string)z_n.get_n(table_a, i+CHECK64),(string)z_n.get_n(table_a, i+CHECK65),(string)z_n.get_n(table_a, i+CHECK66));
          if( z_n.starts_with_b( (string)z_n.get_n(table_a, i+CHECK_X),"SELECT" ) || z_n.starts_with_b( (string)z_n.get_n(table_a, i+CHECK_X),"LISTBOX" ) ) {
            check_s = "SELECT DISTINCT ?_X?."+(string)z_n.get_n(table_a, i+CHECK62)+(!z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"SELECT1") && !z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"LISTBOX1") ? ",?_X?."+(string)z_n.get_n(table_a, i+CHECK63):"")+
            " FROM "+(string)z_n.get_n(table_a, i+CHECK61)+" ?_X?"+z_n.new_line_s()+
            " WHERE ?_X?.Z_CANCEL=' ' "+z_n.new_line_s()+
            fixs_s+" ORDER BY "+(!z_n.starts_with_b( (string)z_n.get_n(table_a, i+CHECK_X),"SELECT22" ) && !z_n.starts_with_b( (string)z_n.get_n(table_a, i+CHECK_X),"LISTBOX22" ) ? "1" : "2")+(!z_n.ends_with_b( (string)z_n.get_n(table_a, i+CHECK_X),"D" ) ? "" : " DESC");
          }
          if( z_n.equal_b( (string)z_n.get_n(table_a, i+CHECK_X),"SECTION1","SECTION2" ) ) {
            list_s = "IF_ERROR_SQL_SET{"+(!z_n.equal_b( (string)z_n.get_n(table_a, i+CHECK_X),"SECTION1" ) ? "?_SET??_X?."+(string)z_n.get_n(table_a, i+CHECK63) : "")+
            "}{SELECT DISTINCT "+(!z_n.equal_b( (string)z_n.get_n(table_a, i+CHECK_X),"SECTION1" ) ? "?_X?."+(string)z_n.get_n(table_a, i+CHECK63) : "' '")+" FROM "+(string)z_n.get_n(table_a, i+CHECK61)+" ?_X?"+z_n.new_line_s()+
            " WHERE ?_X?."+(string)z_n.get_n(table_a, i+CHECK62)+"='?_DATA?'"+z_n.new_line_s()+
            fixs_s+" AND ?_X?.Z_CANCEL=' '}ERROR{};";
          }
          if( z_n.starts_with_b( (string)z_n.get_n(table_a, i+CHECK_X),"SELECT2" ) || z_n.starts_with_b( (string)z_n.get_n(table_a, i+CHECK_X),"LISTBOX2" ) ) {
            list_s = "SET{?_SET??_X?."+(string)z_n.get_n(table_a, i+CHECK63)+"=_LIST_BOX_COMMENT};";
          }
        }
      }
    }
    if( z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"SECTION") ) {
      list_s = z_n.trim_s(check_s);
    }

    j = z_n.to_int((string)z_n.get_n(table_a, i+LENGTH1),'+',0,0);
    n = z_n.to_int((string)z_n.get_n(table_a, i+DEFAULT_LENGTH1),'+',0,0);
    if( z_n.equal_b((string)z_n.get_n(table_a, i+DEFAULT_TYPE), "FLOAT") ) {
      if( j == 0 ) j = n;
    } else if( j > n || j == 0 ) {
      j = n;
    }

    switch( (string)z_n.get_n(table_a,i+DEFAULT_TYPE) ) {
    case "DATETIME" : z_n.set_v(table_a,i+TYPE1,"E"); break;
    case "DATE"     : z_n.set_v(table_a,i+TYPE1,"E"); break;
    case "TIMESTAMP": z_n.set_v(table_a,i+TYPE1,"E"); break;
    case "BIGINT"   : if( !z_n.equal_b((string)z_n.get_n(table_a,i+TYPE1),"+") ) { z_n.set_v(table_a,i+TYPE1,"-"); }
                      z_n.set_v(table_a,i+LENGTH2,"0"); break;
    case "INT"      : if( !z_n.equal_b((string)z_n.get_n(table_a,i+TYPE1),"+") ) { z_n.set_v(table_a,i+TYPE1,"-"); }
                      z_n.set_v(table_a,i+LENGTH2,"0"); break;
    case "DECIMAL"  : if( !z_n.equal_b((string)z_n.get_n(table_a,i+TYPE1),"+") ) { z_n.set_v(table_a,i+TYPE1,"-"); }
                      i1 = z_n.to_int((string)z_n.get_n(table_a,i+DEFAULT_LENGTH2),'+',0,0);
                      i2 = z_n.to_int((string)z_n.get_n(table_a,i+LENGTH2),'+',0,0);
                      if( i2 > i1 || i2 == 0 ) {
                      i2 = i1;
                      z_n.set_v(table_a,i+LENGTH2,""+i2); }
                      break;
    case "FLOAT"    : z_n.set_v(table_a,i+TYPE1,"F");
                      z_n.set_v(table_a,i+LENGTH2,"0"); break;
    default         : switch( (string)z_n.get_n(table_a,i+TYPE1) ) {
                      case "+" : z_n.set_v(table_a,i+TYPE1,"9"); break;
                      case "-" : z_n.set_v(table_a,i+TYPE1,"9"); break;
                      case "E" : z_n.set_v(table_a,i+TYPE1,"T"); break;
                      case "F" : z_n.set_v(table_a,i+TYPE1,"9"); break;
                      } break;
    }
    z_n.set_v(table_a,i+LENGTH1,""+j);

    for( n = 0; 23 > n; n++ ) {
      if( z_n.equal_b( (string)z_n.get_n(table_a, i+n)," " ) ) {
        z_n.set_v( table_a, i+n,"" );
      }
      set_table_add_v(a_ai,name_si+head_sx[n]+"&"+(string)z_n.get_n(table_a, i),(string)z_n.get_n(table_a, i+n),"");
    }

    char type1_c = z_n.length( (string)z_n.get_n(table_a, i+TYPE1) ) != 0 ? z_n.get_c( (string)z_n.get_n(table_a, i+TYPE1), 0 ) : ' ';
    char default_type_c = z_n.length( (string)z_n.get_n(table_a, i+DEFAULT_TYPE) ) != 0 ? z_n.get_c( (string)z_n.get_n(table_a, i+DEFAULT_TYPE), 0 ) : ' ';

    string s1 = get_create_s( i,type_set_b( i ) );
    set_table_add_v(a_ai,name_si+"C&"+(string)z_n.get_n(table_a, i+DATA_NAME),
    (string)z_n.get_n(table_a, i+DATA_NAME)+","+z_n.substring_s(s1,1),"");
    set_table_add_v(a_ai,name_si+"C2&"+(string)z_n.get_n(table_a, i+DATA_NAME),z_n.substring_s(s1,1),"");
    set_table_add_v(a_ai,name_si+"C3&"+(string)z_n.get_n(table_a, i+DATA_NAME),(string)z_n.get_n(table_a, i+DEFAULT_TYPE)+(!z_n.equal_b( default_type_c,'C','N','V','D' ) ? "":
    "("+(string)z_n.get_n(table_a, i+DEFAULT_LENGTH1)+(default_type_c != 'D' ? "":","+(string)z_n.get_n(table_a, i+DEFAULT_LENGTH2))+")"),"");

    if( z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"CHECK","CHECK1") ) {
      checks_s = z_n.trim_s( check_s );
    }
    if( z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"CHECK2") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"SELECT") || 
    z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"LISTBOX1") || z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"LISTBOX2") ) {
      check2_s = z_n.trim_s( check_s );
    }
    set_table_add_v(a_ai,name_si+"CHECK1&"+(string)z_n.get_n(table_a, i+DATA_NAME),checks_s,"");
    set_table_add_v(a_ai,name_si+"CHECK2&"+(string)z_n.get_n(table_a, i+DATA_NAME),!z_n.equal_b( (string)z_n.get_n(table_a, i+CHECK_X),"CHECK2" )?"":check2_s,"");
    set_table_add_v(a_ai,name_si+"SECTION&"+(string)z_n.get_n(table_a, i+DATA_NAME),!z_n.equal_b( (string)z_n.get_n(table_a, i+CHECK_X),"SECTION" )?"":list_s,"");

    data1_s = (string)z_n.get_n(table_a, i+LENGTH1)+","+
    (string)z_n.get_n(table_a, i+LENGTH2)+","+(string)z_n.get_n(table_a, i+TYPE1)+"," +(string)z_n.get_n(table_a, i+TYPE2);

    string data2_s = (!z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"SELECT2") && !z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"LISTBOX2") && !z_n.starts_with_b((string)z_n.get_n(table_a, i+CHECK_X),"SECTION2")
 ? ""
 :(string)z_n.get_n(table_a, i+CHECK62)+z_n.new_line_s()+z_mt_n.check_and_s((string)z_n.get_n(table_a, i+CHECK_X),(string)z_n.get_n(table_a, i+CHECK63),(string)z_n.get_n(table_a, i+CHECK64),(string)z_n.get_n(table_a, i+CHECK65),(string)z_n.get_n(table_a, i+CHECK66))+z_n.new_line_s()+" AND ?_X?.Z_CANCEL=' '");

    set_table_add_v(a_ai,name_si+"LEFT&"+(string)z_n.get_n(table_a, i+DATA_NAME),data2_s,"");

    string data_s = "{"+data1_s+"}{"+z_n.trim_s( checks_s )+"}{"+z_n.trim_s( check2_s )+"}{"+(string)z_n.get_n(table_a, i+MESSAGE)+"}{"+
    (string)z_n.get_n(table_a, i+CHECK_X)+"}{"+(!z_n.equal_b((string)z_n.get_n(table_a, i+CHECK_X),"SECTION","CHECK","CHECK1","CHECK2") ? (string)z_n.get_n(table_a, i+CHECK61) : "")+"}{"+
    data2_s+"}{{"+list_s+"}}"+(string)z_n.get_n(table_a, i+TITLE);
    set_table_add_v(a_ai,name_si+"DATA&"+(string)z_n.get_n(table_a, i+DATA_NAME),
    (string)z_n.get_n(table_a, i+DATA_NAME)+data_s,"");
    set_table_add_v(a_ai,name_si+"DATA2&"+(string)z_n.get_n(table_a, i+DATA_NAME),data_s,"");


    data_s = ","+(!z_n.equal_b( type1_c,'+','-' ) ? "" : (string)z_n.get_n(table_a, i+LENGTH2))+","+(!z_n.equal_b( type1_c,'+','-','E','F','!' ) ? z_n.index(z_n.TYPE1_NCHAR_S,type1_c) != -1 ? "/" : "H" : (string)z_n.get_n(table_a, i+TYPE1))+","+
    (!z_n.equal_b( (string)z_n.get_n(table_a, i+TYPE2),"I","X" ) ? (string)z_n.get_n(table_a, i+TYPE2) : "")+"}"+(string)z_n.get_n(table_a, i+TITLE);
    set_table_add_v(a_ai,name_si+"SET&"+(string)z_n.get_n(table_a, i+DATA_NAME),
    (string)z_n.get_n(table_a, i+DATA_NAME)+"{"+(!z_n.equal_b( (string)z_n.get_n(table_a, i+LENGTH1),"1" ) ? (string)z_n.get_n(table_a, i+LENGTH1): "2")+data_s,"");
    set_table_add_v(a_ai,name_si+"SET2&"+(string)z_n.get_n(table_a, i+DATA_NAME),(string)z_n.get_n(table_a, i+DATA_NAME)+"{"+data_s,"");

    set_table_add_v(a_ai,name_si+"DEFINE&"+(string)z_n.get_n(table_a, i+DATA_NAME),data1_s,"");
    return 0;
  }

  public int set_dictionary(ArrayList a_ai, string data_names_si, string usr_si, string permission_si) {
    int i = 0;
    int n;
    string[] data_name_sx = z_n.split_sx( data_names_si ,',' );

    for( n = 0; n < z_n.count(data_name_sx); n++ ) {
      if( ( i = get_dictionary(data_name_sx[n],usr_si,permission_si) ) != 0 ) {
        return i;
      }
      set_dictionary2(a_ai,0,"&",usr_s);
    }
    return 0;
  }

  public int set_table(ArrayList a_ai, string name_si, string table_si, string usr_si, int sw_ii) {
    int i,n;
    int count1_i = 0,count2_i =0,count3_i = 0,count4_i = 0,index_d_i=0,index_ix_i=0;
    string index_d3_s="";
    string work_s="",work_data_s="",work_key_s="",data_s ="",key_s ="",data_d_s="",key_d_s ="",name_d_s="";
    string index_d1_s="",index_d2_s="",index_s = "",index_ix3_s="",index_data_s="";
    string type_d_s = "", type_ix_s = "", s_d_s = "";

    if( z_n.equal_b(name_si, "" ) ) {
      name_si = "&";
    } else {
      if( !z_n.starts_with_b(name_si, "&" ) ) {
        name_si = "&"+name_si;
      }
      name_si += ".";
    }

    define_table_b(table_si,usr_si);
    if( (i = get_table(2,usr_si)) != 0 ) {
      return i;
    }
    if( (i = get_index(usr_si)) != 0 ) {
      return i;
    }

    if( sw_ii == 0 ) {
      set_table_add_v(a_ai,name_si+"TABLE",table_si,"");
    }

    for( n = 0; n < z_n.count(z_value_sx); n++ ) {
      z_value_sx[n] = "0";
    }

    for( i = 0, n = 1; z_n.count(table_a) > i; i+=23 ) {
      if( z_n.starts_with_b((string)z_n.get_n(table_a, i),"Z_") ) {
        if( (n = z_n.index(Z_NAME_SX,(string)z_n.get_n(table_a, i))) != -1 ) {
          z_value_sx[n] = "1";
        }
        continue;
      }

      count2_i++; data_d_s += (!z_n.equal_b(data_d_s,"") ? "," : "")+(string)z_n.get_n(table_a, i);
      type_d_s = type_set_b( i );
      type_ix_s = get_type_short_s( type_d_s );
      index_ix3_s = "W"+(!z_n.equal_b( type_ix_s,"D" ) ? (!z_n.equal_b( type_ix_s,"I" ) ? (!z_n.equal_b(type_ix_s,"V") ? z_n.substring_s(type_ix_s,0,1):"C") :"0") :(string)z_n.get_n(table_a, i+3))+"."+(string)z_n.get_n(table_a, i);
      name_d_s += (!z_n.equal_b(name_d_s,"") ? "," : "")+index_ix3_s;
      s_d_s = get_create_s( i,type_d_s );

      if( z_n.equal_b((string)z_n.get_n(table_a, i+NO),"") ) {
        count3_i = ++count1_i;
        index_s="";
        index_data_s="DATA_";
        data_s += (!z_n.equal_b(data_s,"") ? "," : "")+(string)z_n.get_n(table_a, i);
        work_data_s += (!z_n.equal_b(work_data_s,"") ? "," : "")+(string)z_n.get_n(table_a, i)+s_d_s;
        work_s += (!z_n.equal_b(work_s,"") ? "," : "")+index_ix3_s;
      } else {
        count3_i = ++count4_i;
        index_s="K";
        index_data_s="KEY_";
        key_s += (!z_n.equal_b(key_s,"") ? "," : "")+(string)z_n.get_n(table_a, i);
        key_d_s += (!z_n.equal_b(key_d_s,"") ? "," : "")+(string)z_n.get_n(table_a, i)+s_d_s;
        work_key_s += (!z_n.equal_b(work_key_s,"") ? "," : "")+index_ix3_s;
      }

      if( sw_ii == 0 ) {
        set_dictionary2(a_ai,i,name_si,usr_s);

        set_table_add_v(a_ai,name_si+"KEY&"+(string)z_n.get_n(table_a, i),index_s,"");       
        set_table_add_v(a_ai,name_si+"ALL_"+count2_i,(string)z_n.get_n(table_a, i),"");
        set_table_add_v(a_ai,name_si+"WORK_"+count2_i,index_ix3_s,"");
        set_table_add_v(a_ai,name_si+index_data_s+count3_i,(string)z_n.get_n(table_a, i),"");      
        set_table_add_v(a_ai,name_si+index_data_s+"KEY_"+count3_i,index_s,"");      
        set_table_add_v(a_ai,name_si+index_data_s+"CREATE_"+count3_i,(string)z_n.get_n(table_a, i)+s_d_s,"");
      }
      set_table_add_v(a_ai,name_si+"C&"+(string)z_n.get_n(table_a, i),
      (string)z_n.get_n(table_a, i)+","+z_n.substring_s(s_d_s,1),"");
      if( sw_ii == 0 ) {
        set_table_add_v(a_ai,name_si+"C2&"+(string)z_n.get_n(table_a, i),z_n.substring_s(s_d_s,1),"");
        set_table_add_v(a_ai,name_si+"C3&"+(string)z_n.get_n(table_a, i),type_d_s+(z_n.get_c(type_d_s,0) != 'C' && z_n.get_c(type_d_s,0) != 'N' && z_n.get_c(type_d_s,0) != 'V' && z_n.get_c(type_d_s,0) != 'D' ? "" :
        "("+(string)z_n.get_n(table_a, i+2)+(z_n.get_c(type_d_s,0) != 'D' ? "" :","+(string)z_n.get_n(table_a, i+3))+")"),"");
      }
    }

    if( sw_ii == 0 ) {
      set_table_add_v(a_ai,name_si+"ALL",data_d_s,"");
      set_table_add_v(a_ai,name_si+"WORK",name_d_s,"");
      set_table_add_v(a_ai,name_si+"WORK_DATA",work_s,"");
      set_table_add_v(a_ai,name_si+"WORK_KEY",work_key_s,"");
      set_table_add_v(a_ai,name_si+"KEY",key_s,"");
      set_table_add_v(a_ai,name_si+"DATA",data_s,"");
      set_table_add_v(a_ai,name_si+"KEY_CREATE",key_d_s,"");
      set_table_add_v(a_ai,name_si+"DATA_CREATE",work_data_s,"");

      // index
      index_d2_s="";index_d3_s="";index_d1_s="";index_d_i=-1;
      for( i = 0; ; i+=3 ) {
        if( z_n.count(index_a) <= i || !z_n.equal_b(index_d3_s,(string)z_n.get_n(index_a, i)) ) {
          if( !z_n.equal_b(index_d3_s,"") ) {
            index_ix_i=z_n.to_int(index_d3_s);
            while( true ) {
              if( ++index_d_i >= index_ix_i ) break;
              set_table_add_v(a_ai,name_si+"INDEX_"+index_d_i,"","");      
              set_table_add_v(a_ai,name_si+"INDEX_UNIQUE_"+index_d_i,"","");      
            }
            set_table_add_v(a_ai,name_si+"INDEX_"+index_d_i,index_d2_s,"");      
            set_table_add_v(a_ai,name_si+"INDEX_UNIQUE_"+index_d_i,index_d1_s,"");      
          }
          if( z_n.count(index_a) <= i ) break;

          index_d3_s=(string)z_n.get_n(index_a, i);
          index_d2_s = "";
          index_d1_s = "";
        }
        if( z_n.equal_b((string)z_n.get_n(index_a, i+1),"0") ) index_d1_s = "UNIQUE";
        index_d2_s += (!z_n.equal_b(index_d2_s,"") ? "," : "")+(string)z_n.get_n(index_a, i+2);
      }

      index_ix_i=index_d_i+1;
      for( ; index_ix_i < 10; index_ix_i++ ) {
        set_table_add_v(a_ai,name_si+"INDEX_"+index_ix_i,"","");      
        set_table_add_v(a_ai,name_si+"INDEX_UNIQUE_"+index_ix_i,"","");      
      }

      set_table_add_v(a_ai,name_si+"ALL_COUNT",""+count2_i,"+");
      set_table_add_v(a_ai,name_si+"KEY_COUNT",""+count4_i,"+");
      set_table_add_v(a_ai,name_si+"DATA_COUNT",""+count1_i,"+");
      set_table_add_v(a_ai,name_si+"INDEX_COUNT",""+index_d_i,"+");

      // value
      for( i = 0; i < z_n.count(z_value_sx); i++ ) {
        set_table_add_v(a_ai,name_si+Z_NAME_SX[i],""+z_value_sx[i],"+");
      }
    }
    return 0;
  }

  private string get_type_long_s(string type_si) {
    type_si = z_n.upper_s(type_si);
    if( z_n.equal_b(type_si,"","C") ) {
      type_si = "CHAR";
    } else if( z_n.equal_b(type_si,"D") ) {
      type_si = "DECIMAL";
    } else if( z_n.equal_b(type_si,"I") ) {
      type_si = "INT";
    } else if( z_n.equal_b(type_si,"V") ) {
      type_si = z_mt_n.db_n.sql_varchar_s;
    } else if( z_n.equal_b(type_si,"N") ) {
      type_si = "NCHAR";
    } else if( z_n.equal_b(type_si,"NV") ) {
      type_si = "NVARCHAR";
    } else if( z_n.equal_b(type_si,"F") ) {
      type_si = "FLOAT";
    } else if( z_n.equal_b(type_si,"T") ) {
      type_si = z_mt_n.db_n.sql_date_time_s;
    } else if( z_n.equal_b(type_si,"E") ) {
      type_si = z_mt_n.db_n.sql_date_time_s;
    }
    return type_si;
  }

  private string get_type_short_s(string type_long_si) {
    switch( type_long_si ) {
    case "CHAR" : return "C";
    case "MCHAR" : return "N";
    case "NCHAR" : return "N";
    case "DECIMAL" : return "D";
    case "INT" : return "I";
    case "FLOAT" : return "F";
    case "VARCHAR" : return "V";
    case "VARCHAR2" : return "V";
    case "MVARCHAR" : return "NV";
    case "NVARCHAR2" : return "NV";
    case "NVARCHAR" : return "NV";
    case "DATE" : return "DATE";
    case "TIMESTAMP" : return "E";
    case "DATETIME" : return "E";
    }
    return "N";
  }

  private string define_s(string name_si, string type_si, string length_si, string length2_si, string default_si, string null_si, string declare_si) {
    string s_s = "";

    if( z_n.equal_b( z_n.upper_s( default_si ),"GETDATE()","NOW()","CURRENT TIMESTAMP","SYSDATE" ) ) {
      default_si = z_mt_n.db_n.now0_s;
    }

    type_si = get_type_long_s( type_si );
    string type_c = z_n.type_s( type_si );
    if( z_n.equal_b( type_c,"E" ) ) {
      if( z_n.equal_b( type_si, "DATE" ) ) {
        if( z_n.equal_b( z_n.upper_s( default_si ),"GETDATE()","CURRENT_DATE","CURRENT DATE","SYSDATE","'0001-01-01'" ) ) {
          default_si = "*";
        }
        if( z_n.db_c == 'L' ) {
          default_si = "'0001-01-01'";
        }
      } else {
        type_si = z_mt_n.db_n.sql_date_time_s;
        if( z_n.equal_b( z_n.upper_s( default_si ),"GETDATE()","NOW()","CURRENT TIMESTAMP","SYSDATE","'0001-01-01 00:00:00'" ) ) {
          default_si = "*";
        }
        if( z_n.db_c == 'L' ) {
          default_si = "'0001-01-01 00:00:00'";
        }
      }
    } else if( z_n.equal_b( type_c,"/" ) ) {
      if( z_n.equal_b(type_si,"NCHAR","MCHAR") ) {
        type_si = z_mt_n.db_n.sql_nchar_s;
      } else {
        type_si = z_mt_n.db_n.sql_nvarchar_s;
      }
      if( z_n.db_c == 'D' ) {
        s_s = " "+z_mt_n.db_n.sql_char_set_s+" ";
      }
      if( z_n.db_c == 'I' ) {
        length_si = z_n.to_string_s( z_n.to_int(length_si)*z_mt_n.db_n.utf8_set );
      }
    } else if( z_n.equal_b( type_c," " ) &&  !z_n.equal_b( type_si, "CHAR" ) ) {
      type_si = z_mt_n.db_n.sql_varchar_s;
    }

    if( z_n.equal_b( declare_si, "" ) ) {
      return name_si + " " + type_si + ( z_n.index( char_decimal_sx, type_si ) == -1 ? "" :
      "(" + length_si + ( !z_n.equal_b( type_si,"DECIMAL" ) ? "" : "," + length2_si ) + ")" ) + s_s + (
      !z_n.equal_b( default_si," ","" ) ? " DEFAULT " + ( z_n.equal_b( default_si,"*" ) ? ( !z_n.equal_b( type_c," ","/" ) ? ( !z_n.equal_b( type_c,"E" ) ? "0" : (!z_n.equal_b( type_si, "DATE" ) ? z_mt_n.db_n.now0_s:z_mt_n.db_n.now_date_s)) : "' '" ) : default_si ) : "" ) +" "+
      ( !z_n.equal_b( null_si,"1" ) ? "NOT NULL" : z_mt_n.db_n.sql_null_s );
    }

    return z_mt_n.db_n.o_declare_s + declare_si + name_si + " " + type_si + ( z_n.index( char_decimal_sx, type_si ) == -1 ? ""
    : "(" + length_si + ( !z_n.equal_b( type_si,"DECIMAL" ) ? "" : "," + length2_si ) + ")"
    ) + s_s + ( !z_n.equal_b( z_mt_n.db_n.o_fd_s,declare_si ) ? z_mt_n.db_n.o_default_s + (
      z_n.equal_b( default_si, "*" ) ? ( !z_n.equal_b( type_c," ","/" ) ? ( !z_n.equal_b( type_c,"E" ) ? "0"
      : (!z_n.equal_b( type_si, "DATE" ) ? z_mt_n.db_n.now0_s:z_mt_n.db_n.now_date_s) ) : "' '" ) : default_si)
    : "" ) + ";";
  }

  private string get_create_s(int i_ii,string type_si) {
    return ( !z_n.equal_b( type_si,"NCHAR","MCHAR" ) ? "," + get_type_short_s( type_si ) : "" ) 
    + ( z_n.index( char_decimal_sx, type_si ) == -1 ? "" :  "," +  z_n.get_n( table_a, i_ii + DEFAULT_LENGTH1 ) )
    + ( !z_n.equal_b( type_si, "DECIMAL" ) ? "" :  "," + z_n.get_n( table_a, i_ii + DEFAULT_LENGTH2 ) );
  }

  private string type_set_b(int i_ii) {
    string default_si = (string)z_n.get_n(table_a, i_ii + DEFAULT_TYPE);
    string dictionary_long_s = (string)z_n.get_n(table_a, i_ii + DICTIONARY_TYPE);
    string type_s = dictionary_long_s;
    if( !z_n.equal_b( dictionary_long_s,default_si ) ) {
      if( !z_n.equal_b( dictionary_long_s,"NCHAR" ) || !z_n.equal_b( default_si,"CHAR","MCHAR" ) ) {
        if( !z_n.equal_b( dictionary_long_s,"NVARCHAR" ) || !z_n.equal_b( default_si,"VARCHAR","MVARCHAR" ) ) {
          type_s = default_si;
        }
      }
    }
    return type_s;
  }

  public int create_index(string table_si, string index_si, string keys_si, string unique_si, string usr_si) {
    string index_s = "", sql_s = "";
    int i = 0, index_i = 0;

    keys_si = z_mt_n.set_column_names_s(keys_si);

    if( z_n.equal_b( index_si, "" ) ) {
      z_n.err_s = "index("+index_si+") is null"; return 5;
    }

    index_i = z_n.to_int( index_si, '+', 0, 1 );
    if( !z_n.return_b ) return 5;

    if( 9 < index_i ) {
      z_n.err_s = "over (9) index("+index_si+")"; return 5;
    }
    index_s = ( z_n.db_c != 'D' ? define_table_name_s : table_si ) + index_i;

    if( !z_n.equal_b( z_n.upper_s( unique_si ), "", "UNIQUE" ,"U" ) ) {
      z_n.err_s = "not (space or 'UNIQUE')("+unique_si+")"; return 5;
    }
    if( !z_n.equal_b( unique_si, "" ) ) {
      unique_si = "UNIQUE";
    }

    int count2_i = 1, count1_i = 0;
    if( z_n.equal_b(z_n.db_c,'I') ) {
      for( i = 0; i < 9999; i++ ) {
        index_s = "X" + index_i + z_n.set_form_length_s(define_table_name_s,11)+i;
        if( sql_usr("SELECT TBNAME FROM SYSIBM.SYSINDEXES WHERE NAME='"+index_s+"'", usr_si) != 0 ) return 5;
        if( z_n.count(sql_a) == 0 ) {
          count1_i = count2_i;
          break;
        }
      }
      if( count2_i != count1_i ) {
        z_n.err_s = "over index name("+define_table_name_s+")"; return 5;
      }
    }

    if( z_n.equal_b(keys_si,"") ) {
      z_n.err_s = "index keys is null"; return 5;
    }

    if( !z_n.equal_b(z_n.db_c,'F') ) {
      if( index_i == 0 && !z_n.equal_b(z_n.db_c,'H','F') ) {
        sql_s = "ALTER TABLE "+table_si+" ADD CONSTRAINT "+index_s+" PRIMARY KEY";
      }  else {
        sql_s = "CREATE "+unique_si+( !z_n.equal_b( unique_si,"" ) ? " " : "" )+"INDEX "+index_s+" ON "+table_si;
      }
      sql_s += "("+keys_si+")" + z_mt_n.db_n.rd_index_s;
      if ( sql_usr(sql_s, usr_si) != 0 && !z_n.equal_b(z_n.db_error_s,"o1408") ) {
        return 5;
      }
    } else {
      if( f_index_dso_dsi(index_i,keys_si,table_si,usr_si) != 0 ) {
        return 5;
      }
    }
    return 0;
  }

  private int f_index_dso_dsi(int ix_i,string keys_si,string table_si,string usr_si) {
    string sql_s = "";
    sql_s = "CREATE DSO "+define_table_name_s+ix_i+" INDEX ON "+table_si+"("+keys_si+") TYPE BTREE(PAGESIZE1(16),PAGESIZE2(8),REALIGNMENT)";
    if( sql_usr(sql_s, usr_si) != 0 ) return 5;

    sql_s = "CREATE DSI "+define_table_name_s+ix_i+"DSI INDEX DSO "+define_table_name_s+ix_i+" ALLOCATE BASE ON "+define_table_top2_s+
      " SIZE 400K,INDEX ON "+define_table_top2_s+" SIZE 200K";
    if( sql_usr(sql_s, usr_si) != 0 ) return 5;

    return 0;
  }

  public int create_object(string object_si,string kind_si,string param_si,string public_si,string usr_si) {
    string sql_s = "";
    int i = 0;

    define_table_b(object_si,usr_si);

    object_kind_s = kind_s(kind_si);

    if( z_n.db_c == 'M' && ( i = use_on(usr_si) ) != 0 ) return i;

    string for_s = "";
    if( z_n.equal_b(object_kind_s,"TRIGGER") ) {
      for_s = z_mt_n.db_n.o_trig1_s + z_mt_n.sql_n.trig_table_s( object_si ) + z_mt_n.db_n.o_trig2_s + (!z_n.equal_b(z_mt_n.db_n.o_trig3_s,"") ? object_si : "") + z_mt_n.db_n.o_trig3_s;
      if( z_n.ends_with_b( object_si, "U" ) ) {
        if( z_n.db_c == 'M' ) {
          for_s = z_n.replace_s( for_s, "UPDATE,INSERT,DELETE", "UPDATE" );
        } else {
          for_s = z_n.replace_s( for_s, "UPDATE OR INSERT OR DELETE", "UPDATE" );
        }
      }
      if( z_n.ends_with_b( object_si, "I" ) ) {
        if( z_n.db_c == 'M' ) {
          for_s = z_n.replace_s( for_s, "UPDATE,INSERT,DELETE", "INSERT" );
        } else {
          for_s = z_n.replace_s( for_s, "UPDATE OR INSERT OR DELETE", "INSERT" );
        }
        for_s = z_n.replace_s( for_s, " OLD ROW AS XOLD", "" );
      }
      if( z_n.ends_with_b( object_si, "D" ) ) {
        if( z_n.db_c == 'M' ) {
          for_s = z_n.replace_s( for_s, "UPDATE,INSERT,DELETE", "DELETE" );
        } else {
          for_s = z_n.replace_s( for_s, "UPDATE OR INSERT OR DELETE", "DELETE" );
        }
        for_s = z_n.replace_s( for_s, " NEW ROW AS XNEW", "" );
      }
    }

    if( z_n.equal_b( object_kind_s, "TRIGGER" ) && z_n.db_c == 'P' ) {
      sql_s = "CREATE FUNCTION " + object_si + "() RETURNS TRIGGER " + param_si;
    } else {
      sql_s = "CREATE "  + object_kind_s + " " + ( z_n.db_c !='M' ? object_si : define_table_name_s ) + " " + for_s + " " + param_si;
    }

    if( ( i = sql_usr(sql_s, usr_si) ) != 0 ) return i;

    if( z_n.equal_b( object_kind_s, "TRIGGER" ) && z_n.db_c == 'P' ) {
      sql_s = "CREATE TRIGGER " + define_table_name_s + " " + for_s;
      if( ( i = sql_usr(sql_s, usr_si) ) != 0 ) return i;   
    }

    if( i != use_off(usr_si) ) return i;
    return i;
  }

  public int drop_object(string object_si,string kind_si,string usr_si) {
    string sql_s = "";
    int i = 0;

    define_table_b(object_si,usr_si);

    object_kind_s = kind_s(kind_si);
    if( z_n.db_c == 'M' ) {
      if( ( i = use_on(usr_si) ) != 0 ) return i;
    }

    string types_s = "";

    while( true ) {
      if( z_n.equal_b(z_n.db_c,'P','H') ) {
        if( z_n.equal_b(object_kind_s,"FUNCTION") && !z_n.ends_with_b(object_si,")") ) {
          sql_s = "SELECT SYSTEM_TYPES FROM "+define_table_top_sys_s+"ZZZZZZ_"+z_n.substring_s(define_table_mast_work_s,0,1)+"_"+define_table_permission_s+
          "_OBJECT_VIEW WHERE SYSTEM_NAME='"+ define_table_name_s+"'";
          ArrayList a_al = new ArrayList();
          if ( sql_usr(a_al, sql_s, usr_si ) == 0 && z_n.count(a_al) > 0 ) {
            types_s = (string)z_n.get_n(a_al, 0);
          } else {
            types_s = "()";
          }
        } else if( z_n.db_c == 'P' && z_n.equal_b(object_kind_s,"TRIGGER") ) {
          sql_s = "DROP " + object_kind_s + " " + define_table_name_s + " ON " + trig_table_s(object_si);
          if( ( i = sql_usr(sql_s, usr_si) ) != 0 ){
            if( z_n.equal_b(z_n.db_i_error_s,"NOT_EXIST") ) i = 0;
          }
          if( i != 0 ) return i;
          sql_s = "DROP FUNCTION " + object_si + "()";
          break;
        }
      }
      sql_s = "DROP " + object_kind_s + " " + ( z_n.db_c !='M' ? object_si + types_s : define_table_name_s ) + (!z_n.equal_b(z_n.db_c,'F') ? "" : " CASCADE");
      break;
    }

    if( ( i = sql_usr(sql_s, usr_si) ) != 0 ) return i;

    if( ( i = use_off(usr_si) ) != 0 ) return i;
    return i;
  }

  public int drop_index(string table_si,int sw_ii,string usr_si) {
    if( sw_ii == 1 ) {
      define_table_b(table_si,usr_si);
    }
    int i;
    int count_i = 0;
    for( i = 0; i < 10; i++ ) {
      if( drop_index(table_si,i,0,usr_si) != 0 ) {
        count_i = z_n.SW_ERROR;
      }
    }
    return count_i;
  }

  public int drop_index(string table_si,int index_ii,int sw_ii,string usr_si) {
    string creator_s ="";
    int n = 0, i = 0;
    if( sw_ii == 1 || z_n.equal_b(z_n.db_c,'M') ) {
      define_table_b(table_si,usr_si);
    }

    if( z_n.equal_b(z_n.db_c,'I') ) {
      n = z_n.index(table_si,'.');
      if( 0<n ) {
        creator_s = z_n.substring_s(table_si,0,n);
      } else {
        creator_s = "I_"+z_n.system_s+"_"+z_n.substring_s(define_table_real_test_s,0,1)+(!z_n.equal_b(define_table_mast_work_s,"MAST") ? "_I_" : "_D_")+usr_si;
      }
      if( sql_usr("SELECT NAME FROM SYSIBM.SYSINDEXES WHERE TBNAME='"+define_table_name_s+"' AND NAME LIKE 'X"+index_ii+"%' AND TBCREATOR='"+creator_s+"'",usr_si) != 0 ) {
        return 5;
      }
      if( z_n.count(sql_a) == 0 ) {
        return 0;
      }
    }

    string sql_s = (index_ii != 0 || z_n.db_c == 'H' ? "DROP INDEX "+
    (z_n.db_c != 'M' ? (z_n.db_c != 'I' ? (z_n.db_c != 'L' ? table_si+index_ii : define_table_name_s+index_ii+" on "+table_si) : (string)z_n.get_n(sql_a,0)) : define_table_name_s+"."+define_table_name_s+index_ii) :
    "ALTER TABLE "+(z_n.db_c != 'M' ? table_si : define_table_name_s)+(z_n.db_c != 'L' ? " DROP CONSTRAINT "+(z_n.db_c != 'I' ? (z_n.db_c != 'D' ? define_table_name_s : table_si)+"0" : (string)z_n.get_n(sql_a,0)) : " DROP PRIMARY KEY"));

    if( ( i = use_on(usr_si) ) != 0 ) return i;

    if( ( i = sql_usr(sql_s, usr_si) ) != 0 ) return i;

    if( ( i = use_off(usr_si) ) != 0 ) return i;
    return i;
  }

  private int use_on(string usr_si) {
    if( z_n.db_c != 'M' || z_n.equal_b(define_table_use_s,"") ) {
      return 0;
    }
    return sql_usr("USE "+define_table_use_s,usr_si);
  }

  private int use_off(string usr_si) {
    if( z_n.db_c != 'M' || z_n.equal_b(define_table_use_s,"") ) {
      return 0;
    }
    return sql_usr(" USE I_"+z_n.system_s+"_"+z_n.substring_s(z_n.real_test_s,0,1)+"_M_"+z_mt_n.program_n.job_permission_s,usr_si);
  }

  private string get_login_id_s(string real_test_si,string usr_si,string permission_si) {
    string id_s = ( z_n.equal_b(z_n.db_c,'I') ? "" : "I"+z_mt_n.db_n.user_sep_s ) +
    z_n.system_s+z_mt_n.db_n.user_sep_s+( 0 >= z_n.length( real_test_si ) ? "" : z_n.substring_s( real_test_si,0,1 ) )+z_mt_n.db_n.user_sep_s+
    ( 0 >= z_n.length( usr_si ) ? "" : z_n.substring_s( usr_si,0,1 ) )+z_mt_n.db_n.user_sep_s+permission_si;
    return !z_n.equal_b(z_n.db_c,'P','I') ? id_s : z_n.lower_s(id_s);
  }

  public string kind_s(string kind_si) {
    switch( kind_si ) {
    case "FUNC"      :
    case "FUNCTION"  : return "FUNCTION";

    case "PROCEDURE" :
    case "PROC"      : if( z_n.equal_b(z_n.db_c,'P') ) {
                         return "FUNCTION";
                       }
                       return "PROCEDURE";

    case "TRIG"      :
    case "TRIGGER"   : return "TRIGGER";
    }
    return kind_si;
  }

  public int grant_permission(string grant_revoke_si,string table_si,string kind_si,string permission_si,string user_si,string usr_si) {
    ii_zz_l rc_n = new ii_zz_l();
    grant_s="";
    object_kind_s = kind_s(kind_si);

    if( z_n.get_c( grant_revoke_si,0 ) == 'G' ) {
      grant_revoke_s="GRANT"; grant_s = get_grant_s(kind_si,"SELECT");
    } else {
      grant_revoke_s="REVOKE"; grant_s="ALL PRIVILEGES";
    }
    user_s="";
    add_user2_permission_v( user_si,permission_si,usr_si );
    grant_sql_v(rc_n,table_si,usr_si);
    if( rc_n.i != 0 ) {
      z_n.err_s = err_s;
      z_n.db_error_s = db_error_s;
    }
    return rc_n.i;
  }

  private string get_grant_s(string kind_si,string grant_si) {
    return !z_n.equal_b( kind_si,"","TABLE" ) ? (!z_n.equal_b( kind_si,"SELECT" ) && !z_n.equal_b( kind_si,"VIEW" ) ? "EXECUTE": z_mt_n.db_n.grant_add_s+"SELECT" ) : z_mt_n.db_n.grant_add_s + grant_si;
  }

  public int grant_all(string table_si,string kind_si,string public_si,string usr_si,int sw_ii_revoke) {
    // REVOKE
    int i=0;
    grant_s = "";
    ii_zz_l rc_n = new ii_zz_l();
    err_s="";db_error_s="";
    object_kind_s = kind_s(kind_si);
    if( z_n.equal_b(object_kind_s,"TRIGGER") ) return 0;

    grant_s = "ALL PRIVILEGES";
    if( !z_n.equal_b(z_n.db_c,'I') || !z_n.equal_b(object_kind_s,"FUNCTION","PROCEDURE") ) {
      if( sw_ii_revoke == 1 ) {
        grant_revoke_s="REVOKE";
        if( !z_n.equal_b(public_si,"PUBLIC") ) {
          user_s="PUBLIC"+( z_n.db_c != 'L' ? "" : "@'%'" );
          grant_sql_v(rc_n,table_si,usr_si);
        }
        if( !z_n.equal_b(public_si,"LINK") ) {
          user_s="";add_user4_v("LNK",usr_si);
          grant_sql_v(rc_n,table_si,usr_si);
        }
      }
    }

    // GRANT
    grant_revoke_s="GRANT";
    user_s="";
    grant_s = get_grant_s(kind_si,"ALL PRIVILEGES");
    if( !z_n.equal_b(z_n.db_c,'I') || !z_n.equal_b(object_kind_s,"FUNCTION","PROCEDURE") ) {
      add_user4_v("DBO",usr_si);
      grant_sql_v(rc_n,table_si,usr_si);
      grant_s = get_grant_s(kind_si,"SELECT,INSERT,UPDATE");
      user_s="";add_user4_v("INP",usr_si);
      grant_sql_v(rc_n,table_si,usr_si);
      grant_s = get_grant_s(kind_si,"SELECT");
      user_s="";add_user4_v("OUT",usr_si);
      grant_sql_v(rc_n,table_si,usr_si);
    }
    if( z_n.equal_b(public_si,"PUBLIC") || ( z_n.equal_b(z_n.db_c, 'I' ) && z_n.equal_b( object_kind_s,"FUNCTION","PROCEDURE" )) ) {
      user_s="PUBLIC";grant_sql_v(rc_n,table_si,usr_si);
    }

  int sw_i =0;
  int sw1_i = 1;
  int sw2_i = 2;
  while( true ) {
    if( !z_n.equal_b(z_n.db_c,'I') || !z_n.equal_b(object_kind_s,"FUNCTION","PROCEDURE") ) {
      if( z_n.equal_b(public_si,"LINK") ) {
        user_s="";
        add_user4_v("LNK",usr_si);
        grant_sql_v(rc_n,table_si,usr_si);
      }
      if( z_n.equal_b(public_si,"PUBLIC") || z_n.equal_b(define_table_mast_work_s,"WORK") || rc_n.i != 0 ) {
        sw_i = sw1_i;
        break;
      }

      if( ( rc_n.i = get_permission(usr_si) ) != 0 ) {
        sw_i = sw2_i;
        break;
      }

      user_s="";
      for( i = 0; i < z_n.count(table_a); i+=2 ) {
        add_user2_permission_v( (string)z_n.get_n(table_a, i + 1 ), (string)z_n.get_n(table_a, i ),usr_si );
      }

      grant_sql_v(rc_n,table_si,usr_si);
    }
    break;  
  }

  if( sw1_i >= sw_i && rc_n.i != 0 ) {
    z_n.err_s = err_s;
    z_n.db_error_s = db_error_s;
  }

    return rc_n.i;
  }

  private void grant_sql_v(ii_zz_l rc_ii,string table_si,string usr_si) {
    if( z_n.equal_b(user_s,"") ) return;
    if( z_n.equal_b(z_n.db_c,'H','P') && z_n.equal_b(object_kind_s,"PROCEDURE","FUNCTION") ) { return; }

    int i = 0, n = 0;
    if( z_n.equal_b(z_n.db_c,'L') && z_n.equal_b(user_s,"PUBLIC") ) {
      int s_i = z_n.length(z_n.system_s)+4;
      sql_usr("SELECT DISTINCT user FROM mysql.user WHERE LEFT(user,"+s_i+") IN('I_"+z_n.system_s+"_R'"+
      (z_n.equal_b(define_table_real_test_s,"REAL") && !z_n.equal_b(table_si,"i_"+z_n.lower_s(z_n.system_s)+"_r_m_zzzz.ZZZZZZ_I_DICTIONARY_TABLE") ? "" : ",'I_"+z_n.system_s+"_T'")+")",usr_si);
      user_s = "PUBLIC@'%'";
      for( n = 0; n < z_n.count(sql_a); n++ ) {
        user_s += ","+(string)z_n.get_n( sql_a, n )+"@'%',"+(string)z_n.get_n( sql_a, n )+"@'LOCALHOST',"+(string)z_n.get_n( sql_a, n )+"@'"+z_n.server_name_s+"'";
      }
    }

    if( ( i = use_on(usr_si) ) == 0 ) {
      if( ( i = sql_usr(grant_revoke_s+" "+(!z_n.equal_b(z_n.db_c,'I') || !z_n.equal_b(object_kind_s,"PROCEDURE") || !z_n.equal_b(grant_revoke_s,"REVOKE") || !z_n.equal_b(grant_s,"ALL PRIVILEGES") ? grant_s : "EXECUTE")+" ON "+(!z_n.equal_b(z_n.db_c,'I','L') && (!z_n.equal_b(z_n.db_c,'D') || !z_n.equal_b(grant_revoke_s,"GRANT"))
        || !z_n.equal_b(object_kind_s,"FUNCTION","PROCEDURE") ? "" : object_kind_s+" ")+(z_n.db_c != 'M' ? table_si : define_table_name_user_s)+" "+(!z_n.equal_b(grant_revoke_s,"GRANT") ? "FROM" : "TO")+(!z_n.equal_b(z_n.db_c,'I') || z_n.equal_b(user_s,"PUBLIC") ? "" : " USER")+
        (!z_n.equal_b(z_n.db_c,'D') || !z_n.equal_b(object_kind_s,"TRIGGER","PROCEDURE") ? " " : " "+object_kind_s+" ")+user_s
        +(!z_n.equal_b(z_n.db_c,'I') || !z_n.equal_b(object_kind_s,"PROCEDURE") || !z_n.equal_b(grant_revoke_s,"REVOKE") || !z_n.equal_b(grant_s,"ALL PRIVILEGES") ? "" : " RESTRICT"),usr_si) ) == 0 ) {
        use_off(usr_si);
      }
    }

    if( i != 0 && z_n.equal_b(z_n.db_error_s,"F-3505","F-3512","I-556","L1144","L1147","L1403") ) {
      i = 0;
      z_n.err_s = "";z_n.db_error_s = "";
    }

    if( i != 0 ) {
      rc_ii.i = i;
      err_s = z_n.err_s;
      db_error_s = z_n.db_error_s;
      z_n.err_s = "";z_n.db_error_s = "";
    }
  }

  private void add_user4_v(string dbo_inp_out_lnk_si,string usr_si) {
    if( !z_n.equal_b(define_table_permission_s, "ZZZZ" ) ) {
      add_user2_v(dbo_inp_out_lnk_si,"ZZZZ",usr_si);
    }
    add_user2_v(dbo_inp_out_lnk_si,define_table_permission_s,usr_si);
  }

  private void add_user2_permission_v(string lnk_si,string permission_si,string usr_si) {
    if( z_n.equal_b(lnk_si,"") ) {
      add_user2_v("DBO",permission_si,usr_si);
      add_user2_v("INP",permission_si,usr_si);
      add_user2_v("OUT",permission_si,usr_si);
    } else {
      add_user2_v("LNK",permission_si,usr_si);
    }
  }

  private void add_user2_v(string dbo_inp_out_lnk_si,string usr_si) {
    add_user2_v(define_table_real_test_s,dbo_inp_out_lnk_si,define_table_permission_s,usr_si);
  }

  private void add_user2_v(string dbo_inp_out_lnk_si,string permission_si,string usr_si) {
    add_user2_v(define_table_real_test_s,dbo_inp_out_lnk_si,permission_si,usr_si);
  }

  private void add_user2_v(string real_test_si,string dbo_inp_out_lnk_si,string permission_si,string usr_si) {
    if( !z_n.equal_b(real_test_si,"REAL") ) {
      add_user_v("REAL",dbo_inp_out_lnk_si,permission_si,usr_si);
    }
    add_user_v(real_test_si,dbo_inp_out_lnk_si,permission_si,usr_si);
  }

  private void add_user_v(string real_test_si,string dbo_inp_out_lnk_si,string permission_si,string usr_si) {
    if( z_n.equal_b(z_n.real_test_s,real_test_si) ) {
      if( z_n.substring_s( usr_si,0,1 ) == ( 0 >= z_n.length( dbo_inp_out_lnk_si )
      ? "*" : z_n.substring_s( dbo_inp_out_lnk_si,0,1 ) ) && z_mt_n.sql_permission_s() == permission_si ) {
        return;
      }
    }

    string id_s = get_login_id_s(real_test_si,dbo_inp_out_lnk_si,permission_si);
    user_s += (!z_n.equal_b(user_s,"") ? "," : "")+id_s;
    if( z_n.equal_b(z_n.db_c,'L') ) {
      user_s += "@'%',"+id_s+"@'"+z_n.server_name_s+"',"+id_s+"@'LOCALHOST'";
    }
  }
#endregion

  public bool define_table_b(string table_si, string usr_si) {
    int k = -1, i = -1;
    bool sw_b = true;

    define_table_top_s = "";
    define_table_top2_s = "";
    define_table_top_sys_s = "";
    define_table_use_s = "";

    define_table_name_s = define_table_name_user_s = table_si;
    define_table_real_test_s = z_n.real_test_s;
    define_table_user_s = "";
    define_table_mast_work_s = "MAST";

    if( !z_n.equal_b(table_si,"") ) {
      if( ( i = z_n.last_index(table_si,'.') ) != -1 ) {
        define_table_top_s = z_n.upper_s( z_n.substring_s( table_si,0,i+1 ) );
        define_table_top2_s = z_n.upper_s( z_n.substring_s( table_si,0,i ) );
        define_table_name_s = z_n.upper_s( z_n.substring_s( table_si,i+1 ) );

        if( z_n.ends_with_b( z_n.upper_s(define_table_name_s),"_TABLE" ) || z_n.ends_with_b( define_table_name_s,"実"+(char)34920 ) ) {
          if( z_n.form_length( define_table_name_s ) > 28 ) {
            z_n.err_s = "length(form) > 28 ("+define_table_name_s+")";
            sw_b = false;
          }
        }

        if( sw_b && z_n.form_length( define_table_name_s ) > 30 ) {
          z_n.err_s = "length(form) > 30 ("+define_table_name_s+")";
          sw_b = false;
        }
        define_table_top_sys_s = define_table_top_s;
      }
    }
    define_table_permission_s = z_n.length( define_table_name_s ) > 3 ? z_n.substring_s( define_table_name_s,0,4 ) : "ZZZZ";

    if( i != -1 ) {
      if( ( k = z_n.last_index( table_si,'.',i-1 ) ) != -1 ) {
        define_table_name_user_s = z_n.upper_s( z_n.substring_s( table_si,k+1 ) );
      }
    }

    string db_s = "M";
    if( z_n.ends_with_b( define_table_top_s, ".DBO." ) ) {
      if( z_n.length( define_table_top_s ) > 13 ) {
        define_table_permission_s = z_n.substring_s( define_table_top_s,z_n.length( define_table_top_s ) - 9,4 );
        define_table_mast_work_s = z_n.get_c( define_table_top_s,z_n.length( define_table_top_s ) - 11 ) != 'M' ? "WORK" : "MAST";
        define_table_real_test_s = z_n.get_c( define_table_top_s,z_n.length( define_table_top_s ) - 13 ) != 'R' ? "TEST" : "REAL";
        define_table_top_sys_s = z_n.substring_s(define_table_top_s,0,z_n.length(define_table_top_s) - 11) + "M_ZZZZ" + z_n.substring_s(define_table_top_s,z_n.length( define_table_top_s ) -5);
      }
    } else {
      if( z_n.length( define_table_top_s ) > 9 ) {
        if( z_n.equal_b(z_n.get_c(define_table_top_s, z_n.length( define_table_top_s ) - 7),'M','W') ) {
          define_table_permission_s = z_n.substring_s( define_table_top_s,z_n.length( define_table_top_s ) - 5,4 );
          define_table_mast_work_s = z_n.get_c( define_table_top_s,z_n.length( define_table_top_s ) - 7 ) != 'M' ? "WORK" : "MAST";
        } else {
          db_s = "D";
          define_table_user_s = z_n.substring_s( define_table_top_s,z_n.length( define_table_top_s ) - 7,1 );
          if( z_n.equal_b( define_table_user_s, "D" ) ) {
            define_table_permission_s = z_n.length( define_table_name_s ) > 3 ? z_n.substring_s( define_table_name_s,0,4 ) : "ZZZZ";
            define_table_mast_work_s = "MAST"; 
          } else { 
            define_table_permission_s = z_n.substring_s( define_table_top_s,z_n.length( define_table_top_s ) - 5,4 );
            define_table_mast_work_s = "WORK"; 
          }
        }
        define_table_real_test_s = z_n.get_c( define_table_top_s,z_n.length( define_table_top_s ) - 9 ) != 'R' ? "TEST" : "REAL";
        define_table_top_sys_s = z_n.substring_s( define_table_top_s,0,z_n.length( define_table_top_s ) - 7 ) + db_s + "_ZZZZ" + z_n.substring_s( define_table_top_s,z_n.length( define_table_top_s ) - 1 );
      } else {
        if( z_n.equal_b(z_mt_n.db_n.user_sep_s,"") && z_n.length( define_table_top_s ) == 9 ) {
          db_s = "D";
          define_table_user_s = z_n.substring_s( define_table_top_s,z_n.length( define_table_top_s ) - 6,1 );
          if( z_n.equal_b( define_table_user_s, "D" ) ) {
            define_table_permission_s = z_n.length( define_table_name_s ) > 3 ? z_n.substring_s( define_table_name_s,0,4 ) : "ZZZZ";
            define_table_mast_work_s = "MAST"; 
          } else { 
            define_table_permission_s = z_n.substring_s( define_table_top_s,z_n.length( define_table_top_s ) - 5,4 );
            define_table_mast_work_s = "WORK"; 
          }
          define_table_real_test_s = z_n.get_c( define_table_top_s,z_n.length( define_table_top_s ) - 7 )  != 'R' ? "TEST" : "REAL";
          define_table_top_sys_s = z_n.substring_s( define_table_top_s,0,z_n.length( define_table_top_s ) - 6 ) + db_s + "ZZZZ" + z_n.substring_s( define_table_top_s,z_n.length( define_table_top_s ) - 1 );
        }
      }
    }

    if( z_n.equal_b(define_table_real_test_s, "" ) ) define_table_real_test_s = z_n.real_test_s;

    if( 0 < k ) {
      define_table_use_s = z_n.substring_s( table_si,0,k );
    }

    if( z_n.equal_b(z_n.db_c,'D') && 1 < z_n.length( table_si ) ) {
      define_table_top_s = define_table_top2_s = z_n.substring_s( table_si,0,2 );
      if( 5 < z_n.length( table_si ) ) define_table_permission_s = z_n.substring_s(table_si,2,4);
      define_table_real_test_s = z_n.get_c( table_si,0 ) != 'R' ? "TEST" : "REAL";
      define_table_mast_work_s = z_n.get_c( table_si,1 ) != 'D' ? "WORK" : "MAST";
      define_table_top_sys_s = z_n.substring_s( define_table_top_s,0,1 ) + "D";
      define_table_name_s = z_n.substring_s( table_si,2 );
    }

    if( z_n.equal_b( z_n.db_c, 'H', 'O' ) && z_n.equal_b( define_table_user_s, "" ) ) {
      define_table_user_s = "D";
    }

    return sw_b;
  }

#region overseas
  public int select_etc(ArrayList a_ai,string head_si) {
    z_n.clear_v( a_ai );
    if( sql_dbo_zzzz_real_test("SELECT SYSTEM_KEY2,SYSTEM_ETC FROM "+(!z_n.equal_b( z_n.test_s,"REAL" ) ? m_test_dbo_zzzzzz_s() : m_real_dbo_zzzzzz_s())+"_ETC_TABLE WHERE SYSTEM_KEY1='ZZZZZZ_"+head_si+"' AND Z_CANCEL=' ' ORDER BY 1") != 0 ) return 1;
    for( int i = 0; z_n.count(sql_a) > i; i+=2 ) {
      z_n.add_v( a_ai,new ii_data_l( (string)z_n.get_n(sql_a, i), (string)z_n.get_n(sql_a, i + 1),"",z_n ) );
      if( z_n.equal_b(head_si,"@") && "DATE_"+z_n.lang_s == (string)z_n.get_n(sql_a, i) ) {
        string hh_s = z_n.upper_s( (string)z_n.get_n(sql_a, i+1) );
        z_n.date_ymd_s = z_n.length(hh_s) <= 0 ? "Y" : z_n.substring_s( hh_s,0,1 );
        if( !z_n.equal_b(z_n.date_ymd_s,"M","D") ) z_n.date_ymd_s="Y";
        z_n.date_sep_s = z_n.length(hh_s) <= 1 ? "-" : z_n.substring_s( hh_s,1,1 );
      }
    }
    return 0;
  }
#endregion

  public int table_1(string program_name_key_si, string table_si) {
    ii_zz_l rc_n = new ii_zz_l();
    int i = 0 , i1 = 0;

    if( z_n.equal_b(program_name_key_si,"") ) return 0;
    string[] data_name_sx = z_n.split_sx(program_name_key_si,',');

    z_mt_n.edit_b( rc_n,table_si );
    define_table_b( rc_n.s,z_n.inp_out_s );

    if( !z_n.equal_b( define_table_mast_work_s,"MAST") ) return 0;

    rc_n.s = "SELECT SYSTEM_NAME FROM "+( z_n.db_c != 'L' ? define_table_top_sys_s : z_n.lower_s(define_table_top_sys_s) )+"ZZZZZZ_M_"+define_table_permission_s+
    "_OBJECT_VIEW O WHERE SYSTEM_KIND='TABLE' AND SYSTEM_NAME<>"+z_mt_n.db_n.n_s+"'"+define_table_name_s+"'";
    for( i = 0; i < z_n.count( data_name_sx ); i++ ) {
      rc_n.s += " AND EXISTS(SELECT SYSTEM_NAME FROM "+( z_n.db_c != 'L' ? define_table_top_sys_s : z_n.lower_s(define_table_top_sys_s) )+"ZZZZZZ_M_"+define_table_permission_s+
      "_COLUMN_VIEW C WHERE C.SYSTEM_DATA_NAME="+z_mt_n.db_n.n_s+"'"+data_name_sx[i]+"' AND C.SYSTEM_NAME=O.SYSTEM_NAME)";
    }

    ArrayList a_al = new ArrayList();
    if( z_n.SW_OFF != ( i1 = sql_usr(a_al,rc_n.s,z_n.inp_out_s) ) ) {
      z_mt_n.sw_err = i1;
      return i1;
    }

    for( i = 0; i < z_n.count(a_al); i++ ) {
      rc_n.s = "SELECT COUNT(*) FROM "+define_table_top_s+z_n.get_n(a_al,i)+" WHERE Z_CANCEL=' ' AND "+z_mt_n.program_n.sql_data_all_s(" AND ",'K',1,"");
  
      if( z_n.SW_OFF != ( i1 = sql_usr(rc_n.s,z_n.inp_out_s) ) ) {
        z_mt_n.sw_err = i1;
        return i1;
      }
      if( !z_n.equal_b( (string)z_n.get_n(sql_a, 0),"0" ) ) {
        z_n.err_s = "1_TABLE("+z_n.get_n(a_al,i)+") coun("+z_n.get_n(sql_a, 0)+")";
        z_mt_n.sw_err = z_n.SW_ERROR;
        return z_mt_n.sw_err;
      }
    }
    return 0;
  }

#region driver
  public void sql_close_v(int commit_ii, int sw_ii) {
    if( sw_sql != 0 ) {
      try {
        close_g(commit_ii);
      } catch( Exception ) { }
      sw_sql = sw_ii;
    }
  }

  public string m_real_dbo_zzzzzz_s() {
    return z_mt_n.db_n.db_s( "_MM", "REAL", "DBO", "ZZZZ", "ZZ", z_n.db_c, z_n );
  }

  public string m_test_dbo_zzzzzz_s() {
    return z_mt_n.db_n.db_s( "_MM", "TEST", "DBO", "ZZZZ", "ZZ", z_n.db_c, z_n );
  }
#endregion

  public string trig_table_s(string i_s) {
    if( z_n.ends_with_b( i_s, "_TRIG" ) ) {
      return z_n.substring_s( i_s, 0, z_n.length( i_s ) - 4 ) + "TABLE";
    } else if( z_n.ends_with_b( i_s, "_TRIGU" ) || z_n.ends_with_b( i_s, "_TRIGI" ) || z_n.ends_with_b( i_s, "_TRIGD" )) {
      return z_n.substring_s( i_s, 0, z_n.length( i_s ) - 5 ) + "TABLE";
    } else if( z_n.ends_with_b( i_s, "引金" ) ) {
      return z_n.substring_s( i_s, 0, z_n.length( i_s ) - 2 ) + "実"+(char)34920;
    } else if( z_n.ends_with_b( i_s, "引金U" ) || z_n.ends_with_b( i_s, "引金I" ) || z_n.ends_with_b( i_s, "引金D" )) {
      return z_n.substring_s( i_s, 0, z_n.length( i_s ) - 3 ) + "実"+(char)34920;
    } else {
      return i_s + "_TABLE";
    }
  }
}
