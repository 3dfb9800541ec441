using System;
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

    public class HostView : RecordingView
    {
    }

    /// <summary>Shows the view registered under its context's key.</summary>
    public class ShowingViewModel : NavigatableViewModel
    {
        public ShowingViewModel(IContext context, INavigationRoot navigationRoot)
            : base(GetTypeDescriptor<ShowingViewModel>(), context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(Context.Key, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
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
        public void AViewInASubFrameIsHiddenAfterItsHostLeftAndShowsInItWhenTheHostIsBack()
        {
            RecordingView.Shown.Clear();
            BridgeRunner.Run(runner =>
            {
                var container = new IocContainer();
                var root = new NavigationRoot(new IocViewModelRepository(container));
                container.RegisterStaticInstance<INavigationRoot>(root);
                root.RegisterView<HostView>("Host", InstanceLifetime.PerActiveContext, "MainFrame", new[] { "HostContent" });
                root.RegisterView<SecondView>("Content", InstanceLifetime.PerApplication, "HostContent");
                root.RegisterContext<ShowingViewModel>("Overlay", "Host", new List<string> { "Host" });
                root.RegisterContext<ShowingViewModel>("Settings", "Content", new List<string> { "Content" });
                Action open = () =>
                {
                    root.NavigateToContext("Overlay", "Host");
                    root.NavigateToContext("Settings", "Content");
                };
                open();
                runner.Post(() =>
                {
                    // As the settings close: the host (with its frame) goes first, then the content's scope.
                    root.LeaveContext("Overlay");
                    root.LeaveContext("Settings");
                    runner.Post(() =>
                    {
                        Assert.Null(root.GetActiveContextKey("Settings"));
                        open();
                        runner.Post(() =>
                        {
                            Assert.Equal("Content", root.GetActiveContextKey("Settings"));
                            runner.Done();
                        });
                    });
                });
            });

            Assert.Equal(new[] { "HostView", "SecondView", "HostView", "SecondView" }, RecordingView.Shown);
        }

        [Fact]
        public void ARequestRefusedWhileTheFrameStillChangesLeavesTheChangeUnderWayItsOwnView()
        {
            bool firstVisible = true, secondVisible = false;
            BridgeRunner.Run(runner =>
            {
                var container = new IocContainer();
                var root = new NavigationRoot(new IocViewModelRepository(container));
                container.RegisterStaticInstance<INavigationRoot>(root);
                root.RegisterView<FirstView>("First", InstanceLifetime.PerApplication, "MainFrame");
                root.RegisterView<SecondView>("Second", InstanceLifetime.PerApplication, "MainFrame");
                root.RegisterContext<PageViewModel>("Main", "A", new List<string> { "First", "Second" });
                root.ContextNavigated += (sender, e) => runner.Post(() =>
                {
                    // The second view slides in; hiding the first one meanwhile is refused.
                    root.ShowView("Main", "A", "Second", new NavigationTicket("Slide"));
                    Assert.Throws<NavigationException>(() => root.HideView("Main", "A", "First", null));
                });
                root.ViewNavigated += (sender, e) =>
                {
                    if (e.ViewKey == "Second")
                    {
                        var context = (Context)root.GetScope("Main").GetContext("A");
                        firstVisible = context.IsViewVisible("First");
                        secondVisible = context.IsViewVisible("Second");
                        runner.Post(runner.Done);
                    }
                };
                root.NavigateToContext("Main", "A");
            });

            Assert.False(firstVisible);
            Assert.True(secondVisible);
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
