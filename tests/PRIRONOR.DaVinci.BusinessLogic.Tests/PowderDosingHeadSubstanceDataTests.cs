using System;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class PowderDosingHeadSubstanceDataTests
    {
        private static PowderDosingHeadSubstanceData Head(uint quantosDosingLimit, uint quantosRemainingDosages, uint dosingLimit)
        {
            return new PowderDosingHeadSubstanceData("Substance", "Lot", 10m, new DateTime(2026, 1, 1), new DateTime(2027, 1, 1), 10m,
                null, null, null, null, null, null, null, null, quantosDosingLimit, quantosRemainingDosages, dosingLimit, 0);
        }

        [Fact]
        public void CopyOntoAHeadWithMoreRemainingThanItsLimitKeepsTheSourceLimit()
        {
            PowderDosingHeadSubstanceData target = Head(10, 12, 10);

            PowderDosingHeadSubstanceData copy = target.CopyFrom(Head(20, 20, 20));

            Assert.Equal(20u, copy.QuantosDosingLimit);
            Assert.Equal(20u, copy.QuantosRemainingDosages);
            Assert.Equal(20u, copy.DosingLimit);
        }
    }
}
