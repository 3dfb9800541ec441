namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;

    /// <summary>
    /// The base class of settings type manipulation gui contexts.
    /// </summary>
    public abstract class UserManagementContextViewModelBase : SettingsContextViewModelBase
    {
        private volatile bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserManagementContextViewModelBase"/> class.
        /// </summary>
        protected UserManagementContextViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService)
            : base(typeDescriptor, context, navigationRoot, transactionService)
        {
        }

        /// <summary>
        /// The method is called from outside right before the context gets switched in.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Registering follows the base entry, so this screen becomes current only after the
            // base has finished entering.
            base.OnEnterContext(navigationTicket);
            ((IInstanceProvider)ServiceLocator.Default).GetInstance<IUserManagementGuiService>().RegisterAsCurrent(this);
        }

        /// <summary>
        /// The method is called from outside right before the context gets switched out.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Deregistering mirrors OnEnterContext and follows the base exit.
            base.OnLeaveContext(navigationTicket);
            ((IInstanceProvider)ServiceLocator.Default).GetInstance<IUserManagementGuiService>().DeregisterAsCurrent(this);
        }

        /// <summary>
        /// Releases the object's resources.
        /// </summary>
        /// <param name="disposing">
        /// A value indicating whether the object is disposed explicitly,
        /// and not by the garbage collector.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Release resources only on explicit disposal, and only once. A repeated Dispose call
            // or the garbage-collector path skips ReleaseResources.
            if (disposing && !_disposed)
            {
                this.ReleaseResources();
                _disposed = true;
            }

            // The base class is disposed on every call, including repeated calls and the finalizer
            // path, so it sees each call.
            base.Dispose(disposing);
        }
    }
}
