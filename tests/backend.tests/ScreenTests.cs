/*
 * Drives the ixmenu window the way a user would: open builds an ixmenu_l on a program file from
 * examples/ under a fresh test drive, then uses reflection to read its private screen (sc_n) and
 * that screen's ii_z_mt_l (z_mt_n) into the shared sc and mt fields. The key, type, click and menu
 * helpers feed events into ii_sc_l's non-public handlers and pump the message loop after each one,
 * so the form has caught up before a test asserts. Tests then read back the paint list, field
 * values, the current item and the message line. open must run first in each test, because every
 * other helper reads sc or mt.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// ixmenu's screen jobs on the program files in examples/: the window that ixmenu_l.Main makes,
// shown under Xvfb, fed through ii_sc_l's own key and mouse handlers.
public class ScreenTests
{
	/// <summary>
	/// Reaches the private instance fields and handlers of ixmenu_l, ii_sc_l and ii_scroll_l
	/// through reflection.
	/// </summary>
	const BindingFlags ALL = BindingFlags.NonPublic | BindingFlags.Instance;
	/// <summary>
	/// Set by open and used by every helper afterwards.
	/// </summary>
	ii_sc_l sc;
	ii_z_mt_l mt;

	ii_program_l open(params string[] arg_sx)
	{
		// The working directory becomes the fresh drive, so the relative ZZZZZZ_ABORT.TXT that a
		// failing start writes can be read from here.
		Directory.SetCurrentDirectory(TestDrive.make_s());
		arg_sx[0] = Path.Combine(TestDrive.root_s(), "examples", arg_sx[0]);
		ixmenu_l form_n = new ixmenu_l(arg_sx, new ii_z_l("MENU"));
		// sc and mt are read before the IsDisposed check, so a test of a failed start can still
		// inspect mt.
		sc = (ii_sc_l)typeof(ixmenu_l).GetField("sc_n", ALL).GetValue(form_n);
		mt = (ii_z_mt_l)typeof(ii_sc_l).GetField("z_mt_n", ALL).GetValue(sc);
		// A window that closed itself in its constructor is returned as null and never shown.
		if (form_n.IsDisposed) return null;
		form_n.Show();
		Application.DoEvents();
		mt.sw_focus = mt.z_n.FOCUS_ON_TO_ON;
		return mt.program_n;
	}

	void call(string name_s, object e)
	{
		// Finds the handler by name and by its exact (object, event-args type) signature, then
		// calls it with a null sender.
		typeof(ii_sc_l).GetMethod(name_s, ALL, null, new[] { typeof(object), e.GetType() }, null).Invoke(sc, new[] { null, e });
		Application.DoEvents();
	}

	/// <summary>
	/// Sends each key in order as its own PreviewKeyDown.
	/// </summary>
	void key(params Keys[] keys) { foreach (Keys k in keys) call("key_down_v", new PreviewKeyDownEventArgs(k)); }

	// Each character comes as a key down (that clears Ctrl) and its key press.
	void type(string s)
	{
		foreach (char c in s)
		{
			key(Keys.ShiftKey);
			call("key_press_v", new KeyPressEventArgs(c));
		}
	}

	void click(string name_s)
	{
		ii_program_l p = mt.program_n;
		Assert.True(p.find_name_b(name_s));
		ii_data_l d = p.find_name_data_n;
		MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (d.column - 1) * 8 + 2, (p.line_start + p.line_offset - 2 + d.line) * 16 + 2, 0);
		// Focus is set again before the click, and both down and up are sent.
		mt.sw_focus = mt.z_n.FOCUS_ON_TO_ON;
		call("mouse_down_v", e);
		call("mouse_up_v", e);
	}

	// A click moves on field by field and stops at one whose check refuses its value, as the
	// empty QTY does: QTY gets a good value first.
	void quantity()
	{
		key(Keys.Tab);
		type("5");
		key(Keys.Tab);
	}

	string row(int y)
	{
		string s = "";
		// Joins, in list order, the painted text on row y; gives "" when nothing is painted there.
		foreach (ii_paint_l t in mt.program_n.paint_list_n.paint_a) if (t.y == y) s += t.data_s;
		return s;
	}

	string v(string name_s)
	{
		Assert.True(mt.program_n.find_name_b(name_s));
		return mt.program_n.find_name_data_n.data_s;
	}

	void menu(string text_s)
	{
		// Clicks every item whose text matches; an unknown text does nothing.
		foreach (MenuItem m in sc.ContextMenu.MenuItems)
			if (m.Text == text_s) m.PerformClick();
		Application.DoEvents();
	}

	[Fact]
	public void hello_start_shows_its_fields()
	{
		ii_program_l p = open("HELLO_EN.TXT");
		Assert.Equal("NOT", p.program_s);
		Assert.Equal("NAME", p.now_n.name_s);
		string screen_s = "";
		foreach (ii_paint_l t in p.paint_list_n.paint_a) screen_s += t.y + ":" + t.x + ":" + t.data_s + " ";
		// Title line, message line, status line ({page}{length,length2,type}{check}title), then
		// each title and field as ii_format_l places them.
		Assert.Equal("1:1: 1:28:() 2:4: 3:1:{}{20,, }{}Name 4:1:Name 4:6: 5:1:City 5:6: 6:1:Age 6:5: ", screen_s);
	}

	[Theory]
	[InlineData("NOPE_EN.TXT", "Could not find file")]
	[InlineData("BAD_EN.TXT", "bad type2 \"Q\"  [000003] DATA=AGE{3,0,+,Q}")]
	public void a_missing_file_or_bad_line_ends_with_the_programs_error(string file_s, string err_s)
	{
		// ZZZZZZ_ABORT=NO sends the error to ZZZZZZ_ABORT.TXT instead of a dialog, so the test can
		// read it.
		open(file_s, "ZZZZZZ_ABORT=NO");
		Assert.Contains(err_s, File.ReadAllText("ZZZZZZ_ABORT.TXT"));
		// Either the form is flagged to close (-1) or it is already disposed.
		Assert.True(-1 == mt.form_n.sw_close || mt.form_n.IsDisposed);
	}

	[Fact]
	public void form_lines_repeat_and_copy_lay_out_the_items()
	{
		ii_program_l p = open("LAYOUT_EN.TXT");
		string at_s = "";
		foreach (string s in new[] { "CODE", "NAME", "PHONE1", "PHONE2", "STREET", "ZIP" })
		{
			Assert.True(p.find_name_b(s));
			at_s += p.find_name_data_n.line + "," + p.find_name_data_n.column + " ";
		}
		// Each pair is a line and column; the repeated and copied form lines place PHONE1 and
		// PHONE2 on successive lines.
		Assert.Equal("1,8 1,19 2,10 3,10 4,1 5,1 ", at_s);
		Assert.Equal("Customer number", row(2));
	}

	[Fact]
	public void typing_edits_checks_and_keeps_the_fields()
	{
		ii_program_l p = open("ENTRY_EN.TXT");
		type("bob");
		key(Keys.Home);
		type("J");
		key(Keys.Insert);
		type("x");
		key(Keys.End);
		type("Y");
		key(Keys.Back, Keys.Tab);
		Assert.Equal("JXOB", v("NAME"));
		// The x is refused with an input message; 500 is outside QTY's range, so Tab leaves the
		// caret on QTY until two backspaces and a 0 make it 50.
		type("5x");
		Assert.Equal("x *(input)*", p.msg_data_n.data_s);
		type("00");
		key(Keys.Tab);
		Assert.Equal("QTY", p.now_n.name_s);
		key(Keys.Back, Keys.Back);
		type("0");
		key(Keys.Return);
		Assert.Equal("50", v("QTY"));
		Assert.Equal("100", v("TWICE"));
		// A full field moves on by itself.
		type("-123.45");
		// February 30 is not a date, so Tab stays on DAY until the day is changed to 29.
		type("20240230");
		key(Keys.Tab);
		Assert.Equal("DAY", p.now_n.name_s);
		key(Keys.Back, Keys.Back);
		type("29");
		key(Keys.Tab);
		Assert.Equal(new[] { "-123.45", "20240229", "SIZE" }, new[] { v("PRICE"), v("DAY"), p.now_n.name_s });
		key(Keys.Up);
		Assert.Equal("NAME", p.now_n.name_s);
	}

	[Theory]
	[InlineData("0", "QTY")]
	[InlineData("1", "PRICE")]
	[InlineData("100", "PRICE")]
	[InlineData("101", "QTY")]
	public void a_range_check_refuses_a_value_outside_it(string qty_s, string now_s)
	{
		// Only values from 1 to 100 let Tab move on to PRICE; 0 and 101 keep the caret on QTY.
		ii_program_l p = open("ENTRY_EN.TXT");
		key(Keys.Tab);
		type(qty_s);
		key(Keys.Tab);
		Assert.Equal(now_s, p.now_n.name_s);
	}

	[Fact]
	public void a_list_drops_down_and_fills_the_field()
	{
		ii_program_l p = open("ENTRY_EN.TXT");
		quantity();
		click("SIZE");
		Assert.Equal(new object[] { "S", "M", "L" }, mt.listbox_n.data_a.ToArray());
		// Two Page Down presses and Return choose M; COLOR's list then holds code and text pairs.
		key(Keys.Next, Keys.Next, Keys.Return);
		Assert.Equal("M", v("SIZE"));
		Assert.Equal(new object[] { "R", "Red", "G", "Green", "B", "Blue" }, mt.listbox_n.data_a.ToArray());
		key(Keys.Next, Keys.Tab);
		Assert.Equal("R", v("COLOR"));
	}

	[Fact]
	public void clicks_move_the_caret_and_run_a_click_section()
	{
		ii_program_l p = open("ENTRY_EN.TXT");
		quantity();
		click("SIZE");
		type("L");
		// Clicking CLICK runs its click section, which leaves the L typed into SIZE in NAME.
		click("CLICK");
		Assert.Equal("L", v("NAME"));
		click("DAY");
		Assert.Equal("DAY", p.now_n.name_s);
	}

	[Fact]
	public void keys_wheel_and_scroll_bar_scroll_the_form()
	{
		ii_program_l p = open("SCROLL_EN.TXT");
		Assert.Equal(new[] { 1, 1 }, new[] { p.sw_y_scroll, p.sw_x_scroll });
		// F6 scrolls down a page, Shift+F5 steps back one line, and a wheel notch down (-120)
		// steps forward again.
		key(Keys.F6);
		int page = p.scroll_y_offset;
		Assert.True(page > 0);
		key(Keys.Shift | Keys.F5);
		Assert.Equal(page - 1, p.scroll_y_offset);
		call("mouse_wheel_v", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
		Assert.Equal(page, p.scroll_y_offset);
		key(Keys.F8);
		// F8 scrolls right to one past form_x_max.
		Assert.Equal(p.form_x_max + 1, p.scroll_x_offset);
		sc.y_scroll_n.set_value_v(2);
		// Moves the thumb to 2 and then calls the bar's scroll handler, as a drag of the thumb
		// would.
		typeof(ii_scroll_l).GetMethod("scroll_v", ALL).Invoke(sc.y_scroll_n, new object[] { null, new ScrollEventArgs(ScrollEventType.ThumbPosition, 2) });
		Assert.Equal(2, p.scroll_y_offset);
	}

	[Fact]
	public void a_list_pages_and_counts_its_records()
	{
		ii_program_l p = open("LIST_EN.TXT");
		type("hi");
		key(Keys.Return);
		Assert.StartsWith("{PAGE 1(1)/2 1/30}", p.msg_data_n.data_s);
		// form_max rows fill a page of the 30 records: F6 shows page 2 from record n+1, and
		// Shift+F5 goes back to page 1 at row and record n.
		int n = p.form_max;
		key(Keys.F6);
		Assert.StartsWith("{PAGE 2(1)/2 " + (n + 1) + "/30}", p.msg_data_n.data_s);
		key(Keys.Shift | Keys.F5);
		Assert.StartsWith("{PAGE 1(" + n + ")/2 " + n + "/30}", p.msg_data_n.data_s);
	}

	[Fact]
	public void the_context_menu_copies_pastes_and_prints_the_page()
	{
		ii_program_l p = open("HELLO_EN.TXT");
		string menu_s = "";
		foreach (MenuItem m in sc.ContextMenu.MenuItems) menu_s += m.Text + ";";
		Assert.DoesNotContain("Help (F1)", menu_s);
		type("ann");
		// Copy Page puts the screen text on the clipboard; the typed ann appears upper-cased.
		menu("Copy Page (Ctrl+A)");
		Assert.Contains("Name ANN", Clipboard.GetText());
		Clipboard.SetText("Rome");
		// Tab moves to the next field, and Ctrl+V pastes into it, upper-cased like typed text.
		key(Keys.Tab, Keys.Control | Keys.V);
		Assert.Equal("ROME", p.keyboard_n.key_s());
		// Print's page handler, on a bitmap for want of a printer: the form's background is filled.
		using (Bitmap b = new Bitmap(850, 1100))
		{
			using (Graphics g = Graphics.FromImage(b))
				typeof(ii_sc_l).GetMethod("print_v", ALL, null, new[] { typeof(object), typeof(PrintPageEventArgs) }, null)
					.Invoke(sc, new object[] { null, new PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), null) });
			// A point inside the 50,50 margin is opaque once the page is painted.
			Assert.Equal(255, b.GetPixel(60, 60).A);
		}
	}

	// ii_keyboard_l's rules for a field of each type: characters of another kind are refused; in a
	// full field the caret stays on the last cell, so the next key replaces it.
	[Theory]
	[InlineData(" ", ' ', 5, 5, 0, "ab1-cdefg", "AB1-G")]
	[InlineData(" ", 'L', 5, 5, 0, "ab", "ab")]
	[InlineData("+", ' ', 3, 3, 0, "1x-2.3", "123")]
	[InlineData("-", ' ', 7, 5, 2, "-12.345", "-12.34")]
	[InlineData("D", ' ', 10, 8, 0, "2024/01-31", "20240131")]
	public void the_keyboard_keeps_to_type_and_length(string type1_s, char type2_c, int length0, int length1, int length2, string keys_s, string kept_s)
	{
		ii_program_l p = open("HELLO_EN.TXT");
		// A field X on its own, with the case's type and three lengths, is handed to the keyboard;
		// e.g. blank type and length 5 take AB1-C, then d, e, f and g each replace the last cell,
		// giving AB1-G.
		ii_data_l d = new ii_data_l("X", "", type1_s, 0, 1, length0, length1, length2, mt.z_n);
		d.type2_c = type2_c;
		p.keyboard_n.keyboard_v(d, 0, 0, 0, 0, "DATA");
		foreach (char c in keys_s) p.keyboard_n.key_press_v(c);
		Assert.Equal(kept_s, p.keyboard_n.key_s());
	}
}
