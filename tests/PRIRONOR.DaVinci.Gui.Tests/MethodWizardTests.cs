using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.Gui.GuiServices.BusyIndicatorGuiService;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The method wizard: Finish without a name, or with the name of an existing method, shows the method
    /// name validation's warning and makes and saves nothing; a new name makes a method of the selected
    /// type, saves it and closes the wizard.
    /// </summary>
    public class MethodWizardTests
    {
        [Fact]
        public void AnEmptyOrUsedNameIsRefusedWithItsWarningAndANewNameSavesAMethodOfTheSelectedType()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(key => key.Trim('{', '}'));
            var warnings = new List<string>();
            var statusBar = new Mock<IStatusBarService>();
            statusBar.Setup(s => s.ShowStatus(StatusBarMode.Warning, It.IsAny<string>())).Callback<StatusBarMode, string>((m, text) => warnings.Add(text));
            var existing = new Mock<IWeighingMethod>();
            existing.Setup(m => m.MethodName).Returns("General Weighing");
            var methods = new Mock<IWeighingMethodService>();
            methods.Setup(s => s.Methods).Returns(new[] { existing.Object });
            methods.Setup(s => s.AvailableMethodTypes).Returns(new[] { MethodType.GeneralWeighing, MethodType.PieceCounting });
            var made = new Mock<IPieceCountingMethod>();
            var factory = new Mock<IMethodFactory>();
            factory.Setup(f => f.CreatePieceCountingMethod()).Returns(made.Object);
            var busy = new Mock<IBusyIndicatorService>();
            busy.Setup(b => b.ShowDuringAction(It.IsAny<IWorker>(), It.IsAny<Action>())).Callback<IWorker, Action>((worker, action) => action());
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(statusBar.Object, "StatusBarServiceStandalone");
            container.RegisterStaticInstance(methods.Object);
            container.RegisterStaticInstance(factory.Object);
            container.RegisterStaticInstance(busy.Object);
            container.RegisterStaticInstance(new Mock<IWorker>().Object, "BlockableBusinessWorker");
            ServiceLocator.Initialize(container, "Gui.Tests");
            var scope = new Mock<IScope>();
            scope.Setup(s => s.Key).Returns("Overlay");
            var context = new Mock<IContext>();
            context.Setup(c => c.Key).Returns("MethodWizard");
            context.Setup(c => c.Scope).Returns(scope.Object);
            var root = new Mock<INavigationRoot>();

            BridgeRunner.Run(() =>
            {
                var wizard = new MethodWizardViewModel(context.Object, root.Object);
                wizard.OnEnterContext(new NavigationTicket());
                wizard.MethodTypes[1].IsSelected = true;
                wizard.FinishCommand.Execute(null);
                Assert.False(wizard.Validate("MethodNameTextBox", "General Weighing", false));
                wizard.MethodName = "General Weighing";
                Assert.Null(wizard.MethodName);
                wizard.FinishCommand.Execute(null);
                methods.Verify(s => s.SaveChanges(It.IsAny<IWeighingMethod[]>()), Times.Never());
                root.Verify(r => r.LeaveContext(It.IsAny<string>(), It.IsAny<NavigationTicket>()), Times.Never());

                wizard.MethodName = "Tablets 10 pcs";
                wizard.FinishCommand.Execute(null);
            });

            Assert.Equal(new[] { "ValidationTextLength", "ValidationUniqueValue", "ValidationTextLength" }, warnings);
            made.VerifySet(m => m.MethodName = "Tablets 10 pcs");
            methods.Verify(s => s.SaveChanges(made.Object), Times.Once());
            root.Verify(r => r.LeaveContext("Overlay", It.IsAny<NavigationTicket>()), Times.Once());
        }
    }
}
