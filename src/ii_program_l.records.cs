using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Data.Common;

public partial class ii_program_l
{
	private bool set_table_b()
	{
		if( z_n.starts_with_b(table_alias_s,"S") )
		{
			z_n.err_s = "bad (alias name S..) (" + table_alias_s + ")";
			return(false);
		}
	
		if( z_n.equal_b(table_alias_s,"") )
			table_alias_s = "X1";
		
		z_n.add_v( join_alias_my_a,table_alias_s );
		z_n.add_v( join_alias_other_a,"" );
		z_n.add_v( join_a,"FROM " + table_s + " " + table_alias_s );
		z_n.add_v( keep_alias_a,table_alias_s );
		z_n.add_v( keep_table_a,table_s );

		if( 0 != z_mt_n.sql_n.set_table( table_a,"&" + table_alias_s,z_mt_n.edit_s(table_s),z_n.inp_out_s,0) )
			return(false);

		if( z_n.equal_b( z_mt_n.sql_n.z_value_sx[0],"0" ) )
			z_mt_n.set_name_data_b( z_n.sw_a,"Z_CANCEL_WHERE","-" );

		return(true);
	}

	public void form_high_v( int i_ii )
	{
		if( 0 == CONTROL_IX[C_HIGH] )
			if( z_mt_n.form_y_desktop < i_ii ) {
				form_y_max = z_mt_n.form_y_desktop;
				sw_resize_b = true;
			} else {
				form_y_max = i_ii;
				sw_resize_b = true;
				return;
			}
		
		sw_y_scroll = 1;
	}

	public void form_width_v( int i_ii )
	{
		if( 0 == CONTROL_IX[C_WIDTH] )
			if( z_mt_n.form_x_desktop < i_ii ) {
				form_x_max = z_mt_n.form_x_desktop;
				sw_resize_b = true;
			} else {
				form_x_max = i_ii;
				sw_resize_b = true;
				return;
			}

		sw_x_scroll = 1;
		form_right_max = i_ii;
	}

	private void form_display_v( int begin_ii,int end_ii,int line_ii )
	{
		for( i = 0; z_n.count(form_data_a) > i; i++ )
			if( ((ii_data_l)z_n.get_n(form_data_a,i)).line >= begin_ii && ((ii_data_l)z_n.get_n(form_data_a,i)).line <= end_ii )
				display_v( ((ii_data_l)z_n.get_n(form_data_a,i)).data_s,line_ii + ((ii_data_l)z_n.get_n(form_data_a,i)).line,((ii_data_l)z_n.get_n(form_data_a,i)).column,z_n.form_length(((ii_data_l)z_n.get_n(form_data_a,i)).data_s),'N' );
	}

	public void begin2_v()
	{
		line =  line_offset + (0 < line_start ? line_start - 1 : 0);

		if( 0 != section( "BEGIN",BEGIN ) ) {
			z_mt_n.sw_err = z_n.SW_ABORT;
			return;
		}

		if( -2 == z_n.sw_program )
			return;

		if( 0 <= z_n.sw_program && z_n.sw_program != z_n.count(z_mt_n.program_list_n.a) )
			return;

		if( 'M' == z_mt_n.program_c || z_n.equal_b(program_s,"NOT") ) {
			begin_data_v();
			data_save_v("DATA");
		} else {
			if( 0 == set_start )
				display_v( 0,((ii_data_l)z_n.get_n(set_a,0)) ,"SET" );

			begin_set_b(1);
		}

		main_v( 0 == CONTROL_IX[C_BEGIN_ENTER] && ( z_n.equal_b(program_s,"NOT") || 1 == z_n.count(z_mt_n.program_list_n.a) || -1 != set_input_end_cnt ) ? Keys.None : Keys.Enter,false,0 );
	}

	private void begin_data_v()
	{
		now_kind_s = "DATA";
		now_cnt = data_start;
		keyboard_start_cnt = -1;
		now_a = data_a;
		line =  line_offset + (0 < line_start ? line_start - 1 : 0);
		column = column_offset;
	}

	private void begin_set_b( int start_ii )
	{
		now_kind_s = "SET";
		now_cnt = start_ii;
		keyboard_start_cnt = -1;
		now_a = set_a;
		keyboard_cnt = set_input_start;
		line = column = 0;
		data_save_v( "SET" );
	}

