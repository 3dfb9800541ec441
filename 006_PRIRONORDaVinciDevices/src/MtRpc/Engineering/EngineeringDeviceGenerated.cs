namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum CouplingStatus : ushort
    {

        Error = 2,

        Coupled = 1,

        Decoupled = 0
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceConfigurationProxy : IProxy
    {

        void SetConfiguration(ushort index, float data);

        void SetConfiguration(ushort index, float data, Nullable<int> millisecondsTimeout);

        ushort[] GetSupportedConfiguration();

        ushort[] GetSupportedConfiguration(Nullable<int> millisecondsTimeout);

        float[] GetConfiguration(ushort[] indices);

        float[] GetConfiguration(ushort[] indices, Nullable<int> millisecondsTimeout);

        string GetInformation(ushort index);

        string GetInformation(ushort index, Nullable<int> millisecondsTimeout);

        void SetSerialNumber(string serialNumber);

        void SetSerialNumber(string serialNumber, Nullable<int> millisecondsTimeout);

        string GetSerialNumber();

        string GetSerialNumber(Nullable<int> millisecondsTimeout);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceConfigurationServer : IServer
    {

        void SetConfiguration(ushort index, float data);

        ushort[] GetSupportedConfiguration();

        float[] GetConfiguration(ushort[] indices);

        string GetInformation(ushort index);

        void SetSerialNumber(string serialNumber);

        string GetSerialNumber();
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IEngineeringDeviceProxy : IProxy
    {

        uint GetAvailableRestartModes();

        uint GetAvailableRestartModes(Nullable<int> millisecondsTimeout);

        void Restart(uint mode);

        void Restart(uint mode, Nullable<int> millisecondsTimeout);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IEngineeringDeviceServer : IServer
    {

        uint GetAvailableRestartModes();

        void Restart(uint mode);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILiquidControlProxy : IProxy
    {

        void SetLiquidControlMode(LiquidControlMode mode);

        void SetLiquidControlMode(LiquidControlMode mode, Nullable<int> millisecondsTimeout);

        LiquidControlMode GetLiquidControlMode();

        LiquidControlMode GetLiquidControlMode(Nullable<int> millisecondsTimeout);

        void SetLiquidControlSettings(LiquidControlSettings settings);

        void SetLiquidControlSettings(LiquidControlSettings settings, Nullable<int> millisecondsTimeout);

        LiquidControlSettings GetLiquidControlSettings();

        LiquidControlSettings GetLiquidControlSettings(Nullable<int> millisecondsTimeout);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IPositionControlCallbackServer : IServer
    {

        void OnMoveToAbsolutePositionResult(IRpcRequestHeader header, PositionControlIdentifier nodeIdentifier, byte index, MoveToAbsolutePositionStatus status, float position);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IPositionControlProxy : IProxy
    {

        void MoveToAbsolutePosition(byte index, float position);

        void MoveToAbsolutePosition(byte index, float position, Nullable<int> millisecondsTimeout);

        void CancelMoveToAbsolutePosition(byte index);

        void CancelMoveToAbsolutePosition(byte index, Nullable<int> millisecondsTimeout);

        float GetCurrentPosition(byte index);

        float GetCurrentPosition(byte index, Nullable<int> millisecondsTimeout);

        PositionControlCapabilities GetPositionControlCapabilities(byte index);

        PositionControlCapabilities GetPositionControlCapabilities(byte index, Nullable<int> millisecondsTimeout);
    }
}
