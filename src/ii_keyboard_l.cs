using System;
using System.Drawing;

public class ii_keyboard_l
{
	private ii_z_l z_n;
	private ii_z_mt_l z_mt_n;
	private ii_data_l data_n;
	private int form_old;
	private string type_s;

	private bool sw_insert_b = false;
	private int line = 0;
	private int column = 0;
	private int form = 0;
	private int form_length = 0;
	private int unicode = 0;
	private int key_copy_start = -1;
	private int key_copy_form = 0;
	private int sw_err = 0;
	private decimal w_d;
	private double w_o;
	private string w_s;
	private System.Collections.ArrayList key_a = new System.Collections.ArrayList();
	private System.Collections.ArrayList w_a = new System.Collections.ArrayList();
	private char[] today_c8 = new char[8];
	//固有領域サロゲート対応
	private char surrogate_c = ' ';
	public int sw_surrogate = 0;

	public ii_keyboard_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
	{
		z_n = z_ni;
		z_mt_n = z_mt_ni;
		w_a = new System.Collections.ArrayList(key_a);
	}

	private void display_v()
	{
		z_mt_n.program_n.paint_list_n.add_v(
			z_n.set_display_s(data_n.type2_c, z_n.to_string_s(key_a))
			, line, column, data_n.length0
			, data_n.font_s, data_n.Font_n, data_n.Brush_n
			, z_n, z_mt_n);
	}

	public void auto_v(int sw_ii, string s_si)
	{
		if (sw_ii == 1)
		{
			z_n.clear_v(w_a);

			key_a = new System.Collections.ArrayList(w_a);
			form_old = form_length = form = unicode = 0;
		}

		//全角変換
		if (z_n.equal_b(type_s, "J"))
		{
			s_si = z_n.full_size_s(s_si);
		}

		//文字チェック及び画面値設定
		for (int c = 0; c < z_n.length(s_si); c++)
		{
			char c1 = z_n.get_c(s_si, c);
			//文字(大小変換)
			if (data_n.type2_c == 'R')
			{
				if (z_n.is_lower_b(c1))
				{
					c1 = z_n.to_upper_c(c1);
				}
				else if (z_n.is_upper_b(c1))
				{
					c1 = z_n.to_lower_c(c1);
				}
			}

			//キー情報
			if (2 != key_press_v(c1 >= (char)32 ? c1 : (char)63))//JIS非対応文字
			{
				break;
			}
		}
		w_a = new System.Collections.ArrayList(key_a);

		if (sw_ii == 1)
		{
			keyboard_ok_v();
			form_old = form_length = form = unicode = 0;
		}

		display_v();
	}

	private bool check_change_type_all_b()
	{
		int c;
		ii_zz_l c1 = new ii_zz_l();

		if (1 < z_n.length(type_s))
		{
			for (c = 0; c < z_n.count(w_a); c++)
			{
				c1.c = (char)z_n.get_n(w_a,c);

				if (0 != this.check_key_s(c1, this.get_type_s(c), c, data_n))
				{
					return false;
				}

				z_n.set_v(w_a, c, c1.c);
			}
		}
		return true;
	}

	private bool check_length_b()
	{
		w_s = z_n.to_string_s(w_a);
		if (z_n.form_length(w_s) > data_n.length0)//図形トータル長チェック
		{
			return false;
		}

		if (z_n.equal_b(type_s, "-", "+"))//符号付き数値
		{
			if (z_n.equal_b(w_s, ""))
			{
				return true;
			}

			// A trailing '.' or '-' would not parse as a number, so a '0' is appended. For example
			// "12." becomes "12.0" and "-" becomes "-0", which lets a partly typed number pass
			// this check.
			if (z_n.ends_with_b(w_s, ".") || z_n.ends_with_b(w_s, "-"))
			{
				w_s = w_s + "0";
			}

			w_d = z_n.to_decimal_d(w_s, '-'
				, z_n.decimal_d(0)
				, 0);

			if (!z_n.return_b)
			{
				return false;
			}

			// Reformats the parsed value before counting digits, so leading zeros typed by the
			// user are not counted against the limits.
			w_s = z_n.to_string_s(w_d);

			int i = z_n.index(w_s, '.');
			// Rejects the value when the digits after the point exceed length2. For "1.234" with
			// length2 of 2, 3 digits follow the point, so the value fails.
			if (data_n.length2 != 0
			&& i != -1
			&& data_n.length2 < (z_n.length(w_s) - i - 1))
			{
				return false;
			}

			int i2;
			if (i == -1)
			{
				i2 = z_n.length(w_s);
			}
			else
			{
				i2 = i;
			}

			int i3;
			// A leading minus is not counted as a digit, and i3 skips it when the integer part is
			// read below.
			if (z_n.starts_with_b(w_s, "-"))
			{
				i2--;
				i3 = 1;
			}
			else
			{
				i3 = 0;
			}

			// Integer digits may not exceed length1 minus length2. When that difference is 0, only
			// a single "0" is allowed before the point, as in "0.5".
			if (i2 > (data_n.length1 - data_n.length2))
			{
				if ((data_n.length1 - data_n.length2) != 0)
				{
					return false;
				}
				if (!z_n.equal_b(z_n.substring_s(w_s, i3, i2), "0"))
				{
					return false;
				}
			}
		}
		else if (z_n.length(w_s) > data_n.length1)//入力長チェック
		{
			return false;
		}
		return true;
	}

	private char get_type_s(int i_ii)
	{
		return ((i_ii >= z_n.length(type_s)) ? z_n.get_c(type_s, z_n.length(type_s) - 1)
			: z_n.get_c(type_s, i_ii));
	}

