using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CyroZa;

namespace Parsifal.GUI
{
    /// <summary>
    /// Owner-drawn list of dxListBoxItem rows: number, title, artist, optional third text and
    /// time, with normal/hover/selected colours, the row's own background colour, its scroller
    /// bar and meter. Rows carry an on-air button and an optional delete button, can be dragged
    /// to another place, and files dropped from outside are handed on with the row they land
    /// before. The control never removes a row by itself: it only raises its events.
    /// </summary>
    class dxListboxEx : ListBox
    {
        #region "DECLARE"

        /// <summary>
        /// Used by the owner form to decide which rows may be dropped on or deleted; the control
        /// only stores it.
        /// </summary>
        public enum DXLI_MODI_USO
        {
            DXLI_MODO_NORMALE,
            DXLI_MODO_CYROZA_PLAYLIST
        }

        /// <summary>
        /// While dragging only a separator marks the drop place; the rows move on the drop.
        /// </summary>
        public enum DXLISTBOXEX_TYPE_DRAGGING
        {
            DXLISTBOXEX_TYPE_DRAGGING_ONLY_SEPARATOR
        }

        /// <summary>
        /// The third text is drawn right-aligned at the bottom of the row.
        /// </summary>
        public enum DXLISTBOXEX_THIRD_TEXT_LAYOUT
        {
            DXLISTBOXEX_THIRD_TEXT_LAYOUT_RIGHT_BOTTOM
        }

        public enum STYLE_LISTBOX
        {
            BRALAZO_STYLE
        }

        public delegate void OnDeleteItem(dxListBoxItem aItem);
        public delegate void OnChangeOrderPlaylistItem(dxListBoxItem aDragged, dxListBoxItem aInFront);
        public delegate void OnLaunchErrorFromPlaylistItem(Exception aError);
        public delegate void OnLaunchOnAirItem(dxListBoxItem aItem);
        public delegate void OnDraggedFileFromExtern(object[] aFiles, int aIndexInFrontOf);

        /// <summary>
        /// Raised by the Delete key on the selected row and by a row's delete button.
        /// </summary>
        public event OnDeleteItem _OnDeleteItem;
        /// <summary>
        /// Raised after a dragged row has been moved. aInFront is the row that held the dragged
        /// row's new place before the move.
        /// </summary>
        public event OnChangeOrderPlaylistItem _OnChangeOrderPlaylistItem;
        /// <summary>
        /// Raised with any exception caught inside the control's own handlers.
        /// </summary>
        public event OnLaunchErrorFromPlaylistItem _OnLaunchErrorFromPlaylistItem;
        /// <summary>
        /// Raised by a row's on-air button.
        /// </summary>
        public event OnLaunchOnAirItem _OnLaunchOnAirItem;
        /// <summary>
        /// Raised when files are dropped from outside: aIndexInFrontOf is the row the drop lands
        /// before, -1 after the last row.
        /// </summary>
        public event OnDraggedFileFromExtern _OnDraggedFileFromExtern;

        private const int BUTTON_SIZE = 20;
        private const int BUTTON_MARGIN = 6;
        private const int BUTTON_OPACITY = 110;
        private const int TEXT_LEFT = 34;
        private const int NUMBER_LEFT = 6;

        private Color mBackItemColor = Color.LightGray;
        private Color mBackHoverItemColor = Color.WhiteSmoke;
        private Color mBackSelectedItemColor = Color.Orange;
        private Color mGlowItemColor = Color.White;
        private Color mGlowHoverItemColor = Color.White;
        private Color mGlowSelectedItemColor = Color.White;
        private Color mInnerBorderItemColor = Color.Black;
        private Color mInnerHoverItemColor = Color.Black;
        private Color mInnerSelectedItemColor = Color.Black;
        private Color mOuterBorderItemColor = Color.White;
        private Color mInnerBorderColor = Color.Black;
        private Color mOutBorderColor = Color.Black;
        private Color mDraggingSeparatorColor = Color.Red;
        private Color mDraggingSeparatorGlowColor = Color.White;

        private Color mFontColorSecondText = Color.Black;
        private Color mFontColorSelectedSecondText = Color.Black;
        private Color mFontColorThirdText = Color.Black;
        private Color mFontColorHoverThirdText = Color.Black;
        private Color mFontColorSelectedThirdText = Color.Black;
        private Color mFontColorForthText = Color.Black;
        private Color mFontColorHoverForthText = Color.Black;
        private Color mFontColorSelectedForthText = Color.Black;

        private Font mFontNumericItem = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font mFontSecondText = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font mFontThirdText = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font mFontForthText = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font mFontSeparatorText = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

