namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System;
    using Xunit;

    [Collection("OperatingSystem")]
    public class TimeServiceTests
    {
        [Fact]
        public void NextStartKeepsTheTimeZoneSetBefore()
        {
            var service = TimeService.Instance;
            var original = service.TimeZoneId;
            // A new application domain starts the service anew, as the next start of the program does.
            var nextStart = AppDomain.CreateDomain("NextStart", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                service.TimeZoneId = original == "110" ? "1320" : "110";
                nextStart.DoCallBack(ReadTimeZone);

                Assert.Equal(service.TimeZoneId, nextStart.GetData("TimeZoneId"));
            }
            finally
            {
                AppDomain.Unload(nextStart);
                service.TimeZoneId = original;
            }
        }

        private static void ReadTimeZone()
        {
            AppDomain.CurrentDomain.SetData("TimeZoneId", TimeService.Instance.TimeZoneId);
        }
    }
}
