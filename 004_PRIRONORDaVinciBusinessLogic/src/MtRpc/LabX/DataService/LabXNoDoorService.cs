using System;

using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    /// <summary>
    /// Specialization of <see cref="LabXLinearDoorService"/> which is used when no door is attached.
    /// Although all relevant methods for auto draft shields are available,
    /// they do not provide any functionality (e.g. door is not opened).
    /// This is required to keep module compatibility for LabX calls and responses.
    /// </summary>
    internal class LabXNoDoorService : LabXLinearDoorService
    {
        /// <inheritdoc />
        public LabXNoDoorService(
            IDoorService doorService, 
            ILabXDataNotifier dataNotifier,
            DoorsConfiguration.ILabXDoorAutomationConfigurationController configurationController,
            IWorker businessWorker)
            : base(
                  doorService, 
                  dataNotifier,
                  configurationController,
                  businessWorker)
        {
        }

        /// <inheritdoc />
        public override void OpenDraftShields(OpenDraftShieldRequest request)
        {
            // Just send that the draft shield was opened
            BusinessWorker.DoTask(delegate
            {
                // Nothing moves, so the answer is handed to BusinessWorker straight away with
                // default values, the same way the radial variant answers when no door is to be
                // opened.
                DataNotifier.SendDraftShieldOperationFinished(new OnDraftShieldOperationFinishedAnswer());
            });
        }

        /// <inheritdoc />
        public override void CloseDraftShields(CloseDraftShieldRequest parameters)
        {
            // Just send that the draft shield was closed
            BusinessWorker.DoTask(delegate
            {
                DataNotifier.SendDraftShieldOperationFinished(new OnDraftShieldOperationFinishedAnswer());
            });
        }

        /// <inheritdoc />
        public override GetDraftShieldStateReply GetDraftShieldState()
        {
            // A new default state is built on every call and no hardware is queried.
            return new GetDraftShieldStateReply()
            {
                DraftShieldState = new DraftShieldState()
            };
        }

        /// <inheritdoc />
        public override void Activate()
        {
            // Do nothing - this business class does not work with hardware, but just sends the response back to LabX
        }

        /// <inheritdoc />
        public override void Deactivate()
        {
            // Do nothing - this business class does not work with hardware, but just sends the response back to LabX
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            // Activate never subscribes to anything, so the only work here is suppressing
            // finalization.
            GC.SuppressFinalize(this);
        }
    }
}
