using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Base class of all fly in view models.
    /// </summary>
    public abstract class FlyInViewModelBase : NavigatableViewModel
    {
        /// <summary>
        /// Static descriptor shared by all fly-in view models for the properties mapped below.
        /// </summary>
        private static readonly ITypeDescriptor<FlyInViewModelBase> TypeDescriptor = GetTypeDescriptor<FlyInViewModelBase>();
        private bool _isLabXContentVisible;
        private bool _isLocked;

        private bool _disposed;

        /// <summary>
        /// Gets or sets the fly in GUI service.
        /// </summary>
        protected IFlyInGuiService FlyInGuiService { get; private set; }

        /// <summary>
        /// Gets or sets the GUI worker.
        /// </summary>
        protected IWorker GuiWorker { get; private set; }

        #region Constructor

        /// <summary>
        /// Maps the base properties once per process for every derived fly-in.
        /// </summary>
        static FlyInViewModelBase()
        {
            TypeDescriptor.MapProperty(vm => vm.IsLabXContentVisible);
            TypeDescriptor.MapProperty(model => model.FlyInHandleCommand);
        }

        /// <summary>
        /// Initializes a new instance of the FlyInViewModelBase class.
        /// </summary>
        /// <param name="typeDescriptor">Reference to services used to resolve property name strings</param>
        /// <param name="context">The context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        protected FlyInViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
          : base(typeDescriptor, context, navigationRoot)
        {
            // Tapping the fly-in handle first tries to hide any open keyboard. The fly-ins are
            // reset only when no keyboard was hidden, so the first tap only dismisses the
            // keyboard.
            FlyInHandleCommand = new RelayCommand(
              () =>
              {
                  // The flag passed here is true in every operation state except Opr02Maintenance.
                  if (!ServiceLocator.Default.GetInstance<IKeyboardService>().HideAnyKeyboard(ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState != OperationState.Opr02Maintenance))
                  {
                      ServiceLocator.Default.GetInstance<IFlyInController>().ResetFlyIns();
                  }
              });
        }
        #endregion

        #region IFlyInViewModel

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public ICommand FlyInHandleCommand { get; private set; }

        /// <summary>
        /// Gets a value indicating whether LabXContent is visible
        /// </summary>
        public bool IsLabXContentVisible
        {
            get
            {
                return _isLabXContentVisible;
            }

            set
            {
                // Raises a notification only when the value actually changes.
                if (_isLabXContentVisible != value)
                {
                    _isLabXContentVisible = value;
                    OnPropertyChanged("IsLabXContentVisible");
                }
            }
        }
        #endregion

        #region INavigatable

        /// <summary>
        /// Determines the view model which get called if the context is entered.
        /// </summary>
        /// <param name="navigationTicket">Navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Resources are created before UpdateFlyIn, so overrides can use FlyInGuiService and
            // GuiWorker there.
            CreateResources();
            UpdateFlyIn();
        }

        /// <summary>
        /// Determines the view model which get called if the context is leaved.
        /// </summary>
        /// <param name="navigationTicket">Navigation ticket.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Releasing on leave detaches the handler, so a context that is entered again does not
            // subscribe twice.
            ReleaseResources();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the flyin is locked.
        /// </summary>
        /// <value>
        /// <c>true</c> if the flyin is locked; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                if (_isLocked != value)
                {
                    _isLocked = value;
                    OnPropertyChanged("IsLocked");
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates all needed resources.
        /// </summary>
        protected virtual void CreateResources()
        {
            // The worker is fetched again on every enter. The GUI service is reused if one is
            // already held.
            GuiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

            if (FlyInGuiService == null)
            {
                FlyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
            }

            // Each subscription has to be matched by ReleaseResources, or PropertyChanged fires
            // the handler more than once.
            FlyInGuiService.PropertyChanged += FlyInGuiServiceOnPropertyChanged;
        }

        /// <summary>
        /// Releases all previously instantiated resource.
        /// </summary>
        protected virtual void ReleaseResources()
        {
            if (FlyInGuiService != null)
            {
                // The handler is detached before the reference is cleared, so the service no
                // longer keeps this view model alive.
                FlyInGuiService.PropertyChanged -= FlyInGuiServiceOnPropertyChanged;
                FlyInGuiService = null;
            }
        }

        /// <summary>
        /// Disposes managed and unmanaged resources of the view model.
        /// </summary>
        /// <param name="disposing">Indicates whether protected Dispose() function is called by Dispose() or the finalizer.</param>
        protected override void Dispose(bool disposing)
        {
            // The _disposed guard makes repeated Dispose calls harmless. The base class is still
            // called every time.
            if (disposing && !_disposed)
            {
                _disposed = true;

                // Release framework resources
                ReleaseResources();

                // Release local resources
                GuiWorker = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the gui service property has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        protected virtual void FlyInGuiServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Updates the fly-in.
        /// </summary>
        protected virtual void UpdateFlyIn()
        {
        }
        #endregion
    }
}
