using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class RoutineTestWeightStepViewModelBase : RoutineTestStepViewModelBase<WeightTestStep>
    {
        #region Public Properties

        /// <summary>
        /// Determins if the Bridge integrated in the device is a Magnus bridge or not.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool IsMagnusBridge
        {
            get
            {
                // The bridge type is read from the service locator on every get and is not cached.
                // The result is only as current as the next binding refresh, since no change
                // notification is raised for it.
                var bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>();
                return bridgeInfo.BridgeType == BridgeType.Magnus;
            }
        }

        /// <summary>
        /// Determins if the Bridge integrated in the device is a Precious bridge or not.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool IsPreciousBridge
        {
            get
            {
                var bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>();
                return bridgeInfo.BridgeType == BridgeType.Precious;
            }
        }

        /// <summary>
        /// Determins if the Bridge integrated in the device is a Modulus bridge or not.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool IsModulusBridge
        {
            get
            {
                var bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>();
                return bridgeInfo.BridgeType == BridgeType.Modulus;
            }
        }

        private string _nominalWeight;

        /// <summary>
        /// Gets the nominal weight.
        /// </summary>
        /// <value>The nominal weight.</value>
        public string NominalWeight
        {
            get { return _nominalWeight; }
            private set
            {
                // A change is raised only when the value really differs, which avoids redundant
                // binding updates when the same step is shown again.
                if (_nominalWeight != value)
                {
                    _nominalWeight = value;
                    OnPropertyChanged("NominalWeight");
                }
            }
        }

        private string _weightClass ;

        /// <summary>
        /// Gets the weight class.
        /// </summary>
        /// <value>The weight class.</value>
        public string WeightClass
        {
            get { return _weightClass ; }
            private set
            {
                if (_weightClass  != value)
                {
                    _weightClass = value;
                    OnPropertyChanged("WeightClass");
                }
            }
        }

        private string _testWeightInfo;

        /// <summary>
        /// Gets the test weight info.
        /// </summary>
        /// <value>The test weight info.</value>
        public string TestWeightInfo
        {
            get { return _testWeightInfo; }
            private set
            {
                if (_testWeightInfo != value)
                {
                    _testWeightInfo = value;
                    OnPropertyChanged("TestWeightInfo");
                }
            }
        }

        private bool _isCombinedWeight ;

        /// <summary>
        /// Gets a value indicating whether this test weigt is a combined weight.
        /// </summary>
        /// <value><c>true</c> if this test weigt is a combined weight; otherwise, <c>false</c>.</value>
        public bool IsCombinedWeight
        {
            get { return _isCombinedWeight ; }
            private set
            {
                if (_isCombinedWeight  != value)
                {
                    _isCombinedWeight = value;
                    OnPropertyChanged("IsCombinedWeight");
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutineTestWeightStepViewModelBase"/> class.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor.</param>
        /// <param name="context">The context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        protected RoutineTestWeightStepViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, navigationRoot)
        {
        }

        #endregion

        #region Protected Static Methods

        /// <summary>
        /// Maps the properties.
        /// </summary>
        /// <typeparam name="TDescribed">The type of the described.</typeparam>
        /// <param name="typeDescriptor">The type descriptor.</param>
        protected static void MapProperties<TDescribed>(ITypeDescriptor<TDescribed> typeDescriptor)
            where TDescribed : RoutineTestWeightStepViewModelBase
        {
            // The base mappings are applied first, then the properties of this class are added, so
            // derived view models must call this method to expose all bound properties.
            RoutineTestStepViewModelBase<WeightTestStep>.MapProperties<TDescribed>(typeDescriptor);
            typeDescriptor.MapProperty(model => model.NominalWeight);
            typeDescriptor.MapProperty(model => model.WeightClass);
            typeDescriptor.MapProperty(model => model.TestWeightInfo);
            typeDescriptor.MapProperty(model => model.IsCombinedWeight );
            typeDescriptor.MapProperty(model => model.IsMagnusBridge);
            typeDescriptor.MapProperty(model => model.IsPreciousBridge);
            typeDescriptor.MapProperty(model => model.IsModulusBridge);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when executing step property changed.
        /// </summary>
        protected override void OnExecutingStepPropertyChanged()
        {
            // The step is read once into a local, so all values shown below come from the same
            // instance.
            var routineTestStep = ExecutingRoutineTestStep;

            if (routineTestStep != null)
            {
                // The unit text is resolved first so it can be appended to the formatted weight.
                // When the unit is missing, the concatenation below still adds the space but no
                // unit text.
                var nominalWeightUnit = routineTestStep.NominalWeightUnit != null
                     ? WeightUnitStringMapper.GetStringValue(routineTestStep.NominalWeightUnit.Value)
                     : null;

                // For example, a formatted weight of "200" with a unit string of "g" gives "200
                // g". Without a nominal weight nothing is shown, even when a unit is set.
                NominalWeight = routineTestStep.NominalWeight != null
                    ? WeightHelper.GetFormattedWeight(routineTestStep.NominalWeight) + " " + nominalWeightUnit
                    : null;
                WeightClass = WeightClassStringMapper.GetTranslation(routineTestStep.WeightClass);
      
                // A step without an assigned test weight must clear the previous step's info and
                // combined flag, because the setters only raise a change when the value differs.
                if (routineTestStep.TestWeight != null)
                {
                    TestWeightInfo = routineTestStep.TestWeight.TestWeightInfo;
                    // The combined flag is derived from the runtime type of the test weight, not
                    // from a stored value.
                    IsCombinedWeight =  routineTestStep.TestWeight  is ICombinedTestWeight;
                }
                else
                {
                    TestWeightInfo = null;
                    IsCombinedWeight = false;
                }
                // The instruction is initialised from the step's auto detection support.
                // OnAutoStepActiveChanged later replaces it when the auto step state changes.
                InstructionComment = GetStepInstructionComment(routineTestStep.IsAutoWeightDetectionSupported);
            }
            else
            {
                // No executing step, so every displayed value is reset. InstructionComment is left
                // unchanged here.
                NominalWeight = WeightClass =  TestWeightInfo = null;
                IsCombinedWeight = false;
            }
        }

        /// <summary>
        /// Called when auto step active changed.
        /// </summary>
        /// <param name="isAutoStepActive">if set to <c>true</c> [is auto step active].</param>
        protected override void OnAutoStepActiveChanged(bool? isAutoStepActive)
        {
            InstructionComment = GetStepInstructionComment(isAutoStepActive);
        }

        #endregion

        #region Protected Static Helpers

        /// <summary>
        /// Gets the step instructions, based on properties.
        /// </summary>
        /// <returns>The generated instructions comment</returns>
        protected static string GetStepInstructionComment(bool ? isAutoStepActive)
        {
            if (isAutoStepActive.HasValue)
            {
                if (!isAutoStepActive.Value)
                {
                    // Manual acceptance: the instruction text is built with the translated label
                    // of the OK action passed in, so it names the button the operator has to
                    // press.
                    return LocalizationHelper.Translate("{RoutineTestWeightStepInstructionComment}", LocalizationHelper.Translate("{GlobalWorkactionOk}"));
                }
                // Automatic acceptance is on, so the step is taken when the weight is detected and
                // no OK action is named.
                return LocalizationHelper.Translate("{RoutineTestAutoAcceptStepInstructionComment}");                
            }
            // A null value means the acceptance mode is not known yet, so no instruction is shown.
            return null;
        }

        #endregion
    }
}
