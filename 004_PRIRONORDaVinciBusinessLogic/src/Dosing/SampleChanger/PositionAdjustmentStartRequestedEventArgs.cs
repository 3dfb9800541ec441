/*
 * Carries a request to start a sample changer position adjustment: who initiated it, plus an
 * optional callback through which the handler reports whether the adjustment started.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    public class PositionAdjustmentStartRequestedEventArgs : EventArgs
    {
        public PositionAdjustmentStartRequestedEventArgs(SampleChangerAdjustmentInitiator initiator, Action<bool> isStartedCallback)
        {
            Initiator = initiator;
            IsStartedCallback = isStartedCallback;
        }

        public SampleChangerAdjustmentInitiator Initiator { get; private set; }

        public Action<bool> IsStartedCallback { get; private set; }

        /// <summary>
        /// The null check lets raisers omit the callback while handlers still report
        /// unconditionally.
        /// </summary>
        public void InvokeOptionalIsStartedCallback(bool isStarted)
        {
            if (IsStartedCallback != null)
            {
                IsStartedCallback(isStarted);
            }
        }
    }
}
