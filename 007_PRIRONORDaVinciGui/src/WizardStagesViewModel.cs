/*
 * Drives a row of wizard stage view models from one selected stage number, counted from 1, with 0
 * meaning none. A stage can be chosen through SelectedStageNumber or by a stage itself turning
 * IsCurrent on, which this class hears through PropertyChanged; either way the change passes a
 * confirm delegate that may accept or decline. On acceptance the number is stored, the stages are
 * restyled and StageSelectionChanged is raised; on decline the earlier look is restored. In editor
 * mode every stage stays done and only IsCurrent moves, while in wizard mode stages before the
 * current one are done and those after it pending.
 */
using System;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui
{
    public class WizardStagesViewModel : NotifyPropertyChangedBase
    {
        #region fields
        private static readonly ITypeDescriptor<WizardStagesViewModel> TypeDescriptor = GetTypeDescriptor<WizardStagesViewModel>();

        private volatile bool _disposed = false;
        private ObservableCollection<WizardStageViewModel> _wizardStages;
        private int _selectedStageNumber = 0;
        private bool _isShownAsEditor = false;
        private ConfirmStageSelectionChange _confirmChangeAction;
        #endregion

        #region constructors

        /// <summary>
        /// Only WizardStages and IsShownAsEditor are mapped for the view; SelectedStageNumber is
        /// not.
        /// </summary>
        static WizardStagesViewModel()
        {
            // mapping of properties
            TypeDescriptor.MapProperty<ObservableCollection<WizardStageViewModel>>("WizardStages", vm => vm.WizardStages);
            TypeDescriptor.MapProperty<bool>("IsShownAsEditor", vm => vm.IsShownAsEditor);
        }

        /// <summary>
        /// The default confirmation accepts every change at once, so the setter's callback runs
        /// before the setter returns.
        /// </summary>
        public WizardStagesViewModel()
            : this(confirm => confirm(true))
        {
        }

        public WizardStagesViewModel(ConfirmStageSelectionChange confirmChangeAction)
            : base(TypeDescriptor)
        {
            _confirmChangeAction = ParameterHelper.ThrowIfNull(confirmChangeAction, "confirmChangeAction");
        }
        #endregion

        public ObservableCollection<WizardStageViewModel> WizardStages
        {
            get
            {
                return _wizardStages;
            }

            // This view model owns the assigned collection: when it is replaced or on Dispose, the
            // old one is unhooked, cleared and disposed, so callers must not reuse it.
            private set
            {
                if (_wizardStages == value)
                {
                    return;
                }

                if (_wizardStages != null)
                {
                    // Handlers come off before disposal so the old stages no longer reach this
                    // object.
                    foreach (var wizardStage in WizardStages)
                    {
                        wizardStage.PropertyChanged -= OnWizardStageViewModelPropertyChanged;
                    }

                    _wizardStages.Clear(true);
                    _wizardStages.Dispose();
                }

                _wizardStages = value;

                if (_wizardStages != null)
                {
                    foreach (var wizardStage in WizardStages)
                    {
                        wizardStage.PropertyChanged += OnWizardStageViewModelPropertyChanged;
                    }
                }

                OnPropertyChanged("WizardStages");
            }
        }

        /// <summary>
        /// After assignment every stage is reset and the selection goes back to 0, with no
        /// confirmation and no event.
        /// </summary>
        public void AssignWizardStages(ObservableCollection<WizardStageViewModel> wizardStages)
        {
            WizardStages = wizardStages;
            InitializeStages();
        }

        private void OnWizardStageViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsCurrent")
            {
                return;
            }

            var wizardStageVm = sender as WizardStageViewModel;

            if (wizardStageVm != null && wizardStageVm.IsCurrent)
            {
                // Position plus one, since numbers count from 1; e.g. the third item gives 3. A
                // stage turning IsCurrent off is ignored.
                SelectedStageNumber = (_wizardStages.IndexOf(wizardStageVm) + 1);
            }
        }

        public bool IsShownAsEditor
        {
            get
            {
                return _isShownAsEditor;
            }

            set
            {
                if (_isShownAsEditor == value)
                {
                    return;
                }

                _isShownAsEditor = value;
                // Switching mode restyles all stages and drops the selection back to 0.
                InitializeStages();
                OnPropertyChanged("IsShownAsEditor");
            }
        }

        public int SelectedStageNumber
        {
            get
            {
                return _selectedStageNumber;
            }

            set
            {
                if (_selectedStageNumber == value)
                {
                    return;
                }

                // The number changes only inside the callback, which the delegate may call later;
                // declining never raises StageSelectionChanged.
                _confirmChangeAction(
                    isConfirmed =>
                    {
                        if (!isConfirmed)
                        {
                            // With no selection yet, declining resets all stages; otherwise the
                            // old stage is selected again, undoing any IsCurrent change a stage
                            // made by itself.
                            if (_selectedStageNumber == 0)
                            {
                                InitializeStages();
                            }
                            else
                            {
                                SelectStage(_selectedStageNumber);
                            }
                            return;
                        }

                        // Stored before SelectStage, so if setting IsCurrent below reaches the
                        // handler again, it computes the same number and the setter returns early.
                        _selectedStageNumber = value;
                        SelectStage(value);
                        OnStageSelectionChanged();
                    });
            }
        }

        #region methods

        private void InitializeStages()
        {
            if (WizardStages == null || WizardStages.Count == 0)
            {
                return;
            }

            if (this.IsShownAsEditor)
            {
                foreach (var wizardStageViewModel in _wizardStages)
                {
                    wizardStageViewModel.SelectAsDone();
                }
            }
            else
            {
                foreach (var wizardStageViewModel in _wizardStages)
                {
                    wizardStageViewModel.SelectAsPending();
                }
            }

            // Written to the field directly to bypass the confirm delegate and the event.
            _selectedStageNumber = 0;
        }

        private void SelectStage(int stageNumber)
        {
            if (WizardStages == null || WizardStages.Count == 0)
            {
                throw new InvalidOperationException("Wizard stages view model: Assigne wizard stages first");
            }

            // Accepts 1 to Count; 0 is rejected here even though it means no selection elsewhere.
            if (stageNumber < 1 || stageNumber > WizardStages.Count)
            {
                throw new ArgumentOutOfRangeException("stageNumber", "Wizard stages view model: Expexted input is from 1 to " + WizardStages.Count);
            }

            var wizardStageIndexToSelect = stageNumber - 1;

            WizardStages[wizardStageIndexToSelect].IsCurrent = true;

            if (IsShownAsEditor)
            {
                // Editor mode only moves the current marker; the done state set by
                // InitializeStages stays.
                for (int i = 0; i < wizardStageIndexToSelect; i++)
                {
                    WizardStages[i].IsCurrent = false;
                }

                for (int i = wizardStageIndexToSelect + 1; i < WizardStages.Count; i++)
                {
                    WizardStages[i].IsCurrent = false;
                }
            }
            else
            {
                // Wizard mode: all earlier stages done, all later ones pending; e.g. selecting 2
                // of 4 marks stage 1 done and stages 3 and 4 pending.
                for (int i = 0; i < wizardStageIndexToSelect; i++)
                {
                    WizardStages[i].SelectAsDone();
                }

                for (int i = wizardStageIndexToSelect + 1; i < WizardStages.Count; i++)
                {
                    WizardStages[i].SelectAsPending();
                }
            }
        }
        #endregion

        #region IDispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    // Setting WizardStages to null unhooks and disposes the owned collection.
                    ReleaseResources();
                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            WizardStages = null;
        }

        #endregion

        public event EventHandler<WizardStagesSelectionEventArgs> StageSelectionChanged;
        /// <summary>
        /// Sends the number already stored, so handlers see the new selection in place.
        /// </summary>
        private void OnStageSelectionChanged()
        {
            if(StageSelectionChanged != null)
            {
                StageSelectionChanged(this, new WizardStagesSelectionEventArgs(_selectedStageNumber));
            }
        }
    }

    /// <summary>
    /// Carries the newly accepted stage number, counted from 1.
    /// </summary>
    public class WizardStagesSelectionEventArgs : EventArgs
    {
        public WizardStagesSelectionEventArgs(int selectedStageNumber)
        {
            SelectedStageNumber = selectedStageNumber;
        }

        public int SelectedStageNumber { get; private set; }
    }
}
