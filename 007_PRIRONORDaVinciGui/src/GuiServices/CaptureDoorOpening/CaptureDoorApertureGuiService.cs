using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;

namespace PRIRONOR.DaVinci.Gui.GuiServices.CaptureDoorOpening {
    /// <summary>
    /// Lets the user take over the current opening of a door into the aperture field of the door
    /// automation settings: while a door's settings are open, capturing writes that door's
    /// opening width into the shown keyboard and closes it.
    /// </summary>
    public class CaptureDoorApertureGuiService : ICaptureDoorApertureGuiService {
        private readonly IKeyboardService _keyboardService;
        private readonly IDoorAutomationService _doorAutomationService;
        private AutomaticDoorSettingsType? _currentDoorSettingsType;
        private bool _isActive;
        private bool _disposed;

        public CaptureDoorApertureGuiService(IKeyboardService keyboardService, IDoorAutomationService doorAutomationService) {
            _keyboardService = keyboardService;
            _doorAutomationService = doorAutomationService;
        }

        public void Activate() {
            _isActive = true;
        }

        public void Deactivate() {
            _isActive = false;
            RemoveCurrentDoorSettingsType();
        }

        public void SetCurrentDoorSettingsType(AutomaticDoorSettingsType doorSettingsType) {
            _currentDoorSettingsType = doorSettingsType;
        }

        public void RemoveCurrentDoorSettingsType() {
            _currentDoorSettingsType = null;
        }

        public void CaptureDoorAperture() {
            if (!_isActive || _disposed || !_currentDoorSettingsType.HasValue || !_keyboardService.IsKeyboardShown) {
                return;
            }

            var openingWidth = _doorAutomationService.GetOpeningWidth(_currentDoorSettingsType.Value);
            _keyboardService.SetText(openingWidth.ToString(CultureInfo.CurrentCulture), true);
        }

        public void Dispose() {
            if (!_disposed) {
                _disposed = true;
                Deactivate();
            }
        }
    }
}
