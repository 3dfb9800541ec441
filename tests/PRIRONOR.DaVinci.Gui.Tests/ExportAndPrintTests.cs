using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The print and export dialogs read the output results under the names the business logic reports: a
    /// print that Completed closes without a message.
    /// </summary>
    public class ExportAndPrintTests
    {
        [Fact]
        public void ACompletedPrintShowsNoMessage()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var messageBox = new Mock<IMessageBoxGuiService>();
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(messageBox.Object);
            container.RegisterStaticInstance(new Mock<IDaVinciApplication>().Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var id = BlUtilities.InitializeUtilities(new Mock<IAuthorization>().Object, new Mock<IAuthenticatedUserProvider>().Object, new Mock<ITaskScheduler>().Object,
                localization.Object, new Mock<IDateTimeAccess>().Object, new Mock<ILockTransactionScopeFactory>().Object, new Mock<IResourcesReserverFactory>().Object, "Gui.Tests");
            var info = new Mock<IExportAndPrintDialogsInfo<string>>();
            info.Setup(i => i.GetTextPrefix("print")).Returns("Print");

            try
            {
                BridgeRunner.Run(() =>
                {
                    var dialogs = new ExportAndPrintDialogs<string>(info.Object);
                    dialogs.OutputProgressChanged("print", new OutputResultProgressEventArgs(1, 0, OutputResult.Completed), false);
                });
            }
            finally
            {
                BlUtilities.Teardown(id);
            }

            Assert.Empty(messageBox.Invocations);
        }
    }
}
