/*
 * Shows a window filled by one ii_sc_l control, built from the command-line arguments and an
 * ii_z_l settings object created for "MENU". Main exits early when ii_version_l.version_b returns
 * true, and otherwise runs the form. close_v only closes once sw_close is already nonzero.
 */
using System;
using System.Management;
using Ini;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Oracle.DataAccess.Client;
using System.Data.OleDb;

//クラス名①
public class ixmenu_l : System.Windows.Forms.Form {
    //コントロール

    ii_sc_l sc_n = null;

    //======
    public int sw_close = 0;

    //コンストラクター①
    public ixmenu_l(string[] arg_sxi, ii_z_l z_ni) {	//変更

        //Windows Form デザイナ サポートに必要です。
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ixmenu_l));
        Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));

        // The form passes itself to the child control along with the arguments and settings.
        sc_n = new ii_sc_l(arg_sxi, z_ni, this);//変更

        sc_n.Dock = System.Windows.Forms.DockStyle.Fill;

        //MenuのＩＮＩ から 背景色(BackColor)を抜く
        this.BackColor = System.Drawing.Color.FromArgb(z_ni.N_COLOR, z_ni.N_COLOR, z_ni.N_COLOR);
        this.Controls.Add(sc_n);
    }
    //===
    //アプリケーションのメイン エントリ ポイントです。
    [STAThread]
    public static void Main(string[] arg_sxi) {
		ii_z_l	wkz_ni = new ii_z_l("MENU");
		// When version_b returns true, the program ends without showing the form.
		if(ii_version_l.version_b(arg_sxi, wkz_ni)) {
			return;
		}
		//ここから
		try{
			Application.Run(new ixmenu_l(arg_sxi, wkz_ni));
		}catch(System.Exception){
		}
    }
    //perform end
    public void repaint_v() {
		this.Refresh();
    }
    //set focus
    public void set_focus_v() {
        this.Focus();
    }
    //close
    public void close_v() {
		try{
			// The first call with sw_close at 0 only sets it to -1. A later call finds -1 and
			// closes the form.
			if(sw_close == 0) {
				sw_close = -1;
			}else{
				Close();
			}
		}catch(System.Exception){
			;
		}
    }
}
