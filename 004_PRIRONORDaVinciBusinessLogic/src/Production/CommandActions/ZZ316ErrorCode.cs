namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Error code dedicated to command ZZ_316_"Input Terminals Check"
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    internal enum ZZ316ErrorCode : byte
    {
        /// <summary>
        /// The number of parameter is not correct
        /// </summary>
        InvalidNumberOfParameters = 0,

        /// <summary>
        /// The value of parameter is not correct
        /// </summary>
        InvalidParameterValue = 1,

        /// <summary>
        /// The operation failed.
        /// </summary>
        OperationFailed = 2,
    }
}
