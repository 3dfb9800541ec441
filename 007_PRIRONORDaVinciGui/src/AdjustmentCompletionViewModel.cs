/*
 * Drives the screen shown once an adjustment has finished: it shows the result summary and then
 * lets the operator confirm, print the protocol, block, or move to a retry/abort choice. On
 * entering the context it takes a snapshot of the adjustment currently executing from
 * IAdjustmentService and builds a fresh AdjustmentDataViewModel from it. The outcome properties
 * read that snapshot to decide which buttons are shown. The Next and Back commands switch between
 * the data view and the selection view and update IsSummaryVisible. The confirm handler reads
 * IsSummaryVisible to tell whether the operator is confirming the summary or picking a stop
 * action. Leaving the context or disposing clears the snapshot and the data view model.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class AdjustmentCompletionViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Shared binding metadata for every instance; the static constructor fills it in before
        /// any instance passes it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<AdjustmentCompletionViewModel> TypeDescriptor;

        private AdjustmentDataViewModel _adjustmentDataViewModel;
        private volatile bool _disposed;
        private bool _isSummaryVisible;
        private bool _isConfirmationPossible;
        private bool _isAbortAdjustmentChecked;
        private bool _isForceRetryAdjustmentChecked;
        private bool _isRetryAdjustmentChecked;
        /// <summary>
        /// Snapshot taken in OnEnterContext and cleared in ReleaseResources; null means no
        /// adjustment was running, and every outcome property checks for that case.
        /// </summary>
        private BaseAdjustment _adjustmentInExecution;

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static AdjustmentCompletionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<AdjustmentCompletionViewModel>();

            // AdjustmentDataViewModel is the only property mapped here; the other bound properties
            // raise changes through OnPropertyChanged instead.
            TypeDescriptor.MapProperty(nameof(AdjustmentDataViewModel), vm => vm.AdjustmentDataViewModel);
        }

        public AdjustmentCompletionViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            PrintCommand = new RelayCommand(HandlePrintCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
            NextCommand = new RelayCommand(HandleNextCommand);
            BlockCommand = new RelayCommand(HandleBlockCommand);
            BackCommand = new RelayCommand(HandleBackCommand);
        }

        public ICommand PrintCommand { get; private set; }

        public ICommand ConfirmCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand BlockCommand { get; private set; }

        public AdjustmentDataViewModel AdjustmentDataViewModel
        {
            get { return _adjustmentDataViewModel; }
            private set
            {
                // The reference check avoids a change notification when the same instance, or null
                // twice, is assigned, for example when ReleaseResources runs more than once.
                if (ReferenceEquals(_adjustmentDataViewModel, value))
                {
                    return;
                }

                _adjustmentDataViewModel = value;
                OnPropertyChanged(nameof(AdjustmentDataViewModel));
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public string Title
        {
            get {
                var message = "---";
                // Asks the service on every read rather than using _adjustmentInExecution, so the
                // title still resolves after ReleaseResources has cleared the snapshot.
                var adjustment = ServiceLocator.Default.GetInstance<IAdjustmentService>().AdjustmentInExecution;
                if (adjustment == null)
                {
                    return message;
                }
                // Any adjustment type not listed below keeps the "---" placeholder.
                switch (adjustment.AdjustmentType)
                {
                    case Base.AdjustmentType.External:
                        message = LocalizationHelper.Translate("{ExternalAdjustmentCompletionTitle}");
                        break;
                    case Base.AdjustmentType.Internal:
                        message = LocalizationHelper.Translate("{InternalAdjustmentCompletionTitle}");
                        break;
                    case Base.AdjustmentType.Service:
                        // Service adjustments have no fixed title; the translated name of their
                        // method is used instead.
                        message = ValueTranslator.TranslateEnum(adjustment.Method);
                        break;
                }

                return message;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool IsAdjustmentFailedAndBlockingEnabled
        {
            get
            {
                // Service adjustments never offer blocking, whatever their result.
                if (_adjustmentInExecution == null || _adjustmentInExecution.AdjustmentType == AdjustmentType.Service)
                {
                    return false;
                }

                // True only when the configuration asks to block on error and the summarised
                // result is Failed.
                return _adjustmentInExecution.AdjustmentConfiguration.BlockOnError &&
                       BaseAdjustment.GetAdjustmentOutcomeSummary(_adjustmentInExecution.ResultData.Result) ==
                       AdjustmentOutcome.Failed;
            }
        }

        public bool IsAsFoundTestSuppressible
        {
            get
            {
                // True only when the as-found test is both enabled and failed.
                return _adjustmentDataViewModel.IsAsFoundTestEnabled && _adjustmentDataViewModel.IsAsFoundTestFailed;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool IsNextButtonVisible
        {
            get
            {
                // Like blocking, the Next button is never shown for service adjustments or when no
                // adjustment is running.
                if (_adjustmentInExecution == null || _adjustmentInExecution.AdjustmentType == AdjustmentType.Service)
                {
                    return false;
                }

                // Shown only for a failed adjustment that does not block on error, so the operator
                // can go on to the retry/abort choice.
                return _adjustmentInExecution.BlockOnError == false &&
                       BaseAdjustment.GetAdjustmentOutcomeSummary(_adjustmentInExecution.ResultData.Result) ==
                       AdjustmentOutcome.Failed;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool IsAdjustmentSucceeded
        {
            get
            {
                // Having no adjustment counts as success; any summary other than Failed also
                // counts as success.
                return _adjustmentInExecution == null ||
                       BaseAdjustment.GetAdjustmentOutcomeSummary(_adjustmentInExecution.ResultData.Result) !=
                       AdjustmentOutcome.Failed;
            }
        }

        public bool IsServiceAdjustment
        {
            get { return _adjustmentInExecution != null && _adjustmentInExecution.AdjustmentType == AdjustmentType.Service; }
        }

        public bool IsSummaryVisible
        {
            get { return _isSummaryVisible; }
            set
            {
                if (_isSummaryVisible == value)
                {
                    return;
                }

                _isSummaryVisible = value;
                OnPropertyChanged(nameof(IsSummaryVisible));
            }
        }

        public bool IsConfirmationPossible
        {
            get { return _isConfirmationPossible; }
            set
            {
                if (_isConfirmationPossible == value)
                {
                    return;
                }

                _isConfirmationPossible = value;
                OnPropertyChanged(nameof(IsConfirmationPossible));
            }
        }

        public bool IsRetryAdjustmentChecked
        {
            get { return _isRetryAdjustmentChecked; }
            set
            {
                if (_isRetryAdjustmentChecked == value)
                {
                    return;
                }

                _isRetryAdjustmentChecked = value;
                OnPropertyChanged(nameof(IsRetryAdjustmentChecked));
            }
        }

        public bool IsForceRetryAdjustmentChecked
        {
            get { return _isForceRetryAdjustmentChecked; }
            set
            {
                if (_isForceRetryAdjustmentChecked == value)
                {
                    return;
                }

                _isForceRetryAdjustmentChecked = value;
                OnPropertyChanged(nameof(IsForceRetryAdjustmentChecked));
            }
        }

        public bool IsAbortAdjustmentChecked
        {
            get { return _isAbortAdjustmentChecked; }
            set
            {
                if (_isAbortAdjustmentChecked == value)
                {
                    return;
                }

                _isAbortAdjustmentChecked = value;
                OnPropertyChanged(nameof(IsAbortAdjustmentChecked));
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            AdjustmentDataViewModel = new AdjustmentDataViewModel();
            _adjustmentInExecution = ServiceLocator.Default.GetInstance<IAdjustmentService>().AdjustmentInExecution;
            // Service operation mode lets the operator confirm even a failed adjustment.
            var isServiceMode = ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState ==
                                OperationState.Service;
            // False only in one case: normal operation, with an internal adjustment that failed.
            // Example: a failed internal adjustment outside service mode gives false, so the
            // operator has to use Next, which sets it to true again.
            IsConfirmationPossible = isServiceMode || IsAdjustmentSucceeded || _adjustmentInExecution == null ||
                                      _adjustmentInExecution.AdjustmentType != AdjustmentType.Internal;
            IsSummaryVisible = true;
            // Retry is the default choice for when the selection view is opened.
            IsRetryAdjustmentChecked = true;
            IsForceRetryAdjustmentChecked = false;
            IsAbortAdjustmentChecked = false;
            
            // With no running adjustment the data view model stays empty.
            if (_adjustmentInExecution != null)
            {
                AdjustmentDataViewModel.Update(_adjustmentInExecution, true);
            }

            ShowView(ViewKeys.AdjustmentCompletion, navigationTicket);
            ShowView(ViewKeys.AdjustmentData, navigationTicket);
            
            // These properties have no setters of their own, so bindings are refreshed here once
            // the snapshot and view state are in place.
            OnPropertyChanged("IsNextButtonVisible");
            OnPropertyChanged("IsBlockButtonVisible");
            OnPropertyChanged("IsAdjustmentFailedAndBlockingEnabled");
            OnPropertyChanged("Title");
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideView(ViewKeys.AdjustmentData);
            HideView(ViewKeys.AdjustmentSelection);
            HideView(ViewKeys.AdjustmentCompletion);

            // Clears the snapshot and disposes the data view model; the next OnEnterContext
            // rebuilds both.
            ReleaseResources();
        }

        private void HandlePrintCommand()
        {
            var adjustmentGuiService = ServiceLocator.Default.GetInstance<IAdjustmentGuiService>();
            adjustmentGuiService.PrintProtocol();
        }

        private void HandleNextCommand()
        {
            // Moves from the result summary to the retry/abort selection; HandleConfirmCommand
            // reads the hidden summary as meaning a stop action is being chosen.
            HideView(ViewKeys.AdjustmentData);
            ShowView(ViewKeys.AdjustmentSelection, new NavigationTicket());

            IsSummaryVisible = false;
            IsConfirmationPossible = true;
        }

        /// <summary>
        /// Reverses HandleNextCommand; confirmation is disabled again until the operator goes
        /// forward once more.
        /// </summary>
        private void HandleBackCommand()
        {
            HideView(ViewKeys.AdjustmentSelection);
            ShowView(ViewKeys.AdjustmentData, new NavigationTicket());

            IsSummaryVisible = true;
            IsConfirmationPossible = false;
        }

        private void HandleBlockCommand()
        {
            // The context is left before the service is asked to stop with the Block action.
            LeaveContext();
            var adjustmentGuiService = ServiceLocator.Default.GetInstance<IAdjustmentGuiService>();
            adjustmentGuiService.Stop(AdjustmentStopAction.Block);
        }

        private void HandleConfirmCommand()
        {
            var adjustmentGuiService = ServiceLocator.Default.GetInstance<IAdjustmentGuiService>();
            // A hidden summary means the selection view is active, so the checked option decides
            // the stop action.
            if (IsSummaryVisible == false)
            {
                // The options are checked in order Retry, force retry, abort; if none is checked,
                // nothing happens.
                if (IsRetryAdjustmentChecked)
                {
                    adjustmentGuiService.Stop(AdjustmentStopAction.Retry);
                }
                else if (IsForceRetryAdjustmentChecked)
                {
                    adjustmentGuiService.Stop(AdjustmentStopAction.RetryEnforced);
                }
                else if (IsAbortAdjustmentChecked)
                {
                    // Only abort leaves this context; the two retry actions stop the adjustment
                    // while staying on this screen.
                    LeaveContext();
                    adjustmentGuiService.Stop(AdjustmentStopAction.None);
                }
            }
            else
            {
                // Confirming the summary ends the adjustment with no further action.
                LeaveContext();
                adjustmentGuiService.Stop(AdjustmentStopAction.None);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes sure resources are released only once, even if Dispose is
            // called again.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            // The null check lets this run safely both from OnLeaveContext and later from Dispose.
            if (AdjustmentDataViewModel != null)
            {
                AdjustmentDataViewModel.Dispose();
                AdjustmentDataViewModel = null;
            }
            _adjustmentInExecution = null;
        }
    }
}
