namespace Parsifal
{
    /// <summary>
    /// What protocolParserClient recognised in a frame from the server; passed with its events.
    /// </summary>
    public enum eProtocolClientEvent
    {
        WELCOME_NICK,
        CONNECT_TO,
        CREATE_SERVER,
        PLAYLIST_ITEM,
        PLAYLIST_ITEM_LAST,
        PLAYLIST_ITEM_ADD,
        PLAYLIST_ITEM_REM,
        SONG_ACTIVE,
        SPEACKER_ON,
        SPEACKER_OFF,
        STOP_SERVER,
        MSG_RECEIVED,
        MSG_SEND_REC
    }
}
