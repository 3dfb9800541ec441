namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using PRIRONOR.Spectra.MineZo;
    using PRIRONOR.Spectra.MineZo.Serializer;

    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Common;
    using System.Linq;

    /// <summary>
    /// Generated proxy class for the Loadcell interface
    /// </summary>
    public class LoadcellProxy : ProxyBase, ILoadcellProxy
    {
        #region MTU constants

        /// <summary>
        /// MTU size in octets of interface Loadcell
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LoadcellMtu = 57;


        #endregion

        #region Interface constants

        /// <summary>
        /// Interface Identifier (IFID) constant defined by the IDL
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LoadcellInterfaceId = 11;

        /// <summary>
        /// Interface Version number (IFVER) constant defined by the IDL
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LoadcellInterfaceVersion = 0;

        #endregion

        #region Private procedure index constants

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int ClearTareProcedureIndex = 0;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetTareProcedureIndex = 1;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetTareProcedureIndex = 2;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetUnitProcedureIndex = 3;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartHostWeightStreamProcedureIndex = 4;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartMainWeightStreamProcedureIndex = 5;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartWeighingDisplayWeightStreamProcedureIndex = 6;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StopHostWeightStreamProcedureIndex = 7;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StopMainWeightStreamProcedureIndex = 8;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StopWeighingDisplayWeightStreamProcedureIndex = 9;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartTareProcedureIndex = 10;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int TareImmediatelyProcedureIndex = 11;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartZeroProcedureIndex = 12;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int ZeroImmediatelyProcedureIndex = 13;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetReadabilityProcedureIndex = 14;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartServiceAdjustmentProcedureIndex = 15;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int ClearProcedureIndex = 16;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetSensorValuesProcedureIndex = 17;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetInternalWeightPositionProcedureIndex = 18;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetInternalWeightPositionProcedureIndex = 19;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentStatusProcedureIndex = 20;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CreateMainResultProcedureIndex = 21;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CancelMainResultProcedureIndex = 22;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CreateHostResultProcedureIndex = 23;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CancelHostResultProcedureIndex = 24;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetReadabilityProcedureIndex = 25;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartExternalAdjustmentProcedureIndex = 26;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartInternalAdjustmentProcedureIndex = 27;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int PostponeInternalAdjustmentProcedureIndex = 28;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int ReadyForFactProcedureIndex = 29;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetExternalAdjustmentWeightProcedureIndex = 30;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetUserAdjustmentProcedureIndex = 31;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetServiceAdjustmentProcedureIndex = 32;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetUpTimeProcedureIndex = 33;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentBalanceWeightStateProcedureIndex = 34;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetAdjustmentStateMachineStateProcedureIndex = 35;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CreateMeanValueResultProcedureIndex = 36;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CancelMeanValueResultProcedureIndex = 37;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartIntervalWeighingStreamProcedureIndex = 38;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StopIntervalWeighingStreamProcedureIndex = 39;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int IsCreateMeanValueResultAvailableProcedureIndex = 40;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetUnitRangeResolutionProcedureIndex = 41;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentDeadLoadProcedureIndex = 42;

        /// <summary>
        /// Procedure index in the request message definition
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartInitZeroProcedureIndex = 43;

        #endregion

        #region Member variables

        /// <summary>
        /// Response handling object for procedure 'ClearTare'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _clearTareWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetTare'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<TareWeightResult> _getTareWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'SetTare'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setTareWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'SetUnit'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setUnitWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartHostWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startHostWeightStreamWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartMainWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startMainWeightStreamWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartWeighingDisplayWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startWeighingDisplayWeightStreamWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StopHostWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _stopHostWeightStreamWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StopMainWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _stopMainWeightStreamWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StopWeighingDisplayWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _stopWeighingDisplayWeightStreamWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartTare'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startTareWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'TareImmediately'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<bool> _tareImmediatelyWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartZero'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startZeroWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'ZeroImmediately'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<bool> _zeroImmediatelyWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'SetReadability'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setReadabilityWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartServiceAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<float> _startServiceAdjustmentWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'Clear'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _clearWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetSensorValues'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<SensorValues> _getSensorValuesWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetInternalWeightPosition'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<GetInternalWeightPositionResult> _getInternalWeightPositionWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'SetInternalWeightPosition'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setInternalWeightPositionWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetCurrentStatus'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<GetCurrentStatusResult> _getCurrentStatusWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'CreateMainResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _createMainResultWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'CancelMainResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _cancelMainResultWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'CreateHostResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _createHostResultWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'CancelHostResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _cancelHostResultWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetReadability'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<Readability> _getReadabilityWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartExternalAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startExternalAdjustmentWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartInternalAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startInternalAdjustmentWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'PostponeInternalAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _postponeInternalAdjustmentWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'ReadyForFact'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _readyForFactWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'SetExternalAdjustmentWeight'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setExternalAdjustmentWeightWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'SetUserAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setUserAdjustmentWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'SetServiceAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setServiceAdjustmentWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetUpTime'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<SensorTimestamp> _getUpTimeWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetCurrentBalanceWeightState'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<BalanceWeightState> _getCurrentBalanceWeightStateWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetAdjustmentStateMachineState'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<AdjustmentStateMachineState> _getAdjustmentStateMachineStateWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'CreateMeanValueResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _createMeanValueResultWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'CancelMeanValueResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _cancelMeanValueResultWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartIntervalWeighingStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startIntervalWeighingStreamWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StopIntervalWeighingStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _stopIntervalWeighingStreamWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'IsCreateMeanValueResultAvailable'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<bool> _isCreateMeanValueResultAvailableWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetUnitRangeResolution'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<double[]> _getUnitRangeResolutionWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'GetCurrentDeadLoad'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<SignalProcessingSample> _getCurrentDeadLoadWaitHandle;

        /// <summary>
        /// Response handling object for procedure 'StartInitZero'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startInitZeroWaitHandle;

        /// <summary>
        /// Flag indicating if IDisposable implementation was disposed
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        /// <summary>
        /// Send message ByteSequence object for procedure 'ClearTare'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _clearTareSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetTare'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getTareSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'SetTare'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setTareSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'SetUnit'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setUnitSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartHostWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startHostWeightStreamSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartMainWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startMainWeightStreamSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartWeighingDisplayWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startWeighingDisplayWeightStreamSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StopHostWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _stopHostWeightStreamSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StopMainWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _stopMainWeightStreamSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StopWeighingDisplayWeightStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _stopWeighingDisplayWeightStreamSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartTare'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startTareSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'TareImmediately'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _tareImmediatelySequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartZero'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startZeroSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'ZeroImmediately'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _zeroImmediatelySequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'SetReadability'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setReadabilitySequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartServiceAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startServiceAdjustmentSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'Clear'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _clearSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetSensorValues'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getSensorValuesSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetInternalWeightPosition'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getInternalWeightPositionSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'SetInternalWeightPosition'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setInternalWeightPositionSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetCurrentStatus'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentStatusSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'CreateMainResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _createMainResultSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'CancelMainResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelMainResultSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'CreateHostResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _createHostResultSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'CancelHostResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelHostResultSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetReadability'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getReadabilitySequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartExternalAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startExternalAdjustmentSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartInternalAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startInternalAdjustmentSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'PostponeInternalAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _postponeInternalAdjustmentSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'ReadyForFact'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _readyForFactSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'SetExternalAdjustmentWeight'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setExternalAdjustmentWeightSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'SetUserAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setUserAdjustmentSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'SetServiceAdjustment'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setServiceAdjustmentSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetUpTime'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getUpTimeSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetCurrentBalanceWeightState'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentBalanceWeightStateSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetAdjustmentStateMachineState'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAdjustmentStateMachineStateSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'CreateMeanValueResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _createMeanValueResultSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'CancelMeanValueResult'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelMeanValueResultSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartIntervalWeighingStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startIntervalWeighingStreamSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StopIntervalWeighingStream'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _stopIntervalWeighingStreamSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'IsCreateMeanValueResultAvailable'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _isCreateMeanValueResultAvailableSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetUnitRangeResolution'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getUnitRangeResolutionSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'GetCurrentDeadLoad'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentDeadLoadSequence = new ByteSequence(0, 15);

        /// <summary>
        /// Send message ByteSequence object for procedure 'StartInitZero'
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startInitZeroSequence = new ByteSequence(0, 15);

        #endregion

        #region Constructors

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellProxy(byte targetNodeId)
            : base(targetNodeId, LoadcellInterfaceId, LoadcellInterfaceVersion)
        {
            // Construct 'ResultWaitHandle' objects with base sequence and increment for each procedure in the interface declaration
            _clearTareWaitHandle = new ResultWaitHandle<object>(_clearTareSequence.GetAndIncrement());
            _getTareWaitHandle = new ResultWaitHandle<TareWeightResult>(_getTareSequence.GetAndIncrement());
            _setTareWaitHandle = new ResultWaitHandle<object>(_setTareSequence.GetAndIncrement());
            _setUnitWaitHandle = new ResultWaitHandle<object>(_setUnitSequence.GetAndIncrement());
            _startHostWeightStreamWaitHandle = new ResultWaitHandle<object>(_startHostWeightStreamSequence.GetAndIncrement());
            _startMainWeightStreamWaitHandle = new ResultWaitHandle<object>(_startMainWeightStreamSequence.GetAndIncrement());
            _startWeighingDisplayWeightStreamWaitHandle = new ResultWaitHandle<object>(_startWeighingDisplayWeightStreamSequence.GetAndIncrement());
            _stopHostWeightStreamWaitHandle = new ResultWaitHandle<object>(_stopHostWeightStreamSequence.GetAndIncrement());
            _stopMainWeightStreamWaitHandle = new ResultWaitHandle<object>(_stopMainWeightStreamSequence.GetAndIncrement());
            _stopWeighingDisplayWeightStreamWaitHandle = new ResultWaitHandle<object>(_stopWeighingDisplayWeightStreamSequence.GetAndIncrement());
            _startTareWaitHandle = new ResultWaitHandle<object>(_startTareSequence.GetAndIncrement());
            _tareImmediatelyWaitHandle = new ResultWaitHandle<bool>(_tareImmediatelySequence.GetAndIncrement());
            _startZeroWaitHandle = new ResultWaitHandle<object>(_startZeroSequence.GetAndIncrement());
            _zeroImmediatelyWaitHandle = new ResultWaitHandle<bool>(_zeroImmediatelySequence.GetAndIncrement());
            _setReadabilityWaitHandle = new ResultWaitHandle<object>(_setReadabilitySequence.GetAndIncrement());
            _startServiceAdjustmentWaitHandle = new ResultWaitHandle<float>(_startServiceAdjustmentSequence.GetAndIncrement());
            _clearWaitHandle = new ResultWaitHandle<object>(_clearSequence.GetAndIncrement());
            _getSensorValuesWaitHandle = new ResultWaitHandle<SensorValues>(_getSensorValuesSequence.GetAndIncrement());
            _getInternalWeightPositionWaitHandle = new ResultWaitHandle<GetInternalWeightPositionResult>(_getInternalWeightPositionSequence.GetAndIncrement());
            _setInternalWeightPositionWaitHandle = new ResultWaitHandle<object>(_setInternalWeightPositionSequence.GetAndIncrement());
            _getCurrentStatusWaitHandle = new ResultWaitHandle<GetCurrentStatusResult>(_getCurrentStatusSequence.GetAndIncrement());
            _createMainResultWaitHandle = new ResultWaitHandle<object>(_createMainResultSequence.GetAndIncrement());
            _cancelMainResultWaitHandle = new ResultWaitHandle<object>(_cancelMainResultSequence.GetAndIncrement());
            _createHostResultWaitHandle = new ResultWaitHandle<object>(_createHostResultSequence.GetAndIncrement());
            _cancelHostResultWaitHandle = new ResultWaitHandle<object>(_cancelHostResultSequence.GetAndIncrement());
            _getReadabilityWaitHandle = new ResultWaitHandle<Readability>(_getReadabilitySequence.GetAndIncrement());
            _startExternalAdjustmentWaitHandle = new ResultWaitHandle<object>(_startExternalAdjustmentSequence.GetAndIncrement());
            _startInternalAdjustmentWaitHandle = new ResultWaitHandle<object>(_startInternalAdjustmentSequence.GetAndIncrement());
            _postponeInternalAdjustmentWaitHandle = new ResultWaitHandle<object>(_postponeInternalAdjustmentSequence.GetAndIncrement());
            _readyForFactWaitHandle = new ResultWaitHandle<object>(_readyForFactSequence.GetAndIncrement());
            _setExternalAdjustmentWeightWaitHandle = new ResultWaitHandle<object>(_setExternalAdjustmentWeightSequence.GetAndIncrement());
            _setUserAdjustmentWaitHandle = new ResultWaitHandle<object>(_setUserAdjustmentSequence.GetAndIncrement());
            _setServiceAdjustmentWaitHandle = new ResultWaitHandle<object>(_setServiceAdjustmentSequence.GetAndIncrement());
            _getUpTimeWaitHandle = new ResultWaitHandle<SensorTimestamp>(_getUpTimeSequence.GetAndIncrement());
            _getCurrentBalanceWeightStateWaitHandle = new ResultWaitHandle<BalanceWeightState>(_getCurrentBalanceWeightStateSequence.GetAndIncrement());
            _getAdjustmentStateMachineStateWaitHandle = new ResultWaitHandle<AdjustmentStateMachineState>(_getAdjustmentStateMachineStateSequence.GetAndIncrement());
            _createMeanValueResultWaitHandle = new ResultWaitHandle<object>(_createMeanValueResultSequence.GetAndIncrement());
            _cancelMeanValueResultWaitHandle = new ResultWaitHandle<object>(_cancelMeanValueResultSequence.GetAndIncrement());
            _startIntervalWeighingStreamWaitHandle = new ResultWaitHandle<object>(_startIntervalWeighingStreamSequence.GetAndIncrement());
            _stopIntervalWeighingStreamWaitHandle = new ResultWaitHandle<object>(_stopIntervalWeighingStreamSequence.GetAndIncrement());
            _isCreateMeanValueResultAvailableWaitHandle = new ResultWaitHandle<bool>(_isCreateMeanValueResultAvailableSequence.GetAndIncrement());
            _getUnitRangeResolutionWaitHandle = new ResultWaitHandle<double[]>(_getUnitRangeResolutionSequence.GetAndIncrement());
            _getCurrentDeadLoadWaitHandle = new ResultWaitHandle<SignalProcessingSample>(_getCurrentDeadLoadSequence.GetAndIncrement());
            _startInitZeroWaitHandle = new ResultWaitHandle<object>(_startInitZeroSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, LoadcellInterfaceId, LoadcellInterfaceVersion, dispatcher)
        {
            // Construct 'ResultWaitHandle' objects with base sequence and increment for each procedure in the interface declaration
            _clearTareWaitHandle = new ResultWaitHandle<object>(_clearTareSequence.GetAndIncrement());
            _getTareWaitHandle = new ResultWaitHandle<TareWeightResult>(_getTareSequence.GetAndIncrement());
            _setTareWaitHandle = new ResultWaitHandle<object>(_setTareSequence.GetAndIncrement());
            _setUnitWaitHandle = new ResultWaitHandle<object>(_setUnitSequence.GetAndIncrement());
            _startHostWeightStreamWaitHandle = new ResultWaitHandle<object>(_startHostWeightStreamSequence.GetAndIncrement());
            _startMainWeightStreamWaitHandle = new ResultWaitHandle<object>(_startMainWeightStreamSequence.GetAndIncrement());
            _startWeighingDisplayWeightStreamWaitHandle = new ResultWaitHandle<object>(_startWeighingDisplayWeightStreamSequence.GetAndIncrement());
            _stopHostWeightStreamWaitHandle = new ResultWaitHandle<object>(_stopHostWeightStreamSequence.GetAndIncrement());
            _stopMainWeightStreamWaitHandle = new ResultWaitHandle<object>(_stopMainWeightStreamSequence.GetAndIncrement());
            _stopWeighingDisplayWeightStreamWaitHandle = new ResultWaitHandle<object>(_stopWeighingDisplayWeightStreamSequence.GetAndIncrement());
            _startTareWaitHandle = new ResultWaitHandle<object>(_startTareSequence.GetAndIncrement());
            _tareImmediatelyWaitHandle = new ResultWaitHandle<bool>(_tareImmediatelySequence.GetAndIncrement());
            _startZeroWaitHandle = new ResultWaitHandle<object>(_startZeroSequence.GetAndIncrement());
            _zeroImmediatelyWaitHandle = new ResultWaitHandle<bool>(_zeroImmediatelySequence.GetAndIncrement());
            _setReadabilityWaitHandle = new ResultWaitHandle<object>(_setReadabilitySequence.GetAndIncrement());
            _startServiceAdjustmentWaitHandle = new ResultWaitHandle<float>(_startServiceAdjustmentSequence.GetAndIncrement());
            _clearWaitHandle = new ResultWaitHandle<object>(_clearSequence.GetAndIncrement());
            _getSensorValuesWaitHandle = new ResultWaitHandle<SensorValues>(_getSensorValuesSequence.GetAndIncrement());
            _getInternalWeightPositionWaitHandle = new ResultWaitHandle<GetInternalWeightPositionResult>(_getInternalWeightPositionSequence.GetAndIncrement());
            _setInternalWeightPositionWaitHandle = new ResultWaitHandle<object>(_setInternalWeightPositionSequence.GetAndIncrement());
            _getCurrentStatusWaitHandle = new ResultWaitHandle<GetCurrentStatusResult>(_getCurrentStatusSequence.GetAndIncrement());
            _createMainResultWaitHandle = new ResultWaitHandle<object>(_createMainResultSequence.GetAndIncrement());
            _cancelMainResultWaitHandle = new ResultWaitHandle<object>(_cancelMainResultSequence.GetAndIncrement());
            _createHostResultWaitHandle = new ResultWaitHandle<object>(_createHostResultSequence.GetAndIncrement());
            _cancelHostResultWaitHandle = new ResultWaitHandle<object>(_cancelHostResultSequence.GetAndIncrement());
            _getReadabilityWaitHandle = new ResultWaitHandle<Readability>(_getReadabilitySequence.GetAndIncrement());
            _startExternalAdjustmentWaitHandle = new ResultWaitHandle<object>(_startExternalAdjustmentSequence.GetAndIncrement());
            _startInternalAdjustmentWaitHandle = new ResultWaitHandle<object>(_startInternalAdjustmentSequence.GetAndIncrement());
            _postponeInternalAdjustmentWaitHandle = new ResultWaitHandle<object>(_postponeInternalAdjustmentSequence.GetAndIncrement());
            _readyForFactWaitHandle = new ResultWaitHandle<object>(_readyForFactSequence.GetAndIncrement());
            _setExternalAdjustmentWeightWaitHandle = new ResultWaitHandle<object>(_setExternalAdjustmentWeightSequence.GetAndIncrement());
            _setUserAdjustmentWaitHandle = new ResultWaitHandle<object>(_setUserAdjustmentSequence.GetAndIncrement());
            _setServiceAdjustmentWaitHandle = new ResultWaitHandle<object>(_setServiceAdjustmentSequence.GetAndIncrement());
            _getUpTimeWaitHandle = new ResultWaitHandle<SensorTimestamp>(_getUpTimeSequence.GetAndIncrement());
            _getCurrentBalanceWeightStateWaitHandle = new ResultWaitHandle<BalanceWeightState>(_getCurrentBalanceWeightStateSequence.GetAndIncrement());
            _getAdjustmentStateMachineStateWaitHandle = new ResultWaitHandle<AdjustmentStateMachineState>(_getAdjustmentStateMachineStateSequence.GetAndIncrement());
            _createMeanValueResultWaitHandle = new ResultWaitHandle<object>(_createMeanValueResultSequence.GetAndIncrement());
            _cancelMeanValueResultWaitHandle = new ResultWaitHandle<object>(_cancelMeanValueResultSequence.GetAndIncrement());
            _startIntervalWeighingStreamWaitHandle = new ResultWaitHandle<object>(_startIntervalWeighingStreamSequence.GetAndIncrement());
            _stopIntervalWeighingStreamWaitHandle = new ResultWaitHandle<object>(_stopIntervalWeighingStreamSequence.GetAndIncrement());
            _isCreateMeanValueResultAvailableWaitHandle = new ResultWaitHandle<bool>(_isCreateMeanValueResultAvailableSequence.GetAndIncrement());
            _getUnitRangeResolutionWaitHandle = new ResultWaitHandle<double[]>(_getUnitRangeResolutionSequence.GetAndIncrement());
            _getCurrentDeadLoadWaitHandle = new ResultWaitHandle<SignalProcessingSample>(_getCurrentDeadLoadSequence.GetAndIncrement());
            _startInitZeroWaitHandle = new ResultWaitHandle<object>(_startInitZeroSequence.GetAndIncrement());
        }

        #endregion

        #region Response handlers

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    // Add response handler for each of the procedures defined in the interfaces autogenerated constructor
                    new ResponseHandlerDefinition(ClearTareProcedureIndex, ClearTareResponseHandler),
                    new ResponseHandlerDefinition(GetTareProcedureIndex, GetTareResponseHandler),
                    new ResponseHandlerDefinition(SetTareProcedureIndex, SetTareResponseHandler),
                    new ResponseHandlerDefinition(SetUnitProcedureIndex, SetUnitResponseHandler),
                    new ResponseHandlerDefinition(StartHostWeightStreamProcedureIndex, StartHostWeightStreamResponseHandler),
                    new ResponseHandlerDefinition(StartMainWeightStreamProcedureIndex, StartMainWeightStreamResponseHandler),
                    new ResponseHandlerDefinition(StartWeighingDisplayWeightStreamProcedureIndex, StartWeighingDisplayWeightStreamResponseHandler),
                    new ResponseHandlerDefinition(StopHostWeightStreamProcedureIndex, StopHostWeightStreamResponseHandler),
                    new ResponseHandlerDefinition(StopMainWeightStreamProcedureIndex, StopMainWeightStreamResponseHandler),
                    new ResponseHandlerDefinition(StopWeighingDisplayWeightStreamProcedureIndex, StopWeighingDisplayWeightStreamResponseHandler),
                    new ResponseHandlerDefinition(StartTareProcedureIndex, StartTareResponseHandler),
                    new ResponseHandlerDefinition(TareImmediatelyProcedureIndex, TareImmediatelyResponseHandler),
                    new ResponseHandlerDefinition(StartZeroProcedureIndex, StartZeroResponseHandler),
                    new ResponseHandlerDefinition(ZeroImmediatelyProcedureIndex, ZeroImmediatelyResponseHandler),
                    new ResponseHandlerDefinition(SetReadabilityProcedureIndex, SetReadabilityResponseHandler),
                    new ResponseHandlerDefinition(StartServiceAdjustmentProcedureIndex, StartServiceAdjustmentResponseHandler),
                    new ResponseHandlerDefinition(ClearProcedureIndex, ClearResponseHandler),
                    new ResponseHandlerDefinition(GetSensorValuesProcedureIndex, GetSensorValuesResponseHandler),
                    new ResponseHandlerDefinition(GetInternalWeightPositionProcedureIndex, GetInternalWeightPositionResponseHandler),
                    new ResponseHandlerDefinition(SetInternalWeightPositionProcedureIndex, SetInternalWeightPositionResponseHandler),
                    new ResponseHandlerDefinition(GetCurrentStatusProcedureIndex, GetCurrentStatusResponseHandler),
                    new ResponseHandlerDefinition(CreateMainResultProcedureIndex, CreateMainResultResponseHandler),
                    new ResponseHandlerDefinition(CancelMainResultProcedureIndex, CancelMainResultResponseHandler),
                    new ResponseHandlerDefinition(CreateHostResultProcedureIndex, CreateHostResultResponseHandler),
                    new ResponseHandlerDefinition(CancelHostResultProcedureIndex, CancelHostResultResponseHandler),
                    new ResponseHandlerDefinition(GetReadabilityProcedureIndex, GetReadabilityResponseHandler),
                    new ResponseHandlerDefinition(StartExternalAdjustmentProcedureIndex, StartExternalAdjustmentResponseHandler),
                    new ResponseHandlerDefinition(StartInternalAdjustmentProcedureIndex, StartInternalAdjustmentResponseHandler),
                    new ResponseHandlerDefinition(PostponeInternalAdjustmentProcedureIndex, PostponeInternalAdjustmentResponseHandler),
                    new ResponseHandlerDefinition(ReadyForFactProcedureIndex, ReadyForFactResponseHandler),
                    new ResponseHandlerDefinition(SetExternalAdjustmentWeightProcedureIndex, SetExternalAdjustmentWeightResponseHandler),
                    new ResponseHandlerDefinition(SetUserAdjustmentProcedureIndex, SetUserAdjustmentResponseHandler),
                    new ResponseHandlerDefinition(SetServiceAdjustmentProcedureIndex, SetServiceAdjustmentResponseHandler),
                    new ResponseHandlerDefinition(GetUpTimeProcedureIndex, GetUpTimeResponseHandler),
                    new ResponseHandlerDefinition(GetCurrentBalanceWeightStateProcedureIndex, GetCurrentBalanceWeightStateResponseHandler),
                    new ResponseHandlerDefinition(GetAdjustmentStateMachineStateProcedureIndex, GetAdjustmentStateMachineStateResponseHandler),
                    new ResponseHandlerDefinition(CreateMeanValueResultProcedureIndex, CreateMeanValueResultResponseHandler),
                    new ResponseHandlerDefinition(CancelMeanValueResultProcedureIndex, CancelMeanValueResultResponseHandler),
                    new ResponseHandlerDefinition(StartIntervalWeighingStreamProcedureIndex, StartIntervalWeighingStreamResponseHandler),
                    new ResponseHandlerDefinition(StopIntervalWeighingStreamProcedureIndex, StopIntervalWeighingStreamResponseHandler),
                    new ResponseHandlerDefinition(IsCreateMeanValueResultAvailableProcedureIndex, IsCreateMeanValueResultAvailableResponseHandler),
                    new ResponseHandlerDefinition(GetUnitRangeResolutionProcedureIndex, GetUnitRangeResolutionResponseHandler),
                    new ResponseHandlerDefinition(GetCurrentDeadLoadProcedureIndex, GetCurrentDeadLoadResponseHandler),
                    new ResponseHandlerDefinition(StartInitZeroProcedureIndex, StartInitZeroResponseHandler),
                };
            }
        }

        #endregion

        #region Public method declarations

        /// <summary>
        /// Invokes procedure 'ClearTare' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void ClearTare()
        {
            ClearTare(null);
        }

        /// <summary>
        /// Invokes procedure 'ClearTare' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void ClearTare(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(ClearTareProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_clearTareSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _clearTareSequence.GetAndIncrement();
                _clearTareWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_clearTareWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'ClearTare'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void ClearTareResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _clearTareWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _clearTareWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _clearTareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetTare' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TareWeightResult GetTare()
        {
            return GetTare(null);
        }

        /// <summary>
        /// Invokes procedure 'GetTare' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TareWeightResult GetTare(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetTareProcedureIndex, 56);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getTareSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getTareSequence.GetAndIncrement();
                _getTareWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                TareWeightResult result = SyncWait(_getTareWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetTare'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetTareResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getTareWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.Read<TareWeightResult>();
                    _getTareWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getTareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'SetTare' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetTare(
            PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue tareValue)
        {
            SetTare(tareValue, null);
        }

        /// <summary>
        /// Invokes procedure 'SetTare' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetTare(
            PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue tareValue,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(SetTareProcedureIndex, 25);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(tareValue);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_setTareSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _setTareSequence.GetAndIncrement();
                _setTareWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_setTareWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'SetTare'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetTareResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setTareWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _setTareWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setTareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'SetUnit' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetUnit(
            WeightChannel channel,
            PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit unit)
        {
            SetUnit(channel, unit, null);
        }

        /// <summary>
        /// Invokes procedure 'SetUnit' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetUnit(
            WeightChannel channel,
            PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit unit,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(SetUnitProcedureIndex, 17);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(channel);
            messageWriter.Write(unit);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_setUnitSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _setUnitSequence.GetAndIncrement();
                _setUnitWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_setUnitWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'SetUnit'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetUnitResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setUnitWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _setUnitWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setUnitWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartHostWeightStream' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartHostWeightStream(
            byte updateRate)
        {
            StartHostWeightStream(updateRate, null);
        }

        /// <summary>
        /// Invokes procedure 'StartHostWeightStream' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartHostWeightStream(
            byte updateRate,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartHostWeightStreamProcedureIndex, 13);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(updateRate);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startHostWeightStreamSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startHostWeightStreamSequence.GetAndIncrement();
                _startHostWeightStreamWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_startHostWeightStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartHostWeightStream'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartHostWeightStreamResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startHostWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _startHostWeightStreamWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startHostWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartMainWeightStream' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartMainWeightStream(
            byte updateRate)
        {
            StartMainWeightStream(updateRate, null);
        }

        /// <summary>
        /// Invokes procedure 'StartMainWeightStream' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartMainWeightStream(
            byte updateRate,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartMainWeightStreamProcedureIndex, 13);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(updateRate);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startMainWeightStreamSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startMainWeightStreamSequence.GetAndIncrement();
                _startMainWeightStreamWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_startMainWeightStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartMainWeightStream'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartMainWeightStreamResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startMainWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _startMainWeightStreamWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startMainWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartWeighingDisplayWeightStream' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartWeighingDisplayWeightStream(
            byte updateRate,
            WeightChannel channel)
        {
            StartWeighingDisplayWeightStream(updateRate, channel, null);
        }

        /// <summary>
        /// Invokes procedure 'StartWeighingDisplayWeightStream' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartWeighingDisplayWeightStream(
            byte updateRate,
            WeightChannel channel,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartWeighingDisplayWeightStreamProcedureIndex, 16);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(updateRate);
            messageWriter.Write(channel);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startWeighingDisplayWeightStreamSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startWeighingDisplayWeightStreamSequence.GetAndIncrement();
                _startWeighingDisplayWeightStreamWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_startWeighingDisplayWeightStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartWeighingDisplayWeightStream'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartWeighingDisplayWeightStreamResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startWeighingDisplayWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _startWeighingDisplayWeightStreamWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startWeighingDisplayWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StopHostWeightStream' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopHostWeightStream()
        {
            StopHostWeightStream(null);
        }

        /// <summary>
        /// Invokes procedure 'StopHostWeightStream' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopHostWeightStream(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StopHostWeightStreamProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_stopHostWeightStreamSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _stopHostWeightStreamSequence.GetAndIncrement();
                _stopHostWeightStreamWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_stopHostWeightStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StopHostWeightStream'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StopHostWeightStreamResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _stopHostWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _stopHostWeightStreamWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _stopHostWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StopMainWeightStream' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopMainWeightStream()
        {
            StopMainWeightStream(null);
        }

        /// <summary>
        /// Invokes procedure 'StopMainWeightStream' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopMainWeightStream(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StopMainWeightStreamProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_stopMainWeightStreamSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _stopMainWeightStreamSequence.GetAndIncrement();
                _stopMainWeightStreamWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_stopMainWeightStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StopMainWeightStream'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StopMainWeightStreamResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _stopMainWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _stopMainWeightStreamWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _stopMainWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StopWeighingDisplayWeightStream' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopWeighingDisplayWeightStream()
        {
            StopWeighingDisplayWeightStream(null);
        }

        /// <summary>
        /// Invokes procedure 'StopWeighingDisplayWeightStream' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopWeighingDisplayWeightStream(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StopWeighingDisplayWeightStreamProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_stopWeighingDisplayWeightStreamSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _stopWeighingDisplayWeightStreamSequence.GetAndIncrement();
                _stopWeighingDisplayWeightStreamWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_stopWeighingDisplayWeightStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StopWeighingDisplayWeightStream'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StopWeighingDisplayWeightStreamResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _stopWeighingDisplayWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _stopWeighingDisplayWeightStreamWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _stopWeighingDisplayWeightStreamWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartTare' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartTare()
        {
            StartTare(null);
        }

        /// <summary>
        /// Invokes procedure 'StartTare' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartTare(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartTareProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startTareSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startTareSequence.GetAndIncrement();
                _startTareWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_startTareWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartTare'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartTareResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startTareWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _startTareWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startTareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'TareImmediately' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool TareImmediately()
        {
            return TareImmediately(null);
        }

        /// <summary>
        /// Invokes procedure 'TareImmediately' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool TareImmediately(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(TareImmediatelyProcedureIndex, 13);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_tareImmediatelySequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _tareImmediatelySequence.GetAndIncrement();
                _tareImmediatelyWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                bool result = SyncWait(_tareImmediatelyWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'TareImmediately'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void TareImmediatelyResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _tareImmediatelyWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.ReadBool();
                    _tareImmediatelyWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _tareImmediatelyWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartZero' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartZero()
        {
            StartZero(null);
        }

        /// <summary>
        /// Invokes procedure 'StartZero' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartZero(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartZeroProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startZeroSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startZeroSequence.GetAndIncrement();
                _startZeroWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_startZeroWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartZero'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartZeroResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startZeroWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _startZeroWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startZeroWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'ZeroImmediately' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ZeroImmediately()
        {
            return ZeroImmediately(null);
        }

        /// <summary>
        /// Invokes procedure 'ZeroImmediately' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ZeroImmediately(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(ZeroImmediatelyProcedureIndex, 13);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_zeroImmediatelySequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _zeroImmediatelySequence.GetAndIncrement();
                _zeroImmediatelyWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                bool result = SyncWait(_zeroImmediatelyWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'ZeroImmediately'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void ZeroImmediatelyResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _zeroImmediatelyWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.ReadBool();
                    _zeroImmediatelyWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _zeroImmediatelyWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'SetReadability' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetReadability(
            Readability readability)
        {
            SetReadability(readability, null);
        }

        /// <summary>
        /// Invokes procedure 'SetReadability' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetReadability(
            Readability readability,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(SetReadabilityProcedureIndex, 14);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(readability);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_setReadabilitySequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _setReadabilitySequence.GetAndIncrement();
                _setReadabilityWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_setReadabilityWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'SetReadability'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetReadabilityResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setReadabilityWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _setReadabilityWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setReadabilityWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartServiceAdjustment' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float StartServiceAdjustment(
            AdjustmentMethod adjustmentMethod,
            float nominalWeightToUse)
        {
            return StartServiceAdjustment(adjustmentMethod, nominalWeightToUse, null);
        }

        /// <summary>
        /// Invokes procedure 'StartServiceAdjustment' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float StartServiceAdjustment(
            AdjustmentMethod adjustmentMethod,
            float nominalWeightToUse,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartServiceAdjustmentProcedureIndex, 19);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(adjustmentMethod);
            messageWriter.Write(nominalWeightToUse);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startServiceAdjustmentSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startServiceAdjustmentSequence.GetAndIncrement();
                _startServiceAdjustmentWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                float result = SyncWait(_startServiceAdjustmentWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartServiceAdjustment'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartServiceAdjustmentResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startServiceAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.ReadFloat32();
                    _startServiceAdjustmentWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _startServiceAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'Clear' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Clear()
        {
            Clear(null);
        }

        /// <summary>
        /// Invokes procedure 'Clear' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Clear(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(ClearProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_clearSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _clearSequence.GetAndIncrement();
                _clearWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_clearWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'Clear'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void ClearResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _clearWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _clearWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _clearWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetSensorValues' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SensorValues GetSensorValues()
        {
            return GetSensorValues(null);
        }

        /// <summary>
        /// Invokes procedure 'GetSensorValues' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SensorValues GetSensorValues(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetSensorValuesProcedureIndex, 57);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getSensorValuesSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getSensorValuesSequence.GetAndIncrement();
                _getSensorValuesWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SensorValues result = SyncWait(_getSensorValuesWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetSensorValues'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetSensorValuesResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getSensorValuesWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.Read<SensorValues>();
                    _getSensorValuesWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getSensorValuesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetInternalWeightPosition' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetInternalWeightPositionResult GetInternalWeightPosition()
        {
            return GetInternalWeightPosition(null);
        }

        /// <summary>
        /// Invokes procedure 'GetInternalWeightPosition' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetInternalWeightPositionResult GetInternalWeightPosition(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetInternalWeightPositionProcedureIndex, 16);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getInternalWeightPositionSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getInternalWeightPositionSequence.GetAndIncrement();
                _getInternalWeightPositionWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                GetInternalWeightPositionResult result = SyncWait(_getInternalWeightPositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetInternalWeightPosition'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetInternalWeightPositionResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getInternalWeightPositionWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = new GetInternalWeightPositionResult();
                    result.Count = arguments.ReadUInt8();
                    result.Position = arguments.ReadEnum<InternalWeightPosition>();
                    _getInternalWeightPositionWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getInternalWeightPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'SetInternalWeightPosition' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetInternalWeightPosition(
            InternalWeightPosition position)
        {
            SetInternalWeightPosition(position, null);
        }

        /// <summary>
        /// Invokes procedure 'SetInternalWeightPosition' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetInternalWeightPosition(
            InternalWeightPosition position,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(SetInternalWeightPositionProcedureIndex, 14);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(position);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_setInternalWeightPositionSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _setInternalWeightPositionSequence.GetAndIncrement();
                _setInternalWeightPositionWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_setInternalWeightPositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'SetInternalWeightPosition'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetInternalWeightPositionResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setInternalWeightPositionWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _setInternalWeightPositionWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setInternalWeightPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetCurrentStatus' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetCurrentStatusResult GetCurrentStatus()
        {
            return GetCurrentStatus(null);
        }

        /// <summary>
        /// Invokes procedure 'GetCurrentStatus' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetCurrentStatusResult GetCurrentStatus(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetCurrentStatusProcedureIndex, 17);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getCurrentStatusSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getCurrentStatusSequence.GetAndIncrement();
                _getCurrentStatusWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                GetCurrentStatusResult result = SyncWait(_getCurrentStatusWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetCurrentStatus'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentStatusResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = new GetCurrentStatusResult();
                    result.OperatingState = arguments.ReadEnum<OperatingState>();
                    result.AdjustmentState = arguments.ReadEnum<AdjustmentState>();
                    _getCurrentStatusWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'CreateMainResult' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CreateMainResult(
            ushort timeout,
            int captureDelay,
            bool suppressAlibiId,
            bool dosingStability)
        {
            CreateMainResult(timeout, captureDelay, suppressAlibiId, dosingStability, null);
        }

        /// <summary>
        /// Invokes procedure 'CreateMainResult' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CreateMainResult(
            ushort timeout,
            int captureDelay,
            bool suppressAlibiId,
            bool dosingStability,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(CreateMainResultProcedureIndex, 23);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(timeout);
            messageWriter.Write(captureDelay);
            messageWriter.Write(suppressAlibiId);
            messageWriter.Write(dosingStability);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_createMainResultSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _createMainResultSequence.GetAndIncrement();
                _createMainResultWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_createMainResultWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'CreateMainResult'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CreateMainResultResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _createMainResultWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _createMainResultWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _createMainResultWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'CancelMainResult' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelMainResult()
        {
            CancelMainResult(null);
        }

        /// <summary>
        /// Invokes procedure 'CancelMainResult' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelMainResult(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(CancelMainResultProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_cancelMainResultSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _cancelMainResultSequence.GetAndIncrement();
                _cancelMainResultWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_cancelMainResultWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'CancelMainResult'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelMainResultResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _cancelMainResultWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _cancelMainResultWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _cancelMainResultWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'CreateHostResult' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CreateHostResult(
            ushort timeout,
            bool waitUntilStable,
            bool suppressAlibiId)
        {
            CreateHostResult(timeout, waitUntilStable, suppressAlibiId, null);
        }

        /// <summary>
        /// Invokes procedure 'CreateHostResult' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CreateHostResult(
            ushort timeout,
            bool waitUntilStable,
            bool suppressAlibiId,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(CreateHostResultProcedureIndex, 18);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(timeout);
            messageWriter.Write(waitUntilStable);
            messageWriter.Write(suppressAlibiId);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_createHostResultSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _createHostResultSequence.GetAndIncrement();
                _createHostResultWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_createHostResultWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'CreateHostResult'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CreateHostResultResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _createHostResultWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _createHostResultWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _createHostResultWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'CancelHostResult' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelHostResult()
        {
            CancelHostResult(null);
        }

        /// <summary>
        /// Invokes procedure 'CancelHostResult' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelHostResult(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(CancelHostResultProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_cancelHostResultSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _cancelHostResultSequence.GetAndIncrement();
                _cancelHostResultWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_cancelHostResultWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'CancelHostResult'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelHostResultResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _cancelHostResultWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _cancelHostResultWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _cancelHostResultWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetReadability' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Readability GetReadability()
        {
            return GetReadability(null);
        }

        /// <summary>
        /// Invokes procedure 'GetReadability' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Readability GetReadability(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetReadabilityProcedureIndex, 14);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getReadabilitySequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getReadabilitySequence.GetAndIncrement();
                _getReadabilityWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                Readability result = SyncWait(_getReadabilityWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetReadability'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetReadabilityResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getReadabilityWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.ReadEnum<Readability>();
                    _getReadabilityWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getReadabilityWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartExternalAdjustment' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartExternalAdjustment()
        {
            StartExternalAdjustment(null);
        }

        /// <summary>
        /// Invokes procedure 'StartExternalAdjustment' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartExternalAdjustment(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartExternalAdjustmentProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startExternalAdjustmentSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startExternalAdjustmentSequence.GetAndIncrement();
                _startExternalAdjustmentWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_startExternalAdjustmentWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartExternalAdjustment'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartExternalAdjustmentResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startExternalAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _startExternalAdjustmentWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startExternalAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartInternalAdjustment' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartInternalAdjustment(
            float asFoundLimit,
            float asLeftLimit)
        {
            StartInternalAdjustment(asFoundLimit, asLeftLimit, null);
        }

        /// <summary>
        /// Invokes procedure 'StartInternalAdjustment' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartInternalAdjustment(
            float asFoundLimit,
            float asLeftLimit,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartInternalAdjustmentProcedureIndex, 21);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(asFoundLimit);
            messageWriter.Write(asLeftLimit);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startInternalAdjustmentSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startInternalAdjustmentSequence.GetAndIncrement();
                _startInternalAdjustmentWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_startInternalAdjustmentWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartInternalAdjustment'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartInternalAdjustmentResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startInternalAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _startInternalAdjustmentWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startInternalAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'PostponeInternalAdjustment' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void PostponeInternalAdjustment()
        {
            PostponeInternalAdjustment(null);
        }

        /// <summary>
        /// Invokes procedure 'PostponeInternalAdjustment' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void PostponeInternalAdjustment(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(PostponeInternalAdjustmentProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_postponeInternalAdjustmentSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _postponeInternalAdjustmentSequence.GetAndIncrement();
                _postponeInternalAdjustmentWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_postponeInternalAdjustmentWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'PostponeInternalAdjustment'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void PostponeInternalAdjustmentResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _postponeInternalAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _postponeInternalAdjustmentWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _postponeInternalAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'ReadyForFact' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void ReadyForFact()
        {
            ReadyForFact(null);
        }

        /// <summary>
        /// Invokes procedure 'ReadyForFact' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void ReadyForFact(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(ReadyForFactProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_readyForFactSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _readyForFactSequence.GetAndIncrement();
                _readyForFactWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_readyForFactWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'ReadyForFact'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void ReadyForFactResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _readyForFactWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _readyForFactWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _readyForFactWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'SetExternalAdjustmentWeight' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetExternalAdjustmentWeight(
            PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue weight)
        {
            SetExternalAdjustmentWeight(weight, null);
        }

        /// <summary>
        /// Invokes procedure 'SetExternalAdjustmentWeight' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetExternalAdjustmentWeight(
            PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue weight,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(SetExternalAdjustmentWeightProcedureIndex, 25);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(weight);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_setExternalAdjustmentWeightSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _setExternalAdjustmentWeightSequence.GetAndIncrement();
                _setExternalAdjustmentWeightWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_setExternalAdjustmentWeightWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'SetExternalAdjustmentWeight'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetExternalAdjustmentWeightResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setExternalAdjustmentWeightWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _setExternalAdjustmentWeightWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setExternalAdjustmentWeightWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'SetUserAdjustment' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetUserAdjustment()
        {
            SetUserAdjustment(null);
        }

        /// <summary>
        /// Invokes procedure 'SetUserAdjustment' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetUserAdjustment(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(SetUserAdjustmentProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_setUserAdjustmentSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _setUserAdjustmentSequence.GetAndIncrement();
                _setUserAdjustmentWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_setUserAdjustmentWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'SetUserAdjustment'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetUserAdjustmentResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setUserAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _setUserAdjustmentWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setUserAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'SetServiceAdjustment' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetServiceAdjustment()
        {
            SetServiceAdjustment(null);
        }

        /// <summary>
        /// Invokes procedure 'SetServiceAdjustment' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetServiceAdjustment(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(SetServiceAdjustmentProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_setServiceAdjustmentSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _setServiceAdjustmentSequence.GetAndIncrement();
                _setServiceAdjustmentWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_setServiceAdjustmentWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'SetServiceAdjustment'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetServiceAdjustmentResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setServiceAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _setServiceAdjustmentWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setServiceAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetUpTime' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SensorTimestamp GetUpTime()
        {
            return GetUpTime(null);
        }

        /// <summary>
        /// Invokes procedure 'GetUpTime' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SensorTimestamp GetUpTime(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetUpTimeProcedureIndex, 28);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getUpTimeSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getUpTimeSequence.GetAndIncrement();
                _getUpTimeWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SensorTimestamp result = SyncWait(_getUpTimeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetUpTime'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetUpTimeResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getUpTimeWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.Read<SensorTimestamp>();
                    _getUpTimeWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getUpTimeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetCurrentBalanceWeightState' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public BalanceWeightState GetCurrentBalanceWeightState()
        {
            return GetCurrentBalanceWeightState(null);
        }

        /// <summary>
        /// Invokes procedure 'GetCurrentBalanceWeightState' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public BalanceWeightState GetCurrentBalanceWeightState(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetCurrentBalanceWeightStateProcedureIndex, 14);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getCurrentBalanceWeightStateSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getCurrentBalanceWeightStateSequence.GetAndIncrement();
                _getCurrentBalanceWeightStateWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                BalanceWeightState result = SyncWait(_getCurrentBalanceWeightStateWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetCurrentBalanceWeightState'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentBalanceWeightStateResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getCurrentBalanceWeightStateWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.ReadEnum<BalanceWeightState>();
                    _getCurrentBalanceWeightStateWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getCurrentBalanceWeightStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetAdjustmentStateMachineState' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AdjustmentStateMachineState GetAdjustmentStateMachineState()
        {
            return GetAdjustmentStateMachineState(null);
        }

        /// <summary>
        /// Invokes procedure 'GetAdjustmentStateMachineState' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AdjustmentStateMachineState GetAdjustmentStateMachineState(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetAdjustmentStateMachineStateProcedureIndex, 14);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getAdjustmentStateMachineStateSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getAdjustmentStateMachineStateSequence.GetAndIncrement();
                _getAdjustmentStateMachineStateWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                AdjustmentStateMachineState result = SyncWait(_getAdjustmentStateMachineStateWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetAdjustmentStateMachineState'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAdjustmentStateMachineStateResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getAdjustmentStateMachineStateWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.ReadEnum<AdjustmentStateMachineState>();
                    _getAdjustmentStateMachineStateWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getAdjustmentStateMachineStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'CreateMeanValueResult' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CreateMeanValueResult(
            ushort captureDelay,
            ushort captureDuration)
        {
            CreateMeanValueResult(captureDelay, captureDuration, null);
        }

        /// <summary>
        /// Invokes procedure 'CreateMeanValueResult' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CreateMeanValueResult(
            ushort captureDelay,
            ushort captureDuration,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(CreateMeanValueResultProcedureIndex, 17);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(captureDelay);
            messageWriter.Write(captureDuration);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_createMeanValueResultSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _createMeanValueResultSequence.GetAndIncrement();
                _createMeanValueResultWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_createMeanValueResultWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'CreateMeanValueResult'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CreateMeanValueResultResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _createMeanValueResultWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _createMeanValueResultWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _createMeanValueResultWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'CancelMeanValueResult' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelMeanValueResult()
        {
            CancelMeanValueResult(null);
        }

        /// <summary>
        /// Invokes procedure 'CancelMeanValueResult' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelMeanValueResult(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(CancelMeanValueResultProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_cancelMeanValueResultSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _cancelMeanValueResultSequence.GetAndIncrement();
                _cancelMeanValueResultWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_cancelMeanValueResultWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'CancelMeanValueResult'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelMeanValueResultResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _cancelMeanValueResultWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _cancelMeanValueResultWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _cancelMeanValueResultWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartIntervalWeighingStream' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartIntervalWeighingStream(
            ushort sampleRatio)
        {
            StartIntervalWeighingStream(sampleRatio, null);
        }

        /// <summary>
        /// Invokes procedure 'StartIntervalWeighingStream' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartIntervalWeighingStream(
            ushort sampleRatio,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartIntervalWeighingStreamProcedureIndex, 14);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(sampleRatio);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startIntervalWeighingStreamSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startIntervalWeighingStreamSequence.GetAndIncrement();
                _startIntervalWeighingStreamWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_startIntervalWeighingStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartIntervalWeighingStream'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartIntervalWeighingStreamResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startIntervalWeighingStreamWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _startIntervalWeighingStreamWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startIntervalWeighingStreamWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StopIntervalWeighingStream' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopIntervalWeighingStream()
        {
            StopIntervalWeighingStream(null);
        }

        /// <summary>
        /// Invokes procedure 'StopIntervalWeighingStream' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopIntervalWeighingStream(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StopIntervalWeighingStreamProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_stopIntervalWeighingStreamSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _stopIntervalWeighingStreamSequence.GetAndIncrement();
                _stopIntervalWeighingStreamWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_stopIntervalWeighingStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StopIntervalWeighingStream'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StopIntervalWeighingStreamResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _stopIntervalWeighingStreamWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _stopIntervalWeighingStreamWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _stopIntervalWeighingStreamWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'IsCreateMeanValueResultAvailable' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsCreateMeanValueResultAvailable()
        {
            return IsCreateMeanValueResultAvailable(null);
        }

        /// <summary>
        /// Invokes procedure 'IsCreateMeanValueResultAvailable' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsCreateMeanValueResultAvailable(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(IsCreateMeanValueResultAvailableProcedureIndex, 13);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_isCreateMeanValueResultAvailableSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _isCreateMeanValueResultAvailableSequence.GetAndIncrement();
                _isCreateMeanValueResultAvailableWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                bool result = SyncWait(_isCreateMeanValueResultAvailableWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'IsCreateMeanValueResultAvailable'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void IsCreateMeanValueResultAvailableResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _isCreateMeanValueResultAvailableWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.ReadBool();
                    _isCreateMeanValueResultAvailableWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _isCreateMeanValueResultAvailableWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetUnitRangeResolution' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public double[] GetUnitRangeResolution(
            byte rangeIndex,
            ushort[] weightUnits)
        {
            return GetUnitRangeResolution(rangeIndex, weightUnits, null);
        }

        /// <summary>
        /// Invokes procedure 'GetUnitRangeResolution' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public double[] GetUnitRangeResolution(
            byte rangeIndex,
            ushort[] weightUnits,
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetUnitRangeResolutionProcedureIndex, 37);
            var messageWriter = new SerializerWriter(message.Arguments);
            messageWriter.Write(rangeIndex);
            messageWriter.Write(weightUnits, 3);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getUnitRangeResolutionSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getUnitRangeResolutionSequence.GetAndIncrement();
                _getUnitRangeResolutionWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                double[] result = SyncWait(_getUnitRangeResolutionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetUnitRangeResolution'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetUnitRangeResolutionResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getUnitRangeResolutionWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.ReadArrayFloat64();
                    _getUnitRangeResolutionWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getUnitRangeResolutionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'GetCurrentDeadLoad' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SignalProcessingSample GetCurrentDeadLoad()
        {
            return GetCurrentDeadLoad(null);
        }

        /// <summary>
        /// Invokes procedure 'GetCurrentDeadLoad' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SignalProcessingSample GetCurrentDeadLoad(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(GetCurrentDeadLoadProcedureIndex, 33);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_getCurrentDeadLoadSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _getCurrentDeadLoadSequence.GetAndIncrement();
                _getCurrentDeadLoadWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SignalProcessingSample result = SyncWait(_getCurrentDeadLoadWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }

        /// <summary>
        /// Response handler for procedure 'GetCurrentDeadLoad'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentDeadLoadResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getCurrentDeadLoadWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    var result = arguments.Read<SignalProcessingSample>();
                    _getCurrentDeadLoadWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception ex)
            {
                _getCurrentDeadLoadWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Invokes procedure 'StartInitZero' with default timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartInitZero()
        {
            StartInitZero(null);
        }

        /// <summary>
        /// Invokes procedure 'StartInitZero' with custom timeout
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartInitZero(
            int? millisecondsTimeout)
        {
            // Create request message
            var message = CreateTwoWayRequest(StartInitZeroProcedureIndex, 11);
            // Send request and wait for response (lock is used to make it thread safe)
            byte messageId;
            lock (_startInitZeroSequence)
            {
                // Increment and read sequence number from 0-255
                messageId = _startInitZeroSequence.GetAndIncrement();
                _startInitZeroWaitHandle.Reset(messageId);

                // Send request message to target
                SendTwoWayRequest(messageId, message);

                // Wait for response
                SyncWait(_startInitZeroWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Response handler for procedure 'StartInitZero'.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartInitZeroResponseHandler(IRpcMessage message)
        {
            try
            {
                var arguments = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startInitZeroWaitHandle.SetException(message.SequenceNumber, CreateException(arguments.ReadInt16()));
                }
                else
                {
                    _startInitZeroWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startInitZeroWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        #endregion

        #region Exception handling

        /// <summary>
        /// Create specific or general exception based on specified exception id
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private System.Exception CreateException(short exceptionId)
        {
            switch ((PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId)exceptionId)
            {
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.UnknownError:
                    return new LoadcellUnknownErrorException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.InvalidParam:
                    return new LoadcellInvalidParamException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.OutOfUpperLimit:
                    return new LoadcellOutOfUpperLimitException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.OutOfLowerLimit:
                    return new LoadcellOutOfLowerLimitException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.UnitInvalid:
                    return new LoadcellUnitInvalidException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.OperationRefused:
                    return new LoadcellOperationRefusedException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.NotStored:
                    return new LoadcellNotStoredException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.OperationRefusedLft:
                    return new LoadcellOperationRefusedLftException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.AlibiMemoryFailure:
                    return new LoadcellAlibiMemoryFailureException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.AlibiMemoryFull:
                    return new LoadcellAlibiMemoryFullException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.InvalidOperationAlibi:
                    return new LoadcellInvalidOperationAlibiException();
                case PRIRONOR.DaVinci.Devices.MtRpc.Loadcell.LoadcellExceptionId.OperationRefusedAlibi:
                    return new LoadcellOperationRefusedAlibiException();
                default:
                    // Fall back on general framework exceptions
                    return CreateFrameworkException(exceptionId);
            }
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Handle disposal of resources
        /// </summary>
        /// <param name="disposing">False from finalizer, true when called by IDispose.Dispose, in which case managed resources are disposed</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose all managed objects
                    _clearTareWaitHandle.Dispose();
                    _getTareWaitHandle.Dispose();
                    _setTareWaitHandle.Dispose();
                    _setUnitWaitHandle.Dispose();
                    _startHostWeightStreamWaitHandle.Dispose();
                    _startMainWeightStreamWaitHandle.Dispose();
                    _startWeighingDisplayWeightStreamWaitHandle.Dispose();
                    _stopHostWeightStreamWaitHandle.Dispose();
                    _stopMainWeightStreamWaitHandle.Dispose();
                    _stopWeighingDisplayWeightStreamWaitHandle.Dispose();
                    _startTareWaitHandle.Dispose();
                    _tareImmediatelyWaitHandle.Dispose();
                    _startZeroWaitHandle.Dispose();
                    _zeroImmediatelyWaitHandle.Dispose();
                    _setReadabilityWaitHandle.Dispose();
                    _startServiceAdjustmentWaitHandle.Dispose();
                    _clearWaitHandle.Dispose();
                    _getSensorValuesWaitHandle.Dispose();
                    _getInternalWeightPositionWaitHandle.Dispose();
                    _setInternalWeightPositionWaitHandle.Dispose();
                    _getCurrentStatusWaitHandle.Dispose();
                    _createMainResultWaitHandle.Dispose();
                    _cancelMainResultWaitHandle.Dispose();
                    _createHostResultWaitHandle.Dispose();
                    _cancelHostResultWaitHandle.Dispose();
                    _getReadabilityWaitHandle.Dispose();
                    _startExternalAdjustmentWaitHandle.Dispose();
                    _startInternalAdjustmentWaitHandle.Dispose();
                    _postponeInternalAdjustmentWaitHandle.Dispose();
                    _readyForFactWaitHandle.Dispose();
                    _setExternalAdjustmentWeightWaitHandle.Dispose();
                    _setUserAdjustmentWaitHandle.Dispose();
                    _setServiceAdjustmentWaitHandle.Dispose();
                    _getUpTimeWaitHandle.Dispose();
                    _getCurrentBalanceWeightStateWaitHandle.Dispose();
                    _getAdjustmentStateMachineStateWaitHandle.Dispose();
                    _createMeanValueResultWaitHandle.Dispose();
                    _cancelMeanValueResultWaitHandle.Dispose();
                    _startIntervalWeighingStreamWaitHandle.Dispose();
                    _stopIntervalWeighingStreamWaitHandle.Dispose();
                    _isCreateMeanValueResultAvailableWaitHandle.Dispose();
                    _getUnitRangeResolutionWaitHandle.Dispose();
                    _getCurrentDeadLoadWaitHandle.Dispose();
                    _startInitZeroWaitHandle.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
