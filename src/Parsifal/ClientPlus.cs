using System;
using System.Net.Sockets;

namespace Parsifal
{
    /// <summary>
    /// A peer connected to the internal server: its socket, and the nick and address it sends
    /// with NICK_SEND.
    /// </summary>
    public class ClientPlus
    {
        /// <summary>
        /// Ordered: Connected and every later value mean a peer that can be sent data.
        /// </summary>
        public enum ClientState
        {
            Accepted,
            Connected
        }

        #region Members variables
        private Socket iSocket;
        private string mNick = "";
        private string mAddress = "";
        private ClientState mState = ClientState.Accepted;
        #endregion

        #region Constructor
        public ClientPlus(Socket aSocket)
        {
            iSocket = aSocket;
        }
        #endregion

        #region Properties
        public Socket Socket
        {
            get { return iSocket; }
        }
        public string Nick
        {
            get { return mNick; }
            set { mNick = value; }
        }
        public string Address
        {
            get { return mAddress; }
            set { mAddress = value; }
        }
        public ClientState State
        {
            get { return mState; }
            set { mState = value; }
        }
        #endregion
    }
}
