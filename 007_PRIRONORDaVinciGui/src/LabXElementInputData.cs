using System;

using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.Gui
{
    // Container for the information the DaVinci GUI will provide to the LabX in case of an input event
    // Gui takes a copy for itself; LabX part will get another copy
    public class LabXElementInputData
    {
        /// <summary>
        /// Shorthand for a plain button press: no changed value, not scanner input, keyboard OK not
        /// pressed.
        /// </summary>
        public LabXElementInputData(ButtonGroup buttonGroup, int index)
            : this(buttonGroup, index, null, false, false)
        {
        }

        // Constructor to map LabX values AND additionally GUI specifics
        public LabXElementInputData(ButtonGroup buttonGroup, int index, string changedValue, bool isScannerInput, bool isKeyboardOkPressed)
        {
            // All values are fixed once built; only ForceSend can change later.
            ButtonGroup = buttonGroup;
            Index = index;
            ChangedValue = changedValue;
            IsScannerInput = isScannerInput;
            IsKeyboardOkPressed = isKeyboardOkPressed;
        }

        public ButtonGroup ButtonGroup { get; private set; }

        public int Index { get; private set; }

        public string ChangedValue { get; private set; }

        public bool IsScannerInput { get; private set; }

        public bool IsKeyboardOkPressed { get; private set; }

        // Forced input notifications are send even if the GUI was not updated locally.
        public bool ForceSend { get; set; }

        /// <summary>
        /// ForceSend is not copied into the notification, so it only steers whether the caller
        /// sends it.
        /// </summary>
        public InputNotification CreateInputNotification(string windowId)
        {
            // The notification gets its window id from the caller; this object holds only the
            // button details.
            return new InputNotification
            {
                WindowId = windowId,
                PressedButtonGroup = ButtonGroup,
                PressedButtonIndex = Index,
                ChangedValue = ChangedValue,
                IsScannerInput = IsScannerInput,
                IsKeyboardOkPressed = IsKeyboardOkPressed,
            };
        }
    }
}
