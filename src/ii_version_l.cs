public class ii_version_l {
public static readonly int
   VERSION2 = 1
  ,VERSION1 = 22
  ,VERSION_PRINT=10
  ,VERSION_CHART=1
;
/*******************************************************************************
 * VERSION確認
 *******************************************************************************/
public static bool version_b(string[] arg_sxi, ii_z_l z_ni)
{
   // Writes the file only when both arguments are "VERSION" in any case, and returns true even if
   // the file cannot be opened.
   if( 2!=z_ni.count( arg_sxi))
   {   return false;
   }
   // VERSION ｺﾏﾝﾄﾞﾁｪｯｸ
   if( false==z_ni.equal_b( z_ni.upper_s(arg_sxi[0]),"VERSION")
       || false==z_ni.equal_b( z_ni.upper_s(arg_sxi[1]),"VERSION") )
      return false;
   string file_s=z_ni.os_drive_s+z_ni.dir_s+"I"+z_ni.dir_s+"TMP"+z_ni.dir_s+"VERSION_"+z_ni.main_program_s+".TXT";
   ii_write_l write_n = new ii_write_l( z_ni);
   // "OT" overwrites, and "/" picks the default encoding and the OS line ending.
   if( write_n.open_b(file_s,"OT","/") ){
      if( z_ni.equal_b(z_ni.main_program_s,"ICHART") )
         write_n.write_b(""+ii_version_l.VERSION_CHART);
      else if( z_ni.equal_b(z_ni.main_program_s,"IPRINT") )
         write_n.write_b(""+ii_version_l.VERSION_PRINT);
      else
         write_n.write_b(""+ii_version_l.VERSION1+"\t"+ii_version_l.VERSION2);
      write_n.close_v();
   }
   return true;
}//int version();
} // class ii_version_l
