using System.Linq;
using System.Threading;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// A captured weight that failed tells the user why, reading the load cell's statuses under their own
    /// names (Overload and TypeOver, Underload and TypeUnder, Undefined and Startup), and while LabX operates
    /// the balance the message goes to LabX's message box. The GUI's weight stream takes the load cell's running
    /// stream as valid readings.
    /// </summary>
    public class CapturedWeightTests
    {
        [Theory]
        [InlineData(WeightStatus.TypeOver, false, "{CaptureWeightOverloadMessage}")]
        [InlineData(WeightStatus.Underload, false, "{CaptureWeightUnderloadMessage}")]
        [InlineData(WeightStatus.Startup, true, "{CaptureWeightErrorMessage}")]
        public void AFailedCaptureExplainsTheWeightStatusInLabXsMessageBox(WeightStatus status, bool stable, string message)
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.CheckAccess()).Returns(true);
            var application = new Mock<IDaVinciApplication>();
            application.Setup(a => a.OperationState).Returns(OperationState.LabX);
            var standalone = new Mock<IMessageBoxGuiService>();
            var labX = new Mock<IMessageBoxGuiService>();
            var weight = new FullWeightSample
            {
                NetValue = new RoundedWeight { Value = "1.0", Status = status },
                Properties = new WeightProperties { Stable = stable }
            };

            new CapturedWeightErrorMessageHandler(worker.Object, application.Object, standalone.Object, labX.Object)
                .ValidateCapturedWeightAndShowErrorMessage(new MainResult { DisplayWeight = weight, Properties = new ResultProperties { State = ResultState.Failed } }, false);

            Assert.Empty(standalone.Invocations);
            Assert.Equal(message, labX.Invocations.Single(i => i.Method.Name == "ShowExtraSmallMessageBox").Arguments[4]);
        }

        [Fact]
        public void EachReadingOfARunningStreamArmsTheTimeoutThatInvalidatesASilentWeight()
        {
            var timer = new Mock<ITimer>();
            var timers = new Mock<ITimerFactory>();
            timers.Setup(f => f.CreateTimer(It.IsAny<TimerCallback>(), null, Timeout.Infinite, Timeout.Infinite)).Returns(timer.Object);
            var container = new IocContainer();
            container.RegisterStaticInstance(timers.Object);
            container.RegisterStaticInstance(new Mock<ISyncWorker>().Object, "GuiWorker");
            ServiceLocator.Initialize(container, "Gui.Tests");
            var loadcell = new Mock<ILoadcell>();
            new GuiWeightStream(loadcell.Object);

            loadcell.Raise(l => l.MainWeightUpdate += null, new MainWeightUpdateEventArgs(StreamState.Running, null, null, null, null));

            timer.Verify(t => t.Change(800, Timeout.Infinite));
        }
    }
}
