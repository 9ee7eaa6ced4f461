using System;
using System.Threading;
using SoundCard;

namespace CyroZa
{
    /// <summary>
    /// Reads the input level of the sound card's capture device. A background thread reads a block
    /// of samples about ten times a second and raises _UpdateVolume with its level, 0 to 100, on
    /// that thread (the subscriber moves it to its own thread).
    /// </summary>
    class dxAudioEngine
    {
        public enum E_ANALYZE_ALGORITM { SQRT }

        public delegate void UpdateVolume(int aVolume);

        public event UpdateVolume _UpdateVolume;

        #region Members variables
        /// <summary>
        /// Milliseconds between two reads.
        /// </summary>
        private const int CAPTURE_INTERVAL = 100;

        /// <summary>
        /// Samples in a block: a tenth of a second of 44.1 kHz mono.
        /// </summary>
        private const int BLOCK_SAMPLES = 4410;

        private E_ANALYZE_ALGORITM mAnalyzeAlgoritm = E_ANALYZE_ALGORITM.SQRT;

        /// <summary>
        /// Set to stop the running capture thread; each thread has its own.
        /// </summary>
        private ManualResetEvent iStopCapture = null;
        #endregion

        public E_ANALYZE_ALGORITM AnalyzeAlgoritm
        {
            get { return mAnalyzeAlgoritm; }
            set { mAnalyzeAlgoritm = value; }
        }

        /// <summary>
        /// Opens the capture device and starts reading; a capture already running is stopped first.
        /// </summary>
        public void StartCapture()
        {
            try
            {
                RemoveCapture();

                CaptureDevice lDevice = new CaptureDevice();
                ManualResetEvent lStop = new ManualResetEvent(false);
                iStopCapture = lStop;

                Thread lThread = new Thread(delegate() { Capture(lDevice, lStop); });
                lThread.IsBackground = true;
                lThread.Start();
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'avvio della cattura audio...");
            }
        }

        /// <summary>
        /// Stops the capture thread without waiting for it, since it may be waiting for the
        /// caller's thread inside _UpdateVolume.
        /// </summary>
        public void RemoveCapture()
        {
            if (iStopCapture != null)
            {
                iStopCapture.Set();
                iStopCapture = null;
            }
        }

        private void Capture(CaptureDevice aDevice, ManualResetEvent aStop)
        {
            while (!aStop.WaitOne(CAPTURE_INTERVAL))
            {
                int lVolume = AnalyzeBlock(aDevice.Read(BLOCK_SAMPLES));
                UpdateVolume lHandler = _UpdateVolume;
                if (lHandler != null)
                {
                    lHandler(lVolume);
                }
            }
        }

        /// <summary>
        /// The level of a block by AnalyzeAlgoritm. SQRT (the only one): the root mean square of the
        /// samples, 0 for silence and 100 for a full-scale square wave.
        /// </summary>
        internal int AnalyzeBlock(short[] aSamples)
        {
            double lSum = 0;
            foreach (short lSample in aSamples)
            {
                lSum += (double)lSample * lSample;
            }
            double lRms = (aSamples.Length > 0) ? Math.Sqrt(lSum / aSamples.Length) : 0;
            return Math.Min(100, (int)Math.Round(lRms * 100 / 32768));
        }
    }
}
