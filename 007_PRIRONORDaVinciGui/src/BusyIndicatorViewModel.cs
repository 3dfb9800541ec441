/*
 * Drives the busy indicator overlay. Show copies the message and flags into bindable properties,
 * derives a display state name from them, and shows the indicator view with the navigation ticket
 * saved when the view model entered its context. Hide and leaving the context both hide that view
 * and clear IsShown, but only Hide also resets the display state to "Invisible". Each property
 * setter raises a change notification only when the new value differs from the stored one. Show
 * relies on OnEnterContext having run first, since that is where the ticket it passes to ShowView
 * is stored.
 */
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class BusyIndicatorViewModel : NavigatableViewModel, IBusyIndicatorViewModel
    {
        #region Mandatory internal members

        /// <summary>
        /// Static attribute TypeDescriptor is mandatory for every view model.
        /// </summary>
        private static readonly ITypeDescriptor<BusyIndicatorViewModel> TypeDescriptor = GetTypeDescriptor<BusyIndicatorViewModel>();

        /// <summary>
        /// Set only in OnEnterContext and read by Show when it shows the view.
        /// </summary>
        private NavigationTicket _navigationTicket;

        #endregion

        #region Constants

        /// <summary>
        /// Display state names published through BusyIndicatorState; Show picks one of them from
        /// the invisible and animated flags.
        /// </summary>
        private const string StateInvisible = "Invisible";
        private const string StateAnimated = "Animated";
        private const string StateNotAnimated = "NotAnimated";

        #endregion

        #region Data members

        private string _text;
        private bool _isAnimated;
        private bool _isInvisible;
        private bool _isShown;
        private string _busyIndicatorState;

        #endregion

        #region Constructors

        public BusyIndicatorViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Starts in the same state that Hide returns to, so an unshown indicator and a hidden
            // one look alike.
            _busyIndicatorState = StateInvisible;
        }

        #endregion

        /// <summary>
        /// Display state of the busy indicator.
        /// </summary>
        public string BusyIndicatorState
        {
            get { return _busyIndicatorState; }
            private set
            {
                // Compares by string value, so setting the current state again raises no
                // notification.
                if (value != _busyIndicatorState)
                {
                    _busyIndicatorState = value;
                    OnPropertyChanged("BusyIndicatorState");
                }
            }
        }

        /// <summary>
        /// Text to show to let the user know what is currently processed.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text == value)
                {
                    return;
                }

                _text = value;
                OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Show a busy indicator logo that keeps turning and telling the user that something is currently processed.
        /// </summary>
        public bool IsAnimated
        {
            get { return _isAnimated; }
            set
            {
                if (_isAnimated == value)
                {
                    return;
                }

                _isAnimated = value;
                OnPropertyChanged("IsAnimated");
            }
        }

        /// <summary>
        /// Property which tells if the busy indicator is shown.
        /// </summary>
        public bool IsShown
        {
            get { return _isShown; }
            set
            {
                if (_isShown == value)
                {
                    return;
                }

                _isShown = value;
                OnPropertyChanged("IsShown");
            }
        }

        /// <summary>
        /// Invisibility of the busy indicator.
        /// </summary>
        public bool IsInvisible
        {
            get { return _isInvisible; }
            set
            {
                if (_isInvisible == value)
                {
                    return;
                }

                _isInvisible = value;
                OnPropertyChanged("IsInvisible");
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _navigationTicket = navigationTicket;
        }

        /// <summary>
        /// Hides the view but leaves BusyIndicatorState as it was, unlike Hide.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideView(ViewKeys.BusyIndicator);
            IsShown = false;
        }

        public void Show(string message, bool isAnimated, bool isInvisible)
        {
            Text = message;
            IsAnimated = isAnimated;
            IsInvisible = isInvisible;

            // Invisibility wins over animation: Show("Loading", true, true) gives "Invisible" even
            // though IsAnimated is true, while Show("Loading", true, false) gives "Animated" and
            // Show("Loading", false, false) gives "NotAnimated".
            if (isInvisible)
            {
                BusyIndicatorState = StateInvisible;
            }
            else
            {
                BusyIndicatorState = isAnimated ? StateAnimated : StateNotAnimated;
            }

            // Runs only after the text, flags and state are updated, and IsShown turns true only
            // after the view has been shown.
            base.ShowView(ViewKeys.BusyIndicator, _navigationTicket);
            IsShown = true;
        }

        public void Hide()
        {
            // Fast way to deactivate the busy indicator.
            BusyIndicatorState = StateInvisible;

            // Hides the view after the state is already set to "Invisible", then clears IsShown.
            HideView(ViewKeys.BusyIndicator);
            IsShown = false;
        }
    }
}
