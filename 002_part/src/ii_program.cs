/*
 * Builds SQL text from a program's data items, checks a person's password and job or group
 * permissions against security tables, stores small per-computer values in a keep table, evaluates
 * one-operator integer expressions and runs named sections. The partial class ii_program_l shares
 * its state with the rest of the class through fields such as now_kind_s, now_a, data_a and set_a,
 * and through the z_n and z_mt_n objects. Query helpers leave their rows in z_mt_n.sql_n.sql_a and
 * their row count in z_n.db_record_cnt, and callers read those right after the call.
 * ii_program_list_l keeps a stack of program instances, and z_mt_n.program_n always points at its
 * last element.
 */
using System.Windows.Forms;
using System.Data.Common;
using System.Collections;
using System.IO.Ports;

public partial class ii_program_l
{
	private string select_s(ii_data_l i_n)
	{
		// now_n is recorded before the expression is built, so later message display
		// (display_msg_v) refers to this item. A non-blank select_s wins, after trimming and
		// editing; otherwise the column expression comes from the item's name.
		now_n = i_n;
		return (!z_n.equal_b(z_n.trim_s(i_n.select_s), "")) ? z_mt_n.edit_s(z_n.trim_s(i_n.select_s)) : z_mt_n.set_alias_column_name_s(i_n.name_s);
	}

	private string o_insert_update_s(string si)
	{
		string s0="";
		string s1="";
		string s2="";

		// Each entry may carry a W. or F. prefix choosing the value source (o_ws_s or o_fs_s);
		// with no prefix the W source is used. The prefix is cut from the array entry itself, so
		// later reads see the bare name.
		for (int i=0;i<z_n.count(o_insert_update_sx);i++)
		{
			s0 = z_mt_n.db_n.o_ws_s;
			if (z_n.starts_with_b(z_n.upper_s(o_insert_update_sx[i]),"W."))
			{
				o_insert_update_sx[i] = z_n.substring_s(o_insert_update_sx[i],2);
			}
			else
			if (z_n.starts_with_b(z_n.upper_s(o_insert_update_sx[i]),"F."))
			{
				o_insert_update_sx[i] = z_n.substring_s(o_insert_update_sx[i],2);
				s0 = z_mt_n.db_n.o_fs_s;
			}
			
			// Worked example: entries {"A","F.B"} with "_O_INSERT" give s1 "(A,B" and s2 "
			// VALUES(" + ws + "A," + fs + "B"; the z_ insert names and values are appended and the
			// result is "(A,B,...)" + s2 + ")". An update gives "SET A=wsA,B=fsB".
			if (z_n.starts_with_b(si,"_O_INSERT"))
			{
				s1 = s1 + ((!z_n.equal_b(s1,"")) ? "," : "(") + o_insert_update_sx[i];
				s2 = s2 + ((!z_n.equal_b(s2,"")) ? "," : " VALUES(") + s0 + o_insert_update_sx[i];
			}
			else
			{
				s1 = s1 + ((!z_n.equal_b(s1,"")) ? "," : "SET ") + o_insert_update_sx[i]+ "=" + s0 + o_insert_update_sx[i];
			}
		}
		// Only the exact kinds _O_UPDATE_ADD, _O_UPDATE_CHANGE and _O_INSERT append the extra z_
		// columns; any other kind returns just the listed columns.
		if (z_n.equal_b(si,"_O_UPDATE_ADD"))
		{
			s1 = s1 + "," + z_mt_n.z_update_s("ADD","","");
		}
		else
		if (z_n.equal_b(si,"_O_UPDATE_CHANGE"))
		{
			s1 = s1 + "," + z_mt_n.z_update_s("CHANGE","","");
		}
		else
		if (z_n.equal_b(si,"_O_INSERT"))
		{
			s1 = s1 + "," + z_mt_n.z_insert_name_s();
			s2 = s2 + "," + z_mt_n.z_insert_value_s();
		}
		return ((s1) + ((z_n.starts_with_b(si,"_O_INSERT") ? ")" + s2 + ")" : "")));
	}

	/// <summary>
	/// Sets the error text and returns false, so a caller can write "return set_data_err_b(name)".
	/// </summary>
	private bool set_data_err_b(string s_si)
	{
		z_n.err_s = "not found (data name) (" + s_si + ") ";
		return false;
	}

	private bool set_data_err2_b(string property_s)
	{
		z_n.err_s = "not found (property name) (" + property_s + ") ";
		return false;
	}

