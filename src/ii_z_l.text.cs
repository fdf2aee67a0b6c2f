using System;
using System.Collections;
using System.Globalization;
using System.Text;

//---------------------------------------------------------------------*
//	ii_z_l : string, char and list helpers                              
//	Text is .NET UTF-16. "unicode" positions are char indexes; the      
//	"form" is the screen cell width (half-width 1, full-width 2).      
//---------------------------------------------------------------------*
public partial class ii_z_l
{
	//---------------------------------------------------------------------*
	//	kind codes returned by kind_code (also the @CODE value)              
	//---------------------------------------------------------------------*
	public readonly int UNION = 0;		//結合文字 (combining, no cell)
	public readonly int HALF = 1;		//半角 (one cell)
	public readonly int FULL = 2;		//全角 (East Asian wide/full-width, two cells)
	public readonly int KANA = 3;		//半角カナ (one cell)
	public readonly int SURROGATE = 4;	//サロゲート (either half of a pair)

	//---------------------------------------------------------------------*
	//	work fields                                                         
	//---------------------------------------------------------------------*
	public int split_count = 0;		//number of parts of the last split_sx
	public char head_c = 'N';		//head line colour ('R' test, 'N' normal)
	private static readonly char[] TRIM_CX = { ' ', '\t', '\r', '\n', '\u3000' };
	public readonly string trim_trim_s = new string(TRIM_CX);	//blanks that trim_s removes
	private string equal_s = "";		//last string equal_b that matched nothing
	private string[] equal_sx = new string[0];

	//---------------------------------------------------------------------*
	//	equal_b : value equals one of the alternatives (null counts as "")
	//---------------------------------------------------------------------*
	public bool equal_b(string s_si, params string[] x_sxi)
	{
		foreach (string x in x_sxi)
		{
			if (string.Equals(s_si ?? "", x ?? "", StringComparison.Ordinal)) return true;
		}
		equal_s = s_si;
		equal_sx = x_sxi;
		return false;
	}
	public bool equal_b(char c_ci, params char[] x_cxi)
	{
		return 0 <= Array.IndexOf(x_cxi, c_ci);
	}
	public bool equal_b(int i_ii, params int[] x_ixi)
	{
		return 0 <= Array.IndexOf(x_ixi, i_ii);
	}
	// Message for the last string equal_b that matched none: "not (A,B) (value)".
	public string equal_err_s
	{
		get { return "not (" + string.Join(",", equal_sx) + ") (" + equal_s + ")"; }
	}
	// The head of s_si equals left_si.
	public bool equal_left_b(string left_si, string s_si)
	{
		return starts_with_b(s_si, left_si);
	}

	public bool starts_with_b(string s_si, string x_si)
	{
		return (s_si ?? "").StartsWith(x_si ?? "", StringComparison.Ordinal);
	}
	public bool ends_with_b(string s_si, string x_si)
	{
		return (s_si ?? "").EndsWith(x_si ?? "", StringComparison.Ordinal);
	}

	//---------------------------------------------------------------------*
	//	substring_s : cut that never throws (out of range gives less)      
	//---------------------------------------------------------------------*
	public string substring_s(string s_si, int from_ii)
	{
		return substring_s(s_si, from_ii, int.MaxValue);
	}
	public string substring_s(string s_si, int from_ii, int length_ii)
	{
		if (s_si == null) return "";
		if (from_ii < 0) { length_ii += from_ii; from_ii = 0; }
		if (from_ii >= s_si.Length || length_ii <= 0) return "";
		if (length_ii > s_si.Length - from_ii) length_ii = s_si.Length - from_ii;
		return s_si.Substring(from_ii, length_ii);
	}

