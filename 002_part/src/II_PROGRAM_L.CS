using System.Windows.Forms;
public partial class ii_program_l {
	public void main_v(Keys keys_ni,bool shift_bi,int sw_ii) {
		int i2,i3;
		string s1;
		const int C_CREATE = 1;
		const int C_CALL = 2;
		const int C_KEY = 3;
		const int C_EXIT = 4;
		const int C_END = 5;
		const int C_WORKING = 6;
		const int C_IF = 7;
		const int C_START = 8;
		const int C_GO = 9;
		const int C_CREATE_SQL = 10;
		const int C_KEYBOARD = 11;
		const int C_CREATE2 = 12;
		const int C_CREATE1 = 13;
		const int C_CREATE3 = 14;
		const int C_SECTION = 15;
		const int C_SQL = 16;
		const int C_LABEL = 17;
		int at_ni = 0;
		sw_caret_keep = 0;
		if (modori_prog > 0) {
			section_nld_kind_s = "";
			if (z_n.equal_b(modori_now_kind_s,"DATA","SET","START")) {
				keys_ni = modori_keys;
				at_ni = C_CALL;
			} else {
				if (z_n.equal_b(modori_now_kind_s,"BEGIN")) {
					begin2_v();
					return;
				} else if (z_n.ends_with_b(modori_now_kind_s,"TEST")) {
					at_ni = C_WORKING;
				} else if (z_n.starts_with_b(modori_now_kind_s,"STOP")) {
					at_ni = C_START;
				}
			}
			if (at_ni == 0) {
				modori_prog = 0;
			}
		}
		if (at_ni == 0) {
			for (;;) {
				if (z_mt_n.listbox_n.sw != 0) {
					z_mt_n.listbox_n.clear_v();
				}
				if (sw_ii == 0) {
					if (z_n.sw_return_sql != 2) {
						at_ni = C_END;
						break;
					}
					z_n.sw_return_sql = 0;
					if (z_n.equal_b(program_s,"NOT")) {
						at_ni = C_END;
						break;
					}
					begin_set_b(set_start);
					page_s = "PAGE";
					keys_ni = Keys.Return;
				}
				display_v(2);
				if (keys_ni == Keys.Return) {
					at_ni = C_CREATE;
					break;
				}
				if (keys_ni == Keys.Escape) {
					if (z_n.equal_b(program_s,"INPUT") && z_n.equal_b(now_kind_s,"DATA")) {
						at_ni = C_KEYBOARD;
						break;
					}
					if (z_n.equal_b(now_kind_s,"JUDGE")) {
						if (sw_set_input_b || z_n.equal_b(program_s,"NOT")) {
							display_v("",2,1,1,'N');
						}
						if (z_n.equal_b(program_s,"INPUT")) {
							data_cancel_v("DATA");
							at_ni = C_CREATE2;
							break;
						}
						if (data_input_end_cnt != -1) {
							begin_data_v();
							at_ni = C_END;
							break;
						}
					}
					if (z_mt_n.program_c == 'M') {
						keyboard_n.auto_v(1,"00");
						at_ni = C_CREATE;
						break;
					}
					z_n.sw_program = z_n.count(z_mt_n.program_list_n.a) - 1;
					return;
				} else if (z_n.equal_b(now_kind_s,"JUDGE")) {
					at_ni = C_SECTION;
					break;
				} else if (keys_ni == Keys.Tab && !shift_bi && z_n.equal_b(now_kind_s,"SET","DATA")) {
					at_ni = C_CREATE;
					break;
				} else {
					break;
				}
			}
		}
		if (at_ni == 0) {
			switch (now_kind_s) {
			case "SET":
			case "DATA":
				if (z_n.equal_b(now_kind_s,"SET") && ((int)keys_ni == 0 || now_cnt == set_input_start)) {
					if (keys_ni == Keys.Up) {
						if (!z_n.equal_b(page_s,"LINE") && !shift_bi) {
							scroll_y_page_up_v(1);
						} else {
							scroll_y_line_up_v(1);
						}
						if (z_n.SW_ABORT == z_mt_n.sw_err) {
							return;
						}
						at_ni = C_SECTION;
					} else if (keys_ni == Keys.Down) {
						if (!z_n.equal_b(page_s,"LINE") && !shift_bi) {
							scroll_y_page_down_v(1);
						} else {
							scroll_y_line_down_v(1);
						}
						if (z_n.SW_ABORT == z_mt_n.sw_err) {
							return;
						}
						at_ni = C_SECTION;
					} else if (keys_ni == Keys.Left) {
						if (z_n.equal_b(program_s,"INPUT")) {
							if (z_n.equal_b(1,CONTROL_IX[C_2],CONTROL_IX[C_MAX])) {
								if (0 < record_max) {
									at_ni = C_CREATE1;
								} else {
									at_ni = C_SECTION;
								}
							} else if (0 < sql_column_cnt_ix[0]) {
								at_ni = C_CREATE1;
							} else {
								at_ni = C_SECTION;
							}
						} else if (z_n.equal_b(program_s,"OUTPUT") && CONTROL_IX[C_0] == 1) {
							if (0 < record_max) {
								at_ni = C_CREATE1;
							} else {
								at_ni = C_SECTION;
							}
						} else if (z_n.equal_b(page_s,"LINE")) {
							page_s = "PAGE";
							at_ni = C_SECTION;
						} else {
							page_s = "LINE";
							at_ni = C_SECTION;
						}
					} else if ((int)keys_ni == 0) {
						at_ni = C_SECTION;
					} else if (keyboard_start_cnt != -1) {
						now_cnt = keyboard_start_cnt;
						at_ni = C_END;
					}
				} else if (keys_ni == Keys.Up && keyboard_start_cnt != -1) {
					now_cnt = keyboard_start_cnt;
					at_ni = C_END;
				} else if (keys_ni == Keys.Left || keys_ni == Keys.Tab && shift_bi) {
					if (now_n.left_cnt != -1) {
						now_cnt = now_n.left_cnt;
					}
					at_ni = C_SECTION;
				} else if ((int)keys_ni == 0) {
					at_ni = C_SECTION;
				}
				break;
			case "START":
				if ((int)keys_ni == 0 && !sw_click_program_b) {
					keys_ni = Keys.Return;
					break;
				}
				now_n.data_s = "";
				display_v(0);
				if (keys_ni == Keys.Tab || keys_ni == Keys.Right) {
					if (1 < column_occurs) {
						if (!shift_bi) {
							if (column_cnt == column_occurs || (z_n.equal_b(program_s,"OUTPUT") || z_n.equal_b(1,CONTROL_IX[C_2],CONTROL_IX[C_MAX])) && record_cnt + line_occurs > record_max) {
								column_cnt = 1;
							} else {
								column_cnt++;
							}
						} else if (1 < column_cnt) {
							column_cnt--;
						} else {
							i2 = column_occurs;
							if (z_n.equal_b(program_s,"OUTPUT") || z_n.equal_b(1,CONTROL_IX[C_2],CONTROL_IX[C_MAX])) {
								i2 = column_occurs;
								while (record_cnt + line_occurs * (i2 - column_cnt) > record_max) {
									i2--;
								}
								if (i2 == column_cnt) {
									break;
								}
							}
							column_cnt = i2;
						}
						set_record_cnt_v();
					}
					at_ni = C_CREATE3;
				} else if (sw_click_program_b) {
					sw_click_program_b = false;
					line_cnt = click_line_cnt;
					column_cnt = click_column_cnt;
					set_record_cnt_v();
					at_ni = C_CREATE3;
				} else if (keys_ni == Keys.Down) {
					if (record_down_limit <= record_cnt) {
						at_ni = C_SECTION;
						break;
					}
					record_cnt++;
					if (line_cnt < line_occurs) {
						line_cnt++;
					} else if (column_cnt < column_occurs) {
						line_cnt = 1;
						column_cnt++;
					} else if (sql_cnt_ix[0] + sql_column_cnt_ix[0] < z_n.count(sql0_a) - 1) {
						scroll_y_line_down_v(0);
						if (z_n.SW_ABORT == z_mt_n.sw_err) {
							return;
						}
					}
					at_ni = C_CREATE3;
				} else if (keys_ni == Keys.Up) {
					if (record_cnt == 1) {
						at_ni = C_SECTION;
						break;
					}
					record_cnt--;
					if (1 < line_cnt) {
						line_cnt--;
					} else if (1 < column_cnt) {
						line_cnt = line_occurs;
						column_cnt--;
					} else if (0 < sql_cnt_ix[0]) {
						scroll_y_line_up_v(0);
						if (z_n.SW_ABORT == z_mt_n.sw_err) {
							return;
						}
					}
					at_ni = C_CREATE3;
				} else if (keys_ni == Keys.Left) {
					begin_set_b(set_start);
					page_s = "PAGE";
					at_ni = C_SECTION;
				} else if (keys_ni == Keys.Home) {
					set_record_cnt_first_v();
					at_ni = C_CREATE3;
				} else if (keys_ni == Keys.End) {
					record_cnt = form_max * (page_now - 1) + line_now + form_max - 1;
					if (record_max < record_cnt && !z_n.equal_b(program_s,"INPUT")) {
						record_cnt = record_max - form_max * (page_now - 1) - line_now;
						line_cnt = record_cnt % line_occurs + 1;
						column_cnt = record_cnt / line_occurs + 1;
						record_cnt = record_max;
					} else {
						line_cnt = line_occurs;
						column_cnt = column_occurs;
					}
					at_ni = C_CREATE3;
				}
				break;
			case "PASSWORD":
				if (keys_ni == Keys.Up || keys_ni == Keys.Left) {
					now_cnt = PERSON;
					at_ni = C_SECTION;
				} else if ((int)keys_ni == 0) {
					at_ni = C_SECTION;
				}
				break;
			}
		}
		for (;;) {
			if (C_CREATE >= at_ni) {
				if (z_n.SW_OFF != z_mt_n.sw_err) {
					at_ni = C_KEY;
					continue;
				}
				z_n.err_s = "";
				display_msg_v(0);
				if (z_n.equal_b(now_kind_s,"START")) {
					i3 = (record_cnt - 1) * sql_column_cnt_ix[0];
					i2 = 1;
					while (z_n.count(data_a) > i2) {
						((ii_data_l)z_n.get_n(data_a,i2)).data_s = sql_column_cnt_ix[0] < i2 || z_n.count(sql0_a) <= i3 ? "" : (string)z_n.get_n(sql0_a,i3);
						i2++;
						i3++;
					}
					if (section("SQL",SQL) != 0) {
						return;
					}
					if (z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"2","3")) {
						data_save_v("DATA");
					}
					if (z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"1") && CONTROL_IX[C_1_TABLE] != 0 && z_mt_n.sql_n.table_1(program_name_key_s,table_s) != 0) {
						if (z_n.SW_ABORT == z_mt_n.sw_err) {
							return;
						}
						skip_cnt = -1;
						at_ni = C_SECTION;
						continue;
					}
				}
				z_n.x_s = z_mt_n.alias_s(w_sya_n,w_at_n,w_ast_n,w_amp_n,(ii_data_l)z_n.get_n(now_a,now_cnt));
				((ii_data_l)z_n.get_n(now_a,now_cnt)).where_s = w_ast_n.i == 0 && !z_n.equal_b(z_n.trim_s(((ii_data_l)z_n.get_n(now_a,now_cnt)).data_s),"") ? z_mt_n.set_where_s((ii_data_l)z_n.get_n(now_a,now_cnt)) : "";
			}
			if (C_CALL >= at_ni) {
				rc = section_n.section(modori_prog);
				modori_prog = 0;
				if (z_n.sw_program == -2) {
					modori_prog = z_n.prog_n.i;
					modori_now_kind_s = now_kind_s;
					modori_keys = keys_ni;
					return;
				}
				if (rc != 0) {
					if (z_n.SW_ABORT == z_mt_n.sw_err) {
						return;
					}
					skip_cnt = -1;
					at_ni = C_SECTION;
					continue;
				}
				if (z_n.equal_b(now_kind_s,"START") && z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"0") && z_n.SW_OFF == z_mt_n.sw_err && z_n.equal_b(z_mt_n.sw_exit,0,1,2,3) || z_n.sw_program == -2) {
					if (0 > z_n.sw_program || z_n.sw_program == z_n.count(z_mt_n.program_list_n.a)) {
						z_mt_n.sw_exit = 0;
						z_n.sw_program = -2;
						return;
					}
				}
				if (section_color() != 0) {
					return;
				}
			}
			if (C_KEY >= at_ni && data_key_cnt == now_cnt && z_n.equal_b(now_kind_s,"DATA") && z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"2","") && CONTROL_IX[C_2] == 0 && CONTROL_IX[C_2_KEY] == 0 && !z_n.equal_b(table_s,"") && !z_n.equal_b(((ii_data_l)z_n.get_n(now_a,now_cnt)).mark2_c,'O','N')) {
				if (z_mt_n.sql_n.sql_usr(get_sql_select_s("Z_CANCEL",0),z_n.inp_out_s) != 0) {
					z_mt_n.sw_err = z_n.SW_ERROR;
				} else if (z_n.db_record_cnt != 0 && z_n.equal_b((string)z_n.get_n(z_mt_n.sql_n.sql_a,0), "")) {
					z_n.err_s = z_n.substring_s((string)z_n.get_n(z_n.lang_a,z_mt_n.txt_ng_find),1);
					z_mt_n.sw_err = z_n.SW_ERROR;
				}
			}
			if (C_EXIT >= at_ni) {
				if (z_n.SW_ERROR == z_mt_n.sw_err) {
					skip_cnt = -1;
					if (keyboard_cnt != -1) {
						at_ni = C_SQL;
						continue;
					}
					if (z_n.equal_b(program_s,"INPUT") && z_n.equal_b(now_kind_s,"DATA")) {
						at_ni = C_KEYBOARD;
						continue;
					}
					z_mt_n.sw_err = z_n.SW_ABORT;
				}
				if (z_n.SW_OFF != z_mt_n.sw_err || z_n.sw_program != -1) {
					z_mt_n.sw_exit = 0;
					return;
				}
				if (0 <= z_n.sw_program && z_n.sw_program != z_n.count(z_mt_n.program_list_n.a)) {
					return;
				}
				if (z_n.equal_b(now_kind_s,"START")) {
					keyboard_cnt = -1;
					if (z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"2","3")) {
						if (sw_y_scroll != 0) {
							z_mt_n.sc_n.y_scroll_n.set_max_large_v(0,0);
						}
						now_kind_s = "DATA";
						if (z_mt_n.sw_exit == 0) {
							now_cnt++;
						} else {
							now_cnt = exit_cnt;
						}
						keyboard_start_cnt = -1;
					} else if (z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"1")) {
						data_save_v("DATA");
						if (sw_y_scroll != 0) {
							z_mt_n.sc_n.y_scroll_n.set_max_large_v(0,0);
						}
						now_a = etc_a;
						now_kind_s = "JUDGE";
						line = 0;
						column = 0;
						now_n = (ii_data_l)z_n.get_n(etc_a,JUDGE);
						now_cnt = JUDGE;
						now_n.check2_s = "1," + z_n.lang_find_s("STOP_1");
						now_n.data_s = "";
						if (sw_set_input_b || z_n.equal_b(program_s,"NOT")) {
							display_v("",2,1,1,'W');
						}
					}
					z_mt_n.sw_exit = 0;
					at_ni = C_END;
					continue;
				}
				if (z_mt_n.sw_exit == 0) {
					now_cnt++;
				} else if (z_mt_n.sw_exit == 1) {
					if (now_cnt == exit_cnt) {
						keys_ni = Keys.None;
					}
					now_cnt = exit_cnt;
					z_mt_n.sw_exit = 0;
				} else if (z_mt_n.sw_exit == 2) {
					now_cnt = exit_cnt;
					z_mt_n.sw_exit = 0;
					now_n = (ii_data_l)z_n.get_n(now_a,now_cnt);
					z_mt_n.trace_v(0,"*=(" + z_n.to_string_s(z_n.count(z_mt_n.program_list_n.a)) + "," + now_kind_s + "=" + now_n.name_s + ")(SECTION,EXIT2)=*");
					at_ni = C_CREATE;
					continue;
				} else if (z_mt_n.sw_exit == 3) {
					now_cnt = exit_cnt;
				}
			}
			if (C_END >= at_ni) {
				if (now_cnt < z_n.count(now_a)) {
					at_ni = C_LABEL;
					continue;
				}
				if (z_n.equal_b(now_kind_s,"DATA") && z_n.equal_b(program_s,"NOT") && !z_n.equal_b(table_s,"") && CONTROL_IX[C_PROGRAM] == 0) {
					now_a = etc_a;
					now_kind_s = "JUDGE";
					line = 0;
					column = 0;
					now_n = (ii_data_l)z_n.get_n(etc_a,JUDGE);
					now_cnt = JUDGE;
					if (CONTROL_IX[C_2] == 0) {
						now_n.check2_s = "2," + z_n.lang_find_s("STOP_2");
						((ii_data_l)z_n.get_n(data_a,0)).data_s = "2";
					} else if (CONTROL_IX[C_3] == 0) {
						now_n.check2_s = "3," + z_n.lang_find_s("STOP_3");
						((ii_data_l)z_n.get_n(data_a,0)).data_s = "3";
					} else if (CONTROL_IX[C_1] == 0) {
						now_n.check2_s = "1," + z_n.lang_find_s("STOP_1");
						((ii_data_l)z_n.get_n(data_a,0)).data_s = "1";
					} else {
						((ii_data_l)z_n.get_n(data_a,0)).data_s = "";
					}
					now_n.data_s = "";
					if (CONTROL_IX[C_JUDGE] == 0) {
						display_v(0);
						at_ni = C_END;
						continue;
					}
				}
				if (!z_n.equal_b(now_kind_s,"JUDGE","DATA") || z_n.equal_b(program_s,"OUTPUT")) {
					at_ni = C_CREATE_SQL;
					continue;
				}
				rc = 0;
				if (z_n.equal_b(now_kind_s,"JUDGE")) {
					if (sw_set_input_b || z_n.equal_b(program_s,"NOT")) {
						display_v("",2,1,1,'N');
					}
				}
				if (CONTROL_IX[C_PROGRAM_TEST] == 0 || !z_n.equal_b(z_n.test_s,"REAL") || !z_n.equal_b(z_n.real_test_s,"REAL")) {
					at_ni = C_IF;
					continue;
				}
			}
			if (C_WORKING >= at_ni) {
				rc = program_i(1,"TEST");
				if (z_n.sw_program == -2) {
					modori_now_kind_s = modori_now_kind_s + "_TEST";
					return;
				}
				if (z_n.SW_OFF != rc && z_n.SW_ABORT == z_mt_n.sw_err) {
					return;
				}
			}
			if (C_IF >= at_ni && rc != 0) {
				at_ni = C_GO;
			} else {
				if (C_START >= at_ni) {
					rc = program_i(CONTROL_IX[C_PROGRAM_ERROR],z_n.test_s);
					if (z_n.sw_program == -2) {
						return;
					}
					if (rc != 0) {
						if (z_n.SW_ABORT == z_mt_n.sw_err) {
							return;
						}
						if (z_n.SW_OFF == z_mt_n.sw_err) {
							z_mt_n.sw_err = z_n.SW_ERROR;
						}
					}
				}
				if (C_GO >= at_ni) {
					if (z_mt_n.program_c == 'J') {
						z_mt_n.sw_use_job = 1;
					}
					((ii_data_l)z_n.get_n(data_a,0)).data_s = "";
					if (z_n.equal_b(program_s,"INPUT")) {
						at_ni = C_CREATE2;
					} else {
						if (sw_program_next != 0) {
							z_n.sw_program = -2;
							now_cnt = data_start;
							return;
						}
						if (data_input_end_cnt == -1) {
							z_n.sw_program = z_n.count(z_mt_n.program_list_n.a) - 1;
							return;
						}
						begin_data_v();
						data_save_v("DATA");
						at_ni = C_LABEL;
					}
				} else if (C_CREATE_SQL >= at_ni) {
					if (z_n.equal_b(now_kind_s,"PASSWORD")) {
						if (!password_b(0)) {
							now_cnt = PERSON;
							at_ni = C_LABEL;
						} else {
							begin2_v();
							return;
						}
					} else if (z_n.equal_b(now_kind_s,"SET") && (int)keys_ni != 0) {
						if (!run_sql_b()) {
							if (z_n.SW_ABORT == z_mt_n.sw_err) {
								return;
							}
						}
						if (z_mt_n.program_c == 'J') {
							z_mt_n.sw_use_job = 1;
						}
						begin_set_b(set_start);
						keys_ni = Keys.None;
						at_ni = C_LABEL;
					} else {
						now_cnt = set_start;
						at_ni = C_SECTION;
					}
				} else {
					if (C_KEYBOARD >= at_ni) {
						data_cancel_v("DATA");
					}
					if (C_CREATE2 >= at_ni) {
						now_kind_s = "START";
						now_a = data_a;
						now_cnt = 0;
						if (sw_y_scroll != 0) {
							z_mt_n.sc_n.y_scroll_n.set_max_large_v(y_maximum,y_largechange);
						}
						at_ni = C_CREATE3;
					}
					if (C_CREATE1 >= at_ni) {
						data_cancel_v("SET");
						now_kind_s = "START";
						now_a = data_a;
						now_cnt = 0;
						if (CONTROL_IX[C_0] != 0) {
							((ii_data_l)z_n.get_n(now_a,0)).check2_s = "0," + z_n.lang_find_s("START_0");
						}
						page_s = "LINE";
					}
					if (C_CREATE3 >= at_ni) {
						set_line_column_v();
					}
					if (C_SECTION >= at_ni) {
						keys_ni = Keys.None;
						at_ni = C_LABEL;
					}
					if (C_SQL >= at_ni) {
						z_mt_n.sw_exit = 0;
						now_cnt = keyboard_cnt;
						sw_caret_keep = sw_ii;
						if (keys_ni == Keys.Down) {
							keys_ni = Keys.Tab;
							shift_bi = false;
						}
					}
					keyboard_n.caret_v(0);
					z_mt_n.sw_keyboard = 0;
					z_mt_n.sw_on_keyboard = 0;
					now_n = (ii_data_l)z_n.get_n(now_a,now_cnt);
					z_mt_n.trace_v(0,"*=(" + z_n.to_string_s(z_n.count(z_mt_n.program_list_n.a)) + "," + now_kind_s + "=" + now_n.name_s + ")=*");
					section_nld_kind_s = "";
					z_n.x_s = z_mt_n.alias_s(w_sya_n,w_at_n,w_ast_n,w_amp_n,now_n);
					z_n.set_s = !z_n.equal_b(now_kind_s,"SET") ? "" : "S";
					if (!z_n.equal_b(((ii_data_l)z_n.get_n(now_a,now_cnt)).mark2_c,' ','!','/','#') && z_mt_n.sw_exit != 3) {
						at_ni = C_CREATE;
					} else if (((ii_data_l)z_n.get_n(now_a,now_cnt)).mark1_c == 'K' && z_n.equal_b(((ii_data_l)z_n.get_n(data_a,0)).data_s,"3")) {
						at_ni = C_EXIT;
					} else {
						if (z_n.equal_b(now_n.mark2_c,'/','#') && keys_ni == Keys.Down || z_mt_n.program_c == 'M') {
							keys_ni = Keys.None;
						}
						display_msg_v(1);
						if (keyboard_cnt < now_cnt) {
							now_n.left_cnt = keyboard_cnt;
						}
						if (keyboard_start_cnt == -1) {
							keyboard_start_cnt = now_cnt;
						}
						keyboard_cnt = now_cnt;
						z_mt_n.sw_err = z_n.SW_OFF;
						z_n.err_s = "";
						if (z_mt_n.sw_exit != 0) {
							now_cnt = exit_cnt;
							z_mt_n.sw_exit = 0;
							at_ni = C_CREATE;
						} else {
							if (sw_y_scroll == 2) {
								i3 = (page_now - 1) * line_occurs + line_now - 1;
								if (0 > i3) {
									i3 = 0;
								} else if (z_mt_n.sc_n.y_scroll_n.get_max() < i3) {
									i3 = z_mt_n.sc_n.y_scroll_n.get_max();
								}
								z_mt_n.sc_n.y_scroll_n.set_value_v(i3);
							}
							display_page_v();
							if (sw_msg != -1) {
								if (z_n.equal_b(program_s,"INPUT")) {
									z_n.set_v(msg_a,record_cnt,(object)sw_msg);
									display_v(z_n.substring_s((string)z_n.get_n(z_n.lang_a,sw_msg),1),line + ((ii_data_l)z_n.get_n(data_a,0)).line,1 + column,10,'L');
									sw_msg = -1;
								} else {
									msg_data_n.data_s = z_n.substring_s((string)z_n.get_n(z_n.lang_a,sw_msg),1);
									display_msg_v(-1);
									sw_msg = -1;
								}
							}
							if (z_n.equal_b(now_kind_s,"START") && z_n.equal_b(program_s,"INPUT")) {
								now_n.check2_s = "";
								s1 = "";
								if (z_n.count(msg_a) > record_cnt) {
									if ((int)z_n.get_n(msg_a,record_cnt) == -2 || -1 < (int)z_n.get_n(msg_a,record_cnt) && z_n.get_c((string)z_n.get_n(z_n.lang_a,(int)z_n.get_n(msg_a,record_cnt)),0) == '2') {
										if (CONTROL_IX[C_0] != 0) {
											now_n.check2_s = now_n.check2_s + "0," + z_n.lang_find_s("START_0");
											s1 = ",";
										}
										if (CONTROL_IX[C_1] == 0) {
											now_n.check2_s = now_n.check2_s + s1 + "1," + z_n.lang_find_s("START_1");
											s1 = ",";
										}
									}
									if (CONTROL_IX[C_2] == 0) {
										now_n.check2_s = now_n.check2_s + s1 + "2," + z_n.lang_find_s("START_2");
										s1 = ",";
									}
									if ((int)z_n.get_n(msg_a,record_cnt) == -2 || -1 < (int)z_n.get_n(msg_a,record_cnt) && z_n.get_c((string)z_n.get_n(z_n.lang_a,(int)z_n.get_n(msg_a,record_cnt)),0) == '2') {
										if (CONTROL_IX[C_3] == 0) {
											now_n.check2_s = now_n.check2_s + s1 + "3," + z_n.lang_find_s("START_3");
											s1 = ",";
										}
									}
								}
							}
							if (z_mt_n.listbox_n.listbox(line,column,keys_ni) == 9) {
								z_mt_n.sw_err = z_n.SW_ON;
							}
							keyboard_n.keyboard_v(now_n,line,column,0,sw_caret_keep,now_kind_s);
							z_mt_n.sc_n.keyboard_scroll_v();
							if (z_mt_n.listbox_n.sw == 2 && z_n.count(z_mt_n.listbox_n.data_a) == z_mt_n.listbox_n.offset && !z_n.equal_b((string)z_n.get_n(z_mt_n.listbox_n.data_a,0),"\0") && z_n.equal_b(now_kind_s,"DATA","SET") && now_n.length1 >= z_n.length((string)z_n.get_n(z_mt_n.listbox_n.data_a,0)) && (now_n.length2 <= 0 || z_n.length((string)z_n.get_n(z_mt_n.listbox_n.data_a,0)) >= now_n.length2 || z_n.equal_b(now_n.type1_s,"+","-","F"))) {
								keyboard_n.caret_v(0);
								keyboard_n.auto_v(1,(string)z_n.get_n(z_mt_n.listbox_n.data_a,0));
							}
							if (z_n.equal_b(now_kind_s,"DATA","SET") && keys_ni == Keys.Down || (z_n.equal_b(now_kind_s,"SET","START") || z_n.equal_b(now_kind_s,"DATA") && z_n.equal_b(program_s,"NOT") && sw_data_first_b) && keys_ni == Keys.Return || (skip_cnt > now_cnt || z_mt_n.sw_exit != 0)) {
								z_mt_n.sw_exit = 0;
								Keys k9=Keys.None;
								k9 = Keys.Tab;
								if (z_n.equal_b(now_kind_s,"DATA") && z_n.equal_b(program_s,"NOT") && sw_data_first_b) {
									k9 = Keys.Return;
									sw_data_first_b = false;
									keyboard_n.caret_v(0);
									z_mt_n.form_n.repaint_v();
								}
								if (z_mt_n.listbox_n.sw != 0) {
									if (!z_mt_n.listbox_n.key_down_b(keys_ni)) {
										if (z_n.SW_OFF == z_mt_n.sw_err) {
											z_mt_n.listbox_n.listbox(line,column,Keys.None);
										}
										skip_cnt = -1;
										return;
									}
								} else if (keyboard_n.key_down_v(k9,false,false) != 0) {
									skip_cnt = -1;
									return;
								}
								display_v(2);
								z_mt_n.sw_on_keyboard = z_mt_n.sw_keyboard = 0;
								at_ni = C_CREATE;
							} else {
								if (z_n.equal_b(now_kind_s,"DATA")) {
									sw_data_first_b = false;
								}
								skip_cnt = -1;
								if (z_mt_n.sw_exit != 0) {
									z_mt_n.sw_exit = 0;
									at_ni = C_CREATE;
								} else {
									break;
								}
							}
						}
					}
				}
			}
		}
		z_mt_n.sql_n.sql_close_v(z_n.COMMIT,1);
		if (z_n.sw_return_sql == 2) {
			z_n.sw_return_sql = 0;
			main_v(Keys.Return,false,0);
		}
	}
	public void display_page_v() {
		string s1 = "";
		string s2 = "";
		if (now_n.type2_c != ' ') {
			s1 = s1 + ",";
			s1 = s1 + z_n.to_string_s(now_n.type2_c);
		}
		s2 = s2 + "{";
		if (!z_n.equal_b(page_s,"")) {
			s2 = s2 + page_s + " " + page_now + "(" + line_now + ")" + "/" + page_max + " " + record_cnt + "/" + record_max;
		}
		s2 = s2 + "}" + "{";
		s2 = s2 + now_n.length1;
		s2 = s2 + ",";
		if (now_n.length2 != 0) {
			s2 = s2 + z_n.to_string_s(now_n.length2);
		}
		s2 = s2 + ",";
		s2 = s2 + now_n.type1_s;
		s2 = s2 + s1;
		s2 = s2 + "}" + "{" + z_mt_n.edit_s(now_n.check_s) + "}";
		s2 = s2 + now_n.title_s;
		msg_data_n.org_Brush_n = z_n.Brush_n('N');
		msg_data_n.data_s = s2;
		display_v(0,msg_data_n,3,1);
	}
	public void display_v(int edit_ii,ii_data_l data_ni,string kind_si) {
		display_v(edit_ii,data_ni,!z_n.equal_b(kind_si,"DATA","START") ? 0 : line,!z_n.equal_b(kind_si,"DATA","START") ? 0 : column);
	}
}
