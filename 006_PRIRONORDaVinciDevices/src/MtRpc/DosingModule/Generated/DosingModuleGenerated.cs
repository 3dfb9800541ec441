namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AlgorithmType : ushort
    {

        Liquid = 1,

        Powder = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum CouplingResult : ushort
    {

        Failed = 2,

        Coupled = 1,

        Decoupled = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum CouplingStatus : ushort
    {

        Error = 4,

        BelowCoupled = 3,

        Coupled = 2,

        BetweenCoupledAndDecoupled = 1,

        Decoupled = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DosingResult : ushort
    {

        Error = 6,

        Cancelled = 5,

        Overload = 4,

        Underload = 3,

        PowderTooHard = 2,

        TimeoutFlowTooLow = 1,

        Finished = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MoveToAbsolutePositionStatus : ushort
    {

        Error = 2,

        Canceled = 1,

        Positioned = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum PositionControlIdentifier : ushort
    {

        SampleChanger = 2,

        DosingLift = 1,

        DosingModule = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum PurgeStatus : ushort
    {

        Cancelled = 1,

        Finished = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Status : ushort
    {

        ErrorDosingStreamCounter = 5,

        ErrorDosingStream = 4,

        ErrorOpening = 3,

        ErrorRotation = 2,

        ErrorPuller = 1,

        Ok = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingModuleCallbackProxy : IProxy
    {

        void OnDosingFinished(DosingResult dosingResult);

        void OnDosingModuleStatusUpdate(Status status);

        void OnCouplingResult(CouplingResult result);

        void OnPurgeStatusUpdate(PurgeStatus status);

        void OnMoveToAbsolutePositionResult(PositionControlIdentifier nodeIdentifier, byte index, MoveToAbsolutePositionStatus status, float position);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingModuleCallbackServer : IServer
    {

        void OnDosingFinished(DosingResult dosingResult);

        void OnDosingModuleStatusUpdate(Status status);

        void OnCouplingResult(CouplingResult result);

        void OnPurgeStatusUpdate(PurgeStatus status);

        void OnMoveToAbsolutePositionResult(PositionControlIdentifier nodeIdentifier, byte index, MoveToAbsolutePositionStatus status, float position);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingModuleProxy : IProxy
    {

        void StartDosing(AlgorithmType algo, float targetWeight, float lowerToleranceInPercent, float upperToleranceInPercent, bool isSafePosEqualDosingPos);

        void StartDosing(AlgorithmType algo, float targetWeight, float lowerToleranceInPercent, float upperToleranceInPercent, bool isSafePosEqualDosingPos, Nullable<int> millisecondsTimeout);

        void CancelDosing();

        void CancelDosing(Nullable<int> millisecondsTimeout);

        void DecoupleHead();

        void DecoupleHead(Nullable<int> millisecondsTimeout);

        void CoupleHead();

        void CoupleHead(Nullable<int> millisecondsTimeout);

        CouplingStatus GetCouplingStatus();

        CouplingStatus GetCouplingStatus(Nullable<int> millisecondsTimeout);

        float GetCouplingPosition();

        float GetCouplingPosition(Nullable<int> millisecondsTimeout);

        ParamAlgorithmPowder ReadParamAlgoPowder(float actualWeight);

        ParamAlgorithmPowder ReadParamAlgoPowder(float actualWeight, Nullable<int> millisecondsTimeout);

        void WriteParamAlgoPowder(ParamAlgorithmPowder paramAlgorithmPowder);

        void WriteParamAlgoPowder(ParamAlgorithmPowder paramAlgorithmPowder, Nullable<int> millisecondsTimeout);

        ParamAlgorithmLiquid ReadParamAlgoLiquid();

        ParamAlgorithmLiquid ReadParamAlgoLiquid(Nullable<int> millisecondsTimeout);

        void WriteParamAlgoLiquid(ParamAlgorithmLiquid paramAlgorithmLiquid);

        void WriteParamAlgoLiquid(ParamAlgorithmLiquid paramAlgorithmLiquid, Nullable<int> millisecondsTimeout);

        void Tap(byte pwm);

        void Tap(byte pwm, Nullable<int> millisecondsTimeout);

        void Purge(uint duration);

        void Purge(uint duration, Nullable<int> millisecondsTimeout);

        void CancelPurge();

        void CancelPurge(Nullable<int> millisecondsTimeout);

        ushort[] GetSupportedAlgo();

        ushort[] GetSupportedAlgo(Nullable<int> millisecondsTimeout);

        Status GetCurrentStatus();

        Status GetCurrentStatus(Nullable<int> millisecondsTimeout);

        byte GetAlgorithmVersion(AlgorithmType algo);

        byte GetAlgorithmVersion(AlgorithmType algo, Nullable<int> millisecondsTimeout);

        float GetMaximumPosition();

        float GetMaximumPosition(Nullable<int> millisecondsTimeout);

        void MoveToAbsolutePosition(byte index, float position);

        void MoveToAbsolutePosition(byte index, float position, Nullable<int> millisecondsTimeout);

        byte GetNumberOfDosingParameterSettings(AlgorithmType algo);

        byte GetNumberOfDosingParameterSettings(AlgorithmType algo, Nullable<int> millisecondsTimeout);

        DosingParameter GetDosingParameterSetting(AlgorithmType algo, byte index);

        DosingParameter GetDosingParameterSetting(AlgorithmType algo, byte index, Nullable<int> millisecondsTimeout);

        void SetDosingParameterSetting(AlgorithmType algo, byte index, float value);

        void SetDosingParameterSetting(AlgorithmType algo, byte index, float value, Nullable<int> millisecondsTimeout);

        void EnableSendDosingData(bool enable);

        void EnableSendDosingData(bool enable, Nullable<int> millisecondsTimeout);

        bool IsEnabledSendDosingData();

        bool IsEnabledSendDosingData(Nullable<int> millisecondsTimeout);

        string QueryBuildDate();

        string QueryBuildDate(Nullable<int> millisecondsTimeout);

        byte GetNumberOfPowderAlgoGears();

        byte GetNumberOfPowderAlgoGears(Nullable<int> millisecondsTimeout);

        AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber);

        AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber, Nullable<int> millisecondsTimeout);

        void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings);

        void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings, Nullable<int> millisecondsTimeout);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDosingModuleServer : IServer
    {

        void StartDosing(AlgorithmType algo, float targetWeight, float lowerToleranceInPercent, float upperToleranceInPercent, bool isSafePosEqualDosingPos);

        void CancelDosing();

        void DecoupleHead();

        void CoupleHead();

        CouplingStatus GetCouplingStatus();

        float GetCouplingPosition();

        ParamAlgorithmPowder ReadParamAlgoPowder(float actualWeight);

        void WriteParamAlgoPowder(ParamAlgorithmPowder paramAlgorithmPowder);

        ParamAlgorithmLiquid ReadParamAlgoLiquid();

        void WriteParamAlgoLiquid(ParamAlgorithmLiquid paramAlgorithmLiquid);

        void Tap(byte pwm);

        void Purge(uint duration);

        void CancelPurge();

        ushort[] GetSupportedAlgo();

        Status GetCurrentStatus();

        byte GetAlgorithmVersion(AlgorithmType algo);

        float GetMaximumPosition();

        void MoveToAbsolutePosition(byte index, float position);

        byte GetNumberOfDosingParameterSettings(AlgorithmType algo);

        DosingParameter GetDosingParameterSetting(AlgorithmType algo, byte index);

        void SetDosingParameterSetting(AlgorithmType algo, byte index, float value);

        void EnableSendDosingData(bool enable);

        bool IsEnabledSendDosingData();

        string QueryBuildDate();

        byte GetNumberOfPowderAlgoGears();

        AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber);

        void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings);
    }
}