	//キー操作
	public int key_press_v(char c_ci)
	{
		int check_w1 = 0;

		if (sw_err == 1)
		{
			z_mt_n.program_n.display_msg_v(1);
			sw_err = 0;
		}

		int rn_i = 2;
		int ix_A1 = unicode;
		int ix_A2 = this.form;

		//サロゲート対応
		int keycode = z_n.kind_code(c_ci);
		// The first half of a surrogate pair is only held here and nothing is checked. The
		// character that completes the pair is processed on the next call together with
		// surrogate_c.
		if (sw_surrogate == 0 && z_n.SURROGATE == keycode)
		{
			surrogate_c = c_ci;
			sw_surrogate = 1;
			return rn_i;
		}

		int sw_D3b = 9;
		ii_zz_l c1 = new ii_zz_l();
		c1.c = c_ci;
		while (true)
		{
			/*サロゲート対応：サロゲート後に通常キーが来たら終了*/
			if (sw_surrogate == 1 && z_n.SURROGATE != keycode)
			{
				break;
			}

			if (key_copy_start != -1)
			{
				this.display_v();
				key_copy_start = -1;
			}

			//キーチェック
			if (0 != check_key_s(c1, get_type_s(ix_A1), ix_A1, data_n))
			{
				break;
			}
			w_a = new System.Collections.ArrayList(key_a);

			// Insert mode only applies when the caret is over an existing character, since
			// form_old is 0 at the end of the text. At the end the character is appended as usual.
			if (sw_insert_b
			&& form_old != 0)//挿入
			{
				z_n.insert_v(w_a, ix_A1, c1.c);
				if (sw_surrogate == 1)//サロゲート対応
				{
					// This is inserted after c1.c at the same index, so the held surrogate ends up
					// in front of it and the pair stays in order.
					z_n.insert_v(w_a, ix_A1, surrogate_c);
				}
				//チェック
				if (!check_length_b())
				{
					break;
				}

				ix_A2 = ix_A2 + z_n.form_length(c1.c);
				ix_A1++;
				if (sw_surrogate == 1)//サロゲート対応
				{
					ix_A1++;
				}
				sw_D3b = 5;
				break;
			}

			if (z_n.UNION == keycode)//結合
			{
				// A combining character cannot start the field, because it needs a base character
				// before it.
				if (ix_A1 == 0)
				{
					break;
				}
				if (ix_A1 >= z_n.count(w_a))
				{
					z_n.add_v(w_a, c1.c);
				}
				else
				{
					z_n.insert_v(w_a, ix_A1, c1.c);

					//折り返しの都合上 結合が上詰めしてしまう場合は予め削除する
					if (z_n.count(w_a) > data_n.length0)
					{
						int i2 = ix_A1 + 1;
						//現在カーソル位置文字がサロゲート
						if (z_n.SURROGATE == z_n.kind_code((char)z_n.get_n(w_a, i2)))
						{
							z_n.remove_v(w_a, i2++);
						}
						if (i2 < z_n.count(w_a))
						{
							z_n.remove_v(w_a, i2++);
						}
						for (; i2 < z_n.count(w_a); i2++)
						{
							//結合
							if (z_n.UNION == z_n.kind_code((char)z_n.get_n(w_a, i2)))
							{
								z_n.remove_v(w_a, i2);
							}
							else//結合以外
							{
								break;
							}
						}
					}
				}

				//最後に5バイト文字列を削る等レイアウトがおかしくなる場合不可
				{
					string text_s3 = "";
					int i2;
					//サロゲートは結合しない事が想定される為チェックしない
					for (i2 = ix_A1; -1 < i2; i2--)
					{
						text_s3 = (char)z_n.get_n(w_a, i2) + text_s3;
						//結合
						if (z_n.UNION != z_n.kind_code((char)z_n.get_n(w_a, i2)))//結合以外
						{
							break;
						}
					}
					//サロゲート対応
					if (z_n.SURROGATE == z_n.kind_code((char)z_n.get_n(w_a, i2)))
					{
						break;
					}
					if (z_mt_n.font_width(text_s3) > z_mt_n.font_width(z_n.substring_s(text_s3, 1, 1)))
					{
						break;
					}
				}

				sw_D3b = 0;
				break;
			}

			//１．追加
			if (ix_A1 >= z_n.count(w_a))
			{
				//サロゲート対応
				if (sw_surrogate == 1)
				{
					z_n.add_v(w_a, surrogate_c);
				}
				z_n.add_v(w_a, c1.c);
				sw_D3b = 0;
				break;
			}

			// Overwrite mode replaces the character under the caret. Widths are compared so that a
			// half-width replacing a full-width pads with a space, and a full-width replacing two
			// half-widths takes both cells.
			check_w1 = unicode;//全角文字一文字目

			int i1 = z_n.kind_code((char)z_n.get_n(w_a, check_w1));
			//結合文字集合？
			if (z_n.equal_b(i1, z_n.UNION, z_n.KANA))
			{
				i1 = z_n.HALF;
			}

			//最後の結合文字の一つ次
			int i3 = -1;
			while (true)
			{
				if ((check_w1 + 1) >= z_n.count(w_a))
				{
					i3 = -1;
					break;
				}

				i3 = z_n.kind_code((char)z_n.get_n(w_a, check_w1 + 1));

				//結合
				if (z_n.UNION != i3)//結合以外
				{
					break;
				}
				//結合文字を１文字とみなす
				z_n.remove_v(w_a, check_w1 + 1);
			}
			if (z_n.KANA == i3)
			{
				i3 = z_n.HALF;
			}

			//サロゲート対応
			z_n.set_v(w_a, check_w1++, (z_n.SURROGATE != keycode)
				? c1.c : surrogate_c);
			if (z_n.HALF == keycode)//半角
			{
				if (z_n.HALF == i1)//半角
				{
					sw_D3b = 1;
					break;
				}
				else if (z_n.FULL == i1)//全角
				{
					if (i3 == -1)//最終文字
					{
						sw_D3b = 1;
						break;
					}
					z_n.insert_v(w_a, check_w1++, ' ');
					sw_D3b = 1;
					break;
				}

				z_n.set_v(w_a, check_w1, ' ');
				sw_D3b = 0;
				break;
			}
			else if (z_n.FULL == keycode)//全角
			{
				if (z_n.HALF == i1)//半角
				{
					if (i3 == -1)//最終文字
					{
						sw_D3b = 1;
						break;
					}
					if (z_n.HALF == i3)//半角
					{
						z_n.remove_v(w_a, check_w1);
						sw_D3b = 1;
						break;
					}

					z_n.set_v(w_a, check_w1++, ' ');

					if (z_n.FULL == i3)//全角
					{
						sw_D3b = 1;
						break;
					}

					z_n.remove_v(w_a, check_w1);
					sw_D3b = 0;
					break;
				}
				else if (z_n.FULL == i1)//全角
				{
					sw_D3b = 1;
					break;
				}

				z_n.remove_v(w_a, check_w1);
				sw_D3b = 0;
				break;
			}
			else if (z_n.HALF == i1)//半角
			{
				if (i3 == -1)//最終文字
				{
					z_n.add_v(w_a, c1.c);
					sw_D3b = 1;
					break;
				}

				z_n.set_v(w_a, check_w1++, c1.c);

				if (z_n.HALF == i3)//半角
				{
					sw_D3b = 1;
					break;
				}
				else if (z_n.FULL == i3)//全角
				{
					if (check_w1 == z_n.count(w_a))//最終文字
					{
						sw_D3b = 1;
						break;
					}
					z_n.insert_v(w_a, check_w1++, ' ');
					sw_D3b = 1;
					break;
				}
				z_n.set_v(w_a, check_w1, ' ');
				sw_D3b = 0;
				break;
			}
			else if (z_n.FULL == i1)//全角
			{
				if (i3 == -1)//最終文字
				{
					z_n.add_v(w_a, c1.c);
					sw_D3b = 1;
					break;
				}
				z_n.insert_v(w_a, check_w1++, c1.c);
				sw_D3b = 1;
				break;
			}

			z_n.set_v(w_a, check_w1, c1.c);
			sw_D3b = 0;
			break;
		}

		// After an overwrite, combining marks left after the new character are removed, because
		// they belonged to the replaced text.
		if (sw_D3b == 1)//削って終了
		{
			while (check_w1 < z_n.count(w_a)
			&& z_n.UNION == z_n.kind_code((char)z_n.get_n(w_a, check_w1)))
			{
				//結合文字を１文字とみなす
				z_n.remove_v(w_a, check_w1);
			}
		}

		if (sw_D3b == 1 || sw_D3b == 0)
		{
			if (!check_length_b())
			{
				sw_D3b = 9;
			}
			else if ((ix_A2 + z_n.form_length(c1.c)) < data_n.length0)
			{
				ix_A1 = ix_A1 + sw_surrogate + 1;
				ix_A2 = ix_A2 + z_n.form_length(c1.c);
				rn_i = 2;
			}
			else if (!fin_check_b(w_a))
			{
				sw_D3b = 9;
			}
			else if ('/' == ((ii_data_l)z_n.get_n(z_mt_n.program_n.now_a, z_mt_n.program_n.now_cnt)).mark2_c
				&& z_n.equal_b(this.z_mt_n.program_n.now_kind_s, "DATA"
				, "JUDGE", "SET"))//" " & "/" 確定率向上対処
			{
				rn_i = 1;
				sw_D3b = 5;
			}
			else
			{
				keyboard_ok_v();
				rn_i = 0;
			}
		}

		if (sw_D3b != 9)
		{
			// form_length is updated from the new character's width minus the width of the
			// character it replaced under the caret.
			this.form_length = this.form_length + z_n.form_length(c1.c) - this.form_old;
			key_a = new System.Collections.ArrayList(w_a);
			this.form = ix_A2;
			this.unicode = ix_A1;
			this.display_v();
			sw_surrogate = 0;
			return rn_i;
		}

		// Failure leaves key_a unchanged, because only w_a held the trial edit.
		z_n.beep_v();
		this.display_err();
		sw_surrogate = 0;
		return -1;
	}

