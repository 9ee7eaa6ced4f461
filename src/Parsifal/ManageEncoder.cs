namespace Parsifal
{
    public partial class ManageEncoder
    {
        /// <summary>
        /// Joins the encoder's events to the Encoder_On... handlers; called once by the constructor.
        /// </summary>
        private void AddEventHandlerForEncoder()
        {
            iEncoder.OnStateChange += new WMEncoderLib._IWMEncoderEvents_OnStateChangeEventHandler(Encoder_OnStateChange);
            iEncoder.OnSourceStateChange += new WMEncoderLib._IWMEncoderEvents_OnSourceStateChangeEventHandler(Encoder_OnSourceStateChange);
            iEncoder.OnClientConnect += new WMEncoderLib._IWMEncoderEvents_OnClientConnectEventHandler(Encoder_OnClientConnect);
            iEncoder.OnClientDisconnect += new WMEncoderLib._IWMEncoderEvents_OnClientDisconnectEventHandler(Encoder_OnClientDisconnect);
        }
    }
}
