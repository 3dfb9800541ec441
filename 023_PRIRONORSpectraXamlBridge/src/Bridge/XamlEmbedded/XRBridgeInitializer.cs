using System;
using System.IO;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System.Security.Policy;
using System.Security.Permissions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    /// <summary>
    /// The XRBridgeInitializer class is a concrete class derived from
    /// the BridgeInitializer class and initlializes the bridge in 
    /// one of two native environments. The native environments currently
    /// available are:
    /// - The regular Windows Presentation Foundation environment with
    ///   native code running in the XAML host.
    /// - The test environment. This environment is using the XAML host
    ///   with our own GUI framework implemented in native code that is
    ///   used to test the bridge.
    /// The initializer will load an appropriate native GUI component
    /// once it is used. The native GUI compoenent remains available
    /// throughout the runtime of the bridge.
    /// </summary>
    public abstract class XRBridgeInitializer : BridgeInitializer
    {
        /// <summary>
        /// The core view library, always loaded first by OnInitializeBridge.
        /// </summary>
        const string SpectraViewDllName = "MT.Spectra.XamlBridgeCore.dll";

        /// <summary>
        /// Reference to the application startup callback (to prevent garbage collection).
        /// </summary>
        readonly NativeMethods.ApplicatonStartupDelegate _startupCallback;

        /// <summary>
        /// Reference to the application exit callback (to prevent garbage collection).
        /// </summary>
        readonly NativeMethods.ApplicatonExitDelegate _exitCallback;

        /// <summary>
        /// Collection being populated by all libraries which are being loaded.
        /// </summary>
        readonly Dictionary<string, IntPtr> _loadedViewComponents = new Dictionary<string, IntPtr>();

        /// <summary>
        /// The look-up path for finding DLLs.
        /// </summary>
        string _lookupPath;

        /// <summary>
        /// Flag indicating whether this instance has already been disposed.
        /// </summary>
        bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="XRBridgeInitializer"/> class.
        /// </summary>
        protected XRBridgeInitializer()
        {
            // The delegates are stored in fields so they stay alive while native code holds the
            // callback pointers; a temporary delegate could be collected while native code still
            // calls it.
            _startupCallback = StartupCallback;
            _exitCallback = ExitCallback;
        }

        /// <summary>
        /// Gets or sets the component look-up path for DLLs to be loaded by the framework.
        /// </summary>
        /// <value>The look-up path.</value>
        protected string ComponentLookupPath
        {
            get
            {
                return _lookupPath;
            }
            set
            {
                // The path is handed to native code first and stored only if that call succeeds.
                int result = NativeMethods.XamlBridgeSetViewDllPath(value);
                if(result != (int)NativeHResult.S_OK)
                {
                    // Any non-S_OK result throws, so _lookupPath is never updated after a failure.
                    ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Failed to set DLL lookup path");
                }

                _lookupPath = value;
            }
        }

        /// <summary>
        /// Gets the list of all loaded native components. The keys represent
        /// the names of the components while the values represent their
        /// internally used native HANDLE instances.
        /// </summary>
        /// <value>The loaded view name mapped to native HANDLE.</value>
        protected Dictionary<string, IntPtr> LoadedViews
        {
            get
            {
                return _loadedViewComponents;
            }
        }

        /// <summary>
        /// Finds the view component handle for the specified view component name.
        /// </summary>
        /// <param name="componentName">Name of the view component to find.</param>
        /// <returns>HMODULE of the component with the specified name, otherwise NULL.</returns>
        internal IntPtr GetViewComponentHandle(string componentName)
        {
            IntPtr handle;
            // An unknown name gives IntPtr.Zero through TryGetValue's default value.
            _loadedViewComponents.TryGetValue(componentName, out handle);
            return handle;
        }

        /// <summary>
        /// Gets the view component handle of the frist view component.
        /// </summary>
        /// <returns>HMODULE of the component, otherwise NULL.</returns>
        internal IntPtr GetViewComponentHandle()
        {
            // Dictionary enumeration order is not guaranteed, so "first" is whichever entry comes
            // first. An empty dictionary gives IntPtr.Zero.
            IntPtr handle = default(IntPtr);
            foreach(KeyValuePair<string, IntPtr> kvp in _loadedViewComponents)
            {
                handle = kvp.Value;
                break;
            }
            return handle;
        }


        /// <summary>
        /// Initializes the native bridge.
        /// </summary>
        protected sealed override void OnInitializeBridge()
        {
            // The native bridge must be initialized before any view library is loaded or launched.
            int result = NativeMethods.XamlBridgeInitialize();
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Failed to initialize XAML bridge.");

            // Loading the core view library twice throws from Dictionary.Add, because the name is
            // already a key.
            LoadViewComponent(SpectraViewDllName);

            LaunchBridge();
        }


        /// <summary>
        /// Shuts down the native bridge.
        /// </summary>
        protected sealed override void OnShutdownBridge()
        {
            int result = NativeMethods.XamlBridgeTerminate();
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Failed to shutdown XAML bridge.");

            // The exit code is read after termination; if Terminate fails, the exception is thrown
            // and the exit code is not updated.
            ExitCode = NativeMethods.XamlBridgeApplicationGetExitCode();
        }

        /// <summary>
        /// Sets the component look-up path and loads the view components used by the bridge.
        /// </summary>
        protected override void OnLoadViewComponents()
        {
            ComponentLookupPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

            string assemblyName = "MT.Spectra.XamlBridgeTest.Gui.Native.dll";
            LoadViewComponent(assemblyName);
        }

        /// <summary>
        /// Called when bridge services are being loaded. Derived classes
        /// may override this method to change the services loaded by
        /// the bridge initialization process.
        /// </summary>
        protected override void OnLoadBridgeServices()
        {
            XRMaintenanceBridge mb = new XRMaintenanceBridge(this);
            XRDataBindingBridge dbb = new XRDataBindingBridge(this);
            XRViewBridge vb = new XRViewBridge(this);
            // All three services must be created before BridgeRoot is initialized, because each
            // takes this initializer as a constructor argument.
            BridgeRoot.Initialize(mb, dbb, vb);
        }

        /// <summary>
        /// Called when user controls should be regisetered by the XAML bridge.
        /// </summary>
        protected override void OnRegisterUserControls()
        {
            // GetType gives the derived initializer's assembly, so controls are registered from
            // the application assembly rather than from this one.
            BridgeInitializer.RegisterUserControls(GetType().Assembly);
        }

        /// <summary>
        /// A hook for derived classes; the default implementation does nothing.
        /// </summary>
        protected virtual void OnCreateHostForm(Form hostingForm)
        {
        }

        /// <summary>
        /// Loads the view library with the specified name.
        /// </summary>
        /// <param name="assemblyName">The file name of the view library.</param>
        protected override void LoadViewComponent(string assemblyName)
        {
            // An empty name is also reported as ArgumentNullException.
            if(String.IsNullOrEmpty(assemblyName))
            {
                throw new ArgumentNullException("assemblyName");
            }
            var h = NativeMethods.XamlBridgeLoadViewDLL(assemblyName);
            if(h != IntPtr.Zero)
            {
                // Dictionary.Add throws ArgumentException if the same name is loaded twice.
                _loadedViewComponents.Add(assemblyName, h);
            }
            else
            {
                // Relies on the native loader setting the Win32 last error; a last error of 0
                // gives a null inner exception.
                Win32Exception innerException = ExceptionTranslator.FromLastWin32Error();
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Failed to load DLL '{0}'", assemblyName), innerException);
            }
        }

        /// <summary>
        /// Runs the native user interface and rethrows exceptions stored in the application.
        /// </summary>
        protected sealed override void OnRunUserInterface()
        {
            // The message loop runs only when it is requested and at least one view library has
            // been loaded; otherwise only stored exceptions are checked.
            if(this.InitiateMessageLoop && _loadedViewComponents.Count > 0)
            {
                // Call the native Application to properly initialize the UI framework.
                CreateHostAndRunUserInterfaceNative();
            }
            // The exit code is read in finally, so it is updated even when a stored application
            // exception is rethrown.
            try
            {
                // Check, whether an exception is stored in the appliction...
                PRIRONOR.Spectra.XamlBridge.Framework.View.Application.Current.RethrowExceptions();
            }
            finally
            {
                ExitCode = NativeMethods.XamlBridgeApplicationGetExitCode();
            }
        }

        /// <summary>
        /// Creates and shows the native host window and returns after the window has
        /// been closed. This method is not re-entrant.
        /// </summary>
        private void CreateHostAndRunUserInterfaceNative()
        {
            // Create and show the native XAML host window for the bridge's user interface.
            int result =
            NativeMethods.XamlBridgeRun(IntPtr.Zero, false, _startupCallback, _exitCallback);
            // This call blocks until the native window closes; StartupCallback and ExitCallback
            // run while it is blocked.
            ExceptionTranslator.ThrowInvalidOperationFromHResult(result, "Failed bring up XAML user interface.");
        }

        /// <summary>
        /// Called by the native component once the extablished startup() is called.
        /// </summary>
        private void StartupCallback()
        {
            // Runs on the thread that called XamlBridgeRun, while the native window is active.
            StartupApplication();
        }

        /// <summary>
        /// Called by the native component when the application exits.
        /// </summary>
        private void ExitCallback()
        {
            ExitApplication();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting
        /// unmanaged resources.
        /// </summary>
        /// <param name="disposing"><c>True</c> to dispose all managed objects.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag only records disposal; no native resources are freed here, because shutdown
            // goes through OnShutdownBridge.
            if(!_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
