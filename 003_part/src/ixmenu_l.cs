/*
 * Runs a menu screen in a Windows Forms window: Main builds shared info for "MENU" and runs the
 * form only when ii_version_l.version_b returns false, discarding any exception thrown while it
 * runs. The constructor loads the form icon, creates the screen module with the arguments, shared
 * info and this form, then docks it to fill the window over a gray background.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class ixmenu_l : Form
{
    ii_sc_l sc_n; /* ixmenu_l用スクリーン管理モジュール */

/* ====================== メイン ====================== */

    [STAThread]
    public static void Main(string[] arg_sxi) /* arg_sxi=O:起動パラメタ */
    {
        ii_z_l z_li = new ii_z_l("MENU"); /* z_li=O:ii_z_l:環境情報（MENU） */
        /** 環境情報付き５桁版ならばexitする */
        if (ii_version_l.version_b(arg_sxi,z_li)) {}
        /** ixmenu_lを実行する */
        else {try{Application.Run(new ixmenu_l(arg_sxi, z_li));} catch(Exception){} }
    }

/* ====================== screeen_x用関数 ====================== */

    public void repaint_v() /* thread起動からの返答再描画 */
    { Refresh(); /* 画面再描画  */ }
    public void set_focus_v() /* focus取得要求 */
    { Focus(); /* Focus取得 */ }

/* ====================== 本体 ====================== */

    /*--- 終了 ---*/
    public void close_v()
    {
        // Exceptions from Close are discarded, so close_v never throws to its caller.
        try{Close(); /* Window終了 */} catch(Exception) {}
    }

    /*--- メイン処理 ---*/
    public ixmenu_l(string[] arg_sxi, ii_z_l z_ni) /* z_ni=O:共通情報引渡し */
    {
        /*-- icon取得 --*/
        System.ComponentModel.ComponentResourceManager vv_r =
            new System.ComponentModel.ComponentResourceManager(typeof(ixmenu_l));
        base.Icon = ((Icon)(vv_r.GetObject("$this.Icon")));

        /*-- ixmenu_l用スクリーン管理生成 --*/
        sc_n = new ii_sc_l(arg_sxi,z_ni,this);

        /*-- Style設定 --*/
        sc_n.Dock = DockStyle.Fill; /* このFormと同一サイズ */

        /*-- 背景色とパネルの追加 --*/
        BackColor = Color.FromArgb(z_ni.N_COLOR,z_ni.N_COLOR,z_ni.N_COLOR); /* 背景色 */
        Controls.Add(sc_n);
    }
}
