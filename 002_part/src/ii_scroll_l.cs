/*
 * Wraps one WinForms scroll bar, horizontal for 'X' and vertical otherwise, which can be added to
 * and removed from z_mt_n.sc_n's controls. User scrolling is forwarded to z_mt_n.program_n. After
 * a vertical scroll, sc_n.fin_v is called if sw_err equals SW_ABORT.
 */
using System;
using System.Windows.Forms;

public class ii_scroll_l
{
  	//参照
  	private ii_z_mt_l z_mt_n;
	ii_z_l z_n;
  	//XY
  	private char xy_c;
	//スクロールコントロール
	public ScrollBar scroll_n;
  	//------------------------------------------------------------ｺﾝｽﾄﾗｸﾀ------------
	//==============================================================================
	//--------------------------------------
	public ii_scroll_l(char xy_ci, ii_z_mt_l z_mt_ni, ii_z_l z_ni)
	{
    	//参照
    	xy_c = xy_ci;
    	z_mt_n = z_mt_ni;
    	z_n = z_ni;
		//X座標
		if (xy_c == 'X')
		{
			//スクロールバーのHに変更
			scroll_n = new HScrollBar();
			//アンカー方法を設定
			scroll_n.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}
		//X座標以外のとき
		else
		{
			//スクロールバーのVに変更
			scroll_n = new VScrollBar();
			//アンカー方法を設定
			scroll_n.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
		}
		//スクロールイベント
  	 	scroll_n.Scroll += new ScrollEventHandler(scroll_v);
	}
  	//-------
	public void show_v()
	{
		//コントロールに加える
		z_mt_n.sc_n.Controls.Add(scroll_n);
	}
  	//-------
	public void hide_v()
	{
		//コントロールから外す
		try
		{
			z_mt_n.sc_n.Controls.Remove(scroll_n);
			// Resetting LargeChange and Maximum clears the range while hidden; set_max_large_v
			// restores it. Any exception during removal is ignored.
			scroll_n.LargeChange = 0;
			scroll_n.Maximum = 0;
		}
 		catch (Exception)
		{
		}
	}
 	//-------
	public void set_value_v(int ii)
	{
		// ScrollBar.Value throws if the value is outside Minimum..Maximum, so set the range first.
		scroll_n.Value = ii;
	}
 	//-------
	public void set_max_large_v(int max_ii, int large_ii)
	{
		// Maximum is set before LargeChange.
		scroll_n.Maximum = max_ii;
		scroll_n.LargeChange = large_ii;
	}
  	//-------
  	public int get_value()
	{
		return scroll_n.Value;
	}
  	//-------
	public int get_large()
	{
		return scroll_n.LargeChange;
	}
  	//-------
	public int get_max()
	{
		return scroll_n.Maximum;
	}
  	//-------
	private void scroll_v(object o_ni, ScrollEventArgs e_ni)
	{
		if (xy_c == 'X')
		{
 			z_mt_n.program_n.scroll_x_v(get_value());
		}
		else
		{
 			// The vertical value is passed plus one, so a value of 0 reaches scroll_y_v as 1.
 			z_mt_n.program_n.scroll_y_v(get_value() + 1, 2);
			//処理結果が失敗ののとき
			if (z_n.SW_ABORT == z_mt_n.sw_err)
			{
				//終了する
				z_mt_n.sc_n.fin_v();
			}
		}
	}
}
