namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System;
    using Xunit;

    [Collection("OperatingSystem")]
    public class DeviceMonitorTests
    {
        [Fact]
        public void DisposingOneMonitorLeavesAnotherMonitorUsable()
        {
            // The remaining monitor stays alive, like the one the device notification service keeps.
            var remaining = new DeviceMonitor();
            new DeviceMonitor().Dispose();
            EventHandler<DeviceChangedEventArgs> handler = (sender, e) => { };

            remaining.DeviceChanged += handler;
            remaining.DeviceChanged -= handler;
            remaining.Stop(DeviceClass.Keyboard);
            Assert.False(remaining.IsActive);
        }
    }
}
