using System.Linq;
using Moq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class DosingResultReportDataAdapterTests
    {
        [Fact]
        public void TheDensityOfALiquidHeadIsPrintedInGramPerMilliliter()
        {
            using (var balance = new SimulatedBalance())
            {
                SystemSettings.Provider = new MemoryConfiguration();
                var localization = new Mock<ILocalization>();
                localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
                balance.Container.RegisterStaticInstance(localization.Object);
                var head = new Mock<IDosingHeadResult>();
                head.SetupAllProperties();
                head.Object.SubstanceName = "Water";
                head.Object.LotId = "L1";
                head.Object.Id1Value = head.Object.Id2Value = head.Object.Id3Value = "";
                head.Object.HeadId = null;
                head.Object.Density = 1.2m;
                var result = new Mock<IWeighingResult>();
                result.As<IDosingHeadResultProvider>().Setup(r => r.DosingHeadResult).Returns(head.Object);
                var adapter = new DosingResultReportDataAdapter(result.Object, new Mock<IWeighingMethod>().Object, "{Title}", localization.Object);

                var report = adapter.GetDosingHeadReportPart(new Mock<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem>>().Object);

                var densityLine = report.ReportParts.Cast<IReport>().SelectMany(part => part.ReportParts)
                                        .Single(line => line.Label == "{StripPrintoutWeighingItemDosingHeadInfoDensityOfLiquid}");
                Assert.Equal("1.2 {StripPrintoutTaskUnitGramPerMilliliter}", densityLine.Value);
            }
        }
    }
}
