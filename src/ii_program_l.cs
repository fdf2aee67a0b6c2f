/*
 * Holds the shared state of ii_program_l as public and private fields, plus three methods that
 * rely on the helper objects z_n and z_mt_n. _pmx_wp_s passes "_WP" with z_n's current modes and
 * job_permission_s to _pmx_s. _pmx_s normalizes its name, real/test and in/out arguments before
 * handing them to z_mt_n.db_n.db_s. repeat_set_b reads the rest of z_n.prog_s_n.s from the offset
 * in z_n.prog_n.i and evaluates up to two comma-separated fields through compute_b into
 * caller-supplied holders. Both helpers dereference z_n and z_mt_n, which get no initializer here,
 * so those must be assigned before either method is called.
 */
using System.Windows.Forms;
using System.Collections;

public partial class ii_program_l{
	public       ii_data_l set_data_data_n;
	public       string    set_data_data_s;
	public       char      set_data_type_c;
	public       int       find_name_i;
	public       ii_data_l find_name_data_n;
	public       string    find_name_kind_s;
	/// <summary>
	/// repeat_set_b overwrites this array with its split fields on every call, so anything stored
	/// here earlier is lost.
	/// </summary>
	private      string[]  sx;
	private      string[]  o_insert_update_sx;
	private      int       i;
	private      int       j;
	private      ii_zz_l   w_s_n = new ii_zz_l();
	private      ii_zz_l   i_n = new ii_zz_l();
	private      ii_zz_l   j_n = new ii_zz_l();
	private      string    section_nld_kind_s;
	private      string    sql_select_s;
	public       string    find_char_s;
	public       string    find_char_not_s;
	public       string    find_char_last_s;
	public       string    find_char_last_not_s;
	public       string    find_count_s;
	public       string    find_repeat_s;
	public       string    find_string_s;
	public       string    find_string_not_s;
	public       string    find_string_last_s;
	public       string    find_string_last_not_s;
	public       string    restore_db_s;
	public       string    o_into_s;
	public       string    o_sql_s;
	public       string    o_where_s;
	public       string    continue_s;
	public       string    and_space_s;
	public       string[]  text_sx;
	public       string[]  opt_org_sx;
	public       string[]  o_table_sx;
	public       bool      sw_esc_b;
	public       bool      sw_click_program_b;
	public       bool      sw_resize_b;
	public       bool      sw_set_input_b;
	public       bool      sw_set_key_input_b;
	public       bool      sw_security_b;
	public       bool      sw_text_b;
	public       int       rc;
	public       int       save_now_cnt;
	public       int       now_cnt;
	public       int       exit_cnt;
	public       int       click_now_cnt;
	public       int       keyboard_cnt;
	public       int       keyboard_start_cnt;
	public       int       sw_program_next;
	public       int       sw_x_scroll;
	public       int       scroll_x_offset;
	public       int       scroll_x_offset_now;
	public       int       scroll_y_offset;
	public       int       scroll_y_offset_now;
	public       int       scroll_cnt;
	public       int       data_input_end_cnt;
	public       int       set_input_end_cnt;
	public       int       set_input_start;
	public       int       click_set_top;
	public       int       click_set_bottom;
	public       int       click_data_top;
	public       int       click_data_bottom;
	public       int       form_max;
	public       int       form_x_max;
	public       int       form_y_max;
	public       int       form_right_max;
	public       int       line_cnt;
	public       int       click_line_cnt;
	public       int       line_max;
	public       int       line_default;
	public       int       line_start;
	public       int       line_occurs;
	public       int       line_offset;
	public       int       column_cnt;
	public       int       click_column_cnt;
	public       int       column_max;
	public       int       column_occurs;
	public       int       cancel;
	public       int       data_key_cnt;
	public       int       form_column_offset;
	public       int       column_offset;
	public       int       scroll_cnt_start;
	public       int       scroll_cnt_max;
	public       int       scroll_x_line_top;
	public       int       scroll_y_line_top;
	public       int       sw_y_scroll;
	public       int       page_now;
	public       int       page_max;
	/// <summary>
	/// Starts at -1 rather than the 0 that the other int fields get by default.
	/// </summary>
	public       int       sw_msg = -1;
	public       int       skip_cnt;
	public       int       line_now;
	public       int       record_cnt;
	public       int       record_start_cnt;
	public       int       y_maximum;
	public       int       y_largechange;
	public       int       file_record_cnt;
	public       int       file_column_cnt;
	public       int       sql_limit_org;
	public       int       order_count;
	public       int       output_record_cnt;
	public       int       output_column_cnt;
	public       int       random_i;
	public       int       split_char_count;
	public       int       split_form_count;
	/// <summary>
	/// Fixed-capacity counters with 10000 slots each, indexes 0 to 9999. An index outside that
	/// range throws IndexOutOfRangeException; the arrays never grow.
	/// </summary>
	public       int[]     sql_record_cnt_ix = new int[10000];
	public       int[]     sql_cnt_ix = new int[10000];
	public       int[]     sql_column_cnt_ix = new int[10000];
	/// <summary>
	/// Only 100 slots here, so valid indexes are 0 to 99.
	/// </summary>
	public       int[]     sw_sql_ix = new int[100];
	private      ii_zz_l   w_data_dummy_s_n = new ii_zz_l();
	public       string    save_now_kind_s;
	public       string    now_kind_s;
	public       string    program_s;
	public       string    wmi_s;
	public       string    code_s;
	public       string    date_s;
	public       string    date_good_s;
	public       string    date_time_good_s;
	public       string    code39_s;
	public       string    digit11_s;
	public       string    jan_s;
	public       string    full_size_s;
	public       string    login_password_s;
	public       string    login_id_s;
	public       string    page_s;
	public       string    table_s;
	public       string    table_alias_s;
	public       string    table_edit_s;
	public       string    program_name_key_s;
	public       string    program_name_key_sep_s;
	public       string    program_name_data_s;
	public       string    program_name_data_sep_s;
	public       string    data_all_s;
	public       string    data_all_sql_s;
	public       string    edit_s;
	public       string    date_time_s;
	public       string    edit_error_s;
	public       string    having_s;
	public       string    environment_s;
	public       string    space_s;
	public       string    space_erase_s;
	public       string    next_s;
	public       string    where_and_s;
	public       string    order_by_s;
	public       string    group_by_s;
	public       string    cube_rollup_s;
	public       string    program_permission_s;
	public       string    upper_s;
	public       string    lower_s;
	public       string    o_o_s;
	public       string    arg_s;
	public       string    sql_permission_s;
	public       string    job_permission_s;
	public       string    job_permission_default_s;
	public       string    join_cmd_s;
	public       string    join_table_s;
	public       string    join_key_s;
	public       string    join_on_s;
	public       string    modori_now_kind_s;
	public       string    url_s;
	/// <summary>
	/// ArrayList stores elements as object, so readers must cast each item back to its concrete
	/// type. All of these lists start empty rather than null.
	/// </summary>
	public       ArrayList set_a = new ArrayList();
	public       ArrayList data_a = new ArrayList();
	public       ArrayList work_a = new ArrayList();
	public       ArrayList etc_a = new ArrayList();
	public       ArrayList form_a = new ArrayList();
	public       ArrayList form_data_a = new ArrayList();
	public       ArrayList name_a = new ArrayList();
	public       ArrayList name_start_a = new ArrayList();
	public       ArrayList name_end_a = new ArrayList();
	public       ArrayList save_now_a = new ArrayList();
	public       ArrayList now_a = new ArrayList();
	public       ArrayList Font_name_a = new ArrayList();
	public       ArrayList font_a = new ArrayList();
	public       ArrayList sql0_a = new ArrayList();
	public       ArrayList sql1_a = new ArrayList();
	public       ArrayList sql2_a = new ArrayList();
	public       ArrayList sql3_a = new ArrayList();
	public       ArrayList msg_a = new ArrayList();
	public       ArrayList table_a = new ArrayList();
	public       ArrayList join_alias_my_a = new ArrayList();
	public       ArrayList join_alias_other_a = new ArrayList();
	public       ArrayList join_key_my_a = new ArrayList();
	public       ArrayList join_key_othor_a = new ArrayList();
	public       ArrayList join_a = new ArrayList();
	public       ArrayList keep_table_a = new ArrayList();
	public       ArrayList keep_alias_a = new ArrayList();
	/// <summary>
	/// Indexes: START in data_a, PERSON and PASSWORD in security_a, BEGIN to JUDGE in etc_a, in
	/// the order the constructor adds them.
	/// </summary>
	public       readonly int START = 0;
	/// <summary>
	/// PERSON and PASSWORD reuse the values of START and BEGIN, so the same number means different
	/// things depending on which list it indexes.
	/// </summary>
	public       readonly int PERSON = 0;
	public       readonly int PASSWORD = 1;
	public       readonly int BEGIN = 0;
	public       readonly int STOP_BEFORE = 1;
	public       readonly int STOP_AFTER = 2;
	public       readonly int END = 3;
	/// <summary>
	/// BEGIN to JUDGE run consecutively from 0 to 6, so etc_a must hold at least seven entries
	/// before JUDGE is used as an index.
	/// </summary>
	public       readonly int SQL = 4;
	public       readonly int COLOR = 5;
	public       readonly int JUDGE = 6;
	public       ii_data_l data_n;
	public       ii_data_l now_n;
	public       ii_section_l section_n;
	/// <summary>
	/// Each two-slot array starts with both elements null, so slots 0 and 1 must be filled before
	/// they are dereferenced.
	/// </summary>
	public       ii_read_l[] read_nx = new ii_read_l[2];
	public       ii_write_l[] write_nx = new ii_write_l[2];
	public       ii_dir_l dir_n;
	public       ii_dir_l dir_dir_n;
	public       ii_serialport_l[] serialport_nx = new ii_serialport_l[2];
	/// <summary>
	/// Neither helper is initialized here. _pmx_s and repeat_set_b dereference both, so these must
	/// be assigned before those methods run.
	/// </summary>
	private      ii_z_l    z_n;
	private      ii_z_mt_l z_mt_n;
	private      ii_data_l section_data_n;
	private      ii_data_l w_data_n;

