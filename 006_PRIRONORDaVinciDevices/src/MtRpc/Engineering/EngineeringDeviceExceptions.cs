namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Text;
    using global::System.CodeDom.Compiler;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;

    /// <summary>
    /// Defines the RPC exception id of unknown error.
    /// </summary>
    /// <value>Const is 1024.</value>
    /// <seealso cref="PRIRONOR.DaVinci.Devices.MtRpc.Engineering.EngineeringDeviceUnknownErrorException"/>
    /// <seealso cref="IEngineeringDeviceServer"/>
    /// <seealso cref="EngineeringDeviceStub"/>
    /// <seealso cref="IEngineeringDeviceProxy"/>
    /// <seealso cref="EngineeringDeviceProxy"/>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class EngineeringDeviceUnknownErrorException : global::PRIRONOR.Spectra.MtRpc.RpcException
    {
        #region Public Constants

        /// <summary>
        /// Defines the RPC exception id of unknown error.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;

        #endregion /Public Constants

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineeringDeviceUnknownErrorException"/> class.
        /// </summary>
        /// <seealso cref="PRIRONOR.DaVinci.Devices.MtRpc.Engineering.EngineeringDeviceUnknownErrorException"/>
        /// <seealso cref="IEngineeringDeviceServer"/>
        /// <seealso cref="EngineeringDeviceStub"/>
        /// <seealso cref="IEngineeringDeviceProxy"/>
        /// <seealso cref="EngineeringDeviceProxy"/>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public EngineeringDeviceUnknownErrorException()
            : base(Id, "Unknown error")
        { }

        #endregion /Public Constructors
    }

    /// <summary>
    /// Defines the RPC exception id of invalid parameter.
    /// </summary>
    /// <value>Const is 1025.</value>
    /// <seealso cref="PRIRONOR.DaVinci.Devices.MtRpc.Engineering.EngineeringDeviceInvalidParamException"/>
    /// <seealso cref="IEngineeringDeviceServer"/>
    /// <seealso cref="EngineeringDeviceStub"/>
    /// <seealso cref="IEngineeringDeviceProxy"/>
    /// <seealso cref="EngineeringDeviceProxy"/>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class EngineeringDeviceInvalidParamException : global::PRIRONOR.Spectra.MtRpc.RpcException
    {
        #region Public Constants

        /// <summary>
        /// Defines the RPC exception id of invalid parameter.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1025;

        #endregion /Public Constants

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineeringDeviceInvalidParamException"/> class.
        /// </summary>
        /// <seealso cref="PRIRONOR.DaVinci.Devices.MtRpc.Engineering.EngineeringDeviceInvalidParamException"/>
        /// <seealso cref="IEngineeringDeviceServer"/>
        /// <seealso cref="EngineeringDeviceStub"/>
        /// <seealso cref="IEngineeringDeviceProxy"/>
        /// <seealso cref="EngineeringDeviceProxy"/>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public EngineeringDeviceInvalidParamException()
            : base(Id, "Invalid parameter")
        { }

        #endregion /Public Constructors
    }
}