	/// <summary>
	/// Looks ahead from the program position z_n.prog_n.i: the next i_ii characters must exist and
	/// must not contain '=', then spaces are skipped and a '+' or '-' is required. Any other
	/// character, or the end of the text, gives 0 with the position unchanged. The mapping of sign
	/// to 1 or 2 differs between the two branches below.
	/// </summary>
	private int sw_check_b(int i_ii,string s1_si,string s2_si)
	{
		int i=0;
		char c=' ';

		for (i=0;i<i_ii;i++)
		{
			if (z_n.length(z_n.prog_s_n.s) <= z_n.prog_n.i+i
			 || z_n.equal_b(z_n.get_c(z_n.prog_s_n.s,z_n.prog_n.i+i),'='))
			{
				return 0;
			}
		}
		i=0;
		while (z_n.prog_n.i+i_ii+i < z_n.length(z_n.prog_s_n.s))
		{
			if (z_n.equal_b(z_n.get_c(z_n.prog_s_n.s,z_n.prog_n.i+i_ii+i),' '))
			{
				i++;
			}
			else
			if (z_n.equal_b(c=z_n.get_c(z_n.prog_s_n.s,z_n.prog_n.i+i_ii+i),'+','-'))
			{
				// When s1_si (or a non-empty s2_si) matches by prog_left_b, the position moves
				// only past the spaces plus one, and '+' gives 2, '-' gives 1. Otherwise it also
				// skips the i_ii characters and '-' gives 2, '+' gives 1. Example: text "ab +"
				// with i_ii 2 and no match moves the position 4 ahead, past the '+', and returns
				// 1.
				if (z_n.prog_left_b(s1_si) || !z_n.equal_b(s2_si,"") && z_n.prog_left_b(s2_si))
				{
					z_n.prog_n.i = z_n.prog_n.i+1+i;
					return (c != '+' ? 1 : 2);
				}
				z_n.prog_n.i = z_n.prog_n.i+1+i+i_ii;
				return (c != '-' ? 1 : 2);
			}
			else
			{
				break;
			}
		}
		return 0;
	}

