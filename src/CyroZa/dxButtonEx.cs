/*
 * Draws a round button sized from the control's height: two border rings, a half-transparent
 * back-color fill, an optional vertical gradient, centered text and a shine highlight.
 * InitializeComponent rebuilds the shared paths, pens and brushes from the color and opacity
 * fields and the current size. Setters, OnInvalidated, OnSizeChanged and OnCreateControl call it,
 * so OnPaint only draws the cached objects. Mouse-down swaps the gradient for the blocked colors
 * at opacity 80 and saves the old values in the t-fields, which mouse-up restores. A right click
 * toggles a blocked state that raises one of two events on release.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CyroZa
{
    class dxButtonEx : Button
    {
        /// <summary>
        /// Raised on a right mouse-up while the button is blocked; the blocked look is kept.
        /// </summary>
        public delegate void OnBlockedButton();

        /// <summary>
        /// Raised on a right mouse-up while the button is not blocked, just before the saved
        /// gradient is restored.
        /// </summary>
        public delegate void OnUnBlockedButton();

        private Color mColorBorderOuter = Color.White;

        private Color mColorBorderInner = Color.Black;

        private Color mBlockedFirstGradientColor = Color.Gray;

        private Color mBlockedLastGradientColor = Color.DarkGray;

        private bool mUseLinearGradientBrush = true;

        private Color mFirstColorGradientBrush = Color.Orange;

        private Color mLastColorGradientBrush = Color.OrangeRed;

        /// <summary>
        /// Alpha for both gradient colors, passed to Color.FromArgb, which throws for values
        /// outside 0 to 255.
        /// </summary>
        private int mOpacityLinearGradient = 150;

        private Color mShineColor = Color.White;

        /// <summary>
        /// Alpha of the shine's lower end; FirstOpacity is the alpha of its top end.
        /// </summary>
        private int mLastOpacityShine = 120;

        private int mFirstOpacity = 255;

        /// <summary>
        /// isPressed turns true on any mouse-down. isBlockPressed turns true on a right-down when
        /// unblocked and false on the next right-down or any left-up.
        /// </summary>
        private bool isPressed = false,
        isBlockPressed = false;

        /// <summary>
        /// Opacity and colors saved on mouse-down so mouse-up can put back the look that the
        /// blocked colors replaced.
        /// </summary>
        private int tGradientOpacity;

        private Color tFirstColorGradient,
        tLastColorGradient;

        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(typeof(Color), "Color.Gray")]
        public Color BlockedFirstGradientColor
        {
            get { return mBlockedFirstGradientColor; }
            set
            {
                mBlockedFirstGradientColor = value;
                this.Invalidate();
            }
        }

        [System.ComponentModel.DefaultValue(typeof(Color), "Color.DarkGray")]
        [System.ComponentModel.Category("Layout")]
        public Color BlockedLastGradientColor
        {
            get { return mBlockedLastGradientColor; }
            set
            {
                mBlockedLastGradientColor = value;
                this.Invalidate();
            }
        }

        [System.ComponentModel.DefaultValue(typeof(int), "120")]
        [System.ComponentModel.Category("Layout")]
        public int LastOpacityShine
        {
            get { return mLastOpacityShine; }
            set
            {
                mLastOpacityShine = value;
                // Rebuilds the brushes at once so the new alpha is used; Invalidate then triggers
                // OnInvalidated, which rebuilds again.
                InitializeComponent();
                this.Invalidate();
            }
        }

        [System.ComponentModel.DefaultValue(typeof(int), "255")]
        [System.ComponentModel.Category("Layout")]
        public int FirstOpacity
        {
            get { return mFirstOpacity; }
            set
            {
                mFirstOpacity = value;
                InitializeComponent();
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(typeof(Color), "Color.White")]
        public Color ShineColor
        {
            get { return mShineColor; }
            set
            {
                mShineColor = value;
                InitializeComponent();
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(typeof(Color), "Color.White")]
        public Color ColorBorderOuter
        {
            get { return mColorBorderOuter; }
            set
            {
                mColorBorderOuter = value;
                // The pen is replaced here, but InitializeComponent disposes it and makes a new
                // one from this color on the next rebuild.
                if (mPenOut != null) { mPenOut.Dispose(); }
                mPenOut = new Pen(mColorBorderOuter, 1f);
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(typeof(Color), "Color.Black")]
        public Color ColorBorderInner
        {
            get { return mColorBorderInner; }
            set
            {
                mColorBorderInner = value;
                if (mPenIn != null) { mPenIn.Dispose(); }
                mPenIn = new Pen(mColorBorderInner, 1f);
                this.Invalidate();
            }
        }

        [System.ComponentModel.DefaultValue(typeof(int), "150")]
        [System.ComponentModel.Category("Layout")]
        public int OpacityLinearGradient
        {
            get { return mOpacityLinearGradient; }
            set
            {
                mOpacityLinearGradient = value;
                InitializeComponent();
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(typeof(bool), "True")]
        public bool UseLinearGradientBrush
        {
            get { return mUseLinearGradientBrush; }
            set
            {
                mUseLinearGradientBrush = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Stays true after a right-up that leaves the button blocked; only a left-up or an
        /// unblocking right-up clears it.
        /// </summary>
        public bool Pressed
        {
            get { return isPressed; }
        }

        public bool BlockPressed
        {
            get { return isBlockPressed; }
        }

        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(typeof(Color), "Color.Orange")]
        public Color FirstColorGradientBrush
        {
            get { return mFirstColorGradientBrush; }
            set
            {
                mFirstColorGradientBrush = value;
                InitializeComponent();
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(typeof(Color), "Color.OrangeRed")]
        public Color LastColorGradientBrush
        {
            get { return mLastColorGradientBrush; }
            set
            {
                mLastColorGradientBrush = value;
                InitializeComponent();
                this.Invalidate();
            }
        }

        /// <summary>
        /// With Opaque off, the background is painted first, so the corners outside the circle show
        /// the back color.
        /// </summary>
        public dxButtonEx()
        {
            this.SetStyle(ControlStyles.Opaque, false);
        }


        /// <summary>
        /// Builds the drawing geometry from the client height only, so the circle stays round
        /// whatever the width. With a height of 40, r2 is at (2,2) with a size of 35 (outer
        /// border), and r3 is at (3,3) with a size of 33 (inner border and fill). The paths, pens
        /// and brushes of the previous build are disposed first.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Rectangle rect = this.ClientRectangle;

            if (gPathCircleCircleOutBorder != null)
            {
                gPathCircleCircleOutBorder.Dispose();
                mPenOut.Dispose();
                gPathCircleCircleInBorder.Dispose();
                mPenIn.Dispose();
                mGradientBrush.Dispose();
                mPenGradient.Dispose();
                gPathShine.Dispose();
                lBrush.Dispose();
            }

            #region Draw CircleButton

            //Border to CircleButton
            gPathCircleCircleOutBorder = new GraphicsPath();
            mPenOut = new Pen(ColorBorderOuter, 1f);
            r2 = new Rectangle(2, 2, rect.Height - 5, rect.Height - 5);
            gPathCircleCircleOutBorder.AddEllipse(r2);

            gPathCircleCircleOutBorder.CloseFigure();

            gPathCircleCircleInBorder = new GraphicsPath();
            mPenIn = new Pen(ColorBorderInner, 1f);
            r3 = new Rectangle(3, 3, rect.Height - 7, rect.Height - 7);
            gPathCircleCircleInBorder.AddEllipse(r3);
            gPathCircleCircleInBorder.CloseFigure();

            #endregion


            #region Draw LinearGradient

            //Gradient to CircleButton
            mGradientBrush = new LinearGradientBrush(new Point(r2.Width / 2, 0), new Point(r2.Width / 2, r2.Height + 3), Color.FromArgb(mOpacityLinearGradient, mFirstColorGradientBrush), Color.FromArgb(mOpacityLinearGradient, mLastColorGradientBrush));
            mPenGradient = new Pen(mGradientBrush);

            #endregion

            #region Draw ShineBar
            float margin = r2.Height / 16;

            aP = new PointF[] { new PointF(r2.Width / 2 + 1, 8), new PointF(r2.Width - margin, r2.Height / 2), new PointF(r2.Width / 2, r2.Height / 2 - margin), new PointF(margin + 3, r2.Height / 2) };
            gPathShine = new GraphicsPath();
            gPathShine.AddClosedCurve(aP, 1f);
            gPathShine.CloseFigure();

            lBrush = new LinearGradientBrush(new PointF(r2.Width / 2 + 1, 8), new PointF(r2.Width / 2, r2.Height - 10), Color.FromArgb(mFirstOpacity, mShineColor), Color.FromArgb(mLastOpacityShine, mShineColor));
            #endregion
        }



        /// <summary>
        /// These paths, pens and brushes are created and disposed together by InitializeComponent;
        /// its dispose step checks only the outer path, so all of them must be non-null whenever
        /// that path is.
        /// </summary>
        private GraphicsPath gPathCircleCircleOutBorder;

        private Pen mPenOut;

        private GraphicsPath gPathCircleCircleInBorder;

        private Pen mPenIn;

        private LinearGradientBrush mGradientBrush;

        private Pen mPenGradient;

        private PointF[] aP;

        private GraphicsPath gPathShine;

        private LinearGradientBrush lBrush;

        /// <summary>
        /// r2 bounds the outer ring and sets the gradient and shine geometry; r3 bounds the inner
        /// ring and fill, the text box and the area repainted on mouse events.
        /// </summary>
        private Rectangle mFirstRect, mSecondRect,
        r3, r2;

        public event OnBlockedButton _OnBlockedButton;

        public event OnUnBlockedButton _OnUnblockedButton;

        /// <summary>
        /// Rebuilding on every invalidation makes color and opacity changes from the mouse handlers
        /// take effect on the next paint.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            InitializeComponent();
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);

            // Right-up while blocked only raises the blocked event, leaving the gray gradient and
            // isPressed set. Right-up while unblocked raises the unblocked event and restores the
            // saved gradient.
            if (mevent.Button == MouseButtons.Right)
            {
                if (isBlockPressed)
                {
                    if (_OnBlockedButton != null) { _OnBlockedButton(); }
                }
                else
                {
                    if (_OnUnblockedButton != null) { _OnUnblockedButton(); }
                    isPressed = false;

                    mOpacityLinearGradient = tGradientOpacity;
                    mFirstColorGradientBrush = tFirstColorGradient;
                    mLastColorGradientBrush = tLastColorGradient;
                }
            }
            else if (mevent.Button == MouseButtons.Left)
            {
                // A left-up also clears the blocked state. If a left-down came while blocked, the
                // t-fields still hold the values saved when blocking began, so the original look
                // returns without an event.
                isPressed = false;
                isBlockPressed = false;

                mOpacityLinearGradient = tGradientOpacity;
                mFirstColorGradientBrush = tFirstColorGradient;
                mLastColorGradientBrush = tLastColorGradient;
            }

            // Repaints only the inner circle; the invalidation reaches OnInvalidated, which
            // rebuilds the brush with the current colors.
            this.Invalidate(r3);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);

            isPressed = true;

            if (mevent.Button == MouseButtons.Right)
            {
                // The first right-down saves the current gradient and switches to the blocked
                // colors. The second only clears the flag, so the saved values survive until the
                // following right-up restores them.
                if (!isBlockPressed)
                {
                    isBlockPressed = true;

                    tGradientOpacity = mOpacityLinearGradient;

                    mOpacityLinearGradient = 80;

                    tFirstColorGradient = mFirstColorGradientBrush;
                    tLastColorGradient = mLastColorGradientBrush;

                    mFirstColorGradientBrush = mBlockedFirstGradientColor;
                    mLastColorGradientBrush = mBlockedLastGradientColor;

                }
                else
                {
                    isBlockPressed = false;
                }
            }

            else if (mevent.Button == MouseButtons.Left)
            {
                // A left-down while blocked changes nothing, so the saved values from the block
                // are not overwritten by the gray ones.
                if (!isBlockPressed)
                {
                    tGradientOpacity = mOpacityLinearGradient;

                    mOpacityLinearGradient = 80;

                    tFirstColorGradient = mFirstColorGradientBrush;
                    tLastColorGradient = mLastColorGradientBrush;

                    mFirstColorGradientBrush = mBlockedFirstGradientColor;
                    mLastColorGradientBrush = mBlockedLastGradientColor;

                }
            }

            this.Invalidate(r3);
        }

        /// <summary>
        /// Resizing changes the height, which sets every rectangle and path, so the geometry is
        /// rebuilt before the next paint.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            InitializeComponent();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The caller's smoothing mode is saved and put back at the end so antialiasing does
            // not leak into later drawing on the same Graphics.
            SmoothingMode mo = pevent.Graphics.SmoothingMode;

            pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Graphics mGraphics = pevent.Graphics;

            // Both rings are stroked first; the fills that follow cover the inner part of the
            // inner ring's stroke.
            mGraphics.DrawPath(mPenIn, gPathCircleCircleInBorder);
            mGraphics.DrawPath(mPenOut, gPathCircleCircleOutBorder);

            // Alpha 127 of 255 gives a half-transparent tint of the back color under the gradient.
            int colorTransparency = 127;
            using (Brush pC = new SolidBrush(Color.FromArgb(colorTransparency, this.BackColor)))
            {
                mGraphics.FillPath(pC, gPathCircleCircleInBorder);
            }
            if (mUseLinearGradientBrush)
            {
                mGraphics.FillPath(mGradientBrush, gPathCircleCircleInBorder);
            }

            // Text is centered in r3 with a 4-pixel shift right. With a height of 40, r3 is 33
            // wide (half 16 by integer division), so a 20 by 12 string is placed at x 16 − 10 + 4
            // = 10, y 16 − 6 = 10.
            Rectangle r = r3;
            SizeF size = mGraphics.MeasureString(this.Text, this.Font);
            RectangleF rect = new RectangleF(r.Width / 2 - size.Width / 2 + 4, r.Height / 2 - size.Height / 2, size.Width, size.Height);

            using (Brush pT = new SolidBrush(this.ForeColor))
            {
                mGraphics.DrawString(this.Text, this.Font, pT, rect);
            }

            // The shine is filled last, so it lies over the gradient and the text.
            mGraphics.FillPath(lBrush, gPathShine);
            pevent.Graphics.SmoothingMode = mo;
        }
    }
}
