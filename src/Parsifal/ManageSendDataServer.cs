/*
 * Turns playlist, chat, speaker and server-control events into tagged text messages and writes
 * each one to a client socket. Every message is a tag, then "{##}", then an optional payload;
 * messages with a payload end in "##", and tag-only messages end right after "{##}". Each
 * single-client method logs through the shared Utility, builds the string, and hands it to a new
 * ManageAsyncSendingData. The "_SendAll" methods loop over a socket or client array, skip null
 * slots and call the matching single-client method. Almost every method catches any exception and
 * throws a new plain Exception with a fixed Italian message, so the original exception is not
 * passed on as an inner exception.
 */
using System;
using System.Net.Sockets;

namespace Parsifal
{
    public class ManageSendDataServer
    {
        eWordCodeForProtocol iWordCodeForProtocol;
        /// <summary>
        /// Shared by every method for logging, for ProtocolField formatting and for WaitFor. The
        /// same instance is also passed to each ManageAsyncSendingData this class creates.
        /// </summary>
        Utility iUtility;

        /// <summary>
        /// aUtility is stored as given. If it is null, the first LogEvent in any send throws, and
        /// that method's catch turns it into its generic Exception.
        /// </summary>
        public ManageSendDataServer(Utility aUtility)
        {
            iWordCodeForProtocol = new eWordCodeForProtocol();
            iUtility = aUtility;
        }

        //Metodi di INVIO
        public void SendWelcomeMessage(string data, Socket remote)
        {


            try
            {
                iUtility.LogEvent("MANAGE SEND : Invio Welcome : enter", NLog.LogLevel.Info);
                // data is inserted as is, without ProtocolField. For example, data "hello" gives
                // "WELCOME_MSG{##}hello##".
                string str = "WELCOME_MSG{##}" + data + "##";

                // A new sender is built for each message, and no sender object is kept between
                // calls or shared between them.
                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                manageSD.SendData(remote, str);

                iUtility.LogEvent("MANAGE SEND : Invio Welcome : dati : "+str, NLog.LogLevel.Info);

            }
            catch (Exception)
            {
                // Callers see only this text. The socket or logging error that caused it is
                // dropped, and the other send methods do the same.
                throw new Exception("Errore nell'invio del messaggio di benvenuto...");

            }

        }

        /// <summary>
        /// Invia un singolo elemento della playlist al client per aggiornarlo/riempirlo dello stato della playlist in esecuzione
        /// </summary>
        public void SendPlaylistItem(PlaylistItem aPItem, Socket remote)
        {

            try
            { 
                
                iUtility.LogEvent("MANAGE SEND : SendPlaylistItem : enter", NLog.LogLevel.Info);
                // Assuming ProtocolField leaves plain words as they are, Artist "Queen", Song
                // "Innuendo", Duration 390 and NickServer "dj" trace to
                // "PLAYLIST_ITEM{##}Queen/Innuendo/390/dj##". Duration and NickServer are appended
                // through their string form without ProtocolField.
                string str = "PLAYLIST_ITEM{##}";

                // The payload is Artist/Song/Duration/NickServer joined by "/". A "/" inside Artist
                // or Song goes out as the look-alike division slash U+2215, so the receiver still
                // splits out four fields and Artist "AC/DC" shows as before. A "##" inside a field
                // would end the message early.
                str = str+ iUtility.ProtocolField(aPItem.Artist) + "/" + iUtility.ProtocolField(aPItem.Song) + "/" + aPItem.Duration + "/" + aPItem.NickServer + "##";

                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                manageSD.SendData(remote, str);

                iUtility.LogEvent("MANAGE SEND : Invio SendPlayListItem : dati : " + str, NLog.LogLevel.Info);
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio dell'elemento playlist");
            }

        }


        /// <summary>
        /// Invia un singolo elemento della playlist al client per aggiornarlo/riempirlo dello stato della playlist in esecuzione
        /// </summary>
        public void SendPlaylistItemADD(PlaylistItem aPItem, Socket remote)
        {

            try
            {
                iUtility.LogEvent("MANAGE SEND : SendPlaylistItemADD : enter", NLog.LogLevel.Info);
                string str = "PLAYLIST_ITEM_ADD{##}";

                // The payload has the same four-field layout as PLAYLIST_ITEM and only the tag
                // differs. A null aPItem throws on aPItem.Artist and is reported with the same
                // message as SendPlaylistItem.
                str = str + iUtility.ProtocolField(aPItem.Artist) + "/" + iUtility.ProtocolField(aPItem.Song) + "/" + aPItem.Duration + "/" + aPItem.NickServer + "##";

                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                manageSD.SendData(remote, str);

                iUtility.LogEvent("MANAGE SEND : Invio SendPlayListItemADD : dati : " + str, NLog.LogLevel.Info);
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio dell'elemento playlist");
            }

        }

