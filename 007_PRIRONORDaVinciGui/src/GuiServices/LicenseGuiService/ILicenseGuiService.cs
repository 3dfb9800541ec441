//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

namespace PRIRONOR.DaVinci.Gui.GuiServices.LicenseGuiService
{
    /// <summary>
    /// Interface of the licensegui service.
    /// </summary>
    public interface ILicenseGuiService
    {
        /// <summary>
        /// Shows license registration wizard .
        /// </summary>
        void ShowLicenseRegistration();

        /// <summary>
        /// Checks if the DaVinci type allows licenses.
        /// </summary>
        /// <returns>true, if licenses are allowed; otherwise false.</returns>
        bool AreLicensesConfigurable { get; }
    }
} 
