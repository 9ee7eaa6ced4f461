/*
 * Writes throwaway media files for the tests into one folder under the system temp path. Mp3
 * repeats a single silent frame until the file reaches a length in seconds, and adds an ID3v2 tag
 * through TagLib only when an artist is given. Wav writes a fixed RIFF header followed by one
 * second of samples. Both overwrite any file of the same name and return its full path.
 */
using System;
using System.IO;

namespace Parsifal.Tests
{
    /// <summary>
    /// Makes the media files the tests add: silent MPEG-1 Layer III frames at 128 kbps, 44.1 kHz
    /// (with an ID3v2 tag written by TagLibSharp when an artist is given), and 16-bit WAV files.
    /// </summary>
    internal static class MediaFiles
    {
        public static string Folder()
        {
            string lFolder = Path.Combine(Path.GetTempPath(), "parsifal-tests");
            // CreateDirectory does nothing when the folder already exists, so every call returns
            // the same folder.
            Directory.CreateDirectory(lFolder);
            return lFolder;
        }

        public static string Mp3(string aName, int aSeconds, string aArtist = null, string aTitle = null, string aAlbum = "Album")
        {
            string lPath = Path.Combine(Folder(), aName);
            // The frame length is 144 × 128000 / 44100 = 417.96 rounded down, the size of an
            // unpadded frame; every byte after the 4-byte header stays zero.
            byte[] lFrame = new byte[417];
            lFrame[0] = 0xFF; lFrame[1] = 0xFB; lFrame[2] = 0x90; lFrame[3] = 0x00;
            using (FileStream lStream = File.Create(lPath))
            {
                // The frame count is the byte total for aSeconds divided by 417, plus one: 65 s
                // gives 1,040,000 / 417 = 2494, so 2495 frames. The product stays within int only
                // for aSeconds up to 16777.
                for (int i = 0; i < aSeconds * 128000 / 8 / lFrame.Length + 1; i++)
                {
                    lStream.Write(lFrame, 0, lFrame.Length);
                }
            }
            if (aArtist != null)
            {
                using (TagLib.File lFile = TagLib.File.Create(lPath))
                {
                    // Passing true creates an ID3v2 tag when the file has none, and Save writes it
                    // into the file.
                    TagLib.Tag lTag = lFile.GetTag(TagLib.TagTypes.Id3v2, true);
                    lTag.Performers = new string[] { aArtist };
                    lTag.Title = aTitle;
                    lTag.Album = aAlbum;
                    lFile.Save();
                }
            }
            return lPath;
        }

        /// <summary>
        /// One second of mono 16-bit samples at 8 kHz, all of them aSample.
        /// </summary>
        public static string Wav(string aName, short aSample)
        {
            string lPath = Path.Combine(Folder(), aName);
            using (BinaryWriter lWriter = new BinaryWriter(File.Create(lPath)))
            {
                int lCount = 8000;
                lWriter.Write(new char[] { 'R', 'I', 'F', 'F' });
                // The RIFF size counts the 36 header bytes after this field plus the data: 36 +
                // 16000 = 16036.
                lWriter.Write(36 + lCount * 2);
                lWriter.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                lWriter.Write(16);
                lWriter.Write((short)1);
                lWriter.Write((short)1);
                lWriter.Write(8000);
                lWriter.Write(16000);
                lWriter.Write((short)2);
                lWriter.Write((short)16);
                lWriter.Write(new char[] { 'd', 'a', 't', 'a' });
                lWriter.Write(lCount * 2);
                for (int i = 0; i < lCount; i++)
                {
                    lWriter.Write(i % 2 == 0 ? aSample : (short)-aSample);
                }
            }
            return lPath;
        }
    }
}
