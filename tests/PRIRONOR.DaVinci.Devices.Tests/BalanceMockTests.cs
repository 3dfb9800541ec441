using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using Xunit;

namespace PRIRONOR.DaVinci.Devices.Tests
{
    /// <summary>
    /// The simulated balance that the mock settings choose, with the load cell settings of its model.
    /// </summary>
    public class BalanceMockTests
    {
        private static readonly DeviceSoftwareInfo[] Software = new[]
        {
            "77003016", "77003017", "77003022", "77003023", "77003025", "77003026", "77003027", "77003028",
            "77003030", "77003031", "77003032", "77003033", "77003038", "77010008", "77010012", "77010016"
        }.Select(id => new DeviceSoftwareInfo("sw" + id, "1", "1.0", id, "2020-01-01", null)).ToArray();

        [Fact]
        public void TheModelNamedByTheMockSettingsIsSimulatedAndAnUnknownOneFallsBackToXpr6U()
        {
            var approved = BalanceMock.Create(Software, null, new MockSettings { SimulatedBalanceModelDesignation = "XPR6U/M" });
            Assert.Equal("XPR6U/M", approved.LoadcellSettings.BalanceModelDesignation);
            Assert.Equal(LftMode.Approved1000d, approved.LoadcellSettings.CurrentLftMode);
            Assert.True(approved.LoadcellSettings.IsLegalForTrade);

            var fallback = BalanceMock.Create(Software, null, new MockSettings { SimulatedBalanceModelDesignation = "no such balance" });
            Assert.Equal("XPR6U", fallback.LoadcellSettings.BalanceModelDesignation);
            Assert.False(fallback.LoadcellSettings.IsLegalForTrade);
            Assert.Equal(WeightUnit.Gram, fallback.LoadcellSettings.DefinitionUnit);
        }
    }
}
