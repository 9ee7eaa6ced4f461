/*
 * Holds the fixed keyword strings of a text message protocol as constants, each field name paired
 * with the literal word it stands for, plus one separator. All commands except WELCOME_MSG and
 * NICK_SEND have a counterpart ending in "_REC". Being const, the strings are copied into every
 * place that uses them at compile time, so changing one requires rebuilding those users.
 */
namespace Parsifal
{
    public class eWordCodeForProtocol
    {
        

        public const string mWelcomeMsg = "WELCOME_MSG";
        public const string mConnectTo = "CONNECT_TO";
        public const string mCreateServer = "CREATE_SERVER";
        public const string mPlaylistItem = "PLAYLIST_ITEM";
        public const string mPlaylistItemLast = "PLAYLIST_ITEM_LAST";
        public const string mSongActive = "SONG_ACTIVE";
        public const string mSpeackerOn = "SPEACKER_ON";
        public const string mSpeackerOff = "SPEACKER_OFF";
        public const string mStopServer = "STOP_SERVER";
        public const string mMsgSend = "MSG_SEND";
        public const string mMsgSendRec = "MSG_SEND_REC";
        public const string mPlaylistItemAdd = "PLAYLIST_ITEM_ADD";
        public const string mPlaylistItemRem = "PLAYLIST_ITEM_REM";
        public const string mPLaylistItemAddRec = "PLAYLIST_ITEM_ADD_REC"; 
        public const string mPlaylistItemRemRec = "PLAYLIST_ITEM_REM_REC"; 
        public const string mNickSend = "NICK_SEND";
        public const string mConnectToRec = "CONNECT_TO_REC";
        public const string mCreateServerRec = "CREATE_SERVER_REC";
        public const string mPlaylistItemRec = "PLAYLIST_ITEM_REC";
        public const string mPlaylistItemLastRec = "PLAYLIST_ITEM_LAST_REC";
        public const string mSongActiveRec = "SONG_ACTIVE_REC";
        public const string mSpeackerOnRec = "SPEACKER_ON_REC";
        public const string mSpeackerOffRec = "SPEACKER_OFF_REC";
        public const string mStopServerRec = "STOP_SERVER_REC";
        /// <summary>
        /// A four-character separator; splitting on it needs a string overload, since a char-array
        /// split would cut at each brace and hash separately.
        /// </summary>
        public const string mMainSeparator = "{##}";
    }
}
