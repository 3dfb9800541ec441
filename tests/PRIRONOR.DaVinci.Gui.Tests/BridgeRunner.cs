using System;
using System.Runtime.InteropServices;
using PRIRONOR.Spectra.XamlBridge.Bridge;
using PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// Runs a test body on the UI thread of the bridge on the native stand-in (which renders nothing),
    /// so view models can navigate; the bridge shuts down after the body.
    /// </summary>
    public class BridgeRunner : XRBridgeInitializer
    {
        private readonly Action _body;
        private Exception _failure;

        private BridgeRunner(Action body)
        {
            _body = body;
        }

        public static void Run(Action body)
        {
            var runner = new BridgeRunner(body);
            runner.Run();
            runner.Dispose();
            if (runner._failure != null)
            {
                throw new Exception("Failure on the UI thread", runner._failure);
            }
        }

        protected override void OnLoadResourceDictionary()
        {
        }

        protected override void OnRegisterUserControls()
        {
            base.OnRegisterUserControls();
            RegisterUserControls(typeof(KeyboardAlphanumericView).Assembly);
        }

        protected override void OnStartupApplication()
        {
            try
            {
                _body();
            }
            catch (Exception ex)
            {
                _failure = ex;
            }
            finally
            {
                Application.Current.Shutdown(0);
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
