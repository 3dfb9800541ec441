using System;
using System.Runtime.InteropServices;
using System.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Bridge;
using PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.Tests
{
    /// <summary>
    /// Runs a test inside the bridge's user interface on the native stand-in (its frames are found by
    /// name). The body starts at startup on the UI thread and calls Done when the test is over;
    /// after ten seconds the run is ended anyway.
    /// </summary>
    public class BridgeRunner : XRBridgeInitializer
    {
        private readonly Action<BridgeRunner> _body;
        private Exception _failure;
        private Timer _watchdog;

        private BridgeRunner(Action<BridgeRunner> body)
        {
            _body = body;
        }

        public static void Run(Action<BridgeRunner> body)
        {
            var runner = new BridgeRunner(body);
            runner.Run();
            runner.Dispose();
            if (runner._failure != null)
            {
                throw new Exception("Failure on the UI thread", runner._failure);
            }
            if (runner.ExitCode != 0)
            {
                throw new TimeoutException("The test did not finish.");
            }
        }

        /// <summary>
        /// Runs a step later on the UI thread; a failing step ends the test.
        /// </summary>
        public void Post(Action step)
        {
            Application.Current.Dispatcher.BeginInvoke(() => Guard(step));
        }

        public void Done()
        {
            KeyboardController.Instance.Dispose();
            Application.Current.Shutdown(0);
        }

        protected override void OnLoadResourceDictionary()
        {
            LoadResourceDictionary(new Uri("/PRIRONOR.Spectra.GuiFramework.Tests;component/Styles.xaml", UriKind.Relative));
        }

        protected override void OnRegisterUserControls()
        {
            base.OnRegisterUserControls();
            RegisterUserControls(typeof(NavigatableView).Assembly);
        }

        protected override void OnStartupApplication()
        {
            var dispatcher = Application.Current.Dispatcher;
            _watchdog = new Timer(state => dispatcher.BeginInvoke(() => Application.Current.Shutdown(-1)), null, 10000, Timeout.Infinite);
            Guard(() => _body(this));
        }

        private void Guard(Action step)
        {
            try
            {
                step();
            }
            catch (Exception ex)
            {
                _failure = _failure ?? ex;
                Done();
            }
        }

        internal static IntPtr NativeOf(object proxy)
        {
            return ((IBridgeProxy)proxy).GetXRHandle(true).NativeHandle;
        }

        // Input of the stand-in: a user touching the view.
        [DllImport("PRIRONOR.Spectra.XamlBridgeCore.dll")]
        internal static extern int XamlBridgeStandInTouchTextBox(IntPtr element, string boundProperty, string keyboardType);

        [DllImport("PRIRONOR.Spectra.XamlBridgeCore.dll")]
        internal static extern int XamlBridgeStandInPressButton(IntPtr element, string commandName);
    }
}
