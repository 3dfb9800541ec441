/*
 * Presents the state of the workflow currently on the sample changer for GUI binding: the wheel
 * position and per-item quick states through an owned SampleChangerViewModel, a pause flag and
 * localized reason, a substance label and name, and a "current / total" sample count. Initialize
 * must be called after construction; it creates the child view model and, under
 * ServiceLock.Instance, attaches to the automated dosing or solution workflow the facade currently
 * exposes. Event handlers called off the GUI worker re-post themselves to it and then refresh the
 * properties. A workflow-change event detaches from the old workflow and attaches to the new one,
 * and Dispose removes every handler and disposes the child view model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using PRIRONOR.DaVinci.Base.Threading;


namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// Provides sample changer task related data.
  /// </summary>
  public class SampleChangerStateViewModel : NotifyPropertyChangedBase
  {
    /// <summary>
    /// Set once by Dispose and read first by every event handler, so handlers return without work
    /// after disposal, including calls already queued on the GUI worker; volatile so a write on one
    /// thread is seen by handlers running on another.
    /// </summary>
    private volatile bool _disposed;


    #region static, always constrained
    /// <summary>
    /// Shared by all instances and passed to the base constructor; the static constructor fills in
    /// its property mappings.
    /// </summary>
    private static readonly ITypeDescriptor<SampleChangerStateViewModel> TypeDescriptor
    = GetTypeDescriptor<SampleChangerStateViewModel>();
    #endregion static, always constrained


    #region non-static
    #region variables
    /// <summary>
    /// Our worker.
    /// </summary>
    private IWorker _guiWorker;

    private string _currentSubstanceDataName;

    private string _substanceDataLabel;

    private string _currentCountFormatted;

    private string _pausedReason;

    private bool _isPaused;

    /// <summary>
    /// Non-null while this instance holds handlers on an automated dosing workflow; set by
    /// Initialize or the workflow-change handler and cleared when those handlers are removed.
    /// </summary>
    private IAutomatedDosingWorkflow _automatedDosingWorkflow;

    /// <summary>
    /// Non-null while this instance holds handlers on a solution workflow; set and cleared the same
    /// way as _automatedDosingWorkflow.
    /// </summary>
    private ISolutionWorkflow _solutionWorkflow;

    /// <summary>
    /// Owned child view model: created by Initialize and disposed when it is replaced or when this
    /// instance is disposed.
    /// </summary>
    private SampleChangerViewModel _sampleChangerViewModel;

    private readonly IWeighingTaskApplicationFacade _applicationFacade;

    private readonly ILocalization _localization;
    #endregion variables

    #region constructors
    /// <summary>
    /// Runs before the first instance is built, so every instance's descriptor already has these
    /// five name-to-getter mappings; each name matches the string that property's setter passes to
    /// OnPropertyChanged.
    /// </summary>
    static SampleChangerStateViewModel()
    {
      TypeDescriptor.MapProperty("CurrentSubstanceDataName", vm => vm.CurrentSubstanceDataName);
      TypeDescriptor.MapProperty("CurrentCountFormatted", vm => vm.CurrentCountFormatted);
      TypeDescriptor.MapProperty("SubstanceDataLabel", vm => vm.SubstanceDataLabel);
      TypeDescriptor.MapProperty("PausedReason", vm => vm.PausedReason);
      TypeDescriptor.MapProperty("IsPaused", vm => vm.IsPaused);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="applicationFacade">
    /// The application facade.
    /// </param>
    /// <param name="guiWorker">
    /// Gui worker.
    /// </param>
    /// <param name="localization">
    /// The localization.
    /// </param>
    public SampleChangerStateViewModel(IWeighingTaskApplicationFacade applicationFacade, IWorker guiWorker, ILocalization localization)
      : base(TypeDescriptor)
    {
      this._applicationFacade = ParameterHelper.ThrowIfNull(applicationFacade, "applicationFacade");
      this._guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
      this._localization = ParameterHelper.ThrowIfNull(localization, "localization");
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void Initialize()
    {
      // The child view model must exist before the update calls below, which push the position and
      // item states into it.
      this.SampleChangerViewModel = new SampleChangerViewModel(this._guiWorker, this._localization);
      
      // Reading the current workflow, attaching handlers and copying its initial state all happen
      // inside one ServiceLock.Instance scope.
      using (new LockScope(ServiceLock.Instance))
      {
        // Both casts use as, so a workflow of the other type leaves the matching field null; when
        // a workflow implements both interfaces, the automated dosing branch below is the one
        // taken.
        _solutionWorkflow = _applicationFacade.CurrentSampleChangerWorkflow as ISolutionWorkflow;
        _automatedDosingWorkflow = _applicationFacade.CurrentSampleChangerWorkflow as IAutomatedDosingWorkflow;
        _applicationFacade.CurrentSampleChangerWorkflowChanged += OnCurrentSampleChangerWorkflowChanged;

        // Only one branch runs; when neither interface matches, no workflow handlers are attached
        // and the properties keep their defaults until the facade reports another workflow.
        if (null != _automatedDosingWorkflow)
        {
          _automatedDosingWorkflow.WorkflowStateChanged += OnAutomatedDosingStateChanged;
          _automatedDosingWorkflow.CurrentSubstanceDataChanged += OnSubstanceChanged;

          // Copies the workflow's current state so the display is filled at once instead of
          // waiting for the next state-change event.
          var sampleChangerWorkflowState = _automatedDosingWorkflow.WorkflowState;
          var sampleChangerPosition = sampleChangerWorkflowState.SampleChangerPosition;
          var substanceQuickStates = sampleChangerWorkflowState.ItemOnSampleChangerQuickStates;

          UpdateSampleChangerViewModel(sampleChangerPosition, substanceQuickStates);
          UpdateUiAutomatedDosingWorkflow(sampleChangerWorkflowState);

          if (null != _automatedDosingWorkflow.CurrentSubstanceData)
          {
            this.CurrentSubstanceDataName = _automatedDosingWorkflow.CurrentSubstanceData.SubstanceName;
          }
          else
          {
            this.CurrentSubstanceDataName = null;
          }
        }
        else if (null != _solutionWorkflow)
        {
          // Same steps as the automated dosing branch, but the label is picked by the solution's
          // current component.
          _solutionWorkflow.WorkflowStateChanged += OnSolutionStateChanged;
          _solutionWorkflow.CurrentSubstanceDataChanged += OnSubstanceChanged;

          var sampleChangerWorkflowState = _solutionWorkflow.WorkflowState;
          var sampleChangerPosition = sampleChangerWorkflowState.SampleChangerPosition;
          var substanceQuickStates = sampleChangerWorkflowState.ItemOnSampleChangerQuickStates;

          UpdateSampleChangerViewModel(sampleChangerPosition, substanceQuickStates);
          UpdateUiSolutionWorkflow(sampleChangerWorkflowState);

          if (null != _solutionWorkflow.CurrentSubstanceData)
          {
            this.CurrentSubstanceDataName = _solutionWorkflow.CurrentSubstanceData.SubstanceName;
          }
          else
          {
            this.CurrentSubstanceDataName = null;
          }
        }
      }
    }

    #endregion constructors

    #region Dispose
    ///<summary>
    /// Releases unmanaged and - optionally - managed resources
    ///</summary>
    ///<param name="disposing">
    /// <see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.
    ///</param>
    protected override void Dispose(bool disposing)
    {
      // Only the first call with disposing true releases anything; later calls, and calls with
      // disposing false, go straight to the base.
      if (disposing && !_disposed)
      {
        ReleaseResources();

        // Cleared after the handlers are detached; any handler that still runs checks _disposed
        // before it touches the worker.
        this._guiWorker = null;

        this._disposed = true;
      }
      base.Dispose(disposing);
    }

    private void ReleaseResources()
    {
      // Removes every handler this instance added, on the facade and on whichever workflow fields
      // are set, so those objects no longer hold references to this instance.
      this._applicationFacade.CurrentSampleChangerWorkflowChanged -= OnCurrentSampleChangerWorkflowChanged;
      this._sampleChangerViewModel.Dispose();

      if (null != this._automatedDosingWorkflow)
      {
        _automatedDosingWorkflow.WorkflowStateChanged -= OnAutomatedDosingStateChanged;
        _automatedDosingWorkflow.CurrentSubstanceDataChanged -= OnSubstanceChanged;
        this._automatedDosingWorkflow = null;
      }
      if (null != this._solutionWorkflow)
      {
        _solutionWorkflow.WorkflowStateChanged -= OnSolutionStateChanged;
        _solutionWorkflow.CurrentSubstanceDataChanged -= OnSubstanceChanged;
        this._solutionWorkflow = null;
      }
    }

    #endregion Dispose

    #region properties
    /// <summary>
    /// Gets or sets the SampleChangerViewModel.
    /// </summary>
    /// <value>The SampleChangerViewModel.</value>
    public SampleChangerViewModel SampleChangerViewModel
    {
      get { return _sampleChangerViewModel; }
      private set
      {
        // Reassigning the same instance returns early so the live child is not disposed; a
        // different instance disposes the old one before taking its place.
        if (ReferenceEquals(_sampleChangerViewModel, value))
        {
          return;
        }
        if (null != _sampleChangerViewModel)
        {
          _sampleChangerViewModel.Dispose();
        }
        _sampleChangerViewModel = value;
        OnPropertyChanged("SampleChangerViewModel");
      }
    }

    /// <summary>
    /// The task count formatted.
    /// </summary>
    public string CurrentCountFormatted
    {
      get { return _currentCountFormatted; }

      private set
      {
        // String == compares by value, so PropertyChanged fires only when the text really changes;
        // null to null raises nothing, which holds for the other string setters as well.
        if (_currentCountFormatted == value)
        {
          return;
        }

        _currentCountFormatted = value;
        OnPropertyChanged("CurrentCountFormatted");
      }
    }

    /// <summary>
    /// The current substance data name.
    /// </summary>
    public string CurrentSubstanceDataName
    {
      get { return _currentSubstanceDataName; }

      private set
      {
        if (_currentSubstanceDataName == value)
        {
          return;
        }

        _currentSubstanceDataName = value;
        OnPropertyChanged("CurrentSubstanceDataName");
      }
    }

    /// <summary>
    /// The SubstanceData label.
    /// </summary>
    public string SubstanceDataLabel
    {
      get { return _substanceDataLabel; }

      private set
      {
        if (_substanceDataLabel == value)
        {
          return;
        }

        _substanceDataLabel = value;
        OnPropertyChanged("SubstanceDataLabel");
      }
    }

    /// <summary>
    /// The reason why the sample changer is in paused state
    /// <remarks>
    /// When sample changer is in pause state and this reason is not set => no reason.
    /// </remarks>
    /// </summary>
    public string PausedReason
    {
      get { return _pausedReason; }

      private set
      {
        if (_pausedReason == value)
        {
          return;
        }

        _pausedReason = value;
        OnPropertyChanged("PausedReason");
      }
    }

    /// <summary>
    /// A flag indicating whether sample changer is in paused state.
    /// </summary>
    public bool IsPaused
    {
      get { return _isPaused; }

      private set
      {
        if (_isPaused == value)
        {
          return;
        }

        _isPaused = value;
        OnPropertyChanged("IsPaused");
      }
    }
    #endregion properties

    #region private methods

    /// <summary>
    /// Detaches from the old workflow, then attaches to the one the sender now exposes and
    /// refreshes the pause state, label, count and substance name from it.
    /// </summary>
    private void OnCurrentSampleChangerWorkflowChanged(object sender, EventArgs e)
    {
      if (this._disposed)
      {
        return;
      }
      // Off the GUI worker, the same call with the same arguments is queued there and this
      // invocation returns; the queued call passes the _disposed check again before doing any
      // work.
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => this.OnCurrentSampleChangerWorkflowChanged(sender, e));
        return;
      }

      if (null != _automatedDosingWorkflow)
      {
        _automatedDosingWorkflow.WorkflowStateChanged -= OnAutomatedDosingStateChanged;
        _automatedDosingWorkflow.CurrentSubstanceDataChanged -= OnSubstanceChanged;
        this._automatedDosingWorkflow = null;
      }
      else if (null != _solutionWorkflow)
      {
        _solutionWorkflow.WorkflowStateChanged -= OnSolutionStateChanged;
        _solutionWorkflow.CurrentSubstanceDataChanged -= OnSubstanceChanged;
        this._solutionWorkflow = null;
      }
      
      using (new LockScope(ServiceLock.Instance))
      {
        // The sender must be an IWeighingTaskServiceBase or the cast throws InvalidCastException;
        // the new workflow is read from the sender, not from _applicationFacade.
        var weighingTaskServiceBase = ((IWeighingTaskServiceBase)sender);
        ISampleChangerWorkflow newWorkflow = weighingTaskServiceBase.CurrentSampleChangerWorkflow;

        var automatedDosingWorkflow = newWorkflow as IAutomatedDosingWorkflow;
        var solutionWorkflow = newWorkflow as ISolutionWorkflow;

        // If the new workflow is neither type, both fields stay null and the displayed properties
        // keep their last values.
        if (null != automatedDosingWorkflow)
        {
          automatedDosingWorkflow.WorkflowStateChanged += OnAutomatedDosingStateChanged;
          automatedDosingWorkflow.CurrentSubstanceDataChanged += OnSubstanceChanged;
          UpdateUiAutomatedDosingWorkflow(automatedDosingWorkflow.WorkflowState);

          if (null != automatedDosingWorkflow.CurrentSubstanceData)
          {
            this.CurrentSubstanceDataName = automatedDosingWorkflow.CurrentSubstanceData.SubstanceName;
          }
          else
          {
            this.CurrentSubstanceDataName = null;
          }

          // The field is assigned only after the handlers are attached and the display refreshed
          // from this workflow.
          this._automatedDosingWorkflow = automatedDosingWorkflow;
        }
        else if (null != solutionWorkflow)
        {
          solutionWorkflow.WorkflowStateChanged += OnSolutionStateChanged;
          solutionWorkflow.CurrentSubstanceDataChanged += OnSubstanceChanged;
          UpdateUiSolutionWorkflow(solutionWorkflow.WorkflowState);

            if(null != solutionWorkflow.CurrentSubstanceData)
            {
            this.CurrentSubstanceDataName = solutionWorkflow.CurrentSubstanceData.SubstanceName;
            }
            else
            {
                this.CurrentSubstanceDataName = null;
            }

          this._solutionWorkflow = solutionWorkflow;
        }
      }
    }

    private void OnAutomatedDosingStateChanged(object sender, StateChangedEventArgs<SampleChangerWorkflowState<AutomatedDosingWorkflowState>> e)
    {
      if (this._disposed)
      {
        return;
      }
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => this.OnAutomatedDosingStateChanged(sender, e));
        return;
      }

      // The child view model is refreshed from the new state first, then the pause flag, reason,
      // label and count.
      UpdateSampleChangerViewModel(e.NewState.SampleChangerPosition, e.NewState.ItemOnSampleChangerQuickStates);
      UpdateUiAutomatedDosingWorkflow(e.NewState);

      int currentCount = e.NewState.CurrentSample;
      int totalCount = e.NewState.NumberOfSamples;
      // For example, CurrentSample 3 and NumberOfSamples 10 give "3 / 10".
      this.CurrentCountFormatted = StringHelper.Format("{0} / {1}", currentCount, totalCount);

      this.SubstanceDataLabel = _localization.Translate("{AutomatedDosingWorkflowStateTextSubstance}");
    }

    private void OnSolutionStateChanged(object sender, StateChangedEventArgs<SampleChangerWorkflowState<SolutionWorkflowState>> e)
    {
      if (this._disposed)
      {
        return;
      }
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => this.OnSolutionStateChanged(sender, e));
        return;
      }

      UpdateSampleChangerViewModel(e.NewState.SampleChangerPosition, e.NewState.ItemOnSampleChangerQuickStates);
      UpdateUiSolutionWorkflow(e.NewState);
    }

    /// <summary>
    /// One handler serves the substance-change event of both workflow types; null Data clears the
    /// displayed name.
    /// </summary>
    private void OnSubstanceChanged(object sender, EventArgs e)
    {
      if (this._disposed)
      {
        return;
      }
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => this.OnSubstanceChanged(sender, e));
        return;
      }
      
      // The argument is always taken as DataEventArgs<DosingHeadSubstanceData>; the handler is
      // declared with plain EventArgs so one method serves both workflows. Any other args type
      // throws InvalidCastException here.
      if (null != ((DataEventArgs<DosingHeadSubstanceData>)e).Data)
      {
          this.CurrentSubstanceDataName = ((DataEventArgs<DosingHeadSubstanceData>)e).Data.SubstanceName;
      }
      else
      {
          this.CurrentSubstanceDataName = null;
      }
    }

    /// <summary>
    /// Requires Initialize to have created SampleChangerViewModel, otherwise both calls throw
    /// NullReferenceException.
    /// </summary>
    private void UpdateSampleChangerViewModel(int position, IDictionary<int, ItemOnSampleChangerQuickState> itemOnSampleChangerQuickStates)
    {
      this.SampleChangerViewModel.SetPosition(position);
      SampleChangerViewModel.SetItemOnSampleChangerQuickStates(itemOnSampleChangerQuickStates);
    }

    private void UpdateUiAutomatedDosingWorkflow(SampleChangerWorkflowState<AutomatedDosingWorkflowState> workflowState)
    {
      // Only the Paused workflow state counts as paused here; UpdateIsPausedAndPausedReason
      // additionally requires a reason other than None.
      bool isPaused = workflowState.WorkflowState == AutomatedDosingWorkflowState.Paused;
      UpdateIsPausedAndPausedReason(isPaused, workflowState.PausedReason);

      this.SubstanceDataLabel = _localization.Translate("{AutomatedDosingWorkflowStateTextSubstance}");
      this.CurrentCountFormatted = StringHelper.Format("{0} / {1}", workflowState.CurrentSample, workflowState.NumberOfSamples);
    }

    private void UpdateUiSolutionWorkflow(SampleChangerWorkflowState<SolutionWorkflowState> workflowState)
    {
      // Same pause rule as the automated dosing update, applied to the solution workflow state.
      bool isPaused = workflowState.WorkflowState == SolutionWorkflowState.Paused;
      UpdateIsPausedAndPausedReason(isPaused, workflowState.PausedReason);

      Component currentComponent = workflowState.Component;
      // The first component shows the Component1 label; any other component shows the Component2
      // label.
      if (currentComponent == Component.FirstComponent)
      {
        this.SubstanceDataLabel = _localization.Translate("{SolutionWorkflowStateTextComponent1}");
      }
      else
      {
        this.SubstanceDataLabel = _localization.Translate("{SolutionWorkflowStateTextComponent2}");
      }
      
      // The count uses the same "current / total" format as the automated dosing update.
      this.CurrentCountFormatted = StringHelper.Format("{0} / {1}", workflowState.CurrentSample, workflowState.NumberOfSamples);
    }

    private void UpdateIsPausedAndPausedReason(bool isInPausedState, SubstanceProcessorPausedReason pausedReason)
    {
        // Example: state Paused with reason ByUser gives IsPaused true; Paused with None gives
        // false and a null reason; a non-paused state with ByUser gives false while PausedReason
        // still gets the ByUser text, because the switch below looks only at the reason.
        this.IsPaused = isInPausedState && pausedReason != SubstanceProcessorPausedReason.None;
      switch (pausedReason)
      {
        case SubstanceProcessorPausedReason.None:
          this.PausedReason = null;
          break;

        case SubstanceProcessorPausedReason.ByUser:
          this.PausedReason = _localization.Translate("{SampleChangerWorkflowStateTaskPausedByUser}");
          break;

        case SubstanceProcessorPausedReason.AdjustmentFailed:
          this.PausedReason = _localization.Translate("{SampleChangerWorkflowStateTaskPausedAdjustmentFailed}");
          break;

        // Any other enum value throws ArgumentOutOfRangeException, which propagates out of
        // whichever update or event handler called this method.
        default:
          throw new ArgumentOutOfRangeException(String.Format(CultureInfo.InvariantCulture, "Value {0} of {1} is not supported.", pausedReason, typeof(SubstanceProcessorPausedReason)));
      }
    }

    #endregion private methods
    #endregion non-static
  }
}
