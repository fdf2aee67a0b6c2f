/*
 * Downloads one URL over HTTP, optionally through a proxy, and saves the body under z_n's
 * temporary path, recording the saved file name in z_mt_n.program_n.url_s. Before each step,
 * z_n.err_s is set to that step's name. On failure it then reads as the step plus the exception
 * message and url() returns 1; success returns 0.
 */
using System;
using System.Net;
using System.IO;
//*******************************************************************************
//  HTMLﾌｧｲﾙ取込
//*******************************************************************************
public class ii_url_l
{
   private ii_z_l z_n;
   private ii_z_mt_l z_mt_n;
   private int rc=0;
public ii_url_l( ii_z_l z_ni,ii_z_mt_l z_mt_ni){
   z_n=z_ni;
   z_mt_n=z_mt_ni;
}//ii_url_l
/*******************************************************************************
 *		HTML->HTML
 *******************************************************************************/
public int url( string url_si,string proxy_si)
{
   // The local name is the text after the last '/'; with no '/', the whole URL is used.
   // ".../a/b.html" gives b.html, while ".../a/" or "x.cgi?id=1" gives INDEX.HTML.
   string wk_s=z_n.substring_s( url_si,z_n.last_index( url_si,"/")+1);
   z_mt_n.program_n.url_s = z_n.equal_b(wk_s,"") || -1!=z_n.index( wk_s,'?')
                              ? "INDEX.HTML" : wk_s;

   string url_s=z_n.get_tmp_path_s( z_n.dir_s)+z_mt_n.program_n.url_s;
   rc=0;
   byte[] data_bx=new byte[2048]; // Data Buffer
   try
   {
      // The loop body runs once and leaves by break.
      while( true)
      {
         z_n.err_s = "WebRequest.Create("+url_si+")";
         HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create (url_si);
         if( false==z_n.equal_b( proxy_si,""))
         {
            z_n.err_s = "WebProxy("+proxy_si+")";
            // The second argument makes local addresses bypass the proxy.
            WebProxy connProxy = new WebProxy(proxy_si,true);
            httpWebRequest.Proxy = connProxy;
         }
         z_n.err_s = "GetResponse()";
         HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse ();
         z_n.err_s = "GetResponseStream()";
         Stream receiveStream = httpWebResponse.GetResponseStream ();

         // 書く書式を決め、読み込む際の名前、読み込む際の名前を宣言 
         z_n.err_s = "FileStream("+url_s+")";
         // FileMode.Create overwrites a file saved earlier under the same name.
         FileStream fileStream = new FileStream( url_s,FileMode.Create);
         int count;
         z_n.err_s = "Read & Write";
         while( true)
         {
            // The body is copied in chunks of up to 2048 bytes until Read returns 0.
            count = receiveStream.Read( data_bx,0,2048); // 入力ｽﾄﾘｰﾑの読込み
            if ( count== 0){
               break;
            }
            fileStream.Write( data_bx,0,count); //  書き込み
         }
         // ファイルストリームとレスポンスストリームを閉じる
         z_n.err_s = "Colse()";
         receiveStream.Close ();
         httpWebResponse.Close ();
         fileStream.Close ();
         break;

      }//while
   }// try
   catch( Exception e){
      z_n.err_s = z_n.err_s+":"+z_n.message_s(e);
      rc = 1;
   }

   return rc;
}//int url()
}//class ii_url_l
