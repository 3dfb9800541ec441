using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.Header;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The smart trac bar reads the state that the weighing-in calculator gives: a weight on the target
    /// between both tolerances fills the bar to its middle.
    /// </summary>
    public class SmartTracViewModelTests
    {
        [Fact]
        public void AWeightOnTheTargetWithBothTolerancesFillsTheBarToTheMiddle()
        {
            var settings = new Mock<ILoadcellSettings>();
            settings.Setup(l => l.BalancePrecision).Returns(7);
            var container = new IocContainer();
            container.RegisterStaticInstance(settings.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.CheckAccess()).Returns(true);
            var weight = new FullWeightSample
            {
                NetValue = new RoundedWeight { Value = "0.1", Status = WeightStatus.Available },
                GrossValue = new RoundedWeight { Value = "0.1", Status = WeightStatus.Available },
                Properties = new WeightProperties { Unit = WeightUnit.Kilogram, Stable = true }
            };
            var stream = new Mock<IGuiWeightStream>();
            stream.Setup(s => s.Sample).Returns(new WeightStreamSample(weight, null, StreamState.Running, ResultCreationState.Off, OperatingState.Weighing, null));
            var configuration = new Mock<IWeighingInConfiguration>();
            configuration.Setup(c => c.TargetWeight).Returns(Weight.Create(0.1m, WeightUnit.Kilogram));
            var calculator = new Mock<IWeighingInCalculator>();
            calculator.Setup(c => c.Configuration).Returns(configuration.Object);
            calculator.Setup(c => c.IsWeightInTolerance(It.IsAny<decimal>())).Returns(true);
            calculator.Setup(c => c.SmartTracConfiguration).Returns(new SmartTracConfiguration(
                WeighingInState.TargetAndBothTolerancesAreSet, 0.1m, 0.1m, 0.08m, 0.12m, 0.098m, 0.102m, 0.098m, 0.102m));
            float fillPercent = -1;

            BridgeRunner.Run(() =>
            {
                var viewModel = new SmartTracViewModel(stream.Object, worker.Object, 20f, calculator.Object);
                viewModel.Activate();
                stream.Raise(s => s.WeightStreamUpdate += null, System.EventArgs.Empty);
                fillPercent = viewModel.FillPercent;
            });

            Assert.Equal(50f, fillPercent);
        }
    }
}
