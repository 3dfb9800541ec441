namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Guards
{
    /// <summary>
    /// Rejects settings keys during import.
    /// </summary>
    internal interface IImportGuard
    {
        /// <summary>
        /// Returns true if the given key description is prohibited for import.
        /// </summary>
        /// <param name="key">Some string</param>
        /// <returns>True, if key is prohibited for import.</returns>
        bool IsProhibited(string key);
    }
}
