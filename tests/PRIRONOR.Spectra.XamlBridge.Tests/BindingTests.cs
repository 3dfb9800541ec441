using System.Threading;
using PRIRONOR.Spectra.XamlBridge.Bridge;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Xunit;

namespace PRIRONOR.Spectra.XamlBridge.Tests
{
    public class TestView : UserControl
    {
        public TestView()
        {
        }

        public TestView(object handle)
            : base(handle)
        {
        }
    }

    public class TestViewModel : NotifyPropertyChangedBase<TestViewModel>
    {
        private string _weight;

        public string Weight
        {
            get { return _weight; }
            set { _weight = value; OnPropertyChanged("Weight"); }
        }

        public object Tared { get; private set; }

        public ICommand TareCommand
        {
            get { return new RelayCommand<object>(key => Tared = key); }
        }
    }

    public class BindingTests
    {
        [Fact]
        public void PropertyChangeReachesTheViewAndTypedTextComesBack()
        {
            TestViewModel viewModel = null;
            object shown = null;
            BridgeRunner.Run(() =>
            {
                var view = new TestView();
                viewModel = new TestViewModel();
                view.DataContext = viewModel;
                viewModel.Weight = "12";
                shown = BridgeRunner.ViewValue(view, "Weight");

                // The user touches the weight box, types "5" and confirms.
                Assert.Equal(0, BridgeRunner.XamlBridgeStandInTouchTextBox(BridgeRunner.NativeOf(view), "Weight", "Numeric"));
                KeyboardController.Instance.Insert("5");
                Assert.True(KeyboardController.Instance.HideKeyboard(true));
            });

            Assert.Equal("12", shown);
            Assert.Equal("125", viewModel.Weight);
        }

        [Fact]
        public void CanceledEditLeavesTheViewModelUnchanged()
        {
            TestViewModel viewModel = null;
            BridgeRunner.Run(() =>
            {
                var view = new TestView();
                viewModel = new TestViewModel { Weight = "12" };
                view.DataContext = viewModel;
                BridgeRunner.XamlBridgeStandInTouchTextBox(BridgeRunner.NativeOf(view), "Weight", "Numeric");
                KeyboardController.Instance.Insert("5");
                Assert.True(KeyboardController.Instance.HideKeyboard(false));
            });

            Assert.Equal("12", viewModel.Weight);
        }

        [Fact]
        public void HardKeyRunsItsCommandUnlessAHandlerCancelsIt()
        {
            object tared = null, taredWhenCanceled = null;
            BridgeRunner.Run(() =>
            {
                var view = new TestView();
                var viewModel = new TestViewModel();
                view.DataContext = viewModel;
                BridgeRunner.XamlBridgeStandInPressHardKey(BridgeRunner.NativeOf(view), "TareCommand", (uint)KeyCode.F3);
                tared = viewModel.Tared;

                var canceling = new TestViewModel();
                view.DataContext = canceling;
                HardKeyController.KeyPressed += (sender, args) => args.Cancel = true;
                BridgeRunner.XamlBridgeStandInPressHardKey(BridgeRunner.NativeOf(view), "TareCommand", (uint)KeyCode.F3);
                taredWhenCanceled = canceling.Tared;
            });

            Assert.Equal(KeyCode.F3, tared);
            Assert.Null(taredWhenCanceled);
        }

        [Fact]
        public void OperationPostedFromAnotherThreadRunsOnTheUserInterfaceThread()
        {
            bool onUserInterfaceThread = false;
            int exitCode = BridgeRunner.Run(() =>
            {
                var dispatcher = Application.Current.Dispatcher;
                new Thread(() => dispatcher.BeginInvoke(() =>
                {
                    onUserInterfaceThread = dispatcher.CheckAccess();
                    BridgeRunner.Shutdown(7);
                })).Start();
                return false;
            });

            Assert.True(onUserInterfaceThread);
            Assert.Equal(7, exitCode);
        }
    }
}
