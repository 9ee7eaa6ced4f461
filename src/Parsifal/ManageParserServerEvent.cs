using System;
using System.Collections;
using System.Net.Sockets;
using NLog;

namespace Parsifal
{
    /// <summary>
    /// Server twin of ManageParserClientEvent: it listens to every event of one
    /// protocolParserServer and answers the peers through ManageSendDataServer. The handlers run
    /// on the socket thread of the peer that sent the frame.
    /// </summary>
    public class ManageParserServerEvent
    {
        #region Variabili Private
        private protocolParserServer iProtocolParserServer;
        private ManageSendDataServer iManageSendDataServer;
        private ClientPlusCollection iClientPlusCollection;
        private Utility iUtility;
        private ManagePlaylistServer iManagePlaylistServer;
        private string mIPAddress;
        #endregion

        #region Costruttore
        /// <summary>
        /// Legge l'indirizzo IP dal servizio web e registra i gestori degli eventi del parser.
        /// Se il servizio web non risponde la costruzione fallisce.
        /// </summary>
        public ManageParserServerEvent(protocolParserServer aProtocolParserServer, ManageSendDataServer aManageSendDataServer, ClientPlusCollection aClientPlusCollection, Utility aUtility, ManagePlaylistServer aManagePlaylistServer)
        {
            iProtocolParserServer = aProtocolParserServer;
            iManageSendDataServer = aManageSendDataServer;
            iClientPlusCollection = aClientPlusCollection;
            iUtility = aUtility;
            iManagePlaylistServer = aManagePlaylistServer;

            try
            {
                mIPAddress = new galraBex.Service1().getIP();
                iUtility.LogEvent("MANAGE PARSER SERVER: indirizzo IP = " + mIPAddress, LogLevel.Info);
            }
            catch (Exception)
            {
                throw new Exception("Impossibile ottenere l'indirizzo IP dal servizio web");
            }

            this.addEventHandlerForParser();
        }
        #endregion

        #region Proprieta
        public ManageSendDataServer ManageSendDataServer
        {
            get { return iManageSendDataServer; }
        }

        /// <summary>
        /// The address the radio hub sees, read once in the constructor.
        /// </summary>
        public string IPAddress
        {
            get { return mIPAddress; }
        }
        #endregion

        #region Eventi Gestiti
        /// <summary>
        /// Registra i gestori degli eventi lanciati dal protocolParserServer.
        /// </summary>
        private void addEventHandlerForParser()
        {
            iProtocolParserServer._OnNickSendReceived += new protocolParserServer.OnNickSend(iProtocolParserServer__OnNickSendReceived);
            iProtocolParserServer._OnMessageReceived += new protocolParserServer.OnMessageReceived(iProtocolParserServer__OnMessageReceived);
            iProtocolParserServer._OnPlaylistItemAdd += new protocolParserServer.OnPlayListItemAdd(iProtocolParserServer__OnPlaylistItemAdd);
            iProtocolParserServer._OnPlaylistItemRemove += new protocolParserServer.OnPlaylistItemRemove(iProtocolParserServer__OnPlaylistItemRemove);
            iProtocolParserServer._OnPlaylistItemAddReceived += new protocolParserServer.OnPlaylistItemAddReceived(iProtocolParserServer__OnPlaylistItemAddReceived);
            iProtocolParserServer._OnPlaylistItemRemoveReceived += new protocolParserServer.OnPlaylistItemRemoveReceived(iProtocolParserServer__OnPlaylistItemRemoveReceived);
            iProtocolParserServer._OnPlaylistItemLastReceived += new protocolParserServer.OnPlaylistItemLastReceived(iProtocolParserServer__OnPlaylistItemLastReceived);
            iProtocolParserServer._OnPlaylistItemReceived += new protocolParserServer.OnPlaylistItemReceived(iProtocolParserServer__OnPlaylistItemReceived);
            iProtocolParserServer._OnSongActiveReceived += new protocolParserServer.OnSongActiveReceived(iProtocolParserServer__OnSongActiveReceived);
            iProtocolParserServer._OnCreateServerReceived += new protocolParserServer.OnCreatedServerReceived(iProtocolParserServer__OnCreateServerReceived);
            iProtocolParserServer._OnConnectToReceived += new protocolParserServer.OnConnectToReceived(iProtocolParserServer__OnConnectToReceived);
            iProtocolParserServer._OnStopServerReceived += new protocolParserServer.OnStopServerReceived(iProtocolParserServer__OnStopServerReceived);
            iProtocolParserServer._OnSpeackerOnReceived += new protocolParserServer.OnSpeackerOnReceived(iProtocolParserServer__OnSpeackerOnReceived);
            iProtocolParserServer._OnSpeackerOffReceived += new protocolParserServer.OnSpeackerOffReceived(iProtocolParserServer__OnSpeackerOffReceived);
            iProtocolParserServer._OnMsgSendReceived += new protocolParserServer.OnMessageSendReceived(iProtocolParserServer__OnMsgSendReceived);
        }

