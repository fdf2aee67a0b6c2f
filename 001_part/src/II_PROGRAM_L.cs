public partial class ii_program_l
{
	/// <summary>
	/// Object that set_data-style calls read from or write into; kept as a field so callers can set
	/// it before a call and read it after.
	/// </summary>
	public ii_data_l set_data_data_n;
	public string set_data_data_s;
	public char set_data_type_c;
	public int find_name_i;
	public ii_data_l find_name_data_n;
	public string find_name_kind_s;
	/// <summary>
	/// Scratch array shared by methods in this class; repeat_set_b and join_after_v both overwrite
	/// it, so its contents do not survive a call to either.
	/// </summary>
	string[] sx;
	string[] o_insert_update_sx;
	/// <summary>
	/// Loop counter kept as a field rather than a local; join_after_v overwrites it, so a caller
	/// looping on i must not call join_after_v inside that loop.
	/// </summary>
	int i;
	int j;
	/// <summary>
	/// Scratch holder for built text; join_after_v assembles a whole join clause in its s before
	/// storing it.
	/// </summary>
	ii_zz_l w_s_n;
	/// <summary>
	/// Reset to 0 by repeat_set_b before it evaluates the first repeat bound.
	/// </summary>
	ii_zz_l i_n;
	/// <summary>
	/// Reset to 1 by repeat_set_b before it evaluates the second repeat bound.
	/// </summary>
	ii_zz_l j_n;
	string section_nld_kind_s;
	string sql_select_s;
	public string find_char_s;
	public string find_char_not_s;
	public string find_char_last_s;
	public string find_char_last_not_s;
	public string find_count_s;
	public string find_repeat_s;
	public string find_string_s;
	public string find_string_not_s;
	public string find_string_last_s;
	public string find_string_last_not_s;
	public string restore_db_s;
	public string o_into_s;
	public string o_sql_s;
	public string o_where_s;
	public string continue_s;
	public string and_space_s;
	public string[] text_sx;
	public string[] opt_org_sx;
	public string[] o_table_sx;
public bool sw_esc_b;
public bool sw_click_program_b;
public bool sw_resize_b;
public bool sw_set_input_b;
public bool sw_set_key_input_b;
public bool sw_security_b;
public bool sw_text_b;
public int rc;
public int save_now_cnt;
public int now_cnt;
public int exit_cnt;
public int click_now_cnt;
public int keyboard_cnt;
public int keyboard_start_cnt;
public int sw_program_next;
public int sw_x_scroll;
public int scroll_x_offset;
public int scroll_x_offset_now;
public int scroll_y_offset;
public int scroll_y_offset_now;
public int scroll_cnt;
public int data_input_end_cnt;
public int set_input_end_cnt;
public int set_input_start;
public int click_set_top;
public int click_set_bottom;
public int click_data_top;
public int click_data_bottom;
public int form_max;
public int form_x_max;
public int form_y_max;
public int form_right_max;
public int line_cnt;
public int click_line_cnt;
public int line_max;
public int line_default;
public int line_start;
public int line_occurs;
public int line_offset;
public int column_cnt;
public int click_column_cnt;
public int column_max;
public int column_occurs;
public int cancel;
public int data_key_cnt;
public int form_column_offset;
public int column_offset;
public int scroll_cnt_start;
public int scroll_cnt_max;
public int scroll_x_line_top;
public int scroll_y_line_top;
public int sw_y_scroll;
public int page_now;
public int page_max;
public int sw_msg;
public int skip_cnt;
public int line_now;
public int record_cnt;
public int record_start_cnt;
public int y_maximum;
public int y_largechange;
public int file_record_cnt;
public int file_column_cnt;
public int sql_limit_org;
public int order_count;
public int output_record_cnt;
public int output_column_cnt;
public int random_i;
public int split_char_count;
public int split_form_count;
public int[] sql_record_cnt_ix;
public int[] sql_cnt_ix;
public int[] sql_column_cnt_ix;
public int[] sw_sql_ix;
ii_zz_l w_data_dummy_s_n;
public string save_now_kind_s;
public string now_kind_s;
public string program_s;
public string wmi_s;
public string code_s;
public string date_s;
public string date_good_s;
public string date_time_good_s;
public string code39_s;
public string digit11_s;
public string jan_s;
public string full_size_s;
public string login_password_s;
public string login_id_s;
public string page_s;
public string table_s;
public string table_alias_s;
public string table_edit_s;
public string program_name_key_s;
public string program_name_key_sep_s;
public string program_name_data_s;
public string program_name_data_sep_s;
public string data_all_s;
public string data_all_sql_s;
public string edit_s;
public string date_time_s;
public string edit_error_s;
public string having_s;
public string environment_s;
public string space_s;
public string space_erase_s;
public string next_s;
public string where_and_s;
public string order_by_s;
public string group_by_s;
public string cube_rollup_s;
public string program_permission_s;
public string upper_s;
public string lower_s;
public string o_o_s;
public string arg_s;
public string sql_permission_s;
public string job_permission_s;
public string job_permission_default_s;
/// <summary>
/// Join kind word; a trailing "2" drops the Z_CANCEL filter, and "COMMA" produces a plain comma
/// join. join_after_v clears it.
/// </summary>
public string join_cmd_s;
public string join_table_s;
/// <summary>
/// Comma-separated key names; non-blank entries replace the same positions in join_key_othor_a.
/// join_after_v clears it.
/// </summary>
public string join_key_s;
/// <summary>
/// Free condition appended in parentheses to the ON clause when not blank; join_after_v clears it.
/// </summary>
public string join_on_s;
public string modori_now_kind_s;
public string url_s;
public System.Collections.ArrayList set_a;
public System.Collections.ArrayList data_a;
public System.Collections.ArrayList work_a;
public System.Collections.ArrayList etc_a;
public System.Collections.ArrayList form_a;
public System.Collections.ArrayList form_data_a;
public System.Collections.ArrayList name_a;
public System.Collections.ArrayList name_start_a;
public System.Collections.ArrayList name_end_a;
public System.Collections.ArrayList save_now_a;
public System.Collections.ArrayList now_a;
public System.Collections.ArrayList Font_name_a;
public System.Collections.ArrayList font_a;
public System.Collections.ArrayList sql0_a;
public System.Collections.ArrayList sql1_a;
public System.Collections.ArrayList sql2_a;
public System.Collections.ArrayList sql3_a;
public System.Collections.ArrayList msg_a;
public System.Collections.ArrayList table_a;
public System.Collections.ArrayList join_alias_my_a;
public System.Collections.ArrayList join_alias_other_a;
public System.Collections.ArrayList join_key_my_a;
public System.Collections.ArrayList join_key_othor_a;
/// <summary>
/// Finished join clauses, one string per completed join, in the order join_after_v produced them.
/// </summary>
public System.Collections.ArrayList join_a;
public System.Collections.ArrayList keep_table_a;
public System.Collections.ArrayList keep_alias_a;
public readonly int START;	//$開始
public readonly int PERSON;	//$企業
public readonly int PASSWORD;	//$パスワード
public readonly int BEGIN;	//$ログイン中
public readonly int STOP_BEFORE;	//$処理停止前
public readonly int STOP_AFTER;	//$処理停止後
public readonly int END;	//$終
public readonly int SQL;	//$pmx_
public readonly int COLOR;	//$dcs_
public readonly int JUDGE;	//$判定（タブ切り替え）
public ii_data_l data_n;
public ii_data_l now_n;
public ii_section_l section_n;
public ii_read_l[] read_nx;
public ii_write_l[] write_nx;
public ii_dir_l dir_n;
public ii_dir_l dir_dir_n;
public ii_serialport_l[] serialport_nx;
ii_z_l z_n;
ii_z_mt_l z_mt_n;

ii_data_l section_data_n;
ii_data_l w_data_n;
int modori_prog;
readonly int SW_WORK;	//$中続行
readonly int SW_NON;	//未実行
readonly int SW_BEGIN_END;	//$begin_enter用
readonly int SW_ETC;	//$その他
public ii_data_l msg_data_n = new ii_data_l();
int sw_data;
int sw_comment;
int sw_comment2;
int name_start;
int name2_start;
int repeat_start;
int repeat_max;
int repeat_cnt;
int repeat2_start;
int repeat2_max;
int repeat2_cnt;
int repeat0_start;
int repeat0_max;
int repeat0_cnt;
int program_cnt;
public int column;
public int begin_line;
public int line;
public int record_max;
System.Collections.ArrayList copy_end_a;
System.Collections.ArrayList copy_save_a;
string cmd_s;
string seq_s;
ii_zz_l name_name_n;
ii_zz_l name2_name_n;
readonly string[] CONTROL_SX;
public int[] CONTROL_IX;
public readonly int C_0;
public readonly int C_1;
public readonly int C_2;
public readonly int C_3;
public readonly int C_BEGIN_ENTER;
public readonly int C_ERROR;
public readonly int C_ERROR_SQL;
public readonly int C_IF_ERROR;
public readonly int C_JUDGE;
public readonly int C_MAX;
public readonly int C_PROGRAM;
public readonly int C_PROGRAM_ERROR;
public readonly int C_PROGRAM_TEST;
public readonly int C_SAME;
public readonly int C_SCROLL;
public readonly int C_SMTP;
public readonly int C_SQL_DBO;
public readonly int C_SQL_D;
public readonly int C_SQL_OUT;
public readonly int C_SQL_O;
public readonly int C_SQL_LOGIN;
public readonly int C_SQL_TEST;
public readonly int C_WIDTH;
public readonly int C_HIGH;
public readonly int C_2_KEY;
public readonly int C_1_TABLE;
public readonly int C_1_PROGRAM;
public readonly int C_2_PROGRAM;
public readonly int C_3_PROGRAM;
public readonly int C_RESTORE_DB;
public readonly int C_ROLLUP;
public readonly int C_CUBE;
public string sel_s;
public string sel_test_s;
int sw_data_save;
ii_zz_l name_copy_s_n;

/// <summary>
/// 作業用DB名を取得する
/// </summary>
/// <returns></returns>
public string _pmx_wp_s()
{
	return _pmx_s("_WP", z_n.real_test_s, z_n.inp_out_s, job_permission_s);
}
/// <summary>
/// DB名を取得する
/// </summary>
/// <param name="s_si"></param>
/// <param name="real_test_si"></param>
/// <param name="inp_out_si"></param>
/// <param name="permission_si"></param>
/// <returns></returns>
public string _pmx_s(string s_si, string real_test_si, string inp_out_si, string permission_si)
{
	// Names shorter than three characters, or whose character read by get_c at position 2 is
	// neither 'M' nor 'W', get one leading underscore; for example "AB" becomes "_AB".
	if (z_n.length(s_si) < 3 || !z_n.equal_b(z_n.get_c(s_si, 2), 'M', 'W'))
		s_si = "_" + s_si;
	
	// Anything other than "REAL" becomes "TEST", so only two values reach the database layer.
	if (!z_n.equal_b(real_test_si, "REAL"))
		real_test_si = "TEST";
	
	// "OUT" and "O" pass through unchanged, and not unified with each other; every other value
	// becomes "I".
	if (!z_n.equal_b(inp_out_si, "OUT", "O"))
		inp_out_si = "I";
	
	// The normalized values are combined with z_n.part_s and z_n.db_c to form the name.
	return z_mt_n.db_n.db_s(s_si, real_test_si, inp_out_si, permission_si, z_n.part_s, z_n.db_c, z_n);
}
/// <summary>
/// < REPEAT_SET_B  基本的にはCOMPUTE_Bと同じースペース除去する>
/// </summary>
/// <param name="i_ni"></param>
/// <param name="j_ni"></param>
/// <returns></returns>
bool repeat_set_b(ii_zz_l i_ni, ii_zz_l j_ni)
{
	// The return value of edit_b is ignored, so a failed edit still lets the parse below go on.
	z_mt_n.edit_b(z_n.prog_s_n, z_n.prog_s_n.s);
	ii_zz_l a = new ii_zz_l();
	// Only the text from position z_n.prog_n.i onward is parsed.
	a.s=z_n.substring_s(z_n.prog_s_n.s, z_n.prog_n.i);
	// Spaces are stripped before splitting, so "1 , 10" is read the same as "1,10".
	z_mt_n.space_cut_v(a);
	sx=z_n.split_sx(a.s, ',');
	i_n.i=0;
	j_n.i=1;
	// The first comma part goes into i_ni; a failed compute_b stops here and returns false.
	if (!compute_b(i_ni, z_n.trim_s(sx[0]))) return false;
	// A second part is evaluated only when present, and parts beyond the second are ignored. For
	// example, "1,10" computes 1 into i_ni and 10 into j_ni, while "5" fills only i_ni.
	if (1 < z_n.count(sx))
		if (!compute_b(j_ni, z_n.trim_s(sx[1]))) return false;

	return true;
}
void join_after_v()
{
	// The first condition is prefixed with ON; after any condition is written this becomes " AND
	// ", so later conditions chain with AND.
	string a=" ON  ";
	sx = z_n.split_sx(join_key_s, ',');
	for (i=0; i <z_n.count(sx); i=i+1)
	{
		// Blank key entries leave the existing other-side key at that position in place, so a key
		// list like ",CODE" overrides only the second key.
		if (!z_n.equal_b(z_n.trim_s(sx[i]), ""))
		{
			z_n.remove_v(join_key_othor_a, i);
			z_n.insert_v(join_key_othor_a, i, z_n.trim_s(sx[i]));
		}
	}
	// The join being finished is always the most recently added alias, the last entry of
	// join_alias_my_a.
	j=z_n.count(join_alias_my_a) - 1;
	string c=(string)z_n.get_n(join_alias_my_a, j);
// A trailing "2" is removed to get the SQL keyword, for example "LEFT2" becomes "LEFT".
w_s_n.s=z_n.ends_with_b(join_cmd_s, "2") ? z_n.substring_s(join_cmd_s, 0, z_n.length(join_cmd_s) - 1) : join_cmd_s;
// Everything except INNER gets OUTER. For example, command "LEFT2", table "ORDERS" and alias "b"
// give "LEFT OUTER JOIN ORDERS b", while "COMMA" gives ", ORDERS b".
w_s_n.s=(z_n.equal_b(join_cmd_s, "COMMA")
? ","
: w_s_n.s + (!z_n.equal_b(w_s_n.s, "INNER")
? " OUTER"
 : "") + " JOIN ")
+ join_table_s + " " + c + z_n.new_line_s();
	// A comma join takes no ON conditions at all.
	if (!z_n.equal_b(join_cmd_s, "COMMA"))
	{
		for (i=0; i <z_n.count(join_key_my_a); i=i+1)
		{
		// Each key pair is matched by index, pairing my alias with my key i and the other alias
		// with other key i, for example "ON b.ID=a.ID" and then "AND b.NO=a.NO".
		w_s_n.s=w_s_n.s + a + (string)z_n.get_n(join_alias_my_a, j) + "." + (string)z_n.get_n(join_key_my_a, i) + "=" + (string)z_n.get_n(join_alias_other_a, j) + "." + (string)z_n.get_n(join_key_othor_a, i) + z_n.new_line_s();
		a=" AND ";
		}
		if (!z_n.equal_b(z_n.trim_s(join_on_s), ""))
		{
			w_s_n.s=w_s_n.s + a + "(" + join_on_s + ")" + z_n.new_line_s();
			a=" AND ";
		}
		// Without the "2" suffix, rows of the joined table are limited to Z_CANCEL=' '. With no
		// keys and no free condition, this filter becomes the ON clause itself.
		if (!z_n.ends_with_b(join_cmd_s, "2"))
		{
			w_s_n.s=w_s_n.s + a + (string)z_n.get_n(join_alias_my_a, j) + ".Z_CANCEL=' '" + z_n.new_line_s();
		}
	}
	// Commands, keys and conditions are cleared so the next join starts empty. The alias lists and
	// join_table_s are not cleared here.
	z_n.add_v(join_a, w_s_n.s);
	join_cmd_s="";
	join_key_s="";
	join_on_s="";
	z_n.clear_v(join_key_my_a);
	z_n.clear_v(join_key_othor_a);
}
}
