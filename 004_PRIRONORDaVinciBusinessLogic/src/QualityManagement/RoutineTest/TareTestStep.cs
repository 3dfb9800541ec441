using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using RoutineTestResult = PRIRONOR.DaVinci.Database.RoutineTestStepResult;
using PRIRONOR.DaVinci.BusinessLogic.BalanceMessages;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Routine test step for tare.
    /// </summary>
    public class TareTestStep : BaseRoutineTestStep
    {
        /// <summary>The logger of this instance.</summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "The logger is required")]
        private static readonly ILog Log = LogManager.GetLogger(typeof(TareTestStep));

        #region Fields

	    /// <summary>Gets a value indicating whether this instance is currently being executed.</summary>
	    private bool _isExecuting;

		/// <summary> True if existing tare is checked instead of starting a new tare.</summary>
		private bool _isTareCheck;

		/// <summary>The environment aware weighing service used for taring and result creation.</summary>
	    private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;

		/// <summary>The synchronization object for the step execution.</summary>
		private readonly object _lock = new object();

		#endregion

		/// <summary>Initializes a new instance of the <see cref="TareTestStep" /> class.</summary>
		public TareTestStep() : this(new RoutineTestStepEntity { StepType = (int)RoutineTestStepType.Tare })
		{
			// A new step is not executable until its tare name, weight and unit are set;
			// UpdateState turns this on once it is configured.
			IsExecutable = false;
		}

        /// <summary>Initializes a new instance of the <see cref="TareTestStep" /> class.</summary>
        /// <param name="entity">Entity with data from database.</param>
        private TareTestStep(RoutineTestStepEntity entity)
            : base(entity)
        {
	        // The weighing service is resolved when the step is built, so the service locator must
	        // be set up before any tare step is made.
	        _environmentAwareWeighingService = ServiceLocator.Default.GetInstance<IEnvironmentAwareWeighingService>();
			ResultId = BlUtilities.Localization.Translate(RoutineTestGuiTexts.RoutineTestStepsTareItemName);
        }

        #region Properties

        /// <summary>Gets a value indicating whether this instance is done.</summary>
        public override bool IsConfigured
        {
            // A step counts as configured only when name, minimum weight and unit are all present;
            // an empty name counts as missing.
            get { return base.IsConfigured && !string.IsNullOrEmpty(TareName) && TareValue != null && TareValueUnit != null; }
        }

        /// <summary>Gets or sets the routine test. Only necessary for new routine tests.</summary>
        public override BaseRoutineTest RoutineTest
        {
            get
            {
                return base.RoutineTest;
            }

            internal set
            {
                base.RoutineTest = value;
                // State is recomputed because the base configured check may depend on the routine
                // test.
                UpdateState();
            }
        }

        /// <summary>Gets or sets the name.</summary>
        public string TareName
        {
            get { return Entity.TareName; }
            set
            {
                if (value != Entity.TareName)
                {
                    CheckConfigurationPermission();
                    // Names longer than 22 characters are rejected before anything is stored or
                    // recorded as a change.
                    if (value != null && value.Length > 22)
                    {
                        throw new ArgumentOutOfRangeException("value", "Max-length of name: 22!");
                    }

                    var oldValue = TareName;
                    Entity.TareName = value;

                    RegisterChange("TareName", oldValue, value);
                    UpdateState();
                }
            }
        }

        /// <summary>Gets or sets the tare weight.</summary>
        public decimal? TareValue
        {
            get
            {
                if (Entity.TareWeight != null)
                {
                    // The stored decimal is given back with its saved precision, so an entered
                    // 5.00 stays 5.00 instead of becoming 5.
                    return Entity.TareWeight.Value.EnsurePrecision(Entity.TareWeightPrecision);
                }

                return null;
            }

            set
            {
                if (!TareValue.IsSame(value))
                {
                    CheckConfigurationPermission();
                    var oldValue = TareValue;
                    Entity.TareWeight = value;
                    // Precision is taken from the value as entered and cleared together with it
                    // when the value is set to null.
                    Entity.TareWeightPrecision = value != null ? NumberHelper.GetPrecision(value.Value) : (int?)null;

                    RegisterChange("TareValue", oldValue, value);
                    UpdateState();
                }
            }
        }

        /// <summary>Gets the precision of the tare value.</summary>
        public int? TareValuePrecision
        {
            get { return Entity.TareWeightPrecision; }
        }

        /// <summary>Gets or sets the tare unit.</summary>
        public WeightUnit? TareValueUnit
        {
            get
            {
                var tareWeightUnitValue = Entity.TareWeightUnit;

                // The checked cast throws on values outside the ushort range instead of wrapping.
                return tareWeightUnitValue == null ? (WeightUnit?)null : (WeightUnit)checked((ushort)tareWeightUnitValue.GetValueOrDefault());
            }

            set
            {
				WeightUnit? oldValue;
                var newValue = value;

                if ((int?)newValue != Entity.TareWeightUnit)
                {
                    CheckConfigurationPermission();

	                // Only kilogram, gram, milligram and microgram are allowed; null clears the
	                // unit.
	                if (newValue != null &&
						newValue != WeightUnit.Kilogram &&
						newValue != WeightUnit.Gram &&
						newValue != WeightUnit.Milligram &&
						newValue != WeightUnit.Microgram)
	                {
		                throw new ArgumentOutOfRangeException("value");
	                }

                    oldValue = TareValueUnit;
                    Entity.TareWeightUnit = (int?)value;

                    // The new value is read back through the getter, so the recorded change holds
                    // the value after conversion from storage.
                    RegisterChange("TareValueUnit", oldValue, TareValueUnit);
                    UpdateState();
                }
            }
        }

		/// <summary>Gets a value indicating whether this instance is currently being executed.</summary>
		private bool IsExecuting
		{
			get
			{
				return _isExecuting;
			}

			set
			{
				// This locks the instance itself, not _lock, and every change re-evaluates
				// IsExecutable, so a running step is not executable.
				lock (this)
				{
					if (value != _isExecuting)
					{
						_isExecuting = value;
						UpdateState();
					}
				}
			}
		}

		/// <summary> True if existing tare is checked instead of starting a new tare.</summary>
		public bool IsTareCheck
		{
			get
			{
				return _isTareCheck;
			}

			set
			{
				bool changed = false;

				lock (this)
				{
					if (value != _isTareCheck)
					{
						_isTareCheck = value;
						changed = true;
					}
				}

				// The notification is raised outside the lock so handlers do not run while it is
				// held.
				if (changed)
				{
					OnPropertyChanged("IsTareCheck");
				}
			}
		}

	    #endregion

        #region Methods

        /// <summary>Updates the state.</summary>
        private void UpdateState()
        {
            IsExecutable = !IsExecuting && IsConfigured;
        }

        /// <summary>Finishes the routine test step execution (updates state).</summary>
        /// <param name="error">The error, TestStepError.None for success.</param>
        /// <param name="resultCallback">The result callback.</param>
        private void FinishExecution(TestStepError error, Action<TestStepError> resultCallback)
        {
            // Execution is marked finished before the caller is notified, so the callback already
            // sees the step as executable again.
            IsExecuting = false;
            NotifyCaller(resultCallback, error);
        }

        /// <summary>Determines whether new tare is acceptable.</summary>
        /// <param name="weightSample">The weight sample.</param>
        /// <returns>True if the tare is within weighing range limits.</returns>
        private bool IsTareAcceptable(FullWeightSample weightSample)
        {
            if (TareValueUnit == null)
            {
                return false;
            }

            var tareUnit = weightSample.Properties.Unit;
            // Net and tare are converted into the configured unit before the sum is compared. For
            // example, a tare of 40 g plus a net of 12 g gives 52 g, which passes a 50 g minimum.
            var netWeight = tareUnit.ConvertTo(TareValueUnit.Value, weightSample.NetValue.Value.GetWeightValueNormalized());
            var experimentalTare = tareUnit.ConvertTo(TareValueUnit.Value, weightSample.TareValue.Value.GetWeightValueNormalized());
            var tare = experimentalTare + netWeight;

            // A reading that exactly equals the minimum passes.
            return tare >= TareValue;
        }

        /// <summary>Fails the result callback with out of specification error.</summary>
        /// <param name="result">The tare test step result to be stored in the step data (With state InvalidData).</param>
        /// <param name="resultCallback">The result callback.</param>
        private void FailWithOutOfSpec(MainResult result, Action<TestStepError> resultCallback)
        {
            // The outer finally always completes the step as OutOfSpecification, even if building
            // the result data fails and is only logged.
            try
            {
                try
                {
                    RoutineTestStepData stepData = CreateData(result);
                    stepData.Result = RoutineTestResult.Error;

                    ResultData = stepData;
                }
                catch (Exception ex)
                {
	                Log.Error("Error converting TareTestStep result!", ex);
                }
            }
            finally
            {
                FinishExecution(TestStepError.OutOfSpecification, resultCallback);
            }
        }

        /// <summary>Performs the tare.</summary>
        /// <param name="resultCallback">The result callback.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a service interface: Exception is logged and error is reported. Not further interference with rest of system / workflow assumed")]
        private void DoTare(Action<TestStepError> resultCallback)
        {
            try
            {
                // The callback runs when the tare operation ends; execution is finished only there
                // or in the catch blocks below.
                _environmentAwareWeighingService.StartTare(state => EvaluateResultAndFetchWeight(resultCallback, state), Initiator.Balance);
            }
            catch (OperationRefusedException ex)
            {
	            Log.Info("DoTare() failed. " + ex.GetFullMessage());
                FinishExecution(TestStepError.Error, resultCallback);
            }
            catch (Exception ex)
            {
                Log.Error("Error starting tare!", ex);
                FinishExecution(TestStepError.Error, resultCallback);
            }
        }

		/// <summary>The device operation has finished: Evaluates the geneal result (and fetches weight if device is ready).</summary>
		/// <param name="resultCallback">The result callback.</param>
		/// <param name="state">The state.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a service interface: Exception is logged and error is reported. Not further interference with rest of system / workflow assumed")]
        private void EvaluateResultAndFetchWeight(Action<TestStepError> resultCallback, AdjustmentState state)
        {
            lock (_lock)
            {
                // When Cancel has cleared IsExecuting, the caller gets Canceled and no result is
                // created.
                if (!IsExecuting)
                {
                    NotifyCaller(resultCallback, TestStepError.Canceled);
                    return;
                }

                try
                {
                    // Taking the lock and checking IsExecuting again in each callback ensures a
                    // cancel that arrives between steps is honoured.
                    _environmentAwareWeighingService.CreateMainResult(0, 0, true, result => EvaluateMainResult(resultCallback, state, result));
                }
                catch (Exception ex)
                {
					Log.Error("Error starting CreateMainResult!", ex);
                    FinishExecution(TestStepError.Error, resultCallback);
                }
            }
        }

        /// <summary>The main result has been created: Evaluates the geneal result (and fetches weight if device is ready).</summary>
        /// <param name="resultCallback">The result callback.</param>
        /// <param name="state">The state.</param>
        /// <param name="result">The result.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a service interface: Exception is logged and error is reported. Not further interference with rest of system / workflow assumed")]
        private void EvaluateMainResult(Action<TestStepError> resultCallback, AdjustmentState state, MainResult result)
        {
            lock (_lock)
            {
                if (!IsExecuting)
                {
                    NotifyCaller(resultCallback, TestStepError.Canceled);
                    return;
                }

                // A tare whose result reads below the minimum fails as out of specification; the
                // doors are opened before the failure is reported.
                if (GetError(result) == TestStepError.None && !IsTareAcceptable(result.DisplayWeight))
                {
	                OpenAutoDoors();

					FailWithOutOfSpec(result, resultCallback);
                    return;
                }

                try
                {
                    try
                    {
                        // A state other than Ready marks the result as still weighing, so it is
                        // not stored as a settled reading.
                        if (state != AdjustmentState.Ready)
                        {
                            // unfortunately the Ready message is used as success value but instead State in the result should be the place where this information should be comming from. 
                            result.Properties.State = ResultState.Weighing;
                        }

                        // Note: If the result does not contain the required DisplayValue, the constructor of the step data fails
                        var stepData = CreateData(result);
                        SetResult(result, stepData);
                        ResultData = stepData;
                    }
                    catch (Exception ex)
                    {
						Log.Error("Error converting TareTestStep result!", ex);
                        // A result that cannot be converted is reported as invalid data through
                        // the state path in finally.
                        state = AdjustmentState.InvalidData;
                    }
                }
                finally
                {
                    // The result's own error is used only when the device reported Ready;
                    // otherwise the error comes from the device state.
                    var error = state == AdjustmentState.Ready ? GetError(result) : GetError(state);

                    // The step counts as done only when there is no error.
                    IsExecutionDone = error == TestStepError.None;
                    
                    FinishExecution(error, resultCallback);
                }
            }
        }

        /// <summary>Creates the data of the routine test step for the result object.</summary>
        /// <param name="result">The result.</param>
        /// <returns>Result data.</returns>
        protected override RoutineTestStepData CreateData(MainResult result)
        {
            var stepData = base.CreateData(result);
            stepData.MinTareWeight = TareValue;
            stepData.MinTareWeightPrecision = TareValuePrecision;
            stepData.MinTareUnit = TareValueUnit;
            stepData.TareName = TareName;

            return stepData;
        }

        /// <summary>Creates the test step object with the values of the data entity.</summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The created test step.</returns>
        internal static TareTestStep Create(RoutineTestStepEntity entity)
        {
            var step = new TareTestStep(entity);
            step.UpdateState();
            return step;
        }

        /// <summary>Cancels the routine test step execution and notifies the callback when finished (Means: the step's result is save to be collected).</summary>
        /// <param name="cancelDoneCallback">The cancel done callback.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Callback must be called in any case.")]
        internal override void Cancel(AsyncCallback cancelDoneCallback)
        {
            // A null cancel callback throws here, before the try, so it is never reported through
            // the callback.
            ParameterHelper.ThrowIfNull(cancelDoneCallback, "cancelDoneCallback");

            try
            {
                lock (_lock)
                {
                    var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();

                    if (IsExecuting)
                    {
                        IsExecuting = false;

                        // A result still being created is cancelled; otherwise the load cell is
                        // cleared instead.
                        if (loadcell.MainResultCreationState != ResultCreationState.Off)
                        {
                            loadcell.CancelMainResult();
                        }
                        else
                        {
                            loadcell.Clear();
                        }
                    }
                }

		        // The callback always completes or faults, and this happens outside the lock.
		        AsyncResult.NotifyCompleted(cancelDoneCallback);
            }
            catch (Exception ex)
            {
	            AsyncResult.NotifyFaulted(cancelDoneCallback, ex);
            }
        }

        /// <summary>Captures the routine test step results and returns the error value.</summary>
        /// <param name="resultCallback">The result callback.</param>
        internal override void CaptureResult(Action<TestStepError> resultCallback)
        {
            if (!IsExecutable)
            {
                throw new InvalidOperationException("Step is not executable!");
            }

            // With a tare check the doors are left as they are; otherwise the doors are closed
            // first and validation runs after.
            if (IsTareCheck)
            {
                ValidateTareContainerAndDoTare(resultCallback);
            }
            else
            {
                CloseAutoDoorsWithResultHandling(() => ValidateTareContainerAndDoTare(resultCallback),  "TareTestStep close auto doors failed." );
            }
        }

		/// <summary>Validates if a tare container is present on the platform and performs the tare operation.</summary>
		/// <param name="resultCallback">The result callback.</param>
		private void ValidateTareContainerAndDoTare(Action<TestStepError> resultCallback)
	    {
			// Setting this also makes the step not executable until it finishes or is cancelled.
			IsExecuting = true;

			try
			{
				_environmentAwareWeighingService.CreateMainResult(0, 0, true, specResult => EvaluateTareContainerAndDoTare(resultCallback, specResult));
			}
			catch (OperationRefusedException ex)
			{
				// A refused request makes the step executable again, but IsExecuting stays true.
				IsExecutable = true;
				Log.Info("ValidateTareContainerAndDoTare() failed. " + ex.GetFullMessage());

				if(resultCallback != null)
				{
					resultCallback(TestStepError.Error);
				}
			}
			catch (Exception)
			{
				// Other failures reset execution and are passed on to the caller.
				IsExecuting = false;
				
				throw;
			}
	    }

		/// <summary>Evaluates the tare container with a specification result and performs a tare operation.</summary>
		/// <param name="resultCallback">The result callback.</param>
		/// <param name="specResult">The spec result.</param>
		private void EvaluateTareContainerAndDoTare(Action<TestStepError> resultCallback, MainResult specResult)
		{
			lock (_lock)
			{
				if (!IsExecuting)
				{
					NotifyCaller(resultCallback, TestStepError.Canceled);
					return;
				}

				var error = GetError(specResult);

				// does the specification result indicate that a tare container is on the platform?
				if (error == TestStepError.None && !IsTareAcceptable(specResult.DisplayWeight))
				{
					// container weight is out of the specification: enough reason to fail the test step
					FailWithOutOfSpec(specResult, resultCallback);
				}
				else if (error == TestStepError.None && IsTareCheck)
				{
					// The gross reading is parsed with the invariant culture and set as the
					// existing tare, so no tare operation is started.
					var tareValue = double.Parse(specResult.DisplayWeight.GrossValue.Value, System.Globalization.CultureInfo.InvariantCulture);
					var tareUnit = specResult.DisplayWeight.Properties.Unit;

					_environmentAwareWeighingService.SetTare(new PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue {Weight = tareValue, Unit = tareUnit});
					FinishExecution(TestStepError.None, resultCallback);
				}
				else
				{
					DoTare(resultCallback);
				}
			}
		}

		#endregion

		#region IClonable

		/// <summary>Clones this instance.</summary>
		/// <returns>A clone of this instance.</returns>
		public override object Clone()
		{
			// TestId and RoutineTest are copied, but result and execution state are not, so the
			// clone starts as an unexecuted step.
			var cloned = new TareTestStep()
			             	{
			             		TareName = this.TareName,
			             		TareValue = this.TareValue,
			             		TareValueUnit = this.TareValueUnit,
			             		TestId = this.TestId,
                                RoutineTest = this.RoutineTest
			             	};

			// Setting the values on the clone registered changes, so they are cleared here and the
			// clone starts clean.
			cloned.ResetChanged();

			return cloned;
		}

		#endregion
	}
}
