/*
 * Parses text commands received from a socket peer and turns each one into an event for
 * subscribers. A message starts with a command word ended by "{##}". GetDataFromSocket strips that
 * word and switches on it. It then reads any payload fields, which are split by "/" and closed by
 * "##", logs through the Utility passed to the constructor, and calls the matching handler with
 * the socket and an eProtocolServerEvent tag. Handlers live in private delegate fields behind
 * events whose add and remove accessors hold the instance lock. Three commands carry a song
 * record, decoded by getPlaylistInfoFromStream; an unknown command word is ignored, and any
 * parsing failure comes back as one generic exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Parsifal
{
    public class protocolParserServer
    {
        /// <summary>
        /// Every handler gets the sending Socket and the eProtocolServerEvent value chosen by
        /// GetDataFromSocket. OnNickSend and OnMessageReceived add the decoded text fields, and the
        /// three signatures with a PlaylistItem receive the song decoded from the payload.
        /// </summary>
        public delegate void OnNickSend(Socket aRemote, string addr, string nick, eProtocolServerEvent iRes);
        public delegate void OnPlaylistItemAddReceived(Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnPlaylistItemRemoveReceived(Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnPlaylistItemLastReceived(Socket remote, eProtocolServerEvent iRes);
        public delegate void OnPlaylistItemReceived(Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnSongActiveReceived(PlaylistItem aItem, Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnMessageReceived(string msg, string nick, Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnCreatedServerReceived(Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnConnectToReceived(Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnStopServerReceived(Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnSpeackerOnReceived(Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnSpeackerOffReceived(Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnMessageSendReceived(Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnPlayListItemAdd(PlaylistItem aItem, Socket aRemote, eProtocolServerEvent iRes);
        public delegate void OnPlaylistItemRemove(PlaylistItem aItem, Socket aRemote, eProtocolServerEvent iRes);

        /// <summary>
        /// Used only for LogEvent calls while parsing; it is set once by the constructor and never
        /// replaced.
        /// </summary>
        private Utility iUtility;

        //Evento: Invocato quando il server riceve un campo NICK SEND
        private OnNickSend mOnNickSendReceived;
        /// <summary>
        /// The explicit accessors marked MethodImplOptions.Synchronized lock on this instance, so
        /// subscriptions from different threads do not overwrite each other's combined delegate.
        /// Every event below follows the same pattern, while the raise sites in GetDataFromSocket
        /// read the field without taking that lock.
        /// </summary>
        public event OnNickSend _OnNickSendReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Delegate += builds a new combined delegate and stores it. Without the lock, two
                // concurrent adds could both read the old value, and one of the handlers would be
                // lost.
                mOnNickSendReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Removing a handler that was never added leaves the field unchanged. Removing the
                // last handler sets the field to null, which is why every raise site checks for
                // null before calling.
                mOnNickSendReceived -= value;
            }
        }

        //Evento: Invocato quando il server riceve un campo "PLAYLIST ITEM ADD REC"
        private OnPlaylistItemAddReceived mOnPlaylistItemAddReceived;
        /// <summary>
        /// Raised for "PLAYLIST_ITEM_ADD_REC", which carries no payload. Compare
        /// _OnPlaylistItemAdd, which is raised for "PLAYLIST_ITEM_ADD" together with a decoded
        /// song.
        /// </summary>
        public event OnPlaylistItemAddReceived _OnPlaylistItemAddReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnPlaylistItemAddReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnPlaylistItemAddReceived -= value;
            }
        }

        //Evento: Invocato quando il server riceve un campo "PLAYLIST ITEM REM REC"
        private OnPlaylistItemRemoveReceived mOnPlaylistItemRemoveReceived;
        public event OnPlaylistItemRemoveReceived _OnPlaylistItemRemoveReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnPlaylistItemRemoveReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnPlaylistItemRemoveReceived -= value;
            }
        }

        //Evento: Invocato quando il server riceve un campo "PLAYLIST ITEM LAST REC"
        private OnPlaylistItemLastReceived mOnPlaylistItemLastReceived;
        public event OnPlaylistItemLastReceived _OnPlaylistItemLastReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnPlaylistItemLastReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnPlaylistItemLastReceived -= value;
            }
        }

        //Evento: Invocato quando il server riceve un campo "PLAYLIST ITEM REC"
        private OnPlaylistItemReceived mOnPlaylistItemReceived;
        public event OnPlaylistItemReceived _OnPlaylistItemReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnPlaylistItemReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnPlaylistItemReceived -= value;
            }
        }

        //Evento: Invocato quando il server riceve un campo "SONG ACTIVE REC"
        private OnSongActiveReceived mOnSongActiveReceived;
        /// <summary>
        /// Unlike the other "_REC" events, this one passes a PlaylistItem, because the
        /// "SONG_ACTIVE_REC" case decodes a song payload before raising it.
        /// </summary>
        public event OnSongActiveReceived _OnSongActiveReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnSongActiveReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnSongActiveReceived -= value;
            }
        }

        //Evento: Invocato quando il server riceve un campo "MSG RECEIVED"
        private OnMessageReceived mOnMessageReceived;
        /// <summary>
        /// Raised by the "MSG_SEND" command word. The handler receives the tag
        /// eProtocolServerEvent.MSG_RECEIVED rather than one named after the command.
        /// </summary>
        public event OnMessageReceived _OnMessageReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnMessageReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnMessageReceived -= value;
            }
        }

        //Evento:Invocato quando il server riceve un campo "CREATE SERVER REC"
        private OnCreatedServerReceived mOnCreateServerReceived;
        public event OnCreatedServerReceived _OnCreateServerReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnCreateServerReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnCreateServerReceived -= value;
            }
        }

        //Evendo: Invocato quando il server riceve un campo : "CONNECT TO REC"
        private OnConnectToReceived mOnConnectToReceived;
        public event OnConnectToReceived _OnConnectToReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnConnectToReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnConnectToReceived -= value;
            }
        }

        //Evento: Invocato quando il server riceve il campo "STOP SERVER REC"
        private OnStopServerReceived mOnStopServerReceived;
        public event OnStopServerReceived _OnStopServerReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnStopServerReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnStopServerReceived -= value;
            }
        }

        //Evendo: Invocato quando il server riceve il campo "SPEACKER ON REC"
        private OnSpeackerOnReceived mOnSpeackerOnReceived;
        public event OnSpeackerOnReceived _OnSpeackerOnReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnSpeackerOnReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnSpeackerOnReceived -= value;
            }
        }

        //Evendo: Invocato quando il server riceve il campo "SPEACKER OFF REC"
        private OnSpeackerOffReceived mOnSpeackerOffReceived;
        public event OnSpeackerOffReceived _OnSpeackerOffReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnSpeackerOffReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnSpeackerOffReceived -= value;
            }
        }

        //Evento: Invocato quando il server riceve un campo "MSG SEND REC"
        private OnMessageSendReceived mOnMsgSendReceived;
        /// <summary>
        /// Raised by "MSG_SEND_REC" with no text fields; the chat text itself arrives through
        /// _OnMessageReceived.
        /// </summary>
        public event OnMessageSendReceived _OnMsgSendReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnMsgSendReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnMsgSendReceived -= value;
            }
        }

        //Evento: Invocato quando il server riceve un campo "PLAYLIST ITEM ADD"
        private OnPlayListItemAdd mOnPlaylistItemAdd;
        public event OnPlayListItemAdd _OnPlaylistItemAdd
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnPlaylistItemAdd += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnPlaylistItemAdd -= value;
            }
        }

        //Evento: Invocato quando il server riceve un campo "PLAYLIST ITEM REM"
        private OnPlaylistItemRemove mOnPlaylistItemRemove;
        /// <summary>
        /// Raised for "PLAYLIST_ITEM_REM" with the decoded song. _OnPlaylistItemRemoveReceived is
        /// the payload-free counterpart, raised for "PLAYLIST_ITEM_REM_REC".
        /// </summary>
        public event OnPlaylistItemRemove _OnPlaylistItemRemove
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                mOnPlaylistItemRemove += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                mOnPlaylistItemRemove -= value;
            }
        }

        /// <summary>
        /// aUtility is not checked. If it is null, the first logging call in GetDataFromSocket
        /// throws, and the caller gets the generic parser exception.
        /// </summary>
        public protocolParserServer(Utility aUtility)
        {
            iUtility = aUtility;
        }


        /// <summary>
        /// Expects one command per call, in the form WORD{##}payload. The header is cut off first,
        /// then the switch picks the case; cases that read fields rely on "/" between fields and
        /// "##" after the last one. A word with no matching case falls through the switch, and
        /// nothing is raised or logged. Handlers run synchronously on the calling thread, so an
        /// exception thrown by a handler is also wrapped by the catch at the end.
        /// </summary>
        public void GetDataFromSocket(string data, Socket remote)
        {
            try
            {
                // Example: for "NICK_SEND{##}bob/host##", lenCR is 4 and crlPos2 is 9, so wordCode
                // becomes "NICK_SEND" and data becomes "bob/host##".
                int lenCR = "{##}".Length;
                int crlPos2 = data.IndexOf("{##}");

                // If the marker is absent, IndexOf returns -1 and Substring(0, -1) throws
                // ArgumentOutOfRangeException, which lands in the catch below.
                string wordCode = data.Substring(0, crlPos2);
                data = data.Remove(0, crlPos2 + lenCR);

                // Command words are matched exactly and case-sensitively, so a lowercase word or
                // one with surrounding spaces reaches no case.
                switch (wordCode)
                {
                    //Received NICK command
                    case "NICK_SEND" :
                        // Continuing the example, pos is 3, nick is "bob" and data becomes
                        // "host##". Then pos is 4, addr is "host" and data becomes empty. Only the
                        // first "/" splits the fields, so a nick cannot contain "/", but addr can,
                        // because it runs up to "##".
                        int pos = data.IndexOf("/", 0);
                        string nick = data.Substring(0, pos);
                        data = data.Remove(0, pos + 1);
                        pos = data.IndexOf("##", 0);
                        string addr = data.Substring(0, pos);
                        data = data.Remove(0, pos + 2);

                        iUtility.LogEvent("Parser : NIckSend : Nick = " + nick + " addr : " + addr, NLog.LogLevel.Info);
                        // Text after the closing "##" is only logged here; nothing in this call
                        // parses it as a further command.
                        iUtility.LogEvent("Parser : dati rimanenti = " + data, NLog.LogLevel.Info);

                        // The arguments are passed as remote, addr, nick, following the delegate's
                        // parameter order, while on the wire the nick comes before the address.
                        if (mOnNickSendReceived != null) 
                            mOnNickSendReceived(remote,addr, nick, eProtocolServerEvent.NICK_SEND);
                         
                        break;

                        //Received CONNECT TO REC
                    case "CONNECT_TO_REC" :
                        // This case and most of the "_REC" cases below read no payload, so the
                        // handler gets only the socket and the tag. SONG_ACTIVE_REC is the only
                        // "_REC" case that decodes fields.
                        iUtility.LogEvent("PARSER : enter Connect TO REC: ok", NLog.LogLevel.Info);
                        if (mOnConnectToReceived != null) mOnConnectToReceived(remote, eProtocolServerEvent.CONNECT_TO_REC);
                        break;

                    case "CREATE_SERVER_REC" :
                        iUtility.LogEvent("PARSER : enter CREATE SERVER REC: ok", NLog.LogLevel.Info);
                        if (mOnCreateServerReceived != null) mOnCreateServerReceived(remote, eProtocolServerEvent.CREATE_SERVER_REC);
                        break;

                    case "MSG_SEND_REC" :
                        iUtility.LogEvent("PARSER : enter msgSendReceived: ok", NLog.LogLevel.Info);
                        if (mOnMsgSendReceived != null) mOnMsgSendReceived(remote, eProtocolServerEvent.MSG_SEND_REC);
                        break;

                    case "MSG_SEND" :
                        iUtility.LogEvent("PARSER : enter MessageSend: ok", NLog.LogLevel.Info);
                        // The payload is nick/text##. For "bob/hi there##", nick2 is "bob" and msg
                        // is "hi there". The text may contain "/" because only the first one
                        // splits, but it ends at its first "##".
                        int pos1 = data.IndexOf("/", 0);
                        string nick2 = data.Substring(0, pos1);
                        data = data.Remove(0, pos1 + 1);
                        int pos2 = data.IndexOf("##", 0);
                        string msg = data.Substring(0, pos2);
                        data = data.Remove(0, pos2 + 2);

                        iUtility.LogEvent("PARSER : dati msg ricevuto : " + nick2 + " dice " + msg, NLog.LogLevel.Info);

                        if (mOnMessageReceived != null) mOnMessageReceived(msg, nick2, remote, eProtocolServerEvent.MSG_RECEIVED);
                        break;

                    case "PLAYLIST_ITEM_REC" :
                        iUtility.LogEvent("PARSER : enter PlaylistItemRec: ok", NLog.LogLevel.Info);
                        if (mOnPlaylistItemReceived != null) mOnPlaylistItemReceived(remote, eProtocolServerEvent.PLAYLIST_ITEM_REC);
                        break;

                    case "PLAYLIST_ITEM_ADD_REC" :
                        iUtility.LogEvent("PARSER : enter  mPLaylistItemAddRec: ok", NLog.LogLevel.Info);
                        if (mOnPlaylistItemAddReceived != null) mOnPlaylistItemAddReceived(remote, eProtocolServerEvent.PLAYLIST_ITEM_ADD_REC);
                        break;

                    case "PLAYLIST_ITEM_ADD" :
                        iUtility.LogEvent("PARSER : enter mPLaylistItemAdd: ok", NLog.LogLevel.Info);
                        iUtility.LogEvent("PARSER : enter mPLaylistItemAdd: dati entranti :  " + data, NLog.LogLevel.Info);
                        int pos4 = data.IndexOf("##");
                        string rimanenti = data.Substring(0, pos4);

                        // The whole payload is decoded, not the cut string;
                        // getPlaylistInfoFromStream reads its own four fields up to "##".
                        PlaylistItem aSong = getPlaylistInfoFromStream(data);
                        iUtility.LogEvent("PARSER : enter mPLaylistItemADdRec: dati song :  " 
                            + aSong.Artist + " " 
                            + aSong.Song + " " 
                            + aSong.Duration + " " 
                            + aSong.NickServer,NLog.LogLevel.Info);
                        if (mOnPlaylistItemAdd != null) mOnPlaylistItemAdd(aSong, remote, eProtocolServerEvent.PLAYLIST_ITEM_ADD);
                        break;

                    case "PLAYLIST_ITEM_LAST_REC" :
                        iUtility.LogEvent("PARSER : enter mPLaylistItemLastRec: ok", NLog.LogLevel.Info);
                        if (mOnPlaylistItemLastReceived != null) mOnPlaylistItemLastReceived(remote, eProtocolServerEvent.PLAYLIST_ITEM_LAST_REC);
                        break;

                    case "PLAYLIST_ITEM_REM" :
                        iUtility.LogEvent("PARSER : enter mPLaylistItemRem: ok", NLog.LogLevel.Info);

                        int pos5 = data.IndexOf("##");
                        string rimaining = data.Substring(0, pos5);

                        // Uses the same song layout as PLAYLIST_ITEM_ADD; only the event raised
                        // differs.
                        PlaylistItem aSongRem = getPlaylistInfoFromStream(data);
                        iUtility.LogEvent("PARSER : enter mPLaylistItemRem: dati song :  "
                            + aSongRem.Artist + " "
                            + aSongRem.Song + " "
                            + aSongRem.Duration + " "
                            + aSongRem.NickServer, NLog.LogLevel.Info);
                        if (mOnPlaylistItemRemove != null) mOnPlaylistItemRemove(aSongRem, remote, eProtocolServerEvent.PLAYLIST_ITEM_REM);
                        break;

                    case "PLAYLIST_ITEM_REM_REC" :
                        iUtility.LogEvent("PARSER : enter mPLaylistItemRemRec: ok", NLog.LogLevel.Info);
                        if (mOnPlaylistItemRemoveReceived != null) mOnPlaylistItemRemoveReceived(remote, eProtocolServerEvent.PLAYLIST_ITEM_REM_REC);
                        break;

                    case "SONG_ACTIVE_REC" :
                        iUtility.LogEvent("PARSER : enter mSongActiveRec: ok", NLog.LogLevel.Info);

                        int pos6 = data.IndexOf("##");
                        string rimaining2 = data.Substring(0, pos6);

                        // Decoded the same way as the add and remove payloads, then handed to
                        // _OnSongActiveReceived.
                        PlaylistItem aSongActive = getPlaylistInfoFromStream(data);
                        iUtility.LogEvent("PARSER : enter mSongActiveRec: dati song :  "
                            + aSongActive.Artist + " "
                            + aSongActive.Song + " "
                            + aSongActive.Duration + " "
                            + aSongActive.NickServer, NLog.LogLevel.Info);
                        if (mOnSongActiveReceived != null) mOnSongActiveReceived(aSongActive, remote, eProtocolServerEvent.SONG_ACTIVE_REC);

                        break;

                    case "SPEACKER_OFF_REC" :
                        iUtility.LogEvent("PARSER : enter mSpeackerOFfRec: ok", NLog.LogLevel.Info);
                        if (mOnSpeackerOffReceived != null) mOnSpeackerOffReceived(remote, eProtocolServerEvent.SPEACKER_OFF_REC);
                        break;

                    case "SPEACKER_ON_REC" :
                        iUtility.LogEvent("PARSER : enter mSpeackerOnRec: ok", NLog.LogLevel.Info);
                        if (mOnSpeackerOnReceived != null) mOnSpeackerOnReceived(remote, eProtocolServerEvent.SPEACKER_ON_REC);
                        break;

                    case "STOP_SERVER_REC" :
                        iUtility.LogEvent("PARSER : enter mStopServer: ok", NLog.LogLevel.Info);
                        if (mOnStopServerReceived != null) mOnStopServerReceived(remote, eProtocolServerEvent.STOP_SERVER_REC);
                        break;

                        
                }
                 


            }
            catch (Exception e)
            {
                // The original exception type and stack are dropped, and only its message is
                // appended, with no separator, to the fixed text. Callers therefore catch a plain
                // Exception and cannot tell a malformed message from a failing handler.
                throw new Exception("Errore generico da parte del parser del protocollo!" + e.Message);
            }

        }

        /// <summary>
        /// Decodes artist/song/duration/nick## into a new PlaylistItem. Example:
        /// "Artist/Title/5:55/dj##rest" gives Artist "Artist", Song "Title", Duration "5:55" kept
        /// as raw text, and NickServer "dj", while "rest" is ignored. The first three fields each
        /// end at the next "/", so none of them can contain one; the last field may, since it ends
        /// at "##".
        /// </summary>
        private PlaylistItem getPlaylistInfoFromStream(string data)
        {
            try
            {
                PlaylistItem aSong = new PlaylistItem();
                int pos7 = data.IndexOf("/", 0);
                string artis = data.Substring(0, pos7);
                data = data.Remove(0, pos7 + 1);

                int pos8 = data.IndexOf("/", 0);
                string song = data.Substring(0, pos8);
                data = data.Remove(0, pos8 + 1);

                // The duration is not validated: any text up to the third "/" is accepted,
                // including an empty string, as in "A/B//n##".
                int pos9 = data.IndexOf("/", 0);
                string duran = data.Substring(0, pos9);
                data = data.Remove(0, pos9 + 1);

                // A missing "##" makes IndexOf return -1 and Substring throw, so a truncated
                // payload never yields an item. The fields are assigned only after all four have
                // been cut.
                int pos10 = data.IndexOf("##", 0);
                string nickServ = data.Substring(0, pos10);
                data = data.Remove(0, pos10 + 2);

                aSong.Artist = artis;
                aSong.Song = song;
                aSong.Duration = duran;
                aSong.NickServer = nickServ;

                return aSong;

            }
            catch (Exception)
            {
                // Any failure, including a null data argument, is replaced by this fixed message.
                // GetDataFromSocket then wraps it again, so callers see both texts joined
                // together.
                throw new Exception("Errore nella decodifica delle informazioni della playlist. Controllare il formato");
            }

        }

    }

    
}
