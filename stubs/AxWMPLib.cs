// Stand-in for AxWMPLib, the Windows Forms wrapper of the Windows Media Player control, which
// cannot be had here. Written from Parsifal's callers only (Form1.Designer, ManageMediaPlayer): a
// plain Control that keeps the current playlist and the current item and raises the player's
// events. It renders nothing and produces no sound.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    #region Event arguments and delegates
    public class _WMPOCXEvents_CurrentItemChangeEvent
    {
        public object pdispMedia;
        public _WMPOCXEvents_CurrentItemChangeEvent(object pdispMedia)
        {
            this.pdispMedia = pdispMedia;
        }
    }

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;
        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public class _WMPOCXEvents_PositionChangeEvent
    {
        public double oldPosition;
        public double newPosition;
        public _WMPOCXEvents_PositionChangeEvent(double oldPosition, double newPosition)
        {
            this.oldPosition = oldPosition;
            this.newPosition = newPosition;
        }
    }

    public class _WMPOCXEvents_MediaChangeEvent
    {
        public object item;
        public _WMPOCXEvents_MediaChangeEvent(object item)
        {
            this.item = item;
        }
    }

    public delegate void _WMPOCXEvents_CurrentItemChangeEventHandler(object sender, _WMPOCXEvents_CurrentItemChangeEvent e);
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
    public delegate void _WMPOCXEvents_PositionChangeEventHandler(object sender, _WMPOCXEvents_PositionChangeEvent e);
    public delegate void _WMPOCXEvents_MediaChangeEventHandler(object sender, _WMPOCXEvents_MediaChangeEvent e);
    #endregion

    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private Playlist iPlaylist = new Playlist();
        private readonly PlayerControls iControls;
        private IWMPMedia iCurrent;
        private string mURL = "";

        public event _WMPOCXEvents_CurrentItemChangeEventHandler CurrentItemChange;
        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
#pragma warning disable 0067 // never raised: a player that renders nothing has no position to move
        public event _WMPOCXEvents_PositionChangeEventHandler PositionChange;
#pragma warning restore 0067
        public event _WMPOCXEvents_MediaChangeEventHandler MediaChange;

        public AxWindowsMediaPlayer()
        {
            iControls = new PlayerControls(this);
        }

        #region Properties
        /// <summary>
        /// The designer's saved control state; the stand-in keeps it and never reads it (null is fine).
        /// </summary>
        [Browsable(false)]
        public AxHost.State OcxState { get; set; }

        /// <summary>
        /// Setting an address makes it the whole playlist, with it as the current item.
        /// </summary>
        [Browsable(false)]
        public string URL
        {
            get { return mURL; }
            // Windows Media Player, with its default autoStart setting, starts playing a URL as
            // soon as it is set; this stub only replaces the playlist and the current item and
            // raises no event.
            set
            {
                mURL = value;
                iPlaylist = new Playlist();
                iCurrent = newMedia(value);
                iPlaylist.appendItem(iCurrent);
            }
        }

        [Browsable(false)]
        public IWMPControls Ctlcontrols
        {
            get { return iControls; }
        }

        [Browsable(false)]
        public IWMPPlaylist currentPlaylist
        {
            get { return iPlaylist; }
        }
        #endregion

        public IWMPMedia newMedia(string aURL)
        {
            return new Media(aURL);
        }

        #region ISupportInitialize
        public void BeginInit()
        {
        }
        public void EndInit()
        {
        }
        #endregion

        #region Controls
        internal void Play()
        {
            if (iPlaylist.count == 0)
                return;
            if (iCurrent == null)
                iCurrent = iPlaylist[0];
            Raise(() => PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent((int)WMPPlayState.wmppsPlaying)));
            Raise(() => MediaChange?.Invoke(this, new _WMPOCXEvents_MediaChangeEvent(iCurrent)));
        }

        internal void Stop()
        {
            Raise(() => PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent((int)WMPPlayState.wmppsStopped)));
        }

        /// <summary>
        /// One step forward or back in the playlist, wrapping at both ends.
        /// </summary>
        internal void Step(int aStep)
        {
            int lCount = iPlaylist.count;
            if (lCount == 0)
                return;
            int lIndex = iPlaylist.IndexOf(iCurrent);
            if (lIndex < 0)
                lIndex = aStep > 0 ? -1 : 0;
            PlayItem(iPlaylist[(lIndex + aStep + lCount) % lCount]);
        }

        internal void PlayItem(IWMPMedia aItem)
        {
            // Windows Media Player's playItem starts playing the item and reports this through
            // PlayStateChange; this stub only changes the current item and raises
            // CurrentItemChange and MediaChange, with no PlayStateChange.
            iCurrent = aItem;
            Raise(() => CurrentItemChange?.Invoke(this, new _WMPOCXEvents_CurrentItemChangeEvent(iCurrent)));
            Raise(() => MediaChange?.Invoke(this, new _WMPOCXEvents_MediaChangeEvent(iCurrent)));
        }

        /// <summary>
        /// A failing handler does not break the control, as an ActiveX control ignores a failing sink.
        /// </summary>
        private static void Raise(Action aEvent)
        {
            try
            {
                aEvent();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AxWindowsMediaPlayer stand-in :: event handler failed :: " + e.Message);
            }
        }
        #endregion
    }

    #region Media, playlist and controls
    internal class Media : IWMPMedia
    {
        private readonly string mSourceURL;
        private readonly string mName;

        /// <summary>
        /// The name is the last part of the address without its extension ("" for no address).
        /// </summary>
        public Media(string aURL)
        {
            mSourceURL = aURL;
            mName = "";
            if (aURL != null)
            {
                mName = aURL.Substring(aURL.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
                int lDot = mName.LastIndexOf('.');
                if (lDot > 0)
                    mName = mName.Substring(0, lDot);
            }
        }
        public string sourceURL
        {
            get { return mSourceURL; }
        }
        public string name
        {
            get { return mName; }
        }
    }

    internal class Playlist : IWMPPlaylist
    {
        private readonly List<IWMPMedia> iItems = new List<IWMPMedia>();

        public int count
        {
            get { return iItems.Count; }
        }
        public IWMPMedia this[int aIndex]
        {
            get { return iItems[aIndex]; }
        }
        internal int IndexOf(IWMPMedia aItem)
        {
            return iItems.IndexOf(aItem);
        }
        public void appendItem(IWMPMedia aItem)
        {
            iItems.Add(aItem);
        }
        public void insertItem(int aIndex, IWMPMedia aItem)
        {
            iItems.Insert(aIndex, aItem);
        }
        public void removeItem(IWMPMedia aItem)
        {
            iItems.Remove(aItem);
        }
        /// <summary>
        /// The item at aOldIndex ends up at aNewIndex.
        /// </summary>
        public void moveItem(int aOldIndex, int aNewIndex)
        {
            IWMPMedia lItem = iItems[aOldIndex];
            iItems.RemoveAt(aOldIndex);
            iItems.Insert(aNewIndex, lItem);
        }
    }

    internal class PlayerControls : IWMPControls
    {
        private readonly AxWindowsMediaPlayer iPlayer;

        public PlayerControls(AxWindowsMediaPlayer aPlayer)
        {
            iPlayer = aPlayer;
        }
        public void play()
        {
            iPlayer.Play();
        }
        public void stop()
        {
            iPlayer.Stop();
        }
        public void next()
        {
            iPlayer.Step(1);
        }
        public void previous()
        {
            iPlayer.Step(-1);
        }
        public void playItem(IWMPMedia aItem)
        {
            iPlayer.PlayItem(aItem);
        }
    }
    #endregion
}
