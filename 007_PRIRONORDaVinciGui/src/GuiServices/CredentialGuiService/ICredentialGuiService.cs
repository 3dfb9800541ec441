//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;
using System.Net;

namespace PRIRONOR.DaVinci.Gui.GuiServices.CredentialGuiService
{
    /// <summary>
    /// Interface which the credential gui service implements.
    /// </summary>
    public interface ICredentialGuiService : INotifyPropertyChanged
    {
        /// <summary>
        /// Display the credential fly in.
        /// </summary>
        void ShowDialog(string title, NetworkCredential existingCredential, Func<NetworkCredential, bool> credentialVerification, Action<Workaction, NetworkCredential> resultCallback);

        /// <summary />
        void HideDialog();

        /// <summary>
        /// Gets a Boolean value whether the logon prompt is shown or not.
        /// </summary>
        bool IsDialogShown { get; }
    }
} 
