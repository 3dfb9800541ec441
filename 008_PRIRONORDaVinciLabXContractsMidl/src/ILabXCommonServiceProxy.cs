namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Client interface of the services ILabXCommonServiceClient provided.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXCommonServiceProxy : IProxy {
        void Ping();
        void Ping(Int32? millisecondsTimeout);
        void RegisterClientPublicKey(RegisterClientPublicKeyRequest parameters);
        void RegisterClientPublicKey(RegisterClientPublicKeyRequest parameters, Int32? millisecondsTimeout);
        InstrumentInfoReply GetInstrumentInfo();
        InstrumentInfoReply GetInstrumentInfo(Int32? millisecondsTimeout);
        void SetLocalization(SetLocalizationRequest parameters);
        void SetLocalization(SetLocalizationRequest parameters, Int32? millisecondsTimeout);
        void SetDateTime(SetDateTimeRequest parameters);
        void SetDateTime(SetDateTimeRequest parameters, Int32? millisecondsTimeout);
        void CancelAll();
        void CancelAll(Int32? millisecondsTimeout);
        void Disconnect(DisconnectRequest parameters);
        void Disconnect(DisconnectRequest parameters, Int32? millisecondsTimeout);
        void Standby();
        void Standby(Int32? millisecondsTimeout);
        void WakeUp();
        void WakeUp(Int32? millisecondsTimeout);
    }
}
