/*
 * Keeps the server's playlist in a PlaylistCollection and keeps each item's active flag in step
 * with the Windows Media encoder. Items come in from a file dialog or by path. Tags are read from
 * the file, with ID3 v2.3 preferred over v1 and the file name as fallback, a duration string is
 * built, the item joins the collection and a change event is raised. The constructor subscribes to
 * the encoder's events, so source start and stop callbacks find the item by index, group name and
 * path and flip its flag, and a broadcast stop clears every flag. Lookups scan the collection
 * linearly and return the first match.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using HundredMilesSoftware.UltraID3Lib;
using NLog;
using WMEncoderLib;
using WMPLib;

namespace Parsifal
{
    public class ManagePlaylistServer
    {
        #region Private - Member - Attribute
        /// <summary>
        /// Created once in the constructor and exposed only through a getter, so callers cannot
        /// replace the collection but can still change its contents.
        /// </summary>
        private PlaylistCollection iPlaylistCollection;
        private ManageEncoder iManageEncoder;
        private ManageSendDataServer iManageSendData;
        private Utility iUtility;
        /// <summary>
        /// Set and read only through StreamState; it starts as MNPLAYLIST_STREAM_FILE, the enum's
        /// first member.
        /// </summary>
        private MNPLAYLIST_STREAM_STATE mState;

        /// <summary>
        /// Handler lists behind the public events below; raising code checks the field for null and
        /// invokes it directly.
        /// </summary>
        private OnActivateSong mOnActivatedSong;
        private OnDeactivatedSong mOnDeactivatedSong;
        private OnChangeBroadServer mOnChangeBroadServer;
        private OnEndedPlaylist mOnEndedPlaylist;
        private OnChangedPlaylist mOnChangedPlaylist;
        private OnCompletedInsertedElement mOnCompletedInsertedElement;

        
        #endregion
        #region Public - Member - Attribute
        public enum MNPLAYLIST_STREAM_STATE
        {
            MNPLAYLIST_STREAM_FILE,
            MNPLAYLIST_STREAM_LIVE
        }
        /// <summary>
        /// Action passed to _OnChangedPlaylist subscribers.
        /// </summary>
        public enum MNPLAYLIST_CHANGE_ACTION
        {
            MNPLAYLIST_REMOVE_ITEM,
            MNPLAYLIST_ADD_ITEM,
        }
        /// <summary>
        /// Chooses how AddPlaylistItem(string, ...) labels a new item: LOCAL sets isLocal and the
        /// nick "local", while EXTERN leaves both as the new item had them.
        /// </summary>
        public enum MNPLAYLIST_TYPE_REQUESTED
        {
            MNPLAYLIST_TYPE_LOCAL,
            MNPLAYLIST_TYPE_EXTERN
        }
        #endregion
        #region Event and delegate
        /// <summary>
        /// Every raise in this class passes the item together with its own Type.
        /// </summary>
        public delegate void
            OnActivateSong(PlaylistItem aItem, PlaylistItem.PLI_TYPE aPLItemType);

        // Evento attivazione di un item 
        public event OnActivateSong _OnActivatedSong
        {
            add
            {
                // Subscriptions on every event here are serialized on this instance's lock, which
                // any other code locking the same object also contends for.
                lock (this)
                {
                    mOnActivatedSong += value;
                }
            }
            remove
            {
                lock (this)
                {
                    mOnActivatedSong -= value;
                }
            }
        }

        public delegate void
            OnDeactivatedSong(PlaylistItem aItem, PlaylistItem.PLI_TYPE aPLItemType);

        // Evento disattivazione di un item 
        public event OnDeactivatedSong _OnDeactivatedSong
        {
            add
            {
                lock (this)
                {
                    mOnDeactivatedSong += value;
                }
            }
            remove
            {
                lock (this)
                {
                    mOnDeactivatedSong -= value;
                }
            }
        }

        public delegate void OnChangeBroadServer(string nickServer, PlaylistItem aPlaylistItem);
        
        // Evento cambio del server broad 
        public event OnChangeBroadServer _OnChangeBroadServer
        {
            add
            {
                lock (this)
                {
                    mOnChangeBroadServer += value;
                }
            }
            remove
            {
                lock (this)
                {
                    mOnChangeBroadServer -= value;
                }
            }
        }

        public delegate void OnEndedPlaylist();

        // Evento fine playlist 
        public event OnEndedPlaylist _OnEndedPlaylist
        {
            add
            {
                lock (this)
                {
                    mOnEndedPlaylist += value;
                }
            }
            remove
            {
                lock (this)
                {
                    mOnEndedPlaylist -= value;
                }
            }
        }

        /// <summary>
        /// aIndexInFront is -1 from the item-based add and from removal; the path-based add passes
        /// on whatever index its caller gave.
        /// </summary>
        public delegate void OnChangedPlaylist
            (PlaylistItem aItem, MNPLAYLIST_CHANGE_ACTION aAction, int aIndexInFront);

        // Evento che riporta la modidfica della collection
        public event OnChangedPlaylist _OnChangedPlaylist
        {
            add
            {
                lock (this)
                {
                    mOnChangedPlaylist += value;
                }
            }
            remove
            {
                lock (this)
                {
                    mOnChangedPlaylist -= value;
                }
            }
        }

        /// <summary>
        /// Raised once per file added through the dialog methods, after the item is already in the
        /// collection.
        /// </summary>
        public delegate void OnCompletedInsertedElement();

        // Evento che riporta il completamento dell'inserimento di un elemento
        public event OnCompletedInsertedElement _OnCompletedInsertedElement
        {
            add
            {
                lock (this)
                {
                    mOnCompletedInsertedElement += value;
                }
            }
            remove
            {
                lock (this)
                {
                    mOnCompletedInsertedElement -= value;
                }
            }
        }

        #endregion
        #region Public Member

        /// <summary>
        /// Costruttore della classe
        /// </summary>
        public ManagePlaylistServer(ManageEncoder aManageEncoder, Utility aUtility, ManageSendDataServer aManageSendData)
        {
            iPlaylistCollection = new PlaylistCollection();
            iManageEncoder = aManageEncoder;
            iUtility = aUtility;
            iManageSendData = aManageSendData;
            // Subscribing here lets encoder callbacks reach this manager as soon as construction
            // ends; a null encoder makes construction fail with the wrapped exception from
            // AddEventHandlerToManageEncoder.
            AddEventHandlerToManageEncoder();
        }

        public PlaylistCollection PlaylistCollection
        {
            get { return iPlaylistCollection; }
        }

        public MNPLAYLIST_STREAM_STATE StreamState
        {
            get { return mState; }
            set { mState = value; }
        }

        public void LoadPlaylistFromFile()
        {

        }

        /// <summary>
        /// Reads both tag versions from the file and fills a ManageTag, starting from placeholder
        /// values that survive when no better source is found.
        /// </summary>
        private ManageTag GetInfoOnID3Mp3(string percorsofile)
        {
            UltraID3 id3v2 = new UltraID3();
            // Errors from reading propagate to the caller, where both AddPlaylistItem overloads
            // replace them with their own generic exception.
            id3v2.Read(percorsofile);

            ID3v1Tag iD3v1Tag = id3v2.ID3v1Tag;
            ID3v23Tag iD3v23Tag = id3v2.ID3v23Tag;

            // Placeholders kept when neither tag nor file name supplies a value; Duration is
            // overwritten below in every case.
            ManageTag mt = new ManageTag();
            mt.Artist  = "Nessuna informazione";
            mt.Song    = " - ";
            mt.Duration = new TimeSpan(0);
            mt.Comment = "-";

            //Leggo il tag sul file e aggiorno l'ID dell'item
            string artistV1tag, artistV23tag;

            // Whether a tag counts as present depends only on its Artist field being non-blank
            // after trimming. Artist, title and comment are then copied as stored, untrimmed.
            artistV1tag = iD3v1Tag.Artist.Trim();
            artistV23tag = iD3v23Tag.Artist.Trim();

            if (artistV1tag != "")
            {
                mt.Artist   = iD3v1Tag.Artist;
                mt.Song     = iD3v1Tag.Title;
                mt.Comment  = iD3v1Tag.Comments;
            }
            // This block runs after the v1 block, so when both tags have an artist the v2.3
            // artist, title and comment win.
            if (artistV23tag != "")
            {
                mt.Artist  = iD3v23Tag.Artist;
                mt.Song    = iD3v23Tag.Title;
                mt.Comment  = iD3v23Tag.Comments;
            }
            // Only with no artist in either tag does the file name become the source.
            if (artistV1tag == "" && artistV23tag == "")
            {
                //Verifico che nome del file tado il name file con il - e aggiungo
                //a il nematch -il titolo e l'autore non sul tag ma sul nome file
                string FileName = Path.GetFileName(percorsofile);
                // Cuts at the extension's dot, whatever its length, or keeps a name without one.
                // Example: "Artist - Title.mp3" becomes "Artist - Title", which splits into
                // "Artist " and " Title". Spaces are kept.
                int indxDot = Path.GetFileNameWithoutExtension(FileName).Length;
                FileName = FileName.Substring(0, indxDot);
                char[] delimiterChars = {'-' };
                string[] splitted;
                splitted = FileName.Split(delimiterChars);
                // A blank part before the first dash, as in "-Title.mp3", keeps the placeholder
                // artist.
                if (splitted[0].Trim() != "" )
                {
                    mt.Artist = splitted[0].ToString();
                }
                // Without a dash Split yields one piece: Artist becomes the whole name and reading
                // splitted[1] throws, so the catch leaves Song at its placeholder " - ".
                try
                {
                    if (splitted.Length >= 1)
                    {
                        // With several dashes only the second piece is used: "A - B - C" gives
                        // Song " B " and " C" is dropped.
                        mt.Song = splitted[1].ToString();
                    }
                }
                catch
                {
                   //non faccio niente l'ho come default
                }                
            }
            // Duration comes from the library's reading whichever source filled the text fields.
            mt.Duration = id3v2.Duration;

            return mt;
        }

        /// <summary>
        /// Formats whole seconds as minutes, a dot and two-digit seconds, then " min". Example: 125
        /// gives 2 minutes and 5 seconds, so "2.05 min"; 3725 gives "62.05 min", since minutes are
        /// never split into hours.
        /// </summary>
        public string CalculateTimeFromSeconds(int aSeconds)
        {
            string timer;
            int Secondi_a_Di_Minuti = aSeconds / 60;
            if (Secondi_a_Di_Minuti >= 1)
            {
                int Secondi_a_Di_Secondi = aSeconds % 60;
                timer = Secondi_a_Di_Minuti.ToString() + ".";
                if (Secondi_a_Di_Secondi < 10)
                {
                    timer += "0" + Secondi_a_Di_Secondi.ToString();
                }
                else
                {
                    timer += Secondi_a_Di_Secondi.ToString();
                }
            }
            else
            {
                // Under a minute the seconds still get two digits: 7 gives "0.07 min", 42 gives
                // "0.42 min".
                timer = "0." + (aSeconds >= 0 && aSeconds < 10 ? "0" : "") + aSeconds;
            }
            timer += " min";
            return timer;
        }

        /// <summary>
        /// Completes an item built elsewhere: file items get tag data, live items fixed labels, and
        /// any other type goes in unchanged. It then joins the collection and subscribers are told
        /// with index -1.
        /// </summary>
        public void AddPlaylistItem(PlaylistItem aItem)
        {
            try
            {
                if (aItem.Type == PlaylistItem.PLI_TYPE.PLI_FILE)
                {
                    ManageTag tag = GetInfoOnID3Mp3(aItem.PhysicalPath);

                    aItem.Song = tag.Song;
                    aItem.Artist = tag.Artist;
                    // The cast drops fractional seconds and the same truncated value feeds both
                    // the text and Seconds, so they agree: 183.9 seconds gives 183 and "3.03 min".
                    aItem.Duration = CalculateTimeFromSeconds((int)tag.Duration.TotalSeconds);
                    aItem.Seconds = (int)tag.Duration.TotalSeconds;
                }

                else if (aItem.Type == PlaylistItem.PLI_TYPE.PLI_LIVE)
                {
                    aItem.Song = "OnAir";
                    aItem.Artist = "Dj";

                }

                //Devo scatenare un evento 

                iPlaylistCollection.AddElementToCollection(aItem);

                if (mOnChangedPlaylist != null)
                {
                    mOnChangedPlaylist(aItem, MNPLAYLIST_CHANGE_ACTION.MNPLAYLIST_ADD_ITEM,-1);
                }
            }
            catch (System.Exception)
            {
                // Every failure, including one from tag reading or a subscriber, surfaces as this
                // one message; the inner exception is not attached.
                throw new System.Exception("Errore nell'inserimento di un nuovo elemento della playlist");
            }
        }

        /// <summary>
        /// Builds an item from a path, labels it per aType, adds it, notifies and returns it.
        /// aIndex plays no part in placement; it only reaches _OnChangedPlaylist subscribers.
        /// </summary>
        public PlaylistItem AddPlaylistItem(string filepath, MNPLAYLIST_TYPE_REQUESTED aType, int aIndex)
        {
            try
            {
                PlaylistItem item = new PlaylistItem();
                item.PhysicalPath = filepath;
                // Tags are read before anything is added, so an unreadable file leaves the
                // collection untouched.
                ManageTag tag = GetInfoOnID3Mp3(item.PhysicalPath);
                item.Song = tag.Song;
                item.Artist = tag.Artist;
                item.Duration = CalculateTimeFromSeconds((int)tag.Duration.TotalSeconds);
                item.Seconds = (int)tag.Duration.TotalSeconds;

                switch (aType)
                {
                    case MNPLAYLIST_TYPE_REQUESTED.MNPLAYLIST_TYPE_LOCAL:
                        item.isLocal = true;
                        item.NickServer = "local";
                        break;
                    case MNPLAYLIST_TYPE_REQUESTED.MNPLAYLIST_TYPE_EXTERN:
                        break;
                    default:
                        break;
                }
                iPlaylistCollection.AddElementToCollection(item);
                if (mOnChangedPlaylist != null)
                {
                    mOnChangedPlaylist(item, MNPLAYLIST_CHANGE_ACTION.MNPLAYLIST_ADD_ITEM, aIndex);
                }
                return item;
            }
            catch (System.Exception)
            {
                throw new System.Exception("Errore nell'inserimento di un nuovo elemento della playlist");
            }

        }
        /// <summary>
        /// Removes by the item's Index rather than by reference, so the item passed in must carry
        /// the index the collection knows it by; subscribers then receive the same object with
        /// index -1.
        /// </summary>
        public void RemovePlaylistItem(PlaylistItem aItem)
        {
            iPlaylistCollection.RemoveElementToCollection(aItem.Index);
            if (mOnChangedPlaylist != null)
            {
                mOnChangedPlaylist(aItem, MNPLAYLIST_CHANGE_ACTION.MNPLAYLIST_REMOVE_ITEM, -1);
            }
        }

        /// <summary>
        /// Snapshot of the contents as a new array sized to the current count; the elements are the
        /// same objects the collection holds, so changing one changes the playlist. An empty
        /// playlist gives an empty array.
        /// </summary>
        public PlaylistItem[] GetCollectionPlaylistItem()
        {
            //ritorna array di playlistitem
            try
            {
                int testcount = this.PlaylistCollection.Array.Count;
                // Resize on a zero-length array yields one of the needed length, which CopyTo then
                // fills in collection order.
                PlaylistItem[] tempary = new PlaylistItem[0];
                Array.Resize(ref tempary, testcount);
                this.PlaylistCollection.Array.CopyTo(tempary);
                return tempary;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Returns the first item, in collection order, whose isActive is set. If none is active
        /// the loop leaves itm on the last item scanned and returns it; only an empty playlist
        /// gives null, so callers must check isActive on the result.
        /// </summary>
        public PlaylistItem GetActivePlaylistItem()
        {
            //query nella collection alla ricerca di una song attiva
            try
            {
                PlaylistItem itm = null;
                for (int i = 0; i < this.PlaylistCollection.Array.Count; i++)
                {
                    itm = (PlaylistItem)(this.PlaylistCollection.Array[i]);
                    if (itm.isActive == true)
                    {
                        return itm;
                    }
                }
                return itm;
            }
            catch (System.Exception)
            {
                throw new System.Exception("Errore nell'identificazione della song activa");
            }
        }

        /// <summary>
        /// Trova nella playlist item il PlaylistItem Richiesto e lo ritorna
        /// </summary>
        public PlaylistItem GetPlaylistItem(string path, int cazzone)
        {
            // Same scan, matching PhysicalPath with ordinal case-sensitive equality, so paths
            // differing only in case or separator style do not match; without a match the last
            // item, or null, comes back.
            try
            {
                PlaylistItem itm = null;
                for (int i = 0; i < this.PlaylistCollection.Array.Count; i++)
                {
                    itm = (PlaylistItem)(this.PlaylistCollection.Array[i]);
                    if (itm.PhysicalPath == path)
                    {
                        return itm;
                    }
                }
                return itm;
            }
            catch (System.Exception)
            {
                throw new System.Exception("Errore nell'estrazione dalla collection della playlist relativa al path");
            }
        }
        /// <summary>
        /// Trova nella playlist item il PlaylistItem Richiesto e lo ritorna
        /// </summary>
        public PlaylistItem GetPlaylistItem(int aIndex)
        {
            // Matches the Index field, not the position in the collection; without a match the
            // last item scanned, or null when empty, is returned.
            try
            {
                PlaylistItem itm = null;
                for (int i = 0; i < this.PlaylistCollection.Array.Count; i++)
                {
                    itm = (PlaylistItem)(this.PlaylistCollection.Array[i]);
                    if (itm.Index == aIndex)
                    {
                        return itm;
                    }
                }
                return itm;
            }
            catch (System.Exception)
            {
                throw new System.Exception("Errore nell'estrazione dalla collection della playlist relativa all'ID");
            }
        }
        /// <summary>
        /// Trova nella playlist item il PlaylistItem Richiesto e lo ritorna
        /// </summary>
        public PlaylistItem GetPlaylistItem(string groupname)
        {
            // Matches GroupName exactly; when several items share a group name the first is
            // returned.
            try
            {
                PlaylistItem itm = null;
                for (int i = 0; i < this.PlaylistCollection.Array.Count; i++)
                {
                    itm = (PlaylistItem)(this.PlaylistCollection.Array[i]);
                    if (itm.GroupName == groupname)
                    {
                        return itm;
                    }
                }
                return itm;
            }
            catch (System.Exception)
            {
                throw new System.Exception("Errore nell'estrazione dalla collection della playlist relativa all'groupname");
            }
        }

        /// <summary>
        /// Both artist and song must be equal. Tag text is stored untrimmed, so values taken from a
        /// file name such as "Artist " must be passed with their spaces.
        /// </summary>
        public PlaylistItem GetPlaylistItem(string artist, string song)
        {
            try
            {
                PlaylistItem itm = null;
                for (int i = 0; i < this.PlaylistCollection.Array.Count; i++)
                {
                    itm = (PlaylistItem)(this.PlaylistCollection.Array[i]);
                    if (itm.Artist == artist & itm.Song == song)
                    {
                        return itm;
                    }
                }
                return itm;
            }
            catch (System.Exception)
            {
                throw new System.Exception("Errore nell'identificazione del playlistitem partendo da artista e song");
            }
        }

        #endregion

        #region Private Member

        /// <summary>
        /// Each call adds another subscription to all six encoder events; the constructor already
        /// calls it, so a further call makes every handler run twice per event.
        /// </summary>
        public void AddEventHandlerToManageEncoder()
        {
            try
            {
                iManageEncoder._OnBroadServerStart += new ManageEncoder.OnBroadServerStart(iManageEncoder__OnBroadServerStart);
                iManageEncoder._OnBroadServerStop += new ManageEncoder.OnBroadServerStop(iManageEncoder__OnBroadServerStop);
                iManageEncoder._OnClientConnect +=new ManageEncoder.OnClientConnect(iManageEncoder__OnClientConnect);
                iManageEncoder._OnClientDisconnect +=new ManageEncoder.OnClientDisconnect(iManageEncoder__OnClientDisconnect);
                iManageEncoder._OnSourceStateStart +=new ManageEncoder.OnSourceStateStart(iManageEncoder__OnSourceStateStart);
                iManageEncoder._OnSourceStateStop +=new ManageEncoder.OnSourceStateStop(iManageEncoder__OnSourceStateStop);
            }
            catch (System.Exception)
            {
                throw new System.Exception("Errore nel'inserimento del gestore eventi del manage Encoder");
            }
            
        }

        public void iManageEncoder__OnBroadServerStart()
        {
            iUtility.LogEvent("MANAGE PLAYLIST S : Enter OnBroadServerStart", LogLevel.Info);
        }
        public void iManageEncoder__OnBroadServerStop()
        {
            // Stopping the broadcast clears every item's active flag and raises a deactivation for
            // each, whatever its prior state.
            DeactivateAllSong();
            iUtility.LogEvent("MANAGE PLAYLIST S : Enter OnBroadServerStop", LogLevel.Info);
        }
        /// <summary>
        /// Connection changes are only logged; the address argument is not written.
        /// </summary>
        public void iManageEncoder__OnClientConnect(string IPAddr)
        {
            iUtility.LogEvent("MANAGE PLAYLIST S : Enter OnClientConnect", LogLevel.Info);
        }
        public void iManageEncoder__OnClientDisconnect(string IPAddr)
        {
            iUtility.LogEvent("MANAGE PLAYLIST S : Enter OnClientDisconnect", LogLevel.Info);
        }

        /// <summary>
        /// Quando lo stato della source group cambia in start viene attivato questo evento
        /// idenetificando la song nella collection la attiva
        /// </summary>
        public void iManageEncoder__OnSourceStateStart(WMENC_SOURCE_TYPE enumType, short iIndex, string sSourceGroup, IWMEncSourceGroup aSrcGroup)
        {
            // Resolves the item from the encoder's view: the group's first source of the reported
            // type gives its input path through GetInput, and the collection is searched by index,
            // group name and that path.
            try
            {                
                //identifico l'url della source group
                string FileMediaDefined, StreamURLSrv, PhysicalPath;
                // Only index 0 is read, so a group holding several sources of this type is
                // identified by its first.
                IWMEncSource  iWMEncSource  = aSrcGroup.get_Source(enumType, 0);
                PhysicalPath  = iWMEncSource.GetInput(out FileMediaDefined,out StreamURLSrv);

                PlaylistItem pli = iPlaylistCollection.GetPlaylistItem(iIndex, sSourceGroup, PhysicalPath );
                // The flag is set before subscribers run, so a handler can already see this item
                // as active.
                pli.isActive = true;

                if (mOnActivatedSong != null)
                {
                    mOnActivatedSong(pli, pli.Type);
                }
                iUtility.LogEvent("MANAGE PLAYLIST S : Enter OnSourceStateStart :: dati " + pli.PhysicalPath, LogLevel.Info);

            }
            catch (Exception e)
            {
                iUtility.LogEvent("MANAGE PLAYLIST S : Errore  OnSourceStateStart :: err " + e.Message, LogLevel.Error);
                // Rethrown after logging, so the failure also reaches whoever raised the encoder
                // event.
                throw e;
            }
        }

        /// <summary>
        /// Quando lo stato della source group cambia in stop viene attivato questo evento
        /// idenetificando la song nella collection la disattiva
        /// </summary>
        public void iManageEncoder__OnSourceStateStop(WMENC_SOURCE_TYPE enumType, short iIndex, string sSourceGroup, IWMEncSourceGroup aSrcGroup)
        {
            // Mirrors the start handler with the flag cleared; here failures are rethrown without
            // being logged.
            try
            {
                //identifico l'url della source group
                string FileMediaDefined, StreamURLSrv, PhysicalPath;
                IWMEncSource iWMEncSource = aSrcGroup.get_Source(enumType, 0);
                PhysicalPath = iWMEncSource.GetInput(out FileMediaDefined, out StreamURLSrv);

                PlaylistItem pli = iPlaylistCollection.GetPlaylistItem(iIndex, sSourceGroup, PhysicalPath);
                pli.isActive = false;

                if (mOnDeactivatedSong != null)
                {
                    mOnDeactivatedSong(pli, pli.Type);
                }
                iUtility.LogEvent("MANAGE PLAYLIST S : Enter OnSourceStateStop :: dati " + pli.PhysicalPath, LogLevel.Info);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Disattiva tutte le song una volta che il serverbroad è andato in off
        /// </summary>
        private void DeactivateAllSong()
        {
            // Walks every slot, skipping null entries.
            for (int i = 0; i < iPlaylistCollection.Array.Count; i++)
            {
                PlaylistItem pli = (PlaylistItem)iPlaylistCollection.Array[i];
                if (pli != null)
                {
                    pli.isActive = false;
                    if (mOnDeactivatedSong != null)
                    {
                        mOnDeactivatedSong(pli, pli.Type);
                    }
                }
            }
        }
        public void CheckNextPlaylistItem()
        {
            
        }

        /// <summary>
        /// Shows a modal picker for mp3, wma, wmv or any file. With Multiselect left unset,
        /// FileNames holds the one chosen path; a cancel returns a single empty string, which
        /// AddPlaylistItemFromServer skips.
        /// </summary>
        public string[] OpenFileDialogBoxExt()
        {
            try
            {
                string[] returnString = { "" };
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.InitializeLifetimeService();
                    openFileDialog.Title = "Choose your mp3 file to add in your playlist";
                    openFileDialog.DefaultExt = ".mp3";
                    openFileDialog.Filter = "Mp3 (*.mp3)|*.mp3|Media Audio (*.wma)|*.wma|Media Video (*.wmv)|*.wmv|All files (*.*)|*.*";
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        return openFileDialog.FileNames;
                    }
                    else
                    {
                        return returnString;
                    }
                }
            }
            catch (System.Exception)
            {
                throw new System.Exception("Errore nell'apertura del file selezionato...");
            }
        }
        /// <summary>
        /// For each picked file: add it to the collection, raising _OnChangedPlaylist, register it
        /// with the encoder, then raise _OnCompletedInsertedElement. Returns the last item added,
        /// or null after a cancel.
        /// </summary>
        public PlaylistItem AddPlaylistItemFromServer()
        {
            PlaylistItem newPlItem=null;
            try
            {
                foreach (string file in this.OpenFileDialogBoxExt())
                {
                    if (file != "")
                    {
                        //PRIMA ADD PLAYLIST ITEM
                        iUtility.LogEvent("Pre Add Play"+file);                        
                        PlaylistItem itm = this.AddPlaylistItem(file, MNPLAYLIST_TYPE_REQUESTED.MNPLAYLIST_TYPE_LOCAL, -1);
                        iUtility.LogEvent("Pre AddMedia");
                        // The item is already in the collection and announced when the encoder is
                        // called; if this call throws, the item stays there and the caller gets
                        // the wrapped exception.
                        iManageEncoder.AddMediaSourceToEncoderCollection(itm);
                        iUtility.LogEvent("Post ADd M;edia");
                        if (mOnCompletedInsertedElement != null)
                        {
                            mOnCompletedInsertedElement();
                        }
                        iUtility.LogEvent("MANAGE PLAYLIST :: aggiunto nuovo playlist alla collection : dati " + itm.Artist + " " + itm.Song + " " + itm.PhysicalPath + " " + itm.GroupName, LogLevel.Info);
                        newPlItem = itm;
                    }
                    else
                    {
                        newPlItem = null ;
                    }
                }
                return newPlItem;
            }
            catch (Exception e)
            {
                this.iUtility.LogEvent("Errore nell'inserimento di un nuovo playlistItem dal server", NLog.LogLevel.Error);
                // The inner message is appended to the text, so the reason survives although the
                // exception object itself is not attached.
                throw new Exception("Errore nell'inserimento di un nuovo playlistItem dal server. " + e.Message);
            }
        }

        /// <summary>
        /// Same flow as AddPlaylistItemFromServer but picks files through Utility's dialog and
        /// never calls the encoder, so items added here get no encoder source.
        /// </summary>
        public PlaylistItem AddPlaylistItemFromServerEx()
        {
            PlaylistItem newPlItem = null;
            try
            {
                foreach (string file in iUtility.OpenFileDialogBox())
                {
                    if (file != "")
                    {
                        PlaylistItem itm = AddPlaylistItem(file, MNPLAYLIST_TYPE_REQUESTED.MNPLAYLIST_TYPE_LOCAL, -1);
                        if (mOnCompletedInsertedElement != null)
                        {
                            mOnCompletedInsertedElement();
                        }
                        iUtility.LogEvent("MANAGE PLAYLIST EX:: aggiunto nuovo playlist alla collection : dati " + itm.Artist + " " + itm.Song + " " + itm.PhysicalPath+ " " + itm.GroupName, LogLevel.Info);
                        newPlItem = itm;
                    }
                    else
                    {
                        newPlItem = null;
                    }
                }
                return newPlItem;
            }
            catch (Exception e)
            {
                iUtility.LogEvent("Errore nell'inserimento di un nuovo playlistItem dal server", NLog.LogLevel.Error);
                throw new Exception("Errore nell'inserimento di un nuovo playlistItem dal server. " + e.Message);
            }
        }
        #endregion
    }
}
