namespace Parsifal
{
    /// <summary>
    /// What protocolParserServer recognised in a frame from a peer; passed with its events.
    /// </summary>
    public enum eProtocolServerEvent
    {
        NICK_SEND,
        MSG_RECEIVED,
        MSG_SEND_REC,
        PLAYLIST_ITEM_ADD,
        PLAYLIST_ITEM_REM,
        CONNECT_TO_REC,
        CREATE_SERVER_REC,
        PLAYLIST_ITEM_REC,
        PLAYLIST_ITEM_ADD_REC,
        PLAYLIST_ITEM_LAST_REC,
        PLAYLIST_ITEM_REM_REC,
        SONG_ACTIVE_REC,
        SPEACKER_ON_REC,
        SPEACKER_OFF_REC,
        STOP_SERVER_REC
    }
}
