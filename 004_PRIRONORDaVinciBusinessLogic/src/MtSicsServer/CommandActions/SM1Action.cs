namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.Communication;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Implements the SM1 (compute mean value) command.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SM1", Justification = "SM1 is well known command name")]
    public class SM1Action : SMActionBase
    {
        /// <summary>
        /// The descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SM1", 2);

        /// <summary>
        /// The weighing service.
        /// </summary>
        private readonly IBasicRemoteWeighingService _weighingService;

        /// <summary>
        /// The cancel completed callback.
        /// </summary>
        private Action _cancelCompletedCallback;

        /// <summary>
        /// Initializes a new instance of the <see cref="SM1Action"/> class.
        /// </summary>
        /// <param name="weighingService">
        /// The weighing service.
        /// </param>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        public SM1Action(IBasicRemoteWeighingService weighingService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
            : base(weighingTaskApplicationFacade, CommandDescriptor)
        {
            this._weighingService = weighingService;
        }

        /// <summary>
        /// The cancel dynamic weighing.
        /// </summary>
        /// <param name="commandIsRunning">
        /// The command is running.
        /// </param>
        /// <param name="cancelCompletedCallback">
        /// The cancel completed callback.
        /// </param>
        protected override void CancelDynamicWeighing(bool commandIsRunning, Action cancelCompletedCallback)
        {
            // When running, the callback is held until the weighing service reports back through
            // CreateMeanResultCallback, which then invokes it instead of sending a result.
            if (commandIsRunning)
            {
                this._cancelCompletedCallback = cancelCompletedCallback;
                this._weighingService.CancelMeanValueResult();
            }
            else
            {
                // Nothing is pending, so cancellation completes at once.
                cancelCompletedCallback.Invoke();
            }
        }

        /// <summary>
        /// The execute dynamic weighing.
        /// </summary>
        protected override void ExecuteDynamicWeighing()
        {
            // Delay and duration come from the method captured in RegisterEventHandlers, which the
            // base runs before this call.
            this._weighingService.CreateMeanValueResult(this.GetCaptureDelay(), this.GetCaptureDuration(), this.CreateMeanResultCallback);
        }

        /// <summary>
        /// The can execute dynamic weighing.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        protected override bool CanExecuteDynamicWeighing()
        {
            return SmActionHelper.Sm1CanBeExecuted(this.WeighingTaskApplicationFacade, this._weighingService);
        }

        /// <summary>
        /// The create mean result callback.
        /// </summary>
        /// <param name="mainResultWithState">
        /// The main result with state.
        /// </param>
        private void CreateMeanResultCallback(MainResultWithState mainResultWithState)
        {
            // Arrives either with the finished mean value or after CancelMeanValueResult was
            // requested.
            MainResult mainResult = mainResultWithState.MainResult;
            CommandSender responseSender = this.GetResponseSender();

            // A null sender means RequestCancel already cleared it, so this call is the cancel
            // acknowledgement; the stored callback is then invoked once and cleared.
            if (responseSender == null)
            {
                this._cancelCompletedCallback.Invoke();
                this._cancelCompletedCallback = null;
                return;
            }

            // Clears the sender and unhooks the facade events so a later SM1 can start.
            this.StopDynamicWeighing();

            // Only an OK state yields a weight; a missing Properties or any other state falls back
            // to an error code.
            string responseArgument = mainResult.Properties != null && mainResult.Properties.State == ResultState.Ok
                ? SicsResponseArgument.CreateDynamicResultArgumentForFullWeightSample(mainResult.DisplayWeight)
                : GetErrorResponseArgument(mainResult);
            responseSender.Invoke(WeightResponseCommandName, responseArgument);
        }

        /// <summary>
        /// The get error response argument.
        /// </summary>
        /// <param name="mainResult">
        /// The main result.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private static string GetErrorResponseArgument(MainResult mainResult)
        {
            // Overload and TypeOver map to "+", Underload and TypeUnder to "-"; every other
            // status, or a missing net value, gives "I".
            if (IsResultStateFailedAndNetValueAvailable(mainResult))
            {
                switch (mainResult.DisplayWeight.NetValue.Status)
                {
                    case WeightStatus.Overload:
                    case WeightStatus.TypeOver:
                        return "+";
                    case WeightStatus.Underload:
                    case WeightStatus.TypeUnder:
                        return "-";
                }
            }

            return "I";
        }

        /// <summary>
        /// The is result state failed and net value available.
        /// </summary>
        /// <param name="mainResult">
        /// The main result.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool IsResultStateFailedAndNetValueAvailable(MainResult mainResult)
        {
            // Each member is checked in turn so a partial result never dereferences null.
            return mainResult.Properties != null
                   && mainResult.Properties.State == ResultState.Failed
                   && mainResult.DisplayWeight != null
                   && mainResult.DisplayWeight.NetValue != null;
        }

        /// <summary>
        /// The get capture delay.
        /// </summary>
        /// <returns>
        /// The <see cref="ushort"/>.
        /// </returns>
        private ushort GetCaptureDelay()
        {
            // Convert.ToUInt16 throws OverflowException for values outside 0..65535; the cast
            // assumes the method implements ICaptureModeConfigurationProvider.
            return Convert.ToUInt16(((ICaptureModeConfigurationProvider)this.WeighingMethod).CaptureModeConfiguration.CaptureDelay.Value);
        }

        /// <summary>
        /// The get capture duration.
        /// </summary>
        /// <returns>
        /// The <see cref="ushort"/>.
        /// </returns>
        private ushort GetCaptureDuration()
        {
            return Convert.ToUInt16(((ICaptureModeConfigurationProvider)this.WeighingMethod).CaptureModeConfiguration.CaptureDuration.Value);
        }
    }
}
