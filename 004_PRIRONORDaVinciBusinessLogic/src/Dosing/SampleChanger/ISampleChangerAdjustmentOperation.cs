using System;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Defines an interface to provide sample changer adjustment operation as common operation
    /// management interface used by HomeTab.
    /// </summary>
    public interface ISampleChangerAdjustmentOperation : IOperation
    {
        /// <summary>
        /// Notifies that adjustment of sample changer is finished.
        /// </summary>
        event EventHandler<EventArgs> OnFinishAdjustment;

        /// <summary>
        /// Terminates sample changer adjustment.
        /// </summary>
        /// <param name="callback">The sample changer adjustment cancel callback.</param>
        void TerminateSampleChangerAdjustment(OperationCancelCallback callback);
    }
}
