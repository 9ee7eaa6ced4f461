using System;
using System.Collections;
using System.Text;
using System.Net;
using System.Net.Sockets;
using NLog;
using Parsifal;

namespace torveRio
{
    /// <summary>
    /// The internal TCP server for the peers: it listens on every address on SERVER_PORT, keeps
    /// the accepted sockets and hands each receive on as UTF-8 text.
    /// </summary>
    class dxTCPServer
    {
        #region Event and delegate
        /// <summary>
        /// The handlers are called on a socket callback thread and not on the UI thread.
        /// </summary>
        public delegate void OnReceivedDataFromClient(Socket iRemote, string data);
        public event OnReceivedDataFromClient _OnReceivedDataFromClient;

        public delegate void OnConnectionAccepted(Socket iRemote);
        public event OnConnectionAccepted _OnConnectionAccepted;

        public delegate void OnDisconnectedClient(Socket iRemote);
        public event OnDisconnectedClient _OnDisconnectedClient;
        #endregion

        #region Public - Member - Attribute
        public enum eDX_SERVER_STATE
        {
            eDX_SERVER_STOPPED,
            eDX_SERVER_STARTED
        }

        /// <summary>
        /// Porta fissa del server interno per i peer.
        /// </summary>
        public const int SERVER_PORT = 8100;
        #endregion

        #region Private - Member - Attribute
        /// <summary>
        /// Each receive delivers at most 1024 bytes, as in dxTCPClient.
        /// </summary>
        private const int SIZE_BUFFER_IN = 1024;
        private Socket iServer;
        private ArrayList iClients = new ArrayList();
        private Utility iUtility;
        private eDX_SERVER_STATE mState = eDX_SERVER_STATE.eDX_SERVER_STOPPED;

        /// <summary>
        /// A peer's socket with its own receive buffer, passed as the async state.
        /// </summary>
        private class dxClientState
        {
            public Socket iSocket;
            public byte[] dataIn = new byte[SIZE_BUFFER_IN];
        }
        #endregion

        #region Costruttore
        public dxTCPServer(Utility aUtility)
        {
            iUtility = aUtility;
        }
        #endregion

        #region Public Member
        public eDX_SERVER_STATE State
        {
            get { return mState; }
        }

        public void Initialize_socket()
        {
            try
            {
                iServer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                iServer.Bind(new IPEndPoint(IPAddress.Any, SERVER_PORT));
                iServer.Listen(10);
                // The listener is passed as the async state, so a callback of a closed listener
                // never touches a newer one.
                iServer.BeginAccept(new AsyncCallback(OnConnectionAcceptedCallback), iServer);
                mState = eDX_SERVER_STATE.eDX_SERVER_STARTED;
                iUtility.LogEvent("DX TCP SERVER :: server avviato sulla porta " + SERVER_PORT, LogLevel.Info);
            }
            catch (Exception)
            {
                throw new Exception("Impossibile avviare il server interno sulla porta " + SERVER_PORT);
            }
        }

        /// <summary>
        /// Closes the listener and every peer. The pending receives of the peers then end with an
        /// error, and each peer is reported through _OnDisconnectedClient.
        /// </summary>
        public void Close()
        {
            try
            {
                iServer.Close();
                object[] lClients;
                lock (iClients)
                {
                    lClients = iClients.ToArray();
                }
                foreach (Socket lRemote in lClients)
                {
                    lRemote.Close();
                }
                mState = eDX_SERVER_STATE.eDX_SERVER_STOPPED;
                iUtility.LogEvent("DX TCP SERVER :: server fermato", LogLevel.Info);
            }
            catch (Exception)
            {
                throw new Exception("Errore nella chiusura del server interno");
            }
        }
        #endregion

        #region Private Member
        private void OnConnectionAcceptedCallback(IAsyncResult iar)
        {
            Socket lListener = (Socket)iar.AsyncState;
            Socket lRemote;
            try
            {
                lRemote = lListener.EndAccept(iar);
                lListener.BeginAccept(new AsyncCallback(OnConnectionAcceptedCallback), lListener);
            }
            catch (Exception)
            {
                // The listener was closed by Close().
                return;
            }

            lock (iClients)
            {
                iClients.Add(lRemote);
            }
            iUtility.LogEvent("DX TCP SERVER :: connessione accettata da " + lRemote.RemoteEndPoint, LogLevel.Info);

            // Raised before the first receive starts, so the peer is known before its data comes.
            if (this._OnConnectionAccepted != null)
                this._OnConnectionAccepted(lRemote);

            dxClientState lState = new dxClientState();
            lState.iSocket = lRemote;
            BeginReceive(lState);
        }

        private void BeginReceive(dxClientState aState)
        {
            try
            {
                aState.iSocket.BeginReceive(aState.dataIn, 0, aState.dataIn.Length, SocketFlags.None, new AsyncCallback(OnReceivedData), aState);
            }
            catch (Exception)
            {
                DisconnectClient(aState.iSocket);
            }
        }

        /// <summary>
        /// A zero-byte read or a socket error ends the peer: it is reported and closed.
        /// </summary>
        private void OnReceivedData(IAsyncResult iar)
        {
            dxClientState lState = (dxClientState)iar.AsyncState;
            int recv;
            try
            {
                recv = lState.iSocket.EndReceive(iar);
            }
            catch (Exception)
            {
                recv = 0;
            }

            if (recv == 0)
            {
                DisconnectClient(lState.iSocket);
                return;
            }

            string stringData = Encoding.UTF8.GetString(lState.dataIn, 0, recv);
            if (this._OnReceivedDataFromClient != null)
                this._OnReceivedDataFromClient(lState.iSocket, stringData);
            // Started again only after the handler returns, so the peer's buffer is not
            // overwritten while the handler runs.
            BeginReceive(lState);
        }

        private void DisconnectClient(Socket aRemote)
        {
            lock (iClients)
            {
                iClients.Remove(aRemote);
            }
            iUtility.LogEvent("DX TCP SERVER :: client disconnesso", LogLevel.Info);

            if (this._OnDisconnectedClient != null)
                this._OnDisconnectedClient(aRemote);
            aRemote.Close();
        }
        #endregion
    }
}
