/*
 * Runs a wizard in which the user chooses a test weight for the executing routine test step or for
 * the external adjustment in execution, or creates a new weight in an editor. Entering the context
 * gathers services, subscribes to their property changes, builds the instruction text and moves to
 * the Selection step. That step loads matching weight summaries asynchronously and fills a grid,
 * with an optional add-new item at the end. Confirming either fetches the full weight and hands it
 * over, or opens the editor; when the editor closes, the wizard finishes or returns to Selection.
 * Service callbacks are moved onto the UI dispatcher and dropped once the view model has left its
 * context or is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using XamlView = PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Views = PRIRONOR.DaVinci.Gui.Navigation.ViewKeys;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// ViewModel for the external weight input wizard.
    /// </summary>
    public class WeightInputWizardViewModel : NavigatableViewModel
    {
        #region static stuff
        /// <summary>
        /// Shared by all instances; maps binding property names to accessors so the XAML bridge can
        /// read them by name.
        /// </summary>
        private static readonly Spectra.XamlBridge.Framework.Base.ITypeDescriptor<WeightInputWizardViewModel> TypeDescriptor;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static WeightInputWizardViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<WeightInputWizardViewModel>();
            TypeDescriptor.MapProperty("SelectedTestWeightName", vm => vm.SelectedTestWeightName);
            TypeDescriptor.MapProperty("TestWeightViewModels", vm => vm.TestWeightViewModels);
            TypeDescriptor.MapProperty("InstructionComment", vm => vm.InstructionComment);
            TypeDescriptor.MapProperty("IsConfirmTestWeightEnabled", vm => vm.IsConfirmTestWeightEnabled);
            // SelectedTestWeightIndex is the only mapped property with a setter, so it is the only
            // value the view can write back.
            TypeDescriptor.MapProperty("SelectedTestWeightIndex", vm => vm.SelectedTestWeightIndex, (vm, value) => vm.SelectedTestWeightIndex = value);
            TypeDescriptor.MapProperty("ConfirmTestWeightCommand", vm => vm.ConfirmTestWeightCommand);
            TypeDescriptor.MapProperty("InfoCommand", vm => vm.InfoCommand);
        }
        #endregion

        /// <summary>
        /// Current wizard step. It starts at Initial on entry so that the first move to Selection
        /// is not skipped by the equality guard in UpdateWizardStep.
        /// </summary>
        WeightInputWizardStep _wizardStep;
        /// <summary>
        /// One-element list of the weight created for the editor; NextWizardStep checks it when the
        /// editor closes.
        /// </summary>
        IList<ITestWeight> _newWeights;

        string _instructionComment;
        string _selectedTestWeightName;
        /// <summary>
        /// -1 means no grid item is selected.
        /// </summary>
        int _selectedTestWeightIndex = -1;

        /// <summary>
        /// Together with _disposed, this lets dispatched callbacks and event handlers discard work
        /// that arrives after leaving the context or after disposal.
        /// </summary>
        bool _isInContext;
        bool _disposed;

        /// <summary>
        /// Decides whether an add-new item is appended to the grid and whether confirming is always
        /// enabled.
        /// </summary>
        bool _allowAddTestWeight;
        /// <summary>
        /// Summaries of the real weights in grid order; a selected index at or above Count points
        /// at the add-new item.
        /// </summary>
        IList<TestWeightSummary> _testWeights;
        Spectra.XamlBridge.Framework.Collections.ObservableCollection<GridSelectorItemViewModel> _testWeightViewModels = new Spectra.XamlBridge.Framework.Collections.ObservableCollection<GridSelectorItemViewModel>();
        Spectra.XamlBridge.Framework.Collections.ObservableCollection<GridSelectorItemViewModel> _availableUnitViewModels = new Spectra.XamlBridge.Framework.Collections.ObservableCollection<GridSelectorItemViewModel>();

        IRoutineTestService _routineTestService;
        ITestWeightService _testTestWeightService;
        BaseRoutineTest _routineTest;
        IFlyInGuiService _flyInGuiService;

        /// <summary>
        /// Captured on entering the context and set to null in Dispose; asynchronous callbacks use
        /// it to get back to the UI thread.
        /// </summary>
        XamlView.Dispatcher _dispatcher;
        /// <summary>
        /// Last visibility applied to the selection keyboard, so UpdateInputComponentsVisiblity
        /// only acts on a change.
        /// </summary>
        bool _inputComponentsVisible;
        /// <summary>
        /// Set once on entry; chooses the views, the validation rule, and whether the weight goes
        /// to the test step or to the external adjustment.
        /// </summary>
        bool _isRoutineTestRunning;

        ILevelingAidGuiService _levelingAidGuiService;
        ITestWeightEditorGuiService _testWeightEditorGuiService;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeightInputWizardViewModel"/> class.
        /// </summary>
        /// <param name="context">The context that owns this navigatable view model.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        public WeightInputWizardViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Both commands are created once per instance; they read state that is only filled
            // after OnEnterContext has run.
            ConfirmTestWeightCommand = new RelayCommand(HandleConfirmTestWeightCommand);
            InfoCommand = new RelayCommand(HandleInfoCommand);
        }

        /// <summary>
        /// Called when entering the context or when the navigation is reused and return is called.
        /// </summary>
        /// <param name="navigationTicket">
        /// May be supplied on entering the context. This ticket will passed to the
        /// <see cref="ConveyNavigationResult" /> delegate.
        /// May be null if ConveyNavigationResult is null and PersistenceType == ContextOnly.
        /// </param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _dispatcher = XamlView.Application.Current.Dispatcher;

            _isInContext = true;
            // Reset to Initial so the UpdateWizardStep(Selection) call at the end of this method
            // is not ignored as "same step".
            _wizardStep = WeightInputWizardStep.Initial;

            _routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();
            _testTestWeightService = ServiceLocator.Default.GetInstance<ITestWeightService>();
            _testWeights = new List<TestWeightSummary>();

            // Adding a weight needs the add/edit permission and is refused while the application
            // is busy during a power fail.
            _allowAddTestWeight = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.AddEditTestWeights) && ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState != OperationState.BusyDuringPowerFail;
            _inputComponentsVisible = true;

            _flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
            // Open fly-ins are closed before the handler is attached, so those hide notifications
            // do not reach OnFlyInGuiServicePropertyChanged.
            HideFlyInIfNecessary();
            _flyInGuiService.PropertyChanged += OnFlyInGuiServicePropertyChanged;

            _levelingAidGuiService = ServiceLocator.Default.GetInstance<ILevelingAidGuiService>();
            _levelingAidGuiService.PropertyChanged += OnLevelingAidGuiServicePropertyChanged;

            _testWeightEditorGuiService = ServiceLocator.Default.GetInstance<ITestWeightEditorGuiService>();
            _testWeightEditorGuiService.PropertyChanged += OnTestWeightEditorGuiServicePropertyChanged;

            // ExecutingTest and its executing step are read under ServiceLock, so the instruction
            // text is built from the same test that is subscribed to.
            using (new LockScope(ServiceLock.Instance))
            {
                _routineTest = _routineTestService.ExecutingTest;
                _isRoutineTestRunning = (_routineTest != null);
                if (_isRoutineTestRunning)
                {
                    _routineTest.PropertyChanged += OnRoutineTestPropertyChanged;
                }

                InstructionComment = CreateInstructionComment();
            }

            // A running routine test selects the routine-test view; otherwise the
            // external-adjustment view is shown.
            ShowView(_isRoutineTestRunning ? Views.WeightInputWizardRoutineTest : Views.WeightInputWizardExternalAdjustment, navigationTicket);

            // internalTriggered is true here, so an empty list with add permission can lead
            // straight on to the editor via the message box.
            UpdateWizardStep(WeightInputWizardStep.Selection, true);
        }

        /// <summary>
        /// Called when leaving the current context or when New is called on current context and a new navigation is created.
        /// </summary>
        /// <param name="navigationTicket">
        /// May be supplied when new is called. This ticket will passed to the
        /// ConveyNavigationResult delegate of the new Context
        /// May be null if ConveyNavigationResult is null and PersistenceType == ContextOnly.
        /// </param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Cleared first so that callbacks still queued on the dispatcher see the flag and
            // return without touching the grid.
            _isInContext = false;
            // Going through the setter raises the change notifications and clears
            // SelectedTestWeightName.
            SelectedTestWeightIndex = -1;

            // Must run before ReleaseResources, which sets _testWeightEditorGuiService to null.
            _testWeightEditorGuiService.HideEditor();

            ReleaseResources();
        }

        /// <summary>
        /// Builds the text shown to the user. With a routine test running, the executing step is
        /// cast to WeightTestStep, and its nominal weight, unit (WeightUnit.None when unset) and
        /// translated weight class fill the template. Without one, a fixed translated text is
        /// returned.
        /// </summary>
        string CreateInstructionComment()
        {
            if (!_isRoutineTestRunning)
            {
                return LocalizationHelper.Translate("{ExternalAdjustmentTestWeightInformationSelectionInstructionComment}");
            }

            var weightTestStep = (WeightTestStep)_routineTest.ExecutingStep;
            var nominalWeightString = WeightHelper.GetFormattedWeight(weightTestStep.NominalWeight);
            var weighingUnitString = WeightUnitStringMapper.GetStringValue(weightTestStep.NominalWeightUnit ?? WeightUnit.None);
            var weightClassString = WeightClassStringMapper.GetTranslation(weightTestStep.WeightClass);

            return LocalizationHelper.Translate("{RoutineTestWeightInputWizardInstructionComment}", nominalWeightString, weighingUnitString, weightClassString);
        }

        /// <summary>
        /// Moves the wizard forward. From Selection it opens the editor only when triggered by the
        /// user, not by the editor closing. From the editor it finishes when exactly one weight in
        /// _newWeights is valid, for example one weight with the step's nominal value. Otherwise,
        /// as with a weight whose nominal value differs (zero valid), it goes back to Selection.
        /// </summary>
        void NextWizardStep(bool internalTriggered)
        {
            switch (_wizardStep)
            {
                case WeightInputWizardStep.Selection:
                    if (internalTriggered)
                    {
                        UpdateWizardStep(WeightInputWizardStep.TestWeightEditor, true);
                    }

                    break;
                case WeightInputWizardStep.TestWeightEditor:
                    if (_newWeights == null || _newWeights.Count == 0 || _newWeights.Count(WeightIsValidForTestOrAdjustment) != 1)
                    {
                        UpdateWizardStep(WeightInputWizardStep.Selection, internalTriggered);
                    }
                    else
                    {
                        UpdateWizardStep(WeightInputWizardStep.Finished, internalTriggered);
                    }

                    break;
            }
        }

        /// <summary>
        /// Each branch does its work before assigning _wizardStep. This lets
        /// HideWeightSelectionKeyboard still see Selection and hide the keyboard. Initial has no
        /// branch, so it is never entered through this method.
        /// </summary>
        void UpdateWizardStep(WeightInputWizardStep wizardStep, bool internalTriggered)
        {
            if (wizardStep == _wizardStep)
            {
                return;
            }

            switch (wizardStep)
            {
                case WeightInputWizardStep.Selection:
                    UpdateSelectionWizardStep(internalTriggered);
                    _wizardStep = wizardStep;
                    break;
                case WeightInputWizardStep.TestWeightEditor:
                    UpdateTestWeightEditorStep();
                    HideWeightSelectionKeyboard();
                    _wizardStep = wizardStep;
                    break;
                case WeightInputWizardStep.Finished:
                    // A null weight from FirstOrDefault makes TrySetTestWeight show the
                    // no-test-weight message and return to Selection.
                    TrySetTestWeight(_newWeights.FirstOrDefault(WeightIsValidForTestOrAdjustment), internalTriggered);
                    HideWeightSelectionKeyboard();
                    _wizardStep = wizardStep;
                    break;
            }
        }

        void HideFlyInIfNecessary()
        {
            if (_flyInGuiService.IsTopFlyInShown)
            {
                _flyInGuiService.HideFlyIn(FlyInPosition.Top);
            }

            if (_flyInGuiService.IsLeftFlyInShown)
            {
                _flyInGuiService.HideFlyIn(FlyInPosition.Left);
            }
        }

        /// <summary>
        /// Only acts while the current step is Selection. This relies on callers running it before
        /// _wizardStep is updated.
        /// </summary>
        void HideWeightSelectionKeyboard()
        {
            if (_wizardStep == WeightInputWizardStep.Selection)
            {
                HideView(_isRoutineTestRunning ? Views.WeightSelectionKeyboardRoutineTest : Views.WeightSelectionKeyboardExternalAdjustment);
            }
        }

        /// <summary>
        /// Shows the busy indicator and starts an asynchronous load of matching weights. The
        /// indicator is hidden in the callback, or at once when the executing step is not a
        /// WeightTestStep and nothing is loaded.
        /// </summary>
        void UpdateSelectionWizardStep(bool internalTriggered)
        {
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show(true);
            if (_isRoutineTestRunning)
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var weightTestStep = _routineTest.ExecutingStep as WeightTestStep;
                    if (weightTestStep != null)
                    {
                        _testTestWeightService.GetAvailableTestWeightsForRoutineTestStepAsync(weightTestStep, w => GetAvailableTestWeightsCallback(w, internalTriggered));
                    }
                    else
                    {
                        ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
                    }
                }
            }
            else
            {
                _testTestWeightService.GetAvailableTestWeightsForExternalAdjustmentsAsync(w => GetAvailableTestWeightsCallback(w, internalTriggered));
            }
        }

        /// <summary>
        /// Receives weight summaries from the service, possibly off the UI thread, and rebuilds the
        /// grid on the dispatcher. The field is copied to a local first because Dispose can set it
        /// to null; with no dispatcher, the result is dropped.
        /// </summary>
        void GetAvailableTestWeightsCallback(IEnumerable<TestWeightSummary> testWeightSummaries, bool internalTriggered)
        {
            var dispatcher = _dispatcher;
            if (dispatcher == null)
            {
                return;
            }

            dispatcher.BeginInvoke(() =>
            {
                // Left or disposed meanwhile: the busy indicator still has to be hidden, because
                // it was shown before the load started.
                if (_disposed || !_isInContext)
                {
                    ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
                    return;
                }

                _testWeights = testWeightSummaries.ToList();

                ShowWeightSelectionView();

                ClearTestWeightViewModels();

                // One grid item per summary, in the service's order. For example, three weights
                // plus add permission give four items: indexes 0 to 2 are real weights and index 3
                // is add-new.
                foreach (var testWeightSummary in _testWeights)
                {
                    _testWeightViewModels.Add(new GridSelectorItemViewModel
                    {
                        IsEnabled = true,
                        ItemContent = new TestWeightSelectionItemViewModel(testWeightSummary, OnTestWeightViewModelIsSelected)
                    });
                }

                if (_allowAddTestWeight)
                {
                    _testWeightViewModels.Add(new GridSelectorItemViewModel
                    {
                        IsEnabled = true,
                        ItemContent = new TestWeightSelectionItemViewModel(LocalizationHelper.Translate("{RoutineTestWeightInputWizardAddNew}"), OnTestWeightViewModelIsSelected)
                    });
                }

                // If the index is already 0, the setter returns early without updating the name,
                // so the name is refreshed explicitly on the next line.
                SelectedTestWeightIndex = 0;
                UpdateSelectedTestWeightName();

                // The collection instance stays the same, so the view is told to re-read it.
                OnPropertyChanged("TestWeightViewModels");

                ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();

                // No matching weights: with add permission, accepting the message moves on to the
                // editor; without it, the only choice cancels the running operation.
                if (!_testWeights.Any())
                {
                    if (_allowAddTestWeight)
                    {
                        this.ShowExtraSmallMessageBoxStandalone(LocalizationHelper.Translate("{PopupRoutineTestNoMatchingWeightTitle}"), MessageBoxIcon.Information, null, (new[] { Workaction.Accept }), LocalizationHelper.Translate("{PopupRoutineTestNoMatchingWeightMessage}"), workaction => NextWizardStep(internalTriggered));
                    }
                    else
                    {
                        this.ShowExtraSmallMessageBoxStandalone(LocalizationHelper.Translate("{PopupRoutineTestNoMatchingWeightTitle}"), MessageBoxIcon.Information, null, (new[] { Workaction.Cancel }), LocalizationHelper.Translate("{PopupRoutineTestNoMatchingWeightAndCancelMessage}"), workaction => ServiceLocator.Default.GetInstance<IOperationControllerGuiService>().Cancel(() => { }, true));
                    }
                }
            });
        }

        void OnTestWeightViewModelIsSelected()
        {
            // Every item is cleared to unselected before the search. The item whose selection
            // runs this callback ignores the clearing, so FirstOrDefault finds that item.
            foreach (var testWeightViewModel in _testWeightViewModels)
            {
                TestWeightSelectionItemViewModel weightViewModel = (TestWeightSelectionItemViewModel)testWeightViewModel.ItemContent;
                weightViewModel.IsSelected = false;
            }

            var selectedViewModel = _testWeightViewModels.FirstOrDefault(vm => ((TestWeightSelectionItemViewModel)vm.ItemContent).IsSelected);
            // IndexOf returns -1 when no item is left selected, which clears the selection.
            SelectedTestWeightIndex = _testWeightViewModels.IndexOf(selectedViewModel);
        }

        /// <summary>
        /// Mirrors SelectedTestWeightIndex into the items' IsSelected flags. It does nothing when
        /// nothing is selected or the grid is empty.
        /// </summary>
        void UpdateTestWeightViewModelsIsSelected()
        {
            if (_selectedTestWeightIndex < 0 || _testWeightViewModels.Count < 1)
            {
                return;
            }

            var selectedTestWeightViewModel = (TestWeightSelectionItemViewModel)_testWeightViewModels[_selectedTestWeightIndex].ItemContent;
            selectedTestWeightViewModel.IsSelected = true;
        }

        /// <summary>
        /// Creates a single new weight and opens the editor for the running routine test or
        /// adjustment. The editor's closing is picked up in
        /// OnTestWeightEditorGuiServicePropertyChanged.
        /// </summary>
        void UpdateTestWeightEditorStep()
        {
            var newTestWeight = CreateNewWeight();

            _newWeights = new List<ITestWeight>
            {
                newTestWeight
            };

            if (_isRoutineTestRunning)
            {
                _testWeightEditorGuiService.ShowEditorDuringTestExecution(_newWeights);
            }
            else
            {
                _testWeightEditorGuiService.ShowEditorDuringAdjustmentExecution(_newWeights);
            }
        }

        bool WeightIsValidForTestOrAdjustment(ITestWeight testWeight)
        {
            return _isRoutineTestRunning
                ? IsValidForTest(testWeight)
                : AdjustmentValidation.IsTestWeightValidForAdjustment(testWeight);
        }

        /// <summary>
        /// Returns true when the executing step is not a WeightTestStep. Otherwise the weight must
        /// match the step's nominal value and unit wherever the step sets them. For example, a step
        /// of 500 g rejects a 500 kg weight on the unit, and a step with no unit accepts any unit.
        /// </summary>
        bool IsValidForTest(ITestWeight testWeight)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var weightTestStep = _routineTest.ExecutingStep as WeightTestStep;

                return weightTestStep == null
                       || ((weightTestStep.NominalWeight == null || testWeight.NominalWeight == weightTestStep.NominalWeight)
                           && (weightTestStep.NominalWeightUnit == null || testWeight.NominalWeightUnit.Equals(weightTestStep.NominalWeightUnit)));
            }
        }

        /// <summary>
        /// Without a routine test, the service's new weight is returned unchanged. With one, its
        /// nominal value and unit are preset where the step sets them, and the weight class is
        /// always copied.
        /// </summary>
        IIndividualTestWeight CreateNewWeight()
        {
            var weight = _testTestWeightService.CreateIndividualTestWeight();

            if (!_isRoutineTestRunning)
            {
                return weight;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                var weightTestStep = (WeightTestStep)_routineTest.ExecutingStep;

                if (weightTestStep.NominalWeight != null)
                {
                    weight.NominalWeight = weightTestStep.NominalWeight.Value;
                }

                if (weightTestStep.NominalWeightUnit != null)
                {
                    weight.NominalWeightUnit = weightTestStep.NominalWeightUnit.Value;
                }

                weight.WeightClass = weightTestStep.WeightClass;

                return weight;
            }
        }

        void ClearTestWeightViewModels()
        {
            // Item contents are collected before clearing and disposed after. Every ItemContent
            // must implement IDisposable for the cast to succeed.
            var disposables = _testWeightViewModels.Select(vm => vm.ItemContent).Cast<IDisposable>().ToArray();

            _testWeightViewModels.Clear(true);

            foreach (var disposable in disposables)
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// Hands the chosen weight to the executing test step under ServiceLock, or to the external
        /// adjustment in execution. ArgumentException and OperationRefusedException show an error
        /// and return to Selection; any other exception propagates.
        /// </summary>
        void TrySetTestWeight(ITestWeight testWeight, bool internalTriggered)
        {
            try
            {
                if (testWeight == null)
                {
                    ShowNoTestWeightReceivedMessage(internalTriggered);
                }
                else if (_isRoutineTestRunning)
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        var weightTestStep = _routineTest.ExecutingStep as WeightTestStep;
                        if (weightTestStep != null)
                        {
                            weightTestStep.TestWeight = testWeight;
                        }
                    }
                }
                else
                {
                    var externalAdjustment = (ExternalAdjustment)ServiceLocator.Default.GetInstance<IAdjustmentService>().AdjustmentInExecution;

                    externalAdjustment.SetTestWeight(testWeight, true);
                }
            }
            catch (ArgumentException)
            {
                HandleTrySetTestWeightFailure(testWeight, internalTriggered);
            }
            catch (OperationRefusedException)
            {
                HandleTrySetTestWeightFailure(testWeight, internalTriggered);
            }
        }

        void ShowNoTestWeightReceivedMessage(bool internalTriggered)
        {
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(LocalizationHelper.Translate("{WeightInputWizardErrorPopupTitle}"),
                MessageBoxIcon.Warning, null, new[] { Workaction.Close },
                LocalizationHelper.Translate("{WeightInputWizardErrorPopupNoTestWeightMessage}"), null);

            // Deferred through the dispatcher so it runs after UpdateWizardStep has assigned
            // Finished; otherwise that assignment would overwrite the return to Selection. If the
            // step is already Selection, the equality guard makes it a no-op.
            _dispatcher.BeginInvoke(() => UpdateWizardStep(WeightInputWizardStep.Selection, internalTriggered));
        }

        void HandleTrySetTestWeightFailure(ITestWeight weight, bool internalTriggered)
        {
            // The message includes the weight's name; this path is only reached from the non-null
            // branches of TrySetTestWeight.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(LocalizationHelper.Translate("{WeightInputWizardErrorPopupTitle}"), MessageBoxIcon.Critical, null, new[] { Workaction.Close }, LocalizationHelper.Translate("{WeightInputWizardErrorPopupMessage}", weight.Name), null);

            _dispatcher.BeginInvoke(() => UpdateWizardStep(WeightInputWizardStep.Selection, internalTriggered));
        }

        /// <summary>
        /// Gets the command which should be invoked to confirm the test weight selection.
        /// </summary>
        public ICommand ConfirmTestWeightCommand { get; private set; }

        /// <summary>
        /// Gets the command which should be invoked to show the selection instructions.
        /// </summary>
        public ICommand InfoCommand { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the test weight selection can be confirmed.
        /// </summary>
        public bool IsConfirmTestWeightEnabled
        {
            get
            {
                // Enabled when adding is permitted, or when the index is below the number of real
                // weights. Without permission and with an empty list, 0 < 0 is false, so
                // confirming is disabled.
                return _allowAddTestWeight || SelectedTestWeightIndex < _testWeights.Count;
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected test weight.
        /// </summary>
        public int SelectedTestWeightIndex
        {
            get { return _selectedTestWeightIndex; }
            set
            {
                // Unchanged values raise no notifications and leave the name and item flags as
                // they are.
                if (_selectedTestWeightIndex == value)
                {
                    return;
                }

                _selectedTestWeightIndex = value;
                OnPropertyChanged("SelectedTestWeightIndex");
                // The enabled state depends on the index, so both notifications are raised
                // together.
                OnPropertyChanged("IsConfirmTestWeightEnabled");

                UpdateSelectedTestWeightName();
                UpdateTestWeightViewModelsIsSelected();
            }
        }

        /// <summary>
        /// Gets the collection of all available test weights.
        /// </summary>
        public IEnumerable<GridSelectorItemViewModel> TestWeightViewModels
        {
            get { return _testWeightViewModels; }
        }

        /// <summary>
        /// Gets the comment for the user.
        /// </summary>
        public string InstructionComment
        {
            get { return _instructionComment; }
            private set
            {
                if (_instructionComment == value)
                {
                    return;
                }

                _instructionComment = value;
                OnPropertyChanged("InstructionComment");
            }
        }

        /// <summary>
        /// Gets the name of the selected test weight.
        /// </summary>
        public string SelectedTestWeightName
        {
            get { return _selectedTestWeightName; }
            private set
            {
                if (_selectedTestWeightName == value)
                {
                    return;
                }

                _selectedTestWeightName = value;
                OnPropertyChanged("SelectedTestWeightName");
            }
        }

        void UpdateSelectedTestWeightName()
        {
            // Empty for no selection and for the add-new item. For example, with three weights,
            // index 3 gives an empty name.
            SelectedTestWeightName = SelectedTestWeightIndex < 0 || SelectedTestWeightIndex >= _testWeights.Count ? String.Empty : ((TestWeightSelectionItemViewModel)_testWeightViewModels.ElementAt(_selectedTestWeightIndex).ItemContent).Name;
        }

        /// <summary>
        /// A negative index is ignored. An index past the real weights is the add-new item and
        /// opens the editor. Any other index fetches the full weight by its ExternalId.
        /// </summary>
        void HandleConfirmTestWeightCommand()
        {
            if (SelectedTestWeightIndex < 0)
            {
                return;
            }

            if (SelectedTestWeightIndex >= _testWeights.Count)
            {
                NextWizardStep(true);
            }
            else
            {
                RetrieveTestWeight(((TestWeightSelectionItemViewModel)_testWeightViewModels[SelectedTestWeightIndex].ItemContent).TestWeightSummary, true);
            }
        }

        void HandleInfoCommand()
        {
            // The info box shows the general selection instruction followed by the current
            // InstructionComment in emphasized style.
            this.ShowSmallMessageBoxStandalone(LocalizationHelper.Translate("{GlobalWorkactionInfo}"), MessageBoxIcon.Information, null, new List<Workaction> { Workaction.Accept }, new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{WeightInputWizardSelectionInstruction}"), 1, TextStyle.Normal)), new TextArea(new TextElement(InstructionComment, 1, TextStyle.Emphasize)) }, workaction => { });
        }

        void RetrieveTestWeight(TestWeightSummary testWeightSummary, bool internalTriggered)
        {
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show(true);
            // The busy indicator shown here is hidden in RetrieveTestWeightCallback on both of its
            // paths.
            _testTestWeightService.GetTestWeightAsync(testWeightSummary.ExternalId, (w) => RetrieveTestWeightCallback(w, internalTriggered));
        }

        void RetrieveTestWeightCallback(ITestWeight testWeight, bool internalTriggered)
        {
            // Runs on the UI thread; if the wizard has left or been disposed, it only hides the
            // busy indicator.
            _dispatcher.BeginInvoke(() =>
            {
                if (_disposed || !_isInContext)
                {
                    ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
                    return;
                }

                TrySetTestWeight(testWeight, internalTriggered);
                ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
            });
        }

        /// <summary>
        /// Like the other handlers below, it first drops events after leaving or disposal, then
        /// re-posts itself to the UI thread when called from another thread, and only then acts.
        /// </summary>
        void OnFlyInGuiServicePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (_disposed || !_isInContext)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnFlyInGuiServicePropertyChanged(sender, args));
                return;
            }

            if (args.PropertyName == "LeftFlyInState" || args.PropertyName == "TopFlyInState")
            {
                UpdateInputComponentsVisiblity();
            }
        }

        void OnRoutineTestPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (_disposed || !_isInContext)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnRoutineTestPropertyChanged(sender, args));
                return;
            }

            // An empty property name is treated as "all properties changed", so visibility is
            // re-evaluated as well.
            if (args.PropertyName == "ExecutionState" || String.IsNullOrEmpty(args.PropertyName))
            {
                UpdateInputComponentsVisiblity();
            }
        }

        void OnLevelingAidGuiServicePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (_disposed || !_isInContext)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnLevelingAidGuiServicePropertyChanged(sender, args));
                return;
            }

            UpdateInputComponentsVisiblity();
        }

        void OnTestWeightEditorGuiServicePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (_disposed || !_isInContext)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnTestWeightEditorGuiServicePropertyChanged(sender, args));
                return;
            }

            // Only the editor becoming hidden matters; it then checks the new weights with
            // internalTriggered false. From Selection, that call does not reopen the editor.
            if (!args.PropertyName.Equals("IsEditorShown"))
                return;

            if (_testWeightEditorGuiService.IsEditorShown)
                return;

            NextWizardStep(false);
        }

        /// <summary>
        /// The keyboard is visible only when both fly-ins are hidden, the leveling aid is not
        /// shown, and any routine test is AbleToStart. The keyboard view is only shown or hidden in
        /// the Selection step, but the new value is stored in every step.
        /// </summary>
        void UpdateInputComponentsVisiblity()
        {
            if (_disposed || !_isInContext)
            {
                return;
            }

            bool visibility = _flyInGuiService.LeftFlyInState == FlyInState.Hidden && _flyInGuiService.TopFlyInState == FlyInState.Hidden && !_levelingAidGuiService.IsLevelingAidShown;

            if (_routineTest != null)
            {
                visibility &= (_routineTest.ExecutionState == RoutineTestExecutionState.AbleToStart);
            }

            if (visibility == _inputComponentsVisible)
            {
                return;
            }

            if (_wizardStep == WeightInputWizardStep.Selection)
            {
                if (visibility)
                {
                    ShowWeightSelectionView();
                }
                else
                {
                    HideView(_isRoutineTestRunning ? Views.WeightSelectionKeyboardRoutineTest : Views.WeightSelectionKeyboardExternalAdjustment);
                }
            }

            _inputComponentsVisible = visibility;
        }

        void ShowWeightSelectionView()
        {
            ShowView(_isRoutineTestRunning ? Views.WeightSelectionKeyboardRoutineTest : Views.WeightSelectionKeyboardExternalAdjustment, new NavigationTicket());
        }

        /// <summary>
        /// Resets the step, detaches every handler, empties the grid and drops service references.
        /// It runs from both OnLeaveContext and Dispose, and the null checks let a second call pass
        /// through.
        /// </summary>
        void ReleaseResources()
        {
            _wizardStep = WeightInputWizardStep.Initial;

            if (_testWeightEditorGuiService != null)
            {
                _testWeightEditorGuiService.PropertyChanged -= OnTestWeightEditorGuiServicePropertyChanged;
                _testWeightEditorGuiService = null;
            }

            if (_levelingAidGuiService != null)
            {
                _levelingAidGuiService.PropertyChanged -= OnLevelingAidGuiServicePropertyChanged;
                _levelingAidGuiService = null;
            }

            if (_flyInGuiService != null)
            {
                _flyInGuiService.PropertyChanged -= OnFlyInGuiServicePropertyChanged;
            }

            if (_testWeightViewModels != null)
            {
                ClearTestWeightViewModels();
            }

            _testWeights = null;

            if (_availableUnitViewModels != null)
            {
                _availableUnitViewModels.Clear(true);
            }

            if (_routineTest != null)
            {
                _routineTest.PropertyChanged -= OnRoutineTestPropertyChanged;
                _routineTest = null;
            }

            _routineTestService = null;
            _testTestWeightService = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Set before anything else so callbacks already queued on the dispatcher return
                // early.
                _disposed = true;

                ReleaseResources();

                // With the dispatcher gone, GetAvailableTestWeightsCallback drops any later
                // results.
                _dispatcher = null;

                if (_testWeightViewModels != null)
                {
                    _testWeightViewModels.Dispose();
                    _testWeightViewModels = null;
                }

                if (_availableUnitViewModels != null)
                {
                    _availableUnitViewModels.Dispose();
                    _availableUnitViewModels = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
