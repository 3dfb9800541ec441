/*
 * Shows the steps of an external adjustment as a list of items and marks each step's progress as
 * the running adjustment changes state. On entering the navigation context, it reads the
 * adjustment in execution from the adjustment service. It picks a method only when that adjustment
 * is a service adjustment, builds the matching step items and subscribes to the adjustment's
 * PropertyChanged. State and test-weight changes are moved onto the UI dispatcher and routed by
 * method to an updater that selects the next item by index, marks the finished one OK and replaces
 * its instruction with a load text. Leaving the context unsubscribes, hides the three views and
 * clears the items; disposing also disposes the collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using IContext = PRIRONOR.Spectra.GuiFramework.Navigation.IContext;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Model for external adjustment steps view.
    /// </summary>
    public class ExternalAdjustmentStepsViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Assigned to ListBoxName on every OnEnterContext; ReleaseResources sets the name back to
        /// null.
        /// </summary>
        private const string ExternalAdjustmentStepsListBox = "ExternalAdjustmentStepsListBox";
        private string _listBoxName;

        /// <summary>
        /// The name of the list box.
        /// </summary>
        public string ListBoxName
        {
            get { return _listBoxName; }
            set
            {
                // Raises PropertyChanged only on a real change, so writing the same name again
                // does not refresh the bindings.
                if (_listBoxName != value)
                {
                    _listBoxName = value;
                    OnPropertyChanged("ListBoxName");
                }
            }
        }

        /// <summary>
        /// OnEnterContext resets this backing field directly, so that reset raises no
        /// PropertyChanged, unlike a write through the property.
        /// </summary>
        private bool _isStepManuallyExecutable;

        /// <summary>
        /// Gets or sets the flag which indicates whether the current step can be executed manually.
        /// </summary>
        public bool IsStepManuallyExecutable
        {
            get { return _isStepManuallyExecutable; }
            set
            {
                if (value == _isStepManuallyExecutable)
                {
                    return;
                }
                _isStepManuallyExecutable = value;
                OnPropertyChanged("IsStepManuallyExecutable");
            }
        }

        /// <summary>
        /// Gets the item view models.
        /// </summary>
        public IEnumerable<ExternalAdjustmentStepsItemViewModel> ItemViewModels
        {
            get { return _itemViewModels; }
        }

        private readonly IAdjustmentService _adjustmentService;
        /// <summary>
        /// The adjustment whose events drive the item updates. It is set in OnEnterContext and set
        /// to null in OnLeaveContext. UpdateStepItemProperties returns early while it is null.
        /// </summary>
        private BaseAdjustment _adjustmentInExecution;
        /// <summary>
        /// Chooses both the item layout in InitializeItems and the updater in
        /// UpdateStepItemProperties, so the two always agree. It is null when no adjustment is
        /// running or the running one is not a service adjustment.
        /// </summary>
        private AdjustmentMethod? _currentMethod;

        /// <summary>
        /// Item positions are fixed per method: three items for the 3-point methods, seven for the
        /// 5-point method and one otherwise. The updaters address them by index. The field is not
        /// readonly because Dispose sets it to null.
        /// </summary>
        private ObservableCollection<ExternalAdjustmentStepsItemViewModel> _itemViewModels = new ObservableCollection<ExternalAdjustmentStepsItemViewModel>();

        private static readonly ITypeDescriptor<ExternalAdjustmentStepsViewModel> TypeDescriptor = GetTypeDescriptor<ExternalAdjustmentStepsViewModel>();

        /// <summary>
        /// Creates a new instance of <see cref="ExternalAdjustmentStepsViewModel"/>.
        /// </summary>
        /// <param name="context">The navigation context for this navigatable view model.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        public ExternalAdjustmentStepsViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Resolved once at construction. Each OnEnterContext then asks the service for
            // whichever adjustment is in execution at that moment.
            _adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
        }

        /// <inheritdoc />
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ListBoxName = ExternalAdjustmentStepsListBox;
            _isStepManuallyExecutable = false;
            _currentMethod = null;

            _adjustmentInExecution = _adjustmentService.AdjustmentInExecution;
            if (_adjustmentInExecution != null)
            {
                _adjustmentInExecution.PropertyChanged += OnAdjustmentPropertyChanged;
                // A non-service adjustment leaves the method null. It then gets the single weight
                // item and is updated by UpdateUserAdjustmentItem.
                _currentMethod = _adjustmentInExecution.AdjustmentType == AdjustmentType.Service
                    ? _adjustmentInExecution.Method
                    : (AdjustmentMethod?)null;
            }
            
            // Cleared before rebuilding, so entering the context again does not append a second
            // set of steps to the old ones.
            _itemViewModels.Clear();
            InitializeItems(_currentMethod);

            ShowView(ViewKeys.ExternalAdjustmentStepsHeader, navigationTicket);
            ShowView(ViewKeys.ExternalAdjustmentStepsList, navigationTicket);
            ShowView(ViewKeys.ExternalAdjustmentStepsFooter, navigationTicket);
        }

        /// <inheritdoc />
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Unsubscribing stops the adjustment from calling into this view model after leaving
            // and from keeping it reachable through the handler.
            if (_adjustmentInExecution != null)
            {
                _adjustmentInExecution.PropertyChanged -= OnAdjustmentPropertyChanged;
                _adjustmentInExecution = null;
            }

            HideView(ViewKeys.ExternalAdjustmentStepsHeader, navigationTicket);
            HideView(ViewKeys.ExternalAdjustmentStepsList, navigationTicket);
            HideView(ViewKeys.ExternalAdjustmentStepsFooter, navigationTicket);

            // Clears the items but keeps the collection, so the next OnEnterContext can refill it.
            ReleaseResources();
        }

        private void InitializeItems(AdjustmentMethod? currentMethod)
        {
            // A method with no case here leaves the list empty. UpdateStepItemProperties has no
            // case for it either, so no index is read for such a method.
            switch (currentMethod)
            {
                case AdjustmentMethod.UserExternal3PtFineLin:
                case AdjustmentMethod.FactoryExternal3PtFineLin:
                    InitializeFactoryExternal3PtFineLinItems();
                    return;
                case AdjustmentMethod.FactoryExternal5PtFineLin:
                    InitializeFactoryExternal5PtFineLinItems();
                    return;
                case AdjustmentMethod.FactoryExternalCal:
                case AdjustmentMethod.FactoryStandardCal:
                    InitializeSingleAdjustmentItem();
                    return;
                // Covers both "no adjustment in execution" and "non-service adjustment". Each gets
                // one generic weight item with the place-weight instruction.
                case null:
                    InitializeSingleAdjustmentItem();
                    return;
            }
        }

        private void InitializeSingleAdjustmentItem()
        {
            var itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = LocalizationHelper.Translate("{GlobalValueWeight}"),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsPlaceWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);
        }

        /// <summary>
        /// Builds three steps: the first load, the first and second loads together (both with the
        /// place instruction), then the second load with the remove instruction.
        /// UpdateFactoryExternal3PtFineLinItem addresses these as indexes 0, 1 and 2.
        /// </summary>
        private void InitializeFactoryExternal3PtFineLinItems()
        {
            var itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad1Label}"),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsPlaceWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);

            itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = string.Format(CultureInfo.InvariantCulture, "{0}, {1}",
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad1Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad2Label}")),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsPlaceWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);

            itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad2Label}"),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsRemoveWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);
        }

        /// <summary>
        /// Builds seven steps. Four place steps add labels one at a time (1; 1,2; 1,2,3; 1,2,3,4).
        /// Three remove steps then drop them again (2,3,4; 2,3; 2).
        /// UpdateFactoryExternal5PtFineLinItem addresses these as indexes 0 to 6.
        /// </summary>
        private void InitializeFactoryExternal5PtFineLinItems()
        {
            ExternalAdjustmentStepsItemViewModel itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad1Label}"),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsPlaceWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);

            itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = string.Format(CultureInfo.InvariantCulture, "{0}, {1}",
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad1Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad2Label}")),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsPlaceWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);

            itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}",
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad1Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad2Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad3Label}")),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsPlaceWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);

            itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}",
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad1Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad2Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad3Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad4Label}")),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsPlaceWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);

            itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}",
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad2Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad3Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad4Label}")),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsRemoveWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);

            itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = string.Format(CultureInfo.InvariantCulture, "{0}, {1}",
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad2Label}"),
                    LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad3Label}")),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsRemoveWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);

            itemViewModel = new ExternalAdjustmentStepsItemViewModel
            {
                Name = LocalizationHelper.Translate("{ExternalServiceAdjustmentLoad2Label}"),
                Specification = LocalizationHelper.Translate("{ExternalAdjustmentStepsRemoveWeightInstruction}")
            };
            _itemViewModels.Add(itemViewModel);
        }

        private void OnAdjustmentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the state and the test weight affect the items; every other property change is
            // ignored.
            if (!e.PropertyName.Equals("AdjustmentState")
                && !e.PropertyName.Equals("TestWeight"))
            {
                return;
            }

            // PropertyChanged may be raised on a thread other than the UI thread. Bound item
            // properties are therefore always updated on the dispatcher thread, directly when
            // already on it and otherwise through a queued call.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                UpdateStepItemProperties(e.PropertyName, _adjustmentInExecution.AdjustmentState);
            }
            else
            {
                // The name and state are captured when the event fires. The queued update then
                // shows the state at that moment, not whatever the adjustment holds when the
                // dispatcher runs it.
                string propertyName = e.PropertyName;
                AdjustmentState adjustmentState = _adjustmentInExecution.AdjustmentState;
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    UpdateStepItemProperties(propertyName, adjustmentState);
                }));
            }
        }


        /// <summary>
        /// Updates the corresponding step item properties for the current adjustment state.
        /// </summary>
        protected virtual void UpdateStepItemProperties(string propertyName, AdjustmentState adjustmentState)
        {
            // Guards queued dispatcher calls that run after OnLeaveContext has already cleared the
            // adjustment.
            if (_adjustmentInExecution == null)
            {
                return;
            }

            // The update is chosen from the method and the state alone. A TestWeight change
            // therefore reapplies the current state's step, which for the user case refreshes the
            // shown test weight.
            switch (_currentMethod)
            {
                case AdjustmentMethod.UserExternal3PtFineLin:
                case AdjustmentMethod.FactoryExternal3PtFineLin:
                    UpdateFactoryExternal3PtFineLinItem(adjustmentState);
                    return;
                case AdjustmentMethod.FactoryExternal5PtFineLin:
                    UpdateFactoryExternal5PtFineLinItem(adjustmentState);
                    return;
                case AdjustmentMethod.FactoryExternalCal:
                    UpdateFactoryExternalCalItem(adjustmentState);
                    return;
                case AdjustmentMethod.FactoryStandardCal:
                    UpdateFactoryStandardCalItem(adjustmentState);
                    return;
                case null:
                    UpdateUserAdjustmentItem(adjustmentState);
                    return;
            }
        }

        /// <summary>
        /// Maps states to indexes 0 to 2. MovingAtZero selects item 0. MovedZero completes item 0
        /// at half the nominal load and selects item 1. MovingAtAdjL1 completes item 1 at the full
        /// load and selects item 2. MovedMax completes item 2 at half the load. For a nominal
        /// weight of 200, the texts become 100, 200 and 100, each followed by the unit string.
        /// </summary>
        private void UpdateFactoryExternal3PtFineLinItem(AdjustmentState adjustmentState)
        {
            // The as-cast yields null for a non-service adjustment. The completed items then show
            // "---" instead of a load.
            ServiceAdjustment adjustment = _adjustmentInExecution as ServiceAdjustment;
            switch (adjustmentState)
            {
                case AdjustmentState.MovingAtZero:
                    _itemViewModels[0].IsSelected = true;
                    break;
                case AdjustmentState.MovedZero:
                    _itemViewModels[0].IsResultStatusOk = true;
                    _itemViewModels[0].IsSelected = false;
                    _itemViewModels[0].Specification = GetNominalLoadString(adjustment?.NominalLoad, 0.5);
                    _itemViewModels[1].IsSelected = true;
                    break;
                case AdjustmentState.MovingAtAdjL1:
                    _itemViewModels[1].IsResultStatusOk = true;
                    _itemViewModels[1].IsSelected = false;
                    _itemViewModels[1].Specification = GetNominalLoadString(adjustment?.NominalLoad, 1);
                    _itemViewModels[2].IsSelected = true;
                    break;
                case AdjustmentState.MovedMax:
                    _itemViewModels[2].IsSelected = false;
                    _itemViewModels[2].Specification = GetNominalLoadString(adjustment?.NominalLoad, 0.5);
                    _itemViewModels[2].IsResultStatusOk = true;
                    break;
            }
        }

        [SuppressMessage(
            "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Would probably getting more complex if refactored.")]
        private void UpdateFactoryExternal5PtFineLinItem(AdjustmentState adjustmentState)
        {
            ServiceAdjustment adjustment = _adjustmentInExecution as ServiceAdjustment;
            // Each state completes the previous item and selects the next. The factors for items 0
            // to 6 are 0.25, 0.5, 0.75, 1, 0.75, 0.5 and 0.25. For a nominal weight of 400, the
            // texts become 100, 200, 300, 400, 300, 200 and 100, each followed by the unit string.
            // MovedMax only completes item 6 and selects nothing further.
            switch (adjustmentState)
            {
                case AdjustmentState.MovingAtZero:
                    _itemViewModels[0].IsSelected = true;
                    break;
                case AdjustmentState.MovedZero:
                    _itemViewModels[0].IsResultStatusOk = true;
                    _itemViewModels[0].IsSelected = false;
                    _itemViewModels[0].Specification = GetNominalLoadString(adjustment?.NominalLoad, 0.25);
                    _itemViewModels[1].IsSelected = true;
                    break;
                case AdjustmentState.MovingAtAdjL1:
                    _itemViewModels[1].IsResultStatusOk = true;
                    _itemViewModels[1].IsSelected = false;
                    _itemViewModels[1].Specification = GetNominalLoadString(adjustment?.NominalLoad, 0.5);
                    _itemViewModels[2].IsSelected = true;
                    break;
                case AdjustmentState.MovedAtAdjL1:
                    _itemViewModels[2].IsResultStatusOk = true;
                    _itemViewModels[2].IsSelected = false;
                    _itemViewModels[2].Specification = GetNominalLoadString(adjustment?.NominalLoad, 0.75);
                    _itemViewModels[3].IsSelected = true;
                    break;
                case AdjustmentState.MovingAtAdjL2:
                    _itemViewModels[3].IsResultStatusOk = true;
                    _itemViewModels[3].IsSelected = false;
                    _itemViewModels[3].Specification = GetNominalLoadString(adjustment?.NominalLoad, 1);
                    _itemViewModels[4].IsSelected = true;
                    break;
                case AdjustmentState.MovedAtAdjL2:
                    _itemViewModels[4].IsResultStatusOk = true;
                    _itemViewModels[4].IsSelected = false;
                    _itemViewModels[4].Specification = GetNominalLoadString(adjustment?.NominalLoad, 0.75);
                    _itemViewModels[5].IsSelected = true;
                    break;
                case AdjustmentState.MovingAtHalf:
                    _itemViewModels[5].IsResultStatusOk = true;
                    _itemViewModels[5].IsSelected = false;
                    _itemViewModels[5].Specification = GetNominalLoadString(adjustment?.NominalLoad, 0.5);
                    _itemViewModels[6].IsSelected = true;
                    break;
                case AdjustmentState.MovedMax:
                    _itemViewModels[6].IsSelected = false;
                    _itemViewModels[6].Specification = GetNominalLoadString(adjustment?.NominalLoad, 0.25);
                    _itemViewModels[6].IsResultStatusOk = true;
                    break;
            }
        }

        /// <summary>
        /// Updates the single item of the null-method layout. MovingAtZero selects it. MovedMax
        /// shows the test weight's actual weight and unit when the adjustment is an
        /// ExternalAdjustment, then marks the item done. For any other adjustment type, the text
        /// stays as it was. All other states leave the item unchanged.
        /// </summary>
        private void UpdateUserAdjustmentItem(AdjustmentState adjustmentState)
        {
            ExternalAdjustmentStepsItemViewModel itemViewModel = _itemViewModels[0];
            switch (adjustmentState)
            {
                    case AdjustmentState.MovingAtZero:
                        itemViewModel.IsSelected = true;
                        break;
                    case AdjustmentState.MovedMax:
                        var adjustment = _adjustmentInExecution as ExternalAdjustment;
                        if (adjustment != null)
                        {
                            var testWeight = adjustment.TestWeight;
                            // Uses the invariant culture, so a fractional weight is shown with a
                            // period as the decimal separator.
                            itemViewModel.Specification = string.Format(CultureInfo.InvariantCulture, "{0} {1}", testWeight.ActualWeight, WeightUnitStringMapper.GetStringValue(testWeight.ActualWeightUnit)); 
                        }
                        itemViewModel.IsSelected = false;
                        itemViewModel.IsResultStatusOk = true;
                        break;
            }
        }

        /// <summary>
        /// Same single-item pattern as the user case. On completion, it shows the full nominal load
        /// of the service adjustment, or "---" when the adjustment is not a ServiceAdjustment.
        /// </summary>
        private void UpdateFactoryExternalCalItem(AdjustmentState adjustmentState)
        {
            ExternalAdjustmentStepsItemViewModel itemViewModel = _itemViewModels[0];
            switch (adjustmentState)
            {
                case AdjustmentState.MovingAtZero:
                    itemViewModel.IsSelected = true;
                    break;
                case AdjustmentState.MovedMax:
                    var adjustment = _adjustmentInExecution as ServiceAdjustment;
                    itemViewModel.Specification = GetNominalLoadString(adjustment?.NominalLoad, 1);
                    itemViewModel.IsSelected = false;
                    itemViewModel.IsResultStatusOk = true;
                    break;
            }
        }

        /// <summary>
        /// Unlike the other single-item updaters, selection starts at MovedZero rather than
        /// MovingAtZero. Completion happens at MovedHalf, yet the text still shows the full nominal
        /// load (factor 1).
        /// </summary>
        private void UpdateFactoryStandardCalItem(AdjustmentState adjustmentState)
        {
            ExternalAdjustmentStepsItemViewModel itemViewModel = _itemViewModels[0];
            switch (adjustmentState)
            {
                case AdjustmentState.MovedZero:
                    itemViewModel.IsSelected = true;
                    break;
                case AdjustmentState.MovedHalf:
                    var adjustment = _adjustmentInExecution as ServiceAdjustment;
                    itemViewModel.Specification = GetNominalLoadString(adjustment?.NominalLoad, 1);
                    itemViewModel.IsSelected = false;
                    itemViewModel.IsResultStatusOk = true;
                    break;
            }
        }

        /// <summary>
        /// Scales the nominal weight by the step's factor and appends the unit text. A null load
        /// yields "---". The invariant culture gives a period as the decimal separator; for
        /// example, factor 0.25 on a weight of 150 prints 37.5 and then the unit string.
        /// </summary>
        private static string GetNominalLoadString(WeightValue load, double factor)
        {
            if (load == null)
            {
                return "---";
            }

            return string.Format(
                CultureInfo.InvariantCulture, "{0} {1}", factor * load.Weight,
                WeightUnitStringMapper.GetStringValue(load.Unit));
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only for an explicit Dispose, not from a finalizer path.
            if (disposing)
            {
                ReleaseResources();
                if (_itemViewModels != null)
                {
                    _itemViewModels.Dispose();
                    // Set to null after disposal so the null checks here and in ReleaseResources
                    // skip the disposed collection.
                    _itemViewModels = null;
                }
            }
            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            if (_itemViewModels != null)
            {
                // Empties the list but keeps the collection itself. OnEnterContext reuses this
                // same instance on the next entry.
                _itemViewModels.Clear(true);
            }

            // Written through the property, so a PropertyChanged for ListBoxName is raised when
            // the name was set.
            ListBoxName = null;
        }
    }
}
