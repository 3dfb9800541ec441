using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay
{
    /// <summary>
    /// Interface for the weighing display service
    /// </summary>
    public interface IWeighingDisplayService : IDisposable
    {
        /// <summary>
        /// Activates the weighing display service to use a different calculator
        /// </summary>
        /// <param name="calculator">The calculator that should be used.</param>
        void Activate(IWeighingInCalculator calculator);

        /// <summary>
        /// Initializes the weighing display service.
        /// </summary>
        /// <param name="commandService">The application command service.</param>
        void Initialize(ICommandService commandService);

        /// <summary>
        /// Identifies if the device is in an error state.
        /// </summary>
        /// <returns>True if the device is in an error state false otherwise.</returns>
        bool IsInErrorState { get; }

        /// <summary>
        /// Identifies if the service is deactivated
        /// </summary>
        bool IsDeactivated { get; }

        /// <summary>
        /// The custom unit contains all information of the large unit
        /// </summary>
        CustomUnitDefinition CustomUnit { get; set; }

        /// <summary>
        /// Gwp icon to be displayed on the device display.
        /// </summary>
        GwpIcon GwpIcon { get; set; }

        ///<summary>
        /// MessageIcon state of the device. 
        ///</summary>
        MessageIcon MessageIcon { get; set; }

        /// <summary>
        /// Sets the wind and internal temperature simulation 
        /// </summary>
        /// <returns>True if successful otherwisefalse.</returns>
        bool SetTestMode(bool enabled);

        ///<summary>
        /// WeighingInConfiguration which is used for the weighing display service.
        ///</summary>
        IWeighingInConfiguration WeighingInConfiguration { get; set; }

        ///<summary>
        /// Occurs when a property is changed. 
        ///</summary>
        event PropertyChangedEventHandler PropertyChanged;
    }
}
