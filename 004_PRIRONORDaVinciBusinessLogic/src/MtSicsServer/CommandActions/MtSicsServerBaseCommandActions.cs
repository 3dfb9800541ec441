using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// The first IDs are always bound to SartoriusCalSignals and should not be changed.
    /// If a second ID already exists, it should never be removed or changed, because LabX uses those IDs for configuration.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum FunctionId
    {
        /// <summary>
        /// Tare is 1 and Zero follows as 2. No member is 0, so default(FunctionId) is not a valid
        /// id.
        /// </summary>
        Tare = 1,
        Zero
    }

    /// <summary>
    /// The first IDs are always bound to SartoriusCalSignals and should not be changed.
    /// If a second ID already exists, it should never be removed or changed, because LabX uses those IDs for configuration.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum DevicesWithSerialNumber
    {
        DosingLift = 5,
        DosingModule,
        /// <summary>
        /// Numbering jumps from 6 to 8, so 7 is unused. Mcp follows as 9.
        /// </summary>
        SampleChanger = 8,
        Mcp
    }

    /// <summary>
    /// Manages the error numbers from the S-SICS manual.
    /// All are used, although not all ErrorCode values are used by PRIRONOR-SICS derived from the S-SICS.
    /// OperationFailed is an ErrorCode added for the manual adjustment function, which is not included in the S-SICS.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    enum ErrorCode : byte
    {
        /// <summary>
        /// The storage type is byte, so each code fits in one byte. The values run from 0 to 4.
        /// </summary>
        InvalidId = 0,
        InvalidNumberOfParameters = 1,
        InvalidParameterValue = 2,
        InvalidCalibrationReference = 3,
        OperationFailed = 4
    }

    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum KeyControlMode
    {
        /// <summary>
        /// Starts at 1, and the rest follow as 2, 3 and 4. No member is 0.
        /// </summary>
        ExecutionWithoutIndication = 1,
        NoExecutionWithoutIndication,
        NoExecutionWithIndication,
        ExecutionWithIndication
    }
}
