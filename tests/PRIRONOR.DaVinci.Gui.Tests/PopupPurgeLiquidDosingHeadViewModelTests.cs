using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The purge popup shows only once the head data is validated: a validation that fails closes it.
    /// </summary>
    public class PopupPurgeLiquidDosingHeadViewModelTests
    {
        [Fact]
        public void AFailedHeadDataValidationClosesThePopup()
        {
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback<Action>(action => action());
            var container = new IocContainer();
            container.RegisterStaticInstance(worker.Object, "GuiWorker");
            ServiceLocator.Initialize(container, "Gui.Tests");
            var purge = new Mock<IDosingHeadPurgeService>();
            purge.Setup(p => p.ValidateDosingHeadData(It.IsAny<Base.Threading.AsyncCallback<List<DosingWorkflowValidationError>>>()))
                .Callback<Base.Threading.AsyncCallback<List<DosingWorkflowValidationError>>>(callback =>
                    callback(AsyncResult<List<DosingWorkflowValidationError>>.CreateFaulted(new SpectraException("No head"))));
            bool closed = false;

            BridgeRunner.Run(() =>
            {
                var viewModel = new PopupPurgeLiquidDosingHeadViewModel(Mock.Of<IContext>(c => c.Scope == Mock.Of<IScope>(s => s.Key == "Test")), new Mock<INavigationRoot>().Object,
                    new Mock<IDosingLiftConfigurationService>().Object, new Mock<IDosingModuleService>().Object, new Mock<IDosingValidator>().Object,
                    new Mock<IDosingProcessFailureVisualizer>().Object, new Mock<ILockTransactionScopeFactory>().Object, new Mock<IAuditTrailService>().Object,
                    purge.Object, new Mock<IMessageBoxGuiService>().Object, new Mock<ILocalization>().Object);
                viewModel.CloseViewCallback = () => closed = true;
                viewModel.OnEnterContext(null);
            });

            Assert.True(closed);
        }
    }
}
