using System;
using System.Collections;
using System.Globalization;
using System.Text;

//---------------------------------------------------------------------*
//	ii_z_l : conversions, numbers, dates and times, csv, bar codes,     
//	and the type lists of the dictionary                                
//	Numbers are read and written with the invariant culture ('.').      
//	Date-time text is "yyyyMMddHHmmssfff" (8, 12, 14 or 17 digits).     
//---------------------------------------------------------------------*
public partial class ii_z_l
{
	//---------------------------------------------------------------------*
	//	work fields                                                         
	//---------------------------------------------------------------------*
	public bool return_b = true;		//the last to_int/to_decimal_d/to_double_o succeeded
	public string date_ymd_s = "Y";		//date order on screen: Y(ymd) M(mdy) D(dmy)
	public string date_sep_s = "-";		//date separator on screen
	public string hh_s = "";			//time job hour (ixtime argument)
	public string mm_s = "";			//time job minute (ixtime argument)
	public string iv_s = "I";			//head of the tool files (LANG, _MENU)
	public string part_s = "";			//part of the job permission
	public string set_s = "";			//"S" while a SET is read, else ""
	public string x_s = "";				//alias of the last table (_X)
	public int sleep_count = 0;			//retries slept so far
	public int timer = 0;				//timer interval (ms), 0 = off

	//---------------------------------------------------------------------*
	//	type1/type2 letters that hold national (NCHAR) text                 
	//---------------------------------------------------------------------*
	public readonly string TYPE1_NCHAR_S = "!*/:JN";
	public readonly string TYPE2_NCHAR_S = "K";

	//---------------------------------------------------------------------*
	//	CHECK2 lists (value,comment,...) of the dictionary TYPE1/TYPE2      
	//	one list for each column type; INT takes the DECIMAL letters        
	//---------------------------------------------------------------------*
	public readonly string CHECK2_TYPE1_CHAR_S = " ,UPPER CASE,#,NO LOWER CASE CHECK,9,DIGITS,A,LETTERS DIGITS,B,BAR CODE,C,LETTERS DIGITS -,D,DATE,H,HALF WIDTH,I,FILE NAME,M,NAME,S,SYMBOLS,T,DATE TIME,U,NO SPACE,V,NO SPACE,Z,LETTERS";
	public readonly string CHECK2_TYPE1_NCHAR_S = "!,ANY,*,ALL,/,ALL,:,USER FILE NAME,J,FULL WIDTH,N,NAME";
	public readonly string CHECK2_TYPE1_DECIMAL_S = "+,PLUS,-,MINUS";
	public readonly string CHECK2_TYPE1_INT_S = "+,PLUS,-,MINUS";
	public readonly string CHECK2_TYPE1_DATETIME_S = "E,DATE TIME";
	public readonly string CHECK2_TYPE1_FLOAT_S = "F,FLOAT";
	public readonly string CHECK2_TYPE2_CHAR_S = " ,NORMAL,#,LOWER CASE,*,HIDDEN,I,NO I O,L,LOWER CASE,R,UPPER LOWER SWAP,X,NO { }";
	public readonly string CHECK2_TYPE2_NCHAR_S = "K,KANA";
	public readonly string CHECK2_TYPE2_DECIMAL_S = " ,COMMA ZERO BLANK,C,ZERO BLANK,Z,COMMA,E,NONE";

