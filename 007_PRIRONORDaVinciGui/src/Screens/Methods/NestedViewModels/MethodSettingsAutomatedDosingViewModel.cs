/*
 * View model for the automated dosing method's specific settings. It builds three child view
 * models over the same method and maps each RFID tag field offered by the method's configuration
 * to its translated display text, so result ids 1 to 3 are shown and chosen by text. Reads of the
 * method's RfidTagFieldConfiguration and writes back of the value returned by its Change methods
 * run under the shared service lock. Swapping the method reference checks the type, replaces the
 * typed field under that lock, then hands the new method to each child. ReleaseResources disposes
 * the children and clears the reference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels
{
    public class MethodSettingsAutomatedDosingViewModel
        : MethodSettingsSpecificConfigurationViewModel
    {
        #region Static stuff

        /// <summary>
        /// Shared by every instance and filled once by the static constructor below.
        /// </summary>
        private static readonly ITypeDescriptor<MethodSettingsAutomatedDosingViewModel> TypeDescriptor
            = GetTypeDescriptor<MethodSettingsAutomatedDosingViewModel>();

        static MethodSettingsAutomatedDosingViewModel()
        {
            MapProperties(TypeDescriptor);
        }

        /// <summary>
        /// Maps the base Title through the generic helper, then the three child view models by
        /// name.
        /// </summary>
        private static void MapProperties(ITypeDescriptor<MethodSettingsAutomatedDosingViewModel> typeDescriptor)
        {
            MapProperties<MethodSettingsAutomatedDosingViewModel>(typeDescriptor);
            typeDescriptor.MapProperty("DosingToleranceProfileViewModel", vm => vm.DosingToleranceProfileViewModel);
            typeDescriptor.MapProperty("DosingPositionViewModel", vm => vm.DosingPositionViewModel);
            typeDescriptor.MapProperty("SampleChangerViewModel", vm => vm.SampleChangerViewModel);
        }

        #endregion Static stuff

        #region Fields

        /// <summary>
        /// Key is the translated display text and value is the tag field it stands for. Two fields
        /// with the same translation would make Add throw ArgumentException in the constructor.
        /// </summary>
        private readonly Dictionary<string, IdentifierRfidTagField> _fromRfidTagOptions;
        /// <summary>
        /// The same ServiceLock instance that the LockScope blocks below take, so DoSafe reads and
        /// the reference swap exclude each other.
        /// </summary>
        private static readonly ReentrantLock Lock = ServiceLock.Instance;
        private IAutomatedDosingMethod _automatedDosingMethod;

        #endregion Fields

        #region Constructors

        public MethodSettingsAutomatedDosingViewModel(INavigationRoot navigationRoot, IAutomatedDosingMethod method, IToleranceProfileService toleranceProfileService, IMessageBoxGuiService messageBoxGuiService, ISelectionService selectionService, ILocalization localization)
            : base(method, TypeDescriptor)
        {
            // The base constructor has already checked for null; this keeps the typed reference
            // needed for the RFID configuration.
            _automatedDosingMethod = ParameterHelper.ThrowIfNull(method, "method");

            DosingToleranceProfileViewModel = new MethodSettingsDosingToleranceProfileViewModel(method, toleranceProfileService, selectionService, messageBoxGuiService, localization);
            DosingPositionViewModel = new MethodSettingsDosingPositionViewModel(navigationRoot, method, messageBoxGuiService, selectionService);
            SampleChangerViewModel = new MethodSettingsSampleChangerViewModel(method);

            // Built once here and kept when UpdateMethodReference later supplies a different
            // method.
            _fromRfidTagOptions = new Dictionary<string, IdentifierRfidTagField>();
            // The list of available fields is read under the lock, and translation then runs
            // outside it.
            var availableDosingResultValueFields = Lock.DoSafe(() => _automatedDosingMethod.RfidTagFieldConfiguration.AvailableRfidTagFields);
            foreach (var rfidTagField in availableDosingResultValueFields)
            {
                var translatedValue = MethodsValueTranslator.Translate(rfidTagField);
                _fromRfidTagOptions.Add(translatedValue, rfidTagField);
            }
        }
        #endregion Constructors

        #region Properties

        public MethodSettingsDosingToleranceProfileViewModel DosingToleranceProfileViewModel { get; private set; }
        public MethodSettingsDosingPositionViewModel DosingPositionViewModel { get; private set; }
        public MethodSettingsSampleChangerViewModel SampleChangerViewModel { get; private set; }

        /// <summary>
        /// The tab is shown only when at least one child has something configurable, such as a
        /// dosing position or a definable number of samples.
        /// </summary>
        public override bool ShowSpecificConfigurationTab
        {
            get
            {
                return DosingPositionViewModel.IsDosingPositionConfigurable || SampleChangerViewModel.IsNumberOfSamplesDefinable;
            }
        }

        public override string Title
        {
            get
            {
                return LocalizationHelper.Translate("{MethodSettingsListItemSpecificConfigurationAutomatedDosing}");
            }
        }

        public override string ViewKey
        {
            get
            {
                return ViewKeys.MethodSettingsAutomatedDosing;
            }
        }

        /// <summary>
        /// Only the translated texts are exposed; setters map them back through the dictionary.
        /// </summary>
        public override IEnumerable<string> ResultIdOptions
        {
            get
            {
                return _fromRfidTagOptions.Keys;
            }
        }

        /// <summary>
        /// The getter reads the current field under the lock and finds its text by value; Single
        /// throws if that field is not among the options or matches more than one. The setter
        /// silently ignores text that is not a key and otherwise stores the configuration returned
        /// by ChangeResultId1RfidTagField.
        /// </summary>
        public override string ResultId1Option
        {
            get
            {
                var currentOption = Lock.DoSafe(() => _automatedDosingMethod.RfidTagFieldConfiguration.ResultId1RfidTagField);
                var item = _fromRfidTagOptions.Single(option => option.Value == currentOption);
                return item.Key;
            }

            set
            {
                IdentifierRfidTagField option;
                if (_fromRfidTagOptions.TryGetValue(value, out option))
                {
                    Lock.DoSafe(() =>
                    {
                        _automatedDosingMethod.RfidTagFieldConfiguration = _automatedDosingMethod.RfidTagFieldConfiguration.ChangeResultId1RfidTagField(option);
                    });
                }
            }
        }

        /// <summary>
        /// Works like ResultId1Option, for the second result id.
        /// </summary>
        public override string ResultId2Option
        {
            get
            {
                var currentOption = Lock.DoSafe(() => _automatedDosingMethod.RfidTagFieldConfiguration.ResultId2RfidTagField);
                var item = _fromRfidTagOptions.Single(option => option.Value == currentOption);
                return item.Key;
            }

            set
            {
                IdentifierRfidTagField option;
                if (_fromRfidTagOptions.TryGetValue(value, out option))
                {
                    Lock.DoSafe(() =>
                    {
                        _automatedDosingMethod.RfidTagFieldConfiguration = _automatedDosingMethod.RfidTagFieldConfiguration.ChangeResultId2RfidTagField(option);
                    });
                }
            }
        }

        /// <summary>
        /// Works like ResultId1Option, for the third result id.
        /// </summary>
        public override string ResultId3Option
        {
            get
            {
                var currentOption = Lock.DoSafe(() => _automatedDosingMethod.RfidTagFieldConfiguration.ResultId3RfidTagField);
                var item = _fromRfidTagOptions.Single(option => option.Value == currentOption);
                return item.Key;
            }

            set
            {
                IdentifierRfidTagField option;
                if (_fromRfidTagOptions.TryGetValue(value, out option))
                {
                    Lock.DoSafe(() =>
                    {
                        _automatedDosingMethod.RfidTagFieldConfiguration = _automatedDosingMethod.RfidTagFieldConfiguration.ChangeResultId3RfidTagField(option);
                    });
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// A method that is not an IAutomatedDosingMethod throws InvalidOperationException, but by
        /// then the base class has already moved its event subscription to that method.
        /// </summary>
        protected override void OnUpdateMethodReference(IWeighingMethod method)
        {
            var typedMethod = method as IAutomatedDosingMethod;
            if (typedMethod == null)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "Only methods of type '{0}' are allowed.", typeof(IAutomatedDosingMethod));
                throw new InvalidOperationException(message);
            }

            // Taken so that accessors reading _automatedDosingMethod under the lock see either the
            // old or the new method, never a partial swap.
            using (new LockScope(ServiceLock.Instance))
            {
                _automatedDosingMethod = typedMethod;
            }

            // Each child is pointed at the new method after the typed field has changed.
            DosingToleranceProfileViewModel.UpdateDosingToleranceProfileConfigurationProviderReference(typedMethod);
            DosingPositionViewModel.UpdateDosingPositionConfigurationProviderReference(typedMethod);
            SampleChangerViewModel.UpdateSampleChangerConfigurationProviderReference(typedMethod);
        }

        /// <summary>
        /// The base class still re-raises the property change after this returns.
        /// </summary>
        protected override void ApplyMethodPropertyChange(string propertyName)
        {
            //nothing other than default to do here yet
        }

        /// <summary>
        /// Each child is disposed and nulled behind a null check, so calling this more than once
        /// does no harm; the method reference is cleared under the lock.
        /// </summary>
        protected override void ReleaseResources()
        {
            if (DosingToleranceProfileViewModel != null)
            {
                DosingToleranceProfileViewModel.Dispose();
                DosingToleranceProfileViewModel = null;
            }

            if (DosingPositionViewModel != null)
            {
                DosingPositionViewModel.Dispose();
                DosingPositionViewModel = null;
            }

            if (SampleChangerViewModel != null)
            {
                SampleChangerViewModel.Dispose();
                SampleChangerViewModel = null;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                _automatedDosingMethod = null;
            }
        }

        #endregion Methods
    }
}
