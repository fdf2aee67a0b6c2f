//---------------------------------------------------------------------*
//	Ini : read one value from an INI file (plain text, no Windows API)  
//	[SECTION]                                                           
//	KEY=VALUE                                                           
//	Section and key names match without case; ';' and '#' start a      
//	comment line. A missing file, section or key gives the default.    
//---------------------------------------------------------------------*
namespace Ini
{
	public class ii_ini_l
	{
		private string file_s;

		public ii_ini_l(string file_si)
		{
			file_s = file_si;
		}

		//---------------------------------------------------------------------*
		//	read_s : value of key_si in section_si, or default_si               
		//---------------------------------------------------------------------*
		public string read_s(string section_si, string key_si, string default_si)
		{
			string section_s = null;
			try
			{
				if (!System.IO.File.Exists(file_s)) return default_si;
				foreach (string line_s in System.IO.File.ReadAllLines(file_s))
				{
					string s = line_s.Trim();
					if (s.Length == 0 || s[0] == ';' || s[0] == '#') continue;
					if (s[0] == '[' && s[s.Length - 1] == ']')
					{
						section_s = s.Substring(1, s.Length - 2).Trim();
						continue;
					}
					int i = s.IndexOf('=');
					if (i < 0 || !string.Equals(section_s, section_si, System.StringComparison.OrdinalIgnoreCase)) continue;
					if (string.Equals(s.Substring(0, i).Trim(), key_si, System.StringComparison.OrdinalIgnoreCase))
					{
						return s.Substring(i + 1).Trim();
					}
				}
			}
			catch (System.Exception)
			{
			}
			return default_si;
		}
	}
}
