/*
 * Runs an Ethernet loopback test between two local network adapters that are expected to be cabled
 * together. StartTest finds both adapters, writes a fixed static configuration to each one whose
 * settings differ, and binds one TCP socket per adapter. A listener thread then accepts the
 * connection, and a low-priority client thread connects and sends a fixed byte pattern over and
 * over. The two threads take turns through two static ManualResetEvents, so only one pattern is in
 * flight at a time, and each round's time, shared through _stopwatch, is reported as a transfer
 * rate. StopTest wakes both threads, joins or aborts them, and closes the sockets.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using log4net;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.EmcTest
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class EthernetLoopbackTest
    {
        /// <summary>
        /// The client adapter is picked by an ordinal prefix match on its name, while the server
        /// adapter needs an exact name.
        /// </summary>
        private const string ClientNetworkAdapterPrefix = "AX88";
        private const int ListenerPort = 13000;
        private const int ClientPort = 13001;
        /// <summary>
        /// Bytes sent per round. It is also the size of the receive buffer and the count the
        /// receiver waits for before the stopwatch is stopped.
        /// </summary>
        private const int PatternLength = 300000;

        private static readonly ILog Log = LogManager.GetLogger(typeof (EthernetLoopbackTest));
        /// <summary>
        /// Settings for the listener side. ConfigureIpEndpoints writes them only when the adapter's
        /// current settings differ, and the listener socket binds to this IpAddress.
        /// </summary>
        private static readonly NetworkConfiguration ServerNetworkConfiguration = new NetworkConfiguration
                                                                                      {
                                                                                          DefaultGateway =
                                                                                              IPAddress.Parse(
                                                                                              "192.168.0.1"),
                                                                                          IpAddress =
                                                                                              IPAddress.Parse(
                                                                                              "192.168.0.2"),
                                                                                          SubnetMask =
                                                                                              IPAddress.Parse(
                                                                                              "255.255.255.0"),
                                                                                          IsDhcpEnabled = false
                                                                                      };

        /// <summary>
        /// Same subnet mask and gateway as the server settings but a different host address; the
        /// client socket binds to this IpAddress.
        /// </summary>
        private static readonly NetworkConfiguration ClientNetworkConfiguration = new NetworkConfiguration
                                                                                      {
                                                                                          DefaultGateway =
                                                                                              IPAddress.Parse(
                                                                                              "192.168.0.1"),
                                                                                          IpAddress =
                                                                                              IPAddress.Parse(
                                                                                              "192.168.0.3"),
                                                                                          SubnetMask =
                                                                                              IPAddress.Parse(
                                                                                              "255.255.255.0"),
                                                                                          IsDhcpEnabled = false
                                                                                      };

        /// <summary>
        /// Set by the receiver after it has read and checked one full pattern, and waited on by the
        /// sender before it sends again. Both events are static, so every instance of this class
        /// shares them.
        /// </summary>
        private static readonly ManualResetEvent ReceivedDataEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set by the sender just before each send to let the receiver through for that round; the
        /// receiver resets it when the round ends.
        /// </summary>
        private static readonly ManualResetEvent StartReceiveEvent = new ManualResetEvent(false);

        /// <summary>
        /// Filled once in the constructor. It is sent whole each round and is the reference for
        /// ValidateReceivedPattern.
        /// </summary>
        private readonly byte[] _writePattern;

        private Thread _listener;
        private Thread _client;

        private IPEndPoint _listenerIpEndpoint;
        private IPEndPoint _clientIpEndpoint;
        private Socket _listenerSocket;
        private Socket _clientSocket;
        /// <summary>
        /// Cleared by StopTest. Both thread loops read it, and the exception handlers use it to
        /// tell a requested stop from a failure.
        /// </summary>
        private volatile bool _keepSending;
        /// <summary>
        /// Created by the send thread and restarted right before each send, then stopped by the
        /// receive thread once a full pattern has arrived, so one round's time covers both sending
        /// and receiving.
        /// </summary>
        private Stopwatch _stopwatch;

        /// <summary>
        /// Occurs when the hardware is not available.
        /// </summary>
        public event EventHandler<HardwareUnavailableEventArgs> OnHardwareNotAvailable;

        /// <summary>
        /// Occurs when the transfer speed was changed.
        /// </summary>
        public event EventHandler<TransferRateChangedEventArgs> OnTransferSpeedChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetLoopbackTest" /> class.
        /// </summary>
        public EthernetLoopbackTest()
        {
            // The pattern cycles through byte values 32 to 126, 95 values per cycle: index 0 holds
            // 32, index 94 holds 126, and index 95 starts again at 32. Staying within ASCII
            // matters because the receiver decodes and re-encodes the data as ASCII before
            // comparing.
            _writePattern = new byte[PatternLength];
            var nextChar = 32;
            for (var idx = 0; idx < PatternLength; idx++)
            {
                _writePattern[idx] = (byte) nextChar;
                nextChar++;
                if (nextChar >= 127)
                {
                    nextChar = 32;
                }
            }
        }

        /// <summary>
        /// Starts the Ethernet loopback test.
        /// </summary>
        /// <returns><c>true</c> if start of Loopback Test succeeded; otherwise, <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool StartTest()
        {
            try
            {
                var connectionSetupSuccessful = ConfigureIpEndpoints();
                if (connectionSetupSuccessful)
                {
                    // StopTest leaves both events set, so they are reset here; otherwise the new
                    // threads would pass their first waits at once.
                    StartReceiveEvent.Reset();
                    ReceivedDataEvent.Reset();
                    // Must be true before the threads start, since both loops exit as soon as they
                    // see it false.
                    _keepSending = true;
                    Log.Info("Start of Ethernet Loopback Test succeeded.");
                    // The listener is started first, and Send also sleeps before connecting, which
                    // gives Listen a head start on Connect.
                    StartListener();
                    StartClient();
                    // True means only that the sockets are bound and the threads are running. A
                    // failed connect or transfer is reported later through OnHardwareNotAvailable.
                    return true;
                }
            }
            catch(Exception)
            {
                // Any exception during setup, for example from Bind, falls through to the same
                // cleanup as a missing adapter.
                Log.Error("Exception occurred on starting of Loopback Test.");
            }
            // Closes whichever sockets setup created before it failed.
            StopTest();
            LoopbackNotConnected();
            Log.Error("Start of Ethernet Loopback Test failed.");
            return false;
        }

        /// <summary>
        /// Stops the running Ethernet loopback test.
        /// </summary>
        public void StopTest()
        {
            Log.Info("Stopping Ethernet Loopback test.");
            _keepSending = false;
            // Setting both events wakes a thread blocked in WaitOne so that it sees _keepSending
            // as false. A thread blocked in Accept or a socket Receive is not woken by this and is
            // aborted once its join times out.
            StartReceiveEvent.Set();
            ReceivedDataEvent.Set();

            if (_client != null)
            {
                // Each thread gets one second to leave on its own before it is aborted; the client
                // side is shut down before the listener side.
                if (!_client.Join(1000))
                {
                    _client.Abort();
                }
                _client = null;
            }
            if (_clientSocket != null)
            {
                _clientSocket.Close();
                _clientSocket = null;
            }

            if (_listener != null)
            {
                if (!_listener.Join(1000))
                {
                    _listener.Abort();
                }
                _listener = null;
            }
            if (_listenerSocket != null)
            {
                _listenerSocket.Close();
                _listenerSocket = null;
            }

            // _keepSending is false at this point, so TransferSpeedChanged always reports 0 here.
            TransferSpeedChanged(0);
        }

        /// <summary>
        /// Configures the ip endpoints.
        /// </summary>
        /// <returns><c>true</c> if the ip endpoints were created; otherwise, <c>false</c>.</returns>
        private bool ConfigureIpEndpoints()
        {
            var networkService = OperatingSystemServicesLocator.Current.GetInstance<INetworkService>();
            var networkAdapters = networkService.NetworkAdapters;

            // For each side, the first adapter in list order that matches wins. StartsWith is
            // called on every name it reaches, and any exception it throws is caught in StartTest.
            var server = networkAdapters.FirstOrDefault(adapter => string.Equals(adapter.Name,"SMSC95001"));
            var client = networkAdapters.FirstOrDefault(adapter => adapter.Name.StartsWith(ClientNetworkAdapterPrefix, StringComparison.Ordinal));

            // Both adapters must exist; otherwise no socket is created and StartTest treats the
            // start as failed.
            if (server == null || client == null)
            {
                Log.Error("TCP Clients not valid after setup.");
                return false;
            }

            // The current settings are read and compared first, so an adapter is written and saved
            // only when something differs.
            var development = new NetworkConfiguration(server);
            if (!development.Equals(ServerNetworkConfiguration))
            {
                ServerNetworkConfiguration.ApplyTo(server);
                server.Save();
            }

            var production = new NetworkConfiguration(client);
            if (!production.Equals(ClientNetworkConfiguration))
            {
                ClientNetworkConfiguration.ApplyTo(client);
                client.Save();
            }

            _listenerIpEndpoint = new IPEndPoint(ServerNetworkConfiguration.IpAddress, ListenerPort);
            _listenerSocket = new Socket(_listenerIpEndpoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // ReuseAddress lets Bind succeed on an address and port that an earlier socket may
            // still hold.
            _listenerSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listenerSocket.Bind(_listenerIpEndpoint);

            // The client socket is bound as well, so its connection starts from the client
            // adapter's address and ClientPort rather than from a local endpoint chosen by the
            // system.
            _clientIpEndpoint = new IPEndPoint(ClientNetworkConfiguration.IpAddress, ClientPort);
            _clientSocket = new Socket(_clientIpEndpoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            _clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _clientSocket.Bind(_clientIpEndpoint);

            Log.Info("TCP Clients were setup successfully.");
            return true;
        }

        /// <summary>
        /// Starts the listener.
        /// </summary>
        private void StartListener()
        {
            _listener = new Thread(Receive) {Name = "EthernetLoopback Listener"};
            _listener.Start();
        }

        /// <summary>
        /// Starts the client.
        /// </summary>
        private void StartClient()
        {
            // The client runs at the lowest priority, while the listener keeps the default
            // priority.
            _client = new Thread(Send) {Name = "EthernetLoopback Client", Priority = ThreadPriority.Lowest};
            _client.Start();
        }

        /// <summary>
        /// Send method.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Send()
        {
            try
            {
                var receiveThreadAlive = true;
                Log.Info("Ethernet Loopback: Starting SendThread");
                // Created here on the send thread, but also stopped and read by the receive thread
                // in Receive(socket).
                _stopwatch = new Stopwatch();

                // The half-second pause gives the listener thread time to call Listen. Connecting
                // to a bound socket that is not listening yet fails and ends the test through the
                // catch below.
                Thread.Sleep(500);
                _clientSocket.Connect(_listenerIpEndpoint);
                while (_keepSending)
                {
                    if (receiveThreadAlive)
                    {
                        // This signal lets the receiver through its wait for this round. The
                        // stopwatch starts right before the send, so the measured time begins with
                        // the send call.
                        StartReceiveEvent.Set();
                        _stopwatch.Reset();
                        _stopwatch.Start();
                        _clientSocket.Send(_writePattern);
                    }
                    // Blocks until the receiver has taken the whole pattern; the reset then
                    // re-arms the event for the next round.
                    receiveThreadAlive = ReceivedDataEvent.WaitOne();
                    ReceivedDataEvent.Reset();
                }

                Log.Info("Ethernet Loopback: Leaving SendThread");
            }
            catch (ThreadAbortException)
            {
                // An abort from StopTest lands here and is logged as a normal exit.
                Log.Info("Ethernet Loopback: Leaving SendThread");
            }
            catch(Exception ex)
            {
                // A failure while the test is still meant to run is reported as an unconnected
                // loopback, and StopTest is handed to the worker registered as "GuiWorker". After
                // a stop has been requested, only the log entry is written.
                if (_keepSending)
                {
                    LoopbackNotConnected();
                    ServiceLocator.Default.GetInstance<ISyncWorker>("GuiWorker").DoTask(StopTest);
                }
                Log.Error("SendThread unhandled exception has occurred!", ex);
            }
        }

        /// <summary>
        /// Receive method.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Receive()
        {
            try
            {
                // Backlog of 10, but only one connection is ever accepted.
                _listenerSocket.Listen(10);
                // Blocks until the client connects; the accepted socket is disposed when the loop
                // ends.
                using (var clientSocket = _listenerSocket.Accept())
                {
                    // Waits for the sender's first signal before the first read.
                    StartReceiveEvent.WaitOne();
                    while (_keepSending)
                    {
                        Receive(clientSocket);
                        // StartReceiveEvent was set before this round's send, so this wait
                        // normally passes at once. Resetting it and then setting ReceivedDataEvent
                        // hands the turn back to the sender.
                        StartReceiveEvent.WaitOne();
                        StartReceiveEvent.Reset();
                        ReceivedDataEvent.Set();
                    }
                }
                Log.Info("Ethernet Loopback: Leaving ReceiveThread");
            }
            catch (ThreadAbortException)
            {
                Log.Info("Ethernet Loopback: Leaving ReceiveThread");
            }
            catch (Exception ex)
            {
                if (_keepSending)
                {
                    LoopbackNotConnected();
                    ServiceLocator.Default.GetInstance<ISyncWorker>("GuiWorker").DoTask(StopTest);
                }
                Log.Error("ReceiveThread unhandled exception has occurred!", ex);
            }
        }

        /// <summary>
        /// Receives the data
        /// </summary>
        /// <param name="socket">The socket.</param>
        private void Receive(Socket socket)
        {
            // A new state object each round, so ReceivedText starts empty.
            var state = new StateObject(PatternLength);
            var nextReceive = state.BufferSize;

            do
            {
                // A single Receive can return only part of the pattern, so reading continues until
                // PatternLength characters have arrived or a stop is requested.
                var dataReceived = socket.Receive(state.TempReceiveBuffer, nextReceive, SocketFlags.None);
                state.ReceivedText.Append(Encoding.ASCII.GetString(state.TempReceiveBuffer, 0, dataReceived));
                // Each request is capped at what remains of the pattern. For example, 65,536 bytes
                // after the first read leaves 300,000 − 65,536 = 234,464 to request. ASCII
                // decoding gives one character per byte, so ReceivedText.Length counts bytes.
                nextReceive = Math.Min(state.BufferSize, PatternLength - state.ReceivedText.Length);
            } while (_keepSending && nextReceive > 0);

            // Timing and reporting are skipped when at most one byte arrived.
            if (state.ReceivedText.Length > 1)
            {
                _stopwatch.Stop();

                // The rate is in bytes per second: 300,000 bytes in 150 ms gives 300000 / 0.15 =
                // 2,000,000. A 0 ms reading divides by 0.0 and gives positive infinity.
                var transferRate = PatternLength/(_stopwatch.ElapsedMilliseconds/1000.0);
                // Invalid data is only logged; the rate is reported either way.
                if (!ValidateReceivedPattern(Encoding.ASCII.GetBytes(state.ReceivedText.ToString())))
                {
                    Log.Error("Ethernet Loopback: Received invalid data");
                }
                TransferSpeedChanged(transferRate);
            }
        }

        /// <summary>
        /// Validates the received pattern.
        /// </summary>
        /// <param name="pattern">The received byte pattern.</param>
        /// <returns><c>true</c> if the received pattern is correct; otherwise, <c>false</c>.</returns>
        private bool ValidateReceivedPattern(byte[] pattern)
        {
            var patternCorrect = false;
            // A length mismatch fails at once. Otherwise bytes are compared in order, and the
            // first difference ends the check.
            if(pattern.Length == PatternLength)
            {
                patternCorrect = true;
                for (int i = 0; i < PatternLength; i++)
                {
                    if(pattern[i] != _writePattern[i])
                    {
                        patternCorrect = false;
                        break;
                    }
                }
            }
            return patternCorrect;
        }

        /// <summary>
        /// Called when the transfer speed was changed.
        /// </summary>
        /// <param name="speed">The speed.</param>
        private void TransferSpeedChanged(double speed)
        {
            if (OnTransferSpeedChanged != null)
            {
                // After a stop, every report is forced to 0, including one from a round that
                // finishes late. The direction is always Write.
                if (!_keepSending)
                {
                    speed = 0;
                }
                OnTransferSpeedChanged(this, new TransferRateChangedEventArgs(speed, TransferDirection.Write));
            }
        }

        /// <summary>
        /// Called when the loopback isn't connected correctly.
        /// </summary>
        private void LoopbackNotConnected()
        {
            if (OnHardwareNotAvailable != null)
            {
                OnHardwareNotAvailable(this, new HardwareUnavailableEventArgs("Ethernet", "Loopback isn't connected correctly.\r\nCheck that both ends of the cable are connected to the bridge."));
            }
        }

        /// <summary>
        /// Nested class used to hold state in asynchronous operations
        /// </summary>
        private class StateObject
        {
            private StringBuilder _receivedText = new StringBuilder();

            /// <summary>
            /// Initializes a new instance of the <see cref="StateObject"/> class.
            /// </summary>
            /// <param name="bufferLength">Buffer length.</param>
            public StateObject(int bufferLength)
            {
                // Receive(socket) uses BufferSize as its first request and as the upper limit for
                // every later one.
                BufferSize = bufferLength;
                TempReceiveBuffer = new byte[BufferSize];
                ReceivedText = new StringBuilder();
            }

            /// <summary>
            /// Gets the size of the buffer.
            /// </summary>
            /// <value>The size of the buffer.</value>
            public int BufferSize { get; private set; }

            /// <summary>
            /// Gets an array to receive next data
            /// </summary>
            /// <value>The receive buffer.</value>
            [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
            public byte[] TempReceiveBuffer { get; set; }

            /// <summary>
            /// Gets or sets the text received from the client.
            /// </summary>
            /// <value>The text received from the client.</value>
            public StringBuilder ReceivedText
            {
                get { return _receivedText; }
                set { _receivedText = value; }
            }
        }

        /// <summary>
        /// Holds the four adapter settings this test compares and writes back as one unit, either
        /// read from an adapter or set in code.
        /// </summary>
        private class NetworkConfiguration
        {
            public NetworkConfiguration()
            {
            }

            public NetworkConfiguration(INetworkAdapter adapter)
            {
                RetrieveFrom(adapter);
            }

            public IPAddress DefaultGateway { get; set; }

            public IPAddress IpAddress { get; set; }

            public IPAddress SubnetMask { get; set; }

            public bool IsDhcpEnabled { get; set; }

            private void RetrieveFrom(INetworkAdapter adapter)
            {
                IsDhcpEnabled = adapter.IsDhcpEnabled;
                DefaultGateway = adapter.DefaultGateway;
                // With DHCP on, the address in use is read; with DHCP off, the stored static
                // address is read. Either way, the comparison sees the address the adapter
                // actually uses.
                IpAddress = IsDhcpEnabled ? adapter.CurrentIpAddress : adapter.ConfiguredIpAddress;
                SubnetMask = adapter.SubnetMask;
            }

            public void ApplyTo(INetworkAdapter adapter)
            {
                adapter.IsDhcpEnabled = IsDhcpEnabled;
                adapter.DefaultGateway = DefaultGateway;

                // The static address is written only when DHCP is off; the gateway and mask are
                // written in both cases.
                if (!IsDhcpEnabled)
                {
                    adapter.ConfiguredIpAddress = IpAddress;
                }

                adapter.SubnetMask = SubnetMask;
            }

            /// <summary>
            /// Compares all four settings and decides whether ConfigureIpEndpoints rewrites an
            /// adapter. It dereferences other, so other must not be null.
            /// </summary>
            public bool Equals(NetworkConfiguration other)
            {
                // An address that is null on either side counts as different unless both are null.
                return object.Equals(DefaultGateway, other.DefaultGateway) && object.Equals(IpAddress, other.IpAddress) &&
                       object.Equals(SubnetMask, other.SubnetMask) && IsDhcpEnabled.Equals(other.IsDhcpEnabled);
            }
        }
    }
}
