using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.SmartSens
{
    /// <summary>
    /// Smart Sens service; it can also trigger door automation and be activated or deactivated.
    /// </summary>
    public interface ISmartSensService : INotifyPropertyChanged, IDisposable, IDoorAutomationTrigger, IActivatableService
    {
        /// <summary>
        /// Gets a value indicating whether the service is available.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether an error status is signaled from the Smart Sens.
        /// </summary>
        bool IsInErrorState { get; }

        /// <summary>
        /// The execution strategy is supplied here rather than through a constructor.
        /// </summary>
        void Initialize(ICommandExecutionStrategy commandExecutionStrategy);
    }
}
