//---------------------------------------------------------------------*
//	ii_dir_l : directory handling (program_l.dir_n, dir_dir_n)            
//---------------------------------------------------------------------*
public class ii_dir_l
{
	/// <summary>
	/// Set only by the constructor, which stores the passed object without checking it for null.
	/// </summary>
	private ii_z_l z_n;

	public ii_dir_l(ii_z_l z_ni)
	{
		z_n = z_ni;
	}
}
