using System;

using System.Net.Sockets;

namespace Parsifal
{
    /// <summary>
    /// Sends a string without blocking; completion is handled in OnSendedData on a thread-pool
    /// thread.
    /// </summary>
    public class ManageAsyncSendingData
    {
        

         private const int bufferDataReader = 1024;
        
         byte[] bData;
         private Utility iUtility;

       

        public ManageAsyncSendingData(Utility aUtility)
        {
            this.iUtility = aUtility;
        }// end constructor

        public void SendData(System.Net.Sockets.Socket aClient, String data)
        {
            
            try
            {
                // The converted array is sent whole, so a message is not limited to
                // bufferDataReader bytes.
                bData = iUtility.ConvertStringToByte(data);
                // bData is an instance field, so overlapping calls on the same object overwrite
                // the reference while an earlier send may still be pending.
                aClient.BeginSend(bData, 0, bData.Length, SocketFlags.None, new AsyncCallback(OnSendedData),aClient);


            }// end try

            catch (Exception ex)
            {
                throw ex;
            }// end catch

        }// end method

        private void OnSendedData(IAsyncResult iar)
        {
            try
            {

                Socket remote = (Socket)iar.AsyncState;
                remote.EndSend(iar);            
            }// end try

            catch (Exception ex)
            {
            
            
                // This runs on the callback thread, where SendData's caller cannot see an
                // exception and a thrown one would end the program, so the error is logged.
                iUtility.LogEvent("MANAGE ASYNC SENDING DATA :: invio non riuscito : " + ex.Message, NLog.LogLevel.Error);
            
            }// end catch

        }// end method


    }// end class
}// end namespace