	//---------------------------------------------------------------------*
	//	to_int : text to int                                                
	//	sign_ci '+' 0 or more, '0' 1 or more, '-' any                       
	//	empty_ii 1 = empty text is good (gives default_ii)                  
	//	bad text gives default_ii and return_b false                        
	//---------------------------------------------------------------------*
	public int to_int(string s_si, char sign_ci, int default_ii, int empty_ii)
	{
		int i;
		if (null == s_si || "" == s_si.Trim())
		{
			return_b = 1 == empty_ii;
			return default_ii;
		}
		return_b = int.TryParse(s_si, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)
			&& sign_b(Math.Sign(i), sign_ci);
		return return_b ? i : default_ii;
	}
	public int to_int(string s_si)
	{
		return to_int(s_si, '-', 0, 0);
	}
	// radix_ii 16 reads hex ("FF" gives 255)
	public int to_int(string s_si, int radix_ii)
	{
		try
		{
			return_b = true;
			return Convert.ToInt32(s_si.Trim(), radix_ii);
		}
		catch (Exception)
		{
			return_b = false;
			return 0;
		}
	}
	// one digit char ('7' gives 7); not a digit gives 0 and return_b false
	public int to_int(char c_ci)
	{
		return_b = '0' <= c_ci && '9' >= c_ci;
		return return_b ? c_ci - '0' : 0;
	}
	private bool sign_b(int sign_ii, char sign_ci)
	{
		if ('+' == sign_ci) return 0 <= sign_ii;
		if ('0' == sign_ci) return 0 < sign_ii;
		return true;
	}

	//---------------------------------------------------------------------*
	//	decimal_d / to_decimal_d : text to decimal (no exponent)            
	//	sign, default and empty as to_int                                   
	//---------------------------------------------------------------------*
	public decimal decimal_d(int i_ii)
	{
		return i_ii;
	}
	public decimal to_decimal_d(string s_si, char sign_ci, decimal default_di, int empty_ii)
	{
		decimal d;
		if (null == s_si || "" == s_si.Trim())
		{
			return_b = 1 == empty_ii;
			return default_di;
		}
		return_b = decimal.TryParse(s_si, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
			| NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d)
			&& sign_b(Math.Sign(d), sign_ci);
		return return_b ? d : default_di;
	}

	//---------------------------------------------------------------------*
	//	to_double_o : text to double (exponent allowed, NaN/Infinity bad)   
	//	default and empty as to_int                                         
	//---------------------------------------------------------------------*
	public double to_double_o(string s_si, double default_oi, int empty_ii)
	{
		double o;
		if (null == s_si || "" == s_si.Trim())
		{
			return_b = 1 == empty_ii;
			return default_oi;
		}
		return_b = double.TryParse(s_si, NumberStyles.Float, CultureInfo.InvariantCulture, out o)
			&& !double.IsNaN(o) && !double.IsInfinity(o);
		return return_b ? o : default_oi;
	}

	//---------------------------------------------------------------------*
	//	to_string_s : value to text                                         
	//---------------------------------------------------------------------*
	public string to_string_s(int i_ii)
	{
		return i_ii.ToString(CultureInfo.InvariantCulture);
	}
	// width_ii pads with '0' on the left (5,2 gives "05")
	public string to_string_s(int i_ii, int width_ii)
	{
		return i_ii.ToString(CultureInfo.InvariantCulture).PadLeft(width_ii, '0');
	}
	public string to_string_s(char c_ci)
	{
		return c_ci.ToString();
	}
	public string to_string_s(decimal d_di)
	{
		return d_di.ToString(CultureInfo.InvariantCulture);
	}
	public string to_string_s(double o_oi)
	{
		return o_oi.ToString(CultureInfo.InvariantCulture);
	}
	// the list items (chars) joined
	public string to_string_s(ArrayList a_ai)
	{
		StringBuilder b = new StringBuilder();
		foreach (object o in a_ai) b.Append(o);
		return b.ToString();
	}

	//---------------------------------------------------------------------*
	//	numeric_revision_s : drop trailing fraction zeros and a bare point  
	//	"12.50" gives "12.5", "12.00" gives "12", "-0" gives "0"            
	//---------------------------------------------------------------------*
	public string numeric_revision_s(string s_si)
	{
		if (-1 != s_si.IndexOf('.')) s_si = s_si.TrimEnd('0').TrimEnd('.');
		if ("-0" == s_si || "" == s_si || "-" == s_si) s_si = "0";
		return s_si;
	}

	public int max_value()
	{
		return int.MaxValue;
	}

	public void sleep_v(int ms_ii)
	{
		System.Threading.Thread.Sleep(ms_ii);
	}

