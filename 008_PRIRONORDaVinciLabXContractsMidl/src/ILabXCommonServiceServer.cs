namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Server interface of the services ILabXCommonServiceServer provides.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXCommonServiceServer : IServer {
        void Ping();
        void RegisterClientPublicKey(RegisterClientPublicKeyRequest parameters);
        InstrumentInfoReply GetInstrumentInfo();
        void SetLocalization(SetLocalizationRequest parameters);
        void SetDateTime(SetDateTimeRequest parameters);
        void CancelAll();
        void Disconnect(DisconnectRequest parameters);
        void Standby();
        void WakeUp();
    }
}