	private void display_err()
	{
		// Raises the error only when none is already showing. The message is shown once, and then
		// sw_err tells the next key to clear it.
		if (z_n.SW_OFF == z_mt_n.sw_err)//異常表示済み
		{
			z_mt_n.sw_err = z_n.SW_ERROR;
		}

		if (z_n.equal_b(z_n.err_s, ""))
		{
			z_n.err_s = "*(input)*";
		}

		if (z_n.SW_ERROR == z_mt_n.sw_err)
		{
			z_mt_n.program_n.display_msg_v(1);
			z_mt_n.sw_err = z_n.SW_OFF;
			z_n.err_s = "";
			sw_err = 1;
		}
	}

	public int check_key_s(ii_zz_l c_ni, char type_ci, int i_ii, ii_data_l data_ni)
	{
		int c1 = 9;
		while (true)
		{
			//文字(大小変換)
			if (data_ni.type2_c == 'R')
			{
				if (z_n.is_lower_b(c_ni.c))
				{
					c_ni.c = z_n.to_upper_c(c_ni.c);
				}
				else if (z_n.is_upper_b(c_ni.c))
				{
					c_ni.c = z_n.to_lower_c(c_ni.c);
				}
			}

			if (data_ni.type2_c == 'X' && z_n.equal_b(c_ni.c, '{', '}'))
			{
				break;
			}
			if (data_ni.type2_c == 'I' && z_n.equal_b(c_ni.c, 'I', 'O', 'i', 'o'))
			{
				break;
			}
			if (type_ci == '!')//制約無し
			{
				c1 = 0;
				break;
			}

			if (z_n.HALF == z_n.kind_code(c_ni.c))//半角文字
			{
				if (type_ci == 'J')//日本語
				{
					if (c_ni.c >= (char)33 && c_ni.c <= (char)126)
					{
						// Shifts printable ASCII from 33 to 126 to its full-width form by adding
						// 65248. For example 'A' (65) becomes 65313.
						c_ni.c = (char)((int)c_ni.c + 65248);
						c1 = 0;
						break;
					}
					break;
				}
			}
			else if (z_n.KANA != z_n.kind_code(c_ni.c))//全角文字
			{
				if (type_ci == 'J')//日本語
				{
					c1 = 0;
					break;
				}
				//全角化しない言語
				if (!z_n.equal_b(z_n.lang_s, "EN"))
				{
					if (z_n.find_char_b(type_ci, "*/"))//日英それ以外全て
					{
						c1 = 0;
						break;
					}
					if (z_n.FULL == z_n.kind_code(c_ni.c)
						&& z_n.find_char_b(type_ci, "N:"))//全角数字、全角コロン
					{
						c1 = 0;
						break;
					}
				}
				// Full-width ASCII from 65281 to 65374 is shifted down by 65248 to half-width. The
				// type rules below then check the result, and other full-width characters are
				// rejected.
				if ((char)65281 <= c_ni.c && c_ni.c <= (char)65374)
				{
					c_ni.c = (char)(c_ni.c - (char)65248);
				}
				else
				{
					break;
				}
			}
			else//カナ文字
			{
				if (data_ni.type2_c == 'K')
				{
					c1 = 0;
					break;
				}

				break;
			}

			if (type_ci == ':')//ユーザーファイル名称
			{
				if (z_n.find_char_b(c_ni.c, " \\/:*?\"<>|'"))
				{
					break;
				}
				c1 = 0;
				break;
			}
			if (z_n.is_digit_b(c_ni.c))//(0～9)
			{
				// M and N types reject a digit in the first position.
				if (i_ii == 0 && z_n.find_char_b(type_ci, "MN"))//Type M,N
				{
					break;
				}
				if (type_ci == 'Z')//時間のみ入力不可
				{
					break;
				}
				c1 = 0;
				break;
			}
			if (z_n.find_char_b(type_ci, "9DT"))//Type 9,D,T
			{
				break;
			}
			if (c_ni.c == '.')//半角ピリオド(ドット)
			{
				// A decimal point is allowed for signed numbers only when length2 gives decimal
				// places.
				if (z_n.find_char_b(type_ci, "+-"))//Type +,-
				{
					if (data_ni.length2 != 0)
					{
						c1 = 0;
						break;
					}
					break;
				}
				if (type_ci == 'F')//Type F
				{
					c1 = 0;
					break;
				}
			}
			if (c_ni.c == '-')//'-'
			{
				if (type_ci == '-')//Type -
				{
					// For "-" types, a minus sign is accepted only as the first character.
					if (i_ii == 0)
					{
						c1 = 0;
						break;
					}
					break;
				}
				else if (type_ci == '+')//Type +
				{
					break;
				}
				else if (type_ci == 'F')//Type F
				{
					c1 = 0;
					break;
				}
			}
			if (z_n.to_upper_c(c_ni.c) == 'E' || c_ni.c == '+')
			{
				if (type_ci == 'F')//Type F
				{
					c1 = 0;
					break;
				}
			}
			if (z_n.find_char_b(type_ci, "+-F"))//Type +,-,F
			{
				break;
			}
			if (z_n.is_letter_b(c_ni.c))//((a～z)+(A～Z))
			{
				if (z_n.is_lower_b(c_ni.c))
				{
					if (z_n.find_char_b(type_ci, "!")//英数字小文字
					|| z_n.equal_b(data_ni.type2_c, 'L', 'R', '#'))//Data制約
					{
						c1 = 0;
						break;
					}
				}
				if (z_n.find_char_b(type_ci, " ABCHIMNSUVZ/*#"))//Type A,C,...,B,/,*,#,space
				{
					c1 = 0;
					c_ni.c = z_n.to_upper_c(c_ni.c);
				}
				break;
			}
			if (z_n.find_char_b(type_ci, "AZ"))//Type A,Z
			{
				break;
			}
			if (z_n.find_char_b(type_ci, " SU")
			&& z_n.find_char_b(c_ni.c, "]`~{}"))//Type space,S,U
			{
				break;
			}
			if (z_n.find_char_b(type_ci, "MN"))//Type M,N
			{
				if (c_ni.c == '_' && i_ii != 0)
				{
					c1 = 0;
					break;
				}
				break;
			}
			if (type_ci == 'C')//Type C
			{
				if (c_ni.c == '-')
				{
					c1 = 0;
					break;
				}
				break;
			}
			if (type_ci == 'B')//Type B
			{
				if (z_n.find_char_b(c_ni.c, "-. $/+%"))
				{
					c1 = 0;
					break;
				}
				break;
			}
			if (type_ci == 'I' && z_n.find_char_b(c_ni.c, " \\/:*?\"<>|'"))
			{
				break;
			}

			//スペースは"", "U", "V"のみ
			if (c_ni.c == ' '
			&& z_n.find_char_b(type_ci, "UV"))
			{
				break;
			}

			c1 = 0;
			break;
		}

		if (0 == c1)
		{
			// An accepted character is passed through the field's "INPUT" section. That section
			// can still reject the character by setting sw_err.
			if (!z_n.equal_b(data_n.input_s, ""))
			{
				z_n.input_c = c_ni.c;
				this.z_mt_n.program_n.section_n.section("INPUT", data_n, 0);
				if (z_n.SW_ERROR == z_mt_n.sw_err)
				{
					return 1;
				}
				return 0;
			}
			return 0;
		}//正しくない入力

		if (z_n.SW_OFF == z_mt_n.sw_err)//異常表示済み
		{
			z_mt_n.sw_err = z_n.SW_ERROR;
			z_n.err_s = z_n.to_string_s(c_ni.c) + " *(input)*";
		}
		return 1;
	}

