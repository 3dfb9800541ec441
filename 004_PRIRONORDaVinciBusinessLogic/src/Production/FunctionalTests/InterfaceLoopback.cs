/*
 * Runs a serial loopback test in which one port acts as a client that sends an XU1005 command and
 * other ports host SICS servers that can answer it; the outcome is reported through the
 * LoopbackResult event. Ports come from a factory, and the default one opens a serial port and
 * records it so Dispose can close it. Probe sends the command and starts a one-shot timer, and the
 * first of three outcomes raises a result: XU1005 arriving back on the client (Success), a port
 * becoming unavailable (Error), or the timer expiring (Timeout). Raising any result disposes the
 * timer. SetLoopbackClient must run before Probe, because Probe sends through the client.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    /// <summary>
    /// This class prepare the Port loopback queries. 
    /// It is enough to configure the loopback port. 
    /// Execution sequence: SetLoopbackClient => AddLoopbackServer => Probe 
    /// </summary>
    public class InterfaceLoopback : IInterfaceLoopback
    {
        /// <summary>
        /// Maps a port name to an opened SICS port; the public constructor uses SicsPortFactory,
        /// while the internal constructor accepts another factory.
        /// </summary>
        private readonly Func<string, ISicsPort> _sicsPortFactory;
        /// <summary>
        /// Sends the probe and receives the reply; it stays null until SetLoopbackClient runs and
        /// is set back to null by Dispose.
        /// </summary>
        private ISicsPort _client;
        private readonly IWorker _worker;
        /// <summary>
        /// One-shot timeout timer created by Probe and released by whichever result comes first, or
        /// by Dispose.
        /// </summary>
        private System.Threading.Timer _timer;
        private bool _disposed;
        /// <summary>
        /// Backing delegate for LoopbackResult; add and remove both lock this instance so
        /// concurrent subscription changes are serialized.
        /// </summary>
        private EventHandler<LoopbackResultEventArgs> _loopbackResult;

        /// <summary>
        /// Event which will be fired if a test response received.
        /// </summary>
        public event EventHandler<LoopbackResultEventArgs> LoopbackResult
        {
            add
            {
                lock (this)
                {
                    this._loopbackResult += value;
                }
            }

            remove
            {
                lock (this)
                {
                    this._loopbackResult -= value;
                }
            }
        }

        /// <summary>
        /// Filled by AddLoopbackServer; Dispose detaches and disposes each server and then replaces
        /// the list.
        /// </summary>
        private List<InterfaceLoopbackSicsServer> _loopbackServers = new List<InterfaceLoopbackSicsServer>();
        /// <summary>
        /// Every port opened by SicsPortFactory, kept so Dispose can close and dispose it.
        /// </summary>
        readonly List<ISerialPort> _serialPorts = new List<ISerialPort>();
        /// <summary>
        /// Applied to every port the default factory opens: 9600 baud, 8 data bits, no parity, one
        /// stop bit, no handshake, and lines ending in CR LF.
        /// </summary>
        readonly SerialPortConfig _serialPortConfig = new SerialPortConfig
        {
            Baudrate = 9600,
            Parity = System.IO.Ports.Parity.None,
            DataBits = 8,
            StopBits = System.IO.Ports.StopBits.One,
            NewLine = "\r\n",
            Handshake = System.IO.Ports.Handshake.None
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceLoopback"/> class.
        /// </summary>
        public InterfaceLoopback()
        {
            this._sicsPortFactory = this.SicsPortFactory;
            // Success and timeout results are dispatched through this worker, and each loopback
            // server is built on it.
            this._worker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
        }

        internal InterfaceLoopback(Func<string, ISicsPort> sicsPortFactory)
        {
            this._sicsPortFactory = sicsPortFactory;
            this._worker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
        }

        /// <summary>
        /// Sets the loopback client.
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        public void SetLoopbackClient(string portName)
        {
            this._client = this._sicsPortFactory.Invoke(portName);
            // Commands received by the client produce the Success result, and Dispose removes this
            // subscription.
            this._client.CommandReceived += this.OnClientCommandReceived;
        }

        /// <summary>
        /// Adds the loopback server.
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        public void AddLoopbackServer(string portName)
        {
            // The server constructor registers an XU1005Action, and setting ClientPort hands this
            // port to the inner SICS server, so an XU1005 command arriving on this port can be
            // answered.
            this._loopbackServers.Add(new InterfaceLoopbackSicsServer(new SicsServer(this._worker))
            {
                ClientPort = this._sicsPortFactory.Invoke(portName)
            });
        }

        private ISicsPort SicsPortFactory(string portName)
        {
            // The port is added to the cleanup list before it is opened, so a port whose Open
            // throws is still in the list.
            var port = new VirtualSerialPort(new System.IO.Ports.SerialPort());
            this._serialPorts.Add(port);

            port.PortName = portName;
            // A port that becomes unavailable is reported as an Error result naming the port; this
            // result is raised directly rather than through the worker.
            port.PortUnavailable += delegate
            {
                this.SendLoopbackResult(new LoopbackResultEventArgs
                {
                    ResultStatus = LoopbackResultStatus.Error,
                    Message = StringHelper.Format("CreateVirtualSerialPort Port {0} unavailable!", portName)
                });
            };

            // The settings are applied before Open so that the port opens with them.
            this._serialPortConfig.ApplyTo(port);
            port.Open();

            return new SerialSicsPort(port);
        }

        /// <summary>
        /// Only XU1005 counts as a reply; any other command is ignored, which leaves the timer to
        /// report a timeout.
        /// </summary>
        private void OnClientCommandReceived(SicsCommand command)
        {
            this._worker.DoTask(delegate
            {
                if (command.CommandName == XU1005Action.XU1005Descriptor.CommandName)
                {
                    this.SendLoopbackResult(new LoopbackResultEventArgs
                    {
                        ResultStatus = LoopbackResultStatus.Success
                    });
                }
            });
        }

        private void SendLoopbackResult(LoopbackResultEventArgs args)
        {
            // The timer is disposed first so that a later timeout is not scheduled once a result
            // has been sent.
            ReleaseTimer();
            // Copying the delegate to a local makes the null check and the call use the same
            // handler list, even if a subscriber is removed between them.
            var @event = this._loopbackResult;
            if (@event != null)
            {
                @event(this, args);
            }
        }

        /// <summary>
        /// Starts the probe.
        /// </summary>
        /// <param name="probeTimeout">The probe timeout.</param>
        public void Probe(int probeTimeout)
        {
            // The command is sent with empty parameters; _client is null unless SetLoopbackClient
            // has been called.
            this._client.SendCommand(XU1005Action.XU1005Descriptor.CommandName, string.Empty);
            // A due time of probeTimeout milliseconds with a period of -1 fires once; for example,
            // Probe(2000) reports Timeout after about 2 s unless XU1005 comes back sooner.
            this._timer = new System.Threading.Timer(
                (state) => { this.ReceiveTimeoutOccured(); },
                null,
                probeTimeout,
                -1);
        }

        private void ReceiveTimeoutOccured()
        {
            // Timer callbacks run on a thread-pool thread, so the timeout result is queued on the
            // worker, the same path the Success result takes.
            this._worker.DoTask(delegate
            {
                ReleaseTimer();
                this.SendLoopbackResult(new LoopbackResultEventArgs
                {
                    ResultStatus = LoopbackResultStatus.Timeout,
                    Message = "Feedback not received!"
                });
            });
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path does any work, and the _disposed flag turns repeated
            // calls into no-ops.
            if (disposing && !this._disposed)
            {
                this._disposed = true;

                ReleaseTimer();

                foreach (var server in this._loopbackServers)
                {
                    // Clearing ClientPort first detaches the port from the inner SICS server; the
                    // port objects themselves are closed further below.
                    server.ClientPort = null;
                    server.Dispose();
                }
                this._loopbackServers = new List<InterfaceLoopbackSicsServer>();
                if (this._client != null)
                {
                    this._client.CommandReceived -= this.OnClientCommandReceived;
                    this._client = null;
                }

                // Ports are closed and disposed only after the servers and the client have
                // released them.
                foreach (var port in this._serialPorts)
                {
                    port.Close();
                    port.Dispose();
                }
            }
        }

        private void ReleaseTimer()
        {
            if (this._timer != null)
            {
                this._timer.Dispose();
                this._timer = null;
            }
        }
    }
}
