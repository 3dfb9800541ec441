//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------


namespace PRIRONOR.DaVinci.Gui.GuiServices.FileGuiService
{
    /// <summary>
    /// IExportAndPrintDialogInfo.
    /// </summary>
    /// <typeparam name="T">State</typeparam>
    public interface IExportAndPrintDialogsInfo<T>
    {
        /// <summary>
        /// Returns the text prefix.
        /// </summary>
        /// <param name="state">State</param>
        string GetTextPrefix(T state);

        /// <summary>
        /// Return the required disk space.
        /// </summary>
        ulong RequiredDiskSpace { get; }

        /// <summary>
        /// Return the progress title.
        /// </summary>
        /// <param name="state">State</param>
        string GetProgressTitle(T state);
        
        /// <summary>
        /// Return the progress icon.
        /// </summary>
        /// <param name="state">State</param>
        string GetProgressIcon(T state);

        /// <summary>
        /// Return the indicator, if the cancellation is allowed.
        /// </summary>
        /// <param name="state">State</param>
        bool GetCancelAllowed(T state);

        /// <summary>
        /// Cancel the print output in the second sender task.
        /// </summary>
        void CancelPrintOutput();
    }
}
