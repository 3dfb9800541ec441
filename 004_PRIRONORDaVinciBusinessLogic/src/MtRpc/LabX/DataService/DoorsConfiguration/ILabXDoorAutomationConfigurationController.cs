using PRIRONOR.DaVinci.BusinessLogic.Door;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    /// <summary>
    /// Configuration of automatic doors, which is available for LabX
    /// </summary>
    public interface ILabXDoorAutomationConfigurationController : ILabXInterfaceDoorAutomationConfiguration 
    {
        #region Properties

        /// <summary>
        /// Gets the linear door settings.
        /// </summary>
        /// <value>The linear door settings.</value>
        IList<DoorSettingsAdapter> LinearDoorSettings { get; }

        /// <summary>
        /// Gets the radial door settings.
        /// </summary>
        /// <value>The radial door settings.</value>
        DoorSettingsAdapter RadialDoorSettings { get; }

        /// <summary>
        /// Gets the xml serialized settings.
        /// </summary>
        /// <value>The xml serialized settings.</value>
        string SerializedSettings { get; }

        #endregion
    }

    /// <summary>
    /// Door operations for LabX that take the request contracts directly. The controller interface
    /// adds the linear doors as a list, the radial door as a single entry, and the serialized
    /// settings. ApplyUserSettings here takes a request contract, while the one on
    /// ILabXDoorAutomationConfiguration takes door settings. They are separate methods despite the
    /// shared name.
    /// </summary>
    public interface ILabXInterfaceDoorAutomationConfiguration
    {
        /// <summary>
        /// Sets the automatic door mode.
        /// </summary>
        /// <param name="parameters">Automatic door mode and door id of requested door.</param>
        void SetAutomaticDoorMode(LabXContracts.Midl.SetAutomaticDoorModeRequest parameters);

        /// <summary>
        /// Sets the automatic door configuration.
        /// </summary>
        /// <param name="parameters">The door settings and door id of requested door.</param>
        void SetAutomaticDoorConfiguration(LabXContracts.Midl.SetAutomaticDoorConfigurationRequest parameters);

        /// <summary>
        /// Sets the Linx settings
        /// </summary>
        /// <param name="parameters"></param>
        void ApplyUserSettings(LabXContracts.Midl.ApplyUserSettingsRequest parameters);
    }
}