        public void SendPlaylistItemLast(Socket remote)
        {

            try
            {
                iUtility.LogEvent("MANAGE SEND : SendPLaylistITemLast : enter", NLog.LogLevel.Info);
                // Tag-only message: no "##" is appended after "{##}", unlike the messages that
                // carry a payload.
                string str = "PLAYLIST_ITEM_LAST{##}";

                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                manageSD.SendData(remote, str);
                
                iUtility.LogEvent("MANAGE SEND : SendPLaylistITemLast : dati " + str, NLog.LogLevel.Info);

            }
            catch (Exception)
            {

                throw new Exception("Errore nell'invio del pacchetto SendPLaylistItemLast");
            }
        }

        /// <summary>
        /// Invia un singolo elemento della playlist al ,client per spostare i dati della canzone
        /// nella barra in basso
        /// </summary>
        public void SendSongActive(PlaylistItem aPItem, Socket remote)
        {

            try
            {

                iUtility.LogEvent("MANAGE SEND : SendSongActive : enter", NLog.LogLevel.Info);
                string str = "SONG_ACTIVE{##}";

                // SONG_ACTIVE uses the same Artist/Song/Duration/NickServer layout, so a receiver
                // can parse it the same way as a playlist item.
                str = str + iUtility.ProtocolField(aPItem.Artist) + "/" + iUtility.ProtocolField(aPItem.Song) + "/" + aPItem.Duration + "/" + aPItem.NickServer + "##";

                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                manageSD.SendData(remote, str);

                iUtility.LogEvent("MANAGE SEND : Invio SendSongActive : dati : " + str, NLog.LogLevel.Info);
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio dell'elemento playlist");
            }

        }

         /// <summary>
        /// Invia un pacchetto per inoltrarsi al nuovo server
        /// </summary>
        public void SendConnectTo(string addressTo, Socket remote)
        {
            try
            {
                iUtility.LogEvent("MANAGE SEND : fx connect to : dati ingresso / addr to = " + addressTo, NLog.LogLevel.Info);

                // addressTo goes into the payload without ProtocolField. It is logged before the
                // send and again as the full message after it, so a failed send leaves only the
                // first log line.
                string data = "CONNECT_TO{##}" + addressTo + "##";

                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                manageSD.SendData(remote, data);

                iUtility.LogEvent("MANAGE SEND : fx connect to = " + data, NLog.LogLevel.Info);

            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del pacchetto SendConnectTo...");

            }
        }


        public void SendCreateServer(Socket remote)
        {
            try
            {
                iUtility.LogEvent("MANAGE SEND : fx create server", NLog.LogLevel.Info);
                // Tag only, and unlike most senders there is no log entry after the send.
                string data = "CREATE_SERVER{##}";

                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                manageSD.SendData(remote, data);


            }
            catch (Exception)
            {
                throw new Exception("Impossibile inviare al server il pacchetto per la creazione del server streaming...");
            }
        }


        public void SendPlaylistItemAdd_Rec(Socket remote)
        {
            try
            {
                iUtility.LogEvent("MANAGE SEND : fx send play list item new", NLog.LogLevel.Info);
                // Tag only: no item data is sent with this message.
                string data = "PLAYLIST_ITEM_ADD_REC{##}";

                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                manageSD.SendData(remote, data);

                iUtility.LogEvent("MANAGE SEND : fx send play list item new Rec : dati " + data, NLog.LogLevel.Info);

            }
            catch (Exception)
            {
                throw new Exception("Errore dell'invio del pacchetto di un nuovo elemento della Playlist");

            }
        }

         public void SendPlaylistItemRemove(PlaylistItem aPItem, Socket remote)
        {

            try
            {
                iUtility.LogEvent("MANAGE SEND : fx send playlist remove : enter", NLog.LogLevel.Info);
                string str = "PLAYLIST_ITEM_REM{##}";

                // Same four-field payload as the add and fill messages, with the PLAYLIST_ITEM_REM
                // tag in front.
                str = str + iUtility.ProtocolField(aPItem.Artist) + "/" + iUtility.ProtocolField(aPItem.Song) + "/" + aPItem.Duration + "/" + aPItem.NickServer + "##";

                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                manageSD.SendData(remote, str);

                iUtility.LogEvent("MANAGE SEND : fx send playlist remove: dati " + str, NLog.LogLevel.Info);


            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del pacchetto per un elemento della playlist da rimuovere...");
            }

        }

