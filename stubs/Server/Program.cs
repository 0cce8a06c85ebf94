// Stand-in for the server that WinSource registers with, and for the program that
// sends WinSource WM_COPYDATA. It is not part of WinSource.
using IPCInterface;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ServiceModel;
using WinSource;

namespace Server
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class C2SMessages : IC2SMessages
    {
        public readonly List<Guid> Clients = new List<Guid>();

        public void Register(Guid clientID)
        {
            lock (Clients)
            {
                Clients.Add(clientID);
            }
        }

        public void DisplayCommandOnServer(String text)
        {
            Console.WriteLine(text);
        }
    }

    class Program
    {
        [DllImport("user32.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref CopyDataStruct lParam);

        static void Main(string[] args)
        {
            if (args.Length == 1)
            {
                var data = new CopyDataStruct { lpData = args[0], cbData = args[0].Length + 1 };
                SendMessage(FindWindow(null, "MainWindow"), MessageHelper.WM_COPYDATA, IntPtr.Zero, ref data);
                return;
            }
            var server = new C2SMessages();
            var host = new ServiceHost(server);
            host.AddServiceEndpoint(typeof(IC2SMessages), new NetNamedPipeBinding(), "net.pipe://localhost/Server");
            host.Open();
            String line;
            while (!String.IsNullOrEmpty(line = Console.ReadLine()))
            {
                Guid[] clients;
                lock (server.Clients)
                {
                    clients = server.Clients.ToArray();
                }
                foreach (var clientID in clients)
                {
                    try
                    {
                        using (var factory = new ChannelFactory<IS2CMessages>(new NetNamedPipeBinding(),
                            new EndpointAddress(string.Format("net.pipe://localhost/Client_{0}", clientID.ToString()))))
                        {
                            factory.CreateChannel().CommandInClient(line);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }
            host.Close();
        }
    }
}
