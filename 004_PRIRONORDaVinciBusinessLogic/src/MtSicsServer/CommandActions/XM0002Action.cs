/*
 * Changes the baud rate of the client's serial port. The command must carry exactly one argument
 * that parses to one of the rates in ValidBaudRates. In that case "A" is sent at once and the
 * change is queued on the output worker, which waits 200 ms and then sets BaudRate on the port.
 * Anything else replies "L". A client port that is not a WritableSerialSicsPort is left unchanged.
 * ArgumentException and IOException from setting the rate are logged and not rethrown, so the
 * client has already been sent "A" by then.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.Base.Helpers;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XM0002Action : ISicsCommandAction
    {
        [SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0002");

        public SicsCommandDescriptor Descriptor { get { return CommandDescriptor; } }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "hoovering")]
        public XM0002Action(Func<IWritableSicsPort> getClientPort, IWorker outputWorker)
        {
            _getClientPort = ParameterHelper.ThrowIfNull(getClientPort, "getClientPort");
            _outputWorker = ParameterHelper.ThrowIfNull(outputWorker, "outputWorker");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Declared outside the inner block so that the queued lambda can capture it.
            int? newBaudRate = null;
            {
                if (command.ParseArgumentList().Count != 1) // e.g '511 XM0002 '
                {
                    responseSender(Descriptor.CommandName, "L");
                    return;
                }
                // Parses the raw CommandArguments text rather than the single element of the
                // parsed list; a null result falls through to "L".
                newBaudRate = NumberHelper.ParseInt(command.CommandArguments); // e.g. '511 XM0002 9600'
                if (newBaudRate.HasValue && ValidBaudRates.Contains(newBaudRate.Value))
                {
                    // The acknowledgement is sent before the change is queued, so it goes out at
                    // the old rate.
                    responseSender(Descriptor.CommandName, "A");

                    // The change runs on the output worker rather than inline, behind the short
                    // sleep.
                    _outputWorker.DoTask(() =>
                                             {
                                                 Thread.Sleep(200);  // Make shure the SICS output is flushed before changing the speed
                                                 SetNewBaudrate(newBaudRate.Value);
                                             });
                    return;
                }
            }
            responseSender(Descriptor.CommandName, "L");
        }

        private void SetNewBaudrate(int newBaudRate)
        {
            try
            {
                // The port is fetched again when the change runs, not when the command arrived.
                var serialSicsPort = _getClientPort() as WritableSerialSicsPort;
                if (serialSicsPort != null)
                {
                    serialSicsPort.BaudRate = newBaudRate;
                }
            }
            catch (ArgumentException ae)
            {
                Log.Error("New baudrate (" + newBaudRate + ") is not supported", ae);
            }
            catch (System.IO.IOException ioe)
            {
                Log.Error("Setting new baudrate (" + newBaudRate + ") failed.", ioe);
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(XM0002Action));
        /// <summary>
        /// Only exact matches count: 9600 is accepted, while 14400 or 300 reply "L".
        /// </summary>
        private static readonly IList<int> ValidBaudRates = new List<int> { 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        private readonly Func<IWritableSicsPort> _getClientPort;
        private readonly IWorker _outputWorker;
    }
}
