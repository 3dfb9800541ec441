/*
 * Disposable, activatable GUI service contract: set or remove the current automatic door settings
 * type, and capture the door aperture.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.CaptureDoorOpening {
    public interface ICaptureDoorApertureGuiService : IDisposable, IActivatableService {
        void SetCurrentDoorSettingsType(AutomaticDoorSettingsType doorSettingsType);

        void RemoveCurrentDoorSettingsType();

        void CaptureDoorAperture();
    }
}
