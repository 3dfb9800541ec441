using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated {

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum GwpIcon : ushort {
        GwpWeightPotValid = 4,
        GwpWeightInvalid = 3,
        GwpBalanceInvalid = 2,
        MinWeigh = 1,
        None = 0,
        ApprovedMode = 5,
        Balance = 6,
        WeightLowerThanMinWeigh = 7,
        WeightSet = 8,
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MessageIcon : ushort {
        Error = 3,
        Warning = 2,
        Information = 1,
        None = 0,
        Message = 5,
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ToleranceMode : ushort {
        Both = 4,
        Upper = 3,
        Lower = 2,
        Nominal = 1,
        None = 0
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IWeighingDisplayProxy : IProxy
    {

        void SetSmartTracProperties(SmartTracProperties properties);
        void SetSmartTracProperties(SmartTracProperties properties, int? millisecondsTimeout);
        void SetMessageIcon(MessageIcon messageIcon);
        void SetMessageIcon(MessageIcon messageIcon, int? millisecondsTimeout);
        void SetCustomUnit(CustomUnitProperties properties);
        void SetCustomUnit(CustomUnitProperties properties, int? millisecondsTimeout);
        void SetTestMode(bool enableTestMode);
        void SetTestMode(bool enableTestMode, int? millisecondsTimeout);
        void SetGwpIcon(GwpIcon gwpIcon);
        void SetGwpIcon(GwpIcon gwpIcon, int? millisecondsTimeout);
    }
}
