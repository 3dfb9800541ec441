/*
 * Mirrors the state of a weighing item workflow GUI service into bindable properties and shows or
 * hides two child views, the guidance image and the guidance instruction. OnEnterContext resolves
 * a GUI worker and the service from the service locator, subscribes to WorkflowStateChanged,
 * copies the service state, marks the view model active and then syncs the child views. State
 * change events are dropped while disposed or inactive; otherwise they are moved onto the GUI
 * worker before properties and views are refreshed. OnLeaveContext clears the active flag and the
 * view bookkeeping and unsubscribes, and Dispose also unsubscribes. The three commands forward
 * straight to the service.
 */
using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View <see cref="NavigatableViewModel"/> of weighing item workflow guidance.
    /// </summary>
    public class WeighingItemWorkflowGuidanceViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Shared by all instances and handed to the base constructor; the static constructor fills
        /// it before any instance is created.
        /// </summary>
        private static readonly ITypeDescriptor<WeighingItemWorkflowGuidanceViewModel> TypeDescriptor =
            GetTypeDescriptor<WeighingItemWorkflowGuidanceViewModel>();

        #region Constructor

        static WeighingItemWorkflowGuidanceViewModel()
        {
            // Each bindable property is registered here by name together with its getter, so a new
            // public property also needs a mapping line here to be in the descriptor.
            TypeDescriptor.MapProperty(nameof(IsErrorState), vm => vm.IsErrorState);
            TypeDescriptor.MapProperty(nameof(ImagePath), vm => vm.ImagePath);
            TypeDescriptor.MapProperty(nameof(ImageText), vm => vm.ImageText);
            TypeDescriptor.MapProperty(nameof(ImageTitle), vm => vm.ImageTitle);
            TypeDescriptor.MapProperty(nameof(Instruction), vm => vm.Instruction);
            TypeDescriptor.MapProperty(nameof(InstructionComment), vm => vm.InstructionComment);
            TypeDescriptor.MapProperty(nameof(IsCancelWorkflowButtonVisible), vm => vm.IsCancelWorkflowButtonVisible);
            TypeDescriptor.MapProperty(nameof(IsRetryButtonVisible), vm => vm.IsRetryButtonVisible);
            TypeDescriptor.MapProperty(nameof(IsMoreButtonVisible), vm => vm.IsMoreButtonVisible);
            TypeDescriptor.MapProperty(nameof(CancelWorkflowCommand), vm => vm.CancelWorkflowCommand);
            TypeDescriptor.MapProperty(nameof(RetryCommand), vm => vm.RetryCommand);
            TypeDescriptor.MapProperty(nameof(MoreCommand), vm => vm.MoreCommand);
        }

        public WeighingItemWorkflowGuidanceViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The handlers use the service that is resolved in OnEnterContext and set to null on
            // leave, so these commands rely on being executed only between OnEnterContext and
            // OnLeaveContext.
            CancelWorkflowCommand = new RelayCommand(HandleCancelWorkflowCommand);
            RetryCommand = new RelayCommand(HandleRetryCommand);
            MoreCommand = new RelayCommand(HandleMoreCommand);
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            _weighingItemWorkflowGuiService = ServiceLocator.Default.GetInstance<IWeighingItemWorkflowGuiService>();
            // Subscribing comes before the first state copy, so a change made after the copy is
            // not lost once the view model is active.
            _weighingItemWorkflowGuiService.WorkflowStateChanged += OnWeighingItemWorkflowStateChanged;
            UpdateItemWorkflowProperties();
            // Set only after the first property copy, so the handler drops events raised in the
            // meantime; the next line then reads the service state directly and shows the matching
            // views.
            _isActive = true;
            UpdateVisibilitiesOfViews();
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Cleared first so that an event that is raised, or was queued on the GUI worker,
            // after this point returns early in the handler.
            _isActive = false;
            // Only the flags are reset here; HideView is not called for the child views.
            SetViewVisibilityFlagsToFalse();
            // Unsubscribes and sets the worker and service fields to null; a later Dispose finds
            // the service null and skips it.
            ReleaseResources();
        }

        #endregion

        #region Items

        /// <summary>
        /// Whether there is an error.
        /// </summary>
        public bool IsErrorState
        {
            get { return _isErrorState; }
            private set
            {
                // The equality guard raises a change notification only for a real change, so
                // repeating UpdateItemWorkflowProperties with unchanged service state raises none.
                if (_isErrorState == value) return;
                _isErrorState = value;
                OnPropertyChanged(nameof(IsErrorState));
            }
        }

        /// <summary>
        /// Path of item workflow guidance image.
        /// </summary>
        public string ImagePath
        {
            get { return _imagePath; }
            private set
            {
                // String == compares contents, so an equal string from the service raises no
                // notification even if it is a different instance.
                if (_imagePath == value) return;
                _imagePath = value;
                OnPropertyChanged(nameof(ImagePath));
            }
        }

        /// <summary>
        /// Title of item workflow guidance image.
        /// </summary>
        public string ImageTitle
        {
            get { return _imageTitle; }
            private set
            {
                if (_imageTitle == value) return;
                _imageTitle = value;
                OnPropertyChanged(nameof(ImageTitle));
            }
        }

        /// <summary>
        /// Text of item workflow guidance image.
        /// </summary>
        public string ImageText
        {
            get { return _imageText; }
            private set
            {
                if (_imageText == value) return;
                _imageText = value;
                OnPropertyChanged(nameof(ImageText));
            }
        }

        /// <summary>
        /// Text of item workflow guidance instruction.
        /// </summary>
        public string Instruction
        {
            get { return _instruction; }
            private set
            {
                if (_instruction == value) return;
                _instruction = value;
                OnPropertyChanged(nameof(Instruction));
            }
        }

        /// <summary>
        /// Comment of item workflow guidance instruction.
        /// </summary>
        public string InstructionComment
        {
            get { return _instructionComment; }
            private set
            {
                if (_instructionComment == value) return;
                _instructionComment = value;
                OnPropertyChanged(nameof(InstructionComment));
            }
        }

        /// <summary>
        /// Whether to show 'cancel workflow' button.
        /// </summary>
        public bool IsCancelWorkflowButtonVisible
        {
            get { return _isCancelWorkflowButtonVisible; }
            private set
            {
                if (_isCancelWorkflowButtonVisible == value) return;
                _isCancelWorkflowButtonVisible = value;
                OnPropertyChanged(nameof(IsCancelWorkflowButtonVisible));
            }
        }

        /// <summary>
        /// Whether to show 'retry' button.
        /// </summary>
        public bool IsRetryButtonVisible
        {
            get { return _isRetryButtonVisible; }
            private set
            {
                if (_isRetryButtonVisible == value) return;
                _isRetryButtonVisible = value;
                OnPropertyChanged(nameof(IsRetryButtonVisible));
            }
        }

        /// <summary>
        /// Whether to show 'more' button.
        /// </summary>
        public bool IsMoreButtonVisible
        {
            get { return _isMoreButtonVisible; }
            private set
            {
                if (_isMoreButtonVisible == value) return;
                _isMoreButtonVisible = value;
                OnPropertyChanged(nameof(IsMoreButtonVisible));
            }
        }

        /// <summary>
        /// Cancel workflow command.
        /// </summary>
        public ICommand CancelWorkflowCommand { get; private set; }

        /// <summary>
        /// Retry workflow command.
        /// </summary>
        public ICommand RetryCommand { get; private set; }

        /// <summary>
        /// Show more command.
        /// </summary>
        public ICommand MoreCommand { get; private set; }

        private void HandleCancelWorkflowCommand()
        {
            _weighingItemWorkflowGuiService.CancelWorkflow();
        }

        private void HandleRetryCommand()
        {
            _weighingItemWorkflowGuiService.Retry();
        }

        /// <summary>
        /// The 'more' button opens the service's antistatic actions popup; its visibility follows
        /// AreAntistaticActionsPossible.
        /// </summary>
        private void HandleMoreCommand()
        {
            _weighingItemWorkflowGuiService.ShowAntistaticActionsPopup();
        }
        #endregion

        #region Views

        /// <summary>
        /// Each call creates a new empty ticket; the flag is set after ShowView so it records what
        /// was last requested.
        /// </summary>
        private void ShowGuidanceImage()
        {
            NavigationTicket navigationTicket = new NavigationTicket();
            ShowView(ViewKeys.WeighingItemWorkflowGuidanceImage, navigationTicket);
            _isImageVisible = true;
        }

        private void ShowGuidanceInstruction()
        {
            NavigationTicket navigationTicket = new NavigationTicket();
            ShowView(ViewKeys.WeighingItemWorkflowGuidanceInstruction, navigationTicket);
            _isInstructionVisible = true;
        }

        /// <summary>
        /// Also called unconditionally when the workflow becomes unavailable, so HideView can run
        /// for a view that is already hidden.
        /// </summary>
        private void HideGuidanceImage()
        {
            HideView(ViewKeys.WeighingItemWorkflowGuidanceImage);
            _isImageVisible = false;
        }

        private void HideGuidanceInstruction()
        {
            HideView(ViewKeys.WeighingItemWorkflowGuidanceInstruction);
            _isInstructionVisible = false;
        }

        private void OnWeighingItemWorkflowStateChanged(object sender, EventArgs e)
        {
            // Events after disposal or outside the entered context are ignored; this check runs
            // before _guiWorker is touched, which matters because that field is null after leave.
            if ((_disposed) || (!_isActive))
            {
                return;
            }
            // Off the GUI thread the same call is queued on the worker and the method returns; the
            // queued call repeats the guards, so it is dropped if the context was left in between.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnWeighingItemWorkflowStateChanged(sender, e));
                return;
            }
            // Properties are refreshed before views, so bound values are current when a view is
            // shown.
            UpdateItemWorkflowProperties();
            UpdateVisibilitiesOfViews();
        }

        private void UpdateItemWorkflowProperties()
        {
            // Copies every value from the service; the setters raise notifications only for those
            // that changed.
            IsErrorState = _weighingItemWorkflowGuiService.IsErrorState;
            ImagePath = _weighingItemWorkflowGuiService.GuidanceImagePath;
            ImageTitle = _weighingItemWorkflowGuiService.GuidanceImageTitle;
            ImageText = _weighingItemWorkflowGuiService.GuidanceImageText;
            Instruction = _weighingItemWorkflowGuiService.GuidanceInstruction;
            InstructionComment = _weighingItemWorkflowGuiService.GuidanceInstructionComment;
            IsCancelWorkflowButtonVisible = _weighingItemWorkflowGuiService.IsCancelWorkflowPossible;
            IsRetryButtonVisible = _weighingItemWorkflowGuiService.IsRetryPossible;
            IsMoreButtonVisible = _weighingItemWorkflowGuiService.AreAntistaticActionsPossible;
        }

        private void UpdateVisibilitiesOfViews()
        {
            // With no workflow both views are hidden whatever content the service reports.
            if (!_weighingItemWorkflowGuiService.IsWorkflowAvailable)
            {
                HideGuidanceImage();
                HideGuidanceInstruction();
            }
            else
            {
                UpdateVisibilityOfImageView();
                UpdateVisibilityOfInstructionView();
            }
        }

        private void UpdateVisibilityOfImageView()
        {
            // The image view counts as available when any of path, title or text is non-empty; for
            // example, path null, title empty and text "Weigh" gives true, while all three null or
            // empty gives false.
            bool isGuidanceImageAvailable = !(string.IsNullOrEmpty(_weighingItemWorkflowGuiService.GuidanceImagePath) && string.IsNullOrEmpty(_weighingItemWorkflowGuiService.GuidanceImageTitle) && string.IsNullOrEmpty(_weighingItemWorkflowGuiService.GuidanceImageText));
            bool showImageView = isGuidanceImageAvailable;
            // ShowView or HideView is called only when the wanted state differs from the tracked
            // flag, so repeated events with unchanged content do not show the view again.
            if (_isImageVisible != showImageView)
            {
                if (showImageView)
                {
                    ShowGuidanceImage();
                }
                else
                {
                    HideGuidanceImage();
                }
            }
        }

        private void UpdateVisibilityOfInstructionView()
        {
            // Depends on the service flag rather than on whether the Instruction text is empty.
            bool isGuidanceInstructionAvailable = _weighingItemWorkflowGuiService.IsGuidanceInstructionAvailable;
            bool showInstructionView = isGuidanceInstructionAvailable;
            if (_isInstructionVisible != showInstructionView)
            {
                if (showInstructionView)
                {
                    ShowGuidanceInstruction();
                }
                else
                {
                    HideGuidanceInstruction();
                }
            }
        }

        /// <summary>
        /// Resets the tracking flags so the next activation compares against "hidden"; of the bound
        /// properties only IsCancelWorkflowButtonVisible is set here, raising its notification if
        /// it was true.
        /// </summary>
        private void SetViewVisibilityFlagsToFalse()
        {
            _isImageVisible = false;
            _isInstructionVisible = false;
            IsCancelWorkflowButtonVisible = false;
        }

        /// <summary>
        /// The _disposed guard makes the release run once; the base Dispose is called on every
        /// path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            _guiWorker = null;
            // ReleaseResources can run twice, on leave and on dispose, so the service may already
            // be null here.
            if (_weighingItemWorkflowGuiService != null)
            {
                _weighingItemWorkflowGuiService.WorkflowStateChanged -= OnWeighingItemWorkflowStateChanged;
                _weighingItemWorkflowGuiService = null;
            }
        }
        #endregion

        /// <summary>
        /// Volatile because the state change handler can read it on the thread that raises the
        /// event, not the GUI worker.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// True only between OnEnterContext and OnLeaveContext; the handler ignores events while it
        /// is false.
        /// </summary>
        private bool _isActive = false;

        private bool _isErrorState;
        private string _imagePath;
        private string _imageTitle;
        private string _imageText;
        private string _instruction;
        private string _instructionComment;
        /// <summary>
        /// Record which child views this view model last showed, so the Update methods can skip
        /// repeated ShowView or HideView calls.
        /// </summary>
        private bool _isImageVisible;
        private bool _isInstructionVisible;
        private bool _isCancelWorkflowButtonVisible;
        private bool _isRetryButtonVisible;
        private bool _isMoreButtonVisible;

        /// <summary>
        /// Assigned in OnEnterContext and set to null in ReleaseResources; the command handlers and
        /// the state change handler use these fields.
        /// </summary>
        private IWorker _guiWorker;
        private IWeighingItemWorkflowGuiService _weighingItemWorkflowGuiService;
    }
}
