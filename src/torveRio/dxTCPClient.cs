using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace torveRio
{
    class dxTCPClient
    {
        /// <summary>
        /// The handler is called on a socket callback thread and not on the UI thread.
        /// </summary>
        public delegate void OnReceivedDataEvent(Socket iRemote, string data);
        public event OnReceivedDataEvent _OnReceivedDataEvent;

        /// <summary>
        /// Each receive delivers at most 1024 bytes. A message longer than that, or a UTF-8
        /// character split across two reads, arrives in pieces.
        /// </summary>
        private const int SIZE_BUFFER_IN = 1024;
        private Socket iClient;
        private byte[] dataIn = new byte[SIZE_BUFFER_IN];
        private string mAddress_server;
        private int mPort;
        private bool isConnectedToServer;
        public dxTCPClient() { }
        
        public void Initialize_socket(string server_address, int port)
        {
            try { 

            iClient = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
            IPEndPoint ipEnd = new IPEndPoint(IPAddress.Parse(server_address), port);
            this.mAddress_server = server_address;
            this.mPort = port;
            // Returns before the connection is made. Receiving begins in OnConnected, with the
            // socket passed as the async state.
            iClient.BeginConnect(ipEnd, this.OnConnected, iClient);
        }
        catch(SocketException socex)
        {
            throw socex;
        }
        }

        private void OnConnected(IAsyncResult iar)
        {

            try
            {
                Socket sock = (Socket)iar.AsyncState;
                sock.EndConnect(iar);
                this.isConnectedToServer = true;
                sock.BeginReceive(this.dataIn, 0, dataIn.Length, SocketFlags.None, new AsyncCallback(OnReceivedData), sock);

            }
            catch (Exception)
            {
                // Server non raggiungibile: il socket viene chiuso e il client resta non connesso.
                this.isConnectedToServer = false;
                ((Socket)iar.AsyncState).Close();
            }
        }

        public void Close()
        {
            iClient.Close();
        }
        /// <summary>
        /// A zero-byte read means the peer closed the connection, and a receive error that it was
        /// reset or closed by Close(). No further receive is started in either case and no event is
        /// raised: the socket is closed and the client is no longer connected.
        /// </summary>
        private void OnReceivedData(IAsyncResult iar)
        {
            try
            {
                Socket remote = (Socket)iar.AsyncState;
                int recv = remote.EndReceive(iar);
                string stringData = Encoding.UTF8.GetString(dataIn, 0, recv);
                if (recv != 0)
                {
                    if (this._OnReceivedDataEvent != null)
                        this._OnReceivedDataEvent(remote, stringData);
                    // The receive is started again only after the handler returns. The shared
                    // dataIn buffer is therefore not overwritten while the handler runs.
                    remote.BeginReceive(this.dataIn, 0, dataIn.Length, SocketFlags.None, new AsyncCallback(OnReceivedData), remote);
                }
                else
                {
                    this.isConnectedToServer = false;
                    remote.Close();
                }
            }
            catch (Exception) {
                this.isConnectedToServer = false;
                ((Socket)iar.AsyncState).Close();
            }
        }
        
        public void SendData(string data)
        {
            try
            {
                // The buffer holds only the encoded bytes, so the length sent is exactly the
                // UTF-8 size of the data.
                byte[] dataout = Encoding.UTF8.GetBytes(data);
                iClient.BeginSend(dataout, 0, dataout.Length, SocketFlags.None, new AsyncCallback(OnSentData), iClient);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void OnSentData(IAsyncResult iar)
        {
            Socket remote = (Socket)iar.AsyncState;
            try
            {
                int sent = remote.EndSend(iar);
            }
            catch (Exception)
            {
                // Connessione interrotta: la ricezione in corso la chiude.
                this.isConnectedToServer = false;
            }
        }

    }
}
