/*
 * Presents the simple-formulation parameters of the facade's current task and item as nested
 * TaskParameterViewModel objects, and writes edited values back to that task and item. Task-level
 * parameters are flask volume, reference weight with a selectable unit, and production and expiry
 * dates. Item-level parameters are target concentration, molar mass and purity. The base class
 * drives the lifecycle through the overridden On... hooks: it creates the nested view models,
 * loads their values and states, evaluates changes, then saves. Each read or write of CurrentTask
 * or CurrentItem is wrapped in a ServiceLock scope. Item values are parsed into fields during
 * change evaluation and only copied to the item when OnSaveItemProperties runs afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;

namespace PRIRONOR.DaVinci.Gui
{
    public class TaskParametersSimpleFormulationViewModel : TaskParametersViewModel
    {
        /// <summary>
        /// Built once in the static constructor and handed to the base constructor, so every
        /// instance shares the same name-to-accessor mappings.
        /// </summary>
        private static readonly ITypeDescriptor<TaskParametersSimpleFormulationViewModel> TypeDescriptor;

        /// <summary>
        /// The dates are held as DateTime values because the matching text fields only show a
        /// formatted string; OnSaveToTask writes these fields, not the text, back to the task.
        /// </summary>
        private DateTime? _productionDate;
        private DateTime? _expiryDate;
        /// <summary>
        /// These three fields are filled by OnEvaluateCurrentItemParameterChanges and read by
        /// OnSaveItemProperties, so saving writes whatever the most recent evaluation parsed.
        /// </summary>
        private ValueWithPrecision _newTargetConcentration;
        private ValueWithPrecision _newMolarMass;
        private ValueWithPrecision _newPurity;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static TaskParametersSimpleFormulationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<TaskParametersSimpleFormulationViewModel>();

            MapProperties(TypeDescriptor);

            // The string keys must equal the names bindings use. SelectedReferenceWeightUnitIndex
            // is the only mapping here that is given a setter; the others are read-only.
            TypeDescriptor.MapProperty("TargetConcentration", vm => vm.TargetConcentration);
            TypeDescriptor.MapProperty("MolarMass", vm => vm.MolarMass);
            TypeDescriptor.MapProperty("Purity", vm => vm.Purity);
            TypeDescriptor.MapProperty("FlaskVolume", vm => vm.FlaskVolume);
            TypeDescriptor.MapProperty("ReferenceWeight", vm => vm.ReferenceWeight);
            TypeDescriptor.MapProperty("ProductionDate", vm => vm.ProductionDate);
            TypeDescriptor.MapProperty("ExpiryDate", vm => vm.ExpiryDate);
            TypeDescriptor.MapProperty("AvailableReferenceWeightUnits", vm => vm.AvailableReferenceWeightUnits);
            TypeDescriptor.MapProperty("SelectedReferenceWeightUnitIndex", vm => vm.SelectedReferenceWeightUnitIndex, (vm, value) => vm.SelectedReferenceWeightUnitIndex = value);
            TypeDescriptor.MapProperty("ProductionDateCommand", vm => vm.ProductionDateCommand);
            TypeDescriptor.MapProperty("ExpiryDateCommand", vm => vm.ExpiryDateCommand);
        }

        /// <summary>
        /// Creates both date commands and registers one validator per text box, keyed by control
        /// name. Each validator takes ServiceLock because it reads the facade's current task or
        /// item on every call.
        /// </summary>
        public TaskParametersSimpleFormulationViewModel(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, ILocalization localization)
            : base(weighingTaskApplicationFacade, localization, TypeDescriptor)
        {
            this.ExpiryDateCommand = new RelayCommand(this.HandleExpiryDateCommand);
            this.ProductionDateCommand = new RelayCommand(this.HandleProductionDateCommand);

            // The cast to ISimpleFormulationTask throws InvalidCastException if the current task
            // is of another type; the same holds for the item casts below.
            this.RegisterValidator("FlaskVolumeTextBox", (flaskVolume, intermediate) => { using (new LockScope(ServiceLock.Instance)) { return GuiValidationHelper.ValidateFlaskVolume((ISimpleFormulationTask)this.WeighingTaskApplicationFacade.CurrentTask, flaskVolume, intermediate); } });
            // The unit comes from the reference weight's current suffix text, so a change of
            // selected unit changes how the typed number is validated.
            this.RegisterValidator("ReferenceWeightTextBox", (referenceWeight, intermediate) => { using (new LockScope(ServiceLock.Instance)) { return GuiValidationHelper.ValidateReferenceWeight((ISimpleFormulationTask)this.WeighingTaskApplicationFacade.CurrentTask, referenceWeight, WeightUnitStringMapper.GetWeightUnit(this.ReferenceWeight.SuffixText), intermediate); } });
            this.RegisterValidator("TargetConcentrationTextBox", (targetConcentration, intermediate) => { using (new LockScope(ServiceLock.Instance)) { return GuiValidationHelper.ValidateTargetConcentration((ISimpleFormulationItem)this.WeighingTaskApplicationFacade.CurrentItem, targetConcentration, intermediate); } });
            this.RegisterValidator("MolarMassTextBox", (molarMass, intermediate) => { using (new LockScope(ServiceLock.Instance)) { return GuiValidationHelper.ValidateMolarMass((ISimpleFormulationItem)this.WeighingTaskApplicationFacade.CurrentItem, molarMass, intermediate); } });
            this.RegisterValidator("PurityTextBox", (purity, intermediate) => { using (new LockScope(ServiceLock.Instance)) { return GuiValidationHelper.ValidatePurity((ISimpleFormulationItem)this.WeighingTaskApplicationFacade.CurrentItem, purity, intermediate); } });
        }

        /// <summary>
        /// All nested parameter view models stay null until OnCreateNestedViewModels assigns them.
        /// </summary>
        public TaskParameterViewModel TargetConcentration { get; private set; }

        public TaskParameterViewModel MolarMass { get; private set; }

        public TaskParameterViewModel Purity { get; private set; }

        public TaskParameterViewModel FlaskVolume { get; private set; }

        public TaskParameterViewModel ReferenceWeight { get; private set; }

        public TaskParameterViewModel ProductionDate { get; private set; }

        public TaskParameterViewModel ExpiryDate { get; private set; }

        public ICommand ProductionDateCommand { get; private set; }

        public ICommand ExpiryDateCommand { get; private set; }

        /// <summary>
        /// Null until UpdateAvailableUnits first runs from OnUpdateCurrentTaskParameterValues.
        /// ReleaseResources sets it back to null.
        /// </summary>
        public ObservableCollection<GridSelectorItemViewModel> AvailableReferenceWeightUnits { get; private set; }

        /// <summary>
        /// The index is not stored. It is derived from the reference weight's suffix text, which is
        /// the only place the selected unit is kept.
        /// </summary>
        public int SelectedReferenceWeightUnitIndex
        {
            get
            {
                // SingleOrDefault throws if two entries have the same text. If none matches,
                // IndexOf(null) returns -1. Example: with two entries where only the second
                // matches the suffix, the result is 1.
                var selectedUnit = this.AvailableReferenceWeightUnits.SingleOrDefault(unit => unit.ItemContent.Equals(this.ReferenceWeight.SuffixText));
                var result = this.AvailableReferenceWeightUnits.IndexOf(selectedUnit);

                return result;
            }

            set
            {
                // Comparing with the derived index makes re-selecting the current unit a no-op, so
                // no change notification is raised.
                if (this.SelectedReferenceWeightUnitIndex != value)
                {
                    // ElementAt throws ArgumentOutOfRangeException for any value outside 0 to
                    // Count-1, including -1.
                    var selectedUnit = this.AvailableReferenceWeightUnits.ElementAt(value);
                    // UpdateAvailableUnits only stores strings as ItemContent, so the as-cast
                    // yields that string. Storing the string as the suffix is what makes the
                    // getter return the new index.
                    var unitAsString = selectedUnit.ItemContent as string;
                    this.ReferenceWeight.UpdateSuffixText(unitAsString);

                    this.OnPropertyChanged("SelectedReferenceWeightUnitIndex");
                }
            }
        }

        /// <summary>
        /// Each nested view model receives a validity predicate and an input validator taking the
        /// text and an intermediate flag. The date parameters accept every value, because they are
        /// only set through the date picker.
        /// </summary>
        protected override void OnCreateNestedViewModels()
        {
            this.TargetConcentration = new TaskParameterViewModel(
                this.IsTargetConcentrationValid,
                (targetConcentration, intermediate) => GuiValidationHelper.ValidateTargetConcentration((ISimpleFormulationItem)WeighingTaskApplicationFacade.CurrentItem, targetConcentration, intermediate));

            this.MolarMass = new TaskParameterViewModel(
                this.IsMolarMassValid,
                (molarMass, intermediate) => GuiValidationHelper.ValidateMolarMass((ISimpleFormulationItem)WeighingTaskApplicationFacade.CurrentItem, molarMass, intermediate));

            this.Purity = new TaskParameterViewModel(
                this.IsPurityValid,
                (purity, intermediate) => GuiValidationHelper.ValidatePurity((ISimpleFormulationItem)WeighingTaskApplicationFacade.CurrentItem, purity, intermediate));

            this.FlaskVolume = new TaskParameterViewModel(
                this.IsFlaskVolumeValid,
                (flaskVolume, intermediate) => GuiValidationHelper.ValidateFlaskVolume((ISimpleFormulationTask)WeighingTaskApplicationFacade.CurrentTask, flaskVolume, intermediate));

            // Reference weight uses the overload that also takes a unit provider. The provider
            // boxes the unit parsed from the suffix text, and the first lambda casts it back to
            // WeightUnit before validating.
            this.ReferenceWeight = new TaskParameterViewModel(
                (string referenceWeight, object referenceWeightUnit) => this.IsReferenceWeightValid(referenceWeight, (WeightUnit)referenceWeightUnit),
                () => (object)WeightUnitStringMapper.GetWeightUnit(this.ReferenceWeight.SuffixText),
                (referenceWeight, intermediate) => GuiValidationHelper.ValidateReferenceWeight((ISimpleFormulationTask)WeighingTaskApplicationFacade.CurrentTask, referenceWeight, WeightUnitStringMapper.GetWeightUnit(this.ReferenceWeight.SuffixText), intermediate));

            this.ProductionDate = new TaskParameterViewModel(value => true, (value, intermediate) => true);
            this.ExpiryDate = new TaskParameterViewModel(value => true, (value, intermediate) => true);
        }

        /// <summary>
        /// A parameter that the method does not mark as mandatory is always valid. A mandatory one
        /// is valid only when MethodsValidation returns a null or empty message. Example: mandatory
        /// with a non-empty error message gives true || false negated, that is false.
        /// </summary>
        private bool IsTargetConcentrationValid(string targetConcentration)
        {
            var parameterMandatory = ((ISimpleFormulationMethod)this.CurrentMethod).IsTargetConcentrationMandatory;
            var result = !parameterMandatory || string.IsNullOrEmpty(MethodsValidation.ValidateTargetConcentration((ISimpleFormulationItem)this.WeighingTaskApplicationFacade.CurrentItem, targetConcentration));
            return result;
        }

        /// <summary>
        /// Same rule as target concentration, checked against the current item.
        /// </summary>
        private bool IsMolarMassValid(string molarMass)
        {
            var parameterMandatory = ((ISimpleFormulationMethod)this.CurrentMethod).IsMolarMassMandatory;
            var result = !parameterMandatory || string.IsNullOrEmpty(MethodsValidation.ValidateMolarMass((ISimpleFormulationItem)this.WeighingTaskApplicationFacade.CurrentItem, molarMass));
            return result;
        }

        /// <summary>
        /// Same rule as target concentration, checked against the current item.
        /// </summary>
        private bool IsPurityValid(string purity)
        {
            var parameterMandatory = ((ISimpleFormulationMethod)this.CurrentMethod).IsPurityMandatory;
            var result = !parameterMandatory || string.IsNullOrEmpty(MethodsValidation.ValidatePurity((ISimpleFormulationItem)this.WeighingTaskApplicationFacade.CurrentItem, purity));
            return result;
        }

        /// <summary>
        /// Flask volume is a task property, so it is validated against the current task rather than
        /// the item.
        /// </summary>
        private bool IsFlaskVolumeValid(string flaskVolume)
        {
            var parameterMandatory = ((ISimpleFormulationMethod)this.CurrentMethod).IsFlaskVolumeMandatory;
            var result = !parameterMandatory || string.IsNullOrEmpty(MethodsValidation.ValidateFlaskVolume((ISimpleFormulationTask)this.WeighingTaskApplicationFacade.CurrentTask, flaskVolume));
            return result;
        }

        /// <summary>
        /// The unit is passed explicitly because the same number means a different weight in
        /// another unit.
        /// </summary>
        private bool IsReferenceWeightValid(string referenceWeight, WeightUnit referenceWeightUnit)
        {
            var parameterMandatory = ((ISimpleFormulationMethod)this.CurrentMethod).IsReferenceWeightMandatory;
            var result = !parameterMandatory || string.IsNullOrEmpty(MethodsValidation.ValidateReferenceWeight((ISimpleFormulationTask)this.WeighingTaskApplicationFacade.CurrentTask, referenceWeight, referenceWeightUnit));
            return result;
        }

        /// <summary>
        /// Writes the task-level parameters back to the current task under the service lock.
        /// </summary>
        protected override void OnSaveToTask()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var task = (ISimpleFormulationTask)this.WeighingTaskApplicationFacade.CurrentTask;

                task.FlaskVolume = NumberHelper.ParseInt(this.FlaskVolume.ValueText);
                var weightValue = NumberHelper.ParseDecimalNormalized(this.ReferenceWeight.ValueText);
                // The precision is taken from the typed text so the stored weight keeps the digits
                // as entered.
                var weightPrecision = WeightHelper.GetWeightPrecision(this.ReferenceWeight.ValueText);
                // An empty suffix produces a null unit, which is passed to Weight.Create
                // unchanged.
                var weightUnit = !string.IsNullOrEmpty(this.ReferenceWeight.SuffixText) ? WeightUnitStringMapper.GetWeightUnit(this.ReferenceWeight.SuffixText) : (WeightUnit?)null;
                task.ReferenceWeight = Weight.Create(weightValue, weightPrecision, weightUnit);

                // The dates come from the fields set by the picker callbacks or loaded from the
                // task, not from parsing the display text.
                task.ProductionDate = this._productionDate;
                task.ExpiryDate = this._expiryDate;
            }
        }

        /// <summary>
        /// Copies the values parsed in the latest OnEvaluateCurrentItemParameterChanges to the
        /// current item. This gives correct values only if that evaluation ran after the last edit.
        /// </summary>
        protected override void OnSaveItemProperties()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var item = (ISimpleFormulationItem)this.WeighingTaskApplicationFacade.CurrentItem;

                item.TargetConcentration = this._newTargetConcentration;
                item.MolarMass = this._newMolarMass;
                item.Purity = this._newPurity;
            };
        }

        /// <summary>
        /// Parses the three item texts into ValueWithPrecision fields for a later save, and returns
        /// true when any of them differs from the item's current value.
        /// </summary>
        protected override bool OnEvaluateCurrentItemParameterChanges()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var item = (ISimpleFormulationItem)this.WeighingTaskApplicationFacade.CurrentItem;

                var oldTargetConcentration = item.TargetConcentration;
                var oldMolarMass = item.MolarMass;
                var oldPurity = item.Purity;

                // Blank or unparsable text becomes a value of 0, still carrying the precision read
                // from the text.
                var newTargetConcentrationValue = NumberHelper.ParseDecimalNormalized(this.TargetConcentration.ValueText) ?? 0;
                var newTargetConcentrationPrecision = NumberHelper.GetPrecision(this.TargetConcentration.ValueText);
                this._newTargetConcentration = ValueWithPrecision.Create(newTargetConcentrationValue, newTargetConcentrationPrecision);

                var newMolarMassValue = NumberHelper.ParseDecimalNormalized(this.MolarMass.ValueText) ?? 0;
                var newMolarMassPrecision = NumberHelper.GetPrecision(this.MolarMass.ValueText);
                this._newMolarMass = ValueWithPrecision.Create(newMolarMassValue, newMolarMassPrecision);

                var newPurityValue = NumberHelper.ParseDecimalNormalized(this.Purity.ValueText) ?? 0;
                // Like concentration and molar mass, purity is created with a precision taken
                // from the text, so "99.50" and "99.5" compare as different values here.
                var newPurityPrecision = NumberHelper.GetPrecision(this.Purity.ValueText);
                this._newPurity = ValueWithPrecision.Create(newPurityValue, newPurityPrecision);

                // The static Equals also handles null old values. Example: when only molar mass
                // changed, the conjunction is false and the method returns true.
                var result = !(
                    Equals(oldTargetConcentration, this._newTargetConcentration) &&
                    Equals(oldMolarMass, this._newMolarMass) &&
                    Equals(oldPurity, this._newPurity));

                return result;
            };
        }

        /// <summary>
        /// Only flask volume, purity, target concentration and molar mass are relabelled. The flask
        /// volume label also receives the method's FlaskVolume as a translation argument.
        /// </summary>
        protected override void OnUpdateAllParameterLabelTexts()
        {
            var method = (ISimpleFormulationMethod)this.CurrentMethod;

            this.FlaskVolume.UpdateLabelText(this.Localization.Translate("{TaskWorkScreenParametersFlaskVolume}", method.FlaskVolume));
            this.Purity.UpdateLabelText(this.Localization.Translate("{TaskWorkScreenParametersPurity}"));
            this.TargetConcentration.UpdateLabelText(this.Localization.Translate("{TaskWorkScreenParametersTargetConcentration}"));
            this.MolarMass.UpdateLabelText(this.Localization.Translate("{TaskWorkScreenParametersMolarMass}"));
        }

        /// <summary>
        /// Sets the state of the task-level parameters from the method's flags and the global task
        /// state.
        /// </summary>
        protected override void OnUpdateCurrentTaskParameterStates(ParameterState globalTaskParameterState)
        {
            var method = (ISimpleFormulationMethod)this.CurrentMethod;
            bool anyItemHasResult;

            using (new LockScope(ServiceLock.Instance))
            {
                // Once any item in the task has a weighing result, flask volume and reference
                // weight become NotEditable whatever the global state is.
                anyItemHasResult = this.WeighingTaskApplicationFacade.CurrentTask.Items.OfType<IWeighingResultItem>().Any(item => item.HasResult);

                var parameterState = anyItemHasResult ? ParameterState.NotEditable : globalTaskParameterState;

                // A parameter that is not mandatory is hidden with NotAvailable instead of being
                // shown read-only.
                if (method.IsFlaskVolumeMandatory)
                {
                    this.FlaskVolume.UpdateState(parameterState);
                }
                else
                {
                    this.FlaskVolume.UpdateState(ParameterState.NotAvailable);
                }

                if (method.IsReferenceWeightMandatory)
                {
                    this.ReferenceWeight.UpdateState(parameterState);
                }
                else
                {
                    this.ReferenceWeight.UpdateState(ParameterState.NotAvailable);
                }
            }

            // The date states read only the method, so they are set outside the lock. They ignore
            // whether items have results.
            if (method.ProductionDateMode != PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.ProductionMode.Off)
            {
                // Only the Today production mode follows the global state. Every other mode except
                // Off shows the date as NotEditable.
                this.ProductionDate.UpdateState(method.ProductionDateMode == PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.ProductionMode.Today ? globalTaskParameterState : ParameterState.NotEditable);
            }
            else
            {
                this.ProductionDate.UpdateState(ParameterState.NotAvailable);
            }

            if (method.ExpiryDateMode != PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.ExpiryMode.Off)
            {
                // Only the Days expiry mode follows the global state. Every other mode except Off
                // shows the date as NotEditable.
                this.ExpiryDate.UpdateState(method.ExpiryDateMode == PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.ExpiryMode.Days ? globalTaskParameterState : ParameterState.NotEditable);
            }
            else
            {
                this.ExpiryDate.UpdateState(ParameterState.NotAvailable);
            }
        }

        /// <summary>
        /// Each item parameter follows the global item state when the method makes it mandatory,
        /// and is hidden otherwise.
        /// </summary>
        protected override void OnUpdateCurrentItemParameterStates(ParameterState globalItemParameterState)
        {
            var method = (ISimpleFormulationMethod)this.CurrentMethod;

            this.TargetConcentration.UpdateState(method.IsTargetConcentrationMandatory ? globalItemParameterState : ParameterState.NotAvailable);
            this.MolarMass.UpdateState(method.IsMolarMassMandatory ? globalItemParameterState : ParameterState.NotAvailable);
            this.Purity.UpdateState(method.IsPurityMandatory ? globalItemParameterState : ParameterState.NotAvailable);
        }

        /// <summary>
        /// Loads the current task's values into the parameter texts and date fields, then rebuilds
        /// the unit list.
        /// </summary>
        protected override void OnUpdateCurrentTaskParameterValues()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var task = (ISimpleFormulationTask)this.WeighingTaskApplicationFacade.CurrentTask;
                this.FlaskVolume.ValueText = NumberHelper.ToString(task.FlaskVolume);
                // With no stored reference weight, the previous text and suffix are left as they
                // were.
                if (task.ReferenceWeight != null)
                {
                    this.ReferenceWeight.UpdateSuffixText(WeightUnitStringMapper.GetStringValue(task.ReferenceWeight.Unit));
                    this.ReferenceWeight.ValueText = NumberHelper.ToString((decimal?)task.ReferenceWeight.Value);
                }
                // Each date field is refreshed together with its text, so a later OnSaveToTask
                // writes back the loaded date unless the picker replaced it.
                this._expiryDate = task.ExpiryDate;
                this.ExpiryDate.ValueText = this._expiryDate.HasValue ? this._expiryDate.Value.ToDateString() : string.Empty;
                this._productionDate = task.ProductionDate;
                this.ProductionDate.ValueText = this._productionDate.HasValue ? this._productionDate.Value.ToDateString() : string.Empty;
            };

            // The units are rebuilt after the suffix is set. The notification then makes the
            // selector read the index again from the new list and suffix.
            this.UpdateAvailableUnits();
            this.OnPropertyChanged("SelectedReferenceWeightUnitIndex");
        }

        /// <summary>
        /// Loads the current item's values into the item parameter texts under the service lock.
        /// </summary>
        protected override void OnUpdateCurrentItemParameterValues()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                var item = (ISimpleFormulationItem)this.WeighingTaskApplicationFacade.CurrentItem;

                // The cast to decimal? selects the nullable overload of NumberHelper.ToString.
                this.TargetConcentration.ValueText = NumberHelper.ToString((decimal?)item.TargetConcentration.Value);
                var method = (ISimpleFormulationMethod)this.CurrentMethod;
                // The concentration suffix is refreshed on each load from the method's
                // concentration unit.
                this.TargetConcentration.UpdateSuffixText(MethodsValueTranslator.Translate(method.ConcentrationUnit));
                this.MolarMass.ValueText = NumberHelper.ToString((decimal?)item.MolarMass.Value);
                this.Purity.ValueText = NumberHelper.ToString((decimal?)item.Purity.Value);
            };
        }

        /// <summary>
        /// More parameters exist when any of the listed secondary parameters is shown, or when the
        /// shown important parameters exceed the visible maximum. Example: 4 important shown with a
        /// maximum of 3 gives true.
        /// </summary>
        protected override bool OnEvaluateAreMoreParametersAvailable()
        {
            var alwaysShownParameters = new List<TaskParameterViewModel>
            {
                this.ResultId2,
                this.TaskId2,
                this.FlaskVolume,
                this.ReferenceWeight,
                this.ProductionDate,
                this.ExpiryDate,
            };

            var anyParameterShown = alwaysShownParameters.Any(parameter => parameter.IsShown);
            var maxVisibleTaskParameterCount = this.EvaluateMaxVisibleTaskParameterCount();

            var result = anyParameterShown ||
                this.ImportantTaskParametersCount > maxVisibleTaskParameterCount;

            return result;
        }

        /// <summary>
        /// On a small display the important count equals the number of shown parameters among the
        /// five listed in ImportantTaskParametersCount.
        /// </summary>
        protected override int OnEvaluateImportantParametersCountForSmallDisplay()
        {
            return this.ImportantTaskParametersCount;
        }

        /// <summary>
        /// Counts how many of the five listed parameters are shown, so the result is between 0 and
        /// 5.
        /// </summary>
        private int ImportantTaskParametersCount
        {
            get
            {
                var taskParameterViewModels = new List<TaskParameterViewModel>()
                {
                    this.ResultId1,
                    this.TaskId1,
                    this.TargetConcentration,
                    this.MolarMass,
                    this.Purity,
                };

                var result = taskParameterViewModels.Count(parameter => parameter.IsShown);

                return result;
            }
        }

        /// <summary>
        /// Besides returning the three item parameters in a fixed order, each call also sets their
        /// suffixes and switches them to the value-with-suffix template.
        /// </summary>
        protected override System.Collections.ObjectModel.Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters()
        {
            this.MolarMass.UpdateSuffixText(this.Localization.Translate("{TaskWorkScreenParametersMolarMassSuffix}"));
            this.Purity.UpdateSuffixText(this.Localization.Translate("{TaskWorkScreenParametersPuritySuffix}"));
            this.TargetConcentration.UpdateDataTemplate(TaskParameterType.ValueWithSuffix);
            this.Purity.UpdateDataTemplate(TaskParameterType.ValueWithSuffix);
            this.MolarMass.UpdateDataTemplate(TaskParameterType.ValueWithSuffix);

            return new System.Collections.ObjectModel.Collection<TaskParameterViewModel>
            {
                this.TargetConcentration,
                this.MolarMass,
                this.Purity,
            };
        }

        /// <summary>
        /// Opens a date picker seeded with the task's stored production date, the current culture
        /// and a translated title. The outcome is handled in DatePickerOnProductionDatePicked.
        /// </summary>
        private void HandleProductionDateCommand()
        {
            DateTime? currentValue;

            using (new LockScope(ServiceLock.Instance))
            {
                var task = (ISimpleFormulationTask)this.WeighingTaskApplicationFacade.CurrentTask;
                currentValue = task.ProductionDate;
            }

            ServiceLocator.Default.GetInstance<IPickerService>().ShowDatePicker(currentValue, ServiceLocator.Default.GetInstance<ILocalizationManager>().Culture, this.Localization.Translate("{TaskWorkScreenParametersProductionDate}"), this.DatePickerOnProductionDatePicked);
        }

        /// <summary>
        /// Only an accepted pick with a value updates the field and the text and calls Save. A
        /// cancelled or empty pick changes nothing. Both branches return true.
        /// </summary>
        private bool DatePickerOnProductionDatePicked(DateTime? picked, bool isInputAccepted)
        {
            if (isInputAccepted && picked.HasValue)
            {
                this._productionDate = picked.Value;
                this.ProductionDate.ValueText = this._productionDate.Value.ToDateString();

                this.Save();

                return true;
            }

            return true;
        }

        /// <summary>
        /// Opens a date picker seeded with the task's stored expiry date. The outcome is handled in
        /// DatePickerOnExpiryDatePicked.
        /// </summary>
        private void HandleExpiryDateCommand()
        {
            DateTime? currentValue;

            using (new LockScope(ServiceLock.Instance))
            {
                var task = (ISimpleFormulationTask)this.WeighingTaskApplicationFacade.CurrentTask;
                currentValue = task.ExpiryDate;
            }

            ServiceLocator.Default.GetInstance<IPickerService>().ShowDatePicker(currentValue, ServiceLocator.Default.GetInstance<ILocalizationManager>().Culture, this.Localization.Translate("{TaskWorkScreenParametersExpiryDate}"), this.DatePickerOnExpiryDatePicked);
        }

        /// <summary>
        /// Only an accepted pick with a value updates the field and the text and calls Save. A
        /// cancelled or empty pick changes nothing. Both branches return true.
        /// </summary>
        private bool DatePickerOnExpiryDatePicked(DateTime? picked, bool isInputAccepted)
        {
            if (isInputAccepted && picked.HasValue)
            {
                this._expiryDate = picked.Value;
                this.ExpiryDate.ValueText = this._expiryDate.Value.ToDateString();

                this.Save();

                return true;
            }

            return true;
        }

        /// <summary>
        /// After the first call, the same collection instance is cleared and refilled, so bindings
        /// to it keep working.
        /// </summary>
        private void UpdateAvailableUnits()
        {
            if (this.AvailableReferenceWeightUnits == null)
            {
                this.AvailableReferenceWeightUnits = new ObservableCollection<GridSelectorItemViewModel>();
            }
            else
            {
                this.AvailableReferenceWeightUnits.Clear();
            }

            IList<WeightUnit> availableUnits;
            using (new LockScope(ServiceLock.Instance))
            {
                // The units are copied to a list inside the lock, sorted with WeightUnit's default
                // comparer. The GUI items are then built after the lock is released.
                availableUnits = this.WeighingTaskApplicationFacade.CurrentTask.AvailableDisplayUnits.OrderBy(unit => unit).ToList();
            }

            foreach (var availableUnit in availableUnits)
            {
                var gridItem = new GridSelectorItemViewModel
                {
                    ItemContent = WeightUnitStringMapper.GetStringValue(availableUnit),
                    IsEnabled = true
                };

                this.AvailableReferenceWeightUnits.Add(gridItem);
            }
        }

        /// <summary>
        /// The base resources are released first, then each nested parameter view model. The unit
        /// list is checked for null because it is only created once task values have been loaded.
        /// </summary>
        protected override void ReleaseResources()
        {
            base.ReleaseResources();

            this.TargetConcentration.Dispose();
            this.MolarMass.Dispose();
            this.Purity.Dispose();
            this.FlaskVolume.Dispose();
            this.ReferenceWeight.Dispose();
            this.ProductionDate.Dispose();
            this.ExpiryDate.Dispose();
            if (this.AvailableReferenceWeightUnits != null)
            {
                this.AvailableReferenceWeightUnits.Clear();
                this.AvailableReferenceWeightUnits.Dispose();
                this.AvailableReferenceWeightUnits = null;
            }
        }
    }
}
