/*
 * Registers a query's base table and alias, normalises a data word, looks up named data entries,
 * gives scroll offsets and builds a date expression. Name lookup shares state through find_name_i
 * and find_name_data_n: callers set the start index, and the list scan advances it, leaving it at
 * the match, or at -1 with null data when nothing matches. get_data_b tries the plain
 * five-argument lookup first and may retry it with a "$" argument.
 */
using System.Collections;

public partial class ii_program_l {

//

	private bool set_table_b () {

		if ( z_n.starts_with_b ( table_alias_s , "S" ) ) {
			z_n.err_s = "bad (alias name S..) (" + table_alias_s + ")";
			return false;
		}
		// An empty alias becomes X1 before the alias is recorded.
		if ( z_n.equal_b ( table_alias_s , "" ) ) table_alias_s = "X1";

		// Each of the five lists gains one entry, so they stay index-aligned; the base table has
		// no other-side join alias, hence the empty string.
		z_n.add_v ( join_alias_my_a , table_alias_s );
		z_n.add_v ( join_alias_other_a , "" );
		z_n.add_v ( join_a , "FROM " + table_s + " " + table_alias_s );
		z_n.add_v ( keep_alias_a , table_alias_s );
		z_n.add_v ( keep_table_a , table_s );

		// Any nonzero return from set_table makes this method return false.
		if ( 0 != z_mt_n.sql_n.set_table ( table_a , "&" + table_alias_s , z_mt_n.edit_s ( table_s ) , z_n.inp_out_s , 0 ) ) return false;
		// A first value of "0" sets Z_CANCEL_WHERE to "-" in sw_a.
		if ( z_n.equal_b ( z_mt_n.sql_n.z_value_sx[0] , "0" ) ) z_mt_n.set_name_data_b ( z_n.sw_a , "Z_CANCEL_WHERE" , "-" );

		return true;
	}

//

	private bool data_set_b ( ii_zz_l	s_ni ) {
		return data_set_b ( s_ni , 0 );
	}
	private bool data_set_b ( ii_zz_l	s_ni , int sw_ii ) {

		ii_zz_l	a = new ii_zz_l ();

		z_n.prog_word_b ( s_ni , "\t" );
		z_mt_n.edit_b ( s_ni , s_ni.s );

		// sw_ii 1 cuts spaces; sw_ii 2 trims first, then cuts spaces.
		if ( 0 != sw_ii ) {
			if ( 2 == sw_ii ) s_ni.s = z_n.trim_s ( s_ni.s );
			z_mt_n.space_cut_v ( s_ni );
		}

		// Empty text counts as success, both before and after editing. Only a leading '$' triggers
		// a data lookup, and the result is always uppercased.
		if ( z_n.equal_b ( s_ni.s , "" ) ) return true;
		if ( !z_mt_n.edit_b ( s_ni , s_ni.s ) ) return false;
		if ( z_n.equal_b ( s_ni.s , "" ) ) return true;
		if ( '$' == z_n.get_c ( s_ni.s , 0 ) ) if ( !get_data_b ( s_ni , a , s_ni.s ) ) return false;
		s_ni.s = z_n.upper_s ( s_ni.s );

		return true;
	}

//

