namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System;
    using PRIRONOR.Spectra.OperatingSystemInterface.GpioControl;
    using Xunit;

    public class ServiceLogicTests
    {
        [Fact]
        public void CbusPlacesPinGroupsInTheirBitsAndRejectsOverlaps()
        {
            var cbus = new Cbus();
            cbus.RegisterDevice("FT1", 2, 2);

            Assert.Throws<ArgumentOutOfRangeException>(() => cbus.RegisterDevice("FT1", 3, 1));
            Assert.Throws<ArgumentOutOfRangeException>(() => cbus.RegisterDevice("FT2", 4, 2));

            cbus.StoreCBusBuffer("FT1", cbus.CalculateBufferToSetPinAsOutput("FT1", 2));
            Assert.Equal(0x60, cbus.GetCBusBuffer("FT1"));
            Assert.Equal(0x64, cbus.CalculateBufferForNewPinValue("FT1", 2, 2));
            Assert.Equal(3, cbus.CalculatePinValue("FT1", 2, 0x0E));
        }

        [Fact]
        public void AsianInputKeepsAtMost127CharactersWithoutSplittingSurrogates()
        {
            Assert.Equal(127, AsianInputService.CutInputString(new string('a', 200)).Length);

            var text = new string('a', 126) + "\uD840\uDC0B" + "bbb";
            Assert.Equal(new string('a', 126), AsianInputService.CutInputString(text));
        }

        [Fact]
        public void CryptographyChecksStoreTypeBeforeAvailability()
        {
            var service = new CryptographyService();

            Assert.Throws<InvalidOperationException>(() => service.AnalyzeSecurityStatus(CryptoStoreType.Mandatory));
            Assert.Equal(SecurityStatus.Disabled, service.AnalyzeSecurityStatus(CryptoStoreType.DeviceUpdate));
            Assert.Null(service.OpenSession(CryptoStoreType.DeviceUpdate));
        }

        [Fact]
        public void MessageQueueDeliversMessagesAndTimesOut()
        {
            var name = "test" + Guid.NewGuid().ToString("N");
            using (var writer = new PointToPointMessageQueue(PointToPointMessageQueue.Create(name, 4, 16, false, PointToPointMessageQueue.Options.None)))
            using (var reader = new PointToPointMessageQueue(PointToPointMessageQueue.Create(name, 4, 16, true, PointToPointMessageQueue.Options.None)))
            {
                writer.Write(new byte[] { 1, 2, 3 }, 3);
                var buffer = new byte[16];
                PointToPointMessageQueue.MessageFlags flags;

                Assert.True(reader.Wait(100));
                Assert.Equal(3, reader.Read(buffer, 16, 100, out flags));
                Assert.Throws<TimeoutException>(() => reader.Read(buffer, 16, 10, out flags));
            }
        }

        [Fact]
        public void TimeServiceConvertsSystemTimeBothWays()
        {
            var service = TimeService.Instance;
            var now = service.UtcTime;
            var target = new DateTime(2030, 2, 3, 4, 5, 6, DateTimeKind.Utc);
            try
            {
                service.UtcTime = target;
                Assert.InRange(service.UtcTime - target, TimeSpan.Zero, TimeSpan.FromSeconds(5));
            }
            finally
            {
                service.UtcTime = now;
            }
        }
    }
}
