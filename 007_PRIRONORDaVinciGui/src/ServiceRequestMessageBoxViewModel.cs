using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// VM of ServiceRequestMessageBox
    /// </summary>
    public class ServiceRequestMessageBoxViewModel : NavigatableViewModel, IMessageBoxViewModel
    {
        #region Fields

        /// <summary>
        /// Descriptor shared by all instances; the static constructor fills it before any instance
        /// can pass it to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<ServiceRequestMessageBoxViewModel> TypeDescriptor = GetTypeDescriptor<ServiceRequestMessageBoxViewModel>();

        /// <summary>
        /// True when disposed
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Main Dispatcher
        /// </summary>
        private Dispatcher _dispatcher;

        private string _title;
        private bool _isBackgroundTransparent;
        private Action _hideCallback;
        private string _viewKey;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Static constructor mapping the bound properties
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ServiceRequestMessageBoxViewModel()
        {
            // Each bound property must be mapped here, or bindings to it get no value. The eight
            // contact lines and the close command are mapped alongside the title.
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.IsBackgroundTransparent), (vm) => vm.IsBackgroundTransparent);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.Title), (vm) => vm.Title);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.Line1), (vm) => vm.Line1);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.Line2), (vm) => vm.Line2);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.Line3), (vm) => vm.Line3);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.Line4), (vm) => vm.Line4);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.Line5), (vm) => vm.Line5);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.Line6), (vm) => vm.Line6);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.Line7), (vm) => vm.Line7);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.Line8), (vm) => vm.Line8);
            TypeDescriptor.MapProperty(nameof(ServiceRequestMessageBoxViewModel.CloseCommand), (vm) => vm.CloseCommand);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="navigationRoot"> the navigation root</param>
        public ServiceRequestMessageBoxViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The lambda reads _hideCallback when the command runs, not when it is built. So
            // closing always calls the callback from the most recent ShowMessageBox call.
            CloseCommand = new RelayCommand(() => _hideCallback());
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Indicating if the backaground is visible or winth
        /// dimmed appearance
        /// </summary>
        public bool IsBackgroundTransparent
        {
            get
            {
                return _isBackgroundTransparent;
            }

            set
            {
                // Equal values return early, so no change notification is raised for a no-op
                // assignment.
                if (value == _isBackgroundTransparent)
                {
                    return;
                }

                _isBackgroundTransparent = value;
                OnPropertyChanged(nameof(IsBackgroundTransparent));
            }
        }

        /// <summary>
        /// The title of the message box
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }

            private set
            {
                // Title only changes through ShowMessageBox; repeated boxes with the same title
                // raise no notification.
                if (_title == value)
                {
                    return;
                }

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Get line 1 of contact View, this is a read only property
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string Line1
        {
            get
            {
                // Reads the configured contact list on every get rather than caching it. Index 0
                // must exist, and the same holds for indices 1 to 7 in the other lines, or the
                // getter throws.
                return TypeDataSettings.Service.ServiceContactInfo[0];
            }
        }

        /// <summary>
        /// Get line 2 of contact View, this is a read only property
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string Line2
        {
            get
            {
                return TypeDataSettings.Service.ServiceContactInfo[1];
            }
        }

        /// <summary>
        /// Get line 3 of contact View, this is a read only property
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string Line3
        {
            get
            {
                return TypeDataSettings.Service.ServiceContactInfo[2];
            }
        }

        /// <summary>
        /// Get line 4 of contact View, this is a read only property
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string Line4
        {
            get
            {
                return TypeDataSettings.Service.ServiceContactInfo[3];
            }
        }

        /// <summary>
        /// Get line 5 of contact View, this is a read only property
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string Line5
        {
            get
            {
                return TypeDataSettings.Service.ServiceContactInfo[4];
            }
        }

        /// <summary>
        /// Get line 6 of contact View, this is a read only property
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string Line6
        {
            get
            {
                return TypeDataSettings.Service.ServiceContactInfo[5];
            }
        }

        /// <summary>
        /// Get line 7 of contact View, this is a read only property
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string Line7
        {
            get
            {
                return TypeDataSettings.Service.ServiceContactInfo[6];
            }
        }

        /// <summary>
        /// Get line 8 of contact View, this is a read only property
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string Line8
        {
            get
            {
                return TypeDataSettings.Service.ServiceContactInfo[7];
            }
        }

        /// <summary>
        /// Gets the close command
        /// </summary>
        public ICommand CloseCommand { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Handles enter context
        /// </summary>
        /// <param name="navigationTicket"> navigation controls to navigate further</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The dispatcher captured here marks the context as active. ShowMessageBox and
            // HideMessageBox both depend on it being set.
            _dispatcher = Application.Current.Dispatcher;
        }

        /// <summary>
        /// Gets called when this context is about to get left
        /// </summary>
        /// <param name="navigationTicket"> navigation controls to navigate further</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Clearing the dispatcher makes a later ShowMessageBox throw, and makes HideMessageBox
            // return silently, until the context is entered again.
            ReleaseResources();
        }

        /// <summary>
        /// Shows a new message box with specific label and work actions
        /// </summary>
        /// <param name="messageBox">the message box to show</param>
        /// <param name="hideCallback">the callback to execute when closed</param>
        public void ShowMessageBox(IMessageBox messageBox, Action hideCallback)
        {
            var serviceMessageBox = messageBox as ServiceRequestMessageBox;
            // Only ServiceRequestMessageBox is accepted; any other IMessageBox, or null, fails the
            // cast and is rejected here.
            ParameterHelper.ThrowIfNull(serviceMessageBox, "The messageBox parameter has to be of type ServiceRequestMessageBox!");
            // The callback is stored before the state checks run, so it is replaced even when the
            // call then throws.
            _hideCallback = hideCallback;

            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (_dispatcher == null)
            {
                throw new InvalidOperationException("Context must be active before calling ShowMessageBox");
            }

            // Property notifications and view changes below must run on the thread owning the
            // dispatcher.
            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            Title = serviceMessageBox.Title;

            // Trigger updates of the string properties
            UpdateProperties();

            // The view key is kept so HideMessageBox hides the same view that was shown.
            _viewKey = serviceMessageBox.GetViewKey();
            ShowView(_viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Hides the messagebox 
        /// </summary>
        public void HideMessageBox()
        {
            // Hiding outside an active context is a silent no-op rather than an error, unlike
            // ShowMessageBox.
            if (_dispatcher == null)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            HideView(_viewKey);
        }

        /// <summary>
        /// Update all Line properties
        /// </summary>
        private void UpdateProperties()
        {
            OnPropertyChanged(nameof(Line1));
            OnPropertyChanged(nameof(Line2));
            OnPropertyChanged(nameof(Line3));
            OnPropertyChanged(nameof(Line4));
            OnPropertyChanged(nameof(Line5));
            OnPropertyChanged(nameof(Line6));
            OnPropertyChanged(nameof(Line7));
            OnPropertyChanged(nameof(Line8));
        }

        /// <summary>
        /// Releases all resources
        /// </summary>
        private void ReleaseResources()
        {
            _dispatcher = null;
        }

        /// <summary>
        /// Disposes resources and nullify members
        /// </summary>
        /// <param name="disposing">true if disposing is requested, false if finalizer has called method</param>
        protected override void Dispose(bool disposing)
        {
            // Only the first explicit dispose releases resources; repeated calls and finalizer
            // calls skip straight to the base.
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }

            base.Dispose(disposing);
        }

        #endregion Methods
    }
}
