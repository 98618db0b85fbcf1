/*
 * Shows a small, fixed-size, always-on-top window with five numeric values, each placed beside a
 * title label and a unit label whose text comes from resources. Callers push new values through
 * SetData, which formats each one with two decimals. Each time the window is activated it
 * recomputes its client height from the label layout. The height shows either the first three
 * value rows or all five, depending on the MdfgAddDistView setting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VDM3Player
{
    public class frmScale : Form
    {
        /////////////////////////////////////////////////////////////////////////
        // メンバー(フィールド変数)宣言
        //

        #region "メンバー(フィールド変数)宣言"

        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The five data labels receive the SetData arguments in order (d1 to lblData0 through d5
        /// to lblData4); the title and unit labels keep only their resource text.
        /// </summary>
        private System.Windows.Forms.Label lblData0;
        private System.Windows.Forms.Label lblTitle0;
        private System.Windows.Forms.Label lblTitle1;
        private System.Windows.Forms.Label lblData1;
        private System.Windows.Forms.Label lblTitle2;
        private System.Windows.Forms.Label lblData2;
        private System.Windows.Forms.Label lblUnit2;
        private System.Windows.Forms.Label lblUnit1;
        private System.Windows.Forms.Label lblUnit0;
        private System.Windows.Forms.Label lblUnit3;
        private System.Windows.Forms.Label lblTitle3;
        private System.Windows.Forms.Label lblData3;
        private System.Windows.Forms.Label lblUnit4;
        private System.Windows.Forms.Label lblTitle4;
        private System.Windows.Forms.Label lblData4;

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // コンストラクタの実装
        //

        #region "コンストラクタの実装"

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public frmScale()
        {
            InitializeComponent();
        }

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // デリゲートの定義
        //

        #region "デリゲートの定義"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // イベント定義
        //

        #region "イベント定義"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // 公開プロパティの実装
        //

        #region "公開プロパティの実装"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // 公開メソッドの実装
        //

        #region "公開メソッドの実装"

        public void SetData(double d1, double d2, double d3, double d4, double d5)
        {
            // "F2" gives two decimal places in the current culture, for example 3.14159 becomes
            // "3.14" and 2 becomes "2.00".
            lblData0.Text = d1.ToString("F2");
            lblData1.Text = d2.ToString("F2");
            lblData2.Text = d3.ToString("F2");
            lblData3.Text = d4.ToString("F2");
            lblData4.Text = d5.ToString("F2");
        }


        #endregion


        /////////////////////////////////////////////////////////////////////////
        // 公開静的なメソッドの実装
        //

        #region "公開静的なメソッドの実装"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // プライベート関数
        //

        #region "プライベート関数"

        /// <summary>
        /// Form が最初に表示される直前に発生するイベントです。
        /// </summary>
        /// 
        /// <param name="sender"> イベント発行者 </param>
        /// <param name="e"> イベントデータ </param>
        ///
        /// <returns>なし</returns>
        ///
        private void frmScale_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Form がアクティブになったときに発生します。
        /// </summary>
        /// 
        /// <param name="sender"> イベント発行者 </param>
        /// <param name="e"> イベントデータ </param>
        /// 
        /// <returns>なし</returns>
        /// 
        private void frmScale_Activated(object sender, EventArgs e)
        {
            // Only the height is recalculated; the current client width is kept.
            Size sz = this.ClientSize;
            // By default the window ends 2 pixels below the third data label, so any controls
            // placed lower are cut off.
            int szH = lblData2.Top + lblData2.Height + 2;
            // The setting is read on every activation, so a change to it takes effect the next
            // time this window is activated.
            if (Settings.Instance.MdfgAddDistView)
            {
                // With the setting on, the height extends to 4 pixels below the fifth data label
                // so that row stays inside the client area.
                szH = lblData4.Top + lblData4.Height + 4;
            }
            this.ClientSize = new Size(sz.Width, szH);

        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        ///
        /// <param name="disposing"> マネージリソースが破棄される場合 true、破棄されない場合は false です。</param>
        /// 
        /// <returns>なし</returns>
        ///
        protected override void Dispose(bool disposing)
        {
            // Container-owned components are released only on an explicit dispose; the base form
            // is disposed in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Form Design関数
        /// </summary>
        /// 
        /// <returns>なし</returns>
        ///
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(frmScale));
            this.lblData0 = new System.Windows.Forms.Label();
            this.lblTitle0 = new System.Windows.Forms.Label();
            this.lblTitle1 = new System.Windows.Forms.Label();
            this.lblData1 = new System.Windows.Forms.Label();
            this.lblTitle2 = new System.Windows.Forms.Label();
            this.lblData2 = new System.Windows.Forms.Label();
            this.lblUnit2 = new System.Windows.Forms.Label();
            this.lblUnit1 = new System.Windows.Forms.Label();
            this.lblUnit0 = new System.Windows.Forms.Label();
            this.lblUnit3 = new System.Windows.Forms.Label();
            this.lblTitle3 = new System.Windows.Forms.Label();
            this.lblData3 = new System.Windows.Forms.Label();
            this.lblUnit4 = new System.Windows.Forms.Label();
            this.lblTitle4 = new System.Windows.Forms.Label();
            this.lblData4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // lblData0
            //
            resources.ApplyResources(this.lblData0, "lblData0");
            this.lblData0.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblData0.Name = "lblData0";
            //
            // lblTitle0
            //
            resources.ApplyResources(this.lblTitle0, "lblTitle0");
            this.lblTitle0.Name = "lblTitle0";
            //
            // lblTitle1
            //
            resources.ApplyResources(this.lblTitle1, "lblTitle1");
            this.lblTitle1.Name = "lblTitle1";
            //
            // lblData1
            //
            resources.ApplyResources(this.lblData1, "lblData1");
            this.lblData1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblData1.Name = "lblData1";
            //
            // lblTitle2
            //
            resources.ApplyResources(this.lblTitle2, "lblTitle2");
            this.lblTitle2.Name = "lblTitle2";
            //
            // lblData2
            //
            resources.ApplyResources(this.lblData2, "lblData2");
            this.lblData2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblData2.Name = "lblData2";
            //
            // lblUnit2
            //
            resources.ApplyResources(this.lblUnit2, "lblUnit2");
            this.lblUnit2.Name = "lblUnit2";
            //
            // lblUnit1
            //
            resources.ApplyResources(this.lblUnit1, "lblUnit1");
            this.lblUnit1.Name = "lblUnit1";
            //
            // lblUnit0
            //
            resources.ApplyResources(this.lblUnit0, "lblUnit0");
            this.lblUnit0.Name = "lblUnit0";
            //
            // lblUnit3
            //
            resources.ApplyResources(this.lblUnit3, "lblUnit3");
            this.lblUnit3.Name = "lblUnit3";
            //
            // lblTitle3
            //
            resources.ApplyResources(this.lblTitle3, "lblTitle3");
            this.lblTitle3.Name = "lblTitle3";
            //
            // lblData3
            //
            resources.ApplyResources(this.lblData3, "lblData3");
            this.lblData3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblData3.Name = "lblData3";
            //
            // lblUnit4
            //
            resources.ApplyResources(this.lblUnit4, "lblUnit4");
            this.lblUnit4.Name = "lblUnit4";
            //
            // lblTitle4
            //
            resources.ApplyResources(this.lblTitle4, "lblTitle4");
            this.lblTitle4.Name = "lblTitle4";
            //
            // lblData4
            //
            resources.ApplyResources(this.lblData4, "lblData4");
            this.lblData4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblData4.Name = "lblData4";
            //
            // frmScale
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblUnit4);
            this.Controls.Add(this.lblTitle4);
            this.Controls.Add(this.lblData4);
            this.Controls.Add(this.lblUnit3);
            this.Controls.Add(this.lblTitle3);
            this.Controls.Add(this.lblData3);
            this.Controls.Add(this.lblUnit2);
            this.Controls.Add(this.lblUnit1);
            this.Controls.Add(this.lblUnit0);
            this.Controls.Add(this.lblTitle2);
            this.Controls.Add(this.lblData2);
            this.Controls.Add(this.lblTitle1);
            this.Controls.Add(this.lblData1);
            this.Controls.Add(this.lblTitle0);
            this.Controls.Add(this.lblData0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmScale";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Activated += new System.EventHandler(this.frmScale_Activated);
            this.Load += new System.EventHandler(this.frmScale_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
