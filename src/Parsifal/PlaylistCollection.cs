using System;
using System.Collections;

namespace Parsifal
{
    /// <summary>
    /// The playlist items in the order they were added. Items are found by their Index or by the
    /// name of their encoder source group.
    /// </summary>
    public class PlaylistCollection
    {
        #region Members variables
        private ArrayList iArray = new ArrayList();
        #endregion

        #region Properties
        public ArrayList Array
        {
            get { return iArray; }
        }
        #endregion

        #region Methods
        public void AddElementToCollection(PlaylistItem aItem)
        {
            iArray.Add(aItem);
        }

        /// <summary>
        /// Removes the item whose Index is aIndex; nothing happens when there is none.
        /// </summary>
        public void RemoveElementToCollection(int aIndex)
        {
            for (int i = 0; i < iArray.Count; i++)
            {
                if (((PlaylistItem)iArray[i]).Index == aIndex)
                {
                    iArray.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// The item of the encoder source group named aGroupName, or null when none. The group's
        /// position and input path are what the encoder reports with the name; the name alone
        /// identifies the item.
        /// </summary>
        public PlaylistItem GetPlaylistItem(short aIndex, string aGroupName, string aPath)
        {
            for (int i = 0; i < iArray.Count; i++)
            {
                PlaylistItem lItem = (PlaylistItem)iArray[i];
                if (lItem.GroupName == aGroupName)
                {
                    return lItem;
                }
            }
            return null;
        }
        #endregion
    }
}
