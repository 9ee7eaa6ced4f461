using System;
using System.Collections;
using System.Net.Sockets;

namespace Parsifal
{
    /// <summary>
    /// The peers of the internal server. It is used from the socket threads and from the UI
    /// thread, so every access is made under lock.
    /// </summary>
    public class ClientPlusCollection
    {
        #region Members variables
        private ArrayList iArray = new ArrayList();
        #endregion

        #region Methods
        public void AddElementToCollection(ClientPlus aClient)
        {
            lock (iArray)
            {
                iArray.Add(aClient);
            }
        }

        public void RemoveElementToCollection(Socket aSocket)
        {
            lock (iArray)
            {
                ClientPlus lClient = GetClientPlusFromSocket(aSocket);
                if (lClient != null)
                {
                    iArray.Remove(lClient);
                }
            }
        }

        /// <summary>
        /// The peers in state Connected or later.
        /// </summary>
        public ClientPlus[] GetClientPlusActiveFromCollection()
        {
            lock (iArray)
            {
                ArrayList lActive = new ArrayList();
                foreach (ClientPlus lClient in iArray)
                {
                    if (lClient.State >= ClientPlus.ClientState.Connected)
                    {
                        lActive.Add(lClient);
                    }
                }
                return (ClientPlus[])lActive.ToArray(typeof(ClientPlus));
            }
        }

        /// <summary>
        /// The peer with that nick, in any case, or null when none.
        /// </summary>
        public ClientPlus GetClientPlusFromNick(string aNick)
        {
            lock (iArray)
            {
                foreach (ClientPlus lClient in iArray)
                {
                    if (String.Compare(lClient.Nick, aNick, true) == 0)
                    {
                        return lClient;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The peer on that socket, or null when none.
        /// </summary>
        public ClientPlus GetClientPlusFromSocket(Socket aSocket)
        {
            lock (iArray)
            {
                foreach (ClientPlus lClient in iArray)
                {
                    if (lClient.Socket == aSocket)
                    {
                        return lClient;
                    }
                }
                return null;
            }
        }
        #endregion
    }
}
