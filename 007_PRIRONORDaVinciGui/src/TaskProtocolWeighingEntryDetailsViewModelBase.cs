/*
 * Turns the statistics data and weighing-process state of one task protocol entry into display
 * strings and visibility flags for a bound view. A derived view model registers the public
 * properties through MapProperties and passes in the GUI service, localization and GUI worker. It
 * then calls PrepareUpdateEntryDetails to attach a task and UpdateStatisticsProperties to fill the
 * statistics. Afterwards, change events from the service and from the attached task are moved onto
 * the GUI worker, and the process-related properties are recomputed under ServiceLock.Instance.
 * Dispose removes both event subscriptions and drops the references, and later queued callbacks
 * then return at once.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.TextResources;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Time;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.Gui.GuiServices;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>Provides a base for all view models used as task protocol weighing detail.</summary>
    public abstract class TaskProtocolWeighingEntryDetailsViewModelBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Turns the label keys from the statistics configuration into the texts shown next to the
        /// tolerance counts. It is used on each tolerance pass that finds tolerances available.
        /// </summary>
        private readonly ILocalization _localization;
        /// <summary>
        /// Worker tied to the GUI thread. Both change handlers ask it for thread access and queue
        /// their work on it when access is missing. The field is not readonly because
        /// ReleaseResources clears it.
        /// </summary>
        private IWorker _guiWorker;

        private bool _isStatisticsAvailable;

        private bool _isLowerAndUpperToleranceAvailable;
        private string _numberOfItemsUsedForStatistics;

        private bool _isPackagingAvailable;
        private string _packaging;
        private string _sum;
        private string _minimum;
        private string _maximum;
        private string _range;
        private string _average;
        private string _standardDeviation;
        private string _relativeStandardDeviation;

        /// <summary>
        /// Backing fields for the tolerance breakdown. Each band has a visibility flag plus a count
        /// text and a percent text, and UpdateToleranceStatistics writes them together. The two
        /// "between" flags have no texts of their own and reuse the first-tolerance texts.
        /// </summary>
        private bool _isNumberOfItemsInToleranceVisible;
        private string _numberOfItemsInTolerance;
        private string _numberOfItemsInToleranceInPercent;
        private bool _isNumberOfItemsAboveUpperToleranceVisible;
        private string _numberOfItemsAboveUpperTolerance;
        private string _numberOfItemsAboveUpperToleranceInPercent;
        private bool _isNumberOfItemsBelowLowerToleranceVisible;
        private string _numberOfItemsBelowLowerTolerance;
        private string _numberOfItemsBelowLowerToleranceInPercent;
        private bool _isNumberOfItemsAboveSecondUpperToleranceVisible;
        private string _numberOfItemsAboveSecondUpperTolerance;
        private string _numberOfItemsAboveSecondUpperToleranceInPercent;
        private bool _isNumberOfItemsBelowSecondLowerToleranceVisible;
        private string _numberOfItemsBelowSecondLowerTolerance;
        private string _numberOfItemsBelowSecondLowerToleranceInPercent;
        private bool _isNumberOfItemsBetweenFirstAndSecondUpperToleranceVisible;
        private bool _isNumberOfItemsBetweenFirstAndSecondLowerToleranceVisible;
        private bool _isSumAvailable;
        private bool _isRangeAvailable;

        /// <summary>
        /// Label texts come from configuration keys through the localization service, not from the
        /// statistics data. The exception is the in-tolerance label, whose key depends on the
        /// reported level.
        /// </summary>
        private string _numberOfItemsBelowLowerToleranceLabel;
        private string _numberOfItemsAboveUpperToleranceLabel;
        private string _numberOfItemsInToleranceLabel;

        private bool _isTaskInfoAvailable;

        private bool _isTaskCountAvailable;
        private string _countOfTasks;
        private string _startTime;
        private string _endTime;

        /// <summary>
        /// Becomes true once Dispose has released resources. Both change handlers test it first, so
        /// a callback queued on the GUI worker before disposal does nothing when it runs later.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Task whose PropertyChanged events this instance handles. Change it only through the
        /// WeighingTask property, so that the event subscription follows the reference.
        /// </summary>
        private IWeighingTask _weighingTask;
        /// <summary>
        /// Supplies the process state, the step counters and the completion flag, and raises the
        /// change events handled below. It is set to null when resources are released.
        /// </summary>
        private IWeighingTaskGuiService _weighingTaskGuiService;

        private bool _isIntervalWeighing;
        private string _processStartTimestamp;
        private string _levelingStateAtStart;
        private string _levelingStateAtEnd;
        private bool _isNotInLevelAtStartAndLevelingWarningActive;
        private bool _isNotInLevelAtEndAndLevelingWarningActive;
        /// <summary>
        /// Decided only in PrepareUpdateEntryDetails. The change handlers refresh the other process
        /// properties but never recompute this flag.
        /// </summary>
        private bool _isWeighingTaskProcessAvailable;
        private string _weighingTaskProcessProgress;

        private string _averageDosingTime;

        private bool _isDosingAvailable;

        /// <summary>Maps the properties of the <see cref="TaskProtocolWeighingEntryDetailsViewModelBase" /> to their corresponding <paramref name="typeDescriptor" />.</summary>
        /// <typeparam name="TViewModel">The type of the type to be described.</typeparam>
        /// <param name="typeDescriptor">The type descriptor of the entity to be described.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor)
            where TViewModel : TaskProtocolWeighingEntryDetailsViewModelBase
        {
            // Registers each public property with the descriptor that a derived view model passes
            // in. The list includes the computed IsWeighingTaskProcessFinished, which has no
            // field. The generic constraint lets the lambdas reach these members through the
            // derived type.
            typeDescriptor.MapProperty(vm => vm.IsStatisticsAvailable);
            typeDescriptor.MapProperty(vm => vm.IsLowerAndUpperToleranceAvailable);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsUsedForStatistics);
            typeDescriptor.MapProperty(vm => vm.Packaging);
            typeDescriptor.MapProperty(vm => vm.IsPackagingAvailable);
            typeDescriptor.MapProperty(vm => vm.Sum);
            typeDescriptor.MapProperty(vm => vm.IsSumAvailable);
            typeDescriptor.MapProperty(vm => vm.Minimum);
            typeDescriptor.MapProperty(vm => vm.Maximum);
            typeDescriptor.MapProperty(vm => vm.Range);
            typeDescriptor.MapProperty(vm => vm.IsRangeAvailable);
            typeDescriptor.MapProperty(vm => vm.Average);
            typeDescriptor.MapProperty(vm => vm.StandardDeviation);
            typeDescriptor.MapProperty(vm => vm.RelativeStandardDeviation);
            typeDescriptor.MapProperty(vm => vm.IsNumberOfItemsInToleranceVisible);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsInTolerance);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsInToleranceInPercent);
            typeDescriptor.MapProperty(vm => vm.IsNumberOfItemsAboveUpperToleranceVisible);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsAboveUpperTolerance);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsAboveUpperToleranceInPercent);
            typeDescriptor.MapProperty(vm => vm.IsNumberOfItemsBelowLowerToleranceVisible);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsBelowLowerTolerance);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsBelowLowerToleranceInPercent);
            typeDescriptor.MapProperty(vm => vm.IsNumberOfItemsAboveSecondUpperToleranceVisible);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsAboveSecondUpperTolerance);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsAboveSecondUpperToleranceInPercent);
            typeDescriptor.MapProperty(vm => vm.IsNumberOfItemsBelowSecondLowerToleranceVisible);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsBelowSecondLowerTolerance);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsBelowSecondLowerToleranceInPercent);
            typeDescriptor.MapProperty(vm => vm.IsNumberOfItemsBetweenFirstAndSecondUpperToleranceVisible);
            typeDescriptor.MapProperty(vm => vm.IsNumberOfItemsBetweenFirstAndSecondLowerToleranceVisible);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsBelowLowerToleranceLabel);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsAboveUpperToleranceLabel);
            typeDescriptor.MapProperty(vm => vm.NumberOfItemsInToleranceLabel);
            typeDescriptor.MapProperty(vm => vm.IsTaskInfoAvailable);
            typeDescriptor.MapProperty(vm => vm.IsTaskCountAvailable);
            typeDescriptor.MapProperty(vm => vm.CountOfTasks);
            typeDescriptor.MapProperty(vm => vm.EndTime);
            typeDescriptor.MapProperty(vm => vm.StartTime);
            typeDescriptor.MapProperty(vm => vm.IsWeighingTaskProcessAvailable);
            // IsWeighingTaskProcessFinished has no setter. Its change notification is raised by
            // hand from the IsWeighingTaskProcessAvailable setter and from the service change
            // handler.
            typeDescriptor.MapProperty(vm => vm.IsWeighingTaskProcessFinished);
            typeDescriptor.MapProperty(vm => vm.IsLowerAndUpperToleranceAvailable);
            typeDescriptor.MapProperty(vm => vm.IsIntervalWeighing);
            typeDescriptor.MapProperty(vm => vm.WeighingTaskProcessProgress);
            typeDescriptor.MapProperty(vm => vm.ProcessStartTimestamp);
            typeDescriptor.MapProperty(vm => vm.LevelingStateAtStart);
            typeDescriptor.MapProperty(vm => vm.LevelingStateAtEnd);
            typeDescriptor.MapProperty(vm => vm.IsNotInLevelAtStartAndLevelingWarningActive);
            typeDescriptor.MapProperty(vm => vm.IsNotInLevelAtEndAndLevelingWarningActive);
            typeDescriptor.MapProperty(vm => vm.AverageDosingTime);
            typeDescriptor.MapProperty(vm => vm.IsDosingAvailable);
        }

        /// <summary>Initializes a new instance of the <see cref="TaskProtocolWeighingEntryDetailsViewModelBase" /> class.</summary>
        /// <param name="weighingTaskGuiService">Proxy for communicating with DAVINCI weighing tasks from GUI.</param>
        /// <param name="localization">The localization service.</param>
        /// <param name="guiWorker">The gui backgroudn worker.</param>
        /// <param name="typeDescriptor">The type descriptor of the view model.</param>
        protected TaskProtocolWeighingEntryDetailsViewModelBase(IWeighingTaskGuiService weighingTaskGuiService, ILocalization localization, IWorker guiWorker, ITypeDescriptor typeDescriptor)
            : base(typeDescriptor)
        {
            // The service subscription made here lasts until ReleaseResources removes it. Until
            // Dispose runs, the service event therefore keeps a reference to this instance.
            _weighingTaskGuiService = weighingTaskGuiService;
            _localization = localization;
            _guiWorker = guiWorker;
            // Subscribes before any entry is prepared, so an early process change can run the
            // refresh while no task is attached yet. In that case the task-based values fall back
            // to "---".
            _weighingTaskGuiService.PropertyChanged += OnWeighingTaskGuiServicePropertyChanged;
        }

        /// <summary>Updates the entry detail for sample series, SQC and dosing processes.</summary>
        /// <param name="weighingTask">The weighing task of the entry.</param>
        /// <param name="handleWeighingTaskProcess">A value indicator whether to handle a weighing process.</param>
        protected void PrepareUpdateEntryDetails(IWeighingTask weighingTask, bool handleWeighingTaskProcess)
        {
            // The task must be assigned first. The setter moves the PropertyChanged subscription
            // to the new task, and every helper run by UpdateWeighingTaskProcessProperties reads
            // this.WeighingTask.
            this.WeighingTask = weighingTask;
            // Any task that implements IIntervalWeighingTask counts. The same type test decides
            // later whether the leveling and start timestamp values are filled or show "---".
            this.IsIntervalWeighing = weighingTask is IIntervalWeighingTask;

            // A task that provides a non-null sample series state counts as having a process even
            // when the service reports WeighingTaskProcessState.NotAvailable.
            var simpleInterpolationTask = weighingTask as ISampleSeriesStateProvider;
            // True only when the task implements ISampleSeriesStateProvider and its
            // SampleSeriesState is not null. For a task without that interface, the as cast gives
            // null and the result is false.
            var isSimpleInterpolationTask = simpleInterpolationTask != null && simpleInterpolationTask.SampleSeriesState != null;
            // Example: handleWeighingTaskProcess false gives false whatever the service reports.
            // With true, a service state of NotAvailable still gives true when the task has a
            // sample series state, and any other service state gives true on its own.
            this.IsWeighingTaskProcessAvailable = handleWeighingTaskProcess
                    && (_weighingTaskGuiService.WeighingTaskProcessState != WeighingTaskProcessState.NotAvailable || isSimpleInterpolationTask);

            // Unlike the calls from the two change handlers, this call does not take
            // ServiceLock.Instance itself.
            this.UpdateWeighingTaskProcessProperties();
        }

        /// <summary>Gets a value indicating whether the statistics are available.</summary>
        public bool IsStatisticsAvailable
        {
            get
            {
                return _isStatisticsAvailable;
            }

            // Nothing in this class assigns this flag. Its setter is protected, unlike the others,
            // so derived view models can change it.
            protected set
            {
                // Bools and strings are compared by value, so assigning an equal value raises no
                // PropertyChanged. Every setter below repeats this guard.
                if (_isStatisticsAvailable == value)
                {
                    return;
                }

                _isStatisticsAvailable = value;
                this.OnPropertyChanged("IsStatisticsAvailable");
            }
        }

        /// <summary>Gets a value indicating whether the lower and upper tolerance are available.</summary>
        public bool IsLowerAndUpperToleranceAvailable
        {
            get
            {
                return _isLowerAndUpperToleranceAvailable;
            }

            // Only UpdateToleranceStatistics writes this flag. It does so before it decides
            // whether to fill or clear the tolerance texts.
            private set
            {
                if (_isLowerAndUpperToleranceAvailable == value)
                {
                    return;
                }

                _isLowerAndUpperToleranceAvailable = value;
                this.OnPropertyChanged("IsLowerAndUpperToleranceAvailable");
            }
        }

        /// <summary>Gets the number of items used for statistics by a string representation.</summary>
        public string NumberOfItemsUsedForStatistics
        {
            get
            {
                return _numberOfItemsUsedForStatistics;
            }

            // Filled with the invariant-culture text of an integer count by
            // UpdateStatisticsProperties; for example, 12 becomes "12".
            private set
            {
                if (_numberOfItemsUsedForStatistics == value)
                {
                    return;
                }

                _numberOfItemsUsedForStatistics = value;
                this.OnPropertyChanged("NumberOfItemsUsedForStatistics");
            }
        }

        /// <summary>Gets the packaging.</summary>
        public string Packaging
        {
            get
            {
                return _packaging;
            }

            // Holds the formatted packaging tare weight, or "---" when the task is not an SQC
            // task, is disposed, or has no packaging tare.
            private set
            {
                if (_packaging == value)
                {
                    return;
                }

                _packaging = value;
                this.OnPropertyChanged("Packaging");
            }
        }

        /// <summary>Gets a value indicating whether the packaging tare is available.</summary>
        public bool IsPackagingAvailable
        {
            get
            {
                return _isPackagingAvailable;
            }

            // Set together with Packaging in UpdatePackagingProperties; it is true only when an
            // SQC template carries a packaging tare.
            private set
            {
                if (_isPackagingAvailable == value)
                {
                    return;
                }

                _isPackagingAvailable = value;
                this.OnPropertyChanged("IsPackagingAvailable");
            }
        }

        /// <summary>Gets the sum by a string representation.</summary>
        public string Sum
        {
            get
            {
                return _sum;
            }

            // Empty after a reset for null statistics data. It reads "---" when the data value is
            // not defined, and otherwise shows the formatted value with its unit.
            private set
            {
                if (_sum == value)
                {
                    return;
                }

                _sum = value;
                this.OnPropertyChanged("Sum");
            }
        }

        /// <summary>Gets a value indicating whether the sum is available.</summary>
        public bool IsSumAvailable
        {
            get
            {
                return _isSumAvailable;
            }

            // Copied from the configuration on every update with non-null data, and left as it is
            // when the data is null.
            private set
            {
                if (_isSumAvailable == value)
                {
                    return;
                }

                _isSumAvailable = value;
                this.OnPropertyChanged("IsSumAvailable");
            }
        }

        /// <summary>Gets the minimum by a string representation.</summary>
        public string Minimum
        {
            get
            {
                return _minimum;
            }

            private set
            {
                if (_minimum == value)
                {
                    return;
                }

                _minimum = value;
                this.OnPropertyChanged("Minimum");
            }
        }

        /// <summary>Gets the maximum by a string representation.</summary>
        public string Maximum
        {
            get
            {
                return _maximum;
            }

            private set
            {
                if (_maximum == value)
                {
                    return;
                }

                _maximum = value;
                this.OnPropertyChanged("Maximum");
            }
        }

        /// <summary>Gets the range by a string representation.</summary>
        public string Range
        {
            get
            {
                return _range;
            }

            // Range, like Sum, has its own availability flag taken from the configuration.
            // Minimum, Maximum, Average and StandardDeviation have none.
            private set
            {
                if (_range == value)
                {
                    return;
                }

                _range = value;
                this.OnPropertyChanged("Range");
            }
        }

        /// <summary>Gets a value indicating whether the range is available.</summary>
        public bool IsRangeAvailable
        {
            get
            {
                return _isRangeAvailable;
            }

            private set
            {
                if (_isRangeAvailable == value)
                {
                    return;
                }

                _isRangeAvailable = value;
                this.OnPropertyChanged("IsRangeAvailable");
            }
        }

        /// <summary>Gets the average by a string representation.</summary>
        public string Average
        {
            get
            {
                return _average;
            }

            private set
            {
                if (_average == value)
                {
                    return;
                }

                _average = value;
                this.OnPropertyChanged("Average");
            }
        }

        /// <summary>Gets the standard deviation by a string representation.</summary>
        public string StandardDeviation
        {
            get
            {
                return _standardDeviation;
            }

            private set
            {
                if (_standardDeviation == value)
                {
                    return;
                }

                _standardDeviation = value;
                this.OnPropertyChanged("StandardDeviation");
            }
        }

        /// <summary>Gets the relative standard deviation by a string representation.</summary>
        public string RelativeStandardDeviation
        {
            get
            {
                return _relativeStandardDeviation;
            }

            // Unlike the other statistics, this text reads "---" not only when the value is
            // undefined but also when it is zero or negative.
            private set
            {
                if (_relativeStandardDeviation == value)
                {
                    return;
                }

                _relativeStandardDeviation = value;
                this.OnPropertyChanged("RelativeStandardDeviation");
            }
        }

        /// <summary>Gets a value indicating whether <see cref="NumberOfItemsInTolerance" /> is visible.</summary>
        public bool IsNumberOfItemsInToleranceVisible
        {
            get
            {
                return _isNumberOfItemsInToleranceVisible;
            }

            // Set to false at the start of each tolerance pass, then set to true by any of the
            // three in-tolerance levels.
            private set
            {
                if (_isNumberOfItemsInToleranceVisible == value)
                {
                    return;
                }

                _isNumberOfItemsInToleranceVisible = value;
                this.OnPropertyChanged("IsNumberOfItemsInToleranceVisible");
            }
        }

        /// <summary>Gets the number items in tolerance by a string representation.</summary>
        public string NumberOfItemsInTolerance
        {
            get
            {
                return _numberOfItemsInTolerance;
            }

            private set
            {
                if (_numberOfItemsInTolerance == value)
                {
                    return;
                }

                _numberOfItemsInTolerance = value;
                this.OnPropertyChanged("NumberOfItemsInTolerance");
            }
        }

        /// <summary>Gets the number of items in tolerance in percent by a string representation.</summary>
        public string NumberOfItemsInToleranceInPercent
        {
            get
            {
                return _numberOfItemsInToleranceInPercent;
            }

            private set
            {
                if (_numberOfItemsInToleranceInPercent == value)
                {
                    return;
                }

                _numberOfItemsInToleranceInPercent = value;
                this.OnPropertyChanged("NumberOfItemsInToleranceInPercent");
            }
        }

        /// <summary>Gets a value indicating whether <see cref="NumberOfItemsAboveUpperTolerance" /> is visible.</summary>
        public bool IsNumberOfItemsAboveUpperToleranceVisible
        {
            get
            {
                return _isNumberOfItemsAboveUpperToleranceVisible;
            }

            private set
            {
                if (_isNumberOfItemsAboveUpperToleranceVisible == value)
                {
                    return;
                }

                _isNumberOfItemsAboveUpperToleranceVisible = value;
                this.OnPropertyChanged("IsNumberOfItemsAboveUpperToleranceVisible");
            }
        }

        /// <summary>Gets the number items above upper tolerance by a string representation.</summary>
        public string NumberOfItemsAboveUpperTolerance
        {
            get
            {
                return _numberOfItemsAboveUpperTolerance;
            }

            // Two levels write here: AboveUpperTolerance and BetweenUpperAndSecondUpperTolerance.
            // Each sets its own visibility flag.
            private set
            {
                if (_numberOfItemsAboveUpperTolerance == value)
                {
                    return;
                }

                _numberOfItemsAboveUpperTolerance = value;
                this.OnPropertyChanged("NumberOfItemsAboveUpperTolerance");
            }
        }

        /// <summary>Gets the number of items above upper tolerance in percent by a string representation.</summary>
        public string NumberOfItemsAboveUpperToleranceInPercent
        {
            get
            {
                return _numberOfItemsAboveUpperToleranceInPercent;
            }

            private set
            {
                if (_numberOfItemsAboveUpperToleranceInPercent == value)
                {
                    return;
                }

                _numberOfItemsAboveUpperToleranceInPercent = value;
                this.OnPropertyChanged("NumberOfItemsAboveUpperToleranceInPercent");
            }
        }

        /// <summary>Gets a value indicating whether <see cref="NumberOfItemsBelowLowerTolerance" /> is visible.</summary>
        public bool IsNumberOfItemsBelowLowerToleranceVisible
        {
            get
            {
                return _isNumberOfItemsBelowLowerToleranceVisible;
            }

            private set
            {
                if (_isNumberOfItemsBelowLowerToleranceVisible == value)
                {
                    return;
                }

                _isNumberOfItemsBelowLowerToleranceVisible = value;
                this.OnPropertyChanged("IsNumberOfItemsBelowLowerToleranceVisible");
            }
        }

        /// <summary>Gets the number of items below lower tolerance by a string representation.</summary>
        public string NumberOfItemsBelowLowerTolerance
        {
            get
            {
                return _numberOfItemsBelowLowerTolerance;
            }

            // Two levels write here: BelowLowerTolerance and BetweenLowerAndSecondLowerTolerance.
            // Each sets its own visibility flag.
            private set
            {
                if (_numberOfItemsBelowLowerTolerance == value)
                {
                    return;
                }

                _numberOfItemsBelowLowerTolerance = value;
                this.OnPropertyChanged("NumberOfItemsBelowLowerTolerance");
            }
        }

        /// <summary>Gets the number of items below lower tolerance in percent by a string representation.</summary>
        public string NumberOfItemsBelowLowerToleranceInPercent
        {
            get
            {
                return _numberOfItemsBelowLowerToleranceInPercent;
            }

            private set
            {
                if (_numberOfItemsBelowLowerToleranceInPercent == value)
                {
                    return;
                }

                _numberOfItemsBelowLowerToleranceInPercent = value;
                this.OnPropertyChanged("NumberOfItemsBelowLowerToleranceInPercent");
            }
        }

        /// <summary>Gets a value indicating whether <see cref="NumberOfItemsAboveSecondUpperTolerance" /> is visible.</summary>
        public bool IsNumberOfItemsAboveSecondUpperToleranceVisible
        {
            get
            {
                return _isNumberOfItemsAboveSecondUpperToleranceVisible;
            }

            private set
            {
                if (_isNumberOfItemsAboveSecondUpperToleranceVisible == value)
                {
                    return;
                }

                _isNumberOfItemsAboveSecondUpperToleranceVisible = value;
                this.OnPropertyChanged("IsNumberOfItemsAboveSecondUpperToleranceVisible");
            }
        }

        /// <summary>Gets the number items above second upper tolerance by a string representation.</summary>
        public string NumberOfItemsAboveSecondUpperTolerance
        {
            get
            {
                return _numberOfItemsAboveSecondUpperTolerance;
            }

            private set
            {
                if (_numberOfItemsAboveSecondUpperTolerance == value)
                {
                    return;
                }

                _numberOfItemsAboveSecondUpperTolerance = value;
                this.OnPropertyChanged("NumberOfItemsAboveSecondUpperTolerance");
            }
        }

        /// <summary>Gets the number of items above second upper tolerance in percent by a string representation.</summary>
        public string NumberOfItemsAboveSecondUpperToleranceInPercent
        {
            get
            {
                return _numberOfItemsAboveSecondUpperToleranceInPercent;
            }

            private set
            {
                if (_numberOfItemsAboveSecondUpperToleranceInPercent == value)
                {
                    return;
                }

                _numberOfItemsAboveSecondUpperToleranceInPercent = value;
                this.OnPropertyChanged("NumberOfItemsAboveSecondUpperToleranceInPercent");
            }
        }

        /// <summary>Gets a value indicating whether <see cref="NumberOfItemsBelowSecondLowerTolerance" /> is visible.</summary>
        public bool IsNumberOfItemsBelowSecondLowerToleranceVisible
        {
            get
            {
                return _isNumberOfItemsBelowSecondLowerToleranceVisible;
            }

            private set
            {
                if (_isNumberOfItemsBelowSecondLowerToleranceVisible == value)
                {
                    return;
                }

                _isNumberOfItemsBelowSecondLowerToleranceVisible = value;
                this.OnPropertyChanged("IsNumberOfItemsBelowSecondLowerToleranceVisible");
            }
        }

        /// <summary>Gets the number of items below second lower tolerance by a string representation.</summary>
        public string NumberOfItemsBelowSecondLowerTolerance
        {
            get
            {
                return _numberOfItemsBelowSecondLowerTolerance;
            }

            private set
            {
                if (_numberOfItemsBelowSecondLowerTolerance == value)
                {
                    return;
                }

                _numberOfItemsBelowSecondLowerTolerance = value;
                this.OnPropertyChanged("NumberOfItemsBelowSecondLowerTolerance");
            }
        }

        /// <summary>Gets the number of items below second lower tolerance in percent by a string representation.</summary>
        public string NumberOfItemsBelowSecondLowerToleranceInPercent
        {
            get
            {
                return _numberOfItemsBelowSecondLowerToleranceInPercent;
            }

            private set
            {
                if (_numberOfItemsBelowSecondLowerToleranceInPercent == value)
                {
                    return;
                }

                _numberOfItemsBelowSecondLowerToleranceInPercent = value;
                this.OnPropertyChanged("NumberOfItemsBelowSecondLowerToleranceInPercent");
            }
        }

        /// <summary>Gets a value indicating whether <see cref="NumberOfItemsAboveSecondUpperTolerance" /> and <see cref="NumberOfItemsAboveUpperTolerance" /> are visible.</summary>
        public bool IsNumberOfItemsBetweenFirstAndSecondUpperToleranceVisible
        {
            get
            {
                return _isNumberOfItemsBetweenFirstAndSecondUpperToleranceVisible;
            }

            // Set for the BetweenUpperAndSecondUpperTolerance level. The text it governs is held
            // in NumberOfItemsAboveUpperTolerance and its percent property.
            private set
            {
                if (_isNumberOfItemsBetweenFirstAndSecondUpperToleranceVisible == value)
                {
                    return;
                }

                _isNumberOfItemsBetweenFirstAndSecondUpperToleranceVisible = value;
                this.OnPropertyChanged("IsNumberOfItemsBetweenFirstAndSecondUpperToleranceVisible");
            }
        }

        /// <summary>Gets a value indicating whether <see cref="NumberOfItemsBelowLowerTolerance" /> and <see cref="NumberOfItemsBelowSecondLowerTolerance" /> are visible.</summary>
        public bool IsNumberOfItemsBetweenFirstAndSecondLowerToleranceVisible
        {
            get
            {
                return _isNumberOfItemsBetweenFirstAndSecondLowerToleranceVisible;
            }

            // Set for the BetweenLowerAndSecondLowerTolerance level. The text it governs is held
            // in NumberOfItemsBelowLowerTolerance and its percent property.
            private set
            {
                if (_isNumberOfItemsBetweenFirstAndSecondLowerToleranceVisible == value)
                {
                    return;
                }

                _isNumberOfItemsBetweenFirstAndSecondLowerToleranceVisible = value;
                this.OnPropertyChanged("IsNumberOfItemsBetweenFirstAndSecondLowerToleranceVisible");
            }
        }

        /// <summary>Gets the text of the label for <see cref="NumberOfItemsBelowLowerTolerance" /> and <see cref="NumberOfItemsBelowLowerToleranceInPercent" />.</summary>
        public string NumberOfItemsBelowLowerToleranceLabel
        {
            get
            {
                return _numberOfItemsBelowLowerToleranceLabel;
            }

            // Translated again from the configuration's BelowLowerToleranceLabelKey on each pass
            // that finds tolerances available. It is not cleared when they are unavailable.
            private set
            {
                if (_numberOfItemsBelowLowerToleranceLabel == value)
                {
                    return;
                }

                _numberOfItemsBelowLowerToleranceLabel = value;
                this.OnPropertyChanged("NumberOfItemsBelowLowerToleranceLabel");
            }
        }

        /// <summary>Gets the text of the label for <see cref="NumberOfItemsAboveUpperTolerance" /> and <see cref="NumberOfItemsAboveUpperToleranceInPercent" />.</summary>
        public string NumberOfItemsAboveUpperToleranceLabel
        {
            get
            {
                return _numberOfItemsAboveUpperToleranceLabel;
            }

            private set
            {
                if (_numberOfItemsAboveUpperToleranceLabel == value)
                {
                    return;
                }

                _numberOfItemsAboveUpperToleranceLabel = value;
                this.OnPropertyChanged("NumberOfItemsAboveUpperToleranceLabel");
            }
        }

        /// <summary>Gets the text of the label for <see cref="NumberOfItemsInTolerance" /> and <see cref="NumberOfItemsInToleranceInPercent" />.</summary>
        public string NumberOfItemsInToleranceLabel
        {
            get
            {
                return _numberOfItemsInToleranceLabel;
            }

            // Its key depends on which in-tolerance level was reported, so this label can change
            // with the data and not only with the configuration.
            private set
            {
                if (_numberOfItemsInToleranceLabel == value)
                {
                    return;
                }

                _numberOfItemsInToleranceLabel = value;
                this.OnPropertyChanged("NumberOfItemsInToleranceLabel");
            }
        }

        /// <summary>Gets the average dosing time.</summary>
        public string AverageDosingTime
        {
            get
            {
                return _averageDosingTime;
            }

            // Empty when dosing statistics are off or the data is null. It reads "---" when dosing
            // is on but the average is undefined.
            private set
            {
                if (_averageDosingTime == value)
                {
                    return;
                }

                _averageDosingTime = value;
                this.OnPropertyChanged("AverageDosingTime");
            }
        }

        /// <summary>Gets the indicator if the dosing is available.</summary>
        public bool IsDosingAvailable
        {
            get
            {
                return _isDosingAvailable;
            }

            // Follows the configuration's IsDosingStatisticsAvailable, and is forced to false when
            // the statistics data is null.
            private set
            {
                if (_isDosingAvailable == value)
                {
                    return;
                }

                _isDosingAvailable = value;
                this.OnPropertyChanged("IsDosingAvailable");
            }
        }

        /// <summary>Gets the indicator if the task info is available.</summary>
        public bool IsTaskInfoAvailable
        {
            get
            {
                return _isTaskInfoAvailable;
            }

            // False when the configuration is null or turns task info off. StartTime, EndTime and
            // CountOfTasks are then emptied.
            private set
            {
                if (_isTaskInfoAvailable == value)
                {
                    return;
                }

                _isTaskInfoAvailable = value;
                this.OnPropertyChanged("IsTaskInfoAvailable");
            }
        }

        /// <summary>Gets the indicator if the task count is available.</summary>
        public bool IsTaskCountAvailable
        {
            get
            {
                return _isTaskCountAvailable;
            }

            // Evaluated only after task info is found available. When task info is off,
            // UpdateTaskInfo returns before reaching this flag.
            private set
            {
                if (_isTaskCountAvailable == value)
                {
                    return;
                }

                _isTaskCountAvailable = value;
                this.OnPropertyChanged("IsTaskCountAvailable");
            }
        }

        /// <summary>Gets the count of tasks.</summary>
        public string CountOfTasks
        {
            get
            {
                return _countOfTasks;
            }

            private set
            {
                if (_countOfTasks == value)
                {
                    return;
                }

                _countOfTasks = value;
                this.OnPropertyChanged("CountOfTasks");
            }
        }

        /// <summary>Gets the weighing process's start timestamp.</summary>
        public string StartTime
        {
            get
            {
                return _startTime;
            }

            // Holds the ToDateTimeString text of the data's start time. It reads "---" when there
            // is no start time and is empty when task info is off.
            private set
            {
                if (_startTime == value)
                {
                    return;
                }

                _startTime = value;
                this.OnPropertyChanged("StartTime");
            }
        }

        /// <summary>Gets the weighing process's end timestamp.</summary>
        public string EndTime
        {
            get
            {
                return _endTime;
            }

            private set
            {
                if (_endTime == value)
                {
                    return;
                }

                _endTime = value;
                this.OnPropertyChanged("EndTime");
            }
        }

        /// <summary>Gets a value indicating whether a interval weighing is used.</summary>
        public bool IsIntervalWeighing
        {
            get
            {
                return _isIntervalWeighing;
            }

            // Recomputed on each PrepareUpdateEntryDetails call from the type of the task passed
            // in.
            private set
            {
                if (_isIntervalWeighing == value)
                {
                    return;
                }

                _isIntervalWeighing = value;
                this.OnPropertyChanged("IsIntervalWeighing");
            }
        }

        /// <summary>Gets or sets the weighing task associated with this model instance.</summary>
        private IWeighingTask WeighingTask
        {
            get
            {
                return _weighingTask;
            }

            // The reference comparison stops a second subscription when the same task is assigned
            // again. Otherwise the old task is unhooked before the field changes and the new one
            // is hooked after. Assigning null only unhooks, which ReleaseResources relies on.
            set
            {
                if (_weighingTask == value)
                {
                    return;
                }

                if (_weighingTask != null)
                {
                    _weighingTask.PropertyChanged -= this.OnWeighingTaskPropertyChanged;
                }

                _weighingTask = value;

                if (_weighingTask != null)
                {
                    _weighingTask.PropertyChanged += this.OnWeighingTaskPropertyChanged;
                }
            }
        }

        /// <summary>Gets the balance leveling state at the begin of the process.</summary>
        public string LevelingStateAtStart
        {
            get
            {
                return _levelingStateAtStart;
            }

            // Holds a translated Ok, NotOk or Unknown text. It reads "---" when there is no usable
            // interval task or the process state is NotAvailable, Initialized or Started.
            private set
            {
                if (_levelingStateAtStart == value)
                {
                    return;
                }

                _levelingStateAtStart = value;
                this.OnPropertyChanged("LevelingStateAtStart");
            }
        }

        /// <summary>Gets the balance leveling state at the end of the process.</summary>
        public string LevelingStateAtEnd
        {
            get
            {
                return _levelingStateAtEnd;
            }

            private set
            {
                if (_levelingStateAtEnd == value)
                {
                    return;
                }

                _levelingStateAtEnd = value;
                this.OnPropertyChanged("LevelingStateAtEnd");
            }
        }

        /// <summary>Gets an indicator whether a leveling warning is active in case of not in level balance state.</summary>
        public bool IsNotInLevelAtStartAndLevelingWarningActive
        {
            get
            {
                return _isNotInLevelAtStartAndLevelingWarningActive;
            }

            // True only for an interval task whose start leveling is false or unknown while the
            // balance leveling warning mode is not Off.
            private set
            {
                if (_isNotInLevelAtStartAndLevelingWarningActive == value)
                {
                    return;
                }

                _isNotInLevelAtStartAndLevelingWarningActive = value;
                this.OnPropertyChanged("IsNotInLevelAtStartAndLevelingWarningActive");
            }
        }

        /// <summary>Gets an indicator whether a leveling warning is active in case of not in level balance state.</summary>
        public bool IsNotInLevelAtEndAndLevelingWarningActive
        {
            get
            {
                return _isNotInLevelAtEndAndLevelingWarningActive;
            }

            // Updated from the task only while the process state is Finished. In other states past
            // the early check, it keeps its previous value.
            private set
            {
                if (_isNotInLevelAtEndAndLevelingWarningActive == value)
                {
                    return;
                }

                _isNotInLevelAtEndAndLevelingWarningActive = value;
                this.OnPropertyChanged("IsNotInLevelAtEndAndLevelingWarningActive");
            }
        }

        /// <summary>Gets the weighing process's start timestamp.</summary>
        public string ProcessStartTimestamp
        {
            get
            {
                return _processStartTimestamp;
            }

            // Holds the task's process start time formatted by ToDateTimeString. It reads "---"
            // for a missing timestamp or a missing or disposed interval task.
            private set
            {
                if (_processStartTimestamp == value)
                {
                    return;
                }

                _processStartTimestamp = value;
                this.OnPropertyChanged("ProcessStartTimestamp");
            }
        }

        /// <summary>Gets a value indicating whether this item contains information about a weighing process or not.</summary>
        public bool IsWeighingTaskProcessAvailable
        {
            get
            {
                return _isWeighingTaskProcessAvailable;
            }

            private set
            {
                if (_isWeighingTaskProcessAvailable == value)
                {
                    return;
                }

                _isWeighingTaskProcessAvailable = value;
                this.OnPropertyChanged("IsWeighingTaskProcessAvailable");
                // IsWeighingTaskProcessFinished reads this flag, so its change is announced here
                // as well. Otherwise a binding would keep the old finished state.
                this.OnPropertyChanged("IsWeighingTaskProcessFinished");
            }
        }

        /// <summary>Gets the process progress depending on the type of weighing process (e.g. Sample Series) by a string representation.
        /// This property might return an empty string if there is no process of such a type in the current measurement.</summary>
        public string WeighingTaskProcessProgress
        {
            get
            {
                return _weighingTaskProcessProgress;
            }

            private set
            {
                // Once any process refresh has run, this holds a "current / total" text. Either
                // side reads "---" when the service has no value for it.
                if (_weighingTaskProcessProgress == value)
                {
                    return;
                }

                _weighingTaskProcessProgress = value;
                this.OnPropertyChanged("WeighingTaskProcessProgress");
            }
        }

        /// <summary>Gets a value indicating whether the weighing process is finished or not.</summary>
        public bool IsWeighingTaskProcessFinished
        {
            get
            {
                // Reads the service while holding ServiceLock.Instance, the same lock the change
                // handlers take for their refresh. The result is true only when a process is
                // available for this entry and the service reports all measurements completed.
                using (new LockScope(ServiceLock.Instance))
                {
                    return this.IsWeighingTaskProcessAvailable && _weighingTaskGuiService.AreAllMeasurementsCompleted;
                }
            }
        }

        /// <summary>Gets the gui worker.</summary>
        protected IWorker GuiWorker
        {
            // Becomes null after disposal. The handlers check _disposed before they use it.
            get
            {
                return _guiWorker;
            }
        }

        /// <summary>Called when the editing of this instance has been canceled by the user.</summary>
        public override void OnCancelEdit()
        {
            // Runs the base cancel handling first, then hides any validation message that is still
            // shown.
            base.OnCancelEdit();
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        /// <summary>Represents the statistic data in the gui.</summary>
        /// <param name="statisticsData">The statistic data.</param>
        /// <param name="statisticsConfiguration">The specification of the statistic data.</param>
        protected virtual void UpdateStatisticsProperties(IStatisticsData statisticsData, IStatisticsConfiguration statisticsConfiguration)
        {
            // Null data clears the plain statistics, the tolerance texts and the dosing values,
            // then returns without reading the configuration. Non-null data needs a non-null
            // configuration, because the code below reads it directly.
            if (statisticsData == null)
            {
                this.ResetStatisticsProperties();
                this.ResetStatisticsForLowerAndUpperTolerances();
                this.ResetStatisticsFieldsForDosing();
                return;
            }

            // One unit text is built from the data's unit and custom unit definition, and every
            // weight value below carries it.
            var unitString = WeightUnitStringMapper.GetStringValue(statisticsData.Unit, statisticsData.CustomUnitDefinition);

            this.NumberOfItemsUsedForStatistics = statisticsData.NumberOfItemsUsedForStatistics.ToString(CultureInfo.InvariantCulture);
            // Format puts "---" in place of an undefined value. The reset path uses empty strings
            // instead, so undefined values and absent data look different.
            this.Sum = statisticsData.Sum.Format(notDefinedValue: "---", unit: unitString);
            this.IsSumAvailable = statisticsConfiguration.IsSumAvailable;
            this.Minimum = statisticsData.Minimum.Format(notDefinedValue: "---", unit: unitString);
            this.Maximum = statisticsData.Maximum.Format(notDefinedValue: "---", unit: unitString);
            this.Range = statisticsData.Range.Format(notDefinedValue: "---", unit: unitString);
            this.IsRangeAvailable = statisticsConfiguration.IsRangeAvailable;
            this.Average = statisticsData.Average.Format(notDefinedValue: "---", unit: unitString);
            this.StandardDeviation = statisticsData.StandardDeviation.Format(notDefinedValue: "---", unit: unitString);
            // Example: a relative standard deviation that is null or 0 yields "---". A positive
            // value yields its ToString text, a space and the percent unit text.
            this.RelativeStandardDeviation = statisticsData.RelativeStandardDeviation != null && statisticsData.RelativeStandardDeviation.Value > 0 ? StringHelper.Format("{0} {1}", statisticsData.RelativeStandardDeviation.ToString(), TextResources.GlobalConcentrationUnitPercent) : "---";
            // The three steps below write separate sets of properties, so their order does not
            // change the result.
            this.UpdateToleranceStatistics(statisticsData, statisticsConfiguration);
            this.UpdateStatisticsForDosing(statisticsData, statisticsConfiguration);
            this.UpdateTaskInfo(statisticsData, statisticsConfiguration);
        }

        /// <summary>Updates the tolerance state statistics in the gui.</summary>
        /// <param name="statisticsData">The data of the statistic.</param>
        /// <param name="statisticsConfiguration">The specification of the statistic data.</param>
        private void UpdateToleranceStatistics(IStatisticsData statisticsData, IStatisticsConfiguration statisticsConfiguration)
        {
            // Example: tolerances configured but 0 items used gives false. Ten items with some not
            // comparable to the tolerances also gives false. Ten comparable items with either the
            // first or the second tolerance pair configured gives true.
            this.IsLowerAndUpperToleranceAvailable = (statisticsConfiguration.AreLowerAndUpperToleranceAvailable || statisticsConfiguration.AreSecondLowerAndUpperToleranceAvailable) && statisticsData.NumberOfItemsUsedForStatistics > 0 && !statisticsData.HasIncomparableItemsForTolerances;
            if (!this.IsLowerAndUpperToleranceAvailable)
            {
                // Clears the ten count and percent texts, then returns before the visibility flags
                // and labels below are touched.
                this.ResetStatisticsForLowerAndUpperTolerances();
                return;
            }

            // All seven visibility flags drop to false before the loop. A band missing from this
            // round's statistics is therefore hidden even if it was shown for earlier data.
            this.IsNumberOfItemsAboveSecondUpperToleranceVisible = false;
            this.IsNumberOfItemsBetweenFirstAndSecondUpperToleranceVisible = false;
            this.IsNumberOfItemsAboveUpperToleranceVisible = false;
            this.IsNumberOfItemsInToleranceVisible = false;
            this.IsNumberOfItemsBetweenFirstAndSecondLowerToleranceVisible = false;
            this.IsNumberOfItemsBelowLowerToleranceVisible = false;
            this.IsNumberOfItemsBelowSecondLowerToleranceVisible = false;
            // The two outer labels are taken from configuration keys on every pass, whichever
            // bands then appear.
            this.NumberOfItemsBelowLowerToleranceLabel = _localization.Translate(statisticsConfiguration.BelowLowerToleranceLabelKey);
            this.NumberOfItemsAboveUpperToleranceLabel = _localization.Translate(statisticsConfiguration.AboveUpperToleranceLabelKey);

            // Each entry in the resulting sequence carries a level, a Count and a CountInPercent,
            // which the loop reads.
            var toleranceStatistics = ToleranceStateStatisticsCreator.CreateToleranceStateStatistics(statisticsData);

            foreach (var statistics in toleranceStatistics)
            {
                // Levels without a case here are skipped. When two entries write the same text
                // properties, the later one in the sequence leaves its values.
                switch (statistics.ToleranceStateStatisticsLevel)
                {
                    case ToleranceStateStatisticsLevel.AboveSecondUpperTolerance:
                        this.IsNumberOfItemsAboveSecondUpperToleranceVisible = true;
                        this.NumberOfItemsAboveSecondUpperTolerance = statistics.Count.ToString(CultureInfo.InvariantCulture);
                        // Example: Count 3 and CountInPercent 25 give "3" and "25 %". Counts use
                        // the invariant culture.
                        this.NumberOfItemsAboveSecondUpperToleranceInPercent = StringHelper.Format("{0} {1}", statistics.CountInPercent, "%");
                        break;
                    // The band between the first and second upper tolerance is shown through the
                    // first-upper text fields and is marked by its own visibility flag.
                    case ToleranceStateStatisticsLevel.BetweenUpperAndSecondUpperTolerance:
                        this.IsNumberOfItemsBetweenFirstAndSecondUpperToleranceVisible = true;
                        this.NumberOfItemsAboveUpperTolerance = statistics.Count.ToString(CultureInfo.InvariantCulture);
                        this.NumberOfItemsAboveUpperToleranceInPercent = StringHelper.Format("{0} {1}", statistics.CountInPercent, "%");
                        break;
                    case ToleranceStateStatisticsLevel.AboveUpperTolerance:
                        this.IsNumberOfItemsAboveUpperToleranceVisible = true;
                        this.NumberOfItemsAboveUpperTolerance = statistics.Count.ToString(CultureInfo.InvariantCulture);
                        this.NumberOfItemsAboveUpperToleranceInPercent = StringHelper.Format("{0} {1}", statistics.CountInPercent, "%");
                        break;
                    // The three in-tolerance levels fill the same count fields. They differ only
                    // in which configuration key supplies the label.
                    case ToleranceStateStatisticsLevel.InToleranceBelowUpperTolerance:
                        this.IsNumberOfItemsInToleranceVisible = true;
                        this.NumberOfItemsInToleranceLabel = _localization.Translate(statisticsConfiguration.BelowUpperToleranceLabelKey);
                        this.NumberOfItemsInTolerance = statistics.Count.ToString(CultureInfo.InvariantCulture);
                        this.NumberOfItemsInToleranceInPercent = StringHelper.Format("{0} {1}", statistics.CountInPercent, "%");
                        break;
                    case ToleranceStateStatisticsLevel.InTolerance:
                        this.IsNumberOfItemsInToleranceVisible = true;
                        this.NumberOfItemsInToleranceLabel = _localization.Translate(statisticsConfiguration.InToleranceLabelKey);
                        this.NumberOfItemsInTolerance = statistics.Count.ToString(CultureInfo.InvariantCulture);
                        this.NumberOfItemsInToleranceInPercent = StringHelper.Format("{0} {1}", statistics.CountInPercent, "%");
                        break;
                    case ToleranceStateStatisticsLevel.InToleranceAboveLowerTolerance:
                        this.IsNumberOfItemsInToleranceVisible = true;
                        this.NumberOfItemsInToleranceLabel = _localization.Translate(statisticsConfiguration.AboveLowerToleranceLabelKey);
                        this.NumberOfItemsInTolerance = statistics.Count.ToString(CultureInfo.InvariantCulture);
                        this.NumberOfItemsInToleranceInPercent = StringHelper.Format("{0} {1}", statistics.CountInPercent, "%");
                        break;
                    case ToleranceStateStatisticsLevel.BelowLowerTolerance:
                        this.IsNumberOfItemsBelowLowerToleranceVisible = true;
                        this.NumberOfItemsBelowLowerTolerance = statistics.Count.ToString(CultureInfo.InvariantCulture);
                        this.NumberOfItemsBelowLowerToleranceInPercent = StringHelper.Format("{0} {1}", statistics.CountInPercent, "%");
                        break;
                    // The band between the first and second lower tolerance is shown through the
                    // first-lower text fields and is marked by its own visibility flag.
                    case ToleranceStateStatisticsLevel.BetweenLowerAndSecondLowerTolerance:
                        this.IsNumberOfItemsBetweenFirstAndSecondLowerToleranceVisible = true;
                        this.NumberOfItemsBelowLowerTolerance = statistics.Count.ToString(CultureInfo.InvariantCulture);
                        this.NumberOfItemsBelowLowerToleranceInPercent = StringHelper.Format("{0} {1}", statistics.CountInPercent, "%");
                        break;
                    case ToleranceStateStatisticsLevel.BelowSecondLowerTolerance:
                        this.IsNumberOfItemsBelowSecondLowerToleranceVisible = true;
                        this.NumberOfItemsBelowSecondLowerTolerance = statistics.Count.ToString(CultureInfo.InvariantCulture);
                        this.NumberOfItemsBelowSecondLowerToleranceInPercent = StringHelper.Format("{0} {1}", statistics.CountInPercent, "%");
                        break;
                }
            }
        }

        /// <summary>Updates the task info.</summary>
        /// <param name="statisticsData">The data of the statistic.</param>
        /// <param name="statisticsConfiguration">The specification of the statistic data.</param>
        private void UpdateTaskInfo(IStatisticsData statisticsData, IStatisticsConfiguration statisticsConfiguration)
        {
            // The null-conditional read treats a null configuration as having no task info.
            this.IsTaskInfoAvailable = statisticsConfiguration?.IsTaskInfoAvailable ?? false;
            if (!this.IsTaskInfoAvailable)
            {
                this.ResetTaskInfo();
                return;
            }

            // A missing start or end time reads "---". A present one is formatted with
            // ToDateTimeString.
            this.StartTime = statisticsData.StartTime.HasValue ? statisticsData.StartTime.Value.ToDateTimeString() : "---";
            this.EndTime = statisticsData.EndTime.HasValue ? statisticsData.EndTime.Value.ToDateTimeString() : "---";

            this.IsTaskCountAvailable = statisticsConfiguration?.IsTaskCountAvailable ?? false;
            // When task count is off, the count text is emptied but the start and end times just
            // set are kept.
            if (!this.IsTaskCountAvailable)
            {
                this.CountOfTasks = string.Empty;
                return;
            }

            this.CountOfTasks = statisticsData.TaskCount.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Resets the statistic values in the UI to its defaults.</summary>
        private void ResetStatisticsProperties()
        {
            // Empty strings, not "---", mark that no statistics data is present.
            this.Sum = string.Empty;
            this.Minimum = string.Empty;
            this.Maximum = string.Empty;
            this.Range = string.Empty;
            this.Average = string.Empty;
            this.StandardDeviation = string.Empty;
            this.RelativeStandardDeviation = string.Empty;
        }

        /// <summary>Resets the after lower and upper tolerance statistics in the UI to its defaults.</summary>
        private void ResetStatisticsForLowerAndUpperTolerances()
        {
            // Clears the count texts of all five text groups, then their percent texts.
            this.NumberOfItemsAboveUpperTolerance = string.Empty;
            this.NumberOfItemsBelowLowerTolerance = string.Empty;
            this.NumberOfItemsInTolerance = string.Empty;
            this.NumberOfItemsAboveSecondUpperTolerance = string.Empty;
            this.NumberOfItemsBelowSecondLowerTolerance = string.Empty;

            this.NumberOfItemsAboveUpperToleranceInPercent = string.Empty;
            this.NumberOfItemsBelowLowerToleranceInPercent = string.Empty;
            this.NumberOfItemsInToleranceInPercent = string.Empty;
            this.NumberOfItemsAboveSecondUpperToleranceInPercent = string.Empty;
            this.NumberOfItemsBelowSecondLowerToleranceInPercent = string.Empty;
        }

        /// <summary>Resets the task info to its defaults.</summary>
        private void ResetTaskInfo()
        {
            // Empties the three task-info texts. The caller sets IsTaskInfoAvailable before
            // calling this.
            this.CountOfTasks = string.Empty;
            this.StartTime = string.Empty;
            this.EndTime = string.Empty;
        }

        /// <summary>Updates the dosing statistics for n-Point comparison in the gui.</summary>
        /// <param name="statisticsData">The data of the statistic.</param>
        /// <param name="statisticsConfiguration">The specification of the statistic data.</param>
        private void UpdateStatisticsForDosing(IStatisticsData statisticsData, IStatisticsConfiguration statisticsConfiguration)
        {
            // The dosing values are filled only when the configuration enables dosing statistics.
            // Otherwise both are reset.
            if (!statisticsConfiguration.IsDosingStatisticsAvailable)
            {
                this.ResetStatisticsFieldsForDosing();
                return;
            }

            string unitString = "---";
            // The unit is the translated dosing-time text, used in place of the weight unit built
            // in UpdateStatisticsProperties.
            unitString = TextResources.GlobalUnitDosingTime.Translate();
            this.AverageDosingTime = statisticsData.AverageDosingTime.Format(notDefinedValue: "---", unit: unitString);
            // This is the only place that sets the flag to true, and it runs after the average has
            // been formatted.
            this.IsDosingAvailable = true;
        }

        /// <summary>Resets the dosing statistic in the UI to its defaults.</summary>
        private void ResetStatisticsFieldsForDosing()
        {
            // An empty text and a false flag, the same state as for null statistics data.
            this.AverageDosingTime = string.Empty;
            this.IsDosingAvailable = false;
        }

        /// <summary>Called when the property of the weighing task has been changed.</summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">The arguments.</param>
        private void OnWeighingTaskGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // After disposal the service reference and the worker are null, so the handler must
            // stop here.
            if (_disposed)
            {
                return;
            }

            // Off the GUI thread, the whole call is queued on the worker with the same arguments
            // and this invocation ends. The queued copy checks for disposal again when it runs.
            if (!this.GuiWorker.CheckAccess())
            {
                this.GuiWorker.DoTask(() => this.OnWeighingTaskGuiServicePropertyChanged(sender, e));
                return;
            }

            switch (e.PropertyName)
            {
                // nameof gives the bare member name, so the comparison is against text such as
                // "AreAllMeasurementsCompleted". Completion affects only the computed finished
                // flag, so nothing is recomputed.
                case nameof(_weighingTaskGuiService.AreAllMeasurementsCompleted):
                    this.OnPropertyChanged("IsWeighingTaskProcessFinished");
                    break;
                case nameof(_weighingTaskGuiService.WeighingTaskProcessState):
                case nameof(_weighingTaskGuiService.CurrentWeighingTaskProcessStep):
                case nameof(_weighingTaskGuiService.TotalWeighingTaskProcessSteps):
                    // State and step changes refresh all four process groups while holding
                    // ServiceLock.Instance, the lock also taken by IsWeighingTaskProcessFinished.
                    // Other property names are ignored.
                    using (new LockScope(ServiceLock.Instance))
                    {
                        this.UpdateWeighingTaskProcessProperties();
                    }

                    break;
            }
        }

        /// <summary>Updates the entry detail for sample series, SQC and dosing processes.</summary>
        protected void UpdateWeighingTaskProcessProperties()
        {
            // Four separate refreshes: progress from the service counters, leveling and start
            // timestamp from an interval task, and packaging from an SQC task. The task-based ones
            // fall back to "---" for tasks of other types or with no task.
            this.UpdateProcessProgressProperties();
            this.UpdateLevelingStateProperties();
            this.UpdateProcessTimestampProperties();
            this.UpdatePackagingProperties();
        }

        /// <summary>Updates the progress state of a weighing process.</summary>
        private void UpdateProcessProgressProperties()
        {
            // Example: current step 3 and total 10 give "3 / 10". A null total gives "3 / ---",
            // and both null give "--- / ---".
            var totalSteps = _weighingTaskGuiService.TotalWeighingTaskProcessSteps == null ? "---" : _weighingTaskGuiService.TotalWeighingTaskProcessSteps.Value.ToString(CultureInfo.InvariantCulture);
            var currentStep = _weighingTaskGuiService.CurrentWeighingTaskProcessStep == null ? "---" : _weighingTaskGuiService.CurrentWeighingTaskProcessStep.Value.ToString(CultureInfo.InvariantCulture);
            this.WeighingTaskProcessProgress = StringHelper.Format("{0} / {1}", currentStep, totalSteps);
        }

        /// <summary>Updates the leveling state of the balance at the start and end of a process.</summary>
        private void UpdateLevelingStateProperties()
        {
            var intervalWeighingTask = this.WeighingTask as IIntervalWeighingTask;
            // In these three states no leveling values are shown. Any other state lets the start
            // values be filled from the task.
            var isProcessNotAvailable = _weighingTaskGuiService.WeighingTaskProcessState == WeighingTaskProcessState.NotAvailable ||
                                        _weighingTaskGuiService.WeighingTaskProcessState == WeighingTaskProcessState.Initialized ||
                                        _weighingTaskGuiService.WeighingTaskProcessState == WeighingTaskProcessState.Started;

            if (intervalWeighingTask == null || intervalWeighingTask.IsDisposed || isProcessNotAvailable)
            {
                this.LevelingStateAtStart = "---";
                this.LevelingStateAtEnd = "---";
                this.IsNotInLevelAtStartAndLevelingWarningActive = false;
                this.IsNotInLevelAtEndAndLevelingWarningActive = false;
                return;
            }

            // Any leveling warning mode other than Off lets a balance that is not level, or whose
            // state is unknown, raise the warning flag.
            var isLevelingWarningActive = SystemSettings.Balance.GetLevelingWarningMode() != LevelingWarningMode.Off;

            // ?? binds tighter than ?:, so null counts as not level. True gives false, while false
            // or null gives the warning setting.
            this.IsNotInLevelAtStartAndLevelingWarningActive = intervalWeighingTask.InLevelAtStart ?? false ? false : isLevelingWarningActive;
            // Null gives the Unknown text, true the Ok text and false the NotOk text. Each is
            // translated from its resource key.
            this.LevelingStateAtStart = intervalWeighingTask.InLevelAtStart.HasValue ? intervalWeighingTask.InLevelAtStart.Value ? "{TaskProtocolLevelingOk}".Translate() : "{TaskProtocolLevelingNotOk}".Translate() : "{TaskProtocolLevelingUnknown}".Translate();

            // End leveling is filled only in the Finished state. In other states allowed above,
            // the end values keep their previous content.
            if (_weighingTaskGuiService.WeighingTaskProcessState == WeighingTaskProcessState.Finished)
            {
                this.IsNotInLevelAtEndAndLevelingWarningActive = intervalWeighingTask.InLevelAtEnd ?? false ? false : isLevelingWarningActive;
                this.LevelingStateAtEnd = intervalWeighingTask.InLevelAtEnd.HasValue ? intervalWeighingTask.InLevelAtEnd.Value ? "{TaskProtocolLevelingOk}".Translate() : "{TaskProtocolLevelingNotOk}".Translate() : "{TaskProtocolLevelingUnknown}".Translate();
            }
        }

        /// <summary>Updates the started timestamp depending on the current weighing task.</summary>
        private void UpdateProcessTimestampProperties()
        {
            var intervalWeighingTask = this.WeighingTask as IIntervalWeighingTask;

            // A disposed interval task is treated like a missing one, and its timestamp is not
            // read.
            if (intervalWeighingTask == null || intervalWeighingTask.IsDisposed)
            {
                this.ProcessStartTimestamp = "---";
                return;
            }

            this.ProcessStartTimestamp = intervalWeighingTask.ProcessStartTimestamp.HasValue ? intervalWeighingTask.ProcessStartTimestamp.Value.ToDateTimeString() : "---";
        }

        /// <summary>Updates the packaging properties depending on the current sqc weighing task.</summary>
        private void UpdatePackagingProperties()
        {
            var sqcWeighingTask = this.WeighingTask as ISqcWeighingTask;

            // A non-SQC or disposed task hides packaging and shows "---".
            if (sqcWeighingTask == null || sqcWeighingTask.IsDisposed)
            {
                this.IsPackagingAvailable = false;
                this.Packaging = "---";
                return;
            }

            // Single throws when the method does not have exactly one item template, and the cast
            // throws when that template is not an ISqcWeighingItemTemplate. An SQC task must meet
            // both conditions.
            var sqcTemplate = (ISqcWeighingItemTemplate)sqcWeighingTask.Method.ItemTemplates.Single();
            var packagingAvailable = sqcTemplate.PackagingTare != null;

            this.IsPackagingAvailable = packagingAvailable;
            // GetFormattedWeight is called only when the tare is not null, which the flag above
            // checks.
            this.Packaging = packagingAvailable ? sqcTemplate.PackagingTare.GetFormattedWeight() : "---";
        }

        /// <summary>Called when the property of the weighing task has been changed.</summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">The arguments.</param>
        private void OnWeighingTaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same disposal guard as the service handler. After release, WeighingTask is null.
            if (_disposed)
            {
                return;
            }

            // Events raised off the GUI thread are queued on the worker and handled again there
            // with the same arguments.
            if (!this.GuiWorker.CheckAccess())
            {
                this.GuiWorker.DoTask(() => this.OnWeighingTaskPropertyChanged(sender, e));
                return;
            }

            switch (e.PropertyName)
            {
                // These three names are compared as literal strings. Any other property change
                // from the task is ignored.
                case "LevelingStateAtStart":
                case "LevelingStateAtEnd":
                case "ProcessStartTimestamp":
                    using (new LockScope(ServiceLock.Instance))
                    {
                        // The disposal check on the task is made inside the lock, just before the
                        // refresh that reads the task.
                        if (this.WeighingTask.IsDisposed)
                        {
                            return;
                        }

                        // Even though only leveling or the timestamp changed, all four groups are
                        // refreshed, including progress and packaging.
                        this.UpdateWeighingTaskProcessProperties();
                    }

                    break;
            }
        }

        /// <summary>Releases the resources used by this instance.</summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the first disposing call releases resources. The flag makes later calls skip
            // the release.
            if (disposing && !_disposed)
            {
                this.ReleaseResources();
                _disposed = true;
            }

            // The base class is called on every Dispose, whether or not resources were released
            // here.
            base.Dispose(disposing);
        }

        /// <summary>Releases the resources.</summary>
        private void ReleaseResources()
        {
            if (_weighingTaskGuiService != null)
            {
                // Removing the handler stops further service events from reaching this instance.
                _weighingTaskGuiService.PropertyChanged -= this.OnWeighingTaskGuiServicePropertyChanged;
                _weighingTaskGuiService = null;
            }

            // Going through the setter rather than the field also unhooks the task's
            // PropertyChanged handler.
            this.WeighingTask = null;
            // Cleared last. Handlers that are already queued stop on the _disposed check before
            // they use the worker.
            _guiWorker = null;
        }
    }
}
