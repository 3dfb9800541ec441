//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Security;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;

namespace PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService
{
    /// <summary />
    public interface IFileGuiServiceFileServerTestAccessModel
    {
        /// <summary />
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowMessageBox(string icon, Action<Workaction, string, FileServiceType, NetworkCredential> hideCallback, Action<Workaction, string, NetworkCredential, Action<Workaction, FileServiceType, NetworkCredential>> failureCallback, Action<Workaction, FileServiceType, NetworkCredential> testCallback, NetworkCredential credential, ConnectionUse connectionUse, WNetError errorCode, string errorText, bool hasPreviousStep, bool hasNextStep);
        /// <summary />
        void HideMessageBox();
    }
}
