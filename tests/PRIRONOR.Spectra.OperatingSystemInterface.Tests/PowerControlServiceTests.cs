namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System.Reflection;
    using System.Threading;
    using Xunit;

    [Collection("OperatingSystem")]
    public class PowerControlServiceTests
    {
        [Fact]
        public void DisposingAnotherServiceKeepsNotifyingTheListeningService()
        {
            var listening = new PowerControlService();
            var notified = new ManualResetEvent(false);
            listening.PowerStatusChanged += (sender, e) => notified.Set();
            listening.StartListener();
            try
            {
                new PowerControlService().Dispose();

                // The stand-in raises no power events, so one is put into the shared monitor's queue.
                var monitor = typeof(PowerControlService).GetField("_powerMonitor", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var queue = (PointToPointMessageQueue)typeof(PowerMonitor).GetField("_messageQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor);
                queue.Write(new byte[POWER_BROADCAST.MaxSize], POWER_BROADCAST.MaxSize);
                Assert.True(notified.WaitOne(2000));
            }
            finally
            {
                listening.StopListener();
            }
        }
    }
}
