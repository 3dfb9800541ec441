namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    /// <summary>
    /// Represents the result of reading dosing head data
    /// </summary>
    public enum ReadDosingHeadDataResult
    {
        /// <summary>No data was read.</summary>
        None,

        /// <summary>The dosing head data was read successfully.</summary>
        Succeeded,

        /// <summary>Reading of dosing head data was aborted.</summary>
        Aborted,

        /// <summary>Reading of dosing head data failed.</summary>
        Failed,
    }
}
