/*
 * Runs one screen-form program over database rows. It registers the base table and its alias, runs
 * the BEGIN section and enters DATA or SET mode, then runs the SQL and lays the result out page by
 * page. program_i wraps the STOP_BEFORE section, a cancel, add or change write and the STOP_AFTER
 * section in one transaction, committing it on success and rolling it back on failure. State
 * shared between methods includes now_kind_s/now_cnt/now_a, record_start_cnt, page_now/line_now,
 * sql_cnt_ix and msg_a. run_sql_b must run before form_data_b and the scroll methods, because it
 * sets the record counts, page_max and the scroll maximum they use.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

public partial class ii_program_l {
	private bool set_table_b() {
		// An alias beginning with S is refused with a message in z_n.err_s before anything is
		// recorded, so the join lists stay unchanged on this path.
		if(z_n.starts_with_b(table_alias_s,"S")){
			z_n.err_s	= "bad (alias name S..) ("+table_alias_s+")";
			return false;
		}
		// An empty alias becomes X1, so a table T gives the clause "FROM T X1".
		if(z_n.equal_b(table_alias_s,"")){
			table_alias_s	= "X1";
		}
		// The five lists each get one entry here, so one index finds the same table in all of
		// them. The base table has no partner alias, hence the empty string.
		z_n.add_v(join_alias_my_a,table_alias_s);
		z_n.add_v(join_alias_other_a,"");
		z_n.add_v(join_a,"FROM "+table_s+" "+table_alias_s);
		z_n.add_v(keep_alias_a,table_alias_s);
		z_n.add_v(keep_table_a,table_s);
		// set_table fills table_a using the alias prefixed with &. A nonzero result returns false,
		// but the join entries added above stay in place.
		if(z_mt_n.sql_n.set_table(table_a,"&"+table_alias_s,z_mt_n.edit_s(table_s),z_n.inp_out_s,0) != 0){
			return false;
		}
		// When the first value set_table reports back is "0", the switch Z_CANCEL_WHERE in sw_a is
		// set to "-".
		if(z_n.equal_b(z_mt_n.sql_n.z_value_sx[0],"0")){
			z_mt_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_WHERE","-");
		}
		return true;
	}
	/// <summary>
	/// When C_HIGH is 0, a height that fits the desktop is taken as is and the method returns
	/// without turning on vertical scrolling. A taller height is clamped and falls through to
	/// scrolling. With desktop 40, a request of 55 gives form_y_max 40 with scrolling on, and 30
	/// gives form_y_max 30 with scrolling off.
	/// </summary>
	private void form_high_v(int i_ii) {							// 25.01.18 form_high_v-K
		if(CONTROL_IX[C_HIGH] == 0){
			if(z_mt_n.form_y_desktop < i_ii){
				form_y_max	= z_mt_n.form_y_desktop;
				sw_resize_b	= true;
			}else{
				form_y_max	= i_ii;
				sw_resize_b	= true;
				return;
			}
		}
		sw_y_scroll		= 1;
	}
	/// <summary>
	/// Mirrors form_high_v for width. On the scrolling path it also keeps the full requested width
	/// in form_right_max.
	/// </summary>
	private void form_width_v(int i_ii) {						// 25.01.18 form_width_v-K
		if(CONTROL_IX[C_WIDTH] == 0){
			if(z_mt_n.form_x_desktop < i_ii){
				form_x_max		= z_mt_n.form_x_desktop;
				sw_resize_b	= true;
			}else{
				form_x_max		= i_ii;
				sw_resize_b	= true;
				return;
			}
		}
		sw_x_scroll		= 1;
		form_right_max	= i_ii;
	}
	/// <summary>
	/// Draws each form_data_a item whose line lies between begin_ii and end_ii inclusive, moved
	/// down by line_ii. The loop counter is the class field i, so i holds a new value after the
	/// call.
	/// </summary>
	private void form_display_v(int begin_ii,int end_ii,int line_ii) {
		for(i = 0; z_n.count(form_data_a) > i; i++){
			if(((ii_data_l)z_n.get_n(form_data_a,i)).line >= begin_ii && ((ii_data_l)z_n.get_n(form_data_a,i)).line <= end_ii){
				display_v(((ii_data_l)z_n.get_n(form_data_a,i)).data_s,line_ii+((ii_data_l)z_n.get_n(form_data_a,i)).line,((ii_data_l)z_n.get_n(form_data_a,i)).column,z_n.form_length(((ii_data_l)z_n.get_n(form_data_a,i)).data_s),'N');
			}
		}
	}
	public void begin2_v() {					// 25.01.18 begin2_v-K
		line	= begin_line;
		// A failing BEGIN section sets abort status and stops before any mode is chosen.
		if(section("BEGIN",BEGIN) != 0){
			z_mt_n.sw_err		= z_n.SW_ABORT;
			return;
		}
		if(z_n.sw_program == -2){
			return;
		}
		// When sw_program is non-negative, setup only goes on if it equals the number of programs
		// in the list.
		if(0 <= z_n.sw_program && z_n.sw_program != z_n.count(z_mt_n.program_list_n.a)){
			return;
		}
		if(z_mt_n.program_c == 'M' || z_n.equal_b(program_s,"NOT")){
			begin_data_v();
			data_save_v("DATA");
		}else{
			if(set_start == 0){
				display_v(0,(ii_data_l)z_n.get_n(set_a,0),"SET");
			}
			begin_set_b(1);
		}
		// Enter is passed to main_v unless C_BEGIN_ENTER is 0 and one of three holds: the program
		// is NOT, the list has a single program, or set_input_end_cnt is not -1. In those cases no
		// key is passed.
		main_v(CONTROL_IX[C_BEGIN_ENTER] == 0 && (z_n.equal_b(program_s,"NOT") || z_n.count(z_mt_n.program_list_n.a) == 1 || set_input_end_cnt != -1) ? Keys.None : Keys.Enter,false,0);
	}
	private void begin_data_v() {
		now_kind_s		= "DATA";
		now_cnt		= data_start;
		keyboard_start_cnt	= -1;
		now_a		= data_a;
		// With line_offset 3 and line_start 2, line becomes 4. A line_start of 0 or less adds
		// nothing to the offset.
		line		= line_offset + (0 >= line_start ? 0 : line_start-1);
		column		= column_offset;
	}
	private void begin_set_b(int start_ii) {
		now_kind_s		= "SET";
		now_cnt		= start_ii;
		keyboard_start_cnt	= -1;
		now_a		= set_a;
		keyboard_cnt	= set_input_start;
		// SET mode starts at the top-left and saves a snapshot of set_a so data_cancel_v can
		// restore it.
		line		= column = 0;
		data_save_v("SET");
	}
	/// <summary>
	/// Builds an UPDATE that sets the data columns (all but CANCEL), then program_name_data_sep_s
	/// and z_update_s, with a WHERE clause joining the key columns by AND. For CHANGE with no data
	/// columns it returns "" and signals this only through sw_msg.
	/// </summary>
	private string update_s(string s_si) {
		string a	= "";
		if(!z_n.equal_b(s_si,"CANCEL")){
			a	= sql_data_all_s(",",' ',1,s_si);
		}
		if(z_n.equal_b(s_si,"CHANGE") && z_n.equal_b(a,"")){
			sw_msg	= z_mt_n.txt_ng_same;
			return "";
		}
		return "UPDATE "+table_edit_s+" SET "+(!z_n.equal_b(s_si,"CANCEL") ? a+program_name_data_sep_s : "")+z_mt_n.z_update_s(s_si,"","")+" WHERE "+sql_data_all_s(" AND ",'K',1,"");
	}
	private int program_change(int sw_ii) {
		int i,j,ret	= 0;
		// For INPUT, each data_a item from index 1 with a blank mark1_c is checked in turn against
		// sql_a values starting at index 1. A difference stops with txt_ng_data before any update.
		if(z_n.equal_b(program_s,"INPUT") && sw_ii == 0){
			i	= 1;
			j	= 1;
			for(; i < z_n.count(data_a); i++){
				if(((ii_data_l)z_n.get_n(data_a,i)).mark1_c == ' '){
					if(!((ii_data_l)z_n.get_n(data_a,i)).compare_save_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,j++),z_n)){
						sw_msg	= z_mt_n.txt_ng_data;
						return 1;
					}
				}
			}//FOR
		}
		// -1 acts as a marker, because update_s changes sw_msg only when nothing was changed. With
		// sw_ii not 0, that case skips the SQL, keeps ret 0 and reports txt_ok_3.
		sw_msg	= -1;
		string q	= update_s("CHANGE");
		if(sw_msg != -1){
			if(sw_ii == 0){
				return 1;
			}
		}else{
			ret		= z_mt_n.sql_n.sql_usr(q,z_n.inp_out_s);
		}
		if(ret == 0){
			sw_msg	= z_mt_n.txt_ok_3;
		}else{
			sw_msg	= z_mt_n.txt_ng_xxxx;
		}
		return ret;
	}
	private int program_cancel() {
		// The CANCEL form of update_s leaves out the data columns, so only the z_update_s part is
		// set.
		int ret		= z_mt_n.sql_n.sql_usr(update_s("CANCEL"),z_n.inp_out_s);
		if(ret == 0){
			sw_msg	= z_mt_n.txt_ok_1;
		}else{
			sw_msg	= z_mt_n.txt_ng_xxxx;
		}
		return ret;
	}
	private int program_add_v() {
		int ret;
		string sql;
		// When the earlier select found no row, a new row is inserted from the key and data
		// columns plus the z insert columns. Otherwise the found row is updated through
		// update_s("ADD").
		if(z_n.db_record_cnt == 0){
			sql	= "INSERT INTO "+table_edit_s+"("+program_name_key_s+program_name_data_sep_s+program_name_data_s+","+z_mt_n.z_insert_name_s()+")VALUES("+sql_data_all_s(",",'K',0,"")+program_name_data_sep_s+sql_data_all_s(",",' ',0,"")+","+z_mt_n.z_insert_value_s()+")";
		}else{
			sql		= update_s("ADD");
		}
		ret			= z_mt_n.sql_n.sql_usr(sql,z_n.inp_out_s);
		if(ret == 0){
			sw_msg	= z_mt_n.txt_ok_2;
		}else{
			sw_msg	= z_mt_n.txt_ng_xxxx;
		}
		return ret;
	}
	/// <summary>
	/// The GOTO_n values stand in for jump labels. Each block runs when goto_ix is at or below its
	/// label, so raising goto_ix skips forward. For example, 3 skips STOP_BEFORE and the write, 6
	/// sets the message and then rolls back, and 7 rolls back while keeping any error text.
	/// </summary>
	private int program_i(int sw_ii,string real_test_si) {		// 25.01.18 program_i-K
		int ret;
		// The kind comes from data_a[0]: "1" runs program_cancel, "2" program_add_v and "3"
		// program_change.
		string kind_s	= ((ii_data_l)z_n.get_n(data_a,0)).data_s;
		z_n.err_s	= "";
		z_n.real_test_s	= real_test_si;
		int GOTO_1		= 1;
		int GOTO_2		= 2;
		int GOTO_3		= 3;
		int GOTO_4		= 4;
		int GOTO_5		= 5;
		int GOTO_6		= 6;
		int GOTO_7		= 7;
		int goto_ix		= 0;
		// When modori_prog is above 0, work resumes at STOP_BEFORE if modori_now_kind_s starts
		// with that name, and otherwise at STOP_AFTER.
		if(modori_prog > 0){
			if(z_n.starts_with_b(modori_now_kind_s,"STOP_BEFORE")){
				goto_ix	= GOTO_1;
			}else{
				goto_ix	= GOTO_4;
			}
		}
		if(goto_ix == 0){
			// A transaction is opened here only when the STOP_BEFORE section has content, so that
			// its SQL and the write share one transaction.
			if(z_n.equal_b(((ii_data_l)z_n.get_n(etc_a,STOP_BEFORE)).section1_s,"") && z_n.equal_b(((ii_data_l)z_n.get_n(etc_a,STOP_BEFORE)).section2_s,"")){
				goto_ix	= GOTO_2;
			}else{
				if(z_mt_n.sql_n.sql_usr("BEGIN TRANSACTION",z_n.inp_out_s) != 0){
					goto_ix	= GOTO_7;
				}else{
					sw_tran	= 1;
				}
			}
		}
		if(GOTO_1 >= goto_ix){
			if(section("STOP_BEFORE",STOP_BEFORE) != 0){
				sw_msg		= z_mt_n.txt_ng_xxxx;
				goto_ix		= GOTO_7;
			}else{
				// A sw_program of -2 after the section returns 0 at once, with no commit or
				// rollback, and sw_tran keeps its value.
				if(z_n.sw_program == -2){
					return 0;
				}
				// Sets real_test_s again after the section ran.
				z_n.real_test_s	= real_test_si;
			}
		}
		if(GOTO_2 >= goto_ix){
			// The loop runs once, so that break can act as a jump to the block at goto_ix.
			for(;;){	// if				// 25.01.18 PROGRAM
				// The write is skipped, still counting as success, when there is no table, no key
				// names, or C_PROGRAM is set. C_1/C_2/C_3_PROGRAM skip only their own kind.
				if(z_n.equal_b(table_s,"") || z_n.equal_b(program_name_key_s,"") || CONTROL_IX[C_PROGRAM] != 0){
					goto_ix	= GOTO_3;
					break;
				}
				if(CONTROL_IX[C_1_PROGRAM] != 0 && z_n.equal_b(kind_s,"1")){
					goto_ix	= GOTO_3;
					break;
				}
				if(CONTROL_IX[C_2_PROGRAM] != 0 && z_n.equal_b(kind_s,"2")){
					goto_ix	= GOTO_3;
					break;
				}
				if(CONTROL_IX[C_3_PROGRAM] != 0 && z_n.equal_b(kind_s,"3")){
					goto_ix	= GOTO_3;
					break;
				}
				if(z_n.equal_b(kind_s,"3","2","1")){
					z_mt_n.trace_v(0,"*==(PROGRAM("+kind_s+")["+z_n.real_test_s+"])==*");
				}
				if(sw_tran == 0 && z_mt_n.sql_n.sql_usr("BEGIN TRANSACTION",z_n.inp_out_s) != 0){
					goto_ix		= GOTO_7;
					break;
				}
				sw_tran		= 1;
				// Reads Z_CANCEL, plus the data columns for kind 3, for the current key. A failed
				// select ends here only when sw_ii is 0.
				if(z_mt_n.sql_n.sql_usr(get_sql_select_s("Z_CANCEL"+(z_n.equal_b(kind_s,"3") && !z_n.equal_b(program_name_data_s,"") ? ","+program_name_data_s : ""),1),z_n.inp_out_s) != 0 && sw_ii == 0){
					goto_ix		= GOTO_7;
					break;
				}
				if(z_n.equal_b(kind_s,"2")){
					// For an add, a found row whose first selected value is empty is refused when
					// sw_ii is 0.
					if(z_n.db_record_cnt != 0 && 0 < z_n.count(z_mt_n.sql_n.sql_a) && z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,0),"") && sw_ii == 0){
						sw_msg	= z_mt_n.txt_ng_find;
						goto_ix	= GOTO_6;
						break;
					}
				}else{
					// For other kinds, when the select found nothing, sw_ii 0 gives txt_ng_none.
					// Otherwise kind 1 skips the write, kind 3 falls back to an add, and any other
					// kind becomes a no-op.
					if(z_n.equal_b(0,z_n.db_record_cnt,z_n.count(z_mt_n.sql_n.sql_a))){
						if(sw_ii == 0){
							sw_msg		= z_mt_n.txt_ng_none;
							goto_ix	= GOTO_6;
							break;
						}else{
							if(z_n.equal_b(kind_s,"1")){
								goto_ix	= GOTO_3;
								break;
							}
							if(z_n.equal_b(kind_s,"3")){
								kind_s	= "2";
							}else{
								kind_s	= "";
							}
						}
					}else if(!z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,0),"")){
						if(sw_ii == 0){
							sw_msg	= z_mt_n.txt_ng_1;
							goto_ix	= GOTO_6;
							break;
						}else{
							if(z_n.equal_b(kind_s,"1")){
								goto_ix	= GOTO_3;
								break;
							}
							if(z_n.equal_b(kind_s,"3")){
								kind_s	= "2";
							}else{
								kind_s	= "";
							}
						}
					}
				}
				if(z_n.equal_b(kind_s,"3")){
					ret	= program_change(sw_ii);
				}else if(z_n.equal_b(kind_s,"1")){
					ret	= program_cancel();
				}else if(z_n.equal_b(kind_s,"2")){
					ret	= program_add_v();
				}else{
					ret	= 0;
				}
				if(ret != 0){
					goto_ix	= GOTO_6;
					break;
				}
				break;	// if_end
			}
		}	// if_end
		if(GOTO_3 >= goto_ix){
			// The message follows the original kind in data_a[0], not kind_s. A change that fell
			// back to an add still shows txt_ok_3.
			if(z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"2")){
				sw_msg	= z_mt_n.txt_ok_2;
			}else if(z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"3")){
				sw_msg	= z_mt_n.txt_ok_3;
			}else if(z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"1")){
				sw_msg	= z_mt_n.txt_ok_1;
			}else if(z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"0")){
				sw_msg	= z_mt_n.txt_ok_0;
			}
			// With an empty STOP_AFTER, the flow jumps straight to commit. Otherwise a transaction
			// is ensured so the section runs inside it.
			if(z_n.equal_b(((ii_data_l)z_n.get_n(etc_a,STOP_AFTER)).section1_s,"") && z_n.equal_b(((ii_data_l)z_n.get_n(etc_a,STOP_AFTER)).section2_s,"")){
				goto_ix	= GOTO_5;
			}else if(sw_tran == 0 && z_mt_n.sql_n.sql_usr("BEGIN TRANSACTION",z_n.inp_out_s) != 0){
				goto_ix	= GOTO_7;
			}else{
				sw_tran	= 1;
			}
		}	// if_end
		if(GOTO_4 >= goto_ix){
			if(section("STOP_AFTER",STOP_AFTER) != 0){
				sw_msg	= z_mt_n.txt_ng_xxxx;
				goto_ix	= GOTO_7;
			}else{
				if(z_n.sw_program == -2){
					return 0;
				}
				z_n.real_test_s	= real_test_si;
			}
		}
		if(GOTO_5 >= goto_ix){
			if(sw_tran == 1){
				if(z_mt_n.sql_n.sql_usr("COMMIT TRANSACTION",z_n.inp_out_s) != 0){
					sw_msg	= z_mt_n.txt_ng_xxxx;
					goto_ix	= GOTO_7;
				}else{
					sw_tran	= 0;
				}
			}
			// Checked again because a failed commit raises goto_ix to 7.
			if(GOTO_5 >= goto_ix){
				data_to_sql0_v();
				return 0;
			}
		}
		// The error text is the lang_a entry for sw_msg minus its first character. It is set only
		// if nothing else already set one and goto_ix is not 7.
		if(GOTO_6 >= goto_ix && z_n.equal_b(z_n.err_s,"")){
			z_n.err_s = z_n.substring_s((string)z_n.get_n(z_n.lang_a,sw_msg),1);
		}
		if(sw_tran == 1){
			z_mt_n.sql_n.sql_usr("ROLLBACK TRANSACTION",z_n.inp_out_s);
			sw_tran	= 0;
		}
		data_to_sql0_v();
		return 1;
	}
	private void data_to_sql0_v() {
		if(z_n.equal_b(program_s,"INPUT")){		// 30.07.17
			int st,i;
			// Writes the form fields back into the current row of the flat sql0_a. With record_cnt
			// 3 and 4 columns, data_a[1..4] go to sql0_a[8..11].
			st		= (record_cnt-1) * sql_column_cnt_ix[0];
			i		= 1;
			while(sql_column_cnt_ix[0] >= i && z_n.count(data_a) > i){
				z_n.set_v(sql0_a,st,((ii_data_l)z_n.get_n(data_a,i)).data_s);
				i++;
				st++;
			}
		}
	}
	private bool run_sql_b() {
		int st,i;
		int sql	= 0;
		ii_zz_l sql_n		= new ii_zz_l();
		string sql2_s		= "";
		where_and_s		= "WHERE";
		order_by_s		= "ORDER BY ";
		group_by_s		= "GROUP BY ";
		// The saved limit applies to this run only, and the saved value is cleared.
		z_n.sql_limit	= sql_limit_org;
		sql_limit_org	= 0;
		z_n.err2_s		= "SQL=";
		z_n.err21_s		= "";
		z_mt_n.trace_v(0,"*=("+z_n.to_string_s(z_n.count(z_mt_n.program_list_n.a))+",SQL=)=*");
		if(!z_mt_n.edit_b(sql_n,sql_s)){
			z_mt_n.sw_err		= z_n.SW_ERROR;
			return false;
		}
		i	= 0;
		// Collapses each run of newlines into one. "A\n\n\nB" becomes "A\nB", and newlines at the
		// very end stay as one.
		for(;;){
			st		= z_n.index(sql_n.s,z_n.new_line_s(),sql);
			if(st != -1){
				sql2_s	+= z_n.substring_s(sql_n.s,sql,st-sql+z_n.length(z_n.new_line_s()));
				while(z_n.starts_with_b(z_n.substring_s(sql_n.s,st),z_n.new_line_s())){
					st		+= z_n.length(z_n.new_line_s());
					if(st >= z_n.length(sql_n.s)){
						i		= 1;
						break;
					}
				}
				if(i == 1){
					break;
				}
				sql		= st;
			}else{
				sql2_s	+= z_n.substring_s(sql_n.s,sql);
				break;
			}
		}
		sql_cnt_ix[0]	= 0;
		// A nonzero output_record_cnt runs no query and reuses the earlier counts, with no cancel
		// column (-1).
		if(output_record_cnt == 0){
			display_time_v();
			display_msg_v((string)z_n.get_n(z_n.lang_a,z_mt_n.txt_run));
			if(z_n.equal_b(CONTROL_IX[C_RESTORE_DB],1)){
				z_mt_n.restore_db_s	= restore_db_s;
			}
			if(z_mt_n.sql_n.sql_sel(sql0_a,sel_s,sel_test_s,sql2_s) != 0){
				// C_ERROR_SQL chooses whether a failed query is reported as abort or as error.
				if(CONTROL_IX[C_ERROR_SQL] == 0){
					z_mt_n.sw_err		=	z_n.SW_ABORT;
				}else{
					z_mt_n.sw_err		=	z_n.SW_ERROR;
				}
			}
		}else{
			z_n.db_record_cnt		= output_record_cnt;
			z_n.db_column_cnt		= output_column_cnt;
			z_n.db_affected_cnt		= 0;
			z_n.db_cancel			= -1;
		}
		display_msg_v("");
		if(z_n.SW_OFF != z_mt_n.sw_err){
			return false;
		}
		sql_record_cnt_ix[0]		= z_n.db_record_cnt;
		sql_column_cnt_ix[0]		= z_n.db_column_cnt;
		z_n.sql_count_123		= z_n.db_affected_cnt;
		page_now			= 1;
		line_now			= 1;
		// With 25 records and form_max 10, page_max is 3 and record_limit is 25 + (10 - 5) = 30,
		// the end of the last page. With 20 records, st is 10 and record_limit is still 30.
		page_max			= z_n.db_record_cnt / form_max;
		z_n.clear_v(msg_a);
		z_n.add_v(msg_a,0);
		cancel				= z_n.db_cancel;
		record_start_cnt		= record_cnt = 1;
		if(z_n.db_record_cnt % form_max != 0) {
			page_max++;
		}
		record_down_limit		= record_limit= record_max			= z_n.db_record_cnt;
		st					= form_max - record_max % form_max;
		record_limit			= record_limit + st;
		line_cnt				= column_cnt = 1;
		// In INPUT mode without C_2 or C_MAX, one more page is allowed for new entries. sql0_a
		// gets form_max × columns × 3 empty values, which is 120 for form_max 10 and 4 columns.
		if(z_n.equal_b(program_s,"INPUT") && CONTROL_IX[C_2] == 0 && CONTROL_IX[C_MAX] == 0){		// 28.09.17
			record_limit		= record_limit + form_max;
			record_down_limit		= record_limit;
			page_max++;		
			if(1 > st){
				record_limit++;
				page_max++;
			}
			sql			= form_max * sql_column_cnt_ix[0] * 3;
			st			= 0;
			for(; sql > st; st++){
				z_n.add_v(sql0_a,"");
			}
		}
		if(!form_data_b(1)){
			return false;
		}
		if(z_n.equal_b(page_s,"")){
			page_s			= "PAGE";
		}
		// With page_max 3 and form_max 10, the bar moves 10 per page and its maximum is 29. A
		// single page gives a step of 1 and a maximum of 0.
		y_largechange			= 2 <= page_max ? form_max : 1;
		y_maximum			= (1 <= page_max ? page_max : 1) * y_largechange - 1;
		z_mt_n.sc_n.y_scroll_n.set_max_large_v(y_maximum,y_largechange);
		return true;
	}
	public void scroll_x_page_down_v() {
		scroll_x_check_b(scroll_x_offset + form_x_max + 1);
	}
	public void scroll_x_page_up_v() {
		scroll_x_v(scroll_x_offset - form_x_max - 1);
	}
	public void scroll_x_line_down_v() {
		scroll_x_check_b(scroll_x_offset + 1);
	}
	public void scroll_x_line_up_v() {
		scroll_x_v(scroll_x_offset - 1);
	}
	/// <summary>
	/// Moves only while the visible window has not passed the maximum, and caps the target at
	/// maximum minus form_x_max. With maximum 100, width 40 and offset 50, a page-down to 91
	/// becomes 60.
	/// </summary>
	public void scroll_x_check_b(int i_ii) {
		if(scroll_x_offset + form_x_max + 1	<= z_mt_n.sc_n.x_scroll_n.get_max()){
			int sw			= z_mt_n.sc_n.x_scroll_n.get_max() - form_x_max;
			scroll_x_v(i_ii >= sw ? sw : i_ii);
		}
	}
	/// <summary>
	/// Does nothing when horizontal scrolling is off. The target is clamped to 0..maximum, and the
	/// form repaints only when the offset changes.
	/// </summary>
	public void scroll_x_v(int i_ii) {
		if(sw_x_scroll == 0){
			return;
		}
		if(0 > i_ii){
			i_ii	= 0;
		}else if(z_mt_n.sc_n.x_scroll_n.get_max() < i_ii){
			i_ii	= z_mt_n.sc_n.x_scroll_n.get_max();
		}
		if(i_ii != scroll_x_offset){
			z_mt_n.sc_n.x_scroll_n.set_value_v(scroll_x_offset = i_ii);
			paint_list_n.on_paint_v(z_n,z_mt_n);
		}
	}
	public void scroll_y_page_down_v(int sw_ii) {
		scroll_y_v(record_start_cnt + form_max,sw_ii);
	}
	public void scroll_y_page_up_v(int sw_ii) {
		scroll_y_v(record_start_cnt - form_max,sw_ii);
	}
	public void scroll_y_line_down_v(int sw_ii) {
		scroll_y_v(record_start_cnt + 1,sw_ii);
	}
	public void scroll_y_line_up_v(int sw_ii) {
		scroll_y_v(record_start_cnt - 1,sw_ii);
	}
	/// <summary>
	/// i_ii is a 1-based first record, and sw is its 0-based bar value, capped at maximum - large +
	/// 1. With maximum 29 and large 10, the cap is 20, so the first record shown is at most 21.
	/// </summary>
	public void scroll_y_v(int i_ii,int sw_ii) {
		if(sw_y_scroll == 0 || z_mt_n.sc_n.y_scroll_n.get_max() == 0){
			return;
		}
		if(1 > i_ii){
			i_ii		= 1;
		}
		int sw			= i_ii - 1;
		if(0 > sw){
			sw			= 0;
		}else if(sw > z_mt_n.sc_n.y_scroll_n.get_max() - z_mt_n.sc_n.y_scroll_n.get_large() + 1){
			sw			= z_mt_n.sc_n.y_scroll_n.get_max() - z_mt_n.sc_n.y_scroll_n.get_large() + 1;
		}
		if(record_start_cnt == sw + 1){
			return;
		}
		// With sw_ii 2 in START mode, Left is sent first, before the view moves.
		if(sw_ii == 2 && z_n.equal_b(now_kind_s,"START")){
			main_v(Keys.Left,false,1);
		}
		record_start_cnt	= sw + 1;
		// sw_y_scroll 1 only shifts the view of a form taller than the desktop. The other branch
		// pages through records and refills the form. record_start_cnt 21 with form_max 10 gives
		// page_now 3 and line_now 1.
		if(sw_y_scroll == 1){
			z_mt_n.sc_n.y_scroll_n.set_value_v(scroll_y_offset = sw);
			z_mt_n.form_n.repaint_v();
		}else{
			// A nonzero sw_ii also moves the current record to the top row.
			if(sw_ii != 0){
				record_cnt	= record_start_cnt;
				line_cnt	= column_cnt = 1;
			}
			sql_cnt_ix[0]	= (record_start_cnt-1) * sql_column_cnt_ix[0];
			if(1 >= form_max){
				page_now	= record_start_cnt;
			}else{
				page_now	= record_start_cnt / form_max + 1;
			}
			line_now		= record_start_cnt - form_max * (page_now - 1);
			form_data_b(1);
			display_page_v();
			z_mt_n.sc_n.y_scroll_n.set_value_v(sw);
		}
	}
	/// <summary>
	/// Fills a column_occurs × line_occurs grid of slots, one record per slot. sql is the record's
	/// 1-based number and kind_sql is its first index in the flat sql0_a. The now_* state, line and
	/// column are saved because sections and display_v change them.
	/// </summary>
	public bool form_data_b(int sw_ii) {		// 25.01.18 form_data_b-K
		int source,j,i,j2;
		int kind_sql	= sql_cnt_ix[0];
		int sql			= form_max * (page_now - 1) + line_now;
		int msg			= -1;
		string kind_org	= now_kind_s;
		int cnt_org		= now_cnt;
		int line_org	= line;
		int column_org	= column;
		ArrayList a_org	= new ArrayList(now_a);
		z_n.page_sw_s	= "";
		j				= column = 0;
		for(; column_occurs > j; j++){
			line	= line_start;
			for(i = 0; line_occurs > i; i++){
				// In INPUT mode, a 10-wide status text is shown for each slot. It comes from the
				// msg_a cache, or is worked out as -1 (blank, past record_max), -2 (empty) or
				// txt_xx_1 (cancel column not empty), and is then cached in slot order.
				if(z_n.equal_b(program_s,"INPUT")){
					if(sw_ii == 0){
						msg	= -1;
					}else if(z_n.count(msg_a) > sql){
						msg	= (int)z_n.get_n(msg_a,sql);
					}else if(cancel == -1 || kind_sql+cancel >= z_n.count(sql0_a) || z_n.equal_b((string)z_n.get_n(sql0_a,kind_sql+cancel),"")){
						if(record_max < sql){
							msg	= -1;
						}else{
							msg	= -2;
						}
					}else{
						msg	= z_mt_n.txt_xx_1;
					}
					display_v(0 <= msg ? z_n.substring_s((string)z_n.get_n(z_n.lang_a,msg),1) : "",line+((ii_data_l)z_n.get_n(data_a,0)).line,1+column,10,'L');
					if(z_n.count(msg_a) <= sql){
						z_n.add_v(msg_a,msg);
					}
					display_v("",line+((ii_data_l)z_n.get_n(data_a,0)).line,column+12,1,'W');
				}
				if(z_n.equal_b(program_s,"OUTPUT") && CONTROL_IX[C_0] != 0){
					display_v("",line+((ii_data_l)z_n.get_n(data_a,0)).line,column+1,1,'W');			// 20.04.20
				}
				for(j2 = 1; z_n.count(data_a) > j2; j2++){
					w_data_n	= (ii_data_l)z_n.get_n(data_a,j2);
					// A field is blanked when sw_ii is 0, the column lies past the result, sql0_a
					// is too short, or the slot is past record_max with no message. source tells
					// display_v which case held.
					if(sw_ii == 0 || sql_column_cnt_ix[0] < j2 || z_n.count(sql0_a) < kind_sql+j2 || (record_max < sql && 0 > msg)){
						w_data_n.data_s	= "";
						source	= 0;
					}else{
						w_data_n.data_s	= (string)z_n.get_n(sql0_a,kind_sql+j2-1);
						source	= 1;
					}
					if(w_data_n.mark2_c != 'N' && w_data_n.length0 != 0) {
						display_v(source,w_data_n,line,column);
					}
				}
				// The SQL section and colouring run only for slots that hold a real record.
				if(sw_ii != 0 && record_max >= sql){
					if(section("SQL",SQL) != 0){
						return false;
					}
					now_kind_s	= "SQL";
					if(section_color() != 0){
						return false;
					}
				}
				kind_sql	+= sql_column_cnt_ix[0];
				sql++;
				line	+= line_offset;
			}	// for_i
			column	+= column_offset;
		}	// for_j
		now_kind_s		= kind_org;
		now_cnt			= cnt_org;
		now_a			= a_org;
		line			= line_org;
		column			= column_org;
		return true;
	}
	private bool data_set_b(ii_zz_l s_ni) {
		return data_set_b(s_ni,0);
	}
	private bool data_set_b(ii_zz_l s_ni,int sw_ii) {
		ii_zz_l x	= new ii_zz_l();
		// Splits on tabs and expands the text. Mode 2 also trims, and any nonzero mode cuts
		// spaces. A result starting with $ is looked up through get_data_b, and the result is
		// upper-cased.
		z_n.prog_word_b(s_ni,"\t");
		z_mt_n.edit_b(s_ni,s_ni.s);
		if(sw_ii != 0){
			if(sw_ii == 2){
				s_ni.s	= z_n.trim_s(s_ni.s);
			}
			z_mt_n.space_cut_v(s_ni);
		}
		if(z_n.equal_b(s_ni.s,"")){
			return true;
		}
		if(!z_mt_n.edit_b(s_ni,s_ni.s)){
			return false;
		}
		if(z_n.equal_b(s_ni.s,"")){
			return true;
		}
		if(z_n.get_c(s_ni.s,0) == '$' && !get_data_b(s_ni,x,s_ni.s)){
			return false;
		}
		s_ni.s	= z_n.upper_s(s_ni.s);
		return true;
	}
	public void data_save_v(string s_si) {
		ArrayList v		= z_n.equal_b(s_si,"SET") ? set_a : data_a;
		// A DATA snapshot first resets every brush to its original and re-colours, so the saved
		// state starts from the defaults.
		if(z_n.equal_b(s_si,"DATA")){				// 07.10.17
			for(int i = 0; z_n.count(data_a) > i; i++){
				((ii_data_l)z_n.get_n(data_a,i)).Brush_n		= (Brush)((ii_data_l)z_n.get_n(data_a,i)).org_Brush_n.Clone();
			}
			section_color();
		}
		for(int i = 0; z_n.count(v) > i; i++){
			((ii_data_l)z_n.get_n(v,i)).data_save_s	= ((ii_data_l)z_n.get_n(v,i)).data_s;
			((ii_data_l)z_n.get_n(v,i)).save_Brush_n	= (Brush)((ii_data_l)z_n.get_n(v,i)).Brush_n.Clone();
		}
	}
	public void data_cancel_v(string s_si) {
		ArrayList v		= z_n.equal_b(s_si,"SET") ? set_a : data_a;
		int	i;
		// Restores from index 1, so the first item keeps its current value, then redraws each
		// restored item.
		for(i = 1; z_n.count(v) > i; i++){
			((ii_data_l)z_n.get_n(v,i)).data_s		= ((ii_data_l)z_n.get_n(v,i)).data_save_s;
			((ii_data_l)z_n.get_n(v,i)).Brush_n		= (Brush)((ii_data_l)z_n.get_n(v,i)).save_Brush_n.Clone();
			display_v(2,(ii_data_l)z_n.get_n(v,i),now_kind_s);
		}
		section_color();
	}
	public bool end_b() {
		if(section("END",END) != 0){
			return false;
		}
		return true;
	}
	public bool exit_b(string s_si,string cmd_si) {
		// Searches the current list from now_cnt. A match only counts at another position, except
		// under EXIT, which also accepts the current one.
		if(z_n.equal_b(now_kind_s,"SET","DATA","START")){
			find_name_i	= now_cnt;
			if(find_name_b(s_si,now_a) && (find_name_i != now_cnt || z_n.equal_b(cmd_si,"EXIT"))){	// 15.04.18 find_name_i != now_cnt
				exit_cnt	= find_name_i;
				return true;
			}
		}
		z_n.err_s	= "not found (data name) "+cmd_si+"["+s_si+"]";
		return false;
	}
	/// <summary>
	/// Search order is DATA (from index 1), then SET, WORK and TABLE (each from 0). The first match
	/// wins, and find_name_kind_s names the list it came from.
	/// </summary>
	public bool find_name_b(string s_si) {
		find_name_i		= 1;
		find_name_kind_s= "DATA";
		if(find_name_b(s_si,data_a)){
			return true;
		}
		find_name_i		= 0;
		find_name_kind_s= "SET";
		if(find_name_b(s_si,set_a)){
			return true;
		}
		find_name_i		= 0;
		find_name_kind_s= "WORK";
		if(find_name_b(s_si,work_a)){
			return true;
		}
		find_name_i		= 0;
		find_name_kind_s= "TABLE";
		if(find_name_b(s_si,table_a)){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Starts at find_name_i with the name upper-cased. A miss sets the index to -1 and the found
	/// item to null.
	/// </summary>
	public bool find_name_b(string s_si,ArrayList a_ai) {
		s_si	= z_n.upper_s(s_si);
		while(z_n.count(a_ai) > find_name_i){
			if(z_n.equal_b(((ii_data_l)z_n.get_n(a_ai,find_name_i)).name_s,s_si)){
				find_name_data_n	= (ii_data_l)z_n.get_n(a_ai,find_name_i);
				return true;
			}
			find_name_i++;
		}
		find_name_i			= -1;
		find_name_data_n	= null;
		return false;
	}
	public int offset_x_i(int line_ii) {
		// Only lines below click_set_bottom scroll sideways. Lines above stay fixed.
		if(sw_x_scroll == 1 && line_ii > click_set_bottom){
			return scroll_x_offset;
		}
		return 0;
	}
	public int offset_y_i(int line_ii,int column_ii) {
		if(sw_y_scroll == 1 && line_ii >= scroll_y_line_top){
			return scroll_y_offset;
		}
		return 0;
	}
	/// <summary>
	/// The name must match exactly, without upper-casing. The type is the first character of
	/// type1_s, or ' ' when that is empty.
	/// </summary>
	public bool set_data_data_b(string name_si,ArrayList a_ai) {
		for(int i = 0; z_n.count(a_ai) > i; i++){
			if(z_n.equal_b(((ii_data_l)z_n.get_n(a_ai,i)).name_s,name_si)){
				set_data_data_n	= (ii_data_l)z_n.get_n(a_ai,i);
				set_data_data_s	= set_data_data_n.data_s;
				set_data_type_c	= 1 <= z_n.length(set_data_data_n.type1_s) ? z_n.get_c(set_data_data_n.type1_s,0) : ' ';
				return true;
			}
		}
		set_data_data_n	= null;		// 06.09.17
			set_data_data_s	= "";
			set_data_type_c	= ' ';
		return false;
	}
	public string func_date_s(string si,int sw_date) {
		if(sw_date == 1){
			return si;
		}else{
			// Wraps the value in the database date pieces. With date2 set and date3 empty, this
			// gives date1 + si + date2 + si + date4.
			return z_mt_n.db_n.date1_s + si + (!z_n.equal_b(z_mt_n.db_n.date2_s,"") ? z_mt_n.db_n.date2_s + si : "") + (!z_n.equal_b(z_mt_n.db_n.date3_s,"") ? z_mt_n.db_n.date3_s + si : "") + z_mt_n.db_n.date4_s;
		}
	}
	public string get_data_s(string s_si) {
		ii_zz_l x	= new ii_zz_l();
		ii_zz_l y	= new ii_zz_l();
		if(get_data_b(x,y,s_si,0)){
			return x.s;
		}
		return "";
	}
	public bool get_data_b(ii_zz_l s_ni,ii_zz_l type_c_ni,string s_si) {
		return get_data_b(s_ni,type_c_ni,s_si,0);
	}
	public bool get_data_b(ii_zz_l s_ni,ii_zz_l type_c_ni,string s_si,int sw_ii) {
		if(get_data_b(s_ni,type_c_ni,"",s_si,sw_ii)){
			return true;
		}
		// When the plain lookup fails, a retry with the $ prefix is made only outside program kind
		// T, for names not starting with one of the listed signs, and only when more than one
		// program is listed.
		if(z_mt_n.program_c == 'T' || z_n.equal_b(z_n.get_c(s_si,0),'$','%','_','#','!','@','^',' ')){
			return false;
		}
		return z_n.count(z_mt_n.program_list_n.a) > 1 && get_data_b( s_ni,type_c_ni,"$",s_si,sw_ii);
	}
}
