/*
 * Holds the texts, colours and animation state of one row in a custom list box, and drives up to
 * three WinForms timers that change that state over time. A fade timer ramps a button opacity up
 * or down. A scroller timer either fills a progress value across the row or moves a repeating
 * marquee rectangle, and can rewrite the fourth text as elapsed/total time. A meter timer counts a
 * meter value down toward zero. The scroller and meter ticks invalidate only the item's rectangle
 * on the stored list box, so the owner's paint code must read these properties back on each
 * repaint. StartScroller expects ItemRect, ScrollerMode and DurationScrolling to be set first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace Parsifal.GUI
{
    /// <summary>
    /// One list row: its display texts, its colours, and the animation state the owner reads while
    /// painting.
    /// </summary>
    class dxListBoxItem
    {
        #region "DECLARE"

        /// <summary>
        /// States of the fade timer; only IN and OUT change the opacity, STOP makes a tick do
        /// nothing.
        /// </summary>
        public enum DXLISTBOX_ITEM_FADE_STATE
        {
            DXLISTBOX_ITEM_FADE_IN = 1,
            DXLISTBOX_ITEM_FADE_OUT = 2,
            DXLISTBOX_ITEM_FADE_STOP = 3

        }

        /// <summary>
        /// STEPUP has no branch in StartScroller or the tick, so it just uses whatever StartValue,
        /// EndValue and StepUpNext were assigned.
        /// </summary>
        public enum DXLISTBOX_ITEM_SCROLL_MODE
        {
            DXLISTBOX_ITEM_SCROLL_MODE_STEPUP = 0,
            DXLISTBOX_ITEM_SCROLL_MODE_DURATION = 1,
            DXLISTBOX_ITEM_SCROLL_MODE_UNDETERMINATE = 2,

        }

        /// <summary>
        /// The vertical mode swaps the meter's width and height when drawing.
        /// </summary>
        public enum DXLISTBOX_ITEM_METER_MODE
        {
            DXLISTBOX_ITEM_METER_HORIZONTAL = 0,
            DXLISTBOX_ITEM_METER_VERTICAL

        }
        private int mIndex;
        /// <summary>
        /// Bounds of the fade, shared by the fade-in and fade-out branches of time_Tick.
        /// </summary>
        private const int DXLISTBOX_START_FADE = 0;
        private const int DXLISTBOX_END_FADE = 100;
        /// <summary>
        /// Starts in STOP, so the fade timer does nothing until StartAnimation switches it to
        /// fade-in.
        /// </summary>
        private DXLISTBOX_ITEM_FADE_STATE mButtonInFadeState = DXLISTBOX_ITEM_FADE_STATE.DXLISTBOX_ITEM_FADE_STOP;
        /// <summary>
        /// Fade-in can overshoot the 100 bound: 0, 40, 80, 120 and then stop, because the check
        /// happens before the add.
        /// </summary>
        private int mButtonOpacity = 0;
        private Timer time;
        private string mFirstText = "";
        private string mSecondText = "";
        private string mThirdString = "";
        private float mOpacity = 127;
        private Color mBackGroundColor = SystemColors.InactiveCaption;

        private const int START_VALUE = 0;
        private const int END_VALUE = 100;
        /// <summary>
        /// This constant of 10 serves three roles: the marquee step in pixels, the two-digit
        /// padding threshold in CalculateTimeFromSeconds, and the meter timer interval in
        /// milliseconds.
        /// </summary>
        private const int STEP_UP_NEXT = 10;

        private bool mScrollerActivate = false;
        private float mStartValue = START_VALUE;
        private float mEndValue = END_VALUE;
        private float mStepUpNext = STEP_UP_NEXT;
        /// <summary>
        /// Progress of the scroller, compared against mEndValue on every scroller tick to decide
        /// when to stop.
        /// </summary>
        private float mScrollerValue = 0;
        private RectangleF mRectScroller;
        private Color mScrollerColor = Color.Orange;
        private Timer mTimerScroller;

        // config...
        private int mIntervalTimerScroller = 1000;
        private int mScrollerOpacity = 100;
        private ListBox mListbox;
        private bool mIsInScrolling = false;

        private Point mPointForScroller = new Point();

        /// <summary>
        /// Total run time in seconds; each scroller tick in duration mode counts as one second.
        /// </summary>
        private int mDurationScrolling = 0;

        /// <summary>
        /// Starts at 1, so the first tick in duration mode shows 2 seconds elapsed.
        /// </summary>
        private int mTimeElapsedFromStarted = 1; // Aggiorna la label con il tempo trascorso
        private DXLISTBOX_ITEM_SCROLL_MODE mScrollerMode = DXLISTBOX_ITEM_SCROLL_MODE.DXLISTBOX_ITEM_SCROLL_MODE_DURATION;
        /// <summary>
        /// Row bounds in list-box coordinates; they size the step, the marquee and the invalidated
        /// area, so they must be set before StartScroller.
        /// </summary>
        private Rectangle mItemRect;
        private bool mCustomRect = false;
        private string mForthText;

        private bool mIsHover = false;

        private bool mShowMeterBar = false;
        /// <summary>
        /// When false, the scroller ticks leave ForthText untouched and only advance the bar.
        /// </summary>
        private bool mIncrementElapsedTime = false;
        // variabili dedicate al ProgressMeter
        private DXLISTBOX_ITEM_METER_MODE mMeterMode = DXLISTBOX_ITEM_METER_MODE.DXLISTBOX_ITEM_METER_HORIZONTAL;
        private Timer mTimerRunningMeter;
        /// <summary>
        /// Percentage from 0 to 100 used by DrawMeterBar; the meter timer counts it down by 5 per
        /// tick.
        /// </summary>
        private int mMeterValue = 0;
        private Color mMeterBordColor = System.Drawing.Color.Black;
        private Color mMeterBarColor = System.Drawing.Color.Green;
        /// <summary>
        /// Offset of the meter from the item's top-left corner, in pixels.
        /// </summary>
        private Point mLocationMeter = new Point(34, 4);
        private Size mSizeMeter = new Size(45, 5);

        #endregion

        /// <summary>
        /// Keeps the list box reference so the timer ticks can invalidate this row. Both timers are
        /// created here but left stopped. The scroller interval is assigned later, in
        /// StartScroller.
        /// </summary>
        public dxListBoxItem(string aFirst, string aSecond, string aThirdString, string aForthItem, ref dxListboxEx aListBox)
        {
            mListbox = aListBox;
            mTimerScroller = new Timer();
            mTimerScroller.Tick += new EventHandler(mTimerScroller_Tick);
            mTimeElapsedFromStarted = 1;
            time = new Timer();
            time.Interval = 1;
            time.Enabled = false;
            time.Tick += new EventHandler(time_Tick);
            mFirstText = aFirst;
            mSecondText = aSecond;
            mThirdString = aThirdString;
            mForthText = aForthItem;
        }

        /// <summary>
        /// Each tick moves the opacity one step toward the target, and stops the timer once the
        /// bound is reached or passed. The tick does not repaint, so the owner must redraw itself
        /// to show ButtonOpacity.
        /// </summary>
        private void time_Tick(object sender, EventArgs e)
        {
            switch (mButtonInFadeState)
            {                                
                case DXLISTBOX_ITEM_FADE_STATE.DXLISTBOX_ITEM_FADE_IN:

                    if (mButtonOpacity < DXLISTBOX_END_FADE)
                    {
                        mButtonOpacity += 40;
                    }
                    else
                    {
                        time.Enabled = false;
                        time.Stop();                        
                        mButtonInFadeState = DXLISTBOX_ITEM_FADE_STATE.DXLISTBOX_ITEM_FADE_STOP;
                    }
                    break;
                case DXLISTBOX_ITEM_FADE_STATE.DXLISTBOX_ITEM_FADE_OUT:

                    // Fade-out uses steps of 20, half the fade-in step; from 120 it reaches 0
                    // after six ticks.
                    if (mButtonOpacity > DXLISTBOX_START_FADE)
                    {
                        mButtonOpacity -= 20;
                    }
                    else
                    {
                        time.Enabled = false;
                        time.Stop();
                        mButtonInFadeState = DXLISTBOX_ITEM_FADE_STATE.DXLISTBOX_ITEM_FADE_STOP;
                    }
                    break;

                case DXLISTBOX_ITEM_FADE_STATE.DXLISTBOX_ITEM_FADE_STOP:

                    break;
            }
        }

        public int Index
        {
            get { return mIndex; }
            set { mIndex = value; }
        }

        public string FirstText
        {
            get { return mFirstText; }
            set { mFirstText = value; }
        }

        public string SecondText
        {
            get { return mSecondText; }
            set { mSecondText = value; }
        }

        public override string ToString()
        {
            return mFirstText;
        }

        public int ButtonOpacity
        {
            get { return mButtonOpacity; }

        }

        /// <summary>
        /// Always resets the opacity to 0 first, so restarting in the middle of a fade jumps back
        /// to fully transparent.
        /// </summary>
        public void StartAnimation()
        {
            mButtonOpacity = DXLISTBOX_START_FADE;
            mButtonInFadeState = DXLISTBOX_ITEM_FADE_STATE.DXLISTBOX_ITEM_FADE_IN;
            time.Enabled = true;
            time.Start();

        }
        
        public DXLISTBOX_ITEM_FADE_STATE StateAni
        {
            get { return mButtonInFadeState; }
        }

        public string ThirdText
        {
            get { return mThirdString;}
            set {mThirdString = value;}

        }

        public float Opacity
        {
            get {return mOpacity;}
            set{mOpacity = value;}
        }

        public Color BackgroundColor
        {
            get{return mBackGroundColor;}
            set {mBackGroundColor = value;}
        }

        public bool ScrollerActivate
        {
            get { return mScrollerActivate; }
            set { mScrollerActivate = value; }
        }

        public float EndValue
        {
            get { return mEndValue; }
            set { mEndValue = value; }
        }

        public float StartValue
        {
            get { return mStartValue; }
            set { mStartValue = value; }
        }

        public float StepUpNext
        {
            get { return mStepUpNext; }
            set { mStepUpNext = value; }
        }

        public float ScrollerValue
        {
            get { return mScrollerValue; }
            set { mScrollerValue = value; }
        }

        public RectangleF ScrollerRect
        {
            get { return mRectScroller; }
            set { mRectScroller = value;}
        }

        public Color ScrollerColor
        {
            get { return mScrollerColor; }
            set { mScrollerColor = value;}
        }

        /// <summary>
        /// The scroller value is seeded from StartValue before the mode switch. Duration mode then
        /// rewrites StartValue, EndValue and StepUpNext from the row width. For example, a width of
        /// 300 and a duration of 60 give a step of 5 per 1-second tick, so the bar reaches 300
        /// after 60 ticks.
        /// </summary>
        public void StartScroller()
        {            
            try
            {                
                if (mScrollerActivate == false)
                {
                    ScrollerActivate = true;                    
                }
                mIsInScrolling = true;
                mTimerScroller.Interval = mIntervalTimerScroller;
                mTimerScroller.Enabled = true;
                mScrollerValue = mStartValue;
                switch (mScrollerMode)
                {
                    case DXLISTBOX_ITEM_SCROLL_MODE.DXLISTBOX_ITEM_SCROLL_MODE_DURATION:
                        mTimerScroller.Interval = 1000;
                        
                        if (mDurationScrolling < 0)
                        {
                            throw new Exception("Il parametro duration non è stato impostato...");
                        }

                        // Float division, so a zero duration does not throw here; only a negative
                        // duration is rejected above.
                        float _Step = (float) mItemRect.Width / (float) mDurationScrolling;
                        
                        mStartValue = 0;
                        mEndValue = mItemRect.Width;
                        mStepUpNext = _Step;
                        if (_Step <= 0)
                        {
                            throw new Exception("Errore nel calcolo dello step...controllare che sia stato passato il parametro itemRect");
                        }
                        break;
                    
                    case DXLISTBOX_ITEM_SCROLL_MODE.DXLISTBOX_ITEM_SCROLL_MODE_UNDETERMINATE:
                        mIntervalTimerScroller = 1000;
                        if (mDurationScrolling < 0)
                        {
                            throw new Exception("Il parametro duration non è stato impostato...");
                        }
                        // Marks the marquee as using its own rectangle, which starts as the whole
                        // item rect and is reshaped on each tick.
                        mCustomRect = true;
                        mRectScroller = mItemRect;                     
                        break;
                }
                // start the timer...
                mTimerScroller.Start();
            }
            catch (Exception e)
            {
                // Rewraps every failure as a plain Exception and keeps only the inner message
                // text.
                throw new Exception("Errore nell'avviamento dello scroller...! Dettagli : " + e.Message );
            }    
        }

        /// <summary>
        /// Formats seconds as minutes.seconds with two-digit seconds. For example, 125 gives "2.05
        /// min", 7 gives "0.07 min" and 45 gives "0.45 min".
        /// </summary>
        private string CalculateTimeFromSeconds(int aSeconds)
        {
            string mTime;
            int _MinRemaining = aSeconds / 60;
            if (_MinRemaining >= 1)
            {
                int _Seconds = aSeconds % 60;
                mTime = _MinRemaining.ToString() + ".";
                if (_Seconds < STEP_UP_NEXT)
                {
                    mTime += "0" + _Seconds.ToString();
                }
                else
                {
                    mTime += _Seconds.ToString();
                }
            }
            else
            {
                mTime = "0.";
                if (aSeconds >= 0 && aSeconds < STEP_UP_NEXT)
                {
                    mTime += "0";
                }
                mTime += aSeconds.ToString();
            }

            mTime += " min";
            return mTime;
        }

        /// <summary>
        /// Runs once per scroller interval. It first updates the time text when enabled. In
        /// undeterminate mode it then moves the marquee, and finally it either invalidates the row
        /// and advances the value or stops the scroller.
        /// </summary>
        public void mTimerScroller_Tick(object sender, EventArgs e)
        {
            // Update elapsed time
            if (mIncrementElapsedTime)
            {
                if (mScrollerMode == DXLISTBOX_ITEM_SCROLL_MODE.DXLISTBOX_ITEM_SCROLL_MODE_UNDETERMINATE)
                {
                    mTimeElapsedFromStarted++;
                }
                else
                {
                    // Duration mode caps the elapsed count at the total, so the text freezes at
                    // total/total, for example "1.30 min/1.30 min" for a duration of 90.
                    if (mTimeElapsedFromStarted < mDurationScrolling)
                    {
                        mTimeElapsedFromStarted++;
                    }
                }

                mForthText = CalculateTimeFromSeconds(mTimeElapsedFromStarted) + "/" + CalculateTimeFromSeconds(mDurationScrolling);
            }

            // Incremento lo scroller....
            switch (mScrollerMode)
            {
                case DXLISTBOX_ITEM_SCROLL_MODE.DXLISTBOX_ITEM_SCROLL_MODE_UNDETERMINATE:

                    // The marquee is a 10-pixel-wide block that moves 10 pixels per tick while X
                    // is inside the row, then wraps back to X = 0.
                    if ((int) mRectScroller.X < mItemRect.Width)
                    {                        
                        mRectScroller = new RectangleF(mRectScroller.X + STEP_UP_NEXT, 0, STEP_UP_NEXT, mItemRect.Height - 1);                    
                        // Each advancing tick resets the value to 10 and a wrap tick adds 10. With
                        // the defaults (step 10, end 100) the value stays between 20 and 40, so
                        // the marquee runs until StopScroller is called.
                        mScrollerValue = STEP_UP_NEXT;
                    }                    
                    else
                    {
                        mRectScroller = new RectangleF(0, 0, STEP_UP_NEXT, mItemRect.Height - 1);
                        mScrollerValue += STEP_UP_NEXT;                        
                    }
                    break;
            }

            if (mScrollerValue < mEndValue)
            {
                // Only the row's rectangle is repainted; the new value is added right after,
                // before the queued paint reads it.
                mListbox.Invalidate(mItemRect);
                mScrollerValue += mStepUpNext;
            }
            else
            {
                StopScroller();
            }
            
        }

        /// <summary>
        /// Leaves ScrollerValue and the rectangle as they are, so the last frame stays drawn.
        /// </summary>
        public void StopScroller()
        {
            mIsInScrolling = false;
            if (mTimerScroller != null)
            {
                mTimerScroller.Stop();
                mTimerScroller.Enabled = false;
            }
        }

        public bool IsInScrolling
        {
            get{return mIsInScrolling;}
        }

        public int IntervalTimerScroller
        {
            get { return mIntervalTimerScroller; }
            set { mIntervalTimerScroller = value; }
        }

        public int ScrollerOpacity
        {
            get { return mScrollerOpacity; }
            set { mScrollerOpacity = value; }
        }

        public Point PointForScroller
        {
            get { return mPointForScroller; }
            set { mPointForScroller = value; }
        }

        public int DurationScrolling
        {
            get { return mDurationScrolling; }
            set { mDurationScrolling = value; }
        }

        public DXLISTBOX_ITEM_SCROLL_MODE ScrollerMode
        {
            get {return mScrollerMode;}
            set {mScrollerMode = value;}
        }

        public Rectangle ItemRect
        {
            get { return mItemRect; }
            set { mItemRect = value; }
        }

        public bool CustomRect
        {
            get { return mCustomRect; }
            set { mCustomRect = value; }
        }

        public string ForthText
        {
            get { return mForthText;  }
            set { mForthText = value; }
        }

        public bool IsHover
        {
            get { return mIsHover; }
            set { mIsHover = value; }        
        }

        public int TimeElapsedFromStart
        {
            get { return mTimeElapsedFromStarted; }
            set { mTimeElapsedFromStarted = value; }                                
        }

        public bool IncrementElapsedTime
        {
            get { return mIncrementElapsedTime; }
            set { mIncrementElapsedTime = value; }        
        }

        public bool ShowMeterBar
        {
            get { return mShowMeterBar; }
            set { mShowMeterBar = value; }        
        }

        /// <summary>
        /// Draws the meter frame and a fill proportional to MeterValue, measured from the item's
        /// corner plus LocationMeter. For example, a width of 45 and a value of 60 give 45 * 60 /
        /// 100 = 27 pixels, truncated by integer division. A positive value also re-enables the
        /// meter timer, so this relies on StartMeterBar having created it.
        /// </summary>
        public void DrawMeterBar(Graphics g, Rectangle itemRect)
        {
            if (mShowMeterBar)
            {
                Rectangle _MeterRect = new Rectangle();
                Rectangle _ProgressMeterRect = new Rectangle();
                int nItemLeft = itemRect.X + mLocationMeter.X;
                int nItemTop = itemRect.Y + mLocationMeter.Y;

                switch (mMeterMode)
                {
                    case DXLISTBOX_ITEM_METER_MODE.DXLISTBOX_ITEM_METER_HORIZONTAL:

                        _MeterRect = new Rectangle(nItemLeft, nItemTop, mSizeMeter.Width, mSizeMeter.Height);
                        int _Measure = 0;
                        if (mMeterValue > 0)
                        {
                            mTimerRunningMeter.Enabled = true;
                            _Measure = (mSizeMeter.Width * mMeterValue) / 100;
                        }
                        _ProgressMeterRect = new Rectangle(nItemLeft, nItemTop, _Measure, mSizeMeter.Height);
                        
                        break;
                        
                    case DXLISTBOX_ITEM_METER_MODE.DXLISTBOX_ITEM_METER_VERTICAL:
                        // The vertical frame is SizeMeter.Height wide and SizeMeter.Width tall,
                        // and the fill grows downward from the top.
                        _MeterRect = new Rectangle(nItemLeft, nItemTop, mSizeMeter.Height, mSizeMeter.Width);                        
                        int nHeight = 0;
                        if (mMeterValue > 0)
                        {
                            mTimerRunningMeter.Enabled = true;
                            nHeight = (mSizeMeter.Width * mMeterValue) / 100;
                        }
                        _ProgressMeterRect = new Rectangle(nItemLeft, nItemTop, mSizeMeter.Height, nHeight);
                        break;
                }
                
               
                Pen pencil = new Pen(mMeterBordColor);
                Pen pencilColor = new Pen(mMeterBarColor);

                g.DrawRectangle(pencil, _MeterRect);
                // The fill uses the pen's brush in the bar colour; both pens are disposed right
                // after drawing.
                g.FillRectangle(pencilColor.Brush, _ProgressMeterRect);
                pencil.Dispose();
                pencilColor.Dispose();
            }
        }

        [System.ComponentModel.Category("Meter")]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.Drawing.Color), "Color.Black")]
        public Color MeterBordColor
        {
            get { return mMeterBordColor; }
            set { mMeterBordColor = value; }        
        }

        [System.ComponentModel.Category("Meter")]
        [System.ComponentModel.DefaultValueAttribute(typeof(System.Drawing.Color), "Color.Green")]
        public Color MeterBarColor
        {
            get { return mMeterBarColor; }
            set { mMeterBarColor = value; }        
        }

        [System.ComponentModel.Category("Meter")]
        [System.ComponentModel.DefaultValueAttribute(typeof(DXLISTBOX_ITEM_METER_MODE), "DXLISTBOX_ITEM_METER_MODE.DXLISTBOX_ITEM_METER_HORIZONTAL")]
        public DXLISTBOX_ITEM_METER_MODE MeterMode
        {
            get { return mMeterMode; }
            set { mMeterMode = value; }                    
        }

        /// <summary>
        /// Creates the meter timer only once. A second call while the timer exists only sets the
        /// show flag. The 10 ms interval comes from STEP_UP_NEXT.
        /// </summary>
        public void StartMeterBar()
        {
            mShowMeterBar = true;
            if (mTimerRunningMeter == null)
            {
                mTimerRunningMeter = new Timer();
                mTimerRunningMeter.Interval = STEP_UP_NEXT;
                mTimerRunningMeter.Enabled = true;
                mTimerRunningMeter.Tick += new EventHandler(mTimerRunningMeter_Tick);
                mTimerRunningMeter.Start();                
            }
        }

        /// <summary>
        /// Unhooks, disposes and clears the meter timer, so the next StartMeterBar builds a new
        /// one.
        /// </summary>
        public void StopMeterBar()
        {
            mShowMeterBar = false;
            if (mTimerRunningMeter != null)
            {
                mTimerRunningMeter.Enabled = false;
                mTimerRunningMeter.Tick -= new EventHandler(mTimerRunningMeter_Tick);
                mTimerRunningMeter.Stop();
                mTimerRunningMeter.Dispose();
                mTimerRunningMeter = null;
            }
        }

        /// <summary>
        /// Decays the meter by 5 per tick and repaints the row; from 60 it takes 12 ticks to reach
        /// 0. At zero or below it only disables the timer, and DrawMeterBar re-enables it when a
        /// new value is set.
        /// </summary>
        void mTimerRunningMeter_Tick(object sender, EventArgs a)
        {
            if (mMeterValue > 0)
            {
                mListbox.Invalidate(mItemRect);
                // A value that is not a multiple of 5 ends below zero, for example 3 becomes -2,
                // which draws as an empty bar.
                mMeterValue -= 5;
            }
            else
            {
                mTimerRunningMeter.Enabled = false;
            }
            
        }

        /// <summary>
        /// The setter neither clamps nor repaints; the new value appears at the next paint, and
        /// values above 100 draw past the frame.
        /// </summary>
        public int MeterValue
        {
            get { return mMeterValue; }
            set 
            { 
                mMeterValue = value;
            }
        }

        public Point LocationMeter
        {
            get { return mLocationMeter; }
            set { mLocationMeter = value; }
        }

        public Size SizeMeter
        {
            get { return mSizeMeter; }
            set { mSizeMeter = value; }
        }
    }
}
