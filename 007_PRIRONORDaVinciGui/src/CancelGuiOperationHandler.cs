//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Encapsulates a method which is called to cancel a gui operation.
    /// </summary>
    /// <param name="cancelGuiOperationCallback">
    /// <para>
    /// <b>Must</b> be called by the CancelGuiOperationHandler method. Indicates that the cancel request is processed.
    /// </para>
    /// <para>
    /// If false, this indicates that the cancel request will not be executed and invokes the Continue Processing Confirmation Message Box. 
    /// Note: The CancelGuiOperationHandler only handles to the execution of the cancellation, no more than that. 
    /// It is important to decouple the number and behaviour of cancel-confirmation popups (a.k.a. Continue Processing) 
    /// from the command itself, to be able to cancel a command several times in a row.
    /// </para>
    /// </param>
    /// <param name="forceCancel">TRUE, if a possible abortion confirmation Message Box "Continue Processing" needs to be shown.</param>
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public delegate void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel);
}
