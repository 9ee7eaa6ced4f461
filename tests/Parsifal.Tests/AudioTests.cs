/*
 * Drives Form1 through FormHarness to check the Live button's fades, the capture meter with auto
 * volume and the options dialog, then checks ManageMixer's fades, settings writing, the button's
 * painting and the engine's level directly. Settings are read both through ManageSettings and from
 * the settings file itself. Tests that change settings snapshot the file first and write every
 * saved pair back in a finally block, so a failed assertion still leaves the next test the same
 * file. Sound card volumes are read from the mixer's private iMixer field and compared with the
 * settings Form1 loaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CyroZa;
using Parsifal.GUI;
using SoundCard;
using Xunit;

namespace Parsifal.Tests
{
    /// <summary>
    /// The Live button, the capture level with auto volume and the options through Form1, and the
    /// fade and level rules of the mixer and the audio engine those rest on.
    /// </summary>
    public class AudioTests
    {
        #region Helpers
        /// <summary>
        /// A value that is not a whole number fails the test here rather than being read as some
        /// default.
        /// </summary>
        private static int Setting(string aKey)
        {
            return Convert.ToInt32(ManageSettings.Instance.GetSettingValue(aKey));
        }

        /// <summary>
        /// The lines of settings.dax as KEY -> value.
        /// </summary>
        private static Dictionary<string, string> SettingsFile()
        {
            Dictionary<string, string> lValues = new Dictionary<string, string>();
            // Reads the file on disk, so what is compared is what WriteSettings actually wrote.
            foreach (string lLine in File.ReadAllLines(ManageSettings.Instance.SettingsFile))
            {
                // Splits at the first colon, so a value may itself hold colons; a line with no
                // colon makes IndexOf return -1 and Substring throw, and a repeated key keeps its
                // last value.
                lValues[lLine.Substring(0, lLine.IndexOf(':'))] = lLine.Substring(lLine.IndexOf(':') + 1);
            }
            return lValues;
        }

        private static void RestoreSettings(Dictionary<string, string> aSaved)
        {
            // Only the saved keys are set back; a key added since the snapshot is not cleared
            // here. The file is written once, after all pairs are set.
            foreach (KeyValuePair<string, string> lPair in aSaved) ManageSettings.Instance.SetSettingsValue(lPair.Key, lPair.Value);
            ManageSettings.Instance.WriteSettings();
        }

        private static Mixer Card(ManageMixer aMixer)
        {
            // If the field is renamed, GetField returns null and this throws
            // NullReferenceException.
            return FormHarness.Field<Mixer>(aMixer, "iMixer");
        }

        /// <summary>
        /// True when the music (Wave) and microphone lines of the sound card are at these volumes.
        /// </summary>
        private static bool At(Mixer aCard, int aMusic, int aMicrophone)
        {
            // Both lines must match exactly, so a fade still between its end points reads false;
            // this is what the polling loops wait on.
            return aCard.GetLine("Wave").Volume == aMusic && aCard.GetLine("Microphone").Volume == aMicrophone;
        }

        private static void Mouse(Control aButton, string aMethod, MouseButtons aButtons)
        {
            // One click at a fixed point inside the button with no wheel delta, handed to the
            // handler by name through reflection rather than through the message queue.
            FormHarness.Call(aButton, aMethod, new MouseEventArgs(aButtons, 1, 46, 46, 0));
        }

        private static void Click(Control aButton, MouseButtons aButtons)
        {
            // Down then up with no pumping in between, so any timer the press starts runs only
            // once the caller pumps.
            Mouse(aButton, "OnMouseDown", aButtons);
            Mouse(aButton, "OnMouseUp", aButtons);
        }
        #endregion

        #region Through Form1
        [Fact]
        public void LiveButtonFadesMusicDownAndMicrophoneUpAndRightClickLatches()
        {
            // A left press fades the music to V_P_MUSIC_MIN and the microphone to
            // V_P_MICROPHONE_MAX, and the release fades back to V_P_MUSIC_MAX with the microphone
            // at 0. A right click keeps the live values until a second right click.
            FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
            {
                Mixer lCard = Card(FormHarness.Field<ManageMixer>(aForm, "iManageMixer"));
                Control lLive = FormHarness.Field<Control>(aForm, "dxButtonEx1");
                int lMusic = Setting("V_P_MUSIC_MAX"), lMusicLive = Setting("V_P_MUSIC_MIN"), lMicrophone = Setting("V_P_MICROPHONE_MAX");
                int lFade = Setting("FADE_DURING");

                Stopwatch lWatch = Stopwatch.StartNew();
                Mouse(lLive, "OnMouseDown", MouseButtons.Left);
                Assert.True(FormHarness.PumpUntil(delegate { return At(lCard, lMusicLive, lMicrophone); }, lFade + 500));
                // The fade must take about FADE_DURING. Reaching the live values more than 20 ms
                // early means the volumes jumped, and 500 ms covers polling and timer lag. With
                // FADE_DURING 1000, anything from 980 to 1500 ms passes.
                Assert.InRange(lWatch.ElapsedMilliseconds, lFade - 20, lFade + 500);
                Mouse(lLive, "OnMouseUp", MouseButtons.Left);
                Assert.True(FormHarness.PumpUntil(delegate { return At(lCard, lMusic, 0); }, lFade + 500));

                // Right click: latched until the second right click.
                Click(lLive, MouseButtons.Right);
                Assert.True(FormHarness.PumpUntil(delegate { return At(lCard, lMusicLive, lMicrophone); }, lFade + 500));
                // Pumping for a full fade more shows that the right button's release started no
                // fade back.
                FormHarness.Pump(lFade + 200);
                Assert.True(At(lCard, lMusicLive, lMicrophone));
                Click(lLive, MouseButtons.Right);
                Assert.True(FormHarness.PumpUntil(delegate { return At(lCard, lMusic, 0); }, lFade + 500));
            });
        }

        [Fact]
        public void CaptureLevelMovesTheLiveRowMeterAndAutoVolumeLowersTheMusic()
        {
            // Snapshot taken before anything changes, because this test writes V_P_MUSIC_MAX and
            // AUTO_VOLUME to the file.
            Dictionary<string, string> lSaved = SettingsFile();
            // The old value, possibly null, is kept so that the variable is set back afterwards,
            // or removed if it was null.
            string lOldCapture = Environment.GetEnvironmentVariable(CaptureDevice.FILE_VARIABLE);
            // Level 92: loud (over Form1's VOLUME_LIMIT 75) and below the progress bar's Maximum.
            Environment.SetEnvironmentVariable(CaptureDevice.FILE_VARIABLE, MediaFiles.Wav("loud.wav", 30000));
            try
            {
                FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
                {
                    FormHarness.Click(aForm, "button4_Click_1");
                    FormHarness.Click(aForm, "glassButton1_Click_1");
                    dxListBoxItem lRow = (dxListBoxItem)FormHarness.Field<dxListboxEx>(aForm, "dxListboxEx1").Items[0];
                    CyroZa.dxProgressBar lBar = FormHarness.Field<CyroZa.dxProgressBar>(aForm, "dxProgressBar1");
                    // Both the row meter and the progress bar must respond. The bar must read
                    // exactly 92, so a level that is clamped or scaled differently fails.
                    Assert.True(FormHarness.PumpUntil(delegate { return lRow.MeterValue > 0 && lBar.Value == 92; }));

                    // AUTO_VOLUME:1 read as Form1 reads it; then each loud update lowers V_P_MUSIC_MAX by one.
                    dxAudioEngine lEngine = FormHarness.Field<dxAudioEngine>(aForm, "iAudioEngine");
                    int lLoud = 0;
                    // Interlocked keeps the count right even if the event is raised off the UI
                    // thread. Only levels above 75 are counted.
                    lEngine._UpdateVolume += delegate (int aLevel) { if (aLevel > 75) Interlocked.Increment(ref lLoud); };
                    ManageSettings.Instance.SetSettingsValue("V_P_MUSIC_MAX", "60");
                    ManageSettings.Instance.SetSettingsValue("AUTO_VOLUME", "1");
                    // Written before LoadSettings so that Form1 reads 60 with auto volume on.
                    ManageSettings.Instance.WriteSettings();
                    // Counting restarts just before LoadSettings, because updates counted earlier
                    // came while auto volume was off.
                    Interlocked.Exchange(ref lLoud, 0);
                    FormHarness.Call(aForm, "LoadSettings");
                    // Waits for at least three steps down from 60, read from the file so that the
                    // value checked is the one Form1 wrote.
                    Assert.True(FormHarness.PumpUntil(delegate { return Convert.ToInt32(SettingsFile()["V_P_MUSIC_MAX"]) <= 57; }));
                    // Capture stops and the loop is pumped, so no further update lands between
                    // reading the count and reading the file.
                    lEngine.RemoveCapture();
                    FormHarness.Pump(300);

                    // If the file reads 55, lDrop is 5, and the assertion below then needs lLoud
                    // to be 5 or 6.
                    int lDrop = 60 - Convert.ToInt32(SettingsFile()["V_P_MUSIC_MAX"]);
                    // An update counted just before LoadSettings may have lowered nothing.
                    Assert.InRange(lDrop, lLoud - 1, lLoud);
                    // The mixer's music volume must equal the lowered file value, so the file and
                    // the mixer move together.
                    Assert.Equal(60 - lDrop, FormHarness.Field<ManageMixer>(aForm, "iManageMixer").VolumeMusic);
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable(CaptureDevice.FILE_VARIABLE, lOldCapture);
                RestoreSettings(lSaved);
            }
        }

        [Fact]
        public void OptionsShowTheSettingsAndApplyWritesThemAndSetsTheMixer()
        {
            Dictionary<string, string> lSaved = SettingsFile();
            try
            {
                FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
                {
                    FormHarness.Click(aForm, "button3_Click_2");
                    FrmOption lOption = null;
                    // If no options form opened, lOption stays null and the next assertion throws
                    // NullReferenceException.
                    foreach (Form lOpen in Application.OpenForms) if (lOpen is FrmOption) lOption = (FrmOption)lOpen;
                    try
                    {
                        Assert.Equal(Setting("V_P_MUSIC_MAX"), lOption.tBarWaveIn.Value);
                        Assert.Equal(Setting("FADE_DURING"), (int)FormHarness.Field<NumericUpDown>(lOption, "numFadeDuring").Value);

                        // Moves the slider by 7 and wraps within 0 to 99, so the new value always
                        // differs and stays in range; 95 becomes 2.
                        int lMusic = (lOption.tBarWaveIn.Value + 7) % 100;
                        lOption.tBarWaveIn.Value = lMusic;
                        // After this click, the file and the Wave line must both carry the new
                        // value, and MODE must keep its saved value.
                        FormHarness.Field<Button>(lOption, "button1").PerformClick();

                        Dictionary<string, string> lFile = SettingsFile();
                        Assert.Equal(lMusic.ToString(), lFile["V_P_MUSIC_MAX"]);
                        Assert.Equal(lSaved["MODE"], lFile["MODE"]);
                        Assert.Equal(lMusic, Card(FormHarness.Field<ManageMixer>(aForm, "iManageMixer")).GetLine("Wave").Volume);
                    }
                    finally
                    {
                        // Closed here so that a failed assertion does not leave the dialog open
                        // for the next test.
                        if (lOption != null) lOption.Close();
                    }
                });
            }
            finally
            {
                RestoreSettings(lSaved);
            }
        }
        #endregion

        #region Rules
        /// <summary>
        /// WriteSettings with a listed key the file lacks keeps the file's lines.
        /// </summary>
        [Fact]
        public void WriteSettingsWithAListedKeyTheFileLacksKeepsTheFile()
        {
            Dictionary<string, string> lSaved = SettingsFile();
            string[] lKeys = ManageSettings.Instance.ParamsFinded;
            List<string> lMore = new List<string>(lKeys);
            lMore.Insert(0, "V_P_BALANCE");
            // V_P_BALANCE is put first in the list of keys to write, and the list is set back in
            // finally because ManageSettings is shared by every test.
            ManageSettings.Instance.ParamsFinded = lMore.ToArray();
            try
            {
                ManageSettings.Instance.WriteSettings();
            }
            finally
            {
                ManageSettings.Instance.ParamsFinded = lKeys;
            }
            // xUnit compares dictionaries by keys and values, so a dropped, added or changed line
            // fails.
            Assert.Equal(lSaved, SettingsFile());
        }

        /// <summary>
        /// The Live button's gradient is drawn once, at its opacity (150 of 255 over the white of
        /// its transparent back colour), and not at all when UseLinearGradientBrush is off.
        /// </summary>
        [Fact]
        public void LiveButtonDrawsItsGradientOnceAndNoneWhenTurnedOff()
        {
            FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
            {
                dxButtonEx lLive = FormHarness.Field<dxButtonEx>(aForm, "dxButtonEx1");
                lLive.FirstColorGradientBrush = System.Drawing.Color.Blue;
                // Both ends are blue, so the sampled pixel does not depend on where it falls in
                // the gradient.
                lLive.LastColorGradientBrush = System.Drawing.Color.Blue;
                // Below the caption and the shine.
                int lX = lLive.Height / 2, lY = lLive.Height * 5 / 6;

                // Blue at 150 of 255 over white leaves red at 255 × 105 / 255 = 105, hence the
                // range 100 to 110.
                Assert.InRange(FormHarness.Paint(lLive).GetPixel(lX, lY).R, 100, 110);
                lLive.UseLinearGradientBrush = false;
                Assert.Equal(System.Drawing.Color.White.ToArgb(), FormHarness.Paint(lLive).GetPixel(lX, lY).ToArgb());
            });
        }
        /// <summary>
        /// A fade ends at the live values (in) and the music values (out), also with no fade time,
        /// and a fade turned round halfway ends where the last call sends it.
        /// </summary>
        [Theory]
        [InlineData(200)]
        [InlineData(0)]
        public void FadeEndsAtTheLiveAndTheMusicValues(int aFade)
        {
            // Built without Form1; its card is read from the private field, as in the form tests.
            ManageMixer lMixer = new ManageMixer(ManageMixer.WIMIX_MODE.DX_MIX_MODE_PLAYING);
            lMixer.VolumeMusic = 60;
            lMixer.VolumeMusicDuringLive = 10;
            lMixer.VolumeMicrophone = 80;
            lMixer.TimeDuringFading = aFade;
            Mixer lCard = Card(lMixer);

            lMixer.StartFadeIn();
            Assert.True(SpinWait.SpinUntil(delegate { return At(lCard, 10, 80); }, aFade + 1000));
            lMixer.StartFadeOut();
            Assert.True(SpinWait.SpinUntil(delegate { return At(lCard, 60, 0); }, aFade + 1000));

            // With aFade at 200 the fade-in is turned round after about 100 ms. After a full fade
            // plus 300 ms the card must show the music values, so the later call wins. With aFade
            // at 0 both sleeps are short.
            lMixer.StartFadeIn();
            Thread.Sleep(aFade / 2);
            lMixer.StartFadeOut();
            Thread.Sleep(aFade + 300);
            Assert.True(At(lCard, 60, 0));
        }

        /// <summary>
        /// SQRT: silence 0, a full-scale square wave 100, and a root mean square (half the samples
        /// at full scale, half silent: 71, where a mean of the magnitudes would give 50).
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0)]
        [InlineData(32767, -32767, 100)]
        [InlineData(32767, 0, 71)]
        public void SqrtLevelIsTheRootMeanSquareScaledTo100(short aEven, short aOdd, int aLevel)
        {
            short[] lBlock = new short[4410];
            // Alternating samples over an even length give exactly 2205 of each value; for 32767
            // and -32767 every square is 32767², whose root scales to 100.
            for (int i = 0; i < lBlock.Length; i++) lBlock[i] = (i % 2 == 0) ? aEven : aOdd;
            Assert.Equal(aLevel, new dxAudioEngine().AnalyzeBlock(lBlock));
        }
        #endregion
    }
}