	//---------------------------------------------------------------------*
	//	index / last_index : position or -1                                
	//---------------------------------------------------------------------*
	public int index(string s_si, char c_ci)
	{
		return index(s_si, c_ci, 0);
	}
	public int index(string s_si, char c_ci, int from_ii)
	{
		if (s_si == null || from_ii > s_si.Length) return -1;
		return s_si.IndexOf(c_ci, Math.Max(0, from_ii));
	}
	public int index(string s_si, string x_si)
	{
		return index(s_si, x_si, 0);
	}
	public int index(string s_si, string x_si, int from_ii)
	{
		if (s_si == null || from_ii > s_si.Length) return -1;
		return s_si.IndexOf(x_si, Math.Max(0, from_ii), StringComparison.Ordinal);
	}
	// Position of x_si in a table of names, in any case (CONTROL= looks up upper-cased words in
	// CONTROL_SX, which spells them "High", "Width", ...).
	public int index(string[] sx_sxi, string x_si)
	{
		return Array.FindIndex(sx_sxi, s => string.Equals(s, x_si, StringComparison.OrdinalIgnoreCase));
	}
	public int index(ArrayList a_ai, object x_oi)
	{
		return a_ai.IndexOf(x_oi);
	}
	public int index(ArrayList a_ai, object x_oi, int from_ii)
	{
		if (from_ii >= a_ai.Count) return -1;
		return a_ai.IndexOf(x_oi, Math.Max(0, from_ii));
	}
	// First position of any of x_cxi.
	public int index_any(string s_si, char[] x_cxi)
	{
		return index_any(s_si, x_cxi, 0);
	}
	public int index_any(string s_si, char[] x_cxi, int from_ii)
	{
		if (s_si == null || from_ii > s_si.Length) return -1;
		return s_si.IndexOfAny(x_cxi, Math.Max(0, from_ii));
	}
	public int last_index(string s_si, char c_ci)
	{
		return (s_si ?? "").LastIndexOf(c_ci);
	}
	// Searches backward from from_ii.
	public int last_index(string s_si, char c_ci, int from_ii)
	{
		if (s_si == null || from_ii < 0) return -1;
		return s_si.LastIndexOf(c_ci, Math.Min(from_ii, s_si.Length - 1));
	}
	public int last_index(string s_si, string x_si)
	{
		return (s_si ?? "").LastIndexOf(x_si, StringComparison.Ordinal);
	}

	public int length(string s_si)
	{
		return s_si == null ? 0 : s_si.Length;
	}
	public int length(Array x_xi)
	{
		return x_xi == null ? 0 : x_xi.Length;
	}
	public char get_c(string s_si, int i_ii)
	{
		return (s_si != null && 0 <= i_ii && i_ii < s_si.Length) ? s_si[i_ii] : ' ';
	}
	public char[] to_char_array(string s_si)
	{
		return (s_si ?? "").ToCharArray();
	}
	// c_ci occurs in s_si.
	public bool find_char_b(char c_ci, string s_si)
	{
		return 0 <= (s_si ?? "").IndexOf(c_ci);
	}

	//---------------------------------------------------------------------*
	//	split_sx : split on one char; split_count keeps the part count     
	//---------------------------------------------------------------------*
	public string[] split_sx(string s_si, char c_ci)
	{
		string[] sx = (s_si ?? "").Split(c_ci);
		split_count = sx.Length;
		return sx;
	}

	//---------------------------------------------------------------------*
	//	trim / case / replace / pad                                         
	//---------------------------------------------------------------------*
	public string trim_s(string s_si)
	{
		return (s_si ?? "").Trim(TRIM_CX);
	}
	public string trim_end_s(string s_si)
	{
		return (s_si ?? "").TrimEnd(TRIM_CX);
	}
	public string upper_s(string s_si)
	{
		return (s_si ?? "").ToUpperInvariant();
	}
	public string lower_s(string s_si)
	{
		return (s_si ?? "").ToLowerInvariant();
	}
	public string replace_s(string s_si, string old_si, string new_si)
	{
		if (s_si == null) return "";
		if (string.IsNullOrEmpty(old_si)) return s_si;
		return s_si.Replace(old_si, new_si ?? "");
	}
	public string replace_s(string s_si, char old_ci, char new_ci)
	{
		return (s_si ?? "").Replace(old_ci, new_ci);
	}
	// Every line break ("\r\n", '\r' or '\n') becomes one c_ci.
	public string replace_rn_s(string s_si, char c_ci)
	{
		string c_s = c_ci.ToString();
		return replace_s(replace_s(replace_s(s_si, "\r\n", c_s), "\r", c_s), "\n", c_s);
	}
	public string pad_end_s(string s_si, int length_ii)
	{
		return pad_end_s(s_si, length_ii, ' ');
	}
	public string pad_end_s(string s_si, int length_ii, char c_ci)
	{
		return (s_si ?? "").PadRight(Math.Max(0, length_ii), c_ci);
	}
	public string pad_start_s(string s_si, int length_ii)
	{
		return pad_start_s(s_si, length_ii, ' ');
	}
	public string pad_start_s(string s_si, int length_ii, char c_ci)
	{
		return (s_si ?? "").PadLeft(Math.Max(0, length_ii), c_ci);
	}

