/*
 * Derives the flags for an icon from the quality state service and the load cell. All flags are
 * recalculated whenever either source reports any change, and a single PropertyChanged with an
 * empty name is then raised. The constructor subscribes to both sources and computes once, so the
 * flags are valid immediately. Dispose sets a flag that turns later recalculations into no-ops,
 * then unsubscribes.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Class responsible for solving state of GPW icon. It listen for changes and if anything happens it re-evaluates state and fires property changed events
    /// </summary>
    public sealed class GwpIconStatus : IGwpIconStatus
    {
        private readonly IQualityStateService _qualityStateService;
        private readonly ILoadcell _loadcell;

        private Boolean _isShown;
        private Boolean _isEnabled;
        private Boolean _isBalanceInvalid;
        private Boolean _isWeightInvalid;
        private Boolean _isWeightPotentiallyValid;

        /// <summary>
        /// Set by Dispose; once true, UpdateGwpStatus returns without touching the flags.
        /// </summary>
        private Boolean _disposed;

        public Boolean IsShown
        {
            get
            {
                return _isShown;
            }
        }

        public Boolean IsEnabled
        {
            get
            {
                return _isEnabled;
            }
        }

        public Boolean IsBalanceInvalid
        {
            get
            {
                return _isBalanceInvalid;
            }
        }

        public Boolean IsWeightInvalid
        {
            get
            {
                return _isWeightInvalid;
            }
        }

        public Boolean IsWeightPotentiallyValid
        {
            get
            {
                return _isWeightPotentiallyValid;
            }
        }

        public GwpIconStatus( IQualityStateService qualityStateService, ILoadcell loadcell )
        {
            _qualityStateService = qualityStateService;
            _loadcell = loadcell;

            _qualityStateService.PropertyChanged += QualityStateServiceOnPropertyChanged;
            _loadcell.StateChanged += LoadcellOnStateChanged;
            // This initial computation runs before anyone can subscribe to PropertyChanged, so its
            // event reaches no listener.
            UpdateGwpStatus();
        }

        /// <summary>
        /// Any property change on the service, whatever its name, triggers a full recalculation.
        /// </summary>
        private void QualityStateServiceOnPropertyChanged( Object sender, PropertyChangedEventArgs propertyChangedEventArgs )
        {
            UpdateGwpStatus();
        }

        private void LoadcellOnStateChanged( Object sender, StateChangedEventArgs stateChangedEventArgs )
        {
            UpdateGwpStatus();
        }

        private void UpdateGwpStatus()
        {
            // Stop listening to events.
            if ( _disposed )
            {
                return;
            }

            _isEnabled = _qualityStateService.GwpApprovedModeEnabled;
            // An unapproved balance takes precedence and forces IsWeightInvalid to false, so at
            // most one invalid flag is true. Example: balance and weight both NotApproved give
            // balance invalid true, weight invalid false, potentially valid false.
            _isBalanceInvalid = _qualityStateService.GwpApprovedBalanceState == GwpApprovedState.NotApproved;
            _isWeightInvalid = !_isBalanceInvalid && _qualityStateService.GwpApprovedWeightState == GwpApprovedState.NotApproved;
            // True only when neither invalid flag is set. These three flags do not depend on
            // IsEnabled.
            _isWeightPotentiallyValid = !_isWeightInvalid && !_isBalanceInvalid;
            // The icon needs the mode enabled and the load cell in Weighing; any other operating
            // state hides it.
            _isShown = _isEnabled && _loadcell.OperatingState == OperatingState.Weighing;
            // An empty name signals that all properties changed, so one event covers all five
            // flags.
            FirePropertyChanged( String.Empty );
        }

        private void FirePropertyChanged( String propertyName )
        {
            // Copy to local variable to make clearing up events easier and thread safer
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if ( propertyChanged == null )
            {
                return;
            }

            propertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The PropertyChanged subscribers of this object are not cleared here, only its own
        /// subscriptions to the two sources.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;

            _loadcell.StateChanged -= LoadcellOnStateChanged;
            _qualityStateService.PropertyChanged -= QualityStateServiceOnPropertyChanged;
        }
    }
}