	//---------------------------------------------------------------------*
	//	date_time_now_s : now as "yyyyMMddHHmmssfff"                        
	//	date_time_s : date-time as "yyyyMMddHHmmssfff", days_ii days later  
	//---------------------------------------------------------------------*
	public string date_time_now_s()
	{
		return DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
	}
	public string date_time_s(DateTime t_ti, int days_ii)
	{
		return t_ti.AddDays(days_ii).ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
	}
	// s_si is digits (8 to 17); bad text comes back unchanged
	public string date_time_s(string s_si, int days_ii)
	{
		DateTime t;
		if (!DateTime.TryParseExact(s_si.PadRight(17, '0'), "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
			return s_si;
		return date_time_s(t, days_ii);
	}

	//---------------------------------------------------------------------*
	//	before_one_sec_s : "HHmmss" one second before (000000 gives 235959) 
	//---------------------------------------------------------------------*
	public string before_one_sec_s(string s_si)
	{
		DateTime t;
		if (!DateTime.TryParseExact(s_si, "HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
			return s_si;
		return t.AddSeconds(-1).ToString("HHmmss", CultureInfo.InvariantCulture);
	}

	//---------------------------------------------------------------------*
	//	date_good_s : "yyyyMMdd" made a real date, days_ii days later       
	//	month and day are pulled into range ("20230231" gives "20230228");  
	//	a caller compares the result with its text to test the date.        
	//	not 8 digits gives ""                                               
	//---------------------------------------------------------------------*
	public string date_good_s(string s_si, int days_ii)
	{
		if (8 != s_si.Length || !digits_b(s_si)) return "";
		int y = Math.Max(1, int.Parse(s_si.Substring(0, 4)));
		int m = Math.Min(12, Math.Max(1, int.Parse(s_si.Substring(4, 2))));
		int d = Math.Min(DateTime.DaysInMonth(y, m), Math.Max(1, int.Parse(s_si.Substring(6, 2))));
		DateTime t = new DateTime(y, m, d);
		if (0 != days_ii) t = t.AddDays(days_ii);
		return t.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
	}

	//---------------------------------------------------------------------*
	//	date_time_good_s : "yyyyMMddHHmmssfff" (8 to 17 digits) made good   
	//	date as date_good_s, hour 0-23, minute and second 0-59              
	//---------------------------------------------------------------------*
	public string date_time_good_s(string s_si)
	{
		if (8 > s_si.Length || 17 < s_si.Length || !digits_b(s_si)) return "";
		string w = s_si.PadRight(17, '0');
		w = date_good_s(w.Substring(0, 8), 0)
			+ Math.Min(23, int.Parse(w.Substring(8, 2))).ToString("00")
			+ Math.Min(59, int.Parse(w.Substring(10, 2))).ToString("00")
			+ Math.Min(59, int.Parse(w.Substring(12, 2))).ToString("00")
			+ w.Substring(14, 3);
		return w.Substring(0, s_si.Length);
	}
	private bool digits_b(string s_si)
	{
		foreach (char c in s_si) if ('0' > c || '9' < c) return false;
		return true;
	}

	//---------------------------------------------------------------------*
	//	date_time_edit_s : "yyyyMMdd[HHmm[ss[fff]]]" edited                 
	//	edit_ii 0 date in date_ymd_s order, no marks ("MMddyyyy...")        
	//	        1 date_ymd_s order with date_sep_s, time with ':' '.'       
	//	          (10, 16, 19 or 23 characters)                             
	//	        2 SQL text "yyyy-MM-dd HH:mm:ss.fff"                        
	//	other lengths come back unchanged                                   
	//---------------------------------------------------------------------*
	public string date_time_edit_s(string s_si, int edit_ii)
	{
		int n = s_si.Length;
		if (8 != n && 12 != n && 14 != n && 17 != n) return s_si;
		string y = s_si.Substring(0, 4), m = s_si.Substring(4, 2), d = s_si.Substring(6, 2);
		string sep = 0 == edit_ii ? "" : 1 == edit_ii ? date_sep_s : "-";
		string date;
		if (2 != edit_ii && "M" == date_ymd_s) date = m + sep + d + sep + y;
		else if (2 != edit_ii && "D" == date_ymd_s) date = d + sep + m + sep + y;
		else date = y + sep + m + sep + d;
		if (8 == n) return date;
		if (0 == edit_ii) return date + s_si.Substring(8);
		string time = " " + s_si.Substring(8, 2) + ":" + s_si.Substring(10, 2);
		if (12 < n) time += ":" + s_si.Substring(12, 2);
		if (14 < n) time += "." + s_si.Substring(14, 3);
		return date + time;
	}

	//---------------------------------------------------------------------*
	//	csv : a file named *.TXT or *.TSV is tab separated as it is;        
	//	other files are CSV, a field with , " CR or LF is put in "" with    
	//	" doubled                                                           
	//---------------------------------------------------------------------*
	private bool tab_file_b(string file_si)
	{
		string x = System.IO.Path.GetExtension(file_si ?? "").ToUpperInvariant();
		return ".TXT" == x || ".TSV" == x;
	}
	// one field for file_si; sep_ni.s gets the separator to put before the next field
	public string csv_out_s(ii_zz_l sep_ni, string s_si, string file_si)
	{
		if (tab_file_b(file_si))
		{
			sep_ni.s = "\t";
			return s_si;
		}
		sep_ni.s = ",";
		if (-1 == s_si.IndexOfAny(new char[] { ',', '"', '\r', '\n' })) return s_si;
		return "\"" + s_si.Replace("\"", "\"\"") + "\"";
	}
	// the fields of one line of file_si into a_ai
	public void csv_in_v(ArrayList a_ai, string s_si, string file_si)
	{
		a_ai.Clear();
		if (tab_file_b(file_si))
		{
			a_ai.AddRange(s_si.Split('\t'));
			return;
		}
		StringBuilder b = new StringBuilder();
		bool quote = false;
		for (int i = 0; i < s_si.Length; i++)
		{
			char c = s_si[i];
			if (quote)
			{
				if ('"' != c) b.Append(c);
				else if (i + 1 < s_si.Length && '"' == s_si[i + 1]) { b.Append('"'); i++; }
				else quote = false;
			}
			else if ('"' == c) quote = true;
			else if (',' == c) { a_ai.Add(b.ToString()); b.Length = 0; }
			else b.Append(c);
		}
		a_ai.Add(b.ToString());
	}

	//---------------------------------------------------------------------*
	//	bar codes                                                           
	//---------------------------------------------------------------------*
	// CODE39 font text: "*" start and stop around the upper-case data
	public string code39_s(string s_si)
	{
		return "*" + s_si.ToUpperInvariant() + "*";
	}
	// JAN (EAN-13/EAN-8): 12 or 7 digits get the check digit; 13 or 8 digits get
	// it renewed; anything else gives ""
	public string jan_s(string s_si)
	{
		if (!digits_b(s_si)) return "";
		if (13 == s_si.Length || 8 == s_si.Length) s_si = s_si.Substring(0, s_si.Length - 1);
		if (12 != s_si.Length && 7 != s_si.Length) return "";
		int sum = 0;
		// weights 3,1,3,... from the right-most data digit
		for (int i = 0; i < s_si.Length; i++)
			sum += (s_si[s_si.Length - 1 - i] - '0') * (0 == i % 2 ? 3 : 1);
		return s_si + (char)('0' + (10 - sum % 10) % 10);
	}
	// modulus 11 (weights 2-7 from the right): the digits get the check digit;
	// a remainder of 0 or 1 gives 0; no digits or not digits gives ""
	public string digit11_s(string s_si)
	{
		if ("" == s_si || !digits_b(s_si)) return "";
		int sum = 0;
		for (int i = 0; i < s_si.Length; i++)
			sum += (s_si[s_si.Length - 1 - i] - '0') * (2 + i % 6);
		int c = 11 - sum % 11;
		return s_si + (char)('0' + (9 < c ? 0 : c));
	}
}
