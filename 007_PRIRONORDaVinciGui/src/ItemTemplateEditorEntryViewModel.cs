using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.Screens.Methods;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// One item template in the item template editor of the method settings. The weight fields
    /// of the template (target, tolerances and, depending on the kind of template, second
    /// tolerances, packaging tare and pycnometer weight) are edited through weight input view
    /// models that write straight into the template; the delete command asks the editor to
    /// remove the entry.
    /// </summary>
    public class ItemTemplateEditorEntryViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<ItemTemplateEditorEntryViewModel> TypeDescriptor;

        private readonly IPermissionService _permissionService;
        private readonly ILocalizationManager _localizationManager;
        private readonly ILocalization _localization;
        private readonly IWeightUnitOrderComparerFactory _weightUnitOrderComparerFactory;
        private readonly IMethodChangePreventionValidator _methodChangePreventionValidator;
        private bool _isSelected;
        private bool _isEnabled;
        private bool _isExcludePackagingEnabled;
        private bool _isSecondToleranceEnabled;

        static ItemTemplateEditorEntryViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ItemTemplateEditorEntryViewModel>();
            TypeDescriptor.MapProperty("IsSelected", vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
            TypeDescriptor.MapProperty("IsEnabled", vm => vm.IsEnabled);
            TypeDescriptor.MapProperty("TargetWeightViewModel", vm => vm.TargetWeightViewModel);
            TypeDescriptor.MapProperty("LowerToleranceViewModel", vm => vm.LowerToleranceViewModel);
            TypeDescriptor.MapProperty("UpperToleranceViewModel", vm => vm.UpperToleranceViewModel);
            TypeDescriptor.MapProperty("SecondLowerToleranceViewModel", vm => vm.SecondLowerToleranceViewModel);
            TypeDescriptor.MapProperty("SecondUpperToleranceViewModel", vm => vm.SecondUpperToleranceViewModel);
            TypeDescriptor.MapProperty("PackagingTareWeightViewModel", vm => vm.PackagingTareWeightViewModel);
            TypeDescriptor.MapProperty("PycnometerWeightViewModel", vm => vm.PycnometerWeightViewModel);
            TypeDescriptor.MapProperty("IsExcludePackagingEnabled", vm => vm.IsExcludePackagingEnabled, (vm, value) => vm.IsExcludePackagingEnabled = value);
            TypeDescriptor.MapProperty("IsSecondToleranceEnabled", vm => vm.IsSecondToleranceEnabled, (vm, value) => vm.IsSecondToleranceEnabled = value);
            TypeDescriptor.MapProperty("SubstanceName", vm => vm.SubstanceName, (vm, value) => vm.SubstanceName = value);
            TypeDescriptor.MapProperty("SubstanceNameSolute", vm => vm.SubstanceNameSolute, (vm, value) => vm.SubstanceNameSolute = value);
            TypeDescriptor.MapProperty("SubstanceNameSolvent", vm => vm.SubstanceNameSolvent, (vm, value) => vm.SubstanceNameSolvent = value);
            TypeDescriptor.MapProperty("DeleteCommand", vm => vm.DeleteCommand);
        }

        public ItemTemplateEditorEntryViewModel(
            IWeighingItemTemplate weighingItemTemplate,
            bool isEnabled,
            IPermissionService permissionService,
            ILocalizationManager localizationManager,
            ILocalization localization,
            IWeightUnitOrderComparerFactory weightUnitOrderComparerFactory,
            IMethodChangePreventionValidator methodChangePreventionValidator)
            : base(TypeDescriptor)
        {
            _permissionService = permissionService;
            _localizationManager = localizationManager;
            _localization = localization;
            _weightUnitOrderComparerFactory = weightUnitOrderComparerFactory;
            _methodChangePreventionValidator = methodChangePreventionValidator;
            _isEnabled = isEnabled;
            DeleteCommand = new RelayCommand(HandleDeleteCommand);

            AvailableDisplayUnits = new ObservableCollection<GridSelectorItemViewModel>();
            AvailableTargetUnits = new ObservableCollection<GridSelectorItemViewModel>();
            AvailableToleranceUnits = new ObservableCollection<GridSelectorItemViewModel>();
            AvailablePackagingTareUnits = new ObservableCollection<GridSelectorItemViewModel>();

            UpdateItemTemplateReference(weighingItemTemplate);
        }

        /// <summary>
        /// Raised when the user asks to delete this item template.
        /// </summary>
        public event EventHandler DeleteRequested;

        public IWeighingItemTemplate WeighingItemTemplate { get; private set; }

        public CustomUnitDefinition CustomUnitDefinition
        {
            get { return WeighingItemTemplate != null ? WeighingItemTemplate.Method.CurrentCustomUnitDefinition : null; }
        }

        public WeightInputViewModel TargetWeightViewModel { get; private set; }

        public WeightInputViewModel LowerToleranceViewModel { get; private set; }

        public WeightInputViewModel UpperToleranceViewModel { get; private set; }

        public WeightInputViewModel SecondLowerToleranceViewModel { get; private set; }

        public WeightInputViewModel SecondUpperToleranceViewModel { get; private set; }

        public WeightInputViewModel PackagingTareWeightViewModel { get; private set; }

        public WeightInputViewModel PycnometerWeightViewModel { get; private set; }

        public ObservableCollection<GridSelectorItemViewModel> AvailableDisplayUnits { get; private set; }

        public ObservableCollection<GridSelectorItemViewModel> AvailableTargetUnits { get; private set; }

        public ObservableCollection<GridSelectorItemViewModel> AvailableToleranceUnits { get; private set; }

        public ObservableCollection<GridSelectorItemViewModel> AvailablePackagingTareUnits { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
        }

        /// <summary>
        /// With the switch off the packaging tare of an SQC template is removed.
        /// </summary>
        public bool IsExcludePackagingEnabled
        {
            get { return _isExcludePackagingEnabled; }
            set
            {
                if (_isExcludePackagingEnabled == value)
                {
                    return;
                }

                _isExcludePackagingEnabled = value;
                var sqcTemplate = WeighingItemTemplate as ISqcWeighingItemTemplate;
                if (!value && sqcTemplate != null)
                {
                    sqcTemplate.PackagingTare = null;
                }

                OnPropertyChanged("IsExcludePackagingEnabled");
            }
        }

        /// <summary>
        /// With the switch off the second tolerances of an SQC template are removed.
        /// </summary>
        public bool IsSecondToleranceEnabled
        {
            get { return _isSecondToleranceEnabled; }
            set
            {
                if (_isSecondToleranceEnabled == value)
                {
                    return;
                }

                _isSecondToleranceEnabled = value;
                var sqcTemplate = WeighingItemTemplate as ISqcWeighingItemTemplate;
                if (!value && sqcTemplate != null)
                {
                    sqcTemplate.SecondLowerTolerance = null;
                    sqcTemplate.SecondUpperTolerance = null;
                }

                OnPropertyChanged("IsSecondToleranceEnabled");
            }
        }

        public string SubstanceName
        {
            get
            {
                var template = WeighingItemTemplate as IAutomatedDosingItemTemplate;
                return template != null ? template.SubstanceName : null;
            }
            set
            {
                var template = WeighingItemTemplate as IAutomatedDosingItemTemplate;
                if (template != null && template.SubstanceName != value)
                {
                    template.SubstanceName = value;
                    OnPropertyChanged("SubstanceName");
                }
            }
        }

        public string SubstanceNameSolute
        {
            get
            {
                var template = WeighingItemTemplate as ISolutionItemTemplate;
                return template != null ? template.SubstanceNameSolute : null;
            }
            set
            {
                var template = WeighingItemTemplate as ISolutionItemTemplate;
                if (template != null && template.SubstanceNameSolute != value)
                {
                    template.SubstanceNameSolute = value;
                    OnPropertyChanged("SubstanceNameSolute");
                }
            }
        }

        public string SubstanceNameSolvent
        {
            get
            {
                var template = WeighingItemTemplate as ISolutionItemTemplate;
                return template != null ? template.SubstanceNameSolvent : null;
            }
            set
            {
                var template = WeighingItemTemplate as ISolutionItemTemplate;
                if (template != null && template.SubstanceNameSolvent != value)
                {
                    template.SubstanceNameSolvent = value;
                    OnPropertyChanged("SubstanceNameSolvent");
                }
            }
        }

        /// <summary>
        /// Points the entry to another template (null detaches it) and rebuilds the weight
        /// inputs and unit lists for it.
        /// </summary>
        public void UpdateItemTemplateReference(IWeighingItemTemplate weighingItemTemplate)
        {
            WeighingItemTemplate = weighingItemTemplate;
            if (weighingItemTemplate == null)
            {
                return;
            }

            var converter = new DefaultWeightUnitStringConverter(CustomUnitDefinition);
            var resultTemplate = weighingItemTemplate as IWeighingResultItemTemplate;
            var sqcTemplate = weighingItemTemplate as ISqcWeighingItemTemplate;
            var densityTemplate = weighingItemTemplate as IDensityDeterminationItemTemplate;

            TargetWeightViewModel = CreateWeightInput(converter, weight => { if (resultTemplate != null) { resultTemplate.TargetWeight = weight; } });
            LowerToleranceViewModel = CreateWeightInput(converter, weight => { if (resultTemplate != null) { resultTemplate.LowerTolerance = weight; } });
            UpperToleranceViewModel = CreateWeightInput(converter, weight => { if (resultTemplate != null) { resultTemplate.UpperTolerance = weight; } });
            SecondLowerToleranceViewModel = CreateWeightInput(converter, weight => { if (sqcTemplate != null) { sqcTemplate.SecondLowerTolerance = weight; } });
            SecondUpperToleranceViewModel = CreateWeightInput(converter, weight => { if (sqcTemplate != null) { sqcTemplate.SecondUpperTolerance = weight; } });
            PackagingTareWeightViewModel = CreateWeightInput(converter, weight => { if (sqcTemplate != null) { sqcTemplate.PackagingTare = weight; } });
            PycnometerWeightViewModel = CreateWeightInput(converter, weight => { if (densityTemplate != null) { densityTemplate.PycnometerWeight = weight; } });

            _isExcludePackagingEnabled = sqcTemplate != null && sqcTemplate.PackagingTare != null;
            _isSecondToleranceEnabled = sqcTemplate != null && (sqcTemplate.SecondLowerTolerance != null || sqcTemplate.SecondUpperTolerance != null);

            var method = weighingItemTemplate.Method;
            var comparer = _weightUnitOrderComparerFactory.CreateDisplayUnitSelectionComparer(method);
            FillUnits(AvailableDisplayUnits, method.AvailableDisplayUnits, comparer);
            FillUnits(AvailableTargetUnits, method.AvailableDisplayUnits, comparer);
            FillUnits(AvailableToleranceUnits, method.AvailableToleranceUnits, comparer);
            FillUnits(AvailablePackagingTareUnits, method.AvailableThresholdUnits, comparer);

            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Enables or disables editing, for example when the method gets locked.
        /// </summary>
        public void UpdateEnabled(bool isEnabled)
        {
            if (_isEnabled != isEnabled)
            {
                _isEnabled = isEnabled;
                OnPropertyChanged("IsEnabled");
            }
        }

        private static WeightInputViewModel CreateWeightInput(IWeightUnitStringConverter converter, Action<Weight> updateModel)
        {
            return new WeightInputViewModel((value, unit) => true, updateModel, converter);
        }

        private static void FillUnits(ObservableCollection<GridSelectorItemViewModel> target, IEnumerable<WeightUnit> units, IComparer<WeightUnit> comparer)
        {
            target.Clear();
            foreach (var unit in units.OrderBy(unit => unit, comparer))
            {
                target.Add(new GridSelectorItemViewModel
                {
                    ItemContent = WeightUnitStringMapper.GetStringValue(unit),
                    IsEnabled = true
                });
            }
        }

        private void HandleDeleteCommand()
        {
            var handler = DeleteRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
