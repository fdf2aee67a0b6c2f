/*
 * Writes text records to one file at a time, each followed by a line ending chosen when the file
 * is opened. open_b() must succeed before write_b(); a failed write closes the file, and close_v()
 * resets the object so open_b() can be called again.
 */
using System;
using System.Text;
using System.IO;
public class ii_write_l
{
   private ii_z_l z_n;
   private FileStream FileStream_n=null;
   private StreamWriter StreamWriter_n = null;
   public string file_s="";
   private readonly string  UNIX_RECORD_END_S="\n";
   private readonly string  WINDOWS_RECORD_END_S="\r\n";
   private string record_end_s;
public ii_write_l( ii_z_l z_ni){
   z_n=z_ni;
}//ii_write_lc();
public bool write_b(string data_si){
   if( null==FileStream_n ){
      z_n.err_s = "not open write";
      return false;
   }
   try{
      // String唯一のWrite関数で書き込む
      StreamWriter_n.Write(data_si+record_end_s);
   }
   catch(Exception e){
      z_n.err_s=z_n.message_s(e);
      // Closing on failure means later writes fail with "not open write" until the file is
      // reopened.
      close_v();
      return false;
   }
   return true;
}//string write()
public bool open_b(string file_si,string append_si,string encoding_si)
{
   // encoding_si may carry a line ending after a comma: "UTF-8,U" gives "\n" and "UTF-8,W" gives
   // "\r\n". With no suffix, "\n" is used unless z_n.os_c is 'W'.
   string[] split_sx = z_n.split_sx(encoding_si,',');
   string record_end_si = "";
   if( 1<z_n.count( split_sx) ){
      encoding_si = z_n.trim_s( split_sx[0]);
      record_end_si = z_n.trim_s( z_n.upper_s(split_sx[1]));
   }
   if( null!=FileStream_n ){
      z_n.err_s = "already open write";
      return false;
   }
   record_end_s = (z_n.equal_b( record_end_si,"")&&'W'!=z_n.os_c || z_n.equal_b( record_end_si,"U")) ? UNIX_RECORD_END_S : WINDOWS_RECORD_END_S;
   file_s = file_si;
   // "/" asks z_n.Encoding_n for its default; a null result fails before any file is touched.
   Encoding Encoding_n=z_n.Encoding_n( z_n.equal_b(encoding_si,"/")?"" : encoding_si);
   if( null==Encoding_n ){
      z_n.err_s = "Bad Encoding("+encoding_si+")";
      return false;
   }
   try{
      // "ADD" appends, "OT" creates or overwrites, and any other value creates a new file and
      // fails if one exists; other processes may still read it.
      FileStream_n = File.Open( file_s,
                                z_n.equal_b( append_si,"ADD")?FileMode.Append : (
                                z_n.equal_b( append_si,"OT")?FileMode.Create: FileMode.CreateNew ),
                                FileAccess.Write,FileShare.Read);
      // An empty encoding, or "/" when os_c is not 'W', uses StreamWriter's own default encoding.
      if( z_n.equal_b( encoding_si,"") || (z_n.equal_b( encoding_si,"/") && 'W'!=z_n.os_c ) ){
         StreamWriter_n = new StreamWriter( FileStream_n);
      }
      else{
         StreamWriter_n = new StreamWriter( FileStream_n,Encoding_n);
      }
   } catch (Exception e){// ﾌｧｲﾙ名不正ｴﾗｰ検出
      z_n.err_s=z_n.message_s(e);
      close_v();
      return false;
   }
   return true;
}//open_b();
/********************************************************************************
 * FILEｸﾛｰｽﾞ
 ********************************************************************************/
public void close_v(){
   try{ // ﾌｧｲﾙｸﾛｰｽﾞ
      if( null!=StreamWriter_n ) StreamWriter_n.Close();
   } catch( Exception e) {// ﾌｧｲﾙ書き込み中のｴﾗｰ検出
   }
   try{
      if( null!=FileStream_n ) FileStream_n.Close();
   } catch( Exception e) {// ﾌｧｲﾙ書き込み中のｴﾗｰ検出
   }
   // The fields are nulled even if closing failed, so a new open_b() is not refused.
   StreamWriter_n = null;
   FileStream_n = null;
}//close_v()
}//class ii_write_l
