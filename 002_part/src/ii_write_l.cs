/*
 * Writes text records to a file, each followed by a line ending that is fixed when the file is
 * opened. open_b must succeed before write_b. A failed open or write calls close_v, which nulls
 * both streams so open_b can run again. Failures are reported through z_n.err_s and a false
 * return.
 */
using System;
using System.IO;
using System.Text;

public class ii_write_l {
	readonly string UNIX_RECORD_END_S = "\n";
	readonly string WINDOWS_RECORD_END_S = "\r\n";

	public string file_s = "";
	ii_z_l z_n;
	string record_end_s;
	FileStream FileStream_n = null;
	StreamWriter StreamWriter_n = null;

	public ii_write_l(ii_z_l z_ni) {
		z_n = z_ni;
	}
	//
	public bool write_b(string data_si) {
		if (FileStream_n == null) {
			z_n.err_s = "not open write";
			return false;
		}
		//
		try {
			// Each record is the data followed by record_end_s.
			StreamWriter_n.Write(data_si + record_end_s);
		}
		catch (Exception e) {
			z_n.err_s = z_n.message_s(e);
			close_v();
			return false;
		}
		return true;
	}
	//
	public bool open_b(
		string file_si,
		string append_si, // ADD = é‹çŒïOÇ…í«â¡, OT = è’ÇÀèëÇ´
		string encoding_si) // null or "" or "/" Ç»ÇÁOSîªíË, Ç±ÇÃObjectÇ…source Ç™Ç†ÇÎ
	{
		//
		string[] sx = z_n.split_sx(encoding_si, ',');
		string s = "";
		// A second comma-separated part picks the line ending: "U" gives "\n" and any other
		// non-empty value gives "\r\n". With no second part, os_c decides, and 'W' gives "\r\n".
		if (1 < z_n.count(sx)) {
			encoding_si = z_n.trim_s(sx[0]);
			s = z_n.trim_s(z_n.upper_s(sx[1]));
		}
		if (FileStream_n != null) {
			z_n.err_s = "already open write";
			return false;
		}
		//
		//	Ç±ÇÃObjectÇ≈record_end_sÇsetÇµÇÀÇ¡ÇŒOSîªíËÅBtranÇ≈OSîªíËÇÕâÒîÇ≥ÇπÇƒÇµÇ‹Ç§
		record_end_s =
			(!z_n.equal_b(s, "") || 'W' == z_n.os_c)
			&& !z_n.equal_b(s, "U")
			? WINDOWS_RECORD_END_S : UNIX_RECORD_END_S;
		//
		//
		file_s = file_si;
		//
		Encoding enc = z_n.Encoding_n(!z_n.equal_b(encoding_si, "/") ? encoding_si : "");
		if (null == enc) {
			z_n.err_s = "Bad Encoding(" + encoding_si + ")";
			return false;
		}
		//
		try {
			// "ADD" appends and "OT" truncates. Anything else uses CreateNew, which fails if the
			// file already exists.
			FileStream_n = File.Open(file_s, z_n.equal_b(append_si, "ADD") ? FileMode.Append :
										z_n.equal_b(append_si, "OT") ? FileMode.Create : FileMode.CreateNew,
										FileAccess.Write, FileShare.Read);
			//
			// DÇ∆A(164)Ç™èÉìÀÇµÇƒÇµÇ‹Ç§É|ÉCÉìÉgÅB
			if (z_n.equal_b(encoding_si, "") ||
			   (z_n.equal_b(encoding_si, "/") && 'W' != z_n.os_c))
			{
				// An empty encoding, or "/" when os_c is not 'W', keeps StreamWriter's default
				// encoding.
				StreamWriter_n = new StreamWriter(FileStream_n);
			}
			else
			{
				StreamWriter_n = new StreamWriter(FileStream_n, enc);
			}
		}
		catch (Exception e) {
			z_n.err_s = z_n.message_s(e);
			close_v();
			return false;
		}
		//
		return true;
	}
	//
	public void close_v() {
		//
		try { if (StreamWriter_n != null) { StreamWriter_n.Close(); } } catch (Exception e_i) { z_n.err_s = z_n.message_s(e_i); }
		try { if (FileStream_n != null) { FileStream_n.Close(); } } catch (Exception e_i) { z_n.err_s = z_n.message_s(e_i); }
		//
		StreamWriter_n = null;
		FileStream_n = null;
	}
}
