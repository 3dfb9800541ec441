/*
 * Edits the interval-weighing parameters of the current task, the approximate interval between
 * weights and the number of measurements, and shows a calculated end time.
 * OnUpdateCurrentTaskParameterValues copies values from the task into the two nested parameter
 * view models. OnSaveToTask parses them back, with fallbacks, and writes them to the task; both
 * steps run inside the ServiceLock scope. UpdateEndTime recalculates the end time when either
 * nested parameter raises PropertyChanged, when the date-time service reports a time change, and
 * when task states or values are refreshed. Every caller of UpdateEndTime checks a _disposed flag,
 * which ReleaseResources sets first, so late events do nothing after teardown.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;


namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// Represents the GUI logic for the task parameters if the method type
  /// is interval weighing.
  /// </summary>
  public class TaskParametersIntervalWeighingViewModel : TaskParametersViewModel
  {
    private static readonly ITypeDescriptor<TaskParametersIntervalWeighingViewModel> TypeDescriptor
      = GetTypeDescriptor<TaskParametersIntervalWeighingViewModel>();

    /// <summary>
    /// Set at the start of ReleaseResources and checked before every call to UpdateEndTime, so
    /// events arriving after teardown are ignored.
    /// </summary>
    private Boolean _disposed;
    /// <summary>
    /// Backing field of EndTime. It holds the formatted end-time text and stays null until
    /// UpdateEndTime first finds an interval-weighing task.
    /// </summary>
    private String _endTime;
    /// <summary>
    /// Resolved from the service locator in the constructor. It is kept so ReleaseResources can
    /// remove the TimeChanged subscription and clear the reference.
    /// </summary>
    private IDateTimeService _dateTimeService;

    /// <summary>
    /// Initializes the <see cref="TaskParametersIntervalWeighingViewModel" />
    /// class.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because we have a lot of properties for interval weighing method.")]
    static TaskParametersIntervalWeighingViewModel()
    {
      MapProperties(TypeDescriptor);

      // Maps the two nested parameter view models and the end-time text, in addition to the base
      // mappings registered just above.
      TypeDescriptor.MapProperty<TaskParameterViewModel>(
        "ApproximateIntervalBetweenWeights",
        vm => vm.ApproximateIntervalBetweenWeights
      );

      TypeDescriptor.MapProperty<TaskParameterViewModel>(
        "NumberOfMeasurements",
        vm => vm.NumberOfMeasurements
      );

      TypeDescriptor.MapProperty<String>(
        "EndTime",
        vm => vm.EndTime
      );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TaskParametersIntervalWeighingViewModel" />
    /// class.
    /// </summary>
    /// <param name="weighingTaskApplicationFacade">A reference to the weighing task application facade.</param>
    /// <param name="localization">A reference to the localization service layer.</param>
    public TaskParametersIntervalWeighingViewModel(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
                                                   ILocalization localization )
      : base( weighingTaskApplicationFacade, localization, TypeDescriptor )
    {
      // The subscription lasts for the life of the instance. The matching unsubscribe is in
      // ReleaseResources; without it the service's event would keep a reference to this view model
      // and keep calling its handler.
      _dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
      _dateTimeService.TimeChanged += OnDateTimeServiceTimeChanged;

      // The keys name text boxes of the view. Each is bound to the same GUI validator that
      // OnCreateNestedViewModels gives the matching nested parameter.
      RegisterValidator("ApproximateIntervalBetweenWeightsTextBox", GuiValidationHelper.ValidateApproximateIntervalBetweenWeights);
      RegisterValidator("NumberOfMeasurementsTextBox", GuiValidationHelper.ValidateNumberOfMeasurements);
    }

    /// <summary>
    /// Gets the approximate interval between two weights.
    /// </summary>
    public TaskParameterViewModel ApproximateIntervalBetweenWeights
    {
      [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Because the visibility of the property's setter has to be checked very frequently. Therefore 'virtual', 'abstract' or 'new' is not an option here.")]
      get;
      [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Because the visibility of the property's setter has to be checked very frequently. Therefore 'virtual', 'abstract' or 'new' is not an option here.")]
      private set;
    }

    /// <summary>
    /// Gets the number of measurements.
    /// </summary>
    public TaskParameterViewModel NumberOfMeasurements
    {
      [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Because the visibility of the property's setter has to be checked very frequently. Therefore 'virtual', 'abstract' or 'new' is not an option here.")]
      get;
      [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Because the visibility of the property's setter has to be checked very frequently. Therefore 'virtual', 'abstract' or 'new' is not an option here.")]
      private set;
    }

    /// <summary>
    /// Gets the end time.
    /// </summary>
    public String EndTime
    {
      get
      {
        return _endTime;
      }

      private set
      {
        // Skips the assignment and the notification when the text is unchanged, so a recalculation
        // with the same result raises no PropertyChanged.
        if (_endTime == value)
        {
          return;
        }

        _endTime = value;
        OnPropertyChanged("EndTime");
      }
    }

    private ValueWithPrecision ApproximateIntervalBetweenWeightsValue
    {
      get
      {
        // Text that cannot be parsed gives an interval of 0. The value is paired with the
        // precision NumberHelper.GetPrecision reports for the same text, which may be null.
        Decimal approximateIntervalBetweenWeights = NumberHelper.ParseDecimalNormalized(ApproximateIntervalBetweenWeights.ValueText) ?? 0;
        Int32? approximateIntervalBetweenWeightsPrecision = NumberHelper.GetPrecision(ApproximateIntervalBetweenWeights.ValueText);

        ValueWithPrecision approximateIntervalBetweenWeightsValue = ValueWithPrecision.Create(approximateIntervalBetweenWeights, approximateIntervalBetweenWeightsPrecision);

        return approximateIntervalBetweenWeightsValue;
      }
    }

    private Int32 NumberOfMeasurementsValue
    {
      get
      {
        // Text for which ParseInt returns null gives 0 measurements; for example "12" gives 12.
        Int32? measurements = NumberHelper.ParseInt(NumberOfMeasurements.ValueText);

        if ( ! measurements.HasValue )
        {
          return 0;
        }

        return measurements.Value;
      }
    }

    /// <summary cref="TaskParametersViewModel.OnCreateNestedViewModels" />
    protected override void OnCreateNestedViewModels()
    {
      // Each parameter gets two things: a predicate that accepts a value when MethodsValidation
      // returns no message (null or empty), and the GUI validator used for its text box.
      ApproximateIntervalBetweenWeights = new TaskParameterViewModel(
        value => String.IsNullOrEmpty(MethodsValidation.ValidateApproximateIntervalBetweenWeights(value)),
        GuiValidationHelper.ValidateApproximateIntervalBetweenWeights
      );

      // The end time is recalculated on any property change of the nested parameter, not only on
      // text changes; the handler is removed in ReleaseResources.
      ApproximateIntervalBetweenWeights.PropertyChanged += OnApproximateIntervalBetweenWeightsPropertyChanged;

      NumberOfMeasurements = new TaskParameterViewModel(
        value => String.IsNullOrEmpty(MethodsValidation.ValidateNumberOfMeasurements(value)),
        GuiValidationHelper.ValidateNumberOfMeasurements
      );

      NumberOfMeasurements.PropertyChanged += OnNumberOfMeasurementsPropertyChanged;
    }

    /// <summary cref="TaskParametersViewModel.OnSaveToTask" />
    protected override void OnSaveToTask()
    {
      // Both values are parsed before the lock is taken, so only the writes to the task happen
      // inside it.
      ValueWithPrecision approximateIntervalBetweenWeights = ApproximateIntervalBetweenWeightsValue;
      Int32 numberOfMeasurements = NumberOfMeasurementsValue;

      using (new LockScope(ServiceLock.Instance))
      {
        // The direct cast requires the current task to be an interval-weighing task and throws
        // InvalidCastException otherwise. UpdateEndTime uses an as-cast instead.
        IIntervalWeighingTask task = (IIntervalWeighingTask)WeighingTaskApplicationFacade.CurrentTask;
        task.ApproximateIntervalBetweenWeights = approximateIntervalBetweenWeights;
        task.RequestedNumberOfMeasurements = numberOfMeasurements;
      }
    }

    /// <summary cref="TaskParametersViewModel.OnSaveItemProperties" />
    protected override void OnSaveItemProperties()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnEvaluateCurrentItemParameterChanges" />
    protected override Boolean OnEvaluateCurrentItemParameterChanges()
    {
      return false;
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateAllParameterLabelTexts" />
    protected override void OnUpdateAllParameterLabelTexts()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentTaskParameterStates" />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Because this method must match the signature of the abstract base class. Furthermore, the parameter is required in derived classes (where it is really used).")]
    protected override void OnUpdateCurrentTaskParameterStates( ParameterState globalTaskParameterState )
    {
      // After ReleaseResources the nested parameters have been disposed, so nothing is updated.
      if ( _disposed )
      {
        return;
      }

      ApproximateIntervalBetweenWeights.UpdateState(globalTaskParameterState);
      NumberOfMeasurements.UpdateState(globalTaskParameterState);

      // The end time is refreshed together with the states, so it follows the task's process start
      // timestamp between value refreshes.
      UpdateEndTime();
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentItemParameterStates" />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because we have a lot of parameters here, but most of the code is not really complex.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Because this method must match the signature of the abstract base class. Furthermore, the parameter is required in derived classes (where it is really used).")]
    protected override void OnUpdateCurrentItemParameterStates( ParameterState globalItemParameterState )
    {
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentTaskParameterValues" />
    protected override void OnUpdateCurrentTaskParameterValues()
    {
      if ( _disposed )
      {
        return;
      }

      using( new LockScope(ServiceLock.Instance) )
      {
        // The task values are copied into the nested parameter texts inside the lock.
        // UpdateEndTime runs after this scope has ended and takes the lock itself.
        IIntervalWeighingTask task = (IIntervalWeighingTask)WeighingTaskApplicationFacade.CurrentTask;

        ApproximateIntervalBetweenWeights.ValueText = task.ApproximateIntervalBetweenWeights.ToString();
        NumberOfMeasurements.ValueText = NumberHelper.ToString(task.RequestedNumberOfMeasurements);
      }

      UpdateEndTime();
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentItemParameterValues" />
    protected override void OnUpdateCurrentItemParameterValues()
    {
    }

    /// <summary cref="Task{T}.OnEvaluateAreMoreParametersAvailable" />
    protected override Boolean OnEvaluateAreMoreParametersAvailable()
    {
      // Whether more parameters are available depends only on whether the second task ID is shown.
      return TaskId2.IsShown;
    }

    /// <summary cref="Task{T}.OnEvaluateImportantParametersCountForSmallDisplay" />
    protected override Int32 OnEvaluateImportantParametersCountForSmallDisplay()
    {
      // Throws instead of returning a count, so no small-display layout can be built for this view
      // model.
      throw new NotSupportedException("The method type interval weighing is not supported on XSR terminal.");
    }

    /// <summary cref="TaskParametersViewModel.GetAdditionalImportantTaskParameters" />
    protected override Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters()
    {
      return new Collection<TaskParameterViewModel>();
    }

    private void OnApproximateIntervalBetweenWeightsPropertyChanged( Object sender,
                                                                     System.ComponentModel.PropertyChangedEventArgs e )
    {
      if ( _disposed )
      {
        return;
      }

      UpdateEndTime();
    }

    private void OnNumberOfMeasurementsPropertyChanged( Object sender,
                                                        System.ComponentModel.PropertyChangedEventArgs e )
    {
      if ( _disposed )
      {
        return;
      }

      UpdateEndTime();
    }

    private void OnDateTimeServiceTimeChanged( Object sender,
                                               EventArgs e )
    {
      // The event can arrive off the GUI thread. In that case the handler re-queues itself on the
      // GUI thread and returns, so EndTime and its notification only change there.
      if ( !GuiWorker.CheckAccess() )
      {
        // call this method from gui thread
        GuiWorker.DoTask(() => OnDateTimeServiceTimeChanged(sender, e));
        return;
      }

      // Checked after the thread switch, because disposal can happen between queueing the call and
      // running it.
      if ( _disposed )
      {
        return;
      }

      UpdateEndTime();
    }

    private void UpdateEndTime()
    {
      using ( new LockScope(ServiceLock.Instance) )
      {
        // The as-cast leaves the end time unchanged when the current task is null or is not an
        // interval-weighing task.
        var task = WeighingTaskApplicationFacade.CurrentTask as IIntervalWeighingTask;

        if ( task != null )
        {
          // Before the process has started there is no timestamp, so the end time is projected
          // from the current time. The duration is taken as seconds: a start of 10:00:00 and a
          // duration of 3600 give 11:00:00.
          var processStartTime = task.ProcessStartTimestamp ?? BlUtilities.DateTime.Now;
          int duration = IntervalWeighingCalculator.CalculateEffectiveDuration(ApproximateIntervalBetweenWeightsValue, NumberOfMeasurementsValue);
          DateTime endTime = processStartTime.AddSeconds(duration);

          EndTime = endTime.ToDateTimeString();
        }
      }
    }

    /// <summary cref="TaskParametersViewModel.ReleaseResources" />
    protected override void ReleaseResources()
    {
      // Set before anything is released, so events arriving during teardown already return early.
      _disposed = true;

      base.ReleaseResources();

      // The null checks cover a service or nested parameters that were never set. Clearing the
      // service reference means its unsubscribe runs only on the first call.
      if (_dateTimeService != null)
      {
        _dateTimeService.TimeChanged -= OnDateTimeServiceTimeChanged;
        _dateTimeService = null;
      }

      if (ApproximateIntervalBetweenWeights != null)
      {
        ApproximateIntervalBetweenWeights.PropertyChanged -= OnApproximateIntervalBetweenWeightsPropertyChanged;
        ApproximateIntervalBetweenWeights.Dispose();
      }

      if (NumberOfMeasurements != null)
      {
        NumberOfMeasurements.PropertyChanged -= OnNumberOfMeasurementsPropertyChanged;
        NumberOfMeasurements.Dispose();
      }
    }
  }
}