	/// <summary>
	/// The three result fields are cleared first, so a failed search leaves no value from an
	/// earlier call.
	/// </summary>
	private bool set_old_data_data_b(string name_si)
	{
		set_data_data_n = null;
		set_data_data_s = "";
		set_data_type_c = ' ';

		if (z_n.length(name_si) > 0)
		{
			// With a single program on the stack there is nothing to search and true is returned
			// with the fields still cleared.
			if (z_n.count(z_mt_n.program_list_n.a) == 1)
			{
				return true;
			}
			// Walks outward from the caller (count-2) toward the first program, skipping the last,
			// which is the current one. Within each program it tries data_a, set_a, work_a and
			// table_a in that order, and the first hit wins.
			for (int i=z_n.count(z_mt_n.program_list_n.a)-2; 0 <= i; i--)
			{
				// A name starting with "&." gets that program's table alias put in: "&.X" with
				// alias "T" becomes "&T.X".
				string table_alias_s = (!z_n.starts_with_b(name_si,"&.")) ? name_si : "&" + ((ii_program_l)z_n.get_n(z_mt_n.program_list_n.a,i)).table_alias_s + z_n.substring_s(name_si,1);
	
				if (set_data_data_b(table_alias_s,((ii_program_l)z_n.get_n( z_mt_n.program_list_n.a,i)).data_a))
				{
					return true;
				}
				if (set_data_data_b(table_alias_s,((ii_program_l)z_n.get_n( z_mt_n.program_list_n.a,i)).set_a))
				{
					return true;
				}
				if (set_data_data_b(table_alias_s,((ii_program_l)z_n.get_n( z_mt_n.program_list_n.a,i)).work_a))
				{
					return true;
				}
				if (set_data_data_b(table_alias_s,((ii_program_l)z_n.get_n( z_mt_n.program_list_n.a,i)).table_a))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool now_kind_b()
	{
		return z_n.equal_b(now_kind_s,"DATA","SET","PASSWORD","START");
	}
	public void display_msg_v(string s_si)
	{
		msg_data_n.data_s = s_si;
		display_msg_v(-1);
	}
	/// <summary>
	/// Mode 0 clears the message, mode -1 recolours the text already stored, and any other mode
	/// builds the message from now_n.message_s, or from z_n.err_s when the error switch is on.
	/// Password screens show no message.
	/// </summary>
	public void display_msg_v(int sw_ii)
	{
		ii_zz_l s = new ii_zz_l();

		if (z_n.equal_b(now_kind_s,"PASSWORD"))
		{
			return;
		}
		if (sw_ii == 0)
		{
			msg_data_n.org_Brush_n = z_n.Brush_n('N');
			msg_data_n.data_s = "";
		}
		else
		if (sw_ii == -1)
		{
			// Colour 'L' is used when there is text and 'N' when it is empty.
			msg_data_n.org_Brush_n = z_n.Brush_n(((!z_n.equal_b(msg_data_n.data_s,"")) ? 'L' : 'N'));
		}
		else
		if (z_n.SW_OFF == z_mt_n.sw_err)
		{
			z_mt_n.edit_b(s,now_n.message_s);
			msg_data_n.data_s = s.s;
			msg_data_n.org_Brush_n = z_n.Brush_n(((!z_n.equal_b(msg_data_n.data_s,"")) ? 'L' : 'N'));
		}
		else
		{
			// In error mode the database error, when present, is traced before the general error
			// text.
			msg_data_n.org_Brush_n = z_n.Brush_n('R');

			msg_data_n.data_s = z_n.err_s;
			if (!z_n.equal_b(z_n.db_error_s,""))
			{
				z_mt_n.trace_v(1,"*?(DB_ERROR)?*" + z_n.db_error_s);
			}
			z_mt_n.trace_v(1,"*?(ERROR)?*" + z_n.err_s);
		}
		display_v(0,msg_data_n,2,4);
	}

	private string get_sql_select_s(string s_si,int lock_ii)
	{
		ii_zz_l s = new ii_zz_l();

		// table_s is edited and stored in table_edit_s as a side effect, so other code can read
		// the resolved table name.
		z_mt_n.edit_b(s,table_s);
		table_edit_s = s.s;
		// Key items ('K') form the WHERE clause joined by " AND ", e.g. "SELECT A FROM T WHERE
		// K1=1 AND K2=2". The lock texts are added only when lock_ii is 1.
		return ("SELECT " + s_si + " FROM " + table_edit_s + ((lock_ii != 1) ? "" : z_mt_n.db_n.lock1_s) + " WHERE" + sql_data_all_s(" AND ",'K',1,"") + ((lock_ii != 1) ? "" : z_mt_n.db_n.lock2_s));
	}

	private string sql_data_s(ii_zz_l sep_s_ni,ii_data_l data_ni,string sep_si,int name_ii,string chg_si)
	{
		// sep_s_ni carries the separator between calls: this item uses the separator left by the
		// previous item, then stores sep_si for the next one. A skipped item leaves the separator
		// as it was.
		string s = sep_s_ni.s;

		// In INPUT programs a CHANGE statement leaves out items whose value equals the saved
		// value, either by plain text or by compare_save_b, so only changed columns are written.
		if (z_n.equal_b(chg_si,"CHANGE") && z_n.equal_b(program_s,"INPUT"))
		{
			if (z_n.equal_b(data_ni.data_s,data_ni.data_save_s))
			{
				return "";
			}
			if (data_ni.compare_save_b(data_ni.data_s,z_n))
			{
				return "";
			}
		}
		sep_s_ni.s = sep_si;
		// An item of type "E" with an empty value is written with " IS " instead of "=".
		string c = (!z_n.equal_b(data_ni.type1_s,"E") || !z_n.equal_b(data_ni.data_s,"")) ? "=" : " IS ";
		return ((s) + ((name_ii != 1) ? "" : z_n.dot_string_s(data_ni.name_s) + c) + (z_mt_n.sql_data_s(data_ni,"")));
	}

	public string sql_data_all_s(string sep_si,char mark_ci,int name_ii,string chg_si)
	{
		int i=0;
		string sql_select_s="";
		ii_zz_l sep_s_n = new ii_zz_l();

		// The first item is preceded by a single space; every later one by sep_si.
		sep_s_n.s = " ";
		if (mark_ci == 'K')
		{
			// Index 0 of set_a and data_a is skipped. For keys, set_a items come before data_a
			// items.
			for (i=1;i<z_n.count( set_a);i++)
			{
				if (z_n.equal_b(((ii_data_l)z_n.get_n(set_a,i)).mark1_c ,'K'))
				{
					sql_select_s += sql_data_s(sep_s_n,(ii_data_l)z_n.get_n( set_a,i),sep_si,name_ii,chg_si);
				}
			}
		}
		for (i=1;i<z_n.count( data_a);i++)
		{
			if (z_n.equal_b(mark_ci,((ii_data_l)z_n.get_n(data_a,i)).mark1_c ))
			{
				sql_select_s += sql_data_s(sep_s_n,(ii_data_l)z_n.get_n( data_a,i),sep_si,name_ii,chg_si);
			}
		}
		return sql_select_s;
	}

	public bool password_b(int sw_ii)
	{
		int sw_ii_5i=0;
		string person_s="";
		string password_s="";

		// Interactive use reads person and password from the security form fields; CGI use takes
		// the values passed in and upper-cases them.
		if (z_n.sw_cgi == 0)
		{
			person_s = ((ii_data_l)z_n.get_n(z_n.security_a,PERSON)).data_s;
			password_s = ((ii_data_l)z_n.get_n(z_n.security_a,PASSWORD)).data_s;
		}
		else
		{
			person_s = z_n.upper_s(z_n.person_cgi_s);
			password_s = z_n.upper_s(z_n.password_cgi_s);
		}
		string pwd_s = "";
		// use_s records the current timestamp and computer and is written into whichever security
		// row grants access.
		string use_s = "USE_DATE17=" + z_mt_n.db_n.now17_s + ",USE_COMPUTER=" + z_mt_n.sql_char_s(z_n.computer_s);

		// sw_ii 1 skips the password check and goes straight to the permission check, using the
		// security, name and permission values stored earlier.
		if (sw_ii != 1)
		{
			// Result columns: 0 stored password, 1 security mark, 2 person name, 3 permission, 4 a
			// status (future begin date, past end date, 'LIMIT' when the password limit date has
			// passed, otherwise blank), 5 error count. The CAST wrappers apply only when db_c is
			// 'D'.
			if (z_mt_n.sql_n.sql_dbo_zzzz("SELECT " + ((z_n.db_c != 'D') ? "" : "CAST(") + "SYSTEM_PASSWORD" + ((z_n.db_c != 'D') ? "" : " AS VARCHAR(16))") + ",SYSTEM_SECURITY_MARK,SYSTEM_PERSON_NAME," + ((z_n.db_c != 'D') ? "" : "CAST(") + "SYSTEM_PERMISSION" + ((z_n.db_c != 'D') ? "" : " AS VARCHAR(4))") + ",CASE WHEN SYSTEM_BEGIN_DATE>" + z_mt_n.db_n.now8_s + " THEN SYSTEM_BEGIN_DATE " + 
				" WHEN SYSTEM_END_DATE!=' ' AND SYSTEM_END_DATE<" + z_mt_n.db_n.now8_s + " THEN SYSTEM_END_DATE" +
				" WHEN SYSTEM_PASSWORD_LIMIT_DATE!=' ' AND SYSTEM_PASSWORD_LIMIT_DATE<" + z_mt_n.db_n.now8_s + " THEN 'LIMIT' ELSE ' ' " +
				"END,SYSTEM_ERROR_COUNT FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(person_s) + " AND SYSTEM_SECURITY_MARK IN('PERSON','ADMIN','GUEST') AND Z_CANCEL=' '") != 0)
			{
				return false;
			}
			// Access needs exactly one active security row for the person; none or several fail.
			if (z_n.db_record_cnt != 1)
			{
				return false;
			}
			if (z_n.sw_cgi == 0)
			{
				display_v(!z_n.equal_b((string)z_n.get_n( z_mt_n.sql_n.sql_a,4),"LIMIT") ? (!z_n.equal_b((string)z_n.get_n( z_mt_n.sql_n.sql_a,4),"") ? "Person " + z_n.date_time_edit_s((string)z_n.get_n( z_mt_n.sql_n.sql_a,4),1) : "") : "Change Password",2,10 + ((ii_data_l)z_n.get_n( z_n.security_a,PASSWORD)).column + z_mt_n.txt_password_cnt,17, !z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,4),"") ? 'R' : 'N');
				// An error count of 5, or an expired password, starts job ZZZZ010121 for this
				// person. A count above 4 then refuses the login.
				sw_ii_5i = z_n.to_int((string)z_n.get_n(z_mt_n.sql_n.sql_a,5),'+',5,0);
				if (sw_ii_5i == 5 || z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,4),"LIMIT"))
				{
					z_mt_n.process_i("ZZZZ010121","ZZZZZZ_ARG_PERSON=" + z_n.arg_set_s(person_s), "REAL");
				}
				display_v((sw_ii_5i <= 0) ? "" : ((string)z_n.get_n(z_mt_n.sql_n.sql_a,5) + "/5"),2,6+((ii_data_l)z_n.get_n(z_n.security_a,PASSWORD)).column+z_mt_n.txt_password_cnt,3,(sw_ii_5i >= 5) ? 'R' : 'N');
				if (sw_ii_5i > 4)
				{
					return false;
				}
			}
			// Any non-blank status (not yet begun, ended or LIMIT) refuses access.
			if (!z_n.equal_b((string)z_n.get_n( z_mt_n.sql_n.sql_a,4),""))
			{
				return false;
			}
			// The stored value is padded with spaces to 16 characters before comparison, so a
			// shorter stored value can still match the 16-character result of pwd_s.
			pwd_s = ii_password_l.pwd_s(person_s,z_n.setup_s,password_s,z_n);
			string pwd_save_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a,0);
			while (z_n.length(pwd_save_s) < 16)
			{
				pwd_save_s += " ";
			}
			if (!z_n.equal_b(pwd_s,pwd_save_s))
			{
				// Interactively a wrong password raises the database count only while it is below
				// 5, and shows the new count as "n/5", in red from 5 on. CGI use just fails.
				if (z_n.sw_cgi == 0)
				{
					if (sw_ii_5i < 5)
					{
						z_mt_n.sql_n.sql_dbo_zzzz("UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE SET " + use_s + ",ERROR_COUNT=ERROR_COUNT+1 WHERE PERSON=" + z_mt_n.sql_char_s(person_s));
					}
					sw_ii_5i++;
					display_v("" + sw_ii_5i + "/5",2,6+((ii_data_l)z_n.get_n(z_n.security_a,PASSWORD)).column+z_mt_n.txt_password_cnt,3, (sw_ii_5i >= 5) ? 'R' : 'N');
				}
				return false;
			}
			sw_ii_5i = 0;
			z_n.person_security_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a,1);
			z_n.person_name_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a,2);
			z_n.person_permission_s = (string)z_n.get_n(z_mt_n.sql_n.sql_a,3);
			if (!z_n.equal_b(z_n.person_s,person_s))
			{
				z_n.person_s = person_s;
			}
			if (z_n.sw_cgi == 0)
			{
				display_v(z_n.person_name_s,1,1,16,'N');
			}
			// pass_date_s keeps the first 8 characters of the current date-time text.
			z_mt_n.pass_date_s = z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(),0),0,8);
		}
		// Without a general permission match, access needs a job row for this person and job or,
		// failing that, a group row linked to the job.
		if (!security_check_b())
		{
			if (z_mt_n.sql_n.sql_dbo_zzzz("SELECT CASE WHEN SYSTEM_BEGIN_DATE>" + z_mt_n.db_n.now8_s + " THEN SYSTEM_BEGIN_DATE " + 
				" WHEN SYSTEM_END_DATE!=' ' AND SYSTEM_END_DATE<" + z_mt_n.db_n.now8_s + " THEN SYSTEM_END_DATE" +
				" ELSE ' ' END FROM " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_J_TABLE WHERE SYSTEM_PERSON=" 
				+ z_mt_n.sql_char_s(person_s) + " AND SYSTEM_JOB="+ z_mt_n.sql_char_s(z_n.job_s) + " AND Z_CANCEL=' '") != 0)
			{
				return false;
			}
			if (1 > z_n.db_record_cnt)
			{
				// ORDER BY 1 puts the group row with the smallest status value first, and only
				// that row's status and group are checked and updated.
				if (z_mt_n.sql_n.sql_dbo_zzzz("SELECT CASE WHEN SYSTEM_BEGIN_DATE>" + z_mt_n.db_n.now8_s + " THEN SYSTEM_BEGIN_DATE " + 
					" WHEN SYSTEM_END_DATE!=' ' AND SYSTEM_END_DATE<" + z_mt_n.db_n.now8_s + " THEN SYSTEM_END_DATE" +
					" ELSE ' ' END SYSTEM_END,G2.SYSTEM_GROUP FROM " + 
					z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_TABLE G2," + 
					z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_J_TABLE G3 WHERE PERSON=" + 
					z_mt_n.sql_char_s(person_s) + " AND SYSTEM_JOB=" + z_mt_n.sql_char_s(z_n.job_s) + " AND G2.SYSTEM_GROUP=G3.SYSTEM_GROUP AND G2.Z_CANCEL=' ' AND G3.Z_CANCEL=' ' ORDER BY 1") != 0)
				{
					return false;
				}
				if (1 > z_n.db_record_cnt)
				{
					return false;
				}
				if (!z_n.equal_b((string)z_n.get_n( z_mt_n.sql_n.sql_a,0),""))
				{
					if (z_n.sw_cgi == 0)
					{
						display_v("Group " + z_n.date_time_edit_s((string)z_n.get_n( z_mt_n.sql_n.sql_a,0),1),2,10+((ii_data_l)z_n.get_n( z_n.security_a,PASSWORD)).column + z_mt_n.txt_password_cnt,17,'R');
					}
					return false;
				}
				z_mt_n.sql_n.sql_dbo_zzzz("UPDATE " + 
					z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_G_TABLE SET " + 
					use_s + " WHERE PERSON=" + 
					z_mt_n.sql_char_s(person_s) + " AND GROUP_X=" + 
					z_mt_n.sql_char_s((string)z_n.get_n(z_mt_n.sql_n.sql_a,1)));
			}
			else
			{
				if (!z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,0),""))
				{
					if (z_n.sw_cgi == 0)
					{
						display_v("Job " + z_n.date_time_edit_s((string)z_n.get_n(z_mt_n.sql_n.sql_a,0),1),2,10+((ii_data_l)z_n.get_n(z_n.security_a,PASSWORD)).column + z_mt_n.txt_password_cnt,17,'R');
					}
					return false;
				}
				z_mt_n.sql_n.sql_dbo_zzzz("UPDATE " + 
					z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_J_TABLE SET " + 
					use_s + "  WHERE SYSTEM_PERSON=" + 
					z_mt_n.sql_char_s(person_s) + " AND SYSTEM_JOB=" + 
					z_mt_n.sql_char_s(z_n.job_s));
			}
		}
		// Success resets the error count and records use, removes paint list entry 2 and sets
		// sw_security_b.
		z_mt_n.sql_n.sql_dbo_zzzz("UPDATE " + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_I_SECURITY_TABLE SET " + use_s + ",SYSTEM_ERROR_COUNT=0 WHERE SYSTEM_PERSON=" + z_mt_n.sql_char_s(person_s));
		paint_list_n.remove_v(2,z_n);
		sw_security_b = true;
		return true;
	}
	/// <summary>
	/// Grants access for ADMIN, or for PERSON when the menu security is "P", when the menu
	/// permission matches "ZZZZ" or the person's permission. In TEST mode any non-GUEST also passes
	/// if either permission matches "ZZZZ" or the other, unless the menu security is "A" and the
	/// person is not ADMIN.
	/// </summary>
	private bool security_check_b()
	{
		if (z_n.equal_b(z_n.person_security_s,"ADMIN")
		 || z_n.equal_b(z_n.menu_security_s,"P") && z_n.equal_b(z_n.person_security_s,"PERSON")
		 )
		{
			if (z_n.equal_b(z_n.menu_permission_s,"ZZZZ",z_n.person_permission_s))
			{ 
				return true;
			}
		}
		if (z_n.equal_b(z_n.test_s,"TEST")
		&& !z_n.equal_b(z_n.person_security_s,"GUEST"))
		{
			if (z_n.equal_b(z_n.person_permission_s,"ZZZZ",z_n.menu_permission_s)
			 || z_n.equal_b(z_n.menu_permission_s,"ZZZZ",z_n.person_permission_s)
			 )
			{
				if (!z_n.equal_b(z_n.menu_security_s,"A")
				 || z_n.equal_b(z_n.person_security_s,"ADMIN"))
				{
					return true;
				}
			}
		}
		return false;
	}
	public void display_time_v()
	{
		// The server time is edited and cut to 16 characters, shown on row 1 at column 62 and kept
		// in z_mt_n.time_s.
		z_mt_n.time_s = z_n.substring_s(z_n.date_time_edit_s(z_mt_n.sql_n.sql_time_s(),1),0,16);
		display_v(z_mt_n.time_s,1,62,16,'N');
	}
	public void set_record_cnt_first_v()
	{
		set_record_cnt_v(0);
	}
	public void set_record_cnt_v()
	{
		set_record_cnt_v(1);
	}
	private void set_record_cnt_v(int sw_ii)
	{
		// Example: form_max 20, page_now 3, line_now 5 gives 45. With line_cnt 2, column_cnt 3 and
		// line_occurs 4, the later form adds 1+8 for 54. The first form resets both counters to 1
		// instead.
		record_cnt = form_max * (page_now - 1) + line_now;
		if (sw_ii == 0)
		{
			line_cnt = column_cnt = 1;
		}
		else
		{
			record_cnt += (line_cnt - 1) + (column_cnt - 1) * line_occurs;
		}
	}
	public int section_color()
	{
		// Only DATA, SQL and START run the COLOR section; other kinds return 0.
		if (!z_n.equal_b(now_kind_s,"DATA","SQL","START"))
		{
			return 0;
		}
		// Kind, test switch and trace switch are saved and restored around the COLOR run, so
		// colouring leaves the caller's state as it found it.
		string std_s = now_kind_s;
		string std_test_s = z_n.real_test_s;
		string next_trace_s = z_n.sw_trace_s;
		now_kind_s = "COLOR";
		z_n.sw_trace_s = "0";
		int return_i = section_n.section("COLOR",(ii_data_l)z_n.get_n(etc_a,COLOR),0);
		now_kind_s = std_s;
		z_n.real_test_s = std_test_s;
		z_n.sw_trace_s = next_trace_s;
		return return_i;
	}
	/// <summary>
	/// Converts click coordinates to form coordinates for the scroll offsets; false means the click
	/// falls outside the scrolled area.
	/// </summary>
	public bool scroll_set_b(ii_zz_l x_ni, ii_zz_l y_ni)
	{
		if (sw_y_scroll == 1)
		{
			// Rows above scroll_y_line_top do not scroll and are kept as given. Example: top 5,
			// offset 3 and y 7 gives 4, which is above the top and so fails.
			if (y_ni.i < scroll_y_line_top)
			{
				return true;
			}
			y_ni.i -= scroll_y_offset;
			if (y_ni.i < scroll_y_line_top)
			{
				return false;
			}
		}
		// X is shifted only for rows below click_set_bottom when horizontal scrolling is on.
		if (sw_x_scroll == 0 || y_ni.i <= click_set_bottom)
		{
			return true;
		}
		x_ni.i -= scroll_x_offset;
		if (x_ni.i > form_x_max)
		{
			return false;
		}
		return true;
	}

	public int get_keep(string name_si)
	{
		// The SYSTEM_KEEP and Z_CANCEL columns land in sql_a for set_keep_b to inspect.
		return z_mt_n.sql_n.sql_dbo_zzzz_real_test("SELECT SYSTEM_KEEP,Z_CANCEL FROM "
			 + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_KEEP_TABLE WHERE SYSTEM_COMPUTER=" 
			 + z_mt_n.sql_char_s(z_n.computer_s) + " AND SYSTEM_NAME=" 
			 + z_mt_n.sql_nchar_s(name_si));
	}
	public bool set_keep_b(string name_si,string data_si)
	{
		// Names are limited to 30 and values to 80 by form_length.
		if (z_n.form_length(name_si) > 30)
		{
			z_n.err_s = "over (from length(NAME)>30) (!" + name_si + ")";
			return false;
		}
		if (z_n.form_length(data_si) > 80)
		{
			z_n.err_s = "over (from length(VALUE)>80) (!" + name_si + ")";
			return false;
		}
		get_keep(name_si);
		// Two columns in sql_a means the row exists and is updated; otherwise it is inserted.
		if (z_n.count(z_mt_n.sql_n.sql_a) != 2)
		{
			if (z_mt_n.sql_n.sql_dbo_zzzz_real_test("INSERT INTO "
				 + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_KEEP_TABLE(" 
				 + z_mt_n.z_insert_name_s()
				 + ",SYSTEM_COMPUTER,SYSTEM_NAME,SYSTEM_KEEP)VALUES(" 
				 + z_mt_n.z_insert_value_s() + "," 
				 + z_mt_n.sql_char_s(z_n.computer_s)  + ","
				 + z_mt_n.sql_nchar_s(name_si)  + ","
				 + z_mt_n.sql_nchar_s(data_si)  + ")") != 0)
			{
				return false;
			}
		}
		else
		if (z_mt_n.sql_n.sql_dbo_zzzz_real_test("UPDATE "
			 + z_mt_n.sql_n.m_real_dbo_zzzzzz_s() + "_KEEP_TABLE SET " 
			 + z_mt_n.z_update_s((!z_n.equal_b((string)z_n.get_n( z_mt_n.sql_n.sql_a,1),"")) ? "ADD" : "CHANGE","","")
			 + ",SYSTEM_KEEP=" + z_mt_n.sql_nchar_s(data_si) + " WHERE SYSTEM_COMPUTER=" 
			 + z_mt_n.sql_char_s(z_n.computer_s) + " AND SYSTEM_NAME=" 
			 + z_mt_n.sql_nchar_s(name_si)) != 0)
		{
			return false;
		}
		return true;
	}

	public bool compute_b(ii_zz_l i_ni,string s_si)
	{
		char[] sx_cx ={'+','-','*','/','%'};
		int plus1_ip1i=0;
		int num_inti=0;
		int num2_inti=0;
		string[]  data_sssx ={"",""};
		ii_zz_l s1_n = new ii_zz_l();
		ii_zz_l name_n = new ii_zz_l();

		// Accepts one data name, or two joined by exactly one of + - * / %; a second operator
		// anywhere after the first is refused.
		if ((plus1_ip1i = z_n.index_any(s_si,sx_cx)) != -1)
		{
			if (z_n.index_any(z_n.substring_s(s_si,plus1_ip1i+1),sx_cx) != -1)
			{
				z_n.err_s = "only one (+-*/%)";
				return false;
			}
			data_sssx = z_n.split_sx(s_si,z_n.get_c(s_si,plus1_ip1i));
			if (!get_data_b(s1_n,name_n, data_sssx[0]))
			{
				z_n.err_s = "not found (data name) (" + data_sssx[0] + ") ";
				return false;
			}
			// Each operand is read with get_data_b, trimmed and parsed to an int, and z_n.return_b
			// reports whether parsing worked.
			num_inti = z_n.to_int(z_n.trim_s(s1_n.s),'-',0,0);
			if (!z_n.return_b)
			{
				z_n.err_s = "not numeric (" + z_n.trim_s(s1_n.s) + ")";
				return false;
			}
			if (!get_data_b(s1_n,name_n, data_sssx[1]))
			{
				z_n.err_s = "not found (data name) (" + data_sssx[1] + ") ";
				return false;
			}
			num2_inti = z_n.to_int(z_n.trim_s(s1_n.s),'-',0,0);
			if (!z_n.return_b)
			{
				z_n.err_s = "not numeric (" + z_n.trim_s(s1_n.s) + ")";
				return false;
			}
			if (z_n.get_c(s_si,plus1_ip1i) == '+')
			{
				num_inti += num2_inti;
			}
			else
			if (z_n.get_c(s_si,plus1_ip1i) == '-')
			{
				num_inti -= num2_inti;
			}
			else
			if (z_n.get_c(s_si,plus1_ip1i) == '*')
			{
				num_inti *= num2_inti;
			}
			else
			if (num2_inti == 0)
			{
				z_n.err_s = "zero divide (" + s_si + ")";
				return false;
			}
			else
			if (z_n.get_c(s_si,plus1_ip1i) == '%')
			{
				num_inti %= num2_inti;
			}
			else
			{
				num_inti /= num2_inti;
			}
		}
		else
		{
			if (!get_data_b(s1_n,name_n, s_si))
			{
				z_n.err_s = "not found (data name) (" + s_si + ") ";
				return false;
			}
			num_inti = z_n.to_int(z_n.trim_s(s1_n.s),'-',0,0);
			if (!z_n.return_b)
			{
				z_n.err_s = "not numeric (" + z_n.trim_s(s1_n.s) + ")";
				return false;
			}
		}
		// Negative results are refused: "A-B" with A=3 and B=5 gives -2 and the error "not plus".
		if (0 > num_inti)
		{
			z_n.err_s = "not plus (" + s_si + "=" + num_inti + ")";
			return false;
		}
		i_ni.i = num_inti;
		return true;
	}

	public int section(string kind_si,int cnt_ii)
	{
		// The outer kind, list and count go into the save_ fields for other code to read, and into
		// locals used for the restore. A nested section call can overwrite the save_ fields, but
		// it cannot change this call's locals.
		save_now_kind_s = now_kind_s;
		save_now_a = now_a;
		save_now_cnt = now_cnt;
		var outer_kind_s = now_kind_s;
		var outer_a = now_a;
		var outer_cnt = now_cnt;
		now_kind_s = kind_si;
		now_a = etc_a;
		now_cnt = cnt_ii;
		// A trace line with the program stack depth is written only when the kind differs from the
		// last traced kind.
		if (!z_n.equal_b(section_nld_kind_s,now_kind_s))
		{
			z_mt_n.trace_v(0,"*=(" + z_n.to_string_s(z_n.count(z_mt_n.program_list_n.a)) + "," + now_kind_s +")=*");
			section_nld_kind_s = now_kind_s;
		}
		z_n.set_s = (!z_n.equal_b(now_kind_s,"SET")) ? "" : "S";
		// modori_prog passes the resume position in and is cleared afterwards. When sw_program is
		// -2, the current program position and kind are kept so a later call can resume there.
		int return_i = section_n.section(modori_prog);
		modori_prog = 0;
		if (z_n.sw_program == -2)
		{
			modori_prog = z_n.prog_n.i;
			modori_now_kind_s = kind_si;
		}
		now_kind_s = outer_kind_s;
		now_a = outer_a;
		now_cnt = outer_cnt;
		return return_i;
	}
	public void set_line_column_v()
	{
		line = line_start + line_offset * (line_cnt - 1);
		column = column_offset * (column_cnt - 1);
	}
	public bool read_etc_b()
	{
		find_name_i = 0;
		int version1_ii=0;
		if (!z_mt_n.init_sw_b())
		{
			return false;
		}
		if (!z_mt_n.init_fix_b())
		{
			return false;
		}
		// @ZZZZZZ_VERSION1 must exist, be numeric and equal ii_version_l.VERSION1 exactly.
		if (!find_name_b("ZZZZZZ_VERSION1",z_n.fix_a))
		{
			z_n.err_s = "not found (data name) (@ZZZZZZ_VERSION1)";
			return false;
		}
		version1_ii = z_n.to_int(find_name_data_n.data_s,'+',0,0);
		if (!z_n.return_b)
		{
			z_n.err_s = "not numeric (@ZZZZZZ_VERSION1)";
			return false;
		}
		if (version1_ii != ii_version_l.VERSION1)
		{
			z_n.err_s = "not equal (@ZZZZZZ_VERSION1(" + version1_ii + ") != " + ii_version_l.VERSION1 + ")";
			return false;
		}
		// Except for the four listed jobs, @ZZZZZZ_VERSION2 must also exist, be numeric and not
		// exceed ii_version_l.VERSION2; a lower value passes. version1_ii is reused for it.
		if (!z_n.equal_b(z_n.job_s,"ZZZZ010511","ZZZZ010531","ZZZZ010121","ZZZZ010137"))
		{
			if (!find_name_b("ZZZZZZ_VERSION2",z_n.fix_a))
			{
				z_n.err_s = "not found (data name) (@ZZZZZZ_VERSION2)";
				return false;
			}
			version1_ii = z_n.to_int(find_name_data_n.data_s,'+',0,0);
			if (!z_n.return_b)
			{
				z_n.err_s = "not numeric (@ZZZZZZ_VERSION2)";
				return false;
			}
			if (version1_ii > ii_version_l.VERSION2)
			{
				z_n.err_s = "over (version) (@ZZZZZZ_VERSION2(" + version1_ii + ") > " + ii_version_l.VERSION2 + ") old version ok (ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531)";
				return false;
			}
		}
		return true;
	}

}
/// <summary>
/// Stack of program instances. The constructor pushes the first one, and both methods keep
/// z_mt_n.program_n equal to the last element, or null when the stack is empty.
/// </summary>
public class ii_program_list_l
{
	private ii_z_l z_n;
	private ii_z_mt_l z_mt_n;
	public System.Collections.ArrayList a = new System.Collections.ArrayList();

