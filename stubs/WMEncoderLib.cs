// Stand-in for WMEncoderLib, the COM interop of the Windows Media Encoder (encoder and streaming
// server), which cannot be had here. Written from Parsifal's callers only (ManageEncoder,
// ManagePlaylistServer, Form1): it encodes nothing. It keeps the source groups, raises the state
// and source events, and serves listeners on the HTTP port set through Broadcast: each one gets an
// HTTP 200 answer with the bytes of the active group's file (only headers for a live device source)
// and counts as a connected client until it closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WMEncoderLib
{
    #region Enums
    public enum WMENC_ENCODER_STATE
    {
        WMENC_ENCODER_RUNNING = 2,
        WMENC_ENCODER_STOPPED = 5
    }

    public enum WMENC_SOURCE_STATE
    {
        WMENC_SOURCE_START = 1,
        WMENC_SOURCE_STOP = 2
    }

    public enum WMENC_SOURCE_TYPE
    {
        WMENC_AUDIO = 1
    }

    public enum WMENC_BROADCAST_PROTOCOL
    {
        WMENC_PROTOCOL_HTTP = 1
    }
    #endregion

    #region Event delegates
    public delegate void _IWMEncoderEvents_OnStateChangeEventHandler(WMENC_ENCODER_STATE enumState);
    public delegate void _IWMEncoderEvents_OnSourceStateChangeEventHandler(WMENC_SOURCE_STATE enumState, WMENC_SOURCE_TYPE enumType, short iIndex, string bstrSourceGroup);
    public delegate void _IWMEncoderEvents_OnClientConnectEventHandler(WMENC_BROADCAST_PROTOCOL enumProtocol, string bstrInfo);
    public delegate void _IWMEncoderEvents_OnClientDisconnectEventHandler(WMENC_BROADCAST_PROTOCOL enumProtocol, string bstrInfo);
    #endregion

    #region Interfaces
    public interface IWMEncProfile
    {
    }

    public interface IWMEncProfileCollection
    {
        int Count { get; }
        IWMEncProfile Item(int aIndex);
    }

    public interface IWMEncSource
    {
        void SetInput(string aInput, string aScheme, string aStreamName);
        string GetInput(out string aScheme, out string aStreamName);
    }

    public interface IWMEncSourceGroup
    {
        string Name { get; }
        IWMEncProfile Profile { get; set; }
        IWMEncSource AddSource(WMENC_SOURCE_TYPE aType);
        IWMEncSource get_Source(WMENC_SOURCE_TYPE aType, short aIndex);
    }

    public interface IWMEncSourceGroup2 : IWMEncSourceGroup
    {
        void SetAutoRollover(int aDuration, string aGroupName);
    }

    public interface IWMEncSourceGroupCollection
    {
        int Count { get; }
        IWMEncSourceGroup Active { get; set; }
        IWMEncSourceGroup Add(string aName);
        IWMEncSourceGroup Item(int aIndex);
        void Remove(object aGroupOrIndex);
        void Move(IWMEncSourceGroup aGroup, IWMEncSourceGroup aGroupInFront);
    }

    public interface IWMEncBroadcast
    {
        void set_PortNumber(WMENC_BROADCAST_PROTOCOL aProtocol, int aPort);
    }
    #endregion

    #region Encoder
    public class WMEncoder
    {
        private readonly SynchronizationContext iContext;
        private readonly ProfileCollection iProfiles = new ProfileCollection();
        private readonly SourceGroupCollection iGroups;
        private readonly Broadcast iBroadcast = new Broadcast();
        private readonly List<Socket> iClients = new List<Socket>();
        private TcpListener iListener;
        private bool mRunning = false;

        public event _IWMEncoderEvents_OnStateChangeEventHandler OnStateChange;
        public event _IWMEncoderEvents_OnSourceStateChangeEventHandler OnSourceStateChange;
        public event _IWMEncoderEvents_OnClientConnectEventHandler OnClientConnect;
        public event _IWMEncoderEvents_OnClientDisconnectEventHandler OnClientDisconnect;

        public WMEncoder()
        {
            // Events go back to the thread that created the encoder, as the real one does for a
            // Windows Forms program.
            iContext = SynchronizationContext.Current;
            iGroups = new SourceGroupCollection(this);
        }

        #region Properties
        public IWMEncProfileCollection ProfileCollection
        {
            get { return iProfiles; }
        }
        public IWMEncSourceGroupCollection SourceGroupCollection
        {
            get { return iGroups; }
        }
        public IWMEncBroadcast Broadcast
        {
            get { return iBroadcast; }
        }
        #endregion

        #region Start / Stop
        public void Start()
        {
            if (iGroups.Count <= 0)
                throw new InvalidOperationException("WMEncoder: no source group to encode");
            if (mRunning)
                return;

            iListener = new TcpListener(IPAddress.Any, iBroadcast.mHttpPort);
            iListener.Start();
            Thread lAccept = new Thread(AcceptListeners);
            lAccept.IsBackground = true;
            lAccept.Start(iListener);

            if (iGroups.Active == null)
                iGroups.Active = iGroups.Item(0);
            mRunning = true;

            RaiseStateChange(WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING);
            RaiseSourceState(WMENC_SOURCE_STATE.WMENC_SOURCE_START, iGroups.Active);
        }

        public void Stop()
        {
            if (!mRunning)
                return;
            mRunning = false;

            RaiseSourceState(WMENC_SOURCE_STATE.WMENC_SOURCE_STOP, iGroups.Active);
            RaiseStateChange(WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED);

            iListener.Stop();
            lock (iClients)
            {
                foreach (Socket lClient in iClients)
                    lClient.Close();
                iClients.Clear();
            }
        }

        internal bool Running
        {
            get { return mRunning; }
        }
        #endregion

        #region Listeners
        private void AcceptListeners(object aListener)
        {
            TcpListener lListener = (TcpListener)aListener;
            try
            {
                while (true)
                {
                    Socket lClient = lListener.AcceptSocket();
                    Thread lServe = new Thread(ServeListener);
                    lServe.IsBackground = true;
                    lServe.Start(lClient);
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        private void ServeListener(object aClient)
        {
            Socket lClient = (Socket)aClient;
            string lAddress = ((IPEndPoint)lClient.RemoteEndPoint).Address.ToString();
            lock (iClients)
                iClients.Add(lClient);
            RaiseClient(true, lAddress);
            try
            {
                using (NetworkStream lStream = new NetworkStream(lClient, true))
                {
                    // The real encoder streams the encoded audio in its own broadcast format,
                    // while this stub sends the source file's raw bytes unencoded under a generic
                    // binary content type.
                    byte[] lHeader = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: application/octet-stream\r\n\r\n");
                    lStream.Write(lHeader, 0, lHeader.Length);

                    string lPath = ActiveFile();
                    if (lPath != null)
                    {
                        using (FileStream lFile = File.OpenRead(lPath))
                            lFile.CopyTo(lStream);
                    }

                    // The broadcast goes on for the listener until it leaves (or the encoder stops).
                    byte[] lBuffer = new byte[1024];
                    while (lStream.Read(lBuffer, 0, lBuffer.Length) > 0)
                    {
                    }
                }
            }
            catch (Exception)
            {
                // The listener left.
            }
            lock (iClients)
                iClients.Remove(lClient);
            lClient.Close();
            RaiseClient(false, lAddress);
        }

        /// <summary>
        /// Path of the active group's audio input when it is a file (empty scheme), else null.
        /// </summary>
        private string ActiveFile()
        {
            IWMEncSourceGroup lGroup = iGroups.Active;
            if (lGroup == null)
                return null;
            IWMEncSource lSource = lGroup.get_Source(WMENC_SOURCE_TYPE.WMENC_AUDIO, 0);
            string lScheme, lStream;
            string lInput = lSource.GetInput(out lScheme, out lStream);
            return string.IsNullOrEmpty(lScheme) ? lInput : null;
        }
        #endregion

        #region Raising events
        internal void RaiseSourceState(WMENC_SOURCE_STATE aState, IWMEncSourceGroup aGroup)
        {
            if (aGroup == null)
                return;
            short lIndex = (short)iGroups.IndexOf(aGroup);
            string lName = aGroup.Name;
            Raise(() =>
            {
                _IWMEncoderEvents_OnSourceStateChangeEventHandler lHandler = OnSourceStateChange;
                if (lHandler != null)
                    lHandler(aState, WMENC_SOURCE_TYPE.WMENC_AUDIO, lIndex, lName);
            });
        }

        private void RaiseStateChange(WMENC_ENCODER_STATE aState)
        {
            Raise(() =>
            {
                _IWMEncoderEvents_OnStateChangeEventHandler lHandler = OnStateChange;
                if (lHandler != null)
                    lHandler(aState);
            });
        }

        private void RaiseClient(bool aConnect, string aAddress)
        {
            Raise(() =>
            {
                if (aConnect)
                {
                    _IWMEncoderEvents_OnClientConnectEventHandler lHandler = OnClientConnect;
                    if (lHandler != null)
                        lHandler(WMENC_BROADCAST_PROTOCOL.WMENC_PROTOCOL_HTTP, aAddress);
                }
                else
                {
                    _IWMEncoderEvents_OnClientDisconnectEventHandler lHandler = OnClientDisconnect;
                    if (lHandler != null)
                        lHandler(WMENC_BROADCAST_PROTOCOL.WMENC_PROTOCOL_HTTP, aAddress);
                }
            });
        }

        private void Raise(Action aEvent)
        {
            if (iContext != null)
                iContext.Post(lState => Deliver(aEvent), null);
            else
                Deliver(aEvent);
        }

        /// <summary>
        /// A failing handler does not break the encoder, as a COM event source ignores a failing sink.
        /// </summary>
        private static void Deliver(Action aEvent)
        {
            try
            {
                aEvent();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("WMEncoder stand-in :: event handler failed :: " + e.Message);
            }
        }
        #endregion
    }
    #endregion

    #region Collections and parts
    internal class ProfileCollection : IWMEncProfileCollection
    {
        // ManageEncoder takes profile 16.
        private const int PROFILE_COUNT = 17;
        private readonly List<IWMEncProfile> iProfiles = new List<IWMEncProfile>();

        /// <summary>
        /// The real collection holds the encoder's installed system profiles, each with its own
        /// name, description and encoding settings. This stub fills in a fixed number of profiles
        /// that carry nothing.
        /// </summary>
        public ProfileCollection()
        {
            for (int i = 0; i < PROFILE_COUNT; i++)
                iProfiles.Add(new Profile());
        }
        public int Count
        {
            get { return iProfiles.Count; }
        }
        public IWMEncProfile Item(int aIndex)
        {
            return iProfiles[aIndex];
        }
    }

    internal class Profile : IWMEncProfile
    {
    }

    internal class Broadcast : IWMEncBroadcast
    {
        internal int mHttpPort;

        public void set_PortNumber(WMENC_BROADCAST_PROTOCOL aProtocol, int aPort)
        {
            // The protocol argument is ignored, so whichever protocol is named sets the one port
            // the stub listens on. The real broadcast object keeps a separate port for each
            // protocol.
            mHttpPort = aPort;
        }
    }

    internal class SourceGroupCollection : IWMEncSourceGroupCollection
    {
        private readonly WMEncoder iEncoder;
        private readonly List<IWMEncSourceGroup> iGroups = new List<IWMEncSourceGroup>();
        private IWMEncSourceGroup iActive;

        public SourceGroupCollection(WMEncoder aEncoder)
        {
            iEncoder = aEncoder;
        }

        public int Count
        {
            get { return iGroups.Count; }
        }

        public IWMEncSourceGroup Active
        {
            get { return iActive; }
            set
            {
                IWMEncSourceGroup lOld = iActive;
                iActive = value;
                if (iEncoder.Running)
                {
                    iEncoder.RaiseSourceState(WMENC_SOURCE_STATE.WMENC_SOURCE_STOP, lOld);
                    iEncoder.RaiseSourceState(WMENC_SOURCE_STATE.WMENC_SOURCE_START, value);
                }
            }
        }

        public IWMEncSourceGroup Add(string aName)
        {
            SourceGroup lGroup = new SourceGroup(aName);
            iGroups.Add(lGroup);
            return lGroup;
        }

        public IWMEncSourceGroup Item(int aIndex)
        {
            return iGroups[aIndex];
        }

        internal int IndexOf(IWMEncSourceGroup aGroup)
        {
            return iGroups.IndexOf(aGroup);
        }

        /// <summary>
        /// Takes a group or its position.
        /// </summary>
        public void Remove(object aGroupOrIndex)
        {
            IWMEncSourceGroup lGroup = aGroupOrIndex as IWMEncSourceGroup;
            if (lGroup == null)
                lGroup = iGroups[Convert.ToInt32(aGroupOrIndex)];
            iGroups.Remove(lGroup);
            if (iActive == lGroup)
                iActive = null;
        }

        /// <summary>
        /// Puts aGroup just before aGroupInFront.
        /// </summary>
        public void Move(IWMEncSourceGroup aGroup, IWMEncSourceGroup aGroupInFront)
        {
            iGroups.Remove(aGroup);
            iGroups.Insert(iGroups.IndexOf(aGroupInFront), aGroup);
        }
    }

    internal class SourceGroup : IWMEncSourceGroup2
    {
        private readonly string mName;
        private readonly List<IWMEncSource> iSources = new List<IWMEncSource>();
        internal int mRolloverDuration;
        internal string mRolloverGroupName;

        public SourceGroup(string aName)
        {
            mName = aName;
        }

        public string Name
        {
            get { return mName; }
        }

        public IWMEncProfile Profile { get; set; }

        public IWMEncSource AddSource(WMENC_SOURCE_TYPE aType)
        {
            Source lSource = new Source();
            iSources.Add(lSource);
            return lSource;
        }

        /// <summary>
        /// Only audio sources exist in the stand-in, so the type is not looked at.
        /// </summary>
        public IWMEncSource get_Source(WMENC_SOURCE_TYPE aType, short aIndex)
        {
            return iSources[aIndex];
        }

        /// <summary>
        /// Kept only: the stand-in does not roll over by itself.
        /// </summary>
        public void SetAutoRollover(int aDuration, string aGroupName)
        {
            mRolloverDuration = aDuration;
            mRolloverGroupName = aGroupName;
        }
    }

    internal class Source : IWMEncSource
    {
        private string mInput;
        private string mScheme;
        private string mStreamName;

        public void SetInput(string aInput, string aScheme, string aStreamName)
        {
            mInput = aInput;
            mScheme = aScheme;
            mStreamName = aStreamName;
        }

        public string GetInput(out string aScheme, out string aStreamName)
        {
            aScheme = mScheme;
            aStreamName = mStreamName;
            return mInput;
        }
    }
    #endregion
}
