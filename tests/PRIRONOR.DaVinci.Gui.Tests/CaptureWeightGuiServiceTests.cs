using Moq;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// A weight captured for the on-screen keyboard arrives from the load cell with the state Ok; its net
    /// value is entered into the keyboard and no error message is shown.
    /// </summary>
    public class CaptureWeightGuiServiceTests
    {
        [Fact]
        public void ASuccessfullyCapturedWeightIsEnteredIntoTheKeyboard()
        {
            var keyboard = new Mock<IKeyboardService>();
            keyboard.Setup(k => k.CustomButtons).Returns(new System.Collections.ObjectModel.Collection<CustomKeyboardButton>());
            IWeighingProcessProgress<EnvironmentAwareMainResult> progress = null;
            var weighing = new Mock<IEnvironmentAwareWeighingService>();
            weighing.Setup(w => w.CreateStableMainResultAutoDoorAware(Initiator.Manual, It.IsAny<IWeighingProcessProgress<EnvironmentAwareMainResult>>()))
                .Callback<Initiator, IWeighingProcessProgress<EnvironmentAwareMainResult>>((initiator, p) => progress = p);
            var application = new Mock<IDaVinciApplication>();
            application.Setup(a => a.OperationState).Returns(OperationState.Initial);
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.CheckAccess()).Returns(true);
            var errors = new Mock<ICapturedWeightErrorMessageHandler>();
            var service = new CaptureWeightGuiService(keyboard.Object, weighing.Object, new Mock<ILoadcellSettings>().Object, application.Object, worker.Object, errors.Object);

            service.CaptureWeightForKeyboardInput(null, null);
            progress.ReportResult(new EnvironmentAwareMainResult(new MainResult
            {
                DisplayWeight = new FullWeightSample
                {
                    NetValue = new RoundedWeight { Value = "12.3456", Status = WeightStatus.Available },
                    Properties = new WeightProperties { Stable = true }
                },
                Properties = new ResultProperties { State = ResultState.Ok }
            }, null));

            keyboard.Verify(k => k.SetText("12.3456", true));
            Assert.Empty(errors.Invocations);
        }
    }
}
