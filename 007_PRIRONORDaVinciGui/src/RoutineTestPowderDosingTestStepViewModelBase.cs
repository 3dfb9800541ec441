/*
 * Shared base for the powder dosing routine test step screens. It holds the bindable state those
 * screens use: specification label and value, dosing head data, image kind, visibility flags and a
 * sample changer view model. Each setter raises PropertyChanged only when the value actually
 * changes. Derived classes call MapProperties from their static constructors to register these
 * properties with their type descriptor. OnEnterContext builds and configures the sample changer
 * view model when a sample changer is available, and OnLeaveContext disposes it.
 * OnExecutingTestChanged copies dosing head details from the executing test when it is a
 * PowderDosingTest.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// T is the concrete routine test step type the derived screen handles, for example
    /// PowderDosingMoveVialOneTestStep.
    /// </summary>
    public abstract class RoutineTestPowderDosingTestStepViewModelBase<T> : RoutineTestStepViewModelBase<T>
        where T : BaseRoutineTestStep
    {
        private string _testSpecificationLabel;
        private string _testSpecificationValue;

        private string _dosingHeadId;
        private string _substance;
        private string _expiryDate;
        private int _remainingDoses;

        private PowderDosingTestStepViewModelImageKind _imageKind;

        private readonly ISampleChangerService _sampleChangerService;
        private SampleChangerViewModel _sampleChangerViewModel;
        private readonly ILocalization _localization;
        private readonly IModulesDosingSettings _modulesDosingSettings;

        /// <summary>
        /// Resolved from the service locator on the first entry and reused afterwards.
        /// </summary>
        private IWorker _guiWorker;

        private bool _isTestSpecificationVisible;

        private bool _isSampleChangerVisible;

        public string TestSpecificationLabel
        {
            get { return _testSpecificationLabel; }
            protected set
            {
                if (_testSpecificationLabel != value)
                {
                    _testSpecificationLabel = value;
                    OnPropertyChanged("TestSpecificationLabel");
                }
            }
        }

        public string TestSpecificationValue
        {
            // This class only clears the value, in OnExecutingTestChanged; setting it is left to
            // derived classes.
            get { return _testSpecificationValue; }
            protected set
            {
                if (_testSpecificationValue != value)
                {
                    _testSpecificationValue = value;
                    OnPropertyChanged("TestSpecificationValue");
                }
            }
        }

        public string DosingHeadId
        {
            get { return _dosingHeadId; }
            private set
            {
                if (_dosingHeadId != value)
                {
                    _dosingHeadId = value;
                    OnPropertyChanged("DosingHeadId");
                }
            }
        }

        public string Substance
        {
            get { return _substance; }
            private set
            {
                if (_substance != value)
                {
                    _substance = value;
                    OnPropertyChanged("Substance");
                }
            }
        }

        public string ExpiryDate
        {
            get { return _expiryDate; }
            private set
            {
                if (_expiryDate != value)
                {
                    _expiryDate = value;
                    OnPropertyChanged("ExpiryDate");
                }
            }
        }

        public int RemainingDoses
        {
            get { return _remainingDoses; }
            protected set
            {
                if (_remainingDoses != value)
                {
                    _remainingDoses = value;
                    OnPropertyChanged("RemainingDoses");
                }
            }
        }

        /// <summary>
        /// Besides its own notification, the setter raises notifications for the three image flags,
        /// because they are computed from _imageKind and have no setters of their own. It also
        /// notifies IsSampleChangerVisible.
        /// </summary>
        public PowderDosingTestStepViewModelImageKind ImageKind
        {
            get { return _imageKind; }
            protected set
            {
                if (_imageKind != value)
                {
                    _imageKind = value;
                    OnPropertyChanged("ImageKind");
                    OnPropertyChanged("IsPlaceContainerImageVisible");
                    OnPropertyChanged("IsDosingHeadAttachedImageVisible");
                    OnPropertyChanged("IsRemoveDosingHeadImageVisible");
                    OnPropertyChanged("IsSampleChangerVisible");
                }
            }
        }

        /// <summary>
        /// At most one of the three image flags is true; ImageKind None makes all three false.
        /// </summary>
        public bool IsPlaceContainerImageVisible
        {
            get { return _imageKind == PowderDosingTestStepViewModelImageKind.PlaceContainer; }
        }

        public bool IsDosingHeadAttachedImageVisible
        {
            get { return _imageKind == PowderDosingTestStepViewModelImageKind.DosingHeadAttached; }
        }

        public bool IsRemoveDosingHeadImageVisible
        {
            get { return _imageKind == PowderDosingTestStepViewModelImageKind.RemoveDosingHead; }
        }

        /// <summary>
        /// Read live from the service on each access, not cached.
        /// </summary>
        public bool IsSampleChangerAvailable
        {
            // Derived constructors read this property, which works because the base constructor
            // assigns _sampleChangerService before their bodies run.
            get { return _sampleChangerService.IsSampleChangerAvailable; }
        }

        public bool IsSampleChangerVisible
        {
            get { return _isSampleChangerVisible; }
            protected set
            {
                if (_isSampleChangerVisible != value)
                {
                    _isSampleChangerVisible = value;
                    OnPropertyChanged("IsSampleChangerVisible");
                }
            }
        }

        public bool IsTestSpecificationVisible
        {
            get { return _isTestSpecificationVisible; }
            protected set
            {
                if (_isTestSpecificationVisible != value)
                {
                    _isTestSpecificationVisible = value;
                    OnPropertyChanged("IsTestSpecificationVisible");
                }
            }
        }

        public SampleChangerViewModel SampleChangerViewModel
        {
            get { return _sampleChangerViewModel; }
            private set
            {
                if (_sampleChangerViewModel != value)
                {
                    _sampleChangerViewModel = value;
                    OnPropertyChanged("SampleChangerViewModel");
                }
            }
        }

        /// <summary>
        /// TDescribed is constrained to this class so the lambdas can read its properties for any
        /// derived descriptor. The inherited mappings are registered first, then this class's
        /// thirteen properties.
        /// </summary>
        protected static void MapProperties<TDescribed>(ITypeDescriptor<TDescribed> typeDescriptor) where TDescribed : RoutineTestPowderDosingTestStepViewModelBase<T>
        {
            RoutineTestStepViewModelBase<T>.MapProperties(typeDescriptor);

            typeDescriptor.MapProperty("TestSpecificationLabel", model => model.TestSpecificationLabel);
            typeDescriptor.MapProperty("TestSpecificationValue", model => model.TestSpecificationValue);
            typeDescriptor.MapProperty("DosingHeadId", model => model.DosingHeadId);
            typeDescriptor.MapProperty("Substance", model => model.Substance);
            typeDescriptor.MapProperty("ExpiryDate", model => model.ExpiryDate);
            typeDescriptor.MapProperty("RemainingDoses", model => model.RemainingDoses);
            typeDescriptor.MapProperty("ImageKind", model => model.ImageKind);
            typeDescriptor.MapProperty("IsPlaceContainerImageVisible", model => model.IsPlaceContainerImageVisible);
            typeDescriptor.MapProperty("IsDosingHeadAttachedImageVisible", model => model.IsDosingHeadAttachedImageVisible);
            typeDescriptor.MapProperty("IsRemoveDosingHeadImageVisible", model => model.IsRemoveDosingHeadImageVisible);
            typeDescriptor.MapProperty("IsSampleChangerVisible", model => model.IsSampleChangerVisible);
            typeDescriptor.MapProperty("IsTestSpecificationVisible", model => model.IsTestSpecificationVisible);
            typeDescriptor.MapProperty("SampleChangerViewModel", model => model.SampleChangerViewModel);
        }

        protected RoutineTestPowderDosingTestStepViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot, ISampleChangerService sampleChangerService, ILocalization localization, IModulesDosingSettings modulesDosingSettings)
            : base(typeDescriptor, context, navigationRoot)
        {
            // Each dependency is checked for null here, so later members use the fields without
            // further checks.
            _sampleChangerService = (sampleChangerService).ThrowIfNull("sampleChangerService");
            _localization = localization.ThrowIfNull("localization");
            _modulesDosingSettings = modulesDosingSettings.ThrowIfNull("modulesDosingSettings");
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Looked up under the key "GuiWorker" only while the field is still null.
            _guiWorker = _guiWorker ?? ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

            if (_sampleChangerService.IsSampleChangerAvailable)
            {
                // OnLeaveContext disposes the view model and sets it to null, so a new one is
                // usually created on each entry.
                if (SampleChangerViewModel == null)
                {
                    SampleChangerViewModel = new SampleChangerViewModel(_guiWorker, _localization);
                }

                // The take-out side and a transparent vial one colour are applied again on every
                // entry, whether or not the view model was just created.
                SampleChangerViewModel.SetTakeOutSide(_modulesDosingSettings.TakeOutSide);
                SampleChangerViewModel.SetVialOneColor(Color.Transparent);

                UpdateSampleChangerPosition();
            }

            // Called after the sample changer setup, so the base logic sees a ready
            // SampleChangerViewModel.
            base.OnEnterContext(navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            if (SampleChangerViewModel != null)
            {
                // Disposed and cleared, so the next OnEnterContext builds a fresh instance.
                SampleChangerViewModel.Dispose();
                SampleChangerViewModel = null;
            }
        }

        protected override void OnExecutingTestChanged()
        {
            var powderTest = ExecutingRoutineTest as PowderDosingTest;
            if (powderTest != null)
            {
                DosingHeadId = powderTest.HeadId;
                Substance = powderTest.DosingHeadSubstance;
                // The expiry date is shown as a formatted string rather than bound as a date.
                ExpiryDate = powderTest.DosingHeadExpiryDate.ToDateString();
                RemainingDoses = powderTest.RemainingDoses;
            }
            else
            {
                // TestSpecificationValue is cleared only in this branch; when a powder test is
                // present, it keeps its previous value.
                TestSpecificationValue = null;
                DosingHeadId = null;
                Substance = null;
                ExpiryDate = null;
                RemainingDoses = 0;
            }
        }

        protected void UpdateSampleChangerPosition()
        {
            // The position is read only when the service is connected and reports ready; otherwise
            // the panel keeps the last position it showed.
            if (_sampleChangerService.ConnectionState == UsbRpcPeripheralConnectionState.Connected && _sampleChangerService.IsReady)
            {
                SampleChangerPositionAndStatus sampleChangerPositionAndStatus = _sampleChangerService.GetCurrentPosition();
                SampleChangerViewModel.SetPosition(sampleChangerPositionAndStatus.Position);
            }
        }
    }
}