        private DXLI_MODI_USO mModoDUsoListbox = DXLI_MODI_USO.DXLI_MODO_NORMALE;
        private DXLISTBOXEX_TYPE_DRAGGING mDraggingType = DXLISTBOXEX_TYPE_DRAGGING.DXLISTBOXEX_TYPE_DRAGGING_ONLY_SEPARATOR;
        private DXLISTBOXEX_THIRD_TEXT_LAYOUT mLayoutThirdText = DXLISTBOXEX_THIRD_TEXT_LAYOUT.DXLISTBOXEX_THIRD_TEXT_LAYOUT_RIGHT_BOTTOM;
        private STYLE_LISTBOX mStyleListBox = STYLE_LISTBOX.BRALAZO_STYLE;
        private SmoothingMode mSmothingMode = SmoothingMode.Default;

        private bool mDrawSelectionArea = true;
        private bool mShowDeleteButton = true;
        private bool mShowOnAirButton = false;
        private bool mShowSeparator = false;
        private bool mShowThirdText = true;
        private bool mPermitDragNDrop = false;
        private bool mIsDraggingFromExtern = false;
        private bool mRefreshByTimer = true;
        private bool mRightLimits = false;
        private int mMarginTop = 4;
        private int mLimitForBigItem = 0;

        // drag state: the row pressed with the left button, where it was pressed, and the row the
        // separator is drawn before (-1 after the last row) while mShowDropSeparator is set.
        private int mDragStartIndex = -1;
        private Point mDragStartPoint;
        private int mDropIndex = -1;
        private bool mShowDropSeparator = false;

        #endregion

        public dxListboxEx()
        {
            // The designer gives the list a transparent BackColor, which a ListBox refuses
            // without this style.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.DrawMode = DrawMode.OwnerDrawFixed;
            // The list keeps the size the designer gives it (the credits panel takes that size).
            this.IntegralHeight = false;
            SetItemHeight();
        }

        /// <summary>
        /// A row holds the title in the list's Font and the artist in FontSecondText under it,
        /// below MarginTop.
        /// </summary>
        private void SetItemHeight()
        {
            this.ItemHeight = mMarginTop + this.Font.Height + mFontSecondText.Height;
        }

        private void LaunchError(Exception aError)
        {
            if (_OnLaunchErrorFromPlaylistItem != null) { _OnLaunchErrorFromPlaylistItem(aError); }
        }

        #region Painting

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            SetItemHeight();
        }

