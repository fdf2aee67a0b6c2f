//---------------------------------------------------------------------*
//	ii_format_l : default layout for a script without FORM lines         
//---------------------------------------------------------------------*
public class ii_format_l
{
	/// <summary>
	/// Builds what FORM lines would have given: one form line per DATA item (mark N left out), its
	/// title as form text and its field one blank after it. A line or column already set on the item
	/// is kept, as the FORM branch does. Then draws it like fetch_b: Menu and NOT programs one fixed
	/// page, other programs a repeated list.
	/// </summary>
	public static void format(ii_z_l z_n, ii_z_mt_l z_mt_n)
	{
		ii_program_l p_n = z_mt_n.program_n;
		ii_data_l data_n, text_n;
		ii_zz_l title_n = new ii_zz_l();
		int ix, line_i, column_i;
		// INPUT leaves room for the row message and marker, OUTPUT with control 0 for the marker.
		int indent = z_n.equal_b(p_n.program_s, "INPUT") ? 13
			: (z_n.equal_b(p_n.program_s, "OUTPUT") && 1 == p_n.CONTROL_IX[p_n.C_0] ? 2 : 0);
		for (ix = 1; ix < z_n.count(p_n.data_a); ix++) {
			data_n = (ii_data_l)z_n.get_n(p_n.data_a, ix);
			if ('N' == data_n.mark2_c) continue;
			line_i = (0 != data_n.line) ? data_n.line : z_n.count(p_n.form_a);
			while (z_n.count(p_n.form_a) <= line_i) z_n.add_v(p_n.form_a, "");
			column_i = indent + 1;
			z_mt_n.edit_b(title_n, data_n.title_s);
			text_n = new ii_data_l(z_n);
			text_n.data_s = z_n.trim_end_s(title_n.s);
			text_n.length0 = text_n.length1 = z_n.form_length(text_n.data_s);
			if (0 < text_n.length0) {
				text_n.line = line_i;
				text_n.column = column_i;
				text_n.org_color_v("N", z_n);
				z_n.add_v(p_n.form_data_a, text_n);
				column_i += text_n.length0 + 1;
			}
			data_n.line = line_i;
			if (0 == data_n.column) data_n.column = column_i;
			// An item without a width takes the rest of the line, as a SET item does.
			if (0 == data_n.length0) data_n.length0 = data_n.length1 = (1 > 80 - data_n.column) ? 1 : 80 - data_n.column;
			if (p_n.form_x_max < data_n.column + data_n.length0) p_n.form_width_v(data_n.column + data_n.length0);
		}
		if ('M' == z_mt_n.program_c || z_n.equal_b(p_n.program_s, "NOT")) {
			p_n.scroll_y_line_top = 4;
			for (ix = 0; ix < z_n.count(p_n.form_data_a); ix++)
				p_n.display_v(1, (ii_data_l)z_n.get_n(p_n.form_data_a, ix), p_n.line_offset + p_n.line_start - 1, p_n.column_offset);
			p_n.line_max = p_n.line_start + z_n.count(p_n.form_a) - 1;
			if (p_n.line_max > p_n.form_y_max) p_n.form_high_v(p_n.line_max);
			else if (0 == p_n.CONTROL_IX[p_n.C_HIGH]) {
				p_n.form_y_max = p_n.line_max;
				p_n.sw_resize_b = true;
			}
			for (ix = 1; ix < z_n.count(p_n.data_a); ix++)
				p_n.display_v(1, (ii_data_l)z_n.get_n(p_n.data_a, ix), p_n.line_offset + p_n.line_start - 1, p_n.column_offset);
			return;
		}
		// List: every form line repeats, so a record is count(form_a) lines high.
		p_n.sw_y_scroll = 2;
		p_n.sw_resize_b = true;
		p_n.y_largechange = p_n.y_maximum = 0;
		p_n.line_offset = z_n.count(p_n.form_a);
		p_n.line_start = (4 > p_n.click_set_bottom) ? 5 : p_n.click_set_bottom + 2;
		p_n.click_data_top = p_n.line_start - 1;
		if (0 != p_n.line_offset) {
			p_n.line_occurs = ((0 == p_n.CONTROL_IX[p_n.C_HIGH] ? z_mt_n.form_y_desktop : p_n.form_y_max) - p_n.click_data_top - 1) / p_n.line_offset;
			if (0 != p_n.line_default && p_n.line_occurs > p_n.line_default) p_n.line_occurs = p_n.line_default;
		}
		if (0 == p_n.line_occurs) p_n.line_occurs = 1;
		for (line_i = p_n.line_start, ix = 0; ix < p_n.line_occurs; ix++, line_i += p_n.line_offset)
			for (column_i = 0; column_i < z_n.count(p_n.form_data_a); column_i++) {
				text_n = (ii_data_l)z_n.get_n(p_n.form_data_a, column_i);
				p_n.display_v(text_n.data_s, line_i + text_n.line, text_n.column, z_n.form_length(text_n.data_s), 'N');
			}
		// Rules of "=" mark the top and bottom edges of the list area.
		string rule_s = z_n.pad_end_s("", z_n.X_MAX, '=');
		p_n.paint_list_n.add_v(rule_s, p_n.click_data_top, 1, z_n.X_MAX, z_n.font_s, z_n.Font_n, z_n.Brush_nx[z_mt_n.BACKCOLOR], z_n, z_mt_n);
		p_n.form_y_max = line_i + 1;
		p_n.click_data_bottom = line_i;
		p_n.paint_list_n.add_v(rule_s, p_n.click_data_bottom, 1, z_n.X_MAX, z_n.font_s, z_n.Font_n, z_n.Brush_nx[z_mt_n.BACKCOLOR], z_n, z_mt_n);
		p_n.column_occurs = 1;
	}
}
