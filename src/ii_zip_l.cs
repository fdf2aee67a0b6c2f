//---------------------------------------------------------------------*
//	ii_zip_l : ZIP compressed file handling (z_mt_l.zip_n)                
//---------------------------------------------------------------------*
public class ii_zip_l
{
	private ii_z_l z_n;

	public ii_zip_l(ii_z_l z_ni)
	{
		z_n = z_ni;
	}
}
