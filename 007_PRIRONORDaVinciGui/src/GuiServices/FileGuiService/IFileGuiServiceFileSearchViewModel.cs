//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.Net;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService
{
    /// <summary />
    public interface IFileGuiServiceFileSearchViewModel
    {
        /// <summary />
        bool ShowMessageBox(string title, string icon, string path, string fileEnding, Action<Workaction, string, FileServiceType, NetworkCredential> hideCallback, FileServiceType fileServiceType, NetworkCredential credential, bool hasPreviousStep);

        /// <summary />
        void HideMessageBox();
    }
}