	//---------------------------------------------------------------------*
	//	char tests (digit and letter are ASCII, as the key checks expect)  
	//---------------------------------------------------------------------*
	public char to_lower_c(char c_ci)
	{
		return char.ToLowerInvariant(c_ci);
	}
	public char to_upper_c(char c_ci)
	{
		return char.ToUpperInvariant(c_ci);
	}
	public bool is_digit_b(char c_ci)
	{
		return '0' <= c_ci && c_ci <= '9';
	}
	public bool is_letter_b(char c_ci)
	{
		return ('a' <= c_ci && c_ci <= 'z') || ('A' <= c_ci && c_ci <= 'Z');
	}
	public bool is_lower_b(char c_ci)
	{
		return char.IsLower(c_ci);
	}
	public bool is_upper_b(char c_ci)
	{
		return char.IsUpper(c_ci);
	}
	// Either half of a surrogate pair.
	public bool is_surrogate_b(char c_ci)
	{
		return char.IsSurrogate(c_ci);
	}
	// Value of a hex digit, or -1.
	public int hex(char c_ci)
	{
		if ('0' <= c_ci && c_ci <= '9') return c_ci - '0';
		if ('A' <= c_ci && c_ci <= 'F') return c_ci - 'A' + 10;
		if ('a' <= c_ci && c_ci <= 'f') return c_ci - 'a' + 10;
		return -1;
	}

	//---------------------------------------------------------------------*
	//	kind_code : HALF, FULL, KANA, UNION or SURROGATE                   
	//---------------------------------------------------------------------*
	public int kind_code(char c_ci)
	{
		if (char.IsSurrogate(c_ci)) return SURROGATE;
		UnicodeCategory u = char.GetUnicodeCategory(c_ci);
		if (u == UnicodeCategory.NonSpacingMark || u == UnicodeCategory.EnclosingMark) return UNION;
		if ('\uff61' <= c_ci && c_ci <= '\uff9f') return KANA;
		return wide_b(c_ci) ? FULL : HALF;
	}
	// East Asian Width W or F (BMP).
	private static bool wide_b(char c)
	{
		if (c < '\u1100') return false;
		return (c <= '\u115f')
			|| ('\u231a' <= c && c <= '\u231b') || ('\u2329' <= c && c <= '\u232a')
			|| ('\u23e9' <= c && c <= '\u23ec') || c == '\u23f0' || c == '\u23f3'
			|| ('\u25fd' <= c && c <= '\u25fe') || ('\u2614' <= c && c <= '\u2615')
			|| ('\u2648' <= c && c <= '\u2653') || c == '\u267f' || c == '\u2693' || c == '\u26a1'
			|| ('\u26aa' <= c && c <= '\u26ab') || ('\u26bd' <= c && c <= '\u26be')
			|| ('\u26c4' <= c && c <= '\u26c5') || c == '\u26ce' || c == '\u26d4' || c == '\u26ea'
			|| ('\u26f2' <= c && c <= '\u26f3') || c == '\u26f5' || c == '\u26fa' || c == '\u26fd'
			|| c == '\u2705' || ('\u270a' <= c && c <= '\u270b') || c == '\u2728' || c == '\u274c'
			|| c == '\u274e' || ('\u2753' <= c && c <= '\u2755') || c == '\u2757'
			|| ('\u2795' <= c && c <= '\u2797') || c == '\u27b0' || c == '\u27bf'
			|| ('\u2b1b' <= c && c <= '\u2b1c') || c == '\u2b50' || c == '\u2b55'
			|| ('\u2e80' <= c && c <= '\u303e')		//CJK radicals, symbols, ideographic space
			|| ('\u3041' <= c && c <= '\u33ff')		//kana, bopomofo, compatibility jamo, CJK compat
			|| ('\u3400' <= c && c <= '\u4dbf')		//CJK ext A
			|| ('\u4e00' <= c && c <= '\ua4cf')		//CJK unified, Yi
			|| ('\ua960' <= c && c <= '\ua97f')		//Hangul jamo ext A
			|| ('\uac00' <= c && c <= '\ud7a3')		//Hangul syllables
			|| ('\uf900' <= c && c <= '\ufaff')		//CJK compat ideographs
			|| ('\ufe10' <= c && c <= '\ufe19')		//vertical forms
			|| ('\ufe30' <= c && c <= '\ufe6f')		//CJK compat forms, small forms
			|| ('\uff00' <= c && c <= '\uff60')		//full-width forms
			|| ('\uffe0' <= c && c <= '\uffe6');
	}

