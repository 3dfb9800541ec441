namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Guards
{
    /// <summary>
    /// Keeps settings keys out of exports.
    /// </summary>
    internal interface IExportGuard
    {
        /// <summary>
        /// Returns true if the given key description is prohibited for export.
        /// </summary>
        /// <param name="key">Some string</param>
        /// <returns>True, if key is prohibited for export.</returns>
        bool IsProhibited(string key);
    }
}
