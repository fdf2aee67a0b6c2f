/*
 * Reads a text file one line at a time through a FileStream wrapped in a StreamReader, and reports
 * failures as text in z_n.err_s. Call open_b first, then call read repeatedly: it returns 0 with
 * the line in data_s, 1 at end of file with data_s empty, and 5 on error. close_v releases both
 * streams and sets them to null, which lets open_b be called again; an exception in open_b or read
 * also closes the streams.
 */
using System;
using System.IO;
using System.Text;

public class ii_read_l
{
	//ディクショナリー
	private ii_z_l z_n;
	
	/// <summary>ファイル</summary>
	public string file_s = "";
	/// <summary>読込データ</summary>
	public string data_s = "";
	//入力ストリーム
 	private System.IO.FileStream FileStream_n = null;
	/// <summary>読込ストリーム</summary>
	private System.IO.StreamReader StreamReader_n = null;
  	//------------------------------------------------------------ｺﾝｽﾄﾗｸﾀ------------
	//==============================================================================
	//--------------------------------------
	public ii_read_l(ii_z_l z_ni)
	{
		//引継ぎ
		z_n = z_ni;
	}
  	//-------
	public int read()
	{
		//未オープンのとき（エラー）
		if (FileStream_n == null)
		{
			z_n.err_s = "not open read";
			return 5;
		}
		//例外のとき
		try
		{
			// The loop repeats only to skip a line made of the single character code 26, so an
			// end-of-file marker line is never returned as data.
			for (;;)
			{
				//ファイルから１行読込み
				data_s = StreamReader_n.ReadLine();
				//ファイルの終わりのとき（正常・ファイルの終わり）
				if (data_s == null)
				{
					// Set to empty so that callers never see null in data_s.
					data_s = "";
					return 1;
				}
				//ファイルの終わり記号（1byte='26'）は読飛ばす
				if (z_n.length(data_s) == 1 && z_n.get_c(data_s, 0) == 26)
				{
					continue;
				}
				break;
			}
		}
		//例外のとき（エラー）
		catch (Exception e)
		{
			z_n.err_s = z_n.message_s(e);
			// Closing here lets a later open_b call succeed instead of failing with "already open
			// read".
			close_v();
			return 5;
		}
		//終了（正常）
		return 0;
	}
  	//-------
	public bool open_b(string file_si, string encoding_si)
	{
		//すでにオープン中のとき
		if (FileStream_n != null)
		{
			z_n.err_s = "already open read";
			return false;
		}
		//ファイル
		file_s = file_si;
		//例外のとき
		try
		{
			//文字コード
			Encoding encoding = z_n.Encoding_n(!z_n.equal_b(encoding_si, "/")? encoding_si: "");
			//引数Encodingの指定が間違っているとき
			if (encoding == null)
			{
				z_n.err_s = "Bad Encoding(" + encoding_si + ")";
				return false;
			}
			//ファイルオープン
			FileStream_n = File.Open(file_s, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			//カレントのときはStreamReaderにｺｰﾄﾞを指定しない
			if (z_n.equal_b(encoding_si, "") || z_n.equal_b(encoding_si, "/") && z_n.os_c != 'W')
			{
				//読込みストリームオープン
				StreamReader_n = new System.IO.StreamReader(FileStream_n);
			}
			else
			{
				//読込みストリームオープン
				StreamReader_n = new System.IO.StreamReader(FileStream_n, encoding);
			}
		}
		//例外のとき
		catch (Exception e)
		{
			z_n.err_s = z_n.message_s(e);
			close_v();
			return false;
		}
		//終了（正常）
		return true;
	}
  	//-------
	public void close_v()
	{
		//読込みストリームのクローズ
		try
		{
			// Each stream is closed in its own try, so a failure closing the reader still lets the
			// file stream close; all exceptions are discarded.
			if (StreamReader_n != null)
			{
				StreamReader_n.Close();
			}
		}
		//例外のとき
		catch (Exception)
		{
		}
		//ファイルストリームのクローズ
		try
		{
			if (FileStream_n != null)
			{
				FileStream_n.Close();
			}
		}
		//例外のとき
		catch (Exception)
		{
		}
		//読込みストリーム初期化
		StreamReader_n = null;
		//ストリーム初期化
		FileStream_n = null;
	}
}
