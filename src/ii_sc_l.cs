/*
 * Hosts a run of text-screen programs inside a scrollable Windows Forms control. The constructor
 * reads the command line, loads program files or option files, sizes the window from font cell
 * metrics, hooks mouse and keyboard events and then enters main_v at its FETCH stage. main_v is a
 * goto-driven stage machine that calls into z_mt_n.program_n to run, fetch and end programs,
 * pushing and popping entries on z_mt_n.program_list_n. Key, mouse, context-menu and timer events
 * all come back through key_down_v, key_press_v or key_down_single_v, and so re-enter main_v.
 * Shared switches such as z_mt_n.sw_err, z_n.sw_program, z_mt_n.program_c and z_mt_n.sw_keyboard
 * steer every path, and errors end in fin_v, which calls err_v and may close the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;

/// <summary>
/// Besides drawing, the control keeps the per-window input state: the press position and drag
/// selection for the mouse, the modifier keys for the keyboard, and two timers that inject an Enter
/// key.
/// </summary>
public class
ii_sc_l : ScrollableControl
{
	/// <summary>
	/// Created in the constructor with 'X' and 'Y'. resize_v shows them, hides them and sets their
	/// ranges, and keyboard_scroll_v moves their values to follow the caret.
	/// </summary>
	public ii_scroll_l x_scroll_n;
	public ii_scroll_l y_scroll_n;
	/// <summary>
	/// Filled from #ZZZZZZ_ARG_SLEEP and #ZZZZZZ_ARG_RETRY arguments, with a value of "0" stored as
	/// empty. err_v relaunches the job only while the retry string is non-empty.
	/// </summary>
	public string zzzz_arg_sleep_s = "";
	public string zzzz_arg_retry_s = "";

	/// <summary>
	/// Cell column and row of the last accepted press, 1-based as returned by x_mouse and y_mouse.
	/// mouse_move_v may shift x_mouse_down left to the first cell of a wide character.
	/// </summary>
	int x_mouse_down = 0;
	/// <summary>
	/// Character positions, inside the text of the paint item being dragged over, where the
	/// selection begins and where it currently ends. The end only grows during one drag.
	/// </summary>
	int x_mouse_start = 0;
	int x_mouse_stop = 0;
	/// <summary>
	/// Scroll offsets of the current screen. They are fetched again from program_n before each hit
	/// test, so that screen cells can be compared with line and column numbers.
	/// </summary>
	int x_offset = 0;
	int y_mouse_down = 0;
	int y_offset = 0;

	/// <summary>
	/// Working values of mouse_up_v: the clicked line and column inside the repeating record area,
	/// and the record number combined from them.
	/// </summary>
	int line_cnt;
	int column_cnt;
	int cnt;

	/// <summary>
	/// Window location shared by form_move_v and resize_v; each reads it from window_point_n before
	/// changing it.
	/// </summary>
	System.Drawing.Point point;

	/// <summary>
	/// Command-line arguments. Outside file mode, indexes 1 to 4 are positional (parameters, option
	/// or program file, menu code, run mode) and the rest are name=value pairs.
	/// </summary>
	string[] arg_sx;

	Container Container_n = null;

	ixmenu_l form_n;
	ii_z_mt_l z_mt_n;
	ii_read_l read_n;
	public ii_z_l z_n;

	/// <summary>
	/// Set in the constructor once z_mt_n and the program list exist, so OnResize ignores resize
	/// events raised before that point.
	/// </summary>
	bool sw_load_b = false;
	/// <summary>
	/// True while err_v is reporting. fin_v returns at once while it is set, so an error raised
	/// during the report, for example by a repaint behind the dialog, is not reported a second
	/// time.
	/// </summary>
	bool sw_err_msg_b = false;
	/// <summary>
	/// Held by key_down_single_v for the length of one synthesized key, so that a second one, from
	/// a timer or a click, waits for it.
	/// </summary>
	bool sw_key_down_single_b = false;
	/// <summary>
	/// Cleared by a ZZZZZZ_ABORT=NO argument. err_v then appends the message to a temporary file
	/// instead of retrying or showing a dialog.
	/// </summary>
	bool sw_abort = true;

	/// <summary>
	/// Stage numbers for main_v. A run entering at stage i executes every block whose constant is
	/// at least i, in ascending order, so FETCH also runs MODORI. ERROR is reached only through the
	/// else branch, when MODORI is skipped because i is 6.
	/// </summary>
	readonly int MAIN = 1;
	readonly int ERROR_LOOP = 2;
	readonly int NEXT = 3;
	readonly int FETCH = 4;
	readonly int MODORI = 5;
	readonly int ERROR = 6;

	/// <summary>
	/// Modifier state from the last PreviewKeyDown. key_press_v drops characters while control_b is
	/// set, because Ctrl shortcuts are handled on the key-down side.
	/// </summary>
	bool control_b = false;
	bool alt_b = false;
	bool shift_b = false;

	/// <summary>
	/// Timer_n injects Enter after the interval given to timer_v; Timer_udp_n does the same after
	/// cancelling a socket receive. With SynchronizingObject set to this control, Elapsed runs on
	/// the UI thread.
	/// </summary>
	System.Timers.Timer Timer_n = new System.Timers.Timer();
	System.Timers.Timer Timer_udp_n = new System.Timers.Timer();

	/// <summary>
	/// Raw pixel position and button code of the latest mouse event, written by mouse_point_v: 1
	/// for left, 2 for middle, 3 for right and 0 for any other button.
	/// </summary>
	int x_mouse_i = 0;
	int y_mouse_i = 0;
	int mouse_button = 0;

	/// <summary>
	/// Filled by context_menu_v after the arguments are parsed, then assigned as the control's
	/// ContextMenu.
	/// </summary>
	ContextMenu popup_menu_n = new System.Windows.Forms.ContextMenu();

//---------------------------------------------------------------------*
//	ii_sc_l constructor                                                  
//---------------------------------------------------------------------*
public
ii_sc_l(string[] arg_sxi, ii_z_l z_ni, ixmenu_l form_ni)
{
	// The references are stored first because the argument scan and every helper created below
	// read them.
	z_n = z_ni;
	form_n = form_ni;
	arg_sx = arg_sxi;

	int i;
	// Every argument is scanned for ZZZZZZ_ABORT=NO, case-insensitively through upper_s, before
	// any other processing, so its position on the command line does not matter.
	for (i = 0; i < z_n.count(arg_sx); i++)
	{
		if (z_n.equal_b(z_n.upper_s(arg_sx[i]), "ZZZZZZ_ABORT=NO"))
		{
			sw_abort = false;
		}
	}

	// z_mt_n receives this control and is created before the program list, the scroll bars and the
	// list box, which are all built with it.
	z_mt_n = new ii_z_mt_l(this, form_n, z_n);

	sw_load_b = true;

	z_mt_n.program_list_n = new ii_program_list_l(z_n, z_mt_n);

	Timer_n.Elapsed += new System.Timers.ElapsedEventHandler(on_timer_v);
	Timer_n.SynchronizingObject = this;
	Timer_udp_n.Elapsed += new System.Timers.ElapsedEventHandler(on_timer_udp_v);
	Timer_udp_n.SynchronizingObject = this;

	x_scroll_n = new ii_scroll_l('X', z_mt_n, z_n);
	y_scroll_n = new ii_scroll_l('Y', z_mt_n, z_n);

	read_n = new ii_read_l(z_n);

	z_mt_n.listbox_n = new ii_listbox_l(z_n, z_mt_n);

	// Mode choice. With two or more arguments and a first argument exactly two characters long,
	// that argument is the language code and program_c keeps the value z_mt_n gave it. Otherwise
	// the run is in file mode 'F', and argument 0, if there is one, names the program file.
	if (1 < z_n.count(arg_sx) && 2 == z_n.length(arg_sx[0]))
	{
		z_n.lang_s = z_n.upper_s(arg_sx[0]);
	}
	else
	{
		z_mt_n.program_c = 'F';
		z_n.server_name_s = z_n.upper_s(z_n.machine_name_s());
		if (0 < z_n.count(arg_sx))
		{
			// The language can be embedded in the file name as _XX just before the extension, or
			// before the end when there is no dot. For "TRACE_RUN_JA.TXT" the dot is at 12 and
			// index 9 holds '_', so lang_s becomes "JA"; the TRACE_ prefix also switches tracing
			// on.
			i = z_n.last_index(arg_sx[0], '.');
			if (i == -1)
			{
				i = z_n.length(arg_sx[0]);
			}
			if (2 < i && '_' == z_n.get_c(arg_sx[0], i - 3))
			{
				z_n.lang_s = z_n.upper_s(z_n.substring_s(arg_sx[0], i - 2, 2));
			}
			if (z_n.starts_with_b(z_n.upper_s(arg_sx[0]), "TRACE_"))
			{
				z_n.sw_trace_s = "1";
			}
		}
	}

	// A failed language setup only records SW_ABORT here. The check at the top of the loop below
	// turns it into abort_v before any program is read.
	if (!z_mt_n.lang_b())
	{
		z_mt_n.sw_err = z_n.SW_ABORT;
	}

	// One font object is assigned to both the message area and z_n, and its name string is stored
	// alongside it.
	z_mt_n.program_n.msg_data_n.Font_n = z_n.Font_n = z_n.font_n(z_n.font_org_s, z_mt_n.font_org_i);
	z_mt_n.program_n.msg_data_n.font_s = z_n.font_org_s;

	// The Graphics kept on z_n is used for text measurement. If "W" and "i" both measure exactly
	// X_WIDTH, sw_font_fix marks the font as fixed-pitch.
	z_n.Graphics_n = this.CreateGraphics();
	if (z_n.X_WIDTH == z_mt_n.font_width("W") && z_n.X_WIDTH == z_mt_n.font_width("i"))
	{
		z_mt_n.sw_font_fix = true;
	}
	z_n.x_font2 = z_n.x_font_size("X");

	// Desktop size in character cells, less a margin of 10 columns and 5 rows, but never below
	// X_MAX and Y_MAX. A 1920-pixel desktop with an 8-pixel X_WIDTH gives 240 − 10 = 230 columns.
	z_mt_n.form_x_desktop = z_mt_n.x_desktop_size() / z_n.X_WIDTH - 10;
	if (z_n.X_MAX > z_mt_n.form_x_desktop)
	{
		z_mt_n.form_x_desktop = z_n.X_MAX;
	}

	z_mt_n.form_y_desktop = z_mt_n.y_desktop_size() / z_n.Y_HIGH - 5;
	if (z_n.Y_MAX > z_mt_n.form_y_desktop)
	{
		z_mt_n.form_y_desktop = z_n.Y_MAX;
	}

	// The first window holds X_MAX + 1 columns by Y_MAX rows. resize_v changes this once a program
	// supplies its own form size.
	z_mt_n.window_size_v(
		z_n.X_WIDTH * (z_n.X_MAX + 1),
		z_n.Y_HIGH * z_n.Y_MAX);

	// Input handlers are attached only after the window has been sized.
	this.MouseWheel += new MouseEventHandler(mouse_wheel_v);
	this.MouseDown += new MouseEventHandler(mouse_down_v);
	this.MouseMove += new MouseEventHandler(mouse_move_v);
	this.MouseUp += new MouseEventHandler(mouse_up_v);
	this.PreviewKeyDown += new PreviewKeyDownEventHandler(key_down_v);
	this.KeyPress += new KeyPressEventHandler(key_press_v);

	// The body runs once and ends at break. Any failure inside it calls abort_v and returns from
	// the constructor, with no program started.
	while (true)
	{
		if (z_n.SW_OFF != z_mt_n.sw_err)
		{
			abort_v();
			return;
		}

		z_mt_n.common_counter_v();
		z_n.add_v(z_n.common_a, new ii_data_l("!", z_n));

		if ('F' == z_mt_n.program_c)
		{
			// In file mode the program file is argument 0, or I.TXT when no argument was given at
			// all.
			string programfile_s = z_n.count(arg_sx) == 0 ? "I.TXT" : arg_sx[0];
			if (!program_b(programfile_s))
			{
				abort_v();
				return;
			}
		}

		// Argument 0 has already been used as the language or the program file, so parsing resumes
		// at index 1.
		arg_v(1);
		break;
	}
}
//---------------------------------------------------------------------*
//	arg: the arguments from i on (2 is the option file) and the start of
//	the job or program files they name; a run behind the option file
//	begins at 3, with what option_b sets already set
//---------------------------------------------------------------------*
void
arg_v(int i)
{	int j;
	// s carries the value of a #ZZZZZZ_ARG_SECURITY argument into the later #ZZZZZZ_ARG_PASS
	// check, so SECURITY must come first on the command line for its value to count.
	string s = "";
		// Indexes 1 to 4 are positional only while program_c is not 'F'. Once file mode is set,
		// even by argument 2, every later argument without '=' is loaded as another program file
		// and every argument with '=' is handled as a name=value pair.
		for (; i < z_n.count(arg_sx); i++)
		{
			if (z_mt_n.program_c != 'F' && 5 > i)
			{
				if (1 == i)
				{
					// Argument 1 is split on '/' into a connect timeout, an SQL timeout and an
					// optional TRACE flag; to_int is given 30 and 600 for the two timeouts. For
					// "45/900/TRACE" the timeouts become 45 and 900 and tracing is switched on.
					z_n.exe_param_s = z_n.upper_s(arg_sx[1]);
					z_n.parameter_sx = z_n.split_sx(z_n.upper_s(arg_sx[1]), '/');
					if (0 < z_n.count(z_n.parameter_sx))
					{
						z_n.timeout_connect = z_n.to_int(z_n.parameter_sx[0], '+', 30, 0);
					}
					if (1 < z_n.count(z_n.parameter_sx))
					{
						z_n.timeout_sql = z_n.to_int(z_n.parameter_sx[1], '+', 600, 0);
					}
					if (2 < z_n.count(z_n.parameter_sx) && z_n.equal_b(z_n.parameter_sx[2], "TRACE"))
					{
						z_n.sw_trace_s = "1";
					}
				}
				else

				if (2 == i)
				{
					// Argument 2 is a program file when it is longer than two characters and does
					// not end in ".I" in any case. Otherwise it goes to option_b, and that
					// includes any value of two characters or fewer. "SET.I" is an option file;
					// "RUN.TXT" is a program file.
					if (z_n.length(arg_sx[i]) > 2 && !z_n.equal_b(z_n.upper_s(z_n.substring_s(arg_sx[i], z_n.length(arg_sx[i]) - 2)), ".I"))
					{
						// Only this setup path, and only while sw_setup is still 0, sets sw_setup
						// to -1. program_b then raises it to 1 when the file's first line matches
						// its marker.
						if (z_n.equal_b(z_n.upper_s(arg_sx[i]), "I_SERVER" + z_n.dir_s + "SET_I.TXT") && 0 == z_n.sw_setup)
						{
							z_n.sw_setup = -1;
						}
						z_mt_n.program_c = 'F';
						z_n.server_name_s = z_n.upper_s(z_n.machine_name_s());
						if (!program_b(arg_sx[i]))
						{
							abort_v();
							return;
						}
					}
					else
					if (!z_mt_n.option_b(arg_sx[i]))
					{
						abort_v();
						return;
					}
				}
				else

				if (3 == i)
				{
					// Argument 3 is a menu code. Its first four characters, upper-cased, become
					// menu0; a shorter value is padded on the left with 'Z' to four characters, so
					// "ab" becomes "ZZAB". All four characters must be letters A to Z or the run
					// aborts.
					if (0 < z_n.length(arg_sx[i]))
					{
						if (3 < z_n.length(arg_sx[i]))
						{
							z_mt_n.menu0_s = z_n.upper_s(z_n.substring_s(arg_sx[i], 0, 4));
						}
						else
						if (3 == z_n.length(arg_sx[i]))
						{
							z_mt_n.menu0_s = "Z" + z_n.upper_s(arg_sx[i]);
						}
						else
						if (2 == z_n.length(arg_sx[i]))
						{
							z_mt_n.menu0_s = "ZZ" + z_n.upper_s(arg_sx[i]);
						}
						else
						if (1 == z_n.length(arg_sx[i]))
						{
							z_mt_n.menu0_s = "ZZZ" + z_n.upper_s(arg_sx[i]);
						}

						if ('A' > z_n.get_c(z_mt_n.menu0_s ,0) || 'Z' < z_n.get_c(z_mt_n.menu0_s, 0) ||
							'A' > z_n.get_c(z_mt_n.menu0_s ,1) || 'Z' < z_n.get_c(z_mt_n.menu0_s, 1) ||
							'A' > z_n.get_c(z_mt_n.menu0_s ,2) || 'Z' < z_n.get_c(z_mt_n.menu0_s, 2) ||
							'A' > z_n.get_c(z_mt_n.menu0_s ,3) || 'Z' < z_n.get_c(z_mt_n.menu0_s, 3))
						{
							z_n.err_s = "MENU0(" + z_mt_n.menu0_s + ")";
							abort_v();
							return;
						}
					}
					// Characters 4-5, 6-7 and 8-9, when present, form menu1, menu2 and menu3. Each
					// must be two digits from 00 to 40: the first digit 0 to 4, and 4 only when
					// followed by 0. "ABCD0112" sets menu1 to 01 and menu2 to 12 and leaves menu3
					// as it was. A lone fifth character is ignored.
					if (5 < z_n.length(arg_sx[i]))
					{
						z_mt_n.menu1_s = z_n.substring_s(arg_sx[i], 4, 2);
						if ('0' > z_n.get_c(z_mt_n.menu1_s, 0) || '4' < z_n.get_c(z_mt_n.menu1_s, 0) ||
							'0' > z_n.get_c(z_mt_n.menu1_s, 1) || '9' < z_n.get_c(z_mt_n.menu1_s, 1) ||
							('4' == z_n.get_c(z_mt_n.menu1_s, 0) && '0' != z_n.get_c(z_mt_n.menu1_s, 1)))
						{
							z_n.err_s = "MENU1(" + z_mt_n.menu1_s + ")";
							abort_v();
							return;
						}
					}
					if (7 < z_n.length(arg_sx[i]))
					{
						z_mt_n.menu2_s = z_n.substring_s(arg_sx[i], 6, 2);
						if ('0' > z_n.get_c(z_mt_n.menu2_s, 0) || '4' < z_n.get_c(z_mt_n.menu2_s, 0) ||
							'0' > z_n.get_c(z_mt_n.menu2_s, 1) || '9' < z_n.get_c(z_mt_n.menu2_s, 1) ||
							('4' == z_n.get_c(z_mt_n.menu2_s, 0) && '0' != z_n.get_c(z_mt_n.menu2_s, 1)))
						{
							z_n.err_s = "menu2(" + z_mt_n.menu2_s + ")";
							abort_v();
							return;
						}
					}
					if (9 < z_n.length(arg_sx[i]))
					{
						z_mt_n.menu3_s = z_n.substring_s(arg_sx[i], 8, 2);
						if ('0' > z_n.get_c(z_mt_n.menu3_s, 0) || '4' < z_n.get_c(z_mt_n.menu3_s, 0) ||
							'0' > z_n.get_c(z_mt_n.menu3_s, 1) || '9' < z_n.get_c(z_mt_n.menu3_s, 1) ||
							('4' == z_n.get_c(z_mt_n.menu3_s, 0) && '0' != z_n.get_c(z_mt_n.menu3_s, 1)))
						{
							z_n.err_s = "menu3(" + z_mt_n.menu3_s + ")";
							abort_v();
							return;
						}
					}
					// job_s is the four parts joined together. Later code reads its characters 8-9
					// as the last part.
					z_n.job_s = z_mt_n.menu0_s + z_mt_n.menu1_s + z_mt_n.menu2_s + z_mt_n.menu3_s;
				}
				else
				if (4 == i)
				{
					// Argument 4 is a run mode. A TEST prefix sets both test_s and real_test_s,
					// and a TRACE suffix switches tracing on, so "TESTTRACE" does both.
					string mode_s = z_n.upper_s(arg_sx[i]);
					if (z_n.starts_with_b(mode_s, "TEST"))
					{
						z_n.test_s = z_n.real_test_s = "TEST";
					}
					if (z_n.ends_with_b(mode_s, "TRACE"))
					{
						z_n.sw_trace_s = "1";
					}
				}
			}
			else
			if (0 > z_n.index(arg_sx[i], '=') && 'F' == z_mt_n.program_c)
			{
				if (!program_b(arg_sx[i]))
				{
					abort_v();
					return;
				}
			}
			else
			{
				ii_zz_l zz_name_n = new ii_zz_l();
				ii_zz_l zz_value_n = new ii_zz_l();
				// name_value_b splits the argument into the two holders. The value then passes
				// through arg_get_s before it is compared or stored.
				z_mt_n.name_value_b(zz_name_n, zz_value_n, arg_sx[i]);
				zz_value_n.s = z_n.arg_get_s(zz_value_n.s);

				if (z_n.equal_b(zz_name_n.s, ("#ZZZZZZ_ARG_PASS")))
				{
					// The first 14 characters of the current date-time string are split: the first
					// 8 go to pass_date_s and the remaining 6 serve as the time. The value is
					// compared with pass_menu_s(s, time) followed by argument 3, for the current
					// second and then each of the 9 seconds before it.
					string datetime_s = z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(), 0), 0, 14);
					z_mt_n.pass_date_s = z_n.substring_s(datetime_s, 0, 8);
					datetime_s = z_n.substring_s(datetime_s, 8);
					for (j = 0; j < 10; j++)
					{
						if (z_n.equal_b(zz_value_n.s, z_mt_n.pass_menu_s(s, datetime_s) + arg_sx[3]))
						{
							// On a match, the security value becomes person_security_s and
							// person_name_s is displayed, so #ZZZZZZ_ARG_PERSON_NAME must also
							// come earlier to be shown.
							z_n.person_security_s = s;
							z_mt_n.program_n.display_v(z_n.person_name_s, 1, 1, 16, 'N');
							break;
						}
						datetime_s = z_n.before_one_sec_s(datetime_s);
					}
				}
				else
				{
					// #ZZZZZZ_ARG_PERSON writes the same value to the PERSON entry of security_a
					// and to person_s.
					if (z_n.equal_b(zz_name_n.s, ("#ZZZZZZ_ARG_PERSON")))
					{
						((ii_data_l)z_n.get_n(z_n.security_a, z_mt_n.program_n.PERSON)).data_s =
							z_n.person_s = zz_value_n.s;
					}
					else

					if (z_n.equal_b(zz_name_n.s, ("#ZZZZZZ_ARG_PERSON_NAME")))
					{
						z_n.person_name_s = zz_value_n.s;
					}
					else

					if (z_n.equal_b(zz_name_n.s, ("#ZZZZZZ_ARG_PERMISSION")))
					{
						z_n.person_permission_s = zz_value_n.s;
					}
					else

					if (z_n.equal_b(zz_name_n.s, ("#ZZZZZZ_ARG_SECURITY")))
					{
						s = zz_value_n.s;
					}
					else

					if (z_n.equal_b(zz_name_n.s, ("#ZZZZZZ_ARG_RETRY")))
					{
						// A retry or sleep count of "0" is stored as empty, which err_v treats as
						// no retry and no sleep argument to pass on.
						zzzz_arg_retry_s = !z_n.equal_b(zz_value_n.s, "0") ? zz_value_n.s : "";
					}
					else

					if (z_n.equal_b(zz_name_n.s, ("#ZZZZZZ_ARG_SLEEP")))
					{
						zzzz_arg_sleep_s = !z_n.equal_b(zz_value_n.s, "0") ? zz_value_n.s : "";
					}

					// Every name=value argument other than #ZZZZZZ_ARG_PASS, including the
					// recognised ones above, is also stored through common_set_data_n.
					z_mt_n.common_set_data_n(zz_name_n.s, zz_value_n.s);
				}
			}
		}
		// The context menu is built only after parsing because its first four items depend on
		// program_c, which argument 2 can still change to 'F'.
		context_menu_v();

		// When characters 8-9 of job_s are not "00", the run switches to job mode 'J', sets sw_exe
		// to 9 and checks versions through read_etc_b before any window is opened.
		if (!z_n.equal_b(z_n.substring_s(z_n.job_s, 8, 2), "00"))
		{
			z_mt_n.program_c = 'J';
			z_n.sw_exe = 9;
			if (!read_etc_b())
			{
				abort_v();
				return;
			}
		}

		// Outside file mode a window is opened and the program is read. init_fix_b is skipped in
		// 'J' mode because read_etc_b has already run it. The caret is set before aborting only
		// when the window fails to open.
		if ('F' != z_mt_n.program_c)
		{
			if (!z_mt_n.window_begin_b())
			{
				caret_set_v();
				abort_v();
				return;
			}

			if ('J' != z_mt_n.program_c &&
				!z_mt_n.init_fix_b())
			{
				abort_v();
				return;
			}
			if (!z_mt_n.read_program_b())
			{
				abort_v();
				return;
			}
		}
		{
			// Stage -1 makes main_v start at FETCH, skipping MAIN, ERROR_LOOP and NEXT for the
			// first program.
			main_v(Keys.None, false, -1);
		}
}
//---------------------------------------------------------------------*
//	abort                                                  
//---------------------------------------------------------------------*
void
abort_v()
{
	// SW_ABORT makes fin_v report the error. sw_program -9 makes fin_v close the form even in job
	// mode 'J'.
	z_mt_n.sw_err = z_n.SW_ABORT;
	z_n.sw_program = -9;
	fin_v();
}
//---------------------------------------------------------------------*
//	program_b
//---------------------------------------------------------------------*
public bool
program_b(string s_si)
{	int i;

	// The file name is appended first, so its position in program_name_a, converted to text, can
	// tag every line read from it.
	z_n.add_v(z_n.program_name_a, s_si);
	string index_s = z_n.to_string_s(z_n.count(z_n.program_name_a) - 1);

	// If the file cannot be opened, this records SW_ABORT and returns false, and the callers
	// respond with abort_v.
	if (!read_n.open_b(s_si, ""))
	{
		z_mt_n.sw_err = z_n.SW_ABORT;
		return false;
	}

	i = 0;
	// Reading continues while read returns 0. Each line adds three consecutive entries to
	// program_a: the file index, the line number counted from 0, and the text. The third line of
	// the second file adds "1", "2" and the line.
	while (0 == read_n.read())
	{
		if (0 == i)
		{
			// Only the first line is checked for the setup marker, and only while sw_setup is -1.
			// A match sets sw_setup to 1 and tags person_s.
			if (z_n.equal_b(read_n.data_s, "* SET_I.TXT TALVONOR") && -1 == z_n.sw_setup)
			{
				z_n.sw_setup = 1;
				z_n.person_s = " (SETUP)";
			}
		}

		z_n.add_v(z_n.program_a, index_s);
		z_n.add_v(z_n.program_a, z_n.to_string_s(i));
		z_n.add_v(z_n.program_a, read_n.data_s);

		i++;
	}
	// program_a_max is the total entry count across all files loaded so far, at three entries per
	// line.
	z_n.program_a_max = z_n.count(z_n.program_a);
	read_n.close_v();

	return true;
}
//---------------------------------------------------------------------*
//	main
//---------------------------------------------------------------------*
public void
main_v(Keys Keys_ni, bool shift_bi, int sw_ii)
{
	// Stage i starts at 0, which runs from MAIN, unless sw_ii is -1, which starts at FETCH.
	int i = 0;
	if (-1 == sw_ii)
	 i = FETCH;

LOOP:
	if (MAIN >= i)
	{
		// Unless an abort is pending, the running message is shown and program_n.main_v receives
		// the key, the Shift state and sw_ii. Whatever that call leaves in sw_err and sw_program
		// decides where the stages below go.
		if (z_n.SW_ABORT != z_mt_n.sw_err)
		{
			z_mt_n.program_n.display_msg_v((string)z_n.get_n(z_n.lang_a, z_mt_n.txt_run));
			z_mt_n.program_n.main_v(Keys_ni, shift_bi, sw_ii);
		}
	}

	if (ERROR_LOOP >= i)
	{
		// Any error is reported, and possibly the form closed, through fin_v; sw_program is then
		// cleared to 0. With no error, sw_program -1 ends the loop at ERR, which rolls back with
		// 1.
		if (z_n.SW_OFF != z_mt_n.sw_err)
		{
			fin_v();
			z_n.sw_program = 0;
		}
		if (-1 == z_n.sw_program)
		{
			goto ERR;
		}

		// real_test_s is reset from test_s each time this stage runs.
		z_n.real_test_s = z_n.test_s;
	}

	if (NEXT >= i)
	{
		// Only sw_program -2 runs the NEXT stage: the value is cleared, a new entry is added to
		// the program list and the form is repainted before FETCH. Every other value jumps to
		// MODORI.
		if (-2 != z_n.sw_program)
		{
			i = MODORI;
			goto LOOP;
		}

		z_n.sw_program = 0;
		z_mt_n.program_list_n.add_last_v();

		z_mt_n.form_n.repaint_v();
	}

	if (FETCH >= i)
	{
		// FETCH loads the next program. An error goes back to ERROR_LOOP, -2 goes to NEXT, and -1
		// after the resize ends at ERR; any other value continues into MODORI.
		z_mt_n.program_n.fetch_b();
		if (z_n.SW_OFF != z_mt_n.sw_err)
		{
			i = ERROR_LOOP;
			goto LOOP;
		}
		if (-2 == z_n.sw_program)
		{
			i = NEXT;
			goto LOOP;
		}

		resize_v(1);

		if (-1 == z_n.sw_program)
		{
			goto ERR;
		}
	}

	if (MODORI >= i)
	{
		// In menu mode 'M', sw_program 1 switches the run to 'S' and clears sw_program before
		// unwinding.
		if ('M' == z_mt_n.program_c && 1 == z_n.sw_program)
		{
			z_mt_n.program_c = 'S';
			z_n.sw_program = 0;
		}

		// Unwinding ends programs and removes them from the top of the list while the list holds
		// more than prev_sw_program. After the first removal, the target is taken from sw_program
		// again if the list is still longer than it. With three programs and sw_program 0 all
		// three are ended; with sw_program 2 only the top one is. The Enter timer is stopped after
		// each removal.
		int prev_sw_program = z_n.sw_program;

		int z_program_max_last = 0;

		while (z_n.count(z_mt_n.program_list_n.a) > prev_sw_program)
		{
			z_mt_n.program_n.end_b();
			z_mt_n.program_list_n.del_last_v();

			if (0 == z_program_max_last)
			{
				z_program_max_last = 1;
				if (z_n.count(z_mt_n.program_list_n.a) > z_n.sw_program)
				{
					prev_sw_program = z_n.sw_program;
				}
			}

			timer_v(0);
			z_mt_n.title_bar_v();
		}
		z_n.sw_program = prev_sw_program;

		// With the list empty, job 0 is selected. In modes 'F' and 'M', or with sw_exe 9, the
		// transaction is rolled back, the form is closed and main_v returns.
		if (0 == z_n.count(z_mt_n.program_list_n.a))
		{
			z_mt_n.use_job(0);
			if (z_n.equal_b(z_mt_n.program_c, 'F', 'M') || z_n.sw_exe == 9)
			{
				z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK, 0);
				form_n.close_v();
				z_n.sw_program = prev_sw_program;
				return;
			}
			z_mt_n.title_bar_v();
		}
		resize_v(1);
		if (1 == z_n.sw_return_sql)
		{
			z_n.sw_return_sql = 2;
		}

		if (0 < z_n.count(z_mt_n.program_list_n.a))
		{
			z_n.sw_program = 0;
		}
		else
		{
			z_n.sw_program = 1;
			// An empty list in 'S' or 'J' mode chains to the next mode: 'S' becomes 'J', and 'J'
			// becomes 'M' with the last two characters of job_s set to "00". The new program is
			// pushed, versions and program text are read again, and the stages restart at FETCH; a
			// read failure goes to ERROR.
			if (z_n.equal_b(z_mt_n.program_c, 'S', 'J'))
			{
				if ('S' == z_mt_n.program_c)
				{
					z_mt_n.program_c = 'J';
				}
				else
				{
					z_mt_n.program_c = 'M';
					z_n.job_s = z_n.substring_s(z_n.job_s, 0, 8) + "00";
				}
				z_n.sw_program = 0;
				z_mt_n.program_list_n.add_last_v();
				z_mt_n.form_n.repaint_v();

				if (!read_etc_b())
				{
					i = ERROR;
					goto LOOP;
				}
				if (!z_mt_n.read_program_b())
				{
					i = ERROR;
					goto LOOP;
				}
				z_mt_n.title_bar_v();
				i = FETCH;
				goto LOOP;
			}
		}
		// In every other case sw_program becomes -1, the key and sw_ii are cleared, the screen is
		// repainted, and the loop returns to MAIN with no key. If program_n.main_v leaves
		// sw_program at -1, ERROR_LOOP then ends at ERR.
		z_n.sw_program = -1;

		Keys_ni = Keys.None;
		sw_ii = 0;
		if (1 == z_n.sw_return_sql)
		{
			z_n.sw_return_sql = 0;
		}
		z_mt_n.program_n.paint_list_n.on_paint_v(z_n, z_mt_n);
		i = MAIN;
	}
	else

	if (ERROR >= i)
	{
		// ERROR sets SW_ERROR and reruns from ERROR_LOOP, so that fin_v reports the error.
		z_mt_n.sw_err = z_n.SW_ERROR;
		i = ERROR_LOOP;
	}
	goto LOOP;

ERR:
	z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK, 1);
}
//---------------------------------------------------------------------*
//	caret_set
//---------------------------------------------------------------------*
void
caret_set_v()
{
	// Exceptions from caret placement are discarded, so every input handler can call this
	// unconditionally at its end.
	try
	{
		z_mt_n.program_n.keyboard_n.caret_set_v();
	}
	catch (System.Exception)
	{
	}
}
//---------------------------------------------------------------------*
//	key_downpress
//---------------------------------------------------------------------*
void
key_down_v(Object o_i, PreviewKeyDownEventArgs e_ni)
{
	// With sw_keyboard 0 the key only beeps and is otherwise dropped.
	if (0 == z_mt_n.sw_keyboard)
	{
		z_n.beep_v();
		return;
	}
	// sw_keyboard becomes 2 and caret_v(0) is called before the key is handled. caret_set_v at the
	// end places the caret again.
	z_mt_n.sw_keyboard = 2;
	z_mt_n.program_n.keyboard_n.caret_v(0);

	Keys Keys_n = Keys.None;

	Keys_n = e_ni.KeyCode;
	control_b = e_ni.Control;
	shift_b = e_ni.Shift;
	alt_b = e_ni.Alt;
	// Ctrl+V pastes, Ctrl+A copies the whole screen, Ctrl+P prints and Ctrl+C goes to the keyboard
	// object. Each of these stops here; other Ctrl keys fall through with control_b set.
	if (control_b)
	{
		if (Keys.V == e_ni.KeyCode)
		{
			paste_v();
			caret_set_v();
			return;
		}

		if (Keys.A == e_ni.KeyCode)
		{
			copy_v();
			caret_set_v();
			return;
		}

		if (Keys.P == e_ni.KeyCode)
		{
			print_v();
			caret_set_v();
			return;
		}

		if (Keys.C == e_ni.KeyCode)
		{
			z_mt_n.program_n.keyboard_n.ctrl_c_v();
			caret_set_v();
			return;
		}
	}
	key_down_v(Keys_n, shift_b, control_b, alt_b);
	caret_set_v();
}
//---------------------------------------------------------------------*
//	key_down
//---------------------------------------------------------------------*
void
key_down_v(Keys Keys_ni, bool shift_bi, bool control_bi, bool alt_bi)
{
	// sw_last_b is set for Down, Right at a field end, Next, Prior, Tab and Return. In the
	// Keys.None case it lets an open list box decline the key and stop further handling.
	bool sw_last_b = false;

	switch (Keys_ni)
	{
	  // Ctrl with an arrow key moves the window through form_move_v, ten cells per press or one
	  // with Shift. The bare arrow keys go on to the handling under Keys.None.
	  case Keys.Up:
		if (control_bi)
		{
			form_move_v(0, -1, shift_bi);
			break;
		}
		goto case Keys.None;

	  case Keys.Down:
		if (control_bi)
		{
			form_move_v(0, 1, shift_bi);
			break;
		}
		// Down outside a START screen sets sw_last_b.
		if (!z_n.equal_b(z_mt_n.program_n.now_kind_s, "START"))
		{
			sw_last_b = true;
		}
		goto case Keys.None;

	  case Keys.Left:
		if (control_bi)
		{
			form_move_v(-1, 0, shift_bi);
			break;
		}
		goto case Keys.None;

	  case Keys.Right:
		if (control_bi)
		{
			form_move_v(1, 0, shift_bi);
			break;
		}
		// Right at the end of a field, outside START and without Shift, is turned into Tab with
		// sw_last_b set.
		if (!z_n.equal_b(z_mt_n.program_n.now_kind_s, "START") &&
			z_mt_n.program_n.keyboard_n.end_position_b() && !shift_bi)
		{
			sw_last_b = true;
			Keys_ni = Keys.Tab;
		}
		goto case Keys.None;

	  // Shift+Insert pastes; Shift+Delete is handled as Backspace.
	  case Keys.Insert:
		if (shift_bi)
		{
			paste_v();
			break;
		}
		goto case Keys.None;

	  case Keys.Delete:
		if (shift_bi)
		{
			Keys_ni = Keys.Back;
		}
		goto case Keys.None;

	  case Keys.Next:
		sw_last_b = true;
		goto case Keys.None;

	  case Keys.Prior:
		sw_last_b = true;
		goto case Keys.None;

	  case Keys.Home:
		goto case Keys.None;

	  case Keys.End:
		goto case Keys.None;

	  // F1 to F4 launch other jobs as processes. Alt+F4 is left unhandled here.
	  case Keys.F1:
		help_v();
		break;

	  case Keys.F2:
		menu_v();
		break;

	  case Keys.F3:
		prog_v();
		break;

	  case Keys.F4:
		if (alt_bi)
		{
			break;
		}
		job_v();
		break;

	  // F5 and F6 scroll vertically by page, or by line with Shift, passing 2. A scroll that
	  // leaves SW_ABORT is reported through fin_v.
	  case Keys.F5:
		if (shift_bi)
		{
			z_mt_n.program_n.scroll_y_line_up_v(2);
		}
		else
		{
			z_mt_n.program_n.scroll_y_page_up_v(2);
		}
		if (z_n.SW_ABORT == z_mt_n.sw_err)
		{
			fin_v();
		}
		break;

	  case Keys.F6:
		if (shift_bi)
		{
			z_mt_n.program_n.scroll_y_line_down_v(2);
		}
		else
		{
			z_mt_n.program_n.scroll_y_page_down_v(2);
		}
		if (z_n.SW_ABORT == z_mt_n.sw_err)
		{
			fin_v();
		}
		break;

	  // F7 and F8 scroll horizontally by page, or by line with Shift, and no abort check follows.
	  case Keys.F7:
		if (shift_bi)
		{
			z_mt_n.program_n.scroll_x_line_up_v();
		}
		else
		{
			z_mt_n.program_n.scroll_x_page_up_v();
		}
		break;

	  case Keys.F8:
		if (shift_bi)
		{
			z_mt_n.program_n.scroll_x_line_down_v();
		}
		else
		{
			z_mt_n.program_n.scroll_x_page_down_v();
		}
		break;

	  case Keys.Back:
		goto case Keys.None;

	  // Tab without Shift outside START sets sw_last_b; Shift+Tab does not.
	  case Keys.Tab:
		if (!z_n.equal_b(z_mt_n.program_n.now_kind_s, "START") && !shift_bi)
		{
			sw_last_b = true;
		}
		goto case Keys.None;

	  case Keys.Return:
		sw_last_b = true;
		goto case Keys.None;

	  // Escape goes on to the field handling when program_n.sw_esc_b is set, on a JUDGE screen, or
	  // on a DATA screen of an INPUT program. Otherwise it only beeps.
	  case Keys.Escape:
		if (!z_mt_n.program_n.sw_esc_b && !z_n.equal_b(z_mt_n.program_n.now_kind_s, "JUDGE"))
		{
			if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "DATA"))
			{
				if (z_n.equal_b(z_mt_n.program_n.program_s, "INPUT"))
				{
					goto case Keys.None;
				}
			}
			z_n.beep_v();
		}
		else
		{
			goto case Keys.None;
		}
		break;

	  // Any key not listed above is ignored.
	  default:
		break;

	  case Keys.None:
		// When an open list box declines a key marked by sw_last_b, handling stops here.
		if (sw_last_b &&
			0 != z_mt_n.listbox_n.sw && !z_mt_n.listbox_n.key_down_b(Keys_ni))
		{
			break;
		}
		// A non-zero result from the keyboard object repositions an open list box and stops
		// handling, except for Up, which still goes on to main_v.
		if (0 != z_mt_n.program_n.keyboard_n.key_down_v(Keys_ni, shift_bi, control_bi))
		{
			if (0 != z_mt_n.listbox_n.sw)
			{
				z_mt_n.listbox_n.position_b();
			}
			if (Keys.Up != Keys_ni)
			{
				break;
			}
		}
		// A key that reaches main_v starts at the MAIN stage with sw_ii 1. Afterwards the view
		// scrolls to keep the caret visible.
		main_v(Keys_ni, shift_bi, 1);
		keyboard_scroll_v();
		break;
	}
}
//---------------------------------------------------------------------*
//  key_down_v
//---------------------------------------------------------------------*
void
key_down_single_v(Keys Keys_ni, bool shift_bi, bool control_bi, bool alt_bi)
{
	// Waits while another synthesized key is in progress or sw_keyboard is not 1, sleeping one
	// second per try and counting tries in the shared z_n.sleep_count. After ten tries, about ten
	// seconds, it proceeds anyway; the counter is reset to 0 whichever way the wait ends.
	while (true)
	{
		if (sw_key_down_single_b || 1 != z_mt_n.sw_keyboard)
		{
			if (z_n.sleep_count < 10)
			{
				z_n.sleep_count++;
				z_n.sleep_v(1000);
				continue;
			}
		}
		z_n.sleep_count = 0;
		break;
	}

	// The flag stays set through the nested key_down_v and main_v, so a timer tick or a click
	// arriving meanwhile waits in the loop above.
	sw_key_down_single_b = true;

	key_down_v(Keys_ni, shift_bi, control_bi, alt_bi);

	sw_key_down_single_b = false;
}
//---------------------------------------------------------------------*
//	key_press
//---------------------------------------------------------------------*
void
key_press_v(Object o_i, KeyPressEventArgs e_ni)
{
	// Characters are dropped while the keyboard is inactive or Ctrl is held, since Ctrl
	// combinations were already handled in key_down_v.
	if (0 == z_mt_n.sw_keyboard || control_b)
	{
		return;
	}

	key_press_v(e_ni.KeyChar);
	// The event is marked handled so the base control does not process the character as well.
	e_ni.Handled = true;

	try
	{
		// While a surrogate pair is half received, scrolling and caret placement wait for the
		// second half. Exceptions from this check are discarded.
		if (1 == z_mt_n.program_n.keyboard_n.sw_surrogate)
		{
			return;
		}
	}
	catch (System.Exception)
	{
	}

	keyboard_scroll_v();

	caret_set_v();
}
//---------------------------------------------------------------------*
//	key_press
//---------------------------------------------------------------------*
void
key_press_v(char c_ci)
{
	// Enter, Tab, Backspace, Escape, Delete and line feed arrive through key_down_v instead, so
	// they are ignored here.
	if (z_n.equal_b((int)c_ci, 13, 9, 8, 27, 127, 10))
	{
		return;
	}

	// The keyboard object takes the character first. A pending surrogate half stops processing
	// until its pair arrives.
	int result = z_mt_n.program_n.keyboard_n.key_press_v(c_ci);
	if (1 == z_mt_n.program_n.keyboard_n.sw_surrogate)
	{
		return;
	}

	// When an open list box cannot position on the typed text and the keyboard is switched off,
	// sw_on_keyboard is set and the caret is redrawn instead of advancing.
	if (0 != z_mt_n.listbox_n.sw && !z_mt_n.listbox_n.position_b() && 0 == z_mt_n.sw_keyboard)
	{
		z_mt_n.sw_on_keyboard = 1;
		z_mt_n.program_n.keyboard_n.caret_v();
		return;
	}

	// Only a result of 0 advances the program through key_press_v().
	if (0 == result)
	{
		key_press_v();
	}
}
//---------------------------------------------------------------------*
//	keyboard_scroll
//---------------------------------------------------------------------*
public void
keyboard_scroll_v()
{
	int count;
	int sw_scroll = 0;

	// Only DATA and START screens scroll to follow the caret.
	if (null == z_mt_n.program_n ||
		!z_n.equal_b(z_mt_n.program_n.now_kind_s, "DATA", "START"))
	{
		return;
	}

	if (1 == z_mt_n.program_n.sw_y_scroll)
	{
		count = z_mt_n.program_n.keyboard_n.caret_line() - z_mt_n.program_n.scroll_y_line_top;
		if (0 > count)
		{
			count = 0;
		}

		if (z_mt_n.program_n.scroll_y_offset > count)
		{
			sw_scroll = 1;
			z_mt_n.program_n.record_start_cnt = z_mt_n.program_n.scroll_y_offset = count;
			y_scroll_n.set_value_v(count);
		}
		else
		{
			count = z_mt_n.program_n.keyboard_n.caret_line() - z_mt_n.program_n.form_y_max;
			if (z_mt_n.program_n.scroll_y_offset < count)
			{
				sw_scroll = 1;
				z_mt_n.program_n.record_start_cnt = z_mt_n.program_n.scroll_y_offset = count;
				y_scroll_n.set_value_v(count);
			}
		}
	}

	if (1 == z_mt_n.program_n.sw_x_scroll)
	{
		// Horizontal scrolling uses the caret's first column minus 1 to scroll left, and the end
		// of the caret field less 1 and form_x_max to scroll right. On a START screen either move
		// resets the offset to 0.
		count = z_mt_n.program_n.keyboard_n.caret_column() - 1;
		if (z_mt_n.program_n.scroll_x_offset > count)
		{
			if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "START"))
			{
				count = 0;
			}
			sw_scroll = 1;
			x_scroll_n.set_value_v(z_mt_n.program_n.scroll_x_offset = count);
		}
		else
		{
			count = z_mt_n.program_n.keyboard_n.caret_column_end_b() - 1 - z_mt_n.program_n.form_x_max;
			if (z_mt_n.program_n.scroll_x_offset < count)
			{
				if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "START"))
				{
					count = 0;
				}
				sw_scroll = 1;
				x_scroll_n.set_value_v(z_mt_n.program_n.scroll_x_offset = count);
			}
		}
	}

	// The screen is repainted only when one of the offsets changed.
	if (1 == sw_scroll)
	{
		z_mt_n.program_n.paint_list_n.on_paint_v(z_n, z_mt_n);
	}
}
//---------------------------------------------------------------------*
//	read_etc
//---------------------------------------------------------------------*
public bool
read_etc_b()
{	int i;

	// Both setup calls must succeed before fix_a can be searched. The first failure returns false,
	// keeping whatever err_s it set.
	if (!z_mt_n.init_sw_b())
	{
		return false;
	}
	if (!z_mt_n.init_fix_b())
	{
		return false;
	}

	// find_name_i is reset before each lookup, so the search of fix_a starts from the beginning.
	z_mt_n.program_n.find_name_i = 0;
	if (!z_mt_n.program_n.find_name_b("ZZZZZZ_VERSION1", z_n.fix_a))
	{
		z_n.err_s = "@ZZZZZZ_VERSION1 NOT FOUND";
		return false;
	}
	// ZZZZZZ_VERSION1 must be numeric, as reported by to_int through return_b, and must equal
	// ii_version_l.VERSION1 exactly.
	i = z_n.to_int(z_mt_n.program_n.find_name_data_n.data_s, '+', 0, 0);
	if (!z_n.return_b)
	{
		z_n.err_s = "@ZZZZZZ_VERSION1 NOT NUMERIC";
		return false;
	}
	if (i != ii_version_l.VERSION1)
	{
		z_n.err_s = "@ZZZZZZ_VERSION1(" + i + ") != " + ii_version_l.VERSION1 + " UNMATCH";
		return false;
	}

	// ZZZZZZ_VERSION2 is checked except for the four listed jobs and any job ending in "00". It
	// must be numeric, and it may be lower than ii_version_l.VERSION2 but not higher.
	if (!z_n.equal_b(z_n.job_s, "ZZZZ010511", "ZZZZ010531", "ZZZZ010121"
		, "ZZZZ010137"
		) && !z_n.ends_with_b(z_n.job_s, "00"))
	{
		z_mt_n.program_n.find_name_i = 0;
		if (!z_mt_n.program_n.find_name_b("ZZZZZZ_VERSION2", z_n.fix_a))
		{
			z_n.err_s = "@ZZZZZZ_VERSION2 NOT FOUND(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 SKIP)";
			return false;
		}
		i = z_n.to_int(z_mt_n.program_n.find_name_data_n.data_s, '+', 0, 0);
		if (!z_n.return_b)
		{
			z_n.err_s = "@ZZZZZZ_VERSION2 NOT NUMERIC(RUN ZZZZ010531)";
			return false;
		}
		if (i > ii_version_l.VERSION2)
		{
			z_n.err_s = "@ZZZZZZ_VERSION2(" + i + ") > " + ii_version_l.VERSION2 + " UNMATCH(RUN ZZZZ010511)";
			return false;
		}
	}

	return true;
}
//---------------------------------------------------------------------*
//	form_move                                                  
//---------------------------------------------------------------------*
public void
form_move_v(int x_ii, int y_ii, bool shift_bi)
{
	// The move is 10 cells, or 1 with Shift. Horizontally the left edge stays at or above 2 ×
	// X_WIDTH − x_window_size, so at least two columns remain on the desktop, and at or below the
	// desktop width − 5 × X_WIDTH. With X_WIDTH 8 and a 640-pixel window, the lower limit is 16 −
	// 640 = −624.
	point = z_mt_n.window_point_n();

	int count;
	if (0 != x_ii)
	{
		point.X = point.X + (x_ii * z_n.X_WIDTH * (!shift_bi ? 10 : 1));
		count = z_n.X_WIDTH + z_n.X_WIDTH - z_mt_n.x_window_size;
		if (point.X < count)
		{
			point.X = count;
		}
		else
		{
			count = z_mt_n.x_desktop_size() - z_n.X_WIDTH - z_n.X_WIDTH - z_n.X_WIDTH - z_n.X_WIDTH - z_n.X_WIDTH;
			if (point.X > count)
			{
				point.X = count;
			}
		}
	}
	if (0 != y_ii)
	{
		// Vertically the top edge stays between 2 × Y_HIGH − y_window_size and the desktop height
		// − 2 × Y_HIGH.
		point.Y = point.Y + (y_ii * z_n.Y_HIGH * (!shift_bi ? 10 : 1));
		count = z_n.Y_HIGH + z_n.Y_HIGH - z_mt_n.y_window_size;
		if (point.Y < count)
		{
			point.Y = count;
		}
		else
		{
			count = z_mt_n.y_desktop_size() - z_n.Y_HIGH - z_n.Y_HIGH;
			if (point.Y > count)
			{
				point.Y = count;
			}
		}
	}
	// Exceptions from SetDesktopLocation are discarded.
	try
	{
		form_n.SetDesktopLocation(point.X, point.Y);
	}
	catch (System.Exception)
	{
	}
}
//---------------------------------------------------------------------*
//	key_press                                                  
//---------------------------------------------------------------------*
public void
key_press_v()
{
	// Advances the program with Tab, except on a START screen, or on a SET screen with now_cnt 0,
	// where Keys.None is sent. main_v starts at MAIN with sw_ii 1.
	main_v(
	(!z_n.equal_b(z_mt_n.program_n.now_kind_s, "START") &&
	 (!z_n.equal_b(z_mt_n.program_n.now_kind_s, "SET") || 0 != z_mt_n.program_n.now_cnt)) ?
	 Keys.Tab : Keys.None
	, false, 1);
}
//---------------------------------------------------------------------*
//	err
//---------------------------------------------------------------------*
void
err_v()
{
	// The transaction is rolled back first. The database error and the SQL text go to the trace
	// only when a database error is recorded.
	z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK, 1);

	if (!z_n.equal_b(z_n.db_error_s, ""))
	{
		z_mt_n.trace_v(1, "*?(DB_ERROR)?*" + z_n.db_error_s);
		z_mt_n.trace_v(1, "*?(SQL_ERROR)?*" + z_n.sql_s);
	}

	// err2_s and err21_s are joined and cut to 80 characters, and err3_s to 128, through
	// set_form_length_s before tracing. err_s is traced in full here and cut to 512 only later,
	// for the log and the dialog.
	string err2_s = z_n.err2_s + " " + z_n.err21_s;
	if (80 < z_n.length(err2_s))
	{
		err2_s = z_n.set_form_length_s(err2_s, 80);
	}
	if (128 < z_n.length(z_n.err3_s))
	{
		z_n.err3_s = z_n.set_form_length_s(z_n.err3_s, 128);
	}
	z_mt_n.trace_v(1, "*?(ERROR)?*;" + z_n.err_s + " " + err2_s + " " + z_n.err3_s);

	// The trace above runs on every call, but only one report at a time gets past this guard.
	if (sw_err_msg_b)
	{
		return;
	}
	sw_err_msg_b = true;
	if (512 < z_n.length(z_n.err_s))
	{
		z_n.err_s = z_n.set_form_length_s(z_n.err_s, 512);
	}

	// The Enter timer is stopped before the report is logged or shown.
	timer_v(0);

	// The error log is written only when test_s is REAL and the job is not ZZZZ000000.
	if (z_n.equal_b(z_n.test_s, "REAL") && !z_n.equal_b(z_n.job_s, "ZZZZ000000"))
	{
		z_mt_n.error_log_v(((!z_n.equal_b(z_n.db_error_s, "") ? "DB[" + z_n.db_error_s + "]" : "") + z_n.err_s + " " + err2_s + " " + z_n.err3_s));
	}

	if (sw_abort)
	{
		// With a retry count, the job is started again as a new process after sleep_i seconds,
		// passing the sleep argument and the count lowered by one. RETRY=1 passes RETRY=0, which
		// that run stores as empty, so that run shows a dialog instead of retrying. This path
		// returns with sw_err_msg_b still true, so later fin_v calls in this run return at once.
		if (!z_n.equal_b(zzzz_arg_retry_s, ""))
		{
			int sleep_i = 0;
			int retry_i = 0;

			retry_i = z_n.to_int(zzzz_arg_retry_s);
			retry_i -= 1;

			sleep_i = z_n.to_int(zzzz_arg_sleep_s);
			try
			{
				z_n.sleep_v((sleep_i) * 1000);
			}
			catch (System.Exception)
			{
			}

			z_mt_n.process_i(z_n.job_s, 
				(!z_n.equal_b(zzzz_arg_sleep_s, "") ? "ZZZZZZ_ARG_SLEEP=" + zzzz_arg_sleep_s : "") +
				" ZZZZZZ_ARG_RETRY=" + retry_i + " ",
				"REAL");
			return;
		}
		else
		{
			// Without a retry, the transaction is rolled back again, the message is shown in a
			// dialog titled with the control's Text, and sw_err is set to SW_OFF.
			z_mt_n.sql_n.sql_close_v(z_n.ROLLBACK, 1);

			z_n.dialog_box_error_v((!z_n.equal_b(z_n.db_error_s, "") ? "DB[" + z_n.db_error_s + "]" : "") + z_n.err_s + z_n.new_line_s() + err2_s + z_n.new_line_s() + z_n.err3_s, this.Text);
			z_mt_n.sw_err = z_n.SW_OFF;
		}
	}
	else
	{
		// With ZZZZZZ_ABORT=NO, the message is appended in UTF-8 to the temporary file
		// ZZZZZZ_ABORT.TXT and no dialog is shown; sw_err is left as it was.
		ii_write_l write_n = new ii_write_l(z_n);

		if (write_n.open_b(z_mt_n.get_tmp_file_s("ZZZZZZ_ABORT.TXT"), "ADD", "UTF-8,W"))
		{
			write_n.write_b(z_n.err_s + " " + err2_s + " " + z_n.err3_s);
			write_n.close_v();
		}
	}

	// The messages are cleared and the guard is released. Setting sw_mouse to 2 makes the next
	// left-button release only reset it, so that release is not taken as a click.
	z_n.err_s = z_n.err2_s = z_n.err3_s = "";
	sw_err_msg_b = false;

	z_n.sw_mouse = 2;
}
//---------------------------------------------------------------------*
//  menu_v
//---------------------------------------------------------------------*
void
menu_v()
{
	// F2 runs only outside file mode. It starts the first eight characters of job_s as a new
	// process, with no extra arguments.
	if ('F' != z_mt_n.program_c)
	{
		z_mt_n.process_i(z_n.substring_s(z_n.job_s, 0, 8), "", "REAL");
	}
}
//---------------------------------------------------------------------*
//  prog_v
//---------------------------------------------------------------------*
void
prog_v()
{
	if ('F' != z_mt_n.program_c)
	{
		// F3 starts ZZZZ010201 with BEGIN_ENTER and the current job as arguments.
		z_mt_n.process_i("ZZZZ010201", "ZZZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZZZ_ARG_JOB=" + z_n.job_s + " ", "REAL");
	}
}
//---------------------------------------------------------------------*
//  job_v
//---------------------------------------------------------------------*
void
job_v()
{
	if ('F' != z_mt_n.program_c)
	{
		// F4 starts ZZZZ010111 with no arguments.
		z_mt_n.process_i("ZZZZ010111", "", "REAL");
	}
}
//---------------------------------------------------------------------*
//  help_v
//---------------------------------------------------------------------*
void
help_v()
{
	if ('F' != z_mt_n.program_c)
	{
		// F1 starts ZZZZ010101 with the same BEGIN_ENTER and job arguments as F3.
		z_mt_n.process_i("ZZZZ010101", "ZZZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZZZ_ARG_JOB=" + z_n.job_s + " ", "REAL");
	}
}
//---------------------------------------------------------------------*
//  copy_v
//---------------------------------------------------------------------*
void
copy_v()
{
	int i;
	int line = 1;
	int column = 1;

	// The copied text starts with text_s on its own line, then lays out the paint items in order.
	// New lines are added until an item's row is reached, which resets the column to 1, then
	// spaces until its column. After "AB" at row 1, column 1, the column is 3, so "C" at column 5
	// gets two spaces before it.
	string data_s = z_mt_n.text_s + z_n.new_line_s();

	for (i = 0; i < z_n.count(z_mt_n.program_n.paint_list_n.paint_a); i++)
	{
		ii_paint_l paint_n = (ii_paint_l)z_n.get_n(z_mt_n.program_n.paint_list_n.paint_a, i);

		if (paint_n.y > line)
		{
			for (; paint_n.y > line; line++)
			{
				data_s += z_n.new_line_s();
			}
			column = 1;
		}
		if (paint_n.x > column)
		{
			data_s += z_n.pad_end_s("", paint_n.x - column);
		}
		column = paint_n.x;
		data_s += paint_n.data_s;
		// The column advances by the form_length of the text, not by its character count.
		column += z_n.form_length(paint_n.data_s);
	}

	// The result, followed by a final new line, replaces the clipboard contents.
	z_n.set_clipboard_v(data_s + z_n.new_line_s());
}
//---------------------------------------------------------------------*
//  paste_v
//---------------------------------------------------------------------*
void
paste_v()
{
	// Clipboard text is fed into the current field through auto_v while keyboard input is active;
	// an empty clipboard does nothing then. When the keyboard is inactive, key_press_v advances
	// the program instead.
	if (0 != z_mt_n.sw_keyboard && !z_n.equal_b(z_n.get_clipboard_s(), ""))
	{
		z_mt_n.program_n.keyboard_n.auto_v(0 , z_n.get_clipboard_s());
	}
	if (0 == z_mt_n.sw_keyboard)
	{
		key_press_v();
	}
}
//---------------------------------------------------------------------*
//  print
//---------------------------------------------------------------------*
void
print_v(Object o_ni, PrintPageEventArgs e_ni)
{
	Graphics Graphics_n = e_ni.Graphics;

	float fx;
	float fy;

	Rectangle rectangle = e_ni.MarginBounds;
	// The page is scaled to the screen. fx is the margin width per column, and fy is the margin
	// height per half row, over form_y_max rows, or over line_max for a NOT program. The smaller
	// of the two becomes the cell size, with rows twice as high. A 600 × 900 margin with 80
	// columns and 25 rows gives fx 7.5 and fy 18, so cells are 7.5 wide and 15 high.
	fx = (float)rectangle.Width / (float)z_mt_n.program_n.form_x_max;

	int line_i = !z_n.equal_b(z_mt_n.program_n.program_s, "NOT") ? z_mt_n.program_n.form_y_max : z_mt_n.program_n.line_max;
	Rectangle rect = e_ni.MarginBounds;
	fy = rect.Height / (2f * line_i);

	float top_f;
	Rectangle rect2 = e_ni.MarginBounds;
	top_f = rect2.Top;
	float left_f;
	Rectangle rect3 = e_ni.MarginBounds;
	left_f = rect3.Left;

	float font_offset_f = fx < fy ? fx : fy;
	// y_geta_printer holds the truncated cell size only while font_n builds the printer font, and
	// it is zeroed right after.
	z_mt_n.y_geta_printer = (int)font_offset_f;
	System.Drawing.Font font_n = z_n.font_n(z_n.font_org_s, z_mt_n.y_geta_printer);
	z_mt_n.y_geta_printer = 0;

	// sw_printer stays 1 while the background, the paint list and the title are drawn.
	z_mt_n.sw_printer = 1;
	z_mt_n.fill_rect_geta_v(Graphics_n, z_n.Brush_nx[z_n.BACKCOLOR], left_f
			, top_f
			, font_offset_f * z_mt_n.program_n.form_x_max
			, font_offset_f * 2 * line_i
			);

	// The paint list is drawn one row below the top margin; that first row holds text_s, drawn in
	// black.
	z_mt_n.program_n.paint_list_n.on_paint_v(z_n, z_mt_n, Graphics_n, 1
			, (int)font_offset_f
			, (int)font_offset_f * 2
			, font_n
			, left_f
			, top_f + (int)font_offset_f * 2
			, left_f + (font_offset_f * z_mt_n.program_n.form_x_max)
			);

	z_mt_n.draw_string_geta_v(Graphics_n, z_mt_n.text_s, font_n, Brushes.Black, left_f, top_f);
	z_mt_n.sw_printer = 0;
}
//---------------------------------------------------------------------*
//  mouse_wheel
//---------------------------------------------------------------------*
void
mouse_wheel_v(Object o_ni, MouseEventArgs e_ni)
{
	// A positive Delta scrolls one line up and anything else one line down, using the same mode 2
	// as Shift+F5 and Shift+F6.
	if (0 < e_ni.Delta)
	{
		z_mt_n.program_n.scroll_y_line_up_v(2);
	}
	else
	{
		z_mt_n.program_n.scroll_y_line_down_v(2);
	}

	caret_set_v();
}
//---------------------------------------------------------------------*
//  y_mouse
//---------------------------------------------------------------------*
int
y_mouse(int y_ii)
{
	// Rows are 1-based: a y of 40 with Y_HIGH 16 gives 40 / 16 + 1 = 3. Results below 1 become 1.
	int y_mouse_i = y_ii / (z_n.Y_HIGH) + 1;
	if (1 > y_mouse_i)
	{
		y_mouse_i = 1;
	}
	return y_mouse_i;
}
//---------------------------------------------------------------------*
//  x_mouse
//---------------------------------------------------------------------*
int
x_mouse(int x_ii)
{
	// Columns are rounded to the nearest cell boundary rather than counted from 1. With X_WIDTH 8,
	// an x of 13 gives (13 + 4) / 8 = 2 and an x of 11 gives 1. Results below 1 become 1.
	int x_mouse_i = (x_ii + (z_n.X_WIDTH / 2)) / z_n.X_WIDTH;
	if (1 > x_mouse_i)
	{
		x_mouse_i = 1;
	}
	return x_mouse_i;
}
//---------------------------------------------------------------------*
//  mouse_point
//---------------------------------------------------------------------*
void
mouse_point_v(MouseEventArgs e_ni)
{
	x_mouse_i = e_ni.X;
	y_mouse_i = e_ni.Y;

	if (e_ni.Button == MouseButtons.Left)
	{
		mouse_button = 1;
	}
	else if (e_ni.Button == MouseButtons.Middle)
	{
		mouse_button = 2;
	}
	else if (e_ni.Button == MouseButtons.Right)
	{
		mouse_button = 3;
	}
	else
	{
		mouse_button = 0;
	}
}
//---------------------------------------------------------------------*
//  mouse_down
//---------------------------------------------------------------------*
void
mouse_down_v(Object o_ni, MouseEventArgs e_ni)
{
	mouse_point_v(e_ni);
	// Buttons other than left, middle and right are ignored.
	if (0 == mouse_button)
	{
		return;
	}
	x_mouse_down = x_mouse(x_mouse_i);
	y_mouse_down = y_mouse(y_mouse_i);

	// A press while sw_focus is below FOCUS_ON_TO_ON only completes the focus change and redraws
	// the caret. Later presses arm a click by setting sw_mouse to 1.
	if (z_n.FOCUS_ON_TO_ON > z_mt_n.sw_focus)
	{
		z_mt_n.sw_focus = z_n.FOCUS_ON_TO_ON;
		if (0 != z_mt_n.sw_keyboard)
		{
			z_mt_n.program_n.keyboard_n.caret_v();
		}
	}
	else
	{
		z_n.sw_mouse = 1;
	}
}
//---------------------------------------------------------------------*
//  mouse_move
//---------------------------------------------------------------------*
void
mouse_move_v(Object o_ni, MouseEventArgs e_ni)
{
	mouse_point_v(e_ni);
	// Only left-button drags are tracked.
	if (1 != mouse_button)
	{
		return;
	}
	// sw_mouse moves from 0 or 1 to 2 once the pointer leaves the pressed column, and then to 3
	// once the press is found inside a paint item. Only dragging to the right in state 2 searches
	// for that item.
	if (z_n.equal_b(z_n.sw_mouse,0,1) && x_mouse_down != x_mouse(x_mouse_i))
	{
		z_n.sw_mouse = 2;
	}
	if (2 == z_n.sw_mouse && x_mouse_down < x_mouse(x_mouse_i))
	{
		// The highlight left by the previous selection is cleared by repainting its item.
		if (null != z_mt_n.mouse_paint_n)
		{
			z_mt_n.mouse_paint_n.on_paint_v(z_n , z_mt_n);
			z_mt_n.mouse_paint_n = null;
		}

		y_offset = z_mt_n.program_n.offset_y_i(y_mouse_down, x_mouse_down);
		x_offset = z_mt_n.program_n.offset_x_i(y_mouse_down);

		int cnt;
		// Paint items are scanned until one starts on a row below the pressed row. On a hit, state
		// 3 is set, the pressed column moves back to the first cell of its character through
		// form_position_code, and start and stop become that character's index from form_position.
		for (cnt = 0; cnt < z_n.count(z_mt_n.program_n.paint_list_n.paint_a); cnt++ )
		{
			z_mt_n.mouse_paint_n = (ii_paint_l)z_n.get_n(z_mt_n.program_n.paint_list_n.paint_a, cnt);
			if (z_mt_n.mouse_paint_n.y - y_offset > y_mouse_down)
			{
				break;
			}
			if (z_mt_n.mouse_paint_n.y - y_offset == y_mouse_down &&
				z_mt_n.mouse_paint_n.x - x_offset <= x_mouse_down &&
				z_mt_n.mouse_paint_n.x + z_mt_n.mouse_paint_n.length - x_offset > x_mouse_down)
			{
				z_n.sw_mouse = 3;
				int position = x_mouse_down - z_mt_n.mouse_paint_n.x + x_offset;//0 start
				x_mouse_down -= z_n.form_position_code(z_mt_n.mouse_paint_n.data_s, position);

				position = x_mouse_down - z_mt_n.mouse_paint_n.x + x_offset;//0 start
				x_mouse_stop = x_mouse_start =
					//1 start
					z_n.form_position(z_mt_n.mouse_paint_n.data_s, position);
				break;
			}
		}
	}
	// In state 3, each movement extends the selection.
	if (3 == z_n.sw_mouse)
	{
		mouse_copy_v(x_mouse(x_mouse_i));
	}
}
//---------------------------------------------------------------------*
//  mouse_copy
//---------------------------------------------------------------------*
void
mouse_copy_v(int x_ii)
{
	if (null == z_mt_n.mouse_paint_n)
	{
		return;
	}
	// The offsets are fetched again for the pressed cell before the pointer column is converted.
	y_offset = z_mt_n.program_n.offset_y_i(y_mouse_down, x_mouse_down);
	x_offset = z_mt_n.program_n.offset_x_i(y_mouse_down);

	// The pointer column is clamped to the item's last cell and moved forward to the end of a wide
	// character. x_mouse_stop only ever grows, so dragging back does not shrink the selection.
	int count = z_mt_n.mouse_paint_n.x + z_mt_n.mouse_paint_n.length - x_offset;
	if (count < x_ii)
	{
		x_ii = count;
	}

	int length;
	int position = x_ii - z_mt_n.mouse_paint_n.x + x_offset;//0 start
	x_ii += z_n.form_position_code(z_mt_n.mouse_paint_n.data_s, position);

	if (x_mouse_stop < x_ii)
	{
		x_mouse_stop = x_ii;
	}
	length = z_n.form_position(z_mt_n.mouse_paint_n.data_s, x_mouse_stop - z_mt_n.mouse_paint_n.x + x_offset);

	// Nothing happens until at least one character lies past x_mouse_start. The substring from
	// start to stop is drawn highlighted at the pressed cell and, when drawing succeeds, replaces
	// the clipboard; this repeats on every move.
	if (length <= x_mouse_start)
	{
		return;
	}
	string substring_s = z_n.substring_s(z_mt_n.mouse_paint_n.data_s, x_mouse_start, length - x_mouse_start);

	if (!z_mt_n.text_renderer_b(z_n.Graphics_n, substring_s, x_mouse_down, y_mouse_down, z_mt_n.mouse_paint_n.Font_n, Color.Black, z_n.Brush_n('D'), 0f, 0f, 0))
	{
		return;
	}
	z_n.set_clipboard_v(substring_s);
}
//---------------------------------------------------------------------*
//  mouse_up
//---------------------------------------------------------------------*
void
mouse_up_v(Object o_ni, MouseEventArgs e_ni)
{
	mouse_point_v(e_ni);
	if (0 == mouse_button)
	{
		return;
	}
	// A middle or right release only restores the caret and checks for an abort.
	if (1 != mouse_button)
	{
		mouse_fin_v();
		return;
	}
	// A drag selection finishes with one last copy. A drag that never reached a paint item, or any
	// release while the keyboard is inactive, just resets sw_mouse.
	if (3 == z_n.sw_mouse)
	{
		z_n.sw_mouse = 0;
		mouse_copy_v(x_mouse(x_mouse_i));
		return;
	}
	if (2 == z_n.sw_mouse || 0 == z_mt_n.sw_keyboard)
	{
		z_n.sw_mouse = 0;
		return;
	}

	y_offset = z_mt_n.program_n.offset_y_i(y_mouse_down, x_mouse_down);
	x_offset = z_mt_n.program_n.offset_x_i(y_mouse_down);

	// Only an armed click in state 1 goes on from here.
	if (1 != z_n.sw_mouse)
	{
		return;
	}
	z_n.sw_mouse = 0;

	// A click on row 1 acts as Escape.
	if (1 == y_mouse_down)
	{
		key_down_single_v(Keys.Escape, false, false, false);
		mouse_fin_v();
		return;
	}

	// A click on the caret cell pastes the clipboard. When caret_length is 2, a click on the cell
	// after it pastes too.
	if (y_mouse_down == z_mt_n.program_n.keyboard_n.caret_line() - y_offset &&
		((x_mouse_down == z_mt_n.program_n.keyboard_n.caret_column_form() - x_offset) ||
		(x_mouse_down == z_mt_n.program_n.keyboard_n.caret_column_form() - x_offset + 1 &&
		 2 == z_mt_n.program_n.keyboard_n.caret_length())))
	{
		paste_v();
		mouse_fin_v();
		return;
	}

	// Screens other than START and SET pass the click to mouse_ng_v, which matches it against
	// fields.
	if (!z_n.equal_b(z_mt_n.program_n.now_kind_s, "START", "SET"))
	{
		mouse_ng_v(e_ni);
		return;
	}

	// Clicks on row click_data_top page up, and clicks on row click_data_bottom page down. For an
	// OUTPUT list with CONTROL_IX[C_0], or an INPUT list with CONTROL_IX[C_2], paging down is
	// refused once line_now + page_now × form_max + 1 exceeds record_max.
	if (z_mt_n.program_n.click_data_top == y_mouse_down)
	{
		z_mt_n.program_n.scroll_y_page_up_v(1);
		mouse_fin_v();
		return;
	}

	if (z_mt_n.program_n.click_data_bottom == y_mouse_down)
	{
		if (((z_n.equal_b(z_mt_n.program_n.program_s, "OUTPUT") && 0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0]) || 
			(z_n.equal_b(z_mt_n.program_n.program_s, "INPUT") && 0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_2])) &&
			(z_mt_n.program_n.line_now + z_mt_n.program_n.page_now * z_mt_n.program_n.form_max + 1 > z_mt_n.program_n.record_max))
		{
			mouse_fin_v();
			return;
		}
		z_mt_n.program_n.scroll_y_page_down_v(1);
		mouse_fin_v();
		return;
	}

	// Converts the clicked row and column into a record number. For example, with line_offset 2
	// and line_start 3, row 6 gives (4+2-1)/2 = 2. Column offsets of 0 count as 1.
	line_cnt = y_mouse_down - z_mt_n.program_n.line_start + 1;
	if (1 < z_mt_n.program_n.line_offset)
	{
		line_cnt = (line_cnt + z_mt_n.program_n.line_offset - 1) / (1 <= z_mt_n.program_n.line_offset ? z_mt_n.program_n.line_offset : 1);
	}
	column_cnt = x_mouse_down / (1 <= z_mt_n.program_n.column_offset ? z_mt_n.program_n.column_offset : 1) + 1;
	if (column_cnt > z_mt_n.program_n.column_occurs)
	{
		column_cnt = z_mt_n.program_n.column_occurs;
	}

	cnt = line_cnt + (column_cnt - 1) * z_mt_n.program_n.line_occurs;

	// Controlled lists reject a record past record_max, counting form_max records for each page
	// before page_now.
	if ((z_n.equal_b(z_mt_n.program_n.program_s, "OUTPUT") && 0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0]) || 
		(z_n.equal_b(z_mt_n.program_n.program_s, "INPUT") && 0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_2]))
	{
		if (cnt + (z_mt_n.program_n.page_now - 1) * z_mt_n.program_n.form_max > z_mt_n.program_n.record_max)
		{
			mouse_ng_v(e_ni);
			return;
		}
	}

	// A line outside 1 to line_occurs is not a record, so the click goes to mouse_ng_v.
	if (1 > line_cnt || z_mt_n.program_n.line_occurs < line_cnt)
	{
		mouse_ng_v(e_ni);
		return;
	}

	z_mt_n.program_n.click_line_cnt = line_cnt;
	z_mt_n.program_n.click_column_cnt = column_cnt;

	// On a SET screen at set_input_start, for OUTPUT only when CONTROL_IX[C_0] is set, a Left key
	// is sent and handling continues below to select the clicked record. Any other SET position
	// ignores the click.
	if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "SET"))
	{
		if (z_mt_n.program_n.set_input_start == z_mt_n.program_n.now_cnt &&
			(!z_n.equal_b(z_mt_n.program_n.program_s, "OUTPUT") ||
			0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0]))
		{
			key_down_single_v(Keys.Left, false, false, false);
		}
		else
		{
			mouse_fin_v();
			return;
		}
	}
	else
	if (z_mt_n.program_n.line_cnt == z_mt_n.program_n.click_line_cnt &&
		z_mt_n.program_n.column_cnt == z_mt_n.program_n.click_column_cnt)
	{
		// A click on the record that is already current confirms it with '0' for an INPUT list
		// with CONTROL_IX[C_0], or for any OUTPUT list. Otherwise it is matched against fields.
		if ((z_n.equal_b(z_mt_n.program_n.program_s, "INPUT") && 0 != z_mt_n.program_n.CONTROL_IX[z_mt_n.program_n.C_0]) ||
			z_n.equal_b(z_mt_n.program_n.program_s, "OUTPUT"))
		{
			key_press_v('0');
			mouse_fin_v();
			return;
		}
		mouse_ng_v(e_ni);
		return;
	}

	// For a new record, sw_click_program_b is set and a None key lets the program move there.
	// OUTPUT programs then confirm with '0'; others also match the click against fields.
	z_mt_n.program_n.sw_click_program_b = true;
	key_down_single_v(Keys.None, false, false, false);

	if (!z_n.equal_b(z_mt_n.program_n.program_s, "OUTPUT"))
	{
		mouse_ng_v(e_ni);
		return;
	}
	key_press_v('0');
	mouse_fin_v();
}
//---------------------------------------------------------------------*
//  mouse_ng
//---------------------------------------------------------------------*
void
mouse_ng_v(MouseEventArgs e_ni)
{
	// On START, a click below row 1 and above click_data_top sends Left.
	if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "START") &&
		1 < y_mouse_down && z_mt_n.program_n.click_data_top > y_mouse_down)
	{
		key_down_single_v(Keys.Left, false, false, false);
		mouse_fin_v();
		return;
	}

	// On SET, a click between click_set_top and click_set_bottom is matched against set_a with no
	// offsets.
	if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "SET")
		&& z_mt_n.program_n.click_set_top <= y_mouse_down
		&& z_mt_n.program_n.click_set_bottom >= y_mouse_down)
	{
		mouse_move_v(z_mt_n.program_n.set_a, x_mouse_i, 0, 0);
		mouse_fin_v();
		return;
	}

	// On DATA, fields in data_a are matched using x_offset and a vertical offset of y_offset, plus
	// 1 unless the program is NOT, minus (line_cnt − 1) × line_offset, minus 1, minus
	// scroll_y_line_top. x is passed in pixels because mouse_point_b compares pixels.
	if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "DATA"))
	{
		mouse_move_v(z_mt_n.program_n.data_a, x_mouse_i, x_offset, y_offset + (!z_n.equal_b(z_mt_n.program_n.program_s, "NOT") ? 1 : 0) - (z_mt_n.program_n.line_cnt - 1) * z_mt_n.program_n.line_offset - 1 - z_mt_n.program_n.scroll_y_line_top);
	}
	mouse_fin_v();
}
//---------------------------------------------------------------------*
//  mouse_fin_v
//---------------------------------------------------------------------*
void
mouse_fin_v()
{
	// Mouse paths end here so the caret is restored and an abort raised by the click is reported.
	caret_set_v();

	if (z_n.SW_ABORT == z_mt_n.sw_err)
	{
		fin_v();
	}
}
//---------------------------------------------------------------------*
//  mouse_move_v
//---------------------------------------------------------------------*
void
mouse_move_v(ArrayList a_ai, int x_ii, int x_offset_ii, int y_offset_ii)
{
	int i;

	// Fields are searched in three passes. The first goes back from now_cnt along the left_cnt
	// chain until -1, testing only indexes from 1 up to the last. The second goes forward from
	// now_cnt to the end, and the third runs from 1 up to now_cnt. The first two passes use sw 1
	// and may move the current field; the third uses 0, so a hit there only ends the search.
	i = z_mt_n.program_n.now_cnt;
	while (-1 != i)
	{
		if (0 < i && z_n.count(a_ai) > i)
		{
			if (mouse_move2_b(i, 1, (ii_data_l)z_n.get_n(a_ai, i)
				, x_ii, x_offset_ii, y_offset_ii))
			{
				return;
			}
		}
		i = ((ii_data_l)z_n.get_n(a_ai, i)).left_cnt;
	}

	i = z_mt_n.program_n.now_cnt;
	for (; i < z_n.count(a_ai); i++)
	{
		if (mouse_move2_b(i, 1, (ii_data_l)z_n.get_n(a_ai, i)
			, x_ii, x_offset_ii, y_offset_ii))
		{
			return;
		}
	}

	for (i = 1; i < z_mt_n.program_n.now_cnt; i++)
	{
		if (mouse_move2_b(i , 0, (ii_data_l)z_n.get_n(a_ai, i)
			, x_ii, x_offset_ii, y_offset_ii))
		{
			return;
		}
	}
}
//---------------------------------------------------------------------*
//  mouse_move2_b
//---------------------------------------------------------------------*
bool
mouse_move2_b(int i_ii, int sw_ii, ii_data_l data_ni
	, int x_ii, int x_offset_ii, int y_offset_ii)
{
	// Fields marked 'N' never take clicks.
	if ('N' == data_ni.mark2_c)
	{
		return false;
	}

	if (mouse_point_b(x_ii, data_ni, x_offset_ii, y_offset_ii))
	{
		// An 'O' field runs its CLICK section on NOT programs and SET screens. If that section
		// sets sw_click_b or an error, key_press_v advances the program. The click counts as
		// handled either way.
		if ('O' == data_ni.mark2_c)
		{
			if (z_n.equal_b(z_mt_n.program_n.program_s, "NOT") ||
				z_n.equal_b(z_mt_n.program_n.now_kind_s, "SET"))
			{
				z_mt_n.program_n.section_n.section("CLICK", data_ni, 0);
				if (z_n.sw_click_b || z_n.SW_OFF != z_mt_n.sw_err)
				{
					z_n.sw_click_b = false;
					key_press_v();
				}
			}
		}
		else
		{
			// For other fields, the current field on a SET screen is confirmed with Return. The
			// current field elsewhere, or a hit in the third pass, needs no action. An earlier
			// field becomes now_cnt and a later one becomes skip_cnt, and a None key lets the
			// program move there.
			if (i_ii == z_mt_n.program_n.now_cnt && z_n.equal_b(z_mt_n.program_n.now_kind_s , "SET"))
			{
				key_down_single_v(Keys.Return, false, false , false);
				return true;
			}
			else
			if (i_ii == z_mt_n.program_n.now_cnt || 0 == sw_ii)
			{
				return true;
			}
			else
			if (i_ii < z_mt_n.program_n.now_cnt)
			{
				z_mt_n.program_n.now_cnt = i_ii;
			}
			else
			{
				z_mt_n.program_n.skip_cnt = i_ii;
			}
			key_down_single_v(Keys.None, false, false, false);
		}
		return true;
	}
	return false;
}
//---------------------------------------------------------------------*
//  mouse_point_b
//---------------------------------------------------------------------*
bool
mouse_point_b(int x_ii, ii_data_l data_ni, int x_offset_ii, int y_offset_ii)
{
	// Hit test in pixels: the same screen row, and x from (column − offset − 1) × X_WIDTH − 1 up
	// to, but not including, (column − offset + length0) × X_WIDTH − 1. Column 5, offset 0,
	// length0 3 and X_WIDTH 8 give 31 ≤ x < 63.
	if (y_mouse_down == data_ni.line - y_offset_ii &&
		x_ii >= (data_ni.column - x_offset_ii - 1) * z_n.X_WIDTH - 1 &&
		x_ii < (data_ni.column - x_offset_ii + data_ni.length0) * z_n.X_WIDTH - 1)
	{
		return true;
	}
	return false;
}
//---------------------------------------------------------------------*
//  resize_v
//---------------------------------------------------------------------*
public void
resize_v(int sw_ii)
{
	if (null == z_mt_n.program_n)
	{
		return;
	}

	// The wanted width is form_x_max + 1 columns, plus Y_HIGH pixels when there is a vertical
	// scroll bar. The wanted height is form_y_max rows, plus one Y_HIGH row when sw_x_scroll is 1.
	int x_new = z_n.X_WIDTH * (z_mt_n.program_n.form_x_max + 1) +
								(0 == z_mt_n.program_n.sw_y_scroll ? 0 : 1) * z_n.Y_HIGH
							;

	int y_new = z_n.Y_HIGH * z_mt_n.program_n.form_y_max +
								z_mt_n.program_n.sw_x_scroll * z_n.Y_HIGH
							;

	point = z_mt_n.window_point_n();

	// Work is done only when sw_ii 1 forces it, or when a scroll flag or the size differs from the
	// values cached on z_n; the cache is updated at the end.
	if (1 == sw_ii || z_mt_n.program_n.sw_x_scroll != z_n.scroll_x_now || z_mt_n.program_n.sw_y_scroll != z_n.scroll_y_now ||
		x_new != z_n.x_now || y_new != z_n.y_now)
	{
		if (y_new != z_n.y_now || x_new != z_n.x_now)
		{
			z_mt_n.window_size_v(x_new, y_new);
		}

		if (1 == sw_ii || z_mt_n.program_n.sw_x_scroll != z_n.scroll_x_now || x_new != z_n.x_now)
		{
			// When x_window_size − point.X − 5 × Y_HIGH is smaller than the new width, X is moved
			// to X_WIDTH. The same rule with Y_HIGH applies vertically.
			if (z_mt_n.x_window_size - point.X - z_n.Y_HIGH * 5 < x_new)
			{
				point.X = z_n.X_WIDTH;
			}
			if (0 == z_mt_n.program_n.sw_x_scroll)
			{
				x_scroll_n.hide_v();
			}
			else
			{
				// Showing a bar resets scroll_cnt and the bar's value to 0. The horizontal maximum
				// is form_right_max rounded up to whole pages of form_x_max + 1 columns, minus 1.
				// With form_right_max 200 and form_x_max 79 that is 3 × 80 − 1 = 239, with a large
				// change of 80.
				z_mt_n.program_n.scroll_cnt = 0;
				x_scroll_n.set_value_v(0);
				x_scroll_n.set_max_large_v
				(((z_mt_n.program_n.form_right_max / (z_mt_n.program_n.form_x_max + 1)) + (z_mt_n.program_n.form_right_max % (z_mt_n.program_n.form_x_max + 1) == 0 ? 0 : 1)) * (z_mt_n.program_n.form_x_max + 1) - 1
				, z_mt_n.program_n.form_x_max + 1);
				x_scroll_n.scroll_n.Size = new Size(z_n.X_WIDTH * (z_mt_n.program_n.form_x_max), z_n.Y_HIGH);
				x_scroll_n.scroll_n.Dock = DockStyle.Bottom;
				x_scroll_n.show_v();
			}
			z_n.scroll_x_now = z_mt_n.program_n.sw_x_scroll;
		}

		if (1 == sw_ii || z_mt_n.program_n.sw_y_scroll != z_n.scroll_y_now || y_new != z_n.y_now)
		{
			if (z_mt_n.y_window_size - point.Y - z_n.Y_HIGH * 5 < y_new)
			{
				point.Y = z_n.Y_HIGH;
			}
			if (0 == z_mt_n.program_n.sw_y_scroll)
			{
				y_scroll_n.hide_v();
			}
			else
			{
				z_mt_n.program_n.scroll_cnt = 0;
				y_scroll_n.set_value_v(0);
				// The vertical range comes from y_maximum and y_largechange, both set on
				// program_n.
				y_scroll_n.set_max_large_v(z_mt_n.program_n.y_maximum, z_mt_n.program_n.y_largechange);
				y_scroll_n.scroll_n.Size = new Size(z_n.Y_HIGH, z_n.Y_HIGH * (z_mt_n.program_n.form_y_max));
				y_scroll_n.scroll_n.Dock = DockStyle.Right;
				y_scroll_n.show_v();
			}
			z_n.scroll_y_now = z_mt_n.program_n.sw_y_scroll;
		}

		z_n.y_now = y_new;
		z_n.x_now = x_new;

		// The location may have been adjusted above. Errors from setting it are discarded.
		try
		{
			form_n.SetDesktopLocation(point.X, point.Y);
		}
		catch (System.Exception)
		{
		}
	}
}
//---------------------------------------------------------------------*
//	resize
//---------------------------------------------------------------------*
protected override void
OnResize(EventArgs e_i)
{
	// Resizes are ignored until the constructor sets sw_load_b. Each later resize forces a full
	// resize_v.
	if (sw_load_b)
	{
		resize_v(1);
	}
}
//---------------------------------------------------------------------*
//	paint
//---------------------------------------------------------------------*
protected override void
OnPaint(PaintEventArgs e_i)
{
	// A paint completes a pending focus change, moving FOCUS_OFF_TO_ON to FOCUS_ON_TO_ON.
	if (z_n.FOCUS_OFF_TO_ON == z_mt_n.sw_focus)
	{
		z_mt_n.sw_focus = z_n.FOCUS_ON_TO_ON;
	}
	// When form_n.sw_close is -1 the form is closed on this paint; any other value is replaced by
	// 1.
	if (-1 == z_mt_n.form_n.sw_close)
	{
		z_mt_n.form_n.Close();
	}
	else
	{
		z_mt_n.form_n.sw_close = 1;
	}

	try
	{
		z_mt_n.program_n.paint_list_n.on_paint_v(z_n , z_mt_n);
	}
	catch (System.Exception)
	{
	}

	// Each paint also runs fin_v, so a pending error is reported on the next repaint, and then
	// restores the caret.
	fin_v();

	caret_set_v();
}
//---------------------------------------------------------------------*
//	fin
//---------------------------------------------------------------------*
public void
fin_v()
{
	// Nothing is done while a report is in progress.
	if (sw_err_msg_b)
	{
		return;
	}

	if (z_n.SW_OFF != z_mt_n.sw_err)
	{
		err_v();
	}
	// && binds tighter than ||. The form closes when the run was aborted outside job mode 'J', or
	// in any mode when abort_v set sw_program to -9. err_v may already have reset sw_err to
	// SW_OFF, in which case only the -9 still closes the form.
	if (z_n.SW_ABORT == z_mt_n.sw_err &&
		'J' != z_mt_n.program_c
		|| -9 == z_n.sw_program)
	{
		form_n.close_v();
	}
}
//---------------------------------------------------------------------*
//	lost focus
//---------------------------------------------------------------------*
protected override void
OnLostFocus(EventArgs e_ni)
{
	try
	{
		// Losing focus sets FOCUS_OFF and redraws the caret while input is active. Exceptions are
		// discarded.
		z_mt_n.sw_focus = z_n.FOCUS_OFF;

		if (0 != z_mt_n.sw_keyboard)
		{
			z_mt_n.program_n.keyboard_n.caret_v();
		}
	}
	catch(System.Exception)
	{
	}
}
//---------------------------------------------------------------------*
//	got focus
//---------------------------------------------------------------------*
protected override void
OnGotFocus(EventArgs e_i)
{
	// Regaining focus from FOCUS_START or FOCUS_OFF moves to FOCUS_OFF_TO_ON; the next paint or
	// mouse press completes the change.
	if (z_n.equal_b(z_mt_n.sw_focus, z_n.FOCUS_START, z_n.FOCUS_OFF))
	{
		z_mt_n.sw_focus = z_n.FOCUS_OFF_TO_ON;
	}

	caret_set_v();
}

//---------------------------------------------------------------------*
//print_dialog
//---------------------------------------------------------------------*
void print_v()
{
	// The page handler is attached only after the dialog returns OK. Since the handler never sets
	// HasMorePages, a single page is printed. Any exception is shown in a dialog titled Print.
	try
	{
		PrintDocument PrintDocument_n = new PrintDocument();
		PrintDialog PrintDialog_n = new PrintDialog();

		PrintDialog_n.Document = PrintDocument_n;
		DialogResult DialogResult_n = PrintDialog_n.ShowDialog();

		if (DialogResult.OK == DialogResult_n)
		{
			PrintDocument_n.PrintPage += new PrintPageEventHandler(print_v);
			PrintDocument_n.Print();
		}
	}
	catch (Exception e_ni)
	{
		z_n.dialog_box_error_v(z_n.message_s(e_ni), "Print");
	}
}
//---------------------------------------------------------------------*
//  timer
//---------------------------------------------------------------------*
public void
timer_v(int i_ii)
{
	// An interval of 0 stops and closes the Enter timer and clears a sw_beep of 1. Any other value
	// is the interval in milliseconds, and the timer repeats until stopped.
	z_n.timer = i_ii;
	if (0 == z_n.timer)
	{
		if (1 == z_n.sw_beep)
		{
			z_n.sw_beep = 0;
		}
		Timer_n.Stop();
		Timer_n.Close();
		return;
	}
	Timer_n.Interval = z_n.timer;
	Timer_n.AutoReset = true;
	Timer_n.Start();
}
//---------------------------------------------------------------------*
//  timer
//---------------------------------------------------------------------*
public void
timer_udp_v()
{
	// The UDP timer fires every millisecond and repeats; on_timer_udp_v ignores ticks until
	// sw_keyboard is 1.
	Timer_udp_n.Interval = 1;
	Timer_udp_n.AutoReset = true;
	Timer_udp_n.Start();
}
//---------------------------------------------------------------------*
//  context_menu
//---------------------------------------------------------------------*
void
context_menu_v()
{
	// Items are appended to popup_menu_n on every call, and arg_v calls this once. Help, Menu,
	// Program Source and Menu List are left out in file mode, where their F1 to F4 keys also do
	// nothing.
	if ('F' != z_mt_n.program_c)
	{
		menu_item_v("Help (F1)", new EventHandler(help_vn));
		menu_item_v("Menu (F2)", new EventHandler(menu_vn));
		menu_item_v("Program Source (F3)", new EventHandler(prog_vn));
		menu_item_v("Menu List (F4)", new EventHandler(job_vn));
	}
	menu_item_v("Scroll Up Page (F5)", new EventHandler(scroll_y_page_up_vn));
	menu_item_v("Scroll Up Line (Shift+F5)", new EventHandler(scroll_y_line_up_vn));
	menu_item_v("Scroll Down Page (F6)", new EventHandler(scroll_y_page_down_vn));
	menu_item_v("Scroll Down Line (Shift+F6)", new EventHandler(scroll_y_line_down_vn));
	menu_item_v("Scroll Rigth Page (F7)", new EventHandler(scroll_x_page_up_vn));
	menu_item_v("Scroll Rigth Line (Shift+F7)", new EventHandler(scroll_x_line_up_vn));
	menu_item_v("Scroll Left Page (F8)", new EventHandler(scroll_x_page_down_vn));
	menu_item_v("Scroll Left Line (Shift+F8)", new EventHandler(scroll_x_line_down_vn));
	menu_item_v("Print (Ctrl+P)", new EventHandler(print_vn));
	menu_item_v("Copy Page (Ctrl+A)", new EventHandler(copy_vn));
	menu_item_v("Paste (Ctrl+V)", new EventHandler(paste_vn));
	menu_item_v("On  IME", new EventHandler(ime_on_vn));
	menu_item_v("Off IME", new EventHandler(ime_off_vn));

	ContextMenu = popup_menu_n;
}
//---------------------------------------------------------------------*
//  menu_item
//---------------------------------------------------------------------*
void
menu_item_v(string si, EventHandler e_ni)
{
	popup_menu_n.MenuItems.Add(new MenuItem(si, e_ni));
}
//---------------------------------------------------------------------*
//  help
//---------------------------------------------------------------------*
void
help_vn(Object o_ni, EventArgs e_ni)
{
	// The menu handlers call the same methods as the matching function and Ctrl keys.
	help_v();
}
//---------------------------------------------------------------------*
//  menu
//---------------------------------------------------------------------*
void
menu_vn(Object o_ni, EventArgs e_ni)
{
	menu_v();
}
//---------------------------------------------------------------------*
//  prog_list
//---------------------------------------------------------------------*
void
prog_vn(Object o_ni, EventArgs e_ni)
{
	prog_v();
}
//---------------------------------------------------------------------*
//  job_list
//---------------------------------------------------------------------*
void
job_vn(Object o_ni, EventArgs e_ni)
{
	job_v();
}
//---------------------------------------------------------------------*
//  scroll_y_page_up
//---------------------------------------------------------------------*
void
scroll_y_page_up_vn(Object o_ni, EventArgs e_ni)
{
	scroll_y_page_up_v();
}
//---------------------------------------------------------------------*
//  scroll_y_page_up
//---------------------------------------------------------------------*
void
scroll_y_page_up_v()
{
	// Vertical scrolls from the menu use mode 2 like F5 and F6, report an abort through fin_v and
	// restore the caret.
	z_mt_n.program_n.scroll_y_page_up_v(2);

	if (z_n.SW_ABORT == z_mt_n.sw_err)
	{
		fin_v();
	}

	caret_set_v();
}
//---------------------------------------------------------------------*
//  scroll_y_page_down
//---------------------------------------------------------------------*
void
scroll_y_page_down_vn(Object o_ni, EventArgs e_ni)
{
	scroll_y_page_down_v();
}
//---------------------------------------------------------------------*
//  scroll_y_page_down
//---------------------------------------------------------------------*
void
scroll_y_page_down_v()
{
	z_mt_n.program_n.scroll_y_page_down_v(2);

	if (z_n.SW_ABORT == z_mt_n.sw_err)
	{
		fin_v();
	}

	caret_set_v();
}
//---------------------------------------------------------------------*
//  scroll_y_line_up
//---------------------------------------------------------------------*
void
scroll_y_line_up_vn(Object o_ni, EventArgs e_ni)
{
	scroll_y_line_up_v();
}
//---------------------------------------------------------------------*
//  scroll_y_line_up
//---------------------------------------------------------------------*
void
scroll_y_line_up_v()
{
	z_mt_n.program_n.scroll_y_line_up_v(2);

	if (z_n.SW_ABORT == z_mt_n.sw_err)
	{
		fin_v();
	}

	caret_set_v();
}
//---------------------------------------------------------------------*
//  scroll_y_line_down
//---------------------------------------------------------------------*
void
scroll_y_line_down_vn(Object o_ni, EventArgs e_ni)
{
	scroll_y_line_down_v();
}
//---------------------------------------------------------------------*
//  scroll_y_line_down
//---------------------------------------------------------------------*
void
scroll_y_line_down_v()
{
	z_mt_n.program_n.scroll_y_line_down_v(2);

	if (z_n.SW_ABORT == z_mt_n.sw_err)
	{
		fin_v();
	}

	caret_set_v();
}
//---------------------------------------------------------------------*
//  scroll_x_page_up
//---------------------------------------------------------------------*
void
scroll_x_page_up_vn(Object o_ni, EventArgs e_ni)
{
	scroll_x_page_up_v();
}
//---------------------------------------------------------------------*
//  scroll_x_page_up
//---------------------------------------------------------------------*
void
scroll_x_page_up_v()
{
	// Horizontal scrolls from the menu call program_n directly; as with F7 and F8, no abort check
	// follows.
	z_mt_n.program_n.scroll_x_page_up_v();
}
//---------------------------------------------------------------------*
//  scroll_x_page_down
//---------------------------------------------------------------------*
void
scroll_x_page_down_vn(Object o_ni, EventArgs e_ni)
{
	scroll_x_page_down_v();
}
//---------------------------------------------------------------------*
//  scroll_x_page_down
//---------------------------------------------------------------------*
void
scroll_x_page_down_v()
{
	z_mt_n.program_n.scroll_x_page_down_v();
}
//---------------------------------------------------------------------*
//  scroll_x_line_up
//---------------------------------------------------------------------*
void
scroll_x_line_up_vn(Object o_ni, EventArgs e_ni)
{
	scroll_x_line_up_v();
}
//---------------------------------------------------------------------*
//  scroll_x_line_up
//---------------------------------------------------------------------*
void
scroll_x_line_up_v()
{
	z_mt_n.program_n.scroll_x_line_up_v();
}
//---------------------------------------------------------------------*
//  scroll_x_line_down
//---------------------------------------------------------------------*
void
scroll_x_line_down_vn(Object o_ni, EventArgs e_ni)
{
	scroll_x_line_down_v();
}
//---------------------------------------------------------------------*
//  scroll_x_line_down
//---------------------------------------------------------------------*
void
scroll_x_line_down_v()
{
	z_mt_n.program_n.scroll_x_line_down_v();
}
//---------------------------------------------------------------------*
//  copy
//---------------------------------------------------------------------*
void
copy_vn(Object o_ni, EventArgs e_ni)
{
	copy_v();
}
//---------------------------------------------------------------------*
//  paste
//---------------------------------------------------------------------*
void
paste_vn(Object o_ni, EventArgs e_ni)
{
	// The menu path restores the caret itself, as key_down_v does after Ctrl+V.
	paste_v();
	caret_set_v();
}
//---------------------------------------------------------------------*
//  print
//---------------------------------------------------------------------*
void
print_vn(Object o_ni, EventArgs e_ni)
{
	print_v();
}
//---------------------------------------------------------------------*
//  ime_on
//---------------------------------------------------------------------*
void
ime_on_vn(Object o_ni, EventArgs e_ni)
{
	ime_on_v();
}
//---------------------------------------------------------------------*
//  ime_on
//---------------------------------------------------------------------*
void
ime_on_v()
{
	z_mt_n.on_ime_v();
}
//---------------------------------------------------------------------*
//  ime_off
//---------------------------------------------------------------------*
void
ime_off_vn(Object o_ni, EventArgs e_ni)
{
	ime_off_v();
}
//---------------------------------------------------------------------*
//  ime_off
//---------------------------------------------------------------------*
void
ime_off_v()
{
	z_mt_n.off_ime_v();
}
//---------------------------------------------------------------------*
//  dispose
//---------------------------------------------------------------------*
protected override void
Dispose(bool disposing)
{
	// Every program still on the list is ended and removed, top first, with the Enter timer
	// stopped after each. Then job 0 is selected and the window ended, and only after that is the
	// base control disposed.
	while (0 < z_n.count(z_mt_n.program_list_n.a))
	{
		z_mt_n.program_n.end_b();
		z_mt_n.program_list_n.del_last_v();
		timer_v(0);
	}
	z_mt_n.use_job(0);
	z_mt_n.window_end_v();

	if (disposing)
	{
		if (Container_n != null)
		{
			Container_n.Dispose();
			Container_n = null;
		}
	}
	base.Dispose (disposing);
}
//---------------------------------------------------------------------*
//  timer
//---------------------------------------------------------------------*
void
on_timer_v(Object o_ni, System.Timers.ElapsedEventArgs e_i)
{
	// Ticks are ignored until the keyboard is in state 1. Because AutoReset is on, the timer keeps
	// firing until then.
	if (1 != z_mt_n.sw_keyboard)
	{
		return;
	}

	// The timer is stopped before the Enter key is synthesized, so one expiry produces one Enter.
	// A beep comes first when sw_beep is non-zero.
	Timer_n.Stop();
	Timer_n.Close();

	if (0 != z_mt_n.sc_n.z_n.sw_beep)
	{
		z_mt_n.sc_n.z_n.beep_v();
	}

	key_down_single_v(Keys.Return, false, false, false);
	z_mt_n.form_n.repaint_v();
}
//---------------------------------------------------------------------*
//  timer
//---------------------------------------------------------------------*
void
on_timer_udp_v(Object o_ni, System.Timers.ElapsedEventArgs e_i)
{
	if (1 != z_mt_n.sw_keyboard)
	{
		return;
	}

	Timer_udp_n.Stop();
	Timer_udp_n.Close();

	// The pending socket receive is cancelled before the same beep, Enter and repaint sequence
	// runs, with sw_beep_udp deciding the beep.
	z_mt_n.socket_n.receive_cancel();

	if (0 != z_mt_n.sc_n.z_n.sw_beep_udp)
	{
		z_mt_n.sc_n.z_n.beep_v();
	}

	key_down_single_v(Keys.Return, false, false, false);
	z_mt_n.form_n.repaint_v();
}
}
