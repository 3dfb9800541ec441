using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Async method to cancel a routine test.
    /// </summary>
    /// <param name="forceCancel">True, if the cancel should be forced and any validotn should be ignored.</param>
    /// <param name="cancelRoutineTestCallback">Callback if routine test has been canceled or not.</param>
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public delegate void CancelRoutineTestHandler(bool forceCancel, Action<RoutineTestStopAction?> cancelRoutineTestCallback);

    /// <summary>
    /// Delegate for the CloseAutoDoors method.
    /// </summary>
    /// <param name="asyncCallback">Indicates whether the auto doors are closed or not.</param>
    public delegate void CloseAutoDoorsDelegate(Base.Threading.AsyncCallback<bool> asyncCallback);
}
