namespace PRIRONOR.Spectra.Communication.Serial.Tests
{
    using System;
    using System.IO;
    using System.IO.Ports;
    using System.Reflection;
    using Xunit;

    public class SerialPortBaseTests
    {
        [Fact]
        public void DataReceivedOfTheInnerPort_IsForwardedWithTheInnerPortAsSender()
        {
            var inner = new SerialPort("/dev/null-port");
            using (var port = new SystemSerialPort(inner))
            {
                object sender = null;
                port.DataReceived += (s, e) => sender = s;

                // Raise the inner port's event the way its reading thread does (Mono's internal raiser).
                var args = (SerialDataReceivedEventArgs)Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null);
                typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SerialDataReceivedEventArgs) }, null).Invoke(inner, new object[] { args });

                Assert.Same(inner, sender);
            }
        }

        [Fact]
        public void Open_OfAMissingDeviceFailsAndLeavesThePortClosed()
        {
            using (var port = new SystemSerialPort(new SerialPort(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")))))
            {
                Assert.ThrowsAny<IOException>(() => port.Open());
                Assert.False(port.IsOpen);
            }
        }
    }
}
