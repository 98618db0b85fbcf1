/*
 * Borderless measuring layer whose black background is its transparency key, so only the drawn
 * lines show over the window beneath. Its size is clipped to the displayed image, which is the
 * original image size times the view magnification. The last requested size is remembered, so a
 * later change of magnification or image size reapplies it. Mouse positions are converted to
 * original-image pixels: a left-button drag draws a live line, and releasing stores it as a user
 * line in Settings. Both cases send the measurement to a frmScale window through mPixelScale.
 * Paint redraws the stored lines, counted by Pm[0].UserLineCount, in view coordinates, so they
 * follow any change of magnification.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VDM3Player
{
    /// <summary>
    /// Borderless window over a video's image: the user draws measuring lines on it with the
    /// mouse, and frmScale shows what a line measures.
    /// </summary>
    public class frmOverlay : Form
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
        /// 元画像の 1 画素あたりの計測距離
        /// </summary>
        private double mPixelScale;

        /// <summary>
        /// 表示倍率
        /// </summary>
        private double mViewMag = 1.0;

        /// <summary>
        /// 元画像のサイズ
        /// </summary>
        private Size mOrgImgSize;

        /// <summary>
        /// ビデオウィンドウから要求されたサイズ
        /// </summary>
        private Size mRequestSize;

        /// <summary>
        /// ドラッグ中のラインの始点と終点(元画像の画素)
        /// </summary>
        private bool mDragging;
        /// <summary>
        /// Both points are in original-image pixels, not view pixels.
        /// </summary>
        private Point mDragS;
        private Point mDragE;

        /// <summary>
        /// 計測値ウィンドウ
        /// </summary>
        private frmScale FrmScale;

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // コンストラクタの実装
        //

        #region "コンストラクタの実装"

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="Video"> ビデオウィンドウ </param>
        /// <param name="DevNo"> カメラ番号 </param>
        public frmOverlay(frmVideo Video, int DevNo)
        {
            InitializeComponent();
            // The initial scale comes from the settings entry for the active index and this
            // camera. SetPixelScale can replace it later.
            mPixelScale = Settings.Instance.GetPixelScale(Settings.Instance.SevaIndex, DevNo);
            // Each overlay owns one frmScale. It is shown without an owner, so
            // frmOverlay_FormClosed closes it explicitly.
            FrmScale = new frmScale();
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

        /// <summary>
        /// 表示時にアクティブにしない
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            // Returning true keeps whichever window had focus active when the overlay is shown.
            get { return true; }
        }

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // 公開メソッドの実装
        //

        #region "公開メソッドの実装"

        public void SetPixelScale(double Scale)
        {
            // The new scale is used from the next ShowScale call. Values already shown in frmScale
            // are not recomputed.
            mPixelScale = Scale;
        }

        public double GetPixelScale()
        {
            return mPixelScale;
        }

        /// <summary>
        /// 表示倍率の設定
        /// </summary>
        /// <param name="Mag"> 表示倍率 </param>
        public void SetViewMag(double Mag)
        {
            // FitToImage reapplies the last requested size against the new displayed image size
            // and repaints.
            mViewMag = Mag;
            FitToImage();
        }

        /// <summary>
        /// 元画像サイズの設定
        /// </summary>
        /// <param name="OrgSize"> 元画像のサイズ </param>
        public void SetOrgimgSize(Size OrgSize)
        {
            // As with SetViewMag, the window is re-clipped to the new image size and the lines are
            // redrawn.
            mOrgImgSize = OrgSize;
            FitToImage();
        }

        /// <summary>
        /// ユーザーラインの再描画
        /// </summary>
        public void DrawUserLines()
        {
            // Invalidate only queues a repaint; the lines are drawn in frmOverlay_Paint.
            this.Invalidate();
        }

        /// <summary>
        /// ユーザーラインの消去
        /// </summary>
        public void ClearUserLine()
        {
            // Every slot up to MAX_USER_LINE is cleared, not just the first UserLineCount.
            // Resetting the count then makes new lines start at slot 0.
            for (int i = 0; i < VDM3PM.MAX_USER_LINE; i++)
            {
                Settings.Instance.ClearUserLine(i);
            }
            Settings.Instance.Pm[0].UserLineCount = 0;
            DrawUserLines();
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
        /// 表示中の画像のサイズ(元画像サイズ×表示倍率)
        /// </summary>
        private Size GetImageSize()
        {
            // A 640×480 image at magnification 1.5 gives 960×720. The product is truncated, so
            // 0.333 × 640 gives 213.
            return new Size((int)(mOrgImgSize.Width * mViewMag), (int)(mOrgImgSize.Height * mViewMag));
        }

        /// <summary>
        /// 要求されたサイズを表示中の画像の範囲に収めて再描画
        /// </summary>
        private void FitToImage()
        {
            // Only the size is passed, so the SetBoundsCore override stores the same request again
            // and clips it to the image.
            SetBoundsCore(this.Left, this.Top, mRequestSize.Width, mRequestSize.Height, BoundsSpecified.Size);
            DrawUserLines();
        }

        /// <summary>
        /// 位置とサイズの設定。サイズは表示中の画像の範囲に収めます。
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Only the dimensions the caller names are remembered, so a move-only call keeps the
            // earlier request. For example, 800×600 requested over a 640×480 image gives a 640×480
            // window but keeps 800×600. After magnification 2 (1280×960), FitToImage grows the
            // window to 800×600.
            if ((specified & BoundsSpecified.Width) != 0) mRequestSize.Width = width;
            if ((specified & BoundsSpecified.Height) != 0) mRequestSize.Height = height;
            Size img = GetImageSize();
            // Position passes through unchanged; each dimension becomes the smaller of the request
            // and the displayed image.
            base.SetBoundsCore(x, y, Math.Min(width, img.Width), Math.Min(height, img.Height), specified);
        }

        /// <summary>
        /// 表示位置から元画像の画素へ(画像の範囲内)
        /// </summary>
        private Point ToImagePoint(Point View)
        {
            // View to image divides by the magnification and truncates: at magnification 2, view
            // (301,101) gives (150,50).
            int x = (int)(View.X / mViewMag);
            int y = (int)(View.Y / mViewMag);
            // Clamping keeps a drag past the edge on the border pixel; a 640-wide image gives x
            // from 0 to 639. With no image size set, both coordinates become 0.
            x = Math.Max(0, Math.Min(x, mOrgImgSize.Width - 1));
            y = Math.Max(0, Math.Min(y, mOrgImgSize.Height - 1));
            return new Point(x, y);
        }

        /// <summary>
        /// 元画像の画素から表示位置へ
        /// </summary>
        private Point ToViewPoint(Point Img)
        {
            // This is the inverse of ToImagePoint. With truncation on both sides, a round trip can
            // be off by up to one view pixel.
            return new Point((int)(Img.X * mViewMag), (int)(Img.Y * mViewMag));
        }

        /// <summary>
        /// ラインの計測値を frmScale に表示
        /// </summary>
        private void ShowScale(Point S, Point E)
        {
            // Offsets and the Euclidean length are in image pixels. S(10,10) to E(40,50) gives dX
            // 30, dY 40 and L 50; with k = 0.2 the scaled values are 6, 8 and 10, and the raw
            // length 50 and k are passed as well.
            double dX = Math.Abs(E.X - S.X);
            double dY = Math.Abs(E.Y - S.Y);
            double L = Math.Sqrt(dX * dX + dY * dY);
            double k = mPixelScale;
            FrmScale.SetData(dX * k, dY * k, L * k, L, k);

            // The data is set even while frmScale is hidden. Turning MdfgScaleView off hides the
            // window on the next measurement.
            if (Settings.Instance.MdfgScaleView)
            {
                if (!FrmScale.Visible) FrmScale.Show();
            }
            else
            {
                FrmScale.Hide();
            }
        }

        private void frmOverlay_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag; other buttons are ignored.
            if (e.Button != MouseButtons.Left) return;
            mDragging = true;
            // Start and end begin as the same point, so a click without movement makes a
            // zero-length line.
            mDragS = mDragE = ToImagePoint(e.Location);
        }

        private void frmOverlay_MouseMove(object sender, MouseEventArgs e)
        {
            if (!mDragging) return;
            mDragE = ToImagePoint(e.Location);
            // The measurement and the live line are updated on every move while dragging.
            ShowScale(mDragS, mDragE);
            DrawUserLines();
        }

        private void frmOverlay_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing another button during a drag neither ends it nor stores a line.
            if (!mDragging || (e.Button != MouseButtons.Left)) return;
            mDragging = false;
            mDragE = ToImagePoint(e.Location);

            // MAX_USER_LINE 本を超えたラインは計測のみ
            int Count = Settings.Instance.Pm[0].UserLineCount;
            // The line goes into slot Count. Once all slots are full, a released line is measured
            // but not stored, so it vanishes at the next paint.
            if (Count < VDM3PM.MAX_USER_LINE)
            {
                Settings.Instance.SetUserLine(Count, mDragS, mDragE);
                // The count is raised only after the slot is filled, so Paint never reads an empty
                // slot.
                Settings.Instance.Pm[0].UserLineCount = Count + 1;
            }
            ShowScale(mDragS, mDragE);
            DrawUserLines();
        }

        /// <summary>
        /// ユーザーラインとドラッグ中のラインを描画します。
        /// </summary>
        /// 
        /// <param name="sender"> イベント発行者 </param>
        /// <param name="e"> イベントデータ </param>
        ///
        /// <returns>なし</returns>
        ///
        private void frmOverlay_Paint(object sender, PaintEventArgs e)
        {
            int Count = Settings.Instance.Pm[0].UserLineCount;
            for (int i = 0; i < Count; i++)
            {
                // Each stored line uses its slot's colour, with a pen made and disposed per line.
                using (Pen pen = new Pen(Settings.Instance.GetULineColor(i), 2))
                {
                    e.Graphics.DrawLine(pen, ToViewPoint(Settings.Instance.GetUserLineS(i)),
                        ToViewPoint(Settings.Instance.GetUserLineE(i)));
                }
            }
            if (mDragging)
            {
                // The live line uses the colour of the slot it will fill. When the slots are full,
                // Count is clamped to the last slot, so it takes that slot's colour.
                using (Pen pen = new Pen(Settings.Instance.GetULineColor(Math.Min(Count, VDM3PM.MAX_USER_LINE - 1)), 2))
                {
                    e.Graphics.DrawLine(pen, ToViewPoint(mDragS), ToViewPoint(mDragE));
                }
            }
        }

        /// <summary>
        /// Form が閉じられた後に発生します。計測値ウィンドウも閉じます。
        /// </summary>
        /// 
        /// <param name="sender"> イベント発行者 </param>
        /// <param name="e"> イベントデータ </param>
        /// 
        /// <returns>なし</returns>
        /// 
        private void frmOverlay_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This closes the frmScale created in the constructor, which would otherwise stay open
            // after the overlay closes.
            FrmScale.Close();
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
            this.SuspendLayout();
            //
            // frmOverlay
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmOverlay";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TransparencyKey = System.Drawing.Color.Black;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOverlay_FormClosed);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmOverlay_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmOverlay_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmOverlay_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmOverlay_MouseUp);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
