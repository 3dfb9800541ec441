using System;
using PRIRONOR.Spectra.GuiFramework;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interface for controlling the placement of message boxes.
    /// </summary>
    /// <remarks>
    /// Please note that we do have the IHostConnect interface connecting the page hosted
    /// view models (such as this one), but we deliberately don't use it as
    /// we don't want to lean on the XamlBridge in the View Model logics, instead we roll out our
    /// own connecting logic here.
    /// </remarks>
    /// <seealso cref="IViewModel"/>
    public interface IMessageBoxViewModel
    {
        /// <summary>
        /// Connect the given message box to make it show up in the GUI.
        /// </summary>
        /// <param name="messageBox">The object to connect</param>
        /// <param name="hideCallback">The callback to use when hiding</param>
        void ShowMessageBox(IMessageBox messageBox, Action hideCallback);

        /// <summary>
        /// Disconnect the current message to hide it from the GUI.
        /// </summary>
        void HideMessageBox();
    }
}
