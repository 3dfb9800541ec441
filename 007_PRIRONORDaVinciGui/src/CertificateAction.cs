//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Represents the possible actions.
    /// </summary>
    public enum CertificateAction
    {
        /// <summary>
        /// The processing of the certificate was successfully finished.
        /// </summary>
        Done = 0,
        /// <summary>
        /// The workflow was cancelled after the processing of the certificate was finished.
        /// The retrieved certificate will be installed.
        /// </summary>
        Install = 1
    }
}
