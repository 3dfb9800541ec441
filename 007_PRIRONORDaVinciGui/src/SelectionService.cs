/*
 * Opens and closes four kinds of selection screens (plain list, wizard, tolerance profile and
 * grid). For each, it fetches the screen's view model from the navigation root, gives it the items
 * and a wrapped result callback, and navigates to its context. Each kind has its own shown flag,
 * and a second show while that flag is set throws. The wrapped callback clears the flag and raises
 * PropertyChanged before passing the result on to the caller. Every show, hide and Is…Shown member
 * checks that it runs on the WPF dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Implements ISelectionService and raises PropertyChanged with the names of the four Is…Shown
    /// properties whenever their backing flags are set or cleared.
    /// </summary>
    public class SelectionService : ISelectionService, INotifyPropertyChanged
    {
        /// <summary>
        /// The only source of the screen view models; they are looked up again on every call rather
        /// than cached.
        /// </summary>
        private readonly INavigationRoot _navigationRoot;

        /// <summary>
        /// Set when a plain selection is shown and cleared by its wrapped result callback or by
        /// HideSelection; guards against a second concurrent show.
        /// </summary>
        private bool _selectionShown;
        private bool _wizardShown;
        private bool _isToleranceProfileSelectionShown;
        private bool _isGridSelectionShown;

        public SelectionService(INavigationRoot navigationRoot)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Marks every item whose text equals current as selected, so with items A, B, B and
        /// current B, both B entries are marked and the view model's SelectedItem becomes the one
        /// at index 1. The result is read back as the Label of the view model's SelectedItem, or
        /// null when there is no view model or no selection.
        /// </summary>
        public void ShowSelection(string title, IEnumerable<string> items, string current, Action<string, bool> resultCallback)
        {
            ShowSelection(title, items.Select((s, i) => new SelectionItem(s, i, s == current)).ToList(), (list, index, isInputAccepted) =>
                {
                    var selectionViewModel =
                        _navigationRoot.GetContextViewModel(ScopeKeys.Selection, ContextKeys.Selection) as SelectionViewModel;

                    resultCallback(selectionViewModel == null || selectionViewModel.SelectedItem == null
                        ? null
                        : selectionViewModel.SelectedItem.Label, isInputAccepted);
                });
        }

        /// <summary>
        /// The list is materialized once so each string gets a stable index; only the item at
        /// currentIndex is marked, e.g. items A, B, C with currentIndex 1 marks B alone. The
        /// callback receives the index reported by the view model, not a string.
        /// </summary>
        public void ShowSelection(string title, IEnumerable<string> items, int currentIndex, Action<int, bool> resultCallback)
        {
            var stringItems = items.ToList();
            ShowSelection(title, stringItems.Select((s, i) => new SelectionItem(s, i, i == currentIndex)).ToList(),
                          (list, index, isInputAccepted) =>
                              {
                                  resultCallback(index, isInputAccepted);
                              });
        }

        /// <summary>
        /// Drops the index and passes back the item list together with the accepted flag.
        /// </summary>
        public void ShowSelection(string title, IEnumerable<SelectionItem> items, Action<IEnumerable<SelectionItem>, bool> resultCallback)
        {
            ShowSelection(title, items, (list, index, isInputAccepted) => resultCallback(list, isInputAccepted));
        }

        /// <summary>
        /// Shared path for all plain selections: it validates, sets the flag, hands the view model
        /// a wrapped callback, navigates, and then announces the change.
        /// </summary>
        private void ShowSelection(string title, IEnumerable<SelectionItem> items, Action<IEnumerable<SelectionItem>, int, bool> resultCallback)
        {
            CheckUiThread();
            var selectionViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Selection, ContextKeys.Selection) as SelectionViewModel;
            if (selectionViewModel == null)
            {
                throw new InvalidOperationException("SelectionViewModel is required, but has not been registered.");
            }

            if (_selectionShown)
            {
                throw new InvalidOperationException("Selection already shown.");
            }
            _selectionShown = true;

            // Runs when the view model closes; it clears the flag and notifies listeners first, so
            // the caller's callback sees IsSelectionShown false and may open a new selection.
            Action<IEnumerable<SelectionItem>, int, bool> selectionResultCallback = (enumerable, index, isInputAccepted) =>
                {
                    CheckUiThread();
                    _selectionShown = false;
                    FirePropertyChanged("IsSelectionShown");
                    resultCallback(enumerable, index, isInputAccepted);
                };
            // Defined before navigating because DefineSelection throws once the view model's
            // IsShown is set, and OnEnterContext sets it.
            selectionViewModel.DefineSelection(title, items, selectionResultCallback);
            _navigationRoot.NavigateToContext(ScopeKeys.Selection, ContextKeys.Selection);

            FirePropertyChanged("IsSelectionShown");
        }

        /// <summary>
        /// Wizard variant that reports the selected items; updateCallback is passed straight to the
        /// view model for changes made while the wizard is open.
        /// </summary>
        public void ShowWizardSelection(string title, IEnumerable<SelectionItem> items, Action<IEnumerable<SelectionItem>, bool> resultCallback,
                                        Action<IEnumerable<SelectionItem>> updateCallback)
        {
            ShowWizardSelection(selectionViewModel =>
                {
                    Action<IEnumerable<SelectionItem>, bool> wizardSelectionResultCallback = (selectedItems, isInputAccepted) =>
                        {
                            CheckUiThread();
                            _wizardShown = false;
                            FirePropertyChanged("IsWizardSelectionShown");
                            // Unlike the plain selection, the wizard's result callback leaves the
                            // wizard context itself before calling the caller.
                            _navigationRoot.LeaveContext(ScopeKeys.WizardSelection);
                            resultCallback(selectedItems, isInputAccepted);
                        };
                    selectionViewModel.Update(title, items, wizardSelectionResultCallback, updateCallback);
                });
        }

        /// <summary>
        /// Wizard variant that reports the selected index instead of the item list.
        /// </summary>
        public void ShowWizardSelection(string title, IEnumerable<SelectionItem> items, Action<int, bool> resultCallback, Action<int> updateCallback)
        {
            ShowWizardSelection(selectionViewModel =>
                {
                    Action<int, bool> wizardSelectionResultCallback = (index, isInputAccepted) =>
                        {
                            CheckUiThread();
                            _wizardShown = false;
                            FirePropertyChanged("IsWizardSelectionShown");
                            _navigationRoot.LeaveContext(ScopeKeys.WizardSelection);
                            resultCallback(index, isInputAccepted);
                        };
                    selectionViewModel.Update(title, items, wizardSelectionResultCallback, updateCallback);
                });
        }

        /// <summary>
        /// Shared wizard path. It navigates to the wizard context first and only then lets the
        /// overload-specific callback configure the view model, which is the reverse of the plain
        /// and grid order.
        /// </summary>
        private void ShowWizardSelection(Action<WizardSelectionViewModel> updateViewModelCallback)
        {
            CheckUiThread();
            var wizardSelectionViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.WizardSelection, ContextKeys.WizardSelection) as WizardSelectionViewModel;
            if (wizardSelectionViewModel == null)
            {
                throw new InvalidOperationException("WizardSelectionViewModel is required, but has not been registered.");
            }

            if (_wizardShown)
            {
                throw new InvalidOperationException("WizardSelection already shown.");
            }
            _wizardShown = true;
            _navigationRoot.NavigateToContext(ScopeKeys.WizardSelection, ContextKeys.WizardSelection);
            
            updateViewModelCallback(wizardSelectionViewModel);

            FirePropertyChanged("IsWizardSelectionShown");
        }

        public void ShowToleranceProfileSelection(IToleranceProfile selectedItem, Action<IToleranceProfile, bool> resultCallback)
        {
            ShowToleranceProfileSelection(selectedItem, false, resultCallback);
        }

        public void ShowToleranceProfileSelectionWithNone(IToleranceProfile selectedItem, Action<IToleranceProfile, bool> resultCallback)
        {
            ShowToleranceProfileSelection(selectedItem, true, resultCallback);
        }

        /// <summary>
        /// Both public tolerance profile methods route here; showNone selects whether the view
        /// model offers a none choice alongside the profiles.
        /// </summary>
        private void ShowToleranceProfileSelection(IToleranceProfile selectedItem, bool showNone, Action<IToleranceProfile, bool> resultCallback)
        {
            CheckUiThread();
            var selectionViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Selection, ContextKeys.ToleranceProfileSelection) as ToleranceProfileSelectionViewModel;
            if (selectionViewModel == null)
            {
                throw new InvalidOperationException("ToleranceProfileSelectionViewModel is required, but has not been registered.");
            }

            if (_isToleranceProfileSelectionShown)
            {
                throw new InvalidOperationException("Tolerance profile selection already shown.");
            }
            _isToleranceProfileSelectionShown = true;
            // Navigation happens before the view model is configured, as in the wizard path.
            _navigationRoot.NavigateToContext(ScopeKeys.Selection, ContextKeys.ToleranceProfileSelection);

            Action<IToleranceProfile, bool> toleranceProfileSelectionResultCallback = (toleranceProfile, isInputAccepted) =>
                {
                    CheckUiThread();
                    _isToleranceProfileSelectionShown = false;
                    FirePropertyChanged("IsToleranceProfileSelectionShown");
                    resultCallback(toleranceProfile, isInputAccepted);
                };

            if (showNone)
            {
                selectionViewModel.ShowSelectionWithNone(selectedItem, toleranceProfileSelectionResultCallback);
            }
            else
            {
                selectionViewModel.ShowSelection(selectedItem, toleranceProfileSelectionResultCallback);
            }

            FirePropertyChanged("IsToleranceProfileSelectionShown");
        }

        /// <summary>
        /// Grid selection keeps its own flag and view model under the shared selection scope, so it
        /// can be shown independently of the plain list selection.
        /// </summary>
        public void ShowGridSelection(string title, IEnumerable<string> items, string current, Action<string, bool> resultCallback)
        {
            CheckUiThread();
            var gridSelectionViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Selection, ContextKeys.GridSelection) as GridSelectionViewModel;
            if (gridSelectionViewModel == null)
            {
                throw new InvalidOperationException("GridSelectionViewModel is required, but has not been registered.");
            }

            if (_isGridSelectionShown)
            {
                throw new InvalidOperationException("Grid selection already shown.");
            }
            _isGridSelectionShown = true;

            Action<string, bool> selectionResultCallback = (selectedValue, isInputAccepted) =>
            {
                CheckUiThread();
                _isGridSelectionShown = false;
                FirePropertyChanged("IsGridSelectionShown");
                resultCallback(selectedValue, isInputAccepted);
            };
            // Configures the view model before navigating to the grid context, in the same order
            // as the plain list selection.
            gridSelectionViewModel.ShowSelection(title, current, items, selectionResultCallback);
            _navigationRoot.NavigateToContext(ScopeKeys.Selection, ContextKeys.GridSelection);

            FirePropertyChanged("IsGridSelectionShown");
        }

        /// <summary>
        /// Does nothing unless a wizard is tracked as shown and its view model reports IsShown;
        /// acceptSelection is forwarded to the view model's HideSelection.
        /// </summary>
        public void HideWizardSelection(bool acceptSelection)
        {
            CheckUiThread();
            if (_wizardShown)
            {
                var wizardSelectionViewModel =
                    _navigationRoot.GetContextViewModel(ScopeKeys.WizardSelection, ContextKeys.WizardSelection) as
                    WizardSelectionViewModel;
                if (wizardSelectionViewModel == null || !wizardSelectionViewModel.IsShown)
                {
                    return;
                }
                wizardSelectionViewModel.HideSelection(acceptSelection);
                _wizardShown = false;
                FirePropertyChanged("IsWizardSelectionShown");
            }
        }

        /// <summary>
        /// Returns silently when the view model is missing or not shown. Otherwise hiding goes
        /// through the view model's close path, so the caller's callback runs with isInputAccepted
        /// false.
        /// </summary>
        public void HideSelection()
        {
            CheckUiThread();
            var selectionViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Selection, ContextKeys.Selection) as SelectionViewModel;
            if (selectionViewModel == null || !selectionViewModel.IsShown)
            {
                return;
            }

            selectionViewModel.HideSelection();
            // The wrapped callback has already cleared this flag during HideSelection; it is set
            // again here along with a second notification.
            _selectionShown = false;
            FirePropertyChanged("IsSelectionShown");
        }

        /// <summary>
        /// Same hide pattern for the tolerance profile view model, with its own flag.
        /// </summary>
        public void HideToleranceProfileSelection()
        {
            CheckUiThread();
            var selectionViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Selection, ContextKeys.ToleranceProfileSelection) as ToleranceProfileSelectionViewModel;
            if (selectionViewModel == null || !selectionViewModel.IsShown)
            {
                return;
            }

            selectionViewModel.HideSelection();
            _isToleranceProfileSelectionShown = false;
            FirePropertyChanged("IsToleranceProfileSelectionShown");
        }

        /// <summary>
        /// Same hide pattern for the grid view model, with its own flag.
        /// </summary>
        public void HideGridSelection()
        {
            CheckUiThread();
            var selectionViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Selection, ContextKeys.GridSelection) as GridSelectionViewModel;
            if (selectionViewModel == null || !selectionViewModel.IsShown)
            {
                return;
            }

            selectionViewModel.HideSelection();
            _isGridSelectionShown = false;
            FirePropertyChanged("IsGridSelectionShown");
        }

        /// <summary>
        /// Reading any of the Is…Shown properties off the UI thread throws, just as the show and
        /// hide methods do.
        /// </summary>
        public bool IsSelectionShown
        {
            get
            {
                CheckUiThread();
                return _selectionShown;
            }
        }

        public bool IsWizardSelectionShown
        {
            get
            {
                CheckUiThread();
                return _wizardShown;
            }
        }

        public bool IsToleranceProfileSelectionShown
        {
            get
            {
                CheckUiThread();
                return _isToleranceProfileSelectionShown;
            }
        }

        public bool IsGridSelectionShown
        {
            get
            {
                CheckUiThread();
                return _isGridSelectionShown;
            }
        }

        /// <summary>
        /// The handler is copied to a local first so it cannot become null between the check and
        /// the call.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            var eh = PropertyChanged;
            if (eh != null)
                eh(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Uses the WPF application dispatcher; it throws InvalidOperationException when called
        /// from any other thread, and also fails if no Application instance exists.
        /// </summary>
        private static void CheckUiThread()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("SelectionService must only be used on UI thread.");
            }
        }
    }
}
