using System.Collections.Generic;
using System.Linq;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Report;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class SqcWeighingTaskReportDataAdapterTests
    {
        [Fact]
        public void ATaskPrintoutWithTheToleranceChartButWithoutTaskStatisticsIsBuilt()
        {
            using (var balance = new SimulatedBalance())
            {
                SystemSettings.Provider = new MemoryConfiguration();
                var localization = new Mock<ILocalization>();
                localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
                balance.Container.RegisterStaticInstance(localization.Object);
                balance.Container.RegisterStaticInstance(new Mock<IRoutineTestService>().Object);
                balance.Container.RegisterStaticInstance(new Mock<IAdjustmentService>().Object);
                var template = new Mock<ISqcWeighingItemTemplate>();
                template.Setup(t => t.UpperTolerance).Returns(Weight.Create(2m, WeightUnit.Percent));
                template.Setup(t => t.LowerTolerance).Returns(Weight.Create(2m, WeightUnit.Percent));
                var method = new Mock<ISqcWeighingMethod>();
                method.Setup(m => m.ItemTemplates).Returns(new List<IWeighingItemTemplate> { template.Object });
                method.Setup(m => m.AutomaticResultTriggerConfiguration).Returns(new AutomaticResultTriggerConfiguration(AutomaticResultTrigger.None, null));
                var item = new Mock<ISqcWeighingItem>();
                item.Setup(i => i.HasResult).Returns(true);
                item.Setup(i => i.TargetWeight).Returns(Weight.Create(100m, WeightUnit.Gram));
                var task = new Mock<ISqcWeighingTask>();
                task.Setup(t => t.Method).Returns(method.Object);
                task.Setup(t => t.Items).Returns(new List<IWeighingItem> { item.Object });
                var statisticsConfiguration = new TaskStatisticsConfiguration(false, false, false, false, true, "", "", "", "", "", false, false, false, false);
                var configuration = new Mock<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask>>();
                configuration.Setup(c => c.IsPartActive(MethodProtocolPartTask.ToleranceChart)).Returns(true);
                var adapter = new SqcWeighingTaskReportDataAdapter(task.Object, null, statisticsConfiguration, localization.Object,
                                                                   balance.Settings, null, BatchStatisticsIdentifier.None);

                var body = adapter.GetTaskSpecificBody(configuration.Object);

                Assert.NotNull(body);
            }
        }
    }
}
