namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;
    using Spectra.BaseFramework;
    using Spectra.BaseFramework.Threading;
    using Spectra.GuiFramework.Navigation;
    using Spectra.XamlBridge.Framework;
    using Spectra.XamlBridge.Framework.Base;
    using Spectra.XamlBridge.Framework.Collections;
    using Spectra.XamlBridge.Framework.Input;
    using Spectra.XamlBridge.Framework.View;
    using Base.FileSystem;
    using Base.Ioc;
    using Gui.Navigation;
    using BusinessLogic.Communication.Enums;
    using BusinessLogic.Communication.FileServer;
    using BusinessLogic.Settings;

    /// <summary>
    /// Viewmodel for a file search/select view
    /// </summary>
    public class FileGuiServiceFileSearchViewModel : NavigatableViewModel, IFileGuiServiceFileSearchViewModel
    {
        private static readonly ITypeDescriptor<FileGuiServiceFileSearchViewModel> TypeDescriptor =
            GetTypeDescriptor<FileGuiServiceFileSearchViewModel>();

        private bool _disposed;
        private Dispatcher _dispatcher;
        private string _title;
        private string _icon;
        private string _path;
        private NetworkCredential _credential;
        private FileServiceType _fileServiceType;
        private Action<Workaction, string, FileServiceType, NetworkCredential> _hideCallback;
        private ISyncWorker _blockableBusinessWorker;
        private IFileSystem _fileSystem;
        private bool _hasPreviousStep;
        private bool _isNextButtonActivated;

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
        /// Gets the list of found files.
        /// </summary>
        public ObservableCollection<FileViewModel> Files { get; private set; }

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
        /// Gets or sets a value indicating whether this instance is next button activated.
        /// </summary>
        /// <returns>A value indicating whether this instance is next button activated.</returns>
        public bool IsNextButtonActivated
        {
            get
            {
                return _isNextButtonActivated;
            }

            set
            {
                // The setter raises PropertyChanged only when the value becomes true, so a bound
                // view is not told when the button is deactivated.
                if (_isNextButtonActivated == value)
                {
                    return;
                }

                _isNextButtonActivated = value;
                if (value)
                {
                    OnPropertyChanged("IsNextButtonActivated");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is any list item selected.
        /// </summary>
        /// <returns>A value indicating whether this instance is any list item selected.</returns>
        public bool IsAnyItemSelected
        {
            get
            {
                return Files.Any(i => i.IsSelected);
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
        /// Initializes static members of the <see cref="FileGuiServiceFileSearchViewModel"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static FileGuiServiceFileSearchViewModel()
        {
            TypeDescriptor.MapProperty<string>("Icon", model => model.Icon);
            TypeDescriptor.MapProperty<string>("Title", model => model.Title);
            TypeDescriptor.MapProperty<ICommand>("CancelCommand", model => model.CancelCommand);
            TypeDescriptor.MapProperty<ICommand>("BackCommand", model => model.BackCommand);
            TypeDescriptor.MapProperty<ICommand>("ConfirmCommand", model => model.ConfirmCommand);
            TypeDescriptor.MapProperty<ICommand>("NextCommand", model => model.NextCommand);
            TypeDescriptor.MapProperty<ObservableCollection<FileViewModel>>("Files", vm => vm.Files);
            TypeDescriptor.MapProperty<bool>("IsNextButtonActivated", vm => vm.IsNextButtonActivated);
            TypeDescriptor.MapProperty<bool>("HasPreviousStep", vm => vm.HasPreviousStep);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileGuiServiceFileSearchViewModel"/> class.
        /// </summary>
        /// <param name="context">The context hosting this viewmodel.</param>
        /// <param name="navigationRoot">The navigation root the context is links to</param>
        /// <param name="fileSystem">FileSystem instance</param>
        public FileGuiServiceFileSearchViewModel(IContext context, INavigationRoot navigationRoot, IFileSystem fileSystem)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The file system is the only dependency passed in; the worker and dispatcher are
            // fetched on each context entry instead, so they exist only while the context is
            // active.
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");
            // Confirm and Next both accept, so the callback cannot tell which button was used.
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
            // ShowMessageBox treats a null dispatcher as "context not entered", so this assignment
            // is what makes the dialog usable.
            _dispatcher = Application.Current.Dispatcher;

            _blockableBusinessWorker = ServiceLocator.Default.GetInstance<ISyncWorker>("BlockableBusinessWorker");

            // Files is set to null by ReleaseResources on leave, so a re-entered instance needs a
            // new collection, not just a cleared one.
            if (Files == null)
            {
                Files = new ObservableCollection<FileViewModel>();
            }
            else
            {
                Files.Clear();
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
        /// <param name="path">Path to file system.</param>
        /// <param name="fileEnding">File Ending of searched files.</param>
        /// <param name="hideCallback">The method to be called for going back to the file server search window.</param>
        /// <param name="fileServiceType">The type of the file service.</param>
        /// <param name="credential">The network credentials.</param>
        /// <param name="hasPreviousStep">A value to indicate if this file search result shown an additional step has behind it.</param>
        public bool ShowMessageBox(string title, string icon, string path, string fileEnding, Action<Workaction, string, FileServiceType, NetworkCredential> hideCallback, FileServiceType fileServiceType, NetworkCredential credential, bool hasPreviousStep)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (_dispatcher == null)
            {
                throw new InvalidOperationException("Context must be active before calling ShowMessageBox");
            }

            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            // The existence check runs on the blockable business worker with no effective timeout,
            // so an unreachable share keeps the caller waiting until the check returns. A file
            // server share is checked through a connection opened with the given credentials.
            bool result;
            using (fileServiceType == FileServiceType.FileServer ? new NetworkConnection(SystemSettings.Communication.GetNetShareName, credential) : null)
            {
                result = _blockableBusinessWorker.DoSyncTask(() => _fileSystem.Directory.Exists(path), int.MaxValue);
            }
            // A missing folder returns false before any state changes, so the title, callback and
            // file list keep what the previous call left.
            if (!result)
            {
                return false;
            }

            Title = title;
            HasPreviousStep = hasPreviousStep;
            Icon = PathProvider.GetIconPath(icon);
            // Cleared here because a new list starts with nothing selected; the setter raises no
            // change notification for false.
            IsNextButtonActivated = false;
            _path = path;
            _credential = credential;
            _fileServiceType = fileServiceType;
            _hideCallback = hideCallback;

            // Only the file server case opens a network connection to the configured share for the
            // duration of the listing; local folders are read directly.
            if (_fileServiceType == FileServiceType.FileServer)
            {
                using (new NetworkConnection(SystemSettings.Communication.GetNetShareName, credential))
                {
                    CreateFileList(path, fileEnding);
                }
            }
            else
            {
                CreateFileList(path, fileEnding);
            }

            ShowView(ViewKeys.FileServiceFileSearch, new NavigationTicket());

            // The view is shown even when no file matched, and false is then returned with the
            // dialog still on screen.
            return Files.Count > 0;
        }

        private void CreateFileList(string path, string fileEnding)
        {
            // The suffix test ignores case, so "x.CSV" matches ".csv"; an empty fileEnding matches
            // every file.
            foreach (var file in _fileSystem.Directory.GetFiles(path).Where(file => file.EndsWith(fileEnding, StringComparison.OrdinalIgnoreCase)))
            {
                // Only the bare file name is kept; HandleCommand joins it back with _path when the
                // user accepts.
                var fileViewModel = new FileViewModel(System.IO.Path.GetFileName(file));
                // This subscription is how a selection change reaches IsNextButtonActivated and
                // IsAnyItemSelected.
                fileViewModel.PropertyChanged += OnFilePropertyChanged;
                Files.Add(fileViewModel);
            }
        }

        /// <summary>
        /// Hide the view that represents this ViewModel. Same as HideView(ViewKey), but instanciates a new Ticket.
        /// </summary>
        public void HideMessageBox()
        {
            // Hiding before the context was entered, or after it was left, is ignored rather than
            // treated as an error.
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

            HideView(ViewKeys.FileServiceFileSearch);
            LeaveContext();
        }

        private void HandleCommand(Workaction workaction)
        {
            // After the context is left the callback is null, so commands fired later do nothing.
            if (_hideCallback == null)
            {
                return;
            }

            string fileName = null;
            if (workaction == Workaction.Accept)
            {
                // Accept needs a selected file; with none selected the command is ignored and the
                // list stays shown, so a file can still be picked.
                if (!IsAnyItemSelected)
                {
                    return;
                }

                fileName = System.IO.Path.Combine(_path, Files.FirstOrDefault(file => file.IsSelected).Name);
            }

            // The callback runs before LeaveContext, so it still sees this view model's state
            // before ReleaseResources clears it.
            _hideCallback.Invoke(workaction, fileName, _fileServiceType, _credential);

            LeaveContext();
        }

        private void OnFilePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (!args.PropertyName.Equals("IsSelected"))
            {
                return;
            }

            var file = sender as FileViewModel;
            if (file != null)
            {
                // The button follows the last file whose selection changed, not whether any file
                // is selected; IsAnyItemSelected covers that.
                IsNextButtonActivated = file.IsSelected;
            }

            OnPropertyChanged("IsAnyItemSelected");
        }

        /// <summary>
        /// Shared by leaving the context and disposing; every step tolerates already-cleared
        /// fields, so running twice is harmless.
        /// </summary>
        private void ReleaseResources()
        {
            _dispatcher = null;
            _hideCallback = null;

            if (Files != null)
            {
                Files.Clear();
                Files.Dispose();
                Files = null;
            }

            _blockableBusinessWorker = null;
        }

        /// <summary>
        /// Release the managed resources.
        /// </summary>
        /// <param name="disposing">Indicates whether managed resources should be released. </param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes a second Dispose skip the release; the base class is still called
            // every time.
            if (disposing && !_disposed)
            {
                _disposed = true;

                ReleaseResources();
            }

            base.Dispose(disposing);
        }
    }
}
