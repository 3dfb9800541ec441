/*
 * Holds one weight entry for a view as a value string plus a unit picked from a list, and keeps it
 * in step with an outer model. Model-to-view changes come in through the Weight setter and are
 * only stored. Typed text goes through WeightValue, which checks it with the validity callback,
 * parses value and precision, asks the optional can-update callback and then pushes the result out
 * through the optional update callback. Picking a unit through SelectedWeightUnitIndex rebuilds
 * the weight with the new unit but pushes nothing out. A sentinel weight with an unknown unit
 * stands for no value, so the stored weight is never null, and property notifications stop once
 * the object is disposed.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui
{
    public class WeightInputViewModel : NotifyPropertyChangedBase, IWeightInputViewModel
    {
        #region fields

        private static readonly ITypeDescriptor<WeightInputViewModel> TypeDescriptor = GetTypeDescriptor<WeightInputViewModel>();
        /// <summary>
        /// Sentinel for no value: decimal.MinValue with an unknown unit. IsWeightSet and
        /// IsValidWeight test both the reference and the value, so a weight built from
        /// EmptyWeight.Value with another unit, as InitInputViewModel builds it, still counts as
        /// not set.
        /// </summary>
        private static readonly Weight EmptyWeight = Weight.Create(decimal.MinValue, WeightUnit.Unknown);
        /// <summary>
        /// Checked by FirePropertyChanged so no notification leaves after Dispose, including the
        /// one raised while ReleaseResources clears AvailableUnits.
        /// </summary>
        private volatile bool _disposed = false;
        /// <summary>
        /// The update and can-update callbacks stay null when a shorter constructor is used;
        /// SetValidatedWeight and UpdateExternalModel then skip them.
        /// </summary>
        private readonly Action<Weight> _updateModel = null;
        private readonly Func<string, WeightUnit, bool> _checkIsWeightValid = null;
        private readonly Func<Weight, bool> _canUpdateModel = null;

        private Weight _weight = EmptyWeight;
        private ObservableCollection<GridSelectorItemViewModel> _availableUnits = null;

        private IWeightUnitStringConverter _weightUnitStringConverter = null;

        #endregion

        /// <summary>
        /// Registers the properties the view binds by name; only WeightValue and
        /// SelectedWeightUnitIndex get setters, so these are the two the view can write, while
        /// Weight is set from code and is not mapped.
        /// </summary>
        static WeightInputViewModel()
        {
            // mapping of properties
            TypeDescriptor.MapProperty<ObservableCollection<GridSelectorItemViewModel>>("AvailableUnits", vm => vm.AvailableUnits);
            TypeDescriptor.MapProperty<bool>("IsWeightSet", vm => vm.IsWeightSet);
            TypeDescriptor.MapProperty<string>("WeightUnitSuffix", vm => vm.WeightUnitSuffix);
            TypeDescriptor.MapProperty<WeightUnit>("WeightUnit", vm => vm.WeightUnit);
            TypeDescriptor.MapProperty<string>("WeightValue", vm => vm.WeightValue, (vm, value) => { vm.WeightValue = value; });
            TypeDescriptor.MapProperty<int>("SelectedWeightUnitIndex", vm => vm.SelectedWeightUnitIndex, (vm, value) => { vm.SelectedWeightUnitIndex = value; });
        }

        #region constructors

        /// <summary>
        /// The three constructors chain, each adding one required callback; every argument passed
        /// is checked for null, and the callbacks a shorter overload lacks simply stay unset.
        /// </summary>
        public WeightInputViewModel(
            Func<string, WeightUnit, bool> checkIsWeightValid,
            IWeightUnitStringConverter weightUnitStringConverter)
            : base(TypeDescriptor)
        {
            _checkIsWeightValid = ParameterHelper.ThrowIfNull(checkIsWeightValid, "checkIsWeightValid");
            _weightUnitStringConverter = ParameterHelper.ThrowIfNull(weightUnitStringConverter, "weightUnitStringConverter");
        }

        public WeightInputViewModel(
            Func<string, WeightUnit, bool> checkIsWeightValid,
            Action<Weight> updateModel,
            IWeightUnitStringConverter weightUnitStringConverter)
            : this(checkIsWeightValid, weightUnitStringConverter)
        {
            _updateModel = ParameterHelper.ThrowIfNull(updateModel, "updateModel");
        }

        public WeightInputViewModel(
            Func<string, WeightUnit, bool> checkIsWeightValid,
            Func<Weight, bool> canUpdateModel,
            Action<Weight> updateModel,
            IWeightUnitStringConverter weightUnitStringConverter)
            : this(checkIsWeightValid, updateModel, weightUnitStringConverter)
        {
            _canUpdateModel = ParameterHelper.ThrowIfNull(canUpdateModel, "canUpdateModel");
        }
        #endregion


        /// <summary>
        /// Swaps the converter and reapplies its initial custom unit definition to the current
        /// value, precision and unit, without calling the update callback.
        /// </summary>
        public void SetWeightUnitStringConverter(IWeightUnitStringConverter weightUnitStringConverter)
        {
            _weightUnitStringConverter = weightUnitStringConverter;

            var customUnitDefinition = _weightUnitStringConverter.InitialCustomUnitDefinition;

            var weight = Weight.Create(_weight.Value, _weight.Precision, _weight.Unit, customUnitDefinition);

            SetWeight(weight);

            FirePropertyChanged("Weight");
        }

        /// <summary>
        /// Clears the value but keeps the given unit, so IsWeightSet becomes false while
        /// WeightValue can now be typed, since its setter rejects an unknown unit. WeightValue and
        /// IsWeightSet are not re-announced here.
        /// </summary>
        public void InitInputViewModel(WeightUnit unit)
        {
            var customUnitDefinition = _weightUnitStringConverter.InitialCustomUnitDefinition;

            var weight = Weight.Create(EmptyWeight.Value, EmptyWeight.Precision, unit, customUnitDefinition);

            SetWeight(weight);

            FirePropertyChanged("Weight");
            FirePropertyChanged("WeightUnit");
            FirePropertyChanged("WeightUnitSuffix");
            FirePropertyChanged("SelectedWeightUnitIndex");
        }

        #region properties

        /// <summary>
        /// True only when the stored weight is neither the sentinel nor carries the sentinel value;
        /// e.g. right after InitInputViewModel(unit) the unit is known but this is still false.
        /// </summary>
        public bool IsWeightSet
        {
            get
            {
                return _weight != EmptyWeight && _weight.Value != EmptyWeight.Value;
            }
        }

        /// <summary>
        /// Reading gives null while nothing is set. Writing is the model-to-view path: it stores
        /// the weight without asking the can-update callback or calling the update callback, so a
        /// push from the model never loops back to it. Null clears to the sentinel.
        /// </summary>
        public Weight Weight
        {
            get
            {
                return IsWeightSet ? _weight : null;
            }

            set
            {
                // IsEqual treats null as equal to an already empty weight, so clearing an empty
                // view model raises nothing.
                if (IsEqual(_weight, value))
                {
                    return;
                }

                // Captured before the change so IsWeightSet is raised only when it actually flips.
                bool isWeightSetPreviusly = IsWeightSet;

                SetValidatedWeight(value, true);

                if (IsWeightSet != isWeightSetPreviusly)
                {
                    FirePropertyChanged("IsWeightSet");
                }

                FirePropertyChanged("Weight");
                FirePropertyChanged("WeightValue");
                FirePropertyChanged("WeightUnit");
                FirePropertyChanged("WeightUnitSuffix");
                FirePropertyChanged("SelectedWeightUnitIndex");
            }
        }

        public string WeightValue
        {
            get
            {
                return GetStringValueOfWeight(_weight);
            }

            set
            {
                // A value can't be stored without a unit, so typing before a unit is chosen
                // throws.
                if (WeightUnit == WeightUnit.Unknown)
                {
                    throw new ArgumentNullException("value", "Can not set value if unit is not set");
                }

                // Rejected text is never stored; the re-notification is queued on the dispatcher
                // so it is raised after this setter returns, and the view then reads back the
                // previous formatted value.
                if (!_checkIsWeightValid(value, WeightUnit))
                {
                    // revert back (invalid change coming from xaml)
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            // The queued action may run after Dispose, hence this check.
                            if (!IsDisposed)
                            {
                                FirePropertyChanged("WeightValue");
                            }
                        }));
                    return;
                }

                SetValidatedWeightValue(value);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<GridSelectorItemViewModel> AvailableUnits
        {
            get
            {
                return _availableUnits;
            }

            set
            {
                // Replacing the list can move the current unit's position in it, so the index is
                // re-announced.
                if (!ReferenceEquals(_availableUnits, value))
                {
                    _availableUnits = value;
                    FirePropertyChanged("SelectedWeightUnitIndex");
                }
            }
        }

        /// <summary>
        /// Re-announces the derived index and suffix without touching the weight.
        /// </summary>
        public void RefreshSelectedWeightUnitIndex()
        {
            FirePropertyChanged("SelectedWeightUnitIndex");
            FirePropertyChanged("WeightUnitSuffix");
        }

        public int SelectedWeightUnitIndex
        {
            get
            {
                // The index comes from matching the unit's display text against each item's
                // ItemContent, so items must carry the same strings WeightUnitStringMapper
                // produces; with no match FirstOrDefault gives null and that is what is looked up.
                var unit = WeightUnitSuffix;

                var index = _weight.Unit == WeightUnit.Unknown || AvailableUnits == null
                    ? -1
                    : AvailableUnits.IndexOf(AvailableUnits.FirstOrDefault(vm => unit.Equals(vm.ItemContent)));

                return index;
            }

            set
            {
                // Negative values, such as the -1 the getter reports for no selection, are ignored
                // rather than clearing the unit.
                if (value < 0)
                {
                    return;
                }

                // ItemContent is cast straight to string and handed to the converter, so items
                // must hold strings.
                var weightUnit = (string)AvailableUnits[value].ItemContent;

                SetWeightUnitWithoutModelUpdate(weightUnit);
            }
        }

        public WeightUnit WeightUnit
        {
            get
            {
                return _weight.Unit;
            }
        }

        public string WeightUnitSuffix
        {
            get
            {
                return WeightUnitStringMapper.GetStringValue(_weight.Unit, _weight.CustomUnit);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Changes only the unit of the current value and notifies the view; neither callback is
        /// used, so the outer model keeps its old weight until a value is next typed.
        /// </summary>
        private void SetWeightUnitWithoutModelUpdate(string weighUnit)
        {
            var weighUnitSuffix = WeightUnitStringMapper.GetStringValue(_weight.Unit, _weight.CustomUnit);

            if (weighUnit == weighUnitSuffix)
            {
                return;
            }

            var weightUnit = _weightUnitStringConverter.ConvertToWeightUnit(weighUnit);
            var customUnitDefinition = _weightUnitStringConverter.ConvertToCustomUnitDefinition(weighUnit);

            // && binds tighter than ||, so this returns when both are the same standard unit with
            // no custom definitions, or both are custom units with the same name.
            if (weightUnit == _weight.Unit
                &&
                customUnitDefinition == null
                    &&
                    _weight.CustomUnit == null
                        ||
                        weightUnit == WeightUnit.Custom
                        &&
                        _weight.Unit == WeightUnit.Custom
                        &&
                        customUnitDefinition.Name == _weight.CustomUnit.Name)
            {
                return;
            }

            // Value and precision carry over unchanged; no conversion between units takes place.
            var weight = Weight.Create(_weight.Value, _weight.Precision, weightUnit, customUnitDefinition);

            SetWeight(weight);

            FirePropertyChanged("Weight");
            FirePropertyChanged("WeightUnit");
            FirePropertyChanged("WeightUnitSuffix");
            FirePropertyChanged("SelectedWeightUnitIndex");
        }

        /// <summary>
        /// View-to-model path for text that already passed the validity callback.
        /// </summary>
        private void SetValidatedWeightValue(string weightValueAsString)
        {
            bool isWeightSetPreviusly = IsWeightSet;

            var weightValueNormalized = WeightHelper.GetWeightValueNormalized(weightValueAsString);
            var weightPrecision = WeightHelper.GetWeightPrecision(weightValueAsString);
            // Caps precision at 28, the largest scale a decimal supports; e.g. 30 digits after the
            // point become precision 28.
            weightPrecision = weightPrecision != null && weightPrecision > 28 ? (byte?)28 : weightPrecision;

            Weight weight = null;

            // Text that doesn't normalize to a number, such as an emptied field, keeps unit and
            // custom unit but returns to the sentinel value, so IsWeightSet turns false and the
            // update callback later gets null.
            if (weightValueNormalized == null)
            {
                weight = Weight.Create(EmptyWeight.Value, EmptyWeight.Precision, _weight.Unit, _weight.CustomUnit);
            }
            else
            {
                weight = Weight.Create(weightValueNormalized, (int?)weightPrecision, _weight.Unit, _weight.CustomUnit);
            }

            // If the can-update callback refuses, the stored weight stays as it was, yet Weight
            // and WeightValue are still raised below so the view shows the old value again.
            SetValidatedWeight(weight, false);

            if (IsWeightSet != isWeightSetPreviusly)
            {
                FirePropertyChanged("IsWeightSet");
            }

            FirePropertyChanged("Weight");
            FirePropertyChanged("WeightValue");
        }


        /// <summary>
        /// true only stores; false first asks the can-update callback and then pushes the stored
        /// weight out.
        /// </summary>
        private void SetValidatedWeight(Weight weight, bool updateFromModel)
        {
            if (updateFromModel)
            {
                // model -> vm
                SetWeight(weight);
                return;
            }

            // vm -> model
            if (_canUpdateModel != null && !_canUpdateModel(weight))
            {
                return;
            }

            SetWeight(weight);

            UpdateExternalModel();
        }

        /// <summary>
        /// Maps null to the sentinel so the field is never null; the getters rely on that.
        /// </summary>
        private void SetWeight(Weight weight)
        {
            if (weight == null)
            {
                _weight = EmptyWeight;
                return;
            }

            _weight = weight;
        }

        private static string GetStringValueOfWeight(Weight weight)
        {
            return IsValidWeight(weight) ? WeightHelper.GetFormattedWeight(weight.Value, weight.Precision) : string.Empty;
        }

        private static bool IsValidWeight(Weight weight)
        {
            return weight != null && weight != EmptyWeight && weight.Value != EmptyWeight.Value;
        }

        /// <summary>
        /// Trace: if the two compare equal, true. Otherwise, when the first is valid or the second
        /// is non-null, the result is true only if the first is null and the second is not valid;
        /// with the first invalid and the second null, true. As the field is never null, a
        /// differing non-null weight always counts as a change.
        /// </summary>
        private static bool IsEqual(Weight weightOne, Weight weightTwo)
        {
            if (weightOne != weightTwo
                && (IsValidWeight(weightOne) || weightTwo != null))
            {
                return weightOne == null && !IsValidWeight(weightTwo);
            }

            return true;
        }

        private void UpdateExternalModel()
        {
            // Sends null, not the sentinel, when nothing is set.
            var weight = IsWeightSet ? _weight : null;

            if (_updateModel != null)
            {
                _updateModel(weight);
            }
        }

        /// <summary>
        /// Every notification of this class passes through here so that none is raised after
        /// Dispose.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            if (_disposed)
            {
                return;
            }

            OnPropertyChanged(propertyName);
        }

        #endregion

        #region IDispose
        /// <summary>
        /// _disposed is set before ReleaseResources so the notification from clearing
        /// AvailableUnits is suppressed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    _disposed = true;
                    ReleaseResources();
                }
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            AvailableUnits = null;
        }
        #endregion
    }
}
