/*
 * Drives a coloured tolerance indicator and its text from a tolerance profile, for the GUI. The
 * profile comes from one of two places: the weighing service's current profile, which is swapped
 * whenever the service raises its change event, or a fixed profile given to the constructor.
 * Activate must run before any setter takes effect, because IndicatorColor and IndicatorText
 * ignore writes while _isActive is false. Events that arrive off the GUI thread are re-posted
 * through the GUI worker before they touch state. The Is*IndicatorVisible flags are derived from
 * the single nullable colour, so at most one of them is true at a time.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class ToleranceProfileIndicatorViewModel : NotifyPropertyChangedBase
    {
        static ToleranceProfileIndicatorViewModel()
        {
            // Maps each bindable name to its getter; IndicatorColor itself is not mapped, only the
            // flags derived from it.
            TypeDescriptor.MapProperty("IndicatorText", vm => vm.IndicatorText);
            TypeDescriptor.MapProperty("IsNoneIndicatorVisible", vm => vm.IsNoneIndicatorVisible);
            TypeDescriptor.MapProperty("IsNeutralIndicatorVisible", vm => vm.IsNeutralIndicatorVisible);
            TypeDescriptor.MapProperty("IsWhiteIndicatorVisible", vm => vm.IsWhiteIndicatorVisible);
            TypeDescriptor.MapProperty("IsYellowIndicatorVisible", vm => vm.IsYellowIndicatorVisible);
            TypeDescriptor.MapProperty("IsRedIndicatorVisible", vm => vm.IsRedIndicatorVisible);
            TypeDescriptor.MapProperty("IsBlueIndicatorVisible", vm => vm.IsBlueIndicatorVisible);
            TypeDescriptor.MapProperty("IsGreenIndicatorVisible", vm => vm.IsGreenIndicatorVisible);
            TypeDescriptor.MapProperty("IsBlackIndicatorVisible", vm => vm.IsBlackIndicatorVisible);
        }

        public ToleranceProfileIndicatorViewModel(IDaVinciWeighingService weighingService, IWorker guiWorker)
            : base(TypeDescriptor)
        {
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
        }

        /// <summary>
        /// A null profile is accepted here, and the indicator then stays at "none" with null text.
        /// </summary>
        public ToleranceProfileIndicatorViewModel(IToleranceProfile toleranceProfile, IWorker guiWorker)
            : base(TypeDescriptor)
        {
            _usedToleranceProfile = toleranceProfile;
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");

            if (_usedToleranceProfile != null)
            {
                // Writes go to the fields directly because _isActive is still false during
                // construction and the property setters would drop them.
                _indicatorColor = _usedToleranceProfile.IndicatorColor;
                _indicatorText = _usedToleranceProfile.IndicatorText;
                _usedToleranceProfile.PropertyChanged += UsedToleranceProfileOnPropertyChanged;
            }
        }


        protected override void Dispose(bool disposing)
        {
            // Cleared first so that profile events still queued on the GUI worker no longer change
            // the indicator during or after disposal.
            _isActive = false;

            // A fixed profile keeps its handler across Deactivate, so it is removed here.
            if (_usedToleranceProfile != null)
            {
                _usedToleranceProfile.PropertyChanged -= UsedToleranceProfileOnPropertyChanged;
            }

            base.Dispose(disposing);
        }

        public void Activate()
        {
            // Set before anything is assigned, because the IndicatorColor and IndicatorText
            // setters ignore writes while inactive.
            _isActive = true;

            if (_weighingService != null)
            {
                _weighingService.CurrentToleranceProfileChanged += WeighingServiceOnCurrentToleranceProfileChanged;
                ToleranceProfile = _weighingService.CurrentToleranceProfile;
            }
            else if (_usedToleranceProfile != null)
            {
                // Re-reads the fixed profile in case it changed while inactive; those changes were
                // dropped by the inactive guard.
                IndicatorColor = _usedToleranceProfile.IndicatorColor;
                IndicatorText = _usedToleranceProfile.IndicatorText;
            }
        }

        public void Deactivate()
        {
            if (_weighingService != null)
            {
                // Runs while _isActive is still true, so the setter's clearing of colour and text
                // takes effect; clearing _isActive first would leave the old colour shown.
                ToleranceProfile = null;
                _weighingService.CurrentToleranceProfileChanged -= WeighingServiceOnCurrentToleranceProfileChanged;
            }

            _isActive = false;
        }

        private static readonly ITypeDescriptor<ToleranceProfileIndicatorViewModel> TypeDescriptor = GetTypeDescriptor<ToleranceProfileIndicatorViewModel>();
        private readonly IDaVinciWeighingService _weighingService;
        private readonly IWorker _guiWorker;

        /// <summary>
        /// In service mode this tracks the service's current profile; in fixed mode it is set once
        /// by the constructor.
        /// </summary>
        private IToleranceProfile _usedToleranceProfile;
        private IndicatorColor? _indicatorColor;
        private string _indicatorText;
        private bool _isActive;

        /// <summary>
        /// The setter moves the PropertyChanged subscription from the old profile to the new one
        /// and resets colour and text in between, so exactly one profile is subscribed at a time.
        /// Assigning the same instance again does nothing.
        /// </summary>
        public IToleranceProfile ToleranceProfile
        {
            get
            {
                return _usedToleranceProfile;
            }
            private set
            {
                if (!ReferenceEquals(_usedToleranceProfile, value))
                {
                    if (_usedToleranceProfile != null)
                    {
                        IndicatorColor = null;
                        IndicatorText = string.Empty;
                        _usedToleranceProfile.PropertyChanged -= UsedToleranceProfileOnPropertyChanged;
                    }

                    _usedToleranceProfile = value;

                    if (_usedToleranceProfile != null)
                    {
                        IndicatorColor = _usedToleranceProfile.IndicatorColor;
                        IndicatorText = _usedToleranceProfile.IndicatorText;
                        _usedToleranceProfile.PropertyChanged += UsedToleranceProfileOnPropertyChanged;
                    }
                }
            }
        }

        public IndicatorColor? IndicatorColor
        {
            get
            {
                return _indicatorColor;
            }
            set
            {
                // The nullable comparison treats null and a value as different, so going from Red
                // to null still notifies. While inactive the field is left unchanged, even when
                // the value differs.
                if (_indicatorColor != value && _isActive)
                {
                    _indicatorColor = value;
                    // Only the derived flags are raised, since these are the names the type
                    // descriptor exposes for the colour.
                    OnPropertyChanged("IsNoneIndicatorVisible");
                    OnPropertyChanged("IsNeutralIndicatorVisible");
                    OnPropertyChanged("IsWhiteIndicatorVisible");
                    OnPropertyChanged("IsYellowIndicatorVisible");
                    OnPropertyChanged("IsRedIndicatorVisible");
                    OnPropertyChanged("IsBlueIndicatorVisible");
                    OnPropertyChanged("IsGreenIndicatorVisible");
                    OnPropertyChanged("IsBlackIndicatorVisible");
                }
            }
        }

        public string IndicatorText
        {
            get
            {
                return _indicatorText;
            }
            set
            {
                if (_indicatorText != value && _isActive)
                {
                    _indicatorText = value;
                    OnPropertyChanged("IndicatorText");
                }
            }
        }

        public bool IsNoneIndicatorVisible
        {
            get
            {
                // Null and IndicatorColor.None both count as "none"; for example, a cleared
                // profile gives true here and false for every other flag.
                return !IndicatorColor.HasValue || IndicatorColor == BusinessLogic.QualityManagement.IndicatorColor.None;
            }
        }

        public bool IsNeutralIndicatorVisible
        {
            get
            {
                // For example, with the colour Red only IsRedIndicatorVisible is true, and the
                // other colour flags compare unequal and are false.
                return IndicatorColor.HasValue && IndicatorColor == BusinessLogic.QualityManagement.IndicatorColor.Neutral;
            }
        }

        public bool IsWhiteIndicatorVisible
        {
            get
            {
                return IndicatorColor.HasValue && IndicatorColor == BusinessLogic.QualityManagement.IndicatorColor.White;
            }
        }

        public bool IsYellowIndicatorVisible
        {
            get
            {
                return IndicatorColor.HasValue && IndicatorColor == BusinessLogic.QualityManagement.IndicatorColor.Yellow;
            }
        }

        public bool IsRedIndicatorVisible
        {
            get
            {
                return IndicatorColor.HasValue && IndicatorColor == BusinessLogic.QualityManagement.IndicatorColor.Red;
            }
        }

        public bool IsBlueIndicatorVisible
        {
            get
            {
                return IndicatorColor.HasValue && IndicatorColor == BusinessLogic.QualityManagement.IndicatorColor.Blue;
            }
        }

        public bool IsGreenIndicatorVisible
        {
            get
            {
                return IndicatorColor.HasValue && IndicatorColor == BusinessLogic.QualityManagement.IndicatorColor.Green;
            }
        }

        public bool IsBlackIndicatorVisible
        {
            get
            {
                return IndicatorColor.HasValue && IndicatorColor == BusinessLogic.QualityManagement.IndicatorColor.Black;
            }
        }

        private void WeighingServiceOnCurrentToleranceProfileChanged(object sender, CurrentToleranceProfileChangedEventArgs e)
        {
            // Marshals the swap to the GUI thread and re-reads the service's current profile there
            // instead of using the event arguments.
            _guiWorker.DoTask(() =>
            {
                // Checked inside the queued task, so a change queued before Deactivate does not
                // re-attach a profile afterwards.
                if (_isActive)
                {
                    ToleranceProfile = _weighingService.CurrentToleranceProfile;
                }
            });
        }

        private void UsedToleranceProfileOnPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // When called off the GUI thread, the handler re-posts itself through the worker with
            // the same arguments and returns, so the code below runs only on the GUI thread.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => UsedToleranceProfileOnPropertyChanged(sender, eventArgs));
                return;
            }

            if (eventArgs.IsPropertyNotified("IndicatorColor", "IndicatorText"))
            {
                // Reads from the sender rather than from _usedToleranceProfile, and ignores a
                // sender that is not an IToleranceProfile.
                IToleranceProfile toleranceProfile = sender as IToleranceProfile;

                if (toleranceProfile != null && _isActive)
                {
                    IndicatorColor = toleranceProfile.IndicatorColor;
                    IndicatorText = toleranceProfile.IndicatorText;
                }
            }
        }
    }
}
