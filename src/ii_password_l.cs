using System;
using System.Security.Cryptography;
using System.Text;

//---------------------------------------------------------------------*
//	ii_password_l : keyed hashes for passwords, messages and the option  
//	                file, and the option file's database passwords       
//---------------------------------------------------------------------*
public static class ii_password_l
{
	//---------------------------------------------------------------------*
	//	HMAC-SHA256 of the texts (joined by tabs) keyed with key_si, as
	//	upper-case hex cut to length_i characters
	//---------------------------------------------------------------------*
	private static string hash_s(int length_i, string key_si, params string[] s_sx)
	{
		using (HMACSHA256 hmac_n = new HMACSHA256(Encoding.UTF8.GetBytes(key_si ?? "")))
		{
			byte[] hash_bx = hmac_n.ComputeHash(Encoding.UTF8.GetBytes(string.Join("\t", s_sx)));
			return BitConverter.ToString(hash_bx).Replace("-", "").Substring(0, length_i);
		}
	}

	//---------------------------------------------------------------------*
	//	Login password as stored in SYSTEM_PASSWORD (16 characters):
	//	person and typed password keyed with the setup
	//---------------------------------------------------------------------*
	public static string pwd_s(string person_si, string setup_si, string password_si, ii_z_l z_ni)
	{
		return hash_s(16, setup_si, person_si, password_si);
	}

	//---------------------------------------------------------------------*
	//	15-character check of two texts keyed with key_si (menu pass)
	//---------------------------------------------------------------------*
	public static string pwd15_s(string s1_si, string key_si, string s2_si, ii_z_l z_ni)
	{
		return hash_s(15, key_si, s1_si, s2_si);
	}

	//---------------------------------------------------------------------*
	//	15-character check of a message keyed with the setup (UDP messages)
	//---------------------------------------------------------------------*
	public static string pwd15_setup_s(ii_z_l z_ni, string s_si)
	{
		return hash_s(15, z_ni.setup_s, s_si);
	}

	//---------------------------------------------------------------------*
	//	15-character check of a request keyed with the server name
	//---------------------------------------------------------------------*
	public static string pwd15_server_name_s(ii_z_l z_ni, string s_si)
	{
		return hash_s(15, z_ni.server_name_s, s_si);
	}

	//---------------------------------------------------------------------*
	//	Database password of the option file: "OUT" turns the stored text
	//	into the password the driver needs, anything else the reverse.
	//	Each printable ASCII character is shifted within the 95 printable
	//	ones by a key taken from the name (_PASSWORD_REAL/TEST/LINK); other
	//	characters stay as they are.
	//---------------------------------------------------------------------*
	public static string pwddb_s(string s_si, string name_si, ii_z_l z_ni, string in_out_si)
	{
		byte[] key_bx;
		using (SHA256 sha_n = SHA256.Create())
			key_bx = sha_n.ComputeHash(Encoding.UTF8.GetBytes(name_si ?? ""));
		int sign_i = in_out_si == "OUT" ? -1 : 1;
		StringBuilder s_n = new StringBuilder(s_si ?? "");
		for (int i = 0; i < s_n.Length; i++)
		{
			int c_i = s_n[i] - ' ';
			if (0 > c_i || 95 <= c_i)
				continue;
			s_n[i] = (char)(' ' + ((c_i + sign_i * key_bx[i % key_bx.Length]) % 95 + 95) % 95);
		}
		return s_n.ToString();
	}

	//---------------------------------------------------------------------*
	//	Check value of the option file (its 11th field): the ten fields
	//	option_b has just set, keyed with the setup, must give check_si
	//---------------------------------------------------------------------*
	public static bool pwd32check_b(string check_si, ii_z_l z_ni)
	{
		string s_s = hash_s(32, z_ni.setup_s,
				z_ni.lang_system_s, z_ni.server_name_s, z_ni.system_s, z_ni.db_soft_s, z_ni.setup_s,
				z_ni.instance_s, z_ni.system_name_s,
				z_ni.password_real_s, z_ni.password_test_s, z_ni.password_link_s);
		return string.Equals(s_s, (check_si ?? "").Trim(), StringComparison.Ordinal);
	}
}
