// Stand-in for WMPLib, the COM interop of the Windows Media Player, which cannot be had here.
// Written from Parsifal's callers only (ManageMediaPlayer, Form1): the interfaces of the media,
// the playlist and the controls, and the play states. The player itself is AxWMPLib's
// AxWindowsMediaPlayer stand-in, which produces no sound.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsScanForward = 4,
        wmppsScanReverse = 5,
        wmppsBuffering = 6,
        wmppsWaiting = 7,
        wmppsMediaEnded = 8,
        wmppsTransitioning = 9,
        wmppsReady = 10,
        wmppsReconnecting = 11,
        wmppsLast = 12
    }

    public interface IWMPMedia
    {
        string sourceURL { get; }
        string name { get; }
    }

    public interface IWMPPlaylist
    {
        int count { get; }
        IWMPMedia this[int aIndex] { get; }
        void appendItem(IWMPMedia aItem);
        void insertItem(int aIndex, IWMPMedia aItem);
        void removeItem(IWMPMedia aItem);
        void moveItem(int aOldIndex, int aNewIndex);
    }

    public interface IWMPControls
    {
        void play();
        void stop();
        void next();
        void previous();
        void playItem(IWMPMedia aItem);
    }
}
