using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines a handler for events concerning the input of values
    /// </summary>
    /// <param name="inputData">The data of the input</param>
    /// <returns>True if the handler handled the input result event, otherwise false</returns>
    public delegate bool LabXElementInputHandler(LabXElementInputData inputData);

    /// <summary>
    /// Defines the possible places where where workaction areas can reside
    /// </summary>
    public enum LabXGridHost
    {
        /// <summary>
        /// Indicates that the workaction area resides in the container scree content
        /// </summary>
        ContainerScreenContent,

        /// <summary>
        /// Indicates that the workaction area resides in a dialog
        /// </summary>
        Dialog
    }
}
