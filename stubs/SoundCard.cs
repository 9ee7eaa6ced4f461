// Stand-in for the sound card (a device), which cannot be had here: its capture device and the
// lines of the Windows mixer. ManageMixer and CyroZa.dxAudioEngine talk to the sound card only
// through this file.
// - CaptureDevice gives 16-bit PCM samples from the WAV file named by the environment variable
//   PARSIFAL_CAPTURE_WAV, starting again at its end; when the variable is not set it gives silence.
// - Mixer has the playback lines (Master, Wave, Microphone) or the recording lines (StereoMix,
//   Microphone). A line keeps its volume and prints each change on standard output as
//   "MIXER <Playback|Recording>/<line> <volume>", e.g. "MIXER Playback/Wave 5". Asking for a line
//   the mixer does not have throws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SoundCard
{
    public class CaptureDevice
    {
        public const string FILE_VARIABLE = "PARSIFAL_CAPTURE_WAV";

        private short[] mSamples = new short[0];
        private int mPosition = 0;

        public CaptureDevice()
        {
            string lPath = Environment.GetEnvironmentVariable(FILE_VARIABLE);
            if (string.IsNullOrEmpty(lPath))
            {
                return;
            }

            // RIFF chunks follow the 12-byte "RIFF....WAVE" header.
            byte[] lData = File.ReadAllBytes(lPath);
            for (int lPos = 12; lPos + 8 <= lData.Length; )
            {
                string lId = Encoding.ASCII.GetString(lData, lPos, 4);
                int lSize = BitConverter.ToInt32(lData, lPos + 4);
                if (lId == "fmt " && (BitConverter.ToInt16(lData, lPos + 8) != 1 || BitConverter.ToInt16(lData, lPos + 22) != 16))
                {
                    throw new InvalidDataException(lPath + " is not 16-bit PCM");
                }
                if (lId == "data")
                {
                    mSamples = new short[Math.Min(lSize, lData.Length - lPos - 8) / 2];
                    Buffer.BlockCopy(lData, lPos + 8, mSamples, 0, mSamples.Length * 2);
                    return;
                }
                lPos += 8 + lSize + (lSize & 1);
            }
            throw new InvalidDataException(lPath + " has no data chunk");
        }

        /// <summary>
        /// The next aCount samples (channels interleaved as in the file).
        /// </summary>
        public short[] Read(int aCount)
        {
            short[] lBlock = new short[aCount];
            for (int i = 0; i < aCount && mSamples.Length > 0; i++)
            {
                lBlock[i] = mSamples[mPosition];
                mPosition = (mPosition + 1) % mSamples.Length;
            }
            return lBlock;
        }
    }

    public class Mixer
    {
        public enum Destination { Playback, Recording }

        private Dictionary<string, MixerLine> iLines = new Dictionary<string, MixerLine>();

        public Mixer(Destination aDestination)
        {
            string[] lNames = (aDestination == Destination.Playback) ?
                new string[] { "Master", "Wave", "Microphone" } : new string[] { "StereoMix", "Microphone" };
            foreach (string lName in lNames)
            {
                iLines.Add(lName, new MixerLine(aDestination + "/" + lName));
            }
        }

        public MixerLine GetLine(string aName)
        {
            if (!iLines.ContainsKey(aName))
            {
                throw new ArgumentException("The mixer has no line " + aName);
            }
            return iLines[aName];
        }
    }

    public class MixerLine
    {
        private string mName;
        private int mVolume = 0;

        public MixerLine(string aName)
        {
            mName = aName;
        }

        public int Volume
        {
            get { return mVolume; }
            set
            {
                if (value != mVolume)
                {
                    mVolume = value;
                    Console.WriteLine("MIXER " + mName + " " + value);
                }
            }
        }
    }
}
