/*
 * Builds the text commands of a line protocol and writes each one to a connected socket with a
 * single blocking Socket.Send. Each method forms a string from a code in eWordCodeForProtocol,
 * then the "{##}" separator, then, for commands that carry data, "/"-separated fields closed by
 * "##". Utility turns the string into bytes and records the steps in the log. Methods with Rec in
 * their name send the code and separator only. Any failure in conversion, sending or logging is
 * rethrown as a plain Exception whose message names the packet.
 */
using System;


namespace Parsifal
{
    /// <summary>
    /// Holds no per-connection state because the socket is passed in on every call, so one instance
    /// can send on any number of sockets; its only dependency is the shared Utility.
    /// </summary>
    public class ManageSendDataClient
    {
        private eWordCodeForProtocol iWordCodeForProtocol;
        private Utility iUtility;

        /// <summary>
        /// The Utility given here does both the string-to-byte conversion and the logging. If it is
        /// null, every send fails at its first Utility call and the caller gets that method's
        /// packet Exception.
        /// </summary>
        public ManageSendDataClient(Utility aUtility)
        {
            iWordCodeForProtocol = new eWordCodeForProtocol();
            iUtility = aUtility;
        }

        /// <summary>
        /// For nick "nickA" and addr "hostB" the bytes sent are the code, then {##}nickA/hostB##.
        /// The second log line is written only after Socket.Send has returned, so a logged packet
        /// is one the socket accepted.
        /// </summary>
        public void SendNickSend(System.Net.Sockets.Socket remote, string nick,string addr)
        {
            try
            {   iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendNickSend : enter", NLog.LogLevel.Info);
                // "{##}" marks where the command code ends; a receiver splits on its first
                // occurrence, as protocolParserClient does.
                string comandString = eWordCodeForProtocol.mNickSend + "{##}" ;
                byte[] msg;
                comandString = comandString + nick + "/" + addr + "##";
                // Conversion comes before the send, so an error here means nothing was written to
                // the socket.
                msg = iUtility.ConvertStringToByte(comandString);
                // The bytes come from Utility.ConvertStringToByte, so the peer has to decode with
                // the same encoding.
                remote.Send(msg);
               iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendNickSend : dati " + comandString, NLog.LogLevel.Info);
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendNick");            
            }// end catch
        }// end method

        /// <summary>
        /// This method and every other parameterless Rec method send only the code and "{##}", with
        /// no payload and no closing "##". The receiver has to act on the code alone.
        /// </summary>
        public void SendConnectToRec(System.Net.Sockets.Socket remote)
        {
            try
            {
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendConnectoRec : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mConnectToRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                // Socket.Send blocks the calling thread until the bytes are handed to the socket
                // or an error is raised.
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendConnecttoResc : dati  " + comandString, NLog.LogLevel.Info);
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendConnectToRec");
            }// end catch



        }// end method


        /// <summary>
        /// Same payload-free form as SendConnectToRec; only the code and the packet named in the
        /// failure message differ.
        /// </summary>
        public void SendCreateServerRec(System.Net.Sockets.Socket remote)
        {
            try
            {
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendCreateServerRec : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mCreateServerRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendCreateServer : dati  " + comandString, NLog.LogLevel.Info);
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendCreateServer");
            }// end catch
        }// end method

        /// <summary>
        /// For nick "nickA" and msg "a/b" the string is the code plus {##}nickA/a/b##. A parser
        /// that splits at the first "/", as the MSG_SEND case in protocolParserClient does, reads
        /// back nick "nickA" and text "a/b". Unlike the other methods, this one writes no enter log
        /// line, only the data line after a successful send.
        /// </summary>
        public void SendMessage(System.Net.Sockets.Socket remote, string nick, string msg)
        {
            try
            {

                string comandString = eWordCodeForProtocol.mMsgSend + "{##}";
                byte[] msg_b;
                comandString = comandString + nick + "/" + msg + "##";
                // The conversion result is stored in msg_b because the parameter msg already holds
                // the message text.
                msg_b = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg_b);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendMessage : dati  " + comandString, NLog.LogLevel.Info);
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendMessage");
            }// end catch
        }


        /// <summary>
        /// Takes nothing but the socket, so every call sends the same bytes: the code followed by
        /// "{##}".
        /// </summary>
        public void SendMessageReceived(System.Net.Sockets.Socket remote)
        { 
            try
            {
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendMessageReceived : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mMsgSendRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendMessageReceived : dati  " + comandString, NLog.LogLevel.Info);
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendMessageReceived");
            }// end catch
        }// end method

        /// <summary>
        /// Payload-free packet like the other Rec methods. The failure message spells the packet as
        /// SendPlaylistITemRec.
        /// </summary>
        public void SendPlaylistItemRec(System.Net.Sockets.Socket remote)
        {
            try
            {
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistITemRec : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mPlaylistItemRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistITemRec : dati  " + comandString, NLog.LogLevel.Info);
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendPlaylistITemRec");
            }// end catch

        
        }// end method


