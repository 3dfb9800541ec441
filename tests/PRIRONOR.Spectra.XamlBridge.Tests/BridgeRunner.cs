using System;
using System.Runtime.InteropServices;
using PRIRONOR.Spectra.XamlBridge.Bridge;
using PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Xunit;

namespace PRIRONOR.Spectra.XamlBridge.Tests
{
    /// <summary>
    /// Runs a test body inside the bridge's user interface on the native stand-in: the body runs at
    /// startup on the UI thread; the bridge shuts down after it unless the body keeps it running.
    /// </summary>
    public class BridgeRunner : XRBridgeInitializer
    {
        private readonly Func<bool> _body;
        private Exception _failure;

        private BridgeRunner(Func<bool> body)
        {
            _body = body;
        }

        public static int Run(Action body)
        {
            return Run(() => { body(); return true; });
        }

        /// <summary>
        /// The body returns false when it shuts the bridge down itself later.
        /// </summary>
        public static int Run(Func<bool> body)
        {
            using (var runner = new BridgeRunner(body))
            {
                runner.Run();
                runner.Dispose();
                if (runner._failure != null)
                {
                    throw new Exception("Failure on the UI thread", runner._failure);
                }
                return runner.ExitCode;
            }
        }

        protected override void OnLoadResourceDictionary()
        {
            LoadResourceDictionary(new Uri("/PRIRONOR.Spectra.XamlBridge.Tests;component/Styles.xaml", UriKind.Relative));
        }

        protected override void OnStartupApplication()
        {
            bool shutdown = true;
            try
            {
                shutdown = _body();
            }
            catch (Exception ex)
            {
                _failure = ex;
            }
            finally
            {
                if (shutdown)
                {
                    Shutdown();
                }
            }
        }

        internal static void Shutdown(int exitCode = 0)
        {
            KeyboardController.Instance.Dispose();
            Application.Current.Shutdown(exitCode);
        }

        internal static IntPtr NativeOf(object proxy)
        {
            return ((IBridgeProxy)proxy).GetXRHandle(true).NativeHandle;
        }

        /// <summary>
        /// What the view shows under the property name, or null if it holds nothing under it.
        /// </summary>
        internal static object ViewValue(object view, string propertyName)
        {
            var value = new XRValue();
            bool found;
            Assert.Equal(0, NativeMethods.XamlBridgeTestGetDependencyObjectPropertyValue(NativeOf(view), null, propertyName, value, out found));
            object result;
            XRDataConverter.ConvertToObject(value, out result);
            return found ? result : null;
        }

        // Input of the stand-in: a user touching the view.
        [DllImport("PRIRONOR.Spectra.XamlBridgeCore.dll")]
        internal static extern int XamlBridgeStandInTouchTextBox(IntPtr element, string boundProperty, string keyboardType);

        [DllImport("PRIRONOR.Spectra.XamlBridgeCore.dll")]
        internal static extern int XamlBridgeStandInPressHardKey(IntPtr element, string commandName, uint keyId);
    }
}
