namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;

    /// <summary>
    /// This class represents a base ViewModel, which is used in the system level settings context. The base defines and implements the attributes and methods, which all settings context view models have in common.
    /// </summary>
    public abstract class SystemSettingsContextViewModelBase : SettingsContextViewModelBase
    {
        /// <summary>
        /// Standard dispose flag to notice if this ViewModel instance has been already disposed.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Flag if the application is in StandaloneMode
        /// </summary>
        private bool _isStandaloneMode;

        /// <summary>
        /// Flag if the user has aquired the LabX permission for settings manipulation.
        /// </summary>
        private bool _hasLabXUserSettingsPermissions;

        /// <summary>
        /// Registration of common defined ViewModel properties, combined with get methods. Note: All overwritten methods also need to map their properties against the <paramref name="typeDescriptor"/> because it is not allowed to re-map an already in the base registered property only a single time is allowed.
        /// </summary>
        /// <typeparam name="TViewModel">Defines the concrete ViewModel which shall contain the following properties.</typeparam>
        /// <param name="typeDescriptor">Defines a type descriptor of <typeparamref name="TViewModel"/>.</param>
        protected static void MapSystemSettingsProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor) where TViewModel : SystemSettingsContextViewModelBase
        {
            // The base mappings are registered first, and a property may be mapped only once, so
            // derived view models call this method and must not map these two properties again.
            SettingsContextViewModelBase.MapSettingsProperties(typeDescriptor);

            typeDescriptor.MapProperty("IsStandaloneMode", vm => vm.IsStandaloneMode);
            typeDescriptor.MapProperty("HasLabXUserSettingsPermissions", vm => vm.HasLabXUserSettingsPermissions);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemSettingsContextViewModelBase"/> class.
        /// </summary>
        /// <param name="typeDescriptor">Defines the concrete type descriptor for this ViewModel type.</param>
        /// <param name="context">Defines the context which describes the navigation owner.</param>
        /// <param name="navigationRoot">Defines the navigation root.</param>
        /// <param name="transactionService">Defines the transaction service.</param>
        protected SystemSettingsContextViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService)
            : base(typeDescriptor, context, navigationRoot, transactionService)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this ViewModel is in StandaloneMode or not. The ViewModel could be used in multiple clients and in different compositions. To ensure this, the ViewModel must know which components are available to handle all upcoming actions.
        /// </summary>
        public bool IsStandaloneMode
        {
            get
            {
                return _isStandaloneMode;
            }

            // The setter is private, so the value changes only when OnEnterContext runs.
            private set
            {
                _isStandaloneMode = value;
                // The name string must match the property name exactly, or bindings to the mapped
                // property will not refresh.
                OnPropertyChanged("IsStandaloneMode");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user has the LabX permission <see cref="Permission.UpdateSettings"/>
        /// </summary>
        public bool HasLabXUserSettingsPermissions
        {
            get
            {
                return _hasLabXUserSettingsPermissions;
            }

            private set
            {
                _hasLabXUserSettingsPermissions = value;
                // The name string must match the property name exactly, or bindings to the mapped
                // property will not refresh.
                OnPropertyChanged("HasLabXUserSettingsPermissions");
            }
        }

        /// <summary>
        /// Gets or sets the service, which provides several oparation states.
        /// </summary>
        protected OperationState OperationState { get; private set; }

        /// <summary>
        /// Gets or sets the service, which is responsible for executing all business logic actions of this ViewModel.
        /// </summary>
        protected ISystemSettingsGuiService SettingsGuiService { get; private set; }

        /// <summary>
        /// This navigation operation is called to indicate that the ViewModel instance has been created.
        /// </summary>
        /// <param name="navigationTicket">Identifies the specific navigation that lead to the call of this operation.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            // set service reference
            SettingsGuiService = ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>();
            // The service must be resolved and registered before LabXPermissions is read further
            // down in this method.
            SettingsGuiService.RegisterAsCurrent(this);

            // OperationState must be assigned before the next line, because IsStandaloneMode is
            // derived from it.
            OperationState = ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState;

            IsStandaloneMode = OperationState != OperationState.LabX;

            // The permission defaults to true and is read from the service only when
            // IsStandaloneMode is false.
            HasLabXUserSettingsPermissions = true;
            if (!IsStandaloneMode)
            {
                // Contains comes from System.Linq on the permission list; an empty list leaves the
                // user without the UpdateSettings permission.
                HasLabXUserSettingsPermissions = SettingsGuiService.LabXPermissions.Contains(Permission.UpdateSettings);
            }
        }

        /// <summary>
        /// This navigation operation is called to indicate that the ViewModel instance is about to become unreferenced.
        /// </summary>
        /// <param name="navigationTicket">Identifies the specific navigation that lead to the call of this operation.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            base.OnLeaveContext(navigationTicket);
            
            var settingsService = ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>();
            // This pairs with RegisterAsCurrent in OnEnterContext; the service is fetched from the
            // locator again rather than read from SettingsGuiService.
            settingsService.DeregisterAsCurrent(this);
        }

        /// <summary>
        /// Performs a change before starting a wizard for adding peripherals.
        /// </summary>
        /// <param name="startWizardAction">The method which starts the wizard.</param>
        /// <returns>True if the wizard was launched, false otherwise.</returns>
        public bool AddPeripheralWizardOnEntry(Func<bool> startWizardAction)
        {
            if (HasChanges)
            {
                this.ShowSmallMessageBoxStandalone(
                    LocalizationHelper.Translate("{GlobalDialogsApplyChangesMessageBoxTitle}"),
                    MessageBoxIcon.Confirm,
                    Workaction.Apply,
                    new[] { Workaction.Discard },
                    new[]
                    {
                        new TextArea(
                            new TextElement(
                                LocalizationHelper.Translate("{GlobalDialogsApplyChangesMessageBoxMessage}")))
                    },
                    workaction =>
                    {
                        // Only Apply and Discard are handled; any other workaction closes the
                        // dialog and leaves the pending changes untouched.
                        if (workaction == Workaction.Apply)
                        {
                            OnApplyChanges();
                        }

                        if (workaction == Workaction.Discard)
                        {
                            OnDiscardChanges();
                        }
                    });
            }

            // The wizard action is called in every case, with or without pending changes, and its
            // result is returned unchanged.
            return startWizardAction();
        }

        /// <summary>
        /// <see cref="IManagedDispose"/>
        /// </summary>
        /// <param name="disposing">True if this instance is currently disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes ReleaseResources run at most once, even when Dispose is
            // called several times.
            if (disposing && !_disposed)
            {
                // Dispose managed resources.
                ReleaseResources();

                _disposed = true;
            }

            // The base class is called on every Dispose call, including repeated calls and calls
            // with disposing set to false.
            base.Dispose(disposing);
        }
    }
}
