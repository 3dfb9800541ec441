namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Gui.GuiServices;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// Base (abstract) class for weighing task parameters of type <see cref="TaskParametersViewModel"/>.
    /// </summary>
    public abstract class TaskParametersViewModel : BaseViewModel
    {
        #region private fields

        private IWeighingTaskGuiService _weighingTaskGuiService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly ILocalization _localization;

        private bool _areMoreParametersAvailable;
        private bool _areMoreParametersShownDuringTaskStart;
        private float _importantParametersWidthSmallDisplay;
        private float _taskParametersHeight;

        private string _newResultId1Value;
        private string _newResultId2Value;
        private string _newResultId3Value;

        private volatile bool _isCanceled;
        private bool _suspendCurrentTaskPropertyChanges;
        private IWeighingMethod _weighingMethodOfCurrentTask;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskParametersViewModel"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">Application Facade</param>
        /// <param name="localization">Language/Culture interface</param>
        /// <param name="typeDescriptor">Framework internal helper object</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected TaskParametersViewModel(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            ILocalization localization, ITypeDescriptor typeDescriptor) : base(typeDescriptor)
        {
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");

            TaskParametersRow1 = new ObservableCollection<TaskParameterViewModel>();
            TaskParametersRow2 = new ObservableCollection<TaskParameterViewModel>();

            // This calls the abstract OnCreateNestedViewModels before the subclass constructor
            // body runs. The six id models must exist before UpdateCurrentTask, because
            // UpdateCurrentTask sets their states, labels and values.
            CreateNestedViewModels();

            HasTerminalSmallDisplay = TypeDataSettings.IsXsrTerminal;

            // GuiWorker must be set before any event subscription below. HandleEvent uses it to
            // marshal events raised on other threads.
            GuiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

            // For convenience reasons
            DaVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            DaVinciApplication.BlockStateChanged += OnApplicationBlockStateChanged;

            _weighingTaskGuiService = ServiceLocator.Default.GetInstance<IWeighingTaskGuiService>();
            _weighingTaskGuiService.PropertyChanged += OnWeighingTaskGuiServicePropertyChanged;

            _weighingTaskApplicationFacade.CurrentTaskChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged;
            _weighingTaskApplicationFacade.CurrentTasksPropertyChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged;
            _weighingTaskApplicationFacade.CurrentItemChanged += OnWeighingTaskApplicationFacadeCurrentItemChanged;

            ServiceLocator.Default.GetInstance<ILocalization>().CultureChanged += OnCultureChanged;

            // Do initial update of parameter states and texts
            using (new LockScope(ServiceLock.Instance))
            {
                // This runs inside the base constructor. The subclass constructor body has not run
                // yet, so overrides called from here (state, label, value and layout evaluation)
                // must not depend on fields the subclass sets in its own constructor.
                // _weighingMethodOfCurrentTask is still null here, so the full rebuild path is
                // taken.
                UpdateCurrentTask();
            }

            // Validators are registered only after the initial update. The values loaded from the
            // task therefore do not go through these registrations during construction.
            RegisterValidator("ResultId1TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("ResultId2TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("ResultId3TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("TaskId1TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("TaskId2TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("TaskId3TextBox", GuiValidationHelper.ValidateIdentifierValue);
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Used to setup nested view models of the dialog or user control.
        /// Every view model has a mandatory validator that is checked at any time when the input values change.
        /// <para />
        /// Overriding implementations must call the base implementation.
        /// </summary>
        protected abstract void OnCreateNestedViewModels();

        /// <summary>
        /// Saves the input values of all parameters to the current <see cref="IWeighingTask"/> instance.
        /// This happens after the input for one parameter is confirmed.
        /// This method is called before <see cref="SaveItemProperties"/> when normal parameters are saved.
        /// It is not called when more parameters are saved.
        /// <para/>
        /// Overriding implementations execute the saving operation after the implementation of the base class
        /// and must therefore call the base implementation before doing their own work.
        /// </summary>
        protected abstract void OnSaveToTask();

        /// <summary>
        /// Saves the input values of all parameters to the current <see cref="IWeighingResultItem"/> instance.
        /// This happens after the input for one parameter is confirmed.
        /// This method is called after <see cref="SaveToTask"/> and only if the current item is of type
        /// <see cref="IWeighingResultItem"/> and only if normal parameters are saved (not more parameters).
        /// This method is called outside of the main service lock so for thread safety this method must call the
        /// business logic via <see cref="BlockableBusinessLogicWorker"/>.
        /// <para/>
        /// Overriding implementations execute the saving operation after the implementation of the base class
        /// and must therefore call the base implementation before doing their own work.
        /// </summary>
        protected abstract void OnSaveItemProperties();

        /// <summary>
        /// Evaluates the changes of the input values of all parameters
        /// to the current <see cref="IWeighingResultItem"/> instance.
        /// This happens after the input for one parameter is confirmed.
        /// This method is called after <see cref="SaveToTask"/> and only if the current item is of type
        /// <see cref="IWeighingResultItem"/> and only if normal parameters are saved (not more parameters).
        /// <para/>
        /// Overriding implementations execute the evaluating after the implementation of the base class
        /// and must therefore call the base implementation before doing their own work.
        /// </summary>
        /// <returns>
        /// True if there are changes in the input values of the parameters, else false.
        /// </returns>
        protected abstract bool OnEvaluateCurrentItemParameterChanges();

        /// <summary>
        /// Updates all labels texts of the parameters according to the
        /// current <see cref="IWeighingMethod"/> instance if available.
        /// <para/>
        /// Overriding implementations execute the updating after the implementation of the base class
        /// and must therefore call the base implementation before doing their own work.
        /// </summary>
        protected abstract void OnUpdateAllParameterLabelTexts();

        /// <summary>
        /// Updates the states of the task parameters and due to that calls the overridable method with its parameter.
        /// This method needs a lock on the <see cref="ServiceLock"/> instance whenever an operation
        /// on the business logic is called by its implementation.
        /// <para/>
        /// Overriding implementations execute the updating after the implementation of the base class
        /// and must therefore call the base implementation before doing their own work.
        /// </summary>
        /// <param name="globalTaskParameterState">
        /// Global state of the task parameters.
        /// </param>
        protected abstract void OnUpdateCurrentTaskParameterStates(ParameterState globalTaskParameterState);

        /// <summary>
        /// Updates the states of the item parameters and due to that calls the overridable method with its parameter.
        /// <para/>
        /// Overriding implementations execute the updating after the implementation of the base class
        /// and must therefore call the base implementation before doing their own work.
        /// </summary>
        /// <param name="globalItemParameterState">
        /// Evaluated global state of the item parameters.
        /// </param>
        protected abstract void OnUpdateCurrentItemParameterStates(ParameterState globalItemParameterState);

        /// <summary>
        /// Updates the values of the task parameters.
        /// This method needs a lock on the <see cref="ServiceLock"/> instance whenever an operation
        /// on the business logic is called by its implementation.
        /// <para/>
        /// Overriding implementations execute the updating after the implementation of the base class
        /// and must therefore call the base implementation before doing their own work.
        /// </summary>
        protected abstract void OnUpdateCurrentTaskParameterValues();

        /// <summary>
        /// Updates the values of the item parameters.
        /// This method needs a lock on the <see cref="ServiceLock"/> instance whenever an operation
        /// on the business logic is called by its implementation.
        /// <para/>
        /// Overriding implementations execute the updating after the implementation of the base class
        /// and must therefore call the base implementation before doing their own work.
        /// </summary>
        protected abstract void OnUpdateCurrentItemParameterValues();

        /// <summary>
        /// Evaluates if more parameters are available depending on the state of the method in the current task.
        /// Implementers of this method should not call the setter for 
        /// the <see cref="TaskParametersViewModel.AreMoreParametersAvailable"/> property but only evaluate
        /// that value from the current <see cref="IWeighingMethod"/> instance and return the value.
        /// Afterwards it is set
        /// by the <see cref="TaskParametersViewModel.UpdateCurrentTask"/> method automatically.
        /// <para/>
        /// Overriding implementations replace the implementation of the base class.
        /// </summary>
        /// <returns>
        /// True if more parameters are available, else false.
        /// </returns>
        protected abstract bool OnEvaluateAreMoreParametersAvailable();

        /// <summary>
        /// Evaluates the current count of important parameters when the GUI uses the small display.
        /// Implementers of this method should not call the setter for the
        /// <see cref="TaskParametersViewModel.ImportantParametersWidthSmallDisplay"/> property but only
        /// evaluate that value by internally checking the number of visible important parameters and return the count.
        /// Afterwards it is set by the <see cref="UpdateCurrentTask"/> method automatically.
        /// <para/>
        /// Overriding implementations replace the implementation of the base class.
        /// </summary>
        /// <returns>
        /// Number of important parameters that are visible in the GUI.
        /// </returns>
        protected abstract int OnEvaluateImportantParametersCountForSmallDisplay();

        /// <summary>
        /// Gets the task parameters applicable to the current method types.
        /// This overrideable method returns an empty collection by default.
        /// Its current use case is to add the care id.
        /// <para/>
        /// Overriding implementations replace the implementation of the base class.
        /// </summary>
        /// <returns>
        /// Collection with additional task parameters.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        protected abstract System.Collections.ObjectModel.Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters();

        /// <summary>
        /// Performs property mapping with the framework. This method must be called in subclasses.
        /// </summary>
        /// <typeparam name="T">The type that is subclassed from this.</typeparam>
        /// <param name="typeDescriptor">The type descriptor.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected static void MapProperties<T>(ITypeDescriptor<T> typeDescriptor) where T : TaskParametersViewModel
        {
            typeDescriptor.MapProperty("AreMoreParametersAvailable", vm => vm.AreMoreParametersAvailable);
            typeDescriptor.MapProperty("AreMoreParametersShownDuringTaskStart",
                vm => vm.AreMoreParametersShownDuringTaskStart);
            typeDescriptor.MapProperty("ImportantParametersWidthSmallDisplay",
                vm => vm.ImportantParametersWidthSmallDisplay);
            typeDescriptor.MapProperty("TaskParametersHeight", vm => vm.TaskParametersHeight);
            typeDescriptor.MapProperty("ResultId1", vm => vm.ResultId1);
            typeDescriptor.MapProperty("ResultId2", vm => vm.ResultId2);
            typeDescriptor.MapProperty("ResultId3", vm => vm.ResultId3);
            typeDescriptor.MapProperty("TaskId1", vm => vm.TaskId1);
            typeDescriptor.MapProperty("TaskId2", vm => vm.TaskId2);
            typeDescriptor.MapProperty("TaskId3", vm => vm.TaskId3);
            typeDescriptor.MapProperty("TaskParametersRow1", vm => vm.TaskParametersRow1);
            typeDescriptor.MapProperty("TaskParametersRow2", vm => vm.TaskParametersRow2);
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets a value indicating whether more parameters are available in the current task.
        /// In this case multiple parameters of a row (-> an additional parameter)
        /// are visible when the small GUI is used as current GUI.
        /// </summary>
        public bool AreMoreParametersAvailable
        {
            get
            {
                // This is set only through UpdateLayout, from
                // OnEvaluateAreMoreParametersAvailable.
                return _areMoreParametersAvailable;
            }

            private set
            {
                if (_areMoreParametersAvailable == value)
                {
                    return;
                }

                _areMoreParametersAvailable = value;
                OnPropertyChanged("AreMoreParametersAvailable");
            }
        }

        /// <summary>
        /// Gets the business logic interface.
        /// </summary>
        protected IWeighingTaskApplicationFacade WeighingTaskApplicationFacade
        {
            get
            {
                return _weighingTaskApplicationFacade;
            }
        }

        /// <summary>
        /// Gets the language/culture interface.
        /// </summary>
        protected ILocalization Localization
        {
            get
            {
                return _localization;
            }
        }

        /// <summary>
        /// Gets a value indicating whether more parameters are shown during start of the task.
        /// </summary>
        public bool AreMoreParametersShownDuringTaskStart
        {
            get
            {
                return _areMoreParametersShownDuringTaskStart;
            }
            private set
            {
                if (_areMoreParametersShownDuringTaskStart == value)
                {
                    return;
                }

                _areMoreParametersShownDuringTaskStart = value;
                OnPropertyChanged("AreMoreParametersShownDuringTaskStart");
            }
        }

        /// <summary>
        /// Gets the width of the important parameters panel in case a small GUI is used and more parameters are
        /// available.
        /// In this case the width of the panel must be adaptived to ensure that the more parameters are visible
        /// in certain single parameter situations.
        /// </summary>
        public float ImportantParametersWidthSmallDisplay
        {
            get
            {
                return _importantParametersWidthSmallDisplay;
            }
            private set
            {
                // Equals on float avoids raising a change event for an identical width.
                if (_importantParametersWidthSmallDisplay.Equals(value))
                {
                    return;
                }

                _importantParametersWidthSmallDisplay = value;
                OnPropertyChanged("ImportantParametersWidthSmallDisplay");
            }
        }

        /// <summary>
        /// Gets the height of the task parameters panel in case a full gui is used and more than 3 parameters are
        /// visible. In this case the height of the panel must be increased to avoid overlapping with the buttons.
        /// </summary>
        public float TaskParametersHeight
        {
            get
            {
                return _taskParametersHeight;
            }
            private set
            {
                if (_taskParametersHeight.Equals(value))
                {
                    return;
                }

                _taskParametersHeight = value;
                OnPropertyChanged("TaskParametersHeight");
            }
        }

        /// <summary>
        /// Gets the instance of the GUI thread worker.
        /// </summary>
        protected IWorker GuiWorker { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the small display of the terminal is used.
        /// Please note that the anywhere GUI does not use the small GUI type and therefore
        /// the value of this property is always false in the anywhere GUI implementation.
        /// </summary>
        protected bool HasTerminalSmallDisplay { get;  private set; }

        /// <summary>
        /// Gets the application object. This is used by sub-classes to ask for blocked state.
        /// </summary>
        protected IDaVinciApplication DaVinciApplication { get;  private set; }

        /// <summary>
        /// Gets the method of current task.
        /// </summary>
        protected IWeighingMethod CurrentMethod
        {
            get
            {
                // This throws if there is no current task, so callers rely on a task being
                // present.
                return _weighingTaskApplicationFacade.CurrentTask.Method;
            }
        }

        /// <summary>
        /// Gets the component to input and display text and events handling for result identifier 1.
        /// </summary>
        public TaskParameterViewModel ResultId1 { get; private set; }

        /// <summary>
        /// Gets the component to input and display text and events handling for result identifier 2.
        /// </summary>
        public TaskParameterViewModel ResultId2 { get; private set; }

        /// <summary>
        /// Gets the component to input and display text and events handling for result identifier 3.
        /// </summary>
        public TaskParameterViewModel ResultId3 { get; private set; }

        /// <summary>
        /// Gets the component to input and display text and events handling for task identifier 1.
        /// </summary>
        public TaskParameterViewModel TaskId1 { get; private set; }

        /// <summary>
        /// Gets the component to input and display text and events handling for task identifier 2.
        /// </summary>
        public TaskParameterViewModel TaskId2 { get; private set; }

        /// <summary>
        /// Gets the component to input and display text and events handling for task identifier 3.
        /// </summary>
        public TaskParameterViewModel TaskId3 { get; private set; }

        /// <summary>
        /// Gets the task parameters that are displayed in the first row of the small display.
        /// </summary>
        public ObservableCollection<TaskParameterViewModel> TaskParametersRow1 { get; private set; }

        /// <summary>
        /// Gets the task parameters that are displayed in the second row of the small display.
        /// </summary>
        public ObservableCollection<TaskParameterViewModel> TaskParametersRow2 { get; private set; }

        /// <summary>
        /// Gets a value indicating whether more parameters are visible at the moment.
        /// This property is false by default and is set to true when
        /// <see cref="ActivateMoreParametersMode"/> is called.
        /// It is set to false again when DeactivateMoreParametersMode is
        /// called
        /// or <see cref="MoreParametersViewModel.OnCancelEdit"/> is called.
        /// This property can not be set from the outside.
        /// </summary>
        protected bool IsMoreParametersModeActivated { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Command  method that can be called if the user pressed the additional parameters button and requested
        /// to change the additional parameters.
        /// </summary>
        /// <param name="areMoreParametersShownDuringTaskStart">
        /// Indicates that the more parameters are shown during start of the task. Only to use properly set first time.
        /// </param>
        public void ActivateMoreParametersMode(bool areMoreParametersShownDuringTaskStart)
        {
            // Callers must check AreMoreParametersAvailable first and must not activate twice.
            // Both cases throw instead of being ignored.
            if (!_areMoreParametersAvailable)
            {
                throw new InvalidOperationException("Currently there are no additional parameters available.");
            }

            if (IsMoreParametersModeActivated)
            {
                throw new InvalidOperationException("More parameters mode is activated already.");
            }

            // The mode flag is set before the states are refreshed, so that the state overrides
            // can see the new mode. While it is set, all event handlers skip their updates.
            IsMoreParametersModeActivated = true;
            AreMoreParametersShownDuringTaskStart = areMoreParametersShownDuringTaskStart;
            
            // Update current parameter states
            using (new LockScope(ServiceLock.Instance))
            {
                UpdateCurrentTaskParameterStates();
                UpdateCurrentItemParameterStates();
            }
        }

        /// <summary>
        /// Deactivates the more parameters mode.
        /// </summary>
        /// <param name="confirmChanges">
        /// Indicates whether the input values of the more parameters should be saved or dismissed.
        /// </param>
        public void DeactivateMoreParametersMode(bool confirmChanges)
        {
            if (!IsMoreParametersModeActivated)
            {
                return;
            }

            // The flags are cleared first, so that the event handlers resume reacting while the
            // save or reload below runs.
            IsMoreParametersModeActivated = false;
            AreMoreParametersShownDuringTaskStart = false;

            // Save and/or update current parameter states and values
            if (confirmChanges)
            {
                // Confirming goes through the normal Save path, so the task and, if changed, the
                // result item are written.
                Save();
            }
            else
            {
                // Dismissing reloads both value sets from the business logic, which overwrites any
                // input made in the more parameters mode.
                UpdateCurrentItemParameterValues();
                UpdateCurrentTaskParameterValues();
            }

            // Recompute the parameter states for the normal mode
            using (new LockScope(ServiceLock.Instance))
            {
                UpdateCurrentTaskParameterStates();
                UpdateCurrentItemParameterStates();
            }
        }

        /// <summary>
        /// Executed when the user begins to edit the view model.
        /// </summary>
        public override void OnBeginEdit()
        {
            base.OnBeginEdit();
            _isCanceled = false;
        }

        /// <summary>
        /// Executed when the user cancels editing.
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            _isCanceled = true;
        }

        /// <summary>
        /// Executed when the user accepts the changes, for example when he presses 'Save'.
        /// </summary>
        public override void OnEndEdit()
        {
            // After a cancel, the base end-edit and the save are both skipped until OnBeginEdit
            // clears the flag again. The flag is volatile because the edit calls may come from
            // different threads.
            if (_isCanceled)
            {
                return;
            }

            base.OnEndEdit();

            // While more parameters mode is active, saving is left to
            // DeactivateMoreParametersMode(true).
            if (IsMoreParametersModeActivated)
            {
                return;
            }

            Save();
        }

        /// <summary>
        /// Saves the input of the task parameters if they are valid and handles the related result item parameters.
        /// </summary>
        public void SaveInput()
        {
            Save();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Used to setup nested view models of this dialog.
        /// </summary>
        private void CreateNestedViewModels()
        {
            // The validator accepts a value only when ValidationHelper returns null or an empty
            // message for it.
            Func<string, bool> validator = value => string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierValue(value));
            Func<string, bool, bool> setter = GuiValidationHelper.ValidateIdentifierValue;

            ResultId1 = new TaskParameterViewModel(validator, setter);
            ResultId2 = new TaskParameterViewModel(validator, setter);
            ResultId3 = new TaskParameterViewModel(validator, setter);
            TaskId1 = new TaskParameterViewModel(validator, setter);
            TaskId2 = new TaskParameterViewModel(validator, setter);
            TaskId3 = new TaskParameterViewModel(validator, setter);

            ResultId1.UpdateDataTemplate(TaskParameterType.ValueOnly);
            ResultId2.UpdateDataTemplate(TaskParameterType.ValueOnly);
            ResultId3.UpdateDataTemplate(TaskParameterType.ValueOnly);
            TaskId1.UpdateDataTemplate(TaskParameterType.ValueOnly);
            TaskId2.UpdateDataTemplate(TaskParameterType.ValueOnly);
            TaskId3.UpdateDataTemplate(TaskParameterType.ValueOnly);

            // The base id models are created and set to ValueOnly first, so overrides can rely on
            // them existing.
            OnCreateNestedViewModels();
        }

        /// <summary>
        /// Saves the input of the task parameters and handles the related result item parameters.
        /// </summary>
        protected void Save()
        {
            // Protect the complete save operation with a single lock
            // Do this explicitely due to the specific exclusions explained below
            using (new LockScope(ServiceLock.Instance))
            {
                // 1. Save to task
                SaveToTask();

                // 2. Evaluate changes and save to item, if available and
                // 3. Update GUI via Dispatcher
                var itemParameterHasChanged = EvaluateCurrentItemParameterChanges();
                // When no result id and no subclass item parameter differs, the busy indicator,
                // the worker round trip and the item refresh are all skipped. The task ids have
                // already been written by SaveToTask.
                if (!itemParameterHasChanged)
                {
                    // No need to save item parameters and update each view model
                    return;
                }

                // Show busy indicator during saving of result id parameters
                IBusyIndicatorService busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
                Guid busyIndicator = busyIndicatorService.Show(false);

                // ... use the blocking business worker to execute the saving
                ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker").DoTask(() =>
                    {
                        // This reads _newResultId1Value to _newResultId3Value as
                        // EvaluateCurrentItemParameterChanges left them. It does not read the text
                        // boxes, so text typed after Save was entered is not written here.
                        SaveItemProperties();

                        // Update and show result of blocking business worker at GUI level
                        GuiWorker.DoTask(() =>
                            {
                                busyIndicatorService.Hide(busyIndicator);
                                UpdateCurrentItemParameterStates();
                                UpdateCurrentItemParameterValues();
                            }
                        );
                    }
                );
            }
        }

        /// <summary>
        /// Updates the inputs required to view the task parameters. This method must be called after
        /// the AreMoreParametersAvailable and ImportantParametersWidth properties were set or when specific
        /// circumstances like bottommittel change occur (necessity to switch parameters horizontally).
        /// This method only fills the collections but does not refresh values.
        /// </summary>
        private void UpdateParameterView()
        {
            // Update parameter visibility in case of Terminal width display.
            // Because we cannot be sure whether and how many calls follow
            // clear the collections and refill always.
            // All parameters of the current method are placed horizontally in two rows. If the user asks more, he gets
            // instead of the second row a second parameter in the first row.
            if (!HasTerminalSmallDisplay)
            {
                return;
            }

            // The rows are rebuilt from scratch on every call. This keeps repeated calls from
            // adding duplicates.
            TaskParametersRow1.Clear();
            TaskParametersRow2.Clear();

            int parameterCount = EvaluateMaxVisibleTaskParameterCount();
            int visibleParameterCount = 0;
            var tppList = new List<TaskParameterViewModel>() { TaskId1, TaskId2, TaskId3, ResultId1, ResultId2, ResultId3 };

            // Add additional task parameters
            System.Collections.ObjectModel.Collection<TaskParameterViewModel> additonalTaskParameters = GetAdditionalImportantTaskParameters();
            // The subclass may return an empty collection. In that case only the six id parameters
            // compete for the slots.
            tppList.AddRange(additonalTaskParameters);

            Action onSaveCallback = Save;
            // The order is task ids, then result ids, then the subclass's extra parameters. Hidden
            // ones are skipped. With five shown and a limit of 4, the first four fill row 1 with
            // two and row 2 with two, and the fifth is left out. With a limit of 2, only row 1 is
            // filled.
            foreach (var tpp in tppList)
            {
                if (!tpp.IsShown)
                {
                    continue;
                }
                if (visibleParameterCount >= parameterCount)
                {
                    break;
                }

                // Each placed parameter gets Save as its confirm callback and the width computed
                // in UpdateLayout. Parameters that are not placed keep whatever callback and width
                // they had before.
                tpp.SetSaveCallback(onSaveCallback);
                tpp.ParametersWidth = ImportantParametersWidthSmallDisplay;
                if (TaskParametersRow1.Count < 2)
                {
                    TaskParametersRow1.Add(tpp);
                }
                else if (TaskParametersRow2.Count < 2)
                {
                    TaskParametersRow2.Add(tpp);
                }
                visibleParameterCount++;
            }
        }

        /// <summary>
        /// Saves the normal task parameters to the current weighing task.
        /// </summary>
        private void SaveToTask()
        {
            // While set, OnWeighingTaskApplicationFacadeCurrentTaskChanged ignores events. Writing
            // TaskIdValue1 to TaskIdValue3 and the subclass's own saves can raise task change
            // events. Those would reload the fields from the task in the middle of a save. The
            // flag is cleared only after OnSaveToTask returns.
            _suspendCurrentTaskPropertyChanges = true;

            // Normalise empty input to empty string.
            string newTaskId1Value = TaskId1.ValueText ?? string.Empty;
            string newTaskId2Value = TaskId2.ValueText ?? string.Empty;
            string newTaskId3Value = TaskId3.ValueText ?? string.Empty;

            // Prepare for parallel operation by AGPS
            using (new LockScope(ServiceLock.Instance))
            {
                // Save work properties for weighing task (of task parameters)
                _weighingTaskApplicationFacade.CurrentTask.TaskIdValue1 = newTaskId1Value;
                _weighingTaskApplicationFacade.CurrentTask.TaskIdValue2 = newTaskId2Value;
                _weighingTaskApplicationFacade.CurrentTask.TaskIdValue3 = newTaskId3Value;
            }

            // Saving operation after the implementation of the base class
            OnSaveToTask();

            _suspendCurrentTaskPropertyChanges = false;
        }

        /// <summary>
        /// Saves the normal item parameters to the current result item.
        /// </summary>
        private void SaveItemProperties()
        {
            // Prepare for parallel operation by AGPS
            using (new LockScope(ServiceLock.Instance))
            {
                var resultItem = _weighingTaskApplicationFacade.CurrentItem as IWeighingResultItem;
                // The current item may have changed between queuing and running on the worker.
                // When it is no longer a result item, nothing is written and OnSaveItemProperties
                // is not called.
                if (resultItem == null)
                {
                    return;
                }

                resultItem.SetResultIdValues(_newResultId1Value, _newResultId2Value, _newResultId3Value);

                // Saving operation after the implementation of the base class
                OnSaveItemProperties();
            }
        }

        /// <summary>
        /// Checks whether one of the result id fields of the current result from the business logic has changed and calls
        /// the implementation.
        /// </summary>
        /// <returns>
        /// True when a change occurred an the normal item parameters should be saved, else false.
        /// </returns>
        private bool EvaluateCurrentItemParameterChanges()
        {
            // Prepare for parallel operation by AGPS
            using (new LockScope(ServiceLock.Instance))
            {
                // Are pending item changes allowed?
                var resultItem = _weighingTaskApplicationFacade.CurrentItem as IWeighingResultItem;
                // Only IWeighingResultItem items carry result ids. For any other item nothing is
                // saved and no busy indicator is shown.
                if (resultItem == null)
                {
                    return false;
                }

                // Null from the business logic is treated as an empty string. A null stored value
                // compared with an empty text box therefore does not count as a change.
                string currentResultId1Value = resultItem.ResultIdValue1 ?? string.Empty;
                string currentResultId2Value = resultItem.ResultIdValue2 ?? string.Empty;
                string currentResultId3Value = resultItem.ResultIdValue3 ?? string.Empty;
                bool resultIdHasChanged = false;

                // The new values are stored in fields rather than locals, because
                // SaveItemProperties reads them later on the business worker.
                _newResultId1Value = ResultId1.ValueText ?? string.Empty;
                _newResultId2Value = ResultId2.ValueText ?? string.Empty;
                _newResultId3Value = ResultId3.ValueText ?? string.Empty;

                // Behaviour with active ID wizard (Managed ID) current results from business logic contain null
                // as result of setting current task to new method
                if (!Equals(currentResultId1Value, _newResultId1Value)
                    || !Equals(currentResultId2Value, _newResultId2Value)
                    || !Equals(currentResultId3Value, _newResultId3Value))
                {
                    resultIdHasChanged = true;
                }

                // Evaluation operation after the implementation of the base class
                var resultHasChanged = OnEvaluateCurrentItemParameterChanges();
                return resultIdHasChanged || resultHasChanged;
            }
        }

        /// <summary>
        /// <para>
        /// Updates the whole labels and parameter states according to the current <see cref="IWeighingMethod"/>.
        /// </para>
        /// <para>
        /// Works differently depending on current state to be updated:
        /// If current method is the same as in _weighingMethodOfCurrentTask only states and values are updated.
        /// If methods differ all texts and states will be set new.
        /// </para>
        /// </summary>
        private void UpdateCurrentTask()
        {
            // CurrentTask is read without a null check, so a current task must exist whenever this
            // runs, including during construction.
            IWeighingMethod currentMethod = _weighingTaskApplicationFacade.CurrentTask.Method;

            // Update parameter states and texts in case the method has changed
            bool methodHasChanged = !ReferenceEquals(currentMethod, _weighingMethodOfCurrentTask);
            // A new method instance changes labels, visibility and layout, so everything is
            // rebuilt. States come before UpdateLayout so that the layout and the IsShown checks
            // in UpdateParameterView work on the new method's states. Values are loaded last,
            // after the labels.
            if (methodHasChanged)
            {
                _weighingMethodOfCurrentTask = currentMethod;
                UpdateCurrentTaskParameterStates();
                UpdateCurrentItemParameterStates();
                UpdateLayout();
                UpdateAllParameterLabelTexts();
                UpdateCurrentTaskParameterValues();
                UpdateCurrentItemParameterValues();
            }
            else
            {
                // With the same method instance, labels and layout stay as they are and only
                // states and values are refreshed.
                UpdateCurrentTaskParameterStates();
                UpdateCurrentTaskParameterValues();
                UpdateCurrentItemParameterStates();
                UpdateCurrentItemParameterValues();
            }
        }

        /// <summary>
        /// Updates all labels texts of the parameters according to the current <see cref="IWeighingMethod"/> instance
        /// if available.
        /// This method must be called in the GUI Thread.
        /// </summary>
        private void UpdateAllParameterLabelTexts()
        {
            // When the task has no method yet, the labels keep their previous texts, and subclass
            // labels are not updated either.
            if (CurrentMethod == null)
            {
                return;
            }

            ResultId1.UpdateLabelText(CurrentMethod.ResultIdName1.Translate());
            ResultId2.UpdateLabelText(CurrentMethod.ResultIdName2.Translate());
            ResultId3.UpdateLabelText(CurrentMethod.ResultIdName3.Translate());
            TaskId1.UpdateLabelText(CurrentMethod.TaskIdName1.Translate());
            TaskId2.UpdateLabelText(CurrentMethod.TaskIdName2.Translate());
            TaskId3.UpdateLabelText(CurrentMethod.TaskIdName3.Translate());
            OnUpdateAllParameterLabelTexts();
        }

        /// <summary>
        /// Updates the states of the parameters according to the current <see cref="IWeighingMethod"/>.
        /// </summary>
        private void UpdateCurrentTaskParameterStates()
        {
            // Evaluate the current state of the task parameters with the view interface.
            ParameterState globalTaskParameterState = _weighingTaskGuiService.EvaluateGlobalTaskParameterState();
            
            TaskId1.UpdateState(EvaluateTaskIdState(1, globalTaskParameterState));
            TaskId2.UpdateState(EvaluateTaskIdState(2, globalTaskParameterState));
            TaskId3.UpdateState(EvaluateTaskIdState(3, globalTaskParameterState));

            // Update the view
            OnUpdateCurrentTaskParameterStates(globalTaskParameterState);
        }

        /// <summary>
        /// Updates the states of the parameters according to the current <see cref="IWeighingMethod"/>.
        /// </summary>
        private void UpdateCurrentItemParameterStates()
        {
            // Evaluate the states of the controls
            var globalItemParameterState = _weighingTaskGuiService.EvaluateGlobalItemParameterState();

            ResultId1.UpdateState(EvaluateResultIdState(1, globalItemParameterState));
            ResultId2.UpdateState(EvaluateResultIdState(2, globalItemParameterState));
            ResultId3.UpdateState(EvaluateResultIdState(3, globalItemParameterState));

            // Update the view
            OnUpdateCurrentItemParameterStates(globalItemParameterState);
        }

        /// <summary>
        /// Updates the values of the task parameters according to the current <see cref="IWeighingTask"/>.
        /// This method must be called in the GUI Thread.
        /// </summary>
        private void UpdateCurrentTaskParameterValues()
        { 
            // Prepare for parallel operation by AGPS
            using (new LockScope(ServiceLock.Instance))
            {
                // Null task ids are shown as empty text.
                TaskId1.ValueText = _weighingTaskApplicationFacade.CurrentTask.TaskIdValue1 ?? string.Empty;
                TaskId2.ValueText = _weighingTaskApplicationFacade.CurrentTask.TaskIdValue2 ?? string.Empty;
                TaskId3.ValueText = _weighingTaskApplicationFacade.CurrentTask.TaskIdValue3 ?? string.Empty;
            }
            OnUpdateCurrentTaskParameterValues();
        }

        /// <summary>
        /// Updates the values of the item parameters according to the current <see cref="IWeighingTask"/>.
        /// This method must be called in the GUI Thread.
        /// </summary>
        private void UpdateCurrentItemParameterValues()
        {
            // Prepare for parallel operation by AGPS
            using (new LockScope(ServiceLock.Instance))
            {
                // Behaviour with active ID wizard (Managed ID) is same as ResultIdValue1 -
                // current results from business logic contain null as result of setting current task to new method
                var resultItem = _weighingTaskApplicationFacade.CurrentItem as IWeighingResultItem;
                // For a non-result item the result id fields keep their previous text, and the
                // subclass value update is also skipped.
                if (resultItem == null)
                {
                    return;
                }

                ResultId1.ValueText = resultItem.ResultIdValue1 ?? string.Empty;
                ResultId2.ValueText = resultItem.ResultIdValue2 ?? string.Empty;
                ResultId3.ValueText = resultItem.ResultIdValue3 ?? string.Empty;
            }
            OnUpdateCurrentItemParameterValues();
        }

        /// <summary>
        /// Updates the layout of the Task Parameters control according to the current method settings and the
        /// display circumstances (Big Display Terminal / Anywhere vs. Small Display Terminal).
        /// </summary>
        private void UpdateLayout()
        {
            // This is set before the width is chosen, because the width depends on it. On a large
            // display only this flag and UpdateParameterView, which returns at once there, are
            // affected.
            AreMoreParametersAvailable = OnEvaluateAreMoreParametersAvailable();

            if (HasTerminalSmallDisplay)
            {
                // Update related properties
                var importantParametersCount = OnEvaluateImportantParametersCountForSmallDisplay();
                if (AreMoreParametersAvailable)
                {
                    // Widths for the small display: with more parameters available, two or more
                    // important parameters get 206 each, and a single one gets 410. Without more
                    // parameters they get 240 or 480. So one parameter takes about twice the width
                    // of one of a pair, for example 2 x 206 = 412 against 410.
                    ImportantParametersWidthSmallDisplay = importantParametersCount > 1 ? 206 : 410;
                }
                else
                {
                    ImportantParametersWidthSmallDisplay = importantParametersCount > 1 ? 240 : 480;
                }
            }

            // Update the view
            UpdateParameterView();
        }

        /// <summary>
        /// Evaluates the number of task parameters that are visible in total.
        /// </summary>
        /// <returns>
        /// The number of task parameters that are visible.
        /// </returns>
        protected int EvaluateIdParametersCount()
        {
            var allParameters = new List<TaskParameterViewModel>()
            {
                ResultId1,
                ResultId2,
                ResultId3,
                TaskId1,
                TaskId2,
                TaskId3,
            };
            int visibleIdParametersCount = allParameters.Count(parameter => parameter.IsShown);
            return visibleIdParametersCount;
        }

        /// <summary>
        /// Evaluates the number of task parameters that are visible at most.
        /// In case of Small Display Terminal some additional handling may apply.
        /// In case of Anywhere and Big Display Terminal GUI the panel height is adapted as well.
        /// </summary>
        /// <returns>
        /// A numeric representation of the maximum number of visiable task parameters.
        /// </returns>
        protected int EvaluateMaxVisibleTaskParameterCount()
        {
            if (HasTerminalSmallDisplay)
            {
                // On the small display there are four slots, two rows of two, or two slots when
                // SmartTrac is enabled. UpdateParameterView stops adding parameters at this count.
                return CurrentMethod.IsSmartTracEnabled ? 2 : 4;
            }
            
            // 4 for no Care Id, 3 for Care Id, determines panel height of interface control
            TaskParametersHeight = CurrentMethod.IsSmartTracEnabled ? 156 : 208;
            // Not on the small display, this caps the count at 3 parameters with SmartTrac and 4
            // without, matching the height set above.
            return CurrentMethod.IsSmartTracEnabled ? 3 : 4;
        }

        /// <summary>
        /// <para>Determines the GUI state of the result id field with the passed number.</para>
        /// <para>It only evaluates the individual state based on the current method settings.</para>
        /// <para>
        /// If you need the GUI state considering the global configuration use this method to 
        /// determine the individual state and refine it with the global state.
        /// </para>
        /// </summary>
        /// <param name="resultIdNumber">
        /// Number from 1 to 3 referencing the list of three result id parameters.
        /// </param>
        /// <param name="globalItemParameterState">
        /// Global state of the item parameters.
        /// </param>
        /// <returns>
        /// Local GUI state of the requested result id field.
        /// The effective evaluation may still be overridden by a more restrictive global setting.
        /// </returns>
        private ParameterState EvaluateResultIdState(int resultIdNumber, ParameterState globalItemParameterState)
        {
            IWeighingMethod method = CurrentMethod;

            switch (resultIdNumber)
            {
                case 1:
                    // A field is unavailable when the method defines fewer result ids than its
                    // number. For example, with ResultIdCount 2, field 3 is NotAvailable whatever
                    // the global state is.
                    if (method.ResultIdCount == 0)
                    {
                        return ParameterState.NotAvailable;
                    }
                    break;
                case 2:
                    if (method.ResultIdCount < 2)
                    {
                        return ParameterState.NotAvailable;
                    }
                    break;
                case 3:
                    if (method.ResultIdCount < 3)
                    {
                        return ParameterState.NotAvailable;
                    }
                    break;
                default:
                    // Only numbers 1 to 3 are valid, and any other number throws before the global
                    // state is considered.
                    throw new InvalidOperationException("Result ID number out of expected range (1-3): " + resultIdNumber);
            }

            // Any global state other than Editable is passed through unchanged, so the global
            // setting can only restrict a field, never widen it.
            if (globalItemParameterState != ParameterState.Editable)
            {
                return globalItemParameterState;
            }

            switch (resultIdNumber)
            {
                case 1:
                    // A result id whose mode is anything other than IdentifierSuffix.None is shown
                    // but locked, even when the global state allows editing.
                    if (method.ResultIdMode1 != IdentifierSuffix.None)
                    {
                        return ParameterState.NotEditable;
                    }
                    break;
                case 2:
                    if (method.ResultIdMode2 != IdentifierSuffix.None)
                    {
                        return ParameterState.NotEditable;
                    }
                    break;
                case 3:
                    if (method.ResultIdMode3 != IdentifierSuffix.None)
                    {
                        return ParameterState.NotEditable;
                    }
                    break;
            }

            return ParameterState.Editable;
        }

        /// <summary>
        /// <para>Determines the GUI state of the task id field with the passed number.</para>
        /// <para>It only evaluates the individual state based on the current method settings.</para>
        /// <para>
        /// If you need the GUI state considering the global configuration use this method to 
        /// determine the individual state and refine it with the global state.
        /// </para>
        /// </summary>
        /// <param name="taskIdNumber">
        /// Number from 1 to 3 referencing the list of three task id parameters.
        /// </param>
        /// <param name="globalTaskParameterState">
        /// Global state of the task parameters.
        /// </param>
        /// <returns>Local GUI state of the requested task id field.</returns>
        private ParameterState EvaluateTaskIdState(int taskIdNumber, ParameterState globalTaskParameterState)
        {
            IWeighingMethod method = CurrentMethod;

            switch (taskIdNumber)
            {
                case 1:
                    // The same rule as for result ids applies, based on TaskIdCount. For example,
                    // with TaskIdCount 0, all three task id fields are NotAvailable.
                    if (method.TaskIdCount == 0)
                    {
                        return ParameterState.NotAvailable;
                    }
                    break;
                case 2:
                    if (method.TaskIdCount < 2)
                    {
                        return ParameterState.NotAvailable;
                    }
                    break;
                case 3:
                    if (method.TaskIdCount < 3)
                    {
                        return ParameterState.NotAvailable;
                    }
                    break;
                default:
                    throw new InvalidOperationException("Task ID number out of expected range (1-3): " + taskIdNumber);
            }

            // A non-editable global task state overrides the editable case for every available
            // task id.
            if (globalTaskParameterState != ParameterState.Editable)
            {
                return globalTaskParameterState;
            }

            switch (taskIdNumber)
            {
                case 1:
                    // Any mode other than IdentifierSuffix.None locks the task id against editing.
                    if (method.TaskIdMode1 != IdentifierSuffix.None)
                    {
                        return ParameterState.NotEditable;
                    }
                    break;
                case 2:
                    if (method.TaskIdMode2 != IdentifierSuffix.None)
                    {
                        return ParameterState.NotEditable;
                    }
                    break;
                case 3:
                    if (method.TaskIdMode3 != IdentifierSuffix.None)
                    {
                        return ParameterState.NotEditable;
                    }
                    break;
            }

            return ParameterState.Editable;
        }

        /// <summary>
        /// Execution helper.
        /// Decides whether execution of the given method should be done by base class or by GUI worker thread.
        /// </summary>
        private void HandleEvent(Action invoke)
        {
            if (IsDisposed)
            {
                return;
            }

            if (!GuiWorker.CheckAccess())
            {
                // A call from another thread is queued again on the GUI worker and re-enters this
                // method. The IsDisposed check then runs once more on the GUI thread, because the
                // model may have been disposed while the call waited in the queue.
                GuiWorker.DoTask(() => HandleEvent(invoke));
            }
            else
            {
                invoke();
            }
        }

        /// <summary>
        /// Updates parameter texts since the culture changed.
        /// </summary>
        /// <param name="sender"> Event sender. </param>
        /// <param name="e"> Empty argument object.</param>
        private void OnCultureChanged(object sender, EventArgs e)
        {
            HandleEvent(() =>
                {
                    // In more parameters mode the texts are not refreshed on a culture change, and
                    // nothing refreshes them when the mode ends, only later events do.
                    if (IsMoreParametersModeActivated)
                    {
                        return;
                    }

                    using (new LockScope(ServiceLock.Instance))
                    {
                        if (DidMethodTypeChange())
                        {
                            return;
                        }
                        UpdateAllParameterLabelTexts();
                        UpdateCurrentTaskParameterValues();
                        UpdateCurrentItemParameterValues();
                    }
                }
            );
        }

        /// <summary>
        /// Handles the event that the block state of some element occoured.
        /// </summary>
        /// <param name="sender"> Event sender. </param>
        /// <param name="args"> Empty argument object.</param>
        private void OnApplicationBlockStateChanged(object sender, EventArgs args)
        {
            HandleEvent(() =>
                {
                    if (IsMoreParametersModeActivated)
                    {
                        return;
                    }

                    using (new LockScope(ServiceLock.Instance))
                    {
                        // Lock is needed because input from background thread.
                        if (DidMethodTypeChange())
                        {
                            return;
                        }
                        UpdateCurrentTaskParameterStates();
                        UpdateCurrentItemParameterStates();
                    }
                }
            );
        }

        /// <summary>
        /// Handles a global property change of the <see cref="GuiServices.IWeighingTaskGuiService"/>.
        /// </summary>
        /// <param name="sender"> Event sender. </param>
        /// <param name="args"> Property changed event argument. </param>
        private void OnWeighingTaskGuiServicePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only consider changes of IsWeighingTaskProcessStarted
            if (!args.PropertyName.Equals("IsWeighingTaskProcessStarted"))
            {
                return;
            }

            HandleEvent(() =>
                {
                    if (IsMoreParametersModeActivated)
                    {
                        return;
                    }

                    using (new LockScope(ServiceLock.Instance))
                    {
                        // Lock is needed because input from background thread.
                        if (DidMethodTypeChange())
                        {
                            return;
                        }
                        UpdateCurrentTaskParameterStates();
                        UpdateCurrentItemParameterStates();
                    }
                }
            );
        }

        /// <summary>
        /// Handles the event that the current task object has changed. Typically this happens after
        /// the creation of a new task or after the loading of a task.
        /// Second handles the property change on current task (by business logic) to refresh the GUI.
        /// </summary>
        void OnWeighingTaskApplicationFacadeCurrentTaskChanged(object sender, EventArgs e)
        {
            HandleEvent(() =>
                {
                    // Events caused by this model's own SaveToTask, and events that arrive while
                    // more parameters mode is active, leave the fields as they are.
                    if (_suspendCurrentTaskPropertyChanges || IsMoreParametersModeActivated)
                    {
                        return;
                    }

                    using (new LockScope(ServiceLock.Instance))
                    {
                        // Lock is needed because input from background thread.
                        if (DidMethodTypeChange())
                        {
                            return;
                        }
                        // This is reached only when the method type is unchanged, so a change of
                        // method instance within the same type is what triggers the full relabel
                        // and layout in UpdateCurrentTask.
                        UpdateCurrentTask();
                    }
                }
            );
        }

        /// <summary>
        /// Returns true when the current task's method type differs from the type of the method
        /// stored by the last UpdateCurrentTask.
        /// </summary>
        private bool DidMethodTypeChange()
        {
            // This is false until UpdateCurrentTask has stored a method. It compares MethodType,
            // not the instance, so a different method of the same type still counts as no change.
            // When the type differs, the event handlers update nothing.
            var methodChanged = _weighingMethodOfCurrentTask != null
                               && _weighingMethodOfCurrentTask.MethodType != _weighingTaskApplicationFacade.CurrentTask.Method.MethodType;
            return methodChanged;
        }

        /// <summary>
        /// Handles the event that the current item in the business logic object has changed. Typically this happens after 
        /// calling the application's next or previous methods, depending on whether you are performing a forward- or backward-
        /// counting weighing task.
        /// </summary>
        void OnWeighingTaskApplicationFacadeCurrentItemChanged(object sender, EventArgs e)
        {
            HandleEvent(() =>
                {
                    if (IsMoreParametersModeActivated)
                    {
                        return;
                    }

                    using (new LockScope(ServiceLock.Instance))
                    {
                        // Lock is needed because input from background thread.
                        if (DidMethodTypeChange())
                        {
                            return;
                        }
                        // Task states are refreshed as well, because moving to another item can
                        // change whether task parameters may still be edited.
                        UpdateCurrentTaskParameterStates();
                        UpdateCurrentItemParameterValues();
                        UpdateCurrentItemParameterStates();
                    }
                }
            );
        }

        /// <summary>
        /// Releases resources like event handlers which need to be released in any case
        /// Must only be called from the GUI worker thread.
        /// </summary>
        protected virtual void ReleaseResources()
        {
            // Both task events share one handler, so both subscriptions are removed.
            _weighingTaskApplicationFacade.CurrentTaskChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
           _weighingTaskApplicationFacade.CurrentTasksPropertyChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
           _weighingTaskApplicationFacade.CurrentItemChanged -= OnWeighingTaskApplicationFacadeCurrentItemChanged;
            _weighingMethodOfCurrentTask = null;
            ServiceLocator.Default.GetInstance<ILocalization>().CultureChanged -= OnCultureChanged;
            ResultId1.Dispose();
            ResultId2.Dispose();
            ResultId3.Dispose();
            TaskId1.Dispose();
            TaskId2.Dispose();
            TaskId3.Dispose();
            // The null checks cover a second call, after Dispose has cleared
            // _weighingTaskGuiService.
            if (_weighingTaskGuiService != null)
            {
                _weighingTaskGuiService.PropertyChanged -= OnWeighingTaskGuiServicePropertyChanged;
            }
            if (DaVinciApplication != null)
            {
                DaVinciApplication.BlockStateChanged -= OnApplicationBlockStateChanged;
            }
        }

        /// <summary>
        /// Called during Dispose() of the IDisposable pattern to release all contained resources.
        /// </summary>
        /// <param name="disposing">
        /// If true, disposes all reference types. False disposes only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The disposing check and the IsDisposed check together make a second Dispose call
            // skip ReleaseResources, so handlers are not unsubscribed twice and the nested models
            // are not disposed twice.
            if (disposing && !IsDisposed)
            {
                ReleaseResources();
                _weighingTaskGuiService = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    } // TaskParametersViewModel
} // PRIRONOR.DaVinci.Gui
