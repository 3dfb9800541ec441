namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Qualitätseinschränkung aufgrund von Problemen mit der Hardware.
    /// Reagiert auf Änderungen der Hardwareüberwachung mit einer Änderung seines StatusLightState.
    /// </summary>
    public class HardwareQualityLimitation : BaseQualityLimitation
    {
        private IHardwareMonitor _hardwareMonitor;

        /// <summary>
        /// Subscribes to the monitor's PropertyChanged, so the monitor holds a reference to this
        /// instance until ReleaseResources unsubscribes.
        /// </summary>
        public HardwareQualityLimitation(IHardwareMonitor hardwareMonitor)
        {
            // Starting values are only a baseline; Update below recalculates them at once and
            // raises OnChanged if any differ.
            StatusLightState = StatusLightState.Error;
            GwpApprovedBalanceState = GwpApprovedState.Approved;
            GwpApprovedWeighingIndicatorState = GwpApprovedState.Approved;

            _hardwareMonitor = hardwareMonitor;
            _hardwareMonitor.PropertyChanged += OnHardwareMonitorPropertyChanged;

            // Needed so the state reflects the monitor's current values at once instead of waiting
            // for the first change event.
            Update();
        }

        /// <summary>
        /// Gibt an ob der Speicher für Nachweise voll ist.
        /// </summary>
        public bool AlibiMemoryFull
        {
            get;            
            private set;
        }

        /// <summary>
        /// Gibt an ob der Speicher für Nachweise(fast) voll ist
        /// </summary>
        public bool AlibiMemoryAlmostFull
        {
            get;
            private set;
        }

        /// <summary>
        /// Gibt an ob der Speicher für Nachweise ausgefallen ist
        /// </summary>
        public bool AlibiMemoryNotWorking
        {
            get ;
            internal set ;
        }

        /// <summary>
        /// Aktualisiert die internen Variablen und errechnet den StatusLightState und GwpApprovedState
        /// </summary>
        private void Update()
        {
            var hasChanged = false;

            var problemWithBalance = _hardwareMonitor.CommunicationWithWeighingBridgeNotPossible;
            var problemWithAutomaticDoor = _hardwareMonitor.HasUnconfirmedWarningForAutomaticDoorNotWorking;
            var problemWithOptionalHardware = _hardwareMonitor.HasUnconfirmedWarningForOptionalHardwareNotWorking;
            var balanceIsGwpApproved = !_hardwareMonitor.PairingErrorDetected;
            AlibiMemoryFull = _hardwareMonitor.AlibiMemoryFull;
            AlibiMemoryAlmostFull = _hardwareMonitor.AlibiMemoryAlmostFull;
            AlibiMemoryNotWorking = _hardwareMonitor.AlibiMemoryNotWorking;

            // Any single problem, including an almost-full evidence memory, is enough for the
            // limitation to count as met.
            bool isMet = problemWithBalance || problemWithAutomaticDoor || problemWithOptionalHardware ||
                         !balanceIsGwpApproved || AlibiMemoryFull || AlibiMemoryNotWorking || AlibiMemoryAlmostFull;
            if (IsMet != isMet)
            {
                IsMet = isMet;
                hasChanged = true;
            }

            // Door, optional hardware and almost-full memory only lower the light to Warning; the
            // other problems force Error. When nothing is met the light still shows Warning.
            var statusLightState = (problemWithBalance || !balanceIsGwpApproved || AlibiMemoryFull || AlibiMemoryNotWorking) ? StatusLightState.Error : StatusLightState.ActionRequired;
            if (StatusLightState != statusLightState)
            {
                StatusLightState = statusLightState;
                hasChanged = true;
            }

            // Only a pairing error affects approval; memory and communication problems leave both
            // approval states Approved.
            var gwpApprovedBalanceState = balanceIsGwpApproved ? GwpApprovedState.Approved : GwpApprovedState.NotApproved;
            if (GwpApprovedBalanceState != gwpApprovedBalanceState)
            {
                GwpApprovedBalanceState = gwpApprovedBalanceState;
                hasChanged = true;
            }
            var gwpApprovedWeighingIndicatorState = balanceIsGwpApproved ? GwpApprovedState.Approved : GwpApprovedState.NotApproved;
            if (GwpApprovedWeighingIndicatorState != gwpApprovedWeighingIndicatorState)
            {
                GwpApprovedWeighingIndicatorState = gwpApprovedWeighingIndicatorState;
                hasChanged = true;
            }

            // OnChanged fires at most once per update, even when several values change together,
            // and never when nothing changed.
            if (hasChanged)
            {
                OnChanged();
            }
        }

        /// <summary>
        /// Wird von der Überwachungsklasse aufgerufen, wenn sich eine relevante Eigenschaft ändert
        /// </summary>
        private void OnHardwareMonitorPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Deregistrieren der PropertyChanged Ereignisbehandlung
        /// </summary>
        protected override void ReleaseResources()
        {
            // Unsubscribing lets this instance be collected; after this, Update would fail on the
            // null monitor.
            _hardwareMonitor.PropertyChanged -= OnHardwareMonitorPropertyChanged;
            _hardwareMonitor = null;
        }
    }
}
