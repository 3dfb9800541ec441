using System;
using System.Collections.Generic;
using System.Linq;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The password change popup: confirm is refused with one warning while the old password fails the
    /// verifier, the new one is longer than 22 characters, or its repeat differs; a valid change reports
    /// the new password and leaves the popup.
    /// </summary>
    public class PopupPasswordTests
    {
        [Fact]
        public void AChangeIsReportedOnlyWhenOldPasswordLengthAndRepeatPass()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var messageBox = new Mock<IMessageBoxGuiService>();
            var container = new IocContainer();
            container.RegisterStaticInstance(localization.Object);
            container.RegisterStaticInstance(messageBox.Object);
            ServiceLocator.Initialize(container, "Gui.Tests");
            var scope = new Mock<IScope>();
            scope.Setup(s => s.Key).Returns("Popups");
            var context = new Mock<IContext>();
            context.Setup(c => c.Key).Returns("Password");
            context.Setup(c => c.Scope).Returns(scope.Object);
            var root = new Mock<INavigationRoot>();
            var results = new List<Tuple<Workaction, string>>();
            var warnings = new List<string>();

            BridgeRunner.Run(() =>
            {
                var viewModel = new PopupPasswordViewModel(context.Object, root.Object);
                viewModel.ShowChangeDialog(null, typed => new PasswordVerificationResult(typed == "old"), (w, p) => results.Add(Tuple.Create(w, p)));
                root.Verify(r => r.ShowView("Popups", "Password", ViewKeys.PopupPasswordChange, It.IsAny<NavigationTicket>()));

                Action<string, string, string> confirm = (oldPassword, newPassword, repeat) =>
                {
                    viewModel.OldPassword = oldPassword;
                    viewModel.NewPassword = newPassword;
                    viewModel.CheckPassword = repeat;
                    viewModel.ConfirmCommand.Execute(null);
                    warnings.AddRange(messageBox.Invocations.Select(i => (string)i.Arguments[4]));
                    messageBox.Invocations.Clear();
                };
                confirm("wrong", "new", "new");
                confirm("old", "new", "neu");
                confirm("old", new string('x', 23), "other");
                Assert.Empty(results);
                confirm("old", "new", "new");
            });

            Assert.Equal(new[] { "{PopupPasswordChangeVerificationFailedMessage}", "{PopupPasswordChangeMismatchMessage}", "{PopupPasswordChangeLengthMismatchMessage}" }, warnings);
            Assert.Equal(Tuple.Create(Workaction.Accept, "new"), results.Single());
            root.Verify(r => r.LeaveContext("Popups", It.IsAny<NavigationTicket>()), Times.Once());
        }
    }
}
