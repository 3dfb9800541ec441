using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation {
    /// <summary>
    /// Interface for computation of properties
    /// </summary>
    public interface IPropertyComputation : IHeaderGuiServiceProperties, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Retrieves the system message with the highest urgency
        /// </summary>
        SystemMessage FirstSystemMessage { get; }
    }
}
