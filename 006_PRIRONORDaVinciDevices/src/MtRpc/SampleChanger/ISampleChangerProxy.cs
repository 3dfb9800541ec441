namespace PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ISampleChangerProxy : IProxy {
        void Initialize() ;
        void Initialize(System.Nullable<int> millisecondsTimeout) ;
        
        void MoveToVialPosition(byte position) ;
        void MoveToVialPosition(byte position, System.Nullable<int> millisecondsTimeout) ;
        
        void MoveClockwise(byte numberOfPositions) ;
        void MoveClockwise(byte numberOfPositions, System.Nullable<int> millisecondsTimeout) ;
        
        void MoveCounterclockwise(byte numberOfPositions) ;
        void MoveCounterclockwise(byte numberOfPositions, System.Nullable<int> millisecondsTimeout) ;
        
        void CancelAndStay() ;
        void CancelAndStay(System.Nullable<int> millisecondsTimeout) ;
        
        void CancelAndPosition() ;
        void CancelAndPosition(System.Nullable<int> millisecondsTimeout) ;
        
        void SetLightBarrierHomePosDistance(ushort steps) ;
        void SetLightBarrierHomePosDistance(ushort steps, System.Nullable<int> millisecondsTimeout) ;
        
        ushort GetLightBarrierHomePosDistance() ;
        ushort GetLightBarrierHomePosDistance(System.Nullable<int> millisecondsTimeout) ;

        PositionAndStatus GetCurrentPosition() ;
        PositionAndStatus GetCurrentPosition(System.Nullable<int> millisecondsTimeout) ;

        SampleChangerStatus GetStatus() ;
        SampleChangerStatus GetStatus(System.Nullable<int> millisecondsTimeout) ;
    }
}
