/*
 * Wraps a media player control and an encoder so that playlist entries can be played locally and
 * broadcast as a stream. ManageMediaPlayer keeps the player's current playlist in step with
 * PlaylistItem objects by matching each item's PhysicalPath against a media's sourceURL. It also
 * forwards the control's media-change and play-state events. ManageEncoder builds one encoder
 * source group per PlaylistItem, named by its GroupName, with one audio source and the profile at
 * INDEX_FOR_PROFILE. It chains the groups with auto-rollover into a loop in list box order, then
 * broadcasts over HTTP on port 8080, the same port the player's local URL points at. Both classes
 * keep a state field that only their event handlers update: mStatePlayer for the player and mState
 * for the encoder.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using NLog;

namespace Parsifal
{
    /// <summary>
    /// Summary description for Modulo supplementare per il Media Player
    /// </summary>
    public class ManageMediaPlayer
    {
        //delegates
        public delegate void OnMediaPlayerChangeCurrentPlaylistItem(WMPLib.IWMPMedia aMedia);
        /// <summary>
        /// Raised with the new play state after StatePlayer has already been updated to that state.
        /// </summary>
        public delegate void OnMediaPlayerStatePlayChanged(WMPLib.WMPPlayState aState);
        /// <summary>
        /// Loopback address on port 8080, the HTTP port that
        /// ManageEncoder.initialize_streaming_server sets, so MNG_MEDIA_PLAYER_URL_LOCAL makes the
        /// player receive this program's own broadcast.
        /// </summary>
        private string mLocalUrl = "http://127.0.0.1:8080";

        private Utility iUtility;
        /// <summary>
        /// Chooses what StartMediaPlayer does: LOCAL points the player at mLocalUrl, PLAYPLAYLIST
        /// plays the playlist built with the Add methods, and EXTERN does nothing.
        /// </summary>
        public enum MNG_MEDIA_PLAYER_URL_TYPE
        {
            MNG_MEDIA_PLAYER_URL_LOCAL,
            MNG_MEDIA_PLAYER_URL_EXTERN,
            MNG_MEDIA_PLAYER_PLAYPLAYLIST
        }

        private string mExternUrl = null;
        private AxWMPLib.AxWindowsMediaPlayer iPlayer;
        /// <summary>
        /// Holds the last state delivered by the PlayStateChange event; until the first event
        /// arrives it keeps the enum's default value.
        /// </summary>
        private WMPLib.WMPPlayState mStatePlayer;

        public WMPLib.WMPPlayState StatePlayer
        {
            get { return mStatePlayer; }
        }
        #region Events
        public event OnMediaPlayerChangeCurrentPlaylistItem _OnMediaPlayerChangeCurrentPlaylistItem;
        public event OnMediaPlayerStatePlayChanged _OnMediaPlayerStatePlayChanged;
        #endregion

        /// <summary>
        /// Subscribes to four control events; the media-change and play-state handlers turn them
        /// into this class's events, so subscribers to those events see every change the control
        /// reports.
        /// </summary>
        public ManageMediaPlayer(Utility aUtility, AxWMPLib.AxWindowsMediaPlayer aPlayer)
        {
            iUtility = aUtility;
            iPlayer = aPlayer;
            iPlayer.CurrentItemChange += new AxWMPLib._WMPOCXEvents_CurrentItemChangeEventHandler(iPlayer_CurrentItemChange);
            iPlayer.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(iPlayer_PlayStateChange);
            iPlayer.PositionChange += new AxWMPLib._WMPOCXEvents_PositionChangeEventHandler(iPlayer_PositionChange);
            iPlayer.MediaChange += new AxWMPLib._WMPOCXEvents_MediaChangeEventHandler(iPlayer_MediaChange);
        }
        /// <summary>
        /// Dispatches on aType; any value not listed in the switch falls through without touching
        /// the player.
        /// </summary>
        public void StartMediaPlayer(MNG_MEDIA_PLAYER_URL_TYPE aType)
        {
            switch (aType)
            {
                case MNG_MEDIA_PLAYER_URL_TYPE.MNG_MEDIA_PLAYER_URL_LOCAL:

                    // Assigning URL loads the stream at mLocalUrl into the player in place of
                    // whatever it was playing.
                    iPlayer.URL = mLocalUrl;
                    break;
                case MNG_MEDIA_PLAYER_URL_TYPE.MNG_MEDIA_PLAYER_PLAYPLAYLIST:

                    // Starts the current playlist, as filled by AddItemToPlaylistMediaPlayer and
                    // AddItemToPlaylistMediaPlayerEx.
                    iPlayer.Ctlcontrols.play();
                    break;
                case MNG_MEDIA_PLAYER_URL_TYPE.MNG_MEDIA_PLAYER_URL_EXTERN:

                    break;
            }
        }
        /// <summary>
        /// Finds both items in the current playlist by PhysicalPath and moves the dragged one to
        /// the other's index; for example, with playlist [A, B, C], dragging C in front of A gives
        /// index1 2 and index2 0, so moveItem(2, 0) is called.
        /// </summary>
        public void SwitchMediaItem(PlaylistItem drag, PlaylistItem inFront)
        {

            WMPLib.IWMPPlaylist iPlaylist = iPlayer.currentPlaylist;

            int index1 = GetMediaFromSourceUrl(drag.PhysicalPath);
            int index2 = GetMediaFromSourceUrl(inFront.PhysicalPath);

            iPlaylist.moveItem(index1, index2);
        }
        public void NextSong()
        {
            iPlayer.Ctlcontrols.next();
        }
        public void PreviousSong()
        {
            iPlayer.Ctlcontrols.previous();
        }
        /// <summary>
        /// Walks the whole current playlist and calls playItem for every media whose sourceURL
        /// equals the item's PhysicalPath with an exact, case-sensitive comparison; when nothing
        /// matches, the player is left as it is.
        /// </summary>
        public void ActiveIndexSong(PlaylistItem aItem)
        {
            WMPLib.IWMPPlaylist iPlaylist;
            WMPLib.IWMPMedia iMedia;

            try
            {
                iPlaylist = iPlayer.currentPlaylist;
                for (int i = 0; i < iPlaylist.count; i++)
                    {
                        iMedia = iPlaylist[i];
                        if (iMedia.sourceURL == aItem.PhysicalPath)
                        {
                            iPlayer.Ctlcontrols.playItem(iMedia);
                        }
                    }
            }
            catch (Exception e)
            { 
                    // The original exception is folded into the message text through its ToString
                    // form rather than kept as an inner exception.
                    throw new Exception("Errore ne Manage Media Player...su song selezionata : errore : " + e);
            }
        }
        /// <summary>
        /// Returns the index of the last media whose sourceURL equals sourceUrl, or -1 when none
        /// does; for example, in [A, B, A], a search for A returns 2 because the loop keeps
        /// overwriting index.
        /// </summary>
        private int GetMediaFromSourceUrl(string sourceUrl)
        {
            WMPLib.IWMPPlaylist iPlaylist;
            WMPLib.IWMPMedia iMedia = null;
            int index = -1;

            try
            {
                iPlaylist = iPlayer.currentPlaylist;
                for (int i = 0; i < iPlaylist.count; i++)
                {
                    iMedia = iPlaylist[i];
                    if (iMedia.sourceURL == sourceUrl)
                    {
                        index = i;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Errore ne Manage Media Player...su song selezionata : errore : " + e);
            }
            return index;
        }
        public void StopMediaPlayer()
        {
            iPlayer.Ctlcontrols.stop();
        } 
        // evento su cambio media 
        private void iPlayer_MediaChange(object sender, AxWMPLib._WMPOCXEvents_MediaChangeEvent e)
        {
            // The control hands the media over as an untyped object, so it is cast to IWMPMedia
            // before being passed to subscribers.
            WMPLib.IWMPMedia iMedia = (WMPLib.IWMPMedia)e.item;
            if (_OnMediaPlayerChangeCurrentPlaylistItem != null)
                _OnMediaPlayerChangeCurrentPlaylistItem(iMedia);
        }
        private void iPlayer_PositionChange(object sender, AxWMPLib._WMPOCXEvents_PositionChangeEvent e)
        {
        }
        private void iPlayer_CurrentItemChange(object sender, AxWMPLib._WMPOCXEvents_CurrentItemChangeEvent e)
        {
            WMPLib.IWMPMedia iMedia = (WMPLib.IWMPMedia)e.pdispMedia;
        }
        // evento play state
        private void iPlayer_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            // newState arrives as an int and is cast to the play-state enum; it is stored before
            // the event is raised, so handlers reading StatePlayer already see the new value.
            WMPLib.WMPPlayState aState = (WMPLib.WMPPlayState)e.newState;

            mStatePlayer = aState;
            if (_OnMediaPlayerStatePlayChanged != null)
                _OnMediaPlayerStatePlayChanged(aState);
        }
        /// <summary>
        /// Builds a media object from the item's PhysicalPath and appends it, so that path later
        /// becomes the sourceURL used by the lookup methods.
        /// </summary>
        public void AddItemToPlaylistMediaPlayer(PlaylistItem aItem)
        {
            WMPLib.IWMPPlaylist iPlaylist = iPlayer.currentPlaylist;
            WMPLib.IWMPMedia iMedia = iPlayer.newMedia(aItem.PhysicalPath);

            iPlaylist.appendItem(iMedia);
        }
        /// <summary>
        /// inFrontOf is a zero-based position in the current playlist, and the new media is
        /// inserted at that position; for example, 0 puts it first.
        /// </summary>
        public void AddItemToPlaylistMediaPlayerEx(PlaylistItem aItem, int inFrontOf)
        {
            WMPLib.IWMPPlaylist iPlaylist = iPlayer.currentPlaylist;
            WMPLib.IWMPMedia iMedia = iPlayer.newMedia(aItem.PhysicalPath);

            iPlaylist.insertItem(inFrontOf, iMedia);
        }
        /// <summary>
        /// Clears the list box and refills it with media names in playlist order, so right after
        /// the call list index i corresponds to playlist index i.
        /// </summary>
        public void UpdatePlaylistMediaPlayer(ref ListBox aList)
        {
            aList.Items.Clear();
            WMPLib.IWMPPlaylist iPlaylist = iPlayer.currentPlaylist;
            WMPLib.IWMPMedia iMedia;
            for (int i = 0; i < iPlaylist.count; i++)
            {
                iMedia = iPlaylist[i];
                aList.Items.Add(iMedia.name);
            }
        }
        /// <summary>
        /// Removes only the first media whose sourceURL equals the item's PhysicalPath; the return
        /// ends the loop straight after removal, so later duplicates stay.
        /// </summary>
        public void RemovePlaylistMediaPlayer(int index, PlaylistItem aItem)
        {
            WMPLib.IWMPPlaylist iPlaylist = iPlayer.currentPlaylist;
            WMPLib.IWMPMedia iMedia;
            
            for (int i = 0; i < iPlaylist.count; i++)
            {
                iMedia = iPlaylist[i];
                if (aItem.PhysicalPath == iMedia.sourceURL)
                {
                    iPlaylist.removeItem(iMedia);
                    return;
                }
            }
        }
    }
    public partial class ManageEncoder
    {
        /// <summary>
        /// Client events carry only the IP address taken from the encoder's callback; the protocol
        /// is dropped.
        /// </summary>
        public delegate void OnClientConnect(string sIPAddr);
        public delegate void OnClientDisconnect(string sIPAddr);

        public delegate void OnSourceStateStart(WMEncoderLib.WMENC_SOURCE_TYPE enumType, short iIndex, String sSourceGroup, WMEncoderLib.IWMEncSourceGroup iSrcGroup);
        public delegate void OnSourceStateStop(WMEncoderLib.WMENC_SOURCE_TYPE enumType, short iIndex, String sSourceGroup, WMEncoderLib.IWMEncSourceGroup iSrcGroup);

        public delegate void OnBroadServerStart();
        public delegate void OnBroadServerStop();

        /// <summary>
        /// Position in the encoder's ProfileCollection of the output profile given to every group
        /// made by both Add methods; changing it changes the output of all those groups.
        /// </summary>
        private const int INDEX_FOR_PROFILE = 16;

        private WMEncoderLib.WMEncoder iEncoder;
        private Utility iUtility;
        public bool isStateTemp = false;
        /// <summary>
        /// Starts as STOPPED and is changed only by Encoder_OnStateChange, to RUNNING or STOPPED.
        /// </summary>
        private WMEncoderLib.WMENC_ENCODER_STATE mState = WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED;
        #region Events
        public event OnClientConnect _OnClientConnect;
        public event OnClientDisconnect _OnClientDisconnect;
        public event OnBroadServerStart _OnBroadServerStart;
        public event OnBroadServerStop _OnBroadServerStop;
        public event OnSourceStateStart _OnSourceStateStart;
        public event OnSourceStateStop _OnSourceStateStop;
        #endregion

        /// <summary>
        /// Creates the encoder and wires its callbacks, so the events on this class are live once
        /// the constructor returns.
        /// </summary>
        public ManageEncoder(Utility aUtility)
        {
            iUtility = aUtility;
            iEncoder = new WMEncoderLib.WMEncoder();
            AddEventHandlerForEncoder();
        }
        public WMEncoderLib.WMEncoder Encoder
        {
            get { return iEncoder; }
        }
        public WMEncoderLib.WMENC_ENCODER_STATE State
        {
            get { return mState; }
        }
        /// <summary>
        /// Adds one source group per item, named by GroupName; the by-name lookups below return the
        /// first group with that name, so a second group with the same name cannot be reached by
        /// name.
        /// </summary>
        public void AddMediaSourceToEncoderCollection(PlaylistItem aItem)
        {
            try
            {
                // aggiungo il media source all'encoding
                WMEncoderLib.IWMEncProfileCollection iProfileCollection = iEncoder.ProfileCollection;
                WMEncoderLib.IWMEncSourceGroupCollection iSrcGroupCollection = iEncoder.SourceGroupCollection;
                //add  new column set with the group name
                WMEncoderLib.IWMEncSourceGroup2 iSrcGroup = (WMEncoderLib.IWMEncSourceGroup2)(iSrcGroupCollection.Add(aItem.GroupName));

                //now changed to source object and add one audio file.
                WMEncoderLib.IWMEncSource iSrc = iSrcGroup.AddSource(WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_AUDIO);
                // The media file path becomes the single audio input of the new group; the other
                // two arguments are passed as empty strings.
                iSrc.SetInput(aItem.PhysicalPath, "", "");

                // use a preconfigured profile for the format to output
                WMEncoderLib.IWMEncProfile iProfile = iProfileCollection.Item(INDEX_FOR_PROFILE);
                iSrcGroup.Profile = iProfile;

                // Success is logged with the path and group name; on failure the path is logged
                // and the original exception is replaced by a generic message.
                iUtility.LogEvent("MANAGE ENCODER :: AddMediaSource eseguita con successo :: dati " + aItem.PhysicalPath + " ngruppo : " + aItem.GroupName, LogLevel.Info);
            }
            catch (Exception)
            {
                iUtility.LogEvent("MANAGE ENCODER :: AddMediaSource errore :: dati " + aItem.PhysicalPath, LogLevel.Error);
                throw new Exception("Errore nell'inserimento di un elemento audio nella collection dell'encoder");
            }
        }
        /// <summary>
        /// Funzione che sposta all'interno della sourceGroupCollection un gruppo in posizione diversa
        /// </summary>
        public void MoveSourceGroup(PlaylistItem aItemDragged, PlaylistItem aItemInFront)
        {
            try
            {
                WMEncoderLib.IWMEncSourceGroupCollection sourceGroupCollection = iEncoder.SourceGroupCollection;
                // Each PlaylistItem.Index is used directly as a position in SourceGroupCollection,
                // so this only finds the right groups while playlist indexes match the collection
                // order.
                WMEncoderLib.IWMEncSourceGroup sourceGroup1 = sourceGroupCollection.Item(aItemDragged.Index);
                WMEncoderLib.IWMEncSourceGroup sourceGroup2 = sourceGroupCollection.Item(aItemInFront.Index);

                sourceGroupCollection.Move(sourceGroup1, sourceGroup2);
            }
            catch (Exception e)
            {
                throw new Exception("Errore nello spostamento dei media source! Dettaglio : " + e.Message);
            }
        }
        /// <summary>
        /// Links each group to the group of the next list box entry, then links the last entry back
        /// to the first, so the broadcast loops; for example, list [A, B, C] gives A→B, B→C and
        /// then C→A.
        /// </summary>
        internal void ReorderAutoRollSource(Parsifal.GUI.dxListboxEx iListBox, ManagePlaylistServer iManagePlaylist)
        {
            try
            {
                WMEncoderLib.IWMEncSourceGroupCollection iCollection = iEncoder.SourceGroupCollection;
                int index = iCollection.Count;
                // With no groups in the encoder nothing is linked.
                if (index > 0)
                {
                    // The loop stops one short of the end so that Items[i + 1] stays in range; the
                    // closing link is made separately after the loop.
                    for (int i = 0; i < iListBox.Items.Count - 1; i++)
                    {
                        Parsifal.GUI.dxListBoxItem iLiBoxItem1 = (Parsifal.GUI.dxListBoxItem)iListBox.Items[i];
                        Parsifal.GUI.dxListBoxItem iLiBoxItem2 = (Parsifal.GUI.dxListBoxItem)iListBox.Items[i + 1];

                        // Each list box entry's Index picks its PlaylistItem, and that item's
                        // GroupName picks the encoder group.
                        PlaylistItem aItem1 = iManagePlaylist.GetPlaylistItem(iLiBoxItem1.Index);
                        PlaylistItem aItem2 = iManagePlaylist.GetPlaylistItem(iLiBoxItem2.Index);

                        WMEncoderLib.IWMEncSourceGroup2 sourceGroup1 = (WMEncoderLib.IWMEncSourceGroup2)this.GetSourceGroupFromGroupName(aItem1.GroupName);
                        WMEncoderLib.IWMEncSourceGroup2 sourceGroup2 = (WMEncoderLib.IWMEncSourceGroup2)this.GetSourceGroupFromGroupName(aItem2.GroupName);

                        // A rollover time of -1 hands over to the named group when the current
                        // group's media ends, rather than after a fixed time.
                        sourceGroup1.SetAutoRollover(-1, sourceGroup2.Name);
                    }
                    // index is the encoder's group count, so Items[index - 1] is the last list
                    // entry when the list and the collection hold the same number of entries.
                    Parsifal.GUI.dxListBoxItem iLiBoxItem11 = (Parsifal.GUI.dxListBoxItem)iListBox.Items[index - 1];
                    Parsifal.GUI.dxListBoxItem iLiBoxItem22 = (Parsifal.GUI.dxListBoxItem)iListBox.Items[0];

                    PlaylistItem aItem11 = iManagePlaylist.GetPlaylistItem(iLiBoxItem11.Index);
                    PlaylistItem aItem22 = iManagePlaylist.GetPlaylistItem(iLiBoxItem22.Index);

                    WMEncoderLib.IWMEncSourceGroup2 sourceGroup11 = (WMEncoderLib.IWMEncSourceGroup2)this.GetSourceGroupFromGroupName(aItem11.GroupName);
                    WMEncoderLib.IWMEncSourceGroup2 sourceGroup22 = (WMEncoderLib.IWMEncSourceGroup2)this.GetSourceGroupFromGroupName(aItem22.GroupName);

                    sourceGroup11.SetAutoRollover(-1, sourceGroup22.Name);
                }
            }
            catch (Exception)
            {
                throw new Exception("Errore su auto rooll auto");
            }

        }
        /// <summary>
        /// Function che rimuove un source  from encoder collection
        /// </summary>
        public void RemoveMediaSourceToEncoderCollection(PlaylistItem aItem)
        {
            try
            {
                //Remove the media source from the collection.

                WMEncoderLib.IWMEncSourceGroupCollection iCollection = iEncoder.SourceGroupCollection;

                // Compares each group's Name with the item's GroupName and removes the groups that
                // match.
                for (int i = 0; i < iCollection.Count; i++)
                {

                    WMEncoderLib.IWMEncSourceGroup iGroup = iCollection.Item(i);

                    if (iGroup.Name == aItem.GroupName)
                    {
                        iCollection.Remove(iGroup);
                    }
                    
                }
            }
            catch (Exception)
            {
                iUtility.LogEvent("Errore nell'eliminazione della media source...", LogLevel.Error);
                throw new Exception("Errore nell'eliminazione della media source...");
            }

        }
        /// <summary>
        /// Removes the group at the given position in SourceGroupCollection; any error is logged
        /// and rethrown with a generic message.
        /// </summary>
        public void RemoveMediaSourceToEncoderCollection(int index)
        {
            try
            {
                //Remove the media source from the collection.

                WMEncoderLib.IWMEncSourceGroupCollection iCollection = iEncoder.SourceGroupCollection;
                iCollection.Remove(index);
            }
            catch (Exception)
            {
                iUtility.LogEvent("Errore nell'eliminazione della media source...", LogLevel.Error);
                throw new Exception("Errore nell'eliminazione della media source...");
            }
        }
        /// <summary>
        /// Funzione per inizializzare il server di streaming
        /// </summary>
        public void initialize_streaming_server()
        {
            try
            {
                // Fixes the HTTP broadcast port at 8080, matching mLocalUrl in ManageMediaPlayer;
                // it is meant to run before start_streaming_server so the port is in place when
                // encoding begins.
                WMEncoderLib.IWMEncBroadcast iBroadcast = iEncoder.Broadcast;

                // set the port number to use with HTTP
                iBroadcast.set_PortNumber(WMEncoderLib.WMENC_BROADCAST_PROTOCOL.WMENC_PROTOCOL_HTTP, 8080);
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'inizializzazione del server streaming...");
            }

        }
        // start del server streaming
        public void start_streaming_server()
        {
            try
            {
                WMEncoderLib.IWMEncSourceGroupCollection iCollection = iEncoder.SourceGroupCollection;

                // Encoding is refused while the collection is empty; the exception raised here is
                // caught just below and rethrown to the caller.
                if (iCollection.Count <= 0)
                    throw new Exception("Il server non può avviarsi senza avere canzoni nella playlist");

                // start encoding
                iEncoder.Start();
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// Funzioni per gestire le mie chiamate su evento encoder
        /// </summary>
        protected void Encoder_OnStateChange(WMEncoderLib.WMENC_ENCODER_STATE enumState)
        {
            // Only RUNNING and STOPPED update mState and raise an event; any other encoder state
            // reaches the default branch and leaves State as it was.
            switch (enumState)
            {
                case WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING:

                    mState = WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING;
                    if (_OnBroadServerStart != null)
                        _OnBroadServerStart();

                    break;

                case WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED:

                    mState = WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED;
                    if (_OnBroadServerStop != null)
                        _OnBroadServerStop();

                    break;

                default:
                    break;
            }
        }
        protected void Encoder_OnSourceStateChange(WMEncoderLib.WMENC_SOURCE_STATE enumState, WMEncoderLib.WMENC_SOURCE_TYPE enumType, short iIndex, System.String sSourceGroup)
        {
           
            // Only audio sources are reported; for start and stop, iIndex is used as a position in
            // SourceGroupCollection, and that group is passed along with the raw arguments.
            switch (enumState)
            {
                case WMEncoderLib.WMENC_SOURCE_STATE.WMENC_SOURCE_START:

                    switch (enumType)
                    {
                        case WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_AUDIO:
                            {
                                WMEncoderLib.IWMEncSourceGroup iGroup = iEncoder.SourceGroupCollection.Item(iIndex);
                                if (_OnSourceStateStart != null)
                                {
                                    _OnSourceStateStart(enumType, iIndex, sSourceGroup, iGroup);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    break;

                case WMEncoderLib.WMENC_SOURCE_STATE.WMENC_SOURCE_STOP:
                    switch (enumType)
                    {
                        case WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_AUDIO:
                            {
                                WMEncoderLib.IWMEncSourceGroup iGroup = iEncoder.SourceGroupCollection.Item(iIndex);
                                if (_OnSourceStateStop != null)
                                {
                                    _OnSourceStateStop(enumType, iIndex, sSourceGroup, iGroup);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }
        }
        protected void Encoder_OnClientDisconnect(WMEncoderLib.WMENC_BROADCAST_PROTOCOL protocol, string sIPAddr)
        {
            // Forwards only the client address; nothing is raised if no one has subscribed.
            if (_OnClientDisconnect != null)
                _OnClientDisconnect(sIPAddr);
        }
        protected void Encoder_OnClientConnect(WMEncoderLib.WMENC_BROADCAST_PROTOCOL protocol, string sIPAddr)
        {
            if (_OnClientConnect != null)
                _OnClientConnect(sIPAddr);
        }
        /// <summary>
        /// Funzioni per fermare il server....
        /// </summary>
        public void stop_streaming_server()
        {
            // Stopping encoding ends the broadcast; the STOPPED state then reaches
            // Encoder_OnStateChange, which raises _OnBroadServerStop.
            try
            {
                iEncoder.Stop();
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'interruzione dello streaming server");
            }
        }
        // funzioni per la creazione di nu gruppo su encoder con source live
        public void AddLiveMediaSourceToEncoderCollection(PlaylistItem aItem)
        {
            // aggiungo il media source all'encoding
            WMEncoderLib.IWMEncProfileCollection iProfileCollection = iEncoder.ProfileCollection;
            // Builds a group like AddMediaSourceToEncoderCollection does, but with the default
            // audio device as input and no try/catch, so encoder errors reach the caller
            // unchanged.
            WMEncoderLib.IWMEncSourceGroupCollection iSrcGroupCollection = iEncoder.SourceGroupCollection;
            //add  new column set with the group name
            WMEncoderLib.IWMEncSourceGroup2 iSrcGroup = (WMEncoderLib.IWMEncSourceGroup2)(iSrcGroupCollection.Add(aItem.GroupName));

            //now changed to source object and add one audio file.
            WMEncoderLib.IWMEncSource iSrc = iSrcGroup.AddSource(WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_AUDIO);
            // Device input instead of a file: the first argument names the default audio device
            // and the second gives the input type.
            iSrc.SetInput("Default_Audio_Device", "Device", "");

            // use a preconfigured profile for the format to output
            for (int i = 0; i < iProfileCollection.Count; i++)
            {
                WMEncoderLib.IWMEncProfile iXX = iProfileCollection.Item(i);
            }
            // Uses the same profile position as file groups, so live and file groups share one
            // output profile.
            WMEncoderLib.IWMEncProfile iProfile = iProfileCollection.Item(INDEX_FOR_PROFILE);
            iSrcGroup.Profile = iProfile;

            iUtility.LogEvent("MANAGE ENCODER :: AddMediaSource LIVE eseguita con successo :: dati  ngruppo : " + aItem.GroupName, LogLevel.Info);
        }
        /// <summary>
        /// Funzione che mi imposta la prima sorgente attiva di un gruppo
        /// </summary>
        public void SetActiveSource(PlaylistItem aItem)
        {
            try
            {
                WMEncoderLib.IWMEncSourceGroupCollection iCollection = iEncoder.SourceGroupCollection;
                // Looks the group up by GroupName and makes it the active group; a null lookup
                // result leaves the active group unchanged.
                WMEncoderLib.IWMEncSourceGroup sourceGroup = this.GetSourceGroupFromGroupName(aItem.GroupName);
                if (sourceGroup != null)
                {
                    iCollection.Active = sourceGroup;
                }
            }
            catch (Exception e)
            {
                throw new Exception("Errore nell'impostazione della prima canzone attiva. Dettaglio : " + e.Message);
            }
        }
        /// <summary>
        /// Scans the groups in collection order and returns the first whose Name exactly equals
        /// groupName; the result is logged at Info level when it is a group and at Error level when
        /// it is null.
        /// </summary>
        private WMEncoderLib.IWMEncSourceGroup GetSourceGroupFromGroupName(string groupName)
        {
            WMEncoderLib.IWMEncSourceGroupCollection iCollection = iEncoder.SourceGroupCollection;
            WMEncoderLib.IWMEncSourceGroup sourceGroup = null;
            int enumCount = iCollection.Count;

            if (enumCount == 0)
                sourceGroup = iCollection.Item(0);

            for (int i = 0; i < enumCount; i++)
            {
                sourceGroup = iCollection.Item(i);
                if (sourceGroup.Name == groupName)
                {
                    return sourceGroup;
                }
            }
            if (sourceGroup == null)
                iUtility.LogEvent("MANAGE ENCODER :: LA FUNZIONE GetSourceGroupFromGroupName HA RESTITUITO NULL", LogLevel.Error);
            else
                iUtility.LogEvent("MANAGE ENCODER :: LA FUNZIONE GetSourceGroupFromGroupName HA RESTITUITO :" + sourceGroup.Name, LogLevel.Info);
            return sourceGroup;
        }

    }
}
