using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.RoutineTests;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Sensitivity test.
    /// </summary>
    public class SensitivityTest : BaseRoutineTest, IProtocolSectionConfigurationProvider<RoutineTestProtocolSection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensitivityTest"/> class for new sensitivity tests.
        /// </summary>
        public SensitivityTest()
            : this(1, false, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensitivityTest"/> class for new sensitivity tests.
        /// </summary>
        /// <param name="testPoints">The test points.</param>
        /// <param name="useTare">The use tare.</param>
        public SensitivityTest(int testPoints, bool useTare)
            : this(testPoints, useTare, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensitivityTest"/> class for new sensitivity tests.
        /// </summary>
        /// <param name="testPoints">The test points.</param>
        /// <param name="useTare">The use tare.</param>
        /// <param name="isTransient">Indicates whether this instance is transient.</param>
        public SensitivityTest(int testPoints, bool useTare, bool isTransient)
            : this(new RoutineTestEntity { TestType = (int)RoutineTestType.Sensitivity }, null, true, isTransient)
        {
            // Steps are built before the abbreviation and the protocol defaults, because the
            // default section configuration asks TestSteps whether a tare step exists.
            TestSteps = GenerateSteps(testPoints, useTare);
            // Abbreviation is "SE", then "T" when taring, then the point count, so two points with
            // tare gives "SET2" and one point without tare gives "SE1".
            Abbreviation = "SE" + (useTare ? "T" : string.Empty) + testPoints;
            Name = Abbreviation;

            // Defaults are written only after TestSteps is set; with no steps yet, the tare
            // specification section would be left out.
            InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

            // Building a new test is not a user change, so change tracking is cleared last, after
            // every setter above has run.
            ResetChanged();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensitivityTest"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="steps">The steps, null if not existing.</param>
        /// <param name="initDefaults">if set to <c>true</c> a default configuration is generated.</param>
        /// <param name="isTransient">Indicates whether this instance is transient.</param>
        internal SensitivityTest(RoutineTestEntity entity, IEnumerable<RoutineTestStepEntity> steps, bool initDefaults, bool isTransient)
            : base(entity, steps, initDefaults, isTransient)
        {
            // The abbreviation is rebuilt from the stored steps, so "SET2" comes back for one tare
            // step and two weight steps.
            Abbreviation = "SE";

            // With no stored steps the abbreviation stays "SE" and no default protocol
            // configuration is written here.
            if (steps != null)
            {
                // detect if routine test contains tare test steps, then adapt abbreviation
                if (steps.Any(s => s.StepType == (int)RoutineTestStepType.Tare))
                {
                    Abbreviation += "T";
                }

                // Only weight steps are counted; zero and tare steps do not change the number.
                Abbreviation += steps.Count(s => s.StepType == (int)RoutineTestStepType.Weight);

                // Stored tests whose configuration still holds the marker value get defaults once,
                // the same as tests created with initDefaults.
                if (initDefaults || ProtocolConfiguration == IndicatorForNewlyIntroducedProtocolConfiguration)
                {
                    // this initializes a default configuration on newly introduced configuration property
                    InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();
                }
            }

            ResetChanged();
        }

        /// <summary>
        /// Generates the steps for this test.
        /// </summary>
        /// <param name="testPoints">The test points.</param>
        /// <param name="useTare">The use tare.</param>
        /// <returns>Returns the steps for this test.</returns>
        private IEnumerable<BaseRoutineTestStep> GenerateSteps(int testPoints, bool useTare)
        {
            // Only one or two test points are supported; zero, negative or larger values throw
            // before any step is made.
            if (testPoints < 1 || testPoints > 2)
            {
                throw new ArgumentOutOfRangeException("testPoints");
            }

            var steps = new List<BaseRoutineTestStep>();

            // Each point gets a zero step and then a weight step, so one point yields Zero, Weight
            // and two points yield Zero, Weight, Zero, Weight.
            for (var i = 1; i <= testPoints; i++)
            {
            	steps.Add(new ZeroTestStep());

                // The tare step is placed only before the last weight step, so with two points and
                // tare the order is Zero, Weight, Zero, Tare, Weight.
                if (useTare && i == testPoints)
                {
                    steps.Add(new TareTestStep());
                }

            	// Every weight step starts with a tolerance of 0.2 percent and no weight
            	// class.
            	steps.Add(new WeightTestStep
				{
            		RoutineTest = this,
					ErrorToleranceUnit = WeightUnit.Percent,
					ErrorToleranceValue = 0.2M,
					WeightClass = WeightClass.None
				});
            }

            return steps;
        }

        /// <summary>
        /// Gets the name of the routine test step.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The routine test step name.</returns>
        protected override string GetRoutineTestStepName(int index)
        {
            return BlUtilities.Localization.Translate(RoutineTestGuiTexts.RoutineTestStepsSensitivityWeightItemName, index);
        }

        /// <summary>
        /// Resets the changed.
        /// </summary>
        public sealed override void ResetChanged()
        {
            base.ResetChanged();
        }

        /// <summary>
        /// Gets the default active protocol parts for the specified section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <returns>
        /// Returns the default active parts for the section.
        /// </returns>
        protected override IEnumerable<RoutineTestProtocolPart> GetDefaultActiveProtocolParts(RoutineTestProtocolSection section)
        {
            var result = new List<RoutineTestProtocolPart>();

            // Base parts come first, and the section parts are appended after them in the order
            // shown.
            result.AddRange(base.GetDefaultActiveProtocolParts(section));

            switch (section)
            {
                // Protocol part order
                case RoutineTestProtocolSection.TestWeight:
                    result.Add(RoutineTestProtocolPart.TestWeightId);
                    result.Add(RoutineTestProtocolPart.WeightClass);
                    result.Add(RoutineTestProtocolPart.ActualWeight);
                    result.Add(RoutineTestProtocolPart.WeightType);
                    result.Add(RoutineTestProtocolPart.CombinedMinimumWeightClass);
                    result.Add(RoutineTestProtocolPart.CombinedUsedNominalWeights);
                    result.Add(RoutineTestProtocolPart.CombinedUsedActualWeights);
                    break;
                case RoutineTestProtocolSection.Results:
                    result.Add(RoutineTestProtocolPart.Deviation);
                    break;
                case RoutineTestProtocolSection.TareSpecification:
                    // Asking for tare parts on a test without a tare step is an error, matching
                    // the section being left out of the configurations.
                    if (!IsTareStepInTestSteps)
                    {
                        throw new ArgumentOutOfRangeException("Sensitivity test without tare step does not support protocol section: " + section);
                    }
                    result.Add(RoutineTestProtocolPart.TareName);
                    result.Add(RoutineTestProtocolPart.MinTareWeight);
                    break;
                // No extension for all protocol sections shared by CalibrationTests and SensitivityTests 
                default:
                    throw new ArgumentOutOfRangeException("Unknown protocol section: " + section);
                // These sections are used but get no extra default parts beyond the base ones.
                case RoutineTestProtocolSection.HeaderFooter:
                case RoutineTestProtocolSection.Balance:
                case RoutineTestProtocolSection.TestSummary:
                case RoutineTestProtocolSection.TestDetails:
                case RoutineTestProtocolSection.TestLimits:
                    break;
            }

            return result;
        }

        /// <summary>Gets if a tare step is inside the current test steps collection.</summary>
        private bool IsTareStepInTestSteps
        {
            // This is evaluated on each access from the current TestSteps, so it follows later
            // changes to the steps.
            get { return TestSteps.Any(step => step is TareTestStep); }
        }

        /// <summary>Gets the default protocol title key.</summary>
        protected override string DefaultProtocolTitleKey
        {
            get { return RoutineTestGuiTexts.StripPrintoutSensitivityTestResult; }
        }

        /// <summary>
        /// Gets the available test details parts.
        /// </summary>
        /// <value>
        /// The available test details parts.
        /// </value>
        protected override System.Collections.ObjectModel.ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestDetailsParts
        {
            get
            {
                // PreparationInstructions is listed before the base detail parts.
                var result = new List<RoutineTestProtocolPart>
                {
                    RoutineTestProtocolPart.PreparationInstructions
                };

                result.AddRange(base.AvailableTestDetailsParts);

                return new System.Collections.ObjectModel.ReadOnlyCollection<RoutineTestProtocolPart>(result);
            }
        }

        /// <summary>
        /// Gets the available tare specification parts.
        /// </summary>
        /// <value>
        /// The available tare specification parts.
        /// </value>
        private System.Collections.ObjectModel.ReadOnlyCollection<RoutineTestProtocolPart> AvailableTareSpecificationParts
        {
            get
            {
                if (!IsTareStepInTestSteps)
                {
                    // Without a tare step an empty collection is returned, not null.
                    return new System.Collections.ObjectModel.ReadOnlyCollection<RoutineTestProtocolPart>(new List<RoutineTestProtocolPart>());
                }

                return new System.Collections.ObjectModel.ReadOnlyCollection<RoutineTestProtocolPart>(new[]
                {
                    RoutineTestProtocolPart.TareName,
                    RoutineTestProtocolPart.MinTareWeight
                });
            }
        }

        /// <summary>Gets the available test weight parts.</summary>
        protected override System.Collections.ObjectModel.ReadOnlyCollection<RoutineTestProtocolPart> AvailableTestWeightParts
        {
            get
            {
                var result = new List<RoutineTestProtocolPart>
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
                    RoutineTestProtocolPart.CombinedUsedActualWeights
                };

                result.AddRange(base.AvailableTestWeightParts);

                return new System.Collections.ObjectModel.ReadOnlyCollection<RoutineTestProtocolPart>(result);
            }
        }

        /// <summary>Gets the available results parts.</summary>
        protected override System.Collections.ObjectModel.ReadOnlyCollection<RoutineTestProtocolPart> AvailableResultsParts
        {
            get
            {
                var partList = new List<RoutineTestProtocolPart>
                {
                    RoutineTestProtocolPart.Deviation
                };

                partList.AddRange(base.AvailableResultsParts);

                return new System.Collections.ObjectModel.ReadOnlyCollection<RoutineTestProtocolPart>(partList);
            }
        }

        /// <summary>
        /// Creates the protocol section configurations.
        /// </summary>
        /// <returns>
        /// Returns a list the available protocol section configurations of this instance.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        protected override List<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>> CreateProtocolSectionConfigurations()
        {
            // Available section order
            var sectionList = base.CreateProtocolSectionConfigurations();

            // Without a tare step the base sections are returned unchanged and no tare
            // specification section exists.
            if (!IsTareStepInTestSteps)
            {
                return sectionList;
            }

            var additionalSectionList = new List<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>>
            {
                CreateProtocolSectionConfiguration<RoutineTestProtocolPart>(RoutineTestProtocolSection.TareSpecification, AvailableTareSpecificationParts)
            };

            // The tare specification section is always last, after all base sections.
            sectionList.AddRange(additionalSectionList);

            return sectionList;
        }
    }
}
