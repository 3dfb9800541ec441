//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService
{
    /// <summary />
    public interface IFileGuiServiceFileOptionsViewModel
    {
        /// <summary />
        void ShowMessageBox(string title, string icon, Action<Workaction, FileServiceType> hideCallback, bool hasPreviousStep, bool hasNextStep);

        /// <summary />
        void HideMessageBox();
    }
}
