/*
 * Builds the production terminal GUI: it picks the hosting page by terminal type, loads the views
 * into the navigation tree, binds the main page view model, registers GUI services in the IoC
 * container and opens the production main context. It then follows the serial RPC device
 * registered as "DlcDevice", moving each state change onto the UI dispatcher to update a status
 * bar message or show an error box. A service is registered only when its type (and key) has no
 * registration yet. Dispose detaches the handler and unregisters and disposes every service of
 * these types and keys, even ones this class did not create.
 */
using System;
using System.Diagnostics;
using System.Linq;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using CommandServiceProductionTerminal = PRIRONOR.DaVinci.Gui.GuiServices.CommandExecution.CommandServiceProductionTerminal;

namespace PRIRONOR.DaVinci.Gui
{
    public class DaVinciProductionGui : IDisposable
    {
        #region Fields

        private readonly ISerialRpcDevice _dlcDevice;
        private readonly INavigationRoot _navigationRoot;
        private readonly IocContainer _iocContainer;
        /// <summary>
        /// Id of the status bar message shown for the bridge connection; it stays Guid.Empty until
        /// the first Connecting state.
        /// </summary>
        private Guid _dlcConnectionStatusMessage;
        /// <summary>
        /// Set when the device reaches Running and never reset, so any later Closed reads as a lost
        /// connection rather than a failed connect.
        /// </summary>
        private bool _dlcRunning;

        #endregion

        #region Constructor
        public DaVinciProductionGui(IocContainer iocContainer, INavigationRoot navigationRoot)
        {
            _iocContainer = iocContainer.ThrowIfNull("iocContainer");
            _navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");

            var isXsr = PRIRONOR.DaVinci.Base.TypeDataSettings.IsXsrTerminal;

            // The hosting page has to be the root visual before the views load, because MainPage
            // is looked up by name under this root just below.
            Application.Current.RootVisual = isXsr ? (UIElement) new HostingPageXsr() : new HostingPageXpr();

            // Load all views and set up the navigation tree
            new ProductionRegistration(_navigationRoot).Load(isXsr);

            // Create the data context for the main page control.
            var mainPage = ((FrameworkElement) Application.Current.RootVisual).FindName<MainPage>("MainPage");
            mainPage.DataContext = new MainPageViewModel(_navigationRoot, true);

            _iocContainer.RegisterStaticInstance<IGuiWeightStream>(new GuiWeightStream(_iocContainer.GetInstance<Devices.Loadcell.ILoadcell>()));

            RegisterGuiServices();

            _dlcDevice = _iocContainer.GetInstance<ISerialRpcDevice>("DlcDevice");
            // Subscribing after RegisterGuiServices means the handler can already resolve the
            // standalone status bar and message box services.
            _dlcDevice.StateChanged += DlcDeviceOnStateChanged;

            _navigationRoot.NavigateToContext(ScopeKeys.Production, ContextKeys.ProductionMain);

            Base.StartScreen.Hide();
        }

        private void DlcDeviceOnStateChanged(object sender, StateChangedEventArgs<SerialRpcDeviceState> args)
        {
            // State changes may arrive on a non-UI thread; the handler posts itself to the
            // dispatcher and returns, so the code below runs only on the UI thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(() => DlcDeviceOnStateChanged(sender, args));
                return;
            }

            var statusBarService = _iocContainer.GetInstance<IStatusBarService>("StatusBarServiceStandalone");
            // Taken before the switch so the earlier message is hidden after the new state is
            // handled: on Connecting a fresh message replaces it, while on Running or Closed the
            // old one is hidden and the field keeps that id.
            var oldStatusMessageId = _dlcConnectionStatusMessage;

            switch (args.State)
            {
                case SerialRpcDeviceState.Connecting:
                    _dlcConnectionStatusMessage = statusBarService.ShowStatus(StatusBarMode.Information, "Connecting to bridge");
                    break;

                case SerialRpcDeviceState.Closed:
                    // For example, Connecting, Running, then Closed gives "Connection to bridge
                    // lost."; Connecting then Closed gives "Unable to connect to bridge."
                    var text = _dlcRunning ? "Connection to bridge lost." : "Unable to connect to bridge.";
                    // The box has a single Close action, and its callback does nothing, so closing
                    // only dismisses it.
                    _iocContainer.GetInstance<IMessageBoxGuiService>()
                        .ShowSmallMessageBox("Connection Error", MessageBoxIcon.Critical, null, new[] { Workaction.Close },
                                             new[] { new TextArea(new TextElement(text, 1, TextStyle.Normal)) },
                                             workaction => { });
                    break;

                case SerialRpcDeviceState.Running:
                    _dlcRunning = true;
                    break;

                default:
                    // Any other state throws here, before the previous status message is hidden.
                    throw new InvalidOperationException("Unexpected DLC connection state: " + args.State);
            }

