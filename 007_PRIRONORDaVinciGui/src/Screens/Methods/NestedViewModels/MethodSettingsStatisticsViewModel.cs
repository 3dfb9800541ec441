/*
 * Exposes a method's task and batch statistics settings as bindable properties, reading and
 * writing them through two replaceable configuration providers. Each provider-backed getter and
 * setter holds the shared service lock, returns a neutral default (false or an empty string) when
 * its provider is null, and writes by assigning back whatever the matching Change... call returns.
 * Switching a batch statistic off first consults the change-prevention validator with the group
 * set by UpdateMethodGroup, which may keep the old value. The Update... methods swap providers and
 * group without raising any change notification.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels
{
  public class MethodSettingsStatisticsViewModel : NotifyPropertyChangedBase
  {
    #region Private fields

    /// <summary>
    /// Built once in the static constructor with the property getters and setters, then handed to
    /// the base class by every instance.
    /// </summary>
    private static readonly ITypeDescriptor<MethodSettingsStatisticsViewModel> TypeDescriptor;
    /// <summary>
    /// Static, so every instance of this view model synchronises on the same service-wide lock.
    /// </summary>
    private static readonly ReentrantLock Lock;
    private readonly IMethodChangePreventionValidator _methodChangePreventionValidator;
    /// <summary>
    /// Not readonly because UpdateTaskStatisticsConfigurationProvider replaces it; null means task
    /// statistics are unavailable and their properties fall back to defaults.
    /// </summary>
    private ITaskStatisticsConfigurationProvider _taskStatisticsConfigurationProvider;
    private IBatchStatisticsConfigurationProvider _batchStatisticsConfigurationProvider;

    /// <summary>
    /// Passed to the validator when a batch statistic is switched off; stays null until
    /// UpdateMethodGroup is called.
    /// </summary>
    private long? _methodGroup;
    private bool _isEnabled;
    private bool _isLocked;
    #endregion

    static MethodSettingsStatisticsViewModel()
    {
      TypeDescriptor = GetTypeDescriptor<MethodSettingsStatisticsViewModel>();
      Lock = ServiceLock.Instance;

      // Read-only properties are mapped with a getter only; IsStatisticsAvailable is not mapped at
      // all.
      TypeDescriptor.MapProperty(nameof(IsEnabled), (vm) => vm.IsEnabled);
      TypeDescriptor.MapProperty(nameof(IsLocked), (vm) => vm.IsLocked);
      TypeDescriptor.MapProperty(nameof(IsTaskStatisticsAlwaysEnabled), vm => vm.IsTaskStatisticsAlwaysEnabled);
      TypeDescriptor.MapProperty(nameof(IsTaskStatisticsAvailable), vm => vm.IsTaskStatisticsAvailable);
      // Editable properties also get a setter lambda that routes through the locked property
      // setter.
      TypeDescriptor.MapProperty(nameof(IsTaskStatisticEnabled), vm => vm.IsTaskStatisticEnabled, (vm, value) => vm.IsTaskStatisticEnabled = value);

      TypeDescriptor.MapProperty(nameof(IsBatchStatisticsAvailable), vm => vm.IsBatchStatisticsAvailable);
      TypeDescriptor.MapProperty(nameof(IsBatch1StatisticEnabled), vm => vm.IsBatch1StatisticEnabled, (vm, value) => vm.IsBatch1StatisticEnabled = value);
      TypeDescriptor.MapProperty(nameof(IsBatch2StatisticEnabled), vm => vm.IsBatch2StatisticEnabled, (vm, value) => vm.IsBatch2StatisticEnabled = value);
      TypeDescriptor.MapProperty(nameof(Batch1StatisticName), vm => vm.Batch1StatisticName, (vm, value) => vm.Batch1StatisticName = value);
      TypeDescriptor.MapProperty(nameof(Batch2StatisticName), vm => vm.Batch2StatisticName, (vm, value) => vm.Batch2StatisticName = value);
    }

    public MethodSettingsStatisticsViewModel(ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider, 
                                             IBatchStatisticsConfigurationProvider batchStatisticsConfigurationProvider, 
                                             IMethodChangePreventionValidator methodChangePreventionValidator) 
      : base(TypeDescriptor)
    {
      _taskStatisticsConfigurationProvider = taskStatisticsConfigurationProvider;
      _batchStatisticsConfigurationProvider = batchStatisticsConfigurationProvider;
      // Only the validator is null-checked; either provider may legitimately be null.
      _methodChangePreventionValidator = methodChangePreventionValidator.ThrowIfNull(nameof(methodChangePreventionValidator));
    }

    /// <summary>
    /// Evaluates the two properties below, which take Lock again while it is already held here.
    /// </summary>
    public bool IsStatisticsAvailable => Lock.DoSafe(() => IsTaskStatisticsAvailable || IsBatchStatisticsAvailable);

    /// <summary>
    /// Editable only when a provider exists and the statistic is not forced on, e.g. provider
    /// present with IsTaskStatisticAlwaysEnabled true gives false.
    /// </summary>
    public bool IsTaskStatisticsAvailable => Lock.DoSafe(() => _taskStatisticsConfigurationProvider != null && !IsTaskStatisticsAlwaysEnabled);

    public bool IsTaskStatisticsAlwaysEnabled
    {
      get
      {
        using (new LockScope(Lock))
        {
          if (_taskStatisticsConfigurationProvider == null)
          {
            return false;
          }

          return _taskStatisticsConfigurationProvider.TaskStatisticsConfiguration.IsTaskStatisticAlwaysEnabled;
        }
      }
    }

    public bool IsTaskStatisticEnabled
    {
      get
      {
        using (new LockScope(Lock))
        {
          if (_taskStatisticsConfigurationProvider == null)
          {
            return false;
          }

          return _taskStatisticsConfigurationProvider.TaskStatisticsConfiguration.IsTaskStatisticEnabled;
        }
      }
      set
      {
        using (new LockScope(Lock))
        {
          if (_taskStatisticsConfigurationProvider == null)
          {
            return;
          }

          // No OnPropertyChanged is raised here.
          _taskStatisticsConfigurationProvider.TaskStatisticsConfiguration = _taskStatisticsConfigurationProvider.TaskStatisticsConfiguration.ChangeIsTaskStatisticEnabled(value);
        }
      }
    }

    public bool IsBatchStatisticsAvailable => Lock.DoSafe(() => _batchStatisticsConfigurationProvider != null);

    public bool IsBatch1StatisticEnabled
    {
      get
      {
        using (new LockScope(Lock))
        {
          if (_batchStatisticsConfigurationProvider == null)
          {
            return false;
          }

          return _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.IsBatch1StatisticEnabled;
        }
      }
      set
      {
        using (new LockScope(Lock))
        {
          if (_batchStatisticsConfigurationProvider == null)
          {
            return;
          }

          // Short-circuit: for value true the validator is never called and enabling proceeds; for
          // value false the validator runs with Batch1 and the current group, and a true result
          // leaves the stored configuration untouched.
          bool preventChange = !value && _methodChangePreventionValidator.CheckAndInformUserIfNotPossibleToChangeMethod(BatchStatisticsIdentifier.Batch1, _methodGroup);
          if (!preventChange)
          {
            _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration = _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.ChangeIsBatch1StatisticEnabled(value);
          }

          // Raised even when the change was blocked, so a bound view re-reads the getter and shows
          // the stored value again rather than the rejected one.
          OnPropertyChanged(nameof(IsBatch1StatisticEnabled));
        }
      }
    }

    public bool IsBatch2StatisticEnabled
    {
      get
      {

        using (new LockScope(Lock))
        {
          if (_batchStatisticsConfigurationProvider == null)
          {
            return false;
          }

          return _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.IsBatch2StatisticEnabled;
        }
      }
      set
      {
        using (new LockScope(Lock))
        {
          if (_batchStatisticsConfigurationProvider == null)
          {
            return;
          }

          // Same rule as Batch1: only disabling is checked, against Batch2 and the current group.
          bool preventChange = !value && _methodChangePreventionValidator.CheckAndInformUserIfNotPossibleToChangeMethod(BatchStatisticsIdentifier.Batch2, _methodGroup);
          if (!preventChange)
          {
            _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration = _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.ChangeIsBatch2StatisticEnabled(value);
          }

          // Notifies unconditionally so a blocked untick is reverted in the view.
          OnPropertyChanged(nameof(IsBatch2StatisticEnabled));
        }
      }
    }

    public string Batch1StatisticName
    {
      get
      {
        using (new LockScope(Lock))
        {
          if (_batchStatisticsConfigurationProvider == null)
          {
            // An empty string stands in for the name when no batch provider is set.
            return string.Empty;
          }

          return _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.Batch1StatisticName;
        }
      }
      set
      {
        using (new LockScope(Lock))
        {
          if (_batchStatisticsConfigurationProvider == null)
          {
            return;
          }

          // The name is passed on unchecked and a notification follows every assignment, even if
          // the value is unchanged.
          _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration = _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.ChangeBatch1StatisticName(value);
          OnPropertyChanged(nameof(Batch1StatisticName));
        }
      }
    }

    public string Batch2StatisticName
    {
      get
      {
        using (new LockScope(Lock))
        {
          if (_batchStatisticsConfigurationProvider == null)
          {
            return string.Empty;
          }

          return _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.Batch2StatisticName;
        }
      }
      set
      {
        using (new LockScope(Lock))
        {
          if (_batchStatisticsConfigurationProvider == null)
          {
            return;
          }

          // Same write path as Batch1StatisticName, with no validator involvement.
          _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration = _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.ChangeBatch2StatisticName(value);
          OnPropertyChanged(nameof(Batch2StatisticName));
        }
      }
    }

    /// <summary>
    /// Plain field, not guarded by Lock; the notification fires only when the value actually
    /// changes.
    /// </summary>
    public bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        if (_isEnabled == value)
        {
          return;
        }

        _isEnabled = value;
        OnPropertyChanged(nameof(IsEnabled));
      }
    }

    /// <summary>
    /// Same equality guard as IsEnabled, so repeated assignments of the same value raise nothing.
    /// </summary>
    public bool IsLocked
    {
      get { return _isLocked; }
      set
      {
        if (_isLocked == value)
        {
          return;
        }

        _isLocked = value;
        OnPropertyChanged(nameof(IsLocked));
      }
    }


    /// <summary>
    /// Replaced without taking Lock or raising notifications; passing null makes the task
    /// properties report false and ignore writes.
    /// </summary>
    public void UpdateTaskStatisticsConfigurationProvider(ITaskStatisticsConfigurationProvider taskStatisticsConfigurationProvider)
    {
      _taskStatisticsConfigurationProvider = taskStatisticsConfigurationProvider;
    }

    /// <summary>
    /// Replaced without notification; null makes every batch property return its default and ignore
    /// writes.
    /// </summary>
    public void UpdateBatchStatisticsConfigurationProvider(IBatchStatisticsConfigurationProvider batchStatisticsConfigurationProvider)
    {
      _batchStatisticsConfigurationProvider = batchStatisticsConfigurationProvider;
    }

    /// <summary>
    /// Affects only later validator checks when a batch statistic is switched off.
    /// </summary>
    public void UpdateMethodGroup(long? methodGroup)
    {
      _methodGroup = methodGroup;
    }
  }
}
