/*
 * RFID tag GUI service: formats or views tags from the menu or item workflow, tests the reader,
 * and reports dialog visibility changes.
 */
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Rfid {
    public interface IAccessRfidTagGuiService {
        bool IsDialogVisible { get; }

        event EventHandler DialogVisibilityChanged;

        void FormatRfidTagFromMenu();

        void FormatRfidTagFromItemWorkflow();

        void ViewRfidTagFromItemWorkflow();
        
        void TestRfidReader();
    }
}
