using System.Collections.Generic;
using System.Drawing;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    public class NameViewModel : NavigatableViewModel
    {
        public NameViewModel(IContext context, INavigationRoot navigationRoot)
            : base(GetTypeDescriptor<NameViewModel>(), context, navigationRoot)
        {
        }

        public string UserName { get; set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView("Name", navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }

    public class NameView : NavigatableView
    {
    }

    /// <summary>
    /// A name typed into a text box (as on the login and user screens) through the alphanumeric keyboard that
    /// 007 registers: the keyboard shows, takes the key pressed, and leaves again on confirm.
    /// </summary>
    public class KeyboardTests
    {
        [Fact]
        public void AKeyPressedOnThe007AlphanumericKeyboardReachesTheTextBoxAndConfirmHidesTheKeyboard()
        {
            NameViewModel page = null;
            bool shownWhileEditing = false, shownAfterConfirm = true;
            BridgeRunner.Run(() =>
            {
                var container = new IocContainer();
                var root = new NavigationRoot(new IocViewModelRepository(container));
                container.RegisterStaticInstance<INavigationRoot>(root);
                root.RegisterView<NameView>("Name", InstanceLifetime.PerApplication, "MainFrame");
                root.RegisterContext<NameViewModel>("Main", "Name", new List<string> { "Name" });
                KeyboardService.Initialize(container, root, "KeyboardFrame", new[] { new Navigation.DefaultKeyboardViewManager() }, new DefaultKeyboardPageFactory(), new Size(800, 480));
                var keyboardService = container.GetInstance<IKeyboardService>();
                root.NavigateToContext("Main", "Name");
                page = (NameViewModel)root.GetContextViewModel("Main", "Name");
                page.UserName = "ann";

                Assert.Equal(0, BridgeRunner.XamlBridgeStandInTouchTextBox(BridgeRunner.NativeOf(root.GetView("Name")), "UserName", "Alphanumeric"));
                shownWhileEditing = keyboardService.IsKeyboardShown;
                var keyboard = BridgeRunner.NativeOf(root.GetView(Navigation.ViewKeys.KeyboardAlphanumericViewKey));
                Assert.Equal(0, BridgeRunner.XamlBridgeStandInPressButton(keyboard, "Row0Column0ButtonCommand"));
                Assert.Equal(0, BridgeRunner.XamlBridgeStandInPressButton(keyboard, "ConfirmCommand"));
                shownAfterConfirm = keyboardService.IsKeyboardShown;
                KeyboardController.Instance.Dispose();
            });

            Assert.True(shownWhileEditing);
            Assert.False(shownAfterConfirm);
            Assert.Equal(4, page.UserName.Length);
            Assert.StartsWith("ann", page.UserName);
        }
    }
}
