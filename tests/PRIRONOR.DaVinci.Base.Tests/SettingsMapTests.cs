using System;
using System.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.Base.Tests
{
    public class SettingsMapTests
    {
        [Theory]
        [InlineData(typeof(AdjustmentSettingsMap))]
        [InlineData(typeof(BalanceSettingsMap))]
        [InlineData(typeof(HostSettingsMap))]
        [InlineData(typeof(ModulesDosingSettingsMap))]
        public void EachSettingHasItsOwnNameAndDatabaseKey(Type map)
        {
            var mappings = map.GetMappings();

            Assert.Equal(map.GetProperties().Select(p => p.Name), mappings.Select(m => m.PropertyName));
            Assert.Equal(mappings.Length, mappings.Select(m => m.DatabaseKey).Distinct().Count());
        }

        [Fact]
        public void KeyDefaultsToNameUnlessMappedOtherwise()
        {
            var mappings = typeof(AdjustmentSettingsMap).GetMappings().ToDictionary(m => m.PropertyName, m => m.DatabaseKey);

            Assert.Equal("AdjustmentExternalId", mappings["ExternalId"]);
            Assert.Equal("StartTime1", mappings["StartTime1"]);
        }
    }
}
