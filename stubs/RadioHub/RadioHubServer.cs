// Stand-in for the radio hub web services (service1.asmx getIP, sendo.asmx Sendo), which cannot
// be had here. It answers the SOAP 1.1 calls of Parsifal's proxies galraBex.Service1 and
// dxSendo.Service1 (namespace and actions http://tempuri.org/...).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace RadioHub
{
    /// <summary>
    /// Answers on one HttpListener prefix: service1.asmx getIP gives the caller's address,
    /// sendo.asmx Sendo appends subject and body to sendo-mail.txt in the working folder and
    /// gives 1.
    /// </summary>
    public class RadioHubServer
    {
        public const string DEFAULT_PREFIX = "http://localhost:8090/";
        public const string MAIL_FILE = "sendo-mail.txt";
        private const string SERVICE_NAMESPACE = "http://tempuri.org/";

        private HttpListener iListener;
        private Thread iThread;

        public void Start(string aPrefix)
        {
            iListener = new HttpListener();
            iListener.Prefixes.Add(aPrefix);
            iListener.Start();
            iThread = new Thread(Listen);
            iThread.IsBackground = true;
            iThread.Start();
        }

        public void Stop()
        {
            iListener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext lContext;
                try
                {
                    lContext = iListener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }
                Answer(lContext);
            }
        }

        private void Answer(HttpListenerContext aContext)
        {
            string lPath = aContext.Request.Url.AbsolutePath.ToLowerInvariant();
            string lMethod, lResult;
            if (lPath.EndsWith("/service1.asmx"))
            {
                IPAddress lAddress = aContext.Request.RemoteEndPoint.Address;
                if (lAddress.IsIPv4MappedToIPv6)
                {
                    lAddress = lAddress.MapToIPv4();
                }
                lMethod = "getIP";
                lResult = lAddress.ToString();
            }
            else if (lPath.EndsWith("/sendo.asmx"))
            {
                XmlDocument lRequest = new XmlDocument();
                lRequest.Load(aContext.Request.InputStream);
                string lSubject = lRequest.GetElementsByTagName("subject", SERVICE_NAMESPACE)[0].InnerText;
                string lBody = lRequest.GetElementsByTagName("body", SERVICE_NAMESPACE)[0].InnerText;
                File.AppendAllText(MAIL_FILE, lSubject + Environment.NewLine + lBody + Environment.NewLine);
                lMethod = "Sendo";
                lResult = "1";
            }
            else
            {
                aContext.Response.StatusCode = 404;
                aContext.Response.Close();
                return;
            }

            string lEnvelope =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                "<soap:Body><" + lMethod + "Response xmlns=\"" + SERVICE_NAMESPACE + "\">" +
                "<" + lMethod + "Result>" + lResult + "</" + lMethod + "Result>" +
                "</" + lMethod + "Response></soap:Body></soap:Envelope>";
            byte[] lBytes = Encoding.UTF8.GetBytes(lEnvelope);
            aContext.Response.ContentType = "text/xml; charset=utf-8";
            aContext.Response.ContentLength64 = lBytes.Length;
            aContext.Response.OutputStream.Write(lBytes, 0, lBytes.Length);
            aContext.Response.Close();
        }
    }
}
