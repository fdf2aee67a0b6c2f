using System;

/// <summary>
/// Tool variable management class in native code 
/// </summary>
/// <param name="sc_ni">subscreen</param>
/// <param name="form_ni">form variable management</param>
/// <param name="z_ni">variable management</param>
public class ii_z_mt_l{
	
	/// <summary>
	/// Program/program list table read contents management
	/// </summary>
	public ii_program_list_l program_list_n;
	public ii_program_l program_n;
	
	/// <summary>
	/// SQL sql sentence function management
	/// </summary>
	public ii_sql_l sql_n;
	
	/// <summary>
	/// URL URL processing function management
	/// </summary>
	public ii_url_l url_n;
	
	/// <summary>
	/// ZIP compressed file handling function management
	/// </summary>
	public ii_zip_l zip_n;
	
	/// <summary>
	/// Variable management class
	/// </summary>
	public ii_z_l z_n;
	
	/// <summary>
	/// Subscreen
	/// </summary>
	public ii_sc_l sc_n;
	
	/// <summary>
	/// Form
	/// </summary>
	public ixmenu_l form_n;
	
	/// <summary>
	/// Text height 
	/// </summary>
	public int font_height;
	
	/// <summary>
	/// Width of form
	/// </summary>
	public int form_x_desktop;
	
	/// <summary>
	/// Height of form
	/// </summary>
	public int form_y_desktop;
	
	public int txt_start_0;
	public int txt_start_1;
	public int txt_start_2;
	public int txt_start_3;
	
	/// <summary>
	/// Record count of database
	/// </summary>
	public int db_reacord_cnt;
	
	private ii_write_l window_write_n;
	
	public ii_listbox_l listbox_n;
	
	/// <summary>
	/// Character string format management
	/// </summary>
	private System.Drawing.StringFormat StringFormat_n;
	
	/// <summary>
	/// Data management class
	/// </summary>
	public ii_data_l get_name_data_n = new ii_data_l();
	
	/// <summary>
	/// Database management class
	/// </summary>
	public ii_db_l db_n = new ii_db_l();
	
	/// <summary>
	/// Is it a general menu?
	/// </summary>
	public char program_c = 'M';
	
	/// <summary>
	/// Is it an error?
	/// </summary>
	public int sw_err = 0;
	
	/// <summary>
	/// Is it exited?
	/// </summary>
	public int sw_exit = 0;
	
	/// <summary>
	/// Is the JOB use? record
	/// </summary>
	public int sw_use_job = 0;
	
	public string window_s = "00";
	public string pass_date_s = "";
	public string restore_db_s = "";
	public ii_socket_l socket_n = null;
	
	/// <summary>
	/// Height of expanded text
	/// </summary>
	public int geta_font_high = 0;
	
	public bool sw_font_fix = false;
	public bool sw_on_listbox_b = false;
	
	/// <summary>
	/// Drawing Management
	/// </summary>
	public ii_paint_l mouse_paint_n = null;
	
	/// <summary>
	/// Is it a state of focus?
	/// </summary>
	public int sw_focus = -2;
	
	/// <summary>
	/// The original size of the font
	/// </summary>
	public int font_org_i = 12;
	
	public int sw_keyboard = 0;
	public int sw_on_keyboard = 0;
	
	public int txt_xx_1 = 0;
	
	public int txt_ok_0 = 0;
	public int txt_ok_1 = 0;
	public int txt_ok_2 = 0;
	public int txt_ok_3 = 0;
	
	public int txt_ng_1 = 0;
	
	public int txt_xx_none = 0;
	
	public int txt_ng_none = 0;
	
	public int txt_ng_same = 0;
	
	public int txt_ng_xxxx = 0;
	
	public int txt_ng_find = 0;
	
	public int txt_ng_data = 0;
	
	/// <summary>
	/// Personnel name registration
	/// </summary>
	public int txt_person = 0;
	
	/// <summary>
	/// Number of personnel name registrations
	/// </summary>
	public int txt_person_cnt = 0;
	
	/// <summary>
	/// Password
	/// </summary>
	public int txt_password = 0;
	
	/// <summary>
	/// Number of passwords
	/// </summary>
	public int txt_password_cnt = 0;
	
	public int txt_run = 0;
	
	public int txt_not_found = 0;
	
	/// <summary>
	/// Width of window?
	/// </summary>
	public int x_window_size = 0;
	
	/// <summary>
	/// Height of window?
	/// </summary>
	public int y_window_size = 0;
	
	/// <summary>
	/// Title
	/// </summary>
	public string text_s = "";
	
	/// <summary>
	/// Time
	/// </summary>
	public string time_s = "";
	public string menu0_s = "ZZZZ";
	public string menu1_s = "00";
	public string menu2_s = "00";
	public string menu3_s = "00";
	
	public readonly int WHITE = 0;
	
	public readonly int LIGHTGRAY = 1;
	public readonly int BACKCOLOR = 2;
	public readonly int DARKGRAY = 3;
	public readonly int BLACK = 4;
	public readonly int YELOW = 5;
	public readonly int RED = 6;
	public readonly int GREEN = 7;
	public readonly int BLUE = 8;
	
	public int db_attr_cnt = 0;
	private string window_file_s = "";
	public int sw_printer = 0;
	public int y_geta_printer = 0;

	private System.Random random_n = null;