	private int modori_prog;
	/// <summary>
	/// These four values are distinct, and SW_WORK at 999 sits well apart from the small values 0
	/// to 2.
	/// </summary>
	private readonly int SW_WORK   =999;
	private readonly int SW_NON    =   0;
	private readonly int SW_BEGIN_END=1;
	private readonly int SW_ETC=2;

	public ii_data_l msg_data_n;
	private int sw_data;
	/// <summary>
	/// These two switches are set explicitly to 0, the same value an int field would get by
	/// default.
	/// </summary>
	private int sw_comment=0;
	private int sw_comment2=0;
	private int name_start;
	private int name2_start;
	private int repeat_start;
	private int repeat_max;
	private int repeat_cnt;
	private int repeat2_start;
	private int repeat2_max;
	private int repeat2_cnt;
	private int repeat0_start;
	private int repeat0_max;
	private int repeat0_cnt;
	private int program_cnt;
	public  int column;
	public  int begin_line;
	public  int line;
	public  int record_max;
	private ArrayList copy_end_a = new ArrayList();
	private ArrayList copy_save_a = new ArrayList();
	private string cmd_s;
	private string seq_s;
	private ii_zz_l name_name_n = new ii_zz_l();
	private ii_zz_l name2_name_n = new ii_zz_l();