	private string update_s( string s_si )
	{
		string name_s = "";

		if( !z_n.equal_b(s_si,"CANCEL") )
			name_s = sql_data_all_s( ",",' ',1,s_si );

		if( z_n.equal_b(s_si,"CHANGE") && z_n.equal_b(name_s,"") ) {
			sw_msg = z_mt_n.txt_ng_same;
			return("");
		}

		return( "UPDATE " + table_edit_s + " SET " + ( z_n.equal_b(s_si,"CANCEL") ? "" : name_s + program_name_data_sep_s ) + z_mt_n.z_update_s(s_si,"","") + " WHERE " + sql_data_all_s(" AND ",'K',1,"") );
	}

	private int program_change( int sw_ii )
	{
		int cnt_i,sql_cnt_i;
		int ret_i = 0;

		if( z_n.equal_b(program_s,"INPUT") && 0 == sw_ii ) {
			sql_cnt_i = 1;
			for( cnt_i = 1; cnt_i < z_n.count(data_a); cnt_i++ ) {
				if( ' ' != ((ii_data_l)z_n.get_n(data_a,cnt_i)).mark1_c )
					continue;
				if( !((ii_data_l)z_n.get_n(data_a,cnt_i)).compare_save_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,sql_cnt_i++),z_n) ) {
					sw_msg = z_mt_n.txt_ng_data;
					return(1);
				}
			}
		}

		sw_msg = -1;
		string up_name_s = update_s("CHANGE");

		if( -1 != sw_msg ) {
			if( 0 == sw_ii )
				return(1);
		} else ret_i = z_mt_n.sql_n.sql_usr( up_name_s,z_n.inp_out_s );

		if( 0 == ret_i )
			sw_msg = z_mt_n.txt_ok_3;
		else sw_msg = z_mt_n.txt_ng_xxxx;

		return( ret_i );
	}

	private int program_cancel()
	{
		int ret_i = z_mt_n.sql_n.sql_usr( update_s("CANCEL") ,z_n.inp_out_s );

		if( 0 == ret_i )
			sw_msg = z_mt_n.txt_ok_1;
		else sw_msg = z_mt_n.txt_ng_xxxx;

		return(ret_i);

	}

	private int program_add_v()
	{
		int ret_i;
		string up_name_s;

		if( 0 == z_n.db_record_cnt )
			up_name_s = "INSERT INTO " + table_edit_s + "(" + program_name_key_s + program_name_data_sep_s + program_name_data_s + "," + z_mt_n.z_insert_name_s() + ")VALUES(" + sql_data_all_s(",",'K',0,"") + program_name_data_sep_s + sql_data_all_s(",",' ',0,"") + "," + z_mt_n.z_insert_value_s() + ")";
		else up_name_s = update_s("ADD");

		ret_i = z_mt_n.sql_n.sql_usr( up_name_s,z_n.inp_out_s );
		if( 0 == ret_i )
			sw_msg = z_mt_n.txt_ok_2;
		else sw_msg = z_mt_n.txt_ng_xxxx;

		return(ret_i);
	}

	private int program_i( int sw_ii,string real_test_si )
	{
		const int DB_BEFORE = 1;
		const int DB_MAIN = 2;
		const int DB_AFTER = 3;
		const int DB_END = 4;
		const int DB_OK = 5;
		const int DB_SQL_ERROR = 6;
		const int DB_TRANSACTION_SQL_ERROR = 7;

		int ret_i,state_i;
		string mode_s;

		mode_s = ((ii_data_l)z_n.get_n(data_a,0)).data_s;

		z_n.err_s = "";
		z_n.real_test_s = real_test_si;

		if( modori_prog > 0 ) {
			if( z_n.starts_with_b(modori_now_kind_s,"STOP_BEFORE") )
				state_i = DB_BEFORE;
			else state_i = DB_END;
		} else state_i = 0;

		if( 0 == state_i )
			if( z_n.equal_b(((ii_data_l)z_n.get_n(etc_a,STOP_BEFORE)).section1_s,"") && z_n.equal_b(((ii_data_l)z_n.get_n(etc_a,STOP_BEFORE)).section2_s,"") )
				state_i = DB_MAIN;
			else if( 0 != z_mt_n.sql_n.sql_usr( "BEGIN TRANSACTION",z_n.inp_out_s ) )
				state_i = DB_TRANSACTION_SQL_ERROR;
			else sw_tran = 1;

		if( DB_BEFORE >= state_i )
			if( 0 != section( "STOP_BEFORE",STOP_BEFORE ) ) {
				sw_msg = z_mt_n.txt_ng_xxxx;
				state_i = DB_TRANSACTION_SQL_ERROR;
			} else {
				if( -2 == z_n.sw_program )
					return(0);

				z_n.real_test_s = real_test_si;
			}

		if( DB_MAIN >= state_i ) {
			for( ; ; ) {
				if( z_n.equal_b(table_s,"") || z_n.equal_b(program_name_key_s,"") || 0 != CONTROL_IX[C_PROGRAM] )
				{state_i = DB_AFTER;break;}

				if( 0 != CONTROL_IX[C_1_PROGRAM] && z_n.equal_b(mode_s,"1") )
				{state_i = DB_AFTER;break;}

				if( 0 != CONTROL_IX[C_2_PROGRAM] && z_n.equal_b(mode_s,"2") )
				{state_i = DB_AFTER;break;}

				if( 0 != CONTROL_IX[C_3_PROGRAM] && z_n.equal_b(mode_s,"3") )
				{state_i = DB_AFTER;break;}

				if( z_n.equal_b(mode_s,"3","2","1") )
					z_mt_n.trace_v(0,"*==(PROGRAM(" + mode_s + ")[" + z_n.real_test_s + "])==*");

				if( 0 == sw_tran )
					if( 0 != z_mt_n.sql_n.sql_usr( "BEGIN TRANSACTION",z_n.inp_out_s ) )
					{state_i = DB_TRANSACTION_SQL_ERROR;break;}

				sw_tran = 1;
				if( 0 != z_mt_n.sql_n.sql_usr( get_sql_select_s("Z_CANCEL" + ( z_n.equal_b(mode_s,"3") && !z_n.equal_b(program_name_data_s,"") ? "," + program_name_data_s : "" ),1),z_n.inp_out_s ) )
					if( 0 == sw_ii )
					{state_i = DB_TRANSACTION_SQL_ERROR;break;}

				if( z_n.equal_b(mode_s,"2") ) {
					if( 0 != z_n.db_record_cnt && 0 < z_n.count(z_mt_n.sql_n.sql_a) && z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,0),"") )
						if( 0 == sw_ii ) {
							sw_msg = z_mt_n.txt_ng_find;
							state_i = DB_SQL_ERROR;
							break;
						}
				} else {
					if( z_n.equal_b( 0,z_n.db_record_cnt,z_n.count(z_mt_n.sql_n.sql_a) ) ) {
						if( 0 == sw_ii ) {
							sw_msg = z_mt_n.txt_ng_none;
							state_i = DB_SQL_ERROR;
							break;
						}

						if( z_n.equal_b(mode_s,"1") ) {
							state_i = DB_AFTER;
							break;
						}

						if( z_n.equal_b(mode_s,"3") )
							mode_s = "2";
						else mode_s = "";
					} else if( !z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,0),"") ) {
						if( 0 == sw_ii ) {
							sw_msg = z_mt_n.txt_ng_1;
							state_i = DB_SQL_ERROR;
							break;
						}

						if( z_n.equal_b(mode_s,"1") ) {
							state_i = DB_AFTER;
							break;
						}

						if( z_n.equal_b(mode_s,"3") )
							mode_s = "2";
						else mode_s = "";
					}
				}

				if( z_n.equal_b(mode_s,"3") )
					ret_i = program_change( sw_ii );
				else if( z_n.equal_b(mode_s,"1") )
					ret_i = program_cancel();
				else if( z_n.equal_b(mode_s,"2") )
					ret_i = program_add_v();
				else ret_i = 0;

				if( 0 != ret_i )
				{state_i = DB_SQL_ERROR;break;}
				break;
			}
		}

		if( DB_AFTER >= state_i ) {
			if( z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"2") )
				sw_msg = z_mt_n.txt_ok_2;
			else if( z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"3") )
				sw_msg = z_mt_n.txt_ok_3;
			else if( z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"1") )
				sw_msg = z_mt_n.txt_ok_1;
			else if( z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"0") )
				sw_msg = z_mt_n.txt_ok_0;

			if( z_n.equal_b(((ii_data_l)z_n.get_n(etc_a,STOP_AFTER)).section1_s,"") && z_n.equal_b(((ii_data_l)z_n.get_n(etc_a,STOP_AFTER)).section2_s,"") )
				state_i = DB_OK;
			else if( sw_tran == 0 && 0 != z_mt_n.sql_n.sql_usr( "BEGIN TRANSACTION",z_n.inp_out_s ) )
				state_i = DB_TRANSACTION_SQL_ERROR;
			else sw_tran = 1;
		}

		if( DB_END >= state_i )
			if( 0 != section( "STOP_AFTER",STOP_AFTER ) ) {
				sw_msg = z_mt_n.txt_ng_xxxx;
				state_i = DB_TRANSACTION_SQL_ERROR;
			} else {
				if( -2 == z_n.sw_program )
					return(0);

				z_n.real_test_s = real_test_si;
			}

		if( DB_OK >= state_i ) {
			if( 1 == sw_tran ) {
				if( 0 != z_mt_n.sql_n.sql_usr( "COMMIT TRANSACTION",z_n.inp_out_s ) ) {
					sw_msg = z_mt_n.txt_ng_xxxx;
					state_i = DB_TRANSACTION_SQL_ERROR;
				} else sw_tran = 0;
			}

			if( DB_OK >= state_i ) {
				data_to_sql0_v();
				return(0);
			}
		}

		if( DB_SQL_ERROR >= state_i )
			if( z_n.equal_b(z_n.err_s,"") )
				z_n.err_s = z_n.substring_s( (string)z_n.get_n(z_n.lang_a,sw_msg),1 );

		if( 1 == sw_tran ) {
			z_mt_n.sql_n.sql_usr( "ROLLBACK TRANSACTION",z_n.inp_out_s );
			sw_tran = 0;
		}

		data_to_sql0_v();
		return(1);
	}

	private void data_to_sql0_v()
	{
		int cnt_i,ii;

		if( z_n.equal_b(program_s,"INPUT") ) {
			ii = (record_cnt-1) * sql_column_cnt_ix[0];

			for( cnt_i = 1; sql_column_cnt_ix[0] >= cnt_i && z_n.count(data_a) > cnt_i; cnt_i++, ii++ )
				z_n.set_v( sql0_a,ii,((ii_data_l)z_n.get_n(data_a,cnt_i)).data_s );
		}
	}

	private bool run_sql_b()
	{
		int ret_i;
		int v2_i = 0;
		ii_zz_l sql_zz_n = new ii_zz_l();
		string sql_select_s = "";

		where_and_s = "WHERE";
		order_by_s = "ORDER BY ";
		group_by_s = "GROUP BY ";

		z_n.sql_limit = sql_limit_org;
		sql_limit_org = 0;
		z_n.err2_s = "SQL=";
		z_n.err21_s = "";

		z_mt_n.trace_v( 0,"*=(" + z_n.to_string_s(z_n.count(z_mt_n.program_list_n.a)) + ",SQL=)=*" );

		if( !z_mt_n.edit_b( sql_zz_n,sql_s ) ) {
			z_mt_n.sw_err = z_n.SW_ERROR;
			return(false);
		}

		int o = 0;
		for( ; ; ) {
			ret_i = z_n.index( sql_zz_n.s,z_n.new_line_s(),v2_i );
			if( -1 != ret_i ) {
				sql_select_s += z_n.substring_s( sql_zz_n.s,v2_i,ret_i-v2_i+z_n.length(z_n.new_line_s()) );
				for( ; ; ) {
					if( z_n.starts_with_b(z_n.substring_s( sql_zz_n.s,ret_i ),z_n.new_line_s()) ) {
						ret_i += z_n.length(z_n.new_line_s());
						if( ret_i >= z_n.length(sql_zz_n.s) ) {
							o = 1;
							break;
						}
					} else break;
				}
				if( 1 == o) {
					break;
				}
				v2_i = ret_i;
			} else {
				sql_select_s += z_n.substring_s( sql_zz_n.s,v2_i );
				break;
			}
		}

		sql_cnt_ix[0] = 0;
		if( 0 == output_record_cnt ) {
			display_time_v();
			display_msg_v( (string)z_n.get_n(z_n.lang_a,z_mt_n.txt_run) );
			if( z_n.equal_b( CONTROL_IX[C_RESTORE_DB],1 ) ) {
				z_mt_n.restore_db_s = restore_db_s;
			}
			if( 0 != z_mt_n.sql_n.sql_sel( sql0_a,sel_s,sel_test_s,sql_select_s ) )
				if( 0 == CONTROL_IX[C_ERROR_SQL] )
					z_mt_n.sw_err = z_n.SW_ABORT;
				else z_mt_n.sw_err = z_n.SW_ERROR;
		} else {
			z_n.db_record_cnt = output_record_cnt;
			z_n.db_column_cnt = output_column_cnt;
			z_n.db_affected_cnt = 0;
			z_n.db_cancel = -1;
		}

		display_msg_v( "" );

		if( z_n.SW_OFF != z_mt_n.sw_err )
			return(false);

		sql_record_cnt_ix[0] = z_n.db_record_cnt;
		sql_column_cnt_ix[0] = z_n.db_column_cnt;
		z_n.sql_count_123 = z_n.db_affected_cnt;

		page_now = 1;
		line_now = 1;

		page_max = z_n.db_record_cnt / form_max;

		z_n.clear_v(msg_a);
		z_n.add_v(msg_a,0);

		cancel = z_n.db_cancel;
		record_cnt = record_start_cnt = 1;
		if( 0 != z_n.db_record_cnt % form_max )
			page_max ++;

		record_down_limit = record_limit = record_max = z_n.db_record_cnt;

		ret_i = form_max - record_max % form_max;

		record_limit += ret_i;
		line_cnt = column_cnt = 1;

		if( z_n.equal_b( program_s,"INPUT" ) && CONTROL_IX[C_2] == 0 && 0 == CONTROL_IX[C_MAX] ) {
			record_limit += form_max;
			record_down_limit = record_limit;
			page_max ++;

			if( 1 > ret_i ) {
				record_limit ++;
				page_max ++;
			}

			v2_i = form_max * sql_column_cnt_ix[0] * 3;
			for( ret_i = 0; v2_i > ret_i; ret_i++ )
				z_n.add_v( sql0_a,"" );
		}

		if( !form_data_b(1) )
			return(false);

		if( z_n.equal_b(page_s,"") )
			page_s = "PAGE";

		y_largechange = 2 > page_max ? 1 : form_max;
		y_maximum = (1 > page_max ? 1 : page_max) * y_largechange - 1;
		z_mt_n.sc_n.y_scroll_n.set_max_large_v( y_maximum,y_largechange );

		return(true);
	}

	public void scroll_x_page_down_v()
	{
		scroll_x_check_b( scroll_x_offset + form_x_max + 1 );
	}

	public void scroll_x_page_up_v()
	{
		scroll_x_v( scroll_x_offset - form_x_max - 1 );
	}

	public void scroll_x_line_down_v()
	{
		scroll_x_check_b( scroll_x_offset + 1 );
	}

	public void scroll_x_line_up_v()
	{
		scroll_x_v( scroll_x_offset - 1 );
	}

	public void scroll_x_check_b( int i_ii )
	{
		if( scroll_x_offset + form_x_max + 1 <= z_mt_n.sc_n.x_scroll_n.get_max() ) {
			int max_i = z_mt_n.sc_n.x_scroll_n.get_max() - form_x_max;
			scroll_x_v( i_ii < max_i ? i_ii : max_i );
		}
	}

	public void scroll_x_v( int i_ii )
	{
		if( 0 == sw_x_scroll )
			return;

		if( 0 > i_ii )
			i_ii = 0;
		else if( z_mt_n.sc_n.x_scroll_n.get_max() < i_ii  )
			i_ii = z_mt_n.sc_n.x_scroll_n.get_max();

		if( i_ii != scroll_x_offset ) {
			z_mt_n.sc_n.x_scroll_n.set_value_v( scroll_x_offset = i_ii );
			paint_list_n.on_paint_v(z_n,z_mt_n);
		}
	}

	public void scroll_y_page_down_v(int sw_ii)
	{
		scroll_y_v( record_start_cnt + form_max,sw_ii );
	}

	public void scroll_y_page_up_v(int sw_ii)
	{
		scroll_y_v( record_start_cnt - form_max,sw_ii );
	}

	public void scroll_y_line_down_v(int sw_ii)
	{
		scroll_y_v( record_start_cnt + 1,sw_ii );
	}

	public void scroll_y_line_up_v(int sw_ii)
	{
		scroll_y_v( record_start_cnt - 1,sw_ii );
	}

	public void scroll_y_v( int i_ii,int sw_ii )
	{
		if( 0 == sw_y_scroll || 0 == z_mt_n.sc_n.y_scroll_n.get_max() )
			return;

		if( 1 > i_ii )
			i_ii = 1;

		int v_i = i_ii - 1;
		if( 0 > v_i )
			v_i = 0;
		else if( v_i > z_mt_n.sc_n.y_scroll_n.get_max()-z_mt_n.sc_n.y_scroll_n.get_large()+1 )
			v_i = z_mt_n.sc_n.y_scroll_n.get_max()-z_mt_n.sc_n.y_scroll_n.get_large()+1;

		if( record_start_cnt == v_i + 1 )
			return;

		if( 2 == sw_ii && z_n.equal_b( now_kind_s,"START" ) ) {
			main_v(Keys.Left,false,1);
		}
		record_start_cnt = v_i + 1;

		if( 1 == sw_y_scroll ) {
			z_mt_n.sc_n.y_scroll_n.set_value_v( scroll_y_offset = v_i );
			z_mt_n.form_n.repaint_v();
		} else {
			if( 0 != sw_ii ) {
				record_cnt = record_start_cnt;
				column_cnt = line_cnt = 1;
			}
			sql_cnt_ix[0] = (record_start_cnt-1) * sql_column_cnt_ix[0];
			if( 1 >= form_max )
				page_now = record_start_cnt;
			else page_now = ( record_start_cnt - 1 ) / form_max + 1;
			line_now = record_start_cnt - form_max * ( page_now - 1 );
			form_data_b(1);
			display_page_v();
			z_mt_n.sc_n.y_scroll_n.set_value_v(v_i);
		}
	}

	public bool form_data_b( int sw_ii )
	{
		int cnt_i,i,j,show_i;
		int sql_cnt_i = sql_cnt_ix[0];
		int cnt2_i = form_max * ( page_now - 1 ) + line_now;
		int cnt_msg_i = -1;

		string now_kind_s_save;
		int now_cnt_save;
		int line_save,column_save;
		ArrayList now_a_save = new ArrayList((ICollection)now_a);

		now_kind_s_save = now_kind_s;
		now_cnt_save = now_cnt;
		line_save = line;
		column_save = column;

		z_n.page_sw_s = "";
		column = 0;
		for( cnt_i = 0; column_occurs > cnt_i; cnt_i++, column += column_offset ) {
			line = line_start;
			for( j = 0; line_occurs > j; j++, line += line_offset ) {

				if( z_n.equal_b(program_s,"INPUT") ) {
					if( 0 == sw_ii )
						cnt_msg_i = -1;
					else if( z_n.count(msg_a) > cnt2_i )
						cnt_msg_i = (int)z_n.get_n(msg_a,cnt2_i);
					else {
						if( -1 == cancel || sql_cnt_i+cancel >= z_n.count(sql0_a) || z_n.equal_b( (string)z_n.get_n(sql0_a,sql_cnt_i+cancel),"" ) )
							if( record_max < cnt2_i )
								cnt_msg_i = -1;
							else cnt_msg_i = -2;
						else cnt_msg_i = z_mt_n.txt_xx_1;
					}

					display_v( 0 > cnt_msg_i ? "" : z_n.substring_s( (string)z_n.get_n(z_n.lang_a,cnt_msg_i),1 ),line+((ii_data_l)z_n.get_n(data_a,0)).line,1+column,10,'L' );
					if( !(z_n.count(msg_a) > cnt2_i) )
						z_n.add_v( msg_a,cnt_msg_i );
					display_v( "",line+((ii_data_l)z_n.get_n(data_a,0)).line,column+12,1,'W' );
				}

				if( z_n.equal_b(program_s,"OUTPUT") && 0 != CONTROL_IX[C_0] )
					display_v( "",line+((ii_data_l)z_n.get_n(data_a,0)).line,column+1,1,'W' );

				for( i = 1; z_n.count(data_a) > i; i++ ) {
					w_data_n = (ii_data_l)z_n.get_n(data_a,i);
					if( 0 == sw_ii || sql_column_cnt_ix[0] < i || z_n.count(sql0_a) < sql_cnt_i + i || record_max < cnt2_i && 0 > cnt_msg_i ) {
						w_data_n.data_s = "";
						show_i = 0;
					} else {
						w_data_n.data_s = (string)z_n.get_n(sql0_a,sql_cnt_i+i-1);
						show_i = 1;
					}

					if( 'N' != w_data_n.mark2_c && 0 != w_data_n.length0 )
						display_v( show_i,w_data_n,line,column );
				}

				if( 0 != sw_ii && record_max >= cnt2_i ) {
					if( 0 != section( "SQL",SQL ) )
						return(false);
					now_kind_s = "SQL";

					if( 0 != section_color() )
						return(false);
				}
				sql_cnt_i += sql_column_cnt_ix[0];
				cnt2_i ++;
			}
		}

		now_kind_s = now_kind_s_save;
		now_cnt = now_cnt_save;
		now_a = now_a_save;
		line = line_save;
		column = column_save;

		return(true);
	}

	private bool data_set_b( ii_zz_l s_ni )
	{
		return(data_set_b( s_ni,0 ));
	}

	private bool data_set_b( ii_zz_l s_ni, int sw_ii )
	{
		ii_zz_l sub_w_n = new ii_zz_l();

		z_n.prog_word_b( s_ni,"\t" );
		z_mt_n.edit_b( s_ni,s_ni.s );

		if( 0 != sw_ii ) {
			if( 2 == sw_ii )
				s_ni.s = z_n.trim_s( s_ni.s );
			z_mt_n.space_cut_v( s_ni );
		}

		if( z_n.equal_b( s_ni.s,"" ) )
			return(true);

		if( !z_mt_n.edit_b( s_ni,s_ni.s ) )
			return(false);

		if( z_n.equal_b( s_ni.s,"" ) )
			return(true);

		if( '$' == z_n.get_c( s_ni.s,0 ) )
			if( !get_data_b(s_ni,sub_w_n,s_ni.s) )
				return(false);

		s_ni.s = z_n.upper_s( s_ni.s );
		return(true);
	}

	public void data_save_v(string s_si)
	{
		ArrayList name_a = z_n.equal_b(s_si,"SET") ? set_a : data_a;
		int cnt_i;

		if( z_n.equal_b(s_si,"DATA") ) {
			for( cnt_i = 0; z_n.count(data_a) > cnt_i; cnt_i++ )
				((ii_data_l)z_n.get_n( name_a,cnt_i )).Brush_n = (Brush)((ii_data_l)z_n.get_n( name_a,cnt_i )).org_Brush_n.Clone();
			section_color();
		}

		for( cnt_i = 0; z_n.count(name_a) > cnt_i; cnt_i++ ) {
			((ii_data_l)z_n.get_n(name_a,cnt_i)).data_save_s = ((ii_data_l)z_n.get_n(name_a,cnt_i)).data_s;
			((ii_data_l)z_n.get_n(name_a,cnt_i)).save_Brush_n = (Brush)((ii_data_l)z_n.get_n(name_a,cnt_i)).Brush_n.Clone();
		}
	}

	public void data_cancel_v(string s_si)
	{
		ArrayList name_a = z_n.equal_b(s_si,"SET") ? set_a : data_a;
		int cnt_i;

		for( cnt_i = 1; z_n.count(name_a) > cnt_i; cnt_i++ ) {
			((ii_data_l)z_n.get_n(name_a,cnt_i)).data_s = ((ii_data_l)z_n.get_n(name_a,cnt_i)).data_save_s;
			((ii_data_l)z_n.get_n(name_a,cnt_i)).Brush_n = (Brush)((ii_data_l)z_n.get_n(name_a,cnt_i)).save_Brush_n.Clone();
			display_v( 2,((ii_data_l)z_n.get_n(name_a,cnt_i)),now_kind_s );
		}
		section_color();
	}

	public bool end_b()
	{
		if( 0 != section( "END",END ) )
			return(false);

		return(true);
	}

	public bool exit_b( string s_si,string cmd_si )
	{

		if( z_n.equal_b(now_kind_s,"SET","DATA","START") ) {
			find_name_i = now_cnt;
			if( find_name_b(s_si,now_a) )
				if( find_name_i != now_cnt || z_n.equal_b(cmd_si,"EXIT") ) {
					exit_cnt = find_name_i;
					return(true);
				}
		}

		z_n.err_s = "not found (data name) " + cmd_si + "[" + s_si + "]";
		return(false);
	}

	public bool find_name_b(string s_si)
	{
		find_name_i = 1;
		find_name_kind_s = "DATA";

		if( find_name_b(s_si,data_a) )
			return(true);

		find_name_i = 0;
		find_name_kind_s = "SET";

		if( find_name_b(s_si,set_a) )
			return(true);

		find_name_i = 0;
		find_name_kind_s = "WORK";

		if( find_name_b(s_si,work_a) )
			return(true);

		find_name_i = 0;
		find_name_kind_s = "TABLE";

		if( find_name_b(s_si,table_a) )
			return(true);

		return(false);
	}

	public bool find_name_b(string s_si,ArrayList a_ai)
	{
		s_si = z_n.upper_s( s_si );

		for( ; z_n.count(a_ai) > find_name_i; find_name_i++ )
			if( z_n.equal_b(((ii_data_l)z_n.get_n(a_ai,find_name_i)).name_s,s_si) ) {
				find_name_data_n = (ii_data_l)z_n.get_n(a_ai,find_name_i);
				return(true);
			}

		find_name_i = -1;
		find_name_data_n = null;
		return(false);
	}

	public int offset_x_i( int line_ii )
	{
		if( 1 == sw_x_scroll && line_ii > click_set_bottom )
			return(scroll_x_offset);
		else return(0);
	}

	public int offset_y_i( int line_ii,int column_ii )
	{
		if( 1 == sw_y_scroll && line_ii >= scroll_y_line_top )
			return(scroll_y_offset);
		else return(0);
	}

	public bool set_data_data_b(string name_si, ArrayList a_ai)
	{
		for( int i = 0; z_n.count(a_ai) > i; i++ )
			if( z_n.equal_b( ((ii_data_l)z_n.get_n(a_ai,i)).name_s,name_si ) ) {
				set_data_data_n = (ii_data_l)z_n.get_n(a_ai,i);
				set_data_data_s = set_data_data_n.data_s;
				set_data_type_c = 1 > z_n.length(set_data_data_n.type1_s) ? ' ' : z_n.get_c(set_data_data_n.type1_s,0);
				return(true);
			}

		set_data_data_n = null;
		set_data_data_s = "";
		set_data_type_c = ' ';
		return(false);
	}

	public string func_date_s( string si,int sw_date )
	{
		if( 1 == sw_date )
			return(si);
		else return( z_mt_n.db_n.date1_s + si + ( z_n.equal_b( z_mt_n.db_n.date2_s,"" ) ? "" : z_mt_n.db_n.date2_s + si) + ( z_n.equal_b( z_mt_n.db_n.date3_s,"" ) ? "" : z_mt_n.db_n.date3_s + si) +  z_mt_n.db_n.date4_s);
	}

	public string get_data_s( string s_si )
	{
		ii_zz_l s_n = new ii_zz_l();
		ii_zz_l type_c_n = new ii_zz_l();

		if( get_data_b( s_n,type_c_n,s_si,0 ) )
			return( s_n.s );
		else return("");
	}

	public bool get_data_b( ii_zz_l s_ni, ii_zz_l type_c_ni, string s_si )
	{
		return( get_data_b( s_ni,type_c_ni,s_si,0 ) );
	}

	public bool get_data_b( ii_zz_l s_ni, ii_zz_l type_c_ni, string s_si, int sw_ii )
	{
		if( get_data_b( s_ni,type_c_ni,"",s_si,sw_ii ) )
			return(true);

		if( 'T' == z_mt_n.program_c || z_n.equal_b( z_n.get_c(s_si,0),'$','%','_','#','!','@','^',' ' ) )
			return(false);

		if( z_n.count(z_mt_n.program_list_n.a) > 1 )
			return( get_data_b( s_ni,type_c_ni,"$",s_si,sw_ii ) );

		return(false);
	}
}
