/*
 * Scans the stored program lines and turns them into parser state: data items, sections, join
 * settings, name blocks, switches and permissions. program_a is read as triples of file number,
 * sequence and text, so program_cnt always moves in steps of three. Each line goes through a state
 * machine: it is read and its placeholders are substituted, then comments are skipped, leading
 * conditions are tested, and a command is run or a data definition is parsed. COPY pushes a return
 * position that BEGIN15 pops later. REPEAT, REPEAT0 and REPEAT2 jump back to saved positions.
 * fetch_b returns true once every line and every open loop has been handled, and returns false
 * after filling the error fields.
 */
using System;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using FirebirdSql.Data.FirebirdClient;
using MySql.Data.MySqlClient;
using Npgsql;
using FujitsuOracleClient;
using  Fujitsu.Symfoware.Driver;

public partial class ii_program_l
{
/// <summary>
/// Returns true only through BEGIN19. Any state of BEGIN21 or higher ends the loop, fills z_n.err_s
/// and z_n.err2_s, sets sw_err to abort and returns false.
/// </summary>
public bool fetch_b()
{
//  static part
//  BEGIN1 read line, BEGIN2 comment, BEGIN3 condition, BEGIN4 condition true, BEGIN5 condition false,
//  BEGIN6 command, BEGIN7 bad command, BEGIN8 mark, BEGIN9 data, BEGIN10 check, BEGIN11-12 section,
//  BEGIN13 data end, BEGIN14 next line, BEGIN15 copy end, BEGIN16-18 repeat, BEGIN19 end, BEGIN21-26 error
    const int BEGIN1=1,BEGIN2=2,BEGIN3=3,BEGIN4=4,BEGIN5=5,BEGIN6=6,BEGIN7=7
	   ,BEGIN8=8,BEGIN9=9,BEGIN10=10,BEGIN11=11,BEGIN12=12,BEGIN13=13,BEGIN14=14
	   ,BEGIN15=15,BEGIN16=16,BEGIN17=17,BEGIN18=18,BEGIN19=19,BEGIN21=21,BEGIN22=22
	   ,BEGIN23=23,BEGIN24=24,BEGIN25=25,BEGIN26=26;

//  dynamic part
	int sts=BEGIN1;
	// work_s_n holds the dotted form of the current data name and is read again in BEGIN13;
	// key_data_s_n is only passed through to get_data_b.
	ii_zz_l work_s_n=new ii_zz_l(),key_data_s_n=new ii_zz_l();
	// A "%name" condition must be followed by one of these sign characters, and that sign is
	// compared with the switch value.
	char[] sep_c = { '+','-'};
	string file_no_s="",sw_name_s="";
	bool b=false;
	int i3=0,i4=0,end_i,brace_i,start_i;
	int next_cnt=0;
	ii_zz_l ws_n,data_name_s_n,s1_n=new ii_zz_l(),data_before_s_n,data_after_s_n;
	ii_zz_l set_name_sin_n,set_name_n,set_name2_s_n,set_strings_n;
	ii_data_l section_n;

	// The scan fields of the class are reset before each run, so parsing starts again at
	// begin_line with no repeat, name block or switch state left over from an earlier call.
	z_n.prog_save_s="";
	sw_data=SW_NON;
	sw_comment=0; sw_comment2=0;
	column=0;
	line=begin_line;
	name_start=0; name2_start=0;
	repeat_start=0; repeat_max=0; repeat_cnt=0;
	repeat2_start=0; repeat2_max=0; repeat2_cnt=0;
	repeat0_start=0; repeat0_max=0; repeat0_cnt=0;
	program_cnt=0; set_input_start=0;
	keyboard_start_cnt=-1; keyboard_cnt=-1;
	now_cnt=0;
	sw_program_next=0;
	set_input_end_cnt=data_input_end_cnt=data_key_cnt=-1;
	set_input_start=0;
	click_set_top=-1; click_set_bottom=-1;
	click_data_top=-1; click_data_bottom=-1;
	sw_x_scroll=0;
	line_start=4; line_occurs=0; line_offset=1;
	column_max=0; column_occurs=0;
	form_column_offset=0; column_offset=0;
	scroll_cnt_start=0; scroll_x_line_top=z_n.max_value(); scroll_y_line_top=z_n.max_value();
	record_max=sw_y_scroll=0;
	record_start_cnt=record_cnt=1;
	sw_set_input_b=false; sw_set_key_input_b=false;
	page_now=page_max=0;
	line_now=1;
	line_max=form_y_max=z_n.Y_MAX;
	column_max=form_x_max=form_right_max=scroll_cnt_max=z_n.X_MAX;
	program_s="";
	w_data_dummy_s_n.s="";
	wmi_s=""; code39_s=""; digit11_s=""; jan_s=""; full_size_s=""; page_s="";
	z_n.sw_program=-1;
	end_i=brace_i=start_i=0;
	
	
	// For kind 'T', no PROGRAM= line is needed. program_s is preset to "NOT" and "=" lines go into
	// the BEGIN entry of etc_a, so commands that need a program work from the first line.
	if('T'==z_mt_n.program_c) {
	    job_permission_default_s=job_permission_s=sql_permission_s=z_n.menu_permission_s;
	    sw_data=SW_ETC;
	    section_data_n=w_data_n=(ii_data_l)z_n.get_n(etc_a,BEGIN);
	    program_s="NOT";
	}
	
	// Loops until BEGIN19 returns or a state of BEGIN21 or higher breaks out at the bottom.
	for(; ; ) {
	  switch(sts) {
	      case BEGIN1:
		next_cnt=0;
		// The scan ends only when no COPY is pending and program_cnt has reached program_a_max.
		// Any join still open is closed by join_after_v first.
		if(z_n.count(copy_end_a)==0 && program_cnt>=z_n.program_a_max) {
		    if(!z_n.equal_b(join_cmd_s,"")) join_after_v();
		    z_n.prog_s_n.s=seq_s=file_no_s="";
		    sts=BEGIN19; break;
		}
		// Past the stored lines but still below program_a_max, BEGIN14 keeps adding 3 until the
		// limit is reached.
		if(program_cnt>=z_n.count(z_n.program_a)) {
		    sts=BEGIN14; break;
		}
		// Each line takes three slots: file number, sequence, and text. The text is trimmed before
		// substitution.
		file_no_s=(string)z_n.get_n(z_n.program_a,program_cnt);
		seq_s=z_n.trim_s((string)z_n.get_n(z_n.program_a,program_cnt+1));
		z_n.prog_s_n.s=z_n.trim_s((string)z_n.get_n(z_n.program_a,program_cnt+2));
		// Repeat counters are inserted into the text. For example, with repeat0_cnt=3, "$$"
		// becomes 3, "$-" becomes 2 and "$+" becomes 4. REPEAT0 takes priority over REPEAT2 for
		// the "$" markers.
		if(0!=repeat0_cnt) z_n.prog_s_n.s=z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.prog_s_n.s,"$$",""+repeat0_cnt+""),"$-",""+(repeat0_cnt-1)+""),"$+",""+(repeat0_cnt+1)+"");
		 else if(0!=repeat2_cnt) z_n.prog_s_n.s=z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.prog_s_n.s,"$$",""+repeat2_cnt+""),"$-",""+(repeat2_cnt-1)+""),"$+",""+(repeat2_cnt+1)+"");
		// The "#" markers always use the REPEAT counter, so "##", "#-" and "#+" can be combined
		// with the "$" markers on the same line.
		if(0!=repeat_cnt) z_n.prog_s_n.s=z_n.replace_s(z_n.replace_s(z_n.replace_s(z_n.prog_s_n.s,"##",""+repeat_cnt+""),"#-",""+(repeat_cnt-1)+""),"#+",""+(repeat_cnt+1)+"");
		// "~~" is replaced by the menu permission, "~+" by the permission plus part_s, and "~-" by
		// part_s alone.
		z_n.prog_s_n.s=z_n.replace_s(z_n.prog_s_n.s,"~~",z_n.menu_permission_s);
		z_n.prog_s_n.s=z_n.replace_s(z_n.prog_s_n.s,"~+",z_n.menu_permission_s+z_n.part_s);
		z_n.prog_s_n.s=z_n.replace_s(z_n.prog_s_n.s,"~-",z_n.part_s);
		// The parse position restarts at column 0 for every line. The prog_left_b calls below move
		// it forward past each prefix they match.
		z_n.prog_n.i=0;
		sts=BEGIN2;
		break;
	      case BEGIN2:
		// A line starting with "*" is skipped completely.
		if(z_n.prog_left_b("*")) {// -- get program (*)
		    sts=BEGIN14; break;
		}
		if(z_n.prog_left_b("COMMENT_BEGIN")) {// -- comment
		    sw_comment=1; sts=BEGIN14; break;
		}
		if(z_n.prog_left_b("COMMENT2_BEGIN")) {// -- comment
		    sw_comment2=1; sts=BEGIN14; break;
		}
		// COMMENT_END clears both comment switches, while COMMENT2_END clears only the second one.
		if(z_n.prog_left_b("COMMENT_END")) {// -- comment
		    sw_comment=0; sw_comment2=0; sts=BEGIN14; break;
		}
		if(z_n.prog_left_b("COMMENT2_END")) {// -- comment
		    sw_comment2=0; sts=BEGIN14; break;
		}
		// Inside a comment the line still goes to BEGIN3, so its conditions are tested. BEGIN3
		// then sends it to BEGIN14 instead of running a command.
		if(1==sw_comment||1==sw_comment2) {// -- comment
		    sts=BEGIN3; break;
		}
		// An "=" line adds the rest of its text plus a newline to section2_s of the current
		// section. Before PROGRAM it is dropped, and while sw_data is still SW_NON it is an error.
		if(z_n.prog_left_b("=")) { // -- COMMENT SET= = SET{K}{OK} = ....
		    if(z_n.equal_b(program_s,"")) { // -- get program program is null
			sts=BEGIN14; break;
		    }
		    if(SW_NON==sw_data) {
			z_n.err_s="not after (DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END)";
			sts=BEGIN21; break;
		    }
		    section_data_n.section2_s+=z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i)+z_n.new_line_s();
		    // In a BEGIN_END block, each line is also copied into the END entry of etc_a.
		    if(SW_BEGIN_END==sw_data) {
			section_n=(ii_data_l)z_n.get_n(etc_a,END);
			section_n.section2_s+=z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i)+z_n.new_line_s();
		    }
		    sts=BEGIN14; break;
		}
		sts=BEGIN3;
		break;
	      case BEGIN3:
		// "%name+" or "%name-" looks up name in sw_a. A stored "-" stays "-", and any other value
		// or a missing name counts as "+". For example, if X holds "-", then "%X-" is true
		// (BEGIN4) and "%X+" is false (BEGIN5).
		if(z_n.prog_left_b("%")) {
		    i3=z_n.index_any(z_n.prog_s_n.s,sep_c,z_n.prog_n.i);
		    // It is an error if there is no sign character, or if the sign comes right at the
		    // current position so the name is empty.
		    if(z_n.equal_b(i3,-1,z_n.prog_n.i)) {
		        sts=BEGIN21; break;
		    }
		    sw_name_s=z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i,i3-z_n.prog_n.i);
		    if(z_mt_n.get_name_b(z_n.sw_a,sw_name_s)) {
		        sw_name_s=z_mt_n.get_name_data_n.data_s;
	        	if(!z_n.equal_b(sw_name_s,"-")) sw_name_s="+";
		    } else sw_name_s="+";
		    // Moves the position past the sign so that the next condition or the command starts
		    // after it.
		    z_n.prog_n.i=i3+1;
		    if(z_n.get_c(z_n.prog_s_n.s,i3)==z_n.get_c(sw_name_s,0)) {
		        sts=BEGIN4;
		    } else {
		        sts=BEGIN5;
		    }
		} else {
		    // A leading run of digits is compared with repeat_cnt, written with the same number of
		    // digits by to_string_s. A result of 2 is used as true and 1 as false; any other value
		    // means no condition was found.
		    i3=z_n.prog_n.i;
		    while(z_n.length(z_n.prog_s_n.s)>i3 && '0'<=z_n.get_c(z_n.prog_s_n.s,i3) && '9'>=z_n.get_c(z_n.prog_s_n.s,i3)) i3++;
		    if(i3!=z_n.prog_n.i) {
			if(2==(i3=sw_check_b(i3-z_n.prog_n.i,""+z_n.to_string_s(repeat_cnt,i3-z_n.prog_n.i)+"",""))) {
		            sts=BEGIN4; break;
		        } else if(1==i3) {
		            sts=BEGIN5; break;
		        }
		    }
		    // "$" followed by digits is compared with repeat0_cnt while REPEAT0 is running, and
		    // with repeat2_cnt otherwise.
		    if(z_n.prog_left_b("$")) {
			i3=z_n.prog_n.i;
			while(z_n.length(z_n.prog_s_n.s)>i3 && '0'<=z_n.get_c(z_n.prog_s_n.s,i3) && '9'>=z_n.get_c(z_n.prog_s_n.s,i3)) i3++;
			if(i3!=z_n.prog_n.i) {
			    if(0!=repeat0_cnt) {
				if(2==(i3=sw_check_b(i3-z_n.prog_n.i,""+z_n.to_string_s(repeat0_cnt,i3-z_n.prog_n.i)+"",""))) {
				    sts=BEGIN4; break;
				}
			    } else if(2==(i3=sw_check_b(i3-z_n.prog_n.i,""+z_n.to_string_s(repeat2_cnt,i3-z_n.prog_n.i)+"",""))) {
				sts=BEGIN4; break;
			    }
			    if(1==i3) {
				sts=BEGIN5; break;
			    }
			}
		    }
		    // The remaining checks use sw_check_b codes 1 to 6, 10 and 11 against os/db
		    // characters, language, program_s, test_s and menu kind. The first check that returns
		    // 2 or 1 decides the branch.
		    if(2==(i3=sw_check_b(1,""+z_n.os_c+"",""+z_n.db_c+""))) {
		        sts=BEGIN4; break;
		    } else if(1==i3) {
		        sts=BEGIN5; break;
		    }
		    if(2==(i3=sw_check_b(2,z_n.lang_s,""))) {
		        sts=BEGIN4; break;
		    } else if(1==i3) {
		        sts=BEGIN5; break;
		    }
		    if(2==(i3=sw_check_b(3,program_s,""))) {
		        sts=BEGIN4; break;
		    } else if(1==i3) {
		        sts=BEGIN5; break;
		    }
		    if(2==(i3=sw_check_b(4,z_n.test_s,""))) {
		        sts=BEGIN4; break;
		    } else if(1==i3) {
		        sts=BEGIN5; break;
		    }
		    if(2==(i3=sw_check_b(5,program_s,""))) {
		        sts=BEGIN4; break;
		    } else if(1==i3) {
		        sts=BEGIN5; break;
		    }
		    if(2==(i3=sw_check_b(6,program_s,""))) {
		        sts=BEGIN4; break;
		    } else if(1==i3) {
		        sts=BEGIN5; break;
		    }
		    if(2==(i3=sw_check_b(10,"MENU_"+z_n.menu_kind_s+"",""))) {
		        sts=BEGIN4; break;
		    } else if(1==i3) {
		        sts=BEGIN5; break;
		    }
		    if(2==(i3=sw_check_b(11,"MENU_"+z_n.menu_kind_s+"",""))) {
		        sts=BEGIN4; break;
		    } else if(1==i3) {
		        sts=BEGIN5; break;
		    }
		    // When no further condition is found, a line inside a comment is dropped. So is a line
		    // whose false condition ended in "|" with nothing true after it (next_cnt 1).
		    // Otherwise the command is run.
		    if(1==sw_comment||1==sw_comment2||1==next_cnt) {
		        sts=BEGIN14; break;
		    }
		    sts=BEGIN6;
		}
		break;
	      case BEGIN4:
		// A true condition followed by "|" sets next_cnt to 2, so a later false condition on the
		// same line is ignored. Conditions separated only by spaces must all be true, while "|"
		// joins them with OR.
		if(z_n.prog_left_b("|")) next_cnt=2; else next_cnt=0;
		for( ; z_n.prog_n.i<z_n.length(z_n.prog_s_n.s); z_n.prog_n.i++) {
		    if(' '!=z_n.get_c(z_n.prog_s_n.s,z_n.prog_n.i)) break;
		}
		sts=BEGIN2;
		break;
	      case BEGIN5:
		if(z_n.prog_left_b("|")) {
		    // After a false condition, "|" gives the next condition a chance. For example, in "%A-
		    // | %B+ CMD=" with A "+" and B "+", next_cnt becomes 1, then the true %B+ resets it to
		    // 0 and the command runs.
		    if(0==next_cnt) next_cnt=1;
		    for( ; z_n.prog_n.i<z_n.length(z_n.prog_s_n.s); z_n.prog_n.i++) {
		        if(' '!=z_n.get_c(z_n.prog_s_n.s,z_n.prog_n.i)) break;
		    }
		    sts=BEGIN2;
		    break;
		}
		// A false condition without "|" that comes after "true |" does not drop the line.
		// Otherwise a false condition skips the line.
		if(2==next_cnt) {
		    next_cnt=0;
		    sts=BEGIN2; break;
		}
		sts=BEGIN14; break;
	      case BEGIN6:
		// Reads the command word up to "=". A line with no "=" is ignored before PROGRAM and
		// reported as an unknown command after it.
		b=z_n.prog_word_b(w_s_n,"="); // COMMAND=...
		cmd_s=w_s_n.s;
		if(!b) {
		    if(z_n.equal_b(program_s,"")) {
			sts=BEGIN14; break;
		    }
		    sts=BEGIN7; break;
		}
		cmd_s=z_n.upper_s(cmd_s);
		// JOIN_KEY needs an open join other than COMMA. The keys add up over several lines, and
		// their comma-separated count may not be larger than the number of index columns gathered
		// in join_key_my_a.
		if(("JOIN_KEY"         ).Equals(cmd_s)) {
		    if(z_n.equal_b(program_s,"")) {
			sts=BEGIN14; break;
		    }
		    if(z_n.equal_b(join_cmd_s,"","COMMA")) {
			z_n.err_s="not after (INNER=,LEFT=,RIGHT=,FULL=)";
			sts=BEGIN21; break;
		    }
		    join_key_s+=z_n.trim_s(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i));
		    sx=z_n.split_sx(join_key_s,',');
		    if(z_n.count(sx)>z_n.count(join_key_my_a)) {
			z_n.err_s="over (index) ("+z_n.count(sx)+">"+z_n.count(join_key_my_a)+")";
			sts=BEGIN21; break;
		    }
		    sts=BEGIN14; break;
		}
		if(("JOIN_ON"         ).Equals(cmd_s) || ("JOIN_WHERE"     ).Equals(cmd_s)) {
		    if(z_n.equal_b(program_s,"")) {
			sts=BEGIN14; break;
		    }
		    if(z_n.equal_b(join_cmd_s,"","COMMA")) {
			z_n.err_s="not after (INNER=,LEFT=,RIGHT=,FULL=)";
			sts=BEGIN21; break;
		    }
		    // JOIN_ON and JOIN_WHERE texts add up in join_on_s, with a newline between parts and
		    // none before the first.
		    join_on_s+=(z_n.equal_b(join_on_s,"") ? "" : z_n.new_line_s())+z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
		    sts=BEGIN14; break;
		}
		// Every command other than JOIN_KEY, JOIN_ON and JOIN_WHERE first closes an open join, so
		// those three must come directly after the join command.
		if(!z_n.equal_b(join_cmd_s,"")) join_after_v();
		sts=BEGIN6;
		// COPY=name runs the lines of a NAME or NAME2 block and then goes on after the COPY line.
		// Names starting with "@" may be loaded from the database instead.
		if(     ("COPY"            ).Equals(cmd_s)) {
		    if(!data_set_b(name_copy_s_n,2)) {
			sts=BEGIN21; break;
		    }
		    if(z_n.equal_b(name_copy_s_n.s,"")) {
			z_n.err_s="COPY is null";
			sts=BEGIN21; break;
		    }
		    if(-1==(i3=z_n.index(name_a,name_copy_s_n.s))) {
			if(z_n.starts_with_b(name_copy_s_n.s,"@")) {
			    // A new "@" name is read once from the ETC table. The three columns selected give
			    // each row the same triple shape as program_a, with file number '9'. The rows are
			    // added to program_a and their range is cached in the copy_etc arrays.
			    if(-1==(i3=z_n.index(z_n.copy_etc_name_a,name_copy_s_n.s))) { // read the copy from the database
				int sw_error=0;
				// The copy name without the "@" is matched against the trimmed first 25 characters
				// of SYSTEM_KEY2, with single quotes doubled. The 5 characters from position 26
				// become the sequence, and rows are ordered by that sequence.
				if(sw_error!=z_mt_n.sql_n.sql_dbo_zzzz("SELECT '9',"+z_mt_n.db_n.substr_s+"(SYSTEM_KEY2"
				+z_mt_n.db_n.from_s+"26"+z_mt_n.db_n.for_s+"5),SYSTEM_ETC FROM "+z_mt_n.sql_n.m_real_dbo_zzzzzz_s()+"_ETC_TABLE"
				+" WHERE SYSTEM_KEY1='ZZZZZZ_COPY' AND "+('F'==z_n.db_c ? "" : "R")
				+"TRIM("+z_mt_n.db_n.substr_s+"(SYSTEM_KEY2"+z_mt_n.db_n.from_s+"1"+z_mt_n.db_n.for_s+"25))='"
				+z_n.replace_s(z_n.substring_s(name_copy_s_n.s,1),"'","''")+"' AND Z_CANCEL=' ' ORDER BY 2")) {
				    z_n.err_s="bad (program) ZZZZZZ_ETC_TABLE/ZZZZZZ_COPY("+z_n.substring_s(name_copy_s_n.s,1)+")";
				    sts=BEGIN21; break;
				}
				if(0==z_n.count(z_mt_n.sql_n.sql_a)) {
				    z_n.err_s="not found ZZZZZZ_ETC_TABLE/ZZZZZZ_COPY("+z_n.substring_s(name_copy_s_n.s,1)+")";
				    sts=BEGIN21; break;
				}
				z_n.add_v(z_n.copy_etc_name_a,name_copy_s_n.s); //   add database record to z_n.copy_etc_a
				z_n.add_v(z_n.copy_etc_start_a,z_n.count(z_n.program_a));
				for(i3=0; i3<z_n.count(z_mt_n.sql_n.sql_a); i3++) z_n.add_v(z_n.program_a,z_n.get_n(z_mt_n.sql_n.sql_a,i3));
				z_n.clear_v(z_mt_n.sql_n.sql_a);
				z_n.add_v(z_n.copy_etc_end_a,z_n.count(z_n.program_a));
				i3=z_n.count(z_n.copy_etc_end_a)-1;
			    }
			    // The cached range is also registered as a normal name so that the lookup at the
			    // top of COPY finds it next time.
			    z_n.add_v(name_a,z_n.get_n(z_n.copy_etc_name_a,i3));
			    z_n.add_v(name_start_a,z_n.get_n(z_n.copy_etc_start_a,i3));
			    z_n.add_v(name_end_a,z_n.get_n(z_n.copy_etc_end_a,i3));
			    i3=z_n.count(name_end_a)-1;
			} else {
			    z_n.err_s="not found (NAME? ="+name_copy_s_n.s+")";
			    sts=BEGIN21; break;
			}
		    }
		    // An empty name range makes COPY do nothing.
		    if((int)z_n.get_n(name_end_a,i3)<=(int)z_n.get_n(name_start_a,i3)) {
			sts=BEGIN14; break;
		    }
		    // The stack is pushed with the next line as the return point and the block end as the
		    // trigger. BEGIN15 pops the stack, so nested COPYs unwind in reverse order.
		    z_n.add_v(copy_save_a,program_cnt+3);
		    z_n.add_v(copy_end_a,(int)z_n.get_n(name_end_a,i3));
		    program_cnt=(int)z_n.get_n(name_start_a,i3);
		    sts=BEGIN1;
		    break;
		} else if(("DICTIONARY"      ).Equals(cmd_s)) {
		    if(z_n.equal_b(program_s,"")) { // not after PROGRAM
			sts=BEGIN14; break;
		    }
		    if(!data_set_b(w_s_n)) { sts=BEGIN21; break; }
		    if(0!=z_mt_n.sql_n.set_dictionary(table_a,w_s_n.s,z_n.inp_out_s,job_permission_s)) {
		        sts=BEGIN21; break;
		    }
		    sts=BEGIN14;
		    break;
		} else if(("NAME"            ).Equals(cmd_s)) { // NAME=
		    if(0!=name2_start) { //   NAME2=xxx NAME=yyy
			if(name2_start==program_cnt) {
			    z_n.err_s="program is null (NAME2="+name2_name_n.s+")";
			    sts=BEGIN21; break;
			}
			z_n.add_v(name_a,name2_name_n.s); //   add name-program
			z_n.add_v(name_start_a,name2_start);
			z_n.add_v(name_end_a,program_cnt);
			name2_start=0;
		    }
		    if(0!=name_start) { //   NAME=xxx NAME=yyy
			if(name_start==program_cnt) {
			    z_n.err_s="program is null (NAME="+name_name_n.s+")";
			    sts=BEGIN21; break;
			}
			z_n.add_v(name_a,name_name_n.s); //   add name-program
			z_n.add_v(name_start_a,name_start);
			z_n.add_v(name_end_a,program_cnt);
			name_start=0;
		    }
		    // Duplicate names are rejected. An empty NAME= only closes blocks, and a non-empty one
		    // opens a block that starts at the next line.
		    if(!data_set_b(name_name_n,1)) { sts=BEGIN21; break; }
		    if(-1!=z_n.index(name_a,name_name_n.s)) {
			z_n.err_s="same (NAME) (NAME?="+name_name_n.s+")";
			sts=BEGIN21; break;
		    }
		    if(!z_n.equal_b(name_name_n.s,"")) name_start=program_cnt+3; // 3= NAME XXX }
		    sts=BEGIN14; break;
		} else if(("NAME2"           ).Equals(cmd_s)) { // NAME2=
		    // NAME2 lines reached while running a COPY are ignored, so copied text cannot define
		    // names again.
		    if(0<z_n.count(copy_save_a)) { // exclude copy name or name2
			sts=BEGIN14; break;
		    }
		    if(0!=name2_start) { //   NAME2=xxx NAME2=yyy
			if(name2_start==program_cnt) {
			    z_n.err_s="program is null (NAME2="+name2_name_n.s+")";
			    sts=BEGIN21; break;
			}
			z_n.add_v(name_a,name2_name_n.s); //   add name-program
			z_n.add_v(name_start_a,name2_start);
			z_n.add_v(name_end_a,program_cnt);
			name2_start=0;
		    }
		    if(!data_set_b(name2_name_n,1)) { sts=BEGIN21; break; }
		    // The NAME2 name must be new and must also differ from the NAME block that is
		    // currently named.
		    if(-1!=z_n.index(name_a,name2_name_n.s) || (!z_n.equal_b(name2_name_n.s,"") && z_n.equal_b(name_name_n.s,name2_name_n.s))) {
			z_n.err_s="find (same name) (NAME?="+name2_name_n.s+")";
			sts=BEGIN21; break;
		    }
		    if(!z_n.equal_b(name2_name_n.s,"")) name2_start=program_cnt+3; // 3= NAME XXX }
		    sts=BEGIN14; break;
		} else if(("PERMISSION"      ).Equals(cmd_s)
		       || ("JOB_PERMISSION"  ).Equals(cmd_s)) {
		    if(z_n.equal_b(program_s,"")) {
			sts=BEGIN14; break;
		    }
		    // Permissions cannot be changed for menu kind 'M' or time-job kind 'T'. The new value
		    // must pass check_permission_b and then replaces all three permission fields.
		    if('M'==z_mt_n.program_c) {
			z_n.err_s="not use (i?_menu.txt)";
			sts=BEGIN21; break;
		    }
		    if('T'==z_mt_n.program_c) {
			z_n.err_s="not use (time-job)";
			sts=BEGIN21; break;
		    }
		    if(!data_set_b(w_s_n,2)) { sts=BEGIN21; break; }
		    if(!z_mt_n.check_permission_b(w_s_n.s,cmd_s+"=")) { 
			sts=BEGIN21; break;
		    }
		    job_permission_default_s=job_permission_s=sql_permission_s=w_s_n.s;
		    sts=BEGIN14; break;
		} else if(("FROM"            ).Equals(cmd_s)) { // "FROM="
		    if('M'==z_mt_n.program_c) {
			z_n.err_s="not use (i?_menu.txt)";
			sts=BEGIN21; break;
		    }
		    if('J'==z_mt_n.program_c) {
			z_n.err_s="not use (MENU)";
			sts=BEGIN21; break;
		    }
		    // FROM is rejected as soon as keep_alias_a has any entries. Its value is alias,table,
		    // and with a single element nothing is set.
		    if(0<z_n.count(keep_alias_a)) {
			z_n.err_s="only one (FROM)";
			sts=BEGIN21; break;
		    }
		    sx=z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),',');
		    if(1<z_n.count(sx)) {
			table_alias_s   =  z_mt_n.alias_s(z_n.trim_s(sx[0]));
			table_s=z_n.trim_s(sx[1]);
			if(!set_table_b()) { sts=BEGIN21; break; }
		    }
		    sts=BEGIN14; break;
		} else if(("PROGRAM"         ).Equals(cmd_s)) { // "PROGRAM="x
		    if('M'==z_mt_n.program_c) {
			z_n.err_s="not use (i?_menu.txt)";
			sts=BEGIN21; break;
		    }
		    if('T'==z_mt_n.program_c) {
			z_n.err_s="not use (time-job)";
			sts=BEGIN21; break;
		    }
		    // PROGRAM resets the permissions to the menu permission. An empty kind falls back to
		    // menu_kind_s, and only OUTPUT, INPUT or NOT is accepted.
		    job_permission_default_s=job_permission_s=sql_permission_s=z_n.menu_permission_s;
		    sx=z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),',');
		    program_s=z_n.upper_s(z_n.trim_s(sx[0]));
		    if(z_n.equal_b(program_s,"")) program_s=z_n.menu_kind_s;
		    if(!z_n.equal_b(program_s,"OUTPUT","INPUT","NOT")) {
			z_n.err_s=z_n.equal_err_s;
			sts=BEGIN21; break;
		    }
		    sw_data=SW_ETC;
		    section_data_n=w_data_n=(ii_data_l)z_n.get_n(etc_a,BEGIN);
		    sel_s           =z_n.inp_out_s;
		    // Z_CANCEL_SELECT is "-" for OUTPUT and "+" otherwise, and Z_CANCEL_WHERE is the other
		    // way round. All the ZZZZZZ_SQL_* switches start as "+" for the "%name" conditions.
		    z_mt_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_SELECT" ,z_n.equal_b(program_s,"OUTPUT") ? "-" : "+");
		    z_mt_n.set_name_data_b(z_n.sw_a,"Z_CANCEL_WHERE"  ,z_n.equal_b(program_s,"OUTPUT") ? "+" : "-");
		    z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_SELECT","+");
		    z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_FROM"  ,"+");
		    z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_LEFT"  ,"+");
		    z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_WHERE" ,"+");
		    z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_GROUP" ,"+");
		    z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_HAVING","+");
		    z_mt_n.set_name_data_b(z_n.sw_a,"ZZZZZZ_SQL_ORDER" ,"+");
		    if(2<z_n.count(sx)) {	// PROGRAM=OUTPUT,alias,table
			table_alias_s   =  z_mt_n.alias_s(z_n.trim_s(sx[1]));
			table_s=z_n.trim_s(sx[2]);
			if(!set_table_b()) { sts=BEGIN21; break; } 
		    }
		    sts=BEGIN14;
		    break;
		} else if(("REPEAT"          ).Equals(cmd_s)) { // REPEAT=
		    if(repeat2_cnt<repeat2_max) {
			sts=BEGIN18;
			break;
		    }
		    repeat2_cnt=repeat2_max=0; repeat2_start=0;
		    if(repeat_cnt<repeat_max) {
			sts=BEGIN16;
			break;
		    }
		    repeat_cnt=repeat_max=0; repeat_start=0;
		    if(!repeat_set_b(i_n,j_n)) { sts=BEGIN21; break; }
		    // If the start is greater than the maximum, no loop is opened and the lines after it
		    // run once.
		    if(i_n.i<j_n.i) {
			sts=BEGIN14; break;
		    }
		    repeat_max=i_n.i;
		    repeat_cnt=j_n.i;
		    repeat_start=program_cnt+3;
		    sts=BEGIN14; break;
		} else if(("REPEAT0"         ).Equals(cmd_s)) { // REPEAT0=
		    if(repeat2_cnt<repeat2_max) {
			sts=BEGIN18;
			break;
		    }
		    repeat2_cnt=repeat2_max=0; repeat2_start=0;
		    if(repeat_cnt<repeat_max) {
			sts=BEGIN16;
			break;
		    }
		    repeat_cnt=repeat_max=0; repeat_start=0;
		    if(repeat0_cnt<repeat0_max) {
			sts=BEGIN17;
			break;
		    }
		    repeat0_cnt=repeat0_max=0; repeat0_start=0;
		    if(!repeat_set_b(i_n,j_n)) { sts=BEGIN21; break; }
		    if(i_n.i<j_n.i) {
			sts=BEGIN14; break;
		    }
		    repeat0_max=i_n.i;
		    repeat0_cnt=j_n.i;
		    repeat0_start=program_cnt+3;
		    sts=BEGIN14; break;
		} else if(("REPEAT2"         ).Equals(cmd_s)) { // REPEAT2=
		    if(repeat2_cnt<repeat2_max) {
			sts=BEGIN18;
			break;
		    }
		    repeat2_cnt=repeat2_max=0; repeat2_start=0;
		    if(!repeat_set_b(i_n,j_n)) { sts=BEGIN21; break; }
		    if(i_n.i<j_n.i) {
			sts=BEGIN14; break;
		    }
		    repeat2_max=i_n.i;
		    repeat2_cnt=j_n.i;
		    repeat2_start=program_cnt+3;
		    sts=BEGIN14; break;
		} else if(("FULL"            ).Equals(cmd_s) || ("FULL2"          ).Equals(cmd_s)
		       || ("LEFT"            ).Equals(cmd_s) || ("LEFT2"          ).Equals(cmd_s)
		       || ("RIGHT"           ).Equals(cmd_s) || ("RIGHT2"         ).Equals(cmd_s)
		       || ("INNER2"          ).Equals(cmd_s) || ("INNER"          ).Equals(cmd_s)
		       || ("COMMA"           ).Equals(cmd_s) || ("TABLE"          ).Equals(cmd_s)) { // "INNER=alias,table,other alias,index"
		    // Join commands need PROGRAM and a main alias from PROGRAM= or FROM=. TABLE only
		    // registers another table and opens no join.
		    if(!("TABLE"          ).Equals(cmd_s)) {
			if(z_n.equal_b(program_s,"")) {
			    sts=BEGIN14; break;
			}
			join_cmd_s=cmd_s;
			if(z_n.equal_b(table_alias_s,"")) {
			    z_n.err_s="not after(PROGRAM=...TABLE)";
			    sts=BEGIN21; break;
			}
		    }
		    if(z_n.equal_b(program_s,"")) {
			sts=BEGIN14; break;
		    }
		    sx=z_n.split_sx(z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i),',');
		    if(2>z_n.count(sx)) {
			z_n.err_s="not found (,)";
			sts=BEGIN21; break;
		    }
		    w_s_n.s=z_mt_n.alias_s(z_n.trim_s(sx[0]));
		    // After alias_s, aliases starting with "S" and aliases already in keep_alias_a are
		    // rejected.
		    if(z_n.starts_with_b(w_s_n.s,"S")) { 
			z_n.err_s="bad (alias name S..) ("+w_s_n.s+") " ;
			sts=BEGIN21; break;
		    }
		    for(i3=0; i3<z_n.count(keep_alias_a); i3++) {
			if(z_n.equal_b(w_s_n.s,(string)z_n.get_n(keep_alias_a,i3))) {
			    z_n.err_s="find (same alias name) \"&"+w_s_n.s+"\"";
			    sts=BEGIN21; break;
			}
		    }
		    // The break inside the loop only leaves the loop, so the error state is checked again
		    // here to leave the case.
		    if(sts==BEGIN21) break;
		    z_n.add_v(keep_alias_a,w_s_n.s); 
		    z_n.add_v(keep_table_a,z_n.trim_s(sx[1]));
		    // The table is registered as "&alias" so that later "&alias." references can find it.
		    if(0!=z_mt_n.sql_n.set_table(table_a,"&"+w_s_n.s+"",z_mt_n.edit_s(z_n.trim_s(sx[1])),z_n.inp_out_s,0)) {
			sts=BEGIN21; break;
		    }
		    if(!z_n.equal_b(join_cmd_s,"")) { // add join-my-alias
			for(i3=0; i3<z_n.count(join_alias_my_a); i3++) {
			    if(z_n.equal_b(w_s_n.s,(string)z_n.get_n(join_alias_my_a,i3))) {
				z_n.err_s="find (same alias name) \"&"+w_s_n.s+"\"";
				sts=BEGIN21; break;
			    }
			}
			if(sts==BEGIN21) break;
			z_n.add_v(join_alias_my_a,w_s_n.s);
			join_table_s=z_n.trim_s(sx[1]);
			// The other-side alias in the third field must already be a join alias. When it is
			// empty, it defaults to the first alias in join_alias_my_a.
			w_s_n.s=2<z_n.count(sx) ? z_mt_n.alias_s(z_n.trim_s(sx[2])) : "";
			if(z_n.equal_b(w_s_n.s,"")) w_s_n.s=(string)z_n.get_n(join_alias_my_a,0);
			    else {
				for(i3=0; i3<z_n.count(join_alias_my_a); i3++) {
				    if(z_n.equal_b(w_s_n.s,(string)z_n.get_n(join_alias_my_a,i3))) {
					break;
				    }
				}
				if(i3==z_n.count(join_alias_my_a)) {
				    z_n.err_s="not found (alias name) (&"+w_s_n.s+") ";
				    sts=BEGIN21; break;
				}
			    }
			z_n.add_v(join_alias_other_a,w_s_n.s);
			// The fourth field selects an index from 0 to 9, defaulting to 0. "*" or a COMMA join
			// skips key setup.
			w_s_n.s=3<z_n.count(sx) ? z_n.trim_s(sx[3]) : "0";

			if(!z_n.equal_b(w_s_n.s,"*")
			&& !z_n.equal_b(join_cmd_s,"COMMA")) { // INNER second *
			    if(z_n.equal_b(w_s_n.s,"")) w_s_n.s="0";
			    i3=z_n.to_int(w_s_n.s,'+',0,0);
			    if(!z_n.return_b) {
				z_n.err_s="bad (index not plus) index("+w_s_n.s+")";
				sts=BEGIN21; break;
			    }
			    if(9<i3) {
				z_n.err_s="over (index) ("+w_s_n.s+">9)";
				sts=BEGIN21; break;
			    }
			    // index_a is read in groups of three. Each group whose first element equals the
			    // index number adds its third element to both key lists, and finding none is an
			    // error.
			    for (i3=0; i3<z_n.count(z_mt_n.sql_n.index_a); i3+=3) {
				if(z_n.equal_b(w_s_n.s,(string)z_n.get_n(z_mt_n.sql_n.index_a,i3))) {
				    z_n.add_v(join_key_my_a,z_n.get_n(z_mt_n.sql_n.index_a,i3+2));
				    z_n.add_v(join_key_othor_a,z_n.get_n(z_mt_n.sql_n.index_a,i3+2));
				}
			    }
			    if(0==z_n.count(join_key_my_a)) {
				z_n.err_s="not found (index) ("+w_s_n.s+")";
				sts=BEGIN21; break;
			    }
			}
		    }
		    sts=BEGIN14; break;
		} else if(("MINUS"           ).Equals(cmd_s) || ("PLUS"           ).Equals(cmd_s)) { // "MINUS=%name" "PLUS=%name"
		    // MINUS=%name stores "-" and PLUS=%name stores "+" in sw_a for later "%name"
		    // conditions. A value shorter than two characters or not starting with "%" is an
		    // error.
		    if(!data_set_b(w_s_n,2)) { sts=BEGIN21; break; }
		    z_mt_n.space_cut_v(w_s_n);
		    if(2>z_n.length(w_s_n.s) || '%'!=z_n.get_c(w_s_n.s,0)) {
			sts=BEGIN21; break;
		    }
		    z_mt_n.set_name_data_b(z_n.sw_a,z_n.substring_s(w_s_n.s,1),("MINUS").Equals(cmd_s) ? "-" : "+");
		    sts=BEGIN14; break;
		}
		// The commands below are ignored until PROGRAM has been set.
		if(z_n.equal_b(program_s,"")) {
		    sts=BEGIN14; break;
		}
		// WORK adds a new work item and parses it like a data definition. The previous sw_data is
		// restored when the item ends.
		if     (("WORK"        ).Equals(cmd_s)) {
		    sw_data_save=sw_data;
		    sw_data=SW_WORK;
		    z_n.add_v(work_a,w_data_n=new ii_data_l(z_n));
		    sts=BEGIN8; break;
		} else if(("CONTROL"     ).Equals(cmd_s)) {
		    z_mt_n.edit_b(z_n.prog_s_n,z_n.prog_s_n.s);
		    // The CONTROL list ends at a tab. Each non-empty entry must be in CONTROL_SX and sets
		    // its flag to 1. SQL entries also need menu_check_b and select the SQL mode.
		    z_n.prog_word_b(w_s_n,"\t");
		    sx=z_n.split_sx(z_n.upper_s(w_s_n.s),',');
		    for(i3=0; i3<z_n.count(sx); ) {
			if(z_n.equal_b(z_n.trim_s(sx[i3]),"")) {
			} else {
			    if(-1==(i4=z_n.index(CONTROL_SX,z_n.trim_s(sx[i3])))) {
				z_n.err_s="bad (control) ("+z_n.trim_s(sx[i3])+")";
				sts=BEGIN21; break;
			    }
			    CONTROL_IX[i4]=1;
			    if(z_n.equal_b(i4,C_SQL_DBO,C_SQL_D,C_SQL_OUT,C_SQL_O,C_SQL_LOGIN,C_SQL_TEST)) {
				if(!z_mt_n.menu_check_b("CONTROL="+z_n.trim_s(sx[i3]))) {
				    sts=BEGIN21; break;
				}
				if(z_n.equal_b(i4,C_SQL_DBO,C_SQL_D)) sel_s="DBO";
				else if(z_n.equal_b(i4,C_SQL_OUT,C_SQL_O)) sel_s="OUT";
				else if(i4==C_SQL_LOGIN) sel_s="LOGIN";
				else if(i4==C_SQL_TEST) sel_test_s="TEST";
			    }
			}
			i3++;
		    }
		    if(sts==BEGIN21) break;
		    sts=BEGIN14;
		    break;
		}
		sts=BEGIN7;
		break;
	      case BEGIN7: // unknown command
		// An empty command or one starting with a NUL character is ignored. Any other unknown word
		// is an error.
		if(z_n.equal_b(cmd_s,"") || (0<z_n.length(cmd_s) && '\0'==z_n.get_c(cmd_s,0))) {
		    sts=BEGIN14; break;
		}
		z_n.err_s="bad (command) ("+cmd_s+")";
		sts=BEGIN21; break;
	      case BEGIN8: // read next word
		z_mt_n.edit_b(z_n.prog_s_n,z_n.prog_s_n.s);
		// The optional mark, alias, filler and color fields come in braces. Without braces, a
		// single empty field is used so that the indexing below still works.
		if(!z_n.prog_left_b("{")) { // old style
		    sx=z_n.split_sx("",',');
		    sts=BEGIN9; break;
		}
		if(!z_n.prog_word_b(w_s_n,"}")) { sts=BEGIN21; break; }
		if(!z_mt_n.edit_b(w_s_n,w_s_n.s)) { sts=BEGIN21; break; }
		sx=z_n.split_sx(w_s_n.s,',');
		sts=BEGIN9;
		break;
	      case BEGIN9:
		// Spaces are removed from the mark field before it is read. For example, "K O 2" becomes
		// "KO2", giving mark1 'K', mark2 'O' (which also sets color "L") and mark5 2.
		w_s_n.s=z_n.replace_s(z_n.upper_s(z_n.trim_s(sx[0]))," ","");
		if(!z_n.equal_b(z_n.trim_s(sx[0]),"")) { // mark
		    for (i3=0; z_n.length(w_s_n.s)>i3; i3++) {
			if('K'==z_n.get_c(w_s_n.s,i3)||'*'==z_n.get_c(w_s_n.s,i3)) {
			    if(' '==w_data_n.mark1_c) w_data_n.mark1_c=z_n.get_c(w_s_n.s,i3); // mark1
			    else { sts=BEGIN25; break; }
			}
			else if(  ('O'==z_n.get_c(w_s_n.s,i3)||'N'==z_n.get_c(w_s_n.s,i3) || '/'==z_n.get_c(w_s_n.s,i3)
			       || '!'==z_n.get_c(w_s_n.s,i3) || '#'==z_n.get_c(w_s_n.s,i3))) { 
			    if(' '==w_data_n.mark2_c) { w_data_n.mark2_c=z_n.get_c(w_s_n.s,i3); // mark2
				if('O'==z_n.get_c(w_s_n.s,i3)) w_data_n.org_color_v("L",z_n);
			    } else { sts=BEGIN25; break; }
			}
			else if('='==z_n.get_c(w_s_n.s,i3)) {
			    // mark3 is built one character at a time into "<", ">", "=", "<=", ">=", "<>" or a
			    // single letter from <LIEACD. Any other order, a repeated mark, or an unknown
			    // character is BEGIN25.
			    if(z_n.equal_b(w_data_n.mark3_s,"","<",">")) {
				w_data_n.mark3_s+=z_n.get_c(w_s_n.s,i3);
			    } else { sts=BEGIN25; break; }
			}
			else if('>'==z_n.get_c(w_s_n.s,i3)) {
			    if(z_n.equal_b(w_data_n.mark3_s,"","<")) {
				w_data_n.mark3_s+=z_n.get_c(w_s_n.s,i3);
			    } else { sts=BEGIN25; break; }
			}
			else if(z_n.equal_b(z_n.get_c(w_s_n.s,i3),'<','L','I','E','A','C','D')) {
			    if(z_n.equal_b(w_data_n.mark3_s,"")) {
				w_data_n.mark3_s+=z_n.get_c(w_s_n.s,i3); // mark3
			    } else { sts=BEGIN25; break; }
			}
			else if('G'==z_n.get_c(w_s_n.s,i3)) {
			    if(z_n.equal_b(w_data_n.mark4_s,"")) {
				w_data_n.mark4_s+=z_n.get_c(w_s_n.s,i3); // mark4
			    } else { sts=BEGIN25; break; }
			}
			else if('1'<=z_n.get_c(w_s_n.s,i3) && '9'>=z_n.get_c(w_s_n.s,i3)) {
			    if(0==w_data_n.mark5) {
				w_data_n.mark5=z_n.to_int(z_n.get_c(w_s_n.s,i3)); // mark5
			    } else { sts=BEGIN25; break; }
			}
			else { sts=BEGIN25; break; }
		    }
		}
		// The break above only left the for loop, so the mark error is checked again here.
		if(sts==BEGIN25) break;
		if(1<z_n.count(sx) && !z_n.equal_b(z_n.trim_s(sx[1]),"")) { // alias
		    w_data_n.alias_s=z_n.trim_s(sx[1]);
		}
		if(2<z_n.count(sx) && !z_n.equal_b(z_n.trim_s(sx[2]),"")) { // filler
		    w_data_n.filler=z_n.to_int(z_n.trim_s(sx[2]),'+',0,1);
		    if(!z_n.return_b) {
			sts=BEGIN26; break;
		    }
		}
		if(3<z_n.count(sx) && !z_n.equal_b(z_n.trim_s(sx[3]),"")) { // original color
		    w_data_n.org_color_v(z_n.trim_s(sx[3]),z_n);
		}
		// The name runs up to "{", or to the end of the line if there is no "{". In that case the
		// position moves to the end of the line.
		if(!z_n.prog_word_b(w_s_n,"{")) if(z_n.length(z_n.prog_s_n.s)>z_n.prog_n.i) { // name
		    w_s_n.s=z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
		    z_n.prog_n.i=z_n.length(z_n.prog_s_n.s);
		}
		w_s_n.s=z_n.upper_s(w_s_n.s);
		i4=0;
		for(i3=0; i3<z_n.length(w_s_n.s); i3++) {
		    // The first character may not be a digit, and "-" is not allowed anywhere. The error
		    // shows the 1-based position.
		    if(i4==0 && '0'<=z_n.get_c(w_s_n.s,i3) && '9'>=z_n.get_c(w_s_n.s,i3) || '-'==z_n.get_c(w_s_n.s,i3)) { // name first code
			z_n.err_s="bad (data name) ["+(i3+1)+"]='"+z_n.get_c(w_s_n.s,i3)+"'";
			sts=BEGIN21; break;
		    }
		    i4=1;
		}
		if(sts==BEGIN21) break;
		if(z_n.starts_with_b(w_s_n.s,"_") || z_n.starts_with_b(w_s_n.s,"#")
		|| z_n.starts_with_b(w_s_n.s,"&") || z_n.starts_with_b(w_s_n.s,"@")
		|| z_n.starts_with_b(w_s_n.s,"!") || z_n.starts_with_b(w_s_n.s,"^")) {
		    z_n.err_s="bad (data name _..,#..,&..,@..,!..,^..) ("+w_s_n.s+") " ;
		    sts=BEGIN21; break;
		}
		// "$name" takes its value through set_old_data_data_b and adds SET{name=$name}; to the
		// BEGIN section. It is not allowed for a DATA item unless the program is NOT.
		if(z_n.starts_with_b(w_s_n.s,"$")) {
		    w_s_n.s=z_n.trim_s(z_n.substring_s(w_s_n.s,1));
		    if((z_n.equal_b(program_s,"NOT") && z_n.equal_b(cmd_s,"DATA"))
		    || !z_n.equal_b(cmd_s,"DATA")) {
			b=set_old_data_data_b(w_s_n.s);
			w_data_n.data_s=set_data_data_s;
			s1_n.c=set_data_type_c;
			if(!b) {
			    sts=BEGIN22; break;
			}
			section_n=(ii_data_l)z_n.get_n(etc_a,BEGIN);
			section_n.section1_s+="SET{"+w_s_n.s+"=$"+w_s_n.s+"};";
		    } else {
			sts=BEGIN22; break;
		    }
		}
		if(z_n.equal_b(w_s_n.s,"")) {
		    z_n.err_s="data name is null";
		    sts=BEGIN21; break;
		}
		if(find_name_b(w_s_n.s)) {
		    z_n.err_s="same (data name) \""+w_s_n.s+"\"";
		    sts=BEGIN21; break;
		}
		w_data_n.name_s=w_s_n.s;
		work_s_n.s=z_n.dot_string_s(w_data_n.name_s);
		// A name starting with job_permission_s (and longer than 3 characters) gets a title
		// without the prefix. For example, with permission "AB" and "ABCD_QTY" not starting with
		// permission+part, '_' is at index 4, so the title is "QTY".
		if(z_n.length(work_s_n.s)>3 // AA--xxx-..
		&& z_n.starts_with_b(work_s_n.s,job_permission_s)) {
		    i4=z_n.index(work_s_n.s,'_');
		    if( z_n.length(work_s_n.s)>5 && z_n.starts_with_b(work_s_n.s,job_permission_s+z_n.part_s)) if (6==i4) i4=7; else i4=6;
		     else if(4==i4) i4=5; else i4=4;
		    w_data_n.title_s=z_n.substring_s(work_s_n.s,i4);
		}
		else w_data_n.title_s=work_s_n.s;
		if(!z_n.prog_word_b(w_s_n,"}")) {
		    sts=BEGIN21; break;
		}
		if(!z_mt_n.edit_b(w_s_n,w_s_n.s)) {
		    sts=BEGIN21; break;
		}
		// The second brace holds length1, length2, type1 and type2. Entries starting with "$" are
		// first replaced by values from get_data_b.
		sx=z_n.split_sx(w_s_n.s,',');
		for(i3=0; i3<z_n.count(sx); i3++) {
		    w_s_n.s=z_n.trim_s(sx[i3]);
		    if(!z_n.equal_b(w_s_n.s,"") && '$'==z_n.get_c(w_s_n.s,0)) {
			ws_n=new ii_zz_l();
			b=get_data_b(ws_n,key_data_s_n,w_s_n.s); // get-data for system-time
			sx[i3]=ws_n.s;
			if(!b) {
			    sts=BEGIN21; break;
			}
		    }
		}
		if(sts==BEGIN21) break;
		w_data_n.length1=z_n.to_int(z_n.trim_s(sx[0]),'+',0,1);
		if(!z_n.return_b) {
		    sts=BEGIN21; break;
		}
		if(1<z_n.count(sx)) { // length2
		    w_data_n.length2=z_n.to_int(z_n.trim_s(sx[1]),'+',0,1);
		    if(!z_n.return_b) {
			sts=BEGIN21; break;
		    }
		}
		if(2<z_n.count(sx)) { // type1
		    w_data_n.type1_s=z_n.equal_b(z_n.trim_s(sx[2]),"") ? " " : z_n.trim_s(sx[2]);
		    // A type1 longer than one character may not contain +, -, D, F, T or E.
		    if(1<z_n.length(w_data_n.type1_s)) {
			if(-1!=z_n.index(w_data_n.type1_s,'+')) { sts=BEGIN23; break; }
			if(-1!=z_n.index(w_data_n.type1_s,'-')) { sts=BEGIN23; break; }
			if(-1!=z_n.index(w_data_n.type1_s,'D')) { sts=BEGIN23; break; }
			if(-1!=z_n.index(w_data_n.type1_s,'F')) { sts=BEGIN23; break; }
			if(-1!=z_n.index(w_data_n.type1_s,'T')) { sts=BEGIN23; break; }
			if(-1!=z_n.index(w_data_n.type1_s,'E')) { sts=BEGIN23; break; }
		    }
		}
		if(3<z_n.count(sx)) { // type2
		    w_s_n.s=z_n.trim_s(sx[3]);
		    // For numeric type1 "+" or "-", type2 must be C, Z or E. For other types it must be I,
		    // L, K, X, *, # or R.
		    if(!z_n.equal_b(w_s_n.s,"")) if(z_n.equal_b(w_data_n.type1_s,"+","-")) if(z_n.equal_b(w_s_n.s,"C","Z","E")) w_data_n.type2_c=z_n.get_c(w_s_n.s,0);
			else { sts=BEGIN24; break; } else if(z_n.equal_b(w_s_n.s,"I","L","K","X","*","#","R")) w_data_n.type2_c=z_n.get_c(w_s_n.s,0);
			else { sts=BEGIN24; break; }
		}
		// length0 is the display width. It starts as length1 plus mark5 and is capped at 80 unless
		// mark2 is 'N'. A width of zero skips the sizing below.
		w_data_n.length1+=w_data_n.mark5;
		w_data_n.length0=w_data_n.length1;
		if(0==w_data_n.length0) {
		    sts=BEGIN10; break;
		}
		if('N'!=w_data_n.mark2_c && 80<w_data_n.length1) w_data_n.length0=80;
		switch(z_n.get_c(w_data_n.type1_s,0)) {
		    case '-': break;
		    // For "+", the width gets a sign, a decimal point and separators every three integer
		    // digits unless type2 is C or E. Example: length1 7, length2 2 gives 7+1+1+(7-1-2)/3 =
		    // 10.
		    case '+': w_data_n.length0++;
			if(0<w_data_n.length2) w_data_n.length0+=1;
			if(!z_n.equal_b(w_data_n.type2_c,'C','E')) w_data_n.length0+=(w_data_n.length1-1-w_data_n.length2)/3;
			if(w_data_n.length1==w_data_n.length2) w_data_n.length0+=1;
			break;
		    case 'D': if( 7<w_data_n.length0 && 10>w_data_n.length0) w_data_n.length0=10; break;
		    // Date/time widths are rounded up: 8–9 to 10, 12–13 to 16, 14–16 to 19, and 17–22 to
		    // 23.
		    case 'E': case 'T': if( 7<w_data_n.length0 && 10>w_data_n.length0) w_data_n.length0=10;
			if(11<w_data_n.length0 && 14>w_data_n.length0) w_data_n.length0=16;
			 else if(13<w_data_n.length0 && 17>w_data_n.length0) w_data_n.length0=19;
			 else if(16<w_data_n.length0 && 23>w_data_n.length0) w_data_n.length0=23;
			break;
		    default: break;
		}
		sts=BEGIN10;
		break;
	      case BEGIN10:
		// Up to six single-brace fields follow in a fixed order: check, check2, message,
		// dictionary_check, dictionary_table, dictionary_left. A "{{" at any of them starts the
		// section instead.
		if(z_n.prog_left_b("{")) { // check
		    start_i=z_n.prog_n.i;
		    if(z_n.prog_left_b("{")) { // KEY is null ex {{}} not {{{}}}
			sts=BEGIN11;
			break;
		    }
		    z_n.prog_n.i=start_i;
		    if(!z_n.prog_word_b(w_s_n,"}")) {
			sts=BEGIN21; break;
		    }
		    w_data_n.check_s=w_s_n.s;
		}
		if(z_n.prog_left_b("{")) { // check2
		    start_i=z_n.prog_n.i;
		    if(z_n.prog_left_b("{")) { // KEY is null ex {{}} not {{{}}}
			sts=BEGIN11;
			break;
		    }
		    z_n.prog_n.i=start_i;
		    if(!z_n.prog_word_b(w_s_n,"}")) {
			sts=BEGIN21; break;
		    }
		    w_data_n.check2_s=w_s_n.s;
		}
		if(z_n.prog_left_b("{")) { // MESSAGE
		    start_i=z_n.prog_n.i;
		    if(z_n.prog_left_b("{")) { // KEY is null ex {{}} not {{{}}}
			sts=BEGIN11;
			break;
		    }
		    z_n.prog_n.i=start_i;
		    if(!z_n.prog_word_b(w_s_n,"}")) {
			sts=BEGIN21; break;
		    }
		    w_data_n.message_s=w_s_n.s;
		}
		if(z_n.prog_left_b("{")) { // dictionary_check
		    start_i=z_n.prog_n.i;
		    if(z_n.prog_left_b("{")) { // KEY is null ex {{}} not {{{}}}
			sts=BEGIN11;
			break;
		    }
		    z_n.prog_n.i=start_i;
		    if(!z_n.prog_word_b(w_s_n,"}")) {
			sts=BEGIN21; break;
		    }
		    w_data_n.dictionary_check_s=w_s_n.s;
		}
		if(z_n.prog_left_b("{")) { // dictionary_table
		    start_i=z_n.prog_n.i;
		    if(z_n.prog_left_b("{")) { // KEY is null ex {{}} not {{{}}}
			sts=BEGIN11;
			break;
		    }
		    z_n.prog_n.i=start_i;
		    if(!z_n.prog_word_b(w_s_n,"}")) {
			sts=BEGIN21; break;
		    }
		    w_data_n.dictionary_table_s=w_s_n.s;
		}
		if(z_n.prog_left_b("{")) { // dictionary_left
		    start_i=z_n.prog_n.i;
		    if(z_n.prog_left_b("{")) { // KEY is null ex {{}} not {{{}}}
			sts=BEGIN11;
			break;
		    }
		    z_n.prog_n.i=start_i;
		    if(!z_n.prog_word_b(w_s_n,"}")) {
			sts=BEGIN21; break;
		    }
		    w_data_n.dictionary_left_s=w_s_n.s;
		}
		start_i=z_n.prog_n.i;
		// After the six fields, only "{{" opens a section. A single "{" is undone by restoring
		// start_i.
		if(z_n.prog_left_b("{")) if(z_n.prog_left_b("{")) { // KEY is null ex {{}} not {{{}}}
		    sts=BEGIN11;
		    break;
		}
		z_n.prog_n.i=start_i;
		sts=BEGIN13;
		break;
	      case BEGIN11: // section {{ ... }}
		start_i=z_n.prog_n.i;
		sts=BEGIN12;
		break;
	      case BEGIN12:
		if(!z_n.prog_word_b(w_s_n,"}")) {
		    sts=BEGIN21; break;
		}
		// Reads words that end in "}" until a second "}" comes directly after one. section1_s is
		// the trimmed text in between, without the closing braces.
		end_i=z_n.prog_n.i;
		if(!z_n.prog_left_b("}")) {
		    sts=BEGIN12; break;
		}
		w_data_n.section1_s=z_n.trim_s(z_n.substring_s(z_n.prog_s_n.s,start_i,end_i-start_i-1));
		sts=BEGIN13;
		break;
	      case BEGIN13:
		// Any text left on the line replaces the title.
		if(z_n.length(z_n.prog_s_n.s)>z_n.prog_n.i) w_data_n.title_s=z_n.substring_s(z_n.prog_s_n.s,z_n.prog_n.i);
		// Unmarked Z_ items default to mark1 '*' and to mark2 'O' if mark2 is empty.
		if(' '==w_data_n.mark1_c && z_n.starts_with_b(work_s_n.s,"Z_")) {
		    w_data_n.mark1_c='*';
		    if(' '==w_data_n.mark2_c) w_data_n.mark2_c='O';
		}
		// For key items that are not WORK items, the name is added to the comma-separated key
		// list. For DATA, the index of the last data_a entry is also recorded.
		if('K'==w_data_n.mark1_c && !z_n.equal_b(cmd_s,"WORK")) {
		    if(z_n.equal_b(cmd_s,"DATA")) data_key_cnt=z_n.count(data_a)-1;
		    program_name_key_s+=program_name_key_sep_s+work_s_n.s;
		    program_name_key_sep_s=",";
		}
		else if(' '==w_data_n.mark1_c && z_n.equal_b(cmd_s,"DATA")) {
		    program_name_data_s+=program_name_data_sep_s+work_s_n.s;
		    program_name_data_sep_s=",";
		    if(2==CONTROL_IX[C_3]) CONTROL_IX[C_3]=0;
		}
		if(z_n.equal_b(cmd_s,"DATA")) {
		    data_all_s+=(z_n.equal_b(data_all_s,"") ? "" : ",")+w_data_n.name_s;
		    data_all_sql_s+=(z_n.equal_b(data_all_sql_s,"") ? "" : ",")+z_mt_n.set_alias_column_name_s(w_data_n.name_s);
		}
		// Items with mark2 ' ', '/', '!' or '#' move the last input index of the DATA or SET list
		// to this item.
		if(z_n.equal_b(w_data_n.mark2_c,' ','/','!','#')) // data where
		    if     (z_n.equal_b(cmd_s,"DATA")) data_input_end_cnt=z_n.count(data_a)-1;
		    else if(z_n.equal_b(cmd_s,"SET" )) set_input_end_cnt=z_n.count(set_a)-1;
		i3=0;
		ws_n=new ii_zz_l();
		data_name_s_n=new ii_zz_l();
		data_before_s_n=new ii_zz_l();
		data_after_s_n=new ii_zz_l();
		// alias_s fills four holders whose .i values control the cleanup of check and section text
		// below.
		z_n.x_s=z_mt_n.alias_s(      ws_n,data_name_s_n,data_before_s_n,data_after_s_n,w_data_n);
		set_name_n=new ii_zz_l();
		set_name2_s_n=new ii_zz_l();
		set_name_sin_n=new ii_zz_l();
		set_strings_n=new ii_zz_l();
		if(z_n.equal_b(w_data_n.dictionary_check_s,"SECTION1","SECTION2") || z_n.starts_with_b(w_data_n.dictionary_check_s,"SELECT") || z_n.starts_with_b(w_data_n.dictionary_check_s,"LISTBOX")) {
		    z_mt_n.edit_b(set_name_n,w_data_n.dictionary_table_s);
		    z_mt_n.edit_b(set_name2_s_n,table_s);
		    // A dictionary table equal to the main table (unless CONTROL C_SAME is set), or a zero
		    // data_after_s_n.i, clears section1, check and check2 through i3=9.
		    if((z_n.equal_b(set_name_n.s,set_name2_s_n.s) && CONTROL_IX[C_SAME]==0) || 0==data_after_s_n.i) {
		        i3=9; w_data_n.section1_s="";
		    } else {
		        // Otherwise the table linked to the alias must match the dictionary table, and a
		        // mismatch is an error.
		        if(get_data_b(set_name_sin_n,set_strings_n,"&"+z_n.x_s+".TABLE")) {
		            z_mt_n.edit_b(set_name2_s_n,set_name_sin_n.s);
		            if(!z_n.equal_b(set_name_n.s,set_name2_s_n.s)) {
		                z_n.err_s="not equal (table name) (&"+z_n.x_s+")!='"+z_n.dot_string_s(set_name_n.s)+"'";
		                sts=BEGIN21; break;
		            }
			    if(0!=data_before_s_n.i || 0!=ws_n.i || z_n.equal_b(w_data_n.mark2_c,'O','N'))
			     if(z_n.starts_with_b(w_data_n.dictionary_check_s,"SELECT") || z_n.starts_with_b(w_data_n.dictionary_check_s,"LISTBOX")
			     || z_n.equal_b(w_data_n.mark2_c,'O','N')) {
				w_data_n.section1_s="";
			     } else if(z_n.equal_b(w_data_n.dictionary_check_s,"SECTION2")) 
				 if(z_n.starts_with_b(w_data_n.section1_s,"SQL_SET{"))
				     if(7<(brace_i=z_n.index(w_data_n.section1_s,'}')))					    
				         w_data_n.section1_s=z_n.substring_s(w_data_n.section1_s,0,8)+z_n.substring_s(w_data_n.section1_s,brace_i);
	    		}
		    }
		}
		else {
		    // For items that are not dictionary items, a check2 starting with "SELECT " is
		    // dropped. A non-zero data_name_s_n.i clears all check and section text.
		    if(z_n.starts_with_b(z_n.trim_s(z_n.upper_s(w_data_n.check2_s)),"SELECT ")) w_data_n.check2_s="";
		    if(0!=data_name_s_n.i) {
			w_data_n.check2_s=w_data_n.check_s=w_data_n.section1_s="";
		    }
		}
		if(9==i3) w_data_n.section1_s=w_data_n.check2_s=w_data_n.check_s="";
		if(z_n.equal_b(cmd_s,"WORK")) sw_data=sw_data_save;
		sts=BEGIN14;
		break;
	      case BEGIN14:
		// Moves to the next triple. All skip, command and data paths pass through here.
		program_cnt+=3;
		sts=BEGIN15;
		break;
	      case BEGIN15:
		// Pops every COPY whose end has been reached. It loops because nested copies can end at
		// the same line.
		if(z_n.count(copy_end_a)>0 && (int)z_n.get_n(copy_end_a,z_n.count(copy_end_a)-1)<=program_cnt) {
		    program_cnt=(int)z_n.get_n(copy_save_a,z_n.count(copy_save_a)-1);
		    z_n.remove_v(copy_end_a,z_n.count(copy_end_a)-1);
		    z_n.remove_v(copy_save_a,z_n.count(copy_save_a)-1);
		    sts=BEGIN15;
		    break;
		}
		sts=BEGIN1;
		break;
	      // Each repeat state increases its counter and jumps back to the line after its REPEAT
	      // command.
	      case BEGIN16: // repeat
		repeat_cnt++;
		program_cnt=repeat_start;
		sts=BEGIN1;
		break;
	      case BEGIN17: // repeat0
		repeat0_cnt++;
		program_cnt=repeat0_start;
		sts=BEGIN1;
		break;
	      case BEGIN18: // repeat2
		repeat2_cnt++;
		program_cnt=repeat2_start;
		sts=BEGIN1;
		break;
	      case BEGIN19:
		// At the end of the program, open loops still finish, inner ones first: REPEAT2, then
		// REPEAT, then REPEAT0.
		if(repeat2_cnt<repeat2_max) sts=BEGIN18;
		else if(repeat_cnt<repeat_max) sts=BEGIN16;
		else if(repeat0_cnt<repeat0_max) sts=BEGIN17;
		else return true;
		break;
	   }
	   if(BEGIN21<=sts) break;
	}
	// These error states get their message here. BEGIN21 keeps the err_s set where the error
	// happened.
	if(sts==BEGIN22) z_n.err_s="bad name \""+w_s_n.s+"\"";
	else if(sts==BEGIN23) z_n.err_s="bad type1 \""+z_n.trim_s(sx[2])+"\"";
	else if(sts==BEGIN24) z_n.err_s="bad type2 \""+z_n.trim_s(sx[3])+"\"";
	else if(sts==BEGIN25) z_n.err_s="bad mark \""+z_n.get_c(sx[0],i3)+"\"";
	else if(sts==BEGIN26) z_n.err_s="not numeric or < 1 filler \""+z_n.trim_s(sx[2])+"\"";
	if(BEGIN21<=sts) {
	    if(z_n.equal_b(file_no_s,"")) z_n.err2_s="";
	    else {
	        // File number 0 is mapped to 9, the number given to lines loaded by COPY. The sequence
	        // is padded with zeros, so "12" appears as "[000012]", followed by the line text.
	        i3=z_n.to_int(file_no_s);
	        if(0==i3) i3=9;
	        z_n.err2_s=(z_n.count(z_n.program_name_a)>i3 ? (string)z_n.get_n(z_n.program_name_a,i3) : "")+" ["+ z_n.pad_start_s(seq_s,6,'0')+"] "+z_n.prog_s_n.s;
	    } 
	    // Marks the run as aborted for the caller.
	    z_n.err3_s=""; z_mt_n.sw_err=z_n.SW_ABORT;
	    return false;
	}
	return false;
}
}
