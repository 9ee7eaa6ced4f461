/*
 * Decodes one text command from a socket into a typed event for subscribers. GetDataFromSocket
 * takes the command code from the text before the first "{##}" and selects a case by that code.
 * Where the command carries a payload, it reads up to "##". It then raises the matching event with
 * the socket and an eProtocolClientEvent tag. Playlist commands go through
 * getPlaylistInfoFromStream, which splits four "/"-separated fields into a PlaylistItem. Handlers
 * run synchronously on the calling thread, and any error during parsing or in a handler reaches
 * the caller as one generic Exception.
 */
using System;
using System.Collections.Generic;

using System.Net.Sockets;

namespace Parsifal
{
    public class protocolParserClient
    {

        /// <summary>
        /// Used here only to write log entries. Parsing does not depend on it.
        /// </summary>
        private Utility iUtility; 

        /// <summary>
        /// Every delegate receives the originating socket and an event tag, so one handler can
        /// serve several sockets or several commands.
        /// </summary>
        public delegate void OnWelcomeNick(System.Net.Sockets.Socket remote, string msg, Parsifal.eProtocolClientEvent iRes);
        public delegate void OnPlaylistItem(Parsifal.PlaylistItem aItem, System.Net.Sockets.Socket remote, Parsifal.eProtocolClientEvent iRes);
        public delegate void OnPlaylistItemAdd(Parsifal.PlaylistItem aItem, System.Net.Sockets.Socket remote, Parsifal.eProtocolClientEvent iRes);
        public delegate void OnPlaylistItemRemove(Parsifal.PlaylistItem aItem, System.Net.Sockets.Socket remote, Parsifal.eProtocolClientEvent iRes);
        public delegate void OnPlaylistItemLast(System.Net.Sockets.Socket remote, eProtocolClientEvent iRes);
        public delegate void OnSongActive(Parsifal.PlaylistItem aItem, System.Net.Sockets.Socket remote, eProtocolClientEvent iRes);
        public delegate void OnMessaggeReceived(string msg, string nick, System.Net.Sockets.Socket remote, eProtocolClientEvent iRes);
        public delegate void OnMessageSendReceived(System.Net.Sockets.Socket remote,  eProtocolClientEvent iRes);
        public delegate void OnCreateServer(System.Net.Sockets.Socket remote, eProtocolClientEvent iRes);
        public delegate void OnConnectTo(System.Net.Sockets.Socket remote, string addressServer, Parsifal.eProtocolClientEvent iRes);
        public delegate void OnStopServer(System.Net.Sockets.Socket remote, eProtocolClientEvent iRes);
        public delegate void OnSpeackerOn(System.Net.Sockets.Socket remote, eProtocolClientEvent iRes);     
        public delegate void OnSpeackerOff(System.Net.Sockets.Socket remote, eProtocolClientEvent iRes);

        /// <summary>
        /// Each raise is guarded by a null check, so a command whose event has no subscriber is
        /// parsed, then dropped without error.
        /// </summary>
        public event OnWelcomeNick _OnWelcomeNick;
        public event OnPlaylistItem _OnPlaylistItem;
        public event OnPlaylistItemAdd _OnPlaylistItemAdd;
        public event OnPlaylistItemRemove _OnPlaylistItemRemove;
        public event OnPlaylistItemLast _OnPlaylistItemLast;
        public event OnSongActive _OnSongActive;
        public event OnMessaggeReceived _OnMessageReceived;
        public event OnMessageSendReceived _OnMessageSendReceived;
        public event OnCreateServer _OnCreateServer;
        public event OnConnectTo _OnConnectTo;
        public event OnStopServer _OnStopServer;
        public event OnSpeackerOn _OnSpeackerOn;
        public event OnSpeackerOff _OnSpeackerOff;

        public protocolParserClient(Utility aUtility)
        {
            this.iUtility = aUtility;
        }// end contructor



