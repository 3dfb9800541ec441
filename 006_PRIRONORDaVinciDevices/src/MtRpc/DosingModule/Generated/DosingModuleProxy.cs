namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    public class DosingModuleProxy : PRIRONOR.Spectra.MtRpc.ProxyBase, IDosingModuleProxy
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int DosingModuleMtu = 55;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short DosingModuleInterfaceId = 93;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte DosingModuleInterfaceVersion = 0;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartDosingProcedureIndex = 0;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CancelDosingProcedureIndex = 1;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int DecoupleHeadProcedureIndex = 2;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CoupleHeadProcedureIndex = 3;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCouplingStatusProcedureIndex = 4;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCouplingPositionProcedureIndex = 5;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int ReadParamAlgoPowderProcedureIndex = 6;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int WriteParamAlgoPowderProcedureIndex = 7;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int ReadParamAlgoLiquidProcedureIndex = 8;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int WriteParamAlgoLiquidProcedureIndex = 9;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int TapProcedureIndex = 10;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int PurgeProcedureIndex = 11;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CancelPurgeProcedureIndex = 12;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetSupportedAlgoProcedureIndex = 13;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentStatusProcedureIndex = 14;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetAlgorithmVersionProcedureIndex = 15;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetMaximumPositionProcedureIndex = 16;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveToAbsolutePositionProcedureIndex = 17;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetNumberOfDosingParameterSettingsProcedureIndex = 18;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetDosingParameterSettingProcedureIndex = 19;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetDosingParameterSettingProcedureIndex = 20;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int EnableSendDosingDataProcedureIndex = 21;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int IsEnabledSendDosingDataProcedureIndex = 22;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int QueryBuildDateProcedureIndex = 23;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetNumberOfPowderAlgoGearsProcedureIndex = 24;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetPowderAlgoGearSettingsProcedureIndex = 25;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetPowderAlgoGearSettingsProcedureIndex = 26;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startDosingWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _cancelDosingWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _decoupleHeadWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _coupleHeadWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<CouplingStatus> _getCouplingStatusWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<float> _getCouplingPositionWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<ParamAlgorithmPowder> _readParamAlgoPowderWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _writeParamAlgoPowderWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<ParamAlgorithmLiquid> _readParamAlgoLiquidWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _writeParamAlgoLiquidWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _tapWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _purgeWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _cancelPurgeWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<ushort[]> _getSupportedAlgoWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<Status> _getCurrentStatusWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<byte> _getAlgorithmVersionWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<float> _getMaximumPositionWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _moveToAbsolutePositionWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<byte> _getNumberOfDosingParameterSettingsWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<DosingParameter> _getDosingParameterSettingWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setDosingParameterSettingWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _enableSendDosingDataWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<bool> _isEnabledSendDosingDataWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<string> _queryBuildDateWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<byte> _getNumberOfPowderAlgoGearsWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<AlgoGearSetting> _getPowderAlgoGearSettingsWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setPowderAlgoGearSettingsWaitHandle;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startDosingSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelDosingSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _decoupleHeadSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _coupleHeadSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCouplingStatusSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCouplingPositionSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _readParamAlgoPowderSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _writeParamAlgoPowderSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _readParamAlgoLiquidSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _writeParamAlgoLiquidSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _tapSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _purgeSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelPurgeSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getSupportedAlgoSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentStatusSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAlgorithmVersionSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getMaximumPositionSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _moveToAbsolutePositionSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getNumberOfDosingParameterSettingsSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getDosingParameterSettingSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setDosingParameterSettingSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _enableSendDosingDataSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _isEnabledSendDosingDataSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _queryBuildDateSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getNumberOfPowderAlgoGearsSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getPowderAlgoGearSettingsSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setPowderAlgoGearSettingsSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingModuleProxy(byte targetNodeId) : 
                base(targetNodeId, DosingModuleInterfaceId, DosingModuleInterfaceVersion)
        {
            _startDosingWaitHandle = new ResultWaitHandle<object>(_startDosingSequence.GetAndIncrement());
            _cancelDosingWaitHandle = new ResultWaitHandle<object>(_cancelDosingSequence.GetAndIncrement());
            _decoupleHeadWaitHandle = new ResultWaitHandle<object>(_decoupleHeadSequence.GetAndIncrement());
            _coupleHeadWaitHandle = new ResultWaitHandle<object>(_coupleHeadSequence.GetAndIncrement());
            _getCouplingStatusWaitHandle = new ResultWaitHandle<CouplingStatus>(_getCouplingStatusSequence.GetAndIncrement());
            _getCouplingPositionWaitHandle = new ResultWaitHandle<float>(_getCouplingPositionSequence.GetAndIncrement());
            _readParamAlgoPowderWaitHandle = new ResultWaitHandle<ParamAlgorithmPowder>(_readParamAlgoPowderSequence.GetAndIncrement());
            _writeParamAlgoPowderWaitHandle = new ResultWaitHandle<object>(_writeParamAlgoPowderSequence.GetAndIncrement());
            _readParamAlgoLiquidWaitHandle = new ResultWaitHandle<ParamAlgorithmLiquid>(_readParamAlgoLiquidSequence.GetAndIncrement());
            _writeParamAlgoLiquidWaitHandle = new ResultWaitHandle<object>(_writeParamAlgoLiquidSequence.GetAndIncrement());
            _tapWaitHandle = new ResultWaitHandle<object>(_tapSequence.GetAndIncrement());
            _purgeWaitHandle = new ResultWaitHandle<object>(_purgeSequence.GetAndIncrement());
            _cancelPurgeWaitHandle = new ResultWaitHandle<object>(_cancelPurgeSequence.GetAndIncrement());
            _getSupportedAlgoWaitHandle = new ResultWaitHandle<ushort[]>(_getSupportedAlgoSequence.GetAndIncrement());
            _getCurrentStatusWaitHandle = new ResultWaitHandle<Status>(_getCurrentStatusSequence.GetAndIncrement());
            _getAlgorithmVersionWaitHandle = new ResultWaitHandle<byte>(_getAlgorithmVersionSequence.GetAndIncrement());
            _getMaximumPositionWaitHandle = new ResultWaitHandle<float>(_getMaximumPositionSequence.GetAndIncrement());
            _moveToAbsolutePositionWaitHandle = new ResultWaitHandle<object>(_moveToAbsolutePositionSequence.GetAndIncrement());
            _getNumberOfDosingParameterSettingsWaitHandle = new ResultWaitHandle<byte>(_getNumberOfDosingParameterSettingsSequence.GetAndIncrement());
            _getDosingParameterSettingWaitHandle = new ResultWaitHandle<DosingParameter>(_getDosingParameterSettingSequence.GetAndIncrement());
            _setDosingParameterSettingWaitHandle = new ResultWaitHandle<object>(_setDosingParameterSettingSequence.GetAndIncrement());
            _enableSendDosingDataWaitHandle = new ResultWaitHandle<object>(_enableSendDosingDataSequence.GetAndIncrement());
            _isEnabledSendDosingDataWaitHandle = new ResultWaitHandle<bool>(_isEnabledSendDosingDataSequence.GetAndIncrement());
            _queryBuildDateWaitHandle = new ResultWaitHandle<string>(_queryBuildDateSequence.GetAndIncrement());
            _getNumberOfPowderAlgoGearsWaitHandle = new ResultWaitHandle<byte>(_getNumberOfPowderAlgoGearsSequence.GetAndIncrement());
            _getPowderAlgoGearSettingsWaitHandle = new ResultWaitHandle<AlgoGearSetting>(_getPowderAlgoGearSettingsSequence.GetAndIncrement());
            _setPowderAlgoGearSettingsWaitHandle = new ResultWaitHandle<object>(_setPowderAlgoGearSettingsSequence.GetAndIncrement());
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingModuleProxy(IRpcDispatcher dispatcher) : 
                this(0, dispatcher)
        {
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingModuleProxy(byte targetNodeId, IRpcDispatcher dispatcher) : 
                base(targetNodeId, DosingModuleInterfaceId, DosingModuleInterfaceVersion, dispatcher)
        {
            _startDosingWaitHandle = new ResultWaitHandle<object>(_startDosingSequence.GetAndIncrement());
            _cancelDosingWaitHandle = new ResultWaitHandle<object>(_cancelDosingSequence.GetAndIncrement());
            _decoupleHeadWaitHandle = new ResultWaitHandle<object>(_decoupleHeadSequence.GetAndIncrement());
            _coupleHeadWaitHandle = new ResultWaitHandle<object>(_coupleHeadSequence.GetAndIncrement());
            _getCouplingStatusWaitHandle = new ResultWaitHandle<CouplingStatus>(_getCouplingStatusSequence.GetAndIncrement());
            _getCouplingPositionWaitHandle = new ResultWaitHandle<float>(_getCouplingPositionSequence.GetAndIncrement());
            _readParamAlgoPowderWaitHandle = new ResultWaitHandle<ParamAlgorithmPowder>(_readParamAlgoPowderSequence.GetAndIncrement());
            _writeParamAlgoPowderWaitHandle = new ResultWaitHandle<object>(_writeParamAlgoPowderSequence.GetAndIncrement());
            _readParamAlgoLiquidWaitHandle = new ResultWaitHandle<ParamAlgorithmLiquid>(_readParamAlgoLiquidSequence.GetAndIncrement());
            _writeParamAlgoLiquidWaitHandle = new ResultWaitHandle<object>(_writeParamAlgoLiquidSequence.GetAndIncrement());
            _tapWaitHandle = new ResultWaitHandle<object>(_tapSequence.GetAndIncrement());
            _purgeWaitHandle = new ResultWaitHandle<object>(_purgeSequence.GetAndIncrement());
            _cancelPurgeWaitHandle = new ResultWaitHandle<object>(_cancelPurgeSequence.GetAndIncrement());
            _getSupportedAlgoWaitHandle = new ResultWaitHandle<ushort[]>(_getSupportedAlgoSequence.GetAndIncrement());
            _getCurrentStatusWaitHandle = new ResultWaitHandle<Status>(_getCurrentStatusSequence.GetAndIncrement());
            _getAlgorithmVersionWaitHandle = new ResultWaitHandle<byte>(_getAlgorithmVersionSequence.GetAndIncrement());
            _getMaximumPositionWaitHandle = new ResultWaitHandle<float>(_getMaximumPositionSequence.GetAndIncrement());
            _moveToAbsolutePositionWaitHandle = new ResultWaitHandle<object>(_moveToAbsolutePositionSequence.GetAndIncrement());
            _getNumberOfDosingParameterSettingsWaitHandle = new ResultWaitHandle<byte>(_getNumberOfDosingParameterSettingsSequence.GetAndIncrement());
            _getDosingParameterSettingWaitHandle = new ResultWaitHandle<DosingParameter>(_getDosingParameterSettingSequence.GetAndIncrement());
            _setDosingParameterSettingWaitHandle = new ResultWaitHandle<object>(_setDosingParameterSettingSequence.GetAndIncrement());
            _enableSendDosingDataWaitHandle = new ResultWaitHandle<object>(_enableSendDosingDataSequence.GetAndIncrement());
            _isEnabledSendDosingDataWaitHandle = new ResultWaitHandle<bool>(_isEnabledSendDosingDataSequence.GetAndIncrement());
            _queryBuildDateWaitHandle = new ResultWaitHandle<string>(_queryBuildDateSequence.GetAndIncrement());
            _getNumberOfPowderAlgoGearsWaitHandle = new ResultWaitHandle<byte>(_getNumberOfPowderAlgoGearsSequence.GetAndIncrement());
            _getPowderAlgoGearSettingsWaitHandle = new ResultWaitHandle<AlgoGearSetting>(_getPowderAlgoGearSettingsSequence.GetAndIncrement());
            _setPowderAlgoGearSettingsWaitHandle = new ResultWaitHandle<object>(_setPowderAlgoGearSettingsSequence.GetAndIncrement());
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override sealed IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[] {
                        new ResponseHandlerDefinition(0, StartDosingResponseHandler),
                        new ResponseHandlerDefinition(1, CancelDosingResponseHandler),
                        new ResponseHandlerDefinition(2, DecoupleHeadResponseHandler),
                        new ResponseHandlerDefinition(3, CoupleHeadResponseHandler),
                        new ResponseHandlerDefinition(4, GetCouplingStatusResponseHandler),
                        new ResponseHandlerDefinition(5, GetCouplingPositionResponseHandler),
                        new ResponseHandlerDefinition(6, ReadParamAlgoPowderResponseHandler),
                        new ResponseHandlerDefinition(7, WriteParamAlgoPowderResponseHandler),
                        new ResponseHandlerDefinition(8, ReadParamAlgoLiquidResponseHandler),
                        new ResponseHandlerDefinition(9, WriteParamAlgoLiquidResponseHandler),
                        new ResponseHandlerDefinition(TapProcedureIndex, TapResponseHandler),
                        new ResponseHandlerDefinition(PurgeProcedureIndex, PurgeResponseHandler),
                        new ResponseHandlerDefinition(CancelPurgeProcedureIndex, CancelPurgeResponseHandler),
                        new ResponseHandlerDefinition(GetSupportedAlgoProcedureIndex, GetSupportedAlgoResponseHandler),
                        new ResponseHandlerDefinition(GetCurrentStatusProcedureIndex, GetCurrentStatusResponseHandler),
                        new ResponseHandlerDefinition(GetAlgorithmVersionProcedureIndex, GetAlgorithmVersionResponseHandler),
                        new ResponseHandlerDefinition(GetMaximumPositionProcedureIndex, GetMaximumPositionResponseHandler),
                        new ResponseHandlerDefinition(MoveToAbsolutePositionProcedureIndex, MoveToAbsolutePositionResponseHandler),
                        new ResponseHandlerDefinition(GetNumberOfDosingParameterSettingsProcedureIndex, GetNumberOfDosingParameterSettingsResponseHandler),
                        new ResponseHandlerDefinition(GetDosingParameterSettingProcedureIndex, GetDosingParameterSettingResponseHandler),
                        new ResponseHandlerDefinition(SetDosingParameterSettingProcedureIndex, SetDosingParameterSettingResponseHandler),
                        new ResponseHandlerDefinition(EnableSendDosingDataProcedureIndex, EnableSendDosingDataResponseHandler),
                        new ResponseHandlerDefinition(IsEnabledSendDosingDataProcedureIndex, IsEnabledSendDosingDataResponseHandler),
                        new ResponseHandlerDefinition(QueryBuildDateProcedureIndex, QueryBuildDateResponseHandler),
                        new ResponseHandlerDefinition(GetNumberOfPowderAlgoGearsProcedureIndex, GetNumberOfPowderAlgoGearsResponseHandler),
                        new ResponseHandlerDefinition(GetPowderAlgoGearSettingsProcedureIndex, GetPowderAlgoGearSettingsResponseHandler),
                        new ResponseHandlerDefinition(SetPowderAlgoGearSettingsProcedureIndex, SetPowderAlgoGearSettingsResponseHandler)};
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartDosing(AlgorithmType algo, float targetWeight, float lowerToleranceInPercent, float upperToleranceInPercent, bool isSafePosEqualDosingPos)
        {
            StartDosing(algo, targetWeight, lowerToleranceInPercent, upperToleranceInPercent, isSafePosEqualDosingPos, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartDosing(AlgorithmType algo, float targetWeight, float lowerToleranceInPercent, float upperToleranceInPercent, bool isSafePosEqualDosingPos, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(0, 31 /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write((Enum)algo);
            writer.Write(targetWeight);
            writer.Write(lowerToleranceInPercent);
            writer.Write(upperToleranceInPercent);
            writer.Write(isSafePosEqualDosingPos);
            
            byte sequenceNumber;
            lock (_startDosingSequence)
            {
                sequenceNumber = _startDosingSequence.GetAndIncrement();
                _startDosingWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_startDosingWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartDosingResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startDosingWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _startDosingWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _startDosingWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelDosing()
        {
            CancelDosing(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelDosing(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(1, PurgeProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_cancelDosingSequence)
            {
                sequenceNumber = _cancelDosingSequence.GetAndIncrement();
                _cancelDosingWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_cancelDosingWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelDosingResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _cancelDosingWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _cancelDosingWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _cancelDosingWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DecoupleHead()
        {
            DecoupleHead(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DecoupleHead(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(2, PurgeProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_decoupleHeadSequence)
            {
                sequenceNumber = _decoupleHeadSequence.GetAndIncrement();
                _decoupleHeadWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_decoupleHeadWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void DecoupleHeadResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _decoupleHeadWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _decoupleHeadWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _decoupleHeadWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CoupleHead()
        {
            CoupleHead(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CoupleHead(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(3, PurgeProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_coupleHeadSequence)
            {
                sequenceNumber = _coupleHeadSequence.GetAndIncrement();
                _coupleHeadWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_coupleHeadWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CoupleHeadResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _coupleHeadWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _coupleHeadWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _coupleHeadWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public CouplingStatus GetCouplingStatus()
        {
            return GetCouplingStatus(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public CouplingStatus GetCouplingStatus(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(4, GetCurrentStatusProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_getCouplingStatusSequence)
            {
                sequenceNumber = _getCouplingStatusSequence.GetAndIncrement();
                _getCouplingStatusWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getCouplingStatusWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCouplingStatusResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getCouplingStatusWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    CouplingStatus result = reader.ReadEnum<CouplingStatus>();
                    _getCouplingStatusWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getCouplingStatusWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetCouplingPosition()
        {
            return GetCouplingPosition(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetCouplingPosition(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(5, GetMaximumPositionProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_getCouplingPositionSequence)
            {
                sequenceNumber = _getCouplingPositionSequence.GetAndIncrement();
                _getCouplingPositionWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getCouplingPositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCouplingPositionResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getCouplingPositionWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    float result = reader.ReadFloat32();
                    _getCouplingPositionWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getCouplingPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ParamAlgorithmPowder ReadParamAlgoPowder(float actualWeight)
        {
            return ReadParamAlgoPowder(actualWeight, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ParamAlgorithmPowder ReadParamAlgoPowder(float actualWeight, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(6, 36 /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(actualWeight);
            
            byte sequenceNumber;
            lock (_readParamAlgoPowderSequence)
            {
                sequenceNumber = _readParamAlgoPowderSequence.GetAndIncrement();
                _readParamAlgoPowderWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_readParamAlgoPowderWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void ReadParamAlgoPowderResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _readParamAlgoPowderWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    ParamAlgorithmPowder result = reader.Read<ParamAlgorithmPowder>();
                    _readParamAlgoPowderWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _readParamAlgoPowderWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void WriteParamAlgoPowder(ParamAlgorithmPowder paramAlgorithmPowder)
        {
            WriteParamAlgoPowder(paramAlgorithmPowder, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void WriteParamAlgoPowder(ParamAlgorithmPowder paramAlgorithmPowder, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(7, 36 /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write((ICustomSerializable)paramAlgorithmPowder);
            
            byte sequenceNumber;
            lock (_writeParamAlgoPowderSequence)
            {
                sequenceNumber = _writeParamAlgoPowderSequence.GetAndIncrement();
                _writeParamAlgoPowderWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_writeParamAlgoPowderWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void WriteParamAlgoPowderResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _writeParamAlgoPowderWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _writeParamAlgoPowderWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _writeParamAlgoPowderWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ParamAlgorithmLiquid ReadParamAlgoLiquid()
        {
            return ReadParamAlgoLiquid(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ParamAlgorithmLiquid ReadParamAlgoLiquid(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(8, 47 /* Mtu */);
            
            byte sequenceNumber;
            lock (_readParamAlgoLiquidSequence)
            {
                sequenceNumber = _readParamAlgoLiquidSequence.GetAndIncrement();
                _readParamAlgoLiquidWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_readParamAlgoLiquidWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void ReadParamAlgoLiquidResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _readParamAlgoLiquidWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    ParamAlgorithmLiquid result = reader.Read<ParamAlgorithmLiquid>();
                    _readParamAlgoLiquidWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _readParamAlgoLiquidWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void WriteParamAlgoLiquid(ParamAlgorithmLiquid paramAlgorithmLiquid)
        {
            WriteParamAlgoLiquid(paramAlgorithmLiquid, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void WriteParamAlgoLiquid(ParamAlgorithmLiquid paramAlgorithmLiquid, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(9, 47 /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write((ICustomSerializable)paramAlgorithmLiquid);
            
            byte sequenceNumber;
            lock (_writeParamAlgoLiquidSequence)
            {
                sequenceNumber = _writeParamAlgoLiquidSequence.GetAndIncrement();
                _writeParamAlgoLiquidWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_writeParamAlgoLiquidWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void WriteParamAlgoLiquidResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _writeParamAlgoLiquidWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _writeParamAlgoLiquidWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _writeParamAlgoLiquidWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Tap(byte pwm)
        {
            Tap(pwm, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Tap(byte pwm, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(10, GetSupportedAlgoProcedureIndex /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(pwm);
            
            byte sequenceNumber;
            lock (_tapSequence)
            {
                sequenceNumber = _tapSequence.GetAndIncrement();
                _tapWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_tapWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void TapResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _tapWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _tapWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _tapWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Purge(uint duration)
        {
            Purge(duration, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Purge(uint duration, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(11, GetMaximumPositionProcedureIndex /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(duration);
            
            byte sequenceNumber;
            lock (_purgeSequence)
            {
                sequenceNumber = _purgeSequence.GetAndIncrement();
                _purgeWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_purgeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void PurgeResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _purgeWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _purgeWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _purgeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelPurge()
        {
            CancelPurge(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelPurge(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(12, PurgeProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_cancelPurgeSequence)
            {
                sequenceNumber = _cancelPurgeSequence.GetAndIncrement();
                _cancelPurgeWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_cancelPurgeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelPurgeResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _cancelPurgeWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _cancelPurgeWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _cancelPurgeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort[] GetSupportedAlgo()
        {
            return GetSupportedAlgo(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort[] GetSupportedAlgo(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(13, EnableSendDosingDataProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_getSupportedAlgoSequence)
            {
                sequenceNumber = _getSupportedAlgoSequence.GetAndIncrement();
                _getSupportedAlgoWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getSupportedAlgoWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetSupportedAlgoResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getSupportedAlgoWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    ushort[] result = reader.ReadArrayUInt16();
                    _getSupportedAlgoWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getSupportedAlgoWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Status GetCurrentStatus()
        {
            return GetCurrentStatus(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Status GetCurrentStatus(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(14, GetCurrentStatusProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_getCurrentStatusSequence)
            {
                sequenceNumber = _getCurrentStatusSequence.GetAndIncrement();
                _getCurrentStatusWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getCurrentStatusWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentStatusResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    Status result = reader.ReadEnum<Status>();
                    _getCurrentStatusWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte GetAlgorithmVersion(AlgorithmType algo)
        {
            return GetAlgorithmVersion(algo, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte GetAlgorithmVersion(AlgorithmType algo, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(15, GetCurrentStatusProcedureIndex /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write((Enum)algo);
            
            byte sequenceNumber;
            lock (_getAlgorithmVersionSequence)
            {
                sequenceNumber = _getAlgorithmVersionSequence.GetAndIncrement();
                _getAlgorithmVersionWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getAlgorithmVersionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAlgorithmVersionResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getAlgorithmVersionWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    byte result = reader.ReadUInt8();
                    _getAlgorithmVersionWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getAlgorithmVersionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetMaximumPosition()
        {
            return GetMaximumPosition(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetMaximumPosition(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(16, GetMaximumPositionProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_getMaximumPositionSequence)
            {
                sequenceNumber = _getMaximumPositionSequence.GetAndIncrement();
                _getMaximumPositionWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getMaximumPositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetMaximumPositionResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getMaximumPositionWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    float result = reader.ReadFloat32();
                    _getMaximumPositionWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getMaximumPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveToAbsolutePosition(byte index, float position)
        {
            MoveToAbsolutePosition(index, position, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveToAbsolutePosition(byte index, float position, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(17, GetNumberOfDosingParameterSettingsProcedureIndex /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(index);
            writer.Write(position);
            
            byte sequenceNumber;
            lock (_moveToAbsolutePositionSequence)
            {
                sequenceNumber = _moveToAbsolutePositionSequence.GetAndIncrement();
                _moveToAbsolutePositionWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_moveToAbsolutePositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveToAbsolutePositionResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _moveToAbsolutePositionWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _moveToAbsolutePositionWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _moveToAbsolutePositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte GetNumberOfDosingParameterSettings(AlgorithmType algo)
        {
            return GetNumberOfDosingParameterSettings(algo, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte GetNumberOfDosingParameterSettings(AlgorithmType algo, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(18, GetCurrentStatusProcedureIndex /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write((Enum)algo);
            
            byte sequenceNumber;
            lock (_getNumberOfDosingParameterSettingsSequence)
            {
                sequenceNumber = _getNumberOfDosingParameterSettingsSequence.GetAndIncrement();
                _getNumberOfDosingParameterSettingsWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getNumberOfDosingParameterSettingsWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetNumberOfDosingParameterSettingsResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getNumberOfDosingParameterSettingsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    byte result = reader.ReadUInt8();
                    _getNumberOfDosingParameterSettingsWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getNumberOfDosingParameterSettingsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingParameter GetDosingParameterSetting(AlgorithmType algo, byte index)
        {
            return GetDosingParameterSetting(algo, index, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingParameter GetDosingParameterSetting(AlgorithmType algo, byte index, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(19, 54 /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write((Enum)algo);
            writer.Write(index);
            
            byte sequenceNumber;
            lock (_getDosingParameterSettingSequence)
            {
                sequenceNumber = _getDosingParameterSettingSequence.GetAndIncrement();
                _getDosingParameterSettingWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getDosingParameterSettingWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetDosingParameterSettingResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getDosingParameterSettingWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    DosingParameter result = reader.Read<DosingParameter>();
                    _getDosingParameterSettingWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getDosingParameterSettingWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetDosingParameterSetting(AlgorithmType algo, byte index, float value)
        {
            SetDosingParameterSetting(algo, index, value, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetDosingParameterSetting(AlgorithmType algo, byte index, float value, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(20, EnableSendDosingDataProcedureIndex /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write((Enum)algo);
            writer.Write(index);
            writer.Write(value);
            
            byte sequenceNumber;
            lock (_setDosingParameterSettingSequence)
            {
                sequenceNumber = _setDosingParameterSettingSequence.GetAndIncrement();
                _setDosingParameterSettingWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_setDosingParameterSettingWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetDosingParameterSettingResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setDosingParameterSettingWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setDosingParameterSettingWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _setDosingParameterSettingWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void EnableSendDosingData(bool enable)
        {
            EnableSendDosingData(enable, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void EnableSendDosingData(bool enable, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(21, GetSupportedAlgoProcedureIndex /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(enable);
            
            byte sequenceNumber;
            lock (_enableSendDosingDataSequence)
            {
                sequenceNumber = _enableSendDosingDataSequence.GetAndIncrement();
                _enableSendDosingDataWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_enableSendDosingDataWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void EnableSendDosingDataResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _enableSendDosingDataWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _enableSendDosingDataWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _enableSendDosingDataWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsEnabledSendDosingData()
        {
            return IsEnabledSendDosingData(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsEnabledSendDosingData(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(22, GetSupportedAlgoProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_isEnabledSendDosingDataSequence)
            {
                sequenceNumber = _isEnabledSendDosingDataSequence.GetAndIncrement();
                _isEnabledSendDosingDataWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_isEnabledSendDosingDataWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void IsEnabledSendDosingDataResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _isEnabledSendDosingDataWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    bool result = reader.ReadBool();
                    _isEnabledSendDosingDataWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _isEnabledSendDosingDataWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string QueryBuildDate()
        {
            return QueryBuildDate(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string QueryBuildDate(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(23, 54 /* Mtu */);
            
            byte sequenceNumber;
            lock (_queryBuildDateSequence)
            {
                sequenceNumber = _queryBuildDateSequence.GetAndIncrement();
                _queryBuildDateWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_queryBuildDateWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void QueryBuildDateResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _queryBuildDateWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    string result = reader.ReadString();
                    _queryBuildDateWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _queryBuildDateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte GetNumberOfPowderAlgoGears()
        {
            return GetNumberOfPowderAlgoGears(default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte GetNumberOfPowderAlgoGears(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(24, GetSupportedAlgoProcedureIndex /* Mtu */);
            
            byte sequenceNumber;
            lock (_getNumberOfPowderAlgoGearsSequence)
            {
                sequenceNumber = _getNumberOfPowderAlgoGearsSequence.GetAndIncrement();
                _getNumberOfPowderAlgoGearsWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getNumberOfPowderAlgoGearsWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetNumberOfPowderAlgoGearsResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getNumberOfPowderAlgoGearsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    byte result = reader.ReadUInt8();
                    _getNumberOfPowderAlgoGearsWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getNumberOfPowderAlgoGearsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber)
        {
            return GetPowderAlgoGearSettings(gearNumber, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(25, 53 /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(gearNumber);
            
            byte sequenceNumber;
            lock (_getPowderAlgoGearSettingsSequence)
            {
                sequenceNumber = _getPowderAlgoGearSettingsSequence.GetAndIncrement();
                _getPowderAlgoGearSettingsWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getPowderAlgoGearSettingsWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetPowderAlgoGearSettingsResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getPowderAlgoGearSettingsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    AlgoGearSetting result = reader.Read<AlgoGearSetting>();
                    _getPowderAlgoGearSettingsWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception e)
            {
                _getPowderAlgoGearSettingsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings)
        {
            SetPowderAlgoGearSettings(gearNumber, gearSettings, default(System.Nullable<int>));
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(26, 55 /* Mtu */);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(gearNumber);
            writer.Write((ICustomSerializable)gearSettings);
            
            byte sequenceNumber;
            lock (_setPowderAlgoGearSettingsSequence)
            {
                sequenceNumber = _setPowderAlgoGearSettingsSequence.GetAndIncrement();
                _setPowderAlgoGearSettingsWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_setPowderAlgoGearSettingsWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetPowderAlgoGearSettingsResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setPowderAlgoGearSettingsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setPowderAlgoGearSettingsWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception e)
            {
                _setPowderAlgoGearSettingsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            short enumSwitch = exceptionId;
            switch (enumSwitch)
            {
                case 1024:
                    return new DosingModuleUnknownErrorException();
                case 1025:
                    return new DosingModuleInvalidParamException();
                case 1026:
                    return new DosingModuleOperationRefusedException();
                case 1027:
                    return new DosingModuleParamValueOutOfRangeException();
                case 1028:
                    return new DosingModuleNotSupportedByAlgorithmException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _startDosingWaitHandle.Dispose();
                    _cancelDosingWaitHandle.Dispose();
                    _decoupleHeadWaitHandle.Dispose();
                    _coupleHeadWaitHandle.Dispose();
                    _getCouplingStatusWaitHandle.Dispose();
                    _getCouplingPositionWaitHandle.Dispose();
                    _readParamAlgoPowderWaitHandle.Dispose();
                    _writeParamAlgoPowderWaitHandle.Dispose();
                    _readParamAlgoLiquidWaitHandle.Dispose();
                    _writeParamAlgoLiquidWaitHandle.Dispose();
                    _tapWaitHandle.Dispose();
                    _purgeWaitHandle.Dispose();
                    _cancelPurgeWaitHandle.Dispose();
                    _getSupportedAlgoWaitHandle.Dispose();
                    _getCurrentStatusWaitHandle.Dispose();
                    _getAlgorithmVersionWaitHandle.Dispose();
                    _getMaximumPositionWaitHandle.Dispose();
                    _moveToAbsolutePositionWaitHandle.Dispose();
                    _getNumberOfDosingParameterSettingsWaitHandle.Dispose();
                    _getDosingParameterSettingWaitHandle.Dispose();
                    _setDosingParameterSettingWaitHandle.Dispose();
                    _enableSendDosingDataWaitHandle.Dispose();
                    _isEnabledSendDosingDataWaitHandle.Dispose();
                    _queryBuildDateWaitHandle.Dispose();
                    _getNumberOfPowderAlgoGearsWaitHandle.Dispose();
                    _getPowderAlgoGearSettingsWaitHandle.Dispose();
                    _setPowderAlgoGearSettingsWaitHandle.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
