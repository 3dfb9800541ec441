/*
 * Lets the user choose a tolerance profile and a display unit for the current weighing task's
 * method in a popup. On entering, it reads the global item and method parameter states under the
 * service lock, takes the method to change (an edit copy if it is Active), and fills the profile
 * list and then the unit list. Picking a profile checks the method's active units, asks for
 * confirmation when needed, and then rebuilds the units. Accept saves on a background worker and
 * leaves the popup from the dispatcher. Leaving or disposing cancels any edit still in Editing
 * state and empties both lists.
 */
using System;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Methods;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
   public class PopupToleranceProfileAndDisplayUnitSelectionViewModel : NavigatableViewModel
   {
      /// <summary>
      /// Built once in the static constructor and passed to the base class; it maps bindable
      /// property names to accessors, so each name must match the string given to
      /// OnPropertyChanged.
      /// </summary>
      private static readonly ITypeDescriptor<PopupToleranceProfileAndDisplayUnitSelectionViewModel> TypeDescriptor;
      private readonly IWeightUnitOrderComparerFactory _weightUnitOrderComparerFactory;
      /// <summary>
      /// Stops Dispose from releasing and disposing the collections a second time.
      /// </summary>
      private volatile bool _disposed;
      private string _selectedUnit;
      /// <summary>
      /// Set in OnEnterContext; when it is not Editable, UpdateUnits enables only the current unit.
      /// </summary>
      private ParameterState _globalItemParameterState;
      /// <summary>
      /// Set in OnEnterContext; it decides which values UpdateToleranceProfiles passes for the
      /// non-selected profile items.
      /// </summary>
      private ParameterState _globalIMethodParameterState;
      private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
      /// <summary>
      /// Null before OnEnterContext and after ReleaseResources; the selection handler checks for
      /// null so late events do nothing.
      /// </summary>
      private IWeighingMethod _editingMethod;

      static PopupToleranceProfileAndDisplayUnitSelectionViewModel()
      {
         TypeDescriptor = GetTypeDescriptor<PopupToleranceProfileAndDisplayUnitSelectionViewModel>();
         TypeDescriptor.MapProperty("AvailableToleranceProfiles", vm => vm.AvailableToleranceProfiles);
         TypeDescriptor.MapProperty("AvailableUnits", vm => vm.AvailableUnits);
         TypeDescriptor.MapProperty("SelectedUnit",
                                    vm => vm.SelectedUnit,
                                    (vm, s) => vm.SelectedUnit = s);
         TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
         TypeDescriptor.MapProperty("AcceptCommand", vm => vm.AcceptCommand);
      }

      public PopupToleranceProfileAndDisplayUnitSelectionViewModel(IContext context, INavigationRoot navigationRoot,
                                                                   IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
                                                                   IWeightUnitOrderComparerFactory weightUnitOrderComparerFactory)
         : base(TypeDescriptor, context, navigationRoot)
      {
         _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
         _weightUnitOrderComparerFactory = weightUnitOrderComparerFactory.ThrowIfNull("weightUnitOrderComparerFactory");

         CancelCommand = new RelayCommand(HandleCancelCommand);
         AcceptCommand = new RelayCommand(HandleAcceptCommand);

         AvailableToleranceProfiles = new ObservableCollection<ToleranceProfileSelectionItemViewModel>();
         AvailableUnits = new ObservableCollection<GridSelectorItemViewModel>();
      }

      public ObservableCollection<ToleranceProfileSelectionItemViewModel> AvailableToleranceProfiles { get; private set; }
      public ObservableCollection<GridSelectorItemViewModel> AvailableUnits { get; private set; }

      public string SelectedUnit
      {
         get { return _selectedUnit; }
         set
         {
            if (_selectedUnit == value)
               return;

            _selectedUnit = value;
            OnPropertyChanged("SelectedUnit");
         }
      }

      public ICommand CancelCommand { get; private set; }
      public ICommand AcceptCommand { get; private set; }

      /// <summary>
      /// UpdateToleranceProfiles compares each profile with _editingMethod, so the method must be
      /// assigned first. UpdateUnits then reads the profile the method already has. The view is
      /// shown only after the lock is released.
      /// </summary>
      public override void OnEnterContext(NavigationTicket navigationTicket)
      {
         var weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
         var weighingTaskGuiService = ServiceLocator.Default.GetInstance<IWeighingTaskGuiService>();

         using (new LockScope(ServiceLock.Instance))
         {
            _globalItemParameterState = weighingTaskGuiService.EvaluateGlobalItemParameterState();
            _globalIMethodParameterState = weighingTaskGuiService.EvaluateGlobalMethodParameterState();

            var currentWeighingTask = _weighingTaskApplicationFacade.CurrentTask;
            // Methods that are Active are put into edit mode, and that edit copy is the one
            // changed here; a method that is not Active is changed directly.
            _editingMethod = currentWeighingTask.Method.Status == MethodStatus.Active
                             ? weighingMethodService.StartEdit(currentWeighingTask.Method)
                             : currentWeighingTask.Method;

            UpdateToleranceProfiles();
            UpdateUnits();
         }

         ShowView(ViewKeys.PopupToleranceProfileAndDisplayUnitSelection, navigationTicket);
      }

      public override void OnLeaveContext(NavigationTicket navigationTicket)
      {
         ReleaseResources();
      }

      /// <summary>
      /// Only a profile item turning selected matters; deselection events, including those raised
      /// by ResetToleranceProfileSelection, return early here.
      /// </summary>
      private void OnItemViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         var vm = sender as ToleranceProfileSelectionItemViewModel;

         if (vm == null)
            return;

         if (e.PropertyName != "IsSelected" ||
             !vm.IsSelected)
            return;

         using (new LockScope(ServiceLock.Instance))
         {
            // Choosing the profile the method already has does nothing. This also stops the
            // reselect in ResetToleranceProfileSelection from prompting again.
            if (_editingMethod == null ||
               _editingMethod.ToleranceProfile == vm.ToleranceProfile)
               return;

            // An empty result means the method's active units fit the new profile. Any other text
            // becomes the warning message shown to the user.
            string result = MethodsValidation.ValidateActiveUnits(_editingMethod, vm.ToleranceProfile);

            if (string.IsNullOrEmpty(result))
            {
               SelectToleranceProfile(vm);
            }
            else
            {
               var title = LocalizationHelper.Translate("{MethodSettingsUnitInUseNewProfileTitle}");
               var msg = result;

               // The callback runs after the dialog closes, outside the outer lock scope, so it
               // takes the service lock itself. Only DestructiveYes applies the profile; any other
               // answer puts the selection back to the method's current profile.
               GlobalDialogs.WarnContinueChange(title, msg, delegate(Workaction workaction)
               {
                  if (workaction == Workaction.DestructiveYes)
                  {
                     using (new LockScope(ServiceLock.Instance))
                        SelectToleranceProfile(vm);
                  }
                  else
                  {
                     using (new LockScope(ServiceLock.Instance))
                        ResetToleranceProfileSelection();
                  }
               });
            }
         }
      }

      private void SelectToleranceProfile(ToleranceProfileSelectionItemViewModel vm)
      {
         _editingMethod.ToleranceProfile = vm.ToleranceProfile;
         UpdateUnits();
      }

      /// <summary>
      /// Clears every item, then selects the one whose profile equals the method's. If no item
      /// matches, all items stay cleared.
      /// </summary>
      private void ResetToleranceProfileSelection()
      {
         foreach (var itemViewModel in AvailableToleranceProfiles)
         {
            itemViewModel.IsSelected = false;
         }

         var toleranceProfile = _editingMethod.ToleranceProfile;

         foreach (var itemViewModel in AvailableToleranceProfiles)
         {
            if (itemViewModel.ToleranceProfile == toleranceProfile)
            {
               itemViewModel.IsSelected = true;
            }
         }
      }

      private void UpdateToleranceProfiles()
      {
         var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
         var worker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
         // Sorting by !IsDefault puts default profiles first, because false sorts before true; the
         // rest are ordered by translated name.
         var toleranceProfiles = toleranceProfileService.ToleranceProfiles
                                                        .OrderBy(tp => !tp.IsDefault)
                                                        .ThenBy(tp => tp.Name.Translate());

         bool locked = (_globalIMethodParameterState == ParameterState.Locked);
         bool editable = (_globalIMethodParameterState == ParameterState.Editable);

         foreach (var toleranceProfile in toleranceProfiles)
         {
            bool isSelected = (toleranceProfile == _editingMethod.ToleranceProfile);

            // With LftStartup set, only the profile the method already uses is listed, so the
            // profile cannot be changed.
            if (!_editingMethod.LftStartup ||
               isSelected)
            {
               // The selected item always gets true and false for these two arguments; the other
               // items follow the global method parameter state.
               var itemViewModel = new ToleranceProfileSelectionItemViewModel(toleranceProfile, worker, isSelected ? true : editable, isSelected ? false : locked); // locked items are not selectable
               // IsSelected is set before the handler is attached, so building the list raises no
               // selection handling.
               itemViewModel.IsSelected = isSelected;
               itemViewModel.PropertyChanged += OnItemViewModelPropertyChanged;
               AvailableToleranceProfiles.Add(itemViewModel);
            }
         }
      }

      private CustomUnitDefinition GetCustomUnit()
      {
         return _editingMethod.CurrentCustomUnitDefinition;
      }
      /// <summary>
      /// The current unit is parsed from SelectedUnit, or taken from the current item when
      /// SelectedUnit is empty. If the method does not offer that unit, the display unit of the
      /// first item template is used. For example, a stored unit that the new profile no longer
      /// allows falls back to that template unit.
      /// </summary>
      private void UpdateUnits()
      {
         var customUnit = GetCustomUnit();

         AvailableUnits.Clear(true);

         WeightUnit currentWeightUnit;

         if (string.IsNullOrEmpty(SelectedUnit))
         {
            using (new LockScope(ServiceLock.Instance))
            {
               currentWeightUnit = _weighingTaskApplicationFacade.CurrentItem.DisplayUnit;
            }
         }
         else
         {
            currentWeightUnit = WeightUnitStringMapper.GetWeightUnit(SelectedUnit, customUnit);
         }

         var currentTask = _weighingTaskApplicationFacade.CurrentTask;

         var availableDisplayUnits = currentTask.GetAvailableDisplayUnitsForMethod(_editingMethod).ToArray();

         if (!availableDisplayUnits.Contains(currentWeightUnit))
         {
            currentWeightUnit = _editingMethod.ItemTemplates[0].DisplayUnit;
         }

         bool isGlobalItemParameterEditable = (_globalItemParameterState == ParameterState.Editable);
         var weightUnitComparer = _weightUnitOrderComparerFactory.CreateDisplayUnitSelectionComparer(currentTask);

         // WeightUnit.Unknown is listed only when the method has a custom unit definition.
         var units = availableDisplayUnits.Where(unit => unit != WeightUnit.Unknown || customUnit != null);

         foreach (var unit in units.OrderBy(unit => unit, weightUnitComparer))
         {
            // When item parameters are not editable, only the current unit stays enabled, so the
            // user can keep it but not pick another.
            AvailableUnits.Add(new GridSelectorItemViewModel
                                  {
                                     ItemContent = WeightUnitStringMapper.GetStringValue(unit, customUnit),
                                     IsEnabled = (isGlobalItemParameterEditable || unit == currentWeightUnit)
                                  });
         }

         // The field is set to empty and the change is raised first. The setter below then always
         // sees a different value and raises again, so the view re-selects in the rebuilt list
         // even if the unit string is unchanged.
         _selectedUnit = string.Empty;
         OnPropertyChanged("SelectedUnit");
         SelectedUnit = WeightUnitStringMapper.GetStringValue(currentWeightUnit, customUnit);
      }

      private void HandleCancelCommand()
      {
         LeaveContext();
      }

      /// <summary>
      /// The method, item and unit are copied into locals under the lock. Leaving the context later
      /// nulls _editingMethod, and the worker must not depend on that field.
      /// </summary>
      private void HandleAcceptCommand()
      {
         var weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();

         using (new LockScope(ServiceLock.Instance))
         {
            var method = _editingMethod;
            var weighingItem = weighingTaskApplicationFacade.CurrentTask.CurrentItem;
            var displayUnit = WeightUnitStringMapper.GetWeightUnit(SelectedUnit, GetCustomUnit());

            var busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            Guid busyIndicator = busyIndicatorService.Show(false);

            ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker")
               .DoTask(() =>
                  {
                     // Save runs under the service lock on the worker. Hiding the busy indicator
                     // and leaving go through the dispatcher, which puts them back on the GUI
                     // thread.
                     ServiceLock.Instance.DoSafe(() => Save(method, weighingItem, displayUnit));
                     Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                           busyIndicatorService.Hide(busyIndicator);
                           LeaveContext();
                        }));
                  });
         }
      }

      /// <summary>
      /// The method is saved only if it or its children report changes. The display unit is always
      /// written to the item.
      /// </summary>
      private static void Save(IWeighingMethod method, IWeighingItem weighingItem, WeightUnit displayUnit)
      {
         var weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();

         if (method.HasRecursiveChanged)
         {
            weighingMethodService.SaveChanges(new[] {method});
         }

         weighingItem.DisplayUnit = displayUnit;
      }

      /// <summary>
      /// Both OnLeaveContext and Dispose release resources. A second ReleaseResources finds
      /// _editingMethod null and the lists empty, so only the collections are disposed here. The
      /// base Dispose is always called.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing &&
             !_disposed)
         {
            ReleaseResources();
            AvailableToleranceProfiles.Dispose();
            AvailableToleranceProfiles = null;
            AvailableUnits.Dispose();
            AvailableUnits = null;
            _disposed = true;
         }

         base.Dispose(disposing);
      }

      /// <summary>
      /// The edit is cancelled before _editingMethod is cleared. Handlers are detached before the
      /// items are cleared, so a discarded item no longer reaches this view model.
      /// </summary>
      private void ReleaseResources()
      {
         using (new LockScope(ServiceLock.Instance))
         {
            // Only a method still in Editing state is cancelled; a method in any other state that
            // was changed directly is left alone.
            if (_editingMethod != null &&
               _editingMethod.Status == MethodStatus.Editing)
            {
               ServiceLocator.Default.GetInstance<IWeighingMethodService>().CancelEdit(_editingMethod);
            }
         }
         _editingMethod = null;

         foreach (var itemViewModel in AvailableToleranceProfiles)
         {
            itemViewModel.PropertyChanged -= OnItemViewModelPropertyChanged;
         }

         AvailableToleranceProfiles.Clear(true);
         AvailableUnits.Clear(true);

         // Clearing SelectedUnit makes the next UpdateUnits start from the current item's display
         // unit instead of a stale choice.
         SelectedUnit = null;
      }
   }
}
