/*
 * Defines the eccentricity routine test, abbreviation EC, whose stored steps are a zero step
 * followed by one reference weight step. Start marks the reference step to ignore tolerances,
 * appends four gross-weight clones of it and then hands over to the base run. While the test runs,
 * the reference step's net result becomes the loadcell tare when execution moves on to a gross
 * step. A test weight chosen for one weight step is copied to every weight step that has none.
 * When each gross step finishes, its gross weight is judged against the reference net weight,
 * first with the error tolerance and then with the warning tolerance. The class also declares
 * which protocol parts it prints by default and which it offers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Logging;
using PRIRONOR.Spectra.Communication.MtRpc.Peripheral;


namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
	public class EccentricityTest : BaseRoutineTest, IProtocolSectionConfigurationProvider<RoutineTestProtocolSection>
	{

		


		/// <summary>
		/// Creates a persisted, non-transient test.
		/// </summary>
		public EccentricityTest()
			: this(isTransient: false)
		{
		}


		
		/// <summary>
		/// Builds a new entity typed as Eccentricity and fills protocol defaults. The chained
		/// constructor has already set Abbreviation to "EC" before this body copies it into Name.
		/// The final ResetChanged keeps the freshly built test from counting as modified.
		/// </summary>
		public EccentricityTest(bool isTransient)
			: this(entity: new RoutineTestEntity() { TestType = (int)RoutineTestType.Eccentricity }, steps: null, initDefaults: true, isTransient: isTransient)
		{
			TestSteps = GenerateSteps();
			Name = Abbreviation;
			ResetChanged();
		}


		/// <summary>
		/// Used when building from a stored entity and its steps. Protocol defaults are applied for
		/// new tests, or when the stored protocol configuration equals the marker for a not yet
		/// introduced configuration.
		/// </summary>
		internal EccentricityTest(RoutineTestEntity entity, IEnumerable<RoutineTestStepEntity> steps, bool initDefaults, bool isTransient)
			: base(entity, steps, initDefaults, isTransient)
		{
			if (initDefaults || ProtocolConfiguration == IndicatorForNewlyIntroducedProtocolConfiguration)
			{
				InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();
			}


			Abbreviation = "EC";
			// Clears the change tracking caused by setting the defaults and the abbreviation.
			ResetChanged();
		}




		/// <summary>
		/// The weight step gets an error tolerance of 0.2 in the balance's active unit and no
		/// weight class; this step is later both the reference and the clone source.
		/// </summary>
		private IEnumerable<BaseRoutineTestStep> GenerateSteps()
		{
			var steps = new List<BaseRoutineTestStep> {
				new ZeroTestStep(),
				new WeightTestStep() {
					RoutineTest = this,
					ErrorToleranceUnit = WeightUnit.ActiveUnitOfBalance,
					ErrorToleranceValue = 0.2M,
					WeightClass = WeightClass.None
                }
			};
			return steps;
		}


		/// <summary>
		/// Returns the first weight step only if it has a result other than Unknown together with a
		/// net weight and a unit; otherwise it returns null, and OnStepExecuted then leaves step
		/// results untouched.
		/// </summary>
		private WeightTestStep GetValidReferenceStep()
		{
            var referenceStep = TestSteps.First(s => s is WeightTestStep) as WeightTestStep;
			if (referenceStep != null)
			{
				RoutineTestStepData referenceStepData = referenceStep.ResultData;
				if (referenceStepData != null && (referenceStepData.Result != RoutineTestStepResult.Unknown))
				{
					if (referenceStepData.NetWeightValue.HasValue)
					{
						if (referenceStepData.WeightUnit.HasValue)
						{
							return referenceStep;
						}
					}
				}
			}
			return null;
		}

		protected override string GetRoutineTestStepName(int index)
		{
			return BlUtilities.Localization.Translate("{RoutineTestStepsEccentricityWeightItemName}", index);
		}



		/// <summary>
		/// Clones are numbered on from the current step count. With the two stored steps, the
		/// clones get SortOrder 2, 3, 4 and 5.
		/// </summary>
		internal override bool Start(RoutineTestTrigger trigger, IRoutineTestExecutionSupport routineTestExecutionSupport)
		{
			CheckExecutionPermission();

			// insert clones of weight test step
			var cloneSource = TestSteps.First(s => s is WeightTestStep) as WeightTestStep;
			var clones = new List<BaseRoutineTestStep>();
			int sortOrder = TestSteps.Count();


			try
			{
				// The flag is reset in finally, so a failing clone never leaves the test stuck in
				// cloning mode.
				IsCloningTestStepsForExecution = true;
				// assure the weight test step does not consider tolerances
				cloneSource.IgnoreTolerances = true;
				for (int i = 0; i < 4; i++)
				{
					var eccentricWeightTestStep = cloneSource.CloneToType<EccentricityWeightTestStep>();
					eccentricWeightTestStep.SortOrder = sortOrder++;
					// Gross weight is used because the reference net weight is applied as tare
					// before these steps run.
					eccentricWeightTestStep.UseGrossWeight = true;
						// what always is 'Gross' weight of this balance, may be 'Net' weight of any other balance in a multi-balance setup.
					clones.Add(eccentricWeightTestStep);
				}
			}
			finally
			{
				IsCloningTestStepsForExecution = false;
			}

			((List<BaseRoutineTestStep>)TestSteps).AddRange(clones);
			OnPropertyChanged("TestSteps");

			return base.Start(trigger, routineTestExecutionSupport);
		}


		/// <summary>
		/// Only gross-weight steps that finished Ok, with a valid reference and with gross weight
		/// and unit present, are reclassified. The error limit is checked first; if it fails, the
		/// result becomes Error with OutsideControlLimits. The warning limit is checked only when
		/// the error limit did not fail. Every other step passes through unchanged, and the base
		/// handler is always called afterwards.
		/// </summary>
		protected override void OnStepExecuted(BaseRoutineTestStep testStep, TestStepError stepError, Action<BaseRoutineTestStep, TestStepError> resultCallback)
		{
			var weightTestStep = testStep as WeightTestStep;
			if (weightTestStep != null && weightTestStep.UseGrossWeight)
			{
				WeightTestStep referenceStep = GetValidReferenceStep();
				if (referenceStep != null)
				{
                    decimal referenceWeight = referenceStep.ResultData.NetWeightValue.Value;
                    WeightUnit referenceWeightUnit = referenceStep.ResultData.WeightUnit.Value;

					RoutineTestStepData resultData = weightTestStep.ResultData;
					// A step that already ended in Error or Warning keeps its own result.
					if (resultData != null && resultData.Result == RoutineTestStepResult.Ok)
					{
						if (resultData.GrossWeightValue.HasValue)
						{
							if (resultData.WeightUnit.HasValue)
							{
								var deviationResult = RoutineTestDeviationResult.NotSpecified;
								var testResult = resultData.Result;
								// The deviation is only tested when both the value and the unit of
								// a tolerance are set.
								if (weightTestStep.ErrorToleranceValue.HasValue && weightTestStep.ErrorToleranceUnit.HasValue)
								{
									if (
										!WeightHelper.IsInsideLimit(
                                            weightTestStep.ErrorToleranceValue.Value, weightTestStep.ErrorToleranceUnit.Value,
                                            referenceWeight, referenceWeightUnit, resultData.GrossWeightValue.Value, resultData.WeightUnit.Value))
									{
										deviationResult = RoutineTestDeviationResult.OutsideControlLimits;
										testResult = RoutineTestStepResult.Error;
									}
								}
								if (deviationResult != RoutineTestDeviationResult.OutsideControlLimits && weightTestStep.WarningToleranceValue.HasValue && weightTestStep.WarningToleranceUnit.HasValue)
								{
									if (
										!WeightHelper.IsInsideLimit(
                                            weightTestStep.WarningToleranceValue.Value, weightTestStep.WarningToleranceUnit.Value,
                                            referenceWeight, referenceWeightUnit, resultData.GrossWeightValue.Value, resultData.WeightUnit.Value))
									{
										deviationResult = RoutineTestDeviationResult.OutsideWarningLimits;
										testResult = RoutineTestStepResult.Warning;
									}
								}
								// Written back even when both limits pass, so a passing step ends
								// with NotSpecified and its Ok result.
								resultData.DeviationResult = deviationResult;
								resultData.Result = testResult;
							}
						}
					}
				}
			}
			base.OnStepExecuted(testStep, stepError, resultCallback);
		}


		[SuppressMessage("ReSharper", "RedundantJumpStatement")]
		protected override void OnExecutingStepChanged(BaseRoutineTestStep newStep, BaseRoutineTestStep oldStep)
		{
			base.OnExecutingStepChanged(newStep, oldStep);
			var oldWeightTestStep = oldStep as WeightTestStep;
			var newWeightTestStep = newStep as WeightTestStep;
			if (oldWeightTestStep != null && newWeightTestStep != null)
			{
				if (!oldWeightTestStep.UseGrossWeight && newWeightTestStep.UseGrossWeight)
				{
					// apply net value of last step as tare
					var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
					
					var tareExecuted = new WeightValue()
					                    {
					                        Weight = NumberHelper.ParseDouble(oldWeightTestStep.ResultData.NetWeight).Value,
					                        Unit = oldWeightTestStep.ResultData.WeightUnit.Value
					                    };
					loadcell.SetTare(tareExecuted);
				}

			}
		}

		[SuppressMessage("ReSharper", "RedundantJumpStatement")]
		protected override void ExecutingStepPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			base.ExecutingStepPropertyChanged(sender, args);
			if (args.PropertyName == "TestWeight")
			{
				var weightStep = sender as WeightTestStep;
				if (weightStep != null && weightStep.TestWeight != null)
				{
					TestSteps.OfType<WeightTestStep>().Where(ws => ws != sender && ws.TestWeight == null).DoForEach(ws => ws.TestWeight = weightStep.TestWeight);
				}
			}
			
		}


		/// <summary>
		/// Sealed, so the ResetChanged calls in the constructors always run this implementation and
		/// the base one, never a further override.
		/// </summary>
		public sealed override void ResetChanged()
		{
			base.ResetChanged();
		}

		

		




		/// <summary>
		/// The base parts come first, then the section's own parts. TareSpecification is rejected
		/// with an exception, and so is any section not listed.
		/// </summary>
		protected override IEnumerable<RoutineTestProtocolPart> GetDefaultActiveProtocolParts(RoutineTestProtocolSection section)
		{
			var parts = new List<RoutineTestProtocolPart>();
			parts.AddRange(base.GetDefaultActiveProtocolParts(section));
			switch (section)
			{
				case RoutineTestProtocolSection.TestWeight:
					parts.Add(RoutineTestProtocolPart.TestWeightId);
					parts.Add(RoutineTestProtocolPart.WeightClass);
					parts.Add(RoutineTestProtocolPart.ActualWeight);
					parts.Add(RoutineTestProtocolPart.WeightType);
					parts.Add(RoutineTestProtocolPart.CombinedMinimumWeightClass);
					parts.Add(RoutineTestProtocolPart.CombinedUsedNominalWeights);
					parts.Add(RoutineTestProtocolPart.CombinedUsedActualWeights);
					break;
                case RoutineTestProtocolSection.TareSpecification:
					throw new ArgumentOutOfRangeException("Eccentricity test does not support protocol section: " + section);
				case RoutineTestProtocolSection.Results:
					parts.Add(RoutineTestProtocolPart.Deviation);
					parts.Add(RoutineTestProtocolPart.CenterDeviation);
					break;
				case RoutineTestProtocolSection.HeaderFooter:
				case RoutineTestProtocolSection.Balance:
				case RoutineTestProtocolSection.TestSummary:
				case RoutineTestProtocolSection.TestDetails:
				case RoutineTestProtocolSection.TestLimits:
					break;
				default:
					throw new ArgumentOutOfRangeException("Unknown protocol section: " + section);
			}

			return parts;
		}







		protected override string DefaultProtocolTitleKey
		{
			get { return "{StripPrintoutEccentricityTestResult}"; }
		}



		protected override ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestDetailsParts
		{
			get
			{
				// PreparationInstructions is listed ahead of the parts offered by the base class.
				var parts = new List<RoutineTestProtocolPart>()
				{
					RoutineTestProtocolPart.PreparationInstructions,
				};
				parts.AddRange(base.AvailableTestDetailsParts);
				
				return new ReadOnlyCollection<RoutineTestProtocolPart>(parts);
			}
		}
		protected override ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestWeightParts
		{
			get
			{
				// The eccentricity-specific weight parts are listed before the base ones.
				var parts = new List<RoutineTestProtocolPart>()
				{
					RoutineTestProtocolPart.TestWeightId,
					RoutineTestProtocolPart.WeightClass,
					RoutineTestProtocolPart.ActualWeight,
					RoutineTestProtocolPart.WeightSetId,
					RoutineTestProtocolPart.CertificateId,
					RoutineTestProtocolPart.CertificateDate,
					RoutineTestProtocolPart.NextCalibrationDate,
					RoutineTestProtocolPart.WeightType,
					RoutineTestProtocolPart.CombinedMinimumWeightClass,
					RoutineTestProtocolPart.CombinedUsedNominalWeights,
					RoutineTestProtocolPart.CombinedUsedActualWeights,
				};
				parts.AddRange(base.AvailableTestWeightParts);
				
				return new ReadOnlyCollection<RoutineTestProtocolPart>(parts);
			}
		}

		protected override ReadOnlyCollection<RoutineTestProtocolPart> AvailableResultsParts
		{
			get
			{
				// Deviation and CenterDeviation are listed ahead of the base result parts.
				var parts = new List<RoutineTestProtocolPart>()
				{
					RoutineTestProtocolPart.Deviation,
					RoutineTestProtocolPart.CenterDeviation,
				};
				parts.AddRange(base.AvailableResultsParts);
				
				return new ReadOnlyCollection<RoutineTestProtocolPart>(parts);
			}
		}
	}
}
