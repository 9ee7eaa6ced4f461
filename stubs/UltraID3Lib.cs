// Replacement for HundredMilesSoftware.UltraID3Lib (an ID3 tag reader that is not served here),
// handing on to the NuGet package TagLibSharp. Only what ManagePlaylistServer.GetInfoOnID3Mp3 reads:
// the ID3v1 and ID3v2 tags' album, artist, title and comments ("" when the tag or the field is
// absent, never null) and the duration of the audio.
using System;
using System.IO;

namespace HundredMilesSoftware.UltraID3Lib
{
    public class UltraID3
    {
        private ID3v1Tag iID3v1Tag = new ID3v1Tag(null);
        private ID3v23Tag iID3v23Tag = new ID3v23Tag(null);
        private TimeSpan mDuration = TimeSpan.Zero;

        public ID3v1Tag ID3v1Tag
        {
            get { return iID3v1Tag; }
        }
        /// <summary>
        /// The file's ID3v2 tag, whatever its minor version.
        /// </summary>
        public ID3v23Tag ID3v23Tag
        {
            get { return iID3v23Tag; }
        }
        public TimeSpan Duration
        {
            get { return mDuration; }
        }

        /// <summary>
        /// A missing file throws. A file that TagLibSharp cannot read as media reads as a file
        /// without tags and without duration, so the caller falls back to the file name.
        /// </summary>
        public void Read(string aPath)
        {
            if (!File.Exists(aPath))
                throw new FileNotFoundException("UltraID3 :: file not found", aPath);

            iID3v1Tag = new ID3v1Tag(null);
            iID3v23Tag = new ID3v23Tag(null);
            mDuration = TimeSpan.Zero;
            TagLib.File lFile;
            try
            {
                lFile = TagLib.File.Create(aPath);
            }
            catch (Exception)
            {
                return;
            }
            using (lFile)
            {
                // TagLibSharp adds both ID3 tags (filled from the other one) to every mp3 it opens,
                // so only the tags that are on the disk are read.
                iID3v1Tag = new ID3v1Tag(TagOnDisk(lFile, TagLib.TagTypes.Id3v1));
                iID3v23Tag = new ID3v23Tag(TagOnDisk(lFile, TagLib.TagTypes.Id3v2));
                if (lFile.Properties != null)
                    mDuration = lFile.Properties.Duration;
            }
        }

        private static TagLib.Tag TagOnDisk(TagLib.File aFile, TagLib.TagTypes aType)
        {
            return (aFile.TagTypesOnDisk & aType) != 0 ? aFile.GetTag(aType) : null;
        }
    }

    public class ID3v1Tag : ID3Tag
    {
        internal ID3v1Tag(TagLib.Tag aTag) : base(aTag)
        {
        }
    }

    public class ID3v23Tag : ID3Tag
    {
        internal ID3v23Tag(TagLib.Tag aTag) : base(aTag)
        {
        }
    }

    /// <summary>
    /// The fields of one tag, "" when the tag (null) or the field is absent.
    /// </summary>
    public abstract class ID3Tag
    {
        private readonly string mAlbum;
        private readonly string mArtist;
        private readonly string mTitle;
        private readonly string mComments;

        internal ID3Tag(TagLib.Tag aTag)
        {
            mAlbum = aTag == null ? "" : aTag.Album ?? "";
            mArtist = aTag == null ? "" : aTag.JoinedPerformers ?? "";
            mTitle = aTag == null ? "" : aTag.Title ?? "";
            mComments = aTag == null ? "" : aTag.Comment ?? "";
        }

        public string Album
        {
            get { return mAlbum; }
        }
        public string Artist
        {
            get { return mArtist; }
        }
        public string Title
        {
            get { return mTitle; }
        }
        public string Comments
        {
            get { return mComments; }
        }
    }
}
