/*
 * Service mode GUI contract: GoToContext opens a ServiceContext, such as the menu, the work
 * screen, adjustment states, mode deactivation or a repair, support, logging or configuration
 * task, and Hide closes it.
 */
using PRIRONOR.DaVinci.Devices.DeviceState.Generated;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Service {
    public enum ServiceContext {
        Menu,
        WorkScreen,
        AdjustmentStates,
        DeactivateServiceMode,
        DeactivateServiceModeWithoutUiCheck,

        BackupRepairData,
        RestoreRepairData,
        SaveSupportFile,
        DisconnectLars,
        ActivateWiFi,
        ImportLogConfiguration,
        ConfigureGwp,
        ExportBalanceConfiguration,
        
        /// <summary>
        /// Starts the devices error presentation
        /// </summary>
        ShowDeviceErrors
    }

    public interface IServiceGuiService {
        void GoToContext(ServiceContext context);
        void Hide();
        /// <summary>
        /// Nullable, so callers must allow for no level.
        /// </summary>
        DeviceStateLevel? MostUrgentDeviceStateLevel { get; }
    }
}