        /// <summary>
        /// Handles one command per call. Codes with no payload, such as "STOP_SERVER{##}", need no
        /// closing "##". Any text beyond the part a case reads is not parsed by this call.
        /// </summary>
        public void GetDataFromSocket(String data, System.Net.Sockets.Socket remote)
        {
            

            try
            {
                
                // For "MSG_SEND{##}nickA/hi##", token is 4 and found is 8, so sData is "MSG_SEND"
                // and data becomes "nickA/hi##". If "{##}" is absent, found is -1, Substring
                // throws, and the catch turns that into the generic parser Exception. A null data
                // fails the same way.
                int token = "{##}".Length;
                int found = data.IndexOf("{##}");
                String sData=data.Substring(0, found);
                data = data.Remove(0, found + token);

                // Codes are matched exactly and case-sensitively. A code with no case leaves the
                // switch without raising any event, and the call returns normally.
                switch (sData)
                { // switch

                    case "WELCOME_MSG":
                        {
                            iUtility.LogEvent("PARSER CLIENT : fx Welcome Msg : ok",NLog.LogLevel.Info);
                            // The welcome text runs up to the first "##", so it cannot itself
                            // contain "##". If the terminator is missing, IndexOf returns -1 and
                            // the call fails with the generic Exception.
                            int found2 = data.IndexOf("##", 0);
                            String stringInformation = data.Substring(0, found2);
                            iUtility.LogEvent("PARSER CLIENT : fx Welcome Msg : dati " + stringInformation, NLog.LogLevel.Info);
                            if (this._OnWelcomeNick != null)
                            {
                                this._OnWelcomeNick(remote, stringInformation, eProtocolClientEvent.WELCOME_NICK);
                            }// end if
                            break;
                        }// End case WELCOME

                        case "CONNECT_TO":
                        {

                            // The address is handed to subscribers as raw text; nothing here
                            // checks its format.
                            int found2 = data.IndexOf("##", 0);
                            String stringInformation = data.Substring(0, found2);
                            iUtility.LogEvent("PARSER CLIENT : Connect to: dati : " + stringInformation, NLog.LogLevel.Info);
                            if (this._OnConnectTo != null)
                            {
                                this._OnConnectTo(remote, stringInformation, eProtocolClientEvent.CONNECT_TO);
                            }// end if
                            break;
                        }// end case CONNECT TO


                    case "CREATE_SERVER":
                        {


                            // No payload is read, so "CREATE_SERVER{##}" on its own is enough, and
                            // anything after the separator is ignored.
                            if (this._OnCreateServer != null)
                            {
                                this._OnCreateServer(remote,eProtocolClientEvent.CREATE_SERVER);
                            }// end if
                            break;
                        }// End cse create server



                    case "MSG_SEND":
                        {
                            iUtility.LogEvent("PARSER CLIENT : enter MessageSend: ok",NLog.LogLevel.Info);


                            // Only the first "/" splits the payload. For "nickA/a/b##", found2 is
                            // 5 and the nick is "nickA". Removing 6 characters leaves "a/b##", so
                            // found3 is 3 and msg is "a/b". With no "/" at all, found2 is -1 and
                            // the generic Exception results.
                            int found2 = data.IndexOf("/", 0);
                            String nickName = data.Substring(0, found2);
                            data = data.Remove(0, found2 + 1);
                            int found3 = data.IndexOf("##", 0);
                            String msg = data.Substring(0, found3);
                            data = data.Remove(0, found3 + 2);
                            iUtility.LogEvent("PARSER CLIENT : dati msg ricevuto : " + nickName + " dice " + msg, NLog.LogLevel.Info);
                            if (this._OnMessageReceived != null)
                            {
                                // The text is passed first and the nick second, which is the
                                // reverse of the order they arrive on the wire.
                                this._OnMessageReceived(msg, nickName, remote, eProtocolClientEvent.MSG_RECEIVED);
                            }// end if

                            break;

                        }// end case MESSAGE_SEND


                    case "MSG_SEND_REC":
                        {
                            // Acknowledgement with no payload; only the code is checked before the
                            // event is raised.
                            iUtility.LogEvent("PARSER CLIENT : enter Message Send Received: ok",NLog.LogLevel.Info);
                            
                            iUtility.LogEvent("PARSER CLIENT : enter Message Send Received: out", NLog.LogLevel.Info);
                            if (this._OnMessageSendReceived != null)
                            {
                                this._OnMessageSendReceived(remote, eProtocolClientEvent.MSG_SEND_REC);
                            }// end if
                            break;

                        }// end case

                    case "PLAYLIST_ITEM":
                        {
                           
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItem: ok", NLog.LogLevel.Info);
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItem: dati entranti :  "+data,NLog.LogLevel.Info);

                            // If data has no "##", found2 is -1 and this Substring throws, so the
                            // call ends in the generic Exception before any event is raised.
                            int found2 = data.IndexOf("##");
                            String msg = data.Substring(0, found2);
                            // The whole remaining data is decoded, not msg;
                            // getPlaylistInfoFromStream finds its own "##" terminator.
                            PlaylistItem aItem = getPlaylistInfoFromStream(data);
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItem: dati song :  "+aItem.Artist+" "+aItem.Song+" "+aItem.Duration+" "+aItem.NickServer, NLog.LogLevel.Info);
                            if (this._OnPlaylistItem != null)
                            {
                                this._OnPlaylistItem(aItem, remote, eProtocolClientEvent.PLAYLIST_ITEM);
                            }// end if
                            break;

                        }// end cse 

                    case "PLAYLIST_ITEM_ADD":
                        {
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItemAdd: ok",NLog.LogLevel.Info);
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItemAdd: dati entranti :  " + data, NLog.LogLevel.Info);
                            
                            int found2 = data.IndexOf("##");
                            String msg = data.Substring(0, found2);
                            
                            // Decoded exactly as in PLAYLIST_ITEM; only the event raised and its
                            // tag differ.
                            PlaylistItem aItem = getPlaylistInfoFromStream(data);
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItemAdd: dati song :  " + aItem.Artist + " " + aItem.Song + " " + aItem.Duration + " " + aItem.NickServer, NLog.LogLevel.Info);
                            if (this._OnPlaylistItemAdd != null)
                            {
                                this._OnPlaylistItemAdd(aItem, remote, eProtocolClientEvent.PLAYLIST_ITEM_ADD);
                            }// end if
                            break;

                        }// end cse 


                       case "PLAYLIST_ITEM_LAST":
                        {
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItemLAST: ok", NLog.LogLevel.Info);

                            // End marker with no payload. Subscribers get only the socket and the
                            // PLAYLIST_ITEM_LAST tag.
                            if (this._OnPlaylistItemLast != null)
                            {
                                this._OnPlaylistItemLast(remote, eProtocolClientEvent.PLAYLIST_ITEM_LAST);
                            }// end if
                            break;

                        }// end cse 

                        case "PLAYLIST_ITEM_REM":
                        {
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItemRem: ok", NLog.LogLevel.Info);
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItemRem: dati entranti :  " + data, NLog.LogLevel.Info);

                            int found2 = data.IndexOf("##");
                            String msg = data.Substring(0, found2);
                            // Same four-field decoding as the other playlist cases; the resulting
                            // item is passed to the removal event.
                            PlaylistItem aItem = getPlaylistInfoFromStream(data);
                            iUtility.LogEvent("PARSER CLIENT: enter mPLaylistItemRem: dati song :  " + aItem.Artist + " " + aItem.Song + " " + aItem.Duration + " " + aItem.NickServer, NLog.LogLevel.Info);
                            if (this._OnPlaylistItemRemove != null)
                            {
                                this._OnPlaylistItemRemove(aItem, remote, eProtocolClientEvent.PLAYLIST_ITEM_REM);
                            }// end if
                            break;
                        }// end cse 


                    case "SONG_ACTIVE":
                        {
                            iUtility.LogEvent("PARSER CLIENT: enter mSongActive: ok",NLog.LogLevel.Info);
                            iUtility.LogEvent("PARSER CLIENT: enter mSongActive: dati entranti :  " + data, NLog.LogLevel.Info);
                            
                            int found2 = data.IndexOf("##");
                            String msg = data.Substring(0, found2);

                            // The item is rebuilt from the same Artist/Song/Duration/NickServer
                            // layout used by the playlist cases.
                            PlaylistItem aItem = getPlaylistInfoFromStream(data);
                            iUtility.LogEvent("PARSER CLIENT: enter mSongActive: dati song :  " + aItem.Artist + " " + aItem.Song + " " + aItem.Duration + " " + aItem.NickServer, NLog.LogLevel.Info);
                            if (this._OnSongActive != null)
                            {
                                this._OnSongActive(aItem, remote, eProtocolClientEvent.SONG_ACTIVE);
                            }// end if
                            break;

                        }// end cse 

                       case "SPEACKER_OFF":
                        {
                            iUtility.LogEvent("PARSER CLIENT: enter speacker off: ok", NLog.LogLevel.Info);
                            
                            // Payload-free command: only the code before "{##}" is checked.
                            if (this._OnSpeackerOff != null)
                            {
                                this._OnSpeackerOff(remote, eProtocolClientEvent.SPEACKER_OFF);
                            }// end if
                            break;
                        }// end speacker off

                        case "SPEACKER_ON":
                        {
                            iUtility.LogEvent("PARSER CLIENT: enter speacker on: ok",NLog.LogLevel.Info);
                            
                            // Payload-free, like SPEACKER_OFF; only the event and its tag differ.
                            if(this._OnSpeackerOn!=null)
                            {
                                this._OnSpeackerOn(remote, eProtocolClientEvent.SPEACKER_ON);
                            }// end if
                            break;
                        }// end speacker on

                    case "STOP_SERVER":
                        {
                            iUtility.LogEvent("PARSER CLIENT: enter stop server: ok",NLog.LogLevel.Info);
                            
                           // Payload-free command that raises _OnStopServer with the socket alone.
                           if(this._OnStopServer!=null)
                           {
                               this._OnStopServer(remote, eProtocolClientEvent.STOP_SERVER);
                           }
                            break;
                        }// end stop server

                }// end switch
            }// End tyr
            catch (Exception ex)
            {
                // Handlers run inside the try, so an exception thrown by a subscriber also ends up
                // here. The caller then sees this single message.
                throw new Exception("errore generico al protocol parser Client");
            }// end catch
        }// end method


