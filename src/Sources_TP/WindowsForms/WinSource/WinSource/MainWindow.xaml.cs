/*
 * Plays a video in a WPF window and lets two outside channels control playback: a WCF named-pipe
 * service for server-to-client commands, and Win32 WM_COPYDATA messages. The constructor hooks the
 * window procedure once the HWND exists, opens a service endpoint whose pipe name carries a fresh
 * client GUID, and defers registration with the server until Loaded. Register opens a short-lived
 * channel to the server pipe, announces the GUID, then closes it. Status records whether playback
 * is running and is shared by every path that plays or pauses.
 */
using IPCInterface;
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Windows;
using System.Windows.Interop;


namespace WinSource
{
   [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public partial class MainWindow : Window, IS2CMessages
    {
        /// <summary>
        /// Per-instance ID that names this window's pipe endpoint and is the value sent to the
        /// server, so the server can reach this client at Client_{GUID}.
        /// </summary>
        private Guid _clientID;
        private ServiceHost _clientHost;

        /// <summary>
        /// True while the media is playing as far as this class knows; WndProc reads it to decide
        /// whether a Play message pauses or resumes.
        /// </summary>
        public Boolean Status { get; set; }

        public MainWindow()
        {
            InitializeComponent();
            // The HWND only exists after SourceInitialized, so the hook cannot be attached
            // directly in the constructor.
            SourceInitialized += (s, e) =>
            {
                var source = PresentationSource.FromVisual(this) as HwndSource;
                source.AddHook(WndProc);   // Attach hook for Win32 Message reception
            };
            Status = false;
            _clientID = Guid.NewGuid();
            // Passing this instance makes the window itself the service object, which WCF allows
            // only with InstanceContextMode.Single, as set on the class.
            _clientHost = new ServiceHost(this);
            _clientHost.AddServiceEndpoint(typeof(IS2CMessages),
                new NetNamedPipeBinding(), string.Format("net.pipe://localhost/Client_{0}",
                _clientID.ToString()));
            _clientHost.Open();
            // Needed to properly initialize the client connection
            Loaded += OnLoaded;
        }


        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Queued on the dispatcher, so registration runs after this handler returns rather
            // than inline.
            Dispatcher.BeginInvoke(new Action(() => Register(_clientID)));
            media.LoadedBehavior = System.Windows.Controls.MediaState.Manual;
            media.Source = new System.Uri(@"D:\Test\IMG_0245.MOV");
            media.Play();
            Status = true;


        }

        public void Register(Guid clientID)
        {
            using (var factory = new ChannelFactory<IC2SMessages>(
                                                new NetNamedPipeBinding(),
                                                new EndpointAddress(@"net.pipe://localhost/Server")))
            {
                var channel = factory.CreateChannel();
                try
                {
                    channel.Register(clientID);
                    channel.DisplayCommandOnServer(string.Format("+Client:{0}",clientID.ToString()));
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
                finally
                {
                    CloseChannel((ICommunicationObject)channel);
                }
            }
        }

        private void CloseChannel(ICommunicationObject channel)
        {
            try
            {
                channel.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            finally
            {
                channel.Abort();
            }
        }

        public void CommandInClient(String text)
        {
            // Any text other than exactly "Play" pauses.
            if(text=="Play")
            {
                media.Play();
                Status = true;
            }
            else
            {
                media.Pause();
                Status = false;
            }

        }
       
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            if (msg == MessageHelper.WM_COPYDATA)
            {
                CopyDataStruct st = (CopyDataStruct)Marshal.PtrToStructure(lParam, typeof(CopyDataStruct));
                // Unlike CommandInClient, a "Play" message toggles playback; other payloads are
                // ignored.
                if (st.lpData == "Play")
                {
                    if (Status)
                    {
                        media.Pause();
                        Status = false;
                    }
                    else
                    {
                        media.Play();
                        Status = true;
                    }
                }
            }

            return hwnd;
        }


    }
}