            statusBarService.Hide(oldStatusMessageId);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Only managed cleanup is done; with disposing false nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dlcDevice.StateChanged -= DlcDeviceOnStateChanged;
                UnregisterGuiServices();
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// The message box service is resolved first whether or not it was created here, because
        /// the status bar and production services are built on it.
        /// </summary>
        private void RegisterGuiServices()
        {
            IMessageBoxGuiService messageBoxGuiService;

            if (!_iocContainer.ContainsRegistration<IMessageBoxGuiService>())
            {
                var messageBoxUiKeysProvider = new MessageBoxUiKeysProviderStandalone();
                messageBoxGuiService = new MessageBoxGuiService(messageBoxUiKeysProvider, _navigationRoot);

                _iocContainer.RegisterStaticInstance(messageBoxGuiService);
            }
            else
            {
                messageBoxGuiService = _iocContainer.GetInstance<IMessageBoxGuiService>();
            }


            if (!_iocContainer.ContainsRegistration<IStatusBarService>("StatusBarServiceStandalone"))
            {
                var statusBarService = new StatusBarService(_navigationRoot, messageBoxGuiService,
                                                            ScopeKeys.StandaloneStatusBar, ViewKeys.StandaloneStatusBar);

                _iocContainer.RegisterStaticInstance<IStatusBarService>(statusBarService, "StatusBarServiceStandalone");
            }

            if (!_iocContainer.ContainsRegistration<IFlyInGuiService>())
            {
                var flyInGuiService = new FlyInGuiService(_navigationRoot);
                _iocContainer.RegisterStaticInstance<IFlyInGuiService>(flyInGuiService);
            }

            if (!_iocContainer.ContainsRegistration<BusinessLogic.CommandExecution.ICommandService>())
            {
                var commandService = new CommandServiceProductionTerminal();
                // The command service is started before it is registered, so whoever resolves it
                // gets a running instance.
                commandService.Start();
                _iocContainer.RegisterStaticInstance<BusinessLogic.CommandExecution.ICommandService>(commandService);
            }

            if (!_iocContainer.ContainsRegistration<GuiServices.Production.IProductionGuiService>())
            {
                // These dependencies must already be registered, as they are resolved and not
                // created here.
                var deviceStateService = _iocContainer.GetInstance<IDeviceStateService>();
                var fileSystem = _iocContainer.GetInstance<Base.FileSystem.IFileSystem>();
                var dateTimeAccess = _iocContainer.GetInstance<Base.IDateTimeAccess>();
                var productionGuiService = new GuiServices.Production.ProductionGuiService(messageBoxGuiService, deviceStateService, fileSystem, dateTimeAccess);
                _iocContainer.RegisterStaticInstance<GuiServices.Production.IProductionGuiService>(productionGuiService);
            }
        }

        private void UnregisterGuiServices()
        {
            UnregisterAndDispose<IMessageBoxGuiService>();
            UnregisterAndDispose<IStatusBarService>("StatusBarServiceStandalone");
            UnregisterAndDispose<IFlyInGuiService>();
            UnregisterAndDispose<BusinessLogic.CommandExecution.ICommandService>();
            UnregisterAndDispose<GuiServices.Production.IProductionGuiService>();
        }

        private void UnregisterAndDispose<T>(params string[] keys)
        {
            // Returns early when T has no registration without a key and none under any given key.
            if (!_iocContainer.ContainsRegistration<T>() && !keys.Any(k => _iocContainer.ContainsRegistration<T>(k)))
            {
                return;
            }

            // With no keys given, one empty key is used, so the lookup and removal below use
            // string.Empty.
            if (!keys.Any()) { keys = new[] { string.Empty }; }
            foreach (var key in keys)
            {
                // The instance is fetched before its entry is removed and disposed only
                // afterwards, and only when it implements IDisposable.
                var instance = _iocContainer.GetInstance<T>(key) as IDisposable;
                _iocContainer.UnregisterEntry<T>(key);
                if (instance != null)
                {
                    instance.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are dropped from non-DEBUG builds; it
        /// writes each rendered line of the navigation tree to the debug output.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugNavigationTree()
        {
            var navigationTreeTexts = _navigationRoot.RenderNavigationTree();
            foreach (var text in navigationTreeTexts)
            {
                Debug.WriteLine(text);
            }
        }
        #endregion
    }
}
