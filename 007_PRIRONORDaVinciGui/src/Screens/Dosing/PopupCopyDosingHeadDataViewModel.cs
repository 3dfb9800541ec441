/*
 * Runs a popup that copies a dosing head's substance and algorithm settings onto another head of
 * the same type. On entry it reads the prioritized head's data asynchronously and keeps it as the
 * source. It then waits for the prioritized-head-changed event. When a head of the matching type
 * arrives, it reads that head, rejects it if it is the source head, merges the source values into
 * the target data and writes the result back. Each async callback reports progress through
 * SetViewState, which runs on the GUI worker and turns on one bool flag for the view to bind to.
 * Leaving the context unsubscribes from the event and clears every flag.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.Printing;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using Stateless;

#endregion

namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
    /// <summary>
    /// View model for the copy popup. Its state lives in the bool flags and the source data fields,
    /// which survive repeated copies until the context is left.
    /// </summary>
    public class PopupCopyDosingHeadDataViewModel : NavigatableViewModel
    {

        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
        private readonly IDosingHeadDataGuiService _dosingHeadDataGuiService;
        private readonly IManageDosingHeadDataGuiService _manageDosingHeadDataGuiService;
        /// <summary>
        /// Worker used by SetViewState and SetWrongHeadTypeText. Async read and write callbacks
        /// change bound properties only through this worker.
        /// </summary>
        private readonly IWorker _guiWorker;

        /// <summary>
        /// Internal states of the copy flow. SetViewState maps each value to one bool flag, and
        /// ReadingHeadData and WritingHeadData both map to IsReadingWritingState.
        /// </summary>
        private enum ViewState
        {
            ReadingHeadData,
            WritingHeadData,
            ReadingHeadDataFailed,
            WaitForTargetHead,
            SameHeadAttached,
            WrongHeadTypeAttached,
            CancelCopying,
            CopyFinished,
            ReadWriteError
        }

        /// <summary>
        /// Type of the source head, set in OnEnterContext. The event handler only accepts heads of
        /// this type as copy targets; any other type gives WrongHeadTypeAttached.
        /// </summary>
        private DosingHeadType _targetHeadType;
        /// <summary>
        /// Source data filled by the read in OnEnterContext: only the powder group or only the
        /// liquid group is set, depending on the source head type. The production data is later
        /// replaced by the target's after each successful write.
        /// </summary>
        private DosingHeadProductionData _sourcePowderProductionData;
        private PowderDosingHeadSubstanceData _sourcePowderSubstanceData;
        private PowderAlgorithmParameterData _sourcePowderAlgoData;
        private DosingHeadProductionData _sourceLiquidProductionData;
        private LiquidDosingHeadSubstanceData _sourceLiquidSubstanceData;
        private LiquidAlgorithmParameterData _sourceLiquidAlgoData;

        /// <summary>
        /// Backing fields for the bindable state flags. SetViewState and
        /// ResetAllViewStateRelatedProperties only change them through their property setters, so
        /// change notifications fire.
        /// </summary>
        private bool _isWaitForTargetHeadState;
        private bool _isCancelCopyingState;
        private bool _isReadingWritingState;
        private bool _isCopyFinishedState;
        private bool _isSameTargetHeadState;
        private bool _isWrongHeadTypeState;
        private bool _isReadWriteErrorState;
        private bool _isDosingModuleUsed;
        private bool _isEasyScanUsed;
        private string _wrongHeadTypeText;
        /// <summary>
        /// Id of the head taken from the latest accepted head-changed event. The async read and
        /// write callbacks use this field, so a newer event replaces it for any copy still in
        /// progress.
        /// </summary>
        private Guid _headId;
        private bool _isReadingHeadDataFailedState;

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(Screens.Dosing.PopupEditDosingHeadDataViewModel));

        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<Screens.Dosing.PopupCopyDosingHeadDataViewModel> TypeDescriptor = GetTypeDescriptor<PopupCopyDosingHeadDataViewModel>();

        /// <summary>
        /// Registers each bindable property with the type descriptor. The string names must match
        /// the names raised in OnPropertyChanged, or the view will not see the updates.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PopupCopyDosingHeadDataViewModel()
        {
            TypeDescriptor.MapProperty("IsWaitForTargetHeadState", vm => vm.IsWaitForTargetHeadState);
            TypeDescriptor.MapProperty("IsCancelCopyingState", vm => vm.IsCancelCopyingState);
            TypeDescriptor.MapProperty("IsReadingWritingState", vm => vm.IsReadingWritingState);
            TypeDescriptor.MapProperty("IsReadingHeadDataFailedState", vm => vm.IsReadingHeadDataFailedState);
            TypeDescriptor.MapProperty("IsCopyFinishedState", vm => vm.IsCopyFinishedState);
            TypeDescriptor.MapProperty("IsReadWriteErrorState", vm => vm.IsReadWriteErrorState);
            TypeDescriptor.MapProperty("IsHeadErrorState", vm => vm.IsHeadErrorState);
            TypeDescriptor.MapProperty("IsSameTargetHeadState", vm => vm.IsSameTargetHeadState);
            TypeDescriptor.MapProperty("IsWrongHeadTypeState", vm => vm.IsWrongHeadTypeState);
            TypeDescriptor.MapProperty("WrongHeadTypeText", vm => vm.WrongHeadTypeText);
            TypeDescriptor.MapProperty("IsDosingModuleUsed", vm => vm.IsDosingModuleUsed);
            TypeDescriptor.MapProperty("IsEasyScanUsed", vm => vm.IsEasyScanUsed);
            TypeDescriptor.MapProperty("BackToManageViewCommand", vm => vm.BackToManageViewCommand);
            TypeDescriptor.MapProperty("CancelCopyingCommand", vm => vm.CancelCopyingCommand);
            TypeDescriptor.MapProperty("NoCancelCommand", vm => vm.NoCancelCommand);
            TypeDescriptor.MapProperty("CopyAgainCommand", vm => vm.CopyAgainCommand);
            TypeDescriptor.MapProperty("EditHeadDataCommand", vm => vm.EditHeadDataCommand);
            TypeDescriptor.MapProperty("PrintHeadDataCommand", vm => vm.PrintHeadDataCommand);
            TypeDescriptor.MapProperty("ErrorCancelCommand", vm => vm.ErrorCancelCommand);
        }

        /// <summary>
        /// Throws through ParameterHelper if any service or the worker is null. The seven commands
        /// are built here once and stay for the life of the instance.
        /// </summary>
        public PopupCopyDosingHeadDataViewModel(IContext context, INavigationRoot navigationRoot, IDosingHeadConfigurationService dosingHeadConfigurationService, IDosingHeadDataGuiService dosingHeadDataGuiService, IManageDosingHeadDataGuiService manageDosingHeadDataGuiService, IWorker guiWorker) : base(TypeDescriptor, context, navigationRoot)
        {
            _dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
            _dosingHeadDataGuiService = ParameterHelper.ThrowIfNull(dosingHeadDataGuiService, "dosingHeadDataGuiService");
            _manageDosingHeadDataGuiService = ParameterHelper.ThrowIfNull(manageDosingHeadDataGuiService, "manageDosingHeadDataGuiService");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");

            BackToManageViewCommand = new RelayCommand(HandleBackToManageViewCommand);
            CancelCopyingCommand = new RelayCommand(HandleCancelCopyingCommand);
            NoCancelCommand = new RelayCommand(HandleNoCancelCommand);
            CopyAgainCommand = new RelayCommand(HandleCopyAgainCommand);
            EditHeadDataCommand = new RelayCommand(HandleEditHeadDataCommand);
            PrintHeadDataCommand = new RelayCommand(HandlePrintHeadDataCommand);
            ErrorCancelCommand = new RelayCommand(HandleErrorAction);
        }

        public ICommand BackToManageViewCommand { get; private set; }

        public ICommand CancelCopyingCommand { get; private set; }

        public ICommand NoCancelCommand { get; private set; }

        public ICommand CopyAgainCommand { get; private set; }

        public ICommand EditHeadDataCommand { get; private set; }

        public ICommand PrintHeadDataCommand { get; private set; }

        public ICommand ErrorCancelCommand { get; private set; }

        /// <summary>
        /// Set in OnEnterContext without change notification. Both are false when there is no
        /// prioritized head or its type is neither powder nor liquid.
        /// </summary>
        public bool IsPowderHead { get; private set; }

        public bool IsLiquidHead { get; private set; }

        /// <summary>
        /// This setter and the other flag setters raise PropertyChanged only when the value really
        /// changes.
        /// </summary>
        public bool IsWaitForTargetHeadState
        {
            get { return _isWaitForTargetHeadState; }
            set
            {
                if (_isWaitForTargetHeadState != value)
                {
                    _isWaitForTargetHeadState = value;
                    OnPropertyChanged("IsWaitForTargetHeadState");
                }
            }
        }

        public bool IsCancelCopyingState
        {
            get { return _isCancelCopyingState; }
            set
            {
                if (_isCancelCopyingState != value)
                {
                    _isCancelCopyingState = value;
                    OnPropertyChanged("IsCancelCopyingState");
                }
            }
        }

        public bool IsReadingWritingState
        {
            get { return _isReadingWritingState; }
            set
            {
                if (_isReadingWritingState != value)
                {
                    _isReadingWritingState = value;
                    OnPropertyChanged("IsReadingWritingState");
                }
            }
        }

        public bool IsReadingHeadDataFailedState
        {
            get { return _isReadingHeadDataFailedState; }
            set
            {
                if (_isReadingHeadDataFailedState != value)
                {
                    _isReadingHeadDataFailedState = value;
                    OnPropertyChanged("IsReadingHeadDataFailedState");
                }
            }
        }

        public bool IsCopyFinishedState
        {
            get { return _isCopyFinishedState; }
            set
            {
                if (_isCopyFinishedState != value)
                {
                    _isCopyFinishedState = value;
                    OnPropertyChanged("IsCopyFinishedState");
                }
            }
        }

        /// <summary>
        /// Derived flag with no backing field. Each of the three setters it depends on also raises
        /// its change, so a binding to it stays current.
        /// </summary>
        public bool IsHeadErrorState
        {
            get { return (IsReadWriteErrorState || IsSameTargetHeadState || IsWrongHeadTypeState); }
        }

        public bool IsReadWriteErrorState
        {
            get { return _isReadWriteErrorState; }
            set
            {
                if (_isReadWriteErrorState != value)
                {
                    _isReadWriteErrorState = value;
                    OnPropertyChanged("IsReadWriteErrorState");
                    OnPropertyChanged("IsHeadErrorState");
                }
            }
        }

        public bool IsSameTargetHeadState
        {
            get { return _isSameTargetHeadState; }
            set
            {
                if (_isSameTargetHeadState != value)
                {
                    _isSameTargetHeadState = value;
                    OnPropertyChanged("IsSameTargetHeadState");
                    OnPropertyChanged("IsHeadErrorState");
                }
            }
        }

        public bool IsWrongHeadTypeState
        {
            get { return _isWrongHeadTypeState; }
            set
            {
                if (_isWrongHeadTypeState != value)
                {
                    _isWrongHeadTypeState = value;
                    OnPropertyChanged("IsWrongHeadTypeState");
                    OnPropertyChanged("IsHeadErrorState");
                }
            }
        }

        public string WrongHeadTypeText
        {
            get { return _wrongHeadTypeText; }
            set
            {
                if (_wrongHeadTypeText != value)
                {
                    _wrongHeadTypeText = value;
                    OnPropertyChanged("WrongHeadTypeText");
                }
            }
        }

        /// <summary>
        /// Private setter, set only from SetDosingHeadAttachedProperties and the reset.
        /// SetWrongHeadTypeText uses it to choose between the dosing-module text and the
        /// external-reader text.
        /// </summary>
        public bool IsDosingModuleUsed
        {
            get { return _isDosingModuleUsed; }
            private set
            {
                if (_isDosingModuleUsed != value)
                {
                    _isDosingModuleUsed = value;
                    OnPropertyChanged("IsDosingModuleUsed");
                }
            }
        }

        public bool IsEasyScanUsed
        {
            get { return _isEasyScanUsed; }
            private set
            {
                if (_isEasyScanUsed != value)
                {
                    _isEasyScanUsed = value;
                    OnPropertyChanged("IsEasyScanUsed");
                }
            }
        }

        /// <summary>
        /// Location flags are set first because SetWrongHeadTypeText reads IsDosingModuleUsed later
        /// on. The source read runs asynchronously: the view shows ReadingHeadData until the
        /// callback moves it to WaitForTargetHead, or to ReadingHeadDataFailed on a Spectra error.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            SetDosingHeadAttachedProperties();

            DosingHeadDescriptor preioriziedDosingHead = _manageDosingHeadDataGuiService.PrioritizedDosingHead;

            // Example: with no prioritized head, both flags are false and the last branch sets
            // ReadingHeadDataFailed without starting a read.
            IsPowderHead = preioriziedDosingHead != null && preioriziedDosingHead.DosingHeadType == DosingHeadType.Powder;
            IsLiquidHead = preioriziedDosingHead != null && preioriziedDosingHead.DosingHeadType == DosingHeadType.Liquid;

            if (IsPowderHead)
            {
                SetViewState(ViewState.ReadingHeadData);

                _targetHeadType = DosingHeadType.Powder;
                // The completed result holds production, substance and algorithm data. All three
                // are stored as the source that later copies merge from.
                _dosingHeadConfigurationService.ReadPowderDosingHeadDataForViewing(preioriziedDosingHead.HeadId, readPowderDosingHeadDataResult =>
                {
                    readPowderDosingHeadDataResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            _sourcePowderProductionData = completedResult.Result.ProductionData;
                            _sourcePowderSubstanceData = completedResult.Result.SubstanceData;
                            _sourcePowderAlgoData = completedResult.Result.AlgorithmParameterData;
                            SetViewState(ViewState.WaitForTargetHead);
                        },
                        failedResult => HandleHeadDataReadWriteError(failedResult,
                                                                     "ReadPowderDosingHeadDataForViewing",
                                                                     ViewState.ReadingHeadDataFailed));
                });
            }
            else if (IsLiquidHead)
            {
                SetViewState(ViewState.ReadingHeadData);

                _targetHeadType = DosingHeadType.Liquid;
                _dosingHeadConfigurationService.ReadLiquidDosingHeadDataForViewing(preioriziedDosingHead.HeadId, readLiquidDosingHeadDataResult =>
                {
                    readLiquidDosingHeadDataResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            _sourceLiquidProductionData = completedResult.Result.ProductionData;
                            _sourceLiquidSubstanceData = completedResult.Result.SubstanceData;
                            _sourceLiquidAlgoData = completedResult.Result.AlgorithmParameterData;
                            SetViewState(ViewState.WaitForTargetHead);
                        },
                        failedResult => HandleHeadDataReadWriteError(failedResult,
                                                                     "ReadLiquidDosingHeadDataForViewing",
                                                                     ViewState.ReadingHeadDataFailed));
                });
            }
            else
            {
                // With no usable source head the popup still opens, shows the failed state and
                // stays there, since the event handler ignores events while this state is set.
                SetViewState(ViewState.ReadingHeadDataFailed);
            }

            // The scope key chooses which view is shown. In any scope other than these two, no
            // view is shown.
            if (ScopeKey == ScopeKeys.Dialog)
            {
                ShowView(ViewKeys.PopupCopyHeadData, navigationTicket);
            }
            else if (ScopeKey == ScopeKeys.LabXDialog)
            {
                ShowView(ViewKeys.LabXPopupCopyHeadData, navigationTicket);
            }

            // The subscription is made last, after the source read has started. Head changes are
            // handled from here on, even if the source read has not finished yet.
            _manageDosingHeadDataGuiService.PrioritizedDosingHeadChanged += OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged;
        }

        /// <summary>
        /// Rethrows the exception stored in the result so it can be filtered by type. A
        /// SpectraException is logged, except for cancellation, and switches to the given state.
        /// Any other exception type is not caught here and propagates out of the callback.
        /// </summary>
        private void HandleHeadDataReadWriteError(AsyncResult notCompletedResult, string failedCall, ViewState viewState)
        {
            try
            {
                notCompletedResult.RethrowException();
            }
            catch (PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraException)
            {
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.Warn(StringHelper.Format("{0} failed", failedCall), notCompletedResult.Exception);
                }

                SetViewState(viewState);
                return;
            }
        }

        /// <summary>
        /// Unsubscribes first so that no further head change starts a read or write. It then clears
        /// all flags and hides the view that matches the scope key.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            _manageDosingHeadDataGuiService.PrioritizedDosingHeadChanged -= OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged;

            ResetAllViewStateRelatedProperties();

            if (ScopeKey == ScopeKeys.Dialog)
            {
                HideView(ViewKeys.PopupCopyHeadData, navigationTicket);
            }
            else if (ScopeKey == ScopeKeys.LabXDialog)
            {
                HideView(ViewKeys.LabXPopupCopyHeadData, navigationTicket);
            }
        }

        /// <summary>
        /// Runs on the GUI worker. It first sets all eight state flags to false and then sets the
        /// one that matches viewState, so the view never shows two states at once. Example: calling
        /// it with WaitForTargetHead while already in that state sets the flag false and then true,
        /// which raises two notifications.
        /// </summary>
        private void SetViewState(ViewState viewState)
        {
            _guiWorker.DoTask(() =>
                {
                    IsWaitForTargetHeadState = false;
                    IsReadingWritingState = false;
                    IsReadingHeadDataFailedState = false;
                    IsCancelCopyingState = false;
                    IsCopyFinishedState = false;
                    IsReadWriteErrorState = false;

                    IsWrongHeadTypeState = false;
                    IsSameTargetHeadState = false;

                    switch (viewState)
                    {
                        case ViewState.ReadingHeadData:
                        case ViewState.WritingHeadData:
                            IsReadingWritingState = true;
                            break;
                        case ViewState.ReadingHeadDataFailed:
                            IsReadingHeadDataFailedState = true;
                            break;
                        case ViewState.WaitForTargetHead:
                            IsWaitForTargetHeadState = true;
                            break;
                        case ViewState.SameHeadAttached:
                            IsSameTargetHeadState = true;
                            break;
                        case ViewState.WrongHeadTypeAttached:
                            IsWrongHeadTypeState = true;
                            break;
                        case ViewState.CancelCopying:
                            IsCancelCopyingState = true;
                            break;
                        case ViewState.CopyFinished:
                            IsCopyFinishedState = true;
                            break;
                        case ViewState.ReadWriteError:
                            IsReadWriteErrorState = true;
                            break;
                        default:
                            // Every declared ViewState value has a case, so only a value cast from
                            // outside the enum reaches this line.
                            throw new InvalidOperationException("Unknown viewState: " + viewState);
                    }
                });
        }

        /// <summary>
        /// Reacts to a newly prioritized head. A matching type starts a read of that head followed
        /// by a copy, and any other type shows the wrong-type hint.
        /// </summary>
        private void OnManageDosingHeadDataGuiServicePrioritizedDosingHeadChanged(object sender, PrioritizedDosingHeadChangedEventArgs args)
        {
            //dont read haeddata again if an error is occured
            if (IsReadingHeadDataFailedState)
            {
                return;
            }

            // An event that carries no head type is ignored, and the current state stays as it is.
            if (!args.HeadType.HasValue)
            {
                return;
            }

            _headId = args.HeadId;

            // Example: the source is powder and a liquid head is attached, so the state becomes
            // WrongHeadTypeAttached and the liquid hint text is chosen.
            if (args.HeadType.Value == _targetHeadType)
            {
                SetViewState(ViewState.ReadingHeadData);
                if (_targetHeadType == DosingHeadType.Powder)
                {
                    // In the powder path the algorithm parameters passed on are the service's
                    // DefaultPowderAlgorithmParameter, not the target's read data.
                    // CopyPowderHeadData sets the two tapping values on that object before
                    // writing.
                    _dosingHeadConfigurationService.ReadPowderDosingHeadDataForCopying(_headId, readPowderDosingHeadDataResult =>
                    {
                        readPowderDosingHeadDataResult.HandleWithNotCompleted(
                            completedResult =>
                            {
                                CopyPowderHeadData(_headId,
                                                   _sourcePowderProductionData,
                                                   completedResult.Result.ProductionData,
                                                   _sourcePowderSubstanceData,
                                                   completedResult.Result.SubstanceData,
                                                   _sourcePowderAlgoData,
                                                   _dosingHeadConfigurationService.DefaultPowderAlgorithmParameter);
                            },
                            failedResult => HandleHeadDataReadWriteError(
                                                 failedResult,
                                                 "ReadPowderDosingHeadDataForCopying",
                                                 ViewState.ReadWriteError));
                    });
                }
                else
                {
                    // In the liquid path the target's own algorithm data from this read is passed
                    // on, and CopyLiquidHeadData changes only its pump pressure.
                    _dosingHeadConfigurationService.ReadLiquidDosingHeadDataForViewing(_headId, readLiquidDosingHeadDataResult =>
                    {
                        readLiquidDosingHeadDataResult.HandleWithNotCompleted(
                            completedResult =>
                            {
                                CopyLiquidHeadData(_headId,
                                                   _sourceLiquidProductionData,
                                                   completedResult.Result.ProductionData,
                                                   _sourceLiquidSubstanceData,
                                                   completedResult.Result.SubstanceData,
                                                   _sourceLiquidAlgoData,
                                                   completedResult.Result.AlgorithmParameterData);
                            },
                            failedResult => HandleHeadDataReadWriteError(
                                                 failedResult,
                                                 "ReadLiquidDosingHeadDataForCopying",
                                                 ViewState.ReadWriteError));
                    });
                }
            }
            else
            {
                // Both calls queue work on the GUI worker, so the state flag changes before the
                // hint text does.
                SetViewState(ViewState.WrongHeadTypeAttached);
                SetWrongHeadTypeText();
            }
        }

        /// <summary>
        /// Chooses one of six hint texts from the current prioritized head's type and from whether
        /// the head sits in the dosing module. If it does not, the external-reader variant is used.
        /// The type is read on the worker, at the time the task runs.
        /// </summary>
        private void SetWrongHeadTypeText()
        {
            _guiWorker.DoTask(() =>
                {
                    DosingHeadType prioritizedDosingHeadType = _manageDosingHeadDataGuiService.PrioritizedDosingHead.DosingHeadType;

                    if (prioritizedDosingHeadType == DosingHeadType.Powder)
                    {
                        if (IsDosingModuleUsed)
                        {
                            WrongHeadTypeText = LocalizationHelper.Translate("{CopyDosingHeadInvalidPowderHeadTypeHintLabel}");
                        }
                        else
                        {
                            WrongHeadTypeText = LocalizationHelper.Translate("{CopyDosingHeadInvalidPowderHeadTypeOnExternalReaderHintLabel}");
                        }
                    }
                    else if (prioritizedDosingHeadType == DosingHeadType.Liquid)
                    {
                        if (IsDosingModuleUsed)
                        {
                            WrongHeadTypeText = LocalizationHelper.Translate("{CopyDosingHeadInvalidLiquidHeadTypeHintLabel}");
                        }
                        else
                        {
                            WrongHeadTypeText = LocalizationHelper.Translate("{CopyDosingHeadInvalidLiquidHeadTypeOnExternalReaderHintLabel}");
                        }
                    }
                    else
                    {
                        if (IsDosingModuleUsed)
                        {
                            WrongHeadTypeText = LocalizationHelper.Translate("{CopyDosingHeadInvalidHeadTypeHintLabel}");
                        }
                        else
                        {
                            WrongHeadTypeText = LocalizationHelper.Translate("{CopyDosingHeadInvalidHeadTypeOnExternalReaderHintLabel}");
                        }
                    }
                });
        }

        /// <summary>
        /// Goes to the head data view in the same scope. OnLeaveContext then unsubscribes and
        /// clears the state.
        /// </summary>
        private void HandleBackToManageViewCommand()
        {
            NavigationRoot.NavigateToContext(ScopeKey, ContextKeys.PopupViewHeadData);
        }

        /// <summary>
        /// Only switches to the cancel confirmation state; it does not stop any read or write
        /// already running.
        /// </summary>
        private void HandleCancelCopyingCommand()
        {
            SetViewState(ViewState.CancelCopying);
        }

        /// <summary>
        /// Declining the cancel returns to waiting for a target head, and the source data is kept.
        /// </summary>
        private void HandleNoCancelCommand()
        {
            SetViewState(ViewState.WaitForTargetHead);
        }

        /// <summary>
        /// Keeps the current source data, so the next matching head receives the same substance
        /// data. Example: after copying from head A to head B, the source production data is B's.
        /// Reattaching B then gives SameHeadAttached, while attaching C copies A's substance data
        /// again.
        /// </summary>
        private void HandleCopyAgainCommand()
        {
            SetViewState(ViewState.WaitForTargetHead);
        }

        /// <summary>
        /// Goes to the edit view in the same scope.
        /// </summary>
        private void HandleEditHeadDataCommand()
        {
            NavigationRoot.NavigateToContext(ScopeKey, ContextKeys.PopupEditHeadData);
        }

        /// <summary>
        /// Prints a label from the source data only. The liquid data is used when IsLiquidHead is
        /// set, and the powder data in every other case.
        /// </summary>
        private void HandlePrintHeadDataCommand()
        {
            if (IsLiquidHead)
            {
                _dosingHeadDataGuiService.PrintLabel(_sourceLiquidSubstanceData, _sourceLiquidProductionData);
            }
            else
            {
                _dosingHeadDataGuiService.PrintLabel(_sourcePowderSubstanceData, _sourcePowderProductionData);
            }
        }

        /// <summary>
        /// Every error state returns to waiting for a target head, so the user can attach another
        /// head.
        /// </summary>
        private void HandleErrorAction()
        {
            SetViewState(ViewState.WaitForTargetHead);
        }

        /// <summary>
        /// Compares the head ids stored in the production data. If they are equal, the target is
        /// the source head and nothing is written. Otherwise the substance data is replaced by the
        /// result of CopyFrom, AutoTapper and TapBeforeDosing are taken from the source, and the
        /// merged data is written asynchronously.
        /// </summary>
        private void CopyPowderHeadData(Guid headId,
                                        DosingHeadProductionData sourceProductionData,
                                        DosingHeadProductionData targetProductionData,
                                        PowderDosingHeadSubstanceData sourceSubstanceData,
                                        PowderDosingHeadSubstanceData targetSubstanceData,
                                        PowderAlgorithmParameterData sourceAlgoData,
                                        PowderAlgorithmParameterData targetAlgoData)
        {
            if (sourceProductionData.HeadId == targetProductionData.HeadId)
            {
                SetViewState(ViewState.SameHeadAttached);
            }
            else
            {
                targetSubstanceData = targetSubstanceData.CopyFrom(sourceSubstanceData);
                targetAlgoData.AutoTapper = sourceAlgoData.AutoTapper;
                targetAlgoData.TapBeforeDosing = sourceAlgoData.TapBeforeDosing;

                // The view shows the busy state while the write runs. The callback then moves it
                // to CopyFinished, or to ReadWriteError on a Spectra error.
                SetViewState(ViewState.WritingHeadData);

                _dosingHeadConfigurationService.WritePowderDosingHeadForCopying(headId, targetSubstanceData, targetAlgoData, writePowderDosingHeadDataResult =>
                {
                    writePowderDosingHeadDataResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            SetViewState(ViewState.CopyFinished);
                            // The head just written becomes the reference for the same-head check,
                            // so reattaching it is reported as the same head and not copied again.
                            _sourcePowderProductionData = targetProductionData;
                        },
                        notCompletedResult => HandleHeadDataReadWriteError(
                                                  notCompletedResult,
                                                  "WritePowderDosingHeadForCopying",
                                                  ViewState.ReadWriteError));
                });
            }
        }

        /// <summary>
        /// Same flow as the powder copy. The substance data is merged through
        /// CopyLiquidHeadSubstanceDatas, and PumpPressure is the only algorithm value taken from
        /// the source.
        /// </summary>
        private void CopyLiquidHeadData(Guid headId,
                                        DosingHeadProductionData sourceProductionData,
                                        DosingHeadProductionData targetProductionData,
                                        LiquidDosingHeadSubstanceData sourceSubstanceData,
                                        LiquidDosingHeadSubstanceData targetSubstanceData,
                                        LiquidAlgorithmParameterData sourceAlgoData,
                                        LiquidAlgorithmParameterData targetAlgoData)
        {
            if (sourceProductionData.HeadId == targetProductionData.HeadId)
            {
                SetViewState(ViewState.SameHeadAttached);
            }
            else
            {
                targetSubstanceData = CopyLiquidHeadSubstanceDatas(sourceSubstanceData, targetSubstanceData);
                targetAlgoData.PumpPressure = sourceAlgoData.PumpPressure;

                SetViewState(ViewState.WritingHeadData);

                _dosingHeadConfigurationService.WriteLiquidDosingHeadForCopying(headId, targetSubstanceData, targetAlgoData, writeLiquidDosingHeadDataResult =>
                {
                    writeLiquidDosingHeadDataResult.HandleWithNotCompleted(
                        completedResult =>
                        {
                            SetViewState(ViewState.CopyFinished);
                            // Like the powder path, the target's production data becomes the
                            // reference for the next same-head check.
                            _sourceLiquidProductionData = targetProductionData;
                        },
                        notCompletedResult => HandleHeadDataReadWriteError(
                                                  notCompletedResult,
                                                  "WriteLiquidDosingHeadForCopying",
                                                  ViewState.ReadWriteError));
                });
            }
        }

        /// <summary>
        /// Builds new substance data. Name, lot, filling and expiry dates, the three id pairs,
        /// molar mass, purity and density come from the source. RemainingQuantity and
        /// FilledUpQuantity come from the target. Example: a source holding 40 with a target
        /// holding 12 gives a result that still holds 12.
        /// </summary>
        private static LiquidDosingHeadSubstanceData CopyLiquidHeadSubstanceDatas(LiquidDosingHeadSubstanceData source, LiquidDosingHeadSubstanceData target)
        {
            var sd = new LiquidDosingHeadSubstanceData(
                source.SubstanceName,
                source.LotId,
                target.RemainingQuantity,
                source.HeadFillingDate,
                source.ExpiryDate,
                target.FilledUpQuantity,
                source.Id1Name,
                source.Id1Value,
                source.Id2Name,
                source.Id2Value,
                source.Id3Name,
                source.Id3Value,
                source.MolarMass,
                source.Purity,
                source.Density);

            return sd;
        }

        /// <summary>
        /// Both flags start false. A null location, or one outside the two handled cases, leaves
        /// them false, and SetWrongHeadTypeText then uses the external-reader texts.
        /// </summary>
        private void SetDosingHeadAttachedProperties()
        {
            IsDosingModuleUsed = false;
            IsEasyScanUsed = false;

            DosingHeadLocation? prioritizedHeadLocation = _manageDosingHeadDataGuiService.PrioritizedDosingHeadLocation();

            if (prioritizedHeadLocation != null)
            {
                switch (prioritizedHeadLocation.Value)
                {
                    case DosingHeadLocation.DosingModule:
                        IsDosingModuleUsed = true;
                        break;
                    case DosingHeadLocation.EasyScan:
                        IsEasyScanUsed = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the same eight state flags as SetViewState plus the two location flags. It runs
        /// directly, not through the GUI worker, and is called from OnLeaveContext.
        /// </summary>
        private void ResetAllViewStateRelatedProperties()
        {
            IsWaitForTargetHeadState = false;
            IsReadingWritingState = false;
            IsReadingHeadDataFailedState = false;
            IsCancelCopyingState = false;
            IsCopyFinishedState = false;
            IsReadWriteErrorState = false;

            IsWrongHeadTypeState = false;
            IsSameTargetHeadState = false;

            IsDosingModuleUsed = false;
            IsEasyScanUsed = false;
        }
    }
}