	//
	// (内容)キー操作を行う。
	//
	// (引数)
	//		key_ni		: キー
	//		shift_bi	: シフトキー
	//		control_bi	: コントロールキー
	//
	// (戻値)
	//		0	: データ確定
	//		1	: 不正キー
	//
	// (備考)
	//
	//D////////////////////////////////////////////////////////////////////
	public int key_down_v(System.Windows.Forms.Keys Keys_ni, bool shift_bi, bool control_bi)
	{
		int check_w1 = 0;

		if (sw_err == 1)
		{
			z_mt_n.program_n.display_msg_v(1);
			sw_err = 0;
		}

		//LEFT,RIGHT,END以外のキー押下
		if (((Keys_ni != System.Windows.Forms.Keys.Right
		&& Keys_ni != System.Windows.Forms.Keys.Left
		&& Keys_ni != System.Windows.Forms.Keys.End)
		|| !shift_bi))
		{
			if (key_copy_start != -1)
			{
				display_v();
				key_copy_start = -1;
			}
		}

		//キー操作
		switch (Keys_ni)
		{
			case System.Windows.Forms.Keys.Delete://'Delete'
				if (form_old != 0)
				{
					// For M and N types, the first character cannot be deleted when a digit or '_'
					// follows it, since neither may stand in position 0.
					if (z_n.find_char_b(get_type_s(unicode), "MN")
					&& unicode == 0 && z_n.count(w_a) > 1
					&& ((char)z_n.get_n(w_a, 1) == '_'
					|| z_n.is_digit_b((char)z_n.get_n(w_a, 1))))
					{
						break;
					}

					if (!control_bi)
					{
						w_a = new System.Collections.ArrayList(key_a);
						//サロゲート対応
						if (z_n.is_surrogate_b((char)z_n.get_n(w_a, unicode)))
						{
							z_n.remove_v(w_a, unicode);
						}
						z_n.remove_v(w_a, unicode);
						// Combining marks after the deleted character are removed with it, so no
						// mark is left without its base.
						for (; unicode < z_n.count(w_a); )
						{
							if (z_n.UNION == z_n.kind_code((char)z_n.get_n(w_a, unicode)))//結合
							{
								z_n.remove_v(w_a, unicode);
							}
							else
							{
								break;
							}
						}
						this.form_length = this.form_length - this.form_old;
					}
					else
					{
						w_a = new System.Collections.ArrayList(key_a);
						z_n.remove_range_v(w_a, unicode, z_n.count(w_a) - unicode);
						this.form_length = z_n.form_length(z_n.to_string_s(w_a));
					}
					if (!check_length_b())
					{
						break;
					}
					if (!check_change_type_all_b())
					{
						break;
					}
					key_a = new System.Collections.ArrayList(w_a);
					display_v();
				}
				break;//停止
			case System.Windows.Forms.Keys.Back://'BackSpace'
				if (unicode != 0)
				{
					if (!control_bi)
					{
						unicode--;
						// BackSpace steps the caret back over one character, and over a full
						// surrogate pair, and then reuses the Delete logic; form_old takes that
						// character's width, as at the end of the text the caret had none.
						this.form = this.form - (form_old = z_n.form_length((char)z_n.get_n(key_a, unicode)));
						if (z_n.is_surrogate_b((char)z_n.get_n(key_a, unicode))
						&& 0 < unicode)//サロゲート対応
						{
							unicode--;
						}
						goto case System.Windows.Forms.Keys.Delete;
					}
					else
					{
						if (z_n.find_char_b(get_type_s(unicode), "MN")
						&& (((char)z_n.get_n(w_a, unicode) == '_')
						|| z_n.is_digit_b((char)z_n.get_n(w_a, unicode))))
						{
							break;
						}

						w_a = new System.Collections.ArrayList(key_a);
						z_n.remove_range_v(w_a, 0, unicode);

						if (!check_length_b())
						{
							break;
						}
						if (!check_change_type_all_b())
						{
							break;
						}

						key_a = new System.Collections.ArrayList(w_a);
						this.form_length = z_n.form_length(z_n.to_string_s(w_a));
						this.form = unicode = 0;
						display_v();
					}
				}//if(0 == unicode)停止
				break;
			case System.Windows.Forms.Keys.Left://'←'
				if (unicode == 0)//前なし
				{
					check_w1 = 1;
				}
				else
				{
					unicode--;
					if (z_n.is_surrogate_b((char)z_n.get_n(key_a, unicode))
					&& 0 < unicode)//サロゲート対応
					{
						unicode--;
					}
					for (; 0 < unicode; )
					{
						if (z_n.UNION == z_n.kind_code((char)z_n.get_n(key_a, unicode)))//結合
						{
							unicode--;
						}
						else
						{
							break;
						}
					}
					this.form = this.form - z_n.form_length((char)z_n.get_n(key_a, unicode));
					if (shift_bi)
					{
						key_copy_v(0);
					}
				}
				break;
			case System.Windows.Forms.Keys.Right://'→'
				// Right stops when the caret sits at the end of the text or the next character
				// would pass length0.
				if (form_old == 0
				|| (form + form_old) >= data_n.length0)
				{
					if (!shift_bi)
					{
						check_w1 = 1;
					}
					break;
				}

				if (shift_bi && key_copy_start == -1)
				{
					key_copy_start = unicode;
					key_copy_form = form;
				}

				if (z_n.is_surrogate_b((char)z_n.get_n(key_a, unicode)))
				{
					unicode++;
				}
				this.form = this.form + form_old;
				unicode++;
				for (; unicode < z_n.count(key_a); )
				{
					if (z_n.UNION == z_n.kind_code((char)z_n.get_n(key_a, unicode)))//結合
					{
						unicode++;
					}
					else
					{
						break;
					}
				}
				if (shift_bi)
				{
					key_copy_v(0);
				}
				break;
			case System.Windows.Forms.Keys.Insert://'Ins Mode'
				if (!sw_insert_b)
				{
					sw_insert_b = true;
				}
				else
				{
					sw_insert_b = false;
				}
				break;//_Insモードセット
			case System.Windows.Forms.Keys.Next://'Page Down'
				break;//停止
			case System.Windows.Forms.Keys.Prior://'Page Up'
				break;//停止
			case System.Windows.Forms.Keys.Up://'↑'
				check_w1 = 1;
				break;//前後
			case System.Windows.Forms.Keys.Home://'HOME'
				if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "START"))//起動画面
				{
					check_w1 = 1;
					break;
				}
				else if (z_n.count(key_a) == 0 || unicode == 0)
				{
					break;
				}