         public void SendPlaylistItemRemove_Rec(PlaylistItem aPItem, Socket remote)
         {

             try
             {
                 iUtility.LogEvent("MANAGE SEND : fx send playlist remove rec: enter", NLog.LogLevel.Info);
                 // aPItem is not read here. The message is only the PLAYLIST_ITEM_REM_REC tag, so
                 // it names no item.
                 string str = "PLAYLIST_ITEM_REM_REC{##}";
                 ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                 manageSD.SendData(remote, str);

                 iUtility.LogEvent("MANAGE SEND : fx send playlist remove rec: dati " + str, NLog.LogLevel.Info);
             }
             catch (Exception)
             {

                 throw new Exception("Errore nell'invio del pacchetto per un elemento della playlist da rimuovere...");
             }

         }


         public void SendSpeackerOn(Socket remote)
         {
             try
             {
                 iUtility.LogEvent("MANAGE SEND : fx send speacker On : enter", NLog.LogLevel.Info);
                 // Tag only, and only the entry is logged, not the sent string.
                 string data = "SPEACKER_ON{##}";

                 ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                 manageSD.SendData(remote, data);


             }
             catch (Exception)
             {
                 throw new Exception("Impossibile inviare il pacchetto dello speackerOn");
             }
         }

         public void SendSpeackerOff(Socket remote)
         {
             try
             {
                 iUtility.LogEvent("MANAGE SEND : fx send speacker Off : enter", NLog.LogLevel.Info);
                 // The mirror of SendSpeackerOn: it builds the SPEACKER_OFF tag the same way and
                 // logs only on entry.
                 string data = "SPEACKER_OFF{##}";

                 ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                 manageSD.SendData(remote, data);

             }
             catch (Exception)
             {
                 throw new Exception("Impossibile inviare il pacchetto dello speackerOff");
             }
         }
         public void SendStopServer(Socket remote)
         {
             try
             {
                 iUtility.LogEvent("MANAGE SEND : fx send stop server", NLog.LogLevel.Info);
                 // Tag only, sent through a new sender like the other control messages.
                 string data = "STOP_SERVER{##}";

                 ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                 manageSD.SendData(remote, data);

                 iUtility.LogEvent("MANAGE SEND : fx send stop server : dati " + data, NLog.LogLevel.Info);


             }
             catch (Exception)
             {
                 throw new Exception("Impossibile inviare al server il pacchetto per la creazione del server streaming...");
             }
         }


        public void SendMessageToClient(Socket remote, String data, string nick)
         {
             try
             {
                 iUtility.LogEvent("MANAGE SEND : fx SendMessageToClient : enter", NLog.LogLevel.Info);
                 string str = "MSG_SEND{##}";

                 // nick and data are joined by "/" without ProtocolField. For example, nick "ann"
                 // with data "hi" gives "MSG_SEND{##}ann/hi##".
                 str = str + nick +"/" +data+"##";

                 ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                 manageSD.SendData(remote, str);

                 iUtility.LogEvent("MANAGE SEND : fx SendMessageToClient : " + str, NLog.LogLevel.Info);

             }
             catch (Exception)
             {
                 throw new Exception("Errore nell'invio del pacchetto SendMessageToClient");
             }
         }

        public void SendMsgReceived(Socket remote, string data)
        {

            try
            {
                iUtility.LogEvent("MANAGE SEND : Fx invio dati Enter " , NLog.LogLevel.Info);
                // The incoming data argument is overwritten here, so the value the caller passes
                // is never sent; only the tag goes out.
                data = "MSG_SEND_REC{##}";

                ManageAsyncSendingData manageSD = new ManageAsyncSendingData(iUtility);
                // Unlike the other methods, the catch below handles only SocketException. Any
                // other exception from this call or from LogEvent reaches the caller unchanged.
                manageSD.SendData(remote, data);

                iUtility.LogEvent("MANAGE SEND : fx invio dati : stringa = " + data, NLog.LogLevel.Info);
            }
            catch (SocketException)
            {
                throw new Exception("Errore nell'invio del msg SendMsgReceived");

            }
        }

        #region Metodi "SendAll"

        /// <summary>
        /// Invia tutta la struttura playlist agli utenti connessi al server
        /// </summary>
        public void _SendAllPlaylistItemToClient(Socket remote, PlaylistItem[] aArPlaylist)
        {


            try
            {
                // Items go out in array order, one PLAYLIST_ITEM message each. A null array or
                // null element throws, and the loop stops at that point, so later items are not
                // sent.
                for (int i = 0; i < aArPlaylist.Length; i++)
                {
                    PlaylistItem aPItem = aArPlaylist[i];
                    // After each send the loop calls WaitFor(300) before logging and moving on. A
                    // playlist of 10 items therefore adds 10 such waits to the call.
                    SendPlaylistItem(aPItem, remote);

                    //attendo per non occupare il buffer...
                    iUtility.WaitFor(300);
                    // This log uses the raw Artist and Song values, not the ProtocolField form
                    // that was actually sent.
                    iUtility.LogEvent("MANAGE SEND DATA : SendPlaylist : dati : " + aPItem.Artist + " " + aPItem.Song + " " + aPItem.Duration + " " + aPItem.NickServer, NLog.LogLevel.Info);
                }
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del della playlistitem");
            }
        }


