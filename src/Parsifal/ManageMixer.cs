using System;
using System.Threading;
using SoundCard;

namespace Parsifal
{
    /// <summary>
    /// Sets the sound card's mixer lines: the playback lines in PLAYING mode, the recording lines
    /// in RECORDING mode. The Live fade moves between two states of the playback lines: "music"
    /// (Wave at VolumeMusic, Microphone at 0) and "live" (Wave at VolumeMusicDuringLive,
    /// Microphone at VolumeMicrophone). A fade started while another runs turns the running one
    /// round from where it is, so two fades never fight.
    /// </summary>
    public class ManageMixer
    {
        public enum WIMIX_MODE { DX_MIX_MODE_PLAYING, DX_MIX_MODE_RECORDING }

        public delegate void OnErrorInConfiguration();

        public event OnErrorInConfiguration _OnErrorInConfiguration;

        #region Members variables
        /// <summary>
        /// Milliseconds between two steps of a fade.
        /// </summary>
        private const int FADE_STEP = 20;

        private WIMIX_MODE mMode;
        private Mixer iMixer = null;
        private object iLock = new object();
        private Thread iFadeThread = null;
        private bool mFadeIn = false;
        /// <summary>
        /// How far the fade is, in ms from the "music" state (0) to the "live" state (TimeDuringFading).
        /// </summary>
        private int mFadeTime = 0;

        private int mVolumeMicrophone = 0;
        private int mVolumeMusicDuringLive = 0;
        private int mVolumeMusic = 0;
        private int mVolumeMaster = 0;
        private int mVolumeSourceIn = 0;
        private int mVolumeRecMicFileSource = 0;
        private int mTimeDuringFading = 0;
        private int mAutoVolume = 0;
        #endregion

        public ManageMixer(WIMIX_MODE aMode)
        {
            mMode = aMode;
            iMixer = new Mixer((aMode == WIMIX_MODE.DX_MIX_MODE_PLAYING) ? Mixer.Destination.Playback : Mixer.Destination.Recording);
        }

        #region Properties
        public int VolumeMicrophone
        {
            get { return mVolumeMicrophone; }
            set { mVolumeMicrophone = value; }
        }

        public int VolumeMusicDuringLive
        {
            get { return mVolumeMusicDuringLive; }
            set { mVolumeMusicDuringLive = value; }
        }

        public int VolumeMusic
        {
            get { return mVolumeMusic; }
            set { mVolumeMusic = value; }
        }

        public int VolumeMaster
        {
            get { return mVolumeMaster; }
            set { mVolumeMaster = value; }
        }

        public int VolumeSourceIn
        {
            get { return mVolumeSourceIn; }
            set { mVolumeSourceIn = value; }
        }

        public int VolumeRecMicFileSource
        {
            get { return mVolumeRecMicFileSource; }
            set { mVolumeRecMicFileSource = value; }
        }

        public int TimeDuringFading
        {
            get { return mTimeDuringFading; }
            set { mTimeDuringFading = value; }
        }

        /// <summary>
        /// 1 when the level meter may lower the music (AUTO_VOLUME), otherwise 0.
        /// </summary>
        public int AutoVolume
        {
            get { return mAutoVolume; }
            set { mAutoVolume = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Applies the volumes to the lines of the mode. Music and microphone take the values of
        /// the point the Live fade is at.
        /// </summary>
        public void SetMixerValue()
        {
            try
            {
                lock (iLock)
                {
                    if (mMode == WIMIX_MODE.DX_MIX_MODE_PLAYING)
                    {
                        iMixer.GetLine("Master").Volume = mVolumeMaster;
                        ApplyFade();
                    }
                    else
                    {
                        iMixer.GetLine("StereoMix").Volume = mVolumeSourceIn;
                        iMixer.GetLine("Microphone").Volume = mVolumeRecMicFileSource;
                    }
                }
            }
            catch (Exception)
            {
                RaiseErrorInConfiguration();
            }
        }

        /// <summary>
        /// Music down to VolumeMusicDuringLive, microphone up to VolumeMicrophone.
        /// </summary>
        public void StartFadeIn()
        {
            StartFade(true);
        }

        /// <summary>
        /// Music back up to VolumeMusic, microphone back to 0.
        /// </summary>
        public void StartFadeOut()
        {
            StartFade(false);
        }

        /// <summary>
        /// The lines are asked for here, on the caller's thread, so a refused line is reported to
        /// the caller; the fade thread then only steps.
        /// </summary>
        private void StartFade(bool aFadeIn)
        {
            try
            {
                iMixer.GetLine("Wave");
                iMixer.GetLine("Microphone");
            }
            catch (Exception)
            {
                RaiseErrorInConfiguration();
                return;
            }

            lock (iLock)
            {
                mFadeIn = aFadeIn;
                if (iFadeThread == null)
                {
                    iFadeThread = new Thread(new ThreadStart(Fade));
                    iFadeThread.IsBackground = true;
                    iFadeThread.Start();
                }
            }
        }

        private void Fade()
        {
            while (true)
            {
                Thread.Sleep(FADE_STEP);
                lock (iLock)
                {
                    mFadeTime = mFadeIn ? Math.Min(mFadeTime + FADE_STEP, mTimeDuringFading) : Math.Max(mFadeTime - FADE_STEP, 0);
                    ApplyFade();
                    if (mFadeTime == (mFadeIn ? mTimeDuringFading : 0))
                    {
                        iFadeThread = null;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Sets Wave and Microphone for the point the fade is at. Called holding iLock.
        /// </summary>
        private void ApplyFade()
        {
            double lLive = (mTimeDuringFading > 0) ? Math.Min(1.0, (double)mFadeTime / mTimeDuringFading) : (mFadeIn ? 1 : 0);
            iMixer.GetLine("Wave").Volume = (int)Math.Round(mVolumeMusic + (mVolumeMusicDuringLive - mVolumeMusic) * lLive);
            iMixer.GetLine("Microphone").Volume = (int)Math.Round(mVolumeMicrophone * lLive);
        }

        private void RaiseErrorInConfiguration()
        {
            if (_OnErrorInConfiguration != null)
            {
                _OnErrorInConfiguration();
            }
        }
        #endregion
    }
}