        /// <summary>
        /// Sends four fields. For Artist "A", Song "S", Duration "3:45" and NickServer "srv" the
        /// string is the code plus {##}A/S/3:45/srv##. A null aItem fails when its Artist is read,
        /// and the caller gets the SendPlaylistItemAdd Exception.
        /// </summary>
        public void SendPlaylistItemAdd(System.Net.Sockets.Socket remote,PlaylistItem aItem)
        {
            try
            {
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistItemAdd : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mPlaylistItemAdd + "{##}";
                byte[] msg;
                // The field order Artist/Song/Duration/NickServer must match
                // getPlaylistInfoFromStream. A "/" inside Artist or Song goes out as the look-alike
                // division slash U+2215, which the receiver does not split on, so no later field is
                // shifted.
                comandString =   comandString + iUtility.ProtocolField(aItem.Artist) + "/" + iUtility.ProtocolField(aItem.Song)+"/" +aItem.Duration+"/" +aItem.NickServer+ "##";
                msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistItemAdd : dati  " + comandString);
   
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendPlaylistItemAdd");
            
            }// end catch
        }// end method

        /// <summary>
        /// Uses the same field order and the same ProtocolField handling of Artist and Song as
        /// SendPlaylistItemAdd, so one decoder on the receiving side reads both packets. Only the
        /// code differs.
        /// </summary>
        public void SendPLaylistItemRem(System.Net.Sockets.Socket remote, PlaylistItem aItem)
        {
            try
            {
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPLaylistItemRem : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mPlaylistItemRem + "{##}";
                byte[] msg;
                // Duration and NickServer are appended as they are; only Artist and Song go
                // through ProtocolField.
                comandString = comandString + iUtility.ProtocolField(aItem.Artist) + "/" + iUtility.ProtocolField(aItem.Song) + "/" + aItem.Duration +"/"+aItem.NickServer+ "##";
                msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPLaylistItemRem : dati  " + comandString, NLog.LogLevel.Info);
      
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendPLaylistItemRem");
            
            }// end catch
        }// end method

        /// <summary>
        /// Payload-free packet: the code and "{##}" with nothing after them.
        /// </summary>
        public void SendPlaylistItemAddRec(System.Net.Sockets.Socket remote)
        {
        
            try
            {
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistITemAddRec : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mPLaylistItemAddRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistITemAddRec : dati  " + comandString, NLog.LogLevel.Info);
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendPlaylistITemAddRec");
            }// end catch
        }// end method

        /// <summary>
        /// Payload-free packet. Its log and failure texts use the RemRec spelling, while the method
        /// name says RemoveRec.
        /// </summary>
        public void SendPlaylistItemRemoveRec(System.Net.Sockets.Socket remote)
        {
            
             try
            {
                 iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistITemRemRec : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mPlaylistItemRemRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistITemRemRec : dati  " + comandString, NLog.LogLevel.Info);
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendPlaylistITemRemRec");
            }// end catch




        }// end method

        /// <summary>
        /// Payload-free packet. No item is attached, so it carries only the code.
        /// </summary>
        public void SendPlaylistItemLastRec(System.Net.Sockets.Socket remote)
        {
        
              try
            {
                  iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistITemLastRec : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mPlaylistItemLastRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendPlaylistITemLastRec : dati  " + comandString, NLog.LogLevel.Info);
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendPlaylistITemLastRec");
            }// end catch



        }// end method

        /// <summary>
        /// Carries no PlaylistItem. Only the mSongActiveRec code and the separator are sent.
        /// </summary>
        public void SendSongActiveRec(System.Net.Sockets.Socket remote)
        {
        
              try
            {
                  iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendSongActive : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mSongActiveRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendSongActive : dati  " + comandString, NLog.LogLevel.Info);
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendSongActive");
            }// end catch
        }// end method

        /// <summary>
        /// Payload-free packet, sent with the same blocking Send as every other method here.
        /// </summary>
        public void SendSpeackerOffRec(System.Net.Sockets.Socket remote)
        {
        
            try
            {
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendSpeackerOffRec : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mSpeackerOffRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendSpeackerOffRec : dati  " + comandString, NLog.LogLevel.Info);
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendSpeackerOffRec");
            }// end catch
        }// end method 

         /// <summary>
         /// Mirror of SendSpeackerOffRec that sends the mSpeackerOnRec code instead.
         /// </summary>
         public void SendSpeackerOnRec(System.Net.Sockets.Socket remote)
        {
        
              try
            {
                  iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendSpeackerOnRec : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mSpeackerOnRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendSpeackerOnRec : dati  " + comandString, NLog.LogLevel.Info);
            
            }// end try

            catch (Exception e)
            {
                throw new Exception("Impossibile inviare il pacchetto SendSpeackerOnRec");
            }// end catch
        
        }// end method

        /// <summary>
        /// Payload-free packet. As in the other methods, a send failure is reported only through
        /// the Exception below; this method writes no error log.
        /// </summary>
        public void SendStopServerRec(System.Net.Sockets.Socket remote)
        {
            try
            {
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendStopServerRec : enter", NLog.LogLevel.Info);
                string comandString = eWordCodeForProtocol.mStopServerRec + "{##}";
                byte[] msg = iUtility.ConvertStringToByte(comandString);
                remote.Send(msg);
                iUtility.LogEvent("MANAGE SEND DATA CLIENT : fx SendStopServerRec : dati  " + comandString, NLog.LogLevel.Info);

            }// end try

            catch (Exception e)
            {
                // The new Exception is built from a fixed text, so callers see only which packet
                // failed.
                throw new Exception("Impossibile inviare il pacchetto SendStopServerRec");
            }// end catch

        }// end method
    }// end class
}// end namespace
