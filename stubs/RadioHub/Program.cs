// Stand-in for the radio hub web services (service1.asmx getIP, sendo.asmx Sendo): a console
// program serving them on http://localhost:8090/ until it is stopped (Ctrl+C).
using System;
using System.Threading;

namespace RadioHub
{
    class Program
    {
        static void Main(string[] args)
        {
            RadioHubServer lHub = new RadioHubServer();
            lHub.Start(RadioHubServer.DEFAULT_PREFIX);
            Console.WriteLine("RadioHub in ascolto su " + RadioHubServer.DEFAULT_PREFIX);
            // No console read: the program also runs in the background (started with "&").
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
