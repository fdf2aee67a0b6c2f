//---------------------------------------------------------------------*
//	ii_zz_l : by-reference holder that a method fills for its caller     
//---------------------------------------------------------------------*
public class ii_zz_l
{
	public string s = "";
	public int i = 0;
	public char c = ' ';
	public float f = 0f;
}
