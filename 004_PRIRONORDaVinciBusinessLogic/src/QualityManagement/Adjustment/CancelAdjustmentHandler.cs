namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Handles the cancellation of an adjustment.
    /// </summary>
    /// <param name="forceCancel">Whether the cancellation is forced.</param>
    /// <param name="cancelAdjustmentCallback">Called with the resulting stop action.</param>
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public delegate void CancelAdjustmentHandler(bool forceCancel, Action<AdjustmentStopAction?> cancelAdjustmentCallback);
}
