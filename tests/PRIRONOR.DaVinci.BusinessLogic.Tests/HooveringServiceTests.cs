using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using Moq;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Hoovering;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class HooveringServiceTests
    {
        [Fact]
        public void AReplyLineWithoutItsLineEndAfterALongerReadIsStillForwarded()
        {
            var chunks = new Queue<byte[]>();
            var port = new Mock<ISerialPort>();
            port.SetupGet(p => p.IsOpen).Returns(true);
            port.SetupGet(p => p.BytesToRead).Returns(() => chunks.Peek().Length);
            port.Setup(p => p.Read(It.IsAny<byte[]>(), 0, It.IsAny<int>())).Returns<byte[], int, int>((buffer, offset, count) =>
            {
                var chunk = chunks.Dequeue();
                Array.Copy(chunk, 0, buffer, offset, chunk.Length);
                return chunk.Length;
            });
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback<Action>(task => task());
            var forwarded = new List<string>();
            var client = new Mock<IWritableSicsPort>();
            client.Setup(c => c.Write(It.IsAny<byte[]>(), It.IsAny<int>(), It.IsAny<int>()))
                .Callback<byte[], int, int>((buffer, offset, count) => forwarded.Add(Encoding.ASCII.GetString(buffer, offset, count)));
            var peripheralManager = new Mock<IPeripheralManager>();
            var service = new HooveringService(peripheralManager.Object, worker.Object, worker.Object);
            peripheralManager.Raise(m => m.DlcInfo += null, new DlcInfoEventArgs(null, true, port.Object));
            Assert.True(service.StartHoovering(client.Object));
            Assert.True(service.SendCommand(new SicsCommand("S", "")));

            chunks.Enqueue(Encoding.ASCII.GetBytes("S S      100.00 g\r\n"));
            port.Raise(p => p.DataReceived += null, (SerialDataReceivedEventArgs)null);
            chunks.Enqueue(Encoding.ASCII.GetBytes("I4 A \"12"));
            port.Raise(p => p.DataReceived += null, (SerialDataReceivedEventArgs)null);

            Assert.Equal(new[] { "S S      100.00 g\r\n", "I4 A \"12" }, forwarded);
        }
    }
}
