namespace PRIRONOR.DaVinci.Gui.GuiServices.Weighing
{
    using System;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

    /// <summary>
    /// Status bars for the plain (not environment aware) operating state and result creation
    /// states. These bars are only shown while no environment aware process runs, because that
    /// process shows its own bar (see UpdateEnvironmentAwareWeighingState).
    /// </summary>
    public partial class EnvironmentAwareWeighingGuiService
    {
        private bool IsEnvironmentAwareProcessRunning
        {
            get { return this._environmentAwareWeighingService.EnvironmentAwareWeighingState != EnvironmentAwareWeighingState.Idle; }
        }

        /// <summary>
        /// Shows a taring or zeroing bar for the given operating state; every other state hides
        /// the bar. An unchanged state keeps the current bar.
        /// </summary>
        private void UpdateOperatingState(OperatingState operatingState)
        {
            if (operatingState == this._lastVisualizedOperatingState && this._operatingStateStatusBarId != Guid.Empty)
            {
                return;
            }

            this._lastVisualizedOperatingState = operatingState;

            var oldId = this._operatingStateStatusBarId;
            this._operatingStateStatusBarId = Guid.Empty;

            if (!this.IsEnvironmentAwareProcessRunning)
            {
                switch (operatingState)
                {
                    case OperatingState.Taring:
                        this._operatingStateStatusBarId = this.ShowEnvironmentAwareWeighingProgressWithoutCancel(LocalizationHelper.Translate(TaringStatusBarMessage));
                        break;
                    case OperatingState.Zeroing:
                        this._operatingStateStatusBarId = this.ShowEnvironmentAwareWeighingProgressWithoutCancel(LocalizationHelper.Translate(ZeroingStatusBarMessage));
                        break;
                }
            }

            this.HideStatusBar(oldId);
        }

        /// <summary>
        /// Shows the fetching weight bar while a main result is being created; the cancel button
        /// cancels the main result.
        /// </summary>
        private void UpdateMainResultCreationState()
        {
            var oldId = this._mainResultCreationStateStatusBarId;
            this._mainResultCreationStateStatusBarId = Guid.Empty;

            var state = this._environmentAwareWeighingService.MainResultCreationState;
            if (state != ResultCreationState.Off && !this.IsEnvironmentAwareProcessRunning)
            {
                string message;
                switch (state)
                {
                    case ResultCreationState.StableWeight:
                        message = CreateResultStableWeightStatusBarMessage;
                        break;
                    case ResultCreationState.Delayed:
                        message = CreateResultDelayedStatusBarMessage;
                        break;
                    default:
                        message = CreateResultImmediateStatusBarMessage;
                        break;
                }

                this._mainResultCreationStateStatusBarId = this.ShowEnvironmentAwareWeighingProgressWithNonEnvironmentAwareCancel(
                    LocalizationHelper.Translate(message),
                    this._environmentAwareWeighingService.CancelMainResult);
            }

            this.HideStatusBar(oldId);
        }

        /// <summary>
        /// Shows the fetching mean weight bar while a mean value result is being created; the
        /// cancel button cancels the mean value result.
        /// </summary>
        private void UpdateMeanValueResultCreationState()
        {
            var oldId = this._meanValueResultCreationStateStatusBarId;
            this._meanValueResultCreationStateStatusBarId = Guid.Empty;

            var state = this._environmentAwareWeighingService.MeanValueResultCreationState;
            if (state != ResultCreationState.Off && !this.IsEnvironmentAwareProcessRunning)
            {
                string message = state == ResultCreationState.Delayed
                    ? CreateMeanValueResultDelayedStatusBarMessage
                    : CreateMeanValueResultImmediateStatusBarMessage;

                this._meanValueResultCreationStateStatusBarId = this.ShowEnvironmentAwareWeighingProgressWithNonEnvironmentAwareCancel(
                    LocalizationHelper.Translate(message),
                    this._environmentAwareWeighingService.CancelMeanValueResult);
            }

            this.HideStatusBar(oldId);
        }

        /// <summary>
        /// Builds a cancel action: while an environment aware process runs it is cancelled,
        /// otherwise the given plain cancel action runs (if any).
        /// </summary>
        private Action CancelWeighing(Action nonEnvironmentAwareCancel)
        {
            return () =>
            {
                if (this.IsEnvironmentAwareProcessRunning)
                {
                    this._environmentAwareWeighingService.CancelEnvironmentAwareWeighing();
                }
                else if (nonEnvironmentAwareCancel != null)
                {
                    nonEnvironmentAwareCancel();
                }
            };
        }

        private Guid ShowEnvironmentAwareWeighingProgressWithEnvironmentAwareCancel(string message)
        {
            return this.ShowEnvironmentAwareWeighingProgress(message, this.CancelWeighing(null));
        }
    }
}