        /// <summary>
        /// Keeps the selected row's ItemRect in step with its place, so a scroller started right
        /// after a selection (before any paint) knows the row's width.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            try
            {
                if (this.SelectedIndex != -1)
                {
                    ((dxListBoxItem)this.Items[this.SelectedIndex]).ItemRect = this.GetItemRectangle(this.SelectedIndex);
                }
            }
            catch (Exception xpt)
            {
                LaunchError(xpt);
            }
            base.OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// Draw order: body (state colour, then the row's own colour for a normal row), glow,
        /// scroller, borders, texts, meter, buttons, and the drop separator last.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            try
            {
                if (e.Index < 0 || e.Index >= this.Items.Count) return;

                Graphics g = e.Graphics;
                SmoothingMode lOldMode = g.SmoothingMode;
                g.SmoothingMode = mSmothingMode;

                dxListBoxItem lItem = (dxListBoxItem)this.Items[e.Index];
                Rectangle lBounds = e.Bounds;
                lItem.ItemRect = lBounds;

                bool lSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
                bool lHover = !lSelected && lItem.IsHover;

                Color lBack = mBackItemColor;
                Color lGlow = mGlowItemColor;
                Color lInner = mInnerBorderItemColor;
                Color lColorThird = mFontColorThirdText;
                Color lColorForth = mFontColorForthText;
                Color lColorSecond = mFontColorSecondText;
                if (lSelected)
                {
                    lBack = mBackSelectedItemColor;
                    lGlow = mGlowSelectedItemColor;
                    lInner = mInnerSelectedItemColor;
                    lColorSecond = mFontColorSelectedSecondText;
                    lColorThird = mFontColorSelectedThirdText;
                    lColorForth = mFontColorSelectedForthText;
                }
                else if (lHover)
                {
                    lBack = mBackHoverItemColor;
                    lGlow = mGlowHoverItemColor;
                    lInner = mInnerHoverItemColor;
                    lColorThird = mFontColorHoverThirdText;
                    lColorForth = mFontColorHoverForthText;
                }

                Rectangle lRect = new Rectangle(lBounds.X + 2, lBounds.Y + 1, lBounds.Width - 5, lBounds.Height - 3);
                int lAlpha = (int)lItem.Opacity;
                using (GraphicsPath lPath = dxPanel.CreateRoundRectangle(lRect, 4))
                {
                    using (Brush lBrush = new SolidBrush(Color.FromArgb(lAlpha, lBack)))
                    {
                        g.FillPath(lBrush, lPath);
                    }
                    // A normal row shows its own colour (orange for a live row).
                    if (!lSelected && !lHover)
                    {
                        using (Brush lBrush = new SolidBrush(Color.FromArgb(lAlpha, lItem.BackgroundColor)))
                        {
                            g.FillPath(lBrush, lPath);
                        }
                    }
                    DrawGlowItem(lRect, g, lGlow);

                    if (lItem.ScrollerActivate)
                    {
                        DrawScroller(g, lItem, lRect, lPath);
                    }

                    using (Pen lPen = new Pen(mOuterBorderItemColor))
                    {
                        g.DrawPath(lPen, lPath);
                    }
                }
                Rectangle lInnerRect = lRect;
                lInnerRect.Inflate(-1, -1);
                using (GraphicsPath lPathInner = dxPanel.CreateRoundRectangle(lInnerRect, 4))
                {
                    using (Pen lPen = new Pen(lInner))
                    {
                        g.DrawPath(lPen, lPathInner);
                    }
                }

                DrawTexts(g, lItem, e.Index, lBounds, lColorSecond, lColorThird, lColorForth);

                lItem.DrawMeterBar(g, lBounds);

                if (mShowOnAirButton)
                {
                    DrawOnAirButton(g, GetOnAirButtonRect(e.Index), lItem);
                }
                if (mShowDeleteButton)
                {
                    DrawDeleteButton(g, GetDeleteButtonRect(e.Index), lItem);
                }

                if (IsSeparatorRow(e.Index))
                {
                    int lY = (mDropIndex == e.Index) ? lBounds.Top : lBounds.Bottom - 1;
                    DrawDropSeparator(g, lBounds, lY);
                }

                if (mDrawSelectionArea)
                {
                    e.DrawFocusRectangle();
                }
                g.SmoothingMode = lOldMode;
            }
            catch (Exception xpt)
            {
                LaunchError(xpt);
            }
        }

        /// <summary>
        /// A duration scroller fills the row from the left up to ScrollerValue; an undeterminate
        /// one (CustomRect) draws the moving block of ScrollerRect, whose X is taken from the
        /// row's left edge.
        /// </summary>
        private void DrawScroller(Graphics g, dxListBoxItem aItem, Rectangle aRect, GraphicsPath aClip)
        {
            RectangleF lBar;
            if (aItem.CustomRect)
            {
                RectangleF lScroller = aItem.ScrollerRect;
                lBar = new RectangleF(aRect.X + lScroller.X, aRect.Y, lScroller.Width, aRect.Height);
            }
            else
            {
                lBar = new RectangleF(aRect.X, aRect.Y, Math.Min(aItem.ScrollerValue, aRect.Width), aRect.Height);
            }
            g.SetClip(aClip, CombineMode.Intersect);
            using (Brush lBrush = new SolidBrush(Color.FromArgb(aItem.ScrollerOpacity, aItem.ScrollerColor)))
            {
                g.FillRectangle(lBrush, lBar);
            }
            g.ResetClip();
        }

        /// <summary>
        /// Number at the left, title and artist after it, time at the top right and the third
        /// text (when shown) at the bottom right. With RightLimits the title and artist are cut
        /// with an ellipsis before the time and the buttons.
        /// </summary>
        private void DrawTexts(Graphics g, dxListBoxItem aItem, int aIndex, Rectangle aBounds, Color aColorSecond, Color aColorThird, Color aColorForth)
        {
            int lTop = aBounds.Top + mMarginTop;
            int lRight = aBounds.Right - BUTTON_MARGIN;
            if (mShowOnAirButton) lRight -= BUTTON_SIZE + BUTTON_MARGIN;
            if (mShowDeleteButton) lRight -= BUTTON_SIZE + BUTTON_MARGIN;

            using (Brush lBrush = new SolidBrush(this.ForeColor))
            {
                g.DrawString((aIndex + 1).ToString(), mFontNumericItem, lBrush, aBounds.Left + NUMBER_LEFT, lTop + 2);
            }

            string lForth = aItem.ForthText == null ? "" : aItem.ForthText;
            SizeF lForthSize = g.MeasureString(lForth, mFontForthText);
            using (Brush lBrush = new SolidBrush(aColorForth))
            {
                g.DrawString(lForth, mFontForthText, lBrush, lRight - lForthSize.Width, lTop + 2);
            }

            int lLeft = aBounds.Left + TEXT_LEFT;
            int lWidth = mRightLimits ? (int)(lRight - lForthSize.Width) - lLeft : aBounds.Right - lLeft;
            using (StringFormat lFormat = new StringFormat(StringFormatFlags.NoWrap))
            {
                lFormat.Trimming = StringTrimming.EllipsisCharacter;
                using (Brush lBrush = new SolidBrush(this.ForeColor))
                {
                    g.DrawString(aItem.FirstText, this.Font, lBrush, new RectangleF(lLeft, lTop, lWidth, this.Font.Height), lFormat);
                }
                int lSecondTop = lTop + this.Font.Height - 2;
                using (Brush lBrush = new SolidBrush(aColorSecond))
                {
                    g.DrawString(aItem.SecondText, mFontSecondText, lBrush, new RectangleF(lLeft, lSecondTop, lWidth, mFontSecondText.Height), lFormat);
                }
            }

            if (mShowThirdText)
            {
                string lThird = aItem.ThirdText == null ? "" : aItem.ThirdText;
                SizeF lThirdSize = g.MeasureString(lThird, mFontThirdText);
                using (Brush lBrush = new SolidBrush(aColorThird))
                {
                    g.DrawString(lThird, mFontThirdText, lBrush, lRight - lThirdSize.Width, aBounds.Bottom - lThirdSize.Height - 3);
                }
            }
        }

        /// <summary>
        /// Round orange button with a play mark. It is half transparent, and the hovered row's
        /// button grows more opaque with the row's ButtonOpacity fade.
        /// </summary>
        private void DrawOnAirButton(Graphics g, Rectangle aRect, dxListBoxItem aItem)
        {
            int lAlpha = BUTTON_OPACITY + (aItem.IsHover ? aItem.ButtonOpacity : 0);
            using (LinearGradientBrush lBrush = new LinearGradientBrush(aRect, Color.FromArgb(lAlpha, Color.Orange), Color.FromArgb(lAlpha, Color.OrangeRed), LinearGradientMode.Vertical))
            {
                g.FillEllipse(lBrush, aRect);
            }
            using (Pen lPen = new Pen(Color.FromArgb(lAlpha, Color.White)))
            {
                g.DrawEllipse(lPen, aRect);
            }
            PointF[] lPlay = new PointF[] {
                new PointF(aRect.X + aRect.Width * 0.38F, aRect.Y + aRect.Height * 0.28F),
                new PointF(aRect.X + aRect.Width * 0.74F, aRect.Y + aRect.Height * 0.5F),
                new PointF(aRect.X + aRect.Width * 0.38F, aRect.Y + aRect.Height * 0.72F) };
            using (Brush lBrush = new SolidBrush(Color.FromArgb(lAlpha, Color.White)))
            {
                g.FillPolygon(lBrush, lPlay);
            }
        }

        private void DrawDeleteButton(Graphics g, Rectangle aRect, dxListBoxItem aItem)
        {
            int lAlpha = BUTTON_OPACITY + (aItem.IsHover ? aItem.ButtonOpacity : 0);
            using (Brush lBrush = new SolidBrush(Color.FromArgb(lAlpha, Color.Gray)))
            {
                g.FillEllipse(lBrush, aRect);
            }
            using (Pen lPen = new Pen(Color.FromArgb(lAlpha, Color.White), 2F))
            {
                g.DrawEllipse(lPen, aRect);
                Rectangle lCross = aRect;
                lCross.Inflate(-6, -6);
                g.DrawLine(lPen, lCross.Left, lCross.Top, lCross.Right, lCross.Bottom);
                g.DrawLine(lPen, lCross.Left, lCross.Bottom, lCross.Right, lCross.Top);
            }
        }

        /// <summary>
        /// True when the drop separator belongs to this row: at its top edge when the drop lands
        /// before it, at the bottom edge of the last row when the drop lands after the last row.
        /// </summary>
        private bool IsSeparatorRow(int aIndex)
        {
            if (!mShowDropSeparator || !mShowSeparator) return false;
            return mDropIndex == aIndex || (mDropIndex == -1 && aIndex == this.Items.Count - 1);
        }

        private void DrawDropSeparator(Graphics g, Rectangle aBounds, int aY)
        {
            using (Pen lGlow = new Pen(Color.FromArgb(120, mDraggingSeparatorGlowColor), 5F))
            {
                g.DrawLine(lGlow, aBounds.Left + 2, aY, aBounds.Right - 3, aY);
            }
            using (Pen lPen = new Pen(mDraggingSeparatorColor, 2F))
            {
                g.DrawLine(lPen, aBounds.Left + 2, aY, aBounds.Right - 3, aY);
            }
        }

        /// <summary>
        /// The list's own two borders are drawn over the items once the list has painted.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            const int WM_PAINT = 0x000F;
            if (m.Msg == WM_PAINT)
            {
                try
                {
                    using (Graphics g = this.CreateGraphics())
                    {
                        Rectangle lRect = this.ClientRectangle;
                        lRect.Width -= 1;
                        lRect.Height -= 1;
                        using (Pen lPen = new Pen(mOutBorderColor))
                        {
                            g.DrawRectangle(lPen, lRect);
                        }
                        lRect.Inflate(-1, -1);
                        using (Pen lPen = new Pen(mInnerBorderColor))
                        {
                            g.DrawRectangle(lPen, lRect);
                        }
                    }
                }
                catch (Exception xpt)
                {
                    LaunchError(xpt);
                }
            }
        }

        private void DrawGlowItem(Rectangle rect, Graphics g, Color aColor)
        {
            using (GraphicsPath shinePath = dxPanel.CreateRoundRectangle(rect, 4))
            {
                g.SetClip(shinePath, CombineMode.Intersect);
                using (GraphicsPath bottomPath = dxPanel.CreateBottomRadialPath(rect))
                {
                    using (PathGradientBrush bBrush = new PathGradientBrush(bottomPath))
                    {
                        int centerOpacity = 60;
                        bBrush.CenterColor = Color.FromArgb(centerOpacity, aColor);
                        bBrush.SurroundColors = new Color[] { Color.FromArgb(0, aColor) };
                        g.FillPath(bBrush, bottomPath);
                    }
                }
                g.ResetClip();
            }
        }

        #endregion

        #region Buttons, keys and hover

        /// <summary>
        /// The on-air button sits at the right end of the row, centred in its height.
        /// </summary>
        internal Rectangle GetOnAirButtonRect(int aIndex)
        {
            Rectangle lRow = this.GetItemRectangle(aIndex);
            return new Rectangle(lRow.Right - BUTTON_MARGIN - BUTTON_SIZE, lRow.Top + (lRow.Height - BUTTON_SIZE) / 2, BUTTON_SIZE, BUTTON_SIZE);
        }

        /// <summary>
        /// The delete button sits left of the on-air button, or in its place when that is hidden.
        /// </summary>
        internal Rectangle GetDeleteButtonRect(int aIndex)
        {
            Rectangle lRect = GetOnAirButtonRect(aIndex);
            if (mShowOnAirButton)
            {
                lRect.X -= BUTTON_SIZE + BUTTON_MARGIN;
            }
            return lRect;
        }

        /// <summary>
        /// A click on a shown row button raises its event for that row. Returns true when a button
        /// was hit, so the press does not start a drag.
        /// </summary>
        internal bool ClickButtonAt(Point aClientPoint)
        {
            int lIndex = this.IndexFromPoint(aClientPoint);
            if (lIndex == ListBox.NoMatches) return false;

            dxListBoxItem lItem = (dxListBoxItem)this.Items[lIndex];
            if (mShowOnAirButton && GetOnAirButtonRect(lIndex).Contains(aClientPoint))
            {
                if (_OnLaunchOnAirItem != null) { _OnLaunchOnAirItem(lItem); }
                return true;
            }
            if (mShowDeleteButton && GetDeleteButtonRect(lIndex).Contains(aClientPoint))
            {
                if (_OnDeleteItem != null) { _OnDeleteItem(lItem); }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raises _OnDeleteItem for the selected row; the owner decides whether it goes.
        /// </summary>
        internal void DeleteSelectedItem()
        {
            if (this.SelectedIndex != -1 && _OnDeleteItem != null)
            {
                _OnDeleteItem((dxListBoxItem)this.SelectedItem);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    DeleteSelectedItem();
                }
            }
            catch (Exception xpt)
            {
                LaunchError(xpt);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            try
            {
                mDragStartIndex = -1;
                if (e.Button == MouseButtons.Left && !ClickButtonAt(e.Location))
                {
                    mDragStartIndex = this.IndexFromPoint(e.Location);
                    mDragStartPoint = e.Location;
                }
            }
            catch (Exception xpt)
            {
                LaunchError(xpt);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mDragStartIndex = -1;
        }

        /// <summary>
        /// Tracks the hovered row (starting its button fade) and starts dragging the pressed row
        /// once the mouse has moved past the system drag size.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            try
            {
                SetHoverIndex(this.IndexFromPoint(e.Location));

                if (e.Button == MouseButtons.Left && mPermitDragNDrop && mDragStartIndex != -1)
                {
                    Size lDrag = SystemInformation.DragSize;
                    if (Math.Abs(e.X - mDragStartPoint.X) > lDrag.Width / 2 || Math.Abs(e.Y - mDragStartPoint.Y) > lDrag.Height / 2)
                    {
                        object lItem = this.Items[mDragStartIndex];
                        mDragStartIndex = -1;
                        this.DoDragDrop(lItem, DragDropEffects.Move);
                        HideDropSeparator();
                    }
                }
            }
            catch (Exception xpt)
            {
                LaunchError(xpt);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            try
            {
                SetHoverIndex(ListBox.NoMatches);
            }
            catch (Exception xpt)
            {
                LaunchError(xpt);
            }
        }

        /// <summary>
        /// Only the row at aIndex (none for NoMatches) is marked as hovered; a row that becomes
        /// hovered starts its button fade.
        /// </summary>
        private void SetHoverIndex(int aIndex)
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                dxListBoxItem lItem = (dxListBoxItem)this.Items[i];
                bool lHover = (i == aIndex);
                if (lItem.IsHover != lHover)
                {
                    lItem.IsHover = lHover;
                    if (lHover) lItem.StartAnimation();
                    this.Invalidate(this.GetItemRectangle(i));
                }
            }
            // The fade timer of the row does not repaint, so the hovered row is repainted on
            // every move.
            if (aIndex != ListBox.NoMatches)
            {
                this.Invalidate(this.GetItemRectangle(aIndex));
            }
        }

        #endregion

        #region Drag and drop

        /// <summary>
        /// The row a drop at this point lands before: the row under the point when the point is in
        /// its upper half, the next one when in its lower half; -1 after the last row (and in an
        /// empty list).
        /// </summary>
        internal int DropIndexFromPoint(Point aClientPoint)
        {
            int lY = Math.Max(aClientPoint.Y, 0);
            int lIndex = this.TopIndex + (lY + this.ItemHeight / 2) / this.ItemHeight;
            if (lIndex >= this.Items.Count) return -1;
            return lIndex;
        }

        /// <summary>
        /// Moves the row at aFrom so that it lands before the row at aInFrontOf (-1: after the
        /// last row), keeps the selected row selected and raises _OnChangeOrderPlaylistItem with
        /// the row that held the new place. A drop on the row's own place (before itself or
        /// before the next row) moves nothing and returns false.
        /// </summary>
        internal bool MoveItem(int aFrom, int aInFrontOf)
        {
            int lTo;
            if (aInFrontOf == -1)
            {
                lTo = this.Items.Count - 1;
            }
            else if (aInFrontOf > aFrom)
            {
                lTo = aInFrontOf - 1;
            }
            else
            {
                lTo = aInFrontOf;
            }
            if (lTo == aFrom) return false;

            dxListBoxItem lDragged = (dxListBoxItem)this.Items[aFrom];
            dxListBoxItem lInFront = (dxListBoxItem)this.Items[lTo];
            object lSelected = this.SelectedItem;

            this.BeginUpdate();
            this.Items.RemoveAt(aFrom);
            this.Items.Insert(lTo, lDragged);
            this.EndUpdate();
            if (lSelected != null)
            {
                this.SelectedItem = lSelected;
            }

            if (_OnChangeOrderPlaylistItem != null) { _OnChangeOrderPlaylistItem(lDragged, lInFront); }
            return true;
        }

        /// <summary>
        /// A drop at this client point: a row of this list is moved there, files from outside are
        /// handed on with the row they land before.
        /// </summary>
        internal void DropData(IDataObject aData, Point aClientPoint)
        {
            int lInFrontOf = DropIndexFromPoint(aClientPoint);
            HideDropSeparator();
            if (aData.GetDataPresent(typeof(dxListBoxItem)))
            {
                dxListBoxItem lDragged = (dxListBoxItem)aData.GetData(typeof(dxListBoxItem));
                MoveItem(this.Items.IndexOf(lDragged), lInFrontOf);
            }
            else if (aData.GetDataPresent(DataFormats.FileDrop))
            {
                object[] lFiles = (object[])aData.GetData(DataFormats.FileDrop);
                if (_OnDraggedFileFromExtern != null) { _OnDraggedFileFromExtern(lFiles, lInFrontOf); }
            }
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            DragOverList(drgevent);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            DragOverList(drgevent);
        }

        /// <summary>
        /// Accepts a row of this list (move) or files from outside (copy) and places the
        /// separator where the drop would land.
        /// </summary>
        private void DragOverList(DragEventArgs drgevent)
        {
            try
            {
                drgevent.Effect = DragDropEffects.None;
                if (!mPermitDragNDrop) return;

                if (drgevent.Data.GetDataPresent(typeof(dxListBoxItem)))
                {
                    drgevent.Effect = DragDropEffects.Move;
                }
                else if (drgevent.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    drgevent.Effect = DragDropEffects.Copy;
                    mIsDraggingFromExtern = true;
                }
                else
                {
                    return;
                }

                int lDropIndex = DropIndexFromPoint(this.PointToClient(new Point(drgevent.X, drgevent.Y)));
                if (!mShowDropSeparator || lDropIndex != mDropIndex)
                {
                    mDropIndex = lDropIndex;
                    mShowDropSeparator = true;
                    this.Invalidate();
                }
            }
            catch (Exception xpt)
            {
                LaunchError(xpt);
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            HideDropSeparator();
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            try
            {
                DropData(drgevent.Data, this.PointToClient(new Point(drgevent.X, drgevent.Y)));
            }
            catch (Exception xpt)
            {
                LaunchError(xpt);
            }
        }

        private void HideDropSeparator()
        {
            mIsDraggingFromExtern = false;
            if (mShowDropSeparator)
            {
                mShowDropSeparator = false;
                this.Invalidate();
            }
        }

        #endregion

        #region property set/get

        [Category("Layout"), DefaultValue(typeof(Color), "Color.LightGray")]
        public Color BackItemColor
        {
            get { return mBackItemColor; }
            set { mBackItemColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.WhiteSmoke")]
        public Color BackHoverItemColor
        {
            get { return mBackHoverItemColor; }
            set { mBackHoverItemColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Orange")]
        public Color BackSelectedItemColor
        {
            get { return mBackSelectedItemColor; }
            set { mBackSelectedItemColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.White")]
        public Color GlowItemColor
        {
            get { return mGlowItemColor; }
            set { mGlowItemColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.White")]
        public Color GlowHoverItemColor
        {
            get { return mGlowHoverItemColor; }
            set { mGlowHoverItemColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.White")]
        public Color GlowSelectedItemColor
        {
            get { return mGlowSelectedItemColor; }
            set { mGlowSelectedItemColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color InnerBorderItemColor
        {
            get { return mInnerBorderItemColor; }
            set { mInnerBorderItemColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color InnerHoverItemColor
        {
            get { return mInnerHoverItemColor; }
            set { mInnerHoverItemColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color InnerSelectedItemColor
        {
            get { return mInnerSelectedItemColor; }
            set { mInnerSelectedItemColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.White")]
        public Color OuterBorderItemColor
        {
            get { return mOuterBorderItemColor; }
            set { mOuterBorderItemColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Inner border of the whole list.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color InnerBorderColor
        {
            get { return mInnerBorderColor; }
            set { mInnerBorderColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Outer border of the whole list.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color OutBorderColor
        {
            get { return mOutBorderColor; }
            set { mOutBorderColor = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Red")]
        public Color DraggingSeparatorColor
        {
            get { return mDraggingSeparatorColor; }
            set { mDraggingSeparatorColor = value; }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.White")]
        public Color DraggingSeparatorGlowColor
        {
            get { return mDraggingSeparatorGlowColor; }
            set { mDraggingSeparatorGlowColor = value; }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color FontColorSecondText
        {
            get { return mFontColorSecondText; }
            set { mFontColorSecondText = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color FontColorSelectedSecondText
        {
            get { return mFontColorSelectedSecondText; }
            set { mFontColorSelectedSecondText = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color FontColorThirdText
        {
            get { return mFontColorThirdText; }
            set { mFontColorThirdText = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color FontColorHoverThirdText
        {
            get { return mFontColorHoverThirdText; }
            set { mFontColorHoverThirdText = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color FontColorSelectedThirdText
        {
            get { return mFontColorSelectedThirdText; }
            set { mFontColorSelectedThirdText = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color FontColorForthText
        {
            get { return mFontColorForthText; }
            set { mFontColorForthText = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color FontColorHoverForthText
        {
            get { return mFontColorHoverForthText; }
            set { mFontColorHoverForthText = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(Color), "Color.Black")]
        public Color FontColorSelectedForthText
        {
            get { return mFontColorSelectedForthText; }
            set { mFontColorSelectedForthText = value; this.Invalidate(); }
        }

        [Category("Layout")]
        public Font FontNumericItem
        {
            get { return mFontNumericItem; }
            set { mFontNumericItem = value; this.Invalidate(); }
        }

        /// <summary>
        /// Font of the artist line; the row height follows it.
        /// </summary>
        [Category("Layout")]
        public Font FontSecondText
        {
            get { return mFontSecondText; }
            set { mFontSecondText = value; SetItemHeight(); this.Invalidate(); }
        }

        [Category("Layout")]
        public Font FontThirdText
        {
            get { return mFontThirdText; }
            set { mFontThirdText = value; this.Invalidate(); }
        }

        [Category("Layout")]
        public Font FontForthText
        {
            get { return mFontForthText; }
            set { mFontForthText = value; this.Invalidate(); }
        }

        /// <summary>
        /// Stored for the designer; the ONLY_SEPARATOR dragging type draws no text on the
        /// separator.
        /// </summary>
        [Category("Layout")]
        public Font FontSeparatorText
        {
            get { return mFontSeparatorText; }
            set { mFontSeparatorText = value; }
        }

        [Category("Layout"), DefaultValue(typeof(DXLI_MODI_USO), "DXLI_MODO_NORMALE")]
        public DXLI_MODI_USO ModoDUsoListbox
        {
            get { return mModoDUsoListbox; }
            set { mModoDUsoListbox = value; }
        }

        [Category("Layout"), DefaultValue(typeof(DXLISTBOXEX_TYPE_DRAGGING), "DXLISTBOXEX_TYPE_DRAGGING_ONLY_SEPARATOR")]
        public DXLISTBOXEX_TYPE_DRAGGING DraggingType
        {
            get { return mDraggingType; }
            set { mDraggingType = value; }
        }

        [Category("Layout"), DefaultValue(typeof(DXLISTBOXEX_THIRD_TEXT_LAYOUT), "DXLISTBOXEX_THIRD_TEXT_LAYOUT_RIGHT_BOTTOM")]
        public DXLISTBOXEX_THIRD_TEXT_LAYOUT LayoutThirdText
        {
            get { return mLayoutThirdText; }
            set { mLayoutThirdText = value; this.Invalidate(); }
        }

        /// <summary>
        /// Stored for the designer; BRALAZO_STYLE is the only look.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(STYLE_LISTBOX), "BRALAZO_STYLE")]
        public STYLE_LISTBOX SetStyleListBox
        {
            get { return mStyleListBox; }
            set { mStyleListBox = value; }
        }

        [Category("Layout"), DefaultValue(typeof(SmoothingMode), "SmoothingMode.Default")]
        public SmoothingMode SmothingMode
        {
            get { return mSmothingMode; }
            set { mSmothingMode = value; this.Invalidate(); }
        }

        /// <summary>
        /// Draws the system focus rectangle over the focused row.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(bool), "True")]
        public bool DrawSelectionArea
        {
            get { return mDrawSelectionArea; }
            set { mDrawSelectionArea = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(bool), "True")]
        public bool ShowDeleteButton
        {
            get { return mShowDeleteButton; }
            set { mShowDeleteButton = value; this.Invalidate(); }
        }

        [Category("Layout"), DefaultValue(typeof(bool), "False")]
        public bool ShowOnAirButton
        {
            get { return mShowOnAirButton; }
            set { mShowOnAirButton = value; this.Invalidate(); }
        }

        /// <summary>
        /// Draws the separator that marks the drop place while dragging.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(bool), "False")]
        public bool ShowSeparator
        {
            get { return mShowSeparator; }
            set { mShowSeparator = value; }
        }

        [Category("Layout"), DefaultValue(typeof(bool), "True")]
        public bool ShowThirdText
        {
            get { return mShowThirdText; }
            set { mShowThirdText = value; this.Invalidate(); }
        }

        /// <summary>
        /// Rows can be dragged to another place and files dropped from outside.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(bool), "False")]
        public bool PermitDragNDrop
        {
            get { return mPermitDragNDrop; }
            set { mPermitDragNDrop = value; }
        }

        /// <summary>
        /// True while files from outside are dragged over the list.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(bool), "False")]
        public bool isDraggingFromExtern
        {
            get { return mIsDraggingFromExtern; }
            set { mIsDraggingFromExtern = value; }
        }

        /// <summary>
        /// Stored for the designer; rows are repainted by their own timers and by the mouse.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(bool), "True")]
        public bool RefreshByTimer
        {
            get { return mRefreshByTimer; }
            set { mRefreshByTimer = value; }
        }

        /// <summary>
        /// Title and artist are cut with an ellipsis before the time and the buttons.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(bool), "False")]
        public bool RightLimits
        {
            get { return mRightLimits; }
            set { mRightLimits = value; this.Invalidate(); }
        }

        /// <summary>
        /// Space above the title inside a row; the row height follows it.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int), "4")]
        public int MarginTop
        {
            get { return mMarginTop; }
            set { mMarginTop = value; SetItemHeight(); this.Invalidate(); }
        }

        /// <summary>
        /// Stored for the designer; painting does not read it.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(int), "0")]
        public int LimitForBigItem
        {
            get { return mLimitForBigItem; }
            set { mLimitForBigItem = value; }
        }

        #endregion
    }
}
