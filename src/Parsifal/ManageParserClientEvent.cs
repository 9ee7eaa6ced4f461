/*
 * Connects a protocolParserClient to the application log. The constructor subscribes one handler
 * to each of the parser's twelve events. SendDataToParserClient passes raw socket text into the
 * parser's GetDataFromSocket. Every handler except the song-active one writes a single fixed Info
 * line through Utility.LogEvent and ignores its socket, payload and result arguments. The handlers
 * share only the iUtility reference, which has to be set before the parser raises any event.
 */
using System.Net.Sockets;

namespace Parsifal
{
    public class ManageParserClientEvent
    {
        #region Variabili Private
        /// <summary>
        /// Event source: it is subscribed to once in the constructor and also receives the incoming
        /// text from SendDataToParserClient.
        /// </summary>
        private protocolParserClient iProtocolParserClient;
        /// <summary>
        /// Stored here, but none of the handlers in this class reads it.
        /// </summary>
        private ManageSendDataClient iManageSendDataClient;
        /// <summary>
        /// Every handler that logs goes through this reference, so it must be non-null before the
        /// first event is raised.
        /// </summary>
        private Utility iUtility;
        #endregion

        #region Costruttore
        /// <summary>
        /// Questo costruttore deve permettero il managging 
        /// degli eventi lanciati dal protocolParserClient
        /// </summary>
        /// <param name="aManageSendDataClient">Gestore del dell'invio verso il server dei messaggi</param>
        public ManageParserClientEvent(protocolParserClient aProtocolParserClient, ManageSendDataClient aManageSendDataClient, Utility aUtility)
        {
            iProtocolParserClient = aProtocolParserClient;
            iManageSendDataClient = aManageSendDataClient;

            //all'interno della procedura add sono impostati gli eventi da pogrammare
            this.addEventHandlerForParser();

            // This is assigned only after the subscriptions are made. An event raised before the
            // constructor returns would therefore find iUtility null and throw inside its handler.
            iUtility = aUtility;
        }
        #endregion
        
        #region Eventi Gestiti
        /// <summary>
        /// Registra i gestori degli eventi lanciati dal protocolParserClient.
        /// </summary>
        private void addEventHandlerForParser()
        {
            // Every subscription uses +=, so calling this method a second time would log each
            // event twice. It is called only from the constructor.
            iProtocolParserClient._OnConnectTo += new protocolParserClient.OnConnectTo(iProtocolParserClient__OnConnectTo);
            iProtocolParserClient._OnCreateServer += new protocolParserClient.OnCreateServer(iProtocolParserClient__OnCreateServer);
            iProtocolParserClient._OnMessageReceived += new protocolParserClient.OnMessaggeReceived(iProtocolParserClient__OnMessageReceived);
            iProtocolParserClient._OnPlaylistItem += new protocolParserClient.OnPlaylistItem(iProtocolParserClient__OnPlaylistItem);
            iProtocolParserClient._OnPlaylistItemAdd += new protocolParserClient.OnPlaylistItemAdd(iProtocolParserClient__OnPlaylistItemAdd);
            iProtocolParserClient._OnPlaylistItemLast += new protocolParserClient.OnPlaylistItemLast(iProtocolParserClient__OnPlaylistItemLast);
            iProtocolParserClient._OnPlaylistItemRemove += new protocolParserClient.OnPlaylistItemRemove(iProtocolParserClient__OnPlaylistItemRemove);
            iProtocolParserClient._OnSongActive += new protocolParserClient.OnSongActive(iProtocolParserClient__OnSongActive);
            iProtocolParserClient._OnSpeackerOff += new protocolParserClient.OnSpeackerOff(iProtocolParserClient__OnSpeackerOff);
            iProtocolParserClient._OnSpeackerOn += new protocolParserClient.OnSpeackerOn(iProtocolParserClient__OnSpeackerOn);
            iProtocolParserClient._OnStopServer += new protocolParserClient.OnStopServer(iProtocolParserClient__OnStopServer);
            iProtocolParserClient._OnWelcomeNick += new protocolParserClient.OnWelcomeNick(iProtocolParserClient__OnWelcomeNick);
        
        }

        /// <summary>
        /// Only the event name is recorded; the nick data carried by the event is not written to
        /// the log.
        /// </summary>
        void iProtocolParserClient__OnWelcomeNick(Socket remote, string data, eProtocolClientEvent iRes)
        {
            // The level is Info, which meets the Info minimum set in Utility's constructor. These
            // lines therefore pass through the async wrapper into logs/logfile.txt, unless its
            // 5000-entry queue is full and the entry is discarded.
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnWelcomeNick!", NLog.LogLevel.Info); 
        }

        void iProtocolParserClient__OnStopServer(Socket remote, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnSTopServer!", NLog.LogLevel.Info); 
        }

        void iProtocolParserClient__OnSpeackerOn(Socket remote, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnSpeackerOn!", NLog.LogLevel.Info); 
        }

        void iProtocolParserClient__OnSpeackerOff(Socket remote, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnSpeackerOff!", NLog.LogLevel.Info); 
        }

        /// <summary>
        /// This handler is subscribed but its body is empty, so song-active events leave nothing in
        /// the log.
        /// </summary>
        void iProtocolParserClient__OnSongActive(PlaylistItem aItem, Socket remote, eProtocolClientEvent iRes)
        {
        }

        /// <summary>
        /// The removed PlaylistItem is not inspected; the log shows only that the event fired.
        /// </summary>
        void iProtocolParserClient__OnPlaylistItemRemove(PlaylistItem aItem, Socket remote, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnPlaylistItemRemove!", NLog.LogLevel.Info); 
        }

        void iProtocolParserClient__OnPlaylistItemLast(Socket remote, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnPlaylistItemLast!", NLog.LogLevel.Info); 
        }

        void iProtocolParserClient__OnPlaylistItemAdd(PlaylistItem aItem, Socket remote, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnPlaylistItemAdd!", NLog.LogLevel.Info); 
        }  

        void iProtocolParserClient__OnPlaylistItem(PlaylistItem aItem,Socket remote, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnPLaylistItem!", NLog.LogLevel.Info); 
        }

        /// <summary>
        /// The msg and nick values are not included in the log line.
        /// </summary>
        void iProtocolParserClient__OnMessageReceived(string msg, string nick, Socket remote, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnMessageReceived!", NLog.LogLevel.Info); 
        }
   
        void iProtocolParserClient__OnCreateServer(Socket remote, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnCreateServer!", NLog.LogLevel.Info); 
        }

        /// <summary>
        /// As with OnWelcomeNick, the data string is not logged.
        /// </summary>
        void iProtocolParserClient__OnConnectTo(Socket remote, string data, eProtocolClientEvent iRes)
        {
            iUtility.LogEvent("MANAGE PARSER CLIENT: Lanciato l'evento OnConnectTo!", NLog.LogLevel.Info); 
        }

        #endregion

        #region interfaced function to the parser...to give the incoming data
        /// <summary>
        /// Entry point for incoming text. The data read from a socket is handed to the parser
        /// together with that socket, and any of the events registered above that the parser raises
        /// in response arrive back in the handlers here.
        /// </summary>
        public void SendDataToParserClient(string data, Socket remote)
        {
            iProtocolParserClient.GetDataFromSocket(data, remote);
        }
        #endregion
    }
}
