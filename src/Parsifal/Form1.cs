/*
 * Main window of a streaming broadcaster. It keeps a playlist shown in a custom list box in step
 * with a playlist server, a media encoder, an embedded media player and a TCP server for remote
 * clients. Form1_Load reads the settings to choose file-source or sound-card mode, builds the
 * mixer, encoder, playlist server, TCP server and protocol parsers, and subscribes to their
 * events; nearly every later handler branches on that mode. Playlist changes arrive as
 * playlist-server events and are mirrored into the list box and into either the encoder's sources
 * or the player's playlist, while activation events drive each item's scroller and meter. An audio
 * engine reports the captured volume, which feeds the meters and, with auto volume on, lowers the
 * music level; handlers catch their own exceptions and pass them to the error manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using WMPLib;
using WMEncoderLib;
using torveRio;
using NLog;
using HundredMilesSoftware.UltraID3Lib;
using CyroZa;
using Parsifal.GUI;

namespace Parsifal
{
	public partial class Form1 : System.Windows.Forms.Form
	{

		/// <summary>
		/// Working mode read once from the MODE setting in Form1_Load. Handlers switch on it to
		/// decide whether playlist items go to the encoder's source collection or to the media
		/// player's playlist.
		/// </summary>
		public enum DX_MODE_USE
		{
			/// <summary>
			/// Each playlist file is added to the encoder as its own source, and the encoder
			/// switches between them.
			/// </summary>
			DX_MODE_FILESOURCE,
			/// <summary>
			/// The media player plays the playlist, and the encoder gets a single live source,
			/// added when broadcasting starts with no sources.
			/// </summary>
			DX_MODE_SOUNDCARD,
			DX_MODE_UNDEFINED
		}

		

		#region Members variables
	    /// <summary>
	    /// Prefix put before the server nickname in each list box item's third text, giving for
	    /// example "in streaming da local" for items added locally.
	    /// </summary>
	    public const string iPrefixThirdText = "in streaming da ";
        private ManageMixer iManageMixer = null;
        /// <summary>
        /// Meter threshold for auto volume. A reading above 75 while the Live button is not pressed
        /// lowers the music volume by one step.
        /// </summary>
        int VOLUME_LIMIT =75;
		private bool onepass = false;
        /// <summary>
        /// Defaults to sound card, so a MODE setting that is empty or matches neither known value
        /// leaves the program in sound-card mode.
        /// </summary>
        private DX_MODE_USE mGenMode = DX_MODE_USE.DX_MODE_SOUNDCARD;
		private System.Windows.Forms.Timer mTimerForMeter = null;
		private bool isOptionOpen = false;
		private FrmOption frmOption = null;
        private dxTCPServer iServer = null;
        private protocolParserServer iPServer = null;
        private ManageSendDataServer iManageSendData = null;
        private ManageParserServerEvent iManageServerEvent = null;
        private ClientPlusCollection iClientPlusCollection = null;
        private ManagePlaylistServer iManagePlaylistServer = null;
        private ManageEncoder iManageEncoder = null;
        private protocolParserClient iPClient = null;
        private ManageSendDataClient iManageSendDataClient = null;
        private ManageParserClientEvent iManageClientEvent = null;
        private ManageMediaPlayer iManageMediaPlayer = null;

        /// <summary>
        /// Number of listeners reported by the encoder's connect and disconnect events. The
        /// disconnect handler decrements only above zero, so the value never goes negative, and a
        /// broadcast stop resets it to 0.
        /// </summary>
        private int mCountClientConnected = 0;
        private Utility iUt = null;
        private ManageError iManageError = null;
        private CyroZa.dxAudioEngine iAudioEngine = null;
		#endregion

		#region Methods

		#region Constructor
		public Form1()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
    


		#endregion

        #region Events for use with dxListboxEx1 components
        /// <summary>
        /// Controls that appear only over the credits panel. SetLabelCreditVisible shows or hides
        /// them all together, so a control missing from this list would stay hidden or stay visible
        /// out of step with the panel.
        /// </summary>
        System.Collections.Generic.List<Control> iArrayCreditsControl = null;
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }
        #endregion

        /// <summary>
        /// Returns the selected entry cast to dxListBoxItem. If the cast fails, the error goes to
        /// the error manager and null is returned, so callers must check for null.
        /// </summary>
        private dxListBoxItem SelectedItemFromListbox()
        {
            dxListBoxItem lItem = null;
            try
            {
                lItem = (dxListBoxItem)dxListboxEx1.SelectedItem;
            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
            return lItem;
        }

		/// <summary>
		/// Copies the stored volume and fade settings into the mixer. It must run after
		/// iManageMixer exists, which Form1_Load ensures.
		/// </summary>
		private void LoadSettings()
		{
			try
			{
				// An empty value means the key is not set, and the mixer keeps its own value. A
				// non-numeric value makes Convert.ToInt32 throw, and the catch below then skips
				// every key after it.
				string lTemp = CyroZa.ManageSettings.Instance.GetSettingValue("V_P_MICROPHONE_MAX");
				if(lTemp != "")
				{
                    iManageMixer.VolumeMicrophone = Convert.ToInt32(lTemp);					
				}
				lTemp = CyroZa.ManageSettings.Instance.GetSettingValue("V_P_MUSIC_MIN");
				if(lTemp != "")
				{
					iManageMixer.VolumeMusicDuringLive = Convert.ToInt32(lTemp);
				}
				lTemp = CyroZa.ManageSettings.Instance.GetSettingValue("V_P_MUSIC_MAX");
				if(lTemp != "")
				{
					iManageMixer.VolumeMusic = Convert.ToInt32(lTemp);
				}
				lTemp = CyroZa.ManageSettings.Instance.GetSettingValue("V_P_MASTER");
				if(lTemp != "")
				{
					iManageMixer.VolumeMaster = Convert.ToInt32(lTemp);
				}

				lTemp = CyroZa.ManageSettings.Instance.GetSettingValue("V_R_SMIX");
				if (lTemp != "")
				{
					iManageMixer.VolumeSourceIn = Convert.ToInt32(lTemp);
				}
                lTemp = CyroZa.ManageSettings.Instance.GetSettingValue("V_R_MIC");
                if (lTemp != "")
                {
                    iManageMixer.VolumeRecMicFileSource = Convert.ToInt32(lTemp);
                }

				lTemp = CyroZa.ManageSettings.Instance.GetSettingValue("FADE_DURING");
				if (lTemp != "")
				{
					iManageMixer.TimeDuringFading= Convert.ToInt32(lTemp);
				}
				// Only the exact text "1" turns auto volume on. Any other value, including an
				// empty one, sets it to 0.
				lTemp = CyroZa.ManageSettings.Instance.GetSettingValue("AUTO_VOLUME");
				if (lTemp == "1")
				{
					iManageMixer.AutoVolume = 1;
				}
				else
				{
					iManageMixer.AutoVolume = 0;
				}

			} 
			catch(Exception xpt)
			{
                iManageError.GetErrorAndDevelop(xpt);
			}
			
		}
        /// <summary>
        /// Stops the audio capture started in Form1_Load when the window closes.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
          
            iAudioEngine.RemoveCapture();
            
        }
		
		
        #region Loading form


        /// <summary>
        /// Builds every helper in dependency order and wires its events. The helpers that later
        /// handlers use are created here, so any event that fires before its helper is built would
        /// reach a null field.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                #region Start controls for credits
                // The credit controls are collected first, so the list exists before the credits
                // panel can be opened.
                iArrayCreditsControl = new List<Control>();
                iArrayCreditsControl.Add(lblCrd1);
                iArrayCreditsControl.Add(lblCrd2);
                iArrayCreditsControl.Add(lblCrd3);
                iArrayCreditsControl.Add(lblCrd4);
                iArrayCreditsControl.Add(lblCrd5);
                iArrayCreditsControl.Add(lblCrd6);
                iArrayCreditsControl.Add(lblCrd7);
                iArrayCreditsControl.Add(lblCrd8);
                iArrayCreditsControl.Add(lblCrd9);
                iArrayCreditsControl.Add(button7);
                iArrayCreditsControl.Add(button8);
                iArrayCreditsControl.Add(lblCrd10);
                #endregion
                // The utility and error manager come first, because every catch block below
                // reports through iManageError.
                iUt = new Utility();
                iManageError = new ManageError(iUt);
                iUt.LogEvent("Inizio Main", LogLevel.Error);

                // Only "SOUNDCARD" and "FILESOURCE" are recognised; any other value keeps the
                // field's default mode.
                if (CyroZa.ManageSettings.Instance.GetSettingValue("MODE") == "SOUNDCARD")
                {
                    mGenMode = DX_MODE_USE.DX_MODE_SOUNDCARD;
                }
                else if (CyroZa.ManageSettings.Instance.GetSettingValue("MODE") == "FILESOURCE")
                {
                    mGenMode = DX_MODE_USE.DX_MODE_FILESOURCE;
                }


                iUt.LogEvent("Due Main", LogLevel.Error);


                // File-source mode puts the mixer in recording mode, and sound-card mode puts it
                // in playing mode.
                iManageMixer = new ManageMixer((mGenMode == DX_MODE_USE.DX_MODE_FILESOURCE) ? 
                    ManageMixer.WIMIX_MODE.DX_MIX_MODE_RECORDING : ManageMixer.WIMIX_MODE.DX_MIX_MODE_PLAYING);
                iManageMixer._OnErrorInConfiguration += new ManageMixer.OnErrorInConfiguration(iManageMixer__OnErrorInConfiguration);
                // Settings are loaded after the mixer is created and its error event is hooked,
                // since LoadSettings writes straight into the mixer.
                LoadSettings();

                // The mixer's values are pushed out only when auto volume is enabled. The setting
                // is read again here instead of using the mixer's AutoVolume.
                if (CyroZa.ManageSettings.Instance.GetSettingValue("AUTO_VOLUME") == "1")
                {
                    iManageMixer.SetMixerValue();
                }
                
                mTimerForMeter = new System.Windows.Forms.Timer();
                this.Text += " " + Application.ProductVersion;

                iUt.LogEvent("tre Main", LogLevel.Error);


                dxListboxEx1._OnDeleteItem += new Parsifal.GUI.dxListboxEx.OnDeleteItem(dxListboxEx1__OnDeleteItem);
                dxListboxEx1._OnChangeOrderPlaylistItem += new Parsifal.GUI.dxListboxEx.OnChangeOrderPlaylistItem(dxListboxEx1__OnChangeOrderPlaylistItem);
                dxListboxEx1._OnLaunchErrorFromPlaylistItem += new Parsifal.GUI.dxListboxEx.OnLaunchErrorFromPlaylistItem(dxListboxEx1__OnLaunchErrorFromPlaylistItem);
                dxListboxEx1._OnLaunchOnAirItem += new Parsifal.GUI.dxListboxEx.OnLaunchOnAirItem(dxListboxEx1__OnLaunchOnAirItem);
                dxListboxEx1._OnDraggedFileFromExtern += new Parsifal.GUI.dxListboxEx.OnDraggedFileFromExtern(dxListboxEx1__OnDraggedFileFromExtern);


                iUt.LogEvent("4 Main", LogLevel.Error);

                //Modifica le chiave del registry per il media encoder
                iUt.SetRegistryLimitForMediaEncoder();

                iUt.LogEvent("4b Main", LogLevel.Error);
                
                //Creazione del gestore degli eventi del dxControlEx
                labelUrlServer._OnLaunchCopyButtonEvent += new CyroZa.dxControlEx.OnLaunchCopyButtonEvent(labelUrlServer__OnLaunchCopyButtonEvent);
				
                iUt.LogEvent("4c Main", LogLevel.Error);

                iClientPlusCollection = new ClientPlusCollection();

                iUt.LogEvent("5 Main", LogLevel.Error);
                
                iManageMediaPlayer = new ManageMediaPlayer(iUt, axWindowsMediaPlayer1);

                // Only in sound-card mode does the media player's current-item and play-state
                // change update the list box. In file-source mode the encoder drives activation
                // instead.
                if (mGenMode == DX_MODE_USE.DX_MODE_SOUNDCARD)
                {
                    iManageMediaPlayer._OnMediaPlayerChangeCurrentPlaylistItem += new Parsifal.ManageMediaPlayer.OnMediaPlayerChangeCurrentPlaylistItem(iManageMediaPlayer__OnMediaPlayerChangeCurrentPlaylistItem);
                    iManageMediaPlayer._OnMediaPlayerStatePlayChanged += new Parsifal.ManageMediaPlayer.OnMediaPlayerStatePlayChanged(iManageMediaPlayer__OnMediaPlayerStatePlayChanged);

                    // "+ Live" is disabled in sound-card mode, where the live source is added by
                    // the Start Broad button.
                    button4.Enabled = false;
                }

                iUt.LogEvent("6 Main", LogLevel.Error);
                // The Live push-to-talk button is hidden in file-source mode.
                if (mGenMode == DX_MODE_USE.DX_MODE_FILESOURCE)
                {
                    dxButtonEx1.Visible = false;
                }

                iUt.LogEvent("Uno", LogLevel.Error);

                iUt.LogEvent("due", LogLevel.Error);
                iManageEncoder = new ManageEncoder(iUt);
                iManageEncoder._OnBroadServerStop += new ManageEncoder.OnBroadServerStop(iManageEncoder__OnBroadServerStop);
                iManageEncoder._OnBroadServerStart += new ManageEncoder.OnBroadServerStart(iManageEncoder__OnBroadServerStart);
                iManageEncoder._OnClientConnect += new ManageEncoder.OnClientConnect(iManageEncoder__OnClientConnect);
                iManageEncoder._OnClientDisconnect += new ManageEncoder.OnClientDisconnect(iManageEncoder__OnClientDisconnect);

                iUt.LogEvent("Due", LogLevel.Error);

                iManageSendData = new ManageSendDataServer(iUt);
                // The playlist server needs the encoder and the data sender, so those two are
                // created first. Its five events carry every playlist change back to this form.
                iManagePlaylistServer = new ManagePlaylistServer(iManageEncoder, iUt, iManageSendData);
                iManagePlaylistServer._OnChangeBroadServer += new ManagePlaylistServer.OnChangeBroadServer(iManagePlaylistServer__OnChangeBroadServer);
                iManagePlaylistServer._OnActivatedSong += new ManagePlaylistServer.OnActivateSong(iManagePlaylistServer__OnActivatedSong);
                iManagePlaylistServer._OnDeactivatedSong += new ManagePlaylistServer.OnDeactivatedSong(iManagePlaylistServer__OnDeactivatedSong);
                iManagePlaylistServer._OnChangedPlaylist += new ManagePlaylistServer.OnChangedPlaylist(iManagePlaylistServer__OnChangedPlaylist);
                iManagePlaylistServer._OnCompletedInsertedElement += new ManagePlaylistServer.OnCompletedInsertedElement(iManagePlaylistServer__OnCompletedInsertedElement);
				
                iUt.LogEvent("tre", LogLevel.Error);

                // The TCP server only reports sockets and raw text; parsing is done by the server
                // event manager built below.
                iServer = new dxTCPServer(iUt);
                iServer._OnReceivedDataFromClient += new dxTCPServer.OnReceivedDataFromClient(iServer__OnReceivedDataFromClient);
                iServer._OnConnectionAccepted += new dxTCPServer.OnConnectionAccepted(iServer__OnConnectionAccepted);
                iServer._OnDisconnectedClient += new dxTCPServer.OnDisconnectedClient(iServer__OnDisconnectedClient);


                iUt.LogEvent("quattro", LogLevel.Error);

                // The parsers and event managers are built in their own try block, so a failure
                // here is reported and the audio engine and Live button are still set up.
                try
                {
                    iPServer = new protocolParserServer(iUt);
                    iPClient = new protocolParserClient(iUt);
                    iManageSendDataClient = new ManageSendDataClient(iUt);
                    iManageClientEvent = new ManageParserClientEvent(iPClient, iManageSendDataClient, iUt);
                    // Server events need the shared client collection and the playlist server, so
                    // they must be created before this line.
                    iManageServerEvent = new ManageParserServerEvent(iPServer, iManageSendData, iClientPlusCollection, iUt, iManagePlaylistServer);
                }
                catch (Exception xpt)
                {
                    iManageError.GetErrorAndDevelop(xpt);
                }


                // The audio engine uses the SQRT analysis mode, and its UpdateVolume event feeds
                // _UpdateMeter.
                iAudioEngine = new dxAudioEngine();
                iAudioEngine.AnalyzeAlgoritm = dxAudioEngine.E_ANALYZE_ALGORITM.SQRT;
                iAudioEngine._UpdateVolume += new dxAudioEngine.UpdateVolume(iAudioEngine__UpdateVolume);
                // Capture starts at load, so the meter and auto volume work before any song is
                // activated.
                iAudioEngine.StartCapture();

                dxButtonEx1._OnBlockedButton += new dxButtonEx.OnBlockedButton(dxButtonEx1__OnBlockedButton);
                dxButtonEx1._OnUnblockedButton += new dxButtonEx.OnUnBlockedButton(dxButtonEx1__OnUnblockedButton);
                dxButtonEx1.MouseUp += new MouseEventHandler(dxButtonEx1_MouseUp);
                dxButtonEx1.MouseDown += new MouseEventHandler(dxButtonEx1_MouseDown);

                // Closes the splash form on that form's own thread, through Invoke, now that
                // loading is finished.
                Program.formSp.Invoke(new System.Threading.ThreadStart(Program.formSp.Close));

            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
            

        }

        /// <summary>
        /// Pressing and locking the Live button and a plain mouse press both start the mixer's
        /// fade-in, and unlocking or releasing starts the fade-out.
        /// </summary>
        private void dxButtonEx1__OnBlockedButton()
        {
            iManageMixer.StartFadeIn();
        }

        private void dxButtonEx1__OnUnblockedButton()
        {
            iManageMixer.StartFadeOut();
        }

        /// <summary>
        /// Releasing the mouse always starts the fade-out, as the unblock event does.
        /// </summary>
        private void dxButtonEx1_MouseUp(object sender, EventArgs e)
        {
            iManageMixer.StartFadeOut();
        }

        private void dxButtonEx1_MouseDown(object sender, EventArgs e)
        {
            iManageMixer.StartFadeIn();
        }

        /// <summary>
        /// Raised by the mixer when it cannot set itself up. The error is logged and the user is
        /// told to set the system mixer by hand.
        /// </summary>
        void iManageMixer__OnErrorInConfiguration()
        {
            iUt.LogEvent("MIXER :: ERRORE NELLA CONFIGURAZIONE AUTOMATICA DEL MIXER WINDOWS :: ", LogLevel.Error);
            MessageBox.Show("Parsifal non è riuscito a configurare automaticamente il mixer di windows! Si consiglia di eseguire questa opzione manualmente...", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            
        }

        #region Callback of manageMediaPlayer

        /// <summary>
        /// When the player moves to another media item, the matching playlist item is found by the
        /// media's source URL. The activation handler is then reused to highlight it as a file
        /// item.
        /// </summary>
        void iManageMediaPlayer__OnMediaPlayerChangeCurrentPlaylistItem(IWMPMedia aMedia)
        {
            if (mGenMode == DX_MODE_USE.DX_MODE_SOUNDCARD)
            {
                // Only a playing or transitioning player counts as a real change, so a change seen
                // while stopped or paused does not highlight anything.
                if (iManageMediaPlayer.StatePlayer == WMPPlayState.wmppsPlaying ||
                    iManageMediaPlayer.StatePlayer == WMPPlayState.wmppsTransitioning)
                {
                    PlaylistItem lItem = iManagePlaylistServer.GetPlaylistItem(aMedia.sourceURL, 0);
                    iManagePlaylistServer__OnActivatedSong(lItem, PlaylistItem.PLI_TYPE.PLI_FILE);
                }
            }

        }

        /// <summary>
        /// When the player stops in sound-card mode, every list item is reset to its idle look.
        /// </summary>
        void iManageMediaPlayer__OnMediaPlayerStatePlayChanged(WMPPlayState aState)
        {
            if (mGenMode == DX_MODE_USE.DX_MODE_SOUNDCARD)
            {
                switch (aState)
                {

                    case WMPPlayState.wmppsStopped:

                        DeactivateAllItem();

                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// The copy button on the URL label puts the broadcast address on the clipboard. It does
        /// nothing while no address is shown, since Clipboard.SetText rejects an empty string.
        /// </summary>
        void labelUrlServer__OnLaunchCopyButtonEvent()
        {
            if (labelUrlServer.Text != "")
            {
                Clipboard.SetText(labelUrlServer.Text);
            }
        }

        /// <summary>
        /// After an insert finishes, only file-source mode needs the encoder's automatic rollover
        /// sources rebuilt in list box order.
        /// </summary>
        void iManagePlaylistServer__OnCompletedInsertedElement()
        {

            switch (mGenMode)
            {
                case DX_MODE_USE.DX_MODE_SOUNDCARD:
                    break;
                case DX_MODE_USE.DX_MODE_FILESOURCE:
                    //Riordino le source del media encoder
                    
                    iManageEncoder.ReorderAutoRollSource(dxListboxEx1, iManagePlaylistServer);
                    break;
             }


        }
        /// <summary>
        /// Raised by the audio engine with the current level. Invoke moves the meter update onto
        /// the UI thread, and any failure, for example after the window is gone, is ignored.
        /// </summary>
        void iAudioEngine__UpdateVolume(int volume)
        {
            try
            {
                this.Invoke(new UpdateMeter(_UpdateMeter), new object[] { volume });
            }
            catch
            {

            }
        }

        public delegate void UpdateMeter(int value);

        /// <summary>
        /// Shows the captured level on the selected item's meter and on the progress bar. It also
        /// triggers auto volume when the level is too high.
        /// </summary>
        private void _UpdateMeter(int value)
        {
            #region Meter della listbox
            // The meter is updated only when an item is selected and that item shows its meter
            // bar, which the activation handler turns on for live items.
            int lIndex = dxListboxEx1.SelectedIndex;
            if (lIndex != -1)
            {
                dxListBoxItem lItemMaster = (dxListBoxItem)dxListboxEx1.Items[lIndex];
                if (lItemMaster.ShowMeterBar)
                {
                    
                    if ( mGenMode == DX_MODE_USE.DX_MODE_SOUNDCARD)
                    {
                        lItemMaster.MeterValue = value;
                    }
                    else
                    {
                        lItemMaster.MeterValue = value;
                    }
                }
            }
            #endregion

            // Readings at or above the bar's Maximum are not shown, which keeps the bar's Value
            // within range.
            if (value < dxProgressBar1.Maximum)
            {
                dxProgressBar1.Value = value;
            }

            // Example: a reading of 80 with the Live button up and AutoVolume 1 lowers the music
            // by one step. Every later reading above 75 lowers it one more step.
            if (value > VOLUME_LIMIT && dxButtonEx1.Pressed == false && iManageMixer.AutoVolume == 1)
            {
                AdjustVolume();
            }
        }

        /// <summary>
        /// Lowers the music volume by one step by running the options window off screen. It loads
        /// the window's current values, moves its wave-in bar down by one, saves and applies that
        /// value, then runs the window's own button handler.
        /// </summary>
        private void AdjustVolume()
        {
            try
            {
                using (FrmOption iPanelOption = new FrmOption())
                {
                    iPanelOption.SetMixer(iManageMixer);
                    iPanelOption.FrmOption_Load(this, new EventArgs());
                    // Example: a bar at 40 becomes 39. A bar already at its Minimum makes the
                    // TrackBar throw, and that exception reaches the caller.
                    iPanelOption.tBarWaveIn.Value -= 1;

                    // The new level is stored as V_P_MUSIC_MAX, so LoadSettings restores the
                    // lowered level on the next start.
                    ManageSettings.Instance.SetSettingsValue("V_P_MUSIC_MAX", iPanelOption.tBarWaveIn.Value.ToString());
                    iManageMixer.VolumeMusic = iPanelOption.tBarWaveIn.Value;
                    iPanelOption.button1_Click(this, new EventArgs());
                }
            }
            catch (Exception xpt)
            {
                throw xpt;
            }
            
        }

        /// <summary>
        /// Handles files dropped onto the list from outside. Each path is checked by extension,
        /// added to the playlist server at the drop position, and in file-source mode also given to
        /// the encoder.
        /// </summary>
        void dxListboxEx1__OnDraggedFileFromExtern(object[] aFile, int aIndexInFrontOf)
        {
            //CASO INSERIMENTO DI FILE ESTERNALED
            try
            {
                for (int i = 0; i < aFile.Length; i++)
                {
                    string lPath = aFile[i].ToString();//Path del file
                    // The extension is lower-cased, so "Song.MP3" gives ".mp3" and is accepted.
                    string lExt = Path.GetExtension(lPath);
                    lExt = lExt.ToLower();

                    if (lExt == ".mp3" || lExt == ".wmv" || lExt == ".wma")
                    {
                        // In the CYROZA playlist mode a drop is accepted only right after the
                        // selected item. With nothing selected the limit is 2994, so only a drop
                        // at index 2995 passes.
                        int lMaxCount = dxListboxEx1.SelectedIndex;
                        if (lMaxCount == -1)
                        {
                            // Value used as the selected index when the list has no selection.
                            lMaxCount = 2994;
                        }


                        switch (dxListboxEx1.ModoDUsoListbox)
                        {
                            case dxListboxEx.DXLI_MODI_USO.DXLI_MODO_NORMALE:


                                PlaylistItem lPlIt = iManagePlaylistServer.AddPlaylistItem (lPath, 
                                    ManagePlaylistServer.MNPLAYLIST_TYPE_REQUESTED.MNPLAYLIST_TYPE_LOCAL, 
                                    aIndexInFrontOf);

                                if (mGenMode == DX_MODE_USE.DX_MODE_FILESOURCE)
                                {

                                    iManageEncoder.AddMediaSourceToEncoderCollection(lPlIt);
                                }
                               
                                break;

                            case dxListboxEx.DXLI_MODI_USO.DXLI_MODO_CYROZA_PLAYLIST:

                                // Example: selected index 4 accepts a drop at index 5 and jumps to
                                // the normal-mode code. A drop anywhere else leaves the whole
                                // method, so files later in the array are also skipped.
                                if (aIndexInFrontOf == lMaxCount + 1)
                                {
                                    goto case dxListboxEx.DXLI_MODI_USO.DXLI_MODO_NORMALE;
                                }
                                else
                                {
                                    return;
                                }
                                
                                
                        }


                       
                    }
                    else
                    {
                        // An unsupported extension is reported through the error manager, and the
                        // loop goes on with the next file.
                        iManageError.GetErrorAndDevelop(
                            new Exception("Estensione " + lExt + " del file non supportata."));

                    }

                    // In file-source mode the encoder's rollover sources are rebuilt after each
                    // file, so their order follows the list box.
                    if (mGenMode == DX_MODE_USE.DX_MODE_FILESOURCE)
                    {
                        iManageEncoder.ReorderAutoRollSource(dxListboxEx1, iManagePlaylistServer);
                    }
                }
            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }


        /// <summary>
        /// Evento di lancio per un item da esterno
        /// </summary>
        /// <param name="aItem"></param>
        void dxListboxEx1__OnLaunchOnAirItem(dxListBoxItem aItem)
        {
            try
            {
                // The list box item's Index is used as the key into the playlist server.
                PlaylistItem lItem = iManagePlaylistServer.GetPlaylistItem(aItem.Index);

                switch (mGenMode)
                {
                    case DX_MODE_USE.DX_MODE_FILESOURCE:
                        iManageEncoder.SetActiveSource(lItem);
                      
                        break;
                    case DX_MODE_USE.DX_MODE_SOUNDCARD:

                        // In sound-card mode the player jumps to the item only while it is already
                        // playing; otherwise the request is ignored.
                        if (iManageMediaPlayer.StatePlayer == WMPPlayState.wmppsPlaying)
                        {
                            
                            iManageMediaPlayer.ActiveIndexSong(lItem);
                        }

                        break;
                }
               
               
                
            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }





        #region Callbacks of iManageEncoder & iManageMediaPlayer
        /// <summary>
        /// Raised by the encoder when a listener connects. The counter goes up and the count label
        /// is refreshed.
        /// </summary>
        void iManageEncoder__OnClientConnect(string aAddr)
        {

            if (mCountClientConnected >= 0) mCountClientConnected++;

            labelCountClient.Text = mCountClientConnected.ToString();
        }

        /// <summary>
        /// The count is decremented only above zero, so an extra disconnect event leaves it at 0.
        /// </summary>
        void iManageEncoder__OnClientDisconnect(string aAddr)
        {
            if (mCountClientConnected > 0) mCountClientConnected--;
            labelCountClient.Text = mCountClientConnected.ToString();
        }

        /// <summary>
        /// Returns a finished item to its idle look. In file-source mode the encoder's sources are
        /// rebuilt first.
        /// </summary>
        void iManagePlaylistServer__OnDeactivatedSong(PlaylistItem aItem, PlaylistItem.PLI_TYPE iType)
        {
            #region Disattivo barra - alerta!
            if (mGenMode == DX_MODE_USE.DX_MODE_FILESOURCE)
            {
                //Riordino le source del media encoder
                 iManageEncoder.ReorderAutoRollSource(dxListboxEx1, iManagePlaylistServer);
            }
            
            

            // The playlist item's Index is used directly as the list box position here, unlike the
            // other handlers, which search for a matching Index.
            dxListBoxItem lDxItem = (dxListBoxItem)dxListboxEx1.Items[aItem.Index];
            // The fourth text goes back to the full length, for example 215 scrolled seconds
            // formatted by the playlist server.
            lDxItem.ForthText = iManagePlaylistServer.CalculateTimeFromSeconds(lDxItem.DurationScrolling);
            lDxItem.IncrementElapsedTime = false;
            lDxItem.TimeElapsedFromStart = 0;
            lDxItem.ScrollerActivate = false;
            lDxItem.StopMeterBar();
            #endregion

        }

        #region Callbacks of ManageEncoder
        /// <summary>
        /// Shows the public address on port 8080 once the encoder is running, then starts the
        /// player in the mode that matches mGenMode.
        /// </summary>
        void iManageEncoder__OnBroadServerStart()
        {
            labelUrlServer.Text = "http://" + iManageServerEvent.IPAddress + ":8080";

            // File-source mode starts the player in its local URL mode, and sound-card mode starts
            // it on its playlist.
            switch (mGenMode)
            {
                case DX_MODE_USE.DX_MODE_FILESOURCE:
                          iManageMediaPlayer.StartMediaPlayer(ManageMediaPlayer.MNG_MEDIA_PLAYER_URL_TYPE.MNG_MEDIA_PLAYER_URL_LOCAL);
                    break;
                case DX_MODE_USE.DX_MODE_SOUNDCARD:
                    iManageMediaPlayer.StartMediaPlayer(ManageMediaPlayer.MNG_MEDIA_PLAYER_URL_TYPE.MNG_MEDIA_PLAYER_PLAYPLAYLIST);
                    break;
            }
        }

        /// <summary>
        /// Resets the whole UI to its idle state: listener count 0, no selection, empty address,
        /// player stopped and every item deactivated.
        /// </summary>
        void iManageEncoder__OnBroadServerStop()
        {
            try
            {
                mCountClientConnected = 0;
                labelCountClient.Text = mCountClientConnected.ToString();
                
                //0 Deseleziono tutto
                this.dxListboxEx1.SelectedIndex = -1;

                //1 Cancello l'indirizzo
                labelUrlServer.Text = "";

                //2 Player stop
                    iManageMediaPlayer.StopMediaPlayer();

                //2 Resetto lo stato degli item
                    DeactivateAllItem();

            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }

        /// <summary>
        /// For every list item it looks up the playlist item, restores the fourth text to the full
        /// duration, and stops the scroller, elapsed time and meter bar.
        /// </summary>
        private void DeactivateAllItem()
        {
            for (int i = 0; i < dxListboxEx1.Items.Count; i++)
            {
                dxListBoxItem lDxItem = (dxListBoxItem)dxListboxEx1.Items[i];

                PlaylistItem lPlItem = iManagePlaylistServer.GetPlaylistItem(lDxItem.Index);

                lDxItem.ForthText = iManagePlaylistServer.CalculateTimeFromSeconds(lPlItem.Seconds);

                lDxItem.TimeElapsedFromStart = 0;
                lDxItem.ScrollerActivate = false;
                lDxItem.IncrementElapsedTime = false;
                lDxItem.StopScroller();

                lDxItem.ShowMeterBar = false;
            }
        }
        #endregion

        /// <summary>
        /// Errors raised inside the list box are only logged with a "FORM : " prefix.
        /// </summary>
        void dxListboxEx1__OnLaunchErrorFromPlaylistItem(Exception err)
        {
            iUt.LogEvent("FORM : " + err.Message, LogLevel.Error);
        }

        /// <summary>
        /// Raised after an item is dragged to a new place. File-source mode rebuilds the encoder's
        /// sources in the new order, and sound-card mode swaps the two items in the player's
        /// playlist.
        /// </summary>
        void dxListboxEx1__OnChangeOrderPlaylistItem(dxListBoxItem dxDragged, dxListBoxItem dxSubst)
        {
            switch (mGenMode)
            {
                case DX_MODE_USE.DX_MODE_FILESOURCE:
                    iManageEncoder.ReorderAutoRollSource(dxListboxEx1, iManagePlaylistServer);
                    break;
                case DX_MODE_USE.DX_MODE_SOUNDCARD:

                    PlaylistItem lPlItemDragged = iManagePlaylistServer.GetPlaylistItem(dxDragged.Index);
                    PlaylistItem lPlItemSubst= iManagePlaylistServer.GetPlaylistItem(dxSubst.Index);

                    iManageMediaPlayer.SwitchMediaItem(lPlItemDragged, lPlItemSubst);

                  break;
            }


            
        }




        /// <summary>
        /// Deletes an item from the playlist server and from the encoder or player that matches the
        /// current mode. The list box itself is updated later, by the playlist server's remove
        /// event.
        /// </summary>
        void dxListboxEx1__OnDeleteItem(dxListBoxItem aItem)
        {
            try
            {
                PlaylistItem lItem = iManagePlaylistServer.GetPlaylistItem(aItem.Index);

                // An active item is never deleted.
                if (lItem.isActive) return;

                switch (dxListboxEx1.ModoDUsoListbox)
                {
                    case dxListboxEx.DXLI_MODI_USO.DXLI_MODO_NORMALE:

                        iManagePlaylistServer.RemovePlaylistItem(lItem);


                        if (mGenMode == DX_MODE_USE.DX_MODE_FILESOURCE)
                        {
                            iManageEncoder.RemoveMediaSourceToEncoderCollection(lItem);
                            //Riordino le source del media encoder
                            iManageEncoder.ReorderAutoRollSource(dxListboxEx1, iManagePlaylistServer);
                        }

                        if (mGenMode == DX_MODE_USE.DX_MODE_SOUNDCARD)
                        {
                            iManageMediaPlayer.RemovePlaylistMediaPlayer(0, lItem);
                        }

                        break;

                    case dxListboxEx.DXLI_MODI_USO.DXLI_MODO_CYROZA_PLAYLIST:
                        // In the CYROZA playlist mode the item right after the selected one is
                        // also protected. Example: with index 3 selected, deleting index 4 is
                        // refused and deleting index 6 goes on.
                        if (!lItem.isActive && lItem.Index != dxListboxEx1.SelectedIndex + 1)
                        {
                            goto case dxListboxEx.DXLI_MODI_USO.DXLI_MODO_NORMALE;
                        }
                        else
                        {
                            return;
                        }
                      
                        
                }


                
                
            }
            catch (Exception xt)
            {
                iManageError.GetErrorAndDevelop(xt);
            }
        }













		#endregion

		#region Callbacks of ManagePlaylistServer

	    /// <summary>
	    /// Makes the encoder switch to the item after the selected one. From the last item it wraps
	    /// around to the first.
	    /// </summary>
	    private void MoveNextPlaylistItem()
        {
            try
            {
                PlaylistItem lNextItem = null;
                //Ricavo il prossimo elemento
                int lIndex = this.dxListboxEx1.SelectedIndex;

                // With an empty list, SelectedIndex is -1 and Count - 1 is also -1, so Items[0]
                // throws and the error manager reports it.
                if (lIndex == dxListboxEx1.Items.Count - 1)
                {
                    dxListBoxItem lDxItem = (dxListBoxItem)dxListboxEx1.Items[0];
                    lNextItem = iManagePlaylistServer.GetPlaylistItem(lDxItem.Index);
                }
                else
                {
                    dxListBoxItem lDxItem = (dxListBoxItem)dxListboxEx1.Items[lIndex + 1];
                    lNextItem = iManagePlaylistServer.GetPlaylistItem(lDxItem.Index);
                    // A next item that is not local stops the move, so remote items are never
                    // activated this way. The wrapped-around first item is not checked.
                    if (!lNextItem.isLocal)
                    {
                        return;
                    }
                }
                iManageEncoder.SetActiveSource(lNextItem);
            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }




        /// <summary>
        /// Highlights the activated item, resets every other item, restarts capture and marks the
        /// encoder's temporary state.
        /// </summary>
        void iManagePlaylistServer__OnActivatedSong(PlaylistItem aItem, PlaylistItem.PLI_TYPE iType)
        {
            try
            {



                //8 grafico lista

                for (int i = 0; i < dxListboxEx1.Items.Count; i++)
                {
                    dxListBoxItem lDxItem = (dxListBoxItem)dxListboxEx1.Items[i];

                    // The item is found by matching Index, not by position, so it is found even
                    // after reordering.
                    if (lDxItem.Index == aItem.Index)
                    {
                        dxListboxEx1.SelectedItem = lDxItem;
                        switch (aItem.Type)
                        {
                            case PlaylistItem.PLI_TYPE.PLI_FILE:


                                // File items scroll for their known length in seconds, so the bar
                                // reaches its end when the song should finish.
                                lDxItem.ScrollerMode = dxListBoxItem.DXLISTBOX_ITEM_SCROLL_MODE.DXLISTBOX_ITEM_SCROLL_MODE_DURATION;
                                lDxItem.ScrollerColor = Color.Yellow;
                                lDxItem.IncrementElapsedTime = true;
                                lDxItem.ScrollerOpacity = 70;
                                lDxItem.DurationScrolling = aItem.Seconds;
                                lDxItem.StartScroller();

                                break;

                            // Live items have no length, so their scroller runs undetermined in
                            // steps of 30. Their meter bar is shown at 70 by 6 pixels, and
                            // _UpdateMeter then fills it.
                            case PlaylistItem.PLI_TYPE.PLI_LIVE:


                                lDxItem.ScrollerMode = dxListBoxItem.DXLISTBOX_ITEM_SCROLL_MODE.DXLISTBOX_ITEM_SCROLL_MODE_UNDETERMINATE;
                                lDxItem.ScrollerColor = Color.Yellow;
                                lDxItem.StepUpNext = 30;
                                lDxItem.IncrementElapsedTime = true;
                                lDxItem.ScrollerOpacity = 70;
                                lDxItem.StartScroller();

                                lDxItem.SizeMeter = new Size(70, 6);

                                lDxItem.StartMeterBar();
                                break;
                        }
                    }
                }
                //9 Gestione dei client plus in base alla configurazione della playlist
                
                    iClientPlusCollection.GetClientPlusActiveFromCollection();
                

                //Start capture for check volume
                    if (iType == PlaylistItem.PLI_TYPE.PLI_LIVE)
                    {
                        // Capture restarts for both live and file items, so the level check for
                        // auto volume keeps running.
                        iAudioEngine.StartCapture();
                    }
                    else if (iType == PlaylistItem.PLI_TYPE.PLI_FILE)
                    {
                        iAudioEngine.StartCapture();
                    }

                #region Disattivo le altre

                // Disattivo tutte le altre
                for (int i = 0; i < dxListboxEx1.Items.Count; i++)
                {
                    // The item just selected above is skipped, and every other item is reset as in
                    // DeactivateAllItem.
                    if (dxListboxEx1.SelectedIndex != i)
                    {
                        dxListBoxItem lDxItem = (dxListBoxItem)dxListboxEx1.Items[i];

                        PlaylistItem lPlItem = iManagePlaylistServer.GetPlaylistItem(lDxItem.Index);

                        lDxItem.ForthText = iManagePlaylistServer.CalculateTimeFromSeconds(lPlItem.Seconds);
                        lDxItem.TimeElapsedFromStart = 0;
                        lDxItem.ScrollerActivate = false;
                        lDxItem.IncrementElapsedTime = false;
                        lDxItem.StopScroller();
                        lDxItem.ShowMeterBar = false;
                    }

                }
                // Sets the encoder's isStateTemp flag after each activation.
                iManageEncoder.isStateTemp = true;

                iUt.LogEvent("FORM1 :: ONACTIVATE SONG :: ITEM : dati " + aItem.Artist + " " + aItem.Song + " " + aItem.NickServer, LogLevel.Info);
                #endregion

            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }

        #region Do the job functions
        /// <summary>
        /// Creates the list box row for a playlist item. An index of -1 appends the row, and any
        /// other value inserts it before that position.
        /// </summary>
        private void AddPlaylistItemToPlaylistComponent(PlaylistItem aItem, int aIndexInFront)
        {
            try
            {
                // The rows show song, artist, "in streaming da " plus the server nickname, and the
                // duration.
                dxListBoxItem lItem = new dxListBoxItem(aItem.Song, aItem.Artist, iPrefixThirdText + aItem.NickServer, aItem.Duration, ref dxListboxEx1);
                // Index copies the playlist server's key; every handler uses it to get back from a
                // row to its playlist item.
                lItem.Index = aItem.Index;



                switch (aItem.Type)
                {

                    case PlaylistItem.PLI_TYPE.PLI_FILE:

                        lItem.ScrollerMode = dxListBoxItem.DXLISTBOX_ITEM_SCROLL_MODE.DXLISTBOX_ITEM_SCROLL_MODE_DURATION;
                        break;
                    case PlaylistItem.PLI_TYPE.PLI_LIVE:

                        lItem.ScrollerMode = dxListBoxItem.DXLISTBOX_ITEM_SCROLL_MODE.DXLISTBOX_ITEM_SCROLL_MODE_UNDETERMINATE;
                        // Live rows are drawn orange and scroll without a fixed length.
                        lItem.BackgroundColor = Color.Orange;
                        break;
                }

                if (aIndexInFront == -1)
                {
                    dxListboxEx1.Items.Add(lItem);
                }
                else
                {
                    dxListboxEx1.Items.Insert(aIndexInFront, lItem);
                }



            }
            catch (Exception xt)
            {
                iManageError.GetErrorAndDevelop(xt);
            }
        }
        /// <summary>
        /// Removes the row or rows whose Index matches the playlist item; the search goes by key,
        /// not by position.
        /// </summary>
        private void RemovePlaylistItemToPlaylistComponent(PlaylistItem aItem)
        {
            try
            {
                //Mi ricavo il giusto itemListbox a partire dall'index del playlistItem
                for (int i = 0; i < dxListboxEx1.Items.Count; i++)
                {
                    dxListBoxItem lTempItem = (dxListBoxItem)dxListboxEx1.Items[i];
                    if (lTempItem.Index == aItem.Index)
                    {
                        dxListboxEx1.Items.Remove(lTempItem);
                    }
                }
            }
            catch (Exception xt)
            {
                iManageError.GetErrorAndDevelop(xt);
            }
        }

        #endregion

        /// <summary>
        /// Mirrors the playlist server's add and remove events into the list box and, where needed,
        /// into the player. This keeps all the views in the same order.
        /// </summary>
        void iManagePlaylistServer__OnChangedPlaylist(PlaylistItem aItem, ManagePlaylistServer.MNPLAYLIST_CHANGE_ACTION aAction, int aIndexInFront)
        {

            try
            {
                switch (aAction)
                {

                    case ManagePlaylistServer.MNPLAYLIST_CHANGE_ACTION.MNPLAYLIST_ADD_ITEM:

                        AddPlaylistItemToPlaylistComponent(aItem, aIndexInFront);

                        // Only sound-card mode keeps a player playlist. An index of -1 appends,
                        // and any other index inserts at that position.
                        if (mGenMode == DX_MODE_USE.DX_MODE_SOUNDCARD)
                        {
                            if (aIndexInFront == -1)
                            {
                                iManageMediaPlayer.AddItemToPlaylistMediaPlayer(aItem);
                            }
                            else
                            {
                                iManageMediaPlayer.AddItemToPlaylistMediaPlayerEx(aItem, aIndexInFront);
                            }
                        }
                        break;

                    case ManagePlaylistServer.MNPLAYLIST_CHANGE_ACTION.MNPLAYLIST_REMOVE_ITEM:

                        RemovePlaylistItemToPlaylistComponent(aItem);

                        // Removal is also sent to the player in file-source mode.
                        iManageMediaPlayer.RemovePlaylistMediaPlayer(0, aItem);

                        break;
                }



            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }
        #endregion
        #region Callbacks for managing changeBroadcastserverfeature
        /// <summary>
        /// Looks up the connected client that belongs to a nickname and logs an error when there is
        /// none.
        /// </summary>
        void iManagePlaylistServer__OnChangeBroadServer(string nickServer, PlaylistItem aItem)
        {
            //Cerco il client plus con quel determinato nick
            try
            {
                iUt.LogEvent("FORM :: ENTER ON CHANGE BROAD SERVER", LogLevel.Info);
                // Nicknames are lower-cased before the lookup, so "Local" and "local" find the
                // same client.
                nickServer = nickServer.ToLower();

                ClientPlus cClPlus = iClientPlusCollection.GetClientPlusFromNick(nickServer);

                if (cClPlus == null)
                {
                    iUt.LogEvent("FORM :: non c'è nessun server associato al nick :: dati " + nickServer, LogLevel.Error);
                }
            }
            catch (Exception xt)
            {
                iUt.LogEvent("FORM :: ERROR : DATI " + xt.Message, LogLevel.Error);
                iManageError.GetErrorAndDevelop(xt);

            }

        }
        #endregion


        #region Callbacks of iServer
        /// <summary>
        /// Each accepted socket is wrapped in a ClientPlus and kept in the shared collection. The
        /// collection is later searched by nickname and by socket.
        /// </summary>
        void iServer__OnConnectionAccepted(System.Net.Sockets.Socket remote)
        {
            try
            {
                ClientPlus lClPlus = new ClientPlus(remote);
                // A welcome message is then sent to the new socket through the server event
                // manager.
                iClientPlusCollection.AddElementToCollection(lClPlus);

                //Mando il messaggio di benvenuto !
                iManageServerEvent.ManageSendDataServer.SendWelcomeMessage("Benvenuto frocione...", remote);
            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }
        /// <summary>
        /// The client is removed by its socket, the same key used when it was added.
        /// </summary>
        void iServer__OnDisconnectedClient(System.Net.Sockets.Socket remote)
        {
            try
            {
               
                iClientPlusCollection.RemoveElementToCollection(remote);
            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }
        /// <summary>
        /// Raw text from a client is given to the server event manager, which parses it and
        /// answers.
        /// </summary>
        void iServer__OnReceivedDataFromClient(System.Net.Sockets.Socket remote, string data)
        {
            try
            {
                //fa riferimento a manageparserserverevent
                iManageServerEvent.GetDataFromSocket(remote, data);
            }
            catch (Exception xpt)
            {
                iUt.LogEvent("ERRORE FORM1: " + xpt.Message, LogLevel.Error);
                iManageError.GetErrorAndDevelop(xpt);
            }
        }
        #endregion

        private void button2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Deletes the selected item only when it is not active and was added locally. Any other
        /// case is thrown into its own catch so the message goes through the error manager.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {//Cancello un item dalla playlist
            try
            {
                //Ricavo l'index dell'elemento della playlist da rimuovere
                dxListBoxItem lDxItem = (dxListBoxItem)dxListboxEx1.SelectedItem;

                // The list box position is used as the playlist index here.
                PlaylistItem lPlItem = iManagePlaylistServer.GetPlaylistItem(dxListboxEx1.SelectedIndex);

                if (lPlItem != null)
                {
                    // The & operator evaluates both tests; for bool values the result is the same
                    // as with &&.
                    if (lPlItem.isActive == false & lPlItem.isLocal == true)
                    {
                        iManagePlaylistServer.RemovePlaylistItem(lPlItem);
                        iManageEncoder.RemoveMediaSourceToEncoderCollection(lPlItem.Index);
                    }
                    else
                    {
                        iUt.LogEvent("FORM :: La playlistItem che si vuole eliminare è attualmente attiva oppure è stata creata da un altro utente...", LogLevel.Warn);
                        throw new Exception("La playlistItem che si vuole eliminare è attualmente attiva oppure è stata creata da un altro utente...");
                    }
                }
            }
            catch (Exception xt)
            {
                iUt.LogEvent("FORM :: ERrore nella funzione di eliminazione di una playlist...", LogLevel.Error);
                iManageError.GetErrorAndDevelop(xt);
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
        }

        private void button5_Click(object sender, EventArgs e)
        {
        }
        private void timer1_Tick(object sender, EventArgs e)
        {

        }

        private void button6_Click(object sender, EventArgs e)
        {
        }
        private void dxListboxEx1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void doubleBufferedPanel1_Paint(object sender, PaintEventArgs e)
        {
        }

        private void glassButton1_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Start Broad toggles the encoder. When stopped, it sets up the server, makes the first
        /// list row the active source and starts; when running, it stops. Any other encoder state
        /// does nothing.
        /// </summary>
        private void glassButton1_Click_1(object sender, EventArgs e)
        {
            try
            {

                // In sound-card mode an encoder with no source groups first gets one live local
                // source, because the encoder needs a source before it can start.
                if ( mGenMode == DX_MODE_USE.DX_MODE_SOUNDCARD && iManageEncoder.Encoder.SourceGroupCollection.Count <= 0)
                {
                    PlaylistItem lItem = new PlaylistItem();
                    lItem.Type = PlaylistItem.PLI_TYPE.PLI_LIVE;
                    lItem.isLocal = true;
                    lItem.NickServer = "local";

                    iManageEncoder.AddLiveMediaSourceToEncoderCollection(lItem);
                }
                // The caption changes only after start_streaming_server returns, so a failed start
                // leaves it as "Start Broad".
                if (iManageEncoder.State == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED)
                {
                    iManageEncoder.initialize_streaming_server();

                    //seleziono il primo della lista
                    dxListBoxItem lDxItem = (dxListBoxItem)dxListboxEx1.Items[0];
                    // An empty list makes the Items[0] read above throw after the streaming server
                    // was already initialised, and the error manager reports it.
                    PlaylistItem lItem = iManagePlaylistServer.GetPlaylistItem(lDxItem.Index);
                    iManageEncoder.SetActiveSource(lItem);

                    iManageEncoder.start_streaming_server();
                    glassButton1.Text = "Stop Broad";

                }
                else if (iManageEncoder.State == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING)
                {
                    // Stopping the encoder raises its stop event, which resets the rest of the UI.
                    iManageEncoder.stop_streaming_server();

                    glassButton1.Text = "Start Broad";
                }
            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }


        private void dxListboxEx1_SelectedIndexChanged_1(object sender, EventArgs e)
        {

        }

        private void labelUrlServer_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Copies the broadcast address unless it is empty, like the copy button on the URL label.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            if (labelUrlServer.Text != "")
            {
                Clipboard.SetText(labelUrlServer.Text);
            }

        }





        private void volumeMeter1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Starts or stops the internal TCP server according to its state and updates the caption.
        /// The button is hidden by default.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                if (iServer.State == dxTCPServer.eDX_SERVER_STATE.eDX_SERVER_STOPPED)
                {
                    iServer.Initialize_socket();
                    button1.Text = "STOP Server";
                }
                else if (iServer.State == dxTCPServer.eDX_SERVER_STATE.eDX_SERVER_STARTED)
                {
                    iServer.Close();
                    button1.Text = "START Server";
                }
            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }

        private void labelCountClient_Click(object sender, EventArgs e)
        {

        }

        private void dxListboxEx1_SelectedIndexChanged_2(object sender, EventArgs e)
        {

        }

        private void button3_Click_1(object sender, EventArgs e)
        {
        }

        private void dxProgressBar1_Click(object sender, EventArgs e)
        {
            
        }

        private void button6_Click_1(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The credits panel is given the listbox's size and location so it covers the list. Its
        /// handlers are removed and added again on every call, so each is joined once.
        /// </summary>
        private void SetupCreditsPanel()
        {
            dxPanel1.Size = dxListboxEx1.Size;
            lblCrd10.Text = "ver. " + System.Windows.Forms.Application.ProductVersion;
            dxPanel1.Location = dxListboxEx1.Location;
            dxPanel1._OnStartCloseAnimation -= new dxPanel.OnStartCloseAnimation(dxPanel1__OnStartCloseAnimation);
            dxPanel1._OnEndOpenAnimation -= new dxPanel.OnEndOpenAnimation(dxPanel1__OnEndOpenAnimation);
            dxPanel1._OnStartCloseAnimation += new dxPanel.OnStartCloseAnimation(dxPanel1__OnStartCloseAnimation);
            dxPanel1._OnEndOpenAnimation += new dxPanel.OnEndOpenAnimation(dxPanel1__OnEndOpenAnimation);
            // The animation is set back to fade-in on every open, since the close button plays a
            // fade-out.
            dxPanel1.Animation = dxPanel.DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_IN;
            dxPanel1.ActionAfterClick = dxPanel.DXACTION_AFTER_CLICK.DXACTION_AFTER_CLICK_NONE;
            
            // The labels stay hidden during the fade-in; the end-of-open handler shows them.
            dxPanel1.StartAnimation();

        }

        /// <summary>
        /// The credit labels and buttons appear only once the panel has finished opening.
        /// </summary>
        void dxPanel1__OnEndOpenAnimation()
        {
            SetLabelCreditVisible(true);
        }

        /// <summary>
        /// They are hidden as soon as closing starts, so they do not float over the fading panel.
        /// </summary>
        void dxPanel1__OnStartCloseAnimation()
        {
            SetLabelCreditVisible(false);
        }

        /// <summary>
        /// Sets Visible on every control in iArrayCreditsControl to the given value.
        /// </summary>
        private void SetLabelCreditVisible(bool aMode)
        {
            for (int i = 0; i < iArrayCreditsControl.Count; i++)
            {
                iArrayCreditsControl[i].Visible = aMode;
            }
        }

        private void dxPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Two-step feedback button. The first click shows the mail and comment boxes and changes
        /// the caption to "Invia ...", and the caption itself records which step comes next. The
        /// second click sends the text and resets everything.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            // The send step runs only when the caption is exactly "Invia ...".
            if (button7.Text == "Invia ...")
            {
                dxSendo.Service1 lSend = new dxSendo.Service1();
                // A hub that cannot be reached leaves lRes at 0, so the warning below shows.
                int lRes = 0;
                try
                {
                    lRes = lSend.Sendo("YOUR_SERVICE_KEY",
            "Feedback da utente Parsifal", "Utente con mail :" + txtMail.Text + Environment.NewLine
            + txtComment.Text);
                }
                catch (Exception xpt)
                {
                    iManageError.GetErrorAndDevelop(xpt);
                }

                // Only a return value of 1 counts as sent; any other value, or an exception, shows
                // the warning and logs an error.
                if (lRes == 1)
                {
                    MessageBox.Show("Il tuo commento è stato inviato", "Conferma", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    iUt.LogEvent("Commento inviato  correttamente", LogLevel.Info);
                    
                }
                else
                {
                    MessageBox.Show("Non è stato possibile spedire il commento." + Environment.NewLine +
                        "Riprova più tardi.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    
                    iUt.LogEvent("Errore d'invio del commento!", LogLevel.Error);
                }

                // After either outcome the boxes are hidden and get their starting texts back, so
                // the next click begins again at the first step.
                txtComment.Visible = false;
                txtMail.Visible = false;
                txtMail.Text = "tuamail@mail.it";
                txtComment.Text = "Commento ...";
                button7.Text = "Invia un commento";
                
            }
            else
            {
                txtComment.Visible = true;
                txtMail.Visible = true;
                txtMail.Focus();
                txtMail.SelectAll();
                button7.Text = "Invia ...";
            }
        }

        /// <summary>
        /// Closing the credits plays a fade-out; the start-of-close handler hides the labels.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {

            dxPanel1.StartAnimation(dxPanel.DXPANEL_ANIMATION.DXPANEL_ANIMATION_FADE_OUT);

        }

        /// <summary>
        /// The "+" button asks the playlist server to add an item. Sound-card mode uses the Ex
        /// variant, and file-source mode uses the plain one.
        /// </summary>
        private void glassButton2_Click(object sender, EventArgs e)
        {
            switch (mGenMode)
            {
                case DX_MODE_USE.DX_MODE_SOUNDCARD:
                    #region Codice eseguito in soundcardMode
                    try
                    {
                        iManagePlaylistServer.AddPlaylistItemFromServerEx();
                    }
                    catch (Exception xpt)
                    {
                        iManageError.GetErrorAndDevelop(xpt);
                    }
                    #endregion
                    break;

                case DX_MODE_USE.DX_MODE_FILESOURCE:
                    #region Codice eseguito in fileSource mode
                    try
                    {
                        iManagePlaylistServer.AddPlaylistItemFromServer();
                    }
                    catch (Exception xpt)
                    {
                        iManageError.GetErrorAndDevelop(xpt);
                    }
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// "+ Live" adds a live local item, first to the encoder's sources and then to the playlist
        /// server, whose add event then shows it in the list.
        /// </summary>
        private void button4_Click_1(object sender, EventArgs e)
        {
            try
            {

                PlaylistItem lItem = new PlaylistItem();
                lItem.Type = PlaylistItem.PLI_TYPE.PLI_LIVE;
                lItem.isLocal = true;
                lItem.NickServer = "local";

               
                // The encoder gets the source before the playlist server announces the item.
                iManageEncoder.AddLiveMediaSourceToEncoderCollection(lItem);
                iManagePlaylistServer.AddPlaylistItem(lItem);
            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }

        /// <summary>
        /// Next: file-source mode switches the encoder to the following item, and sound-card mode
        /// asks the player for the next song.
        /// </summary>
        private void button5_Click_1(object sender, EventArgs e)
        {
            switch (mGenMode)
            {
                case DX_MODE_USE.DX_MODE_FILESOURCE:
                    #region Codice eseguito in fileSource mode
                    MoveNextPlaylistItem();
                    #endregion
                    break;

                case DX_MODE_USE.DX_MODE_SOUNDCARD:
                    #region Codice eseguito in soundcardMode
                    iManageMediaPlayer.NextSong();
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// Opens a new options window each time, placed 35 pixels right of and 50 pixels below this
        /// window's top-left corner, and bound to the same mixer.
        /// </summary>
        private void button3_Click_2(object sender, EventArgs e)
        {
            try
            {
                frmOption = new FrmOption();
                frmOption.Location = new Point(this.Location.X + 35, this.Location.Y + 50);
                frmOption.SetMixer(iManageMixer);
                frmOption.Show();

            }
            catch (Exception xpt)
            {
                iManageError.GetErrorAndDevelop(xpt);
            }
        }

        /// <summary>
        /// Credits: resizes the panel over the list and plays its opening animation.
        /// </summary>
        private void button6_Click_2(object sender, EventArgs e)
        {
            SetupCreditsPanel();
     
        }
        #endregion
        #endregion
    }
}