	/// <summary>
	/// CONTROL_SX lists 32 keywords and CONTROL_IX has 32 slots. Each C_ constant below is the
	/// position of its matching keyword: for example, C_SQL_O is 19 for "SQL_O" and C_CUBE is 31,
	/// the last. Adding a keyword means growing CONTROL_IX and appending a constant at the same
	/// position.
	/// </summary>
	private readonly string[] CONTROL_SX={"0","1","2","3","Begin_Enter","Error","Error_SQL","If_Error","Judge","MAX","Program","Program_Error","Program_Test","Same","Scroll","SMTP","SQL_DBO","SQL_D","SQL_OUT","SQL_O","SQL_Login","SQL_Test","Width","High","2_Key","1_Table","1_Program","2_Program","3_Program","Restore_DB","ROLLUP","CUBE"};
	/// <summary>
	/// Starts as all zeros, with one int per CONTROL_SX entry, indexed by the same C_ constants.
	/// </summary>
	public       int[]      CONTROL_IX=new int[32];
	/// <summary>
	/// C_0 to C_3 cover the digit keywords "0" to "3" at positions 0 to 3, so the named keywords
	/// start at 4.
	/// </summary>
	public       readonly int C_0             =0;
	public       readonly int C_1             =1;
	public       readonly int C_2             =2;
	public       readonly int C_3             =3;
	public       readonly int C_BEGIN_ENTER   =4;
	public       readonly int C_ERROR         =5;
	public       readonly int C_ERROR_SQL     =6;
	public       readonly int C_IF_ERROR      =7;
	public       readonly int C_JUDGE         =8;
	public       readonly int C_MAX           =9;
	public       readonly int C_PROGRAM       =10;
	public       readonly int C_PROGRAM_ERROR =11;
	public       readonly int C_PROGRAM_TEST  =12;
	public       readonly int C_SAME          =13;
	public       readonly int C_SCROLL        =14;
	public       readonly int C_SMTP          =15;
	public       readonly int C_SQL_DBO       =16;
	public       readonly int C_SQL_D         =17;
	public       readonly int C_SQL_OUT       =18;
	public       readonly int C_SQL_O         =19;
	public       readonly int C_SQL_LOGIN     =20;
	public       readonly int C_SQL_TEST      =21;
	public       readonly int C_WIDTH         =22;
	public       readonly int C_HIGH          =23;
	public       readonly int C_2_KEY         =24;
	public       readonly int C_1_TABLE       =25;
	public       readonly int C_1_PROGRAM     =26;
	public       readonly int C_2_PROGRAM     =27;
	public       readonly int C_3_PROGRAM     =28;
	public       readonly int C_RESTORE_DB    =29;
	public       readonly int C_ROLLUP        =30;
	public       readonly int C_CUBE          =31;
	public       string     sel_s;
	public       string     sel_test_s;
	private int sw_data_save;
	private ii_zz_l name_copy_s_n = new ii_zz_l();

