using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using AdjustmentType = PRIRONOR.DaVinci.Base.AdjustmentType;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>Represents the C3 SICS command used to trigger internal verification adjustment.</summary>
    public class C3Action : C1C3ActionBase
    {
        private readonly IServiceModeController _serviceModeController;
        private readonly IC3ActionWithServiceAdjustment _c3ActionWithServiceAdjustment;
        private static readonly ILog Log = LogManager.GetLogger(typeof(C3Action));

        /// <summary>Gets the common command descriptor for this command.</summary>
        /// <value>The static <see cref="SicsCommandDescriptor"/> instance for this command.</value>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("C3", 2);

        /// <summary>
        /// Initializes a new instance of the <see cref="C3Action" /> class.
        /// </summary>
        /// <param name="adjustmentLauncher">The adjustment launcher.</param>
        /// <param name="adjustmentService">The adjustment service.</param>
        /// <param name="mtSicsConfiguration">The PRIRONOR-SICS configuration.</param>
        /// <param name="daVinciApplication">The DaVinci application.</param>
        /// <param name="serviceModeController">Service mode controller.</param>
        /// <param name="c3ActionWithServiceAdjustment">Action for C3 with service adjustment.</param>
        /// <param name="worker">a worker instance for the awaiting of the device state.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "c")]
        public C3Action(IAdjustmentLauncher adjustmentLauncher,
                        IAdjustmentService adjustmentService,
                        IMtSicsAdjustmentConfiguration mtSicsConfiguration, 
                        IDaVinciApplication daVinciApplication, 
                        IServiceModeController serviceModeController, 
                        IC3ActionWithServiceAdjustment c3ActionWithServiceAdjustment,
                        IWorker worker)
            : base(adjustmentLauncher, adjustmentService, mtSicsConfiguration, daVinciApplication, worker, CommandDescriptor)
        {
            _serviceModeController = ParameterHelper.ThrowIfNull(serviceModeController, "serviceModeController");
            _c3ActionWithServiceAdjustment = ParameterHelper.ThrowIfNull(c3ActionWithServiceAdjustment, "c3ActionWithServiceAdjustment");
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The PRIRONOR-SICS command.</param>
        /// <param name="responseSender">The command sender used for response invocation.</param>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            if (command.ParseArgumentList().Any())
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }
            
            // C3 is refused during a bridge error or service operation, before the service
            // connection check below.
            if (DaVinciApplication.OperationState == OperationState.BridgeError)
            {
                responseSender(Descriptor.CommandName, "I");
                return;
            }
            
            if (DaVinciApplication.OperationState == OperationState.Service)
            {
                responseSender(Descriptor.CommandName, "I");
                return;
            }
            
            // With this service connection, the adjustment runs through the service path; the base
            // adjustment flow and ResponseSender are not used.
            if (_serviceModeController.IsLarsConnected)
            {
                _c3ActionWithServiceAdjustment.Execute(responseSender);
                return;
            }

            // C3 runs internal adjustments only, so an External configuration is refused as well
            // as None.
            if (AdjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.None || 
                AdjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.External ||
                DaVinciApplication.OperationState == OperationState.BridgeError)
            {
                responseSender(Descriptor.CommandName, "I");
                return;
            }

            // ResponseSender acts as the busy flag for the base flow; it is separate from the
            // service path's own flag.
            if (ResponseSender != null)
            {
                Log.Error("C3: Adjustment cannot be performed at present as another operation is taking place.");
                responseSender(Descriptor.CommandName, "I");
                return;
            }

            ResponseSender = responseSender;
            base.Execute(command, responseSender);
        }

        /// <summary>
        /// Requests to cancel the current command.
        /// </summary>
        /// <param name="cancelCompletedCallback">Called when the cancel request has completed.</param>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            // The service path is cancelled first; the base cancel runs only when its callback
            // fires, so the completion callback reaches the caller only after both have finished.
            _c3ActionWithServiceAdjustment.RequestCancel(() => CallToBaseRequestCancel(cancelCompletedCallback));
        }

        private void CallToBaseRequestCancel(Action cancelCompletedCallback)
        {
            base.RequestCancel(cancelCompletedCallback);
        }

        /// <summary>
        /// Handles the state of the adjustment.
        /// </summary>
        /// <param name="adjustmentState">The adjustment state.</param>
        protected override void HandleAdjustmentState(AdjustmentState adjustmentState)
        {
            /* do nothing */
        }

        /// <summary>
        /// Handles the adjustment start result.
        /// </summary>
        /// <param name="adjustmentStartResult">The <see cref="AdjustmentStartResult"/> indicating the state of the adjustment start.</param>
        protected override void HandleAdjustmentStartResult(AdjustmentStartResult adjustmentStartResult)
        {
            var responseSender = ResponseSender;
            if (responseSender == null)
                return;

            // "B" is sent on a successful or pending start, and the sender is kept for the final
            // response.
            if (adjustmentStartResult == AdjustmentStartResult.Success || adjustmentStartResult == AdjustmentStartResult.StartPending)
                responseSender(CommandDescriptor.CommandName, "B");
            else
            {
                responseSender(CommandDescriptor.CommandName, "I");
                ResponseSender = null;
            }
        }
    }
}
