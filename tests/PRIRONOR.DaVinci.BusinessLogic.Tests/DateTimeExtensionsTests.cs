using System;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class DateTimeExtensionsTests
    {
        [Fact]
        public void ADurationOfMoreThanOneDayKeepsItsWholeHours()
        {
            using (new SimulatedBalance())
            {
                SystemSettings.Provider = new MemoryConfiguration();

                Assert.Equal("26:00", TimeSpan.FromHours(26).ToDurationString(false));
                Assert.Equal("26:00:05", (TimeSpan.FromHours(26) + TimeSpan.FromSeconds(5)).ToDurationString(true));
            }
        }
    }
}
