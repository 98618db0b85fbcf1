/*
 * Starts the application: an optional first argument either switches the UI culture or sets a
 * debug flag, and the launcher form is then run with that flag.
 */
using System;
using System.Windows.Forms;

namespace VDM3Player
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main( string[] args)
        {
            int DbgDev = 0;
            if (args.Length > 0)
            {
                // Only the exact strings "en" and "ja-JP" change the UI culture; any other
                // argument keeps the system default.
                if ((args[0] == "en") || (args[0] == "ja-JP"))
                {
                    //カレントスレッドの現在のカルチャを作成する
                    System.Threading.Thread.CurrentThread.CurrentUICulture =
                        new System.Globalization.CultureInfo( args[0], false);
                }
                // "/0" sets the flag to 1; without it the launcher receives 0.
                if (args[0] == "/0")
                {
                    DbgDev = 1;
                }
            }

            //コントロールを作成する直前に呼び出す必要があります
            Application.EnableVisualStyles();

            //Windows XP 互換の既定値を復帰（コントロールは作成前にこのメソッドを呼び出す）
            //Windows フォーム アプリケーションで Windows XP ビジュアル スタイル 既定値を復帰する
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmLauncher(DbgDev));
        }
    }
}