				unicode = this.form = 0;
				break;
			case System.Windows.Forms.Keys.End://'End'
				if (z_n.equal_b(z_mt_n.program_n.now_kind_s, "START"))//起動画面
				{
					check_w1 = 1;
					break;
				}
				if (z_n.count(key_a) == 0)
				{
					break;
				}
				if (shift_bi && key_copy_start == -1)
				{
					key_copy_start = unicode;
					key_copy_form = this.form;
				}

				unicode = z_n.count(key_a) - 1;
				this.form = z_n.form_length(z_n.to_string_s(key_a), unicode);
				if ((this.form + z_n.form_length((char)z_n.get_n(key_a, unicode)))
					< data_n.length0)
				{
					this.form = this.form + z_n.form_length((char)z_n.get_n(key_a, unicode));
					unicode++;
				}

				if (shift_bi)//shift + end
				{
					key_copy_v(1);
				}
				break;
			default:
				check_w1 = 1;
				break;
		}
		// Keys that leave the field commit it. Left, Escape, Up and Shift+Tab commit without the
		// final check.
		if (check_w1 == 1)
		{
			//キー操作
			w_a = new System.Collections.ArrayList(key_a);

			if ((Keys_ni == System.Windows.Forms.Keys.Left
			|| Keys_ni == System.Windows.Forms.Keys.Escape
			|| Keys_ni == System.Windows.Forms.Keys.Up
			|| (Keys_ni == System.Windows.Forms.Keys.Tab && shift_bi)))
			{
				// Converts a displayed D-M-Y or M-D-Y date back to stored year-first order before
				// committing. This reverses the reordering done in set_key_s.
				if (z_n.equal_b(type_s, "D", "T", "E")
					&& !z_n.equal_b(z_n.date_ymd_s, "Y") && 7 < z_n.count(key_a))
				{
					z_n.set_v(w_a, 0, z_n.get_n(key_a, 4));
					z_n.set_v(w_a, 1, z_n.get_n(key_a, 5));
					z_n.set_v(w_a, 2, z_n.get_n(key_a, 6));
					z_n.set_v(w_a, 3, z_n.get_n(key_a, 7));
					if (z_n.equal_b(z_n.date_ymd_s, "D"))
					{
						z_n.set_v(w_a, 4, z_n.get_n(key_a, 2));
						z_n.set_v(w_a, 5, z_n.get_n(key_a, 3));
						z_n.set_v(w_a, 6, z_n.get_n(key_a, 0));
						z_n.set_v(w_a, 7, z_n.get_n(key_a, 1));
					}
					else
					{
						z_n.set_v(w_a, 4, z_n.get_n(key_a, 0));
						z_n.set_v(w_a, 5, z_n.get_n(key_a, 1));
						z_n.set_v(w_a, 6, z_n.get_n(key_a, 2));
						z_n.set_v(w_a, 7, z_n.get_n(key_a, 3));
					}
				}
				//強制確定
				keyboard_ok_v();
				return 0;
			}
			//" " & "/" 確定率向上対処 fin_check_b以前
			if ('/' == ((ii_data_l)z_n.get_n(z_mt_n.program_n.now_a, z_mt_n.program_n.now_cnt)).mark2_c
			&& z_n.equal_b(z_mt_n.program_n.now_kind_s, "DATA", "JUDGE", "SET")
			&& Keys_ni != System.Windows.Forms.Keys.Return)//EveryKey
			{
				z_n.beep_v();
				this.display_err();
				return 1;
			}

			//固有チェック
			if (fin_check_b(w_a))
			{
				keyboard_ok_v();
				return 0;
			}

			z_n.beep_v();
			this.display_err();
			return 1;
		}
		return 1;
	}

	//
	// (内容)キーボード確定
	//		data_nに確定値を設定
	//		画面表示
	//
	// (引数)
	//		なし
	//
	// (戻値)
	//		なし
	//
	// (備考)
	//		自動入力による確定、明細行での入力、キーボード確定にて呼ばれる
	//
	//D////////////////////////////////////////////////////////////////////
	private void keyboard_ok_v()
	{
		//Data設定
		data_n.data_s = z_n.to_string_s(w_a);
		caret_v(0);
		//キーボードOFF
		z_mt_n.sw_keyboard = 0;
	}

	private bool fin_check_b(System.Collections.ArrayList a_ai)
	{
		int i, j, k;
		int check_d1 = -1;
		int check_j1 = -1;
		int check_w2 = -1;
		int check_w1 = -1;
		string end_s = "";
		string d1;

		k = z_n.length(z_n.to_string_s(a_ai));

		if (z_n.equal_b(type_s, "-", "+"))
		{
			// Starts j one position left of the decimal point, or at the last character when there
			// is none. Leading zeros are only stripped while they stay left of j, so at least one
			// digit always remains before the point.
			j = z_n.index(a_ai, '.');
			if (j == -1)
			{
				j = z_n.count(a_ai);
			}
			j--;

			for (i = 0; j > i; i++)
			{
				if ((char)z_n.get_n(a_ai, i) != '-')
				{
					if ((char)z_n.get_n(a_ai, i) == '0')
					{
						z_n.remove_v(a_ai, i);
						i--;
						j--;
					}
					else
					{
						break;
					}
				}
			}

			if (z_n.index(a_ai, '.') != -1)
			{
				// Trailing zeros are only trimmed when a point exists. Without this guard the
				// integer 100 would lose its zeros.
				for (i = z_n.count(a_ai) - 1; 0 <= i; i--)
				{
					if ((char)z_n.get_n(a_ai, i) == '0')
					{
						z_n.remove_v(a_ai, i);
					}
					else
					{
						break;
					}
				}
			}

			if (0 < z_n.count(a_ai) && (char)z_n.get_n(a_ai, z_n.count(a_ai) - 1) == '.')
			{
				z_n.remove_v(a_ai, z_n.count(a_ai) - 1);
			}
			k = z_n.length(z_n.to_string_s(a_ai));
		}

		int check_g1 = 9;
		while (true)
		{
			// A "-" type value that starts with '-' must contain a digit from 1 to 9. A lone "-"
			// or "-0" is rejected.
			if (z_n.equal_b(type_s, "-") && 0 < k && (char)z_n.get_n(a_ai, 0) == '-')
			{
				for (i = 0; i < z_n.count(a_ai); i++)
				{
					char t8 = (char)z_n.get_n(a_ai, i);
					if ('1' <= t8 && '9' >= t8)
					{
						check_g1 = 0;
						break;
					}
				}
				if (check_g1 == 0)
				{
					break;
				}
				return false;
			}

			if (z_n.equal_b(type_s, "+"))
			{
				for (i = 0; i < z_n.count(a_ai); i++)
				{
					if ((char)z_n.get_n(a_ai, i) == '-')
					{
						return false;
					}
				}
			}

			if (z_n.equal_b(type_s, "F"))
			{
				end_s = z_n.to_string_s(a_ai);
				if (z_n.equal_b(end_s, ""))
				{
					return true;
				}

				w_o = z_n.to_double_o(end_s
					, 0
					, 0);

				if (!z_n.return_b)
				{
					return false;
				}

				end_s = z_n.to_string_s(w_o);
				if (z_n.length(end_s) > data_n.length0)
				{
					return false;
				}
				return true;
			}
			check_g1 = 0;
			break;
		}

		// For non-numeric types, length2 acts as a minimum length. A value shorter than length2
		// fails the check.
		if (data_n.length2 > k
		&& !z_n.equal_b(type_s, "+", "-", "F"))
		{
			return false;
		}

		if (!z_n.equal_b(type_s, "D", "T", "E"))
		{
			return true;
		}

		// Scratch buffer for the date check, laid out as two characters each in slots 0-1, 2-3,
		// 4-5 and 6-7. The slots are filled from the current date or time string and then
		// overwritten by the digits the user typed, so a short entry such as 4 characters keeps
		// the first four characters of the current value.
		today_c8 = new char[8];

		if (z_n.equal_b(type_s, "D")
		|| (17 > data_n.length1 && z_n.equal_b(type_s, "E")))
		{
			if (!z_n.equal_b(k, 0, 2, 4, 8))
			{
				return false;
			}
			end_s = z_mt_n.sql_n.sql_date_s();
		}
		else
		{
			if (!z_n.equal_b(k, 0, 2, 4, 8, 12, 14, 17))
			{
				return false;
			}
			end_s = z_mt_n.sql_n.sql_time_s();
		}

		if (k == 0)
		{
			// An empty D or T field with length2 of 0 is accepted as empty. Any other empty date
			// or time is filled with the current value.
			if (z_n.equal_b(type_s, "D", "T") && data_n.length2 == 0)
			{
				return true;
			}

			z_n.clear_v(a_ai);
			for (i = 0; z_n.length(end_s) > i; i++)
			{
				z_n.add_v(a_ai, z_n.get_c(end_s, i));
			}
		}
		else
		{
			check_w1 = check_w2 = check_j1 = check_d1 = -1;
			// Seeds all eight slots from the current date or time string, so every slot the typed
			// length does not cover keeps its current value.
			for (i = 0; 8 > i; i++)
			{
				today_c8[i] = z_n.get_c(end_s, i);
			}
			if (k == 2)
			{
				check_w1 = 0;
			}
			else if (k == 4)
			{
				if (!z_n.equal_b(z_n.date_ymd_s, "D"))
				{
					check_j1 = 0;
					check_w1 = 2;
				}
				else
				{
					check_w1 = 0;
					check_j1 = 2;
				}
			}
			else if (k == 6)
			{
				if (z_n.equal_b(z_n.date_ymd_s, "Y"))
				{
					check_d1 = 0;
					check_j1 = 2;
					check_w1 = 4;
				}
				else if (z_n.equal_b(z_n.date_ymd_s, "M"))
				{
					check_j1 = 0;
					check_w1 = 2;
					check_d1 = 4;
				}
				else
				{
					check_w1 = 0;
					check_j1 = 2;
					check_d1 = 4;
				}
			}
			else if (8 <= k)
			{
				if (z_n.equal_b(z_n.date_ymd_s, "Y"))
				{
					check_w2 = 0;
					check_d1 = 2;
					check_j1 = 4;
					check_w1 = 6;
				}
				else if (z_n.equal_b(z_n.date_ymd_s, "M"))
				{
					check_j1 = 0;
					check_w1 = 2;
					check_w2 = 4;
					check_d1 = 6;
				}
				else
				{
					check_w1 = 0;
					check_j1 = 2;
					check_w2 = 4;
					check_d1 = 6;
				}
			}

			if (check_w2 != -1)
			{
				for (i = 0; 2 > i; i++)
				{
					today_c8[i] = (char)z_n.get_n(a_ai, check_w2++);
				}
			}
			if (check_d1 != -1)
			{
				for (i = 2; 4 > i; i++)
				{
					today_c8[i] = (char)z_n.get_n(a_ai, check_d1++);
				}
			}
			if (check_j1 != -1)
			{
				for (i = 4; 6 > i; i++)
				{
					today_c8[i] = (char)z_n.get_n(a_ai, check_j1++);
				}
			}
			if (check_w1 != -1)
			{
				for (i = 6; 8 > i; i++)
				{
					today_c8[i] = (char)z_n.get_n(a_ai, check_w1++);
				}
			}

			d1 = new string(today_c8);
			if (!z_n.equal_b(d1, z_n.date_good_s(d1, 0)))
			{
				return false;
			}

			// Writes the completed eight characters back into the start of the list, appending
			// when the entry was shorter. A 4-character entry therefore grows to 8 characters
			// before the time padding below.
			for (i = 0; 8 > i; i++)
			{
				if (z_n.count(a_ai) > i)
				{
					z_n.set_v(a_ai, i, today_c8[i]);
				}
				else
				{
					z_n.add_v(a_ai, today_c8[i]);
				}
			}
		}

		if (z_n.equal_b(type_s, "T")
			|| (16 < data_n.length1 && z_n.equal_b(type_s, "E")))
		{
			// Pads time values with '0' to 17 characters before the date-time check. An
			// 8-character date gets nine zeros appended.
			i = z_n.count(a_ai);
			for (; 17 > i; i++)
			{
				z_n.add_v(a_ai, '0');
			}
			d1 = z_n.to_string_s(a_ai);
			if (!z_n.equal_b(d1, z_n.date_time_good_s(d1)))
			{
				return false;
			}
		}
		return true;
	}

	public void caret_set_v()
	{
		if (z_mt_n.sw_keyboard != 0 || z_n.SW_OFF != z_mt_n.sw_on_keyboard)
		{
			caret_v();
			z_mt_n.sw_on_keyboard = z_n.SW_OFF;
			z_mt_n.sw_keyboard = 1;
		}
	}

	public void caret_v()
	{
		caret_v((z_n.FOCUS_OFF == z_mt_n.sw_focus
			|| (z_n.SW_OFF == z_mt_n.sw_on_keyboard && z_mt_n.sw_keyboard == 0)) ? z_n.SW_OFF : z_n.SW_ON);
	}

	public void caret_v(int on_ii)
	{
		//入力モード
		if (z_mt_n.sw_keyboard == 0 && z_n.SW_OFF == z_mt_n.sw_on_keyboard)
		{
			return;
		}

		var text = "";
		int i;
		//_キャレット
		ii_zz_l x1 = new ii_zz_l();
		ii_zz_l y1 = new ii_zz_l();

		//キャレット位置
		x1.i = this.column + this.form;
		y1.i = this.line;

		if (!z_mt_n.program_n.scroll_set_b(x1, y1))
		{
			return;
		}

		if (z_n.count(key_a) > unicode)
		{
			text = text + (char)z_n.get_n(key_a, unicode);
			if (z_n.is_surrogate_b((char)z_n.get_n(key_a, unicode))
			&& z_n.count(key_a) > (unicode + 1))//サロゲート対応
			{
				text = text + (char)z_n.get_n(key_a, unicode + 1);
			}
			else
			{
				i = unicode + 1;
				for (; ; )
				{
					if (i < z_n.count(key_a)
					&& z_n.UNION == z_n.kind_code((char)z_n.get_n(key_a, i)))//結合
					{
						text = text + (char)z_n.get_n(key_a, i);
					}
					else
					{
						break;
					}
					i++;
				}
			}
			form_old = z_n.form_length(z_n.get_c(text, 0));
		}
		else
		{
			text = " ";
			form_old = 0;
		}

		try
		{
			z_mt_n.text_renderer_b(z_n.Graphics_n, z_n.set_display_s(data_n.type2_c, text)
				, x1.i, y1.i, data_n.Font_n
				, (on_ii != 1) ? Color.Black : Color.White, (on_ii != 1) ? data_n.Brush_n
					: z_n.Brush_nx[!sw_insert_b ? z_n.BLACK : z_n.DARKGRAY], 0, 0, 0);
		}
		catch (Exception)
		{
		}
	}

	public bool end_position_b()
	{
		if ((this.form + this.form_old) >= data_n.length0
		|| form_old == 0)
		{
			return true;
		}
		return false;
	}

	public int get_unicode()
	{
		return unicode;
	}

	public int caret_line()
	{
		return line;
	}

	public int caret_column()
	{
		return this.column;
	}

	public int caret_column_end_b()
	{
		return this.column + data_n.length0;
	}

	public int caret_column_form()
	{
		return this.column + this.form;
	}

	public int caret_length()
	{
		if (z_n.count(key_a) <= unicode)
		{
			// Past the end, the caret has a width of one cell.
			return 1;
		}
		return z_n.form_length(z_n.to_string_s((char)z_n.get_n(key_a, unicode)));
	}

	//キーボードON
	public void keyboard_v(
		ii_data_l data_ni
		, int line_ii
		, int column_ii
		, int unicode_ii
		, int sw_caret_keep_ii
		, string kind_si)
	{
		key_copy_start = -1;
		this.line = line_ii + data_ni.line;
		this.column = column_ii + data_ni.column;
		this.data_n = data_ni;

		//挿入モードOFF
		sw_insert_b = false;
		//Type設定
		type_s = (!z_n.equal_b(data_n.type1_s, " ", "")) ? data_n.type1_s
			: ((!z_n.equal_b(kind_si, "SET")) ? "S" : "/");

		//Data設定
		set_key_s(data_n.data_s, 0, sw_caret_keep_ii);
		if (z_n.equal_b(type_s, "+", "-", "D", "T", "E"))
		{
			display_v();
		}

		z_mt_n.sw_on_keyboard = z_n.SW_ON;
		caret_v();

		if (!z_n.equal_b(z_n.lang_s, "EN")
			&& z_n.find_char_b(z_n.get_c(type_s, 0), "*J"))// "*J"
		{
			z_mt_n.on_ime_v();
		}
		else
		{
			z_mt_n.off_ime_v();
		}
	}

	public string key_s()
	{
		return z_n.to_string_s(key_a);
	}

	public void set_key_s(string s_si, int unicode_ii, int sw_caret_keep_ii)
	{
		//key初期化
		z_n.clear_v(key_a);

		int check_i2;
		// Date types whose display order is not year-first are reordered for display: month and
		// day first, then the 4-digit year. Any time part is copied unchanged.
		if (!z_n.equal_b(type_s, "D", "T", "E")
			|| z_n.equal_b(z_n.date_ymd_s, "Y") || 8 > z_n.length(s_si))
		{
			for (check_i2 = 0;
				z_n.length(s_si) > check_i2
				&& data_n.length0 > check_i2
				; check_i2++)
			{
				z_n.add_v(key_a, z_n.get_c(s_si, check_i2));
			}
		}
		else
		{
			int check_w1, check_d1;
			if (z_n.equal_b(z_n.date_ymd_s, "M"))
			{
				check_w1 = 4;
				check_d1 = 6;
			}
			else
			{
				check_w1 = 6;
				check_d1 = 4;
			}

			for (check_i2 = 0;
				2 > check_i2;
				check_i2++)
			{
				z_n.add_v(key_a, z_n.get_c(s_si, check_w1++));
			}
			for (check_i2 = 0;
				2 > check_i2;
				check_i2++)
			{
				z_n.add_v(key_a, z_n.get_c(s_si, check_d1++));
			}
			for (check_i2 = 0;
				4 > check_i2;
				check_i2++)
			{
				z_n.add_v(key_a, z_n.get_c(s_si, check_i2));
			}
			if (z_n.equal_b(type_s, "T", "E") && 8 < z_n.length(s_si))
			{
				for (check_i2 = 8;
					z_n.length(s_si) > check_i2
					&& data_n.length0 > check_i2;
					check_i2++)
				{
					z_n.add_v(key_a, z_n.get_c(s_si, check_i2));
				}
			}
		}//年月日配置のため上限下限で入れ替えず

		w_a = new System.Collections.ArrayList(key_a);

		// When the caret is kept, form, unicode and form_length stay as they were. The caller is
		// then responsible for keeping them consistent with the new text.
		if (z_n.SW_OFF == sw_caret_keep_ii)
		{
			form_length = z_n.form_length(s_si);
			unicode = unicode_ii;
			if (unicode == 0)
			{
				form = 0;
			}
			else
			{
				form = z_n.form_length(s_si, unicode);
			}
		}
	}

	public void key_copy_v(int i_ii)
	{
		// Copies the range from the selection start to the caret. i_ii of 1 includes the character
		// under the caret, which Shift+End needs.
		if (key_copy_start == -1 || key_copy_start >= (unicode + i_ii))
		{
			return;
		}

		var text = "";
		int form_end;

		//Copy領域の調整
		form_end = 0;
		for (int i = key_copy_start; i < (unicode + i_ii) && i < z_n.count(key_a); i++)
		{
			text = text + z_n.get_n(key_a, i);
			form_end = form_end + z_n.form_length((char)z_n.get_n(key_a, i));
		}
		//Copy不可
		if (z_n.equal_b(text, ""))
		{
			return ;
		}

		if (!z_mt_n.text_renderer_b(z_n.Graphics_n, text
			, column + key_copy_form,line, data_n.Font_n
			, Color.Black, z_n.Brush_n('D'),0f,0f, 0)
		)
		{
			return ;
		}

		//セットクリップボード
		z_n.set_clipboard_v(text);
	}

	public void ctrl_c_v()
	{
		var text = "";
		int form_end;

		form_end = 0;
		for (int i = unicode; i < z_n.count(key_a); i++)
		{
			text = text + z_n.get_n(key_a, i);
			form_end = form_end + z_n.form_length((char)z_n.get_n(key_a, i));
		}

		//セットクリップボード
		z_n.set_clipboard_v(text);
	}
}
