namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using Spectra.GuiFramework.Navigation;
    using Spectra.XamlBridge.Framework;
    using Spectra.XamlBridge.Framework.Base;
    using Spectra.XamlBridge.Framework.Collections;
    using Spectra.XamlBridge.Framework.Input;
    using Spectra.XamlBridge.Framework.View;
    using Gui.Navigation;
    using BusinessLogic.Settings;

    /// <summary>
    /// Viewmodel for a file server pre-searc/ConfigWindow for searc/select view
    /// </summary>
    public class FileGuiServiceFileServerSearchViewModel : NavigatableViewModel, IFileGuiServiceFileServerSearchViewModel
    {
        private static readonly ITypeDescriptor<FileGuiServiceFileServerSearchViewModel> TypeDescriptor =
            GetTypeDescriptor<FileGuiServiceFileServerSearchViewModel>();

        private bool _disposed;
        private Dispatcher _dispatcher;
        private string _title;
        private string _icon;
        private Action<Workaction, string> _hideCallback;
        private bool _hasPreviousStep;
        private bool _hasNextStep;
        private bool _isSelectionVisible;

        /// <summary>
        /// Gets or sets the back command.
        /// </summary>
        public ICommand BackCommand { get; set; }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Gets or sets the confirm command.
        /// </summary>
        public ICommand ConfirmCommand { get; set; }

        /// <summary>
        /// Gets or sets the next command.
        /// </summary>
        public ICommand NextCommand { get; set; }

        /// <summary>
        /// Gets the list of found net shares.
        /// </summary>
        public ObservableCollection<NetShareViewModel> NetShares { get; private set; }
        
        /// <summary>
        /// Gets a value indicating whether this instance has previous step.
        /// </summary>
        /// <returns>A value indicating whether this instance has previous step.</returns>
        public bool HasPreviousStep
        {
            get
            {
                return _hasPreviousStep;
            }

            set
            {
                if (_hasPreviousStep == value)
                {
                    return;
                }

                _hasPreviousStep = value;
                OnPropertyChanged("HasPreviousStep");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has next step.
        /// </summary>
        /// <returns>A value indicating whether this instance has next step.</returns>
        public bool HasNextStep
        {
            get
            {
                return _hasNextStep;
            }

            set
            {
                if (_hasNextStep == value)
                {
                    return;
                }

                _hasNextStep = value;
                OnPropertyChanged("HasNextStep");
            }
        }

        /// <summary>
        /// Gets a value indicating whether valid device setting, which is needed to continue, exists
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsNextButtonActivated
        {
            // Read from the settings on each access, so the value follows the current
            // configuration rather than state held here.
            get
            {
                var device = SystemSettings.Communication.FileServerShareName;
                return !string.IsNullOrEmpty(device);
            }
        }

        /// <summary>
        /// The path to this icon used to display this viewmodel.
        /// </summary>
        public string Icon
        {
            get
            {
                return _icon;
            }

            private set
            {
                if (_icon != value)
                {
                    _icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        /// <summary>
        /// Gets the title for the message to display.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }

            private set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selection visibility.
        /// </summary>
        public bool IsSelectionVisible
        {
            get
            {
                return _isSelectionVisible;
            }

            set
            {
                if (_isSelectionVisible == value)
                {
                    return;
                }

                _isSelectionVisible = value;
                OnPropertyChanged("IsSelectionVisible");
            }
        }

        /// <summary>
        /// Initializes static members of the <see cref="FileGuiServiceFileServerSearchViewModel"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static FileGuiServiceFileServerSearchViewModel()
        {
            TypeDescriptor.MapProperty<string>("Icon", model => model.Icon);
            TypeDescriptor.MapProperty<string>("Title", model => model.Title);
            TypeDescriptor.MapProperty<ICommand>("CancelCommand", model => model.CancelCommand);
            TypeDescriptor.MapProperty<ICommand>("BackCommand", model => model.BackCommand);
            TypeDescriptor.MapProperty<ICommand>("ConfirmCommand", model => model.ConfirmCommand);
            TypeDescriptor.MapProperty<ICommand>("NextCommand", model => model.NextCommand);
            TypeDescriptor.MapProperty<ObservableCollection<NetShareViewModel>>("NetShares", vm => vm.NetShares);
            TypeDescriptor.MapProperty<bool>("HasPreviousStep", vm => vm.HasPreviousStep);
            TypeDescriptor.MapProperty<bool>("HasNextStep", vm => vm.HasNextStep);
            TypeDescriptor.MapProperty<bool>("IsNextButtonActivated", vm => vm.IsNextButtonActivated);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileGuiServiceFileServerSearchViewModel"/> class.
        /// </summary>
        /// <param name="context">The context hosting this viewmodel.</param>
        /// <param name="navigationRoot">The navigation root the context is links to</param>
        public FileGuiServiceFileServerSearchViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            ConfirmCommand = new RelayCommand(() => HandleCommand(Workaction.Accept));
            NextCommand = new RelayCommand(() => HandleCommand(Workaction.Accept));
            BackCommand = new RelayCommand(() => HandleCommand(Workaction.Back));
            CancelCommand = new RelayCommand(() => HandleCommand(Workaction.Cancel));
        }

        /// <summary>
        /// Called when the context hosting this viewmodel has been entered.
        /// </summary>
        /// <param name="navigationTicket">The NavigationTicket that has been used to enter this context.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _dispatcher = Application.Current.Dispatcher;

            // NetShares is nulled on leave, so a re-entered instance rebuilds the collection
            // instead of clearing it.
            if (NetShares == null)
            {
                NetShares = new ObservableCollection<NetShareViewModel>();
            }
            else
            {
                NetShares.Clear();
            }
        }

        /// <summary>
        /// Called when the context hosting this viewmodel has been left.
        /// </summary>
        /// <param name="navigationTicket">The NavigationTicket that has been used to leave this context.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ReleaseResources();
        }
        
        /// <summary>
        /// Display the view that represents this ViewModel.
        /// </summary>
        /// <param name="title">Tile, that should be displayed on view.</param>
        /// <param name="icon">Path to the icon that should be displayed.</param>
        /// <param name="hideCallback"> The method to be called for going back to the settings window.</param>
        /// <param name="requiredDiskSpace">The disk space used by the file to be exported to the file server.</param>
        /// <param name="hasPreviousStep">A value to indicate if this file search result shown an additional step has behind it.</param>
        /// <param name="hasNextStep">A value to indicate if this file search result shown an additional step has behind it.</param>
        public void ShowMessageBox(string title, string icon, Action<Workaction, string> hideCallback, ulong requiredDiskSpace, bool hasPreviousStep, bool hasNextStep)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // A null dispatcher means OnEnterContext has not run or the context was left, so
            // NetShares may be null too.
            if (_dispatcher == null)
            {
                throw new InvalidOperationException("Context must be active before calling ShowMessageBox");
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            Title = title;
            HasPreviousStep = hasPreviousStep;
            HasNextStep = hasNextStep;
            Icon = PathProvider.GetIconPath(icon);
            // Always set true here; nothing in this class sets it back to false.
            IsSelectionVisible = true;

            _hideCallback = hideCallback;

            // With no export path the bare share name is used; otherwise Path.Combine appends it,
            // e.g. share "\\srv\data" and path "exp" give "\\srv\data\exp".
            var netSharePath = string.IsNullOrEmpty(SystemSettings.Communication.FileServerExportPath) ? SystemSettings.Communication.GetNetShareName : Path.Combine(SystemSettings.Communication.GetNetShareName, SystemSettings.Communication.FileServerExportPath);
            // Exactly one entry is ever added per show, and the collection is emptied on entering
            // the context, so index 0 is the configured path.
            NetShares.Add(new NetShareViewModel(netSharePath));
            // Preselected because it is the only choice; HandleCommand reads index 0 whatever the
            // selection.
            NetShares[0].IsSelected = true;
            ShowView(ViewKeys.FileServiceFileServerSearch, new NavigationTicket());
        }

        /// <summary>
        /// Hide the view that represents this ViewModel. Same as HideView(ViewKey), but instanciates a new Ticket.
        /// </summary>
        public void HideMessageBox()
        {
            // Calling this outside an active context does nothing instead of throwing.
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

            HideView(ViewKeys.FileServiceFileServerSearch);
            LeaveContext();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void HandleCommand(Workaction workaction)
        {
            // Commands arriving after the context was left find a null callback and are dropped.
            if (_hideCallback == null)
            {
                return;
            }

            // Back and Cancel report the path as well; the callback has to tell them apart by the
            // workaction.
            _hideCallback.Invoke(workaction, NetShares[0].Path);

            // Leaving the context runs ReleaseResources, which disposes NetShares, so the path is
            // read before this call.
            LeaveContext();
        }

        private void ReleaseResources()
        {
            _dispatcher = null;
            _hideCallback = null;

            if (NetShares != null)
            {
                NetShares.Clear();
                NetShares.Dispose();
                NetShares = null;
            }
        }
        
        /// <summary>
        /// Release the managed resources.
        /// </summary>
        /// <param name="disposing">Indicates whether managed resources should be released. </param>
        protected override void Dispose(bool disposing)
        {
            // The disposed flag is set before releasing, so a repeated call leaves the
            // already-released fields untouched.
            if (disposing && !_disposed)
            {
                _disposed = true;

                ReleaseResources();
            }

            base.Dispose(disposing);
        }
    }
}