	//---------------------------------------------------------------------*
	//	form_length : screen cells (UNION 0, HALF/KANA 1, FULL 2)          
	//	Either half of a surrogate pair gives 2, but a pair in a string     
	//	counts 2 once.                                                      
	//---------------------------------------------------------------------*
	public int form_length(char c_ci)
	{
		int k = kind_code(c_ci);
		return (k == UNION) ? 0 : (k == FULL || k == SURROGATE) ? 2 : 1;
	}
	public int form_length(string s_si)
	{
		return form_length(s_si, length(s_si));
	}
	// Cells of the first unicode_ii chars.
	public int form_length(string s_si, int unicode_ii)
	{
		int n = 0;
		for (int i = 0; i < unicode_ii && i < length(s_si); i++)
		{
			n += form_length(s_si[i]);
			if (char.IsHighSurrogate(s_si[i]) && i + 1 < s_si.Length && char.IsLowSurrogate(s_si[i + 1]))
			{
				i++;
			}
		}
		return n;
	}
	// One step of a walk along a string (length_ni.i is the walker's position,
	// left as it is): a high surrogate carries the pair's 2 cells and the low
	// surrogate 0, so a cut by the running total never splits a pair.
	public int form_length(ii_zz_l length_ni, char c_ci)
	{
		if (char.IsLowSurrogate(c_ci)) return 0;
		return form_length(c_ci);
	}
	// Chars of the drawing unit at index_ii: a surrogate pair, plus the
	// combining chars that follow.
	public int draw_string_len(string s_si, int index_ii)
	{
		int i = index_ii + 1;
		if (char.IsHighSurrogate(get_c(s_si, index_ii)) && char.IsLowSurrogate(get_c(s_si, i)))
		{
			i++;
		}
		while (i < length(s_si) && UNION == kind_code(s_si[i]))
		{
			i++;
		}
		return i - index_ii;
	}
	// Char index of the unit that covers cell column_ii (0 start); the length
	// past the end.
	public int form_position(string s_si, int column_ii)
	{
		ii_zz_l cell = new ii_zz_l();
		return form_position(s_si, column_ii, cell);
	}
	// Cells from the start of that unit to column_ii (1 on the right half of a
	// full-width char, else 0).
	public int form_position_code(string s_si, int column_ii)
	{
		ii_zz_l cell = new ii_zz_l();
		form_position(s_si, column_ii, cell);
		return cell.i;
	}
	private int form_position(string s_si, int column_ii, ii_zz_l cell_ni)
	{
		int i = 0, w = 0, n;
		cell_ni.i = 0;
		while (i < length(s_si))
		{
			n = draw_string_len(s_si, i);
			int f = form_length(s_si.Substring(i, n));
			if (w + f > column_ii)
			{
				cell_ni.i = column_ii - w;
				break;
			}
			w += f;
			i += n;
		}
		return i;
	}
	// Cut to at most length_ii cells, never inside a char.
	public string set_form_length_s(string s_si, int length_ii)
	{
		int i = 0, w = 0, n, f;
		while (i < length(s_si))
		{
			n = draw_string_len(s_si, i);
			f = form_length(s_si.Substring(i, n));
			if (w + f > length_ii) break;
			w += f;
			i += n;
		}
		return substring_s(s_si, 0, i);
	}
	// Exactly length_ii cells: cut, then padded with blanks.
	public string fix_form_length_s(string s_si, int length_ii)
	{
		string s = set_form_length_s(s_si, length_ii);
		return s + new string(' ', Math.Max(0, length_ii - form_length(s)));
	}

	//---------------------------------------------------------------------*
	//	unicode (code point) counting and cutting                          
	//---------------------------------------------------------------------*
	public int unicode_length(string s_si)
	{
		int n = 0;
		for (int i = 0; i < length(s_si); i++)
		{
			if (!(char.IsLowSurrogate(s_si[i]) && 0 < i && char.IsHighSurrogate(s_si[i - 1]))) n++;
		}
		return n;
	}
	// [from;length] of s_si, from 1 start, counted in characters (a surrogate
	// pair is one); length -1 takes the rest. With fill_ii 1 a short result is
	// padded with blanks to length.
	public string set_unicode_s(string s_si, int from_ii, int length_ii, int fill_ii)
	{
		StringBuilder sb = new StringBuilder();
		int n = 0, p = 0;
		for (int i = 0; i < length(s_si); i++)
		{
			bool pair = char.IsHighSurrogate(s_si[i]) && i + 1 < s_si.Length && char.IsLowSurrogate(s_si[i + 1]);
			p++;
			if (p >= from_ii && (length_ii < 0 || n < length_ii))
			{
				sb.Append(s_si[i]);
				if (pair) sb.Append(s_si[i + 1]);
				n++;
			}
			if (pair) i++;
		}
		if (fill_ii == 1 && n < length_ii) sb.Append(' ', length_ii - n);
		return sb.ToString();
	}

