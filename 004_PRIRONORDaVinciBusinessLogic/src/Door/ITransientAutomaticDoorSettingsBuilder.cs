using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    /// <summary>
    /// This defines the interface for the Transient Settings Builder
    /// to create settings instance of type <see cref="TransientAutomaticDoorSettings"/>
    /// In addition the interface is used for the setting type specific
    /// factory methods <see cref="ISettingsTypeHolder"/>
    /// Please see <see cref="ISettingsTypeHolder"/> as well, for a description
    /// on how to initialize the type specific instances.
    /// </summary>
    public interface ITransientAutomaticDoorSettingsBuilder
    {
        /// <summary>
        /// Builds a new instance of <see cref = "TransientAutomaticDoorSettings" />.
        /// </summary>
        /// <returns>A new instance of <see cref = "TransientAutomaticDoorSettings" />.</returns>
        TransientAutomaticDoorSettings Build();

        /// <summary>
        /// WithInnerDoorAutomationAperture  specifies the inner door automation aperture .
        /// This actually defines the value : "Inner door opening".
        /// </summary>
        /// <param name="innerDoorAutomationAperture">inner door automation aperture</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithInnerDoorAutomationAperture(int? innerDoorAutomationAperture);

        /// <summary>
        /// WithDoorMode  specifies the door mode .
        /// This actually defines the value : "Mode".
        /// </summary>
        /// <param name="doorMode">door mode</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithDoorMode(AutomaticDoorMode doorMode);

        /// <summary>
        /// WithAvailableDoorModes  specifies the available door modes .
        /// </summary>
        /// <param name="availableDoorModes">available door modes</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithAvailableDoorModes(IEnumerable<AutomaticDoorMode> availableDoorModes);

        /// <summary>
        /// WithDoorAutomationAperture specifies the door automation aperture parameter .
        /// This actually defines the value : "Door closed at".
        /// </summary>
        /// <param name="doorAutomationAperture">door opening width</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithDoorAutomationAperture(int doorAutomationAperture);

        /// <summary>
        /// WithDoorKeyLeftAction specifies the door action on mechanical door button triggering parameter.
        /// This actually defines the value : "Left Door key".
        /// </summary>
        /// <param name="doorKeyLeftAction">door action</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithDoorKeyLeftAction(DoorAutomationAction doorKeyLeftAction);

        /// <summary>
        /// WithDoorDoorKeyRightAction specifies the door action on mechanical door button triggering parameter .
        /// This actually defines the value : "Right Door key".
        /// </summary>
        /// <param name="doorKeyRightAction">door action</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithDoorDoorKeyRightAction(DoorAutomationAction doorKeyRightAction);

        /// <summary>
        /// WithDoorKeySmartViewAction specifies the door action on SmartSens left triggering parameter.
        /// This actually defines the value : "SMART-VIEW sensor".
        /// </summary>
        /// <param name="doorKeySmartViewAction">door action</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithDoorKeySmartViewAction(DoorAutomationAction doorKeySmartViewAction);

        /// <summary>
        /// WithSmartSensLeftAction specifies the door action on SmartSens left triggering parameter.
        /// This actually defines the value : "Left light curtain and obstacle detector".
        /// </summary>
        /// <param name="smartSensLeftAction">door action</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithSmartSensLeftAction(DoorAutomationAction smartSensLeftAction);

        /// <summary>
        /// WithSmartSensRightAction specifies the door action on SmartSens right triggering parameter .
        /// This actually defines the value : "Right light curtain and obstacle detector".
        /// </summary>
        /// <param name="smartSensRightAction">door action</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithSmartSensRightAction(DoorAutomationAction smartSensRightAction);

        /// <summary>
        /// WithDevicesAction specifies th door action on a device result.
        /// This actually defines the value : "Device output".
        /// </summary>
        /// <param name="devicesAction">door action</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithDevicesAction(DoorAutomationAction devicesAction);

        /// <summary>
        /// WithTareZeroResultAction specifies the door action on tare or zero triggering parameter
        /// This actually defines the value : "Tare-/Zero-Ergebnis"
        /// </summary>
        /// <param name="tareZeroResultAction">door action</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithTareZeroResultAction(DoorAutomationAction tareZeroResultAction);

        /// <summary>
        /// WithAvailableAutomationActions specified the available door actions
        /// </summary>
        /// <param name="availableAutomationActions">available door actions</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithAvailableAutomationActions(IEnumerable<DoorAutomationAction> availableAutomationActions);

        ///<summary>
        /// WithAvailableAutomationActionsForDevices specifies the available door actions for device oputput
        /// </summary>
        /// <param name="availableAutomationActionsForDevices">available door actions</param>
        /// <returns>the transient settings builder</returns>
        ITransientAutomaticDoorSettingsBuilder WithAvailableAutomationActionsForDevices(
            IEnumerable<DoorAutomationAction> availableAutomationActionsForDevices);
    }
}