	/// <summary>
	/// Fixes the name to "_WP", takes the real/test and in/out modes from z_n and the permission
	/// from job_permission_s. The result therefore follows whatever those fields hold at call time.
	/// </summary>
	public string _pmx_wp_s(){
		return _pmx_s("_WP",z_n.real_test_s,z_n.inp_out_s,job_permission_s);
	}

	/// <summary>
	/// Normalizes three of its four arguments and passes them to db_s together with z_n.part_s,
	/// z_n.db_c and z_n itself. permission_si goes through unchanged.
	/// </summary>
	public string _pmx_s(string s_si,string real_test_si,string inp_out_si,string permission_si){
		// The name gets a leading underscore unless it has at least three characters and the
		// character get_c yields for position 2 is matched by equal_b against 'M' and 'W'. Because
		// || short-circuits, the length test runs first, so get_c is never asked about a name that
		// is too short.
		if(z_n.length(s_si)<3||!z_n.equal_b(z_n.get_c(s_si,2),'M','W')) s_si="_"+s_si;
		// Any value that equal_b does not match to "REAL" is replaced by "TEST", so only these two
		// modes reach db_s.
		if(!z_n.equal_b(real_test_si,"REAL")) real_test_si="TEST";
		// "OUT" and "O" are kept exactly as given and every other value becomes "I", so db_s can
		// still receive three distinct values here.
		if(!z_n.equal_b(inp_out_si,"OUT","O")) inp_out_si="I";
		return z_mt_n.db_n.db_s(s_si,real_test_si,inp_out_si,permission_si,z_n.part_s,z_n.db_c,z_n);
	}

	private int sw_tran;
	private Keys modori_keys;
	private bool sw_data_first_b=false;
	public ii_keyboard_l keyboard_n;


	private int sw_caret_keep;
	private int sw_form;
	private int form_occurs_start;
	private int set_start;
	private int data_start;
	private int program_no;
	private int record_limit;
	private int record_down_limit;
	private string sql_s;
	private readonly int SW_DATA      =0;
	private readonly int SW_SET       =1;
	private readonly int SW_START     =2;

	public       ii_paint_list_l paint_list_n=new ii_paint_list_l();

	/// <summary>
	/// Parses a comma-separated spec read from the program text at the current offset: the first
	/// field goes into i_ni and the optional second into j_ni. It returns false as soon as
	/// compute_b fails on either field, which can leave i_ni already updated; otherwise it returns
	/// true. For a spec with one field, only i_ni is computed and j_ni.i stays 1.
	/// </summary>
	private bool repeat_set_b(ii_zz_l i_ni,ii_zz_l j_ni){
z_mt_n.edit_b(z_n.prog_s_n,z_n.prog_s_n.s);
ii_zz_l a=new ii_zz_l();
// The text from offset z_n.prog_n.i onward goes into a fresh holder, so space_cut_v works on a
// rather than on prog_s_n.
a.s=z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
z_mt_n.space_cut_v(a);
		sx=z_n.split_sx(a.s,',');
		// The defaults are set before any parsing, so a missing second field leaves a known value:
		// i_ni.i is 0 and j_ni.i is 1.
		i_ni.i=0;
		j_ni.i=1;
		if(!compute_b(i_ni,z_n.trim_s(sx[0]))) return false;
		// The second field is optional. When it is absent, j_ni keeps the 1 set above. Fields after
		// the second are ignored.
		if(1<z_n.count(sx)) if(!compute_b(j_ni,z_n.trim_s(sx[1]))) return false;
		return true;
	}

	/// <summary>
	/// Each of these is a separate holder, created once along with the object.
	/// </summary>
	private ii_zz_l w_sya_n=new ii_zz_l();
	private ii_zz_l w_at_n=new ii_zz_l();
	private ii_zz_l w_ast_n=new ii_zz_l();
	private ii_zz_l w_amp_n=new ii_zz_l();
}