        public void _SendAllConnectTo(Socket[] remote, string address)
        {
            try
            {
                // As in the other broadcast methods null slots are skipped. The first failing
                // socket aborts the loop, and sockets after it get no CONNECT_TO.
                for (int i = 0; i < remote.Length; i++)
                {
                    if (remote[i] != null)
                    {
                        // Each call builds its own message and sender. The exception it throws is
                        // already generic, and the catch below replaces it again with this
                        // method's message.
                        SendConnectTo(address, remote[i]);
                    }
                } 

            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del _SendAllConnectTo");
            }

        }

        public void _SendAllCreateServer(Socket[] remote)
        {


        }

        /// <summary>
        /// Invia un msg a tutti i client connessi
        /// </summary>
        public void _SendAllMessageToClient(Socket[] remote, String msg,string nick)
        {
            try
            {

                for (int i = 0; i < remote.Length; i++)
                {
                    // Every non-null socket gets the same nick and msg. A null remote array throws
                    // on remote.Length, and the catch below wraps it.
                    Socket curSocket = remote[i];
                    if (curSocket != null)
                    {
                        // If one socket fails, the loop ends there, so clients at higher indexes
                        // miss this message.
                        SendMessageToClient(curSocket, msg,nick);
                        
                    }
                }
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del _SendAllMessageToClient");
            }


        }


        public void _SendAllPlaylistItemAdd(Socket[] remote, PlaylistItem aItem)
        {

            try
            {
                for (int i = 0; i < remote.Length; i++)
                {
                    // The same aItem goes to every client. ProtocolField runs again for each
                    // client because SendPlaylistItemADD builds the string each time.
                    Socket curSocket = remote[i];
                    if (curSocket != null)
                    {
                        // A failure on one socket stops the loop, so clients after it receive no
                        // PLAYLIST_ITEM_ADD.
                        SendPlaylistItemADD(aItem, curSocket);
                        
                    }
                }


            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del _SendAllPlaylistItemAdd");
            }
        }


        public void _SendAllPlaylistItemRem(Socket[] remote, PlaylistItem aItem)
        {


            try
            {
                for (int i = 0; i < remote.Length; i++)
                {
                    // Null slots are skipped, and a failure stops the loop, so later sockets get
                    // no PLAYLIST_ITEM_REM.
                    Socket curSocket = remote[i];
                    if (curSocket != null)
                    {
                        SendPlaylistItemRemove(aItem, curSocket);

                    }
                }
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del _SendAllPlaylistItemRem");
            }

        }

        /// <summary>
        /// Unlike the other broadcasts, this one takes ClientPlus entries and sends through each
        /// entry's Socket property.
        /// </summary>
        public void _SendAllSongActive(ClientPlus[] remote, PlaylistItem aItem)
        {

            try
            {
                for (int i = 0; i < remote.Length; i++)
                {
                    ClientPlus curSocket = remote[i];
                    // The check relies on the order of the ClientState values: Connected and every
                    // state declared after it pass, and earlier states are skipped. A null entry
                    // is skipped before State is read.
                    if (curSocket != null && curSocket.State >= ClientPlus.ClientState.Connected)
                    {
                        // Every client that passes the check gets the same SONG_ACTIVE message.
                        // The first failure ends the loop and is rethrown with this method's
                        // message.
                        SendSongActive(aItem, curSocket.Socket);

                    }
                }
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del _SendAllSongActive");
            }

        }

        public void _SendAllSpeackerOn(Socket[] remote)
        {
            try
            {

                for (int i = 0; i < remote.Length; i++)
                {
                    // Null slots are skipped. SendSpeackerOn builds a new tag-only message for
                    // each client.
                    Socket curSocket = remote[i];
                    if (curSocket != null)
                    {
                        // A failing socket stops the loop, so the clients after it keep their
                        // previous speaker state.
                        SendSpeackerOn(curSocket);

                    }
                }
            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del _SendAllSpeackerOn");
            }
        }


        public void _SendAllSpeackerOff(Socket[] remote)
        {

            try
            {
                for (int i = 0; i < remote.Length; i++)
                {
                    // Null slots are skipped. A failure ends the loop and is rethrown with this
                    // method's message, so later clients get no SPEACKER_OFF.
                    Socket curSocket = remote[i];
                    if (curSocket != null)
                    {
                        SendSpeackerOff(curSocket);

                    }
                }


            }
            catch (Exception)
            {
                throw new Exception("Errore nell'invio del _SendAllSpeackerOff");
            }
        }

        #endregion

    }
}
