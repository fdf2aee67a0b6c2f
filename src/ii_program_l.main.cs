using System.Windows.Forms;
public partial class ii_program_l {
public void main_v(Keys keys_ni, bool shift_bi, int sw_ii){
int w, c;
string wc_s;
// Keep the stage numbers in this order. The loop below tests each stage with "w1 <= stage", so
// entering at one stage also runs every later stage. A value of 0 runs them all.
int MAIN_CHECK = 1;
int MAIN_SECTION = 2;
int MAIN_KEY_CHECK = 3;
int MAIN_NEXT = 4;
int MAIN_END_CHECK = 5;
int MAIN_TEST = 6;
int MAIN_TEST_RESULT = 7;
int MAIN_ERROR_PROGRAM = 8;
int MAIN_AFTER_PROGRAM = 9;
int MAIN_PASSWORD_SQL = 10;
int MAIN_DATA_CANCEL = 11;
int MAIN_START = 12;
int MAIN_SET_CANCEL = 13;
int MAIN_LINE_COLUMN = 14;
int MAIN_KEY_NONE = 15;
int MAIN_KEYBOARD_BACK = 16;
int MAIN_KEYBOARD = 17;
int w1 = 0;
// Only the keyboard-back stage sets this, so the caret is kept just when returning to a failed
// field.
sw_caret_keep = 0;
// A nonzero modori_prog means an earlier call stopped for another program with sw_program at -2.
// The saved kind picks the stage to resume at, and any other kind drops the saved state.
if( modori_prog >0 ){
section_nld_kind_s ="";
if( z_n.equal_b( modori_now_kind_s,"DATA","SET","START") ){
keys_ni = modori_keys;
w1=MAIN_SECTION;
}
else if( z_n.equal_b( modori_now_kind_s, "BEGIN") ){
begin2_v();
return;
}
else if( z_n.ends_with_b( modori_now_kind_s,"TEST") )
w1=MAIN_TEST;
else if( z_n.starts_with_b( modori_now_kind_s,"STOP") )
w1=MAIN_ERROR_PROGRAM;
if( w1==0 )
modori_prog = 0;
}
// This loop runs once; it only gives break a target.
if( w1==0 ){
while(true){
if( 0 != z_mt_n.listbox_n.sw  )
z_mt_n.listbox_n.clear_v();
// sw_return_sql 2 asks for a fresh start: reset the set and act as if Return were pressed.
if( 0 == sw_ii ){
if( 2 != z_n.sw_return_sql ){
w1=MAIN_END_CHECK;
break;
}
z_n.sw_return_sql = 0;
if( z_n.equal_b(program_s, "NOT") ){
w1=MAIN_END_CHECK;
break;
}
begin_set_b(set_start);
page_s = "PAGE";
keys_ni = Keys.Return;
}
display_v(2);
if( Keys.Return == keys_ni  ){
w1=MAIN_CHECK;
break;
}
else if( Keys.Escape == keys_ni  ){
if( z_n.equal_b( program_s,"INPUT") && z_n.equal_b( now_kind_s,"DATA") ){
w1=MAIN_DATA_CANCEL;
break;
}
else if( z_n.equal_b( now_kind_s,"JUDGE") ){
if( sw_set_input_b || z_n.equal_b(program_s, "NOT") ) display_v("",2,1,1,'N');
if( z_n.equal_b( program_s, "INPUT") ){
data_cancel_v("DATA");
w1=MAIN_START;
break;
}
if( -1 != data_input_end_cnt ){
begin_data_v();
w1=MAIN_END_CHECK;
break;
}
}
if('M'== z_mt_n.program_c){
keyboard_n.auto_v(1,"00");
w1=MAIN_CHECK;
break;
}
z_n.sw_program = z_n.count(z_mt_n.program_list_n.a) - 1;
return;
}
if( z_n.equal_b(now_kind_s, "JUDGE") ){
w1=MAIN_KEY_NONE;
break;
}
else if( Keys.Tab == keys_ni && !shift_bi  && z_n.equal_b(now_kind_s,"SET","DATA") ){
w1=MAIN_CHECK;
break;
}
break;
}
}
if( 0 == w1 ){
switch( now_kind_s ){
case "SET":
case "DATA":
if( z_n.equal_b(now_kind_s, "SET") && ( Keys.None == keys_ni || now_cnt == set_input_start ) ){
if( Keys.Up == keys_ni  ){
if( !z_n.equal_b( page_s, "LINE" ) && !shift_bi  )
scroll_y_page_up_v(1);
else
scroll_y_line_up_v(1);
if( z_n.SW_ABORT == z_mt_n.sw_err ) return;
w1=MAIN_KEY_NONE;
}
else if( Keys.Down == keys_ni  ){
if( !z_n.equal_b( page_s, "LINE" ) && !shift_bi  )
scroll_y_page_down_v(1);
else
scroll_y_line_down_v(1);
if( z_n.SW_ABORT == z_mt_n.sw_err ) return;
w1=MAIN_KEY_NONE;
}
else if( Keys.Left == keys_ni  ){
if( z_n.equal_b( program_s, "INPUT")  ){
if( z_n.equal_b(1, CONTROL_IX[C_2], CONTROL_IX[C_MAX])  ){
if( 0 < record_max  )
w1=MAIN_SET_CANCEL;
else
w1=MAIN_KEY_NONE;
}
else if( 0 < sql_column_cnt_ix[0]  )
w1=MAIN_SET_CANCEL;
else
w1=MAIN_KEY_NONE;
}
else if( z_n.equal_b( program_s, "OUTPUT") && 1 == CONTROL_IX[C_0]  ){
if( 0 < record_max  )
w1=MAIN_SET_CANCEL;
else
w1=MAIN_KEY_NONE;
}
else {
// Left toggles Up and Down between page and line scrolling.
if( z_n.equal_b(page_s, "LINE") )
page_s = "PAGE";
else
page_s = "LINE";
w1=MAIN_KEY_NONE;
}
}
else if(Keys.None == keys_ni){
w1=MAIN_KEY_NONE;
}
else if( -1 != keyboard_start_cnt  ){
now_cnt = keyboard_start_cnt;
w1=MAIN_END_CHECK;
}
}
else {
if(Keys.Up == keys_ni){
if( -1 != keyboard_start_cnt  ){
now_cnt = keyboard_start_cnt;
w1=MAIN_END_CHECK;
}
}
if(Keys.Left == keys_ni || (Keys.Tab == keys_ni && shift_bi)){
if( -1 != now_n.left_cnt) now_cnt = now_n.left_cnt;
w1=MAIN_KEY_NONE;
}
else if(Keys.None == keys_ni){
w1=MAIN_KEY_NONE;
}
}
break;
case "START":
if( Keys.None == keys_ni && !sw_click_program_b  ){
keys_ni = Keys.Return;
// START with no key and no click counts as Return. w1 stays 0, so the whole pipeline runs.
break;
}
now_n.data_s = "";
display_v(0);
if( Keys.Tab == keys_ni || Keys.Right == keys_ni  ){
if( 1 < column_occurs  ){
if( !shift_bi  ){
if( column_cnt == column_occurs || ((z_n.equal_b( program_s, "OUTPUT") || z_n.equal_b(1, CONTROL_IX[C_2], CONTROL_IX[C_MAX])) &&
record_cnt + line_occurs > record_max) )
column_cnt = 1;
else
column_cnt++;
}
else if( 1 < column_cnt  )
column_cnt--;
else{
w = column_occurs;
if( z_n.equal_b( program_s, "OUTPUT") || z_n.equal_b(1, CONTROL_IX[C_2], CONTROL_IX[C_MAX])  ){
w = column_occurs;
// Shrink w to the last column that still holds a record. Example: record_cnt 5, line_occurs 4,
// column_cnt 1, column_occurs 3, record_max 10; w 3 gives 13, w 2 gives 9, so column 2.
while( record_cnt + line_occurs * (w - column_cnt) > record_max  )
w--;
// This break leaves the switch with w1 still 0, so the full check runs on the current record.
if( w == column_cnt) break;
}
column_cnt = w;
}
set_record_cnt_v();
}
w1=MAIN_LINE_COLUMN;
}
else if( sw_click_program_b ){
sw_click_program_b = false;
line_cnt = click_line_cnt;
column_cnt = click_column_cnt;
set_record_cnt_v();
w1=MAIN_LINE_COLUMN;
}
else if( Keys.Down == keys_ni  ){
// Down stops at record_down_limit, and Up stops at record 1.
if( !(record_down_limit > record_cnt) ){
w1=MAIN_KEY_NONE;
break;
}
record_cnt++;
if( line_cnt < line_occurs )
line_cnt++;
else if( column_cnt < column_occurs ){
line_cnt = 1;
column_cnt++;
}
else if( sql_cnt_ix[0] + sql_column_cnt_ix[0] < z_n.count(sql0_a) - 1  ){
scroll_y_line_down_v(0);
if( z_n.SW_ABORT == z_mt_n.sw_err ) return;
}
w1=MAIN_LINE_COLUMN;
}
else if( Keys.Up == keys_ni  ){
if( 1 == record_cnt  ){
w1=MAIN_KEY_NONE;
break;
}
record_cnt--;
if( 1 < line_cnt )
line_cnt--;
else if( 1 < column_cnt  ){
line_cnt = line_occurs;
column_cnt--;
}
else if( 0 < sql_cnt_ix[0]  ){
scroll_y_line_up_v(0);
if( z_n.SW_ABORT == z_mt_n.sw_err ) return;
}
w1=MAIN_LINE_COLUMN;
}
else if( Keys.Left == keys_ni  ){
begin_set_b(set_start);
page_s= "PAGE";
w1=MAIN_KEY_NONE;
}
else if( Keys.Home == keys_ni  ){
set_record_cnt_first_v();
w1=MAIN_LINE_COLUMN;
}
else if( Keys.End == keys_ni  ){
record_cnt = form_max * (page_now - 1) + line_now + form_max - 1;
if( record_cnt <= record_max || z_n.equal_b( program_s, "INPUT") ){
line_cnt = line_occurs;
column_cnt = column_occurs;
}
else {
record_cnt = record_max-form_max*(page_now-1)-line_now;
line_cnt=record_cnt%line_occurs+1;
column_cnt=record_cnt/line_occurs+1;
record_cnt = record_max;
}
w1=MAIN_LINE_COLUMN;
}
break;
case "PASSWORD":
if(Keys.Up == keys_ni || Keys.Left == keys_ni){
now_cnt = PERSON;
w1=MAIN_KEY_NONE;
}
else if(Keys.None == keys_ni){
w1=MAIN_KEY_NONE;
}
break;
default:
break;
}
}
// Each pass falls through the stages from w1 onward. A stage that sets w1 without continue still
// works, because the next pass skips the earlier stages.
while(true){
if( w1 <= MAIN_CHECK ){
if( z_n.SW_OFF != z_mt_n.sw_err ){
w1=MAIN_KEY_CHECK;
continue;
}
z_n.err_s = "";
display_msg_v(0);
if( z_n.equal_b(now_kind_s, "START") ){
// sql0_a holds rows flat, with sql_column_cnt_ix[0] values per row, so record 3 with 4 columns
// starts at index 8. Slot 0 of data_a holds the start choice, so fields begin at 1. Extra fields
// and positions past the end get "".
c = (record_cnt - 1) * sql_column_cnt_ix[0];
for( w = 1; z_n.count(data_a) > w; w++, c++ )
((ii_data_l)z_n.get_n(data_a, w)).data_s = sql_column_cnt_ix[0] < w || z_n.count(sql0_a) <= c ? "" : (string)z_n.get_n(sql0_a, c);
if( 0 != section("SQL", SQL) ) return;
if( z_n.equal_b(((ii_data_l)z_n.get_n(data_a, 0)).data_s, "2","3") ) data_save_v("DATA");
if( z_n.equal_b(((ii_data_l)z_n.get_n(data_a, 0)).data_s, "1") && 0 != CONTROL_IX[C_1_TABLE] && 0 != z_mt_n.sql_n.table_1(program_name_key_s, table_s) ){
if( z_n.SW_ABORT == z_mt_n.sw_err ) return;
skip_cnt = -1;
w1=MAIN_KEY_NONE;
continue;
}
}
z_n.x_s = z_mt_n.alias_s(w_sya_n,w_at_n,w_ast_n,w_amp_n,(ii_data_l)z_n.get_n(now_a, now_cnt));
((ii_data_l)z_n.get_n(now_a, now_cnt)).where_s =  w_ast_n.i==0 && !z_n.equal_b(z_n.trim_s(((ii_data_l)z_n.get_n(now_a, now_cnt)).data_s), "") ?
z_mt_n.set_where_s((ii_data_l)z_n.get_n(now_a, now_cnt))
:"";
}
if( w1 <= MAIN_SECTION ){
rc = section_n.section( modori_prog);
modori_prog = 0;
// Save the program position, kind and key so the next call resumes at this stage instead of
// restarting the field.
if( -2 == z_n.sw_program ){
modori_prog = z_n.prog_n.i;
modori_now_kind_s = now_kind_s;
modori_keys = keys_ni;
return;
}
else if( 0 != rc  ){
if( z_n.SW_ABORT == z_mt_n.sw_err ) return;
skip_cnt = -1;
w1=MAIN_KEY_NONE;
continue;
}
if( ( z_n.equal_b(now_kind_s, "START") && z_n.equal_b(((ii_data_l)z_n.get_n(data_a, 0)).data_s, "0") && z_n.SW_OFF == z_mt_n.sw_err && z_n.equal_b( z_mt_n.sw_exit,0,1,2,3  )
||  -2 == z_n.sw_program ) && ( 0 > z_n.sw_program || z_n.sw_program == z_n.count(z_mt_n.program_list_n.a) ) ){
z_mt_n.sw_exit = 0;
z_n.sw_program = -2;
return;
}
if(0 != section_color()){
return;
}
}
if( w1 <= MAIN_KEY_CHECK ){
// For the key field of a DATA record, the Z_CANCEL query counts as not found when it returns rows
// but the first value is empty.
if(data_key_cnt == now_cnt && z_n.equal_b(now_kind_s,"DATA") && z_n.equal_b( ((ii_data_l)z_n.get_n(data_a, 0)).data_s, "2","" ) && CONTROL_IX[C_2] == 0  &&
CONTROL_IX[C_2_KEY] == 0 && !z_n.equal_b( table_s,"" ) && !z_n.equal_b(((ii_data_l)z_n.get_n(now_a, now_cnt)).mark2_c, 'O','N')  ){
if( 0 != z_mt_n.sql_n.sql_usr(get_sql_select_s("Z_CANCEL", 0), z_n.inp_out_s) )
z_mt_n.sw_err = z_n.SW_ERROR;
else if( 0 != z_n.db_record_cnt && z_n.equal_b(((string)z_n.get_n(z_mt_n.sql_n.sql_a, 0)), "") ){
z_n.err_s = z_n.substring_s(((string)z_n.get_n(z_n.lang_a, z_mt_n.txt_ng_find)), 1);
z_mt_n.sw_err = z_n.SW_ERROR;
}
}
}
if( w1 <= MAIN_NEXT ){
// On error, go back to the last keyboard field, else cancel an INPUT record, else abort.
if( z_n.SW_ERROR == z_mt_n.sw_err ){
skip_cnt = -1;
if(-1 != keyboard_cnt){
w1=MAIN_KEYBOARD_BACK;
continue;
}
else if( z_n.equal_b( program_s, "INPUT") && z_n.equal_b(now_kind_s,"DATA") ){
w1=MAIN_DATA_CANCEL;
continue;
}
z_mt_n.sw_err = z_n.SW_ABORT;
}
if( z_n.SW_OFF != z_mt_n.sw_err || -1 > z_n.sw_program ){
z_mt_n.sw_exit = 0;
return;
}
else if( 0 <= z_n.sw_program && z_n.sw_program != z_n.count(z_mt_n.program_list_n.a)  )
return;
else if( z_n.equal_b( now_kind_s, "START") ){
keyboard_cnt = -1;
if( z_n.equal_b(((ii_data_l)z_n.get_n(data_a, 0)).data_s, "2","3")  ){
if( 0 != sw_y_scroll )
z_mt_n.sc_n.y_scroll_n.set_max_large_v(0,0);
now_kind_s = "DATA";
if( 0 == z_mt_n.sw_exit)
now_cnt++;
else
now_cnt = exit_cnt;
keyboard_start_cnt = -1;
}
else if( z_n.equal_b(((ii_data_l)z_n.get_n(data_a, 0)).data_s, "1") ){
data_save_v("DATA");
if( 0 != sw_y_scroll )
z_mt_n.sc_n.y_scroll_n.set_max_large_v(0,0);
now_a = etc_a;
now_kind_s = "JUDGE";
line = 0;
column = 0;
now_n = (ii_data_l)z_n.get_n(etc_a, JUDGE);
now_cnt = JUDGE;
now_n.check2_s = "1,"+z_n.lang_find_s("STOP_1");
now_n.data_s = "";
if( sw_set_input_b || z_n.equal_b(program_s, "NOT") ) display_v("", 2,1,1,'W');
}
z_mt_n.sw_exit = 0;
w1=MAIN_END_CHECK;
continue;
}
else if( 0 == z_mt_n.sw_exit)
now_cnt++;
else if( 1 == z_mt_n.sw_exit){
if (now_cnt == exit_cnt)
keys_ni=Keys.None;
now_cnt = exit_cnt;
z_mt_n.sw_exit = 0;
}
else if(2 == z_mt_n.sw_exit){
now_cnt = exit_cnt;
z_mt_n.sw_exit = 0;
now_n = (ii_data_l)z_n.get_n(now_a, now_cnt);
z_mt_n.trace_v(0, "*=(" + z_n.to_string_s(z_n.count(z_mt_n.program_list_n.a)) + "," + now_kind_s+"="+now_n.name_s + ")(SECTION,EXIT2)=*");
w1=MAIN_CHECK;
continue;
}
else{
if(3 == z_mt_n.sw_exit){
now_cnt = exit_cnt;
}
}
}
if( w1 <= MAIN_END_CHECK ){
if( now_cnt < z_n.count(now_a)  ){
w1=MAIN_KEYBOARD;
continue;
}
if( z_n.equal_b(now_kind_s, "DATA") && z_n.equal_b( program_s,"NOT") && !z_n.equal_b( table_s,"" ) && 0 == CONTROL_IX[C_PROGRAM]  ){
now_a = etc_a;
now_kind_s = "JUDGE";
line = 0;
column = 0;
now_n = (ii_data_l)z_n.get_n(etc_a, JUDGE);
now_cnt = JUDGE;
// Preselect the first choice whose CONTROL_IX entry is zero, trying them in the order 2, 3, 1.
if( 0 == CONTROL_IX[C_2]  ){
now_n.check2_s = "2,"+z_n.lang_find_s("STOP_2");
((ii_data_l)z_n.get_n(data_a, 0)).data_s = "2";
}
else if( 0 == CONTROL_IX[C_3]  ){
now_n.check2_s = "3,"+z_n.lang_find_s("STOP_3");
((ii_data_l)z_n.get_n(data_a, 0)).data_s = "3";
}
else if( 0 == CONTROL_IX[C_1]  ){
now_n.check2_s = "1,"+z_n.lang_find_s("STOP_1");
((ii_data_l)z_n.get_n(data_a, 0)).data_s = "1";
}
else{
((ii_data_l)z_n.get_n(data_a, 0)).data_s = "";
}
now_n.data_s = "";
if( 0 == CONTROL_IX[C_JUDGE]  ){
display_v(0);
w1=MAIN_END_CHECK;
continue;
}
}
if( !z_n.equal_b( now_kind_s,"JUDGE","DATA" ) || z_n.equal_b( program_s, "OUTPUT") ){
w1=MAIN_PASSWORD_SQL;
continue;
}
rc = 0;
if( z_n.equal_b(now_kind_s,"JUDGE") ){
if( sw_set_input_b || z_n.equal_b( program_s, "NOT") ) display_v("",2,1,1,'N');
}
// rc stays 0 when the test is skipped, so the error-stage program still runs.
if( 0 == CONTROL_IX[C_PROGRAM_TEST] || !z_n.equal_b(z_n.test_s, "REAL") || !z_n.equal_b(z_n.real_test_s, "REAL") ){
w1=MAIN_TEST_RESULT;
continue;
}
}
if( w1 <= MAIN_TEST ){
rc = program_i(1, "TEST");
if( -2 == z_n.sw_program ){
// The "_TEST" suffix makes the resume branch re-enter at the test stage instead of the section
// stage.
modori_now_kind_s +="_TEST";
return;
}
else if( z_n.SW_OFF != rc  ){
if( z_n.SW_ABORT == z_mt_n.sw_err ) return;
}
}
if( w1 <= MAIN_TEST_RESULT ){
// A nonzero test result skips the error-stage program.
if( 0 != rc  ){
w1=MAIN_AFTER_PROGRAM;
continue;
}
}
if( w1 <= MAIN_ERROR_PROGRAM ){
rc = program_i(CONTROL_IX[C_PROGRAM_ERROR], z_n.test_s);
if( -2 == z_n.sw_program ){
return;
}
else if( 0 != rc ){
if( z_n.SW_ABORT == z_mt_n.sw_err ) return;
if( z_n.SW_OFF == z_mt_n.sw_err)
z_mt_n.sw_err = z_n.SW_ERROR;
}
}
if( w1 <= MAIN_AFTER_PROGRAM ){
if( 'J' == z_mt_n.program_c ) z_mt_n.sw_use_job = 1;
((ii_data_l)z_n.get_n(data_a, 0)).data_s="";
if( z_n.equal_b( program_s, "INPUT") ){
w1=MAIN_START;
}
else if( 0 != sw_program_next ){
z_n.sw_program = -2;
now_cnt = data_start;
return;
}
else if( -1 == data_input_end_cnt ){
z_n.sw_program = z_n.count(z_mt_n.program_list_n.a)-1;
return;
}
else {
begin_data_v();
data_save_v("DATA");
w1=MAIN_KEYBOARD;
}
}
else if( w1 <= MAIN_PASSWORD_SQL ){
if( z_n.equal_b(now_kind_s, "PASSWORD") ){
if( !password_b(0) ){
now_cnt = PERSON;
w1=MAIN_KEYBOARD;
continue;
}
begin2_v();
return;
}
else if( z_n.equal_b(now_kind_s, "SET") && Keys.None != keys_ni ){
if( !run_sql_b() )
if( z_n.SW_ABORT == z_mt_n.sw_err ) return;
if( 'J' == z_mt_n.program_c ) z_mt_n.sw_use_job = 1;
begin_set_b(set_start);
keys_ni = Keys.None;
w1=MAIN_KEYBOARD;
}
else {
now_cnt = set_start;
w1=MAIN_KEY_NONE;
}
}
else {
if( w1 <= MAIN_DATA_CANCEL ){
data_cancel_v("DATA");
}
if( w1 <= MAIN_START ){
now_kind_s = "START";
now_a = data_a;
now_cnt = 0;
if( 0 != sw_y_scroll )
z_mt_n.sc_n.y_scroll_n.set_max_large_v(y_maximum,y_largechange);
w1=MAIN_LINE_COLUMN;
}
if( w1 <= MAIN_SET_CANCEL ){
data_cancel_v("SET");
now_kind_s = "START";
now_a = data_a;
now_cnt = 0;
if( 0 != CONTROL_IX[C_0]  ){
((ii_data_l)z_n.get_n(now_a, 0)).check2_s= "0,"+z_n.lang_find_s("START_0");
}
page_s = "LINE";
}
if( w1 <= MAIN_LINE_COLUMN ){
set_line_column_v();
}
if( w1 <= MAIN_KEY_NONE ){
keys_ni = Keys.None;
w1=MAIN_KEYBOARD;
}
if( w1 <= MAIN_KEYBOARD_BACK ){
z_mt_n.sw_exit = 0;
now_cnt = keyboard_cnt;
sw_caret_keep = sw_ii;
// Down would auto-advance past the field that just failed; Tab keeps it on the keyboard.
if( Keys.Down == keys_ni  ){
keys_ni = Keys.Tab;
shift_bi = false;
}
}
keyboard_n.caret_v(0);
z_mt_n.sw_keyboard = 0;
z_mt_n.sw_on_keyboard = 0;
now_n = (ii_data_l)z_n.get_n(now_a, now_cnt);
z_mt_n.trace_v(0, "*=(" + z_n.to_string_s(z_n.count(z_mt_n.program_list_n.a)) + "," + now_kind_s+"="+now_n.name_s + ")=*");
section_nld_kind_s = "";
z_n.x_s = z_mt_n.alias_s(w_sya_n,w_at_n,w_ast_n,w_amp_n,now_n);
z_n.set_s = z_n.equal_b(now_kind_s, "SET") ? "S" : "";
// Fields whose mark2_c is none of ' ', '!', '/', '#' skip the keyboard and are checked at once.
// sw_exit 3 sends them through the keyboard bookkeeping below first.
if( !z_n.equal_b(((ii_data_l)z_n.get_n(now_a, now_cnt)).mark2_c, ' ', '!', '/', '#') && 3 != z_mt_n.sw_exit  ){
w1=MAIN_CHECK;
}
else if( 'K' == ((ii_data_l)z_n.get_n(now_a, now_cnt)).mark1_c && z_n.equal_b(((ii_data_l)z_n.get_n(data_a, 0)).data_s,"3") ){
w1=MAIN_NEXT;
}
else {
if( z_n.equal_b( now_n.mark2_c, '/', '#') && Keys.Down == keys_ni || 'M' == z_mt_n.program_c )
keys_ni = Keys.None;
display_msg_v(1);
// left_cnt and keyboard_start_cnt are the targets that Left, Shift+Tab and Up jump back to.
if( keyboard_cnt < now_cnt )
now_n.left_cnt = keyboard_cnt;
if( -1 == keyboard_start_cnt )
keyboard_start_cnt = now_cnt;
keyboard_cnt = now_cnt;
z_mt_n.sw_err = z_n.SW_OFF;
z_n.err_s = "";
if( 0 != z_mt_n.sw_exit  ){
now_cnt = exit_cnt;
z_mt_n.sw_exit = 0;
w1=MAIN_CHECK;
continue;
}
if( 2 == sw_y_scroll ){
// The scroll value is the row of the current line, clamped to 0..max. Example: page_now 3,
// line_occurs 10, line_now 4 gives 23.
w = (page_now-1)*line_occurs+line_now-1;
if( 0 > w ) w = 0;
else if( z_mt_n.sc_n.y_scroll_n.get_max() < w ) w = z_mt_n.sc_n.y_scroll_n.get_max();
z_mt_n.sc_n.y_scroll_n.set_value_v(w);
}
display_page_v();
// A message is shown once. INPUT programs also keep its number per record in msg_a for the choice
// list.
if( -1 != sw_msg ){
if( z_n.equal_b( program_s, "INPUT") ){
z_n.set_v(msg_a, record_cnt, (object)sw_msg);
display_v(z_n.substring_s(((string)z_n.get_n(z_n.lang_a, sw_msg)), 1), line+((ii_data_l)z_n.get_n(data_a, 0)).line,1+column,10,'L');
sw_msg = -1;
}
else{
msg_data_n.data_s=z_n.substring_s(((string)z_n.get_n(z_n.lang_a, sw_msg)), 1);
display_msg_v(-1);
sw_msg = -1;
}
}
if( z_n.equal_b( now_kind_s, "START") && z_n.equal_b( program_s, "INPUT")  ){
now_n.check2_s = "";
wc_s = "";
if( z_n.count(msg_a) > record_cnt  ){
// Choices 0, 1 and 3 are offered only when the record's stored message is -2 or a text starting
// with '2'. wc_s keeps a comma off the front of the list.
if( -2 == (int)z_n.get_n(msg_a, record_cnt) || -1 < (int)z_n.get_n(msg_a, record_cnt) && '2' == z_n.get_c((string)z_n.get_n(z_n.lang_a, (int)z_n.get_n(msg_a, record_cnt)),0) ){
if( 0 != CONTROL_IX[C_0]  ){
now_n.check2_s += "0,"+z_n.lang_find_s("START_0");
wc_s = ",";
}
if( 0 == CONTROL_IX[C_1]  ){
now_n.check2_s+= wc_s + "1,"+z_n.lang_find_s("START_1");
wc_s = ",";
}
}
if( 0 == CONTROL_IX[C_2]  ){
now_n.check2_s += wc_s + "2,"+z_n.lang_find_s("START_2");
wc_s = ",";
}
if( -2 == (int)z_n.get_n(msg_a, record_cnt) || -1 < (int)z_n.get_n(msg_a, record_cnt) && '2' == z_n.get_c((string)z_n.get_n(z_n.lang_a, (int)z_n.get_n(msg_a, record_cnt)),0) )
if( 0 == CONTROL_IX[C_3]  ){
now_n.check2_s += wc_s + "3,"+z_n.lang_find_s("START_3");
wc_s = ",";
}
}
}
if( 9 == z_mt_n.listbox_n.listbox(line, column, keys_ni) )
z_mt_n.sw_err = z_n.SW_ON;
keyboard_n.keyboard_v(now_n, line, column, 0, sw_caret_keep, now_kind_s);
z_mt_n.sc_n.keyboard_scroll_v();
// Fill the field from the first listbox entry only when it fits length1 and also reaches length2.
// The length2 test is skipped when length2 is unset or the type is "+", "-" or "F".
if( 2 == z_mt_n.listbox_n.sw && z_n.count(z_mt_n.listbox_n.data_a) == z_mt_n.listbox_n.offset && !z_n.equal_b(((string)z_n.get_n(z_mt_n.listbox_n.data_a, 0)),"\0") && z_n.equal_b(now_kind_s,"DATA","SET") && ( now_n.length1 >=
z_n.length(((string)z_n.get_n(z_mt_n.listbox_n.data_a, 0))) && (now_n.length2 <= 0 || z_n.length(((string)z_n.get_n(z_mt_n.listbox_n.data_a, 0))) >= now_n.length2 ||
z_n.equal_b(now_n.type1_s, "+", "-", "F") ) )  ){
keyboard_n.caret_v(0);
keyboard_n.auto_v(1,(string)z_n.get_n(z_mt_n.listbox_n.data_a, 0));
}
// Replay a key to move on without user input. Any other case breaks out to wait for the next
// keystroke.
if( z_n.equal_b(now_kind_s,"DATA","SET") && Keys.Down == keys_ni || ( z_n.equal_b(now_kind_s,"SET","START") ||
z_n.equal_b(now_kind_s,"DATA") && z_n.equal_b(program_s, "NOT") && sw_data_first_b ) && Keys.Return == keys_ni || skip_cnt> now_cnt || 0 != z_mt_n.sw_exit ){
z_mt_n.sw_exit = 0;
Keys wbk=Keys.Tab;
if( z_n.equal_b(now_kind_s,"DATA")  && z_n.equal_b(program_s, "NOT")&& sw_data_first_b ){
wbk=Keys.Return;
sw_data_first_b=false;
keyboard_n.caret_v(0);
z_mt_n.form_n.repaint_v();
}
if( 0 != z_mt_n.listbox_n.sw )  {
// A false return leaves the listbox holding the key, so redraw it and wait.
if( !z_mt_n.listbox_n.key_down_b(keys_ni)  ){
if( z_n.SW_OFF == z_mt_n.sw_err ) z_mt_n.listbox_n.listbox(line, column, Keys.None);
skip_cnt = -1;
return;
}
}
else if(0 != keyboard_n.key_down_v(wbk, false, false) ){
skip_cnt = -1;
return;
}
display_v(2);
z_mt_n.sw_on_keyboard = z_mt_n.sw_keyboard = 0;
w1=MAIN_CHECK;
}
else {
if( z_n.equal_b( now_kind_s, "DATA") )
sw_data_first_b=false;
skip_cnt = -1;
if( 0 != z_mt_n.sw_exit  ){
z_mt_n.sw_exit = 0;
w1=MAIN_CHECK;
}
else
break;
}
}
}
}
// Only paths that leave the loop by break reach this commit; every return above skips it.
z_mt_n.sql_n.sql_close_v(z_n.COMMIT,1);
// The nested call takes the sw_ii == 0 branch, which clears this flag before going on.
if( 2 == z_n.sw_return_sql ){
main_v(Keys.Return,false,0);
}
}
}