        /// <summary>
        /// The peer gets its nick and address and becomes Connected, then gets every playlist
        /// item, PLAYLIST_ITEM_LAST and, when a song is on air, SONG_ACTIVE.
        /// </summary>
        void iProtocolParserServer__OnNickSendReceived(Socket aRemote, string addr, string nick, eProtocolServerEvent iRes)
        {
            try
            {
                iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnNickSend! nick = " + nick, LogLevel.Info);
                ClientPlus lClient = iClientPlusCollection.GetClientPlusFromSocket(aRemote);
                lClient.Nick = nick;
                lClient.Address = addr;
                lClient.State = ClientPlus.ClientState.Connected;

                iManageSendDataServer._SendAllPlaylistItemToClient(aRemote, iManagePlaylistServer.GetCollectionPlaylistItem());
                iManageSendDataServer.SendPlaylistItemLast(aRemote);

                PlaylistItem lActive = iManagePlaylistServer.GetActivePlaylistItem();
                if (lActive != null && lActive.isActive)
                {
                    //attendo per non occupare il buffer...
                    iUtility.WaitFor(300);
                    iManageSendDataServer.SendSongActive(lActive, aRemote);
                }
            }
            catch (Exception)
            {
                throw new Exception("Errore nella gestione del NICK_SEND");
            }
        }

        /// <summary>
        /// The sender gets MSG_SEND_REC, then every connected peer, the sender too, gets the
        /// message.
        /// </summary>
        void iProtocolParserServer__OnMessageReceived(string msg, string nick, Socket aRemote, eProtocolServerEvent iRes)
        {
            try
            {
                iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnMessageReceived! " + nick + " dice " + msg, LogLevel.Info);
                iManageSendDataServer.SendMsgReceived(aRemote, msg);
                // The peer parses one frame per receive, so the two frames must not arrive together.
                iUtility.WaitFor(300);
                iManageSendDataServer._SendAllMessageToClient(GetActiveSockets(null), msg, nick);
            }
            catch (Exception)
            {
                throw new Exception("Errore nella gestione del MSG_SEND");
            }
        }

        /// <summary>
        /// The item of a peer is added as it comes (a row "in streaming da" its nick), acknowledged
        /// and passed to the other peers.
        /// </summary>
        void iProtocolParserServer__OnPlaylistItemAdd(PlaylistItem aItem, Socket aRemote, eProtocolServerEvent iRes)
        {
            try
            {
                iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnPlaylistItemAdd!", LogLevel.Info);
                aItem.Type = PlaylistItem.PLI_TYPE.PLI_EXTERN;
                iManagePlaylistServer.AddPlaylistItem(aItem);
                iManageSendDataServer.SendPlaylistItemAdd_Rec(aRemote);
                iManageSendDataServer._SendAllPlaylistItemAdd(GetActiveSockets(aRemote), aItem);
            }
            catch (Exception)
            {
                throw new Exception("Errore nella gestione del PLAYLIST_ITEM_ADD");
            }
        }

        /// <summary>
        /// The item with the same artist and song is removed, if there is one; the frame is
        /// acknowledged and passed to the other peers.
        /// </summary>
        void iProtocolParserServer__OnPlaylistItemRemove(PlaylistItem aItem, Socket aRemote, eProtocolServerEvent iRes)
        {
            try
            {
                iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnPlaylistItemRemove!", LogLevel.Info);
                // GetPlaylistItem gives the last item on a miss, so the match is checked here.
                PlaylistItem lItem = iManagePlaylistServer.GetPlaylistItem(aItem.Artist, aItem.Song);
                if (lItem != null && lItem.Artist == aItem.Artist && lItem.Song == aItem.Song)
                {
                    iManagePlaylistServer.RemovePlaylistItem(lItem);
                }
                iManageSendDataServer.SendPlaylistItemRemove_Rec(aItem, aRemote);
                iManageSendDataServer._SendAllPlaylistItemRem(GetActiveSockets(aRemote), aItem);
            }
            catch (Exception)
            {
                throw new Exception("Errore nella gestione del PLAYLIST_ITEM_REM");
            }
        }

        void iProtocolParserServer__OnPlaylistItemAddReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnPlaylistItemAddReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnPlaylistItemRemoveReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnPlaylistItemRemoveReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnPlaylistItemLastReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnPlaylistItemLastReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnPlaylistItemReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnPlaylistItemReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnSongActiveReceived(PlaylistItem aItem, Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnSongActiveReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnCreateServerReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnCreateServerReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnConnectToReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnConnectToReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnStopServerReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnStopServerReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnSpeackerOnReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnSpeackerOnReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnSpeackerOffReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnSpeackerOffReceived!", LogLevel.Info);
        }

        void iProtocolParserServer__OnMsgSendReceived(Socket aRemote, eProtocolServerEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER SERVER: Lanciato l'evento OnMsgSendReceived!", LogLevel.Info);
        }
        #endregion

        #region Metodi Privati
        /// <summary>
        /// The sockets of the connected peers, without aExcluded (null keeps them all).
        /// </summary>
        private Socket[] GetActiveSockets(Socket aExcluded)
        {
            ArrayList lSockets = new ArrayList();
            foreach (ClientPlus lClient in iClientPlusCollection.GetClientPlusActiveFromCollection())
            {
                if (lClient.Socket != aExcluded)
                {
                    lSockets.Add(lClient.Socket);
                }
            }
            return (Socket[])lSockets.ToArray(typeof(Socket));
        }
        #endregion

        #region interfaced function to the parser...to give the incoming data
        /// <summary>
        /// The text and its source socket go to the parser unchanged.
        /// </summary>
        public void GetDataFromSocket(Socket aRemote, string aData)
        {
            iProtocolParserServer.GetDataFromSocket(aData, aRemote);
        }
        #endregion
    }
}
