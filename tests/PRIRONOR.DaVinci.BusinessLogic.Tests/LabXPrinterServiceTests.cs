using Moq;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Printing;
using System;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class LabXPrinterServiceTests
    {
        [Fact]
        public void AJobThatFinishesBeforeItsHandlerIsHookedIsStillAnswered()
        {
            var job = new Mock<IPrintJob<IPrinter>>();
            // Not finished when PrintText returns, finished by the time it is tracked; no
            // PropertyChanged is raised afterwards.
            job.SetupSequence(j => j.IsFinished).Returns(false).Returns(true).Returns(true);
            job.Setup(j => j.JobStatus).Returns(PrintJobStatus.Completed);
            var printService = new Mock<IPrintService>();
            printService.Setup(p => p.IsPrinterConfigured(PrinterCategory.LabelPrinter)).Returns(true);
            printService.Setup(p => p.PrintText(PrinterCategory.LabelPrinter, It.IsAny<string>())).Returns(job.Object);
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback<Action>(a => a());
            var notifier = new Mock<ILabXPeripheralNotifier>();

            var service = new LabXPrinterService(printService.Object, notifier.Object, worker.Object);
            service.PrintLines(new[] { "line" }, PeripheralDeviceType.LabelPrinter);

            notifier.Verify(n => n.SendPrintLinesNotification(It.Is<PrintLinesNotification>(
                x => x.PrintStatus == PrintStatus.PrintedSuccessfully && x.DeviceType == PeripheralDeviceType.LabelPrinter)), Times.Once());
        }
    }
}
