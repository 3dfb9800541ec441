using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.PellaLix.Core;
using PRIRONOR.Spectra.PellaLix.Server;
using Xunit;

namespace PRIRONOR.Spectra.MtSics.Tests
{
    /// <summary>
    /// 018's ForwardingSicsServer: a device reply is relayed to the client once.
    /// </summary>
    public sealed class ForwardingSicsServerTests
    {
        private sealed class Port : ISicsPort
        {
            public readonly List<string> Sent = new List<string>();

            public event SicsCommandReceivedEventHandler CommandReceived;

            public void SendCommand(string commandName, string commandArgs)
            {
                Sent.Add(commandName + " " + commandArgs);
            }

            public void Receive(string line)
            {
                CommandReceived(SicsCommand.ParseCommandString(line));
            }

            public void Dispose()
            {
            }
        }

        private sealed class ForwardAll : ICommandForwardingStrategy
        {
            public string GetCommandCategory(SicsCommand command) { return null; }

            public bool IsForwarded(string commandName) { return true; }
        }

        [Fact]
        public void AfterTheClientPortIsReplacedEachDeviceReplyReachesTheClientOnce()
        {
            var worker = new SingleThreadedWorker("forwarding");
            worker.Start();
            var device = new Port();
            var second = new Port();
            using (var server = new ForwardingSicsServer(worker) { ForwardingStrategy = new ForwardAll(), ForwardingPort = device })
            {
                server.ClientPort = new Port();
                server.ClientPort = second;

                device.Receive("S S 1.0 g");
                worker.DoSyncTask(() => 0, 5000);

                Assert.Equal(new[] { "S S 1.0 g" }, second.Sent);
            }

            worker.Stop();
        }
    }
}
