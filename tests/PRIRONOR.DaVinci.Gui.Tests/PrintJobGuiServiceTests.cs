using System;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// A second printout started while the first one still runs: the first one ends, and the second one
    /// goes on printing.
    /// </summary>
    public class PrintJobGuiServiceTests
    {
        [Fact]
        public void TheEndOfAReplacedPrintoutLeavesTheNewPrintoutRunning()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var first = new Mock<IPrintJobWithProgressFeedback>();
            var second = new Mock<IPrintJobWithProgressFeedback>();
            OutputResultCallback firstFinished = null;
            foreach (var job in new[] { first, second })
            {
                job.Setup(j => j.Setup(It.IsAny<Func<PRIRONOR.Spectra.Printing.IPrintJob<BusinessLogic.Peripherals.Printer.IPrinter>>>(), It.IsAny<PrinterCategory[]>())).Returns(job.Object);
            }
            first.Setup(j => j.Process(It.IsAny<PrinterCategory>(), It.IsAny<EventHandler<ProgressEventArgs>>(), It.IsAny<OutputResultCallback>()))
                .Callback<PrinterCategory, EventHandler<ProgressEventArgs>, OutputResultCallback>((category, progress, finished) => firstFinished = finished);
            var printService = new Mock<IPrintService>();
            printService.SetupSequence(p => p.CreatePrintJobWithProgressFeedback()).Returns(first.Object).Returns(second.Object);
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(new Mock<IMessageBoxGuiService>().Object);
            container.RegisterStaticInstance(new Mock<IDaVinciApplication>().Object);
            container.RegisterStaticInstance(printService.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var id = BlUtilities.InitializeUtilities(new Mock<IAuthorization>().Object, new Mock<IAuthenticatedUserProvider>().Object, new Mock<ITaskScheduler>().Object,
                localization.Object, new Mock<IDateTimeAccess>().Object, new Mock<ILockTransactionScopeFactory>().Object, new Mock<IResourcesReserverFactory>().Object, "Gui.Tests");
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback<Action>(task => task());

            try
            {
                BridgeRunner.Run(() =>
                {
                    var service = new PrintJobGuiService(worker.Object);
                    service.Print(PrinterCategory.Standard, () => null);
                    service.Print(PrinterCategory.Standard, () => null);
                    firstFinished(OutputResult.Completed);
                });
            }
            finally
            {
                BlUtilities.Teardown(id);
            }

            first.Verify(j => j.Cancel(), Times.AtLeastOnce());
            second.Verify(j => j.Process(PrinterCategory.Standard, It.IsAny<EventHandler<ProgressEventArgs>>(), It.IsAny<OutputResultCallback>()), Times.Once());
            second.Verify(j => j.Cancel(), Times.Never());
        }
    }
}
