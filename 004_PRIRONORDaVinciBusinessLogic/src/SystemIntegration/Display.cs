using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemIntegration
{
    /// <summary>
    /// Takes care to provide a text which should be displayed to the customer and 
    /// raises the correct event for data bindings to update their UI (for example the Weighing Display VT UI).
    /// </summary>
    public class Display : IDisplay, INotifyPropertyChanged
    {
        #region Fields

        private readonly IDaVinciWeighingService _weighingService;

        #endregion

        #region Constructor

        public Display(IDaVinciWeighingService weighingService)
        {
            // A null weighing service fails here at construction rather than later, when the
            // display text first changes.
            _weighingService = weighingService.ThrowIfNull(nameof(weighingService));
        }

        #endregion

        #region Public Functions

        private readonly object _lock = new object();
        private string _displayText = string.Empty;

        /// <summary>
        /// Holds the token from SuspendWeighingDisplay while operator text is shown. It is null
        /// whenever standby updates are running, so only one suspension is ever open at a time.
        /// </summary>
        private System.Guid? _resumedWeighingDisplayId;

        /// <summary>
        /// Gets/sets the display text.
        /// When changed, PropertyChanged will be raised for the DisplayText property.
        /// </summary>
        public string DisplayText
        {
            get
            {
                lock (_lock)
                {
                    return _displayText;
                }
            }
            set
            {
                var changed = false;

                // Null is stored as an empty string, so setting null clears the text and resumes
                // standby updates.
                value = value ?? string.Empty;

                lock (_lock)
                {
                    if (value != _displayText)
                    {
                        _displayText = value;
                        changed = true;
                    }
                }

                // Suspend or resume and the change event run outside the lock, so handlers and
                // weighing service calls can read DisplayText without waiting on the setter.
                if (changed)
                {
                    UpdateWeighingDisplayStandby();
                    PropertyChanged.Raise(this, new PropertyChangedEventArgs(nameof(DisplayText)));
                }
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Moves standby between suspended and resumed based on the current text. Repeated
        /// non-empty texts keep the first suspension token, and an empty text with no token does
        /// nothing.
        /// </summary>
        private void UpdateWeighingDisplayStandby()
        {
            var displayedTextIsNotEmpty = !string.IsNullOrEmpty(DisplayText);

            // If the display has text, we want to suspend updates from the weighing function for the standby text.
            // If the display has no text, the standby text should be shown => allow the weighing function to update the display.
            if (displayedTextIsNotEmpty)
            {
                if (!_resumedWeighingDisplayId.HasValue)
                {
                    _resumedWeighingDisplayId = _weighingService.SuspendWeighingDisplay();
                }
            }
            else if (_resumedWeighingDisplayId.HasValue)
            {
                // The token must be handed back before it is cleared. Clearing it first would lose
                // the suspension, and the standby text would never return.
                _weighingService.ResumeWeighingDisplay(_resumedWeighingDisplayId.Value);
                _resumedWeighingDisplayId = null;
            }

        }

        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised event when DisplayText changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
