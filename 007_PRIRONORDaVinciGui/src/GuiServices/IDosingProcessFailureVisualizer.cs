/*
 * Offers one show method per dosing failure, each named as a warning or critical message, covering
 * weight capture, the dosing lift, head coupling, vial detection, flow, powder hardness, taring,
 * capacity, RFID, persistence and sample changer resistance. Four of them take a closeAction: the
 * lift overload and lift blocked messages, the no-vial message and the position-not-reachable
 * message; the rest take no arguments apart from the no-vial flag.
 */
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices {
    /// <summary>
    /// Defines an interface to visualize errors which may occur during a dosing process.
    /// </summary>
    public interface IDosingProcessFailureVisualizer {
        void ShowCaptureWeightAlibiBusyWarningMessage();
        void ShowCaptureWeightAlibiErrorWarningMessage();
        void ShowCaptureWeightNotStableWarningMessage();
        void ShowCaptureWeightOverloadWarningMessage();
        void ShowCaptureWeightUnderloadWarningMessage();
        void ShowDosingLiftOverloadCriticalMessage(Action closeAction);
        void ShowDosingLiftBlockedWarningMessage(Action closeAction);
        void ShowHeadCouplingOperationWarningMessage();
        /// <summary>
        /// The flag picks whether the message includes the try-with-inactive-height-detect text.
        /// </summary>
        void ShowNoVialDetectedCriticalMessage(bool includeTextTryWithInactiveHeightDetect, Action closeAction);
        void ShowPositionNotReachableCriticalMessage(Action closeAction);
        void ShowPowderFlowTooLowCriticalMessage();
        void ShowLiquidFlowTooLowCriticalMessage();
        void ShowPowderTooHardCriticalMessage();
        void ShowDosingOverloadWarningMessage();
        void ShowDosingUnderloadWarningMessage();
        void ShowRfidTagErrorWarningMessage();
        void ShowTareUnderloadWarningMessage();
        void ShowTareOverloadWarningMessage();
        void ShowTareNegativeGrossWeightWarningMessage();
        void ShowTareTimeoutWarningMessage();
        void ShowTargetWeightPlusTareWeightExceedsBalanceCapacityWarningMessage();
        void ShowCaptureWeightFailedWarningMessage();
        void ShowPersistenceWarning();
        void ShowSampleChangerTooStrongResistanceWarningMessage();
    }
}
