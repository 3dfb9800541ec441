namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    using System;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// Mercury bridge initializer for the XAML Runtime.
    /// </summary>
    public abstract class BridgeInitializer : IDisposable
    {
        private bool _disposed;
        private BridgeState _state;

        /// <summary>
        /// Initializes a new instance of the <see cref="BridgeInitializer"/> class.
        /// </summary>
        protected BridgeInitializer()
        {
            this.InitiateMessageLoop = true;

            // These static slots are shared across the whole bridge, so constructing a second
            // initializer replaces the first one's Application and Dispatcher, and disposing
            // either clears them for both.
            BridgeRoot.Application = new Application();
            BridgeRoot.Dispatcher = new Dispatcher();
            // GetExecutingAssembly names the assembly that holds this class, not the derived one;
            // SetResourceAssembly can replace this default.
            Application.ResourceAssembly = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        }

        #region Public methods

        /// <summary>
        /// Starts the Mercury XAML Bridge.
        /// </summary>
        public void Run()
        {
            if (this._state == BridgeState.Running)
            {
                throw new InvalidOperationException("The XAML Bridge is already running.");
            }

            // The state is set before OnInitializeBridge runs, so a nested Run call throws. If
            // initialization throws, the state stays Running and ShutdownBridge still terminates
            // on dispose.
            this._state = BridgeState.Running;
            this.InitializeBridge();
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Loads module components of Mercury View-Related XAML Runtime. 
        /// </summary>
        protected abstract void OnLoadViewComponents();

        /// <summary>
        /// Loads communication bridge services for different .NET environments.
        /// </summary>
        protected abstract void OnLoadBridgeServices();

        /// <summary>
        /// Loads splash screen and other resource dictionaries for the application.
        /// </summary>
        protected abstract void OnLoadResourceDictionary();

        /// <summary>
        /// Runs the Mercury Presentation runtime, and initiates the user interface.
        /// </summary>
        protected abstract void OnRunUserInterface();

        /// <summary>
        /// Terminates Mercury bridge initiator.
        /// </summary>
        protected abstract void OnShutdownBridge();

        /// <summary>
        /// Initializes Mercury bridge initiator.
        /// </summary>
        protected abstract void OnInitializeBridge();

        /// <summary>
        /// Loads a user control assembly dynamically.
        /// </summary>
        /// <param name="assemblyName">Full name of a ViewComponentLoader</param>
        protected abstract void LoadViewComponent(string assemblyName);

        #endregion

        #region Protected methods

        /// <summary>
        /// Launches the presentation runtime.
        /// </summary>
        protected void LaunchBridge()
        {
            // Controls are registered after components and services load, and before resource
            // dictionaries load or the interface runs.
            this.OnLoadViewComponents();
            this.OnLoadBridgeServices();
            this.OnRegisterControls();
            this.OnLoadResourceDictionary();
            this.OnRunUserInterface();
        }

        /// <summary>
        /// Starts up the application.
        /// </summary>
        protected void StartupApplication()
        {
            // WindowRoot is set before the Startup event is raised, so startup handlers can reach
            // it. The derived hook runs last.
            BridgeRoot.WindowRoot = BridgeRoot.ViewBridge.GetRootFrameworkElement<Panel>();
            Application.Current.RaiseStartup();

            this.OnStartupApplication();
        }

        /// <summary>
        /// Exits the application.
        /// </summary>
        protected void ExitApplication()
        {
            // Exit reverses the startup order: the derived hook runs before the Exit event is
            // raised.
            this.OnExitApplication();
            Application.Current.RaiseExit();
        }

        protected virtual void OnStartupApplication()
        {
        }

        protected virtual void OnExitApplication()
        {
        }

        /// <summary>
        /// Registers the <see cref="UserControl"/> classes used in markup.
        /// </summary>
        protected virtual void OnRegisterUserControls()
        {
        }

        /// <summary>
        /// Registers the built-in controls. 
        /// </summary>
        protected void OnRegisterControls()
        {
            // Register the built-in, default control types.
            BridgeRoot.RegisterTypeDescriptor(new DependencyObjectTypeDescriptor<DependencyObject>());
            BridgeRoot.RegisterTypeDescriptor(new DependencyObjectTypeDescriptor<FrameworkElement>());
            BridgeRoot.RegisterTypeDescriptor(new DependencyObjectTypeDescriptor<Panel>());
            BridgeRoot.RegisterTypeDescriptor(new DependencyObjectTypeDescriptor<Border>());
            BridgeRoot.RegisterTypeDescriptor(new DependencyObjectTypeDescriptor<Frame>());
            // Custom user controls are registered only after all built-in types.
            this.OnRegisterUserControls();
        }

        /// <summary>
        /// Releases the memory occupied by the class/object.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether or not the <see cref="IDisposable.Dispose"/> function was called by the Common Language Runtime.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs once. Later calls, including the finalizer after an explicit Dispose,
            // do nothing.
            if (this._disposed == false)
            {
                this.ShutdownBridge();

                BridgeRoot.Application = null;
                BridgeRoot.Dispatcher = null;

                this._disposed = true;
            }
        }
        #endregion

        #region Bridge lifetime methods

        protected void ShutdownBridge()
        {
            // Only a running bridge is shut down. The state never goes back to NotStarted, and it
            // changes before Terminate so a nested call returns at once.
            if (this._state == BridgeState.Running)
            {
                this._state = BridgeState.Shutdown;

                BridgeRoot.Terminate();
                // The derived shutdown hook runs after BridgeRoot has already been terminated.
                this.OnShutdownBridge();
            }
        }

        protected void InitializeBridge()
        {
            this.OnInitializeBridge();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether or not to initiate the runtime message loop.
        /// </summary>
        public bool InitiateMessageLoop { get; set; }

        /// <summary>
        /// Gets the Operating system exit code.
        /// </summary>
        public int ExitCode { get; protected set; }

        #endregion

        #region Protected methods

        /// <summary>
        /// Registers the specified UserControl(s) with the presentation bridge.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        protected static void RegisterUserControls(System.Reflection.Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            // This gets the open generic definition, which is closed below over each matching
            // control type.
            Type userControlAssembleHelperGenericTypeDefinition =
                typeof(DependencyObjectTypeDescriptor<DependencyObject>).GetGenericTypeDefinition();

            Type assemblyHelperGenericType;
            ITypeDescriptor userControlAssembleHelper;

            // GetTypes throws if any type in the assembly fails to load, and then nothing after
            // that point is registered.
            foreach (Type type in assembly.GetTypes())
            {
                // Both type and assemblyHelper must be public to be "instantiable".
                if (type.IsPublic && !type.IsAbstract && typeof(UserControl).IsAssignableFrom(type))
                {
                    // Make concrete type descriptor type.
                    assemblyHelperGenericType = userControlAssembleHelperGenericTypeDefinition.MakeGenericType(type);

                    // Create an instance, and cast it through the common interface ITypeDescriptor.
                    userControlAssembleHelper = Activator.CreateInstance(assemblyHelperGenericType) as ITypeDescriptor;

                    // Register the type descriptor.
                    BridgeRoot.RegisterTypeDescriptor(userControlAssembleHelper);
                }
            }
        }

        /// <summary>
        /// Registers the specified user control.
        /// </summary>
        /// <typeparam name="TUserControl"> </typeparam>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "FxCop does not understand this usage scenario of generic methods.")]
        protected static void RegisterUserControl<TUserControl>() where TUserControl : DependencyObject
        {
            // The constraint is DependencyObject rather than UserControl, so any dependency object
            // type can be registered here.
            BridgeRoot.RegisterTypeDescriptor(new DependencyObjectTypeDescriptor<TUserControl>());
        }

        /// <summary>
        /// Registers the localization manager with the localization bridge.
        /// </summary>
        /// <param name="localizationManager">The localization manager.</param>
        protected static void RegisterLocalizationManager(ILocalizationManager localizationManager)
        {
            // A null manager is silently ignored.
            if (localizationManager != null)
            {
                BridgeRoot.DataBindingBridge.RegisterLocalizationManager(localizationManager);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1822:MarkMembersAsStatic",
            Justification = "By design.")]
        protected void LoadResourceDictionary(Uri className)
        {
            Application.Current.LoadResourceDictionary(className);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1822:MarkMembersAsStatic",
            Justification = "By design")]
        protected void SetResourceAssembly(string resourceAssembly)
        {
            // This replaces the default assembly name set in the constructor.
            Application.ResourceAssembly = resourceAssembly;
        }

        #endregion

        #region Private methods

        ~BridgeInitializer()
        {
            this.Dispose(false);
        }

        #endregion

        #region BridgeState enum

        private enum BridgeState
        {
            /// <summary>
            /// NotStarted is the default value of a new _state.
            /// </summary>
            NotStarted,
            Running,
            Shutdown,
        }

        public void Dispose()
        {
            this.Dispose(true);

            // Dispose already ran, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
