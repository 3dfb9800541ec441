using System.Collections.Generic;
using System.Drawing;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.GuiServices;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using Xunit;

namespace PRIRONOR.Spectra.GuiFramework.Tests
{
    public class PageViewModel : NavigatableViewModel
    {
        private string _quantity;

        public PageViewModel(IContext context, INavigationRoot navigationRoot)
            : base(GetTypeDescriptor<PageViewModel>(), context, navigationRoot)
        {
        }

        public string Quantity
        {
            get { return _quantity; }
            set { _quantity = value; OnPropertyChanged("Quantity"); }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(Context.Key == "A" ? "First" : "Second", navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }

    public abstract class RecordingView : NavigatableView
    {
        public static readonly List<string> Shown = new List<string>();

        public override void OnShow()
        {
            Shown.Add(GetType().Name);
        }
    }

    public class FirstView : RecordingView
    {
    }

    public class SecondView : RecordingView
    {
    }

    public class NavigationTests
    {
        private static NavigationRoot CreateNavigationRoot(IocContainer container)
        {
            var root = new NavigationRoot(new IocViewModelRepository(container));
            container.RegisterStaticInstance<INavigationRoot>(root);
            root.RegisterView<FirstView>("First", InstanceLifetime.PerApplication, "MainFrame");
            root.RegisterView<SecondView>("Second", InstanceLifetime.PerApplication, "MainFrame");
            root.RegisterContext<PageViewModel>("Main", "A", new List<string> { "First" });
            root.RegisterContext<PageViewModel>("Main", "B", new List<string> { "Second" });
            return root;
        }

        [Fact]
        public void NavigatesBetweenTwoViewsAndBack()
        {
            var contexts = new List<string>();
            RecordingView.Shown.Clear();
            BridgeRunner.Run(runner =>
            {
                var root = CreateNavigationRoot(new IocContainer());
                root.ContextNavigated += (sender, e) =>
                {
                    contexts.Add(e.ContextKey);
                    if (contexts.Count == 1)
                    {
                        runner.Post(() => root.NavigateToContext("Main", "B"));
                    }
                    else if (contexts.Count == 2)
                    {
                        runner.Post(() => root.NavigateToPreviousContext("Main", null));
                    }
                    else
                    {
                        runner.Post(() =>
                        {
                            Assert.Equal("A", root.GetActiveContextKey("Main"));
                            runner.Done();
                        });
                    }
                };
                root.NavigateToContext("Main", "A");
            });

            Assert.Equal(new[] { "A", "B", "A" }, contexts);
            Assert.Equal(new[] { "FirstView", "SecondView", "FirstView" }, RecordingView.Shown);
        }

        [Fact]
        public void KeyPressedOnTheKeyboardReachesTheKeyboardServiceAndTheEditedProperty()
        {
            PageViewModel page = null;
            bool shownWhileEditing = false, shownAfterConfirm = true;
            BridgeRunner.Run(runner =>
            {
                var container = new IocContainer();
                var root = CreateNavigationRoot(container);
                KeyboardService.Initialize(container, root, "KeyboardFrame", new[] { new DefaultKeyboardViewManager() }, new DefaultKeyboardPageFactory(), new Size(800, 480));
                var keyboardService = container.GetInstance<IKeyboardService>();
                root.ContextNavigated += (sender, e) => runner.Post(() =>
                {
                    if (e.ContextKey == "A")
                    {
                        page = (PageViewModel)root.GetContextViewModel("Main", "A");
                        page.Quantity = "4";
                        // The user touches the quantity box of the first view.
                        BridgeRunner.XamlBridgeStandInTouchTextBox(BridgeRunner.NativeOf(root.GetView("First")), "Quantity", "NumericInteger");
                    }
                    else if (e.ContextKey == ContextKeys.KeyboardNumericIntegerContextKey)
                    {
                        shownWhileEditing = keyboardService.IsKeyboardShown;
                        var keyboard = BridgeRunner.NativeOf(root.GetView(ViewKeys.KeyboardNumericIntegerViewKey));
                        // The user presses "1" and confirms.
                        Assert.Equal(0, BridgeRunner.XamlBridgeStandInPressButton(keyboard, "Row2Column0ButtonCommand"));
                        Assert.Equal(0, BridgeRunner.XamlBridgeStandInPressButton(keyboard, "ConfirmCommand"));
                        shownAfterConfirm = keyboardService.IsKeyboardShown;
                        runner.Done();
                    }
                });
                root.NavigateToContext("Main", "A");
            });

            Assert.True(shownWhileEditing);
            Assert.False(shownAfterConfirm);
            Assert.Equal("41", page.Quantity);
        }
    }
}