	//---------------------------------------------------------------------*
	//	full_size_s : half-width to full-width (ASCII, blank, kana)        
	//---------------------------------------------------------------------*
	private const string FULL_KANA_S = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";
	public string full_size_s(string s_si)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < length(s_si); i++)
		{
			char c = s_si[i];
			if (c == ' ')
			{
				c = '\u3000';
			}
			else if ('!' <= c && c <= '~')
			{
				c = (char)(c + 65248);
			}
			else if ('\uff61' <= c && c <= '\uff9f')
			{
				c = FULL_KANA_S[c - '\uff61'];
				// A following voiced or semi-voiced mark joins the kana.
				char m = get_c(s_si, i + 1);
				if (m == '\uff9e' && c == 'ウ') { c = 'ヴ'; i++; }
				else if (m == '\uff9e' && 0 <= "カキクケコサシスセソタチツテトハヒフヘホ".IndexOf(c)) { c++; i++; }
				else if (m == '\uff9f' && 0 <= "ハヒフヘホ".IndexOf(c)) { c += (char)2; i++; }
			}
			sb.Append(c);
		}
		return sb.ToString();
	}

	//---------------------------------------------------------------------*
	//	UTF-8                                                              
	//---------------------------------------------------------------------*
	public string to_utf8_s(byte[] y_yxi, int index_ii, int count_ii)
	{
		return Encoding.UTF8.GetString(y_yxi, index_ii, count_ii);
	}
	public byte[] to_utf8_yx(string s_si)
	{
		return Encoding.UTF8.GetBytes(s_si ?? "");
	}

	//---------------------------------------------------------------------*
	//	compare : 0 when s_si is greater (gt_ii), equal (eq_ii) or less    
	//	(lt_ii) than x_si as enabled, 1 when not, 9 when a number is bad.  
	//	Types '+', '-' compare as decimals, 'F' as doubles, others as text. 
	//	The same text is equal without parsing. d_ni.i gets the sign,      
	//	d_ni.s the error.                                                  
	//---------------------------------------------------------------------*
	public int compare(ii_zz_l d_ni, string s_si, char type_ci, int gt_ii, int eq_ii, int lt_ii, string x_si)
	{
		d_ni.s = "";
		int sign;
		if (string.Equals(s_si, x_si))
		{
			sign = 0;
		}
		else if (type_ci == '+' || type_ci == '-' || type_ci == 'F')
		{
			NumberStyles ns = NumberStyles.Float | NumberStyles.AllowThousands;
			CultureInfo ci = CultureInfo.InvariantCulture;
			string s = trim_s(s_si), x = trim_s(x_si);
			if (type_ci == 'F')
			{
				double d1, d2;
				if (!double.TryParse(s, ns, ci, out d1) || !double.TryParse(x, ns, ci, out d2))
				{
					d_ni.s = "not numeric (" + s + "," + x + ")";
					return 9;
				}
				sign = d1.CompareTo(d2);
			}
			else
			{
				decimal d1, d2;
				if (!decimal.TryParse(s, ns, ci, out d1) || !decimal.TryParse(x, ns, ci, out d2))
				{
					d_ni.s = "not numeric (" + s + "," + x + ")";
					return 9;
				}
				sign = d1.CompareTo(d2);
			}
		}
		else
		{
			sign = string.CompareOrdinal(s_si ?? "", x_si ?? "");
		}
		d_ni.i = sign = Math.Sign(sign);
		if ((0 < sign && gt_ii != 0) || (0 == sign && eq_ii != 0) || (0 > sign && lt_ii != 0))
		{
			return 0;
		}
		return 1;
	}

	//---------------------------------------------------------------------*
	//	list helpers (ArrayList, and arrays where read)                    
	//---------------------------------------------------------------------*
	public object get_n(ArrayList a_ai, int i_ii)
	{
		return a_ai[i_ii];
	}
	public int count(ICollection a_ai)
	{
		return a_ai == null ? 0 : a_ai.Count;
	}
	public void add_v(ArrayList a_ai, object o_oi)
	{
		a_ai.Add(o_oi);
	}
	public void remove_v(ArrayList a_ai, int i_ii)
	{
		a_ai.RemoveAt(i_ii);
	}
	public void remove_range_v(ArrayList a_ai, int i_ii, int count_ii)
	{
		a_ai.RemoveRange(i_ii, count_ii);
	}
	public void clear_v(ArrayList a_ai)
	{
		a_ai.Clear();
	}
	public void insert_v(ArrayList a_ai, int i_ii, object o_oi)
	{
		a_ai.Insert(i_ii, o_oi);
	}
	public void set_v(ArrayList a_ai, int i_ii, object o_oi)
	{
		a_ai[i_ii] = o_oi;
	}
}
