//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService
{
    /// <summary />
    public interface IFileGuiServiceUsbSearchViewModel
    {
        /// <summary />
        void ShowMessageBox(string title, string icon, Action<Workaction, string> hideCallback, ulong requiredDiskSpace, bool hasPreviousStep, bool hasNextStep);

        /// <summary />
        void HideMessageBox();
    }
}
