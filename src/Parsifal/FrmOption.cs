/*
 * Loads the stored mixer settings into the window's controls and, on apply, saves them and passes
 * the same values to a mixer. FrmOption_Load reads each value from ManageSettings into a track
 * bar, the numeric box or the check box. button1_Click stores every control value, writes the
 * file, copies the same values onto the ManageMixer given by SetMixer, then calls SetMixerValue.
 * SetMixer must be called before applying: with no mixer, the null reference is caught and
 * reported as a save error.
 */
using System;
using System.Windows.Forms;
using CyroZa;

namespace Parsifal
{
    /// <summary>
    /// Options window: one control for each mixer setting of settings.dax (MODE is left alone).
    /// "Applica" stores them, writes settings.dax and applies them to the mixer given by SetMixer.
    /// Volumes go from 0 to 100, FADE_DURING is in milliseconds.
    /// </summary>
    public partial class FrmOption : Form
    {
        #region Members variables
        private ManageMixer iManageMixer = null;
        #endregion

        public FrmOption()
        {
            InitializeComponent();
        }

        public void SetMixer(ManageMixer aMixer)
        {
            iManageMixer = aMixer;
        }

        /// <summary>
        /// Fills the controls from ManageSettings. Joined to Load, and called directly by
        /// Form1.AdjustVolume on a window it never shows.
        /// </summary>
        public void FrmOption_Load(object sender, EventArgs e)
        {
            try
            {
                // A setting that is not a number, or a number outside the track bar's
                // Minimum..Maximum range, throws here, and the catch below replaces the error.
                tBarMicrophone.Value = Convert.ToInt32(ManageSettings.Instance.GetSettingValue("V_P_MICROPHONE_MAX"));
                tBarMusicMin.Value = Convert.ToInt32(ManageSettings.Instance.GetSettingValue("V_P_MUSIC_MIN"));
                tBarWaveIn.Value = Convert.ToInt32(ManageSettings.Instance.GetSettingValue("V_P_MUSIC_MAX"));
                tBarMaster.Value = Convert.ToInt32(ManageSettings.Instance.GetSettingValue("V_P_MASTER"));
                tBarSourceIn.Value = Convert.ToInt32(ManageSettings.Instance.GetSettingValue("V_R_SMIX"));
                tBarRecMic.Value = Convert.ToInt32(ManageSettings.Instance.GetSettingValue("V_R_MIC"));
                // NumericUpDown.Value is a decimal, so the int widens; a value outside the
                // control's range also throws.
                numFadeDuring.Value = Convert.ToInt32(ManageSettings.Instance.GetSettingValue("FADE_DURING"));
                // Only the exact string "1" checks the box; any other value, such as "true",
                // leaves it unchecked.
                chkAutoVolume.Checked = (ManageSettings.Instance.GetSettingValue("AUTO_VOLUME") == "1");
            }
            catch (Exception)
            {
                // The original exception and its type are dropped, so callers only see this
                // message.
                throw new Exception("Errore nella lettura delle impostazioni...");
            }
        }

        /// <summary>
        /// "Applica": stores every value, writes settings.dax and sets the mixer.
        /// </summary>
        public void button1_Click(object sender, EventArgs e)
        {
            try
            {
                ManageSettings.Instance.SetSettingsValue("V_P_MICROPHONE_MAX", tBarMicrophone.Value.ToString());
                ManageSettings.Instance.SetSettingsValue("V_P_MUSIC_MIN", tBarMusicMin.Value.ToString());
                ManageSettings.Instance.SetSettingsValue("V_P_MUSIC_MAX", tBarWaveIn.Value.ToString());
                ManageSettings.Instance.SetSettingsValue("V_P_MASTER", tBarMaster.Value.ToString());
                ManageSettings.Instance.SetSettingsValue("V_R_SMIX", tBarSourceIn.Value.ToString());
                ManageSettings.Instance.SetSettingsValue("V_R_MIC", tBarRecMic.Value.ToString());
                ManageSettings.Instance.SetSettingsValue("FADE_DURING", numFadeDuring.Value.ToString());
                ManageSettings.Instance.SetSettingsValue("AUTO_VOLUME", chkAutoVolume.Checked ? "1" : "0");
                // The file is written before the mixer is touched, so a failure in the mixer block
                // still leaves the new settings saved.
                ManageSettings.Instance.WriteSettings();

                iManageMixer.VolumeMicrophone = tBarMicrophone.Value;
                iManageMixer.VolumeMusicDuringLive = tBarMusicMin.Value;
                iManageMixer.VolumeMusic = tBarWaveIn.Value;
                iManageMixer.VolumeMaster = tBarMaster.Value;
                iManageMixer.VolumeSourceIn = tBarSourceIn.Value;
                iManageMixer.VolumeRecMicFileSource = tBarRecMic.Value;
                // The cast drops any fractional part of the decimal, for example 1500.7 becomes
                // 1500.
                iManageMixer.TimeDuringFading = (int)numFadeDuring.Value;
                // Uses the same 1/0 encoding that is stored for AUTO_VOLUME.
                iManageMixer.AutoVolume = chkAutoVolume.Checked ? 1 : 0;
                // Every property is set first, then SetMixerValue is called once.
                iManageMixer.SetMixerValue();
            }
            catch (Exception)
            {
                throw new Exception("Errore nel salvataggio delle impostazioni...");
            }
        }
    }
}
