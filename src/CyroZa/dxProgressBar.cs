/*
 * Draws a level bar as a row of equal blocks inside a two-pixel inset. On each paint it works out
 * how many blocks fit the width, lights the share of them given by Value out of Maximum, and
 * colours each lit block by its position along the bar. A shine and a one-pixel outer border are
 * then drawn over the blocks. Every property setter calls Invalidate, so any change is shown at
 * the next paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyroZa
{
    /// <summary>
    /// Level bar made of blocks LunghezzaBlock pixels long with DistanzaBlock pixels between them.
    /// Value out of Maximum gives how many blocks are lit; each block takes its colour from its
    /// place: normal, near the limit (within NEAR_LIMIT percent under LimitRedLine) or over
    /// LimitRedLine, which is a percentage of Maximum.
    /// </summary>
    class dxProgressBar : Control
    {
        /// <summary>
        /// Width, in percentage points, of the near-limit band just under LimitRedLine. With the
        /// default of 80, blocks ending over 65% and up to 80% get the near-limit colours.
        /// </summary>
        private const int NEAR_LIMIT = 15;
        /// <summary>
        /// Pixels between the control's edge and the blocks on every side.
        /// </summary>
        private const int BORDER = 2;

        private Color mBackGround = Color.White;
        private Color mBorderOuterColor = Color.Black;
        private Color mNormalBarColor = Color.Green;
        private Color mNearBarLimit = Color.Yellow;
        private Color mOverBarLimit = Color.DarkRed;
        private Color mBlockNormalBorder = Color.DarkGreen;
        private Color mBlockNearLimitBorder = Color.Goldenrod;
        private Color mBlockOverBarLimitBorder = Color.Maroon;
        private Color mShineColor = Color.WhiteSmoke;
        private int mShineOpacity = 100;
        private int mDistanzaBlock = 1;
        private int mLunghezzaBlock = 5;
        private int mLimitRedLine = 80;
        private int mMaximum = 100;
        private int mValue = 0;

        public dxProgressBar()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Draw order: background, lit blocks, shine over the top half, outer border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle lRect = this.ClientRectangle;
            // GDI+ DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps the
            // outer border line inside the client area.
            lRect.Width -= 1;
            lRect.Height -= 1;

            using (Brush lBrush = new SolidBrush(mBackGround))
            {
                g.FillRectangle(lBrush, lRect);
            }

            int lInnerWidth = lRect.Width - 2 * BORDER;
            // n blocks need n*L + (n-1)*D pixels, which gives n = (inner + D) / (L + D). For
            // example, a client width of 101 gives 100, an inner width of 96, and (96+1)/6 = 16
            // blocks, using 16*5+15 = 95 pixels.
            int lBlocks = (lInnerWidth + mDistanzaBlock) / (mLunghezzaBlock + mDistanzaBlock);
            // Integer division rounds down, so a block lights only once Value fully reaches its
            // share. With 16 blocks and Maximum 100, Value 50 lights 8 blocks and Value 99 lights
            // 15.
            int lLit = lBlocks * mValue / mMaximum;
            for (int i = 0; i < lLit; i++)
            {
                // This is the percentage of the bar at the block's right end. With 16 blocks, i=12
                // gives 81, which is over 80; i=10 gives 68, in the near band; i=9 gives 62, which
                // is normal.
                int lPercent = (i + 1) * 100 / lBlocks;
                Color lFill = mNormalBarColor;
                Color lBorder = mBlockNormalBorder;
                if (lPercent > mLimitRedLine)
                {
                    lFill = mOverBarLimit;
                    lBorder = mBlockOverBarLimitBorder;
                }
                else if (lPercent > mLimitRedLine - NEAR_LIMIT)
                {
                    lFill = mNearBarLimit;
                    lBorder = mBlockNearLimitBorder;
                }
                // The width is LunghezzaBlock-1 because the outline adds a pixel, so each outlined
                // block is LunghezzaBlock pixels wide. Each later block starts
                // LunghezzaBlock+DistanzaBlock pixels after the previous one.
                Rectangle lBlock = new Rectangle(lRect.X + BORDER + i * (mLunghezzaBlock + mDistanzaBlock), lRect.Y + BORDER, mLunghezzaBlock - 1, lRect.Height - 2 * BORDER);
                using (Brush lBrush = new SolidBrush(lFill))
                {
                    g.FillRectangle(lBrush, lBlock);
                }
                using (Pen lPen = new Pen(lBorder))
                {
                    // The outline is drawn after the fill so that the block's border colour stays
                    // on top.
                    g.DrawRectangle(lPen, lBlock);
                }
            }

            // The shine starts one pixel inside the border line and covers the top half of the
            // bar, lying over the blocks.
            Rectangle lShine = new Rectangle(lRect.X + 1, lRect.Y + 1, lRect.Width - 1, lRect.Height / 2);
            // LinearGradientBrush throws on a rectangle of zero width or height, as happens when
            // the control is very small.
            if (lShine.Width > 0 && lShine.Height > 0)
            {
                // The alpha fades from ShineOpacity at the top to a third of it at the bottom, so
                // 100 fades to 33. Color.FromArgb throws for an alpha outside 0-255.
                using (LinearGradientBrush lBrush = new LinearGradientBrush(lShine, Color.FromArgb(mShineOpacity, mShineColor), Color.FromArgb(mShineOpacity / 3, mShineColor), LinearGradientMode.Vertical))
                {
                    g.FillRectangle(lBrush, lShine);
                }
            }

            // The outer border is drawn last, so neither the blocks nor the shine cover it.
            using (Pen lPen = new Pen(mBorderOuterColor))
            {
                g.DrawRectangle(lPen, lRect);
            }
        }

        #region property set/get

        [Category("Layout"), DefaultValue(typeof(Color), "Color.White")]
        public Color BackGround
        {
            get { return mBackGround; }
            set { mBackGround = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color BorderOuterColor
        {
            get { return mBorderOuterColor; }
            set { mBorderOuterColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Green")]
        public Color NormalBarColor
        {
            get { return mNormalBarColor; }
            set { mNormalBarColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Yellow")]
        public Color NearBarLimit
        {
            get { return mNearBarLimit; }
            set { mNearBarLimit = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.DarkRed")]
        public Color OverBarLimit
        {
            get { return mOverBarLimit; }
            set { mOverBarLimit = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.DarkGreen")]
        public Color BlockNormalBorder
        {
            get { return mBlockNormalBorder; }
            set { mBlockNormalBorder = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Goldenrod")]
        public Color BlockNearLimitBorder
        {
            get { return mBlockNearLimitBorder; }
            set { mBlockNearLimitBorder = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Maroon")]
        public Color BlockOverBarLimitBorder
        {
            get { return mBlockOverBarLimitBorder; }
            set { mBlockOverBarLimitBorder = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.WhiteSmoke")]
        public Color ShineColor
        {
            get { return mShineColor; }
            set { mShineColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Alpha (0-255) at the top of the shine.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int), "100")]
        public int ShineOpacity
        {
            get { return mShineOpacity; }
            set { mShineOpacity = value; this.Invalidate(); }
        }

        /// <summary>
        /// Pixels between two blocks.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int), "1")]
        public int DistanzaBlock
        {
            get { return mDistanzaBlock; }
            // Changing DistanzaBlock or LunghezzaBlock changes how many blocks fit the width, and
            // so how many blocks each unit of Value lights.
            set { mDistanzaBlock = value; this.Invalidate(); }
        }

        /// <summary>
        /// Length of a block in pixels.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int), "5")]
        public int LunghezzaBlock
        {
            get { return mLunghezzaBlock; }
            set { mLunghezzaBlock = value; this.Invalidate(); }
        }

        /// <summary>
        /// Percentage of Maximum over which the blocks turn to the over-limit colours.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int), "80")]
        public int LimitRedLine
        {
            get { return mLimitRedLine; }
            // LimitRedLine is compared with each block's position percentage, not with Value.
            // Changing it moves the colour bands but leaves the lit count unchanged.
            set { mLimitRedLine = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(int), "100")]
        public int Maximum
        {
            get { return mMaximum; }
            set { mMaximum = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(int), "0")]
        public int Value
        {
            get { return mValue; }
            set { mValue = value; this.Invalidate(); }
        }

        #endregion
    }
}
