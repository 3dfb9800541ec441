/*
 * Exposes the settings of a density determination method as display strings and selection commands
 * for a settings view. Every property read and write on the wrapped method runs inside a LockScope
 * on ServiceLock.Instance. Each command builds a map from displayed text to value, passes its keys
 * and the current text to SelectValue, and writes back the value that matches the chosen key. The
 * static constructor maps the base class properties first and then registers the three display
 * properties and their commands with the shared type descriptor. The base class can swap the
 * wrapped method through OnUpdateMethodReference and clears it through ReleaseResources.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Gui
{
    public sealed class MethodSettingsDensityDeterminationViewModel : MethodSettingsSpecificConfigurationViewModel
    {
        // Type descriptor for this type.
        private static readonly ITypeDescriptor<MethodSettingsDensityDeterminationViewModel> TypeDescriptor = GetTypeDescriptor<MethodSettingsDensityDeterminationViewModel>();

        /// <summary>
        /// Not readonly because OnUpdateMethodReference replaces it and ReleaseResources sets it to
        /// null; both of those writes happen under ServiceLock.
        /// </summary>
        private IDensityDeterminationMethod _densityDeterminationMethod;
        /// <summary>
        /// Optional callback, run only after the determination type has actually been changed; null
        /// is allowed and is skipped.
        /// </summary>
        private readonly Action _handleUpdateOfDeterminationType;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MethodSettingsDensityDeterminationViewModel(IDensityDeterminationMethod densityDeterminationMethod, bool isWizardMode, Action handleUpdateOfDeterminationType)
            : base(densityDeterminationMethod, TypeDescriptor)
        {
            _densityDeterminationMethod = densityDeterminationMethod;
            _handleUpdateOfDeterminationType = handleUpdateOfDeterminationType;

            // Fixed at construction from the wizard flag; nothing else in this class changes it
            // afterwards.
            CanDeterminationTypeBeChanged = isWizardMode;
            DeterminationTypeCommand = new RelayCommand(HandleDeterminationTypeCommand);
            DensityUnitCommand = new RelayCommand(HandleDensityUnitCommand);
            DensityValueDecimalPlacesCommand = new RelayCommand(HandleDensityValueDecimalPlacesCommand);
        }

        /// <summary>
        /// Runs once per type. Base mappings are registered before the properties and commands of
        /// this type.
        /// </summary>
        static MethodSettingsDensityDeterminationViewModel()
        {
            // Make sure that we are mapping all properties of the base class.
            MapProperties(TypeDescriptor);

            TypeDescriptor.MapProperty(nameof(DeterminationType), vm => vm.DeterminationType);
            TypeDescriptor.MapProperty(nameof(DensityUnit), vm => vm.DensityUnit);
            TypeDescriptor.MapProperty(nameof(DensityValueDecimalPlaces), vm => vm.DensityValueDecimalPlaces);

            TypeDescriptor.MapProperty(nameof(DeterminationTypeCommand), vm => vm.DeterminationTypeCommand);
            TypeDescriptor.MapProperty(nameof(DensityUnitCommand), vm => vm.DensityUnitCommand);
            TypeDescriptor.MapProperty(nameof(DensityValueDecimalPlacesCommand), vm => vm.DensityValueDecimalPlacesCommand);
        }

        #region Properties from view model

        public bool CanDeterminationTypeBeChanged { get; private set; }

        /// <summary>
        /// Current displayed method determination type.
        /// </summary>
        public string DeterminationType
        {
            get
            {
                DensityDeterminationType currentDensityDeterminationType;

                // The lock is held only while the enum value is read. Translating it to text
                // happens after the lock is released.
                using (new LockScope(ServiceLock.Instance))
                {
                    currentDensityDeterminationType = _densityDeterminationMethod.DeterminationType;
                }

                string determinationType = MethodsValueTranslator.Translate(currentDensityDeterminationType);
                return determinationType;
            }
        }

        public ICommand DeterminationTypeCommand { get; private set; }

        private void HandleDeterminationTypeCommand()
        {
            // Builds a map from translated name to enum value. Dictionary.Add throws if two values
            // translate to the same text, so every translation must be distinct.
            var allEnumTypes = EnumHelper.GetValues<DensityDeterminationType>();
            var determinationTypesWithTranslation = new Dictionary<string, DensityDeterminationType>();
            foreach (DensityDeterminationType currentType in allEnumTypes)
            {
                string currentTypeString = MethodsValueTranslator.Translate(currentType);
                determinationTypesWithTranslation.Add(currentTypeString, currentType);
            }

            // The callback gets the key the user picked. An empty key or a key equal to the
            // current text ends the callback without writing anything.
            SelectValue(LocalizationHelper.Translate("{MethodSettingsDensityDeterminationDeterminationType}"), determinationTypesWithTranslation.Keys, DeterminationType, selectedKey =>
            {
                if (string.IsNullOrEmpty(selectedKey) || selectedKey == DeterminationType)
                {
                    return;
                }

                // The key is also checked against the map, so text not built above is ignored.
                bool worked = determinationTypesWithTranslation.TryGetValue(selectedKey, out DensityDeterminationType newType);
                if (!worked)
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    // This property is the only one here that notifies a caller. For the other
                    // properties the write below the lock is the whole effect of the command.
                    _densityDeterminationMethod.DeterminationType = newType;
                }

                // Invoked after the lock has been released and only when a different, known type
                // was chosen.
                _handleUpdateOfDeterminationType?.Invoke();
            });
        }

        /// <summary>
        /// Current displayed density unit.
        /// </summary>
        public string DensityUnit
        {
            get
            {
                DensityUnit currentDensityUnit;

                using (new LockScope(ServiceLock.Instance))
                {
                    currentDensityUnit = _densityDeterminationMethod.DensityUnit;
                }

                string densityUnit = MethodsValueTranslator.Translate(currentDensityUnit);
                return densityUnit;
            }
        }

        public ICommand DensityUnitCommand { get; private set; }

        private void HandleDensityUnitCommand()
        {
            // Same pattern as the determination type selection: translated name to enum value, and
            // duplicate translations throw on Add.
            var allEnumTypes = EnumHelper.GetValues<DensityUnit>();
            var densityUnitsWithTranslation = new Dictionary<string, DensityUnit>();
            foreach (DensityUnit currentType in allEnumTypes)
            {
                string currentTypeString = MethodsValueTranslator.Translate(currentType);
                densityUnitsWithTranslation.Add(currentTypeString, currentType);
            }

            SelectValue(LocalizationHelper.Translate("{MethodSettingsDensityDeterminationDensityUnit}"), densityUnitsWithTranslation.Keys, DensityUnit, selectedKey =>
            {
                // The current text is read through the locked getter. A pick that matches it
                // causes no write.
                if (string.IsNullOrEmpty(selectedKey) || selectedKey == DensityUnit)
                {
                    return;
                }

                bool worked = densityUnitsWithTranslation.TryGetValue(selectedKey, out DensityUnit newType);
                if (!worked)
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    _densityDeterminationMethod.DensityUnit = newType;
                }
            });
        }

        /// <summary>
        /// Current displayed density value decimal places.
        /// </summary>
        public string DensityValueDecimalPlaces
        {
            get
            {
                int currentDensityValueDecimalPlaces;

                using (new LockScope(ServiceLock.Instance))
                {
                    currentDensityValueDecimalPlaces = _densityDeterminationMethod.DensityValueDecimalPlaces;
                }

                string densityUnit = NumberHelper.ToString(currentDensityValueDecimalPlaces);
                return densityUnit;
            }
        }

        public ICommand DensityValueDecimalPlacesCommand { get; private set; }

        private void HandleDensityValueDecimalPlacesCommand()
        {
            // Keys are produced by the same NumberHelper.ToString that the getter uses, so equal
            // strings mean equal values.
            var allowedDensityValueDecimalPlaces = new Dictionary<string, int>();
            // Offers 1 to 5 decimal places. For example, i = 3 adds the key formatted from 3,
            // mapped to the value 3.
            for (int i = 1; i <= 5; i++)
            {
                string currentItem = NumberHelper.ToString(i);
                allowedDensityValueDecimalPlaces.Add(currentItem, i);
            }

            SelectValue(LocalizationHelper.Translate("{MethodSettingsDensityDeterminationDensityValueDecimalPlaces}"), allowedDensityValueDecimalPlaces.Keys, DensityValueDecimalPlaces, selectedKey =>
            {
                // Picking the entry for 3 while the method already holds 3 returns here, because
                // both strings come from the same formatting.
                if (string.IsNullOrEmpty(selectedKey) || selectedKey == DensityValueDecimalPlaces)
                {
                    return;
                }

                // If the method currently holds a value outside 1 to 5, its text is not among the
                // keys, but any listed pick still maps to a valid value.
                bool worked = allowedDensityValueDecimalPlaces.TryGetValue(selectedKey, out int selectedValue);
                if (!worked)
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    // Only values from 1 to 5 can reach this write.
                    _densityDeterminationMethod.DensityValueDecimalPlaces = selectedValue;
                }
            });
        }

        /// <summary>
        /// Air density compensation.
        /// </summary>
        public bool AirDensityCompensation
        {
            // Unlike the other properties this one is a plain bool, with no translation and no
            // command.
            get
            {
                bool currentAirDensityCompensation;

                using (new LockScope(ServiceLock.Instance))
                {
                    currentAirDensityCompensation = _densityDeterminationMethod.AirDensityCompensation;
                }

                return currentAirDensityCompensation;
            }

            // Writes go straight to the wrapped method under the lock, with no comparison to the
            // current value.
            set
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    _densityDeterminationMethod.AirDensityCompensation = value;
                }
            }
        }
        #endregion

        #region Properties from base class

        public override string Title
        {
            // The title is looked up through LocalizationHelper on every read, so it follows the
            // current language.
            get { return LocalizationHelper.Translate("{MethodSettingsListItemSpecificConfigurationDensityDetermination}"); }
        }

        public override string ViewKey
        {
            // Tells the navigation layer which view renders this view model.
            get { return ViewKeys.MethodSettingsDensityDetermination; }
        }

        #endregion

        #region Implementation of handle method

        protected override void OnUpdateMethodReference(IWeighingMethod method)
        {
            // The as cast yields null both for null input and for methods of another type. Both
            // cases throw InvalidOperationException below.
            var specificMethod = method as IDensityDeterminationMethod;
            if (specificMethod == null)
            {
                // The message is formatted with the invariant culture so that its text does not
                // depend on the user's language.
                string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Only methods of type '{0}' are allowed.", typeof(IDensityDeterminationMethod));
                throw new InvalidOperationException(message);
            }

            using (new LockScope(ServiceLock.Instance))
            {
                // Swapped under the same lock that guards every access, so a concurrent getter
                // sees either the old method or the new one.
                _densityDeterminationMethod = specificMethod;
            }
        }

        /// <summary>
        /// Left empty, so a change notification for a method property causes no extra work here.
        /// </summary>
        protected override void ApplyMethodPropertyChange(string propertyName)
        {
        }

        /// <summary>
        /// After this runs the field is null. The getters and commands of this instance must not be
        /// used again.
        /// </summary>
        protected override void ReleaseResources()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                _densityDeterminationMethod = null;
            }
        }

        #endregion
    }
}
