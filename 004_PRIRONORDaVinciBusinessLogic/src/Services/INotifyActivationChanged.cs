using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Services
{
    /// <summary>
    /// Notifies about changes of the activation state.
    /// </summary>
    public interface INotifyActivationChanged
    {
        /// <summary>
        /// Occurs when the activation state changed.
        /// </summary>
        event EventHandler ActivationChanged;
    }
}