	public ii_program_list_l(ii_z_l z_ni,ii_z_mt_l z_mt_ni)
	{
		z_n = z_ni;
		z_mt_n = z_mt_ni;
		add_last_v();
	}
	public void del_last_v()
	{
		if (0 < z_n.count(a))
		{
			// The two read, write and serial slots closed here belong to z_mt_n.program_n, which
			// is the last element about to be removed. Serial slots are set to null after closing.
			for (int i=0;2 > i;i++)
			{
				z_mt_n.program_n.read_nx[i].close_v();
				z_mt_n.program_n.write_nx[i].close_v();
				if (z_mt_n.program_n.serialport_nx[i] != null)
				{
					z_mt_n.program_n.serialport_nx[i].close_v();
				}
				z_mt_n.program_n.serialport_nx[i] = null;
			}
			z_n.remove_v(a,z_n.count(a)-1);
			z_mt_n.mouse_paint_n = null;
			z_mt_n.socket_n.receive_cancel();
		}
		// After removal the new last program becomes current, or null when none remain.
		z_mt_n.program_n = (0 >= z_n.count(a)) ? null : (ii_program_l)z_n.get_n(a,z_n.count( a)-1);
	}
	public void add_last_v()
	{
		// The new program receives the previous last program as its parent (null for the first),
		// then becomes both the last element and the current program. The mouse paint target and
		// any pending socket receive are cleared.
		z_mt_n.program_n = new ii_program_l(z_n,z_mt_n,(0 >= z_n.count(a)) ? null : (ii_program_l)z_n.get_n(a,z_n.count( a)-1));
		z_n.add_v(a,z_mt_n.program_n);
		z_mt_n.mouse_paint_n = null;
		z_mt_n.socket_n.receive_cancel();
	}
}
