using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyroZa
{
    /// <summary>
    /// Label-like control: a rounded body with two borders, an optional glow and shine, its Text
    /// in ForeColor (right-aligned with RightToLeft.Yes) and, with ShowCopyButton, a small copy
    /// button at the right end whose click raises _OnLaunchCopyButtonEvent.
    /// </summary>
    class dxControlEx : Control
    {
        /// <summary>
        /// Raised by a click on the copy button.
        /// </summary>
        public delegate void OnLaunchCopyButtonEvent();

        public event OnLaunchCopyButtonEvent _OnLaunchCopyButtonEvent;

        private const int COPY_BUTTON_WIDTH = 18;
        private const int COPY_BUTTON_HEIGHT = 16;
        private const int COPY_BUTTON_MARGIN = 6;

        private Color mInnerBorderColor = Color.Black;
        private Color mOuterBorderColor = Color.Black;
        private int mLeftMargin = 0;
        private float mShineOpacity = 100F;
        private bool mShowGlow = false;
        private bool mShowShine = false;
        private bool mShowCopyButton = false;

        public dxControlEx()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The copy button sits at the right end, centred in the height.
        /// </summary>
        internal Rectangle CopyButtonRect
        {
            get
            {
                return new Rectangle(this.ClientRectangle.Width - COPY_BUTTON_MARGIN - COPY_BUTTON_WIDTH,
                    (this.ClientRectangle.Height - COPY_BUTTON_HEIGHT) / 2, COPY_BUTTON_WIDTH, COPY_BUTTON_HEIGHT);
            }
        }

        /// <summary>
        /// A click at this client point raises _OnLaunchCopyButtonEvent when the copy button is
        /// shown and hit; returns whether it did.
        /// </summary>
        internal bool ClickCopyButtonAt(Point aClientPoint)
        {
            if (mShowCopyButton && CopyButtonRect.Contains(aClientPoint))
            {
                if (_OnLaunchCopyButtonEvent != null) { _OnLaunchCopyButtonEvent(); }
                return true;
            }
            return false;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left)
            {
                ClickCopyButtonAt(e.Location);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        /// <summary>
        /// Draw order: body and borders, glow, text, copy button, and the shine last so that it
        /// lies over the text.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle lRect = this.ClientRectangle;
            lRect.Inflate(-2, -2);
            // The rounded corners need at least 8 pixels each way.
            if (lRect.Width <= 8 || lRect.Height <= 8) return;

            Graphics g = e.Graphics;
            SmoothingMode lOldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            using (GraphicsPath lPath = dxPanel.CreateRoundRectangle(lRect, 4))
            {
                using (Pen lPen = new Pen(mOuterBorderColor))
                {
                    g.DrawPath(lPen, lPath);
                }
            }
            Rectangle lInner = lRect;
            lInner.Inflate(-1, -1);
            using (GraphicsPath lPath = dxPanel.CreateRoundRectangle(lInner, 4))
            {
                using (Pen lPen = new Pen(mInnerBorderColor))
                {
                    g.DrawPath(lPen, lPath);
                }
            }

            if (mShowGlow)
            {
                dxPanel.DrawGlowItem(lInner, g, mOuterBorderColor);
            }

            // LeftMargin is kept on the side the text starts from: the right with RightToLeft.Yes.
            bool lRightToLeft = this.RightToLeft == RightToLeft.Yes;
            int lLeft = lInner.Left + (lRightToLeft ? 0 : mLeftMargin);
            int lRight = (mShowCopyButton ? CopyButtonRect.Left - 2 : lInner.Right) - (lRightToLeft ? mLeftMargin : 0);
            RectangleF lTextRect = new RectangleF(lLeft, lInner.Top, lRight - lLeft, lInner.Height);
            using (StringFormat lFormat = new StringFormat(StringFormatFlags.NoWrap))
            {
                lFormat.LineAlignment = StringAlignment.Center;
                lFormat.Alignment = lRightToLeft ? StringAlignment.Far : StringAlignment.Near;
                lFormat.Trimming = StringTrimming.EllipsisCharacter;
                using (Brush lBrush = new SolidBrush(this.ForeColor))
                {
                    g.DrawString(this.Text, this.Font, lBrush, lTextRect, lFormat);
                }
            }

            if (mShowCopyButton)
            {
                DrawCopyButton(g, CopyButtonRect);
            }

            if (mShowShine)
            {
                DrawShineItem(lInner, g, Color.White);
            }
            g.SmoothingMode = lOldMode;
        }

        /// <summary>
        /// Two overlapping sheets, the usual copy mark.
        /// </summary>
        private void DrawCopyButton(Graphics g, Rectangle aRect)
        {
            Rectangle lBack = new Rectangle(aRect.X, aRect.Y, aRect.Width - 6, aRect.Height - 4);
            Rectangle lFront = new Rectangle(aRect.X + 6, aRect.Y + 4, aRect.Width - 6, aRect.Height - 4);
            using (Pen lPen = new Pen(this.ForeColor))
            {
                g.DrawRectangle(lPen, lBack);
                using (Brush lBrush = new SolidBrush(Color.FromArgb(200, mOuterBorderColor)))
                {
                    g.FillRectangle(lBrush, lFront);
                }
                g.DrawRectangle(lPen, lFront);
            }
        }

        /// <summary>
        /// Shine over the top half, from ShineOpacity down to a third of it.
        /// </summary>
        private void DrawShineItem(Rectangle rect, Graphics g, Color aColorShine)
        {
            Rectangle n_shineRect = rect;
            n_shineRect.Height = n_shineRect.Height >> 1;
            n_shineRect.Height += 1;
            using (GraphicsPath shinePath = dxPanel.CreateTopRoundRectangle(n_shineRect, 4))
            {
                n_shineRect.Height += 1;
                int alpha = (int)mShineOpacity;
                using (LinearGradientBrush shineBrush = new LinearGradientBrush(n_shineRect, Color.FromArgb(alpha, aColorShine), Color.FromArgb(alpha / 3, aColorShine), LinearGradientMode.Vertical))
                {
                    g.FillPath(shineBrush, shinePath);
                }
            }
        }

        #region property set/get

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color InnerBorderColor
        {
            get { return mInnerBorderColor; }
            set { mInnerBorderColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color OuterBorderColor
        {
            get { return mOuterBorderColor; }
            set { mOuterBorderColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Space between the border and the start of the text (the right end with RightToLeft.Yes).
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int), "0")]
        public int LeftMargin
        {
            get { return mLeftMargin; }
            set { mLeftMargin = value; this.Invalidate(); }
        }

        /// <summary>
        /// Alpha (0-255) at the top of the shine.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(float), "100")]
        public float ShineOpacity
        {
            get { return mShineOpacity; }
            set { mShineOpacity = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(bool), "False")]
        public bool ShowGlow
        {
            get { return mShowGlow; }
            set { mShowGlow = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(bool), "False")]
        public bool ShowShine
        {
            get { return mShowShine; }
            set { mShowShine = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(bool), "False")]
        public bool ShowCopyButton
        {
            get { return mShowCopyButton; }
            set { mShowCopyButton = value; this.Invalidate(); }
        }

        #endregion
    }
}