	public ii_z_mt_l(ii_sc_l sc_ni, ixmenu_l form_ni, ii_z_l z_ni) {
		set_v(z_ni);
		StringFormat_n = new System.Drawing.StringFormat();
		window_write_n = new ii_write_l(z_n);
		form_x_desktop = z_n.X_MAX;
		form_y_desktop = z_n.Y_MAX;
		sc_n = sc_ni;
		form_n = form_ni;
		z_n.Font_n = new System.Drawing.Font(z_n.font_org_s, (float)font_org_i);
		z_n.font_s = z_n.font_org_s;
		z_n.Brush_nx = new System.Drawing.Brush[11];
		z_n.Brush_nx[0] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255,255,255));
		z_n.Brush_nx[1] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(224,224,224));
		z_n.Brush_nx[2] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(z_n.N_COLOR, z_n.N_COLOR, z_n.N_COLOR));
		z_n.Brush_nx[3] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128,128,128));
		z_n.Brush_nx[4] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0,0,0));
		z_n.Brush_nx[5] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255,255,128));
		z_n.Brush_nx[6] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255,128,192));
		z_n.Brush_nx[7] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128,255,128));
		z_n.Brush_nx[8] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128,192,255));
		z_n.Brush_nx[9] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255,191,127));
		z_n.Brush_nx[10] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(192,128,255));

	}

	private void set_v(ii_z_l z_ni){
		z_n = z_ni;
		sql_n = new ii_sql_l(z_n, this);
		url_n = new ii_url_l(z_n, this);
		zip_n = new ii_zip_l(z_n);
        socket_n = new ii_socket_l();
	}
	
	public System.Drawing.Point window_point_n() {
		try{
			return form_n.DesktopLocation;
		}catch(System.Exception){
			return new System.Drawing.Point(0, 0);
		}
	}
	
	public void window_size_v(int x, int y) {
		x_window_size = x;
		y_window_size = y;
		form_n.ClientSize = new System.Drawing.Size(x_window_size, y_window_size);
	}

	public int x_desktop_size() {
		return System.Windows.Forms.SystemInformation.PrimaryMonitorMaximizedWindowSize.Width;
	}

	public int y_desktop_size() {
		return System.Windows.Forms.SystemInformation.PrimaryMonitorMaximizedWindowSize.Height;
	}

    /// <summary>
    /// Drawing the string
    /// </summary>
    /// <param name="Graphics_ni">Title reference</param>
    /// <param name="s_si">Title</param>
    /// <param name="x_ii">-x</param>
    /// <param name="y_ii">-y</param>
    /// <param name="Font_ni">Font</param>
    /// <param name="Color_Color_ni">Text Font Color</param>
    /// <param name="Brush_ni">Color reference</param>
    /// <param name="left_fi">Amount of left correction</param>
    /// <param name="top_fi">Upper right correction amount</param>
    /// <param name="len_ii">Displayed string length</param>
    /// <returns>成功可否</returns>
	public bool text_renderer_b(System.Drawing.Graphics Graphics_ni, string s_si, int x_ii, int y_ii, System.Drawing.Font Font_ni, System.Drawing.Color Color_Color_ni, System.Drawing.Brush Brush_ni, float left_fi, float top_fi, int len_ii) {
		return text_renderer_b(0, Graphics_ni, s_si, x_ii, y_ii, Font_ni, Color_Color_ni, Brush_ni, left_fi, top_fi, len_ii, z_n.X_WIDTH, z_n.Y_HIGH);
	}
    /// <summary>
    /// Drawing the string
    /// </summary>
    /// <param name="printer_ii">Whether it is a printer output.</param>
    /// <param name="Graphics_ni">Title reference</param>
    /// <param name="s_si">Title</param>
    /// <param name="x_ii">-x</param>
    /// <param name="y_ii">-y</param>
    /// <param name="Font_ni">Font</param>
    /// <param name="Color_Color_ni">Text Font Color</param>
    /// <param name="Brush_ni">Color reference</param>
    /// <param name="left_fi">Amount of left correction</param>
    /// <param name="top_fi">Upper right correction amount</param>
    /// <param name="len_ii">Displayed string length</param>
    /// <param name="xx_ii">X width of 1 string</param>
    /// <param name="yy_ii">Height of 1 string</param>
    /// <returns>成功可否</returns>
	public bool text_renderer_b(int printer_ii, System.Drawing.Graphics Graphics_ni, string s_si, int x_ii, int y_ii, System.Drawing.Font Font_ni, System.Drawing.Color Color_Color_ni, System.Drawing.Brush Brush_ni, float left_fi, float top_fi, int len_ii, int xx_ii, int yy_ii) {
		// Cell coordinates are 1-based; with xx_ii = 8 and left_fi = 2, column 3 starts at (3 - 1)
		// * 8 + 2 = 18 pixels.
		float x_left_text_f = (x_ii - 1) * xx_ii + left_fi;
		float y_top_text_f = (y_ii - 1) * yy_ii + top_fi;
		float t_x_f, t_y_f;
		float y_top_bgc_f = y_top_text_f;
		int cnt_i = z_n.form_length(s_si), len_i, xyyx_i;
		if (len_ii==0) {
			// With len_ii == 0 the background starts half a cell in and its width follows the
			// string's form length, with at least one cell so an empty string still clears a cell.
			t_x_f = xx_ii * (x_ii - 1) + xx_ii / 2 - 2 + left_fi;
			t_y_f = xx_ii * (cnt_i != 0 ? cnt_i : 1);
		} else {
			// With an explicit length the background covers len_ii + 1 cells, starting one pixel
			// left of the cell; len_ii = 4 and xx_ii = 8 gives 8 * 5 - 1 = 39 pixels.
			t_x_f = xx_ii * (x_ii - 1) - 1 + left_fi;
			t_y_f = xx_ii * (len_ii + 1) - 1;
		}
		bool sw_b = true;

		// The background is painted before the empty check, so an empty string clears its area and
		// returns true.
		fill_rect_geta_v(Graphics_ni, Brush_ni, t_x_f, y_top_bgc_f, t_y_f, yy_ii - 1);
		if (z_n.equal_b(s_si, "")) {
			return true;
		}
		// The fixed-font path draws the whole string in one call; printer output always uses the
		// per-character path below.
		if (sw_font_fix && printer_ii==0) {
			return text_renderer2_b(Graphics_ni, s_si, x_left_text_f, y_top_text_f + 1, Font_ni, Color_Color_ni);
		}
		//
		//Low speed version
		//
		int index_i = 0;
		xyyx_i = 0;
		cnt_i = 1;
		while (index_i < z_n.length(s_si)) {
			// Each step takes one drawable unit, so a surrogate pair is not split across two draw
			// calls.
			cnt_i = z_n.draw_string_len(s_si, index_i);
			string s_s = z_n.substring_s(s_si, index_i, cnt_i);
			len_i = z_n.form_length(s_s);
			// Wide units and spaces are drawn at the cell's left edge; narrow units are centred in
			// their cell, with the offset clamped at zero when the glyph is wider than the cell.
			if (1 < len_i || z_n.equal_b(s_s, " ")) {
				xyyx_i = 0;
			} else {
				xyyx_i = (xx_ii - font_width(s_s)) / 2;
				if (0 > xyyx_i) {
					xyyx_i = 0;
				}
			}
			if (printer_ii==0) {
				sw_b = text_renderer2_b(Graphics_ni, s_s, x_left_text_f + xyyx_i, y_top_text_f + 1, Font_ni, Color_Color_ni);
			} else {
				draw_string_geta_v(Graphics_ni, s_s, Font_ni, System.Drawing.Brushes.Black, x_left_text_f + xyyx_i, y_top_text_f + 1);
			}
			// Advances by form length cells, so a wide unit takes two cells while a narrow one
			// takes a single cell.
			x_left_text_f += xx_ii * len_i;
			index_i += cnt_i;
			cnt_i = 1;
		}
		// Only the result of the last screen draw is returned; printer draws do not change it.
		return sw_b;
	}

    /// <summary>
    /// Drawing processing of subroutine
    /// </summary>
    /// <param name="Graphics_ni">Reference manipulation class</param>
    /// <param name="s_si">Strings</param>
    /// <param name="x_left_text_fi">Starting position - horizontal position</param>
    /// <param name="y_top_text_fi">Starting position - vertical position</param>
    /// <param name="Font_ni">Title-font management</param>
    /// <param name="Color_Color_ni">Title color of the text</param>
    /// <returns>Can you succeed?</returns>
    public bool text_renderer2_b(System.Drawing.Graphics Graphics_ni, string s_si, float x_left_text_fi, float y_top_text_fi, System.Drawing.Font Font_ni, System.Drawing.Color Color_Color_ni) {
		try {
			// Outside the 'W' OS code, GDI+ DrawString is used and only black or white are
			// available; any colour other than black is drawn white.
			if (z_n.os_c!='W'){
				Graphics_ni.DrawString(s_si, Font_ni, System.Drawing.Color.Black==Color_Color_ni?System.Drawing.Brushes.Black:System.Drawing.Brushes.White, x_left_text_fi, y_top_text_fi + geta_font_high, StringFormat_n);
			}else{
				// TextRenderer takes integer coordinates, so fractional offsets are truncated
				// here; NoPrefix keeps '&' from being turned into a mnemonic underline.
				System.Windows.Forms.TextRenderer.DrawText(Graphics_ni, s_si, Font_ni, new System.Drawing.Point((int)x_left_text_fi, (int)(y_top_text_fi+geta_font_high)), Color_Color_ni, System.Windows.Forms.TextFormatFlags.NoPrefix);
			}
			return true;
		} catch (System.Exception) {
			return false;
		}
	}
	
	public int x_geta_java() {
		return 0;
	}
	
	public int y_geta_java() {
		return 0;
	}
	
	public void fill_rect_geta_v(System.Drawing.Graphics Graphics_ni, System.Drawing.Brush Brush_ni, float x_left_fi, float y_left_fi, float x_len_fi, float y_len_fi) {
		z_n.fill_rect_v(Graphics_ni, Brush_ni, x_left_fi + x_geta_java(), y_left_fi + y_geta_java(), x_len_fi, y_len_fi);
	}

	public float get_y_geta_f(){
		if (sw_printer != 0){
			return y_geta_printer;
		}else{
			return 0;
		}
	}

	public void draw_string_geta_v(System.Drawing.Graphics Graphics_ni, string s_si, System.Drawing.Font Font_ni, System.Drawing.Brush Brush_ni, float x_left_fi, float y_left_fi) {
		try {
			Graphics_ni.DrawString(s_si, Font_ni, Brush_ni, x_left_fi, y_left_fi, StringFormat_n);
		} catch (System.Exception) {
		}
	}
	
	/// <summary>
	/// Get the width of the string
	/// </summary>
	/// <param name="s_si">String</param>
	/// <returns>Character string of the width of the (pixel) (dot)</returns>
	public int font_width(string s_si){
		// Measuring the doubled string and subtracting the single one cancels the fixed padding a
		// measurement adds; if padding is 4 and a glyph is 7, (18 - 11) = 7.
		return z_n.x_font_size(s_si+s_si)-z_n.x_font_size(s_si);
	}
	
	///<summary>
    /// Loading a language file for the language of the console
    /// </summary>
    /// <returns>Success or failure</returns>
	public bool lang_b(){
		ii_read_l read_n = new ii_read_l(z_n);
		int rc_i;
		int index_i;
		string path_s = z_n.get_bin_path_s() + z_n.iv_s + "LANG" + z_n.lang_s + z_n.os_c + ".TXT";
		string err1_s = "Tool lang file not found(";
		string err2_s = "=) ";

		if (!read_n.open_b(path_s, "")){
			return false;
		}

		// read() returns 0 for each line; the loop exits on any other code, and only 1 counts as a
		// clean end of file below.
		for (;(rc_i = read_n.read())==0;){
			// Lines without '=' are skipped; the key is everything before the first '=', so a
			// value may itself contain '='.
			if ((index_i = z_n.index(read_n.data_s, '='))==-1) {
			}else{
				z_n.add_v(z_n.lang_name_a, z_n.substring_s(read_n.data_s, 0, index_i));
				z_n.add_v(z_n.lang_a, z_n.substring_s(read_n.data_s, index_i + 1));
			}
		}

		read_n.close_v();
		if (rc_i != 1) {
			return false;
		}
		// An optional FONT entry reads "name,size,extra height"; blank fields keep the current
		// values, and the font is rebuilt even when only some fields are given.
		if ((index_i = z_n.index(z_n.lang_name_a, "FONT", 0)) != -1) {
			string[] font_sx = z_n.split_sx((string)z_n.get_n(z_n.lang_a, index_i), ',');
			if (0 < z_n.count(font_sx) && !z_n.equal_b(z_n.trim_s(font_sx[0]), "")) {
				z_n.font_org_s = z_n.trim_s(font_sx[0]);
			}
			if (1 < z_n.count(font_sx) && !z_n.equal_b(z_n.trim_s(font_sx[1]), "")) {
				font_org_i = z_n.to_int(z_n.trim_s(font_sx[1]));
			}
			if (2 < z_n.count(font_sx) && !z_n.equal_b(z_n.trim_s(font_sx[2]), "")) {
				geta_font_high = z_n.to_int(z_n.trim_s(font_sx[2]));
			}
			z_n.Font_n = new System.Drawing.Font(z_n.font_org_s, (float)font_org_i);
			z_n.font_s = z_n.font_org_s;
		}
		// The two security entries are appended here, so they must be the first two in security_a
		// for the index 0 and 1 lookups below to hit them.
		z_n.add_v(z_n.security_a, new ii_data_l("SYSTEM_PERSON", "", "S",  2, 0, 8, 8, 1, z_n));
		z_n.add_v(z_n.security_a, new ii_data_l("SYSTEM_PASSWORD", "", "S",  2, 0, 16, 16, 1, z_n));
		((ii_data_l)z_n.get_n(z_n.security_a, 1)).type2_c = '*';

		// Every required text key must be present; the first missing one sets err_s with the file
		// path and stops loading, and the stored index is later used to fetch the text.
		if ((txt_start_0 = z_n.index(z_n.lang_name_a, "START_0", 0)) == -1) {
			z_n.err_s = err1_s + "SATRT_0" + err2_s + path_s;
			return false;
		}
		if ((txt_start_1 = z_n.index(z_n.lang_name_a, "START_1", 0)) == -1) {
			z_n.err_s = err1_s + "SATRT_1" + err2_s + path_s;
			return false;
		}
		if ((txt_start_2 = z_n.index(z_n.lang_name_a, "START_2", 0)) == -1) {
			z_n.err_s = err1_s + "SATRT_2" + err2_s + path_s;
			return false;
		}
		if ((txt_start_3 = z_n.index(z_n.lang_name_a, "START_3", 0)) == -1) {
			z_n.err_s = err1_s + "SATRT_3" + err2_s + path_s;
			return false;
		}
		if ((txt_xx_1 = z_n.index(z_n.lang_name_a, "XX_1", 0)) == -1) {
			z_n.err_s = err1_s + "XX_1" + err2_s + path_s;
			return false;
		}
		if ((txt_ok_0 = z_n.index(z_n.lang_name_a, "OK_0", 0)) == -1) {
			z_n.err_s = err1_s + "OK_0" + err2_s + path_s;
			return false;
		}
		if ((txt_ok_1 = z_n.index(z_n.lang_name_a, "OK_1", 0)) == -1) {
			z_n.err_s = err1_s + "OK_1" + err2_s + path_s;
			return false;
		}
		if ((txt_ok_2 = z_n.index(z_n.lang_name_a, "OK_2", 0)) == -1) {
			z_n.err_s = err1_s + "OK_2" + err2_s + path_s;
			return false;
		}
		if ((txt_ok_3 = z_n.index(z_n.lang_name_a, "OK_3", 0)) == -1) {
			z_n.err_s = err1_s + "OK_3" + err2_s + path_s;
			return false;
		}
		if ((txt_ng_1 = z_n.index(z_n.lang_name_a, "NG_1", 0)) == -1) {
			z_n.err_s = err1_s + "NG_1" + err2_s + path_s;
			return false;
		}
		if ((txt_xx_none = z_n.index(z_n.lang_name_a, "XX_NONE", 0)) == -1) {
			z_n.err_s = err1_s + "XX_NONE" + err2_s + path_s;
			return false;
		}
		if ((txt_ng_none = z_n.index(z_n.lang_name_a, "NG_NONE", 0)) == -1) {
			z_n.err_s = err1_s + "NG_NONE" + err2_s + path_s;
			return false;
		}
		if ((txt_ng_same = z_n.index(z_n.lang_name_a, "NG_SAME", 0)) == -1) {
			z_n.err_s = err1_s + "NG_SAME" + err2_s + path_s;
			return false;
		}
		if ((txt_ng_xxxx = z_n.index(z_n.lang_name_a, "NG_XXXX", 0)) == -1) {
			z_n.err_s = err1_s + "NG_XXXX" + err2_s + path_s;
			return false;
		}
		if ((txt_ng_find = z_n.index(z_n.lang_name_a, "NG_FIND", 0)) == -1) {
			z_n.err_s = err1_s + "NG_FIND" + err2_s + path_s;
			return false;
		}
		if ((txt_ng_data = z_n.index(z_n.lang_name_a, "NG_DATA", 0)) == -1) {
			z_n.err_s = err1_s + "NG_DATA" + err2_s + path_s;
			return false;
		}
		if ((txt_run = z_n.index(z_n.lang_name_a, "RUN", 0)) == -1) {
			z_n.err_s = err1_s + "RUN" + err2_s + path_s;
			return false;
		}
		if ((txt_person = z_n.index(z_n.lang_name_a, "PERSON", 0)) == -1) {
			z_n.err_s = err1_s + "PERSON" + err2_s + path_s;
			return false;
		}
		else {
			// The person field's column is placed after the label: label form length plus 5.
			txt_person_cnt = (0 > txt_person)?0:z_n.form_length((string)z_n.get_n(z_n.lang_a, txt_person));
			((ii_data_l)z_n.get_n(z_n.security_a, 0)).column = txt_person_cnt + 5;
		}
		if ((txt_password = z_n.index(z_n.lang_name_a, "PASSWORD", 0)) == -1) {
			z_n.err_s = err1_s + "PASSWORD" + err2_s + path_s;
			return false;
		} else {
			// The password field sits after both labels; labels of 6 and 8 give 6 + 8 + 15 = 29.
			txt_password_cnt = (0 > txt_password)?0:z_n.form_length((string)z_n.get_n(z_n.lang_a, txt_password));
			((ii_data_l)z_n.get_n(z_n.security_a, 1)).column = txt_person_cnt + txt_password_cnt + 15;
		}
		if ((txt_not_found = z_n.index(z_n.lang_name_a, "NOT_FOUND", 0)) == -1) {
			z_n.err_s = err1_s + "NOT_FOUND" + err2_s + path_s;
			return false;
		}
		return true;
	}
	
	public void title_bar_v() {
		string exe_name_s = z_n.exe_name_s;
		int last_slash_i = z_n.last_index(z_n.exe_name_s, z_n.get_c(z_n.dir_s, 0));
		int last_space_i = z_n.last_index(z_n.exe_name_s, ' ');
		// The program name starts after whichever is later, the last directory separator or the
		// last space.
		if (last_slash_i < last_space_i) {
			last_slash_i = last_space_i;
		}
		if (0 < last_slash_i) {
			exe_name_s = z_n.substring_s(z_n.exe_name_s, last_slash_i + 1);
		}
		text_s = window_s + " " + z_n.to_string_s(z_n.count(program_list_n.a))
			+ "/" + z_n.job_s
			+ "/" + z_n.system_s
			+ "/" + z_n.server_name_s
			+ (z_n.equal_b(z_n.instance_s, "")||z_n.db_c=='D' ? "" : "\\" + z_n.instance_s)
			+ "/" + z_n.lang_s
			+ " " + (!z_n.equal_b(z_n.job_name_s, "") ? "(" + z_n.job_name_s + ")" : "")
			+ (!z_n.equal_b(z_n.title_s, "") ? "[" + z_n.title_s + "]" : "")
			+ " I " + z_n.version_s
			+ " " + exe_name_s;
		// Setting the caption may throw if the form is not usable; the title text is kept in
		// text_s either way.
		try{
			form_n.Text=text_s;
		}catch(System.Exception){
		}
	}
	
	/// <summary>
	/// The Start of Window Class
	/// </summary>
	/// <returns>Window 番 (00 - 99)</returns>
	public bool window_begin_b() {
		int window_i;
		string path_s,n_s;
		ii_zz_l t_n = new ii_zz_l();
		// Slots 00 to 99 are tried in order; a slot is taken only when the read check on its file
		// succeeds and this instance can open the file for writing, so each running window gets
		// its own number.
		for (window_i = 0;window_i < 100;window_i++) {
			n_s = z_n.to_string_s(window_i, 2);
			path_s = z_n.get_tmp_path_s(z_n.dir_s) + "$WINDOW" + n_s + "$.$$$";
			if (1 < z_n.read(path_s, "", t_n) && window_write_n.open_b(path_s, "", "")) {
				window_s = n_s;
				window_file_s = path_s;
				return true;
			}
		}
		// All 100 slots in use is reported as error 9.
		z_n.err_s = "over (99) window";
		sw_err = 9;
		return false;
	}
	
	/// <summary>
	/// End of Window Class
	/// </summary>
	public void window_end_v() {
        // Any pending socket receive is cancelled before the slot file is closed and deleted, so
        // the slot number becomes free for a later window.
        socket_n.receive_cancel();
		if (!z_n.equal_b(window_file_s, "")) {
			window_write_n.close_v();
			z_n.delete_file_b(window_write_n.file_s, "");
		}
	}

	/// <summary>
	/// Write - a string to the end of a file
	/// </summary>
	/// <param name="file_si">File</param>
	/// <param name="append_si">Append or new</param>
	/// <param name="encoding_si">Encoding</param>
	/// <param name="data_si">Character string</param>
	/// <returns>Can you succeed?</returns>

	public bool write_b(string file_si, string append_si, string encoding_si, string data_si) {
		ii_write_l write_n = new ii_write_l(z_n);
		bool sw_ti;
		if (!write_n.open_b(file_si, append_si, encoding_si)) {
			return false;
		}
		sw_ti = write_n.write_b(data_si);
		write_n.close_v();
		return sw_ti;
	}

	public void draw_string_v(System.Drawing.Graphics Graphics_ni, float width_fi,string s_si, System.Drawing.Font Font_ni, System.Drawing.Brush Brush_ni, float x_fi, float y_fi){
		string chr_s = "";
		float x_org_i = x_fi;
		if (width_fi==0){
			// With no width given, a cell is one tenth of the width of ten 'X' characters, which
			// averages out measurement padding.
			width_fi=Graphics_ni.MeasureString("XXXXXXXXXX", Font_ni).Width/10;
		}
		for (int i = 0;z_n.length(s_si) > i;i++){
			chr_s = "" + z_n.get_c(s_si, i);
			// A surrogate pair is drawn as one unit, and the index skips its second half.
			if (z_n.is_surrogate_b(z_n.get_c(s_si, i)) && z_n.length(s_si) > i+1){
				chr_s += z_n.get_c(s_si, ++i);
			}
			try {
				// A combining character is drawn at the previous character's position so it lands
				// on it, not in a new cell.
				Graphics_ni.DrawString(chr_s, Font_ni, Brush_ni, (z_n.UNION==z_n.kind_code(z_n.get_c(chr_s, 0))?x_org_i:x_fi), y_fi, StringFormat_n);
			} catch (System.Exception) {
			}
			x_org_i = x_fi;
			x_fi += z_n.form_length(z_n.get_c(chr_s, 0)) * width_fi;
		}
	}

	/// <summary>
	/// KANJI ON
	/// </summary>
	public void on_ime_v() {
			sc_n.ImeMode = System.Windows.Forms.ImeMode.On;
	}

	/// <summary>
	/// KANJI OFF
	/// </summary>
	public void off_ime_v() {
			sc_n.ImeMode = System.Windows.Forms.ImeMode.Off;
	}

	/// <summary>
	/// Temporary File Use Space _TMP20 Folder Usage Commands/Temporary Folder Usage Commands
	/// </summary>
	/// <param name="si">File name coding</param>
	/// <returns>File name processing results</returns>
	public string get_tmp_file_s(string si) {
		// Bare file names go to the temp folder; names with a drive or path separator, or any name
		// when program_c is 'F', are used as given.
		return ((program_c!='F' && -1 == z_n.index_any(si, new char[3]{':','\\','/'}) ? z_n.get_tmp_path_s(z_n.dir_s) : "")
				+ si);
	}

	/// <summary>
	/// menu main program name/(start) program a held program name search
	/// </summary>
	/// <param name="op_si">File name coding</param>
	/// <returns>File name processing results</returns>
	public bool menu_check_b(string op_si) {
		//Development Schedule Check (_MENU_PERMISSION)
		if (!z_n.equal_b(z_n.menu_permission_s, "ZZZZ")) {
			//Treatment of a program called from another program
			if (z_n.equal_b(z_n.main_program_s, "MENU")) {
				//To call a prohibited process
				if (!z_n.equal_b(z_n.menu_security_s, "A")) {
					z_n.err_s = "("+op_si+") _MENU_SECURITY!='A'";
					return false;
				}
			} else {
				//If you call a real process, you can not call it.
				z_n.err_s = "("+op_si+") _MENU_PERMISSION!='ZZZZ'";
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// CHECK_PERMISSION(CALL PROGRAM PERMISSION) / MENU_PERMISSION WHEN CALLING process and person permit "ZZZZ" is not possible
	/// </summary>
	/// <param name="permission_si">PERMISSION</param>
	/// <param name="op_s">PERMISSION(PERMISSION)</param>
	/// <returns>Can you succeed?</returns>
	public bool check_permission_b(string permission_si, string op_s) {
		//Development Schedule Check (_MENU_PERMISSION)
		if (!z_n.equal_b(z_n.menu_permission_s, "ZZZZ")) {
			z_n.err_s = "("+op_s+") _MENU_PERMISSION!='ZZZZ'";
			return false;
		}

		// Permissions are exactly four characters; anything else is rejected before the person
		// check.
		if (z_n.length(permission_si) != 4) {
			z_n.err_s = "("+op_s+") @LENGTH!=4 ("+permission_si+")";
			return false;
		}
		//Treatment of a program called from another program
		if (z_n.equal_b(z_n.main_program_s, "MENU")) {
			//観覧専用は起動×
			if (z_n.equal_b(z_n.menu_security_s, "X")) {
				z_n.err_s = "("+op_s+") _MENU_SECURITY='X'";
				return false;
			} else {
				//Director of personnel security? Process Access
				if (!z_n.equal_b(permission_si, "ZZZZ") && !z_n.equal_b(z_n.person_permission_s, "ZZZZ", permission_si)) {
					z_n.err_s = "("+op_s+") _PERSON_PERMISSION!='"+permission_si+"'";
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Read a program of JOB
	/// </summary>
	/// <returns>Can you succeed?</returns>
	public bool read_program_b() {
		// All program lists are cleared first, so a failed read leaves them empty rather than
		// holding the previous job's programs.
		z_n.clear_v(z_n.program_name_a);
		z_n.clear_v(z_n.program_a);
		z_n.program_a_max = 0;
		z_n.clear_v(z_n.copy_etc_name_a);
		z_n.clear_v(z_n.copy_etc_start_a);
		z_n.clear_v(z_n.copy_etc_end_a);

		// The MENU program in menu mode reads its list from a text file; every other case reads it
		// from the database.
		if (z_n.equal_b(z_n.main_program_s, "MENU") && program_c=='M') {
			z_n.inp_out_s = "OUT";
			if (!sc_n.program_b(z_n.get_bin_path_s() + z_n.iv_s + "_MENU.TXT")) {
				return false;
			}
		} else {
			//sql select (job program name read)
			if (!job_program_b()) {
				return false;
			}
			if (sql_n.sql_dbo_zzzz(z_n.program_a, z_n.sql_program_s)!=0) {
				return false;
			}
		}

		// An empty program list is an error, so program_a_max is always at least 1 after a true
		// return.
		if (z_n.count(z_n.program_a)==0) {
			z_n.err_s = "program is null";
			return false;
		}
		z_n.program_a_max = z_n.count(z_n.program_a);
		return true;
	}

	/// <summary>
	/// Excluding the specified characters
	/// </summary>
	/// <param name="alias_si">original string</param>
	/// <returns>String except for specific characters</returns>
	public string alias_s(string alias_si) {
		int alias_start_i = 0;
		int alias_end_i = 0;
		// Strips one leading '&' and one trailing '.', so "&AB." becomes "AB".
		if (z_n.starts_with_b(alias_si, "&")) {
			alias_start_i = 1;
		}
		if (z_n.ends_with_b(alias_si, ".")) {
			alias_end_i = 1;
		}
		return z_n.substring_s(alias_si, alias_start_i, z_n.length(alias_si) - alias_start_i - alias_end_i);
	}

	/// <summary>
	/// Editing Processing Subroutine - The table character string or column name of the converted character string for SQL is returned. 
	/// </summary>
	/// <param name="name_s">column name</param>
	/// <returns>column name</returns>
	public string set_alias_s(string name_si) {
		string[] table_names_sx = z_n.split_sx(name_si, '.');
		string ret_s = "";
		if (1 < z_n.count(table_names_sx)) {
			// "S1.COL" gives "1", dropping the leading 'S'; for three or more parts, or a first
			// part not starting with 'S', the part just before the column is used, so "X.T.COL"
			// gives "T".
			ret_s = (z_n.count(table_names_sx)!=2 || !z_n.starts_with_b(z_n.trim_s(table_names_sx[0]), "S"))?z_n.trim_s(table_names_sx[z_n.count(table_names_sx)-2]):z_n.substring_s(z_n.trim_s(table_names_sx[0]), 1);
		}
		// With no qualifier in the name, the program's default table alias is used.
		return (!z_n.equal_b(ret_s, ""))?ret_s:program_n.table_alias_s;
	}

	/// <summary>
	/// Editing Processing Subroutine - the table name or column name of the converted string for SQL is returned with the table name added to the column name 
	/// </summary>
	/// <param name="name_si">column name</param>
	/// <returns>column name</returns>
	public string set_alias_column_name_s(string name_si) {
		string alias_s = set_alias_s(name_si);
		return alias_s + (!z_n.equal_b(alias_s, "") ? "." : "")
				+ z_n.dot_string_s(name_si);
	}

	/// <summary>
	/// Editing Processing Subroutine - For A Record Column Select Columns list creating
	/// </summary>
	/// <param name="names_si">column name, column name,... </param>
	/// <returns>Select list</returns>
	public string set_column_names_s(string names_si) {
		names_si = z_n.trim_s(names_si);
		if (z_n.equal_b(names_si, "")) {
			return "";
		}
		string[] names_sx = z_n.split_sx(names_si, ',');
		string names2_s = "";
		string stage2_s = "";
		for (int i = 0;i < z_n.count(names_sx);i++) {
			names2_s += stage2_s + z_n.dot_string_s(names_sx[i]);
			stage2_s = ",";
		}
		return names2_s;
	}

	/// <summary>
	/// Editing Processing Subroutine - The table character string or column name of the converted string for SQL is returned. - Table name while contents solution
	/// </summary>
	/// <param name="sya_ni">Variable management of symmetric table name substitution generality "#"</param>
	/// <param name="at_ni">Universal variable management for local input "@"</param>
	/// <param name="ast_ni">ASTERISK common variable management for Director's issue "*"</param>
	/// <param name="amp_ni">Variable management of table name substitution generality of "&"</param>
	/// <param name="data_ni">Column names</param>
	/// <returns>Table name alias</returns>
	public string alias_s(ii_zz_l sya_ni, ii_zz_l at_ni, ii_zz_l ast_ni, ii_zz_l amp_ni, ii_data_l data_ni) {
		int index_i;
		// Counts the prefix marks '@', '*', '&' and '#' at the start of the alias; counting stops
		// at the first other character.
		sya_ni.i = ast_ni.i = at_ni.i = amp_ni.i = 0;
		for (index_i = 0;z_n.length(data_ni.alias_s) > index_i;index_i++) {
			if (z_n.get_c(data_ni.alias_s, index_i) == '@') {
				at_ni.i++;
			} else if (z_n.get_c(data_ni.alias_s, index_i) == '*') {
				ast_ni.i++;
			} else if (z_n.get_c(data_ni.alias_s, index_i) == '&') {
				amp_ni.i++;
			} else if (z_n.get_c(data_ni.alias_s, index_i) == '#') {
				sya_ni.i++;
			} else {
				break;
			}
		}
		// The alias is what follows the prefix marks, without a trailing '.'; "@&T1." leaves "T1".
		string alias_s = z_n.substring_s(data_ni.alias_s, index_i, z_n.length(data_ni.alias_s)-index_i-(!z_n.ends_with_b(data_ni.alias_s,".")?0:1));
		if (z_n.equal_b(alias_s, "")) {
			alias_s = set_alias_s(data_ni.name_s);
		}
		return !z_n.equal_b(alias_s, "")?alias_s:set_alias_s(data_ni.name_s);
	}

	/// <summary>
	/// Editing Processing Subroutine - SQL clause where Edit
	/// </summary>
	/// <param name="data_ni">A record of ATTR's management table</param>
	/// <returns>column name</returns>
	public string set_where_s(ii_data_l data_ni) {
		string likequery_s;
		string typel_s = "";
		string data_s = data_ni.data_s;
		// Numeric types compare with ">=" and treat empty as 0; date type 'E' also uses ">=".
		if (z_n.equal_b(z_n.get_c(data_ni.type1_s, 0), '+', '-', 'F')) {
			likequery_s = ">=";
			if (z_n.equal_b(data_s, "")) {
				data_s = "0";
			}
		} else if (z_n.get_c(data_ni.type1_s, 0) == 'E') {
			// A date shorter than eight characters is replaced by a fixed eight-digit start date;
			// for database 'I' it is then rewritten as "yyyy-mm-dd 00:00:00".
			if (z_n.length(data_s) < 8) {
				data_s = "17530101";
			}
            if (z_n.db_c == 'I') {
                data_s = z_n.substring_s(data_s, 0, 4) + "-" + z_n.substring_s(data_s, 4, 2) + "-" + z_n.substring_s(data_s, 6, 2) + " 00:00:00";
            }
			likequery_s = ">=";
		} else {
			likequery_s = " LIKE ";
			typel_s = "L";
		}
		// Marks 'O' and 'K' force an exact match, then any mark3_s operator overrides that, and
		// mark3_s values "L", "I" and "E" bring back LIKE with that wildcard style.
		if (data_ni.mark2_c == 'O' || data_ni.mark1_c == 'K') {
			likequery_s = "=";
			typel_s = "";
		}
		if (!z_n.equal_b(data_ni.mark3_s, "")) {
			likequery_s = data_ni.mark3_s;
			typel_s = "";
		}
		if (z_n.equal_b(data_ni.mark3_s, "L", "I", "E")) {
			likequery_s = " LIKE ";
			typel_s = data_ni.mark3_s;
		}
		// A select expression replaces the column when given; mark3_s "E" wraps the column in
		// RTRIM so trailing blanks do not block the match.
		return ((!z_n.equal_b(data_ni.select_s, "") ? edit_s(data_ni.select_s) : (z_n.equal_b(data_ni.mark3_s, "E") ? "RTRIM(" : "") + set_alias_column_name_s(data_ni.name_s) + (z_n.equal_b(data_ni.mark3_s, "E") ? ")" : "")) + likequery_s + sql_data_s(data_ni, typel_s));
	}

	/// <summary>
	/// Editing Processing Subroutine - The table character string or column name of the converted string for SQL is returned. - Table name while contents solution
	/// </summary>
	/// <param name="check_si">Column detail Item list name (SECTION 2)</param>
	/// <param name="check63_si">WHERE (?) Empty due to any pending order (SECTION 2)</param>
	/// <param name="check64_si">WHERE (? *...) 系</param>
	/// <param name="check65_si">WHERE (? IN ...) 系</param>
	/// <param name="check66_si">WHERE (?_AND_SPACE) 系</param>
	/// <returns>column name</returns>
	public string check_and_s(string check_si, string check63_si, string check64_si, string check65_si, string check66_si) {
		// The check63 part is dropped for names starting with SECTION2, SELECT2 or LISTBOX2.
		string check_s = z_n.trim_s((!z_n.starts_with_b(check_si, "SECTION2")
					&& !z_n.starts_with_b(check_si, "SELECT2")
					&& !z_n.starts_with_b(check_si, "LISTBOX2") ? check63_si : "")
				+ check64_si
				+ check65_si
				+ check66_si);
		// The combined check is wrapped in " AND(...)" unless it is exactly "?_AND_SPACE?", which
		// is used as given; an empty check yields an empty string.
		return (!z_n.equal_b(check_s, "") ? ((!z_n.equal_b(check_s, "?_AND_SPACE?") ? " AND(" + check_s + ")" : check_s) + z_n.new_line_s()) : "");
	}

	/// <summary>
	/// Common counter for comments
	/// </summary>
	public void common_counter_v() {
		// _COUNTER is expected to be the first common entry, because the lines below change index
		// 0.
		z_n.add_v(z_n.common_a,new ii_data_l("_COUNTER", z_n));
		((ii_data_l)z_n.get_n(z_n.common_a, 0)).length0 = 3;
		((ii_data_l)z_n.get_n(z_n.common_a, 0)).length1 = 3;
		((ii_data_l)z_n.get_n(z_n.common_a, 0)).type1_s = "+";
	}

	/// <summary>
	/// Common counter for comments
	/// </summary>
	/// <param name="s1_si">Common name</param>
	/// <param name="s2_si">Common data</param>
	/// <returns>Common data</returns>
	public ii_data_l common_set_data_n(string s1_si, string s2_si) {
		int a_i;
		for (a_i = 0;z_n.count(z_n.common_a) > a_i;a_i++) {
			if (z_n.equal_b(s1_si, ((ii_data_l)z_n.get_n(z_n.common_a, a_i)).name_s)) {
				((ii_data_l)z_n.get_n(z_n.common_a, a_i)).data_s = s2_si;
				break;
			}
		}
		// A name not found is appended, so later calls with the same name update that entry.
		if (z_n.count(z_n.common_a) <= a_i) {
			z_n.add_v(z_n.common_a,new ii_data_l(s1_si, s2_si, "", z_n));
			a_i = z_n.count(z_n.common_a) - 1;
		}
		return (ii_data_l)z_n.get_n(z_n.common_a, a_i);
	}
	
	/// <summary>
	/// Separation of names and input instructions 
	/// </summary>
	/// <param name="name_ni">name</param>
	/// <param name="value_ni">value</param>
	/// <param name="s_si">data</param>
	/// <returns></returns>
	public bool name_value_b(ii_zz_l name_ni, ii_zz_l value_ni, string s_si) {
		int index_i;
		///
		// Input instructions  A character string begins with #
		///
		if ((index_i = z_n.index(s_si, '=')) == -1) {
			name_ni.s = '#' + z_n.upper_s(z_n.trim_s(s_si));
			value_ni.s = "";
			return false;
		}
		name_ni.s = '#' + z_n.upper_s(z_n.trim_s(z_n.substring_s(s_si, 0, index_i)));
		value_ni.s = z_n.trim_s(z_n.substring_s(s_si, index_i + 1));
		return true;
	}

	/// <summary>
	/// Tool data contents calculation result of the expression string changes
	/// </summary>
	/// <param name="sb_s">[Character string expression] in data name.Character constant ¦ Numeric constant ¦ Character string expression &#8251; ¦ Numeric expression &#8251;Is</param>
	/// <returns>Tool data contents calculation result of the expression string changes</returns>
	public string edit_s(string s_si) {
		ii_zz_l ret_n = new ii_zz_l();
		edit_b(ret_n, s_si);
		return ret_n.s;
	}

	/// <summary>
	/// 数据Column expression character string quotations (or double quote) solution
	/// </summary>
	/// <param name="ret_ni"></param>
	/// <param name="s_si"> [ ] quotations (string expression in data name. Character constant ¦ Numeric constant ¦ Character string expression ¦ Numeric expression)</param>
	/// <returns>Can you succeed?</returns>
	public bool edit_b(ii_zz_l ret_ni, string s_si) {
		bool bl = true;
		int previous_i = 0, index_i, console_i = 0;
		string name_s = "";
		string err_s = "";
		ii_zz_l bk_n = new ii_zz_l(), dt_n = new ii_zz_l();

		//The data name and the cut text, and concatenates
		ret_ni.s = "";
		for (index_i = 0;z_n.length(s_si) > index_i;index_i++) {
			// Tracks whether the scan is inside single quotes; data pasted there is escaped as a
			// SQL string, data outside is pasted as is.
			if (z_n.get_c(s_si, index_i) == '\'') {
				if (console_i == 0) {
					console_i = 1;
				} else {
					console_i = 0;
				}
			} else if (z_n.get_c(s_si, index_i) == '?') {
				ret_ni.s += z_n.substring_s(s_si, previous_i, index_i - previous_i);
				previous_i = index_i;
				// An unpaired '?' stops the scan; the text from that '?' on is still appended
				// after the loop.
				if ((index_i = z_n.index(s_si, '?', previous_i + 1)) == -1) {
					//When the'?'does not pair
					if (z_n.equal_b(err_s, "")) {
						err_s = "? not Even";
					}
					bl = false;
					break;
				}
				name_s = z_n.substring_s(s_si, previous_i + 1, index_i - previous_i - 1);
				// An empty or unknown name leaves "?name?" in the output, and only the first error
				// is kept for err_s.
				if (z_n.equal_b(name_s, "") || !program_n.get_data_b(bk_n, dt_n, name_s)) {
					//When it does not search data
					if (z_n.equal_b(err_s, "")) {
						if (z_n.equal_b(name_s, "")) {
							err_s = "data name is space";
						} else {
							err_s = z_n.err_s;
						}
					}
					bl = false;
					ret_ni.s += z_n.substring_s(s_si, previous_i, index_i - previous_i + 1);
				} else {
					//If the contents are empty
					if (z_n.equal_b(bk_n.s, "") && z_n.equal_b(dt_n.c, '+', '-')) {
						bk_n.s = "0";
					}
					// Empty data between two quotes becomes a single blank, so '' turns into ' '.
					if (z_n.equal_b(bk_n.s, "") && 0 < z_n.length(ret_ni.s)
							&& z_n.get_c(ret_ni.s, z_n.length(ret_ni.s) - 1) == '\'' && index_i + 1 < z_n.length(s_si)
							&& z_n.get_c(s_si, index_i + 1) == '\'') {
						bk_n.s = " ";
					}
					ret_ni.s += (console_i != 1) ? bk_n.s : sql_string_s(bk_n.s);
				}
				///
				// Next start address
				///
				previous_i = index_i + 1;
				if (previous_i >= z_n.length(s_si)) {
					break;
				}
			}
		}

		if (previous_i < z_n.length(s_si)) {
			ret_ni.s += z_n.substring_s(s_si, previous_i);
		}
		if (!bl) {
			z_n.err_s = err_s;
		}
		return bl;
	}

	///
	// Function key function Data acquisition (modify the OPERATION)
	///
	/// <summary>
	/// Function key function Data acquisition (modify the OPERATION)
	/// </summary>
	/// <returns>Can you succeed?</returns>
	public bool init_fix_b() {
		if (sql_n.select_etc(z_n.fix_a, "@")!=0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// (Modify) Control of Control Operation
	/// </summary>
	/// <param name="a_ai">Search for data management area</param>
	/// <param name="name_si">Data management Search for item name</param>
	/// <param name="data_si">item content</param>
	/// <returns>Success or failure? * Was changed, true。</returns>
	public bool set_name_data_b(System.Collections.ArrayList a_ai, string name_si, string data_si) {
		// Returns false only when the item exists and already holds the same value; a new item is
		// appended and reported as changed.
		if (get_name_b(a_ai, name_si)) {
			if (z_n.equal_b(data_si, get_name_data_n.data_s)) {
				return false;
			}
			get_name_data_n.data_s = data_si;
			return true;
		} else {
			z_n.add_v(a_ai, new ii_data_l(name_si, data_si, "", z_n));
		}
		return true;
	}
	/// <summary>
	/// (Acquisition) Control of Control Operation
	/// </summary>
	/// <param name="a_ai">Search for data management area</param>
	/// <param name="name_si">Data management Search for item name</param>
	/// <returns>Success or failure? * Was changed, true。</returns>
	public bool get_name_add_b(System.Collections.ArrayList a_ai, string name_si) {
		return get_name_b(a_ai, name_si, 1);
	}
	/// <summary>
	/// (Acquisition) Control of Control Operation
	/// </summary>
	/// <param name="a_ai">Search for data management area</param>
	/// <param name="name_si">Data management Search for item name</param>
	/// <returns>Success or failure? * Can I get content getなら true</returns>
	public bool get_name_b(System.Collections.ArrayList a_ai, string name_si) {
		return get_name_b(a_ai, name_si, 0);
	}
	/// <summary>
	/// On a hit, or when mode 1 appends a new item, get_name_data_n points at the item; on a plain
	/// miss it is set to null.
	/// </summary>
	private bool get_name_b(System.Collections.ArrayList a_ai, string name_si, int sw_ii) {
		int search_i;
		for (search_i = 0;z_n.count(a_ai) > search_i;search_i++) {
			if (z_n.equal_b(name_si, ((ii_data_l)z_n.get_n(a_ai, search_i)).name_s)) {
				get_name_data_n = (ii_data_l)z_n.get_n(a_ai, search_i);
				return true;
			}
		}
		if (sw_ii == 1) {
			z_n.add_v(a_ai,get_name_data_n=new ii_data_l(name_si, "", "", z_n));
			return true;
		}
		get_name_data_n = null;
		return false;
	}

	///
	// KEY control
	///
	/// <summary>
	/// Read a control key of MENU
	/// </summary>
	/// <returns></returns>
	public bool init_sw_b() {
		if (sql_n.select_etc(z_n.sw_a, "%")!=0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// JOB The Program ¦Name reading
	/// </summary>
	/// <returns>Can you succeed?</returns>
	public bool job_program_b() {
		z_n.sql_program_s = "";
		string union_s = "";
		string sql_menu1_s = "SELECT SYSTEM_COPY1,SYSTEM_COPY2,SYSTEM_COPY3,SYSTEM_COPY4,SYSTEM_COPY5,"
				+ (z_n.db_c != 'D' ? "" : "CAST(") + "SYSTEM_PERMISSION" + (z_n.db_c != 'D' ? "" : " AS VARCHAR(4))") + ",SYSTEM_PART,SYSTEM_SECURITY,SYSTEM_PROGRAM_KIND,SYSTEM_MENU FROM "
				+ sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE WHERE SYSTEM_LANG=" + sql_char_s(z_n.lang_s)
				+ " AND SYSTEM_MENU0='" + sql_string_s(z_n.substring_s(z_n.job_s, 0, 4)) + "' AND SYSTEM_MENU1='" + sql_string_s(z_n.substring_s(z_n.job_s, 4, 2)) + "' AND SYSTEM_MENU2='" + sql_string_s(z_n.substring_s(z_n.job_s, 6, 2)) + "' AND SYSTEM_MENU3='" + sql_string_s(z_n.substring_s(z_n.job_s, 8, 2)) + "'"
				+ " AND SYSTEM_TEST IN(' '" + (!z_n.equal_b(z_n.test_s, "TEST") ? "" : ",'TEST','REAL'") + ")"
				+" AND Z_CANCEL=' '";
		if (sql_n.sql_dbo_zzzz(sql_menu1_s)!=0) {
			return false;
		}
		if (z_n.db_record_cnt == 0) {
			z_n.err_s = "not found menu (" + z_n.job_s + ")";
			return false;
		}
		// Result columns are read by position: 5 permission, 6 part, 7 security, 8 kind, 9 menu
		// name.
		z_n.menu_permission_s = (string)z_n.get_n(sql_n.sql_a, 5);
		program_n.job_permission_default_s = z_n.menu_permission_s;
		z_n.part_s = (string)z_n.get_n(sql_n.sql_a, 6);
		z_n.menu_security_s = (string)z_n.get_n(sql_n.sql_a, 7);
		z_n.menu_kind_s = (string)z_n.get_n(sql_n.sql_a, 8);
		// Only the kind "INPUT" selects "INP"; every other kind is "OUT".
		z_n.inp_out_s = !z_n.equal_b(z_n.menu_kind_s, "INPUT") ? "OUT" : "INP";
		z_n.job_name_s = (string)z_n.get_n(sql_n.sql_a, 9);
		z_n.add_v(z_n.program_name_a, z_n.job_s);
		int test_i = 0;
		// A second copy column of "ZZZZZZZZZZ" redirects to the menu named in the first copy
		// column; the chain is followed at most five extra steps so a loop cannot run forever.
		while (z_n.equal_b((string)z_n.get_n(sql_n.sql_a, 1), "ZZZZZZZZZZ")) {
			string menu0_s = z_n.trim_s((string)z_n.get_n(sql_n.sql_a, 0));
			z_n.add_v(z_n.program_name_a, menu0_s);
			sql_menu1_s = "SELECT SYSTEM_COPY1,SYSTEM_COPY2,SYSTEM_COPY3,SYSTEM_COPY4,SYSTEM_COPY5,"
					+ (z_n.db_c != 'D' ? "" : " CAST(") + "SYSTEM_PERMISSION" + (z_n.db_c != 'D' ? "" : " AS VARCHAR(4))") + ",SYSTEM_PART,SYSTEM_SECURITY,SYSTEM_PROGRAM_KIND,SYSTEM_MENU FROM "
					+ sql_n.m_real_dbo_zzzzzz_s() + "_I_MENU_TABLE WHERE SYSTEM_LANG=" + sql_char_s(z_n.lang_s)
					+ " AND SYSTEM_MENU0='" + sql_string_s(z_n.substring_s(menu0_s, 0, 4)) + "' AND SYSTEM_MENU1='" + sql_string_s(z_n.substring_s(menu0_s, 4, 2)) + "' AND SYSTEM_MENU2='" + sql_string_s(z_n.substring_s(menu0_s, 6, 2)) + "' AND SYSTEM_MENU3='" + sql_string_s(z_n.substring_s(menu0_s, 8, 2)) + "'"
					+ " AND SYSTEM_TEST IN(' '" + (!z_n.equal_b(z_n.test_s, "TEST") ? "" : ",'TEST','REAL'") + ")"
					+ " AND Z_CANCEL=' '";
			if (sql_n.sql_dbo_zzzz(sql_menu1_s)!=0) {
				return false;
			}
			if (z_n.db_record_cnt == 0) {
				z_n.err_s = "not found copy menu (" + menu0_s + "(" + z_n.job_s + "))";
				return false;
			}
			if (5 <= test_i) {
				z_n.err_s = "over (5) menu 'ZZZZZZZZZZ'(" + menu0_s + "(" + z_n.job_s + "))";
				return false;
			}
			test_i++;
		}
		// The five copy columns of the last menu read are added as further jobs; blanks are
		// skipped below.
		for (int copy_i = 0;copy_i < 5;copy_i++) {
			z_n.add_v(z_n.program_name_a, z_n.trim_s((string)z_n.get_n(sql_n.sql_a, copy_i)));
		}
		for (int program_name_i = 0;program_name_i < z_n.count(z_n.program_name_a);program_name_i++) {
			if (!z_n.equal_b((string)z_n.get_n(z_n.program_name_a, program_name_i), "")) {
				// Each job's programs are tagged with the job's position in program_name_a, so
				// ORDER BY 1,2 lists the job's own programs first, then copies in order, each by
				// sequence number; programs starting with '*' are left out.
				z_n.sql_program_s += union_s
						+ "SELECT '" + program_name_i + "',SYSTEM_SEQ,SYSTEM_PROGRAM FROM " + sql_n.m_real_dbo_zzzzzz_s() + "_I_PROGRAM_TABLE"
						+ " WHERE SYSTEM_JOB='" + sql_string_s((string)z_n.get_n(z_n.program_name_a, program_name_i)) + "'"
						+ " AND Z_CANCEL=' '"
						+ " AND SYSTEM_PROGRAM NOT LIKE '*%'";
				union_s = " UNION ";
			}
		}
		z_n.sql_program_s += " ORDER BY 1,2";
		return true;
	}

	/// <summary>
	/// Output of an error message to the error occurrence table
	/// </summary>
	/// <param name="msg_si">Error message</param>
	public void error_log_v(string msg_si) {
		// Line breaks are flattened so a message stays on one trace line.
		trace_v(0, z_n.replace_s(z_n.replace_s(msg_si, '\r', ' '), '\n', ' '));
		///
		// REAL Mastering only output
		///
        if (!z_n.equal_b(z_n.test_s, "REAL")){
            return;
        }
		ii_zz_l length = new ii_zz_l();
		int form_length_i;
		form_length_i = 0;
		length.i = 0;
		// Keeps as many characters as fit within 49998 form-length units, counting wide characters
		// by their form length, and never splits a character.
		while (length.i < z_n.length(msg_si)) {
			if (49998 < form_length_i + z_n.form_length(length, z_n.get_c(msg_si, length.i))) {
				///
				// LONGTEXT For exceeding the maximum length
				///
				break;
			}
			form_length_i += z_n.form_length(length, z_n.get_c(msg_si, length.i));
			length.i++;
		}

		sql_n.sql_dbo_zzzz("INSERT INTO " + sql_n.m_real_dbo_zzzzzz_s() + "_I_ERROR_TABLE(" + z_insert_name_s() + ",SYSTEM_TIME,SYSTEM_JOB,SYSTEM_COMPUTER,SYSTEM_ERROR) VALUES("
				+ z_insert_value_s() + "," + db_n.now17_s + "," + sql_char_s(z_n.job_s) + "," + sql_char_s(z_n.computer_s) + "," + sql_nchar_s(z_n.substring_s(msg_si, 0, length.i)) + ")");
	}

	/// <summary>
	/// Opening OPTION file
	/// </summary>
	/// <param name="s2_si">OPTION file name</param>
	/// <returns>Success or failure</returns>
	public bool option_b(string s2_si) {
		string[] option_sx;
		ii_read_l read_n = new ii_read_l(z_n);

		// The option file name is recorded in exe_option_s before reading, so it is passed on to
		// sub-programs even when reading fails.
		z_n.exe_option_s = z_n.exe_param_s + " " + s2_si;
		if (!read_n.open_b(z_n.get_bin_path_s() + s2_si, "")) {
			return false;
		}
		if (read_n.read() != 0) {
			read_n.close_v();
			return false;
		}
		read_n.close_v();
		option_sx = z_n.split_sx(read_n.data_s, '\t');
		// The option line must have exactly 11 tab-separated fields; the last is a check value and
		// only its success counts.
		if (z_n.count(option_sx) == 11) {
			z_n.lang_system_s = z_n.trim_s(option_sx[0]);
			z_n.server_name_s = z_n.trim_s(option_sx[1]);
			z_n.system_s = z_n.trim_s(option_sx[2]);
			set_db_soft_v(z_n.trim_s(option_sx[3]));
			z_n.setup_s = z_n.trim_s(option_sx[4]);
			z_n.instance_s = z_n.trim_s(option_sx[5]);
			z_n.system_name_s = z_n.trim_s(option_sx[6]);
			// Password fields are kept untrimmed, so surrounding blanks stay part of the value.
			z_n.password_real_s = option_sx[7];
			z_n.password_test_s = option_sx[8];
			z_n.password_link_s = option_sx[9];
			if (ii_password_l.pwd32check_b(option_sx[10], z_n)) {
				return true;
			}
		}
		z_n.err_s = z_n.get_bin_path_s() + s2_si + " Error";
		return false;
	}

	/// <summary>
	/// Mono Name setting
	/// </summary>
	public void java_exe_name_v(){
	}

	/// <summary>
	/// Launch of a lower program
	/// </summary>
	/// <param name="s1_si">start up for</param>
	/// <param name="s2_si">Start Program</param>
	/// <param name="test_si">Test mastering</param>
	/// <returns>End Code</returns>
	public int process_i(string s1_si,string s2_si,string test_si) {
		// On OS 'U' the program runs under mono with the exe name as its first argument.
		return z_n.process(z_n.os_c!='U'?z_n.exe_name_s:"mono", (z_n.os_c!='U'?"":z_n.exe_name_s+" ")
				+ z_n.lang_s
				+ " " + z_n.exe_option_s + " " + s1_si + " " + test_si
				+ " " + (!z_n.equal_b(z_n.person_security_s, "")
						? "ZZZZZZ_ARG_PERSON=" + z_n.arg_set_s(z_n.person_s) + " ZZZZZZ_ARG_PERMISSION=" + z_n.arg_set_s(z_n.person_permission_s) + " ZZZZZZ_ARG_PERSON_NAME=" + z_n.arg_set_s(z_n.person_name_s) + " ZZZZZZ_ARG_SECURITY=" + z_n.person_security_s + " ZZZZZZ_ARG_PASS=" + z_n.arg_set_s(pass_menu_s(z_n.person_security_s, z_n.substring_s(z_n.date_time_s(z_n.date_time_now_s(), 0), 8, 6)) + s1_si) + " " : "")
				+ s2_si,false);
	}

	/// <summary>
	/// MENU To the start-up program PASSWORD Date ¦ Person Permission Become
	/// </summary>
	/// <returns>Encoded string</returns>
	public string pass_menu_s(string i1_s,string i2_s) {
		// The inner value combines computer, system, person, pass_date_s and the date-time part;
		// the outer value adds the person permission and the security code, keyed by setup_s, so
		// the sub-program can rebuild it from the same values.
		return ii_password_l.pwd15_s(z_n.person_permission_s + i1_s, z_n.setup_s, ii_password_l.pwd15_s(z_n.computer_s, z_n.system_s, z_n.person_s + pass_date_s + i2_s, z_n), z_n);
	}

	/// <summary>
	/// Database Option Setting
	/// </summary>
	/// <param name="db_soft_si">Database software</param>
	public void set_db_soft_v(string db_soft_si) {
		z_n.db_soft_s = db_soft_si;
		// Empty software name gives 'M'; names starting with MYSQL or MRDB give 'L', SYMF gives
		// 'F', and others use their first letter.
		z_n.db_c = (z_n.length(z_n.db_soft_s)!=0?(z_n.starts_with_b(z_n.db_soft_s, "MYSQL")
					|| z_n.starts_with_b(z_n.db_soft_s, "MRDB") ? 'L' : (!z_n.starts_with_b(z_n.db_soft_s, "SYMF") ? z_n.get_c(z_n.db_soft_s, 0) : 'F')):'M');
		set_db_v();
	}

	/// <summary>
	/// Database soft Option set
	/// </summary>
	public void set_db_v() {
		db_n.set_b(z_n.db_c, z_n.system_s, z_n.db_soft_s, z_n);
		// Any open connection is closed with commit, so the next statement connects with the new
		// settings.
		sql_n.sql_close_v(z_n.COMMIT,0);
	}

	/// <summary>
	/// Seting the password
	/// </summary>
	/// <param name="s_ni">Replace the strings <REAL> The password of the production database <TEST> Mastering database password <LINK> Linked database password</param>
	public void set_password_v(ii_zz_l s_ni) {
		// Placeholders are replaced only for the two listed jobs, in REAL mode, and when the
		// server name matches this machine's name in upper case.
		if (z_n.equal_b(z_n.job_s, "ZZZZ010540", "ZZZZ010525")
				&& z_n.equal_b(z_n.test_s, "REAL")
				&& z_n.equal_b(z_n.server_name_s, z_n.upper_s(z_n.machine_name_s()))) {
			s_ni.s = z_n.replace_s(s_ni.s, "*REAL*", ii_password_l.pwddb_s(z_n.password_real_s, "_PASSWORD_REAL", z_n, "OUT"));
			s_ni.s = z_n.replace_s(s_ni.s, "*TEST*", ii_password_l.pwddb_s(z_n.password_test_s, "_PASSWORD_TEST", z_n, "OUT"));
			s_ni.s = z_n.replace_s(s_ni.s, "*LINK*", ii_password_l.pwddb_s(z_n.password_link_s, "_PASSWORD_LINK", z_n, "OUT"));
		}
	}

	/// <summary>
	/// Unique expression string processing for each database
	/// </summary>
	/// <param name="s_si">Column value expression string</param>
	/// <returns>Editing string</returns>
	public string sql_nchar_s(string s_si) {
		return db_n.n_s
				+ sql_char_s(s_si);
	}

	/// <summary>
	/// Unique expression string processing for each database
	/// </summary>
	/// <param name="s_si">Column value expression string</param>
	/// <returns>Editing string</returns>
	public string sql_string_s(string s_si) {
		// P90, P8x and 'L' databases also need backslashes doubled; others only double single
		// quotes.
		return (!z_n.equal_b(z_n.db_soft_s, "P90")
						&& !z_n.starts_with_b(z_n.db_soft_s, "P8")
						&& z_n.db_c != 'L' ? z_n.replace_s(s_si, "'", "''") : z_n.replace_s(z_n.replace_s(s_si, "'", "''"), "\\", "\\\\"));
	}

	/// <summary>
	/// Edit and escape strings for common variables
	/// </summary>
	/// <param name="data_ni">ATTR data attribute</param>
	/// <param name="s_si">Empty or "L" or "I" or "E" or "N"</param>
	/// <returns>Escaped string</returns>
	public string sql_data_s(ii_data_l data_ni, string s_si) {
		int s_i = 0;
		string mark_s = "'";
		string data_s = data_ni.data_s;
		// Numeric values are not quoted; an empty value or one of only zeros, signs and dots
		// becomes "0".
		if (z_n.equal_b(s_si, "") && z_n.equal_b(data_ni.type1_s, "+", "-", "F")) {
			mark_s = "";
			if (z_n.equal_b(data_ni.data_s, "")) {
				data_s = "0";
			}
			for (s_i = 0;s_i < z_n.length(data_s);s_i++) {
				if (z_n.get_c(data_s, s_i) != '0' && z_n.get_c(data_s, s_i) != '+' && z_n.get_c(data_s, s_i) != '-' && z_n.get_c(data_s, s_i) != '.') {
					break;
				}
			}
			if (s_i == z_n.length(data_s)) {
				data_s = "0";
			}
		} else if (z_n.equal_b(data_ni.type1_s, "E")) {
			data_s = z_n.date_time_edit_s(data_s, 2);
			mark_s = "'";
		} else if (z_n.equal_b(s_si, "") && z_n.equal_b(data_ni.data_s, "")) {
			data_s = " ";
		} else {
			data_s = sql_string_s(data_s);
		}
		// "I" and "E" put '%' in front, "L" and "I" put it at the end; so "I" means contains and
		// "L" means starts with.
		return (z_n.equal_b(mark_s, "'") && !z_n.equal_b(sql_nchar_s(data_ni), "") ? db_n.n_s : "") + mark_s
				+ (!z_n.equal_b(s_si, "I", "E") ? "" : "%") + data_s + (!z_n.equal_b(s_si, "L", "I") ? "" : "%") + mark_s;
	}

	/// <summary>
	/// String editing (high nature only according to the character set environment)
	/// </summary>
	/// <param name="data_ni">ATTR data attribute</param>
	/// <returns>String</returns>
	public string sql_nchar_s(ii_data_l data_ni) {
		return z_n.index(z_n.TYPE1_NCHAR_S, z_n.get_c(data_ni.type1_s, 0)) != -1
					|| z_n.index(z_n.TYPE2_NCHAR_S, data_ni.type2_c) != -1 ? db_n.n_s : "";
	}

	/// <summary>
	/// PERMISSION
	/// </summary>
	/// <returns>PERMISSION</returns>
	public string sql_permission_s() {
		// Falls back to "ZZZZ" when the program data cannot give a permission.
		try{
			return program_n.job_permission_s;
		}catch(System.Exception){
			return "ZZZZ";
		}
	}

	/// <summary>
	/// Tool trace to output
	/// </summary>
	/// <param name="sw_ii">Type</param>
	/// <param name="s_si">Type</param>
	public void trace_v(int sw_ii,string s_si) {
		if (z_n.sw_cgi == 0) {
			// Trace level "1" writes everything, "0" writes only type 1 calls; the first write
			// creates the file and later writes append.
			if (z_n.equal_b(z_n.sw_trace_s, "1") || (z_n.equal_b(z_n.sw_trace_s, "0") && sw_ii == 1)) {
				z_n.write_b(z_n.get_tmp_path_s(z_n.dir_s) + z_n.trace_file_s, z_n.trace_add_s, "UTF-8,W", s_si);
				z_n.trace_add_s = "ADD";
			}
		}
	}

	/// <summary>
	/// JOB Use Record Table reflection update
	/// </summary>
	/// <param name="sw_ii">Forced update MENU ending time</param>
	/// <returns>SQL return code</returns>
	public int use_job(int sw_ii) {
		string use_s = sql_n.m_real_dbo_zzzzzz_s() + "_I_USE_TABLE";
		// Nothing is recorded unless forced or a use is pending; the pending flag is cleared even
		// when TEST mode then skips the update.
		if (sw_ii == 0 && sw_use_job == 0) {
			return 0;
		}
		sw_use_job = 0;
		if (z_n.equal_b(z_n.test_s, "TEST")) {
			return 0;
		}
		// Inserts a zero-count row only when none exists for this month, job, computer and person,
		// then the update adds one; database 'L' skips the existence check.
		if (sql_n.sql_dbo_zzzz("INSERT INTO  " + use_s + "(Z_ADD,SYSTEM_YEAR_MONTH,SYSTEM_JOB,SYSTEM_COMPUTER,SYSTEM_PERSON,SYSTEM_USE)SELECT "
				+ db_n.now17_s + "," + db_n.sql_yyyymm_s + "," + sql_char_s(z_n.job_s) + "," + sql_char_s(z_n.computer_s) + "," + sql_char_s(!z_n.equal_b(z_n.person_s, "") ? z_n.person_s : "?") + ",0 "
				+ z_n.replace_s(db_n.from_dual_s, "*", z_n.system_s + z_n.substring_s(z_n.real_test_s, 0, 1))
				+ (z_n.db_c != 'L' ? " WHERE NOT EXISTS(SELECT SYSTEM_YEAR_MONTH FROM " + use_s + " WHERE SYSTEM_YEAR_MONTH=" + db_n.sql_yyyymm_s
						+ " AND SYSTEM_JOB=" + sql_char_s(z_n.job_s) + " AND SYSTEM_COMPUTER=" + sql_char_s(z_n.computer_s)
						+ " AND SYSTEM_PERSON=" + sql_char_s(!z_n.equal_b(z_n.person_s, "") ? z_n.person_s : "?") + ")" : ""))!=0) {
			return 5;
		}
		if (sql_n.sql_dbo_zzzz("UPDATE " + use_s + " SET SYSTEM_USE=SYSTEM_USE+1,Z_CANCEL=' ' WHERE SYSTEM_YEAR_MONTH=" + db_n.sql_yyyymm_s
				+ " AND SYSTEM_JOB=" + sql_char_s(z_n.job_s) + " AND SYSTEM_COMPUTER=" + sql_char_s(z_n.computer_s) + " AND SYSTEM_PERSON="
				+ sql_char_s(!z_n.equal_b(z_n.person_s, "") ? z_n.person_s : "?"))!=0) {
			return 5;
		}
		return 0;
	}

	/// <summary>
	/// Z column addition sentence (CREATE TABLE step)
	/// </summary>
	/// <returns>Z column addition sentence</returns>
	public string z_create_s() {
		return z_create_s("CANCEL") + ","
				+ z_create_s("CHANGE") + ","
				+ z_create_s("ADD") + ",Z_LAST_COMPUTER" + z_char_s("15")  + ",Z_LAST_JOB" + z_char_s("10");
	}

	private string z_char_s(string s_si) {
		return " CHAR(" + s_si + ") DEFAULT ' ' NOT NULL";
	}

	/// <summary>
	/// Z column addition sentence (INSERT clause)
	/// </summary>
	/// <returns>Z column addition sentence</returns>
	public string z_insert_name_s() {
		return z_z_s("ADD","") + "," + z_last_s("");
	}

	/// <summary>
	/// Z column addition sentence (INSERT clause)
	/// </summary>
	/// <returns>Z column addition sentence</returns>
	public string z_insert_value_s() {
		return db_n.now17_s + "," + sql_char_s(z_n.person_s) + "," + sql_char_s(z_n.computer_s) + "," + sql_char_s(z_n.job_s);
	}

	/// <summary>
	/// Z column update clause (UPDATE clause)
	/// </summary>
	/// <param name="s_si">[ADD ¦ CHANGE ¦ CANCEL ¦ ADD_CHANGE1 ¦ ADD_CHANGE2 ¦ ADD_CHANGE22]</param>
	/// <param name="head_si">Head string of table being updated self-join</param>
	/// <param name="out_alias_si">Table name (empty or "OUT")</param>
	/// <returns>Z column updated sentence</returns>
	public string z_update_s(string s_si,string head_si,string out_alias_si) {
		int add_change_i = 0;
		string field_s = "=";
		if (z_n.equal_b(s_si, "ADD_CHANGE1")) {
			add_change_i = 1;
			field_s = "";
		} else if (z_n.equal_b(s_si, "ADD_CHANGE2")) {
			add_change_i = 2;
			field_s = "";
		} else if (z_n.starts_with_b(s_si, "ADD_CHANGE")) {
			add_change_i = 3;
		}

		// ADD_CHANGE1 yields column names only, ADD_CHANGE2 yields value expressions only, and
		// other ADD_CHANGE codes yield "column=value" pairs; the names and values lists line up
		// one to one.
		return ((add_change_i != 0) ? ((add_change_i != 2 ? (out_alias_si + "Z_ADD") : "")
						+ field_s + (add_change_i != 1 ? "CASE WHEN " + head_si + "Z_CANCEL=' ' THEN " + head_si + "Z_ADD ELSE " + db_n.now17_s + " END" : "")
					+ "," + (add_change_i != 2 ? (out_alias_si + "Z_ADD_PERSON") : "")
						+ field_s + (add_change_i != 1 ? "CASE WHEN " + head_si + "Z_CANCEL=' ' THEN " + head_si + "Z_ADD_PERSON ELSE " + sql_char_s(z_n.person_s) + " END" : "")
					+ "," + (add_change_i != 2 ? (out_alias_si + "Z_CHANGE") : "")
						+ field_s + (add_change_i != 1 ? "CASE WHEN " + head_si + "Z_CANCEL=' ' THEN " + db_n.now17_s + " ELSE " + head_si + "Z_CHANGE END" : "")
					+ "," + (add_change_i != 2 ? (out_alias_si + "Z_CHANGE_PERSON") : "")
						+ field_s + (add_change_i != 1 ? "CASE WHEN " + head_si + "Z_CANCEL=' ' THEN " + sql_char_s(z_n.person_s) + " ELSE " + head_si + "Z_CHANGE_PERSON END" : "")
					+ "," + (add_change_i != 2 ? (out_alias_si + "Z_CANCEL") : "")
						+ field_s + (add_change_i != 1 ? "CAST(' ' AS CHAR(17))" : ""))
				: (out_alias_si + "Z_" + s_si + "=" + db_n.now17_s)
					+ "," + (out_alias_si + "Z_" + s_si + "_PERSON=" + sql_char_s(z_n.person_s)
					+ (!z_n.equal_b(s_si,"ADD") ? "" : "," + out_alias_si + "Z_CHANGE=CAST(' ' AS CHAR(17))" + "," + out_alias_si + "Z_CANCEL=CAST(' ' AS CHAR(17))")))
			+ "," + (add_change_i != 2 ? (out_alias_si + "Z_LAST_COMPUTER") : "")
						+ field_s + (add_change_i != 1 ? sql_char_s(z_n.computer_s) : "")
					+ "," + (add_change_i != 2 ? (out_alias_si + "Z_LAST_JOB") : "")
						+ field_s + (add_change_i != 1 ? sql_char_s(z_n.job_s) : "");
	}
	private string z_last_s(string sep_si) {
		return sep_si + "Z_LAST_COMPUTER" + sep_si + "," + sep_si + "Z_LAST_JOB" + sep_si;
	}
	//sub
	private string z_z_s(string s_si,string sep_si) {
		return sep_si + "Z_" + s_si + sep_si + "," + sep_si + "Z_" + s_si + "_PERSON" + sep_si;
	}
	/// <summary>
	/// Z column name clause (SELECT, etc.)
	/// </summary>
	/// <param name="sep_si">separate</param>
	/// <returns>Z column intermittent term string</returns>
	public string z_all_name_s(string sep_si) {
		return z_z_s("CANCEL",sep_si) + "," + z_z_s("CHANGE",sep_si) + "," + z_z_s("ADD",sep_si) + "," + z_last_s(sep_si);
	}
	private string z_create_s(string s_si) {
		return "Z_" + s_si + " " + z_char_s("17") + ",Z_" + s_si + "_PERSON" + z_char_s("8");
	}

	/// <summary>
	/// SQL String
	/// </summary>
	/// <param name="s_si">character string</param>
	/// <returns>SQL Character string]</returns>
	public string sql_char_s(string s_si) {
		// An empty string becomes a single quoted blank, never ''.
		return "'" + (!z_n.equal_b(s_si, "") ? sql_string_s(s_si) : " ") + "'";
	}

	/// <summary>
	/// Remove the character that subsequent to the first blank
	/// </summary>
	/// <param name="s_ni">Character string</param>
	public void space_cut_v(ii_zz_l s_ni) {
		int index_i;
		if ((index_i = z_n.index(s_ni.s, ' ')) != -1) {
			s_ni.s = z_n.substring_s(s_ni.s, 0, index_i);
		}
	}

	/// <summary>
	/// bat parameter
	/// </summary>
	/// <returns>bat parameter</returns>
	public string bat_param_s() {
		return " " + z_n.iv_s + " " + z_n.lang_system_s + " " + z_n.real_test_s + " " + z_n.system_s + " " + work_s() + " ";
	}

	/// <summary>
	/// Get the name of the work table
	/// </summary>
	/// <returns>Work table name"WINDOW00 "</returns>
	public string work_table_s() {
		return program_n._pmx_s("_WX", z_n.real_test_s, z_n.inp_out_s, program_n.job_permission_s) + work_s();
	}

	/// <summary>
	/// Data in the work table: work to form a unique string
	/// </summary>
	/// <returns>JOB_""M"+ComputerName+window番"</returns>
	public string work_s() {
		return program_n.job_permission_s + "__" + z_n.substring_s(z_n.inp_out_s, 0, 1) + work_mt_s();
	}
	/// <summary>
	/// work join string(join side)
	/// </summary>
	/// <returns>work join string</returns>
	public string work_mt_s() {
		return "M" + z_n.computer_s + window_s;
	}
	/// <summary>
	/// Random
	/// </summary>
	/// <param name="i_i">Upper limit (1 - i_i)</param>
	public string random_s(int i_i) {
		// Returns a number from 1 to i_i; values below 1 are treated as 1, so the result is then
		// always "1".
		if (i_i < 1) {
			i_i = 1;
		}
		if (random_n == null) {
			random_n = new System.Random();
		}
		return "" + (random_n.Next(i_i) + 1);
	}

	//---------------------------------------------------------------------*
	//	time job (ixtime): no window, the CGI page, the time table and its log
	//---------------------------------------------------------------------*
	public ii_cgi_l cgi_n = null;
	public string jobg_begin_time_s = "";
	public string jobg_job_s = "";
	public string jobg_begin_job_s = "";
	public string jobg_begin_menu_s = "";
	public string begin_time_s = "";
	public string end_time_s = "";

	/// <summary>
	/// For a program without a window (ixtime): the same set-up, with no subscreen and no form
	/// </summary>
	public ii_z_mt_l(ii_z_l z_ni) : this(null, null, z_ni) {
	}

	/// <summary>
	/// Time table row of this run (hour, minute, job): "RUN" stamps the step's begin time, any other
	/// status the end time; error_si is kept in SYSTEM_ERROR
	/// </summary>
	/// <returns>SQL return code</returns>
	public int update_time(string status_si, string error_si) {
		if (!z_n.equal_b(status_si, "RUN") && z_n.equal_b(end_time_s, "")) {
			end_time_s = z_n.date_time_s(z_n.date_time_now_s(), 0);
		}
		return sql_n.sql_dbo_zzzz("UPDATE " + sql_n.m_real_dbo_zzzzzz_s() + "_I_TIME_TABLE SET SYSTEM_STATUS=" + sql_n.param_s(status_si)
				+ (z_n.equal_b(status_si, "RUN") ? ",SYSTEM_BEGIN_TIME=" + sql_n.param_s(begin_time_s) : ",SYSTEM_END_TIME=" + sql_n.param_s(end_time_s))
				+ ",SYSTEM_ERROR=" + sql_n.param_s(error_si)
				+ " WHERE SYSTEM_HH=" + sql_n.param_s(z_n.hh_s) + " AND SYSTEM_MIN=" + sql_n.param_s(z_n.mm_s)
				+ " AND SYSTEM_MENU0=" + sql_n.param_s(z_n.substring_s(z_n.job_s, 0, 4)) + " AND SYSTEM_MENU1=" + sql_n.param_s(z_n.substring_s(z_n.job_s, 4, 2))
				+ " AND SYSTEM_MENU2=" + sql_n.param_s(z_n.substring_s(z_n.job_s, 6, 2)) + " AND Z_CANCEL=' '");
	}

	/// <summary>
	/// Job group notice (BEGIN, END, ERROR): to the trace with the group's first step, and to the time log
	/// </summary>
	public void time_send_v(string begin_si, string job_si, string status_si, string text_si) {
		trace_v(1, "TIME(" + status_si + ")" + job_si + " " + jobg_begin_job_s + " " + jobg_begin_menu_s + " " + text_si);
		insert_time_log(begin_si, job_si, status_si, text_si);
	}

	/// <summary>
	/// One time log row: begin time (blank at a start), job, status and name or message; SYSTEM_TIME is now
	/// </summary>
	/// <returns>SQL return code</returns>
	public int insert_time_log(string begin_si, string job_si, string status_si, string name_si) {
		return sql_n.sql_dbo_zzzz("INSERT INTO " + sql_n.m_real_dbo_zzzzzz_s() + "_I_TIME_LOG_TABLE(" + z_insert_name_s() + ",SYSTEM_TIME,SYSTEM_BEGIN_TIME,SYSTEM_JOB,SYSTEM_TEST,SYSTEM_STATUS,SYSTEM_NAME) VALUES("
				+ z_insert_value_s() + "," + db_n.now17_s + "," + sql_n.param_s(begin_si) + "," + sql_n.param_s(job_si) + "," + sql_n.param_s(z_n.test_s) + "," + sql_n.param_s(status_si) + "," + sql_n.param_s(name_si) + ")");
	}
}
