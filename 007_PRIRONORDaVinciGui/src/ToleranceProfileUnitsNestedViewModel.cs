/*
 * Presents the weight units of one tolerance profile as a list in which each unit can be allowed
 * or denied, and writes the choice back to the profile's AllowedUnits. Only units that both the
 * balance's loadcell settings and ToleranceProfile.PossibleUnits offer are listed, and each starts
 * allowed if the profile already allows it. Every unit view-model is subscribed to, and denying a
 * unit is checked at once: it is undone with a message box when no non-custom unit would remain or
 * when existing methods still need it. Reloads and event handling run on the dispatcher captured
 * at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    public class ToleranceProfileUnitsNestedViewModel : NestedSettingsViewModelBase
    {
        private static readonly ITypeDescriptor<ToleranceProfileUnitsNestedViewModel> TypeDescriptor =
            GetTypeDescriptor<ToleranceProfileUnitsNestedViewModel>();

        /// <summary>
        /// Taken from the current application at construction; ReloadAll and the unit handler
        /// re-post themselves to it when called from another thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Set once resources are released, so a second Dispose call does nothing.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Null after ReleaseResources, after which ReloadAll throws.
        /// </summary>
        private IToleranceProfile _toleranceProfile;
        private ObservableCollection<ToleranceProfileUnitViewModel> _units;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ToleranceProfileUnitsNestedViewModel()
        {
            TypeDescriptor.MapProperty("Units", model => model.Units);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ToleranceProfileUnitsNestedViewModel(IToleranceProfile toleranceProfile, INavigationRoot navigationRoot)
            : base(TypeDescriptor, navigationRoot)
        {
            // Rejects a null profile before any state is set.
            ParameterHelper.ThrowIfNull(toleranceProfile, nameof(toleranceProfile));

            _dispatcher = Application.Current.Dispatcher;

            _toleranceProfile = toleranceProfile;

            _units = new ObservableCollection<ToleranceProfileUnitViewModel>();

            // When the constructor runs off the dispatcher thread this only queues the load, so
            // Units can still be empty right after construction.
            ReloadAll();
        }

        public IEnumerable<ToleranceProfileUnitViewModel> Units => _units;
        /// <summary>
        /// True whenever the profile's minimum weigh type is anything but None; recomputed on each
        /// reload.
        /// </summary>
        public bool IsReadOnly { get; private set; }

        protected override void ApplyChanges()
        {
            // Starts from the profile's current list so that units not shown here, because the
            // balance does not offer them, are kept untouched.
            var oldItems = _toleranceProfile.AllowedUnits.ToList();
            var allowedItems = new List<WeightUnit>();
            var deniedItems = new List<WeightUnit>();

            foreach (var model in _units)
            {
                if (model.IsAllowed)
                {
                    allowedItems.Add(model.Unit);
                }
                else
                {
                    deniedItems.Add(model.Unit);
                }
            }

            // Example: old [g, kg, ct], with g allowed, kg denied and mg allowed in the list:
            // removing denied units gives [g, ct], then adding allowed units not yet present gives
            // [g, ct, mg].
            oldItems.RemoveAll(deniedItems.Contains);
            oldItems.AddRange(allowedItems.Where(u => !oldItems.Contains(u)));
            _toleranceProfile.AllowedUnits = oldItems;
        }

        protected override void Reload()
        {
            ReloadAll();
        }

        private void ReloadAll()
        {
            // Off the dispatcher thread the whole reload is posted asynchronously and this call
            // returns at once.
            if (_dispatcher.CheckAccess())
            {
                if (_toleranceProfile == null)
                {
                    throw new InvalidOperationException("ToleranceProfile must be set first");
                }

                IsReadOnly = !(_toleranceProfile.MinWeigh.MinWeighType == MinWeighType.None);

                ReloadUnitViewModels();

                // A null property name announces that every property may have changed, so bindings
                // refresh IsReadOnly and Units together.
                OnPropertyChanged(null);
            }
            else
            {
                _dispatcher.BeginInvoke(ReloadAll);
            }
        }

        private void ReloadUnitViewModels()
        {
            // Handlers are detached first so the discarded view-models no longer call back into
            // this instance.
            foreach (var model in _units)
            {
                model.PropertyChanged -= ToleranceProfileUnitViewModelOnPropertyChanged;
            }

            _units.Clear(true);

            var loadcellSettings = Base.Ioc.ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            // The possible units of the ToleranceProfile must be available on the balance as well.
            foreach (var unit in loadcellSettings.AvailableDisplayUnits.Intersect<WeightUnit>(ToleranceProfile.PossibleUnits))
            {
                // Intersect keeps the order of the balance's display units and drops duplicates;
                // each entry starts allowed only if the profile already lists it.
                var newModel = new ToleranceProfileUnitViewModel(unit, _toleranceProfile.AllowedUnits.Contains(unit));
                _units.Add(newModel);
                // Subscribing only after construction means the initial IsAllowed value never
                // reaches the handler.
                newModel.PropertyChanged += ToleranceProfileUnitViewModelOnPropertyChanged;
            }
        }

        private void ToleranceProfileUnitViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Events raised off the dispatcher thread are re-posted with the same sender and
            // arguments.
            if (_dispatcher.CheckAccess())
            {
                if (!(sender is ToleranceProfileUnitViewModel vm))
                {
                    throw new InvalidOperationException("Instance of type ToleranceProfileUnitViewModel is expected");
                }

                // Only IsAllowed changes are handled, and none raised while the unit's
                // ResetOfIsAllowedRunning flag is set.
                if (eventArgs.PropertyName != nameof(ToleranceProfileUnitViewModel.IsAllowed) || vm.ResetOfIsAllowedRunning)
                {
                    return;
                }

                // Allowing a unit cannot break either rule below, so it only marks the page as
                // changed.
                if (vm.IsAllowed)
                {
                    HasChanges = true;
                    return;
                }

                var showMessageAndReset = false;

                // Both checks see the unit already denied; the method check runs only if the first
                // check passes, so at most one message box appears.
                if (!CheckAtLeastOneNonCustomUnitAllowed())
                {
                    showMessageAndReset = true;
                    Base.Ioc.ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(LocalizationHelper.Translate("{SystemSettingsToleranceProfileUnitsViewLastAllowedUnitMessageBoxTitle}"), MessageBoxIcon.Critical, null, new[] { Workaction.Close }, LocalizationHelper.Translate("{SystemSettingsToleranceProfileUnitsViewLastAllowedUnitMessageBoxMessage}"), null);
                }
                else if (!CheckAllStillUsedUnitsAllowed(out var incompatibleMethods))
                {
                    showMessageAndReset = true;
                    // Method names are translated and sorted alphabetically, then each is shown as
                    // an emphasized line under the message.
                    var incompatibleMethodNames = incompatibleMethods.Select(m => LocalizationHelper.Translate(m)).OrderBy(m => m).ToList();
                    var message = LocalizationHelper.Translate("{SystemSettingsToleranceProfileUnitsViewUsedUnitMessageBoxMessage}");
                    var textAreaList = new List<TextArea> { new TextArea(new TextElement(message, 3, TextStyle.Normal)) };
                    textAreaList.AddRange(incompatibleMethodNames.Select(name => new TextArea(new TextElement(name, 1, TextStyle.Emphasize))));

                    Base.Ioc.ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowSmallMessageBox(LocalizationHelper.Translate("{SystemSettingsToleranceProfileUnitsViewUsedUnitMessageBoxTitle}"), MessageBoxIcon.Critical, null, new[] { Workaction.Close }, textAreaList, null);
                }

                if (showMessageAndReset)
                {
                    // The denial is undone and Units is re-announced so the view shows the unit
                    // allowed again; HasChanges is left as it was.
                    vm.ResetIsAllowed();
                    OnPropertyChanged(nameof(Units));
                }
                else
                {
                    HasChanges = true;
                }
            }
            else
            {
                _dispatcher.BeginInvoke(() => ToleranceProfileUnitViewModelOnPropertyChanged(sender, eventArgs));
            }
        }

        private bool CheckAtLeastOneNonCustomUnitAllowed()
        {
            // Custom and Custom2 do not count: with only g and Custom allowed, denying g leaves a
            // count of 0 and the denial is refused.
            return _units.Count(u => u.IsAllowed && (u.Unit != WeightUnit.Custom && u.Unit != WeightUnit.Custom2)) > 0;
        }

        private bool CheckAllStillUsedUnitsAllowed(out List<string> incompatibleMethods)
        {
            // A new profile skips the method check and reports an empty list.
            if (_toleranceProfile.IsNew)
            {
                incompatibleMethods = new List<string>();
                return true;
            }

            // Passes the units currently allowed; any method name returned blocks the denial.
            incompatibleMethods = MethodsValidation.GetNamesOfIncompatibleMethods(_toleranceProfile, _units.Where(u => u.IsAllowed).Select(u => u.Unit)).ToList();
            return incompatibleMethods.Count == 0;
        }

        private void ReleaseResources()
        {
            _toleranceProfile = null;

            foreach (var model in _units)
            {
                model.PropertyChanged -= ToleranceProfileUnitViewModelOnPropertyChanged;
            }

            // Handlers are detached before the collection is cleared, disposed and dropped.
            _units.Clear(true);
            _units.Dispose();
            _units = null;
        }

        /// <summary>
        /// Dispose all objects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases only on an explicit dispose and only once; the base class is called in
            // every case.
            if (disposing && !_disposed)
            {
                ReleaseResources();

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
