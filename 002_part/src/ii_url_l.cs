/*
 * Downloads one URL, optionally through a proxy, into a temp-directory file and returns 0, or 1 on
 * any exception. The file name is the URL's last path segment, stored on program_n.url_s, or
 * INDEX.HTML when that segment is empty or has a "?". err_s names each step before it runs, so a
 * failure message shows where it stopped.
 */
using System;
using System.Net;
using System.IO;

public class ii_url_l {
	ii_z_l z_n;
	ii_z_mt_l z_mt_n;
	int rc = 0;
	//
	public ii_url_l(ii_z_l z_ni, ii_z_mt_l z_mt_ni)
	{
		z_n = z_ni;
		z_mt_n = z_mt_ni;
	}
	public int url(string url_si, string proxy_si)
	{
		string s;
		//
		s = z_n.substring_s(url_si, z_n.last_index(url_si, "/") + 1);
		//
		z_mt_n.program_n.url_s = !z_n.equal_b(s, "") && -1 == z_n.index(s, '?') ? s : "INDEX.HTML";
		//
		s = z_n.get_tmp_path_s(z_n.dir_s) + z_mt_n.program_n.url_s;
		//
		rc = 0;
		//
		Byte[] a = new Byte[2048];
		//
		try
		{
			//
			for (; ; )
			{
				//
				z_n.err_s = "WebRequest.Create(" + url_si + ")";
				//
				HttpWebRequest r = (HttpWebRequest)WebRequest.Create(url_si);
				//
				if (!z_n.equal_b(proxy_si, ""))
				{
					z_n.err_s = "WebProxy(" + proxy_si + ")";
					// The true argument makes local addresses bypass the proxy.
					WebProxy w = new WebProxy(proxy_si, true);
					r.Proxy = w;
				}
				//
				z_n.err_s = "GetResponse()";
				HttpWebResponse r2 = (HttpWebResponse)r.GetResponse();
				//
				z_n.err_s = "GetResponseStream()";
				Stream stream = r2.GetResponseStream();
				//
				z_n.err_s = "FileStream(" + s + ")";
				FileStream FileStream_n = new FileStream(s, FileMode.Create);
				//
				int count;
				//
				z_n.err_s = "Read & Write";
				// Copies in 2048-byte chunks until Read returns 0.
				for (; ; )
				{
					count = stream.Read(a, 0, 2048);
					if (0 == count) { break; }
					FileStream_n.Write(a, 0, count);
				}
				//
				z_n.err_s = "Colse()";
				stream.Close();
				r2.Close();
				FileStream_n.Close();
				// The outer loop runs only once; this break ends it.
				break;
			}
		}
		catch (Exception e_i)
		{
			z_n.err_s = z_n.err_s + ":" + z_n.message_s(e_i);
			rc = 1;
		}
		return rc;
	}
}
