/*
 * Draws a panel with a rounded two-colour border, a translucent background, a shine gradient over
 * its upper half and lines of text turned into filled paths, and fades these in and out. Setting
 * Text only stores it: ParseText builds the text paths, and it must run again after every resize.
 * StartAnimation then drives a WinForms timer that moves three current opacities (background,
 * shine, text) toward their targets on fade-in or toward 0 on fade-out, and OnPaint uses those
 * current values as alpha. When a fade-out ends, OnEndedOUTAnimation hides the panel and runs the
 * after-click action. Four events report the start and end of opening and closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyroZa
{
    class dxPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Stored through the Style property.
        /// </summary>
        public enum DXPANEL_STYLE { DXPANEL_STYLE_FILL, DXPANEL_STYLE_TOP, DXPANEL_STYLE_BOTTOM,DXPANEL_STYLE_UNDEFINED};
        
        /// <summary>
        /// Chosen through ActionAfterClick and applied by OnEndedOUTAnimation after the panel is
        /// hidden: shrink to 30x30, do nothing more, send to the back of the z-order, or dispose
        /// the control.
        /// </summary>
        public enum DXACTION_AFTER_CLICK {DXACTION_AFTER_CLICK_DEFILL, 
                                        DXACTION_AFTER_CLICK_NONE,
                                        DXACTION_AFTER_CLICK_BRINGTOBACK,
                                        DXACTION_AFTER_CLICK_CLOSE};
        
        /// <summary>
        /// Only FADE_IN, FADE_OUT and NOANIMATION have branches in StartInternalAnimation and the
        /// timer tick.
        /// </summary>
        public enum DXPANEL_ANIMATION {DXPANEL_ANIMATION_FADE_IN,
                                        DXPANEL_ANIMATION_FADE_OUT, 
                                        DXPANEL_ANIMATION_SCROLLER,
                                        DXPANEL_ANIMATION_NOANIMATION};

        public enum DXTEXT_ALIGN {  TOP, CENTER, BOTTOM,
                                    V_CENTER_TOP, V_CENTER_CENTER, V_CENTER_BOTTOM};

        /// <summary>
        /// Amount each current opacity moves per timer tick, in alpha units.
        /// </summary>
        private int mStepAniOpacity = 10;
        /// <summary>
        /// Timer interval in milliseconds. It is read only when the timer is first created in
        /// InitializeComponent.
        /// </summary>
        private int mIntervalTimer = 10;
        /// <summary>
        /// Fixed vertical step in pixels between parsed text lines, whatever the line's font size.
        /// A line with a much larger size can therefore overlap the next one.
        /// </summary>
        private const int INTERAX_ROW = 22;

        private DXPANEL_STYLE mStyle = DXPANEL_STYLE.DXPANEL_STYLE_UNDEFINED;
        private bool mShowBorder = true;
        private Color mBackGround = Color.DarkGray;
        private Color mBorderInner = Color.Black;
        private Color mBorderOuter = Color.White;

        /// <summary>
        /// Target alpha values that fade-in climbs to. OnPaint passes the current values derived
        /// from them to Color.FromArgb, so they must stay within 0 to 255 or painting throws.
        /// </summary>
        private int mBackGroundOpacity = 100;
        private int mShineOpacity = 100;
        private int mTextEndOpacity = 200;

        private Color mShineColor = Color.White;
        private bool mShowShine = true;
        private string mText = "";
        private string mTempText = "";
        /// <summary>
        /// Default font for FontText. ParseText builds its lines in Arial at the tag sizes and does
        /// not use this font.
        /// </summary>
        private Font mFontText = new Font("Arial", 12.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private DXTEXT_ALIGN mTextAlign = DXTEXT_ALIGN.CENTER;
        
        private DXACTION_AFTER_CLICK mActionAfterClick = DXACTION_AFTER_CLICK.DXACTION_AFTER_CLICK_NONE;


        /// <summary>
        /// Builds the paths and pens for the client area the control has at construction. Every
        /// later size change rebuilds them.
        /// </summary>
        public dxPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called again on every size change so the rounded paths match the new client area. It
        /// also makes new pens each time, disposing the old pens and paths, and clears the parsed
        /// text list, so ParseText must run after any resize for text to show. The timer is made
        /// once, so an animation running through a resize goes on.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            if (iGrPathList != null)
            {
                foreach (GRAPH_PLUS lOld in iGrPathList)
                    lOld.graph.Dispose();
            }
            iGrPathList = new List<GRAPH_PLUS>();
            
            //calcolo il rettangolo in cui disegnare per avere una piccolo margine
            mRectContent = this.ClientRectangle;
            this.Invalidate(mRectContent);
            mRectContent.Inflate(-2, -2);

            if (mPath != null)
            {
                mPath.Dispose();
                mPathInner.Dispose();
                mPenBorder.Dispose();
                mPenBack.Dispose();
                mPenInner.Dispose();
            }
            mPath = CreateRoundRectangle(mRectContent, 4);
            mPenBorder = new Pen(mBorderOuter);
            mPenBack = new Pen(mBackGround);

            mRectContent.Inflate(-1, -1);
            mPathInner = CreateRoundRectangle(mRectContent, 4);
            mPenInner = new Pen(mBorderInner);

            //Timer Details
            if (mTimerAni == null)
            {
                mTimerAni = new Timer();
                mTimerAni.Enabled = false;
                mTimerAni.Interval = mIntervalTimer;
                mTimerAni.Tick += new EventHandler(mTimerAni_Tick);
            }
        }
        
        /// <summary>
        /// Rebuilds paths and pens when the client area changes. Size changes also reach
        /// InitializeComponent through OnSizeChanged, so one resize can rebuild twice.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            this.InitializeComponent();
        }
        
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.InitializeComponent();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // What a press does depends on the configured Animation. FADE_IN starts a fade-out,
            // and NOANIMATION hides the panel and runs the after-click action at once. FADE_OUT
            // and SCROLLER ignore the press.
            switch (this.Animation)
            {
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_IN:
                    this.StartAnimation(DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_OUT);
                    break;
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_OUT:
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_SCROLLER:
                    break;
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_NOANIMATION:
                    this.OnEndedOUTAnimation();
                    break;
            }

        }
        /// <summary>
        /// Paints in a fixed order: the two border strokes, the translucent background fill over
        /// the outer path, each parsed text line, then the shine on top. The fill, text and shine
        /// alphas come from the current animated opacities, so the panel is invisible until an
        /// animation or NOANIMATION start has set them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            mGraphics = graphics;
            graphics.SmoothingMode = mSmothingMode;
            if (this.ShowBorder)
            {
                graphics.DrawPath(mPenBorder, mPath);
                graphics.DrawPath(mPenInner, mPathInner);
            }
            // The brush alpha is the current background opacity. At 0, which is where fade-in
            // starts, the background is not visible.
            using (Brush fondo = new SolidBrush(Color.FromArgb(mTempBackGroundOpacity, mBackGround)))
            {
                graphics.FillPath(fondo, this.mPath);
            }
            // Entries are drawn in list order, which is the order ParseText added the lines.
            for (int i = 0; i < iGrPathList.Count; i++)
            {
                if (iGrPathList[i].graph != null)
                {
                    string c = iGrPathList[i].color;
                    // The stored colour name is resolved with Color.FromName, and its alpha is
                    // replaced by the current text opacity. All lines fade together.
                    using (Brush iB = new SolidBrush(Color.FromArgb(mTempTextEndOpacity, Color.FromName(c))))
                        graphics.FillPath(iB, iGrPathList[i].graph);
                }
            }
            // The shine uses mRectContent, which InitializeComponent leaves as the inner
            // rectangle, 3 pixels in from each client edge.
            if (this.mShowShine)
            {
                DrawShineItem(mRectContent, graphics, mShineColor);
            }
        }

        /// <summary>
        /// Fills a soft radial glow clipped to a rounded rectangle. The brush is solid at alpha 36
        /// at the ellipse centre and fades to fully transparent at its edge. ResetClip clears the
        /// whole clip region, including any clip the caller set on g before the call.
        /// </summary>
        internal static void DrawGlowItem(Rectangle rect, Graphics g, Color aColor)
        {
            using (GraphicsPath shinePath = CreateRoundRectangle(rect, 4))
            {
                // Intersects with any existing clip, so the glow never spills outside the rounded
                // shape.
                g.SetClip(shinePath, CombineMode.Intersect);
                using (GraphicsPath bottomPath = CreateBottomRadialPath(rect))
                {
                    using (PathGradientBrush bBrush = new PathGradientBrush(bottomPath))
                    {
                        int centerOpacity = 36;
                        bBrush.CenterColor = Color.FromArgb(centerOpacity, aColor);
                        bBrush.SurroundColors = new Color[] { Color.FromArgb(0, aColor) };
                        g.FillPath(bBrush, bottomPath);
                    }
                }
                g.ResetClip();
            }
        }

        /// <summary>
        /// Fills the top half of rect with a vertical gradient from the current shine alpha down to
        /// a third of it. For example, with a content height of 36 and alpha 100, the path is 19
        /// pixels tall, the brush rectangle is 20, and the colour runs from alpha 100 toward 33.
        /// </summary>
        private void DrawShineItem(Rectangle rect, Graphics g, Color aColorShine)
        {
            Rectangle n_shineRect = rect;
            // Halves the height with a shift, dropping any odd pixel. For example, 37 becomes 18.
            n_shineRect.Height = n_shineRect.Height >> 1;

            // LinearGradientBrush rejects a zero-sized rectangle, so a panel too small to have a
            // half-height skips the shine.
            if (n_shineRect.Width > 0 && n_shineRect.Height > 0) 
            {
                n_shineRect.Height += 1;
                using (GraphicsPath shinePath = CreateTopRoundRectangle(n_shineRect, 4))
                {
                    // The brush rectangle is made one pixel taller than the path. The gradient's
                    // far colour then lies just past the path's bottom edge.
                    n_shineRect.Height += 1;
                    int alpha = mTempShineOpacity;
                    using (LinearGradientBrush shineBrush = new LinearGradientBrush(n_shineRect, Color.FromArgb(alpha, aColorShine), Color.FromArgb(alpha/3, aColorShine), LinearGradientMode.Vertical))
                    {
                        g.FillPath(shineBrush, shinePath);
                    }
                }
                n_shineRect.Height -= 2;
            }
        }

        /// <summary>
        /// Strokes a rounded outline 4 pixels narrower and shorter than rect, keeping the original
        /// top-left corner.
        /// </summary>
        private void DrawRoundRectangle(Graphics g, Rectangle rect, Color aColor)
        {
            rect.Width -= 4;
            rect.Height -= 4;
            using (GraphicsPath roundPath = CreateRoundRectangle(rect, 4))
            {
                using (Pen bPen = new Pen(aColor))
                {
                    g.DrawPath(bPen, roundPath);
                }
            }
        }

        /// <summary>
        /// Builds a closed outline with four quarter-circle corners of the given radius, joined by
        /// straight edges. Each arc sits in a diameter-sized square in its corner. For the
        /// rectangle (2,2,196,96) with radius 4, the top-left arc sits in (2,2,8,8) and the top
        /// edge runs from x 6 to x 194. Width and height should be at least the diameter, or the
        /// corner squares overlap.
        /// </summary>
        internal static GraphicsPath CreateRoundRectangle(Rectangle rectangle, int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;
            // The diameter is twice the radius, so radius 4 gives 8-pixel corner squares.
            int diameter = radius << 1;
            gp.AddArc(left, top, diameter, diameter, 180, 90);
            gp.AddLine(left + radius, top, left + width - radius, top);
            gp.AddArc(left + width - diameter, top, diameter, diameter, 270, 90);
            gp.AddLine(left + width, top + radius, left + width, top + height - radius);
            gp.AddArc(left + width - diameter, top + height - diameter, diameter, diameter, 0, 90);
            gp.AddLine(left + width - radius, top + height, left + radius, top + height);
            gp.AddArc(left, top + height - diameter, diameter, diameter, 90, 90);
            gp.AddLine(left, top + height - radius, left, top + radius);
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Same as CreateRoundRectangle for the top two corners. The bottom corners are square: the
        /// right side runs straight down to the bottom edge and back up the left side. This is the
        /// shape the shine fills.
        /// </summary>
        internal static GraphicsPath CreateTopRoundRectangle(Rectangle rectangle, int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;
            int diameter = radius << 1;
            gp.AddArc(left, top, diameter, diameter, 180, 90);
            gp.AddLine(left + radius, top, left + width - radius, top);
            gp.AddArc(left + width - diameter, top, diameter, diameter, 270, 90);
            gp.AddLine(left + width, top + radius, left + width, top + height);
            gp.AddLine(left + width, top + height, left, top+height);
            gp.AddLine(left, top + height, left, top + radius);
            gp.CloseFigure();
            return gp;
        }
        
        /// <summary>
        /// Has the same straight edges as CreateTopRoundRectangle. Its two arcs start at the same
        /// angles but sweep -90 degrees, so each traces the other quarter of its corner circle.
        /// </summary>
        private GraphicsPath CreateBottomRoundRectangle(Rectangle rectangle, int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;
            int diameter = radius << 1;
            gp.AddArc(left, top, diameter, diameter, 180, -90);
            gp.AddLine(left + radius, top, left + width - radius, top);
            gp.AddArc(left + width - diameter, top, diameter, diameter, 270, -90);
            gp.AddLine(left + width, top + radius, left + width, top + height);
            gp.AddLine(left + width, top + height, left, top + height);
            gp.AddLine(left, top + height, left, top + radius);
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Builds an ellipse 1.7 times as wide and 2.3 times as tall as the rectangle, shifted left
        /// and up. Its centre lands at the middle of the rectangle's bottom edge. For example, a
        /// 100x40 rectangle at the origin gives the ellipse (-35,-6,170,92), whose centre is
        /// (50,40).
        /// </summary>
        internal static GraphicsPath CreateBottomRadialPath(Rectangle rectangle)
        {
            GraphicsPath gp = new GraphicsPath();
            RectangleF radialRect = (RectangleF)rectangle;
            radialRect.X -= rectangle.Width * 0.35F;
            radialRect.Y -= rectangle.Height * 0.15F;
            radialRect.Width *= 1.7F;
            radialRect.Height *= 2.3F;
            gp.AddEllipse(radialRect);
            gp.CloseFigure();
            return gp;
        }
        
        /// <summary>
        /// One parsed text line: its glyph outline and the colour name used to fill it. The struct
        /// is copied into the list, but the path it refers to is shared, so disposing through any
        /// copy releases that path.
        /// </summary>
        private struct GRAPH_PLUS
        {
            public GraphicsPath graph;
            public string color;
        }
        

        /// <summary>
        /// The switch reads mTempAnimation, which both StartAnimation overloads set just before
        /// calling. The panel is made visible first in every case, including fade-out.
        /// </summary>
        private void StartInternalAnimation(DXPANEL_ANIMATION anim)
        {
            this.Visible = true;
            switch (mTempAnimation)
            {
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_IN:
                   {
                       mTempBackOpacity = mBackGroundOpacity;
                       // Fade-in always starts from fully transparent, whatever was showing
                       // before.
                       mTempTextEndOpacity = 0;
                       mTempBackGroundOpacity = 0;
                       mTempShineOpacity = 0;
                       if (this._OnStartOpenAnimation != null)
                           this._OnStartOpenAnimation();
                   }
                    break;
                // Fade-out does not reset the current opacities. A fade-out started mid fade-in
                // descends from wherever the values had reached.
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_OUT:
                   {
                       if (this._OnStartCloseAnimation != null)
                           this._OnStartCloseAnimation();
                   }
                    break;
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_NOANIMATION:
                    {
                        // Jumps straight to the targets and repaints. The timer is still started,
                        // and its NOANIMATION branch keeps the same values.
                        mTempBackGroundOpacity = mBackGroundOpacity;
                        mTempShineOpacity = mShineOpacity;
                        mTempTextEndOpacity = mTextEndOpacity;
                        Invalidate(this.ClientRectangle);
                        if (this._OnStartOpenAnimation != null)
                            this._OnStartOpenAnimation();
                    }
                    break;
            }
            // Enabled and Start both start the same System.Windows.Forms.Timer, whose ticks run on
            // the UI thread.
            mTimerAni.Enabled = true;
            mTimerAni.Start();
        }


        /// <summary>
        /// Runs the animation chosen through the Animation property.
        /// </summary>
        public void StartAnimation()
        {
            this.mTempAnimation = this.mAnimation;
            StartInternalAnimation(mTempAnimation);
        }

        /// <summary>
        /// Runs the given animation without changing the Animation property. OnMouseDown uses this
        /// to fade out a panel configured for fade-in.
        /// </summary>
        public void StartAnimation(DXPANEL_ANIMATION aAnim)
        {
            this.mTempAnimation = aAnim;
            StartInternalAnimation(mTempAnimation);
        }

        private void EndedOpenAnimation()
        {
            if (this._OnEndOpenAnimation != null)
                this._OnEndOpenAnimation();
        }


        //handler when we need to close
        public  void OnEndedOUTAnimation()
        {
            // Hidden before the action runs. With DEFILL, the new 30x30 size goes through the
            // resize path and empties the parsed text list.
            this.Visible = false;
            switch (mActionAfterClick)
            {
                case DXACTION_AFTER_CLICK.DXACTION_AFTER_CLICK_BRINGTOBACK:
                    {
                        SendToBack();
                    }
                    break;
                case DXACTION_AFTER_CLICK.DXACTION_AFTER_CLICK_DEFILL:
                    {
                        this.Size = new Size(30, 30);
                    }
                    break;
                case DXACTION_AFTER_CLICK.DXACTION_AFTER_CLICK_CLOSE:
                    {
                        // After Dispose the method still goes on to raise the end-close event, so
                        // handlers run against a disposed control.
                        this.Dispose();
                    }
                    break;
            }
            if (_OnEndCloseAnimation != null)
                _OnEndCloseAnimation();
        }

        /// <summary>
        /// funzione che interpreta i tag del testo:
        ///     h -> dimensione del font della riga
        ///     c: -> colore della riga
        /// </summary>
        public void ParseText()
        {      
            // Old paths are disposed and dropped so that parsing twice does not duplicate lines.
            foreach (GRAPH_PLUS lOld in iGrPathList)
                lOld.graph.Dispose();
            iGrPathList.Clear(); 
            // utility variable
            string text = mText;
            // Each "<hN>" tag closes the line of text written before it. For example,
            // "Hello<h12><c:Red>World<h10>" gives "Hello" at size 12 in Red and "World" at size 10
            // in ForeColor. Text after the last size tag is not drawn.
            int temp = text.IndexOf("<h");
            // Start of the text for the next line. It moves past the tags that closed the previous
            // line.
            int prevText = 0;
            string orig_text = "";
            // With a zero alignment offset, lines start at y 10, 32, 54 and so on, stepping by
            // INTERAX_ROW. Every line starts at x 10.
            int verticalPosition = 10;
            int horizontalLoc = 10;
            while (temp != -1)
            {
                orig_text = text.Substring(prevText,temp-prevText);
                int indexFine = text.IndexOf(">", temp);
                string fontSizeString = "";
                if (indexFine != -1)
                {
                    // Skips "<h" so the substring holds only the digits before ">".
                    temp = temp + 2;
                    fontSizeString = text.Substring(temp,indexFine-temp);
                }
                else
                {
                    // The whole text is shown unformatted instead, so parsing ends here.
                    SetNoFormattedText();
                    break;
                }
                // A non-numeric or empty size, as in "<hx>" or "<h>", makes Convert.ToInt32 throw.
                // Lines already parsed then stay in the list.
                int fontSizeInt = Convert.ToInt32(fontSizeString);
                Font fontUsed = new Font(new FontFamily( "Arial"),fontSizeInt, FontStyle.Regular);
                PointF aPoint = PointAlignForText(orig_text, fontUsed);
                aPoint.Y += verticalPosition;
                aPoint.X = horizontalLoc;
                // The colour tag is searched for from the size tag onward. If none is left, or it
                // is never closed, the panel's ForeColor name is used and parsing goes on after
                // the size tag.
                temp = text.IndexOf("<c:",temp);
                // The colour tag is searched for anywhere after the size tag, not only right after
                // it. Parsing resumes after the tag found, so any text and size tags lying between
                // are skipped.
                string colorString;
                int indexFineCol;
                if (temp != -1 && text.IndexOf(">", temp) != -1)
                {
                    temp = temp + 3;
                    indexFineCol = text.IndexOf(">", temp);
                    colorString = text.Substring(temp, indexFineCol - temp);
                    temp = indexFineCol+1;
                }
                else
                {
                    colorString = ForeColor.Name;
                    temp = indexFine + 1;
                }

                GRAPH_PLUS temp_gr;
                temp_gr = new GRAPH_PLUS();
                GraphicsPath tempPath = new GraphicsPath();
                // GraphicsPath.AddString takes the size as an em height in world units (pixels
                // here), not points.
                tempPath.AddString(orig_text, fontUsed.FontFamily,(int)FontStyle.Regular,fontSizeInt , aPoint, StringFormat.GenericDefault);
                fontUsed.Dispose();
                fontUsed.FontFamily.Dispose();

                temp_gr.graph = tempPath;
                temp_gr.color = colorString;
                iGrPathList.Add(temp_gr);
                // The next line starts a fixed row below this line's Y, whatever the font size.
                verticalPosition = (int)(aPoint.Y + INTERAX_ROW);
                prevText = temp;
                temp = text.IndexOf("<h",temp);
            }
           
        }

        /// <summary>
        /// Adds the whole raw text, tags included, as one line at (10,10). It uses FontText's
        /// family, the size of the control's Font property and the ForeColor name. It appends after
        /// any lines ParseText already added.
        /// </summary>
        private void SetNoFormattedText()
        {
            GRAPH_PLUS temp_gr;
            temp_gr = new GRAPH_PLUS();
            GraphicsPath tempPath = new GraphicsPath();
            tempPath.AddString(mText, FontText.FontFamily,(int)FontStyle.Regular, this.Font.Size, new Point(10, 10), StringFormat.GenericDefault);

            temp_gr.graph = tempPath;
            temp_gr.color =   this.ForeColor.Name;
            iGrPathList.Add(temp_gr);
        }

        /// <summary>
        /// Measures a string's drawn width without the padding MeasureString adds. The text plus a
        /// "|" is drawn on a 32x1 white bitmap, placed so its measured width ends at x 32, along
        /// the row through the middle of the text. The scan then walks left from column 31 and
        /// lowers width by one per column until it meets a non-white pixel; that column counts too.
        /// For example, a measured width of 40 with the first dark pixel at column 29 returns 37.
        /// </summary>
        public static int MeasureDisplayStringWidth(Graphics graphics, string text,   Font font)
        {
          
            Bitmap bmp = new Bitmap(32, 1, graphics);
            SizeF measured = graphics.MeasureString(text, font);
            Graphics g = Graphics.FromImage(bmp);
            int width = (int)measured.Width;
            if (g != null)
            {
                g.Clear(Color.White);
                // The negative Y puts the bitmap's single row halfway down the glyphs, where the
                // bar has dark pixels.
                g.DrawString(text + "|", font, Brushes.Black, 32-width,-font.Height / 2);
                
                for (int x = 31; x >=0; --x)
                {
                    width--;
                    if (bmp.GetPixel(x, 0).R != 0xff)
                        break;
                }
                g.Dispose();
            }
            bmp.Dispose();
            return width;
        }

        private PointF PointAlignForText(string stringa,  Font aFont)
        { 
           
            float ycalc = 0;
            float xcalc = 0;
            switch (mTextAlign)
            {
                case DXTEXT_ALIGN.V_CENTER_TOP:
                    {
                    }
                    break;
                case DXTEXT_ALIGN.V_CENTER_CENTER:
                    {
                    }
                    break;
                case DXTEXT_ALIGN.V_CENTER_BOTTOM:
                    {
                    }
                    break;
            }
            return new PointF(xcalc, ycalc);
        }

        /// <summary>
        /// Every tick moves all three current opacities by mStepAniOpacity toward their targets,
        /// stopping at them. The animation ends only when all three have reached their targets on
        /// the same tick, that is when stopConditions is 3.
        /// </summary>
        private void mTimerAni_Tick(object sender, EventArgs e)
        {
            // Branches on mTempAnimation, so calling StartAnimation with another kind while the
            // timer runs changes direction from the current values.
            switch (mTempAnimation)
            {
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_IN:
                    {
                        bool stopTimer = false;
                        int stopConditions = 0;
                        // Each value climbs by the step but never past its target. For example, with
                        // a target of 95 and a step of 10, the value stops at 95.
                        if (mTempShineOpacity < mShineOpacity)
                            mTempShineOpacity = Math.Min(mTempShineOpacity + mStepAniOpacity, mShineOpacity);
                        else
                        {
                            stopTimer = true;
                            stopConditions++;
                        }
                        if (mTempTextEndOpacity < mTextEndOpacity)
                            mTempTextEndOpacity = Math.Min(mTempTextEndOpacity + mStepAniOpacity, mTextEndOpacity);
                        else
                        {
                            stopTimer = true;
                            stopConditions++;
                        }
                        if (this.mTempBackGroundOpacity < mBackGroundOpacity)
                            this.mTempBackGroundOpacity = Math.Min(this.mTempBackGroundOpacity + mStepAniOpacity, mBackGroundOpacity);
                        else
                        {
                            stopTimer = true;
                            stopConditions++;
                        }
                        // The first tick that finds all three values at target stops. For example,
                        // with targets 100, 200 and 100, a step of 10 and a start at 0, text
                        // reaches 200 on tick 20 and the timer stops on tick 21, a nominal 210 ms
                        // at 10 ms per tick.
                        if (!stopTimer || stopConditions < 3)
                            this.Invalidate(this.ClientRectangle);
                        else
                        {

                            // The timer stops before the end-open event is raised, so a handler
                            // that starts a new animation keeps its timer running.
                            mTimerAni.Stop();
                            mTimerAni.Enabled = false;

                            // After this the values stay at their targets until a fade-out or
                            // another fade-in starts.
                            EndedOpenAnimation();
                        }
                    }
                    break;
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_OUT:
                    {
                        bool stopTimer = false;
                        int stopConditions = 0;
                        // On the way down each value stops at 0. For example, a start of 95 with a
                        // step of 10 ends at 0, not -5, which OnPaint would pass to Color.FromArgb.
                        if (mTempShineOpacity > 0)
                            mTempShineOpacity = Math.Max(mTempShineOpacity - mStepAniOpacity, 0);
                        else
                        {
                            stopTimer = true;
                            stopConditions++;
                        }
                        //hide the text with the opacity
                        if (mTempTextEndOpacity > 0)
                            mTempTextEndOpacity = Math.Max(mTempTextEndOpacity - mStepAniOpacity, 0);
                        else
                        {
                            stopTimer = true;
                            stopConditions++;
                        }
                        if (this.mTempBackGroundOpacity > 0)
                        {
                            this.mTempBackGroundOpacity = Math.Max(this.mTempBackGroundOpacity - mStepAniOpacity, 0);
                            // Also repaints the content area each time the background opacity
                            // changes.
                            this.Invalidate(mRectContent);
                        }
                        else
                        {
                            stopTimer = true;
                            stopConditions++;
                        }

                        // All three values must be 0 before the panel is hidden and the after-click
                        // action runs.
                        if (!stopTimer || stopConditions < 3)
                            this.Invalidate(this.ClientRectangle);
                        else
                        {
                            // The timer stops before OnEndedOUTAnimation, which may dispose the
                            // control.
                            mTimerAni.Stop();
                            mTimerAni.Enabled = false;
                            this.OnEndedOUTAnimation();
                        }
                    }
                    break;
                case DXPANEL_ANIMATION.DXPANEL_ANIMATION_NOANIMATION:
                    {
                        // Keeps the current opacities at the targets on each tick. This branch
                        // never stops the timer.
                        mTempBackGroundOpacity = mBackGroundOpacity;
                        mTempShineOpacity = mShineOpacity;
                        mTempTextEndOpacity = mTextEndOpacity;
                    }
                    break;
            }
        }
        
        #region property set/get
        /// <summary>
        /// Style of the text in the panel
        /// </summary>     
        [Category("Layout"), DefaultValue(typeof(DXTEXT_ALIGN), "DXTEXT_ALIGN.CENTER")]
        public DXTEXT_ALIGN TextAlign
        {
            // Read when ParseText positions each line.
            get
            {
                return mTextAlign;
            }
            set
            {
                mTextAlign = value;
                this.Invalidate(mRectContent);
            }
        }

       
        /// <summary>
        /// Action to do when the panel is clicked
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(DXACTION_AFTER_CLICK), "DXACTION_AFTER_CLICK.DXACTION_AFTER_CLICK_NONE")]
        public DXACTION_AFTER_CLICK ActionAfterClick
        {
            // Applied only when a close ends in OnEndedOUTAnimation: after a fade-out or on a
            // press with NOANIMATION.
            get
            {
                return mActionAfterClick;
            }
            set
            {
                mActionAfterClick = value;
            }
        }


        /// <summary>
        /// Show a shine on the panel
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(bool), "true")]
        public bool ShowShine
        {
            get
            {
                return mShowShine;
            }
            set
            {
                mShowShine = value;
                this.Invalidate(mRectContent);
            }
        }

        /// <summary>
        /// Font of the text in the panel
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(Font),
        "System.Drawing.Font(Arial, 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))")]
        public Font FontText
        {
            get
            {
                return mFontText;
            }
            set
            {
                if (mFontText != value)
                {
                    mFontText = value;
                    // Repaints only once the window handle exists. ParseText does not read this
                    // font; only the unformatted fallback uses its family.
                    if (IsHandleCreated)
                        this.Invalidate(mRectContent);
                }
            }

        }

        /// <summary>
        /// Text to display inside the panel, tags are accepted also
        /// </summary>
        public String Text
        {
            get
            {
                return this.mText;
            }
            // Only stores and repaints. Call ParseText after setting Text, or the old lines keep
            // being drawn.
            set
            {
                mText = value;
                this.Invalidate(mRectContent);
            }
        }

        /// <summary>
        /// The color of the shine
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(Color), "Color.White")]
        public Color ShineColor
        {
            get
            {
                return mShineColor;
            }
            set
            {
                mShineColor = value;
                this.Invalidate(mRectContent);
            }
        }

        /// <summary>
        /// Opacity of the text
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int),"200")]
        public int TextOpacity
        {
            get
            {
                return mTextEndOpacity;
            }
            // Target for fade-in and NOANIMATION, not the alpha on screen now. A change shows only
            // when the next animation starts.
            set
            {
                mTextEndOpacity = value;
            }
        }

        /// <summary>
        /// Show the border of the panel
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(bool), "true")]
        public bool ShowBorder
        {
            get
            {
                return mShowBorder;
            }
            set
            {
                mShowBorder = value;
                this.Invalidate(mRectContent);
            }
        }

        /// <summary>
        /// Outer border color of the panel
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(Color), "Color.White")]
        public Color BorderOuter
        {
            get
            {
                return mBorderOuter;
            }
            set
            {
                mBorderOuter = value;
                this.Invalidate(mRectContent);
            }
        }

        /// <summary>
        /// Inner border color of the panel
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color BorderInner
        {
            get
            {
                return mBorderInner;
            }
            set
            {
                mBorderInner = value;
                this.Invalidate(mRectContent);
            }
        }

        /// <summary>
        /// Kind of animation when we have to show the Panel
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(DXPANEL_ANIMATION), "100")]
        public DXPANEL_ANIMATION Animation
        {
            get
            {
                return mAnimation;
            }
            // Decides what StartAnimation() runs and how OnMouseDown reacts.
            set
            {
                mAnimation = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Opacity of the shine
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int), "100")]
        public int ShineOpacity
        {
            get
            {
                return mShineOpacity;
            }
            // Target shine alpha. The shine gradient fades from this to a third of it. Used from
            // the next animation on.
            set
            {
                mShineOpacity = value;
            }
        }

        /// <summary>
        /// Opacity of the panel background
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int), "100")]
        public int BackGroundOpacity
        {
            get
            {
                return mBackGroundOpacity;
            }
            // Target background alpha, used from the next animation on.
            set
            {
                mBackGroundOpacity = value;
            }
        }

        /// <summary>
        /// Background color of the panel
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(Color), "Color.DarkGray")]
        public Color BackGround
        {
            get
            {
                return mBackGround;
            }
            // The background brush is made in each OnPaint, so a full Invalidate is enough. The
            // unused background pen keeps the colour it had at the last resize.
            set
            {
                mBackGround = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Style type of the panel, there are different predefined types.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(DXPANEL_STYLE), "DXPANEL_STYLE.DXPANEL_STYLE_UNDEFINED")]
        public DXPANEL_STYLE Style
        {
            get
            {
                return mStyle;
            }
            set
            {
                mStyle = value;
            }
        }
        #endregion

        #region modify property get set
        
        /// <summary>
        /// smoothing mode of the panel
        /// </summary>
        [Category("Layout")]
        [DefaultValue(typeof(SmoothingMode), "SmoothingMode.Default")]
        public SmoothingMode Smothing
        {
            get
            {
                return mSmothingMode;
            }
            // Applied to the Graphics at the start of each OnPaint.
            set
            {
                mSmothingMode = value;
                this.Invalidate(mRectContent);
            }
        }
        #endregion
        #region ANIMATION Delegattes
        /// <summary>
        /// The open-start event is raised when a fade-in or NOANIMATION start begins. The open-end
        /// event is raised when a fade-in completes; close-start is raised when a fade-out begins;
        /// close-end is raised by OnEndedOUTAnimation. All are raised on the UI thread.
        /// </summary>
        public delegate void OnStartOpenAnimation();
        public event OnStartOpenAnimation _OnStartOpenAnimation;
        public delegate void OnEndOpenAnimation();
        public event OnEndOpenAnimation _OnEndOpenAnimation;
        public delegate void OnStartCloseAnimation();
        public event OnStartCloseAnimation _OnStartCloseAnimation;
        public delegate void OnEndCloseAnimation();
        public event OnEndCloseAnimation _OnEndCloseAnimation;
        #endregion
        #region privateMember
        /// <summary>
        /// Created once and kept across resizes. Its Tick handler does all opacity changes.
        /// </summary>
        private Timer mTimerAni;
        private int mTempBackOpacity;

        private Graphics mGraphics;
        private GraphicsPath mPath;
        private GraphicsPath mPathInner;
        private GraphicsPath mPathText;
        private Pen mPenBorder;
        private Pen mPenInner;
        private Pen mPenBack;
        private SmoothingMode mSmothingMode;
        private DXPANEL_ANIMATION mAnimation;
        private DXPANEL_ANIMATION mTempAnimation;
        /// <summary>
        /// Current alpha values painted by OnPaint. Fade-in and fade-out move them between 0 and
        /// the matching targets.
        /// </summary>
        private int mTempBackGroundOpacity;
        private int mTempShineOpacity;

        private int mTempTextEndOpacity;
        /// <summary>
        /// After InitializeComponent this is the inner rectangle, 3 pixels in from each client
        /// edge. For example, a 200x100 client gives (3,3,194,94).
        /// </summary>
        private Rectangle mRectContent;
        /// <summary>
        /// Parsed text lines in drawing order. InitializeComponent replaces the list and ParseText
        /// refills it.
        /// </summary>
        private List<GRAPH_PLUS> iGrPathList;
        #endregion

    }
}