	public bool exit_b ( string s_si , string cmd_si ) {

		if ( z_n.equal_b ( now_kind_s , "SET" , "DATA" , "START" ) ) {
			find_name_i = now_cnt;
			// The scan starts at now_cnt, so a match at now_cnt itself counts only for EXIT.
			if ( find_name_b ( s_si , now_a ) ) if ( find_name_i != now_cnt || z_n.equal_b ( cmd_si , "EXIT" ) ) {
				exit_cnt = find_name_i;
				return true;
			}
		}

		z_n.err_s = "not found (data name) " + cmd_si + "[" + s_si + "]";

		return false;
	}
//
	public bool find_name_b ( string s_si ) {

		// The DATA search skips entry 0. The search order DATA, SET, WORK, TABLE sets priority,
		// and find_name_kind_s records which list matched.
		find_name_i = 1;
		find_name_kind_s = "DATA";
		if ( find_name_b ( s_si , data_a ) ) return true;

		find_name_i = 0;
		find_name_kind_s = "SET";
		if ( find_name_b ( s_si , set_a ) ) return true;

		find_name_i = 0;
		find_name_kind_s = "WORK";
		if ( find_name_b ( s_si , work_a ) ) return true;

		find_name_i = 0;
		find_name_kind_s = "TABLE";
		if ( find_name_b ( s_si , table_a ) ) return true;

		return false;
	}
//
	public bool find_name_b ( string s_si , ArrayList	a_ai ) {

		// Matching is on the uppercased name, resuming from the current find_name_i.
		s_si = z_n.upper_s ( s_si );

		for ( ; z_n.count ( a_ai ) > find_name_i ; find_name_i ++ ) if ( z_n.equal_b ( ((ii_data_l)z_n.get_n ( a_ai , find_name_i )).name_s , s_si ) ) {
			find_name_data_n = (ii_data_l)z_n.get_n ( a_ai , find_name_i );
			return true;
		}
		find_name_i = -1;
		find_name_data_n = null;

		return false;
	}

//

	public int offset_x_i ( int line_ii ) {
		if ( 1 == sw_x_scroll && line_ii > click_set_bottom ) return scroll_x_offset;
		else return 0;
	}
	public int offset_y_i ( int line_ii , int column_ii ) {
		if ( 1 == sw_y_scroll && line_ii >= scroll_y_line_top ) return scroll_y_offset;
		else return 0;
	}

//

	public bool set_data_data_b ( string name_si , ArrayList	a_ai ) {
	
		for ( int a = 0 ; z_n.count ( a_ai ) > a ; a ++ ) if ( z_n.equal_b ( ((ii_data_l)z_n.get_n ( a_ai , a )).name_s , name_si ) ) {
			set_data_data_n = (ii_data_l)z_n.get_n ( a_ai , a );
			set_data_data_s = set_data_data_n.data_s;
			// The type is the first character of type1_s, or a space when it is empty.
			set_data_type_c = 1 > z_n.length ( set_data_data_n.type1_s ) ? ' ' : z_n.get_c ( set_data_data_n.type1_s , 0 );
			return true;
		}

		set_data_data_n = null;
		set_data_data_s = "";
		set_data_type_c = ' ';

		return false;
	}

//

	public string func_date_s ( string si , int sw_date ) {

		// If date2_s is empty, the result is date1 + si + date3 + si + date4.
		if ( 1 == sw_date ) return si;
		else return z_mt_n.db_n.date1_s + si + (z_n.equal_b ( z_mt_n.db_n.date2_s , "" ) ? "" : z_mt_n.db_n.date2_s + si) + (z_n.equal_b ( z_mt_n.db_n.date3_s , "" ) ? "" : z_mt_n.db_n.date3_s + si) + z_mt_n.db_n.date4_s;
	}

//

	public string get_data_s ( string s_si ) {

		ii_zz_l	a = new ii_zz_l () , b = new ii_zz_l ();
		// A failed lookup yields an empty string.
		if ( get_data_b ( a , b , s_si , 0 ) ) return a.s;
		else return "";
	}

	//	get_data

	public bool get_data_b ( ii_zz_l s_ni , ii_zz_l type_c_ni , string s_si ) {
		return get_data_b ( s_ni , type_c_ni , s_si , 0 );
	}
	public bool get_data_b ( ii_zz_l s_ni , ii_zz_l type_c_ni , string s_si , int sw_ii ) {

		if ( get_data_b ( s_ni , type_c_ni , "" , s_si , sw_ii ) ) return true;
		// The "$" retry is skipped when program_c is 'T' or when s_si starts with one of these
		// characters.
		if ( 'T' == z_mt_n.program_c || z_n.equal_b ( z_n.get_c ( s_si , 0 ) , '$' , '%' , '_' , '#' , '!' , '@' , '^' , ' ' ) ) return false;
		if ( 1 < z_n.count ( z_mt_n.program_list_n.a ) ) return get_data_b ( s_ni , type_c_ni , "$" , s_si , sw_ii );

		return false;
	}

}
