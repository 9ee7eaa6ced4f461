/*
 * Gives each new item a fixed Index and GroupName, both taken from one counter shared by all
 * instances, so neither changes for the item's life. PlaylistCollection looks items up by these
 * two values. Every other field is a plain settable value that starts empty, zero or false, except
 * Type, which starts as PLI_FILE.
 */
using System;

namespace Parsifal
{
    /// <summary>
    /// One row of the playlist: a song file, a live slot, or an item that came from a peer. Each
    /// new item gets a unique Index and GroupName, so rows and encoder source groups can be
    /// matched to it before it joins the collection.
    /// </summary>
    public class PlaylistItem
    {
        public enum PLI_TYPE
        {
            PLI_FILE,
            PLI_LIVE,
            PLI_EXTERN
        }

        #region Members variables
        /// <summary>
        /// Shared by all instances and holding the last Index given out; starting at -1 makes the
        /// first item's Index 0 and its GroupName "GRUPPO_0".
        /// </summary>
        private static int mLastIndex = -1;

        private string mArtist;
        private string mSong;
        private string mDuration;
        private int mSeconds;
        private string mNickServer;
        private string mPhysicalPath;
        /// <summary>
        /// GroupName and Index are readonly and have no setters, so a lookup by either in
        /// PlaylistCollection keeps finding the same item.
        /// </summary>
        private readonly string mGroupName;
        private readonly int mIndex;
        private PLI_TYPE mType = PLI_TYPE.PLI_FILE;
        private bool mIsLocal = false;
        private bool mIsActive = false;
        #endregion

        #region Constructor
        public PlaylistItem()
        {
            // Interlocked.Increment returns the new value, so items built at the same time on
            // different threads still get distinct indexes (0, 1, 2, ... in the order the
            // increments happen).
            mIndex = System.Threading.Interlocked.Increment(ref mLastIndex);
            mGroupName = "GRUPPO_" + mIndex.ToString();
        }
        #endregion

        #region Properties
        public string Artist
        {
            get { return mArtist; }
            set { mArtist = value; }
        }
        public string Song
        {
            get { return mSong; }
            set { mSong = value; }
        }
        public string Duration
        {
            get { return mDuration; }
            set { mDuration = value; }
        }
        public int Seconds
        {
            get { return mSeconds; }
            set { mSeconds = value; }
        }
        public string NickServer
        {
            get { return mNickServer; }
            set { mNickServer = value; }
        }
        public string PhysicalPath
        {
            get { return mPhysicalPath; }
            set { mPhysicalPath = value; }
        }
        public string GroupName
        {
            get { return mGroupName; }
        }
        public int Index
        {
            get { return mIndex; }
        }
        public PLI_TYPE Type
        {
            get { return mType; }
            set { mType = value; }
        }
        public bool isLocal
        {
            get { return mIsLocal; }
            set { mIsLocal = value; }
        }
        public bool isActive
        {
            get { return mIsActive; }
            set { mIsActive = value; }
        }
        #endregion
    }
}