        /// <summary>
        /// Expects "Artist/Song/Duration/NickServer##" and splits at the first three "/", with the
        /// last field running to "##". For "A/S/3:45/srv##": found2 is 1, giving "A" and leaving
        /// "S/3:45/srv##". found3 is 1, giving "S". found4 is 4, giving "3:45". found5 is 3, giving
        /// "srv". Artist and Song are stored exactly as received, and Duration stays a string.
        /// </summary>
        private PlaylistItem getPlaylistInfoFromStream(String data)
        {
            try
            {
                PlaylistItem aItem = new PlaylistItem();
             int found2 = data.IndexOf("/", 0);
                            String artist = data.Substring(0, found2);
                            data = data.Remove(0, found2 + 1);
                            int found3 = data.IndexOf("/", 0);
                            String song = data.Substring(0, found3);
                            data = data.Remove(0, found3 + 1);
                            int found4 = data.IndexOf("/", 0);
                            String duration = data.Substring(0, found4);
                            data = data.Remove(0, found4 + 1);
                            int found5 = data.IndexOf("##", 0);
                            string nickServerTEMP = data.Substring(0, found5);
                            data = data.Remove(0, found5 + 2);
                            aItem.Artist = artist;
                            aItem.Song = song;
                            aItem.Duration = duration;
                            aItem.NickServer = nickServerTEMP;
                            return aItem;
            }// end try
            catch(Exception ex)
            {
                // A missing separator makes an index -1, and the Substring error is turned into
                // this Exception. GetDataFromSocket then replaces it with its own generic message.
                throw new Exception("Errore nella decodifica delle informazioni della playlist. Controllare il formato");            
            }// end catch
        }// end method

        

    }// end class
}// end namespace
